/*
 * Builds and drives a stage-select map screen. Create finds scene objects by name and restores the
 * season, difficulty and chapter to focus on, then calls SetDifferMode and LoadMap. LoadMap picks
 * a background texture. Once that texture is loaded, either at once or later in Update, SetButton
 * filters stage data by season, difficulty (m_World) and chapter (m_Theme), places up to ten
 * StageButton clones and rebuilds the chapter navigation bar. Clicks either move between chapters
 * or go to ClickStageButton, which checks score and level before opening MapStartUI. The mine map
 * flag on JCNetworkManager switches data sources, titles and button templates throughout.
 */
using UnityEngine;
using System.Collections.Generic;

//---------------------------------------------------------------
//  UI 
//---------------------------------------------------------------
public class MapSelUI : UIBase
{
	/// <summary>
	/// IsSeaonType splits stages at this index: an index of 360 or less counts as season one, and
	/// 361 or more counts as season two.
	/// </summary>
	public const int LAST_SEASONONEID			= 360;	// 시즌 1의 마지막 스테이지의 ID
	/// <summary>
	/// Create uses this to cap the chapter when a stage's m_World is above NightMare, and OnClick
	/// uses it as the bound of its navigation-button search.
	/// </summary>
	public const int LAST_SEASONONETHEME		= 12;	// 시즌 1의 마지막 테마 번호
	
	/// <summary>
	/// Size of m_pButtonChapterList. SetButton walks every slot to show or hide navigation buttons,
	/// and SetNaviChapterButton ignores indexes at or beyond it.
	/// </summary>
	private const int CHAPTER_NUMBER				= 20;	// CHAPTER_NUMBER
	/// <summary>
	/// Caps the stage button pool, so stages past the tenth in m_NowStages get no button.
	/// </summary>
	private const int STAGEBUTTON_MAXCOUNT			= 10;	// STAGEBUTTON_MAXCOUNT
	
	/// <summary>
	/// Static, so it outlives a screen instance; SetChapterAutoPos writes it and Create reads it to
	/// decide which stage the map focuses on.
	/// </summary>
	public static ChapterPos	m_iChapterPos		= ChapterPos.Last;
	
	/// <summary>
	/// Set once the current chapter's background has been applied; LoadMap clears it, and Update
	/// then polls m_pTexInfoBG until IsLoad reports true.
	/// </summary>
	private bool m_bLoadTexture = false; // 텍스쳐 로딩
	
	private UIPanel m_pPanelMap = null;			// 맵관련 패널
	private UIPanel m_pPanelNavi = null;		// 상단 지도 패널
	private UISprite m_pSpriteNavi = null;			// 상단 지도 배경
	
	/// <summary>
	/// Fetched by LoadMap and possibly still loading; Update and LoadMap both check IsLoad before
	/// using it.
	/// </summary>
	private UITextureInfo m_pTexInfoBG = null;		// 맵 텍스쳐 정보
	private UITexture m_pTextureBG = null;			// 맵 배경 
	private UIButton m_pButtonNext = null;
	private UIButton m_pButtonPrev = null;
	private UIButton m_pButtonNavi = null;			// 상단 지도의 버튼 원본
	private UIButton[] m_pButtonChapterList = null;	// 상단 지도의 버튼 목록
	
	private GameObject m_pObjectTitleGold = null;	//골드 던전용 타이틀
	private GameObject m_pObjectTitleGold2 = null;	//(1차 이후) 던전용 타이틀
	
	private GameObject m_pObjectGoldFxCamera = null; 
	
	private GameObject m_pObjectGoldDeco = null; 
	
	/// <summary>
	/// Create puts the objects named for Normal, Hard and NightMare into slots 1, 2 and 3 and
	/// leaves slot 0 empty; SetDifferMode and LoadMap index this array by (int)Differ.
	/// </summary>
	private MapSelUI.ModeUI[] m_pModeUI = new MapSelUI.ModeUI[4];
	
	private UIButton m_pButtonMapNormal = null;
	private UIButton m_pButtonMapBossNormal = null;
	private UIButton m_pButtonMapHard = null;
	private UIButton m_pButtonMapBossHard = null;
	private UIButton m_pButtonExtend = null; 
	private UIButton m_pButtonHero = null; // 히어로
	
	private UICamera m_pCameraMain = null;
	private UICamera m_pCameraTop = null;
	
	private UI2DEffect m_pEffectActiveStage = null;

	/// <summary>
	/// One-based chapter number being viewed, compared against StageInfo.m_Theme.
	/// </summary>
	private int m_iCurChapter = 0;
	
	/// <summary>
	/// Pool reused across chapters: SetButton fills it from index 0 and hides the clones of entries
	/// it didn't fill.
	/// </summary>
	private MapSelUI.StageButton[] m_pChangeStageButton = new MapSelUI.StageButton[STAGEBUTTON_MAXCOUNT];
	
	/// <summary>
	/// Index of the last cleared stage, set by SetStageClearInfo, or 0 when nothing is cleared.
	/// ClickStageButton lets this stage be played even at score 0.
	/// </summary>
	private int m_ClearLastStage = 0;
	/// <summary>
	/// Theme of the last cleared stage, defaulting to 1. SetButton uses it as the navigation
	/// chapter count when the viewed difficulty equals m_PlayMode.
	/// </summary>
	private int m_ClearLastChapter = 0;
	
	/// <summary>
	/// Index of the stage whose button gets the FxStageActive effect, and only while that button's
	/// score is 0.
	/// </summary>
	private int m_SelEffectStageIndex = 0;
	
	/// <summary>
	/// Close countdown: CloseUI sets it to 2 and Update removes the UI when it reaches 0. OnClick
	/// and IsPossibleClose refuse to act while it is positive.
	/// </summary>
	protected int m_iCloseCount = 0;
	
	/// <summary>
	/// The first OnActivate call only clears this flag and forwards to the base, so it never
	/// reloads the map that Create already loaded.
	/// </summary>
	private bool m_bFirstActivate = true;
	
	/// <summary>
	/// Difficulty of the last cleared stage. Create uses it to show the difficulty checkboxes, and
	/// SetButton uses it to size the navigation bar.
	/// </summary>
	private Differ m_PlayMode = Differ.Normal;
	/// <summary>
	/// Difficulty currently viewed; it selects which stages SetButton gathers and which ModeUI
	/// title LoadMap uses.
	/// </summary>
	private Differ m_iDifferMode = Differ.Normal;
	
	protected UILabel m_pThemaLabel = null;
	
	/// <summary>
	/// Stages of the viewed chapter and difficulty, rebuilt by every SetButton call in the
	/// dictionary's enumeration order.
	/// </summary>
	private List<StageInfo> m_NowStages = new List<StageInfo>();
	
	/// <summary>
	/// Shown for every difficulty other than Hard and NightMare outside mine mode; see
	/// SetDifferMode.
	/// </summary>
	protected GameObject m_pBoxPanel = null;
	
	//SeasonOne/SeasonTwo용
	private SeasonMapType m_eSelSeasonType = SeasonMapType.SeasonOneMap;
	
