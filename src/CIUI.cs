/*
 * Plays the startup splash sequence, then hands off to the login scene. Start binds the splash
 * sprites and UI camera and creates LineManager and LogManager. Update waits about 0.1 s once
 * GameLoop.bSetResoulution is set or the first sprite is active, turns the camera background white
 * and starts the second sprite. Each shown sprite then fades in, holds and fades out before the
 * next one starts. After the last sprite, Update restores the time scale, asks the login scene to
 * create its UI, and destroys this object once TitleUI or LoginUI exists.
 */
using UnityEngine;
using LitJson;

public class CIUI : MonoBehaviour 
{
	/// <summary>
	/// Per-sprite timeline in seconds: fade in 0.5, hold 1, fade out 1, so each sprite takes 2.5 s
	/// of scaled time.
	/// </summary>
	static float fWaitTime = 1;
	static float fFadeOutTime = 1;
	static float fFadeInTime = 0.5f;
	float m_fCreateTime = 0;
	protected Camera m_pUICamera = null;
	bool m_bCreateOtherUI = false;
	
	/// <summary>
	/// Three splash sprites played in index order. Index 0 is hidden in Start.
	/// </summary>
	protected UISprite [] m_pCISprite = new UISprite[3];
	protected bool [] m_bShowSprite = new bool[3];
	protected float [] m_fSpriteTime = new float[3];
	
	// Use this for initialization
	void Start () 
	{
		int index = 0;
		UISprite [] Sprites = gameObject.GetComponentsInChildren<UISprite>( true );
		for( index = 0; index < Sprites.Length; index++ )
		{
			if( Sprites[index].name == "GooglePlay" )
			{
				m_pCISprite[0] = Sprites[index];
				m_pCISprite[0].gameObject.SetActive( false );
			}
			else if( Sprites[index].name == "FenvirioGames" )
			{
				Sprites[index].gameObject.SetActive( false );
			}
			else if( Sprites[index].name == "EvtaRio" )
			{
				m_pCISprite[1] = Sprites[index];
			}
			else if( Sprites[index].name == "LanroZo" )
			{			
				m_pCISprite[2] = Sprites[index];
			}
		}
		
		Camera [] Cameras = gameObject.GetComponentsInChildren<Camera>( true );
		if( Cameras.Length > 0 && Cameras[0] != null)
		{
			m_pUICamera = Cameras[0];
			m_pUICamera.backgroundColor = new Color( 0.0f, 0.0f, 0.0f, 1.0f );
		}
		
		GameObject pAudioListenter = GameObject.Find ( "Loop" );
		if( pAudioListenter != null && pAudioListenter.GetComponent<AudioListener>() == null )
		{
			pAudioListenter.AddComponent<AudioListener>();
		}
		
		LineManager.Create();
		
		LogManager.Init(true, false );
	}
	
	void Update()
	{
		// A tap or click triples game speed, so the rest of the splash runs three times faster; it
		// is reset to 1 once all sprites finish.
		if ( Input.GetKeyDown ( KeyCode.Mouse0 )) {
			Time.timeScale = 3.0f;
		}

		// m_fCreateTime gates startup: no fading happens until it passes 0.1 s.
		if( m_fCreateTime < 0.1f )
		{
			if( m_pCISprite[0].gameObject.activeSelf || GameLoop.bSetResoulution )
			{
				m_fCreateTime += Time.deltaTime ;
				if ( m_fCreateTime > 0.1f )
				{
					if( m_pUICamera != null )
					{
						m_pUICamera.backgroundColor = new Color(1.0f, 1.0f, 1.0f, 1.0f );
					}
					
					int state = 0;
					state = 1;
					
					if(state == 0)
					{
						bool bPlayFullScreenMovie = Handheld.PlayFullScreenMovie( "googleci.mp4", Color.white, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.Fill );
						
						if(bPlayFullScreenMovie)
						{
							state = 1;
						}
					}
					
					// The timer starts at fFadeInTime, so this first sprite skips the fade-in and
					// goes straight to its hold phase.
					m_pCISprite[state].gameObject.SetActive( true );
					m_bShowSprite[state] = true;
					m_fSpriteTime[state] = fFadeInTime;
				}
			}
			return;
		}
		
		
		// Only the first showing sprite is advanced each frame, because each branch returns. The
		// hand-off below runs only when no sprite is mid-animation.
		for( int index = 0; index < 3; index++ )
		{
			if( m_bShowSprite[index] == true )
			{
				if( m_fSpriteTime[index] < fFadeInTime )
				{
					m_pCISprite[index].color = new Color( 1.0f, 1.0f, 1.0f, ( m_fSpriteTime[index] / fFadeInTime ) );
					m_fSpriteTime[index] += Time.deltaTime;
					return;
				}
				else if( m_fSpriteTime[index] < fWaitTime + fFadeInTime )
				{
					m_fSpriteTime[index] += Time.deltaTime;
					return;
				}
				else
				{
					// After 2.5 s a non-final sprite hides, and the next one starts at alpha 0
					// with its timer at 0, so it fades in.
					if( m_fSpriteTime[index] > fWaitTime + fFadeOutTime + fFadeInTime )
					{
						if( index < 2 )
						{
							m_bShowSprite[index] = false;
							m_pCISprite[index].gameObject.SetActive( false );
							m_bShowSprite[index+1] = true;
							m_pCISprite[index+1].gameObject.SetActive( true );
							m_pCISprite[index+1].color = new Color( 1.0f, 1.0f, 1.0f, 0.0f );
							return;
						}
						else
						{
							// The last sprite keeps counting without returning, which lets control
							// fall through to the login hand-off.
							m_fSpriteTime[index] += Time.deltaTime ;
						}
					}
					else
					{
						// Alpha falls linearly; at timer 2.0, 1 - (2.0 - 1 - 0.5) / 1 gives 0.5.
						m_pCISprite[index].color = new Color( 1.0f, 1.0f, 1.0f, 1 - ( ( m_fSpriteTime[index] - fWaitTime - fFadeInTime ) / fFadeOutTime ));
						m_fSpriteTime[index] += Time.deltaTime;
						return;
					}
				}
			}
		}

		Time.timeScale = 1f;

		LoginScene pLoginScene = SceneManager.Instance().GetScene(SceneType.EScene_Login) as LoginScene;

		// The login UI is created once. On later frames this object waits until TitleUI or LoginUI
		// is registered, then destroys itself after 0.1 s.
		if( m_bCreateOtherUI == false )
		{
			pLoginScene.CreateLoginUI();
			m_bCreateOtherUI = true;
		}
		else
		{
			if(UIManager.Instance().GetUI( "TitleUI" ) != null || UIManager.Instance().GetUI( "LoginUI" ) != null )
			{
				DestroyObject( gameObject, 0.1f);
			}
		}
	}
	
}
