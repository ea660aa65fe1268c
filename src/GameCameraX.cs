/*
 * Plays a short cut-in that zooms the main camera onto one unit in slow motion and then returns
 * it. StartCameraMove saves the camera's position, field of view, clear flags, background colour
 * and time scale. It then blacks out the background and hides the map and the effect camera.
 * Update, called each frame, steps a state machine through ease in, hold, ease out with restore,
 * and switch off. GetDraw reports whether the first two states are running, and GetFinish reports
 * once that the restore is done.
 */
using UnityEngine;

public class GameCameraX
{
	/// <summary>
	/// Half of pi, so Mathf.Sin(DF_HSPI*t/d) eases from 0 to 1 as t runs from 0 to d, fast at first
	/// and slow at the end.
	/// </summary>
	const float					DF_HSPI	= 1.5707964f;

	Camera						m_pMainCamera;
	Camera						m_pEffCamera;
	GameScene					m_pGameScene;

	public CameraClearFlags		m_pOriginClearFlags;
	public Color				m_CameraBackgroundColor;

	int							m_nState;
	float						m_fTime;
	bool						m_bFinish;

	Vector3						m_vecStartCameraPt;
	Vector3						m_vecEndCameraPt;
	GameUnit					m_pTagetUnit;

	Vector3						m_vecGap;

	bool						m_bDraw;

	float						m_fStartFOV;
	float						m_fEndFOV;

	float						m_fStartTimeScale;

	/**
	 * @brief  초기화
	 * @param Camera
	 * @return void
	*/
	public void	Init( Camera pMainCamera, Camera pEffCamera )
	{
		if( pMainCamera == null )
			return;

		m_pMainCamera	= pMainCamera;
		m_pEffCamera	= pEffCamera;

		m_nState		= 0;
		m_bFinish		= false;
		m_bDraw			= false;
	}

	/**
	 * @brief  Cutt scene 시작
	 * @param GameUnit
	 * @return void
	*/
	public void	StartCameraMove( GameUnit pTagetUnit )
	{
		if( pTagetUnit == null )
			return;

		m_pGameScene	= SceneManager.Instance().GetScene( SceneType.EScene_Game ) as GameScene;
		if( m_pGameScene == null )
			return;

		// Horizontal z distance from the camera to where its forward ray meets height zero; at y
		// 10 looking along (0, -0.5, 0.866) it is |10/-0.5*0.866|, about 17.3, and subtracting it
		// from the unit's z keeps the view aimed at the unit.
		float	fHeightGap	= Mathf.Abs( m_pMainCamera.transform.localPosition.y/m_pMainCamera.transform.forward.y*m_pMainCamera.transform.forward.z );
		Vector3	vecOriginUnitPt			= m_pGameScene.ScreenToWorld( m_pMainCamera, new Vector3(Screen.width/2, Screen.height/2, 0), true );

		m_fStartFOV		= m_pMainCamera.fieldOfView;

		m_vecStartCameraPt	= m_pMainCamera.transform.localPosition;

		m_pTagetUnit	= pTagetUnit;
		m_vecEndCameraPt	= new Vector3( m_pTagetUnit.GetDraw().GetPosition().x, m_pMainCamera.transform.localPosition.y+m_pTagetUnit.GetDraw().FindAttachBone(BoneType.MiddleBone).position.y, m_pTagetUnit.GetDraw().GetPosition().z+0.8f-fHeightGap );

		m_vecGap			= m_vecEndCameraPt - m_pMainCamera.transform.localPosition;
		// The camera covers only half the height difference, while x and z move the full way.
		m_vecGap.y			/= 2.0f;

		// Clear flags, colour, map and effect camera are all put back when state 2 completes.
		m_pOriginClearFlags			= m_pMainCamera.clearFlags;
		m_pMainCamera.clearFlags	= CameraClearFlags.SolidColor;

		m_CameraBackgroundColor		= m_pMainCamera.backgroundColor;
		m_pMainCamera.backgroundColor	= Color.black;

		if( m_pGameScene.m_pMapObj != null )
			m_pGameScene.m_pMapObj.SetActive( false );
		if( m_pEffCamera != null )
			m_pEffCamera.gameObject.SetActive( false );

		m_fStartTimeScale	= Time.timeScale;

		m_nState		= 0;
		m_fTime			= 0.0f;
		m_bFinish		= false;

		m_bDraw			= true;
	}

	/**
	 * @brief  카메라 처리
	 * @return bool
	*/
	public bool	GetDraw()
	{
		if( !m_bDraw )
			return false;

		if( m_pGameScene == null )
			return false;

		// True only while easing in and holding; from state 2 on the caller sees false although
		// Update keeps running.
		if( m_nState < 2 )
			return true;

		return false;
	}

