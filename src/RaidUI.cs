/*
 * Drives a three-slot raid selection screen: Create finds each slot's enable and disable panels by
 * name, Refresh fills them from JCNetworkManager's five-entry raid list, and Update calls
 * RefreshRaidTimes every frame to redraw times, play counts, HP and lock state. A raid's slot is
 * its position among the non-null list entries with a positive m_RaidTID. Refresh,
 * RefreshRaidTimes and both button handlers all count it the same way, so that counting must stay
 * in step. Clicks send enter or ranking requests whose callbacks open RaidStartUI or
 * RaidRankingUI, using m_pSelRaid and m_iRefreshTID saved beforehand. Closing is deferred: CloseUI
 * arms a countdown that Update runs down before removing the UI and its effects.
 */
using UnityEngine;

public class RaidUI : UIBase
{
    /// <summary>
    /// Raid chosen by the last enter click, set just before the enter request so OnRecvRaid and
    /// RaidStartUI_Callback can read it.
    /// </summary>
    protected JCRaid m_pSelRaid;

    /// <summary>
    /// Per-slot widgets, indexed by slot 0 to 2 and cached by SetUI from named children; any may
    /// stay null if the panel lacks that child, and RaidMonsterHP and RefreshRaidTimes check them
    /// before use.
    /// </summary>
    protected UISprite[] m_pRaidHPs = new UISprite[RAIDUICOUNT];
    protected UILabel[] m_pRemainOpenTimeLabels = new UILabel[RAIDUICOUNT];
    /// <summary>
    /// Filled from the disable panel's SummonRemainTimeLabel, while m_pRemainOpenTimeLabels takes
    /// the label of the same name in the enable panel.
    /// </summary>
    protected UILabel[] m_pRemainRemainTimeLabels = new UILabel[RAIDUICOUNT];
    protected UILabel[] m_pCountLabels = new UILabel[RAIDUICOUNT];
    protected UILabel[] m_pSummonPercents = new UILabel[RAIDUICOUNT];

    /// <summary>
    /// Each slot's two panels, found by Create: the enable panel is shown for open type 1, the
    /// disable panel for every other open type.
    /// </summary>
    protected GameObject[] m_pEnableObjs = new GameObject[RAIDUICOUNT];
    protected GameObject[] m_pDisableObjs = new GameObject[RAIDUICOUNT];
    protected GameObject[] m_pLockObjs = new GameObject[RAIDUICOUNT];

    /// <summary>
    /// Effects are created only by SetRaidLockUI for open types 2 and 3; they are destroyed there
    /// and on close in Update, and SetActive shows or hides them.
    /// </summary>
    protected UI2DEffect[] m_pEliminateEffects = new UI2DEffect[RAIDUICOUNT];
    protected GameObject[] m_pEliminateObjs = new GameObject[RAIDUICOUNT];
    protected UI2DEffect[] m_pTimeOverEffects = new UI2DEffect[RAIDUICOUNT];
    protected GameObject[] m_pTimeOverObjs = new GameObject[RAIDUICOUNT];

    protected GameObject[] m_pRankingButtons = new GameObject[RAIDUICOUNT];
    protected GameObject[] m_pDisableEnterButton = new GameObject[RAIDUICOUNT];

    /// <summary>
    /// Open type last applied to each slot's lock UI; RefreshRaidTimes compares against it so
    /// SetRaidLockUI reruns only when the server value changes.
    /// </summary>
    public byte[] m_pOpenType = new byte[3];

    protected int m_iRaidCount = 0;
    /// <summary>
    /// Slot count; the widget arrays are sized from it, while m_pOpenType and the range checks in
    /// RefreshRaidTimes and SetRaidLockUI use a literal 3.
    /// </summary>
    protected static int RAIDUICOUNT = 3;

    /// <summary>
    /// Close countdown: zero while open, set to 5 by CloseUI and counted down by Update; while it
    /// is positive OnClick ignores clicks.
    /// </summary>
    protected int m_iCloseCount = 0;

    /// <summary>
    /// TID of the raid whose ranking button was last clicked, read back in OnRefresh and
    /// OnRaidRanking.
    /// </summary>
    public int m_iRefreshTID = 0;

