/*
 * Runs the login flow as a small state machine that Update checks each frame. It shows a title
 * screen while file patching finishes, then the login UI, then an optional nickname registration
 * UI, and finally enters the game. UI creation is asynchronous, so the AddUI callbacks (OnTitleUI,
 * OnLoginUI) change state, and Update checks the created UIs for success. m_bCreateFirst is
 * cleared in SceneEnd, so later visits skip the title screen.
 */
using UnityEngine;


public class LoginScene : SceneBase
{
	public static bool m_bChangeServer = false;
	public static bool m_bLogout = false;
	
	protected eLoginState	m_eState = eLoginState.ePatch;
	protected TitleUI		m_pTitleUI;
	/// <summary>
	/// True only until the scene first ends; CreateLoginUI and SceneStart branch on it.
	/// </summary>
	public bool				m_bCreateFirst = true;
	
    public override void Create()
    {
        m_eNowScene = SceneType.EScene_Login;
    }

    public override void Update()
    {
        UIManager pUIManager = UIManager.Instance();
        if( pUIManager == null )
        {
            return;
        }
        
        if( m_eState == eLoginState.ePatch )
        {
			// Waits until OnTitleUI has delivered the title UI, it is shown, and its m_fOpenTime
			// has run down to zero or below; the state stays ePatch until OnLoginUI runs.
			if( m_pTitleUI != null && m_pTitleUI.GetActive() == true && m_pTitleUI.m_fOpenTime <= 0.0f )
			{
				// Clearing m_pTitleUI below makes the outer test fail on later frames, so LoginUI
				// is requested only once.
				if( FilePatchManager.Instance().IsPatchEnd() == true )
				{
					// 타이틀 UI없애준다.
					m_pTitleUI = null;			
                    // 로그인 UI 생성
                    UIManager.Instance().AddUI("LoginUI", OnLoginUI);
                }
			}
		}
        else if( m_eState == eLoginState.eLogin )
        {
			LoginUI pLoginUI = pUIManager.GetUI("LoginUI") as LoginUI;
            if( pLoginUI != null )
            {
                // Each branch below changes m_eState, so this block runs once per successful
                // login.
                if( pLoginUI.IsLoginSucces() == true )
                {
					////////////////////////////////// 닉네임 검색부분
					if( JCNetworkManager.Instance.CheckNickName() == false )
					{
						// 닉네임 등록창 활성화
						NickRegisterUI pNickRegisterUI = pUIManager.GetUI("NickRegisterUI") as NickRegisterUI;
						if ( pNickRegisterUI == null )
						{
							pUIManager.AddUI("NickRegisterUI");
						}
						else
						{
							pNickRegisterUI.SetActive(true);
						}
						m_eState = eLoginState.eRegisterNickName;
					}
					else
					{
						m_eState = eLoginState.eLoginWait;
						
						// 로그인씬 이동
						EnterGame();
					}
				}
            }
        }
		else if( m_eState == eLoginState.eRegisterNickName )
        {
			NickRegisterUI pNickRegisterUI = pUIManager.GetUI("NickRegisterUI") as NickRegisterUI;
			if( pNickRegisterUI != null )
			{
				// m_eState moves on before EnterGame so this branch is not entered again on the
				// next frame.
				if( pNickRegisterUI.IsRegisterNickSucces() == true )
				{
					m_eState = eLoginState.eLoginWait;
						
					// 로그인씬 이동
					EnterGame();
				}
			}
		}
    }

    /// <summary>
    /// AddUI callback for LoginUI: once it exists, Update starts checking for login success and the
    /// title screen is removed; iSel is not read.
    /// </summary>
    public void OnLoginUI(UIBase pUI, int iSel)
    {
        LoginUI pLoginUI = pUI as LoginUI;
        if (pLoginUI == null)
        {
            return;
        }
        m_eState = eLoginState.eLogin;
		
		
		if( m_pTitleUI != null )
		{
			m_pTitleUI = null;
		}
		UIManager.Instance().RemoveUI( "TitleUI" );
    }

