/*
 * Shows one VIP level per page inside the gem purchase screen, with its benefit lines, reward
 * icons, claim state and paging arrows. Create binds the named labels and buttons under the parent
 * and builds the scrolling DragPanel. SettingPage reads the level from DataManager, formats each
 * positive benefit into a line for SettingNotice, then sets icons, the accept button, completion
 * markers and the prev/next arrows. Update redraws the same page once, on its third call after a
 * page change, and spawns a title effect when the main UI fade is complete. The accept click sends
 * a daily reward request, and the answer flows through SettingDailyReward into
 * Callback_VipAccepAlltUI, which fills the popup and redraws the page.
 */
using UnityEngine;

public class BenefitPanel
{
    protected PurchaseGemUI		m_pMainUI;
    protected GameObject		m_pParent;
    /// <summary>
    /// VIP level currently shown, and the base OnClick pages from; SettingPage raises a request at
    /// or below zero by one before storing it.
    /// </summary>
    private int                 m_nVipPage;
    /// <summary>
    /// Position, within the printed benefit lines, of the EnergyRecharge line; SettingNotice shows
    /// the Division marker on that item and adds extra offset to the item just before it.
    /// </summary>
    private int                 m_nLineIdx;

    protected UI2DEffect		m_pFxRewardVipTitle = null;
    protected DragPanel			m_pNoticePanel;

    private UILabel m_pVipLabel;
    private UILabel m_pDemandLabel;
    
    private UILabel m_pPrevLabel;
    private UIButton m_pPrevButton;

    private UILabel m_pNextLabel;
    private UIButton m_pNextButton;

    private UIButton m_pAcceptButton;

    /// <summary>
    /// Counts Update calls since the last page change, so the page can be redrawn once after layout
    /// settles.
    /// </summary>
    private int m_nUpdataFrame;

    /// <summary>
    /// Rewards from the latest receive ack, held until Callback_VipAccepAlltUI puts them into the
    /// popup and clears the field; non-null means the popup has data to show.
    /// </summary>
    private RewardInfo[]    m_pDailyReward;

    public BenefitPanel()
	{
	}

	public void Create(PurchaseGemUI pMainUI, GameObject pParent)
	{
        m_pMainUI = pMainUI;

        // The search includes inactive children, so the panel is found even while hidden, and the
        // first transform named BenefitPanel wins.
        Transform[] ts = pParent.GetComponentsInChildren<Transform>(true);
		for(int i = 0; i < ts.Length; i++)
		{
			if(ts[i].name == "BenefitPanel")
			{
                m_pParent = ts[i].gameObject;
                break;
			}
		}

        // Without the panel root nothing is bound, and every field filled below stays null.
        if(m_pParent == null)
        {
            return;
        }

        // Labels are matched by exact object name; a name that matches nothing leaves its field
        // null.
        UILabel[] UiLabels = m_pParent.GetComponentsInChildren<UILabel>(true);
        foreach (UILabel label in UiLabels)
        {
            switch (label.name)
            {
                case "VipLabel":
                    m_pVipLabel = label;
                    break;
                case "DemandLabel":
                    m_pDemandLabel = label;
                    break;
                case "PrevLabel":
                    m_pPrevLabel = label;
                    break;
                case "NextLabel":
                    m_pNextLabel = label;
                    break;
            }
        }                

        // The notice list lives on the same root; SettingNotice later sizes and fills its items.
        m_pNoticePanel = new DragPanel();
        m_pNoticePanel.Create(m_pParent);

        UIButton[] UiButtons = m_pParent.GetComponentsInChildren<UIButton>(true);
        foreach (UIButton pButton in UiButtons)
        {
            switch(pButton.name)
            {
                case "PrevButton":
                    m_pPrevButton = pButton;
                    break;
                case "NextButton":
                    m_pNextButton = pButton;
                    break;
            }
        }               
    }

    public void SetActive(bool bActive)
    {
        if (!bActive)
        {
            // Destroying the effect on hide leaves the field null, so Update creates a fresh one
            // on the next show once the fade is complete.
            if (m_pFxRewardVipTitle != null)
            {
                UIManager.Instance().Destroy2DEffect(m_pFxRewardVipTitle);
                m_pFxRewardVipTitle = null;
            }
        }       
        this.m_pParent.gameObject.SetActive(bActive);
    }