	/// <summary>
	/// Searches every child transform, inactive ones included, for objects named Item1Enable,
	/// Item1Disable and so on up to Item3, so a panel's slot is the number in its name minus one.
	/// Each enable panel starts hidden and each disable panel shown. Refresh must run after this,
	/// since SetUI reads both panels without null checks.
	/// </summary>
	public override void Create()
	{
		base.Create();

        // Without a parent there is nothing to search, and Refresh is skipped.
        if( this.m_pParent == null )
        {
            return;
        }

        Transform[] componetTransform = this.m_pParent.GetComponentsInChildren<Transform>(true);

        for( int i = 0 ; i < componetTransform.Length ; ++i )
        {
            for( int iMissionCount = 0 ; iMissionCount < RAIDUICOUNT ; ++iMissionCount )
            {
                // Once both panels of this slot are found, later transforms are no longer compared
                // for it.
                if( this.m_pEnableObjs[iMissionCount] != null && m_pDisableObjs[iMissionCount] != null )
                {
                    continue;
                }

                if( "Item" + (iMissionCount + 1) + "Enable" == componetTransform[i].name )
                {
                    this.m_pEnableObjs[iMissionCount] = componetTransform[i].gameObject;
                    this.m_pEnableObjs[iMissionCount].SetActive(false);

                }
                else if( "Item" + (iMissionCount + 1) + "Disable" == componetTransform[i].name )
                {
                    this.m_pDisableObjs[iMissionCount] = componetTransform[i].gameObject;
                    this.m_pDisableObjs[iMissionCount].SetActive(true);

                }
            }
        }

        this.Refresh();
    }
	
	/// <summary>
	/// Walks the five raid entries in order and gives each valid one the next slot number, starting
	/// at 0, so the first, second and third valid raids fill slots 0, 1 and 2 whatever gaps lie
	/// between them. RefreshRaidTimes then draws times and HP at once rather than waiting for the
	/// next Update.
	/// </summary>
	public void Refresh()
	{
        this.m_iRaidCount = JCNetworkManager.Instance.GetOpenRaidCount();

        int iCount = 0;
        int iCountPos = 0;

        for(iCount = 0 ; iCount < 5 ; ++iCount)
        {
            JCRaid pRaid = JCNetworkManager.Instance.m_pRaidInfos[iCount];
            if(pRaid == null)
            {
                continue;
            }

            if(pRaid.pData.m_RaidTID <= 0)
            {
                continue;
            }

            this.SetUI(pRaid, iCountPos);
            ++ iCountPos;
        }

        this.RefreshRaidTimes();
    }
	
