/*
 * Runs the arena lobby screen. InitUI finds labels, buttons, the four recommended-user rows and
 * six digit sprites by object name, fills them from the arena info held by JCNetworkManager, and
 * draws the player's total arena power as digit sprites. OnClick routes clicks by object name to
 * network requests; their callbacks redraw the user list, open record or ranking panels, or start
 * a battle. Each Update call refreshes the reset button, the entry count, the cooldown and reward
 * timers, and counts down a short delay after CloseUI before the UI removes itself.
 * SetActive(true) rebuilds the ranking rows and power once InitUI has run.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArenaUI : UIBase
{
    protected List<StageInfo> m_pRwardStages = new List<StageInfo>();
    /// <summary>
    /// Close delay counter. CloseUI sets it to 5 and each Update call lowers it by one; at zero the
    /// UI is removed. While it is above zero, clicks are ignored and further CloseUI calls do
    /// nothing.
    /// </summary>
    private int m_iCloseCount;
    private UILabel m_pPlayCount;
    /// <summary>
    /// Index, 0 to 3, of the row whose battle button was clicked. StartArenaVS and OnBattleUser
    /// read it later to pick the opponent from m_RecommendData. It stays -1 until a battle button
    /// is clicked.
    /// </summary>
    protected int m_iBattleIndex = -1;
    /// <summary>
    /// Set at the start of InitUI. Until then SetActive only forwards to the base class, because
    /// its refresh relies on the rows and sprites that InitUI finds.
    /// </summary>
    private bool m_bInitUI;
    /// <summary>
    /// Last user picked for viewing. It is set by a PartyButton click, a successful top-user visit
    /// or SetVisitUser, and GetVisitUser returns it.
    /// </summary>
    protected ARENA_USER_DATA m_VisitUser;

    public UILabel m_pArenaRewardLabel;
    protected UIButton m_pResetButton;
    protected UILabel m_pResetLabel;

    /// <summary>
    /// Result slots indexed by ARENA_RECV. OnClick writes 10 before sending a record or top-ranking
    /// request, and the network callback overwrites it with the received error code. ProcRecvUI
    /// reads the slot to decide whether to show, hide or remove the matching panel.
    /// </summary>
    public short[] m_RecvPacketError = new short[3];

    /// <summary>
    /// Rows "Item1" to "Item4". The battle and party button arrays use the same index, so a clicked
    /// button maps back to its row and to m_RecommendData at that index.
    /// </summary>
    protected GameObject[] m_pUserUI = new GameObject[4];
    protected UIButton[] m_pUserBattleButton = new UIButton[4];	// 대전버튼
    protected UIButton[] m_pUserPartyButton = new UIButton[4];	// 편성버튼
    /// <summary>
    /// Digit sprites "Number1" to "Number6". SetPowerLabel puts the most significant digit in
    /// element 0 and does nothing unless there are exactly six elements.
    /// </summary>
    public UISprite[] m_pPowerNumberSprites = new UISprite[6];

    /// <summary>
    /// Searches every child, inactive ones included, by exact object name. An object renamed in the
    /// prefab leaves its field null or its text unset without any error.
    /// </summary>
    public override void InitUI()
    {
        m_bInitUI = true;

        base.InitUI();
        UILabel[] texts = m_pParent.GetComponentsInChildren<UILabel>(true);
        for (int i = 0; i < texts.Length; i++)
        {
            if (texts[i].name == "PlayCountLabel")
            {
                m_pPlayCount = texts[i];
            }
            else if (texts[i].name == "MyRankingLabel")
            {//문자렬출력
                string _formatText = DataManager.Instance().GetGameText("Ranking");
                if (_formatText != null)
                {
                    // The rank fills the placeholder of the "Ranking" text. When that text is
                    // missing, the label keeps its prefab text.
                    _formatText = string.Format(_formatText, JCNetworkManager.Instance.m_pArenaInfo.m_MyData.m_ArenaRank.ToString());
                    texts[i].text = _formatText;
                }
            }
            else if (texts[i].name == "MyScoreLabel")
            {
                texts[i].text = JCNetworkManager.Instance.m_pArenaInfo.m_MyData.m_ArenaScore.ToString()
                 + DataManager.Instance().GetGameText("Point");
            }
            else if (texts[i].name == "MyRecordLabel")
            {
                texts[i].text = JCNetworkManager.Instance.m_pArenaInfo.m_MyData.m_WinCount.ToString()
                 + DataManager.Instance().GetGameText("Win") + " " + JCNetworkManager.Instance.m_pArenaInfo.m_MyData.m_LoseCount.ToString() + DataManager.Instance().GetGameText("Lose");
            }
            else if (texts[i].name == "MedalLabel")
            {	// 계급
                int iGrade = JCNetworkManager.Instance.m_pArenaInfo.m_MyData.m_ArenaGrade;
                // Grades outside 1 to 9 fall back to 9, so 0 and 12 both show "ArenaGrade9". The
                // medal sprite below applies the same rule.
                if (iGrade <= 0 || iGrade >= 10)
                {
                    iGrade = 9;
                }
                texts[i].text = DataManager.Instance().GetGameText("ArenaGrade") + DataManager.Instance().GetGameText("ArenaGrade" + iGrade);
            }
            else if (texts[i].name == "ArenaTimeLabel")
            {
                m_pArenaRewardLabel = texts[i];
            }
            else if (texts[i].name == "ArenaResetLabel")
            {
                m_pResetLabel = texts[i];
            }
        }

        UIButton[] buttons = m_pParent.GetComponentsInChildren<UIButton>(true);
        for (int i = 0; i < buttons.Length; i++)
        {
            if (buttons[i].name == "ArenaResetButton")
            {
                // The reset button starts hidden. SetResetButton, run from Update, shows it when a
                // cooldown is running or the entry count is used up.
                buttons[i].gameObject.SetActive(false);
                m_pResetButton = buttons[i];
            }
        }

        Transform[] trans = m_pParent.GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < trans.Length; i++)
        {
            if (trans[i].name == "TopUser")
            {
                SetRankingInfo(trans[i].gameObject, JCNetworkManager.Instance.m_pArenaInfo.m_TopData);
            }
            else if (trans[i].name == "Item1")
            {
                // Each row's buttons are looked up as soon as the row is found, which keeps the
                // three row-indexed arrays aligned.
                m_pUserUI[0] = trans[i].gameObject;
                FindUserButton(0);
            }
            else if (trans[i].name == "Item2")
            {
                m_pUserUI[1] = trans[i].gameObject;
                FindUserButton(1);
            }
            else if (trans[i].name == "Item3")
            {
                m_pUserUI[2] = trans[i].gameObject;
                FindUserButton(2);
            }
            else if (trans[i].name == "Item4")
            {
                m_pUserUI[3] = trans[i].gameObject;
                FindUserButton(3);
            }
        }

        UISprite[] sprites = m_pParent.GetComponentsInChildren<UISprite>(true);
        for (int i = 0; i < sprites.Length; i++)
        {
            if (sprites[i].name == "MedalSprite")
            {
                int iGrade = JCNetworkManager.Instance.m_pArenaInfo.m_MyData.m_ArenaGrade;
                if (iGrade <= 0 || iGrade >= 10)
                {
                    iGrade = 9;
                }
                // Grade 3 selects sprite "GradeIcon3"; a clamped grade selects "GradeIcon9".
                sprites[i].spriteName = "GradeIcon" + iGrade;
                sprites[i].MakePixelPerfect();
            }
            else if (sprites[i].name == "Number1")
            {
                m_pPowerNumberSprites[0] = sprites[i];
            }
            else if (sprites[i].name == "Number2")
            {
                m_pPowerNumberSprites[1] = sprites[i];
            }
            else if (sprites[i].name == "Number3")
            {
                m_pPowerNumberSprites[2] = sprites[i];
            }
            else if (sprites[i].name == "Number4")
            {
                m_pPowerNumberSprites[3] = sprites[i];
            }
            else if (sprites[i].name == "Number5")
            {
                m_pPowerNumberSprites[4] = sprites[i];
            }
            else if (sprites[i].name == "Number6")
            {
                m_pPowerNumberSprites[5] = sprites[i];
            }
        }

        int iTotalPower = 0;
        JCItemCharacter m_pCharacter = null;
        // Adds CalcPower over every arena play slot and skips slots where FindSlotCharacter
        // returns null. SetActive(true) repeats the same sum.
        int iSlotCount = JCNetworkManager.Instance.GetSlotCount(EPlaySlotType.EPlaySlotType_Arena);
        for (int i = 0; i < iSlotCount; i++)
        {
            m_pCharacter = JCNetworkManager.Instance.FindSlotCharacter(EPlaySlotType.EPlaySlotType_Arena, i);
            if (m_pCharacter != null)
            {
                iTotalPower += DataManager.Instance().CalcPower(m_pCharacter);
            }
        }

        SetPowerLabel(iTotalPower);


        // Rows are filled last, after FindUserButton has recorded each row's buttons.
        MakeUserList();
    }

    public override bool CloseUI()
    {
        // A close already in progress returns true without resetting the counter, so repeated
        // close clicks cannot put off the removal.
        if (0 < m_iCloseCount)
            return true;

        // The lobby comes back at once, while this UI is removed by Update five calls later.
        m_iCloseCount = 5;

        LobbyUI lobbyUI = UIManager.Instance().GetUI("LobbyUI") as LobbyUI;
        if (lobbyUI != null)
        {
            lobbyUI.SetActive(true);
        }

        return true;
    }

    public void FindUserButton(int iCount)
    {
        // Out-of-range indexes and rows that were not found are skipped, which leaves their button
        // entries null.
        if (iCount < 0 || iCount >= 4)
            return;

        if (m_pUserUI[iCount] == null)
            return;

        UIButton[] _buttons = m_pUserUI[iCount].GetComponentsInChildren<UIButton>(true);
        for (int i = 0; i < _buttons.Length; i++)
        {
            if (_buttons[i].name == "BattleButton")
            {
                m_pUserBattleButton[iCount] = _buttons[i];
            }
            else if (_buttons[i].name == "PartyButton")
            {
                m_pUserPartyButton[iCount] = _buttons[i];
            }
        }
    }

    public void SetRankingInfo(GameObject pRootObj, ARENA_USER_DATA pData)
    {
        if (pRootObj == null)
            return;

        // Fills only the named labels found under pRootObj. This lets one method serve both the
        // top-user block and each recommended row.
        UILabel[] texts = pRootObj.GetComponentsInChildren<UILabel>(true);
        for (int i = 0; i < texts.Length; i++)
        {
            if (texts[i].name == "RankingLabel")
            {// 랭킹
                string _formatText = DataManager.Instance().GetGameText("Ranking");
                if (_formatText != null)
                {
                    _formatText = string.Format(_formatText, pData.m_ArenaRank);
                    texts[i].text = _formatText;
                }
            }
            else if (texts[i].name == "ScoreLabel")
            {
                texts[i].text = pData.m_ArenaScore.ToString()
                    + DataManager.Instance().GetGameText("Point");
            }
            else if (texts[i].name == "PowerLabel")
            {
                int iTotalPower = 0;
                // Power is the sum over the five defense slots. A slot whose TID is 0 counts as
                // empty and is skipped.
                for (int j = 0; j < 5; j++)
                {
                    if (pData.m_DefenseSlot[j].m_TID == 0)
                        continue;

                    iTotalPower += DataManager.Instance().CalcPower(pData.m_DefenseSlot[j]);
                }
                texts[i].text = iTotalPower.ToString();
            }
            else if (texts[i].name == "UserLabel")
            {
                texts[i].text = "LV." + pData.m_UserLevel
                    + " " + pData.m_NickName;
            }
            else if (texts[i].name == "RecordLabel")
            {
                texts[i].text = pData.m_WinCount.ToString()
                  + DataManager.Instance().GetGameText("Win")
                  + " " + pData.m_LoseCount.ToString() + DataManager.Instance().GetGameText("Lose");
            }
        }

        UITexture[] textures = pRootObj.GetComponentsInChildren<UITexture>(true);
        for (int i = 0; i < textures.Length; i++)
        {
            if (textures[i].name == "ItemCard")
            {
                // The card is hidden first and shown again only when a texture is set. A leader
                // with no character data therefore shows no card.
                textures[i].gameObject.SetActive(false);
                CharacterData characterData = DataManager.Instance().GetCharacterData(pData.m_LeaderSlot.m_TID);
                if (characterData == null)
                    continue;

                // The icon number is iIconID times 10 plus a display index. That index is 1 by
                // default, or the costume's iDisplayID when a costume is set and found. For
                // iIconID 12 with no costume this gives 121 and the path "unit/icon_0121".
                int icon = 1;
                if (pData.m_LeaderSlot.m_CostumeTID != 0)
                {
                    ItemCostumeData _data = DataManager.Instance().GetItemCostumeData(pData.m_LeaderSlot.m_CostumeTID);
                    if (_data != null)
                        icon = _data.iDisplayID;
                }

                UITextureInfo _info = UIManager.Instance().GetUITex("unit/icon_" + string.Format("{0:0000}", characterData.iIconID * 10 + icon));
                if (_info != null)
                {
                    textures[i].m_OriginColor = new Color(1.0f, 1.0f, 1.0f);
                    textures[i].SetCustomTexture(_info);
                    textures[i].gameObject.SetActive(true);
                }
            }
        }

        UISprite[] sprites = pRootObj.GetComponentsInChildren<UISprite>(true);
        for (int i = 0; i < sprites.Length; i++)
        {
            // Every sprite named ItemCard is hidden, so only the texture card set above can show.
            if (sprites[i].name == "ItemCard")
            {//카드색갈소거
                sprites[i].gameObject.SetActive(false);
            }
        }
    }

    public void MakeUserList()
    {
        // Rows up to the recommended count are shown and filled. A count above 4 fills only the
        // four rows, and the loop below hides the rest. With a count of 2, Item1 and Item2 are
        // filled and Item3 and Item4 are hidden.
        int iMaxUser = JCNetworkManager.Instance.m_pArenaInfo.m_RecommendCount;
        for (int iCount = 0; iCount < iMaxUser; ++iCount)
        {
            if (iCount >= 4 || m_pUserUI[iCount] == null)
                continue;

            if (!m_pUserUI[iCount].gameObject.activeSelf)
            {
                m_pUserUI[iCount].gameObject.SetActive(true);
            }

            SetRankingInfo(m_pUserUI[iCount], JCNetworkManager.Instance.m_pArenaInfo.m_RecommendData[iCount]);
        }

        // 추가 인원이 없다면 가림
        for (int i = iMaxUser; i < 4; ++i)
        {
            if (m_pUserUI[i] != null)
            {
                m_pUserUI[i].gameObject.SetActive(false);
            }
        }
    }

    public void Callback_RuleUI(UIBase pUi, int nSel)
    {
        if (pUi == null)
            return;

        RuleUI ruleUI = pUi as RuleUI;
        ruleUI.SettingMainUI(this);
    }

    /// <summary>
    /// Dispatches on the clicked object's name, except the reset button, which is matched by
    /// reference. While a close is pending, every click is ignored.
    /// </summary>
    public override void OnClick(GameObject gs)
    {
        if (0 < m_iCloseCount)
            return;

        if (gs.name == "CloseButton")
        {
            CloseUI();
        }
        else if (gs.name == "ListResetButton")
        {// 목록 새로고침
            JCNetworkManager.Instance.SendArenaRecommendListReq(OnRecommend);
        }
        else if (gs.name == "ShopButton")
        {
            AllBGUI pAllBGUI = UIManager.Instance().GetUI("ALLBG") as AllBGUI;
            if (pAllBGUI != null)
            {
                pAllBGUI.OpenShopUI(EShopType.EShopType_Arena);
            }
        }
        else if (gs.name == "RecordButton")
        {
            // Marks the request as pending, then sends it and opens the panel. The reply and the
            // panel load can finish in either order. If the panel comes first, ProcRecvUI sees 10
            // and hides it until the reply. If GetUI returns no panel when the reply arrives,
            // nothing happens then, and the AddUI callback applies the stored result later.
            m_RecvPacketError[(int)ARENA_RECV.ARENA_RECORD] = 10;
            JCNetworkManager.Instance.SendArenaRecordReq(OnRecord);
            UIManager.Instance().AddUI("ArenaRecordUI", OnRecvUI, (int)ARENA_RECV.ARENA_RECORD);
        }
        else if (gs.name == "TopRankingButton")
        {
            // Uses the same pending-marker sequence as the record request, for the top-ranking
            // panel.
            m_RecvPacketError[(int)ARENA_RECV.ARENA_TOP] = 10;
            JCNetworkManager.Instance.SendArenaTopRankListReq(OnTopList, 1);
            UIManager.Instance().AddUI("ArenaRankingUI", OnRecvUI, (int)ARENA_RECV.ARENA_TOP);
        }
        else if (m_pResetButton != null && gs == m_pResetButton.gameObject)
        {
            // The cooldown is checked first. While it runs, the purchase panel opens for a time
            // reset; otherwise, with five or more entries used, it opens for a count reset. With
            // neither, the click does nothing. An already open PurchaseUI is refreshed in place
            // instead of being added again.
            if (DataManager.Instance().GetRemainTime(JCNetworkManager.Instance.m_pArenaInfo.m_MyData.m_ArenaEnterNextTime) > 0)
            {
                PurchaseUI pPurchase = (PurchaseUI)UIManager.Instance().GetUI("PurchaseUI");
                if (pPurchase == null)
                {
                    UIManager.Instance().AddUI("PurchaseUI", UICallback_PurchaseUI, (int)PurchaseUIType.eArenaTimeReset);
                }
                else
                {
                    UICallback_PurchaseUI(pPurchase, (int)PurchaseUIType.eArenaTimeReset);
                }
            }
            else if (JCNetworkManager.Instance.m_pArenaInfo.m_MyData.m_ArenaCount >= 5)
            {
                PurchaseUI pPurchase = (PurchaseUI)UIManager.Instance().GetUI("PurchaseUI");
                if (pPurchase == null)
                {
                    UIManager.Instance().AddUI("PurchaseUI", UICallback_PurchaseUI, (int)PurchaseUIType.eArenaCountReset);
                }
                else
                {
                    UICallback_PurchaseUI(pPurchase, (int)PurchaseUIType.eArenaCountReset);
                }
            }
            return;
        }
        else if (gs.name == "RewardButton")
        {
        }
        else if (gs.name == "TopUser")
        {
            JCNetworkManager.Instance.SendUserVisiteReq(JCNetworkManager.Instance.m_pArenaInfo.m_TopData.m_NickName, OnTopUserVisit);
        }
        else if (gs.name == "BattleButton")
        {
            // Finds which row was clicked by comparing the object with the stored battle buttons,
            // and keeps that index for StartArenaVS.
            for (int i = 0; i < 4; i++)
            {
                if (m_pUserBattleButton[i].gameObject == gs)
                {
                    m_iBattleIndex = i;
                    StartArenaVS();
                    return;
                }
            }
        }
        else if (gs.name == "PartyButton")
        {
            for (int i = 0; i < 4; i++)
            {
                if (m_pUserPartyButton[i].gameObject == gs)
                {
                    // The row index goes in as the AddUI selection, so OnArenaPartyUI can place
                    // the panel beside this row's button.
                    m_VisitUser = JCNetworkManager.Instance.m_pArenaInfo.m_RecommendData[i];
                    UIManager.Instance().AddUI("ArenaPartyUI", OnArenaPartyUI, i);
                    return;
                }
            }
        }
        else if (gs.name == "RuleButton")
        {
            UIManager.Instance().AddUI("RuleUI", Callback_RuleUI, 0);
        }
    }

    /// <summary>
    /// Uses the same order as the reset click handler. With the cooldown running, the button shows
    /// the reset text; with five or more entries, the ticket text; otherwise it is hidden. Since
    /// Update calls it, the button follows the timer as it runs out.
    /// </summary>
    public void SetResetButton()
    {
        if (m_pResetButton == null)
            return;

        if (DataManager.Instance().GetRemainTime(JCNetworkManager.Instance.m_pArenaInfo.m_MyData.m_ArenaEnterNextTime) > 0)
        {
            if (!m_pResetButton.gameObject.activeSelf)
            {
                m_pResetButton.gameObject.SetActive(true);
            }
            if (m_pResetLabel != null)
            {
                m_pResetLabel.text = DataManager.Instance().GetGameText("ArenaReset_Btn");
            }
        }
        else if (JCNetworkManager.Instance.m_pArenaInfo.m_MyData.m_ArenaCount >= 5)
        {
            if (!m_pResetButton.gameObject.activeSelf)
            {
                m_pResetButton.gameObject.SetActive(true);
            }
            if (m_pResetLabel != null)
            {
                m_pResetLabel.text = DataManager.Instance().GetGameText("ArenaTiketBuy_Btn");
            }
        }
        else
        {
            if (m_pResetButton.gameObject.activeSelf)
            {
                m_pResetButton.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Checks the cooldown first and then the limit of 5 entries, and shows an error popup for
    /// whichever blocks. Only when both pass does it request a battle against the nickname of the
    /// recommended user at m_iBattleIndex.
    /// </summary>
    public void StartArenaVS()
    {
        if (DataManager.Instance().GetRemainTime(JCNetworkManager.Instance.m_pArenaInfo.m_MyData.m_ArenaEnterNextTime) > 0)
        {
            UIManager.Instance().OpenPopup(null, null, DataManager.Instance().GetGameText("EErrorType_ArenaCooltime"),
                                               ePopupType.ePopup_Basic, ePopupButtonType.eOK);
        }
        else if (JCNetworkManager.Instance.m_pArenaInfo.m_MyData.m_ArenaCount >= 5)
        {
            UIManager.Instance().OpenPopup(null, null, DataManager.Instance().GetGameText("EErrorType_ArenaTiket"),
                                               ePopupType.ePopup_Basic, ePopupButtonType.eOK);
        }
        else
        {
            JCNetworkManager.Instance.SendArenaReservedBattleReq(JCNetworkManager.Instance.m_pArenaInfo.m_RecommendData[m_iBattleIndex].m_NickName, OnBattleUser);
        }
    }

    public void UICallback_PurchaseUI(UIBase pUi, int nSel)
    {
        // nSel carries the PurchaseUIType chosen in OnClick, whether this runs as the AddUI
        // callback or directly on an open panel.
        PurchaseUI pPurchaseUI = (PurchaseUI)pUi;
        pPurchaseUI.RefreshPurchase((PurchaseUIType)nSel);
    }

    public void OnArenaPartyUI(UIBase pUi, int iSel)
    {
        ArenaPartyUI pPartyUI = pUi as ArenaPartyUI;
        if (pPartyUI == null)
            return;
        if (m_pUserPartyButton[iSel].name == "PartyButton")
        {
            // Takes the party button's position relative to "ListPanel" as GetUIPos returns it,
            // and negates y before passing it to the panel.
            Vector3 _vTmp = GetUIPos(m_pUserPartyButton[iSel].gameObject, "ListPanel");
            _vTmp = new Vector3(_vTmp.x, -_vTmp.y, _vTmp.z);
            pPartyUI.SetPanelPosition(true, JCNetworkManager.Instance.m_pArenaInfo.m_RecommendData[iSel], new Vector3(_vTmp.x, _vTmp.y, _vTmp.z));
        }
    }

    public void OnArenaStartUI(UIBase pUi, int iSel)
    {
        ArenaStartUI pArenaStartUI = pUi as ArenaStartUI;
        if (pArenaStartUI == null)
            return;

        // Hides the arena screen and hands the opponent at the chosen row to the start screen.
        SetActive(false);
        pArenaStartUI.SetArenaUserInfo(JCNetworkManager.Instance.m_pArenaInfo.m_RecommendData[iSel]);
        m_bHideStart = false;
    }

    public override bool Update()
    {
        // The reset button is refreshed on every Update call, before the close check.
        SetResetButton();

        if (0 < m_iCloseCount)
        {
            --m_iCloseCount;
            // On the fifth Update after CloseUI, the UI removes itself and returns false instead
            // of refreshing its labels.
            if (m_iCloseCount == 0)
            {
                UIManager.Instance().RemoveUI("ArenaUI");
                return false;
            }
        }
        long _rt = DataManager.Instance().GetRemainTime(JCNetworkManager.Instance.m_pArenaInfo.m_MyData.m_ArenaEnterNextTime);

        if (m_pPlayCount != null)
        {
            string _formatText = DataManager.Instance().GetGameText("EnterToday");
            if (_formatText != null)
            {
                // Shows the entries left out of 5: with m_ArenaCount at 2, the format gets 3 and
                // 5. While the cooldown runs, the remaining time text is appended.
                m_pPlayCount.text = string.Format(_formatText, (5 - JCNetworkManager.Instance.m_pArenaInfo.m_MyData.m_ArenaCount), 5);
            }

            if (DataManager.Instance().GetRemainTime(JCNetworkManager.Instance.m_pArenaInfo.m_MyData.m_ArenaEnterNextTime) > 0)
            {
                _formatText = DataManager.Instance().GetGameText("RemainTime");
                if (_formatText != null)
                {
                    m_pPlayCount.text += string.Format(_formatText, DataManager.Instance().GetRemainTimeString(JCNetworkManager.Instance.m_pArenaInfo.m_MyData.m_ArenaEnterNextTime));
                }
            }
        }

        if (m_pArenaRewardLabel != null)
        {
            // Without an "ArenaRewardTime" text, the label shows only the remaining time string.
            string _formatText = DataManager.Instance().GetGameText("ArenaRewardTime");
            if (_formatText != null)
            {
                _formatText = string.Format(_formatText, DataManager.Instance().GetRemainTimeString(JCNetworkManager.Instance.m_pArenaInfo.m_ArenaRewardTime));
            }
            else
            {
                _formatText = DataManager.Instance().GetRemainTimeString(JCNetworkManager.Instance.m_pArenaInfo.m_ArenaRewardTime);
            }

            m_pArenaRewardLabel.text = _formatText;
        }

        return true;
    }

    public void OnBattleUser(short sError)
    {
        // On any error other than the two recommend-list step errors, the recommended list is
        // requested again and redrawn. On success, the start screen opens for the row in
        // m_iBattleIndex.
        if (sError != (short)ERROR_TYPE.EERRORTYPE_NONE)
        {
            if (sError == (short)ERROR_TYPE.EERRORTYPE_ARENA_RECOMMENDBATTLELIST_STEP_1 || sError == (short)ERROR_TYPE.EERRORTYPE_ARENA_RECOMMENDBATTLELIST_STEP_2)
            {
            }
            else
            {
                JCNetworkManager.Instance.SendArenaRecommendListReq(OnRecommend);
            }
            return;
        }

        UIManager.Instance().AddUI("ArenaStartUI", OnArenaStartUI, m_iBattleIndex);
    }

    public void OnRecommend(short sError)
    {
        // Redraws the rows from the recommended data, whatever the error code.
        MakeUserList();
    }

    public void OnTopUserVisit(short sError)
    {
        if (sError != (short)ERROR_TYPE.EERRORTYPE_NONE)
        {
            return;
        }

        m_VisitUser = JCNetworkManager.Instance.m_pArenaInfo.m_TopData;
        UIManager.Instance().AddUI("VisitUI", null, 0);
    }

    public override void SetActive(bool bActive)
    {
        base.SetActive(bActive);
        // Before InitUI has run, only the base activation happens.
        if (!m_bInitUI)
            return;

        if (bActive)
        {
            // On activation the top user, the recommended rows and the arena power are rebuilt, so
            // they match the current arena info.
            Transform[] trans = m_pParent.GetComponentsInChildren<Transform>(true);
            for (int i = 0; i < trans.Length; i++)
            {
                if (trans[i].name == "TopUser")
                {
                    SetRankingInfo(trans[i].gameObject, JCNetworkManager.Instance.m_pArenaInfo.m_TopData);
                }
            }

            MakeUserList();

            int iTotalPower = 0;
            JCItemCharacter m_pCharacter = null;
            int iSlotCount = JCNetworkManager.Instance.GetSlotCount(EPlaySlotType.EPlaySlotType_Arena);
            for (int i = 0; i < iSlotCount; i++)
            {
                m_pCharacter = JCNetworkManager.Instance.FindSlotCharacter(EPlaySlotType.EPlaySlotType_Arena, i);
                if (m_pCharacter != null)
                {
                    iTotalPower += DataManager.Instance().CalcPower(m_pCharacter);
                }
            }

            SetPowerLabel(iTotalPower);
        }
    }

    public void OnRecvUI(UIBase pUi, int iSel)
    {
        ProcRecvUI(pUi, iSel);
    }

    public void OnRecord(short sError)
    {
        // Stores the reply's error code, then processes whatever record panel GetUI returns at
        // this moment.
        m_RecvPacketError[(int)ARENA_RECV.ARENA_RECORD] = sError;
        ProcRecvUI(UIManager.Instance().GetUI("ArenaRecordUI"), (int)ARENA_RECV.ARENA_RECORD);
    }

    public void OnTopList(short sError)
    {
        m_RecvPacketError[(int)ARENA_RECV.ARENA_TOP] = sError;
        ProcRecvUI(UIManager.Instance().GetUI("ArenaRankingUI"), (int)ARENA_RECV.ARENA_TOP);
    }

    public void ProcRecvUI(UIBase pUi, int iType)
    {
        // Only types below ARENA_NONE index the result array; any other type is ignored.
        if (iType < 0 || iType >= (int)ARENA_RECV.ARENA_NONE)
            return;

        if (pUi != null)
        {
            // With no error, the panel is shown, its list is built for its type and InitUI is
            // called. With the pending marker 10, it is hidden until the reply. Any other code
            // removes the panel by its panel name.
            if (m_RecvPacketError[iType] == (short)ERROR_TYPE.EERRORTYPE_NONE)
            {
                if (!(pUi.GetActive()))
                    pUi.SetActive(true);

                switch (iType)
                {
                    case (int)ARENA_RECV.ARENA_RECORD:
                        ArenaRecordUI pArenaRecordUI = pUi as ArenaRecordUI;
                        if (pArenaRecordUI != null)
                            pArenaRecordUI.MakeUserRecordPanel();
                        break;
                    case (int)ARENA_RECV.ARENA_TOP:
                        ArenaRankingUI pArenaRankingUI = pUi as ArenaRankingUI;
                        if (pArenaRankingUI != null)
                            pArenaRankingUI.MakeUserListPanel();
                        break;
                }
                pUi.InitUI();
            }
            else if (m_RecvPacketError[iType] == 10)
            {
                pUi.SetActive(false);
            }
            else
            {
                UIManager.Instance().RemoveUI(pUi.m_strUIPanelName);
            }
        }
    }

    public ARENA_USER_DATA GetVisitUser()
    {
        return m_VisitUser;
    }

    public void SetVisitUser(ARENA_USER_DATA data)
    {
        m_VisitUser = data;
    }

    public void OnRefreshTime(short sError)
    {
    }

    public void OnRefreshCount(short sError)
    {
    }

    /// <summary>
    /// Draws a non-negative value as up to six digit sprites centred on x = 0. A negative value
    /// leaves the sprites as they were.
    /// </summary>
    public void SetPowerLabel(int iPower)
    {
        if (iPower < 0)
            return;

        if (m_pPowerNumberSprites == null || m_pPowerNumberSprites.Length != 6)
            return;

        int i = 0;
        int iRange = 1;
        int iDigit = 1;
        // Counts digits while iRange steps through 1, 10, 100 and up. 345 gives iDigit 3, and 0
        // gives 1, so a single "0" is drawn. The loop stops at 6, so larger values draw only their
        // six lowest digits.
        for (i = 1; i <= 6; i++)
        {
            if (iPower >= iRange)
            {
                iDigit = i;
                iRange *= 10;
            }
            else
                break;
        }

        iRange = 10;
        // Writes digits from the last used sprite back to element 0, so 345 puts "3" in element 0,
        // "4" in element 1 and "5" in element 2. Each sprite is reset to x = 0 and resized by
        // MakePixelPerfect before the layout below.
        for (i = iDigit - 1; i >= 0; i--)
        {
            m_pPowerNumberSprites[i].gameObject.SetActive(true);
            m_pPowerNumberSprites[i].bMakePixelPerfect = true;
            m_pPowerNumberSprites[i].spriteName = (iPower % 10).ToString();
            m_pPowerNumberSprites[i].transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            m_pPowerNumberSprites[i].MakePixelPerfect();
            iPower /= 10;
        }

        if (iDigit > 1)
        { // 숫자의 자릿수를 감안하여 위치 조정 
            float fWidth = 0.0f;
            float fXPos = 0.0f;
            // Places the digits side by side, using localScale.x as each digit's width. Each
            // centre sits half its own width past the previous digit's right edge. fWidth ends up
            // as the distance from the first centre to the last: three digits of width w give
            // centres 0, w and 2w, and fWidth 2w.
            for (i = 0; i < iDigit; i++)
            {
                if (i == 0 || i == iDigit - 1)
                {
                    fWidth += m_pPowerNumberSprites[i].transform.localScale.x * 0.5f;
                }
                else
                {
                    fWidth += m_pPowerNumberSprites[i].transform.localScale.x;
                }

                if (i > 0)
                    fXPos += (m_pPowerNumberSprites[i].transform.localScale.x * 0.5f);

                m_pPowerNumberSprites[i].transform.localPosition = new Vector3(fXPos, 0.0f, 0.0f);
                fXPos += (m_pPowerNumberSprites[i].transform.localScale.x * 0.5f);
            }

            // Moves every digit left by half of fWidth, so the three-digit example ends at -w, 0
            // and w.
            for (i = 0; i < iDigit; i++)
            {
                m_pPowerNumberSprites[i].transform.localPosition = new Vector3(m_pPowerNumberSprites[i].transform.localPosition.x - fWidth * 0.5f, 0.0f, 0.0f);
            }
        }

        // Hides the unused higher slots, such as elements 3 to 5 for a three-digit value.
        for (i = iDigit; i < 6; i++)
        {
            m_pPowerNumberSprites[i].gameObject.SetActive(false);
        }
    }
}