    public void SettingNotice(int nIdxCnt, string[] ptext)
    {
        // The list is resized to nIdxCnt items before they are filled, so ptext must hold at least
        // nIdxCnt entries.
        m_pNoticePanel.ResetUICount(nIdxCnt);
        
		UILabel[] label;
        Transform[] Trans;
        float temp = 0.0f;
        int nHalfSize = 0;

        for (int inx = 0; inx < nIdxCnt; inx++)
        {
            temp = 0.0f;
            // Only the first child label named BenefitLabel is filled; its measured height decides
            // how far the item is pushed down.
            label = m_pNoticePanel.GetItem(inx).pPanelRootObj.GetComponentsInChildren<UILabel>(true); foreach (UILabel a in label)
            {
                if(a.name == "BenefitLabel")
                {
                    a.text = ptext[inx];
                    nHalfSize = (int)a.relativeSize.y;
                    // Example: relativeSize.y of 3 gives 3 * 24 + 7 = 79; with a cellHeight of 60
                    // the extra offset is 19, and text that fits inside the cell gets no offset.
                    temp = nHalfSize * 24.0f + 7.0f;
                    if(temp > m_pNoticePanel.m_pOwnerGrid.cellHeight)
                    {
                        temp -= m_pNoticePanel.m_pOwnerGrid.cellHeight;
                    }
                    else
                    {
                        temp = 0.0f;
                    }
                    break;
                }
            }

            // The item right before the divider line gets 10 more, making room for the Division
            // marker.
            if(m_nLineIdx - 1 == inx)
            {
                temp += 10.0f;
            }

            // Only the first active UIGridOffset is used; cellOffset is reset to zero before
            // adding, so repeated calls do not pile up offsets.
            UIGridOffset[] Arr = m_pNoticePanel.GetItem(inx).pPanelRootObj.GetComponentsInChildren<UIGridOffset>();
            UIGridOffset GOroot = null;
            if(Arr != null && Arr.Length >= 1)
            {
                GOroot = Arr[0];
                GOroot.cellOffset = 0.0F;
                GOroot.cellOffset += temp;
            }

            // The Division marker is shown only on the item at m_nLineIdx and hidden on every
            // other item.
            Trans = m_pNoticePanel.GetItem(inx).pPanelRootObj.GetComponentsInChildren<Transform>(true); foreach (Transform t in Trans)
            {
                if (t.name == "Division")
                {
                    if(m_nLineIdx == inx)
                    {
                        t.gameObject.SetActive(true);
                    }
                    else
                    {
                        t.gameObject.SetActive(false);
                    }
                    
                    break;
                }
            }
        }

        // Refresh and Reposition run after all offsets are set, so the grid lays out with the new
        // heights.
        m_pNoticePanel.Refresh(true);
        m_pNoticePanel.Reposition(true);
    }

