/*
 * Shows the level-up popup: a panel with the new user level, the level-up energy earned since the
 * last shown popup and before/after caps, then one panel for each newly unlocked menu. Create
 * fills the level panel and finds the new-menu widgets. Update and CloseUI then walk levels from
 * the static m_nDefaultLevel up to the current level, calling BenefitPopUpView, which shows the
 * next unseen unlock through SettingNewMenu. m_bBenefitVew records which unlock types this popup
 * has shown, and m_nDefaultLevel moves only past levels with nothing left to show. When no unlock
 * remains, close either removes the popup or, during a tutorial event, sends the player to the
 * lobby first.
 */
using UnityEngine;
using System.Collections.Generic;

public class UserLevelUpUI : UIBase
{
    /// <summary>
    /// Exp data for m_nDefaultLevel, the last level whose popup was fully shown; it supplies the
    /// "before" side of the cap labels.
    /// </summary>
    protected UserExpData m_PrvLvExpData;
    /// <summary>
    /// Exp data for the current level; it supplies the "after" side of the cap labels.
    /// </summary>
    protected UserExpData m_NowLvExpData;

    protected UIPanel m_pUserLevelPanel;
    protected UILabel m_pUserLevel_LevelLabel;
    protected UILabel m_pUserLevel_GetCoinLabel;
    protected UILabel m_pUserLevel_PlayCoinLabel;

    protected UIPanel m_pNewMenuPanel;
    protected UISprite m_pNewMenu_IconSprite;
    protected UILabel m_pNewMenu_InfoLabel;

    /// <summary>
    /// The "TwoButtons" child. It is shown only on every tenth level outside the tutorial, and
    /// while it is visible, a click does not close a benefit panel in Update.
    /// </summary>
    protected GameObject m_pObjectTimeLine = null;

    /// <summary>
    /// Set by a click or CloseUI while a benefit panel is open; from then Update counts
    /// m_fNewMenuCloseTime before moving on.
    /// </summary>
    protected bool m_bNewMenuClose = false;
    /// <summary>
    /// Seconds the current benefit panel has been open. Input is accepted only once it passes 0.5.
    /// </summary>
    protected float m_fNewMenuOpenTime;
    protected float m_fNewMenuCloseTime;

    /// <summary>
    /// True from the moment BenefitPopUpView first shows an unlock panel; Update and CloseUI then
    /// go through the timed close path instead of walking levels at once.
    /// </summary>
    protected bool m_bNewMenuOpenUI = false;

    /// <summary>
    /// Makes the level-up sound play only on the first Update.
    /// </summary>
    protected bool m_bPopupFxSound = false;

    protected UI2DEffect m_pFxUserLevelUp = null;

    // 로비
    protected bool m_bLobbyUI;

    /// <summary>
    /// Set once by close; it keeps close from running twice and, with m_bLobbyUI, lets Update
    /// remove this popup later.
    /// </summary>
    protected bool m_bCloseUI;

    /// <summary>
    /// Per-popup flags indexed by (int)EUserBenefitType, so every enum value used in
    /// BenefitPopUpView must be below 20.
    /// </summary>
    bool[] m_bBenefitVew = new bool[20];

