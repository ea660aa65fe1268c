/*
 * Runs the lobby scene. It keeps up to five stage-slot characters and one guild-flag unit at the
 * last index of m_pSlotUnits, picks their idle animations each frame, and places their overhead
 * LobbyUI panels. It turns mouse drags into horizontal camera pans and turns taps on lobby objects
 * into LobbyUI openings. On return from a battle, CreateSceneUI and OnLobbyUI use
 * m_iReplayStageType to reopen the matching content UI. IsLoadSceneUI reports when that UI is up,
 * or when a ten-second limit runs out. SceneStart then sets LobbyUI visibility and resets
 * m_iReplayStageType to the stage type.
 */
using UnityEngine;
using System.Collections.Generic;


public class LobbyScene : SceneBase 
{
	/// <summary>
	/// Length of m_pSlotUnits: one entry per occupied stage slot plus one for the guild-flag unit,
	/// which always takes the last index. ReleaseSlotUnits sets it back to zero.
	/// </summary>
	int m_iSlotCount;
	/// <summary>
	/// Limits that MoveCamera clamps m_fCameraX to.
	/// </summary>
	public static float MINCAMERAX = -7.1f;
	public static float MAXCAMERAX = 9.83f;

	/// <summary>
	/// Indexed by (int)HSceneUI; OnHeroUI, OnHideHeroUI and OnCharacterInfoUI store their UIs here,
	/// and RemoveHeroUI clears both entries.
	/// </summary>
	protected UIBase[] m_pUis = new UIBase[2];

	protected GameUnit[] m_pSlotUnits;

	/// <summary>
	/// Local x of the main camera; SceneStart sets it to 0 and MoveCamera changes it.
	/// </summary>
	public float m_fCameraX;
	/// <summary>
	/// Starting local x of the sky and lobby cameras, recorded in SceneStart.
	/// </summary>
	public float m_fSkyCameraX;
	public float m_fLobbyCameraX;

	public Camera m_pMainCamera;
	public Camera m_pSkyCamera;
	public Camera m_pLobbyCamera;
	public Light m_pLight;

	public List<string> m_DestroyUIs = new List<string>();
	/// <summary>
	/// True from a mouse press accepted by Update until the matching release; while it is true,
	/// each frame pans the camera.
	/// </summary>
	protected bool m_bClick;
	/// <summary>
	/// m_BeginClickPos holds the previous frame's mouse position for the pan delta; m_FirstClickPos
	/// keeps the press position for the tap-versus-drag test.
	/// </summary>
	protected Vector3 m_BeginClickPos;
	protected Vector3 m_FirstClickPos;

	/// <summary>
	/// The scene object named "lobby", cached when it is hidden so later calls can reactivate it
	/// without searching again.
	/// </summary>
	protected GameObject m_pCurMap;

	/// <summary>
	/// Back UI passed to HeroUI.SetBackUI by the hero callbacks.
	/// </summary>
	public UIBase	m_pBackUI;
	
	/// <summary>
	/// Content type that CreateSceneUI, OnLobbyUI and IsLoadSceneUI branch on; SceneStart resets it
	/// to EPlaySlotType_Stage after each start.
	/// </summary>
	public EPlaySlotType m_iReplayStageType = EPlaySlotType.EPlaySlotType_Stage;

	/// <summary>
	/// Set once a press on a lobby object drifts more than 2% of the screen width, so the release
	/// no longer counts as a tap.
	/// </summary>
	protected bool	m_bObjUIClickOver;
	/// <summary>
	/// Stays false until the guild banner texture has been applied to the flag unit, so Update
	/// keeps retrying every frame; SetActive clears it.
	/// </summary>
	protected bool	m_bChangeGuildFlag;

	/// <summary>
	/// Name of the UI that IsLoadSceneUI waits for in stage mode; an empty string means no wait.
	/// </summary>
	protected string m_pStageCheckUI = string.Empty;
	/// <summary>
	/// Result of LobbyUI.CheckUIObjPush for the current press; the code compares it with 34 and
	/// resets it to 34 after each release to mean no object press is pending.
	/// </summary>
	protected int	m_iClickedObjID = 34;


	/// <summary>
	/// Accumulates frame time in IsLoadSceneUI and is capped at m_fPassSceneUITime; reaching the
	/// cap forces the scene to count as loaded.
	/// </summary>
	protected float	m_fSceneChangeCheckTime;
	protected float	m_fPassSceneUITime = 10.0f;

	public SeasonMapType m_eSelSeasonType;

	public override void Create()
	{
		m_eNowScene = SceneType.EScene_Lobby;
	}

	public GameObject GetCurMap()
	{
		return m_pCurMap;
	}

