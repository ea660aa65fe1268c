/*
 * Drives the exploration screen, where two area panels (Info1 and Info2) each show up to three
 * active probe ships taken from the five-entry ship list in JCNetworkManager's explore data,
 * together with launch, search, continue and close buttons. Create binds the panels and labels;
 * InitUI and the status callback call Refresh to rebuild the slots and their layout; Update ticks
 * the slot timers, refreshes the ready/owned counter and runs the delayed close. Clicks send
 * server requests and open popups at the same time. Flags such as m_SearchError, m_bRecordLoadFail
 * and m_bExploreNetComplete pair each server reply with the matching popup callback, so a popup is
 * only shown once its data exists. Closing is deferred through m_nRemoveCount, and clicks are
 * ignored during the countdown.
 */
using System;
using System.IO;
using UnityEngine;
using LitJson;

public class ExploreUI : UIBase
{
    /// <summary>
    /// One entry per area panel: index 0 is bound from Info1 and index 1 from Info2. An entry stays
    /// null if its panel was not found, and Refresh and SetActive skip null entries.
    /// </summary>
    private ExploreBaseUIInfo[] m_pUIInfos = new ExploreBaseUIInfo[2];

    /// <summary>
    /// Explore-point price cached in Create. It is only used to fill ExploreCoinLabel in
    /// ChangeEnergyIcon.
    /// </summary>
    private PriceData m_pSearchPrice;
    /// <summary>
    /// Last search reply code, where 10 marks a request still pending. Callback_ExploreSerchUI
    /// hides the search popup for 10, shows it for ERR_OK and removes it for any other code.
    /// </summary>
    public short m_SearchError = 10;
    /// <summary>
    /// Area of the current search, 1 for Info1 and 2 for Info2. It is sent to the server and passed
    /// on to SearchPopupUI and ContinueUI.
    /// </summary>
    public short m_SearchIndex;
    /// <summary>
    /// False from a successful end-voyage reply until the following status reply succeeds.
    /// Callback_ExploreRewardUI keeps the reward popup hidden while it is false.
    /// </summary>
    private bool m_bExploreNetComplete;

    /// <summary>
    /// Number of owned ships (UID above zero), recounted by Update only while the count label
    /// exists. The explore button uses it to choose between the VIP popup and the no-ship popup.
    /// </summary>
    private int m_iNowShipCount;
    /// <summary>
    /// Close countdown in Update calls. CloseButton or CloseUI sets it to 5, the screen is removed
    /// on the fifth following Update, and OnClick ignores input while it is above zero.
    /// </summary>
    private int m_nRemoveCount;
    /// <summary>
    /// Set when the battle-record request fails. If ExploreRecordUI does not exist yet, the flag
    /// stays set so Callback_ExploreRecordUI removes that UI instead of just hiding it.
    /// </summary>
    public bool m_bRecordLoadFail = false;

    /// <summary>
    /// Set by OnClick when a slot that is still running is tapped, and read by Callback_ShipInfoUI.
    /// </summary>
    MyShipData m_SelectExploreShipDesc; // 정찰을 마치면 동작시키고자 하는 탐사정의 정보입니다.

    UILabel m_pShipCountLabel;


    public ExploreUI()
        : base()
    {
    }

    public override void Create()
    {
        base.Create();

        // Without a parent object nothing is bound, so the panels, price and label stay null and
        // the BGM is not switched.
        if (m_pParent == null)
        {
            return;
        }

        int i = 0;

        //UIpanel 찾아서 정보 세팅.
        UIPanel[] pPanels = m_pParent.GetComponentsInChildren<UIPanel>(true);
        for (i = 0; i < pPanels.Length; i++)
        {
            // Info1 fills entry 0 and Info2 fills entry 1; Refresh treats entry i as server area i
            // + 1.
            if (pPanels[i].name == "Info1")
            {
                SettingUIInfo(pPanels[i], 0);
            }
            if (pPanels[i].name == "Info2")
            {
                SettingUIInfo(pPanels[i], 1);
            }
        }

        m_pSearchPrice = DataManager.Instance().GetUserActionPrice(EUserActionType.EUserActionType_ExplorePoint, 0);

        //UILabel 찾아서 정보 세팅
        UILabel[] pLabels = m_pParent.GetComponentsInChildren<UILabel>(true);
        for (i = 0; i < pLabels.Length; i++)
        {
            if (pLabels[i].name == "ShipHoldLabel")
            {
                m_pShipCountLabel = pLabels[i];
            }
        }

        SoundManager.Instance().PlayBGM("EXPLORER");
    }