    /// <summary>
    /// The two blocker UIs are hidden by their callbacks as soon as they are created. The ciui
    /// prefab is instantiated only on starts after the first. The login network is recreated here
    /// because SceneEnd terminates it.
    /// </summary>
    public override void SceneStart()
    {
        MonoBehaviour.print("Login Scene Start");

        // 막음막
        UIManager.Instance().AddUI("NoInput", OnNoInputUI);
        UIManager.Instance().AddUI("FloatingNoInput", OnFloatingNoInputUI);
        
        if( m_bCreateFirst == false )
        {
            GameObject pUIObject = Resources.Load("ui/common/ciui") as GameObject;
            if( pUIObject != null )
            {
                Object.Instantiate(pUIObject);
            }
        }
        JCLoginNetworkManager.ReCreateLoginNetwork();
    }

    public override void SceneEnd(SceneType eChangeScene)
    {
        m_bCreateFirst = false;
        JCLoginNetworkManager.Instance.Terminate();
    }

    /// <summary>
    /// First visit starts at the title screen in ePatch; later visits go straight to LoginUI in
    /// eLogin.
    /// </summary>
    public void CreateLoginUI()
    {
        if (m_bCreateFirst == true)
        {
            // 타이틀 UI 생성
            m_eState = eLoginState.ePatch;
            UIManager.Instance().AddUI("TitleUI", OnTitleUI);
        }
        else
        {
            m_eState = eLoginState.eLogin;
            // 로그인 UI 생성
            UIManager.Instance().AddUI("LoginUI", OnLoginUI);
        }
    }

	/// <summary>
	/// Keeps the delivered title UI for the ePatch check in Update, re-reads game text and shows
	/// the title while patching runs.
	/// </summary>
	public void OnTitleUI(UIBase pUI, int iSel)
	{
		m_pTitleUI = pUI as TitleUI;
        if( m_pTitleUI == null )
        {
            return;
        }
		
		DataManager.Instance().ReReadGameText();
		
		//처음 들어오는 타이틀 UI는 파일 패치가 되는동안 몇초간 보여 주자.
		m_pTitleUI.SetActive(true);
	}

    /// <summary>
    /// Hides the blocker as soon as it is created so it starts inactive.
    /// </summary>
    public void OnNoInputUI(UIBase pUI, int iSel)
    {
        if (pUI != null)
        {
            pUI.SetActive(false);
        }
    }

    public void OnFloatingNoInputUI(UIBase pUI, int iSel)
    {
        if (pUI != null)
        {
            pUI.SetActive(false);
        }
    }
    
    /// <summary>
    /// When the 4 bit of m_Tutorial is clear, the player stays in this scene and LoginUI is swapped
    /// for IntroUI; otherwise the lobby is entered through the one-argument ChangeScene, which
    /// routes through the loading scene.
    /// </summary>
    public void EnterGame()
    {
        // 게임으로 이동
        SceneManager pSceneManager = SceneManager.Instance();
        if (pSceneManager != null)
        {
			//튜토리얼 확인.
			if( (JCNetworkManager.Instance.m_Tutorial & 4) == 0 )
			{
				UIManager.Instance().RemoveUI( "LoginUI" );
				UIManager.Instance().AddUI("IntroUI");
                LogManager.CustomUserInfoAll();
            }
            else
            {
                TutorialManager.ExecutePreEvent();
                SoundManager.Instance().PlayBGM("LOBBY");
                pSceneManager.ChangeScene(SceneType.EScene_Lobby);
            }
        }
    }

    /// <summary>
    /// i is not read; the change goes through the loading scene.
    /// </summary>
    public void OnEnterStage(short i)
    {
        SceneManager.Instance().ChangeScene(SceneType.EScene_Game);
    }
    
	public void JCCallbackFunc_SendGetMyGuildReq(short Error)
	{
		if (Error != 0)
			return;
	}
}