	public override void Update()
	{
		// LobbyUI is looked up every frame. Achievements are shown whenever it exists, even while
		// hidden, but everything below runs only while it is active.
		LobbyUI pLobbyUI = UIManager.Instance().GetUI("LobbyUI") as LobbyUI;

		if( pLobbyUI != null )
		{
			UIManager.Instance().ShowAchievement();
		}
		
		if( pLobbyUI == null || pLobbyUI.GetActive() == false )
			return ;

		int iCnt = 0;

		for( iCnt = 0 ; iCnt < m_iSlotCount ; iCnt++ )
		{
			if( m_pSlotUnits[iCnt] != null  )
			{
				bool	bRndAction = false;
				bool	bIdleUnit = true;

				// A unit that is not yet active but whose model has loaded gets SetActiveCount and
				// a default Idle1, unless an animation is already playing.
				if( m_pSlotUnits[iCnt].GetActive() == false && m_pSlotUnits[iCnt].GetDraw().GetOwnwerModel() != null )
				{
					m_pSlotUnits[iCnt].SetActiveCount();

					if( m_pSlotUnits[iCnt].GetDraw().IsPlayAnimation() == false )
					{
						m_pSlotUnits[iCnt].GetDraw().PlayAnimAction(eAniType.eAni_Idle1,false, false,0.2f );
					}
				}

				// The last index is the guild-flag unit. Its model is registered once as the
				// clickable root for open-info index 9, and the banner texture is retried here
				// until it applies.
				if( iCnt == m_iSlotCount-1 )
				{

					int iClickID = 9;

					if( pLobbyUI.m_pUiOpenInfos[iClickID].m_ObjRoot == null )
					{
						if( m_pSlotUnits[iCnt].GetDraw() != null && m_pSlotUnits[iCnt].GetDraw().GetOwnwerModel() != null )
							pLobbyUI.SetUIOpenRoot(m_pSlotUnits[iCnt].GetDraw().GetOwnwerModel() , iClickID);
					}


					if( m_bChangeGuildFlag == false )
					{
						// Guild mark 0 is used when there is no guild or its mark is zero. The
						// {0:0000} format pads to four digits, so mark 7 gives
						// "guildbanner/flag_0007".
						int iGuildMark = 0;

						if( JCNetworkManager.Instance.m_pMyGuild != null && JCNetworkManager.Instance.m_pMyGuild.m_GuildMark != 0 )
						{
							iGuildMark = JCNetworkManager.Instance.m_pMyGuild.m_GuildMark;
						}

						UITextureInfo pFlagTex = UIManager.Instance().GetUITex(string.Format("guildbanner/flag_{0:0000}",iGuildMark));
						// While the banner texture is not loaded, the flag unit stays hidden; it
						// is shown on the frame ChangeObjTexture succeeds, after which
						// m_bChangeGuildFlag stops further attempts.
						if( pFlagTex != null && pFlagTex.GetTex() != null )
						{
							m_bChangeGuildFlag = m_pSlotUnits[iCnt].GetDraw().ChangeObjTexture("NPC0997_Guild_Flag", pFlagTex.GetTex());
							if( m_bChangeGuildFlag == true )
							{
								m_pSlotUnits[iCnt].SetActive(true);
							}
						}
						else
						{
							m_pSlotUnits[iCnt].SetActive(false);
						}
					}
				}

				// When the current animation ends, a new one is chosen. Character units resting in
				// Idle1 switch to Idle3 with 20% chance: Random.Range(0,100) yields 0 to 99, and 0
				// to 19 pass. Idle1 is kept if the model has no Idle3, and the guild unit always
				// gets Idle1.
				if( m_pSlotUnits[iCnt].GetDraw().IsPlayAnimation() == false || bRndAction == true )
				{
					eAniType eNewAni = eAniType.eAni_Idle1;

					if( iCnt != m_iSlotCount-1 )
					{
						if( m_pSlotUnits[iCnt].GetDraw().GetAnimType() == eAniType.eAni_Idle1 )
						{
							int iRand =  Random.Range(0,100);

							if( iRand < 20 )
							{
								eNewAni = eAniType.eAni_Idle3;

								if( m_pSlotUnits[iCnt].GetDraw().IsAniPossible(eNewAni) == false )
								{
									eNewAni = eAniType.eAni_Idle1;
								}
							}
						}
					}

					m_pSlotUnits[iCnt].GetDraw().PlayAnimAction(eNewAni, bIdleUnit , false, 0.3f);
				}

				m_pSlotUnits[iCnt].Update();
			}
		}
		
		if( pLobbyUI.CheckNoInput(false) == true  )
		{
			// A press counts only when no UI object is hovered, input is allowed and no tutorial
			// is showing. The main camera is hit-tested first; touching a character unit plays
			// Idle2 once unless it is already playing it.
			if (Input.GetMouseButtonDown(0) == true && UICamera.hoveredObject == null && UIManager.Instance().IsInputPossible() == true && TutorialManager.IsVisible() == false)
			{
				m_BeginClickPos = Input.mousePosition;
				m_FirstClickPos = Input.mousePosition;

				GameObject pUnitObj = GetHitUnit( m_pMainCamera );
				
				if( pUnitObj != null )
				{
					for( iCnt = 0 ; iCnt < m_iSlotCount ; iCnt++ )
					{
						if( m_pSlotUnits[iCnt] != null )
						{
							if( m_pSlotUnits[iCnt].GetDraw().GetOwnwerModel() == pUnitObj )
							{	
								if( iCnt != m_iSlotCount-1 &&  m_pSlotUnits[iCnt].GetDraw().GetAnimType() != eAniType.eAni_Idle2 )
								{
									m_pSlotUnits[iCnt].GetDraw().PlayAnimAction(eAniType.eAni_Idle2 , true , false, 0.2f);
								}
								break;
							}
						}
					}
				}
				else
				{
					// Nothing hit through the main camera, so the lobby camera is tried next and
					// then the sky camera.
					pUnitObj = GetHitUnit(m_pLobbyCamera);
					if( pUnitObj == null )
					{
						pUnitObj = GetHitUnit(m_pSkyCamera);
					}
				}

				// Any value other than 34 arms a tap on that lobby object and clears the drag flag
				// left over from an earlier press.
				m_iClickedObjID = pLobbyUI.CheckUIObjPush(pUnitObj);
				if( m_iClickedObjID != 34 )
				{
					m_bObjUIClickOver = false;
				}
				m_bClick = true;
			}
			
			if (m_bClick == true  && TutorialManager.IsVisible() == false)
			{
				if( m_iClickedObjID != 34 )
				{
					// Drag test against the press position: on a 1280-pixel-wide screen, more than
					// 25.6 pixels of horizontal travel cancels the tap.
					if(  Mathf.Abs(m_FirstClickPos.x - Input.mousePosition.x)/Screen.width  > 0.02f )
					{
						m_bObjUIClickOver = true;
					}
				}

				// Pans by the per-frame horizontal delta times 0.01. Moving the mouse 100 pixels
				// left gives 100 * 0.01 = +1.0 camera units.
				MoveCamera( (m_BeginClickPos.x - Input.mousePosition.x) * 0.01f);
				
				m_BeginClickPos = Input.mousePosition;
			}

			// On release, a tap is hit-tested again through the main camera and then the lobby
			// camera; the UI opens only if the object under the pointer is the same root that was
			// pressed.
			if (Input.GetMouseButtonUp(0) == true && TutorialManager.IsVisible() == false && UIManager.Instance().IsInputPossible() == true )
			{
				m_bClick = false;

				if( m_iClickedObjID != 34 )
				{
					GameObject pUnitObj = null;
					if( m_bObjUIClickOver == false )
					{
						pUnitObj = GetHitUnit( m_pMainCamera );
						if( pUnitObj == null )
						{
							pUnitObj = GetHitUnit( m_pLobbyCamera );
						}
					}

					if( pUnitObj != null && pUnitObj == pLobbyUI.m_pUiOpenInfos[m_iClickedObjID].m_ObjRoot )
					{
						SoundManager.Instance().PlayEffect("TOUCH1", false);
						pLobbyUI.OpenUI(m_iClickedObjID);
					}
					else if( m_iClickedObjID >= 0 && m_iClickedObjID < 34   )
					{
						// Otherwise the pressed object's transform scale is set back to its stored
						// m_ObjScale, but only for indices 0 to 33.
						pLobbyUI.m_pUiOpenInfos[m_iClickedObjID].m_ObjRoot.transform.localScale = new Vector3(pLobbyUI.m_pUiOpenInfos[m_iClickedObjID].m_ObjScale.x,
						                                                      													pLobbyUI.m_pUiOpenInfos[m_iClickedObjID].m_ObjScale.y,
						                                                      													pLobbyUI.m_pUiOpenInfos[m_iClickedObjID].m_ObjScale.z);
					}
				}

				m_iClickedObjID = 34;
				
				m_BeginClickPos = Input.mousePosition;
			}



		}


		iCnt = 0;
		// Overhead info panels are handled only for character units; the upper bound leaves out
		// the guild unit at the last index. A panel is hidden whenever its unit, draw or draw
		// activity is missing.
		for( iCnt = 0 ; iCnt < m_iSlotCount-1 ; iCnt++ )
		{
			if( pLobbyUI.m_pUnitUIInfos[iCnt] == null )
				continue;
			
			if( m_pSlotUnits[iCnt] == null ||  m_pSlotUnits[iCnt].GetDraw() == null ||  m_pSlotUnits[iCnt].GetDraw().GetActive() == false  )
			{
				pLobbyUI.m_pUnitUIInfos[iCnt].gameObject.SetActive(false);
			}
			else
			{
				// A hidden panel counts down m_iActvieCount, which ChangeUnit sets to 2. The first
				// frame drops it to 1 and skips; the second drops it to 0, shows the panel and
				// positions it in the same frame.
				if( pLobbyUI.m_pUnitUIInfos[iCnt].gameObject.activeSelf == false )
				{
					if( pLobbyUI.m_pChUIUnitInfo[iCnt].m_iActvieCount > 0)
					{
						pLobbyUI.m_pChUIUnitInfo[iCnt].m_iActvieCount--;
					}

					if( pLobbyUI.m_pChUIUnitInfo[iCnt].m_iActvieCount <= 0)
					{
						pLobbyUI.m_pUnitUIInfos[iCnt].gameObject.SetActive(true);
					}
					else
						continue;
				}

				// The panel is anchored 0.5 units above the top bone, or at the unit position when
				// the model has no top bone.
				Transform pTopBoneTr = m_pSlotUnits[iCnt].GetDraw().FindAttachBone(BoneType.TopBone );
				Vector3 	vPos = m_pSlotUnits[iCnt].GetPosition();

				if( pTopBoneTr != null  )
				{
					vPos = new Vector3( pTopBoneTr.position.x, pTopBoneTr.position.y+0.5f, pTopBoneTr.position.z);					
				}
				else
				{
					vPos = new Vector3( vPos.x, vPos.y, vPos.z);
				}

				
				// The screen point is scaled to a 1280x720 layout with y measured down from the
				// top. On 1920x1080, the point (960, 540) gives x = 960 * 0.667 = 640 and y =
				// -(1080 - 540) * 0.667 + 20 = -340.
				Vector3 vConPos = m_pMainCamera.WorldToScreenPoint(vPos);		
				
				float fAutosizeRatio = 1280.0f / Screen.width;  
				float fAutosizeRatioY = 720.0f / Screen.height;  
				
				float fxpos = vConPos.x*fAutosizeRatio;
				float fypos = -(Screen.height-vConPos.y)*fAutosizeRatioY+20;
				
				pLobbyUI.m_pUnitUIInfos[iCnt].gameObject.transform.localPosition = new Vector3(fxpos, fypos, vConPos.z );
			}

		}
		
		// Hides panels for indices from m_iSlotCount up to 4, which have no unit in this layout.
		for( iCnt = m_iSlotCount ; iCnt < 5 ; iCnt++ )
		{
			if( pLobbyUI.m_pUnitUIInfos[iCnt] == null )
				continue;
			
			pLobbyUI.m_pUnitUIInfos[iCnt].gameObject.SetActive(false);
		}

	
		
		pLobbyUI.UpdatOpenUI();
		pLobbyUI.RefreshOpenContent(true);
		
	}