    public void SettingPage(int nPage)
    {
        // The next arrow depends only on whether data exists for the level after the requested
        // page.
        bool    bNext = true;
        VIPExpData Data = DataManager.Instance().GetVIPExpData(nPage + 1);
        if (Data == null)
        {
            bNext = false;
        }

        Data = DataManager.Instance().GetVIPExpData(nPage);
        // A page at or below zero is raised by one; if that level has no data the method returns
        // with nothing changed.
        if(nPage <= 0)
        {
            ++nPage;
            Data = DataManager.Instance().GetVIPExpData(nPage);
            if(Data == null)
            {
                return;
            }
        }        

        // The frame counter resets only on a real page change, so Update's deferred redraw of the
        // same page does not schedule itself again.
        if(m_nVipPage != nPage)
        {
            m_nUpdataFrame = 0;
        }
        m_nVipPage = nPage;

        string text = DataManager.Instance().GetGameText("PurchaseGemUI_VIP_Label");
        if (text != null)
        {
            m_pVipLabel.text = string.Format(text, m_nVipPage);
        }

        m_pDemandLabel.text = string.Empty;
        Data = DataManager.Instance().GetVIPExpData(nPage);
        // Example: iBeginExp 500 and m_VIPEXP 300 give rem 200, and the label shows 201; once the
        // player's exp passes iBeginExp the demand label stays empty.
        int rem = Data.iBeginExp - JCNetworkManager.Instance.m_VIPEXP;
        if (rem >= 0)
        {
            text = DataManager.Instance().GetGameText("PurchaseGemUI_VIP_Demand");
            if (text != null)
            {
                m_pDemandLabel.text = string.Format(text, nPage, (Data.iBeginExp - JCNetworkManager.Instance.m_VIPEXP + 1));
            }
        }

        // Sized to every benefit, but only the first printCount entries are filled, in benefit
        // order.
        string[] PtextArr = new string[Data.Benefit.Length];

        string ptext = string.Empty;
        int printCount = 0;

        // The benefit index is both the EVIPBenefitType value and the suffix of the text key;
        // benefits of zero or less, or without text, are skipped.
        for (int inx = 0; inx < Data.Benefit.Length; inx++)
        {
            if (Data.Benefit[inx] <= 0)
            {
                continue;
            }

            ptext = DataManager.Instance().GetGameText("PurchaseGemUI_VIP_Info" + inx);
            if (string.IsNullOrEmpty(ptext))
            {
                continue;
            }

            try
            {
                // Cases formatted with an empty argument array show fixed text; the others insert
                // the value, and the percent kinds divide by 100, so 1500 shows as 15.
                switch ((EVIPBenefitType)inx)
                {
                    //일정량 스킵
                    case EVIPBenefitType.EVIPBenefitType_IgnoreTimeScroll:
                        PtextArr[printCount] = string.Format(ptext, new object[0]);
                        break;
                    //아레나 쿨타임
                    case EVIPBenefitType.EVIPBenefitType_AreanCoolTime:
                        PtextArr[printCount] = string.Format(ptext, new object[0]);
                        break;
                    //레이드 쿨타임
                    case EVIPBenefitType.EVIPBenefitType_RaidCoolTime:
                        PtextArr[printCount] = string.Format(ptext, new object[0]);
                        break;
                    //기력보충량 추가
                    case EVIPBenefitType.EVIPBenefitType_SkillPointMax:
                        PtextArr[printCount] = string.Format(ptext, Data.Benefit[inx]);
                        break;
                    //정복 소탕요청 추가
                    case EVIPBenefitType.EVIPBenefitType_ConquestReset:
                        PtextArr[printCount] = string.Format(ptext, Data.Benefit[inx]);
                        break;
                    //일반 던전 쿨타임
                    case EVIPBenefitType.EVIPBenefitType_DungeonCoolTime:
                        PtextArr[printCount] = string.Format(ptext, new object[0]);
                        break;
					//인벤토리 개수 추가
					case EVIPBenefitType.EVIPBenefitType_InventoryMax:
                        PtextArr[printCount] = string.Format(ptext, Data.Benefit[inx]);
                        break;
					//추가 보유 출조 수
					case EVIPBenefitType.EVIPBenefitType_ShipCount:
                        PtextArr[printCount] = string.Format(ptext, Data.Benefit[inx]);
                        break;
                    //기력 보충시 회복량 추가 %
                    case EVIPBenefitType.EVIPBenefitType_EnergyRecharge:
                        PtextArr[printCount] = string.Format(ptext, Data.Benefit[inx] / 100.0f);
                        // Records where the energy line lands so SettingNotice can place the
                        // divider there.
                        m_nLineIdx = printCount;
                        break;
                    //골드 보충시 획득량 추가 %
                    case EVIPBenefitType.EVIPBenefitType_GamePointRecharge:
                        PtextArr[printCount] = string.Format(ptext, Data.Benefit[inx] / 100.0f);
                        break;
                    //스테이지 보스 보충시 보상량 추가 %
                    case EVIPBenefitType.EVIPBenefitType_StageBossRecharge:
                        PtextArr[printCount] = string.Format(ptext, Data.Benefit[inx] / 100.0f);
                        break;
                    //아레나 회복주기
                    case EVIPBenefitType.EVIPBenefitType_ArenaEnterTicket:
                        PtextArr[printCount] = string.Format(ptext, Data.Benefit[inx] / 100.0f);
                        break;
                    //레이드 사냥터 회복률
                    case EVIPBenefitType.EVIPBenefitType_RaidRecharge:
                        PtextArr[printCount] = string.Format(ptext, Data.Benefit[inx] / 100.0f);
                        break;
                    //기력 보충제 증가량
                    case EVIPBenefitType.EVIPBenefitType_SkillPointRecharge:
                        PtextArr[printCount] = string.Format(ptext, Data.Benefit[inx] / 100.0f);
                        break;
                    //탐색 보충제 증가량
                    case EVIPBenefitType.EVIPBenefitType_ExplorePointRecharge:
                        PtextArr[printCount] = string.Format(ptext, Data.Benefit[inx] / 100.0f);
                        break;
                    //상점 할인량
                    case EVIPBenefitType.EVIPBenefitType_ShopPackage:
                        if(Data.Benefit[inx] <= 0)
                        {
                            // This continue moves on to the next benefit, skipping the printCount
                            // increment.
                            continue;
                        }
                        PtextArr[printCount] = string.Format(ptext, Data.Benefit[inx] / 100.0f);                                
                        break;
					//광산 Table 할인 (중괄호는 고정 값)
					case EVIPBenefitType.EVIPBenefitType_MineCoinRecharge:
					//아레나 Table 할인 (중괄호는 고정 값)
					case EVIPBenefitType.EVIPBenefitType_WorldArenaCoinRecharge:
                        if (Data.Benefit[inx] <= 0)
                        {
                            continue;
                        }
                        PtextArr[printCount] = string.Format(ptext, Data.Benefit[inx] / 100.0f);
                        break;
                }

                // printCount advances only when formatting did not throw, so a bad format string
                // drops its line and the next benefit takes the slot.
                ++printCount;
            }
            catch (System.Exception e)
            {
                Debug.LogException(e);
            }			
		}

        SettingNotice(printCount, PtextArr);


        // One pass over every descendant, inactive ones included, dispatched by component: a
        // transform with a UIButton is never checked for a label or sprite.
        Transform[] Trans = m_pParent.GetComponentsInChildren<Transform>(true);
        int itemIdx = 0;
        for (int inx = 0; inx < Trans.Length; inx++)
        {            
            if (Trans[inx].GetComponent<UIButton>() != null)
            {
                if (Trans[inx].name == "AcceptButton")
                {
                    m_pAcceptButton = Trans[inx].GetComponent<UIButton>();
                    if(m_pAcceptButton == null)
                    {
                        continue;
                    }
                        
                    // On the player's current level the button is enabled while
                    // m_DailyReward[3].m_RecvCount is zero and hidden once it is not; on any other
                    // level it is shown but disabled.
                    if(JCNetworkManager.Instance.m_VIPLevel == Data.iID)
                    {
                        m_pAcceptButton.gameObject.SetActive(true);
                        if (JCNetworkManager.Instance.m_DailyReward[3].m_RecvCount == 0) { m_pAcceptButton.EnableButton(true); }
                        else
                            m_pAcceptButton.gameObject.SetActive(false);
                    }
                    else
                    {
                        m_pAcceptButton.gameObject.SetActive(true);
                        m_pAcceptButton.EnableButton(false);
                    }
                    // The main UI panels are refreshed each time the accept button is met during
                    // the pass.
                    m_pMainUI.RefreshUIPanels();
                }
                else
                {
                    // Icons are named VipRewardIcon1 to VipRewardIcon10.
                    for (int count = 0; count < 10; count++)
                    {
                        if (Trans[inx].name == "VipRewardIcon" + (count + 1))
                        {
                            if (Data != null)
                            {
                                bool bEmpty = false;
                                // itemIdx carries over between icons, so icons take successive
                                // rewards in traversal order. Example: rewards A with count 0 and
                                // B with count 2 give the first icon B and hide the second.
                                for (; itemIdx < Data.Reward.Length; itemIdx++)
                                {
                                    ItemBase item = DataManager.Instance().GetItemData(Data.Reward[itemIdx].m_TID);
                                    if (item != null)
                                    {
                                        if (Data.Reward[itemIdx].m_Count > 0)
                                        {
                                            Trans[inx].gameObject.SetActive(true);

                                            // Character rewards pass their starting rarity to the
                                            // icon; other items pass zero.
                                            CharacterData character = item as CharacterData;
                                            if(character != null)
                                            {
                                                m_pMainUI.SetIconUI(character, Trans[inx].gameObject, 0, 0, character.iStartRare, Data.Reward[itemIdx].m_Count);
                                            }
                                            else
                                            {
                                                m_pMainUI.SetIconUI(item, Trans[inx].gameObject, 0, 0, 0, Data.Reward[itemIdx].m_Count);
                                            }
                                            m_pMainUI.SetIconTip(Data.Reward[itemIdx].m_TID, Trans[inx].gameObject, Data.Reward[itemIdx].m_Count);

                                            ++itemIdx;
                                            bEmpty = true;
                                            break;
                                        }                                        
                                    }
                                }

                                if (!bEmpty)
                                {
                                    Trans[inx].gameObject.SetActive(false);
                                }

                            }
                            else
                            {
                                Trans[inx].gameObject.SetActive(false);
                            }
                            break;
                        }
                    }
                }
               
            }
            else if(Trans[inx].GetComponent<UILabel>() != null)
            {
                UILabel label = Trans[inx].GetComponent<UILabel>();
                // RecentVipLabel marks only the page of the player's current VIP level.
                if (label.name == "RecentVipLabel")
                {
                    if (JCNetworkManager.Instance.m_VIPLevel == Data.iID)
                    {
                        label.gameObject.SetActive(true);
                    }
                    else
                    {
                        label.gameObject.SetActive(false);
                    }
                }
                else if (label.name == "CompleteLabel")
                {
                    // The completion label and sprite appear only on the current level's page and
                    // only after the daily reward count is nonzero.
                    if (JCNetworkManager.Instance.m_VIPLevel != Data.iID
                       || JCNetworkManager.Instance.m_DailyReward[3].m_RecvCount == 0)
                    {
                        label.gameObject.SetActive(false);
                    }
                    else
                    {
                        label.gameObject.SetActive(true);
                    }
                }
            }
            else if (Trans[inx].GetComponent<UISprite>() != null)
            {
                UISprite sprite = Trans[inx].GetComponent<UISprite>();
                if (sprite.name == "CompleteSprite")
                {
                    if (JCNetworkManager.Instance.m_VIPLevel != Data.iID
                       || JCNetworkManager.Instance.m_DailyReward[3].m_RecvCount == 0)
                    {
                        sprite.gameObject.SetActive(false);
                    }
                    else
                    {
                        sprite.gameObject.SetActive(true);
                    }
                }
            }
        }

        // The previous arrow exists only above level 1 and is labelled with the level below.
        if(m_nVipPage > 1)
        {
            text = DataManager.Instance().GetGameText("PurchaseGemUI_VIPLv");
            if(!string.IsNullOrEmpty(text))
            {
                m_pPrevLabel.text = string.Format(text, m_nVipPage - 1);
            }            
            m_pPrevLabel.gameObject.SetActive(true);
            m_pPrevButton.gameObject.SetActive(true);
        }
        else
        {
            m_pPrevLabel.gameObject.SetActive(false);
            m_pPrevButton.gameObject.SetActive(false);
        }

        // bNext was decided at the start from the data of the level after the requested page.
        if(bNext)
        {
            text = DataManager.Instance().GetGameText("PurchaseGemUI_VIPLv");
            if (!string.IsNullOrEmpty(text))
            {
                m_pNextLabel.text = string.Format(DataManager.Instance().GetGameText("PurchaseGemUI_VIPLv"), m_nVipPage + 1);
            }
            
            m_pNextLabel.gameObject.SetActive(true);
            m_pNextButton.gameObject.SetActive(true);
        }
        else
        {
            m_pNextLabel.gameObject.SetActive(false);
            m_pNextButton.gameObject.SetActive(false);
        }
    }