    /// <summary>
    /// Static, so it persists across popup instances: the highest level whose unlock panels have
    /// all been shown. It is set to the current level whenever the popup closes.
    /// </summary>
    static public int m_nDefaultLevel = 0;
    /// <summary>
    /// Builds the level panel from the scene children. If there is no parent, the level is 0, or
    /// exp data is missing, it returns early and leaves the panels, labels and effect unset.
    /// </summary>
    public override void Create()
    {
        base.Create();

        if (m_pParent == null)
            return;
        int iLv = JCNetworkManager.Instance.GetLV();
        if (iLv == 0)
            return;

        m_PrvLvExpData = DataManager.Instance().GetUserExpData(m_nDefaultLevel);
        m_NowLvExpData = DataManager.Instance().GetUserExpData(iLv);

        if (m_NowLvExpData == null || m_PrvLvExpData == null)
            return;

        // Walks all children, inactive ones included, so the hidden "TwoButtons" object is still
        // found.
        Transform[] pTrans = m_pParent.GetComponentsInChildren<Transform>(true);
        for( int i = 0 ; i < pTrans.Length ; ++i)
        {
            if( pTrans[i].name == "TwoButtons" )
            {
                m_pObjectTimeLine = pTrans[i].gameObject;

                // 타임라인
                if ( !TutorialManager.IsVisible() )
                {
                    // Only every tenth user level (10, 20, 30…) shows the timeline buttons, and
                    // only when no tutorial is visible.
                    if (JCNetworkManager.Instance.m_UserLevel % 10 == 0)
                    {
                        m_pObjectTimeLine.SetActive(true);
                    }
                    else
                    {
                        m_pObjectTimeLine.SetActive(false);
                    }
                }
                else
                {
                    m_pObjectTimeLine.SetActive(false);
                }
            }
        }

        UIPanel[] pPanel = m_pParent.GetComponentsInChildren<UIPanel>(true);
        foreach( UIPanel pObj in pPanel)
        {
            if( pObj.name == "UserLevelPanel")
            {

                // 이펙트
                m_pFxUserLevelUp = UIManager.Instance().Create2DEffect("FxUserLevelUp", true);
                if (m_pFxUserLevelUp != null)
                {
                    Vector3 pos = GetUIPos(pObj.gameObject, "userlevelupui(Clone)");
                    // Places the effect relative to the parent's world position, using the panel's
                    // offset from the root found by GetUIPos, converted by Get2DEffectPosX/Y.
                    UIManager.Instance().SetUI2DEffectPos(m_pFxUserLevelUp, new Vector3(m_pParent.transform.position.x + UIManager.Get2DEffectPosX((int)(-pos.x)-640),
                                                                                        m_pParent.transform.position.y + UIManager.Get2DEffectPosY((int)(-pos.y) - 360), 
                                                                                        m_pParent.transform.localPosition.z));
                }

                // 유저 레벨바
                m_pUserLevelPanel = pObj;
                // The level panel starts visible; BenefitPopUpView hides it once an unlock panel
                // takes over.
                m_pUserLevelPanel.gameObject.SetActive(true);

                UILabel[] pUILabels = m_pUserLevelPanel.GetComponentsInChildren<UILabel>(true);
                foreach (UILabel pLabel in pUILabels)
                {
                    if( pLabel.name == "LevelLabel")
                    {
                        m_pUserLevel_LevelLabel = pLabel;

                        string strUesrLevel = DataManager.Instance().GetGameText("UserLevelUpUI_UserLevel");
                        if (string.IsNullOrEmpty(strUesrLevel))
                            strUesrLevel = "유저레벨 {0}";
                        m_pUserLevel_LevelLabel.text = string.Format(strUesrLevel, iLv);
                    }
                    else if (pLabel.name == "GetCoinLabel")
                    {
                        m_pUserLevel_GetCoinLabel = pLabel;

                        int nAllGetCoin = 0;
                        // Sums the level-up energy of each level gained since the last shown
                        // popup. Example: m_nDefaultLevel 3 and iLv 5 add the values of levels 4
                        // and 5, and "{0:00}" pads a total of 7 to "07".
                        for (int i = m_nDefaultLevel+1; i <= iLv; ++i)
                        {
                            UserExpData expData = DataManager.Instance().GetUserExpData(i);
                            nAllGetCoin += expData.Benefit[(int)EUserBenefitType.EUserBenefitType_LevelUpEnergy];
                        }
                        
                        m_pUserLevel_GetCoinLabel.text = string.Format("{0:00}", nAllGetCoin);
                    }
                    else if (pLabel.name == "PlayCoinLabel")
                    {
                        m_pUserLevel_PlayCoinLabel = pLabel;

                        string strMaxEnergy = DataManager.Instance().GetGameText("UserLevelUpUI_MaxEnergy");
                        if (string.IsNullOrEmpty(strMaxEnergy))
                            strMaxEnergy = "MaxEnergy [ffffff]{0:0}▶{1:0}";

                        // Shows the energy cap at the last shown level against the cap at the
                        // current level.
                        m_pUserLevel_PlayCoinLabel.text = string.Format(strMaxEnergy,
                                                                        m_PrvLvExpData.Benefit[(int)EUserBenefitType.EUserBenefitType_Energy], 
                                                                        m_NowLvExpData.Benefit[(int)EUserBenefitType.EUserBenefitType_Energy]);
                    }
                    else if (pLabel.name == "HeroLevelLabel")
                    {
                        string strMaxHero = DataManager.Instance().GetGameText("UserLevelUpUI_MaxHeroLevel");
                        if (string.IsNullOrEmpty(strMaxHero))
                            strMaxHero = "MaxHeroLevel [ffffff]{0:0}▶{1:0}";
                        pLabel.text = string.Format(strMaxHero,
                                                    m_PrvLvExpData.Benefit[(int)EUserBenefitType.EUserBenefitType_CharacterLevelMax],
                                                    m_NowLvExpData.Benefit[(int)EUserBenefitType.EUserBenefitType_CharacterLevelMax]);
                    }
                    
                }
            }
            else if (pObj.name == "NewMenuPanel")
            {
                // 영역 오픈
                m_pNewMenuPanel = pObj;
                // Stays hidden until BenefitPopUpView has an unlock to show.
                m_pNewMenuPanel.gameObject.SetActive(false);

                UILabel[] pUILabels = m_pNewMenuPanel.GetComponentsInChildren<UILabel>(true);
                foreach (UILabel pLabel in pUILabels)
                {
                    if (pLabel.name == "InfoLabel")
                    {
                        m_pNewMenu_InfoLabel = pLabel;
                        
                    }
                }

                UISprite[] pUiSprites = m_pNewMenuPanel.GetComponentsInChildren<UISprite>(true);
                foreach (UISprite pSprite in pUiSprites)
                {
                    if (pSprite.name == "IconSprite")
                    {
                        m_pNewMenu_IconSprite = pSprite;
                    }
                }
            }
        }


        // 새로운 메뉴오픈
        m_bNewMenuClose = false;
        
        m_fNewMenuOpenTime = 0.0f;
        m_fNewMenuCloseTime = 0.0f;

        m_bNewMenuOpenUI = false;

        // Clears the shown-unlock record so this popup can show every unlock in its level range.
        for (int i = 0; i < m_bBenefitVew.Length; ++i)
        {
            m_bBenefitVew[i] = false;
        }

        if (iLv == 10)
        {
            // Sent only when the level at creation is exactly 10.
            LineManager.SendMATLevel10();
        }
    }