	/// <summary>
	/// Caches the slot's widgets from its disable panel, applies the lock state, then caches and
	/// fills the enable panel. If the raid or its RaidInfo is missing it does nothing, leaving that
	/// slot's cached widgets as they were.
	/// </summary>
	public void SetUI(JCRaid pRaid, int iCount)
	{
        if (pRaid == null)
        {
            return;
        }

        RaidInfo pRaidInfo = DataManager.Instance().GetRaidInfo(pRaid.pData.m_RaidTID);
        if (pRaidInfo == null)
        {
            return;
        }

        int iCount2 = 0;
        UILabel[] uILabels = this.m_pDisableObjs[iCount].GetComponentsInChildren<UILabel>(true);
        for(iCount2 = 0 ; iCount2 < uILabels.Length ; ++iCount2)
        {
            if(uILabels[iCount2].name == "WorldBossNameLabel")
            {
                uILabels[iCount2].text = pRaidInfo.m_RaidName;
            }
            else if(uILabels[iCount2].name == "SummonRemainTimeLabel")
            {
                this.m_pRemainRemainTimeLabels[iCount] = uILabels[iCount2];
            }
        }

        // These disable-panel objects must be cached before SetRaidLockUI below, which toggles
        // them; the ranking button is hidden here first, and only SetRaidLockUI shows it again.
        Transform[] transforms = this.m_pDisableObjs[iCount].GetComponentsInChildren<Transform>(true);
        for(iCount2 = 0 ; iCount2 < transforms.Length ; ++iCount2)
        {
            if(transforms[iCount2].name == "Lock")
            {
                this.m_pLockObjs[iCount] = transforms[iCount2].gameObject;
            }
            else if(transforms[iCount2].name == "Eliminate")
            {
                this.m_pEliminateObjs[iCount] = transforms[iCount2].gameObject;
            }
            else if(transforms[iCount2].name == "TimeOver")
            {
                this.m_pTimeOverObjs[iCount] = transforms[iCount2].gameObject;
            }
            else if(transforms[iCount2].name == "RankingButton")
            {
                this.m_pRankingButtons[iCount] = transforms[iCount2].gameObject;
                this.m_pRankingButtons[iCount].SetActive(false);
            }
            else if(transforms[iCount2].name == "DisableEnterButton")
            {
                this.m_pDisableEnterButton[iCount] = transforms[iCount2].gameObject;
            }
        }

        this.SetRaidLockUI(pRaid, iCount);

        UISprite[] uISprites = this.m_pEnableObjs[iCount].GetComponentsInChildren<UISprite>(true);
        for(iCount2 = 0 ; iCount2 < uISprites.Length ; ++iCount2)
        {
            if(uISprites[iCount2].name == "SummonBar")
            {
                this.m_pRaidHPs[iCount] = uISprites[iCount2];
            }
            else if(uISprites[iCount2].name == "RaidImg")
            {
                // The sprite name is built from the TID, so TID 7 selects RaidImg7.
                uISprites[iCount2].spriteName = "RaidImg" + pRaid.pData.m_RaidTID;
            }
        }

        // The enable panel's name labels, WorldBossNameLabel and RaidNameLabel, both receive the
        // raid name.
        uILabels = this.m_pEnableObjs[iCount].GetComponentsInChildren<UILabel>(true);
        for(iCount2 = 0 ; iCount2 < uILabels.Length ; ++iCount2)
        {
            if(uILabels[iCount2].name == "WorldBossNameLabel")
            {
                uILabels[iCount2].text = pRaidInfo.m_RaidName;
            }
            else if(uILabels[iCount2].name == "PlayCountLabel")
            {
                this.m_pCountLabels[iCount] = uILabels[iCount2];
            }
            else if(uILabels[iCount2].name == "RaidNameLabel")
            {
                uILabels[iCount2].text = pRaidInfo.m_RaidName;
            }
            else if(uILabels[iCount2].name == "SummonPercentLabel")
            {
                this.m_pSummonPercents[iCount] = uILabels[iCount2];
            }
            else if(uILabels[iCount2].name == "SummonRemainTimeLabel")
            {
                this.m_pRemainOpenTimeLabels[iCount] = uILabels[iCount2];
            }
            else if(uILabels[iCount2].name == "BossLevelLabel")
            {
                uILabels[iCount2].text = "LV." + pRaid.pData.m_Level;
            }

        }

        // Recording the open type just applied lets RefreshRaidTimes detect a later change.
        this.m_pOpenType[iCount] = pRaid.pData.m_OpenType;
    }
	
	
	/// <summary>
	/// Scales the slot's SummonBar and writes a whole-number percent from m_HP over m_HPMax. When
	/// either value is zero or negative, neither widget is touched, so both keep what they last
	/// showed.
	/// </summary>
	public void RaidMonsterHP(int iCount, JCRaid pRaid)
	{
        if(pRaid == null)
        {
            return;
        }

        float fPercent = 0.0f;
        if(pRaid.pData.m_HPMax <= 0 || pRaid.pData.m_HP <= 0)
        {
            fPercent = 0.0f;
        }
        else
        {
            // The ratio is clamped to 1, so HP 1500 of 1000 shows 100% and a full-width bar.
            fPercent = (float)pRaid.pData.m_HP / pRaid.pData.m_HPMax;

            if(fPercent > 1.0f)
            {
                fPercent = 1.0f;
            }

            // The percent is truncated, but any HP left shows at least 1%: HP 3 of 1000 gives
            // 0.003, which truncates to 0 and is raised to 1.
            int iPercent = (int)(fPercent * 100.0f);
            if(fPercent > 0.0f && iPercent == 0)
            {
                iPercent = 1;
            }

            if(this.m_pRaidHPs[iCount] != null)
            {
                // Only the x scale tracks HP: half HP gives 0.5 times 244, or 122, with y fixed at
                // 18.
                this.m_pRaidHPs[iCount].transform.localScale = new Vector3(fPercent * 244.0f, 18.0f, 1.0f);
            }

            if(this.m_pSummonPercents[iCount] != null)
            {
                this.m_pSummonPercents[iCount].text = iPercent + "%";
            }
        }
    }
	