	/// <summary>
	/// Adds the offset to m_fCameraX and clamps it to the range [MINCAMERAX, MAXCAMERAX]; for
	/// example, 9.5 + 1.0 = 10.5 becomes 9.83. Only the main camera's local x moves; y and z are
	/// kept.
	/// </summary>
	public void MoveCamera(float fPosX)
	{

		m_fCameraX +=fPosX;


		if(MINCAMERAX >= m_fCameraX )
		{
			fPosX += m_fCameraX - MINCAMERAX;

			m_fCameraX = MINCAMERAX;
		}
		else if(MAXCAMERAX <= m_fCameraX)
		{
			m_fCameraX = MAXCAMERAX;
		}
		
		Vector3 vMainCamPos = new Vector3(m_fCameraX , m_pMainCamera.transform.localPosition.y, m_pMainCamera.transform.localPosition.z);
		
		m_pMainCamera.transform.localPosition = vMainCamPos;

		
		// Right after the main camera moves, Update is called on any Game2DBG component on the
		// lobby and sky cameras.
		Game2DBG pLobbyBG = m_pLobbyCamera.GetComponent<Game2DBG>();
		if( pLobbyBG != null)
		{
			pLobbyBG.Update();
		}
		
		pLobbyBG = m_pSkyCamera.GetComponent<Game2DBG>();
		if( pLobbyBG != null)
		{
			pLobbyBG.Update();
		}
	}

	/// <summary>
	/// Does nothing when no light was found by SceneStart. Turning the light off sets ambient to
	/// full white; turning it on sets ambient to 240/255, about 0.94.
	/// </summary>
	public void ToggleLight()
	{
		if( m_pLight == null ) return ;

		if (m_pLight.gameObject.activeSelf == true)
		{
			m_pLight.gameObject.SetActive(false);
			RenderSettings.ambientLight = new Color( 1.0f, 1.0f, 1.0f);
		}
		else
		{
			m_pLight.gameObject.SetActive(true);
			RenderSettings.ambientLight = new Color(240.0f/255.0f, 240.0f/255.0f, 240.0f/255.0f);
		}
	}

	/// <summary>
	/// Rebuilds the hero flow after a battle. It opens CharacterInfoUI for the replayed unit, then
	/// opens LocationUI when the selected item equals the unit, or CombineUI when the recorded
	/// combine choices resolve to the selected item. It returns false only when the unit has no
	/// character data, so callers can fall back to their default UI.
	/// </summary>
	public bool SetBattleAfterHeroUI()
	{
		UIManager pKUIMgr = UIManager.Instance();

		JCItemCharacter pItemChar = JCNetworkManager.Instance.GetCharacterItemTID(pKUIMgr.m_pReplayInfo.iSelUnit);
		CharacterData pData = DataManager.Instance().GetCharacterData(pKUIMgr.m_pReplayInfo.iSelUnit);
		if( pData == null )
			return false;

		LobbyScene pLobbyScene = SceneManager.Instance().GetScene(SceneType.EScene_Lobby) as LobbyScene;

		if( pLobbyScene != null )
		{
			pLobbyScene.CreateUI(HSceneUI.CHARSELUI, pKUIMgr.m_pReplayInfo.iSelUnit,pLobbyScene.m_pBackUI );
		}

		int iStartItem = pKUIMgr.m_pReplayInfo.iSelItem;

		if( pKUIMgr.m_pReplayInfo.iSelUnit == iStartItem )
		{
			pKUIMgr.AddUI("LocationUI", OnLocationUI, pData.iID);
			m_pStageCheckUI = "LocationUI";
		}
		else
		{
			int iGrade = 0;
			// Grade passed to GetCombineItem is the item's grade minus one, or 0 when the player
			// has no item for that unit.
			if( pItemChar != null )
				iGrade = pItemChar.m_Grade-1;

			int iCombItemTID = DataManager.Instance().GetCombineItem( pData.iSubJobType ,  iGrade, pKUIMgr.m_pReplayInfo.iSelCombine[0],  pKUIMgr.m_pReplayInfo.iSelCombine[1],  pKUIMgr.m_pReplayInfo.iSelCombine[2]);
			if( iCombItemTID == UIManager.Instance().m_pReplayInfo.iSelItem )
			{
				pKUIMgr.AddUI("CombineUI", OnCombineUI, 0);
				m_pStageCheckUI = "CombineUI";
			}
		}

		return true;
	}

	void UICallback_CombineArenaStartUI(UIBase pUi, int iSel)
	{
		// Calls SetActive(true) and then SetActive(false) on CombineArenaLobbyUI, leaving it
		// inactive.
		CombineArenaLobbyUI pUIP = UIManager.Instance().GetUI("CombineArenaLobbyUI") as CombineArenaLobbyUI;
		if( pUIP != null )
		{
			pUIP.SetActive(true);
			pUIP.SetActive(false);
		}
	}

