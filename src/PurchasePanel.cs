/*
 * Builds the paged gem shop list. Create picks the purchase root, builds a DragPanel on it with
 * four buttons per page, and calls Refresh. Refresh has BillingDataCheck gather billing entries
 * for the current market into m_pBillingList, ordered by display ID and sized to whole pages, then
 * SettingUIInfo fills each button's name, price, bonus and monthly card widgets. OnClick maps a
 * pressed button back to list index page * 4 + slot and starts payment through PayManager.
 * m_pBillingList links the layout made by Refresh to the index math in OnClick, so the two must
 * see the same list.
 */
using UnityEngine;
using System.Collections.Generic;

public class PurchasePanel
{
	protected DragPanel			m_pBillingPanel;
	protected GameObject		m_pParent;

    protected List<BillingInfo> m_pBillingList = new List<BillingInfo>();

	public PurchasePanel()
	{
	}

	public void Create(GameObject pParent)
	{
        Transform[] pTransform = pParent.GetComponentsInChildren<Transform>(true);
        // With bUseMultiPurchase false, JpnPurchasePanel is hidden and OtherPurchasePanel becomes
        // the root; the loop does not break, so the last matching transform wins.
        bool bUseMultiPurchase = false;

        for (int i = 0; i < pTransform.Length; i++)
        {
            if (pTransform[i].name == "JpnPurchasePanel")
            {
                if (bUseMultiPurchase)
                {
                    m_pParent = pTransform[i].gameObject;
                    pTransform[i].gameObject.SetActive(true);
                }
                else
                {
                    pTransform[i].gameObject.SetActive(false);
                }
            }
            else if (pTransform[i].name == "OtherPurchasePanel")
            {
                if (bUseMultiPurchase)
                {
                    pTransform[i].gameObject.SetActive(false);
                }
                else
                {
                    m_pParent = pTransform[i].gameObject;
                    pTransform[i].gameObject.SetActive(true);
                }
            }
        }

        // Falls back to a transform named PurchasePanel when neither variant root exists.
        if (m_pParent == null)
        {
            for (int i = 0; i < pTransform.Length; i++)
            {
                if (pTransform[i].name == "PurchasePanel")
                {
                    m_pParent = pTransform[i].gameObject;
                    break;
                }
            }
        }

        // With no root found the billing panel is never built.
        if (m_pParent == null)
        {
            return;
        }

        m_pBillingPanel = new DragPanel();
        m_pBillingPanel.Create(m_pParent);       

        // Four buttons per page; the / 4 and * 4 math in BillingDataCheck, Refresh and OnClick
        // depends on this count.
        m_pBillingPanel.SettingButtonCnt(4);
        m_pBillingPanel.SettingButtonInfo(0, "ItemButton1");
        m_pBillingPanel.SettingButtonInfo(1, "ItemButton2");
        m_pBillingPanel.SettingButtonInfo(2, "ItemButton3");
        m_pBillingPanel.SettingButtonInfo(3, "ItemButton4");

        Refresh();
    }