	/// <summary>
	/// Called by UIManager once RuleUI is added; the cast assumes that UI is a RuleUI, which is
	/// given this screen as its main UI.
	/// </summary>
	public void Callback_RuleUI(UIBase pUi, int nSel)
	{
        if(pUi == null)
        {
            return;
        }

        RuleUI pRuleUI = (RuleUI)pUi;
        pRuleUI.SettingMainUI(this);
    }
	
	/// <summary>
	/// Dispatches by the clicked object's name, and any name not listed is tried against the cached
	/// ranking buttons. All input is ignored while the close countdown runs.
	/// </summary>
	public override void OnClick(GameObject gs)
	{
        if(this.m_iCloseCount > 0)
        {
            return;
        }

        if(gs.name == "CloseButton")
        {
            this.CloseUI();
        }
        else if(gs.name == "ShopButton")
        {
            AllBGUI pAllBGUI = UIManager.Instance().GetUI("ALLBG") as AllBGUI;
            if(pAllBGUI != null)
            {
                pAllBGUI.OpenShopUI(EShopType.EShopType_Raid);
            }
        }
        else if(gs.name == "RuleButton")
        {
            UIManager.Instance().AddUI("RuleUI", new UICallback(this.Callback_RuleUI), 0);
        }
        else if(gs.name == "EnterButton")
        {
            // Enter buttons are told apart not by name but by which slot's enable panel contains
            // the clicked button. The slot is then turned back into a raid entry by counting valid
            // entries the way Refresh did.
            int iCount;
            int iCount2;
            for(iCount = 0 ; iCount < RAIDUICOUNT ; ++iCount)
            {
                if(this.m_pEnableObjs[iCount] == null)
                {
                    continue;
                }

                this.m_pSelRaid = null;
                UIButton[] pButtons = this.m_pEnableObjs[iCount].GetComponentsInChildren<UIButton>(true);
                for (iCount2 = 0; iCount2 < pButtons.Length; ++iCount2)
                {
                    if(pButtons[iCount2].gameObject == gs)
                    {
                        int iCount3;
                        int iCountPos = 0;

                        for(iCount3 = 0 ; iCount3 < 5 ; ++ iCount3)
                        {
                            if(JCNetworkManager.Instance.m_pRaidInfos[iCount3] == null)
                            {
                                continue;
                            }

                            if(JCNetworkManager.Instance.m_pRaidInfos[iCount3].pData.m_RaidTID <= 0)
                            {
                                continue;
                            }

                            if(iCount == iCountPos)
                            {
                                JCRaid pRaid = JCNetworkManager.Instance.m_pRaidInfos[iCount3];
                                if(pRaid != null)
                                {
                                    // Slot 0 maps to PlaySlotType_Raid1 and each later slot to the
                                    // next enum value.
                                    JCNetworkManager.Instance.m_PlayStageType = EPlaySlotType.PlaySlotType_Raid1 + iCount;
                                    // The selection is stored before the request so OnRecvRaid
                                    // finds it when the reply arrives.
                                    this.m_pSelRaid = pRaid;
                                    JCNetworkManager.Instance.SendRaidEnterReq(OnRecvRaid, pRaid.pData.m_RaidTID);
                                }
                                return;
                            }

                            ++ iCountPos;
                        }
                    }
                }
            }
        }
        else
        {
            int iCount;
            for(iCount = 0 ; iCount < RAIDUICOUNT ; ++iCount)
            {
                if(this.m_pRankingButtons[iCount] != gs)
                {
                    continue;
                }

                int iCount2;
                int iCountPos = 0;
                for(iCount2 = 0 ; iCount2 < 5 ; ++ iCount2)
                {
                    JCRaid pRaid = JCNetworkManager.Instance.m_pRaidInfos[iCount2];

                    if(pRaid == null)
                    {
                        continue;
                    }

                    // Ranking buttons are matched to a raid by its position among the valid
                    // entries, counted the same way as in Refresh and RefreshRaidTimes.
                    if(pRaid.pData.m_RaidTID <= 0 || iCountPos++ != iCount)
                    {
                        continue;
                    }

                    // The TID is kept for OnRefresh and OnRaidRanking, which run after the refresh
                    // reply.
                    this.m_iRefreshTID = pRaid.pData.m_RaidTID;
                    JCNetworkManager.Instance.SendRaidRefreshlReq(OnRefresh, this.m_iRefreshTID);
                    return;
                }
            }
        }
    }
	