	#region Create
	//--------------------------------------------------------------------
	// Create
	//--------------------------------------------------------------------
	public override void Create()
	{
		base.Create();
		
		// The season is copied from the lobby scene into both this screen and JCNetworkManager;
		// without a lobby scene it stays SeasonOneMap.
		LobbyScene Scene = (SceneManager.Instance().GetScene(SceneType.EScene_Lobby) as LobbyScene);
		if(Scene != null)
		{
			m_eSelSeasonType = Scene.m_eSelSeasonType;
			JCNetworkManager.Instance.m_eSeasonMapType = m_eSelSeasonType;
		}
		
		// Must run after the season is set, because it looks up the last clear for that season. It
		// must also run before the checkbox loop below, which reads the m_PlayMode it sets.
		SetStageClearInfo();
		
		AllBGUI pAllBG = UIManager.Instance().GetUI("ALLBG") as AllBGUI;
		if(pAllBG != null)
		{
			if(JCNetworkManager.Instance.m_bMineMapMode == true)
			{
				pAllBG.SetPlayCoinLabel(E_PLAYCOINKIND.E_PLAYCOIN_MINE);
				pAllBG.SetTopMenuMove(eNowMoveUIType.Back);
			}
						
			pAllBG.TipSetting( JCNetworkManager.Instance.m_bMineMapMode );
		}
		
		int i = 0;
		// The ModeUI instances must exist before the name lookups below fill in their fields.
		for( i = 0 ; i < 4 ; i++)
		{
			m_pModeUI[i] = new ModeUI();
		}
		
		m_pButtonChapterList = new UIButton[CHAPTER_NUMBER];
		
		// Both cameras start hidden; LoadMap or Update turns them back on once the background
		// texture is applied.
		UICamera[] Cameras = m_pParent.GetComponentsInChildren<UICamera>(true);
		
		for( i = 0 ; i < Cameras.Length ; i++)
		{
			if( Cameras[i].name == "Camera" )
			{
				m_pCameraMain = Cameras[i];
				m_pCameraMain.gameObject.SetActive(false);
			}
			else if( Cameras[i].name == "TopCamera" )
			{
				m_pCameraTop = Cameras[i];
				m_pCameraTop.gameObject.SetActive(false);
			}
		}
		
		// The label lookup right after this loop reads m_pPanelMap, so a panel named "Panel" has
		// to exist.
		UIPanel[] Panels = m_pParent.GetComponentsInChildren< UIPanel >(true);
		for( i = 0 ; i < Panels.Length ; i++)
		{
			if( Panels[i].name == "Panel" )
			{
				m_pPanelMap = Panels[i];
				continue;
			}

			if( Panels[i].name == "NavigationPanel" )
			{
				m_pPanelNavi = Panels[i];
				continue;
			}
		}

		// The title text is replaced only in mine mode or for season two; otherwise the label
		// keeps its authored text.
		UILabel[] pLabels = m_pPanelMap.GetComponentsInChildren< UILabel >(true);
		for( i = 0 ; i < pLabels.Length ; i++)
		{
			if( pLabels[i].name == "TitleLabel" )
			{
				if(JCNetworkManager.Instance.m_bMineMapMode == true)
				{
					pLabels[i].text = DataManager.Instance().GetGameText("GOLD_STAGE_STAGE_SELECT");
				}
				else if(Scene.m_eSelSeasonType == SeasonMapType.SeasonTwoMap)
				{
					pLabels[i].text = DataManager.Instance().GetGameText("LOBBYMENU_ExtendStage");
				}
				break;
			}
		}
		
		UISprite[] pSprites = m_pParent.GetComponentsInChildren< UISprite >(true);
		for( i = 0 ; i < pSprites.Length ; i++)
		{
			if( pSprites[i].name == "NavigationBarSprite" )
				m_pSpriteNavi = pSprites[i];
		}
		
		// Tabs show by cleared difficulty: Normal and Hard appear once m_PlayMode reaches Hard,
		// and NightMare once it reaches NightMare. With m_PlayMode Normal all three stay hidden.
		// Saved positions let SetModeButton swap them.
		UICheckbox[] pCheckbox = m_pParent.GetComponentsInChildren< UICheckbox >(true);
		for( i = 0 ; i < pCheckbox.Length ; i++)
		{
			if( pCheckbox[i].name == "HardButton" )
			{
				m_pModeUI[2].m_pModeCheckBox = pCheckbox[i];
				m_pModeUI[2].m_pModeCheckBoxPosition = pCheckbox[i].transform.localPosition;
				
				if( m_PlayMode >= Differ.Hard )
				{
					m_pModeUI[2].m_pModeCheckBox.gameObject.SetActive(true);
				}
				else
				{
					m_pModeUI[2].m_pModeCheckBox.gameObject.SetActive(false);
				}
			}
			else if( pCheckbox[i].name == "NormalButton" )
			{
				m_pModeUI[1].m_pModeCheckBox = pCheckbox[i];
				m_pModeUI[1].m_pModeCheckBoxPosition = pCheckbox[i].transform.localPosition;
				
				if( m_PlayMode >= Differ.Hard )
				{
					m_pModeUI[1].m_pModeCheckBox.gameObject.SetActive(true);
				}
				else
				{
					m_pModeUI[1].m_pModeCheckBox.gameObject.SetActive(false);
				}
			}
			else if( pCheckbox[i].name == "NightMareButton" )
			{
				m_pModeUI[3].m_pModeCheckBox = pCheckbox[i];
				m_pModeUI[3].m_pModeCheckBoxPosition = pCheckbox[i].transform.localPosition;
				
				if( m_PlayMode >= Differ.NightMare )
				{
					m_pModeUI[3].m_pModeCheckBox.gameObject.SetActive(true);
				}
				else
				{
					m_pModeUI[3].m_pModeCheckBox.gameObject.SetActive(false);
				}
			}
		}
		
		// The gold decoration and FX camera start hidden; LoadMap shows them only in mine mode.
		Transform[] pTransform = m_pParent.GetComponentsInChildren< Transform >(true);
		for( i = 0 ; i < pTransform.Length ; i++)
		{
			if( pTransform[i].name == "HardMode" )
			{
				m_pModeUI[2].m_pModeObj = pTransform[i].gameObject;
			}
			else if( pTransform[i].name == "NightMareMode" )
			{
				m_pModeUI[3].m_pModeObj = pTransform[i].gameObject;
			}
			else if( pTransform[i].name == "MapTitle" )
			{
				m_pModeUI[1].m_pModeTitle = pTransform[i].gameObject;
			}
			else if( pTransform[i].name == "MapTitleHard" )
			{
				m_pModeUI[2].m_pModeTitle = pTransform[i].gameObject;
			}
			else if( pTransform[i].name == "MapTitleNightmare" )
			{
				m_pModeUI[3].m_pModeTitle = pTransform[i].gameObject;
			}
			else if( pTransform[i].name == "MapTitleGold" )
			{
				m_pObjectTitleGold = pTransform[i].gameObject;
			}
			else if( pTransform[i].name == "MapTitleGold1" )
			{
				m_pObjectTitleGold2 = pTransform[i].gameObject;
			}
			else if( pTransform[i].name == "GoldDungeonDeco" )
			{
				m_pObjectGoldDeco = pTransform[i].gameObject;
				m_pObjectGoldDeco.SetActive(false);
			}
			else if( pTransform[i].name == "FxCamera" )
			{
				m_pObjectGoldFxCamera = pTransform[i].gameObject;
				m_pObjectGoldFxCamera.SetActive(false);
			}
			else if( pTransform[i].name == "BoxPanel" )
			{
				m_pBoxPanel = pTransform[i].gameObject;
			}
		}
		
		// Runs only after the checkbox lookup, because SetModeButton returns early unless the
		// Normal, Hard and NightMare checkboxes were all found.
		SetModeButton();
		
		// Every template found here is hidden and later cloned by StageButton. "Map" and "MapBoss"
		// become the normal templates outside mine mode, and "GoldStage" and "GoldStageBoss" take
		// those fields in mine mode.
		UIButton[] pButtons = m_pParent.GetComponentsInChildren<UIButton>(true);
		for( i = 0 ; i < pButtons.Length ; i++)
		{
			if( pButtons[i].name == "Map" )
			{
				if( JCNetworkManager.Instance.m_bMineMapMode == false )
				{
					m_pButtonMapNormal = pButtons[i];
				}
				pButtons[i].gameObject.SetActive(false);
			}
			else if( pButtons[i].name == "MapBoss" )
			{
				if( JCNetworkManager.Instance.m_bMineMapMode == false )
				{
					m_pButtonMapBossNormal = pButtons[i];
				}
				pButtons[i].gameObject.SetActive(false);
			}
			if( pButtons[i].name == "GoldStage" )
			{
				if( JCNetworkManager.Instance.m_bMineMapMode == true )
				{
					m_pButtonMapNormal = pButtons[i];
				}
				pButtons[i].gameObject.SetActive(false);
			}
			else if( pButtons[i].name == "GoldStageBoss" )
			{
				if( JCNetworkManager.Instance.m_bMineMapMode == true )
				{
					m_pButtonMapBossNormal = pButtons[i];
				}
				pButtons[i].gameObject.SetActive(false);
			}
			else if( pButtons[i].name == "MapHard" )
			{
				m_pButtonMapHard = pButtons[i];
				m_pButtonMapHard.gameObject.SetActive(false);
			}
			else if( pButtons[i].name == "MapBossHard" )
			{
				m_pButtonMapBossHard = pButtons[i];
				m_pButtonMapBossHard.gameObject.SetActive(false);
			}
			else if( pButtons[i].name == "NavigationButton" )
			{
				m_pButtonNavi = pButtons[i];
				m_pButtonNavi.gameObject.SetActive(false);
			}
			else if( pButtons[i].name == "GoldStage1" )
			{
				m_pButtonExtend = pButtons[i];
				m_pButtonExtend.gameObject.SetActive(false);
			}
			else if( pButtons[i].name == "NextButton" )
			{
				m_pButtonNext = pButtons[i];
			}
			else if( pButtons[i].name == "PrevButton" )
			{
				m_pButtonPrev = pButtons[i];
			}
			// This test is its own if, so it runs for every button whatever the chains above
			// matched.
			if( pButtons[i].name == "Hero" )
			{
				m_pButtonHero = pButtons[i];
				SetNewIcon(m_pButtonHero.gameObject, "NewImg", JCNetworkManager.Instance.IsCheckHeroNew() );
			}
		}
		
		UITexture[] pTextures = m_pParent.GetComponentsInChildren< UITexture >(true);
		for( i = 0 ; i < pTextures.Length ; i++)
		{
			if( pTextures[i].name == "bg_0" )
			{
				m_pTextureBG = pTextures[i];
				break;
			}
		}
		
		// One shared effect for the whole screen; SetButton reparents it onto the focus stage
		// button.
		m_pEffectActiveStage = UIManager.Instance().Create2DEffect("FxStageActive", true);
		
		//포커스 어디로..
		StageInfo pLastStage = null;
		// Picks the stage for the focus effect: the last boss stage for ChapterPos.Boss, otherwise
		// the last cleared stage, taken from the mine list or the current season.
		if( m_iChapterPos == ChapterPos.Boss )
		{
			if( JCNetworkManager.Instance.m_bMineMapMode == true )
			{
				pLastStage = JCNetworkManager.Instance.GetLastBossMineStageInfo();
			}
			else
			{
				pLastStage = JCNetworkManager.Instance.GetLastBossStageInfo(m_eSelSeasonType);
			}
		}
		else
		{
			if( JCNetworkManager.Instance.m_bMineMapMode == true )
			{
				pLastStage = JCNetworkManager.Instance.GetLastClearMineStageInfo();
			}
			else
			{
				pLastStage = JCNetworkManager.Instance.GetLastClearStageInfo(m_eSelSeasonType);
			}
		}
		
		if( pLastStage != null )
		{
			m_SelEffectStageIndex = pLastStage.m_Index;
		}
		
		// For ChapterPos.Last the chapter and difficulty come from the currently selected stage
		// instead, while m_SelEffectStageIndex keeps the value found above.
		if( m_iChapterPos == ChapterPos.Last ) 
		{
			if( JCNetworkManager.Instance.m_bMineMapMode == true )
			{
				pLastStage = DataManager.Instance().GetMineStageInfo( JCNetworkManager.Instance.GetSelStage() );
			}
			else
			{
				pLastStage = DataManager.Instance().GetStageInfo( JCNetworkManager.Instance.GetSelStage() );
				// A stage of the other season is no stage to focus on here.
				if( IsSeaonType( pLastStage, m_eSelSeasonType ) == false )
				{
					pLastStage = null;
				}
			}
		}
			
		// With no stage the map opens on chapter 1, Normal. Otherwise m_World gives the difficulty
		// and m_Theme the chapter; a world above NightMare becomes NightMare on chapter 12.
		if( pLastStage == null )
		{
			m_iCurChapter = 1;	// 첫번째 챕터로 이동
			m_iDifferMode = Differ.Normal;
		}				
		else
		{
			m_iDifferMode = (Differ)pLastStage.m_World;
			if ( m_iDifferMode > Differ.NightMare)
			{
				m_iDifferMode = Differ.NightMare;
				m_iCurChapter = LAST_SEASONONETHEME; // 새로운 테마가 생성되어도 최대값 제한 및 사천왕 1단계 유지		
			}
			else
			{
				m_iCurChapter = pLastStage.m_Theme;
			}
		}				
		// Season two has no Normal tab (SetModeButton): its map opens on Hard.
		if( m_eSelSeasonType == SeasonMapType.SeasonTwoMap && m_iDifferMode == Differ.Normal )
		{
			m_iDifferMode = Differ.Hard;
		}
		
		// Hides every tab in mine mode even if SetModeButton returned early because a checkbox was
		// missing.
		if( JCNetworkManager.Instance.m_bMineMapMode == true )
		{
			for( i = 0 ; i < 4 ; ++i )
			{
				if( m_pModeUI[i].m_pModeCheckBox != null )
				{
					m_pModeUI[i].m_pModeCheckBox.gameObject.SetActive(false);
				}
			}
		}
		
		// SetDifferMode must come first: it sets m_iDifferMode and the ModeUI state, and LoadMap
		// reads m_pModeUI[(int)m_iDifferMode] for the title.
		SetDifferMode(m_iDifferMode);
		LoadMap(m_iCurChapter);
	}
	