    public bool BillingDataCheck()
    {
        Dictionary<int, BillingInfo> billingInfoDic = DataManager.Instance().GetBillingInfoDic();
        if (null == billingInfoDic)
        {
            // A missing dictionary returns false, which stops Refresh before any layout.
            return false;
        }

        // Slots are indexed by m_DisplayID - 1 and sized to the dictionary count.
        BillingInfo[] arrayBillingInfo = new BillingInfo[billingInfoDic.Values.Count];

        int nUICount = 0;
        foreach (BillingInfo billingInfo in billingInfoDic.Values)
        {
            if ((int)billingInfo.m_MarketID == DataManager.Instance().m_MarketID)
            {
                if (billingInfo.m_eActionType == EUserActionType.EUserActionType_Jewel
                    || billingInfo.m_eActionType == EUserActionType.EUserActionType_Monthly)
                {
                    if (billingInfo.m_PriceItemID == 2281)
                    {
                        // Display IDs outside 1 to the entry count, or already taken, are dropped,
                        // so the first entry in dictionary order keeps a slot. Example: five
                        // entries with display IDs 2, 1 and 7 keep slots 1 and 0 and drop 7.
                        if (billingInfo.m_DisplayID - 1 >= 0 &&
                            billingInfo.m_DisplayID - 1 < billingInfoDic.Values.Count &&
                            arrayBillingInfo[billingInfo.m_DisplayID - 1] == null)
                        {
                            arrayBillingInfo[billingInfo.m_DisplayID - 1] = billingInfo;
                            nUICount++;
                        }
                    }
                }
            }
        }

        m_pBillingList.Clear();

        // Purchase-limited entries, with m_iMaxBuyCount nonzero, are listed only while not yet
        // bought; unlimited entries are always listed; gaps in display IDs close up.
        for (int inx = 0; inx < arrayBillingInfo.Length; inx++)
        {
            if (arrayBillingInfo[inx] != null)
            {
                if (arrayBillingInfo[inx].m_pLimitData.m_iMaxBuyCount != 0)
                {
                    if (!arrayBillingInfo[inx].m_pLimitData.m_bBuy)
                    {
                        m_pBillingList.Add(arrayBillingInfo[inx]);
                    }
                }
                else
                {
                    m_pBillingList.Add(arrayBillingInfo[inx]);
                }
            }
        }
       
        // Rounds up to whole pages: 9 entries give 2 full pages plus 1, so 3.
        int nTempCount = m_pBillingList.Count / 4; //할당해야할 아이템 갯수 마지막 조절
        if (m_pBillingList.Count % 4 != 0)
        {
            nTempCount++;
        }
        m_pBillingPanel.ResetUICount(nTempCount);

        return true;
    }

    public void SetActive(bool bActive)
    {
        if (m_pParent == null)
        {
            return;
        }
        this.m_pParent.gameObject.SetActive(bActive);
    }