	/// <summary>
	/// Handles the refresh reply: on error code 0, and if the TID still has a RaidInfo, it opens
	/// RaidRankingUI with the TID as its argument.
	/// </summary>
	public void OnRefresh(short sError)
	{
        if(sError != 0)
        {
            return;
        }

        RaidInfo pRaidInfo = DataManager.Instance().GetRaidInfo(this.m_iRefreshTID);
        if(pRaidInfo == null)
        {
            return;
        }

        UIManager.Instance().AddUI("RaidRankingUI", OnRaidRanking, this.m_iRefreshTID);
    }
	
	/// <summary>
	/// Finds the raid by TID rather than by slot position, so it does not depend on list order, and
	/// hands it to the ranking UI; if no entry matches, the ranking UI gets nothing.
	/// </summary>
	public void OnRaidRanking(UIBase pUI, int iSel)
	{
        if(pUI == null)
        {
            return;
        }

        RaidRankingUI pRaidRankingUI = pUI as RaidRankingUI;
        if(pRaidRankingUI == null)
        {
            return;
        }

        int iCount = 0;
        for(iCount = 0 ; iCount < 5 ; ++ iCount)
        {
            JCRaid pRaid = JCNetworkManager.Instance.m_pRaidInfos[iCount];
            if(pRaid == null)
            {
                continue;
            }

            if(pRaid.pData.m_RaidTID == this.m_iRefreshTID)
            {
                pRaidRankingUI.SetRaidInfo(pRaid);
                return;
            }
        }
    }
	
	/// <summary>
	/// Handles the enter reply: a nonzero code or no selected raid stops here; otherwise
	/// RaidStartUI opens and RaidStartUI_Callback passes it the raid.
	/// </summary>
	public void OnRecvRaid(short sError)
	{
        if(sError != 0)
        {
            return;
        }

        if(this.m_pSelRaid == null)
        {
            return;
        }

        UIManager.Instance().AddUI("RaidStartUI", RaidStartUI_Callback, 0);
    }
	
	/// <summary>
	/// Starts a five-call countdown instead of removing the UI at once, and shows the lobby right
	/// away. A second call during the countdown changes nothing and still returns true.
	/// </summary>
	public override bool CloseUI()
	{
        if(this.m_iCloseCount > 0)
        {
            return true;
        }

        this.m_iCloseCount = 5;

        LobbyUI pLobbyUI = UIManager.Instance().GetUI("LobbyUI") as LobbyUI;
        if(pLobbyUI != null)
        {
            pLobbyUI.SetActive(true);
        }

        return true;
    }

    /// <summary>
    /// Hands the selected raid to RaidStartUI and hides this screen, effects included, without
    /// closing it.
    /// </summary>
    public void RaidStartUI_Callback(UIBase pUI, int iSel)
    {
        ((RaidStartUI)pUI).SetRaidInfo(this.m_pSelRaid);
        this.SetActive(false);
    }

	/// <summary>
	/// Effects are toggled along with the screen, so hiding it for RaidStartUI also hides the
	/// eliminate and time-over effects.
	/// </summary>
	public override void SetActive(bool bActive)
	{
        base.SetActive(bActive);

        int iCount;
        for(iCount = 0 ; iCount < RAIDUICOUNT ; ++iCount)
        {
            if(this.m_pEliminateEffects[iCount] != null && this.m_pEliminateEffects[iCount].m_pEffect != null)
            {
                this.m_pEliminateEffects[iCount].m_pEffect.SetActive(bActive);
            }

            if(this.m_pTimeOverEffects[iCount] != null && this.m_pTimeOverEffects[iCount].m_pEffect != null)
            {
                this.m_pTimeOverEffects[iCount].m_pEffect.SetActive(bActive);
            }
        }
    }

    /// <summary>
    /// Redraws times on every call, then runs the close countdown. Starting from 5, it reaches 0 on
    /// the fifth call after CloseUI, which removes RaidUI, destroys every slot's effects and
    /// returns false; otherwise it returns true.
    /// </summary>
    public override bool Update()
    {
        this.RefreshRaidTimes();

        if(this.m_iCloseCount > 0)
        {
            this.m_iCloseCount--;

            // 실제 종료
            if(this.m_iCloseCount <= 0)
            {
                UIManager.Instance().RemoveUI("RaidUI");
                int iCount;
                for(iCount = 0 ; iCount < RAIDUICOUNT ; ++iCount)
                {
                    // 이펙트 삭제
                    if(this.m_pEliminateEffects[iCount] != null)
                    {
                        UIManager.Instance().Destroy2DEffect(this.m_pEliminateEffects[iCount]);
                        this.m_pEliminateEffects[iCount] = null;
                    }

                    if(this.m_pTimeOverEffects[iCount] != null)
                    {
                        UIManager.Instance().Destroy2DEffect(this.m_pTimeOverEffects[iCount]);
                        this.m_pTimeOverEffects[iCount] = null;
                    }
                }
                return false;

            }
        }

        return true;
    }