	public void SetModeButton()
	{
		// Does nothing unless all three difficulty checkboxes were found by Create.
		if( m_pModeUI[1].m_pModeCheckBox == null ||  m_pModeUI[3].m_pModeCheckBox == null || m_pModeUI[2].m_pModeCheckBox == null)
		{
			return;
		}
		
		if( JCNetworkManager.Instance.m_bMineMapMode == true )
		{
			for( int i = 0 ; i < 4 ; ++i )
			{
				if( m_pModeUI[i].m_pModeCheckBox != null )
				{
					m_pModeUI[i].m_pModeCheckBox.gameObject.SetActive(false);
				}
			}
		}
		else if(m_eSelSeasonType == SeasonMapType.SeasonTwoMap )
		{
			// Season two hides Normal and shifts each remaining tab one slot left: Hard moves to
			// Normal's saved position and NightMare to Hard's.
			m_pModeUI[1].m_pModeCheckBox.gameObject.SetActive(false);
			m_pModeUI[3].m_pModeCheckBox.gameObject.transform.localPosition = m_pModeUI[2].m_pModeCheckBoxPosition;
			m_pModeUI[2].m_pModeCheckBox.gameObject.transform.localPosition = m_pModeUI[1].m_pModeCheckBoxPosition;
		}
		else
		{
			// Season one re-shows Normal regardless of m_PlayMode and restores every tab to its
			// saved position; the active state of Hard and NightMare is left alone.
			m_pModeUI[1].m_pModeCheckBox.gameObject.SetActive(true);
			m_pModeUI[1].m_pModeCheckBox.gameObject.transform.localPosition = m_pModeUI[1].m_pModeCheckBoxPosition;
			m_pModeUI[3].m_pModeCheckBox.gameObject.transform.localPosition = m_pModeUI[3].m_pModeCheckBoxPosition;
			m_pModeUI[2].m_pModeCheckBox.gameObject.transform.localPosition = m_pModeUI[2].m_pModeCheckBoxPosition;
		}
	}
	
	public void SetStageClearInfo()
	{
		// Defaults for a player with no clears; m_PlayMode is not reset, so it keeps its previous
		// value in that case.
		m_ClearLastStage = 0;
		m_ClearLastChapter = 1; // 챕터 1장부터 시작 가능
		
		StageInfo pLastClearStage = null;
		if( JCNetworkManager.Instance.m_bMineMapMode == true )
		{
			pLastClearStage = JCNetworkManager.Instance.GetLastClearMineStageInfo();
		}
		else
		{
			pLastClearStage = JCNetworkManager.Instance.GetLastClearStageInfo(m_eSelSeasonType);
		}
		if( pLastClearStage != null )
		{
			m_PlayMode = (Differ)pLastClearStage.m_World;
			m_ClearLastStage = pLastClearStage.m_Index;
			m_ClearLastChapter = pLastClearStage.m_Theme;
		}
	}	
	#endregion
	