	public override void CreateSceneUI()
	{
		// Restarts the load timer that IsLoadSceneUI counts up. ALLBG and LobbyUI are added for
		// every replay type; the branches below add one content UI and record its name in
		// m_pStageCheckUI where IsLoadSceneUI needs it.
		m_fSceneChangeCheckTime = 0.0f;

		UIManager pKUIMgr = UIManager.Instance();

		UIManager.Instance().AddUI("ALLBG", OnAllUI);

		UIManager.Instance().AddUI("LobbyUI", OnLobbyUI);

		m_pStageCheckUI = string.Empty;

		if( m_iReplayStageType == EPlaySlotType.EPlaySlotType_WorldArena )
		{
			UIManager.Instance().AddUI("CombineArenaStartUI", UICallback_CombineArenaStartUI);
			m_pStageCheckUI = "CombineArenaStartUI";
		}
		else if( m_iReplayStageType >= EPlaySlotType.EPlaySlotType_DailyDungeon1 && m_iReplayStageType <= EPlaySlotType.EPlaySlotType_DailyDungeon5  )
		{
			if( pKUIMgr != null )	
			{
				bool bCreateDailyDungeonUI = true;
				// Because && short-circuits, SetBattleAfterHeroUI runs only when a unit was
				// recorded (iSelUnit != -1). DailyDungeonUI is added only when that flow is
				// skipped or fails.
				if( pKUIMgr.m_pReplayInfo.iSelUnit != -1 && SetBattleAfterHeroUI() )
				{
					bCreateDailyDungeonUI = false;
				}

				if( bCreateDailyDungeonUI )
				{
					UIManager.Instance().AddUI("DailyDungeonUI", OnDailyDungeonUI, 14);
				}
			}
		}
		else if( m_iReplayStageType == EPlaySlotType.EPlaySlotType_Stage)
		{
			if( JCNetworkManager.Instance.GetSelStage() >= 0 && pKUIMgr != null )
			{
				if(JCNetworkManager.Instance.m_eStagePlayType != eSelStageType.EventStage)
				{
					StageInfo pStageData = DataManager.Instance().GetStageInfo(JCNetworkManager.Instance.GetSelStage() );
					// Missing stage data falls back to MapSelUI at the last chapter. The early
					// return leaves m_pStageCheckUI empty, so IsLoadSceneUI's stage case reports
					// ready at once.
					if( pStageData == null ) 
					{
						MapSelUI.SetChapterAutoPos( ChapterPos.Last );
						UIManager.Instance().AddUI("MapSelUI",OnMapSelUI);

						return ;
					}

					bool bCreateMapStartUI = true;
					// With a recorded unit, the hero flow replaces MapStartUI, which is still
					// added when the stage is being replayed.
					if( pKUIMgr.m_pReplayInfo.iSelUnit != -1 && SetBattleAfterHeroUI() )
					{
						bCreateMapStartUI = false;
						if( pKUIMgr.m_pReplayInfo.bReplayStage == true )
						{
							UIManager.Instance().AddUI("MapStartUI", OnMapStartUI);		
							m_pStageCheckUI = "MapStartUI";
						}
					}
					
					if( bCreateMapStartUI	)
					{
						if( pKUIMgr.m_pReplayInfo.bExitStage == true )
						{
							MapSelUI.SetChapterAutoPos(ChapterPos.None);
							UIManager.Instance().AddUI("MapSelUI",OnMapSelUI);
							m_pStageCheckUI = "MapSelUI";
						}
						else
						{
							// IntroUI is queued before MapStartUI only outside mine-map mode, when
							// not arriving from the strong button, in world 1, for indexes above 1
							// ending in 1 (such as 11 or 21), and only while that stage's score is
							// still 0.
							if( JCNetworkManager.Instance.m_bMineMapMode == false 
							   && (UIManager.Instance().m_pReplayInfo.bBeStrongButton == false)
							   && (pStageData.m_World == 1) 
							   && (pStageData.m_Index > 1)
							   && (pStageData.m_Index % 10 == 1)
							   && (JCNetworkManager.Instance.GetStageScore(pStageData.m_Index) == 0))
							{
								UIManager.Instance().AddUI("IntroUI", null, 0);
							}

							UIManager.Instance().AddUI("MapStartUI", OnMapStartUI);

							m_pStageCheckUI = "MapStartUI";
						}
					}
				}
				else
				{
					UIManager.Instance().AddUI("EventStartUI", OnEventStartUI);		
					m_pStageCheckUI = "EventStartUI";
				}
			}
		}
		else if (m_iReplayStageType == EPlaySlotType.EPlaySlotType_Explore1 ||
		         m_iReplayStageType == EPlaySlotType.EPlaySlotType_Explore2 ||
		         m_iReplayStageType == EPlaySlotType.EPlaySlotType_Explore3 ||
			     m_iReplayStageType == EPlaySlotType.EPlaySlotType_Explore4 ||
			     m_iReplayStageType == EPlaySlotType.EPlaySlotType_Explore5)
		{
			// For explore types, SearchStartUI is added only while an enemy or pirate search is
			// under way, and gets the current search area as its selection value.
			if( (JCNetworkManager.Instance.m_pExploreSearchData.eNowSeach == ExploreSearchData.eSearchType.SearchEnemy) || (JCNetworkManager.Instance.m_pExploreSearchData.eNowSeach == ExploreSearchData.eSearchType.SearchPirate))
			{
				UIManager.Instance().AddUI("SearchStartUI", Callback_SearchStartUI, JCNetworkManager.Instance.m_pExploreSearchData.m_iNowSearchArea);
			}
		}
	}

	public void OnDailyDungeonUI(UIBase pUI, int iSel)
	{
		if( pUI is DailyDungeonUI == true )
		{
			DailyDungeonUI dui = (DailyDungeonUI)pUI;
			dui.InitUI();
		}
	}

	void OnMapStartUI(UIBase pUI, int iSel)
	{
		// When the strong button flag is set, HeroUI opens with this MapStartUI as its back UI,
		// and the flag is cleared so it fires once.
		if( pUI != null && UIManager.Instance().m_pReplayInfo.bBeStrongButton )
		{
			LobbyScene pLobbyScene = SceneManager.Instance().GetScene(SceneType.EScene_Lobby) as LobbyScene;
			pLobbyScene.CreateUI(HSceneUI.HEROUI, 0, pUI);
			UIManager.Instance().m_pReplayInfo.bBeStrongButton = false;
		}
	}

	void OnMapSelUI(UIBase pUI, int iSel)
	{
	}

	void OnEventStartUI(UIBase pUI, int iSel)
	{
		
	}

	public void OnAllUI(UIBase pUI, int iSel)
	{
		// ALLBG is created hidden here; SceneStart is what shows it.
		AllBGUI pBgUI = pUI as AllBGUI;

		if( pBgUI != null)
		{
			pBgUI.SetActive(false);
		}
	}

	public void OnLobbyUI(UIBase pUI, int iSel)
	{
		LobbyUI pLobbyUI = pUI as LobbyUI;

		if( pLobbyUI == null )
			return;

		// LobbyUI is created hidden; the replay type then opens the matching content screen.
		// Conquest, Arena and WorldArena are tested before the DataManager type checks, so they
		// take precedence.
		pLobbyUI.SetActive(false);

		if( m_iReplayStageType == EPlaySlotType.EPlaySlotType_Conquest)
		{
            pLobbyUI.OnClickConquestNew();
		}
		else if( m_iReplayStageType == EPlaySlotType.EPlaySlotType_Arena )
		{
			pLobbyUI.OnClickArena();

			if(UIManager.Instance().m_pReplayInfo.bArenaVisitPlayer == true)
			{
				UIManager.Instance().AddUI("VisitUI", OnVisitUI);
			}
		}
		else if( m_iReplayStageType == EPlaySlotType.EPlaySlotType_WorldArena )
		{
			pLobbyUI.OnClickWorldArena();
		}
		else if( DataManager.Instance().IsDungeonType(m_iReplayStageType) )
		{
			pLobbyUI.OnClickDungeon();
		}
		else if( DataManager.Instance().IsExploreType(m_iReplayStageType) )
		{
			pLobbyUI.OnClickExploreUI();
		}
        else if(DataManager.Instance().IsRaidType(m_iReplayStageType))
        {
            pLobbyUI.OnClickRaid();
        }
		else if(DataManager.Instance().IsGuildWarType(m_iReplayStageType))
		{
			pLobbyUI.OnClickGuild();
		}
	}

