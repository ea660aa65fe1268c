/*
 * Shows the player's arena battle records in a scrolling drag panel, one row per record, and
 * handles two actions on each row. MakeUserRecordPanel builds the rows from the network manager's
 * arena info and fills each one through SetRecordInfo. SetRecordInfo also stores each row's time
 * label in m_pTimeLabels, so Update can rewrite those labels every frame. A row's party button
 * requests the record's details and, once they arrive, opens ArenaPartyUI next to that row. Its
 * revenge button sends a revenge request and, on success, opens ArenaStartUI set up for a revenge
 * match; m_iSelRecord carries the chosen value from the click to these reply callbacks.
 */
using UnityEngine;
public class ArenaRecordUI : UIBase
{
    /// <summary>
    /// One label per record, indexed like the record data; MakeUserRecordPanel sizes it and
    /// SetRecordInfo fills it, leaving null entries for rows with no panel or no TimeLabel, which
    /// Update skips.
    /// </summary>
    protected UILabel[] m_pTimeLabels;
    protected DragPanel m_pAreaRecordPanel;
    /// <summary>
    /// Set on click and read by the reply callbacks, which pass it to UIManager.AddUI; a party
    /// click stores the row index, while a revenge click stores the record's m_ArenaIndex.
    /// </summary>
    protected int m_iSelRecord = 0;
	public ArenaRecordUI() : base() {
	}
	public override void Create ()
	{
        base.Create();
	}

	public override void OnClick (GameObject gs)
	{
        if( gs.name == "CloseButton" )
        {
            CloseUI() ;
        }
        else
        {
            int iIndex;
            int iCmd;
            // GetButtonByGO maps the clicked object to a row index and a command; the command is
            // the slot given in MakeUserRecordPanel's SettingButtonInfo, so 0 is PartyButton and 1
            // is RevengeButton, and unmatched clicks are ignored.
            if (m_pAreaRecordPanel.GetButtonByGO(gs, out iIndex, out iCmd))
            {
                switch (iCmd)
                {
                    case 0:
                        {
                            // The row index is kept so OnArenaPartyUI can later find this row's
                            // panel and record, while the request itself is keyed by the record's
                            // m_ArenaIndex.
                            m_iSelRecord = iIndex;
                            JCNetworkManager.Instance.SendArenaRecordDetailReq(new JCCallbackFunc(RecvArenaRecodDetail), JCNetworkManager.Instance.m_pArenaInfo.m_pRecordData[m_iSelRecord].m_ArenaIndex);
                        }
                        break;
                    case 1:
                        {
                            m_iSelRecord = JCNetworkManager.Instance.m_pArenaInfo.m_pRecordData[iIndex].m_ArenaIndex;
                            JCNetworkManager.Instance.SendArenaRevengeReq(new JCCallbackFunc(OnArenaRevenge), JCNetworkManager.Instance.m_pArenaInfo.m_pRecordData[iIndex].m_ArenaIndex);
                        }
                        break;
                }
            }
        }
	}

    public void RecvArenaRecodDetail(short sError)
    {
        // Any error code drops the reply, so no party view opens.
        if (sError != (short)PACKET_ERROR_CODE.eNONE)
        {
            return;
        }

        UIManager.Instance().AddUI("ArenaPartyUI", new UICallback(OnArenaPartyUI), m_iSelRecord );
    }

    public void OnArenaRevenge(short sError)
    {
        // Any error code drops the reply, so the start screen never opens for a failed revenge
        // request.
        if (sError != (short)PACKET_ERROR_CODE.eNONE)
        {
            return;
        }

        // At this point m_iSelRecord holds the arena index stored by the revenge click.
        UIManager.Instance().AddUI("ArenaStartUI", new UICallback(OnArenaStartUI), m_iSelRecord );
    }

    public void OnArenaStartUI(UIBase pUI, int iSel)
    {
        ArenaStartUI pStart = pUI as ArenaStartUI;
        if (pStart == null)
        {
            return;
        }

        // The record list closes and the arena screen is hidden before the start screen is
        // configured.
        CloseUI();

        ArenaUI pUIArena = (ArenaUI)UIManager.Instance().GetUI("ArenaUI");
        if( pUIArena != null )
        {
            pUIArena.SetActive(false);
            pUIArena.m_bHideStart = false;
        }

        
        // SetArenaRevenge must run before SetArenaUserInfo, because the latter reads the revenge
        // index to choose the scroll option it passes to ModeStart; the user data is the revenge
        // opponent held by the network manager.
        pStart.SetArenaRevenge(iSel);
        pStart.SetArenaUserInfo(JCNetworkManager.Instance.m_pArenaRevengeUserData);
    }


