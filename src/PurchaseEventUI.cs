/*
 * Shows a paged list of event goods that are bought with one event coin, and handles buying them.
 * Create copies the event list from DataManager, takes the coin's item ID from the first entry,
 * sizes a DragPanel at four buttons per page and fills the buttons through Refresh. Clicking a
 * good checks the coin balance and the purchase limit, then shows a confirm popup under a separate
 * camera. Its OK sends a buy request and sets m_bWaitServer, which blocks further clicks until
 * OnEventItemBuy or OnAddItemInfo clears it. On success the entries in m_pRewardReceived are
 * passed to AcceptAllUI, which is created first when it does not exist.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PurchaseEventUI : UIBase
{
    /// <summary>
    /// Four buttons per page. A button's page and slot map to entry page * 4 + slot of
    /// m_pEventList.
    /// </summary>
    private DragPanel m_pEventPanel;

    private int m_iSelEventIndex = 0; // 선택한 이벤트 인덱스
    private int m_iSelGoodsIndex = 0; // 선택한 상품 아이템 TID
    private int m_iSelGoodsPrice = 0; // 선택한 상품 가격

    public int m_iEventCoinTID = 0; // 이벤트 상품 구매에 필요한 주화의 TID
    public int m_iPrevEventCoin = 0; // 이전 이벤트 코인 수량(구매 후 줌인 보상연출에 사용됨)
    protected Camera m_pBuyCamera; // 구매하기 팝업 카메라

    // 이벤트 리스트
    private List<EventData> m_pEventList = new List<EventData>();

    // 구매 시 보상 리스트
    public List<RewardInfo> m_pRewardReceived = new List<RewardInfo>();

    public PurchaseEventUI() 
    {
    }

    public override void Create()
    {
        base.Create();

        if(m_pParent == null)
        {
            return;
        }

        // Slots 0 to 3 are bound to ItemButton1 to ItemButton4, so slot order on a page matches
        // list order.
        m_pEventPanel = new DragPanel();
        m_pEventPanel.Create(m_pParent);
        m_pEventPanel.SettingButtonCnt(4);

        m_pEventPanel.SettingButtonInfo(0, "ItemButton1");
        m_pEventPanel.SettingButtonInfo(1, "ItemButton2");
        m_pEventPanel.SettingButtonInfo(2, "ItemButton3");
        m_pEventPanel.SettingButtonInfo(3, "ItemButton4");

        // 이벤트 리스트 갱신
        m_pEventList.Clear();
        {
            // Only the first entry sets the coin ID, so every good is checked against the balance
            // of that single coin. An empty event list leaves the ID at 0.
            for(int i = 0; i < DataManager.Instance().m_pEventList.Count; i++)
            {
                m_pEventList.Add(DataManager.Instance().m_pEventList[i]);
                if(i == 0)
                {
                    m_iEventCoinTID = m_pEventList[0].m_iSellTID; // <---- 이게 필요한 코인(ex:떡)
                }
            }
        }

        // Page count is a ceiling division. Nine events give 9 / 4 = 2 with remainder 1, so 3
        // pages. Eight events give exactly 2, and zero events give 0.
        int iMaxCount = ((m_pEventList.Count) / 4);
        if(m_pEventList.Count % 4 > 0)
        {
            iMaxCount++;
        }
        m_pEventPanel.ResetUICount(iMaxCount);

        Refresh();

        // 카메라
        Camera[] their = m_pParent.GetComponentsInChildren<Camera>(true);
        {
            for(int i = 0; i < their.Length; i++)
            {
                // The confirm popup sits under this camera. It starts hidden, and its active state
                // decides what CloseUI closes.
                if(their[i].name == "PopupCamera")
                {
                    m_pBuyCamera = their[i];
                    m_pBuyCamera.gameObject.SetActive(false);
                }
            }
        }
    }

    public override void SetActive(bool bActive)
    {
        // Overrides the base behaviour to toggle only the root object.
        m_pParent.SetActive(bActive);
    }

    public override bool Update()
    {
        m_pEventPanel.Update();
        return true;
    }
    public override void OnClick(GameObject gs)
    {
        // While a buy request is outstanding every click, including close, is ignored.
        if(m_bWaitServer == true)
        {
            return;
        }
        if(gs.name == "CloseButton")
        {
            CloseUI();
        }
        else if(gs.name == "PopupCancelButton")
        {
            CloseUI();
        }
        else if(gs.name == "PopupOKButton") // 구매하기
        {
            // The confirm camera is active at this point, so CloseUI only hides it and the list
            // stays open. The coin count is then saved before the request goes out.
            CloseUI();

            m_iPrevEventCoin = GetEventCoinCount();
            m_bWaitServer = true;

            //packet_send
            JCNetworkManager.Instance.SendEventItemBuyReq(OnEventItemBuy, m_iSelEventIndex, m_iSelGoodsIndex);
        }
        else
        {
            int iPanelIndex = 0;
            int iButtonIndex = 0;
            // Example of the index mapping: page 2, slot 1 gives entry 9. Slots beyond the end of
            // the list are ignored.
            if(m_pEventPanel.GetButtonByGO(gs, out iPanelIndex, out iButtonIndex))
            {
                int iIndex = iPanelIndex * 4 + iButtonIndex;
                if(iIndex >= m_pEventList.Count)
                {
                    return;
                }
                // Too few coins shows an alert with the price formatted into the text. Reaching
                // the limit shows a second alert. Otherwise the selection is stored and the
                // confirm popup opens.
                if(GetEventCoinCount() < m_pEventList[iIndex].m_iPrice)
                {
                    UIManager.Instance().OpenPopup(null, null, string.Format(DataManager.Instance().GetGameText("Songpyeon_Alert1"), m_pEventList[iIndex].m_iPrice), ePopupType.ePopup_Basic, ePopupButtonType.eOK);
                }
                else
                {
                    if(IsOverBuy(m_pEventList[iIndex]))
                    {
                        UIManager.Instance().OpenPopup(null, null, DataManager.Instance().GetGameText("Songpyeon_Alert2"), ePopupType.ePopup_Basic, ePopupButtonType.eOK);
                    }
                    else
                    {
                        m_iSelEventIndex = m_pEventList[iIndex].m_iEventIndex;
                        m_iSelGoodsIndex = m_pEventList[iIndex].m_iGoodsIndex;
                        m_iSelGoodsPrice = m_pEventList[iIndex].m_iPrice;

                        // Rewards from an earlier purchase are dropped so that a later success
                        // shows only new ones.
                        m_pRewardReceived.Clear();

                        string popupText = DataManager.Instance().GetGameText("PurchasePopup");
                        string strMsg = string.Empty;
                        // If the PurchasePopup text is missing, the confirm popup opens with an
                        // empty message.
                        if(popupText != null)
                        {
                            strMsg = string.Format(popupText, DataManager.Instance().GetGameText(m_pEventList[iIndex].m_sNameID));
                        }

                        OpenBuyPopup(strMsg);
                    }
                }
                return;
            }
        }
        // Only clicks that are neither named buttons nor panel buttons reach the base handler,
        // because panel buttons return above.
        base.OnClick(gs);
    }

    public void OpenBuyPopup(string sText)
    {
        // With no camera nothing opens. Otherwise every PriceLabel and Text label under the camera
        // is filled from the stored price and the given text.
        if(m_pBuyCamera != null)
        {
            m_pBuyCamera.gameObject.SetActive(true);
        }
        else
        {
            return;
        }
        UILabel[] pLabels = m_pBuyCamera.gameObject.GetComponentsInChildren<UILabel>(true);
        for(int i = 0; i < pLabels.Length; i++)
        {
            if(pLabels[i].name == "PriceLabel")
            {
                pLabels[i].text = m_iSelGoodsPrice.ToString();
            }
            else if(pLabels[i].name == "Text")
            {
                pLabels[i].text = sText;
            }
        }
    }

    public void OnPopupUIEventItemBuy(UIBase pUI, int iSel)
    {
    }

    /// <summary>
    /// A nonzero error only releases the wait flag. On success the flag is released when the
    /// rewards are shown, in OnAddItemInfo if the reward UI has to be created.
    /// </summary>
    public void OnEventItemBuy(short sError)
    {
        if(sError == 0)
        {
            // Refreshes the coin count and the bought-count labels after the purchase.
            Refresh();

            AcceptAllUI acceptUI = UIManager.Instance().GetUI("AcceptAllUI") as AcceptAllUI;
            if (acceptUI == null)
            {
                // When AcceptAllUI does not exist yet, it is created and OnAddItemInfo fills it
                // afterwards. m_pRewardReceived must therefore stay intact until that callback
                // runs.
                UIManager.Instance().AddUI("AcceptAllUI", OnAddItemInfo);
            }
            else 
            {
                if( m_pRewardReceived != null && m_pRewardReceived.Count > 0 ) 
                {
                    acceptUI.SetActive(true); 
                }

                m_bWaitServer = false;

                bool isLast = false;
                // Every reward is added, and only the final one carries the last-item flag. An
                // empty list adds nothing.
                for( int i=0;i<m_pRewardReceived.Count;++i ) {
                    isLast = false;
                    if(i == m_pRewardReceived.Count-1)
                    {
                        isLast = true;
                    }
                    acceptUI.AddItem( m_pRewardReceived[i] ,false ,isLast);
                }    

                // Emptied after handing over, so the same rewards are not shown again by a later
                // success.
                m_pRewardReceived.Clear();
            }  
             
            // Runs on every successful purchase, whichever reward path was taken above.
            LobbyUI lobbyUI = UIManager.Instance().GetUI("LobbyUI") as LobbyUI;
            if(lobbyUI != null)
            {
                lobbyUI.CheckNewIcon();
            }
        }
        else
        {
            m_bWaitServer = false;
        }
    }
    public void OnAddItemInfo(UIBase pUI, int iSel)
    {
        // The wait flag is cleared even when creation produced no UI. In that case the rewards
        // stay in the list until the next selection clears it.
        m_bWaitServer = false;
        if (pUI == null)
            return;

        ((AcceptAllUI)pUI).SetRewardAllCount( 1, DataManager.Instance().GetGameText("Hangawi_Shop_Title"),DataManager.Instance().GetGameText("PurchaseUI_BuyComplete"));

        // Same loop as in OnEventItemBuy, but the list is not emptied here. The next selection of
        // a good clears it.
        for( int i = 0; i < m_pRewardReceived.Count; ++i )
        {
            bool bIsLast = false;
            if(i == m_pRewardReceived.Count - 1)
            {
                bIsLast = true;
            }
            ((AcceptAllUI)pUI).AddItem( m_pRewardReceived[i], false, bIsLast);
        }
    }

    public override bool CloseUI()
    {
        // Closing works in two levels. If the confirm camera is showing, only it is hidden;
        // otherwise the whole UI is removed by name.
        if(m_pBuyCamera != null && m_pBuyCamera.gameObject.activeSelf == true)
        {
            m_pBuyCamera.gameObject.SetActive(false);
        }
        else
        {
            UIManager.Instance().RemoveUI("PurchaseEventUI");
        }
        
        return true;
    }
    
    public void Refresh()
    {
        m_pEventPanel.Refresh();

        UILabel[] pLabels = m_pParent.GetComponentsInChildren<UILabel>(true);
        {
            for(int i = 0; i < pLabels.Length; i++)
            {
                // 보유 수량
                if(pLabels[i].name == "LabelHaveNumber")
                {
                    pLabels[i].text = GetEventCoinCount().ToString();
                }
            }
        }

        int iMaxCount = ((m_pEventList.Count) / 4);
        if(m_pEventList.Count % 4 > 0)
        {
            iMaxCount++;
        }

        // Fills every page. The inner break stops at the end of the list, so on the last page only
        // the buttons that have an entry are updated.
        for(int i = 0; i < iMaxCount; i++)
        {
            PanelItemInfo pPanelInfo = m_pEventPanel.GetPanel(i);
            {
                for(int j = 0; j < 4; j++)
                {
                    if(i * 4 + j >= m_pEventList.Count)
                    {
                        break;
                    }

                    SettingUIInfo(pPanelInfo.pButtons[j].gameObject, m_pEventList[i * 4 + j]);
                }
            }
        }
    }
    
    public int GetEventCoinCount()
    {
        // Returns 0 when there is no record for the coin, including when the coin ID is 0.
        JCItemMaterial _sData = JCNetworkManager.Instance.GetItemMaterialInfo(m_iEventCoinTID);
        if(_sData != null)
        {
            return _sData.m_Count;
        }
        return 0;
    }

    // 구매 할 수 있는지 검사
    private bool IsOverBuy(EventData pData)
    {
        for(int i = 0; i < JCNetworkManager.Instance.m_pEventItemDataList.Count; i ++)
        {
            if(JCNetworkManager.Instance.m_pEventItemDataList[i].m_EventID == pData.m_iEventIndex )
            {
                for(int j = 0; j < JCNetworkManager.Instance.m_pEventItemDataList[i].m_Item.Length; j++)
                {
                    if(JCNetworkManager.Instance.m_pEventItemDataList[i].m_Item[j].m_ItemTID == pData.m_iGoodsIndex)
                    {
                        if(JCNetworkManager.Instance.m_pEventItemDataList[i].m_Item[j].m_ItemCount >= pData.m_iBuyCount)
                        {
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Uses the same lookup as IsOverBuy but returns the bought count, or 0 when there is no
    /// record.
    /// </summary>
    private int GetCurrBuyCount(EventData pData)
    {
        for(int i = 0; i < JCNetworkManager.Instance.m_pEventItemDataList.Count; i ++)
        {
            if(JCNetworkManager.Instance.m_pEventItemDataList[i].m_EventID == pData.m_iEventIndex )
            {
                for(int j = 0; j < JCNetworkManager.Instance.m_pEventItemDataList[i].m_Item.Length; j++)
                {
                    if(JCNetworkManager.Instance.m_pEventItemDataList[i].m_Item[j].m_ItemTID == pData.m_iGoodsIndex)
                    {
                        return JCNetworkManager.Instance.m_pEventItemDataList[i].m_Item[j].m_ItemCount;
                    }
                }
            }
        }
        return 0;
    }

    // UI에 아이템 정보 업데이트
    public void SettingUIInfo(GameObject gs, EventData pInfo)
    {
        if(gs == null || pInfo == null)
        {
            return;
        }

        UILabel[] pLabels = gs.GetComponentsInChildren<UILabel>(true);
        {
            for(int i = 0; i < pLabels.Length; i++)
            {
                // 아이템 이름
                if(pLabels[i].name == "NameLabel")
                {
                    pLabels[i].text = DataManager.Instance().GetGameText(pInfo.m_sNameID);
                }
                // 아이템 가격
                else if(pLabels[i].name == "PriceLabel")
                {
                    pLabels[i].text = pInfo.m_iPrice.ToString();                    
                }
                // 구매 한계 정보
                else if(pLabels[i].name == "LimitedLabel")
                {
                    // Shows the bought count against the limit, for example 2 and 3 formatted into
                    // the Hangawi_Text pattern. If that text is missing, the label keeps its old
                    // content.
                    string strText = DataManager.Instance().GetGameText("Hangawi_Text");
                    if(strText != null)
                    {
                        pLabels[i].text = string.Format(strText, GetCurrBuyCount(pInfo), pInfo.m_iBuyCount);
                    }
                }
            }
        }

        // 아이템 아이콘
        SetIconUI(pInfo.m_iItemTID, gs, 0, 0, 0, pInfo.m_iNumber);
    }
    
}
