/*
 * Runs the game's scripted tutorials and in-stage talk scenes. Each Execute* method tests a lesson
 * bit in JCNetworkManager.Instance.m_Tutorial plus its level, item or UI conditions, and on a
 * match calls Open with a script name and the UI the lesson works over. Open loads the script
 * through DataManager, stores the work UI and asks UIManager to build TutorialUI, whose ready
 * callback OnOpen hands that UI over. The static flags are shared state: m_bVisible blocks any
 * further lesson from starting until Close clears it. Close undoes the pause, time scale and UI
 * changes, then moves on to the result page or the map start screen, depending on which talk mode
 * was active.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lessons, each its bit of JCNetworkManager.m_Tutorial (set when the lesson is done).
/// </summary>
public enum ETutorialType
{
    /// <summary>
    /// Each value is a single bit, so a lesson counts as done when (m_Tutorial &amp; (uint)value)
    /// is nonzero; m_iStep holds one of these values as the lesson last started.
    /// </summary>
    ETutorialType_Newbie = 1 << 0,
    ETutorialType_FirstRandomBox = 1 << 1,
    ETutorialType_Stage0 = 1 << 2,
    ETutorialType_Stage1 = 1 << 3,
    ETutorialType_Stage2 = 1 << 4,
    ETutorialType_Stage3 = 1 << 5,
    ETutorialType_GetHero = 1 << 6,
    ETutorialType_Upgrade = 1 << 7,
    ETutorialType_Arena = 1 << 8,
    ETutorialType_Skill = 1 << 9,
    ETutorialType_Dungeon = 1 << 10,
    ETutorialType_Equip = 1 << 11,
    ETutorialType_Reinforce = 1 << 12,
    ETutorialType_Conquest = 1 << 13,
    ETutorialType_Raid = 1 << 14,
    ETutorialType_Evolve = 1 << 15,
    ETutorialType_UseExp = 1 << 16,
    ETutorialType_UseTime = 1 << 17,
    ETutorialType_SkyTower = 1 << 18,
    ETutorialType_Season2 = 1 << 19,
    ETutorialType_Max = 1 << 20,
}

public class TutorialManager
{
	/// <summary>
	/// UI the running lesson works over. Open sets it before AddUI so that OnOpen can pass it on;
	/// Close sets it back to null.
	/// </summary>
	public static UIBase m_pWorkUI;
	/// <summary>
	/// Set in OnOpen from the UIManager callback, so it is null between Open and that callback and
	/// again after Close.
	/// </summary>
	static TutorialUI m_pTutorialUI;

	/// <summary>
	/// Text of the asset read by the last LoadXML call; it is null when that asset was not found.
	/// </summary>
	public static string m_sTutorialXML;

	/// <summary>
	/// Starts at 0, which matches no member. Close does not reset it, so it keeps the last lesson
	/// started.
	/// </summary>
	public static ETutorialType m_iStep = 0;

	/// <summary>
	/// Set by ExecuteIntroTalk on success; when Close runs with it set, the map start screen is
	/// shown.
	/// </summary>
	public static bool m_bIntroTalkMode = false;
	/// <summary>
	/// Set by ExecuteTalk on success; when Close runs with it set, the result page opens if the
	/// game scene is in its last-talk mode.
	/// </summary>
	public static bool m_bStageTalkMode = false;		//게임내 대사 모드.
	/// <summary>
	/// True from Open until Close, including the gap before OnOpen runs; every lesson starter
	/// returns early while it is set.
	/// </summary>
	public static bool m_bVisible = false;
	public static bool m_bNoInput = false;

	/// <summary>
	/// UIManager callback registered by Open. It casts to TutorialUI and calls SetData with the
	/// stored work UI before InitUI.
	/// </summary>
	public static void OnOpen( UIBase pUI, int iSel )
	{
		m_pTutorialUI = (TutorialUI) pUI;

		m_pTutorialUI.SetData( m_pWorkUI );
		m_pTutorialUI.InitUI();
		
		m_bNoInput = false;
	}

	public static bool IsVisible()
	{
		return m_bVisible;
	}

	public static TutorialUI GetTutorialUI()
	{
		return m_pTutorialUI;
	}

	/// <summary>
	/// True only while a tutorial is shown and the step is Stage0, Stage1 or Stage2; Stage3 and
	/// every later lesson give false.
	/// </summary>
	public static bool IsTutorialStage012()
	{
		if(m_bVisible)
		{
			if(m_iStep == ETutorialType.ETutorialType_Stage0 || 
			   m_iStep == ETutorialType.ETutorialType_Stage1 ||
			   m_iStep == ETutorialType.ETutorialType_Stage2)
			   return true;
		}


		return false;
	}

	/// <summary>
	/// Reads "Common/tutorial/" + name as a TextAsset, so LoadXML("stage0") loads
	/// Common/tutorial/stage0. The field is cleared first, so a failed load cannot leave the
	/// previous script's text behind. It returns false for a missing asset or empty text.
	/// </summary>
	public static bool LoadXML( string sFileName )
	{	
		m_sTutorialXML = null;
		TextAsset pAsset = (TextAsset)Resources.Load("Common/tutorial/" + sFileName, typeof(TextAsset));
		if( pAsset != null )
		{
			m_sTutorialXML = pAsset.text;		
		}

		if( m_sTutorialXML == null || m_sTutorialXML.Length == 0 )
		{
			return false;
		}
		
		return true;
	}

	/// <summary>
	/// Returns false with no state changed when the script fails to load or a TutorialUI already
	/// exists, so a running lesson is never replaced.
	/// </summary>
	public static bool Open( string sScriptName, UIBase pWorkUI )
	{
		if( !DataManager.Instance().LoadTutorialFile(sScriptName) )
		{
			return false;	//파일 로딩이 실패했다.
		}

		//생성된게 있으면 착각할수도 있으니까 	
		TutorialUI pUI = (TutorialUI) UIManager.Instance().GetUI("TutorialUI");
		if( pUI != null )
		{
			Debug.Log("Tutorial Exist.");
			return false;
		}
		
		//UIList setActive했던것들 취소시키기..[HACK]
		UIManager.Instance().SetTutorialUIEnable(null, false);
		
		// The state is set before AddUI, so OnOpen finds m_pWorkUI whenever UIManager calls it.
		// Because m_bVisible is already true, starter calls made in the meantime return early.
		m_pWorkUI = pWorkUI;
		m_bVisible = true;

		UIManager.Instance().AddUI( "TutorialUI", OnOpen );

		return true;
	}
	
	public static void Close()
	{
		// Unpausing happens only when GameUI exists, that is, when the lesson ran over a battle.
		if( UIManager.Instance().GetUI("GameUI") != null )
		{
			GameScene cGameScene = SceneManager.Instance().GetScene(SceneType.EScene_Game) as GameScene;
			cGameScene.UnPauseGame();
			cGameScene.UnPauseGameBattle();
		}

		// Pairs with the SetTutorialUIEnable(null, false) call made in Open.
		UIManager.Instance().SetTutorialUIEnable(null);
		UIManager.Instance().RemoveUI("TutorialUI");

		// Restores normal game speed whatever the script set.
		Time.timeScale = 1.0f;

		// Shared state is cleared before the follow-up screens below are opened, so m_bVisible is
		// already false when they run.
		m_pWorkUI = null;
		m_pTutorialUI = null;
		m_bVisible = false;
		
		// The result page opens only after a stage talk marked by the game scene as its last one.
		if( m_bStageTalkMode )
		{
			GameScene cGameScene = SceneManager.Instance().GetScene(SceneType.EScene_Game) as GameScene;
			if( cGameScene.m_bStageLastTalkMode )
			{
				cGameScene.OpenResultPage();
			}
		}
		
		// Both talk flags are cleared after use, so each follow-up screen opens once per talk.
		m_bStageTalkMode = false;

		// An intro talk ends by showing MapStartUI: it is created with the OnMapStartUI callback
		// if missing, and reactivated otherwise.
		if( m_bIntroTalkMode )
		{		
			UIBase pBase = UIManager.Instance().GetUI("MapStartUI");
			if( pBase == null )
			{
				UIManager.Instance().AddUI( "MapStartUI", OnMapStartUI );
			}
			else
			{
				pBase.SetActive(true);
			}
		}

		m_bIntroTalkMode = false;

		//preload된 이미지 날리기.
		UIManager.Instance().RemoveTextureAsset( "tutorial" );
	}	

	/// <summary>
	/// Ignores any UI that is not a MapStartUI. It resets the replay info, shows the start screen
	/// and hides MapSelUI if that exists.
	/// </summary>
	public static void OnMapStartUI( UIBase pUI, int iSel )
	{
		MapStartUI pMapStartUI = pUI as MapStartUI;
		if( pMapStartUI == null )	return;

		//튜토리얼 형식일때는 속도계수를 초기화해주는 게 아니라 재생을 멈춰준다.
		UIManager.Instance().m_pReplayInfo.Init();
		
		//시작씬의 제일 상단에 있으므로 MapSelUI를 닫아준다.
		pMapStartUI.SetActive(true);
		UIBase pBase = UIManager.Instance().GetUI("MapSelUI");
		if( pBase != null )
		{
			pBase.SetActive(false);
		}
	}

	/// <summary>
	/// Walks the same lessons in the same order as ExecuteEvent, with the same level gates, but
	/// reads no UI and m_bVisible and changes nothing. Stage0–Stage3 have no level gate, so any of
	/// them unfinished gives true. Example: all stage bits set, Arena bit clear, user level 9 and
	/// arena start level 10 means Arena is skipped and the checks go on.
	/// </summary>
	public static bool IsExecuteEvent()
	{
		if( (JCNetworkManager.Instance.m_Tutorial & (uint) ETutorialType.ETutorialType_Stage0) == 0 )
		{	
			return true;
		}

		if( (JCNetworkManager.Instance.m_Tutorial & (uint) ETutorialType.ETutorialType_Stage1) == 0 )
		{
			return true;
		}

		if( (JCNetworkManager.Instance.m_Tutorial & (uint) ETutorialType.ETutorialType_Stage2) == 0 )
		{
			return true;
		}

		if( (JCNetworkManager.Instance.m_Tutorial & (uint) ETutorialType.ETutorialType_Stage3) == 0 )
		{
			return true;
		}

		if( (JCNetworkManager.Instance.m_Tutorial & (uint) ETutorialType.ETutorialType_Arena) == 0 )
		{
			int iOpenLevel = DataManager.Instance().GetUserBenefitStartLevel(EUserBenefitType.EUserBenefitType_Arena);
			if( JCNetworkManager.Instance.m_UserLevel >= iOpenLevel )
            {
                return true;
            }
		}

		if( (JCNetworkManager.Instance.m_Tutorial & (uint) ETutorialType.ETutorialType_Skill) == 0 )
		{
			int iOpenLevel = DataManager.Instance().GetUserBenefitStartLevel(EUserBenefitType.EUserBenefitType_SkillUpgrade);
		 	if( JCNetworkManager.Instance.m_UserLevel >= iOpenLevel )
			{
	            return true;
	        }
	    }

		if( (JCNetworkManager.Instance.m_Tutorial & (uint) ETutorialType.ETutorialType_Dungeon) == 0 )
		{
			// Dungeon also needs GetOpenDungeonSlot() to return 0 or more, the same gate
			// ExecuteEvent uses.
			if( JCNetworkManager.Instance.GetOpenDungeonSlot() >= 0)
			{
				int iOpenLevel = DataManager.Instance().GetUserBenefitStartLevel(EUserBenefitType.EUserBenefitType_Dungeon);
				if( JCNetworkManager.Instance.m_UserLevel >= iOpenLevel )
				{
					return true;
				}
			}
		}

		if( (JCNetworkManager.Instance.m_Tutorial & (uint) ETutorialType.ETutorialType_Reinforce) == 0 )
		{
			int iOpenLevel = DataManager.Instance().GetUserBenefitStartLevel(EUserBenefitType.EUserBenefitType_EquipmentUpgrade);
			if( JCNetworkManager.Instance.m_UserLevel >= iOpenLevel )
			{
				return true;
			}
		}

		// SkyTower is gated by the Conquest benefit level, as in ExecuteEvent.
		if( (JCNetworkManager.Instance.m_Tutorial & (uint) ETutorialType.ETutorialType_SkyTower) == 0 )
		{
			int iOpenLevel = DataManager.Instance().GetUserBenefitStartLevel(EUserBenefitType.EUserBenefitType_Conquest);
			if( JCNetworkManager.Instance.m_UserLevel >= iOpenLevel )
			{
				return true;
			}
		}

		if( (JCNetworkManager.Instance.m_Tutorial & (uint) ETutorialType.ETutorialType_Raid) == 0 )
		{
			int iOpenLevel = DataManager.Instance().GetUserBenefitStartLevel(EUserBenefitType.EUserBenefitType_Raid);
			if( JCNetworkManager.Instance.m_UserLevel >= iOpenLevel )
			{
				return true;
			}
		}

		if( (JCNetworkManager.Instance.m_Tutorial & (uint) ETutorialType.ETutorialType_Season2) == 0 )
		{
			int iOpenLevel = DataManager.Instance().GetUserBenefitStartLevel(EUserBenefitType.EUserBenefitType_Season2);
			if( JCNetworkManager.Instance.m_UserLevel >= iOpenLevel )
			{
				return true;
			}
		}

		// Reached only when every listed lesson is done or still locked by level.
		return false;
	}

	/// <summary>
	/// Starts at most one lesson per call: the first unfinished one, in fixed order, whose gates
	/// pass and whose UI is active. If a pending lesson's UI is not active, the checks fall through
	/// to later lessons instead of stopping.
	/// </summary>
	public static bool ExecuteEvent()
	{	
		//튜토리얼 중이라면 그만.
		if( m_bVisible )
		{
			return false;
		}

		//튜토리얼 10 스테이지 플레이
		if( (JCNetworkManager.Instance.m_Tutorial & (uint) ETutorialType.ETutorialType_Stage0) == 0 )
		{
			// Stage0 is the only lesson opened over an active GameUI; all the others need an
			// active LobbyUI.
			UIBase pGameUI = UIManager.Instance().GetUI("GameUI");
			if( pGameUI != null && pGameUI.GetActive() )
			{
				if( Open( "stage0", pGameUI ) )
				{
					m_iStep = ETutorialType.ETutorialType_Stage0;
					return true;
				}
			}
		}

		//튜토리얼 11 전투 결과창
		if( (JCNetworkManager.Instance.m_Tutorial & (uint) ETutorialType.ETutorialType_Stage1) == 0 )
		{
			UIBase pLobbyUI = UIManager.Instance().GetUI("LobbyUI");
			if( pLobbyUI != null && pLobbyUI.GetActive() )
			{			
				// The stage lessons stage a running EXP total. Stage1 sets user EXP 0 and shows 6
				// of 6, Stage2 sets 6 and shows 6 of 12, and Stage3 sets 12 and shows 6 of 18.
				// These writes happen before Open, so they remain even when Open fails.
				JCNetworkManager.Instance.m_UserEXP = 0;
				
				GameResultUI.m_iTutorialGetEXP = 6;
				GameResultUI.m_iTutorialTotalEXP = 6;
				if( Open( "stage1", pLobbyUI ) )
				{
					m_iStep = ETutorialType.ETutorialType_Stage1;
					return true;
				}
			}
		}

		//튜토리얼 12 전투 재도전 및 유닛 upgrade
		if( (JCNetworkManager.Instance.m_Tutorial & (uint) ETutorialType.ETutorialType_Stage2) == 0 )
		{
			UIBase pLobbyUI = UIManager.Instance().GetUI("LobbyUI");
			if( pLobbyUI != null && pLobbyUI.GetActive() )
			{
				JCNetworkManager.Instance.m_UserEXP = 6;
				
				GameResultUI.m_iTutorialGetEXP = 6;
				GameResultUI.m_iTutorialTotalEXP = 12;

				//아이템 추가.
				AddMaterialItem( 5033, 1 );

				// Stage play info is rebuilt and stage score 1 is set before the script opens; the
				// Stage3 branch repeats this and also sets stage 2.
				JCNetworkManager.Instance.CreateStagePlayInfo( 0 );
				JCNetworkManager.Instance.SetStageScore( 1, 3 );

				if( Open( "stage2", pLobbyUI ) )
				{
					m_iStep = ETutorialType.ETutorialType_Stage2;

					//new 마크 보이게 하자..
					if(pLobbyUI.GetParentUI() != null)
					{
						   
						// The true argument includes inactive sprites, so every sprite named
						// HeroNew under the lobby's parent is switched on, even if it is hidden.
						UISprite[] temp = pLobbyUI.GetParentUI().GetComponentsInChildren<UISprite>( true );
						for( int n = 0; n < temp.Length; n++ )
						{
							if( temp[n].name == "HeroNew" )
							{
								temp[n].gameObject.SetActive( true );
							}
						}
					}
					return true;
				}
			}
		}


		//튜토리얼 12 전투 재도전 및 유닛 upgrade
		if( (JCNetworkManager.Instance.m_Tutorial & (uint) ETutorialType.ETutorialType_Stage3) == 0 )
		{
			UIBase pLobbyUI = UIManager.Instance().GetUI("LobbyUI");
			if( pLobbyUI != null && pLobbyUI.GetActive() )
			{
				JCNetworkManager.Instance.m_UserEXP = 12;
				
				GameResultUI.m_iTutorialGetEXP = 6;
				GameResultUI.m_iTutorialTotalEXP = 18;

				JCNetworkManager.Instance.CreateStagePlayInfo( 0 );
				JCNetworkManager.Instance.SetStageScore( 1, 3 );
				JCNetworkManager.Instance.SetStageScore( 2, 3 );

				if( Open( "stage3", pLobbyUI ) )
				{
					// These two reward flags are set only when the Stage3 script actually opened.
					JCNetworkManager.Instance.m_bNowRecvAttendanceReward = true;
					JCNetworkManager.Instance.m_bGetSevenDayReward = true;
					m_iStep = ETutorialType.ETutorialType_Stage3;

					return true;
				}
			}
		}

		//튜토리얼 13 아레나 오픈.
		if( (JCNetworkManager.Instance.m_Tutorial & (uint) ETutorialType.ETutorialType_Arena) == 0 )
		{
			// Each lesson below opens only once the user level reaches the start level of its
			// benefit type.
			int iOpenLevel = DataManager.Instance().GetUserBenefitStartLevel(EUserBenefitType.EUserBenefitType_Arena);
			if( JCNetworkManager.Instance.m_UserLevel >= iOpenLevel )
			{
				UIBase pLobbyUI = UIManager.Instance().GetUI("LobbyUI");
				if( pLobbyUI != null && pLobbyUI.GetActive() )
				{
					if( Open( "arena", pLobbyUI ) )
					{
						m_iStep = ETutorialType.ETutorialType_Arena;
						return true;
					}
				}
			}
		}

		//튜토리얼 14 스킬강화 오픈
		if( (JCNetworkManager.Instance.m_Tutorial & (uint) ETutorialType.ETutorialType_Skill) == 0 )
		{
			int iOpenLevel = DataManager.Instance().GetUserBenefitStartLevel(EUserBenefitType.EUserBenefitType_SkillUpgrade);
			if( JCNetworkManager.Instance.m_UserLevel >= iOpenLevel )
			{
	            UIBase pLobbyUI = UIManager.Instance().GetUI("LobbyUI");
	            if (pLobbyUI != null && pLobbyUI.GetActive())
	            {
	                if (Open("skill", pLobbyUI))
	                {
	                    m_iStep = ETutorialType.ETutorialType_Skill;
	                    return true;
	                }
	            }
			}
		}

		//튜토리얼 15 던전오픈
		if( (JCNetworkManager.Instance.m_Tutorial & (uint) ETutorialType.ETutorialType_Dungeon) == 0 )
		{	
			// The dungeon slot check comes before the level check, so no dungeon lesson opens
			// without an open slot, whatever the level.
			if( JCNetworkManager.Instance.GetOpenDungeonSlot() >= 0)	//던전을 할 수 있는 상태에서만 한다.
			{
				int iOpenLevel = DataManager.Instance().GetUserBenefitStartLevel(EUserBenefitType.EUserBenefitType_Dungeon);
				if( JCNetworkManager.Instance.m_UserLevel >= iOpenLevel )
				{
					UIBase pLobbyUI = UIManager.Instance().GetUI("LobbyUI");
					if( pLobbyUI != null && pLobbyUI.GetActive() )
					{
						if( Open( "dungeon", pLobbyUI ) )
						{
							m_iStep = ETutorialType.ETutorialType_Dungeon;
							return true;
						}
					}
				}
			}
		}

		//튜토리얼 16 강화오픈
		if( (JCNetworkManager.Instance.m_Tutorial & (uint) ETutorialType.ETutorialType_Reinforce) == 0 )
		{
			int iOpenLevel = DataManager.Instance().GetUserBenefitStartLevel(EUserBenefitType.EUserBenefitType_EquipmentUpgrade);
			if( JCNetworkManager.Instance.m_UserLevel >= iOpenLevel )
			{
				UIBase pLobbyUI = UIManager.Instance().GetUI("LobbyUI");
				if( pLobbyUI != null && pLobbyUI.GetActive() )
				{
					if( Open( "reinforce", pLobbyUI ) )
					{
						m_iStep = ETutorialType.ETutorialType_Reinforce;
						return true;
					}
				}
			}
		}

		//튜토리얼 17 하늘의탑
		if( (JCNetworkManager.Instance.m_Tutorial & (uint) ETutorialType.ETutorialType_SkyTower) == 0 )
		{
			int iOpenLevel = DataManager.Instance().GetUserBenefitStartLevel(EUserBenefitType.EUserBenefitType_Conquest);
			if( JCNetworkManager.Instance.m_UserLevel >= iOpenLevel )
			{
				UIBase pLobbyUI = UIManager.Instance().GetUI("LobbyUI");
				if( pLobbyUI != null && pLobbyUI.GetActive() )
				{
					if( Open( "tower", pLobbyUI ) )
					{
						m_iStep = ETutorialType.ETutorialType_SkyTower;
						return true;
					}
				}
			}
		}

		//튜토리얼 18 레이드
		if( (JCNetworkManager.Instance.m_Tutorial & (uint) ETutorialType.ETutorialType_Raid) == 0 )
		{
			int iOpenLevel = DataManager.Instance().GetUserBenefitStartLevel(EUserBenefitType.EUserBenefitType_Raid);
			if( JCNetworkManager.Instance.m_UserLevel >= iOpenLevel )
			{
				UIBase pLobbyUI = UIManager.Instance().GetUI("LobbyUI");
				if( pLobbyUI != null && pLobbyUI.GetActive() )
				{
					if( Open( "raid", pLobbyUI ) )
					{
						m_iStep = ETutorialType.ETutorialType_Raid;
						return true;
					}
				}
			}
		}
		
		// Reached only when nothing opened; the stage talk flag is cleared as well.
		m_bStageTalkMode = false;
		return false;
	}
	
	/// <summary>
	/// Rebuilds the same three heroes for the first unfinished lesson among Stage0–Stage3, then
	/// returns; it does nothing once Stage3 is done. EXP goes 0, 0, 74, 149 across the four stages.
	/// The third hero is leader from Stage1 on, and stage slots are 0 for Stage0, then 1, 2 and 3
	/// from Stage2. AddCharacterUnit resets entries in place, so repeat calls give the same state.
	/// </summary>
	public static void ExecutePreEvent() //대사나 일반 인게임 튜토리얼 시작 전에 꼭 실행돼야 할 부분.
	{
		if( (JCNetworkManager.Instance.m_Tutorial & (uint) ETutorialType.ETutorialType_Stage0) == 0 )
		{	
			AddCharacterUnit( 1029, 0, 0, false ); //그리펜 1080
			AddCharacterUnit( 1021, 0, 0, false ); //리블 1300
			AddCharacterUnit( 1008, 0, 0, false ); //사라 750
			return;
		} 
		if( (JCNetworkManager.Instance.m_Tutorial & (uint) ETutorialType.ETutorialType_Stage1) == 0 )
		{
			AddCharacterUnit( 1029, 0, 0, false ); //그리펜 1080
			AddCharacterUnit( 1021, 0, 0, false ); //리블 1300
			AddCharacterUnit( 1008, 0, 1, true ); //사라 750
			return;
		}

		if( (JCNetworkManager.Instance.m_Tutorial & (uint) ETutorialType.ETutorialType_Stage2) == 0 )
		{
			AddCharacterUnit( 1029, 74, 1, false ); //그리펜 1080
			AddCharacterUnit( 1021, 74, 2, false ); //리블 1300
			AddCharacterUnit( 1008, 74, 3, true ); //사라 750
			return;
		}

		if( (JCNetworkManager.Instance.m_Tutorial & (uint) ETutorialType.ETutorialType_Stage3) == 0 )
		{
			AddCharacterUnit( 1029, 149, 1, false ); //그리펜 1080
			AddCharacterUnit( 1021, 149, 2, false ); //리블 1300
			AddCharacterUnit( 1008, 149, 3, true ); //사라 750
			return;
		}

	}
	
	/// <summary>
	/// Opens "upgrade" only when all six m_Requirement entries are nonzero. AddCharacterUnit zeroes
	/// them, so heroes it creates do not qualify until those entries are filled.
	/// </summary>
	public static void ExecuteUpgradeCharacter( JCItemCharacter pServer, CharacterInfoUI pUI )
	{
		if( m_bVisible )	//튜토리얼 중이라면 그만.
		{
			return;
		}
		
		if( (JCNetworkManager.Instance.m_Tutorial & (uint) ETutorialType.ETutorialType_Upgrade) == 0 )
		{	
			if( pServer == null || pUI == null )
			{
				return;
			}
			
			bool bGoSuc = true;
			// bGoSuc stays true only if none of the six entries is 0; one zero is enough to stop
			// the lesson.
			for(int i=0;i<6;i++)
			{
				if(pServer.m_Requirement[i] == 0)
				{
					bGoSuc = false;
				}
			}
		
			if( bGoSuc == true )
			{
				Open( "upgrade", pUI );			
				m_iStep = ETutorialType.ETutorialType_Upgrade;
			}
		}			
	}

	public static bool ExecuteEquipOpen( JCItemCharacter pServerData, CharacterData pClientData, CharacterInfoUI pUI )
	{
		if( m_bVisible )	//튜토리얼 중이라면 그만.
		{
			return false;
		}

		if( pUI == null || pUI.GetActive() == false )
			return false;

		//CharacterInfoUI탭이 장비가 아닌 상태면 알리지 않는다.
		if( pUI.m_iTabIndex == (int) ECharacterMenuTabType.ECharacterMenuTabType_Evolve )
		{
			return false;
		}

		// The gate uses the hero's own m_Level, not the user level. A null pServerData also
		// returns false here.
		int iOpenLevel = DataManager.Instance().GetUserBenefitStartLevel(EUserBenefitType.EUserBenefitType_EquipmentSlot);
		if( pServerData == null || pServerData.m_Level < iOpenLevel )
		{
			return false;
		}

		//이미 붙어 있다면 그만
		if( pServerData.m_Equipment[0].m_TID != 0 )
		{
			// The lesson is only offered while equipment slot 0 is empty, and AddCharacterUnit
			// clears that slot.
			return false;
		}

		// The loop scans owned equipment materials for one whose class suits the hero's sub job.
		// If Open fails on a match, it keeps scanning and tries Open again on the next match.
		if( (JCNetworkManager.Instance.m_Tutorial & (uint) ETutorialType.ETutorialType_Equip) == 0 )
		{	
			Dictionary<int, JCItemEquip> pEquipList = JCNetworkManager.Instance.GetEquipItemMaterialDic();
			foreach( JCItemEquip cData in pEquipList.Values )
			{				
				ItemEquipData pData = DataManager.Instance().GetItemEquipData( cData.m_TID );
				if( pData != null )
				{
					bool bIsOpen = DataManager.Instance().IsEquipClass( pData, pClientData.iSubJobType );
					
					//해당 직업에 무기가 있다면
					if( bIsOpen )
					{
						if( Open( "equip", pUI ) )
						{
							m_iStep = ETutorialType.ETutorialType_Equip;
							return true;
						}
					}
				}
			}
		} 

		return false;
	}

	/// <summary>
	/// The needed count is m_ReqCount at the hero's current m_Rare, for values 0 to 4; a rare of 5
	/// or more leaves the need at 0, so the lesson never opens. The count on hand comes from the
	/// material whose key is the hero's iID. Example: m_Rare 1, m_ReqCount[1] = 20 and 25 owned
	/// means the lesson opens.
	/// </summary>
	public static bool ExecuteEvolveCharacter( JCItemCharacter pServerData, CharacterData pClientData, CharacterInfoUI pUI )
	{
		if( m_bVisible )	//튜토리얼 중이라면 그만.
		{
			return false;
		}

		if( pUI == null || pUI.GetActive() == false )
			return false;

		if( pServerData == null  )
		{
			return false;
		}

		if( (JCNetworkManager.Instance.m_Tutorial & (uint) ETutorialType.ETutorialType_Evolve) == 0 )
		{	
			UpRareCharacterRequirement cData = DataManager.Instance().GetCharacterUpRareRequirement( pClientData.iTear );
			if( cData != null )
			{
				int iNeedCount = 0;
				int iHaveCount = 0;
				JCItemMaterial pMaterial = JCNetworkManager.Instance.GetItemMaterialInfo(pClientData.iID);
				if( pMaterial != null )
				{
					iHaveCount = pMaterial.m_Count;
				}
				
				if( pServerData.m_Rare < 5 )
				{
					iNeedCount = cData.m_ReqCount[pServerData.m_Rare];
				}
				
				if( iNeedCount > 0 && iHaveCount >= iNeedCount )
				{
					Open( "evolve", pUI );			
					m_iStep = ETutorialType.ETutorialType_Evolve;
					return true;
				}
			}
		} 

		return false;
	}

	/// <summary>
	/// Opens "useexp" at the first owned material whose etc data has item type Exp; the remaining
	/// items are not looked at.
	/// </summary>
	public static void ExecuteUseExp( InvenUI pUI )
	{
		if( m_bVisible )	//튜토리얼 중이라면 그만.
		{
			return;
		}
		
		if( (JCNetworkManager.Instance.m_Tutorial & (uint) ETutorialType.ETutorialType_UseExp) == 0 )
		{	
			if( pUI == null )
			{
				return;
			}
			
			Dictionary<int, JCItemMaterial> pList = JCNetworkManager.Instance.GetItemMaterialDic();
			foreach( JCItemMaterial cData in pList.Values )
			{				
				ItemEtcData pETCData = DataManager.Instance().GetItemEtcData(cData.m_TID);
				if( pETCData != null )
				{
					if( pETCData.iItemType == (int) EItemType.EItemType_Exp )
					{
						Open( "useexp", pUI );			
						m_iStep = ETutorialType.ETutorialType_UseExp;

						return;
					}
				}
			}		
		}	
	}

	/// <summary>
	/// Unlike ExecuteUseExp, the match is on the item's iID equalling the EItemTimeType_Heal value,
	/// not on its item type.
	/// </summary>
	public static void ExecuteUseTime( MapStartUI pUI )
	{
		if( m_bVisible )	//튜토리얼 중이라면 그만.
		{
			return;
		}
		
		if( (JCNetworkManager.Instance.m_Tutorial & (uint) ETutorialType.ETutorialType_UseTime) == 0 )
		{	
			if( pUI == null)
			{
				return;
			}
			
			Dictionary<int, JCItemMaterial> pList = JCNetworkManager.Instance.GetItemMaterialDic();
			foreach( JCItemMaterial cData in pList.Values )
			{				
				ItemEtcData pETCData = DataManager.Instance().GetItemEtcData(cData.m_TID);
				if( pETCData != null )
				{
					if( pETCData.iID == (int) EItemTimeType.EItemTimeType_Heal )
					{
						Open( "usetime", pUI );			
						m_iStep = ETutorialType.ETutorialType_UseTime;

						return;
					}
				}
			}		
		}	
	}

	
	/// <summary>
	/// Builds the script name from theme and stage: theme 2, stage 5 gives "stage_2_5". It does not
	/// check m_bVisible itself; Open refuses if a TutorialUI already exists. The intro flag ends up
	/// true only on success.
	/// </summary>
	public static bool ExecuteIntroTalk(int iNowTheme, int iNowStage)
	{
		UIBase pUI = UIManager.Instance().GetUI("MapSelUI");
		if( Open( "stage_" + iNowTheme + "_" + iNowStage, pUI ) )
		{
			m_bIntroTalkMode = true;
			return true;
		}

		m_bIntroTalkMode = false;
		return false;
	}

	/// <summary>
	/// Needs an existing GameUI. Theme 2, stage 5, phase 1 gives the script "talk2_5_1", and the
	/// stage talk flag is set only if it opens.
	/// </summary>
	public static bool ExecuteTalk(int iNowTheme, int iNowStage, int iNowPhase)
	{
		UIBase pUI = UIManager.Instance().GetUI("GameUI");
		if( pUI != null )
		{
			StageInfo cStageInfo = DataManager.Instance().GetStageInfo(JCNetworkManager.Instance.GetSelStage());
			if( Open( "talk" + iNowTheme + "_" + iNowStage + "_" + iNowPhase, pUI ) )
			{
				m_bStageTalkMode = true;
				return true;
			}
		}

		m_bStageTalkMode = false;
		return false;
	}
	
	/// <summary>
	/// An existing entry with the same ID is reset in place, so calling this again overwrites the
	/// hero's EXP, slots, skills and equipment rather than adding a second copy. It returns false,
	/// with no change made, when the character data or the list is missing.
	/// </summary>
	/// <summary>
	/// Number of heroes placed in the stage party, the squad size of a tutorial battle.
	/// </summary>
	public static int GetUnitCount()
	{
		// Returns 0 when the character dictionary is missing.
		Dictionary<int, JCItemCharacter> pList = JCNetworkManager.Instance.GetItemCharacterDic();
		if( pList == null )
		{
			return 0;
		}

		int iCount = 0;
		foreach( JCItemCharacter cServerData in pList.Values )
		{
			if( cServerData.m_PlaySlot[(int)EPlaySlotType.EPlaySlotType_Stage] > 0 )
			{
				iCount++;
			}
		}
		return iCount;
	}

	/// <summary>
	/// Writes only to the dictionary from GetItemCharacterDic, adding a new JCItemCharacter under
	/// iUnitID when none exists.
	/// </summary>
	public static bool AddCharacterUnit( int iUnitID, int iExp, int iStageSlotCount, bool bLeader = false)
	{
		CharacterData pCharacterData = DataManager.Instance().GetCharacterData(iUnitID);
		if( pCharacterData == null )
		{
			return false;
		}

		Dictionary<int, JCItemCharacter> pList = JCNetworkManager.Instance.GetItemCharacterDic();
		if( pList == null )
		{
			return false;
		}

		int i = 0;

		JCItemCharacter cServerData = null;
		if( pList.TryGetValue( iUnitID, out cServerData ) == false )
		{
			cServerData = new JCItemCharacter();
			pList.Add( iUnitID, cServerData );
		}

		cServerData.m_TID = iUnitID;
		cServerData.m_Grade = 1;
		cServerData.m_Rare = 1;
		cServerData.m_EXP = iExp;
		
		// All 60 play slots are cleared first. Index 0 then becomes 1 only for the leader, and
		// index 1 takes iStageSlotCount cast to byte.
		for(i=0;i<60;i++)
		{
			cServerData.m_PlaySlot[i] = 0;
		}
	
		if( bLeader == true )
		{
			cServerData.m_PlaySlot[0] = 1;
		}
					
		cServerData.m_PlaySlot[1] = (byte) iStageSlotCount;
		
		// Every one of the 8 skills goes to level 1, the 6 requirements to 0 and the 4 equipment
		// slots to empty.
		for(i=0;i<8;i++)
		{
			cServerData.m_SkillLevel[i] = 1;
		}
	
		for(i=0;i<6;i++)
		{
			cServerData.m_Requirement[i] = 0;
		}
		
		for(i=0;i<4;i++)
		{
			cServerData.m_Equipment[i].m_TID = 0;
			cServerData.m_Equipment[i].m_UID = 0;
		}
	
		cServerData.m_CostumeTID = 0;
		// Level is derived from m_EXP, which also fills iBeforeExp and iNextExp, so it must run
		// after m_EXP is written.
		cServerData.m_Level = (byte) DataManager.Instance().GetChLV(cServerData.m_EXP, out cServerData.iBeforeExp, out cServerData.iNextExp);
			
		return true;
	}

	/// <summary>
	/// Sets the count rather than adding to it: an item held 3 times is held once after
	/// AddMaterialItem(id, 1).
	/// </summary>
	public static bool AddMaterialItem( int iItemID, int iCount )
	{
		Dictionary<int, JCItemMaterial> pList = JCNetworkManager.Instance.GetItemMaterialDic();
		if( pList == null )
		{
			return false;
		}

		JCItemMaterial cServerData = null;
		if( pList.TryGetValue( iItemID, out cServerData ) == false )
		{
			cServerData = new JCItemMaterial();
			pList.Add( iItemID, cServerData );
		}
		
		cServerData.m_TID = iItemID;
		cServerData.m_Count = iCount;

		return true;
	}
	
	/// <summary>
	/// Does nothing when the dictionary is missing or holds no such item.
	/// </summary>
	public static void RemoveMaterialItem( int iItemID )
	{	
		Dictionary<int, JCItemMaterial> pList = JCNetworkManager.Instance.GetItemMaterialDic();
		if( pList == null )
		{
			return;
		}

		JCItemMaterial cServerData = null;
		if( pList.TryGetValue( iItemID, out cServerData ) == true )
		{
			pList.Remove( iItemID );
		}
	}
}