    public void OnArenaPartyUI(UIBase pUI, int iSel)
    {
        if (pUI == null)
        {
            return;
        }

        ArenaPartyUI pParty = pUI as ArenaPartyUI;

        PanelItemInfo pSelPanel = m_pAreaRecordPanel.GetPanel(iSel);
        // If the row panel is gone or the new UI is not an ArenaPartyUI, the UI just added is
        // removed again so no unpositioned party view stays open.
        if (pSelPanel == null || pParty == null )
        {
            UIManager.Instance().RemoveUI(pUI.m_strUIPanelName);
            return;
        }

        
        // The party view is anchored to the row's first button, PartyButton, measured against
        // RecordPanel; y is then negated, so a point at (120, 40, 0) is passed on as (120, -40,
        // 0).
        Vector3 pAbsoultePosition = GetUIPos(pSelPanel.pButtons[0].gameObject, "RecordPanel"); ;
        pAbsoultePosition = new Vector3(pAbsoultePosition.x, -pAbsoultePosition.y, pAbsoultePosition.z);

        pParty.SetPanelPosition(true, JCNetworkManager.Instance.m_pArenaInfo.m_pRecordData[iSel], pAbsoultePosition);
    }

    public override bool Update()
    {
        // Runs every frame and relies on MakeUserRecordPanel having sized m_pTimeLabels for the
        // current record count.
        int iRecordCount = JCNetworkManager.Instance.m_pArenaInfo.m_RecordCount;
        long lDaetaTime = JCNetworkManager.Instance.GetNowTicks();
        long lLeftTime = 0;

        for (int i = 0; i < iRecordCount; ++i)
        {
            if (m_pTimeLabels[i] != null)
            {

                // Each record's time is its stored m_BattleTime plus the ticks elapsed since the
                // records were received; with now 1000, received 900 and battle time 50, the label
                // shows the text for 150.
                lLeftTime = (lDaetaTime - JCNetworkManager.Instance.m_pArenaInfo.m_iRecordRecvTime) + JCNetworkManager.Instance.m_pArenaInfo.m_pRecordData[i].m_BattleTime;
                m_pTimeLabels[i].text = DataManager.Instance().GetTimeText(lLeftTime);
                
            }
        }
        
        return true;
    }
	public override bool CloseUI ()
	{
        UIManager.Instance().RemoveUI("ArenaRecordUI");
		return true;
	}

    public void MakeUserRecordPanel()
    {
        // The drag panel and its two button slots are created only once; later calls just resize
        // and refill it.
        if (m_pAreaRecordPanel == null)
        {
            m_pAreaRecordPanel = new DragPanel();
            m_pAreaRecordPanel.Create(m_pParent);
            m_pAreaRecordPanel.SettingButtonCnt(2);
            m_pAreaRecordPanel.SettingButtonInfo(0, "PartyButton");
            m_pAreaRecordPanel.SettingButtonInfo(1, "RevengeButton");
        }

        int iRecordCount = JCNetworkManager.Instance.m_pArenaInfo.m_RecordCount;

        // The row count is matched to the records before the rows are read back with GetPanel.
        m_pAreaRecordPanel.ResetUICount(iRecordCount, true);

        PanelItemInfo pInfo = null;
        // A fresh label array is made on each rebuild so its length matches the record count at
        // that moment.
        m_pTimeLabels = new UILabel[iRecordCount];

        for (int i = 0; i < iRecordCount; ++i)
        {
            pInfo = m_pAreaRecordPanel.GetPanel(i);
            if (pInfo == null)
            {
                continue;
            }
            // Passing i lets SetRecordInfo store the row's time label at the same index as its
            // record.
            SetRecordInfo(pInfo.pPanelRootObj, JCNetworkManager.Instance.m_pArenaInfo.m_pRecordData[i], i );
        }

        m_pAreaRecordPanel.Refresh(true);
    }