    public void SettingUIInfo(GameObject gs, BillingInfo pInfo, int nIdx)
    {
        if (gs == null)
        {
            return;
        }

        //--BONUS OFFER 찾기
        int bonus = 0;
        // Bonus is the count of the first contained item among slots 1 to 5 with both a TID and a
        // count above zero; slot 0 is not checked.
        for (int itemIdx = 1; itemIdx < 6; itemIdx++)
        {
            if (pInfo.m_ContainItem[itemIdx].m_ItemTID > 0 && pInfo.m_ContainItem[itemIdx].m_ItemCount > 0)
            {
                bonus = pInfo.m_ContainItem[itemIdx].m_ItemCount;
                break;
            }
        }

        // For card types 1 and 2, an expired remaining time sets the shared m_MonthlyCardType back
        // to 0 on the network manager.
        if (JCNetworkManager.Instance.m_MonthlyCardType == 1 || JCNetworkManager.Instance.m_MonthlyCardType == 2)
        {
            long timeleft = DataManager.Instance().GetRemainTime(JCNetworkManager.Instance.m_MonthlyCardTime);
            if (timeleft <= 0)
            {
                JCNetworkManager.Instance.m_MonthlyCardType = 0;
            }
        }

        Transform[] pTransform = gs.GetComponentsInChildren<Transform>(true);
        foreach (Transform pChild in pTransform)
        {
            // Badge names are checked only on direct children; continue skips the label and sprite
            // checks for them.
            if (pChild.parent.gameObject == gs)
            {
                switch (pChild.name)
                {
                    case "Monthly1":
                        if (pInfo.m_eActionType == EUserActionType.EUserActionType_Monthly
                            && pInfo.m_ContainItem[0].m_ItemTID == 3658)
                            pChild.gameObject.SetActive(true);
                        else
                            pChild.gameObject.SetActive(false);
                        continue;
                    case "Monthly2":
                        if (pInfo.m_eActionType == EUserActionType.EUserActionType_Monthly
                            && pInfo.m_ContainItem[0].m_ItemTID == 3659)
                            pChild.gameObject.SetActive(true);
                        else
                            pChild.gameObject.SetActive(false);
                        continue;
                    case "Limited":
                        if (pInfo.m_eActionType == EUserActionType.EUserActionType_Jewel && pInfo.m_pLimitData.m_iMaxBuyCount != 0)
                            pChild.gameObject.SetActive(true);
                        else
                            pChild.gameObject.SetActive(false);
                        continue;
                    case "Nomal":
                        if (pInfo.m_eActionType == EUserActionType.EUserActionType_Jewel)
                            pChild.gameObject.SetActive(true);
                        else
                            pChild.gameObject.SetActive(false);
                        continue;
                }
            }

            UILabel label = pChild.GetComponent<UILabel>();
            if (label != null)
            {
                switch (label.name)
                {
                    case "NameLabel":
                        label.text = pInfo.m_Name;
                        break;
                    case "PriceLabel":
                        // On Android and iOS the price comes from LineManager by product ID;
                        // elsewhere m_PriceString is shown.
                        if (Application.platform == RuntimePlatform.Android ||	Application.platform == RuntimePlatform.IPhonePlayer)
                        {
                            label.text = LineManager.Instance().GetProductPrice(pInfo.m_ProductID);
                        }
                        else
                        {
                            label.text = pInfo.m_PriceString;
                        }
                        break;
                    case "BonusLabel":
                        if (bonus > 0)
                        {
                            label.text = bonus.ToString();
                            label.gameObject.SetActive(true);
                        }
                        else
                        {
                            label.gameObject.SetActive(false);
                        }
                        break;
                    case "RemainLabel":
                        if (pInfo.m_eActionType == EUserActionType.EUserActionType_Monthly)
                        {
                            long timeleft = DataManager.Instance().GetRemainTime(JCNetworkManager.Instance.m_MonthlyCardTime);
                            if (timeleft > 0)
                            {
                                // 86400 seconds make a day, so a timeleft of 200000 shows 2 days;
                                // under one day the remaining-time string is shown instead.
                                long day = timeleft / 86400;
                                if (day > 0)
                                {
									string text = DataManager.Instance().GetGameText("MonthlyCardDayLeft");
									if(text != null)
									{
										label.text = string.Format(text, day);
									}
									else
									{
										label.text = string.Format("월정액 [1ffffc]({0}일 남음)", day);
									}
                                }
                                else
                                {
                                    string text = DataManager.Instance().GetGameText("MonthlyCardTimeLeft");
                                    if (text != null)
                                    {
                                        label.text = string.Format(text, DataManager.Instance().GetRemainTimeString(JCNetworkManager.Instance.m_MonthlyCardTime));
                                    }
                                    else
                                    {
                                        label.text = string.Format("월정액 [1ffffc]({0} 남음)", DataManager.Instance().GetRemainTimeString(JCNetworkManager.Instance.m_MonthlyCardTime));
                                    }
                                }
                                label.gameObject.SetActive(true);
                            }
                            else
                                label.gameObject.SetActive(false);
                        }
                        else
                            label.gameObject.SetActive(false);
                        break;
                    case "DailyLabel":
                        if (pInfo.m_eActionType == EUserActionType.EUserActionType_Monthly)
                        {
                            label.text = pInfo.m_ContainItem[0].m_ItemCount.ToString() + "Day";
                            label.gameObject.SetActive(true);
                        }
                        else
                            label.gameObject.SetActive(false);
                        break;
                    case "CountLabel1":
                        // Both count labels read daily reward entry 2 and show the count of the
                        // first reward with a matching type; with no match the text is left as it
                        // was.
                        DailyReward rewardinfo1 = DataManager.Instance().GetDailyReward(2);
                        for (int Index = 0; Index < rewardinfo1.iRewardType.Length; Index++)
                        {
                            if (rewardinfo1.iRewardType[Index] == 2005)
                            {
                                label.text = rewardinfo1.iRewardCount[Index].ToString();
                                break;
                            }
                        }
                        break;
                    case "CountLabel2":
                        DailyReward rewardinfo2 = DataManager.Instance().GetDailyReward(2);
                        for (int Index = 0; Index < rewardinfo2.iRewardType.Length; Index++)
                        {
                            if (rewardinfo2.iRewardType[Index] == 2011)
                            {
                                label.text = rewardinfo2.iRewardCount[Index].ToString();
                                break;
                            }
                        }
                        break;
                }

                continue;
            }

            // Sprites are reached only for children without a UILabel, since the label branch
            // always continues.
            UISprite sprite = pChild.GetComponent<UISprite>();
            if (sprite != null)
            {
                switch (sprite.name)
                {
                    case "BonusSprite":
                        if (bonus > 0)
                        {
                            sprite.gameObject.SetActive(true);
                        }
                        else
                        {
                            sprite.gameObject.SetActive(false);
                        }
                        break;
                    case "GemSprite2":
                        // The two gem sprites split jewel entries: GemSprite2 for purchase-limited
                        // ones, GemSprite1 for unlimited ones.
                        if (pInfo.m_eActionType == EUserActionType.EUserActionType_Jewel && pInfo.m_pLimitData.m_iMaxBuyCount != 0)
                            sprite.gameObject.SetActive(true);
                        else
                            sprite.gameObject.SetActive(false);
                        break;
                    case "GemSprite1":
                        if (pInfo.m_eActionType == EUserActionType.EUserActionType_Jewel && pInfo.m_pLimitData.m_iMaxBuyCount == 0)
                            sprite.gameObject.SetActive(true);
                        else
                            sprite.gameObject.SetActive(false);
                        break;
                }
                continue;
            }
        }
    }