    /// <summary>
    /// Runs every frame from Update. Here a raid's slot is its position among the valid entries,
    /// counted in list order as in Refresh and the enter button; positions past slot 2 are skipped.
    /// </summary>
    public void RefreshRaidTimes()
    {
        int iCount;
        // Starts at -1 and is raised before use, so the first valid raid lands in slot 0.
        int iCountPos = -1;
        for(iCount = 0 ; iCount < 5 ; ++iCount)
        {
            if(JCNetworkManager.Instance.m_pRaidInfos[iCount] == null)
            {
                continue;
            }

            if(JCNetworkManager.Instance.m_pRaidInfos[iCount].pData.m_RaidTID <= 0)
            {
                continue;
            }

            ++iCountPos;
            // Valid raids past the third still advance the count but get no UI.
            if(iCountPos >= 3 || iCountPos < 0)
            {
                continue;
            }

            JCRaid pRaid = JCNetworkManager.Instance.m_pRaidInfos[iCount];
            RaidInfo pRaidInfo = DataManager.Instance().GetRaidInfo(pRaid.pData.m_RaidTID);
            if(pRaidInfo == null)
            {
                continue;
            }

            // Both time labels show the time left until m_CloseTime; they differ only in text key
            // and color.
            string strTime = DataManager.Instance().GetRemainTimeString(pRaid.pData.m_CloseTime);

            // The lock UI and its effects are rebuilt only when the open type changes, not every
            // frame.
            if(pRaid.pData.m_OpenType != this.m_pOpenType[iCountPos])
            {
                this.SetRaidLockUI(pRaid, iCountPos);
                this.m_pOpenType[iCountPos] = pRaid.pData.m_OpenType;
            }

            if(this.m_pRemainOpenTimeLabels[iCountPos] != null)
            {
                string strDescTime = DataManager.Instance().GetGameText("DungeonEndTime");
                if(strDescTime != null)
                {
                    // If the text key is missing, the bare time string is shown.
                    strTime = string.Format(strDescTime, strTime);
                }
                // The bracketed hex prefix sets the NGUI label color: white here and grey below.
                this.m_pRemainOpenTimeLabels[iCountPos].text = "[ffffff]" + strTime;
            }

            if(this.m_pRemainRemainTimeLabels[iCountPos] != null)
            {
                strTime = DataManager.Instance().GetRemainTimeString(pRaid.pData.m_CloseTime);
                string strDescTime2 = DataManager.Instance().GetGameText("DungeonOpenTime");
                if(strDescTime2 != null)
                {
                    strTime = string.Format(strDescTime2, strTime);
                }
                this.m_pRemainRemainTimeLabels[iCountPos].text = "[808080]" + strTime;
            }

            if(this.m_pCountLabels[iCountPos] != null)
            {
                string strPlayCount = DataManager.Instance().GetGameText("EnterToday");
                if (strPlayCount != null)
                {
                    // When the EnterToday text exists, the label is reset here on each call, so
                    // the remaining time appended below replaces the previous frame's text instead
                    // of adding to it.
                    this.m_pCountLabels[iCountPos].text = string.Format(strPlayCount, pRaid.m_RaidPlayCount.ToString(), pRaid.m_RaidPlayCountMax.ToString());
                }
                long remainTime = DataManager.Instance().GetRemainTime(pRaid.m_RaidPlayTime);
                // Remaining play time is appended only while it is positive.
                if (remainTime > 0)
                {
                    strPlayCount = DataManager.Instance().GetGameText("RemainTime");
                    if (strPlayCount != null)
                    {
                        this.m_pCountLabels[iCountPos].text += string.Format(strPlayCount, DataManager.Instance().GetRemainTimeString(pRaid.m_RaidPlayTime));
                    }
                }
            }

            this.RaidMonsterHP(iCountPos, pRaid);
        }

    }
	