    public bool Update()
    {
        // Deferred redraw: the counter reaches 2 on the third Update after a page change.
        if(m_nUpdataFrame == 2)
        {
            SettingPage(m_nVipPage);
        }
        // Clamped to 3 and then incremented, the counter sits at 4 until a page change resets it,
        // so the redraw runs once.
        if (m_nUpdataFrame >= 3)
        { m_nUpdataFrame = 3; }
        ++m_nUpdataFrame;

        // The title effect is created only after the main UI fade completes and none exists yet,
        // offset from the main UI parent's local position.
        if (m_pMainUI.m_pFade.IsCompleted() && m_pFxRewardVipTitle == null)
        {
            m_pFxRewardVipTitle = UIManager.Instance().Create2DEffect("FxRewardVipTitle", true);
            if (m_pFxRewardVipTitle != null)
            {
                UIManager.Instance().SetUI2DEffectPos(m_pFxRewardVipTitle, new Vector3(m_pMainUI.GetParent().transform.localPosition.x + 0.706f, m_pMainUI.GetParent().transform.localPosition.y + 0.370f, m_pMainUI.GetParent().transform.localPosition.z));
            }
        }

        m_pNoticePanel.Update();

        // Always reports true.
        return true;
    }

	public void Close()
	{
        // Same effect cleanup as hiding, but the panel's active state is left alone.
        if (m_pFxRewardVipTitle != null)
        {
            UIManager.Instance().Destroy2DEffect(m_pFxRewardVipTitle);
            m_pFxRewardVipTitle = null;
        }
    }