    /// <summary>
    /// Destroys the level-up effect if BenefitPopUpView has not already done so, and lets tutorial
    /// input through again, since close may have blocked it.
    /// </summary>
    public override void Release()
    {
        if (m_pFxUserLevelUp != null)
        {
            UIManager.Instance().Destroy2DEffect(m_pFxUserLevelUp);
        }
        m_pFxUserLevelUp = null;

        TutorialManager.m_bNoInput = false;
        base.Release();
    }

    /// <summary>
    /// Fills the unlock panel with the localized text (or the built-in fallback) and the matching
    /// MenuIcon sprite. Returns true for the 14 known unlock types and false for any other value,
    /// in which case the panel is left as it was.
    /// </summary>
    public bool SettingNewMenu(EUserBenefitType eType)
    {
        string strInfo = null;
        if( m_pNewMenu_IconSprite != null )
            m_pNewMenu_IconSprite.bMakePixelPerfect = true;
        switch (eType)
        {
            case EUserBenefitType.EUserBenefitType_Arena:
                { 
                    strInfo = DataManager.Instance().GetGameText("UserLevelUpUI_BenefitType_Arena");
                    if (string.IsNullOrEmpty(strInfo))
                        strInfo = "결투장 메뉴를 이용할 수 있습니다.";
                    m_pNewMenu_InfoLabel.text = strInfo;

                    m_pNewMenu_IconSprite.spriteName = "MenuIcon1";
                    return true;
                }
            case EUserBenefitType.EUserBenefitType_SkillUpgrade:
                {
                    strInfo = DataManager.Instance().GetGameText("UserLevelUpUI_BenefitType_SkillUpgrade");
                    if (string.IsNullOrEmpty(strInfo))
                        strInfo = "스킬을 강화시킬 수 있습니다.";
                    m_pNewMenu_InfoLabel.text = strInfo;

                    m_pNewMenu_IconSprite.spriteName = "MenuIcon2";
                    return true;
                }
            case EUserBenefitType.EUserBenefitType_Dungeon:
                {
                    strInfo = DataManager.Instance().GetGameText("UserLevelUpUI_BenefitType_Dungeon");
                    if( string.IsNullOrEmpty(strInfo))
                        strInfo = "고대의 던전 메뉴를 이용할 수 있습니다.";
                    m_pNewMenu_InfoLabel.text = strInfo;

                    m_pNewMenu_IconSprite.spriteName = "MenuIcon3";
                    return true;
                }
            case EUserBenefitType.EUserBenefitType_EquipmentSlot:
                {
                    strInfo = DataManager.Instance().GetGameText("UserLevelUpUI_BenefitType_EquipmentSlot");
                    if (string.IsNullOrEmpty(strInfo))
                        strInfo = "영웅에게 장비를 장착시킬 수 있습니다.";
                    m_pNewMenu_InfoLabel.text = strInfo;

                    m_pNewMenu_IconSprite.spriteName = "MenuIcon4";
                    return true;
                }
            case EUserBenefitType.EUserBenefitType_EquipmentUpgrade:
                {
                    strInfo = DataManager.Instance().GetGameText("UserLevelUpUI_BenefitType_EquipmentUpgrade");
                    if (string.IsNullOrEmpty(strInfo))
                        strInfo = "장비를 강화시킬 수 있습니다.";
                    m_pNewMenu_InfoLabel.text = strInfo;

                    m_pNewMenu_IconSprite.spriteName = "MenuIcon5";
                    return true;
                }
            case EUserBenefitType.EUserBenefitType_Guild:
                {
                    strInfo = DataManager.Instance().GetGameText("UserLevelUpUI_BenefitType_Guild");
                    if (string.IsNullOrEmpty(strInfo))
                        strInfo = "길드 메뉴를 이용할 수 있습니다.";
                    m_pNewMenu_InfoLabel.text = strInfo;

                    m_pNewMenu_IconSprite.spriteName = "MenuIcon6";
                    return true;
                }
            case EUserBenefitType.EUserBenefitType_Conquest:
            {
                    strInfo = DataManager.Instance().GetGameText("UserLevelUpUI_BenefitType_Conquest");
                    if (string.IsNullOrEmpty(strInfo))
                        strInfo = "천공의 성 메뉴를 이용할 수 있습니다.";
                    m_pNewMenu_InfoLabel.text = strInfo;

                    m_pNewMenu_IconSprite.spriteName = "MenuIcon7";
                    return true;
                }
            case EUserBenefitType.EUserBenefitType_Raid:
            {
                    strInfo = DataManager.Instance().GetGameText("UserLevelUpUI_BenefitType_Raid");
                    if (string.IsNullOrEmpty(strInfo))
                        strInfo = "차원의 포식자 메뉴를 이용할 수 있습니다.";
                    m_pNewMenu_InfoLabel.text = strInfo;

                    m_pNewMenu_IconSprite.spriteName = "MenuIcon8";
                    return true;
                }
            case EUserBenefitType.EUserBenefitType_Explore:
                {
                    strInfo = DataManager.Instance().GetGameText("UserLevelUpUI_BenefitType_Explore");
                    if (string.IsNullOrEmpty(strInfo))
                        strInfo = "차원탐사 메뉴를 이용할 수 있습니다.";
                    m_pNewMenu_InfoLabel.text = strInfo;

                    m_pNewMenu_IconSprite.spriteName = "MenuIcon9";
                    return true;
                }
            case EUserBenefitType.EUserBenefitType_Mine:
                {
                    strInfo = DataManager.Instance().GetGameText("UserLevelUpUI_BenefitType_Gold");
                    if (string.IsNullOrEmpty(strInfo))
                        strInfo = "골드 던전 메뉴를 이용할 수 있습니다.(n)";
                    m_pNewMenu_InfoLabel.text = strInfo;

                    m_pNewMenu_IconSprite.spriteName = "MenuIcon10";
                    return true;
                }
            case EUserBenefitType.EUserBenefitType_Forge:
                {
                    strInfo = DataManager.Instance().GetGameText("UserLevelUpUI_BenefitType_Forge");
                    if (string.IsNullOrEmpty(strInfo))
                        strInfo = "대장간 메뉴를 이용할 수 있습니다.(n)";
                    m_pNewMenu_InfoLabel.text = strInfo;

                    m_pNewMenu_IconSprite.spriteName = "MenuIcon11";
                    return true;
                }
            case EUserBenefitType.EUserBenefitType_DailyDungeon:
                {
                    strInfo = DataManager.Instance().GetGameText("UserLevelUpUI_BenefitType_Weekly_Dungeon");
                    if (string.IsNullOrEmpty(strInfo))
                        strInfo = "요일 던전 메뉴를 이용할 수 있습니다.(n)";
                    m_pNewMenu_InfoLabel.text = strInfo;

                    m_pNewMenu_IconSprite.spriteName = "MenuIcon12";
                    return true;
                }
            case EUserBenefitType.EUserBenefitType_WorldArena:
                {
                    strInfo = DataManager.Instance().GetGameText("UserLevelUpUI_BenefitType_Warofhonor");
                    if (string.IsNullOrEmpty(strInfo))
                        strInfo = "명예의 전장 메뉴를 이용할 수 있습니다.(n)";
                    m_pNewMenu_InfoLabel.text = strInfo;

                    m_pNewMenu_IconSprite.spriteName = "MenuIcon13";
                    return true;
                }
            case EUserBenefitType.EUserBenefitType_Season2:
                {
                    strInfo = DataManager.Instance().GetGameText("UserLevelUpUI_BenefitType_NewAdventure");
                    if (string.IsNullOrEmpty(strInfo))
                        strInfo = "새로운 모험 메뉴를 이용할 수 있습니다..(n)";
                    m_pNewMenu_InfoLabel.text = strInfo;

                    m_pNewMenu_IconSprite.spriteName = "MenuIcon14";
                    return true;
                }
            default:
                return false;
        }
    }