    public void SettingUIInfo(UIPanel pPanel, int iCount)
    {
        // Only indices 0 and 1 exist in m_pUIInfos, so other values and a null panel are ignored.
        if (pPanel == null || iCount < 0 || iCount >= 2)
        {
            return;
        }

        // An existing entry is reused, which keeps its ship slots if a panel is bound a second
        // time.
        if (m_pUIInfos[iCount] == null)
        {
            m_pUIInfos[iCount] = new ExploreBaseUIInfo();
        }

        Transform[] pObjs = pPanel.gameObject.GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < pObjs.Length; i++)
        {
            // Only the first object named ExploreNone under the panel is kept.
            if (pObjs[i].name == "ExploreNone")
            {
                m_pUIInfos[iCount].pExploreNone = pObjs[i].gameObject;
                break;
            }
        }

        UIButton[] pButtons = pPanel.gameObject.GetComponentsInChildren<UIButton>(true);
        for (int i = 0; i < pButtons.Length; i++)
        {
            if (pButtons[i].name == "ExploreButton")
            {
                m_pUIInfos[iCount].pExploreButton = pButtons[i];
                // The explore button's starting position becomes the center that Refresh lays the
                // row out around. It has to be read here, before Refresh moves the button.
                m_pUIInfos[iCount].vCenterPos = m_pUIInfos[iCount].pExploreButton.transform.localPosition;
            }
            else if (pButtons[i].name == "SearchButton")
            {
                m_pUIInfos[iCount].pSearchButton = pButtons[i];
            }
            else if (pButtons[i].name == "ContinueButton")
            {
                m_pUIInfos[iCount].pContinueButton = pButtons[i];
            }
            else if (pButtons[i].name == "ShipButton")
            {
                m_pUIInfos[iCount].pShipButton = pButtons[i];
            }
        }
    }

    public void Release_Slot(ExploreUIShopSlot pSlot)
    {
        // Destroys only the slot's button object; the slot instance itself is left to the caller.
        if (pSlot != null && pSlot.m_pShipButton != null)
        {
            UnityEngine.Object.Destroy(pSlot.m_pShipButton.gameObject);
        }
    }

    public override void InitUI()
    {
        base.InitUI();

        Refresh();
    }

    public void Refresh()
    {
        // Without explore data from the server there is nothing to show, so slots and buttons keep
        // their previous state.
        if (JCNetworkManager.Instance.m_pExploreMyData == null)
            return;

        int i = 0;
        int j = 0;

        // 우선 슬롯을 초기화.
        for (i = 0; i < 2; i++)
        {
            if (m_pUIInfos[i] == null)
                continue;

            // Every slot is hidden first, so any slot that is no longer matched below stays
            // hidden.
            for (j = 0; j < 3; j++)
            {
                if (m_pUIInfos[i].pShipSlot[j] != null)
                {
                    m_pUIInfos[i].pShipSlot[j].SetActive(false);
                }
            }

            // 해당 지역에 보유중인 탐사정 수.
            int iShipCount = 0;
            // Scans all five ship entries. A ship is shown in area i + 1 only if it has a UID and
            // its state is neither 0 nor Ready; at most three ships are taken per area, in list
            // order.
            for (j = 0; j < 5; j++)
            {
                //해당 지역에 보유중인 탐사정이 있나 확인.
                MyShipData pMyShipDesc = JCNetworkManager.Instance.m_pExploreMyData.m_ExploreShipDesc[j];
                if (pMyShipDesc.m_ShipUID > 0)
                {
                    if (pMyShipDesc.m_AreaType == (i + 1)
                        && iShipCount < 3
                        && pMyShipDesc.m_ShipState != 0
                        && pMyShipDesc.m_ShipState != (int)ExploreShipStatus.ExploreShipStatus_Ready)
                    {
                        // Slots are created the first time they are needed and reused on later
                        // refreshes. Copy builds each slot from the panel's ShipButton and the
                        // slot index.
                        if (m_pUIInfos[i].pShipSlot[iShipCount] == null)
                        {
                            m_pUIInfos[i].pShipSlot[iShipCount] = new ExploreUIShopSlot();
                            m_pUIInfos[i].pShipSlot[iShipCount].Copy(m_pUIInfos[i].pShipButton, iShipCount);
                        }

                        m_pUIInfos[i].pShipSlot[iShipCount].SetActive(true);
                        m_pUIInfos[i].pShipSlot[iShipCount].SettingData(pMyShipDesc);

                        iShipCount++;
                    }
                }
            }

            if (m_pUIInfos[i].pExploreNone != null)
            {
                if (iShipCount == 0)
                {
                    m_pUIInfos[i].pExploreNone.SetActive(true);
                }
                else
                {
                    m_pUIInfos[i].pExploreNone.SetActive(false);
                }
            }

            if (m_pUIInfos[i].pExploreButton != null)
            {
                // With three ships shown there is no room left, so the explore button is hidden.
                if (iShipCount == 3)
                {
                    m_pUIInfos[i].pExploreButton.gameObject.SetActive(false);
                }
                else
                {
                    m_pUIInfos[i].pExploreButton.gameObject.SetActive(true);
                }
            }

            if (m_pUIInfos[i].pSearchButton != null)
            {
                // Search and continue both need at least one ship shown in the area.
                if (iShipCount == 0)
                {
                    m_pUIInfos[i].pSearchButton.gameObject.SetActive(false);
                }
                else
                {
                    m_pUIInfos[i].pSearchButton.gameObject.SetActive(true);
                }
            }

            if (m_pUIInfos[i].pContinueButton != null)
            {
                if (iShipCount == 0)
                {
                    m_pUIInfos[i].pContinueButton.gameObject.SetActive(false);
                }
                else
                {
                    m_pUIInfos[i].pContinueButton.gameObject.SetActive(true);
                }
            }

            // Lays the row out around vCenterPos in steps of 92 and 184 units. With x = 0, one
            // ship puts the ship at -92 and the explore button at +92. Two ships give -184 and 0,
            // with the button at +184. With three ships, the third takes the hidden button's +184
            // place.
            if (iShipCount == 0)
            {
                m_pUIInfos[i].pExploreButton.transform.localPosition = m_pUIInfos[i].vCenterPos;
            }
            else if (iShipCount == 1)
            {
                m_pUIInfos[i].pShipSlot[0].m_pShipButton.transform.localPosition
                    = new Vector3(m_pUIInfos[i].vCenterPos.x - 92, m_pUIInfos[i].vCenterPos.y, 0);
                m_pUIInfos[i].pExploreButton.transform.localPosition
                    = new Vector3(m_pUIInfos[i].vCenterPos.x + 92, m_pUIInfos[i].vCenterPos.y, 0);
            }
            else
            {
                m_pUIInfos[i].pShipSlot[0].m_pShipButton.transform.localPosition
                    = new Vector3(m_pUIInfos[i].vCenterPos.x - 184, m_pUIInfos[i].vCenterPos.y, 0);
                m_pUIInfos[i].pShipSlot[1].m_pShipButton.transform.localPosition
                    = new Vector3(m_pUIInfos[i].vCenterPos.x, m_pUIInfos[i].vCenterPos.y, 0);
                m_pUIInfos[i].pExploreButton.transform.localPosition
                    = new Vector3(m_pUIInfos[i].vCenterPos.x + 184, m_pUIInfos[i].vCenterPos.y, 0);

                if (m_pUIInfos[i].pShipSlot[2] != null)
                {
                    m_pUIInfos[i].pShipSlot[2].m_pShipButton.transform.localPosition
                        = new Vector3(m_pUIInfos[i].vCenterPos.x + 184, m_pUIInfos[i].vCenterPos.y, 0);
                }
            }
        }
    }

    public override bool Update()
    {
        int i = 0;
        int j = 0;

        // Each existing slot's Updata runs on every call, whether the slot is active or not.
        for (i = 0; i < 2; i++)
        {
            for (j = 0; j < 3; j++)
            {
                if (m_pUIInfos[i].pShipSlot[j] != null)
                {
                    m_pUIInfos[i].pShipSlot[j].Updata();
                }
            }
        }

        //현재 정찰 가능 숫자 갱신.
        int iPossCount = 0;
        // Counts owned ships across both areas; for example, two Ready ships out of four owned
        // shows "2/4". m_iNowShipCount stays 0 when the label is missing.
        m_iNowShipCount = 0;
        if (m_pShipCountLabel != null)
        {
            for (j = 0; j < 5; j++)
            {
                //해당 지역에 보유중인 탐사정이 있나 확인.
                MyShipData pMyShipDesc = JCNetworkManager.Instance.m_pExploreMyData.m_ExploreShipDesc[j];
                if (pMyShipDesc.m_ShipUID > 0)
                {
                    if (pMyShipDesc.m_ShipState == (int)ExploreShipStatus.ExploreShipStatus_Ready)
                    {
                        iPossCount++;
                    }
                    m_iNowShipCount++;
                }
            }

            m_pShipCountLabel.text = iPossCount + "/" + m_iNowShipCount;
        }

        // On the fifth Update after a close request, the screen removes itself, reactivates the
        // lobby, restores the lobby BGM and returns false instead of true.
        if (m_nRemoveCount > 0)
        {
            m_nRemoveCount--;
            if (m_nRemoveCount <= 0)
            {
                UIManager.Instance().RemoveUI("ExploreUI");

                LobbyUI pLobbyUI = UIManager.Instance().GetUI("LobbyUI") as LobbyUI;
                if (pLobbyUI != null)
                {
                    pLobbyUI.SetActive(true);
                }

                SoundManager.Instance().PlayBGM("LOBBY");

                return false;
            }
        }

        return true;
    }
    public void ChangeEnergyIcon(bool bChang)
    {
        // Switches the shared currency display in ALLBG between explore coins (true) and energy
        // (false). SetActive(true) passes true and Release passes false.
        AllBGUI pAllBG = (AllBGUI)UIManager.Instance().GetUI("ALLBG");
        if (pAllBG == null)
            return;
        if (bChang)
        {
            pAllBG.SetPlayCoinLabel(E_PLAYCOINKIND.E_PLAYCOIN_EXPLORE);

            // Without the includeInactive flag, only active labels receive the cached search
            // price.
            UILabel[] pLabels = m_pParent.GetComponentsInChildren<UILabel>();
            for (int i = 0; i < pLabels.Length; i++)
            {
                if (pLabels[i].name == "ExploreCoinLabel")
                {
                    pLabels[i].text = string.Format("{0}", m_pSearchPrice.m_Amount);
                }
            }
        }
        else
        {
            pAllBG.SetPlayCoinLabel(E_PLAYCOINKIND.E_PLAYCOIN_ENERGY);
        }
    }

    public override void SetActive(bool bActive)
    {
        base.SetActive(bActive);

        if (bActive)
        {
            // Showing this screen hides the lobby; Update shows the lobby again after closing.
            LobbyUI pLobbyUI = UIManager.Instance().GetUI("LobbyUI") as LobbyUI;
            if (pLobbyUI != null && pLobbyUI.GetActive())
            {
                pLobbyUI.SetActive(false);
            }

            ChangeEnergyIcon(true);
        }

        // Slot effects follow visibility, both when the screen is shown and when it is hidden.
        for (int i = 0; i < 2; i++)
        {
            if (m_pUIInfos[i] == null)
                continue;

            for (int j = 0; j < 3; j++)
            {
                if (m_pUIInfos[i].pShipSlot[j] != null)
                {
                    m_pUIInfos[i].pShipSlot[j].EffectOnOff(bActive);
                }
            }
        }
    }

    // 탐사 선택에서 정찰기 선택창 콜백.
    public void Callback_ExplorePopupUI(UIBase pUi, int nSel)
    {
        if (pUi == null)
        {
            return;
        }

        ((ExplorePopupUI)pUi).Setting(nSel);
    }

    // 룰 설명 콜백.
    public void Callback_RuleUI(UIBase pUi, int nSel)
    {
        if (pUi == null)
        {
            return;
        }

        ((RuleUI)pUi).SettingMainUI(this);
    }
    public void OnContinueUI(UIBase pUI, int iSel)
    {
        // Tells the continue popup which area was searched, using the m_SearchIndex stored by
        // OnClickSearch.
        ContinueUI pCopyUI = pUI as ContinueUI;
        if (null != pCopyUI)
        {
            pCopyUI.SetExploreType(m_SearchIndex);
        }
    }

    // 탐색하기.
    public void OnClickSearch(GameObject gs, bool bContinue)
    {
        // The price is looked up again here rather than taken from m_pSearchPrice. The search is
        // sent only if the current explore points cover it; for example, a price of 3 with 2
        // points opens the shortage popup instead.
        PriceData pPrice = DataManager.Instance().GetUserActionPrice(EUserActionType.EUserActionType_ExplorePoint, 0);
        if (pPrice.m_Amount > JCNetworkManager.Instance.m_pExploreMyData.m_ExploreCurPoint)
        {
            UIManager.Instance().OpenPopup(null, null, string.Empty, ePopupType.ePopup_EnoughMoney, ePopupButtonType.eOKCancel, 2012, 0, string.Empty);
        }
        else
        {
            m_SearchError = 10;

            // The area comes from the parent panel's name: 1 for Info1, otherwise 2.
            if (gs.transform.parent.name == "Info1")
            {
                m_SearchIndex = 1;
            }
            else
            {
                m_SearchIndex = 2;
            }

            m_SearchError = 10;
            // The request goes out before the search popup is added. m_SearchError stays 10 until
            // JCRecvFunc_ExploreSearch stores the reply and re-runs Callback_ExploreSerchUI, so
            // the popup only becomes visible once the reply is ERR_OK.
            JCNetworkManager.Instance.SendExploreSearchReq(m_SearchIndex, new JCCallbackFunc(JCRecvFunc_ExploreSearch));
            UIManager.Instance().AddUI("SearchPopupUI", new UICallback(Callback_ExploreSerchUI), m_SearchIndex);
        }

        // ContinueButton additionally opens ContinueUI after the search handling above.
        if (bContinue)
        {
            UIManager.Instance().AddUI("ContinueUI", new UICallback(OnContinueUI), 0);
        }
    }

    public override void OnClick(GameObject gs)
    {
        // No input is handled once the close countdown has started.
        if (m_nRemoveCount > 0)
        {
            return;
        }

        int i = 0;

        switch (gs.name)
        {
            case "SearchButton":
                OnClickSearch(gs, false);
                break;
            case "CloseButton":
                m_nRemoveCount = 5;
                break;
            case "ContinueButton":
                OnClickSearch(gs, true);
                break;
            case "RuleButton":
                UIManager.Instance().AddUI("RuleUI", new UICallback(Callback_RuleUI), 0);
                break;
            case "ExploreButton":
                {
                    int iArea;
                    // The area index here is 0 for Info1 and 1 otherwise, unlike the 1 and 2 used
                    // for searches.
                    if (gs.transform.parent.name == "Info1")
                    {
                        iArea = 0;
                    }
                    else
                    {
                        iArea = 1;
                    }

                    bool bReady = false;
                    // Any one of the five entries in Ready state is enough to open the ship
                    // selection popup.
                    for (i = 0; i < 5; i++)
                    {
                        if (JCNetworkManager.Instance.m_pExploreMyData.m_ExploreShipDesc[i].m_ShipState == (int)ExploreShipStatus.ExploreShipStatus_Ready)
                        {
                            bReady = true;
                            break;
                        }
                    }

                    if (bReady == true)
                    {
                        UIManager.Instance().AddUI("ExplorePopupUI", new UICallback(Callback_ExplorePopupUI), iArea);
                    }
                    else if (m_iNowShipCount < 5)
                    {
                        string strText = DataManager.Instance().GetGameText("PurchaseUI_VIPUp_MoreShip");
                        UIManager.Instance().OpenPopup(PopupCallBack_Err_VipShortage, UICallback_Err_VipShortage, strText, ePopupType.ePopup_Basic, ePopupButtonType.eOKCancel, 0, 0, string.Empty);
                    }
                    else
                    {
                        UIManager.Instance().OpenPopup(null, null, DataManager.Instance().GetGameText("ExploreUI_PopupNoneShip"), ePopupType.ePopup_Basic, ePopupButtonType.eOK, 0, 0, string.Empty);
                    }
                }
                break;

            case "RecordButton":
                // Record data is reset before the request. Both the reply and the ExploreRecordUI
                // callback check m_pExploreRecord to tell whether data has arrived.
                JCNetworkManager.Instance.InitExploreBattleRecord();
                JCNetworkManager.Instance.SendExploreBattleRecordReq(1, Callback_SendExploreBattleRecordReq);
                UIManager.Instance().AddUI("ExploreRecordUI", new UICallback(Callback_ExploreRecordUI), 0);
                break;
            default:
                // Any other name is matched against the visible ship slot buttons by object
                // identity. A slot whose GetTime is at or below zero ends its voyage on the
                // server; a slot still running opens ShipInfoUI for that ship.
                for (int j = 0; j < 2; j++)
                {
                    if (m_pUIInfos[j] == null)
                        continue;

                    for (i = 0; i < 3; i++)
                    {
                        if (m_pUIInfos[j].pShipSlot[i] == null || m_pUIInfos[j].pShipSlot[i].m_pShipButton == null || !m_pUIInfos[j].pShipSlot[i].m_pShipButton.gameObject.activeSelf)
                            continue;

                        if (m_pUIInfos[j].pShipSlot[i].m_pShipButton.gameObject == gs)
                        {
                            if (m_pUIInfos[j].pShipSlot[i].GetTime() <= 0)
                            {
                                JCNetworkManager.Instance.SendExploreEndVoyageReq(m_pUIInfos[j].pShipSlot[i].m_ProbeShipDesc.m_ShipUID, Callback_SendExploreEndVoyageReq);
                            }
                            else
                            {
                                m_SelectExploreShipDesc = m_pUIInfos[j].pShipSlot[i].m_ProbeShipDesc;
                                UIManager.Instance().AddUI("ShipInfoUI", new UICallback(Callback_ShipInfoUI), 0);
                            }

                            // Stops scanning the current area at the matching slot; the outer loop
                            // still checks the other area.
                            break;
                        }
                    }
                }
                break;
        }
    }


    public void Callback_SendExploreBattleRecordReq(short sError)
    {
        // Handles the record reply, which may arrive before or after ExploreRecordUI's own
        // callback.
        ExploreRecordUI pExploreRecordUI = (ExploreRecordUI)UIManager.Instance().GetUI("ExploreRecordUI");

        // On error, if the record UI already exists it is removed at once and the flag cleared.
        // Otherwise m_bRecordLoadFail stays set, so Callback_ExploreRecordUI removes the UI when
        // it arrives.
        if (sError != (short)ErrorNumber.ERR_OK)
        {
            m_bRecordLoadFail = true;
            if (pExploreRecordUI != null)
            {
                UIManager.Instance().RemoveUI("ExploreRecordUI");
                m_bRecordLoadFail = false;
            }
            return;
        }

        if (JCNetworkManager.Instance.m_pExploreRecord == null)
        {
            m_bRecordLoadFail = true;
            if (pExploreRecordUI != null)
            {
                UIManager.Instance().RemoveUI("ExploreRecordUI");
                m_bRecordLoadFail = false;
            }
            return;
        }
        else
        {
            // With data present, the record UI is shown and filled; Callback_ExploreRecordUI may
            // have hidden it while it was waiting.
            if (pExploreRecordUI != null)
            {
                pExploreRecordUI.SetActive(true);
                pExploreRecordUI.Init();
                pExploreRecordUI.Callback_SendExploreBattleRecordReq(sError);
            }
        }
    }

    public void Callback_ExploreRecordUI(UIBase pUi, int nSel)
    {
        ExploreRecordUI pExploreRecordUI = (ExploreRecordUI)pUi;

        // With no data yet, the UI is removed if the reply has already failed. Otherwise it is
        // hidden until Callback_SendExploreBattleRecordReq shows it.
        if (JCNetworkManager.Instance.m_pExploreRecord == null)
        {
            if (m_bRecordLoadFail)
            {
                if (pUi != null)
                {
                    UIManager.Instance().RemoveUI("ExploreRecordUI");
                }
                m_bRecordLoadFail = false;
            }
            else
            {
                if (pUi != null)
                {
                    ((ExploreRecordUI)pUi).SetActive(false);
                }
            }
            return;
        }
        else
        {
            // The data has already arrived, so the UI is filled directly with an OK code.
            pExploreRecordUI.Init();
            pExploreRecordUI.Callback_SendExploreBattleRecordReq((short)ErrorNumber.ERR_OK);
        }
    }

    public void Callback_ShipInfoUI(UIBase pUi, int nSel)
    {
        ((ShipInfoUI)pUi).Setting(m_SelectExploreShipDesc);
    }

    public void Callback_SendExploreEndVoyageReq(short sError)
    {
        if (sError != (int)ErrorNumber.ERR_OK)
        {
            return;
        }
        // After a voyage ends, the reward popup is added and the status is requested again.
        // m_bExploreNetComplete keeps the popup hidden until that status reply succeeds.
        m_bExploreNetComplete = false;
        UIManager.Instance().AddUI("ExploreRewardUI", new UICallback(Callback_ExploreRewardUI), 0);
        JCNetworkManager.Instance.SendExploreStatusReq(new JCCallbackFunc(Callback_SendExploreStatusReq));
    }

    public void Callback_SendExploreStatusReq(short sError)
    {
        if (sError != (int)ErrorNumber.ERR_OK)
        {
            return;
        }
        // On a successful status reply, the reward popup is shown if it already exists, and
        // Refresh rebuilds the slots from the new status.
        m_bExploreNetComplete = true;

        ExploreRewardUI pExploreRewardUi = (ExploreRewardUI)UIManager.Instance().GetUI("ExploreRewardUI");
        if (pExploreRewardUi != null)
        {
            pExploreRewardUi.SetActive(true);
        }
        Refresh();
    }

    public void Callback_ExploreRewardUI(UIBase pUI, int iSel)
    {
        // This is the popup's side of the same hand-off. If the status reply came first the popup
        // stays visible, otherwise it waits hidden; in both cases the end-of-voyage reward is set.
        if (m_bExploreNetComplete == false)
        {
            ((ExploreRewardUI)pUI).SetActive(false);
        }
        else
        {
            ((ExploreRewardUI)pUI).SetActive(true);
        }
        ((ExploreRewardUI)pUI).SetReward(EExploreReward.E_EndReward);
    }

    //원정 검색중인 창.
    public void Callback_ExploreSerchUI(UIBase pUI, int iSel)
    {
        if (pUI == null)
        {
            return;
        }

        SearchPopupUI pCopyUI = pUI as SearchPopupUI;
        if (pCopyUI == null)
            return;
        
        // ERR_OK shows and fills the popup, the pending value 10 hides it until the reply arrives,
        // and any other code removes the popup by its panel name.
        if (m_SearchError == (int)ErrorNumber.ERR_OK)
        {
            if (!pCopyUI.GetActive())
            {
                pCopyUI.SetActive(true);
            }
            pCopyUI.Setting(m_SearchIndex);
        }
        else if (m_SearchError == 10)
        {
            pCopyUI.SetActive(false);
        }
        else
        {
            UIManager.Instance().RemoveUI(pCopyUI.m_strUIPanelName);
        }
    }

    public void JCRecvFunc_ExploreSearch(short sError)
    {
        // Stores the search reply code and replays the popup callback with the popup found by
        // name; the callback's null check returns early when no popup is passed.
        m_SearchError = sError;
        Callback_ExploreSerchUI(UIManager.Instance().GetUI("SearchPopupUI"), m_SearchIndex);
    }

    public void UICallback_Err_VipShortage(UIBase pUi, int nSel)
    {
        UILabel[] pLabels = pUi.GetParentUI().GetComponentsInChildren<UILabel>(true);
        for (int i = 0; i < pLabels.Length; i++)
        {
            // Relabels the popup's OK button: the label whose parent is PopupOKButton gets the VIP
            // info text.
            if (pLabels[i].transform.parent.name == "PopupOKButton")
            {
                pLabels[i].text = DataManager.Instance().GetGameText("PurchaseUI_VIPInfoView");
            }
        }
    }

    public void PopupCallBack_Err_VipShortage(bool bOK)
    {
        // Only OK opens PurchaseGemUI, and only if it is not already open.
        if (!bOK)
            return;

        PurchaseGemUI pPurchaseUI = (PurchaseGemUI)UIManager.Instance().GetUI("PurchaseGemUI");
        if (pPurchaseUI == null)
            UIManager.Instance().AddUI("PurchaseGemUI", new UICallback(UICallback_PurchaseGemUI), 7);
    }

    public void UICallback_PurchaseGemUI(UIBase pUi, int nSel)
    {
        if (pUi == null)
        {
            return;
        }
        VIPExpData pVipData = DataManager.Instance().GetVIPExpData(JCNetworkManager.Instance.m_VIPLevel);
        VIPExpData pTagetData;
        int IndexNum = 0;
        int VIPLevel = 0;
        // Searches upward from the current VIP level for the first level whose ship-count benefit
        // exceeds the current one. For example, if the current level 2 allows 3 ships, level 3
        // allows 3 and level 4 allows 4, the result is SettingVip(4). If the table ends first, the
        // purchase UI is removed. If 98 levels pass without a higher benefit, the current level +
        // 98 is used.
        for (IndexNum = 1; IndexNum < 99; IndexNum++)
        {
            VIPLevel = JCNetworkManager.Instance.m_VIPLevel + IndexNum;

            pTagetData = DataManager.Instance().GetVIPExpData(VIPLevel);

            if (pTagetData == null)
            {
                UIManager.Instance().RemoveUI("PurchaseGemUI");
                return;
            }

            if (pVipData.Benefit[(int)EVIPBenefitType.EVIPBenefitType_ShipCount] < pTagetData.Benefit[(int)EVIPBenefitType.EVIPBenefitType_ShipCount])
                break;
        }
        ((PurchaseGemUI)pUi).SettingVip(VIPLevel);
    }

    /// <summary>
    /// 뒤로 가기. 이미 제거 중이면 네를 반환하고, 아니면 제거를 예약한 뒤 기본 처리 결과를 반환.
    /// </summary>
    public override bool CloseUI()
    {
        if (m_nRemoveCount > 0)
        {
            return true;
        }

        m_nRemoveCount = 5;

        return base.CloseUI();
    }

    public override void Release()
    {
        // Restores the energy display before the slots' completion effects are destroyed.
        ChangeEnergyIcon(false);

        for (int j = 0; j < 2; j++)
        {
            for (int i = 0; i < 3; i++)
            {
                if (m_pUIInfos[j].pShipSlot[i] != null && m_pUIInfos[j].pShipSlot[i].m_pCompleteEffect != null)
                {
                    UIManager.Instance().Destroy2DEffect(m_pUIInfos[j].pShipSlot[i].m_pCompleteEffect);
                }
            }
        }

        base.Release();
    }
}