	/**
	 * @brief  Finish 상태 반환
	 * @return bool
	*/
	public bool	GetFinish()
	{
		// Reading the flag clears it, so only the first call after the restore gets true.
		bool	bOk	= m_bFinish;
		m_bFinish		= false;

		return bOk;
	}

	/**
	 * @brief  업데이트
	 * @return void
	*/
	public void	Update()
	{
		if( m_pMainCamera == null )
			return;
		if( !m_bDraw )
			return;
		if( m_pGameScene == null )
			return;

		// Unscaled seconds per state: 0.3 ease in, 1.5 hold, 0.3 ease out, and zero for the
		// switch-off state.
		float[]	fState	= new float[]{ 0.3f, 1.5f, 0.3f, 0.0f };

		// Used as the target field of view in states 0 and 2; a start of 60 narrows to 8.5.
		float	fStartTimeScale		= 8.5f;
		float	fEndTimeScale		= 0.1f;
		// Unscaled time keeps the cut-in at real speed while it slows Time.timeScale to 0.1.
		m_fTime			+= Time.unscaledDeltaTime;
		// Clamping makes the sine reach exactly 1 on the last frame of a state.
		if( m_fTime >= fState[m_nState] )
			m_fTime			= fState[m_nState];

		switch( m_nState )
		{
			case 0:
				m_pMainCamera.transform.localPosition	= new Vector3( m_vecStartCameraPt.x+m_vecGap.x*Mathf.Sin( DF_HSPI*m_fTime/fState[m_nState] ),
																		m_vecStartCameraPt.y+m_vecGap.y*Mathf.Sin( DF_HSPI*m_fTime/fState[m_nState] ),
																		m_vecStartCameraPt.z+m_vecGap.z*Mathf.Sin( DF_HSPI*m_fTime/fState[m_nState] ) );
				m_pMainCamera.fieldOfView								= m_fStartFOV + (fStartTimeScale-m_fStartFOV)*Mathf.Sin( DF_HSPI*m_fTime/fState[m_nState] );

				Time.timeScale	= m_fStartTimeScale+(fEndTimeScale-m_fStartTimeScale)*Mathf.Sin( DF_HSPI*m_fTime/fState[m_nState] );
				if( m_fTime >= fState[m_nState] )
				{
					// Captures the reached values so the hold and the ease out start from them.
					m_vecEndCameraPt		= m_pMainCamera.transform.localPosition;
					m_fEndFOV				= m_pMainCamera.fieldOfView;

					fEndTimeScale			= Time.timeScale;

					m_fTime					= 0.0f;
					m_nState++;
				}
				break;
			case 1:
				m_pMainCamera.transform.localPosition	= m_vecEndCameraPt;
				m_pMainCamera.fieldOfView							= m_fEndFOV;

				Time.timeScale	= fEndTimeScale;
				if( m_fTime >= fState[m_nState] )
				{
					m_fTime			= 0.0f;
					m_nState++;
				}
				break;
			case 2:
				// Subtracting the same gap and field-of-view change brings the camera back to its
				// start; time scale eases up to 1, not to the saved start value.
				m_pMainCamera.transform.localPosition	= new Vector3( m_vecEndCameraPt.x-m_vecGap.x*Mathf.Sin( DF_HSPI*m_fTime/fState[m_nState] ),
																		m_vecEndCameraPt.y-m_vecGap.y*Mathf.Sin( DF_HSPI*m_fTime/fState[m_nState] ),
																		m_vecEndCameraPt.z-m_vecGap.z*Mathf.Sin( DF_HSPI*m_fTime/fState[m_nState] ) );
				m_pMainCamera.fieldOfView								= m_fEndFOV - (fStartTimeScale-m_fStartFOV)*Mathf.Sin( DF_HSPI*m_fTime/fState[m_nState] );

				Time.timeScale	= fEndTimeScale+(1.0f-fEndTimeScale)*Mathf.Sin( DF_HSPI*m_fTime/fState[m_nState] );
				if( m_fTime >= fState[m_nState] )
				{
					m_pMainCamera.clearFlags		= m_pOriginClearFlags;
					m_pMainCamera.backgroundColor	= m_CameraBackgroundColor;
					if( m_pEffCamera != null )
						m_pEffCamera.gameObject.SetActive( true );
					if( m_pGameScene.m_pMapObj != null )
						m_pGameScene.m_pMapObj.SetActive( true );

                    m_pMainCamera.transform.localPosition = m_vecStartCameraPt;
					m_pMainCamera.fieldOfView							= m_fStartFOV;

					Time.timeScale	= 1.0f;

					m_fTime			= 0.0f;
					m_nState++;

					m_bFinish		= true;
				}
				break;
			case 3:
				// Runs on the frame after the restore, so GetFinish can already be true while
				// m_bDraw is still set.
				m_bDraw			= false;

				m_fTime			= 0.0f;
				m_nState		= 0;
				break;
		}
	}
}