	/// <summary>
	/// Shows a slot's enable panel for open type 1. Any other type shows the disable panel, where 0
	/// shows the disabled enter button and other types show the ranking button. Type 2 adds the
	/// eliminate mark and effect, and type 3 the time-over mark and effect. Slots outside 0 to 2
	/// are ignored, and both panels must already be cached.
	/// </summary>
	public void SetRaidLockUI(JCRaid pRaid, int iCount)
	{
        if(pRaid == null || iCount < 0 || iCount >= 3)
        {
            return;
        }

        // Old effects are destroyed first, so a repeat call never leaves a second effect behind,
        // and a slot that has become open keeps none.
        if(this.m_pEliminateEffects[iCount] != null)
        {
            UIManager.Instance().Destroy2DEffect(this.m_pEliminateEffects[iCount]);
            this.m_pEliminateEffects[iCount] = null;
        }
        if(this.m_pTimeOverEffects[iCount] != null)
        {
            UIManager.Instance().Destroy2DEffect(this.m_pTimeOverEffects[iCount]);
            this.m_pTimeOverEffects[iCount] = null;
        }

        // Slots step by 412: slot 0 gives 228, slot 1 gives 640 and slot 2 gives 1052, so the
        // offset passed below is -412, 0 and 412.
        int iDestZ = 228 + iCount * 412;

        if(pRaid.pData.m_OpenType != 1)
        {
            this.m_pDisableObjs[iCount].gameObject.SetActive(true);
            this.m_pEnableObjs[iCount].gameObject.SetActive(false);
            if(this.m_pLockObjs[iCount] != null)
            {
                this.m_pLockObjs[iCount].SetActive(false);
            }

            if(this.m_pRankingButtons[iCount] != null)
            {
                if(pRaid.pData.m_OpenType != 0)
                {
                    this.m_pRankingButtons[iCount].SetActive(true);
                    if(this.m_pDisableEnterButton[iCount] != null)
                    {
                        this.m_pDisableEnterButton[iCount].SetActive(false);
                    }
                }
                else
                {
                    this.m_pRankingButtons[iCount].SetActive(false);
                    if(this.m_pDisableEnterButton[iCount] != null)
                    {
                        this.m_pDisableEnterButton[iCount].SetActive(true);
                    }
                }
            }

            if(this.m_pEliminateObjs[iCount] != null)
            {
                if(pRaid.pData.m_OpenType == 2)
                {
                    this.m_pEliminateObjs[iCount].SetActive(true);
                    this.m_pEliminateEffects[iCount] = UIManager.Instance().Create2DEffect("FxRaidEliminate", true);
                    if(this.m_pEliminateEffects[iCount] != null)
                    {
                        // The effect's position is the parent's local position plus the converted
                        // offsets, with z taken unchanged from the parent.
                        UIManager.Instance().SetUI2DEffectPos(this.m_pEliminateEffects[iCount], new Vector3(this.m_pParent.transform.localPosition.x + UIManager.Get2DEffectPosX(iDestZ - 640), this.m_pParent.transform.localPosition.y + UIManager.Get2DEffectPosY(68), this.m_pParent.transform.localPosition.z));
                    }
                }
                else
                {
                    this.m_pEliminateObjs[iCount].SetActive(false);
                }
            }

            if(this.m_pTimeOverObjs[iCount] != null)
            {
                if(pRaid.pData.m_OpenType == 3)
                {
                    this.m_pTimeOverObjs[iCount].SetActive(true);
                    this.m_pTimeOverEffects[iCount] = UIManager.Instance().Create2DEffect("FxRaidTimeOver", true);
                    if(this.m_pTimeOverEffects[iCount] != null)
                    {
                        UIManager.Instance().SetUI2DEffectPos(this.m_pTimeOverEffects[iCount], new Vector3(this.m_pParent.transform.localPosition.x + UIManager.Get2DEffectPosX(iDestZ - 640), this.m_pParent.transform.localPosition.y + UIManager.Get2DEffectPosY(68), this.m_pParent.transform.localPosition.z));
                    }
                }
                else
                {
                    this.m_pTimeOverObjs[iCount].SetActive(false);
                }
            }
        }
        else
        {
            // For an open raid the marks and buttons inside the disable panel are left as they
            // were, since that whole panel is hidden.
            this.m_pDisableObjs[iCount].gameObject.SetActive(false);
            this.m_pEnableObjs[iCount].gameObject.SetActive(true);
        }
    }
}