	public void OnVisitUI(UIBase pUI, int iSel)
	{
		// Models with a zero count and unused assets are released before VisitUI loads its own
		// slot units.
		ModelManager.Instance().SetModelCountZero();
		ModelManager.Instance().DeleteModelCountZero();
		Resources.UnloadUnusedAssets();
		
		VisitUI pVisitUI = pUI as VisitUI;
		pVisitUI.RefreshSlotUnits();
	}

	public override bool IsLoadSceneUI()
	{
		UIManager pKUIMgr = UIManager.Instance();

		// Reports false until both LobbyUI and ALLBG exist; only then does the timer advance.
		if( pKUIMgr == null ) return false;

		LobbyUI pUI = pKUIMgr.GetUI("LobbyUI") as LobbyUI;

		UIBase pAllBgUI = pKUIMgr.GetUI("ALLBG");

		if( pUI == null  || pAllBgUI == null )
			return false;

		// After 10 seconds of accumulated frame time (about 600 frames at 60 fps), the check
		// reports ready regardless of type. The timer is capped so SceneStart's later comparison
		// sees an exact match.
		m_fSceneChangeCheckTime += Time.deltaTime;
		if( m_fSceneChangeCheckTime >= m_fPassSceneUITime )
		{
			m_fSceneChangeCheckTime = m_fPassSceneUITime;
			return true;
		}

		UIBase pBkUI = null;
		switch(m_iReplayStageType)
		{
		case EPlaySlotType.EPlaySlotType_Arena:
		{
			bool bArena = false;

			pBkUI = UIManager.Instance().GetUI("ArenaUI");
			if(pBkUI != null)
			{
				if(pBkUI.GetActive() == true)
				{
					bArena = true;			
				}
			}
			
			// Arena is ready once ArenaUI is active. If a visit is pending, it waits until VisitUI
			// is also active, then hides ArenaUI and clears the visit flag so this happens once.
			if(bArena == true)
			{
				if(UIManager.Instance().m_pReplayInfo.bArenaVisitPlayer == true)
				{
					UIBase pVisit = UIManager.Instance().GetUI("VisitUI");
					if(pVisit != null && pVisit.GetActive() == true)
					{
						pBkUI.SetActive(false);
						UIManager.Instance().m_pReplayInfo.bArenaVisitPlayer = false;
						return true;
					}							
				}
				else
				{
					return true;
				}				
			}
		}
			break;
		case EPlaySlotType.EPlaySlotType_WorldArena:
			{
				CombineArenaLobbyUI pLobby = UIManager.Instance().GetUI("CombineArenaLobbyUI") as CombineArenaLobbyUI;
				// World arena is ready when both the combine-arena lobby and start UIs are active;
				// the lobby is hidden at that point.
				if( pLobby != null && pLobby.GetActive() == true )
				{
					CombineArenaStartUI pWarT = UIManager.Instance().GetUI("CombineArenaStartUI") as CombineArenaStartUI;
					if( pWarT != null && pWarT.GetActive() == true )
					{
						pLobby.SetActive(false);
						return true;
					}
				}
			}
			break;
		case EPlaySlotType.EPlaySlotType_Dungeon1:
		case EPlaySlotType.EPlaySlotType_Dungeon2:
		case EPlaySlotType.EPlaySlotType_Dungeon3:
		{
			pBkUI = UIManager.Instance().GetUI("DungeonUI");
			
			if(pBkUI != null)
			{
				if(pBkUI.GetActive() == true)
				{
					return true;					
				}
			}
		}
		break;
		case EPlaySlotType.EPlaySlotType_DailyDungeon1:
		case EPlaySlotType.EPlaySlotType_DailyDungeon2:
		case EPlaySlotType.EPlaySlotType_DailyDungeon3:
		case EPlaySlotType.EPlaySlotType_DailyDungeon4:
		case EPlaySlotType.EPlaySlotType_DailyDungeon5:
		{
			pBkUI = UIManager.Instance().GetUI("DailyDungeonUI");

			if(pBkUI != null)
			{
				if(pBkUI.GetActive() == true)
				{
					return true;					
				}
			}
			
			// The hero path counts as ready when HeroUI and CombineUI merely exist; their active
			// state is not checked.
			if( UIManager.Instance().GetUI("HeroUI") != null && 
			   UIManager.Instance().GetUI("CombineUI") != null )
			{
				return true;		
			}			
		}
		break;
		case EPlaySlotType.EPlaySlotType_Conquest:
			// Raid and conquest replay flags are consumed on the call that finds their start UI
			// active, so the next replay starts from the default branch.
			if(JCNetworkManager.Instance.m_ConquestData.m_bReplayRaid == true)
			{
				pBkUI = UIManager.Instance().GetUI("ConquestRaidStartUI");
				if(pBkUI != null)
				{
					if(pBkUI.GetActive() == true)
					{
						JCNetworkManager.Instance.m_ConquestData.m_bReplayRaid = false;
						return true;					
					}
				}
			}
			else if(JCNetworkManager.Instance.m_ConquestData.m_bReplayConquest == true)
			{
				pBkUI = UIManager.Instance().GetUI("ConquestStartUI");
				if(pBkUI != null)
				{
					if(pBkUI.GetActive() == true)
					{
						JCNetworkManager.Instance.m_ConquestData.m_bReplayConquest = false;
						return true;					
					}
				}
			}
			else
			{
				pBkUI = UIManager.Instance().GetUI("NewconquestUI");
				
				if(pBkUI != null)
				{
					if(pBkUI.GetActive() == true)
					{
						return true;					
					}
				}
			}
			
			break;
		case EPlaySlotType.EPlaySlotType_Raid1:
		case EPlaySlotType.EPlaySlotType_Raid2:
		case EPlaySlotType.EPlaySlotType_Raid3:
                // Raid and guild-war cases need only the UI to exist, not to be active.
                pBkUI = UIManager.Instance().GetUI("RaidUI");
                if (pBkUI != null)
                {
                    return true;
                }
                break;
		case EPlaySlotType.EPlaySlotType_Stage:
		{
			// In stage mode, it waits for the UI named in m_pStageCheckUI to exist, and for
			// MapSelUI it also waits until IsLoadMap is true. An empty name means nothing to wait
			// for.
			if( string.IsNullOrEmpty(m_pStageCheckUI) == false )
			{
				pBkUI = UIManager.Instance().GetUI(m_pStageCheckUI);

				if( pBkUI != null )
				{
					if( m_pStageCheckUI == "MapSelUI" && pBkUI is MapSelUI == true )
					{
						MapSelUI pMapSel = pBkUI as MapSelUI;
						if( pMapSel != null && pMapSel.IsLoadMap() == false )
						{
							return false;
						}
					}

					return true;
				}

			}
			else
			{
				return true;
			}
		}
			break;
		case EPlaySlotType.EPlaySlotType_GuildWar1:
		case EPlaySlotType.EPlaySlotType_GuildWar2:
			pBkUI = UIManager.Instance().GetUI("GuildUI");
			
			if(pBkUI != null)
			{
				return true;					
			}
			break;
		case EPlaySlotType.EPlaySlotType_Explore1:
		case EPlaySlotType.EPlaySlotType_Explore2:
		case EPlaySlotType.EPlaySlotType_Explore3:
		case EPlaySlotType.EPlaySlotType_Explore4:
		case EPlaySlotType.EPlaySlotType_Explore5:
			
			pBkUI = UIManager.Instance().GetUI("ExploreUI");
			if(pBkUI != null)
			{
				if(pBkUI.GetActive() == true)
				{
					// Explore needs ExploreUI active and, during an enemy or pirate search,
					// SearchStartUI active as well.
					if( (JCNetworkManager.Instance.m_pExploreSearchData.eNowSeach == ExploreSearchData.eSearchType.SearchEnemy) || (JCNetworkManager.Instance.m_pExploreSearchData.eNowSeach == ExploreSearchData.eSearchType.SearchPirate))
					{
						pBkUI = UIManager.Instance().GetUI("SearchStartUI");
						if(pBkUI != null && pBkUI.GetActive() == true)
						{
							return true;
						}
					}
					else
					{
						return true;
					}
				}
			}
			break;
		}

		return false;
	}