	//--------------------------------------------------------------------
	// Update
	//--------------------------------------------------------------------
	public override bool Update()
	{
		// CloseUI sets the countdown to 2, so the UI is removed on the second Update after
		// closing, and Update returns false on that call.
		if(m_iCloseCount > 0)
		{
			m_iCloseCount--;
			if(m_iCloseCount == 0)
			{
				UIManager.Instance().RemoveUI("MapSelUI");
				return false;
			}
		}
		//------------------------------- ------------------------------------------
		// 텍스쳐 로드가 되었다면 액티브 토탈 메뉴, UI를 로드하고 텍스쳐를 셋팅한다.
		//--------------------------------------------------------------------------
		if( m_bLoadTexture == false && m_pTexInfoBG != null )
		{	
			if( m_pTexInfoBG.IsLoad() == true )					
			{						
				m_bLoadTexture = true;						 						
				m_pTextureBG.SetCustomTexture(m_pTexInfoBG);				
				m_pCameraMain.gameObject.SetActive(true);
				m_pCameraTop.gameObject.SetActive(true);
				
				SetButton();
				
				AllBGUI	pAllBG = UIManager.Instance().GetUI("ALLBG") as AllBGUI;
				if(pAllBG != null)					
				{						
					pAllBG.SetActiveTopMenu( true );					
				}					 
			}		
		}

		// Advances each ModeUI's delayed visibility change by one frame.
		for(int i = 0 ; i < 4 ; ++i )
		{
			m_pModeUI[i].Updtae();
		}
		
		base.Update();

		return true;
	}
	
	public override void OnPress(GameObject gs)
	{
	}
	
	public override void OnMouseOut(GameObject gs)
	{
	}
	
	public override void OnActivate(GameObject gs)
	{
		if( m_bFirstActivate == false)
		{
			// Only the three checkbox names change the difficulty; any other object keeps it but
			// still goes through the clamp and reload below.
			if(gs.name == "NormalButton")
			{
				SetDifferMode(Differ.Normal);
			}
			else if(gs.name == "HardButton")
			{
				SetDifferMode(Differ.Hard);
			}
			else if(gs.name == "NightMareButton")
			{
				SetDifferMode(Differ.NightMare);
			}
		
			// Clamps the chapter to the last cleared theme of the new difficulty in this season.
			// Viewing chapter 5 and switching to a difficulty cleared up to theme 3 gives chapter
			// 3; with no clear it gives 1.
			StageInfo pDifferLastStage = JCNetworkManager.Instance.GetDifferLastClearStageInfo((int)m_iDifferMode,m_eSelSeasonType);
			if(m_iCurChapter <= 0)
			{
				m_iCurChapter = 1;
			}
			
			if( pDifferLastStage == null )
			{	
				m_iCurChapter = 1;
			}
			else if( m_iCurChapter > pDifferLastStage.m_Theme )
			{	
				m_iCurChapter = pDifferLastStage.m_Theme;
			}			
			
			LoadMap(m_iCurChapter);
		}
		m_bFirstActivate = false;

		base.OnActivate(gs);
	}
	
	//---------------------------------------------------------------
	// Close
	//---------------------------------------------------------------
	public override bool CloseUI()
	{
		// Mine mode is cleared first, so the TipSetting call below always receives false.
		JCNetworkManager.Instance.m_bMineMapMode = false;
		// A second close while the countdown runs reports success without repeating the work.
		if(m_iCloseCount > 0)
		{
			return true;
		}
		m_iCloseCount = 2;
		AllBGUI pAllBG = UIManager.Instance().GetUI("ALLBG") as AllBGUI;
		if(pAllBG != null)
		{
			pAllBG.SetActive( true );
			pAllBG.SetPlayCoinLabel(E_PLAYCOINKIND.E_PLAYCOIN_ENERGY);
			pAllBG.ChangePoint( 3, JCNetworkManager.Instance.GetEnergy() , true );
			pAllBG.TipSetting( JCNetworkManager.Instance.m_bMineMapMode );
		}

		LobbyUI pLobbyUI = UIManager.Instance().GetUI("LobbyUI") as LobbyUI;
		if(pLobbyUI != null)
		{
			pLobbyUI.SetActive(true);
		}
		return true;
	}
	
	/// <summary>
	/// Callback handed to CheckStageIntro: drops every 2D effect and hides this screen.
	/// </summary>
	public void OnClose(UIBase pUI, int iSel )
	{
		UIManager.Instance().DestroyAll2DEffect();
		SetActive(false);
	}
	
	//---------------------------------------------------------------
	// OnClick
	//---------------------------------------------------------------
	public override void OnClick(GameObject gs)
	{
		if( gs == null )
			return;
		
		// Clicks are ignored while the close countdown is running.
		if(m_iCloseCount > 0)
		{
			return;
		}
		
		int i = 0;
		if( gs.name == "CloseButton" )
		{
			CloseUI();
		}
		//---------------------------------------------
		// 히어로
		//---------------------------------------------
		else if(gs.name == "Hero")
		{
			UIManager.Instance().DestroyAll2DEffect();
						
			LobbyScene pScene = SceneManager.Instance().GetScene( SceneType.EScene_Lobby ) as LobbyScene;
			pScene.CreateUI(HSceneUI.HEROUI, 0, this);
		}
		//---------------------------------------------
		// 다음단계
		//---------------------------------------------
		else if(gs.name == "NextButton")
		{
			// NextButton is only visible while m_iCurChapter is below the navigation chapter count
			// (see SetButton), which bounds this increment.
			++m_iCurChapter;
			LoadMap(m_iCurChapter);
		}
		//---------------------------------------------
		// 이전단계
		//---------------------------------------------
		else if(gs.name == "PrevButton")
		{
			// At chapter 1 the value is clamped back and nothing is reloaded.
			--m_iCurChapter;
			if(m_iCurChapter < 1)
			{
				m_iCurChapter = 1;
			}
			else
			{
				LoadMap(m_iCurChapter);
			}
		}
		//---------------------------------------------
		// 상단지도 클릭
		//---------------------------------------------
		else if(gs.name.IndexOf("NavigationButton") >= 0)
		{
			// Only the first 12 navigation slots are searched; slot i maps to chapter i+1.
			for(i = 0 ; i < LAST_SEASONONETHEME ; i++)
			{
				if(m_pButtonChapterList[i] != null)
				{
					if(gs == m_pButtonChapterList[i].gameObject)
					{
						m_iCurChapter = i + 1;
						LoadMap(m_iCurChapter);
						return;
					}
				}
			}
		}
		//---------------------------------------------
		// 스테이지 클릭
		//---------------------------------------------
		for ( i = 0 ; i < STAGEBUTTON_MAXCOUNT ; ++i )
		{
			// Reached for any name not handled above, including a navigation button that matched
			// no slot; the first pool entry whose clone is gs takes the click.
			if(m_pChangeStageButton[i] == null)
				continue;
			
			if ( m_pChangeStageButton[i].OnClick( gs ) == true )
			{
				ClickStageButton( i );
				return;
			}
		}
	}
	