    /// <summary>
    /// Fills one row by scanning every label, texture, sprite and button beneath it, inactive ones
    /// included, and acting on those with known names; a null pRootObj leaves the row untouched.
    /// </summary>
    public void SetRecordInfo(GameObject pRootObj, ARENA_RECORD_DATA pData, int iCount)
    {
        if (pRootObj == null)
        {
            return;
        }

        UILabel[] pLabels = pRootObj.GetComponentsInChildren<UILabel>(true);

        for (int i = 0; i < pLabels.Length; ++i)
        {
            if (pLabels[i].name == "PowerLabel")
            {
                pLabels[i].text = pData.m_BattlePower.ToString();
            }
            else if (pLabels[i].name == "UserLabel")
            {
                pLabels[i].text = "LV." + pData.m_UserLevel + " " + pData.m_NickName;
            }
            else if (pLabels[i].name == "TimeLabel")
            {
                long lTime = JCNetworkManager.Instance.GetNowTicks();
                long lLeftTime = lTime + (lTime - JCNetworkManager.Instance.m_pArenaInfo.m_iRecordRecvTime) + pData.m_BattleTime;
                pLabels[i].text = DataManager.Instance().GetRemainTimeString(lLeftTime);
                // The label is kept so Update can keep rewriting it every frame.
                m_pTimeLabels[iCount] = pLabels[i];
            }
            else if (pLabels[i].name == "VictoryLabel")
            {
                // An unchanged rank shows the stay text; otherwise m_Win 1 shows the rank change
                // with an up arrow, and any other value shows a down arrow, each with its own
                // colour tag.
                if (pData.m_ModifyRank == 0)
                {
                    pLabels[i].text = "[ffffff]" + DataManager.Instance().GetGameText("ArenaRankingStay");
                }
                else if (pData.m_Win == 1)
                {

                    pLabels[i].text = "[88f513]▲" + pData.m_ModifyRank.ToString();
                }
                else
                {
                    pLabels[i].text = "[f83535]▼" + pData.m_ModifyRank.ToString();
                }
            }
        }

        UITexture[] pTextures = pRootObj.GetComponentsInChildren<UITexture>(true);

        for (int i = 0; i < pTextures.Length; ++i)
        {
            if (pTextures[i].name == "ItemCard")
            {
                // The card is hidden first and shown again only when both the character data and
                // its icon texture are found.
                pTextures[i].gameObject.SetActive(false);
                CharacterData pCharData = DataManager.Instance().GetCharacterData(pData.m_LeaderSlot.m_TID);
                if (pCharData == null)
                {
                    continue;
                }

                // The icon number is iIconID times ten plus a display index, which is 1 by default
                // or the costume's iDisplayID when a costume is set and found; iIconID 12 with no
                // costume gives 121, loaded as unit/icon_0121.
                int iResourceIndex = 1;
                if (pData.m_LeaderSlot.m_CostumeTID != 0)
                {
                    ItemCostumeData pCostumData = DataManager.Instance().GetItemCostumeData(pData.m_LeaderSlot.m_CostumeTID);
                    if (pCostumData != null)
                    {
                        iResourceIndex = pCostumData.iDisplayID;
                    }
                }
                UITextureInfo pTexInfo = UIManager.Instance().GetUITex("unit/icon_" + string.Format("{0:0000}", ((pCharData.iIconID * 10) + iResourceIndex)));
                if (pTexInfo != null)
                {
                    pTextures[i].SetCustomTexture(pTexInfo);
                    pTextures[i].gameObject.SetActive(true);
                }
            }
        }

        UISprite[] pSprites = pRootObj.GetComponentsInChildren<UISprite>(true);

        for (int i = 0; i < pSprites.Length; ++i)
        {
            if (pSprites[i].name == "DefeatSprite")
            {
                // DefeatSprite shows only for m_Win 2 and VictorySprite only for m_Win 1; for any
                // other value both stay hidden.
                if (pData.m_Win == 2)
                {
                    pSprites[i].gameObject.SetActive(true);
                }
                else
                {
                    pSprites[i].gameObject.SetActive(false);
                }
            }
            else if (pSprites[i].name == "VictorySprite")
            {
                if (pData.m_Win == 1)
                {
                    pSprites[i].gameObject.SetActive(true);
                }
                else
                {
                    pSprites[i].gameObject.SetActive(false);
                }
            }
        }

        UIButton[] pButtons = pRootObj.GetComponentsInChildren<UIButton>(true);

        for (int i = 0; i < pButtons.Length; ++i)
        {
            if (pButtons[i].name == "RevengeButton")
            {
                // The revenge button is enabled only when m_Attack is 2, m_Win is 2 and m_Revenge
                // is 0; every other record gets it disabled.
                if (pData.m_Attack == 2 && pData.m_Win == 2 && pData.m_Revenge == 0)
                {
                    SetEnabled(pButtons[i], true, true);
                }
                else
                {
                    SetEnabled(pButtons[i], false, true);
                }
            }
        }
    }
    
}