	void Start () 
    {
    }

    public override bool Update()
	{
        // After close has sent the player toward the lobby, the popup waits until LobbyUI exists
        // and is active, then removes itself and returns false.
        if (m_bCloseUI && m_bLobbyUI)
        {
            LobbyUI pUI = UIManager.Instance().GetUI("LobbyUI") as LobbyUI;
            if (pUI != null && pUI.GetActive() == true)
            {
                UIManager.Instance().RemoveUI("UserLevelUpUI");
                return false;
            }
        }

        // 어쨌든 POPUPOPEN_LEVELUP이 제일 먼저 나와야 함
        if (!m_bPopupFxSound)
        {
            SoundManager.Instance().PlayEffect("POPUPOPEN_LEVELUP", false);
            m_bPopupFxSound = true;
        }
        
        if (m_bNewMenuOpenUI)
        {
            // The open timer grows every frame. A click only counts after 0.5 s and only while the
            // timeline buttons are hidden or never found being null blocks this path.
            if ((m_fNewMenuOpenTime += Time.deltaTime) > 0.5f )
            {
                if( m_pObjectTimeLine != null && m_pObjectTimeLine.activeSelf == false)
                {
                    if( Input.GetMouseButtonDown(0) )
                        m_bNewMenuClose = true;
                }
            }

            if (m_bNewMenuClose)
            {
                // After a click, a further 0.3 s passes before the next panel is chosen.
                if ((m_fNewMenuCloseTime += Time.deltaTime) > 0.3f )
                {
                    bool bFindBenefit = false;
                    // Same level walk as in CloseUI. BenefitPopUpView returns false when it has
                    // just shown a panel, so the walk stops there without moving m_nDefaultLevel.
                    // That level is visited again next time, and m_bBenefitVew skips its shown
                    // types until none are left.
                    if (m_nDefaultLevel < JCNetworkManager.Instance.GetLV())
                    {
                        for (int i = m_nDefaultLevel + 1; i <= JCNetworkManager.Instance.GetLV(); ++i)
                        {
                            if (!BenefitPopUpView(i))
                            {
                                bFindBenefit = true;
                                break;
                            }
                            else
                            {
                                m_nDefaultLevel = i;
                            }
                        }
                    }
                    

                    // No level left with an unshown unlock: record the current level as done and
                    // close.
                    if (bFindBenefit == false )
                    {
                        m_nDefaultLevel = JCNetworkManager.Instance.GetLV();
                        close();
                        return false;
                    }

                    // A new panel is showing; reset the timers so it gets its own 0.5 s delay.
                    m_bNewMenuClose = false;
                    m_fNewMenuOpenTime = 0.0f;
                    m_fNewMenuCloseTime = 0.0f;
                }
            }
        }
		return true;
	}