	public override void SceneStart()
	{
		// The first Light returned is cached for ToggleLight; when none is found, m_pLight keeps
		// its earlier value.
		Light []pLight = GameObject.FindObjectsOfType(typeof(Light)) as Light[];

		if( pLight != null && pLight.Length > 0 && pLight[0] != null  )
		{
			m_pLight = pLight[0];
		}

		RenderSettings.ambientLight = new Color(0.96f, 0.96f, 0.96f);
		if( SoundManager.Instance().IsPlayBgm() == false )
		{
			SoundManager.Instance().PlayBGM("LOBBY");
		}

		Debug.Log("Lobby Scene Start");

		LobbyUI pLobbyUI = UIManager.Instance().GetUI("LobbyUI") as LobbyUI;
		AllBGUI pAllBGUI = UIManager.Instance().GetUI("ALLBG") as AllBGUI;
		if(pAllBGUI != null)
		{
			pAllBGUI.SetActive(true);
		}
		JCNetworkManager.Instance.ResetBattleInfo();


		// Cameras are matched by the MainCamera tag or by the exact names "SKY_Camera" and
		// "Lobby_Camera". Finding the main camera also resets the pan position to 0.
		Camera [] cameraObj = GameObject.FindObjectsOfType(typeof(Camera)) as Camera[];

		if( cameraObj != null )
		{
			foreach( Camera cam in cameraObj )
			{
				if( cam.tag == "MainCamera" )
				{
					m_pMainCamera = cam;

					m_fCameraX = 0.0f;
				}
				else if( cam.name == "SKY_Camera")
				{
					m_pSkyCamera = cam;
					m_fSkyCameraX = m_pSkyCamera.transform.localPosition.x;
				}
				else if( cam.name == "Lobby_Camera")
				{
					m_pLobbyCamera = cam;
					m_fLobbyCameraX = m_pLobbyCamera.transform.localPosition.x;
				}
			}
		}


		if( m_pCurMap != null )
		{
			m_pCurMap.SetActive(true);
		}


		MapStartUI pMapStart = UIManager.Instance().GetUI("MapStartUI") as MapStartUI;
		MapSelUI pMapSel = UIManager.Instance().GetUI("MapSelUI") as MapSelUI;
		CharacterInfoUI pChSelUI = UIManager.Instance().GetUI("CharacterInfoUI") as CharacterInfoUI;
		ArenaUI pkArenaUI = UIManager.Instance().GetUI("ArenaUI") as ArenaUI;
		CombineArenaLobbyUI pkCombineArenaUI = UIManager.Instance().GetUI("CombineArenaLobbyUI") as CombineArenaLobbyUI;
		DungeonUI pkDungeonUI = UIManager.Instance().GetUI("DungeonUI") as DungeonUI;
		DailyDungeonUI pkDailyDungeonUI = UIManager.Instance().GetUI("DailyDungeonUI") as DailyDungeonUI;
		NewconquestUI pkNewconquestUI = UIManager.Instance().GetUI("NewconquestUI") as NewconquestUI;
		NewconquestRaidStartUI pkNewconquestRaidStartUI = UIManager.Instance().GetUI("ConquestRaidStartUI") as NewconquestRaidStartUI;
        RaidUI pkRaidUI = UIManager.Instance().GetUI("RaidUI") as RaidUI;
		ExploreUI pkExploreUI = UIManager.Instance().GetUI("ExploreUI") as ExploreUI;
		IntroUI pkIntroUI = UIManager.Instance().GetUI("IntroUI") as IntroUI;
		EventStartUI pkEventBattleUI = UIManager.Instance().GetUI("EventStartUI") as EventStartUI;
		GuildUI pGuildUI = UIManager.Instance().GetUI("GuildUI") as GuildUI;
       
		// LobbyUI is shown only when none of the listed content UIs exist, or when IsLoadSceneUI
		// timed out; otherwise the content UI stays in front.
		if( ( pkArenaUI == null && pkCombineArenaUI == null && pkDungeonUI == null && pkDailyDungeonUI == null  &&
			 pkNewconquestUI == null && pkNewconquestRaidStartUI == null && pMapStart == null && pChSelUI == null && pkRaidUI == null && pMapSel == null &&
		     pkExploreUI == null && pkIntroUI == null && pkEventBattleUI == null && pGuildUI == null) ||
		    m_fSceneChangeCheckTime >= m_fPassSceneUITime )
		{
			pLobbyUI.SetActive(true);
		}
		else
		{
			pLobbyUI.SetActive(false);
		}
		
		if( m_fPassSceneUITime < m_fSceneChangeCheckTime )
		{
			UIManager.Instance().OpenPopup(null , null, DataManager.Instance().GetGameText("EErrorType_Networkunstable") , 
			                               ePopupType.ePopup_Basic , ePopupButtonType.eOK, 0);
		}

		// Replay info is kept only when a stage replay is in progress; otherwise it is
		// reinitialised.
		if(UIManager.Instance().m_pReplayInfo.bReplayStage == false)
		{
			UIManager.Instance().m_pReplayInfo.Init();
		}
		
		// After this reset, a later CreateSceneUI uses the stage branch unless m_iReplayStageType
		// is set again first.
		m_iReplayStageType = EPlaySlotType.EPlaySlotType_Stage;


		pLobbyUI.SettingOpenUIObj();

		JCNetworkManager.Instance.m_FriendAccountUID = 0;
	}
	
	public override void SceneEnd(SceneType eChangeScene)
	{
		Debug.Log("Lobby Scene End");
		// When leaving for any scene other than login or game, the "lobby" object is hidden and
		// cached so SceneStart or SetActive(true) can reactivate it. Slot units and hero UIs are
		// released for every target scene.
		if( eChangeScene != SceneType.EScene_Login && eChangeScene != SceneType.EScene_Game )
		{
			GameObject pObj= GameObject.Find("lobby");
			if( pObj != null )
			{
				pObj.SetActive(false);
				m_pCurMap = pObj;
			}
		}

		ReleaseSlotUnits();

		RemoveHeroUI();
	}

	public override void DestroySceneUI()
	{

	}

	/// <summary>
	/// Two passes over the five stage slots. The first counts occupied slots and adds one for the
	/// guild unit. The second fills units in order and closes gaps: with slots 0, 2 and 3 filled,
	/// m_iSlotCount is 4, the characters go to indices 0 to 2, and the guild unit goes to 3.
	/// </summary>
	public void RefreshSlotUnits()
	{
		ReleaseSlotUnits();


		m_iSlotCount = 0;

		int iSlotCnt = 0;
		for( iSlotCnt = 0 ; iSlotCnt < 5 ; iSlotCnt++ )
		{
			JCItemCharacter pSlotChar = JCNetworkManager.Instance.FindSlotCharacter( EPlaySlotType.EPlaySlotType_Stage, iSlotCnt);
			if( pSlotChar == null )
				continue;

			m_iSlotCount++;
		}
			
		m_iSlotCount++;

		if( m_iSlotCount <= 0 )
			return ;	
		
		// m_iSlotCount must be final before ChangeUnit runs, because ChangeUnit identifies the
		// guild unit by comparing its index with m_iSlotCount - 1.
		m_pSlotUnits = new GameUnit[m_iSlotCount];


		int iCntSlot = 0;
		for( iSlotCnt = 0 ; iSlotCnt < 5 ; iSlotCnt++ )
		{			
			JCItemCharacter pSlotChar = JCNetworkManager.Instance.FindSlotCharacter( EPlaySlotType.EPlaySlotType_Stage, iSlotCnt);
			if( pSlotChar == null )
				continue;
			
			ChangeUnit(iCntSlot, pSlotChar ,  DataManager.Instance().GetCharacterData( pSlotChar.m_TID ));
			iCntSlot++;
		}

		ChangeUnit(iCntSlot, null , DataManager.Instance().GetCharacterData(1995) );	// 길드아이콘

		RefreshCharacterUInfo();
	}