    public bool OnClick(GameObject gs)
    {
        if (gs == null)
        {
            return false;
        }

        // Paging relies on SettingPage for bounds: a page at or below zero is raised, and a
        // missing level returns early.
        if(gs.name == "PrevButton")
        {
            SettingPage(m_nVipPage - 1);
        }
        if(gs.name == "NextButton")
        {
            SettingPage(m_nVipPage + 1);
        }
       
        if(gs.name == "AcceptButton")
        {
            // The popup is opened before the request is sent; with no rewards stored yet, its
            // callback hides it.
            UIManager.Instance().AddUI("VipAccepAlltUI", Callback_VipAccepAlltUI);
            JCNetworkManager.Instance.SendDailyRewardReceiveReq(EDailyRewardType.EDailyRewardType_VIP,JCCallbackFunc_SendDailyRewardReceiveReq);
        }
        // Returns false even when a click was handled.
        return false;
    }

    public void     SettingDailyReward(JPPacketDailyRewardReceiveAck Ack)
    {
        // A null or empty ack is ignored, leaving m_pDailyReward and the popup unchanged.
        if(Ack == null || Ack.m_DataCount <= 0)
        {
            return;
        }
        // Each received item is copied into a RewardInfo holding its TID and count.
        m_pDailyReward = new RewardInfo[Ack.m_DataCount];
        for(int inx = 0; inx < Ack.m_DataCount; inx++)
        {
            m_pDailyReward[inx] = new RewardInfo();
            m_pDailyReward[inx].m_TID = Ack.m_Data[inx].m_ItemTID;
            m_pDailyReward[inx].m_Count = Ack.m_Data[inx].m_ItemCount;
        }

        // Runs the popup callback directly with selection 0, so the stored rewards are shown at
        // once.
        VipAccepAlltUI tempUI = (VipAccepAlltUI)UIManager.Instance().GetUI("VipAccepAlltUI");
        Callback_VipAccepAlltUI(tempUI, 0);
        return;
    }

