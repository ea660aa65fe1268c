/*
 * Drives the raid entry screen, where the player picks a party and starts a raid against a boss.
 * Create finds the buttons and sets up the party slot helper, SetRaidInfo stores the chosen raid
 * and calls Refresh, and Refresh binds labels, sprites and the ranking and reward panels from that
 * raid and its RaidInfo. Update redraws the play-count and boss timers every frame and runs a
 * short delay before a ranking refresh request. Starting goes StartRaid, then SendStartRaid, then
 * the server reply in OnEnterRaid, which closes the screen and loads the game scene. CloseUI uses
 * m_bBack to choose between going back to RaidUI and tearing down the lobby views.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

public class RaidStartUI : UIBase
{
    /// <summary>
    /// Party slot helper. It is created in Create with this UI as owner, gets Update and unhandled
    /// clicks forwarded, and is asked to save slot changes before a raid starts.
    /// </summary>
    private ModeStart m_pModeStart = new ModeStart();
    /// <summary>
    /// Raid shown on this screen. It is set only through SetRaidInfo, and most methods read it
    /// without a null check, so SetRaidInfo must run first.
    /// </summary>
    private JCRaid m_pSelRaid = null;
    /// <summary>
    /// Set in Refresh when a label named PlayCountLabel is found. It stays null until then, so
    /// SetPlayTime skips that part.
    /// </summary>
    protected UILabel m_pRaidTimeLabel = null;
    protected UILabel m_pBossRemainTimeLabel = null;
    protected GameObject m_pBossBuff = null;
    /// <summary>
    /// Decides what CloseUI does. True sends the player back to RaidUI. OnEnterRaid sets it false
    /// so CloseUI instead removes the lobby background and RaidUI before the scene changes.
    /// </summary>
    private bool m_bBack = true;

    private JCRaid m_pRaidPartyUI_SelRaid = null;
    /// <summary>
    /// Title that RewardUIFunc writes into a TitleLabel. While it is null that callback does
    /// nothing.
    /// </summary>
    private string m_rewardTitle = null;
    /// <summary>
    /// X, y and z passed to RaidPartyUI.SetPos by RaidPartyUI_Callback.
    /// </summary>
    private float[] m_ReidPartyUI_Float = new float[3];

    protected UIButton m_pHeroButton = null;
    protected UIButton m_pStartButton = null;

    protected DragPanel m_pRankingPanel = null;
    protected DragPanel m_pRewardPanel = null;

    protected UIButton m_pRankingRefreshButton = null;

    /// <summary>
    /// Full-width x scale of the SummonBar sprite. It is captured on the first Refresh so the bar
    /// can be rescaled by the boss HP rate without shrinking an already shrunk value.
    /// </summary>
    protected float m_fRaidBossScaleX = 0f;
    /// <summary>
    /// Seconds left before a ranking refresh request is sent. A value above zero means a refresh is
    /// pending, and Update counts it down.
    /// </summary>
    protected float m_fRaidRankingUpdateTime = 0f;

    /// <summary>
    /// Eliminate or time-over effect made by SetRaidInfo. SetActive toggles it and CloseUI destroys
    /// it.
    /// </summary>
    protected UI2DEffect m_pEndEffect = null;



    public override void Create()
    {
        base.Create();

        // The slot helper must be created before SetSlotType and before any Update or OnClick
        // forwards to it.
        m_pModeStart.Create(m_pParent, this);

        m_pModeStart.SetSlotType( JCNetworkManager.Instance.m_PlayStageType , false);

        AllBGUI pMap = UIManager.Instance().GetUI("ALLBG") as AllBGUI;

        // Hides the lobby top menu while this screen is open. CloseUI and SetActive(true) keep it
        // in step.
        if (pMap != null)   pMap.SetActiveTopMenu(false);


        // Passing true to GetComponentsInChildren also returns inactive buttons, so buttons hidden
        // at creation are still found by name.
        UIButton[] Buttons = m_pParent.GetComponentsInChildren<UIButton>(true);

        for(int i = 0; i < Buttons.Length; ++i)
        {
            
                
            if (Buttons[i].name == "HeroButton")
            {
                m_pHeroButton = Buttons[i];
                // Shows the NewImg marker on the hero button when the network manager reports new
                // heroes. SetActive(true) repeats this when the screen comes back from the hero
                // UI.
                SetNewIcon(m_pHeroButton.gameObject, "NewImg", JCNetworkManager.Instance.IsCheckHeroNew());
            }
            else if (Buttons[i].name == "RankingRefreshButton")
            {
                m_pRankingRefreshButton = Buttons[i];
            }
            else if (Buttons[i].name == "StartButton")
            {
                m_pStartButton = Buttons[i];
            }
            
        }
    }

    public void SetRaidInfo(JCRaid pSelRaid)
    {
        // A null raid is ignored and the current raid stays in place.
        if (pSelRaid == null)
        {
            return;
        }

        m_pSelRaid = pSelRaid;

        // Refresh runs before the closed-state handling so labels and panels are bound first.
        Refresh();

        // Any open type other than 1 puts the screen in view-only mode. Per the checks below, 3
        // activates TimeOver and plays FxRaidTimeOver, while 2 or 4 activates Eliminate and plays
        // FxRaidEliminate. Any other value only disables the start button.
        if(m_pSelRaid != null && m_pSelRaid.pData.m_OpenType != 1)
        {
            if (m_pStartButton != null)
            {
                //시작버튼 클릭을 못하게 막는다
                m_pStartButton.EnableButton(false);
            }

            //시간초과나 소멸일 경우 보기로 변경되었음을 알리기 위해 TimeOver 혹은 Eliminate을 찾아 활성화한다
            Transform[] trans = m_pParent.GetComponentsInChildren<Transform>(true);
            for (int i = 0; i < trans.Length; i++)
            {
                if (trans[i].name == "TimeOver")
                {
                    if (m_pSelRaid.pData.m_OpenType == 3)
                    {
                        trans[i].gameObject.SetActive(true);
                    }
                }
                else if (trans[i].name == "Eliminate")
                {
                    if (m_pSelRaid.pData.m_OpenType == 2 || m_pSelRaid.pData.m_OpenType == 4)
                    {
                        trans[i].gameObject.SetActive(true);
                    }
                }
            }

            if (m_pSelRaid.pData.m_OpenType == 2 || m_pSelRaid.pData.m_OpenType == 4)
            {
                m_pEndEffect = UIManager.Instance().Create2DEffect("FxRaidEliminate", true);
            }
            else if (m_pSelRaid.pData.m_OpenType == 3)
            {
                m_pEndEffect = UIManager.Instance().Create2DEffect("FxRaidTimeOver", true);
            }

            if(m_pEndEffect != null)
            {
                // Places the effect at the parent's local position plus fixed offsets converted by
                // Get2DEffectPosX/Y, keeping the parent's z.
                UIManager.Instance().SetUI2DEffectPos(m_pEndEffect, new Vector3(m_pParent.transform.localPosition.x + UIManager.Get2DEffectPosX(-11), m_pParent.transform.localPosition.y + UIManager.Get2DEffectPosY(-113), m_pParent.transform.localPosition.z));
            }


        }
    }

    /// <summary>
    /// Returns false when a purchase dialog is shown instead of starting, and true once the start
    /// request is sent. The reply arrives later in OnEnterRaid.
    /// </summary>
    public bool SendStartRaid()
    {
        // Pending slot edits are pushed to the server before anything else.
        if (m_pModeStart != null && m_pModeStart.m_bChangeUnit)
        {
            m_pModeStart.SendChangeSlot(null);
        }

        Int64 lRemainTime = DataManager.Instance().GetRemainTime(m_pSelRaid.m_RaidPlayTime);
        // Checked in order: no plays left opens PurchaseUI in ticket mode, otherwise an active
        // cooldown opens it in cooldown mode. If no plays are left, the cooldown is not
        // considered.
        if (m_pSelRaid.m_RaidPlayCount <= 0)
        {
            PurchaseUI pPurchaseUI = (PurchaseUI)UIManager.Instance().GetUI("PurchaseUI");

            // If PurchaseUI is not open yet it is added with the callback, which sets it up once
            // created. If it is already open, the same callback is applied to it directly.
            if (pPurchaseUI == null)
            {
                UIManager.Instance().AddUI("PurchaseUI", new UICallback(UICallback_PurchaseUI), (int)PurchaseUIType.ePurchaseUIType_LevelTicket);
            }
            else
            {
                UICallback_PurchaseUI(pPurchaseUI, (int)PurchaseUIType.ePurchaseUIType_LevelTicket);
            }

            return false;
        }
        else if (lRemainTime > 0)
        {
            PurchaseUI pPurchaseUI = (PurchaseUI)UIManager.Instance().GetUI("PurchaseUI");

            if (pPurchaseUI == null)
            {
                UIManager.Instance().AddUI("PurchaseUI", new UICallback(UICallback_PurchaseUI), (int)PurchaseUIType.ePurchaseUIType_RaidCoolTime);
            }
            else
            {
                UICallback_PurchaseUI(pPurchaseUI, (int)PurchaseUIType.ePurchaseUIType_RaidCoolTime);
            }

            return false;
        }

        if(m_pModeStart != null && m_pModeStart.m_bChangeUnit)
        {
            m_pModeStart.SendChangeSlot(null);
        }

        // Sends the start request with OnEnterRaid as the reply handler, then records the raid's
        // spawn index on the network manager.
        JCNetworkManager.Instance.SendRaidStartReq(m_pSelRaid.pData.m_RaidTID, OnEnterRaid);

        JCNetworkManager.Instance.m_iRaidSpawnIndex = m_pSelRaid.pData.m_SpawnIndex;

        return true;
    }

    /// <summary>
    /// Returns false only when SendStartRaid declines. When a popup is shown for an empty party it
    /// still returns true, and for a partly empty party the actual start waits for
    /// PopupNeedMoreUnit.
    /// </summary>
    public bool StartRaid()
    {
        // With no unit in any slot only an OK notice is shown. With some slots empty the player
        // gets OK/Cancel, and PopupNeedMoreUnit continues on OK.
        if (JCNetworkManager.Instance.IsAllEmptyPlaySlot( JCNetworkManager.Instance.m_PlayStageType ) )
        {
            UIManager.Instance().OpenPopup(null, null, DataManager.Instance().GetGameText("NeedOneParty"), ePopupType.ePopup_Basic, ePopupButtonType.eOK);
        }
        else if (JCNetworkManager.Instance.IsEmptyPlaySlot(JCNetworkManager.Instance.m_PlayStageType))
        {
            UIManager.Instance().OpenPopup(new PopupCallBack(PopupNeedMoreUnit), null, DataManager.Instance().GetGameText("notenoughparty"), ePopupType.ePopup_Basic, ePopupButtonType.eOKCancel);
        }
        else if (!SendStartRaid())
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Works for both purchase modes. nSel carries the PurchaseUIType chosen in SendStartRaid, and
    /// the selected raid is passed along so the dialog can show its ticket or cooldown data.
    /// </summary>
    public void UICallback_PurchaseUI(UIBase pUi, int nSel)
    {
        ((PurchaseUI)pUi).SetRaidData(m_pSelRaid);
        
        ((PurchaseUI)pUi).RefreshPurchase((PurchaseUIType)nSel);
    }

    public override void OnClick(GameObject gs)
    {
        if( gs.name == "CloseButton" )
        {
            m_bBack = true;

            CloseUI();
        }
        else if (gs.name == "RefreshButton")
        {
            // Repeated clicks during the one-second wait are ignored. Update sends a single
            // refresh request when the timer reaches zero.
            if (m_fRaidRankingUpdateTime <= 0f)
            {
                m_fRaidRankingUpdateTime = 1f;
            }
        }
        else if (gs.name == "StartButton")
        {
            StartRaid();
        }
        else if (gs.name == "HeroButton")
        {
            LobbyScene pLobby = SceneManager.Instance().GetScene(SceneType.EScene_Lobby) as LobbyScene;
            // Opens the hero UI with this screen as its caller and hides this screen.
            // SetActive(true) later re-hides the top menu and refreshes.
            pLobby.CreateUI(HSceneUI.HEROUI, 0, this);
            SetActive(false);
        }
        else
        {
            int iButtonType, iPanelIndex;
            // Checks whether the click came from a ranking row's visit button. The first out value
            // is used as the index into m_RankingData to get the nickname for the visit request.
            if (m_pRankingPanel.GetButtonByGO(gs, out iButtonType, out iPanelIndex))
            {
                string sUserName = m_pSelRaid.m_RankingData[iButtonType].m_NickName;

                JCNetworkManager.Instance.SendUserVisiteReq(sUserName, OnFriendVisit);
                return;


            }


            // Any click not handled above goes to the party slot helper.
            m_pModeStart.OnClick(gs);
        }
    }

    public void OnFriendVisit(short sError)
    {
        // A non-zero error code is only logged. On success the visit screen opens.
        if (sError != 0)
        {
            Debug.Log("FriendUI.OnFriendVisit " + sError);
            return;
        }

        UIManager.Instance().AddUI("VisitUI", new UICallback(OnFriendUI), 0);
        
    }

    public void OnFriendUI(UIBase pUI, int iSel)
    {
    }

    /// <summary>
    /// Reply to the ranking refresh request started from Update. After a successful reply the raid
    /// info is looked up again and only the ranking panel is rebuilt.
    /// </summary>
    public void OnRefresh(short sError)
    {
        if (sError != 0)
        {
            return;
        }

        RaidInfo pInfo = DataManager.Instance().GetRaidInfo(m_pSelRaid.pData.m_RaidTID);
        if (pInfo == null)
        {
            return;
        }

        if (m_pRankingPanel != null)
        {
            SetRaidRaking(pInfo);
        }
    }

    public void RewardUIFunc(UIBase pUI, int iSel)
    {
        if (pUI == null || m_rewardTitle == null)
        {
            return;
        }

        // Searches the reward UI's parent, including inactive labels, and fills the first
        // TitleLabel found.
        UILabel[] pLabel = pUI.GetParentUI().GetComponentsInChildren<UILabel>(true);

        for (int i = 0; i < pLabel.Length; ++i)
        {
            if (pLabel[i].name == "TitleLabel")
            {
                pLabel[i].text = m_rewardTitle;
                pLabel[i].gameObject.SetActive(true);
                break;
            }
        }
    }

    public void RewardFunc(bool bOK)
    {

    }

    public void RaidPartyUI_Callback(UIBase pUI, int iSel)
    {
        ((RaidPartyUI)pUI).SetPos(new Vector3(m_ReidPartyUI_Float[0], m_ReidPartyUI_Float[1], m_ReidPartyUI_Float[2]));
        ((RaidPartyUI)pUI).SetUI(m_pRaidPartyUI_SelRaid, iSel);
    }

    /// <summary>
    /// Runs every frame. It updates the timers, lets the slot helper update, and disables the hero
    /// button while FormationUI is open so both editors cannot be used at the same time.
    /// </summary>
    public override bool Update()
    {
        SetPlayTime();

        m_pModeStart.Update();

        if (m_pHeroButton != null)
        {
            if (UIManager.Instance().GetUI("FormationUI") != null)
            {
                SetEnabled(m_pHeroButton, false);
            }
            else
            {
                SetEnabled(m_pHeroButton, true);
            }
        }

        if (m_fRaidRankingUpdateTime > 0)
        {
            // Counts down in real frame time. The request is sent on the frame the timer crosses
            // zero, and the timer then stays at or below zero until the next click.
            m_fRaidRankingUpdateTime -= Time.deltaTime;

            if (m_fRaidRankingUpdateTime <= 0)
            {                
                JCNetworkManager.Instance.SendRaidRefreshlReq(OnRefresh, m_pSelRaid.pData.m_RaidTID);
            }
        }

        return true;
    }

    public void SetPlayTime()
    {
        if (m_pRaidTimeLabel != null)
        {
            // The EnterToday text is formatted with the plays left and the daily maximum. The
            // remaining cooldown is appended only while it is above zero.
            m_pRaidTimeLabel.text = string.Format(DataManager.Instance().GetGameText("EnterToday"), m_pSelRaid.m_RaidPlayCount.ToString(), m_pSelRaid.m_RaidPlayCountMax.ToString());

            Int64 lRemainTime = DataManager.Instance().GetRemainTime(m_pSelRaid.m_RaidPlayTime);
            if (lRemainTime > 0)
            {
                m_pRaidTimeLabel.text += string.Format(DataManager.Instance().GetGameText("RemainTime"), DataManager.Instance().GetRemainTimeString(m_pSelRaid.m_RaidPlayTime));
            }
        }

        if (m_pBossRemainTimeLabel != null)
        {
            Int64 lRemainTime = DataManager.Instance().GetRemainTime(m_pSelRaid.pData.m_CloseTime);
            string sTime = string.Empty;

            // A countdown is shown only while close time remains and the raid is open (type 1).
            // Otherwise the raid-closed text is shown. When the DungeonEndTime text is null, the
            // bare time is used.
            if (lRemainTime > 0 && m_pSelRaid.pData.m_OpenType == 1)
            {
                sTime = DataManager.Instance().GetTimeText(lRemainTime);

                string temp = DataManager.Instance().GetGameText("DungeonEndTime");
                if(temp != null)
                {
                    sTime = string.Format(temp, sTime);
                }
            }
            else
            {
                sTime = DataManager.Instance().GetGameText("EErrorType_RaidClose");
            }

            m_pBossRemainTimeLabel.text = sTime;
        }

    }

    /// <summary>
    /// Called with the player's answer to the not-enough-party prompt. Cancel does nothing, and OK
    /// pushes slot edits and then starts.
    /// </summary>
    public void PopupNeedMoreUnit(bool bOK)
    {
        if (!bOK)
        {
            return;
        }

        if(m_pModeStart != null && m_pModeStart.m_bChangeUnit)
        {
            m_pModeStart.SendChangeSlot(null);
        }

        SendStartRaid();
    }

    public void OnEnterRaid(short sError)
    {
        // On error the screen stays open and nothing changes.
        if (sError != 0)
        {
            return;
        }

        // Hands the boss HP and max HP shown here to the network manager for the game scene.
        JCNetworkManager.Instance.SetRaidHP(m_pSelRaid.pData.m_HP);
        JCNetworkManager.Instance.SetRaidHPMax(m_pSelRaid.pData.m_HPMax);

        // The map name is looked up by the network manager's selected stage, not by m_pSelRaid.
        RaidInfo pInfo = DataManager.Instance().GetRaidInfo(JCNetworkManager.Instance.GetSelStage());

        // Clearing m_bBack makes CloseUI remove ALLBG and RaidUI instead of reactivating RaidUI,
        // because the game scene follows.
        m_bBack = false;

        CloseUI();

        LoadingScene pLoading = (LoadingScene)SceneManager.Instance().GetScene(SceneType.EScene_Loading);
        if (pLoading != null && pInfo != null)
        {
            pLoading.SetMapString(pInfo.m_RaidMapName);
        }

        SceneManager pScene = SceneManager.Instance();

        if (pScene != null)
        {
            pScene.ChangeScene(SceneType.EScene_Game);
        }
    }

    /// <summary>
    /// Restores the top menu, removes this UI and any open FormationUI, then either reactivates
    /// RaidUI or removes the lobby views depending on m_bBack. It also destroys the end effect and
    /// always returns true.
    /// </summary>
    public override bool CloseUI()
    {
        AllBGUI pMap = UIManager.Instance().GetUI("ALLBG") as AllBGUI;
        if (pMap != null)   pMap.SetActiveTopMenu(true);

        UIManager.Instance().RemoveUI("RaidStartUI");

        if (UIManager.Instance().GetUI("FormationUI") != null)
        {
            UIManager.Instance().RemoveUI("FormationUI");
        }

        if (m_bBack)
        {
            RaidUI pStage = UIManager.Instance().GetUI("RaidUI") as RaidUI;
            if (pStage != null)
            {
                pStage.SetActive(true);
            }
        }
        else
        {
            UIManager.Instance().RemoveUI("ALLBG");
            UIManager.Instance().RemoveUI("RaidUI");
        }

        if (m_pEndEffect != null)
        {
            UIManager.Instance().Destroy2DEffect(m_pEndEffect);
        }

        return true;
    }

    public override void SetActive(bool bActive)
    {
        if (bActive)
        {
            AllBGUI pMap = UIManager.Instance().GetUI("ALLBG") as AllBGUI;
            if (pMap != null)
            {
                pMap.SetActiveTopMenu(false);
            }

            // Flags the slot helper to redraw, since the party may have changed while the hero UI
            // was open.
            m_pModeStart.m_bRefresh = true;

            if (m_pHeroButton != null)
            {
                SetNewIcon(m_pHeroButton.gameObject, "NewImg", JCNetworkManager.Instance.IsCheckHeroNew());
            }
        }
        else
        {
            // When the screen is hidden, every reward texture is deactivated and its mainTexture
            // reference is dropped.
            if (m_pRewardPanel != null)
            {
                UITexture[] pTexture = m_pRewardPanel.GetParent().GetComponentsInChildren<UITexture>(true);
                for (int i = 0; i < pTexture.Length; ++i)
                {
                    pTexture[i].gameObject.SetActive(false);
                    pTexture[i].mainTexture = null;
                }
            }
        }

        base.SetActive(bActive);

        // Keeps the end effect's visibility matching the screen, because the effect object is not
        // part of this UI's hierarchy.
        if (m_pEndEffect != null && m_pEndEffect.m_pEffect != null)
        {
            m_pEndEffect.m_pEffect.SetActive(bActive);
        }

        Refresh();
    }

    /// <summary>
    /// Rebuilds everything shown for the selected raid. It does nothing until a raid is set and its
    /// RaidInfo exists. Panels and label references are found by object name on every call, while
    /// the two DragPanels are created only once.
    /// </summary>
    public void Refresh()
    {
        if (m_pSelRaid == null)
        {
            return;
        }

        RaidInfo pInfo = DataManager.Instance().GetRaidInfo(m_pSelRaid.pData.m_RaidTID);

        if(pInfo == null)
        {
            return;
        }

        int i;
        Transform[] pTransform = m_pParent.GetComponentsInChildren<Transform>(true);
        for (i = 0; i < pTransform.Length; ++i)
        {
            // The ranking panel is set up once with one button per row, the VisitButton, and ten
            // rows to start. SetRaidRaking then resizes it to the real entry count.
            if (pTransform[i].name == "Ranking" && m_pRankingPanel == null)
            {
                m_pRankingPanel = new DragPanel();
                m_pRankingPanel.Create(pTransform[i].gameObject);
                m_pRankingPanel.SettingButtonCnt(1);
                m_pRankingPanel.SettingButtonInfo(0, "VisitButton");

                m_pRankingPanel.ResetUICount(10, true);
            }

            if (pTransform[i].name == "Reward")
            {
                if (m_pRewardPanel == null)
                {
                    m_pRewardPanel = new DragPanel();
                    m_pRewardPanel.Create(pTransform[i].gameObject);
                }
            }
            else if (pTransform[i].name == "BossBuff")
            {
                m_pBossBuff = pTransform[i].gameObject;
            }
        }

        SetRaidRaking(pInfo);

        SetRaidReward(pInfo);

        float m_fBossHpRate = 0f;

        // HP rate is HP divided by max HP, computed in double and clamped to 1. It stays 0 when
        // either value is zero or negative. For example, 250 of 1000 gives 0.25.
        if (m_pSelRaid.pData.m_HPMax > 0 && m_pSelRaid.pData.m_HP > 0)
        {
            m_fBossHpRate = (float)((double)m_pSelRaid.pData.m_HP / m_pSelRaid.pData.m_HPMax);

            if (m_fBossHpRate > 1.0f)
            {
                m_fBossHpRate = 1.0f;
            }
        }

        int iValue = 0;

        UILabel[] pLabel = m_pParent.GetComponentsInChildren<UILabel>(true);
        for (i = 0; i < pLabel.Length; ++i)
        {
            if (pLabel[i].name == "GetRiadScoreLabel")
            {
                pLabel[i].text = m_pSelRaid.m_MyDamage.ToString();
            }
            else if (pLabel[i].name == "RaidPercentLabel")
            {
                // No damage shows "-". Damage without a top rank shows the damage percent from
                // hundredths, so 1234 shows "12.34%". A top rank shows the formatted Ranking text.
                if (m_pSelRaid.m_MyDamage == 0)
                {
                    pLabel[i].text = "-";
                }
                else if (m_pSelRaid.m_MyTopRank == 0)
                {
                    pLabel[i].text = GetPercentString(m_pSelRaid.m_MyDamagePercent) + "%";
                }
                else
                {
                    string sString = DataManager.Instance().GetGameText("Ranking");
                    if (sString != null)
                    {
                        sString = string.Format(sString, m_pSelRaid.m_MyTopRank);
                        pLabel[i].text = sString;
                    }                    
                }
            }
            else if (pLabel[i].name == "RaidPointLabel")
            {
                Int64 iPoint = 0;

                if (m_pSelRaid.m_MyDamage > 0)
                {
                    if (pInfo.m_RaidPointPerPoint > 0)
                    {
                        // Points are damage divided by points-per-point, plus the basic amount,
                        // capped at the maximum. For example, 12345 damage with 1000 per point and
                        // 10 basic gives 12 + 10 = 22. Zero damage shows 0.
                        iPoint = m_pSelRaid.m_MyDamage / pInfo.m_RaidPointPerPoint + pInfo.m_RaidBasicAmount;
                    }
                    else
                    {
                        iPoint = pInfo.m_RaidBasicAmount;
                    }

                    if (iPoint > pInfo.m_RaidPointMax)
                    {
                        iPoint = pInfo.m_RaidPointMax;
                    }
                }

                pLabel[i].text = iPoint + "";
            }
            else if (pLabel[i].name == "UserName")
            {
                pLabel[i].text = JCNetworkManager.Instance.GetNickName();
            }
            else if (pLabel[i].name == "SummonPercentLabel")
            {
                iValue = (int)(m_fBossHpRate * 100);
                // Rounds a small positive rate up to 1 so a living boss never shows 0%. For
                // example, 3 HP of 1000 gives 0.3, which becomes 1%.
                if (m_fBossHpRate > 0.0f && iValue == 0)
                {
                    iValue = 1;
                }

                pLabel[i].text = iValue + "%";
            }
            else if (pLabel[i].name == "BossLevelLabel")
            {
                pLabel[i].text = "Lv." + m_pSelRaid.pData.m_Level;
            }
            else if (pLabel[i].name == "NameLabel")
            {
                pLabel[i].text = pInfo.m_RaidName;
                m_pModeStart.m_StageName = pInfo.m_RaidName;
            }
            else if (pLabel[i].name == "PlayCountLabel")
            {
                // Refresh only stores these two label references. SetPlayTime fills them, both at
                // the end of this method and every frame.
                m_pRaidTimeLabel = pLabel[i];
            }
            else if (pLabel[i].name == "BossRemainLabel")
            {
                m_pBossRemainTimeLabel = pLabel[i];
            }
        }

        if (m_pBossBuff != null)
        {
            // The BossBuff object is shown only for raid template 3.
            if (m_pSelRaid.pData.m_RaidTID != 3)
            {
                m_pBossBuff.gameObject.SetActive(false);
            }
            else
            {
                m_pBossBuff.gameObject.SetActive(true);
            }
        }

        SetPlayTime();

        UISprite[] pSprite = m_pParent.GetComponentsInChildren<UISprite>(true);
        for (i = 0; i < pSprite.Length; ++i)
        {
            if (pSprite[i].name == "WorldBossImg")
            {
                // Sprite suffix by template: 2 uses WorldBossImg3, 3 uses WorldBossImg2, and any
                // other template uses WorldBossImg1.
                int iImage = 1;

                if (m_pSelRaid.pData.m_RaidTID == 2)
                {
                    iImage = 3;
                }
                else if (m_pSelRaid.pData.m_RaidTID == 3)
                {
                    iImage = 2;
                }

                pSprite[i].spriteName = "WorldBossImg" + iImage;
            }
            else if (pSprite[i].name == "SummonBar")
            {
                if (m_fRaidBossScaleX == 0)
                {
                    m_fRaidBossScaleX = pSprite[i].transform.localScale.x;
                }
                // The bar width is the captured full width times the HP rate. Its z scale is
                // forced to 1.
                pSprite[i].transform.localScale = new Vector3(m_fRaidBossScaleX * m_fBossHpRate, pSprite[i].transform.localScale.y, 1f);
            }
        }
    }

    /// <summary>
    /// Fills the ranking panel from m_RankingData in array order, so row i is rank i + 1.
    /// </summary>
    public void SetRaidRaking(RaidInfo pInfo)
    {
        if (m_pRankingPanel == null || m_pSelRaid == null)
        {
            return;
        }

        int dataCount = 0;

        // Counts entries up to the first empty nickname. Later entries are ignored even if they
        // have names. For example, an empty name at index 6 gives 6 rows.
        for (int i = 0; i < m_pSelRaid.m_RankingData.Length; i++)
        {
            if (string.IsNullOrEmpty(m_pSelRaid.m_RankingData[i].m_NickName) == true)
            {
                break;
            }

            dataCount++;
        }

        m_pRankingPanel.ResetUICount(dataCount, true);

        for (int i = 0; i < dataCount; i++)
        {
            PanelItemInfo pPanelInfo = m_pRankingPanel.GetPanel(i);
            // Rows without a root object are skipped and keep whatever text they had before.
            if (pPanelInfo.pPanelRootObj == null)
            {
                continue;
            }

            UILabel[] pTempLabel = pPanelInfo.pPanelRootObj.GetComponentsInChildren<UILabel>(true);
            for (int j = 0; j < pTempLabel.Length; ++j)
            {
                if (pTempLabel[j].name == "UserLabel")
                {
                    pTempLabel[j].text = "Lv."+m_pSelRaid.m_RankingData[i].m_UserLevel + " " + m_pSelRaid.m_RankingData[i].m_NickName;
                }
                else if (pTempLabel[j].name == "UserRankLabel")
                {
                    pTempLabel[j].text = (i + 1) + ".";
                }
                else if (pTempLabel[j].name == "ScoreLabel")
                {
                    pTempLabel[j].text = m_pSelRaid.m_RankingData[i].m_Damage.ToString();
                }
            }
        }

        m_pRankingPanel.Refresh(true);
    }

    /// <summary>
    /// Lists the raid's rewards in a panel, labels each row as a rank or a damage-percent range,
    /// and highlights and scrolls to the row that matches the player.
    /// </summary>
    public void SetRaidReward(RaidInfo pInfo)
    {
        if (m_pRewardPanel == null || pInfo == null)
        {
            return;
        }

        bool bAddRank = true;

        int i = 0;
        int iTempCount = pInfo.m_pRaidRewards.Count;

        // With bAddRank true no row is excluded, so iTempCount equals the reward count. When it is
        // false, each type-1 (rank) reward is subtracted.
        for (i = 0; i < pInfo.m_pRaidRewards.Count; ++i)
        {
            if (!bAddRank && pInfo.m_pRaidRewards[i].iType == 1)
            {
                --iTempCount;
            }
        }

        m_pRewardPanel.ResetUICount(iTempCount, true);

        float fChangeValue = 0f;

        int j = 0;
        RaidReward pReward = null;

        for (i = 0; i < iTempCount; ++i)
        {
            PanelItemInfo pInfo2 = m_pRewardPanel.GetPanel(i);
            if (pInfo2.pPanelRootObj == null)
            {
                continue;
            }

            pReward = GetRewardByCount(i, bAddRank, pInfo.m_pRaidRewards);

            if (pReward == null)
            {
                continue;
            }

            UILabel[] pTempLabel = pInfo2.pPanelRootObj.GetComponentsInChildren<UILabel>(true);
            for (j = 0; j < pTempLabel.Length; ++j)
            {
                if (pTempLabel[j].name == "DamageRankingLabel")
                {
                    continue;
                }
                else if (pTempLabel[j].name == "RankNumLabel")
                {
                    // Rank rewards (type 1) take their label from RaidUI_DamageRank_ plus the row
                    // number. Other rewards format RaidUI_DamageRank_4 with iMin and iMax as
                    // percent strings from hundredths.
                    if (pReward.iType == 1)
                    {
                        pTempLabel[j].text = DataManager.Instance().GetGameText("RaidUI_DamageRank_" + (i+1));
                    }
                    else
                    {
                        string temp = DataManager.Instance().GetGameText("RaidUI_DamageRank_4");

                        if (temp != null)
                        {
                            pTempLabel[j].text = string.Format(temp, GetPercentString(pReward.iMin), GetPercentString(pReward.iMax));
                        }
                    }
                }
            }

            UIButton[] pTempButton = pInfo2.pPanelRootObj.GetComponentsInChildren<UIButton>(true);
            for (j = 0; j < pTempButton.Length; ++j)
            {
                if (pTempButton[j].name == "IconButton1")
                {
                    // Each row shows at most two reward icons, taken from the first two entries of
                    // the reward's type and amount arrays.
                    SetReward(pTempButton[j].gameObject, pReward.iRewardType[0], pReward.iRewardAmount[0]);
                }
                else if (pTempButton[j].name == "IconButton2")
                {
                    SetReward(pTempButton[j].gameObject, pReward.iRewardType[1], pReward.iRewardAmount[1]);
                }
            }

            UISprite[] pTempSprite = pInfo2.pPanelRootObj.GetComponentsInChildren<UISprite>(true);
            for (j = 0; j < pTempSprite.Length; ++j)
            {
                if (pTempSprite[j].name == "RankIconSprite")
                {
                    // Rank icons Ranking1 to Ranking4 appear only on the first four rows and only
                    // for rank rewards. Every other row has its icon hidden.
                    if (i < 4 && pReward.iType == 1)
                    {
                        if (pTempSprite[j].gameObject.activeSelf == false)
                        {
                            pTempSprite[j].gameObject.SetActive(true);
                        }

                        pTempSprite[j].spriteName = "Ranking" + (i + 1);
                    }
                    else
                    {
                        pTempSprite[j].gameObject.SetActive(false);
                    }
                }
                else if (pTempSprite[j].name == "SelectSprite")
                {
                    // A player with a top rank is matched against rank rewards whose iMin to iMax
                    // range contains that rank. Otherwise a player with damage is matched against
                    // type-2 rewards by damage percent.
                    if (m_pSelRaid.m_MyTopRank != 0 && bAddRank)
                    {
                        if (pReward.iType == 1 && pReward.iMin <= m_pSelRaid.m_MyTopRank && m_pSelRaid.m_MyTopRank <= pReward.iMax)
                        {
                            pTempSprite[j].gameObject.SetActive(true);
                            // Scroll target as a fraction of the list. For example, a match on row
                            // 3 of 12 gives 0.25.
                            fChangeValue = (float)i / pInfo.m_pRaidRewards.Count;
                        }
                    }
                    else if (m_pSelRaid.m_MyDamage > 0 && pReward.iType == 2 && pReward.iMin <= m_pSelRaid.m_MyDamagePercent && m_pSelRaid.m_MyDamagePercent <= pReward.iMax)
                    {
                        pTempSprite[j].gameObject.SetActive(true);
                        fChangeValue = (float)i / pInfo.m_pRaidRewards.Count;
                    }
                }
            }
        }

        m_pRewardPanel.Refresh(true);

        // A match on row 0 leaves the value at 0, so no drag amount is set in that case.
        if (m_pRewardPanel.m_pOwnerDraggable != null && fChangeValue != 0f)
        {
            m_pRewardPanel.m_pOwnerDraggable.SetDragAmount(0f, fChangeValue, false);
        }
    }

    /// <summary>
    /// Returns the reward at position iCount, counting only rewards that are kept. When bAddRank is
    /// false, rank rewards are skipped. For example, with types [1, 1, 2, 2] and iCount 1, it
    /// returns the entry at index 3. It returns null past the end.
    /// </summary>
    public RaidReward GetRewardByCount(int iCount, bool bAddRank, List<RaidReward> pRaidRewards)
    {
        int j = 0;
        int iReturnCount = 0;

        for (j = 0; j < pRaidRewards.Count; ++j)
        {
            if (!bAddRank && pRaidRewards[j].iType == 1)
            {
                continue;
            }

            if (iCount == iReturnCount)
            {
                return pRaidRewards[j];
            }

            ++iReturnCount;
        }

        return null;
    }

    private void SetReward(GameObject pObj, int iType, int iAmount)
    {
        if (pObj == null)
        {
            return;
        }

        // A reward type of zero or less hides the icon button. Otherwise the icon is drawn with
        // the amount, and a tooltip is added when item data exists for that type.
        if (iType <= 0)
        {
            pObj.gameObject.SetActive(false);
        }
        else
        {
            SetIconUI(iType, pObj, 0, 0, 0, iAmount, 1, null, 1f, false);

            ItemBase pItem = DataManager.Instance().GetItemData(iType);
            if (pItem != null)
            {
                SetTip(pObj, pItem.pItemName, pItem.pItemDescription, 0f, 0f, 0.5f);
            }
        }
    }

    /// <summary>
    /// Turns a value in hundredths into text, dropping the fraction when it is zero. 1200 gives
    /// "12", 1234 gives "12.34", and 5 gives "0.05" because the remainder is padded to two digits.
    /// </summary>
    public string GetPercentString(int iPercent)
    {
        int iTemp2 = (iPercent / 100);
        int iTemp1 = (iPercent % 100);

        if (iTemp1 == 0)
        {
            return iTemp2.ToString();
        }
        else
        {
            return iTemp2 + "." + iTemp1.ToString("00");
        }
    }
}