	public void ReleaseSlotUnits()
	{
		int iCnt = 0;

		// Releases each unit, then drops the array and sets the count to zero, so a second call
		// finds nothing to do.
		for( iCnt = 0 ; iCnt < m_iSlotCount  ; iCnt++ )
		{
			if( m_pSlotUnits == null || m_pSlotUnits[iCnt] == null )
				continue;

			m_pSlotUnits[iCnt].Release();

			m_pSlotUnits[iCnt] = null;
		}

		m_pSlotUnits = null;

		m_iSlotCount = 0;
	}

	public void SetActive( bool bActive )
	{    
		// Click and guild-flag state are cleared on every toggle. Hiding finds and caches the
		// "lobby" object on first use; showing reactivates it and calls
		// LoadingScene.RemoveUnusedData.
		m_bChangeGuildFlag = false;
		m_bClick = false;

		if( bActive == false )
		{

			if( m_pCurMap == null )
			{
		    	GameObject pObj= GameObject.Find("lobby");
				if( pObj != null )
				{
					pObj.SetActive(false);
					m_pCurMap = pObj;
				}
			}
			else
			{
				m_pCurMap.SetActive(false);
			}
		}
		else
		{		
			if( m_pCurMap != null )
			{
				m_pCurMap.SetActive(true);
			}

			LoadingScene.RemoveUnusedData();
		}

		if( m_pMainCamera != null )
		{
			m_pMainCamera.gameObject.SetActive(bActive);
		}

		if( m_pSkyCamera != null )
		{
			m_pSkyCamera.gameObject.SetActive(bActive);
		}

		if( m_pLobbyCamera != null )
		{
			m_pLobbyCamera.gameObject.SetActive(bActive);
		}

		// Cameras are switched before the units are rebuilt or released.
		if( bActive == true )
		{
			RefreshSlotUnits();
		}
		else
		{
			ReleaseSlotUnits();
		}
	}

	public void RefreshCharacterUInfo()
	{
		LobbyUI pLobbyUI = UIManager.Instance().GetUI("LobbyUI") as LobbyUI;
		if(pLobbyUI == null) 
			return ;

		int iSlot = 0;
		int iStage = 0;
		
		// Numbers info entries from 0 over occupied slots, in the same order RefreshSlotUnits
		// fills units, skipping slots whose character data is missing.
		for( iSlot = 0 ; iSlot < 5 ; iSlot++ )
		{			
			JCItemCharacter pSlotChar = JCNetworkManager.Instance.FindSlotCharacter( EPlaySlotType.EPlaySlotType_Stage, iSlot);
			if( pSlotChar == null )
				continue;				
			
			CharacterData cData = DataManager.Instance().GetCharacterData( pSlotChar.m_TID );
			if( cData == null)
				continue;
			
			pLobbyUI.SetSlotUnitInfo(iStage,cData.pItemName, pSlotChar.m_Level, pSlotChar.m_Rare);
			iStage++;
		}
	}

	public void ChangeUnit( int iCount , JCItemCharacter pData, CharacterData pChDat )
	{
		// Any previous unit at this index is released first. Missing character data or model
		// leaves the slot null, and Update skips null slots.
		if(pChDat == null)
			return ;
		if(m_pSlotUnits[iCount] != null)
		{
			m_pSlotUnits[iCount].Release();
			m_pSlotUnits[iCount] = null;
		}



		ModelInfo model = ModelManager.Instance().GetModel(pChDat.pResoureceFileName);
		if(model == null )
			return ;

		m_pSlotUnits[iCount] = new GameUnit();
		
		m_pSlotUnits[iCount].Create();

		// Costume display 1 is the default and is replaced only when the character has a costume
		// item with data.
		int iCostumeDisplayID = 1;

		if( pData != null && pData.m_CostumeTID != 0 )
		{
			ItemCostumeData pCosData = DataManager.Instance().GetItemCostumeData( pData.m_CostumeTID );
			if( pCosData != null )
			{
				iCostumeDisplayID = pCosData.iDisplayID;
			}
		}

		
		m_pSlotUnits[iCount].CreateModelDrawData(pChDat.iID,1.0f, iCostumeDisplayID );

		if( model != null  )
		{
			model.PrepareLoadAniData(true);
			model.PrepareLoadData(iCostumeDisplayID);
            model.PrepareDataDefAni(iCostumeDisplayID);
		}
		
		Vector3 vSetPos = Vector3.zero;
		int iSetRotate = 0;
		
		// Indices 0 to 4 get fixed positions with rotations fanning from 150 to 210 degrees.
		switch(iCount)
		{
		case 0:
			vSetPos = new Vector3(-2.27f , 0.0f , -2.71f );
			iSetRotate = 150;
			break;
		case 1:
			vSetPos = new Vector3(-1.22f , 0.0f , -1.48f );
			iSetRotate = 160;
			break;
		case 2:
			vSetPos = new Vector3(0.17f , 0.0f , -1.06f );
			iSetRotate = 180;
			break;
		case 3:
			vSetPos = new Vector3(1.46f , 0.0f , -1.31f );
			iSetRotate = 200;
			break;
		case 4:
			vSetPos = new Vector3(2.30f, 0.0f , -2.64f );
			iSetRotate = 210;
			break;	
		default:
			break;
		}


		// The guild unit overrides the index-based placement. With three characters, index 3 gets
		// (-5.75, 0, -4.81), rotation 180 and scale 0.9 instead of the case-3 values.
		if( iCount == m_iSlotCount-1 )
		{
			vSetPos = new Vector3(-5.75f, 0.0f , -4.81f );
			iSetRotate = 180;
			m_pSlotUnits[iCount].GetDraw().SetScaleAuto(0.9f);
		}

		m_pSlotUnits[iCount].SetPosition(vSetPos.x, vSetPos.y, vSetPos.z);
		m_pSlotUnits[iCount].SetRotation(iSetRotate);
		m_pSlotUnits[iCount].GetDraw().PlayAnimAction(eAniType.eAni_Idle1, false, false, 0.2f);
		// The draw starts hidden whenever the lobby object has been cached.
		if( m_pCurMap != null )
		{
			m_pSlotUnits[iCount].GetDraw().SetActive(false);
		}


		LobbyUI pLobbyUI = UIManager.Instance().GetUI("LobbyUI") as LobbyUI;
		if(pLobbyUI != null )
		{
			// The matching panel is hidden and its countdown set to 2 so Update shows it two
			// frames later; indices 5 and up have no panel.
			if(iCount < 5)
			{
				pLobbyUI.m_pUnitUIInfos[iCount].gameObject.SetActive(false);
				pLobbyUI.m_pChUIUnitInfo[iCount].m_iActvieCount = 2;
			}
		}


	}