	public void ClickStageButton( int iIndex )
	{
		// Ignores indexes outside the pool.
		if ( iIndex < 0 || iIndex >= STAGEBUTTON_MAXCOUNT )
			return;
		
		int iSore = m_pChangeStageButton[iIndex].GetScore();
		int iSelstune = m_pChangeStageButton[iIndex].GetStageIndex();
		StageInfo pInfo = null;
		// In mine mode pInfo stays null, so the level check below is skipped.
		if(JCNetworkManager.Instance.m_bMineMapMode == false)
		{
			pInfo = DataManager.Instance().GetStageInfo(iSelstune);
		}
		
		// A stage is playable when it has a score or is the last cleared stage; anything else gets
		// the not-ready popup.
		if(iSore > 0 || m_ClearLastStage == iSelstune)
		{
			// Blocks stages whose required user level exceeds the player's; the popup text is
			// formatted with that level when the game text exists.
			if( pInfo != null && pInfo.m_UserLevel > JCNetworkManager.Instance.m_UserLevel )
			{
				string	szMsg = DataManager.Instance().GetGameText("NextLevelPlay");
				string	szNextLevelPlay = string.Empty;
				if(string.IsNullOrEmpty(szMsg) == false)
				{
					szNextLevelPlay = string.Format( szMsg, pInfo.m_UserLevel );
				}
				
				UIManager.Instance().OpenPopup( null, null, szNextLevelPlay,  ePopupType.ePopup_Basic, ePopupButtonType.eOK );
			}
			else
			{
				// When an intro is shown instead, OnClose later hides this screen and the stage
				// start is skipped.
				if(true == DataManager.Instance().CheckStageIntro( pInfo, new UICallback( OnClose ) ) )
				{
					return;
				}
				
				if(JCNetworkManager.Instance.m_bMineMapMode == true)
				{
					// A mine stage needs its MineStageInfo, which supplies the instant-clear flag;
					// without it nothing opens.
					MineStageInfo pMineInfo = DataManager.Instance().GetMineStageInfo(iSelstune);
					if(pMineInfo == null )
					{
						return;
					}
					
					JCNetworkManager.Instance.m_eStagePlayType = eSelStageType.MineStage;
					JCNetworkManager.Instance.m_bMineInstantMode = pMineInfo.m_bImmidiateClear;
				}
				else
				{
					JCNetworkManager.Instance.m_eStagePlayType = eSelStageType.NormalStage;
					JCNetworkManager.Instance.m_bMineInstantMode = false;
				}
				
				OpenMapStartUI(iSelstune);
			}
		}
		else
		{
			UIManager.Instance().OpenPopup( null, null, DataManager.Instance().GetGameText("EErrorType_Notreadytostage"),  ePopupType.ePopup_Basic, ePopupButtonType.eOK );
		}
	}

	public override void Release()
	{
		UIManager.Instance().DestroyAll2DEffect();
		base.Release();
	}

	/// <summary>
	/// On show, refreshes the hero "new" icon and the tab layout, since both can change while
	/// hidden.
	/// </summary>
	public override void SetActive(bool bActive)
	{
		if(bActive == true)
		{
			if( m_pButtonHero != null)
			{
				SetNewIcon(m_pButtonHero.gameObject, "NewImg", JCNetworkManager.Instance.IsCheckHeroNew() );
			}
			SetModeButton();
		}
		
		base.SetActive(bActive);
	}
	
	//---------------------------------------------------------------
	// OpenMapStartUI
	//---------------------------------------------------------------	
	public void OpenMapStartUI(int iStageIndex)
	{		
		//해당 스테이지 정보
		StageInfo pInfo = DataManager.Instance().GetStageInfo(iStageIndex);
		// An unknown stage index leaves the selection unchanged and opens nothing.
		if(pInfo == null)
		{
			return;
		}
		
		UIManager.Instance().DestroyAll2DEffect();
		// The selection is stored before MapStartUI is added; OnMapStartUI is its completion
		// callback.
		JCNetworkManager.Instance.SetSelStage(iStageIndex);
		UIManager.Instance().AddUI("MapStartUI", OnMapStartUI ,0);
	}
	
	//---------------------------------------------------------------
	// IsLoadMap
	//---------------------------------------------------------------	
	public bool IsLoadMap()
	{
		return m_bLoadTexture;
	}
	
	
	//---------------------------------------------------------------
	// LoadMap
	//---------------------------------------------------------------
	public void LoadMap(int iChapter)
	{
		// Clearing the flag first makes Update poll the new texture if it isn't loaded below.
		m_bLoadTexture = false;
		
		GameObject pTitleObj = null;
		
		if( JCNetworkManager.Instance.m_bMineMapMode == true )
		{
			// Mine mode: chapter 1 uses the first gold title and later chapters the second, and
			// the other one is hidden. Outside mine mode the title comes from the current
			// difficulty's ModeUI.
			if(iChapter == 1)
			{
				pTitleObj = m_pObjectTitleGold;
				
				if(m_pObjectTitleGold2 != null && m_pObjectTitleGold2.activeSelf == true)
				{
					m_pObjectTitleGold2.SetActive(false);
				}
			}
			else
			{
				pTitleObj = m_pObjectTitleGold2;
				if(m_pObjectTitleGold != null && m_pObjectTitleGold.activeSelf == true)
				{
					m_pObjectTitleGold.SetActive(false);
				}
			}
			
			if(pTitleObj.activeSelf == false)
			{
				pTitleObj.SetActive(true);
			}
		}
		else 
		{
			pTitleObj = m_pModeUI[(int)m_iDifferMode].m_pModeTitle;
		}
		
		if(pTitleObj != null)
		{
			//타이틀텍스트 추가.
			UILabel[] pTitleLabels = pTitleObj.GetComponentsInChildren<UILabel>(true);
			
			for( int i = 0 ; i < pTitleLabels.Length ; i++)
			{
				if( pTitleLabels[i].name == "MapTitleLabel" )
				{
					m_pThemaLabel = pTitleLabels[i];
					// Cleared here; SetButton fills it with the first stage's m_ChapterName once
					// buttons are built.
					m_pThemaLabel.text = string.Empty;
				}
			}
		}
		
		if( m_pTextureBG != null )
		{
			if( JCNetworkManager.Instance.m_bMineMapMode == false )
			{
				// Texture names use the zero-based chapter: chapter 3 gives "stage2/bg2" for
				// season two, "stage/bg2" for season one and "stage/gold_bg2" in mine mode.
				if(m_eSelSeasonType == SeasonMapType.SeasonTwoMap)
				{
					m_pTexInfoBG = UIManager.Instance().GetUITex("stage2/bg"+(iChapter-1));
				}
				else
				{
					m_pTexInfoBG = UIManager.Instance().GetUITex("stage/bg"+(iChapter-1));
				}
			}
			else
			{
				m_pTexInfoBG = UIManager.Instance().GetUITex("stage/gold_bg"+(iChapter-1));
			}
			
			// An already-loaded texture finishes here at once; otherwise Update completes the job
			// when IsLoad turns true.
			if( m_bLoadTexture == false && m_pTexInfoBG != null )
			{
				if( m_pTexInfoBG.IsLoad() == true )
				{
					
					m_bLoadTexture = true;
	 					
					m_pTextureBG.SetCustomTexture(m_pTexInfoBG);
					m_pCameraMain.gameObject.SetActive(true);
					m_pCameraTop.gameObject.SetActive(true);
					m_pObjectGoldDeco.SetActive(JCNetworkManager.Instance.m_bMineMapMode);
					m_pObjectGoldFxCamera.SetActive(JCNetworkManager.Instance.m_bMineMapMode);
					SetButton();
					
					AllBGUI	pAllBG = UIManager.Instance().GetUI("ALLBG") as AllBGUI;
					if(pAllBG != null)
					{
						pAllBG.SetActiveTopMenu( true );
					}
				}
			}
		}
	}	
	
	//---------------------------------------------------------------
	// ReloadMap
	//---------------------------------------------------------------
	public void ReloadMap()
	{
		// Recreates the shared effect, because other paths call DestroyAll2DEffect, then rebuilds
		// the current chapter.
		m_pEffectActiveStage = UIManager.Instance().Create2DEffect("FxStageActive", true);
		LoadMap(m_iCurChapter);
	}
	