    public void Callback_VipAccepAlltUI(UIBase pUi, int nSel)
    {
        if (pUi == null)
            return;

        // With pending rewards the popup is filled and the field cleared, so a later call hides
        // the popup instead.
        if (m_pDailyReward != null)
        {
            VipAccepAlltUI ptempUI = (VipAccepAlltUI)pUi;
            if (ptempUI != null)
            {
                ptempUI.SetRewardAllCount(m_pDailyReward.Length, DataManager.Instance().GetGameText("AcceptRewardAll"), DataManager.Instance().GetGameText("AcceptRewardInfo"), "FxTimeRewardActive");
                for (int j = 0; j < m_pDailyReward.Length; j++)
                {
                    ptempUI.AddItem(m_pDailyReward[j], false);
                }
            }
            m_pDailyReward = null;

            // Redrawing the current page updates the accept button and completion markers after
            // the claim.
            SettingPage(m_nVipPage);

            RewardUI ptempUI1 = UIManager.Instance().GetUI("RewardUI") as RewardUI;
            if (ptempUI1 != null)
            { ptempUI1.RefreshUI(); }

            LobbyUI ptempUI2 = UIManager.Instance().GetUI("LobbyUI") as LobbyUI;
            if (ptempUI2 != null)
            {
                // The lobby gift menu flag follows whether RewardUI still allows claiming all
                // rewards.
                if (RewardUI.IsPosibleAllReward())
                    ptempUI2.CheckNewUI(EMenuButtonType.EMenuButtonType_GiftTut, true);
                else
                    ptempUI2.CheckNewUI(EMenuButtonType.EMenuButtonType_GiftTut, false);
            }

            pUi.SetActive(true);
        }
        else
        {
          
            pUi.SetActive(false);
        }
    }

    public void JCCallbackFunc_SendDailyRewardReceiveReq(short Error)
	{
		// A nonzero error removes the UI named AcceptAllUI; success needs no work here.
		if(Error != 0)
        { 
            UIManager.Instance().RemoveUI("AcceptAllUI"); 
            return; 
        }
	}
}