	public void RemoveHeroUI()
	{
		UIManager pKUIMgr = UIManager.Instance();
		if( pKUIMgr == null ) return ;

		// Removes both hero UIs and clears their cached entries in m_pUis.
		pKUIMgr.RemoveUI("HeroUI");
		pKUIMgr.RemoveUI("CharacterInfoUI");


		int iCnt = 0;
		for( iCnt = 0 ; iCnt < 2 ; iCnt++ )
		{
			m_pUis[iCnt] = null;
		}

	}

	protected void CreateHeroUI()
	{
		UIManager pKUIMgr = UIManager.Instance();
		if( pKUIMgr == null ) return ;

		UIBase pUI = pKUIMgr.GetUI("HeroUI");

		if( pUI != null )
		{
			return ;
		}
	}

	public void CreateUI(HSceneUI eUi, int iID, UIBase pBackUI)
	{
		UIManager pKUIMgr = UIManager.Instance();
		
		switch(eUi)
		{
		case HSceneUI.HEROUI:
			// First use adds HeroUI with OnHeroUI as its creation callback; later calls reuse the
			// cached UI and call OnHeroUI with 1, which refreshes it instead of reopening. The
			// ALLBG top menu is shown in both cases.
			m_pBackUI = pBackUI;
			if( m_pUis[(int)eUi] == null )
				pKUIMgr.AddUI("HeroUI",OnHeroUI);
			else
				OnHeroUI(m_pUis[(int)eUi], 1);
			
			AllBGUI pBgUI = UIManager.Instance().GetUI("ALLBG") as AllBGUI;
			if( pBgUI != null )
			{
				pBgUI.SetActiveTopMenu(true);
			}
			break;
		case HSceneUI.CHARSELUI:
		{

			// First use makes sure a hidden HeroUI exists through OnHideHeroUI, then adds
			// CharacterInfoUI for iID; later calls reuse the cached UI. This branch returns
			// without touching the ALLBG top menu.
			if( m_pUis[(int)eUi] == null )
				{
					UIBase pUI = pKUIMgr.GetUI("HeroUI");
					if( pUI == null )
					{
						pKUIMgr.AddUI("HeroUI",OnHideHeroUI);
					}
					pKUIMgr.AddUI("CharacterInfoUI",OnCharacterInfoUI, iID);
				}
				else
					OnCharacterInfoUI(m_pUis[(int)eUi], iID);

				return ;
		}
		}
	}

	public void OnHeroUI(UIBase pUI, int iSel)
	{
		HeroUI pHeroUI = pUI as HeroUI;
		if( pHeroUI == null ) return ;

		// Caches the UI so CreateUI's next HEROUI request refreshes it instead of adding it again.
		// LobbyUI is hidden while HeroUI is shown.
		m_pUis[(int)HSceneUI.HEROUI] = pHeroUI;

		if( pHeroUI != null )
		{
			if(pHeroUI.GetActive() == false)
				pHeroUI.SetActive(true);

			pHeroUI.m_iCloseCount = 0;

			if( iSel == 0 )		// 초기화
			{
				pHeroUI.OpenHeroUI(-1);				
				pHeroUI.SetBackUI(m_pBackUI);
			}
			else
			{
				pHeroUI.Refresh(false);
				pHeroUI.SetBackUI(m_pBackUI);
			}

			LobbyUI pLobbui = UIManager.Instance().GetUI("LobbyUI") as LobbyUI;
			if( pLobbui != null && pLobbui.GetActive() == true )
			{
				pLobbui.SetActive(false);
			}
		}
	}
	
	public void OnHideHeroUI(UIBase pUI, int iSel)
	{
		HeroUI pHeroUI = pUI as HeroUI;
		
		if( pHeroUI == null ) return ;

		// Same steps as OnHeroUI except HeroUI is left inactive, so it sits behind the character
		// info screen opened from CharacterInfoUI.
		m_pUis[(int)HSceneUI.HEROUI] = pHeroUI;

		if( pHeroUI != null )
		{
			pHeroUI.SetActive(false);

			if( iSel == 0 )		// 초기화
			{
				pHeroUI.OpenHeroUI(-1);				
				pHeroUI.SetBackUI(m_pBackUI);
			}
			else
			{
				pHeroUI.Refresh(false);
				pHeroUI.SetBackUI(m_pBackUI);
			}

			LobbyUI pLobbui = UIManager.Instance().GetUI("LobbyUI") as LobbyUI;
			if( pLobbui != null && pLobbui.GetActive() == true )
			{
				pLobbui.SetActive(false);
			}
		}
	}

	public void OnCharacterInfoUI(UIBase pUI, int iSel)
	{
		// iSel is the character ID used for the item and data lookups. An active cached HeroUI is
		// asked to close with a delay, and panel input is re-enabled before the unit is loaded.
		CharacterInfoUI pUi = pUI as CharacterInfoUI;

		if( pUi == null )
		{
			return ;
		}

		m_pUis[(int)HSceneUI.CHARSELUI] = pUi;

		JCItemCharacter pItemChar = JCNetworkManager.Instance.GetCharacterItemTID(iSel);

		CharacterData pData = DataManager.Instance().GetCharacterData(iSel);
		if(pUi.GetActive() == false)
		{
			pUi.SetActive(true);
		}

		pUi.m_iCloseCount = 0;

		if( m_pUis[(int)HSceneUI.HEROUI] != null && m_pUis[(int)HSceneUI.HEROUI].GetActive() == true )
		{
			HeroUI pHeroUI = m_pUis[(int)HSceneUI.HEROUI] as HeroUI;
			if( pHeroUI != null )
			{
				pHeroUI.DelayCloseUI();
			}
		}

		UIManager.Instance().SetUIPanelInputEnable(pUi, true);

		pUi.ChangeUnit(pItemChar, pData);

	}

	public void OnLocationUI(UIBase pUI, int iSel) 
	{
		LocationUI pUi = pUI as LocationUI;

		if( pUi == null )
		{
			return ;
		}

		// iSel is the character data ID passed by SetBattleAfterHeroUI; during a stage replay, it
		// goes straight on to the map UI.
		pUi.MakeStagePanel(iSel);
		

		ReplayInfo pInfo = UIManager.Instance().m_pReplayInfo;
		if( pInfo == null )
		{
			return ;
		}

		if( pInfo.bReplayStage == true )
		{
			pUi.GoMapUI();
		}
	}

	public void OnCombineUI(UIBase pUI, int iSel)
	{
		CombineUI pUi = pUI as CombineUI;

		if( pUi == null )
		{
			return ;
		}

		ReplayInfo pInfo = UIManager.Instance().m_pReplayInfo;
		if( pInfo == null )
		{
			return ;
		}

		int iSelUnit = pInfo.iSelUnit;
		JCItemCharacter pItemChar = JCNetworkManager.Instance.GetCharacterItemTID(iSelUnit);
			
		CharacterData pData = DataManager.Instance().GetCharacterData(iSelUnit);

		// Fills the screen from replay info: combine choice 0 goes to SetInfo, choices 1 and 2 go
		// to SetCombineItemInfo, and during a stage replay it goes straight on to the map UI.
		pUi.SetInfo(pItemChar, pData, pInfo.iSelCombine[0]);


		pUi.SetCombineItemInfo(pInfo.iSelCombine[1],pInfo.iSelCombine[2]);


		if( pInfo.bReplayStage == true  )
		{	
			pUi.GoMapUI();

		}
	}


	/// <summary>
	/// nSel is the current search area that CreateSceneUI passed when adding SearchStartUI.
	/// </summary>
	public void Callback_SearchStartUI(UIBase pUI, int nSel)
	{
		SearchStartUI pUi = pUI as SearchStartUI;
		if( pUi != null )
		{
			pUi.SetNowArea(nSel);
		}
	}

}