	public UIButton GetRefButton(bool bBoss)
	{
		// Outside mine mode, Hard and above use the hard templates. Otherwise the normal ones are
		// used, except that in mine mode non-boss stages beyond chapter 1 use the "GoldStage1"
		// template.
		if( m_iDifferMode >= Differ.Hard && JCNetworkManager.Instance.m_bMineMapMode == false)
		{
			if(bBoss == false)
			{
				return m_pButtonMapHard;
			}
			
			return m_pButtonMapBossHard;
		}
		else
		{
			if(bBoss == false)
			{
				if(JCNetworkManager.Instance.m_bMineMapMode == true && m_iCurChapter > 1)
				{
					return m_pButtonExtend;
				}
				return m_pButtonMapNormal;
			}
			
			return m_pButtonMapBossNormal;
		}
	}
	
	// 네비게이션 챕터 버튼 세팅
	public void SetNaviChapterButton(int iChapter, int iLastChapter, int iCurrChapter)
	{
		// iChapter is a zero-based slot and iCurrChapter is one-based; SetButton passes the
		// navigation chapter count as iLastChapter and m_iCurChapter as iCurrChapter.
		if(m_pButtonChapterList == null || m_pButtonChapterList.Length <= iChapter)
		{
			return;
		}
		
		if(m_pButtonChapterList[iChapter] == null)
		{
			// Slots are cloned lazily from the NavigationButton template under the navigation
			// panel and kept for reuse.
			m_pButtonChapterList[iChapter] = CopyButton(m_pButtonNavi, m_pPanelNavi.gameObject);
		}
		
		if(m_pButtonChapterList[iChapter] == null)
		{
			return;
		}
		
		// Buttons sit 74 apart, centred on x 640: with iLastChapter 3, slots 0, 1 and 2 land at
		// 566, 640 and 714.
		m_pButtonChapterList[iChapter].transform.localPosition = new Vector3(640.0f-((iLastChapter-1)*74.0f/2.0f)+iChapter*74.0f, -689.0f, 0.0f);
		m_pButtonChapterList[iChapter].gameObject.SetActive(true);
		int i = 0;
		UILabel[] pLabels = m_pButtonChapterList[iChapter].gameObject.GetComponentsInChildren< UILabel >(true);
		if(pLabels != null)
		{
			for ( i = 0 ; i < pLabels.Length ; i++)
			{
				if( pLabels[i].name == "NavigationLabel" )
				{
					// The slot of the viewed chapter gets the first colour tag and every other
					// slot the second; the number is chapter+1 in two digits, so slot 4 shows
					// "05".
					if(iChapter == iCurrChapter-1)
					{
						pLabels[i].text = string.Format("[ffffff]{0:00}", iChapter+1);
					}
					else
					{
						pLabels[i].text = string.Format("[a8946d]{0:00}", iChapter+1);
					}
				}
			}
		}
		
		UISprite[] pSprites = m_pButtonChapterList[iChapter].gameObject.GetComponentsInChildren< UISprite >(true);
		if(pSprites != null)
		{
			for ( i = 0 ; i < pSprites.Length ; i++)
			{
				if( pSprites[i].name == "DisableSprite" )
				{
					if(iChapter == iCurrChapter-1)
					{
						// DisableSprite is hidden only on the viewed chapter's button.
						SetActive(pSprites[i], false);
					}
					else
					{
						SetActive(pSprites[i], true);
					}
				}
			}
		}
	}

	// 스테이지가 보스인지 일반인지 체크
	public bool IsBossStage(StageInfo pStage)
	{
		// A stage is a boss stage when any spawn entry has m_Boss equal to 1; a null stage counts
		// as not boss.
		if( pStage == null )
		{
			return false;
		}
		
		for( int i = 0 ; i < pStage.m_SpawnList.Count ; ++i )
		{
			if( pStage.m_SpawnList[i].m_Boss == 1 )
			{
				return true;
			}
		}

		return false;
	}
	
	//---------------------------------------------------------------
	// IsSeaonType
	//---------------------------------------------------------------	
	public bool IsSeaonType( StageInfo pStage, SeasonMapType eType)
	{
		// Stage 정보가 없을 경우 그냥 넘어간다.
		if( pStage == null )
		{
			// A null stage matches neither season, so callers skip it.
			return false;
		}
		
		// 시즌 1의 경우
		if( eType == SeasonMapType.SeasonOneMap )
		{
			// 시즌 1 에 해당하는 스테이지일 경우
			if( pStage.m_Index <= LAST_SEASONONEID )
			{
				return true;
			}
		}
		// 시즌2일 경우
		else
		{
			// 시즌 2에 해당하는 스테이지일 경우
			if( pStage.m_Index > LAST_SEASONONEID )
			{
				return true;
			}
		}

		return false;
	}
	