    /// <summary>
    /// Handles the close request. With an unlock panel open it only adds one frame's time and
    /// starts the timed close that Update finishes, so a request within the first 0.5 s is ignored.
    /// Otherwise it shows the first unlock or closes. Always returns true.
    /// </summary>
    public override bool CloseUI()
    {
        bool bFindBenefit = false;
        if (m_bNewMenuOpenUI)
        {
            if ((m_fNewMenuOpenTime += Time.deltaTime) > 0.5f)
            {
                m_bNewMenuClose = true;
            }
        }
        else
        {
            // Same walk as in Update. Example: m_nDefaultLevel 4, level 6, an unlock starting at
            // 6: level 5 shows nothing and is recorded, and level 6 shows its panel.
            if (m_nDefaultLevel < JCNetworkManager.Instance.GetLV())
            {
                for (int i = m_nDefaultLevel + 1; i <= JCNetworkManager.Instance.GetLV(); ++i)
                {
                    if (!BenefitPopUpView(i))
                    {
                        bFindBenefit = true;
                        break;
                    }
                    else
                    {
                        m_nDefaultLevel = i;
                    }
                }
            }


            if (bFindBenefit == false)
            {
                m_nDefaultLevel = JCNetworkManager.Instance.GetLV();
                close();
            }
        }

        return true;
    }