    public bool Update()
    {
        // Forwards per-frame work to the drag panel and always reports true.
        m_pBillingPanel.Update();

        return true;
    }

    public bool OnClick(GameObject gs)
    {
        if (gs == null)
        {
            return false;
        }

        int nSect;
        int nIdx;
        // Returns true only for buttons that belong to the billing panel.
        if (m_pBillingPanel.GetButtonByGO(gs, out nSect, out nIdx))
        {
            // Example: page 1, slot 2 gives index 6 in m_pBillingList, matching the order Refresh
            // laid out.
            int idx = nSect * 4 + nIdx;
            PayManager.Intance().Pay(m_pBillingList[idx], PurchaseGemUI.Instance().PurchaseGemUI_PayResultCallBack);

            return true;
        }

        return false;
    }

    public void Refresh()
    {
        if (!BillingDataCheck())
        {
            return;
        }

        // An empty list returns before the panel refresh, leaving the buttons as they were.
        if (null == m_pBillingList || m_pBillingList.Count <= 0)
        {
            return;
        }

        // Refresh runs before the slots are filled.
        m_pBillingPanel.Refresh(false);

        int nPageCount = m_pBillingList.Count / 4; //할당해야할 아이템 갯수
        if (m_pBillingList.Count % 4 != 0)
        {
            nPageCount++;
        }

        int nPage = 0;
        int nIdX = 0;
        int nIdx = 0;
        for(nPage = 0; nPage < nPageCount; ++nPage)
        {
            // A page the panel cannot supply is skipped, leaving its entries unshown.
            PanelItemInfo panelInfo = m_pBillingPanel.GetPanel(nPage);
            if (null == panelInfo)
            {
                continue;
            }
            
            for (nIdX = 0; nIdX < 4; nIdX++)
            {
                nIdx = nPage * 4 + nIdX;
                // Slots past the end are hidden; with 6 entries, slots 2 and 3 of page 1 are
                // hidden.
                if (nIdx >= m_pBillingList.Count)
                {
                    panelInfo.pButtons[nIdX].gameObject.SetActive(false);
                }
                else
                {
                    SettingUIInfo(panelInfo.pButtons[nIdX].gameObject, m_pBillingList[nIdx], nPage * 4 + nIdX);
                }
            }
        }
    }
}