	//---------------------------------------------------------------
	// SetButton
	//---------------------------------------------------------------
	public void SetButton()
	{	
		int	iCount = 0;
		int iMaxChapter = 0;
		
		// The effect is moved back under the root first so it is not destroyed or hidden along
		// with a stage button clone that StageButton.SetButton replaces or that is hidden below.
		if( m_pEffectActiveStage != null && m_pEffectActiveStage.m_pEffect != null )
		{
			m_pEffectActiveStage.m_pEffect.transform.parent = m_pParent.transform;
		}
		
		int				iCurrChapter = 0;
		Dictionary<int, StageInfo> pStageList = null;
		Dictionary<int, MineStageInfo> pMineStageList = null;
		
		int iStageIndexCount = 0;
		m_NowStages.Clear();
		
		// One pass finds the highest theme, across the whole mine list or the current season, and
		// collects the stages that match both the difficulty and the chapter.
		if( JCNetworkManager.Instance.m_bMineMapMode == true )
		{
			pMineStageList = DataManager.Instance().GetMineStageDic();
			foreach ( StageInfo pInfo in pMineStageList.Values )
			{
				if ( pInfo.m_Theme > iMaxChapter )
				{
					iMaxChapter = pInfo.m_Theme;
				}
				
				if (pInfo.m_World == (int)m_iDifferMode && pInfo.m_Theme == m_iCurChapter )
				{
					m_NowStages.Add( pInfo );
				}
			}
		}
		else
		{
			pStageList = DataManager.Instance().GetStageDic();
			foreach ( StageInfo pInfo in pStageList.Values )
			{
				// 현재 시즌 맵에서 사용하지 않는 stage일 경우 체크
				if(IsSeaonType(pInfo, m_eSelSeasonType) == false)
				{
					continue;
				}
				
				if ( pInfo.m_Theme > iMaxChapter )
				{
					iMaxChapter = pInfo.m_Theme;
				}
				
				if (pInfo.m_World == (int)m_iDifferMode && pInfo.m_Theme == m_iCurChapter )
				{
					m_NowStages.Add( pInfo );
				}
			}
		}
		
		// Number of chapters in the navigation bar: every chapter for difficulties below
		// m_PlayMode, the last cleared chapter for the same difficulty, and 0 above it. With
		// m_PlayMode Hard and m_ClearLastChapter 4, Normal shows all, Hard shows 4 and NightMare
		// shows 0.
		if( m_iDifferMode < m_PlayMode )
		{
			iCurrChapter = iMaxChapter;
		}
		else if( m_iDifferMode ==  m_PlayMode )
		{
			iCurrChapter = m_ClearLastChapter;
		}
		
		if ( iCurrChapter >= iMaxChapter )
			iCurrChapter = iMaxChapter;
		
		if ( m_NowStages.Count > 0 && m_pThemaLabel != null )
		{
			m_pThemaLabel.text = m_NowStages[0].m_ChapterName;
		}

		bool bFindFocus = false;
		
		// Only the first ten stages get buttons; entries are created on first use.
		for ( iStageIndexCount = 0 ; iStageIndexCount < m_NowStages.Count && iStageIndexCount < STAGEBUTTON_MAXCOUNT ; iStageIndexCount++ )
		{
			if(m_pChangeStageButton[iStageIndexCount] == null)
			{
				m_pChangeStageButton[iStageIndexCount] = new MapSelUI.StageButton();
			}
			
			if(m_pChangeStageButton[iStageIndexCount] == null)
			{
				continue	;
			}
			
			UIButton pRefStageButton = GetRefButton(IsBossStage(m_NowStages[iStageIndexCount]));
			int iScore = 0;
			// Mine stages count as three-star once m_iMineTID reaches their index and 0 otherwise;
			// normal stages take the score from JCNetworkManager.
			if(JCNetworkManager.Instance.m_bMineMapMode == true)
			{
				if(JCNetworkManager.Instance.m_iMineTID >= m_NowStages[iStageIndexCount].m_Index)
				{
					iScore = 3;
				}
			}
			else
			{
				iScore = JCNetworkManager.Instance.GetStageScore(m_NowStages[iStageIndexCount].m_Index);
			}
			
			m_pChangeStageButton[iStageIndexCount].SetButton(
				m_NowStages[iStageIndexCount].m_Index,
				iScore, 	// 스테이지 결과
				pRefStageButton, 					// 스테이지 버튼
				m_ClearLastStage == m_NowStages[iStageIndexCount].m_Index, 	// 마지막 클리어한 스테이지인지
				m_NowStages[iStageIndexCount].m_x,	// X 원점
				m_NowStages[iStageIndexCount].m_y);		// Y 원점
			
			UIButton pChangeButton = m_pChangeStageButton[iStageIndexCount].GetButton();
			
			// The effect attaches only to the focus stage, and only while that stage is unscored;
			// otherwise it is hidden below.
			if ( m_NowStages[iStageIndexCount].m_Index == m_SelEffectStageIndex && 
					m_pChangeStageButton[iStageIndexCount].GetScore() == 0 && 
					pChangeButton != null &&
					m_pEffectActiveStage != null && m_pEffectActiveStage.m_pEffect != null )
			{
				UIManager.Instance().SetUI2DEffectParent( m_pEffectActiveStage, pChangeButton.gameObject );
				UIManager.Instance().SetUI2DEffectPos(m_pEffectActiveStage, Vector3.zero );
				m_pEffectActiveStage.m_pEffect.transform.parent = pChangeButton.transform;
				m_pEffectActiveStage.m_pEffect.transform.localPosition = new Vector3(0f, 0f, 0f);
				if ( m_pEffectActiveStage.m_pEffect.activeSelf == false )
				{
					m_pEffectActiveStage.m_pEffect.SetActive(true);
				}
				
				bFindFocus = true;
			}
		}
		
		// Hides clones left over from a chapter that had more stages than this one.
		for ( ; iStageIndexCount < STAGEBUTTON_MAXCOUNT ; iStageIndexCount++ )
		{
			if ( m_pChangeStageButton[iStageIndexCount] != null && m_pChangeStageButton[iStageIndexCount].GetButton() != null )
			{
				m_pChangeStageButton[iStageIndexCount].GetButton().gameObject.SetActive(false);
			}
		}
		
		if ( bFindFocus == false )
		{
			if ( m_pEffectActiveStage != null && m_pEffectActiveStage.m_pEffect != null )
			{
				m_pEffectActiveStage.m_pEffect.SetActive(false);
			}
		}
		
		// Bar width grows by 74 per chapter from a base of 74: 4 chapters give 370.
		m_pSpriteNavi.transform.localScale = new Vector3(74+(iCurrChapter*74), 28, 0);

		// Slots below the chapter count are placed and shown; the rest are hidden.
		for ( iCount = 0 ; iCount < CHAPTER_NUMBER ; iCount++ )
		{
			if( iCount >= iCurrChapter )
			{
				if( m_pButtonChapterList[iCount] != null )
				{
					m_pButtonChapterList[iCount].gameObject.SetActive(false);	
				}
			}
			else
			{
				SetNaviChapterButton(iCount, iCurrChapter, m_iCurChapter);					
			}
		}
		
		// 네비게이션 활성화/비활성화
		bool bNaviActive = false;
		// The navigation panel appears only when two or more chapters are reachable.
		if ( iCurrChapter > 1 )
		{
			bNaviActive = true;
		}
		
		// 컨트롤러에서 사용하면 팝업이 뜨는 과정에서 ON,OFF로 여러번 호출하므로 판넬에서 체크해준다.
		if( m_pPanelNavi != null && m_pPanelNavi.gameObject.activeSelf != bNaviActive )
		{
			m_pPanelNavi.gameObject.SetActive( bNaviActive );
		}
		
		// 이전 버튼 활성/비활성
		if ( m_pButtonPrev != null )
		{
			if ( m_iCurChapter == 1 	)
			{
				m_pButtonPrev.gameObject.SetActive( false );
			}
			else
			{
				m_pButtonPrev.gameObject.SetActive( true );
			}
		}
		
		// 다음 버튼 활성/비활성
		if ( m_pButtonNext != null )
		{
			// NextButton shows only while the viewed chapter is below the chapter count, so it
			// stays hidden when that count is 0.
			if ( iCurrChapter > m_iCurChapter )
			{	
				m_pButtonNext.gameObject.SetActive( true );
			}
			else
			{
				m_pButtonNext.gameObject.SetActive( false );
			}			
		}		
		if( JCNetworkManager.Instance.m_bMineMapMode == true )
		{
			// In mine mode the gold titles replace the Normal difficulty's title.
			m_pModeUI[1].m_pModeTitle.gameObject.SetActive(false);
		}
	}

	// 맵 상단 버튼 버튼으로 난이도 체인지
	public void SetDifferMode(Differ DifferMode)
	{
		m_iDifferMode = DifferMode;
		
		//현재 타입에 맞게 배경 셋팅.
		if(JCNetworkManager.Instance.m_bMineMapMode == true)
		{
			// In mine mode the first gold title is forced on here, and LoadMap hides it again for
			// chapters above 1.
			if(m_pObjectTitleGold != null && m_pObjectTitleGold.activeSelf == false)
			{
				m_pObjectTitleGold.SetActive(true);
			}
		}
		else
		{
			//타이틀 텍스쳐 변경.
			if(m_pObjectTitleGold != null && m_pObjectTitleGold.activeSelf == true)
			{
				m_pObjectTitleGold.SetActive(false);
			}
			
			//boxpanel
			if( DifferMode == Differ.Hard || DifferMode == Differ.NightMare )
			{
				if(m_pBoxPanel != null && m_pBoxPanel.activeSelf == true )
				{
					m_pBoxPanel.SetActive( false );
				}
			}
			else
			{
				if(m_pBoxPanel != null && m_pBoxPanel.activeSelf == false )
				{
					m_pBoxPanel.SetActive( true );
				}
			}
		}
		
		int i = 0;
		// Only the ModeUI whose slot equals the difficulty value is enabled; the others are queued
		// to hide.
		for( i = 0 ; i < 4 ; ++i )
		{
			if( (int)DifferMode == i )
			{
				m_pModeUI[i].SetEnable(true);
			}
			else
			{
				m_pModeUI[i].SetEnable(false);
			}
		}
	}
	
	/// <summary>
	/// Must be called before Create, which reads m_iChapterPos once to pick the focus.
	/// </summary>
	public static void SetChapterAutoPos( ChapterPos	ChapterPos )
	{
		m_iChapterPos = ChapterPos;
	}

	//#### 오픈 일반 팝업창
	public void OnMapStartUI(UIBase pUI, int iSel )
	{
		// Completion callback for the MapStartUI added by OpenMapStartUI: clears effects and
		// replay info, then swaps which screen is visible.
		MapStartUI pMapStartUI = pUI as MapStartUI;
		if ( pMapStartUI == null )
			return;
		
		UIManager.Instance().DestroyAll2DEffect();
		UIManager.Instance().m_pReplayInfo.Init();
		pMapStartUI.SetActive(true);
		SetActive(false);
	}
	