    /// <summary>
    /// Runs only once per popup. Outside a tutorial event it removes the popup at once. During one
    /// it blocks tutorial input and then either leaves the stage for the lobby, when GameUI exists,
    /// or closes the other open UIs; Update removes the popup after that.
    /// </summary>
    public void close()
    {
        if (m_bCloseUI == true)
        {
            return;
        }

        m_bCloseUI = true;
        if (TutorialManager.IsExecuteEvent())
        {
            TutorialManager.m_bNoInput = true;
            if (UIManager.Instance().GetUI("GameUI") != null)
            {
                // Marks the replay as an exited stage and clears the replay type before the scene
                // change to the lobby.
                UIManager.Instance().m_pReplayInfo.bExitStage = true;
                SceneManager pScene = SceneManager.Instance();
                if (pScene != null)
                {
                    UIManager.Instance().SetReplayTypeNone();
                    pScene.ChangeScene(SceneType.EScene_Lobby);
                }
            }
            else
            { 
                Dictionary<string, UIBase> uiDic = UIManager.Instance().GetUIDic();
                // Copies the UIs into an array, so the loop calls each CloseUI while working on
                // the array and not on the live dictionary.
                UIBase[] uiKeys = new UIBase[uiDic.Count];
                int cnt = 0;
                foreach (UIBase ui in uiDic.Values)
                {
                    uiKeys[cnt] = ui;
                    ++cnt;
                }

                HeroUI pHeroUI = null;
                for (int i = 0; i < uiKeys.Length; ++i)
                {
                    if (uiKeys[i].m_strUIPanelName == "ServerReconnectUI")
                        continue;

                    if (uiKeys[i].m_strUIPanelName == "LobbyUI")
                        continue;

                    if (uiKeys[i].m_strUIPanelName == "ALLBG")
                        continue;

                    if (uiKeys[i].m_strUIPanelName == "TutorialUI")
                        continue;

                    if (uiKeys[i].m_strUIPanelName == "UserLevelUpUI" )
                        continue;

                    // HeroUI is held back and closed after every other UI.
                    if (uiKeys[i].m_strUIPanelName == "HeroUI")
                        pHeroUI = uiKeys[i] as HeroUI;
                    else
                        uiKeys[i].CloseUI();

                }

                if (pHeroUI != null)
                    pHeroUI.CloseUI();
            }

            m_bLobbyUI = true;
        }
        else
        {
            UIManager.Instance().RemoveUI("UserLevelUpUI");
        }
    }

    /// <summary>
    /// Looks for the first unlock type not yet shown that starts exactly at nLv and, if
    /// SettingNewMenu accepts it, switches from the level panel to the unlock panel. Returns false
    /// when a panel was just shown, and true when nLv has nothing left to show.
    /// </summary>
    public bool BenefitPopUpView(int nLv)
    {
        bool bCompleteUpdateDraw = false;

        int iLv = nLv;

        EUserBenefitType[] pEUserBenefitType = { EUserBenefitType.EUserBenefitType_Arena, 
                                                EUserBenefitType.EUserBenefitType_SkillUpgrade, 
                                                EUserBenefitType.EUserBenefitType_Dungeon, 
                                                EUserBenefitType.EUserBenefitType_EquipmentSlot, 
                                                EUserBenefitType.EUserBenefitType_EquipmentUpgrade, 
                                                EUserBenefitType.EUserBenefitType_Guild, 
                                                EUserBenefitType.EUserBenefitType_Conquest, 
                                                EUserBenefitType.EUserBenefitType_Raid, 
                                                EUserBenefitType.EUserBenefitType_Explore, 
                                                EUserBenefitType.EUserBenefitType_Mine, 
                                                EUserBenefitType.EUserBenefitType_Forge, 
                                                EUserBenefitType.EUserBenefitType_DailyDungeon,
                                                EUserBenefitType.EUserBenefitType_WorldArena,
                                                EUserBenefitType.EUserBenefitType_Season2 };

        // EUserBenefitType_Max marks that no matching type was found.
        EUserBenefitType nBenfitType = EUserBenefitType.EUserBenefitType_Max;
        foreach(EUserBenefitType eType in pEUserBenefitType)
        {
            if (m_bBenefitVew[(int)eType] == false)
            {
                if (iLv == DataManager.Instance().GetUserBenefitStartLevel(eType))
                {
                    nBenfitType = eType;
                    break;
                }
            }
        }


        if (nBenfitType != EUserBenefitType.EUserBenefitType_Max)
        {
            if (SettingNewMenu(nBenfitType))
            {
                SoundManager.Instance().PlayEffect("POPUPOPEN_BENEFIT", false);
                m_pNewMenuPanel.gameObject.SetActive(true);
                // The level panel and its effect are removed for good; later unlocks reuse the
                // same unlock panel.
                m_pUserLevelPanel.gameObject.SetActive(false);

                if (m_pFxUserLevelUp != null)
                    UIManager.Instance().Destroy2DEffect(m_pFxUserLevelUp);
                m_pFxUserLevelUp = null;

                // Marking the type shown lets the next call for the same level find that level's
                // next unlock.
                m_bBenefitVew[(int)nBenfitType] = true;
                m_bNewMenuOpenUI = true;
            }
            else
            {
                bCompleteUpdateDraw = true;
            }
        }
        else
        {
            bCompleteUpdateDraw = true;
        }

        return bCompleteUpdateDraw;
    }
    /// <summary>
    /// Ignores null or parentless objects, and every click while a timeline request is waiting for
    /// the server.
    /// </summary>
    public override void OnClick(GameObject gs)
    {
        if (gs == null)
            return;
        if (gs.transform.parent == null)
            return;

        if (m_bWaitServer)
            return;

        if (gs.name == "CloseButton")
        {
            // Hiding the timeline buttons also lets Update accept clicks on unlock panels.
            SetActive(m_pObjectTimeLine,false);
            CloseUI();
        }
        else if( gs.name == "ShareButton" )
        {
            {
                // A user signed in through LineManager gets a confirmation popup that leads to
                // OnTimeLine; any other user gets a popup with the Guest_LeadTimeLine text that
                // offers sign-in.
                if (LineManager.Instance().m_bIsLine)
                {
                    string strFormat = DataManager.Instance().GetGameText("TimeLine_LevelUp");
                    string strMsg = string.Empty;
                    // Only a null format is replaced; the popup then shows an empty message.
                    if (strFormat != null)
                    {
                        strMsg = string.Format(strFormat, JCNetworkManager.Instance.m_UserLevel);
                    }

                    UIManager.Instance().OpenPopup(new PopupCallBack(OnTimeLine), null, strMsg, ePopupType.ePopup_Basic, ePopupButtonType.eOKCancel, 0, 0, string.Empty);
                }
                else
                {
                    UIManager.Instance().OpenPopup(new PopupCallBack(OnLeadLineLogin), new UICallback(OnLeadLineLoginUI), DataManager.Instance().GetGameText("Guest_LeadTimeLine"), ePopupType.ePopup_Basic, ePopupButtonType.eOKCancel, 0, 0, string.Empty);
                }
            }
        }

    }