	public override bool IsPossibleClose()
	{
		// Closing is refused while the close countdown runs.
		if(m_iCloseCount > 0)
		{
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Wraps one cloned stage button; a pool entry keeps its clone across chapters and clones a new
	/// one only when the template changes.
	/// </summary>
	public class StageButton
	{
		private UIButton m_pButton = null;
		private UIButton m_pRefButton = null;
		/// <summary>
		/// Countdown consumed by Update; SetButton resets it to 0.
		/// </summary>
		private int m_iHideButton = 0;
		private int m_iScore = 0; 
		private int m_iStage = 0;
		
		public StageButton() 
		{
			
		}
		
		public void SetButton( int iStage, int iScore, UIButton pRefButton, bool bCurrentStage, int iX, int iY )
		{
			// A null template leaves every field, including the stage and score, as it was.
			if ( pRefButton == null )
				return;
			
			m_iStage = iStage;
			m_iScore= iScore;
			
			// A different template, such as a switch from a normal to a boss stage, destroys the
			// old clone so a new one is made.
			if ( m_pButton != null && pRefButton != m_pRefButton )
			{
				GameObject.Destroy(m_pButton.gameObject);
				m_pButton = null;
			}
			
			m_pRefButton = pRefButton;
			
			if ( m_pButton == null )
			{
				// The clone copies the template's position, rotation, parent and scale; its
				// position is overwritten below.
				m_pButton = GameObject.Instantiate(pRefButton, pRefButton.transform.position, pRefButton.transform.rotation) as UIButton;
				m_pButton.transform.parent = pRefButton.transform.parent;
				m_pButton.transform.localScale = pRefButton.transform.localScale;
			}
			
			if ( m_pButton == null )
				return;
			
			// Named after the stage index, for example "Stage42".
			m_pButton.name = "Stage" + iStage;
		
			if ( m_pButton.gameObject.activeSelf == false )
			{
				m_pButton.gameObject.SetActive(true);
			}
			
			Transform[] pTransform = m_pButton.gameObject.GetComponentsInChildren<Transform>(true);
			GameObject pClearSprite = null;
			GameObject pActiveSprite = null;
			GameObject pIntroSprite = null;
			GameObject pVerySprite = null;
			GameObject pGoldSprite = null;
			GameObject[] pStarSprite = new GameObject[3];;
			for ( int i = 0 ; i < pTransform.Length ; i++)
			{
				if( pTransform[i].name == "MapClearSprite" )
				{
					pClearSprite = pTransform[i].gameObject;
				}
				if( pTransform[i].name == "MapActiveSprite" )
				{
					pActiveSprite = pTransform[i].gameObject;
				}
				else if( pTransform[i].name == "Star1" )
				{
					pStarSprite[0] = pTransform[i].gameObject;
				}
				else if( pTransform[i].name == "Star2" )
				{
					pStarSprite[1] = pTransform[i].gameObject;
				}
				else if( pTransform[i].name == "Star3" )
				{
					pStarSprite[2] = pTransform[i].gameObject;
				}
				else if( pTransform[i].name == "MapSprite" )
				{
					pIntroSprite = pTransform[i].gameObject;
				}
				else if(pTransform[i].name == "ClearSprite") 
				{
					pVerySprite = pTransform[i].gameObject;
				}
				else if(pTransform[i].name == "ClearSprite1") 
				{
					pGoldSprite = pTransform[i].gameObject;
				}
			}
			
			// A scored stage shows the clear sprites and as many stars as its score: score 2
			// lights Star1 and Star2 and hides Star3. It also hides the intro, active and gold
			// sprites.
			if( iScore > 0 )
			{
				if( pClearSprite != null && pClearSprite.activeSelf == false )
				{
					pClearSprite.SetActive(true);
				}
				
				if( pActiveSprite != null && pActiveSprite.activeSelf == true )
				{
					pActiveSprite.SetActive(false);
				}
				
				for ( int i = 0 ; i < 3 ; i++)
				{
					if ( pStarSprite[i] == null )
						continue;
					
					if ( i < iScore )
					{
						if ( pStarSprite[i].activeSelf == false )
						{
							pStarSprite[i].SetActive(true);
						}
					}
					else
					{
						if ( pStarSprite[i].activeSelf == true )
						{
							pStarSprite[i].SetActive(false);
						}
					}
				}
				
				if( pIntroSprite != null && pIntroSprite.activeSelf == true )
				{
					pIntroSprite.SetActive(false);
				}
				
				if( pVerySprite != null && pVerySprite.activeSelf == false )
				{
					pVerySprite.SetActive(true);
				}
				
				if(pGoldSprite != null && pGoldSprite.activeSelf == true)
				{
					pGoldSprite.SetActive(false);
				}
			}
			else
			{
				if( pClearSprite != null && pClearSprite.activeSelf == true )
				{
					pClearSprite.SetActive(false);
				}
				
				for ( int i = 0 ; i < 3 ; i++)
				{
					if ( pStarSprite[i] != null && pStarSprite[i].activeSelf == true )
					{
						pStarSprite[i].SetActive(false);
					}
				}
				
				if( pIntroSprite != null && pIntroSprite.activeSelf == false )
				{
					pIntroSprite.SetActive(true);
				}
				
				// An unscored stage shows no stars; the active sprite follows bCurrentStage, and
				// the intro sprite shows unless the stage is current.
				if( pActiveSprite != null && pActiveSprite.activeSelf != bCurrentStage )
				{
					pActiveSprite.SetActive(bCurrentStage);
				}
				
				if ( bCurrentStage == true && pIntroSprite != null && pIntroSprite.activeSelf == true )
				{
					pIntroSprite.SetActive(false);
				}
			}
			// The data's y is negated: m_x 100 and m_y 200 place the clone at (100, -200).
			m_pButton.transform.localPosition = new Vector3(iX, -iY, 0);
			
			m_pButton.disabledColor = Color.white;
			
			m_iHideButton = 0;
		}
		
		public bool OnClick(GameObject gs)
		{
			// True only when gs is this entry's own clone.
			if ( gs == null )
				return false;
			
			if ( m_pButton == null )
				return false;
			
			if ( gs != m_pButton.gameObject )
				return false;
			
			return true;
		}
		
		public void HideButton()
		{
			m_iHideButton = 2;
		}
		
		public void Update()
		{
			// After HideButton the clone hides on the second call; once the counter is 0, every
			// call hides it.
			if ( m_iHideButton > 0 )
				m_iHideButton--;
			
			if ( m_iHideButton == 0 && m_pButton != null )
			{
				m_pButton.gameObject.SetActive(false);
			}
		}
		
		public int GetScore()
		{
			return m_iScore;
		}
		
		public int GetStageIndex()
		{
			return m_iStage;
		}
		
		public UIButton GetButton()
		{
			return m_pButton;
		}
	}
	
	/// <summary>
	/// One difficulty's tab: title, mode panel, checkbox and the checkbox's authored position.
	/// </summary>
	public class ModeUI
	{
		public GameObject m_pModeTitle = null;
		public GameObject m_pModeObj = null;
		public UICheckbox m_pModeCheckBox = null;
		public Vector3 m_pModeCheckBoxPosition;
		
		/// <summary>
		/// Target visibility and the frames left before it applies.
		/// </summary>
		protected bool m_bChangeEnable = false;
		protected int m_iChangeTime = 0;
		
		public ModeUI()
		{
			
		}
		
		public void SetEnable( bool bEnable )
		{
			// Enabling applies at once, because the counter of 1 runs out in the Updtae call
			// below. Disabling waits until the second Updtae from MapSelUI.Update. The checkbox
			// state changes immediately in both cases.
			m_bChangeEnable = bEnable;
			
			if( m_bChangeEnable == false )
			{
				m_iChangeTime = 2;
			}
			else
			{
				m_iChangeTime = 1;
				Updtae();
			}
			
			if( m_pModeCheckBox != null )
				m_pModeCheckBox.isChecked = bEnable;
		}
		
		public void Updtae()
		{
			// Returns when idle, and again while the counter is still above 0 after being
			// decremented.
			if( m_iChangeTime <= 0 )
			{
				return;
			}

			--m_iChangeTime;
			if( m_iChangeTime > 0 )
			{
				return;
			}

			// Titles and panels are only toggled when their state differs from the target.
			if( m_pModeTitle != null && m_pModeTitle.activeSelf != m_bChangeEnable  )
				m_pModeTitle.SetActive( m_bChangeEnable );
			
			if( m_pModeObj != null && m_pModeObj.activeSelf != m_bChangeEnable)
				m_pModeObj.SetActive( m_bChangeEnable );
		}
	}
}