    public void OnLeadLineLogin(bool bOk)
    {
        if (bOk)
        {
            LineManager.Instance().LeadLineLogin();
        }
    }

    /// <summary>
    /// Callback for the guest popup; switches the popup into its guest layout.
    /// </summary>
    public void OnLeadLineLoginUI(UIBase pUI, int iSel)
    {
        PopupUI pPopup = (PopupUI)pUI;
        if (pPopup != null)
        {
            pPopup.SetGuestLeadTimeLine();
        }
    }

    /// <summary>
    /// On confirmation, blocks clicks through m_bWaitServer and sends a level-up timeline request
    /// with the current user level as text.
    /// </summary>
    public void OnTimeLine(bool bOk)
    {
        if (bOk)
        {
            m_bWaitServer = true;
            JCNetworkManager.Instance.SendTimeLineReq(new JCCallbackFunc(OnTimeLineReq), ETimeLineType.ETimeLineType_Levelup, JCNetworkManager.Instance.m_UserLevel.ToString());
        }
        
    }

    /// <summary>
    /// Clears the wait flag on any result. Only a success disables ShareButton and shows the sent
    /// message; the fallback text applies only when the lookup returns null.
    /// </summary>
    public void OnTimeLineReq(short iError)
    {
        m_bWaitServer = false;

        if (iError == (short)ACTION_RESULT.OK)
        {
            UIButton[] pButtons = m_pObjectTimeLine.GetComponentsInChildren<UIButton>(true);
            for (int i = 0; i < pButtons.Length; ++i)
            {
                if (pButtons[i].name == "ShareButton")
                {
                    SetEnabled(pButtons[i], false, true);
                }
            }
            string strText = DataManager.Instance().GetGameText("TimeLine_Send_Ok");
            if (strText == null)
                strText = "need a translation";
            UIManager.Instance().OpenPopup(null, null, strText, ePopupType.ePopup_Basic, ePopupButtonType.eOK, 0, 0, string.Empty);
        }
    }
}
