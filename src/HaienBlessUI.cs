/*
 * Shows a package offer as either a purchase view or a mission list with rewards. Create finds the
 * buy camera, the mission camera and the list panel by child name, fills the list through Refresh,
 * then opens the buy view when the static m_pBillingInfo filled by GetPackageInfo is set and the
 * mission view otherwise. Refresh maps the first server mission entry onto each row's state
 * markers, and Update fills reward icons only when a row scrolls into view, tracked in m_bShowUI,
 * which Refresh reallocates. Purchase and reward-claim callbacks re-run Refresh and reset the
 * lobby marker through IsNew, which uses the static IsGet, GetMaxCount and GetMissionUseCount
 * completion checks.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class HaienBlessUI : UIBase
{
    /// <summary>
    /// Found by name in Create; while it stays null, SwitchCamera does nothing at all.
    /// </summary>
    private GameObject m_pBuyCamera			= null;
    private GameObject m_pMissionCamera		= null;

    /// <summary>
    /// One flag per list row, true if the row was inside the clip area on the previous Update; a
    /// change from false to true is what triggers SetItemIcon for that row.
    /// </summary>
    private bool[] m_bShowUI;

    /// <summary>
    /// Static so GetPackageInfo can fill it before any instance exists; non-null selects the buy
    /// view, the refund text and the price labels.
    /// </summary>
    public static BillingInfo m_pBillingInfo = null;
    public static UITextureInfo m_pHaienTex	= null;

    /// <summary>
    /// List of mission rows; row i is paired with the i-th MissionPackage in dictionary enumeration
    /// order, both here and in Update.
    /// </summary>
    public DragPanel m_MissionPanel			= new DragPanel();

    public override void Create()
    {
        base.Create();

        int i;
        // Passing true includes inactive children, so cameras that start hidden are still found;
        // the array also holds m_pParent itself.
        Transform[] pChild = m_pParent.GetComponentsInChildren<Transform>(true);
        for (i = 0; i < pChild.Length; i++)
        {
            if (pChild[i].name == "BuyCamera")
            {
                m_pBuyCamera = pChild[i].gameObject;
            }
            else if (pChild[i].name == "MissionCamera")
            {
                m_pMissionCamera = pChild[i].gameObject;
            }
            else if (pChild[i].name == "ListPanel")
            {
                m_MissionPanel.Create(pChild[i].gameObject);
                // Only one button kind is registered, so any row's RewardButton click reaches the
                // claim branch of OnClick.
                m_MissionPanel.SettingButtonCnt(1);
                m_MissionPanel.SettingButtonInfo(0, "RewardButton");
            }
        }

        // Runs before the camera switch so rows exist and m_bShowUI is sized before the first
        // Update; true selects the first-open scroll value.
        Refresh(true);

        // 정보가 있으면 구매 카메라
        // 정보가 없으면 미션 카메라
        if (m_pBillingInfo != null)
        {
            SwitchCamera(false);
        }
        else
        {
            SwitchCamera(true);
        }

        // 환불 규정 텍스트 셋팅
        if (m_pBillingInfo != null)
        {
            UILabel[] pLabel = m_pParent.GetComponentsInChildren<UILabel>(true);
            for (i = 0; i < pLabel.Length; i++)
            {
                if (pLabel[i].name == "Refund1Label")
                {
                    string strRefundMaxText			= string.Empty;
                    // A nonzero limit formats the text with max count, daily count and max count
                    // in that order; zero means purchases are unlimited. If the formatted text is
                    // missing, the label keeps whatever text it had.
                    if (0 != m_pBillingInfo.m_pLimitData.m_iMaxBuyCount)
                    {
                        strRefundMaxText = DataManager.Instance().GetGameText("RefundRegulation_03");
                        if(!string.IsNullOrEmpty(strRefundMaxText))
                        {
                            pLabel[i].text	= string.Format(strRefundMaxText, 
                                                            m_pBillingInfo.m_pLimitData.m_iMaxBuyCount,
                                                            m_pBillingInfo.m_pLimitData.m_iDayBuyCount,
                                                            m_pBillingInfo.m_pLimitData.m_iMaxBuyCount);
                        }
                    }
                    else
                    {
                        // 무한 구매가 가능합니다.
                        pLabel[i].text					= DataManager.Instance().GetGameText("Event_PopupText1");
                    }
                }
            }
        }
    }

    public static void GetPackageInfo()
    {
        // Both statics are cleared first, so every early return below leaves Create on the mission
        // view with no texture.
        m_pHaienTex							= null;
        m_pBillingInfo						= null;

        // 전역 패키지 보상 - 하이엔 축복이랑 못 겹침
        if (JCNetworkManager.Instance.m_pMissionPackageData != null)
        {
            // Existing server mission data means no package offer is looked up at all.
            return;
        }

        Dictionary<Int32, BillingInfo> pHashTable = DataManager.Instance().GetBillingInfoDic();
        if (pHashTable == null)
        {
            return;
        }

        // The first package-type entry whose market ID matches the current market wins; with
        // several matches, dictionary enumeration order decides which one.
        foreach (BillingInfo pData in pHashTable.Values)
        {
            if (pData.m_eActionType == EUserActionType.EUserActionType_Package &&
               (int)pData.m_MarketID == DataManager.Instance().m_MarketID)
            {
                m_pBillingInfo			= pData;
                break;
            }
        }

        // 하이엔 축복 관련 리소스는 받지 않은 상태
        if (m_pBillingInfo != null)
        {
            // Path is built from the lowercased language code, so a language value of "KO" loads
            // "haienbless_ko/haienbless1".
            m_pHaienTex					= UIManager.Instance().GetUITex("haienbless_" + DataManager.Instance().m_Language.ToLower() + "/haienbless1");
        }
    }

    /// <summary>
    /// True when no server mission data exists, so the lobby marker stays on while nothing is held.
    /// Otherwise true only when the current mission, picked by the 1-based m_Index, has state 0 and
    /// a value equal to its GetMaxCount; for example m_Index 3 is checked against the third
    /// enumerated MissionPackage.
    /// </summary>
    public static bool IsNew()
    {
        // OPEN_HAIEN_BLESS_CHECK
        // 있으면 열어서 볼 것
        if (JCNetworkManager.Instance.m_pMissionPackageData == null)
        {
            return true;
        }

        // The struct is zeroed field by field so it is fully assigned before Set is called on it.
        MISSION_PACKAGE_DATA pData;
        pData.m_Group				= 0;
        pData.m_Index				= 0;
        pData.m_Value				= 0;
        pData.m_State				= 0;

        // 값이 들어오면
        if (JCNetworkManager.Instance.m_pMissionPackageData != null &&
            JCNetworkManager.Instance.m_pMissionPackageData.Length >= 1 )
        {
            pData.Set(JCNetworkManager.Instance.m_pMissionPackageData[0]);

            Int32 i = 0;

            Dictionary<Int32, MissionPackage> pHashTable = DataManager.Instance().GetMissionPackageDic();
            if (pHashTable == null)
            {
                // A missing mission table means nothing can be complete, so the marker is off.
                return false;
            }

            foreach (MissionPackage pInfo in pHashTable.Values)
            {
                if (pData.m_Index == i + 1 &&
                    pData.m_State == 0 &&
                    IsGet(pInfo, pData.m_Value) == true)
                {
                    return true;
                }

                i++;
            }
        }

        return false;
    }

    /// 
    /// 카메라 교체
    /// 
    /// <param name="bMissionCamera">True : MissionCamera, False : BuyCamera</param>
    public void SwitchCamera(Boolean bMissionCamera)
    {
        // 카메라 설정
        if (m_pBuyCamera != null)
        {
            // Buy view: shows the camera, puts m_pHaienTex onto the first UITexture under it,
            // fills the price and shows the VAT label. This branch reads m_pBillingInfo without a
            // null check, and Create only takes it when that field is set.
            if (bMissionCamera == false)
            {
                // 구매
                m_pBuyCamera.SetActive(true);

                UITexture pTex = m_pBuyCamera.GetComponentInChildren<UITexture>();
                if (pTex != null)
                {
                    pTex.SetCustomTexture(m_pHaienTex);
                }

                UILabel[] pLabel = m_pBuyCamera.GetComponentsInChildren<UILabel>(true);
                for (int i = 0; i < pLabel.Length; i++)
                {
                    if (pLabel[i].name == "PriceLabel2")
                    {
                        // Outside Android and iOS the price string from the billing table is
                        // shown; on those two platforms the price comes from LineManager by
                        // product ID.
                        if(Application.platform != RuntimePlatform.Android && 
                           Application.platform != RuntimePlatform.IPhonePlayer)
                        {
                            pLabel[i].text = m_pBillingInfo.m_PriceString;
                        }
                        else
                        {
                            pLabel[i].text = LineManager.Instance().GetProductPrice(m_pBillingInfo.m_ProductID);
                        }
                    }
                    else if (pLabel[i].name == "VatLabel")
                    {
                        pLabel[i].gameObject.SetActive(true);
                    }
                }

                return;
            }
            else
            {
                // 미션
                m_pBuyCamera.SetActive(false);
            }
        }
    }

    public override void OnClick(GameObject gs)
    {
        if (gs == null)
        {
            return;
        }

        if (gs.name == "CloseButton")
        {
            CloseUI();
        }
        else if (gs.name == "VipBuyButton")
        {
            // The purchase result comes back through HaienBlessUI_PayResultCallBack, which treats
            // a null BillingInfo as no purchase.
            PayManager.Intance().Pay(m_pBillingInfo, HaienBlessUI_PayResultCallBack);
        }
        else
        {
            int main;
            int sub;
            // Any registered list button claims the reward of the current mission, whose group and
            // index come from the first server entry; which row was clicked (main, sub) does not
            // change the request.
            if (m_MissionPanel.GetButtonByGO(gs, out main, out sub))
            {
                JCNetworkManager.Instance.SendMissionPackageReceiveReq(OnGetMission, JCNetworkManager.Instance.m_pMissionPackageData[0].m_Group, JCNetworkManager.Instance.m_pMissionPackageData[0].m_Index);
            }
        }
    }

    /// <summary>
    /// A nonzero error code leaves the list and lobby marker unchanged; on success the rows are
    /// redrawn from the updated server data.
    /// </summary>
    public void OnGetMission(Int16 sError)
    {
        if (sError != 0)
        {
            return;
        }

        Refresh(false);
        SetLobbyNew();
    }

    /// <summary>
    /// After a successful purchase the view switches to the mission list and rows are redrawn, and
    /// the lobby marker is recomputed.
    /// </summary>
    private void HaienBlessUI_PayResultCallBack(BillingInfo pBillingInfo)
    {
        if (pBillingInfo == null)
        {
            return;
        }

        SwitchCamera(true);
        Refresh(false);
        SetLobbyNew();
    }

    public void SetLobbyNew()
    {
        // Lobby slot 32 is turned on or off to match IsNew.
        LobbyUI pLobbyUI = UIManager.Instance().GetUI("LobbyUI") as LobbyUI;
        if (pLobbyUI != null)
        {
            if (IsNew() == true)
            {
                pLobbyUI.CheckNewUI(32, true);
            }
            else
            {
                pLobbyUI.CheckNewUI(32, false);
            }
        }
    }

    public override Boolean CloseUI()
    {
        // The UI is removed by its registered name, so the name must match the one used when it
        // was added.
        UIManager.Instance().RemoveUI("HaienBlessUI");
        return true;
    }

    public override bool Update()
    {
        Int32 i = 0;
        if (m_MissionPanel == null)
        {
            return true;
        }

        // 스크롤 패널 업데이트
        m_MissionPanel.Update();

        // 데이터 받아서
        Dictionary<Int32, MissionPackage> pHashTable = DataManager.Instance().GetMissionPackageDic();
        if (pHashTable == null)
        {
            return true;
        }

        // i advances once per mission, so row i and the i-th MissionPackage stay paired as in
        // Refresh.
        foreach (MissionPackage pInfo in pHashTable.Values)
        {
            // 패널 사이즈, 위치 이런 걸 받아옴, 패널 내 오브젝트까지 받아오는 건 하부 컴포넌트로
            m_MissionPanel.GetPanel(i);
            if (m_MissionPanel == null)
            {
                return true;
            }

            PanelItemInfo pItem = m_MissionPanel.GetPanel(i);
            if (pItem == null)
            {
                continue;
            }

            // 화면 내에 있으면 클리핑 체크
            if (m_MissionPanel.IsClipIn(pItem.pPanelRootObj) == true)
            {
                if (m_bShowUI[i] == false)
                {
                    SetItemIcon(pItem.pPanelRootObj, pInfo);
                }

                m_bShowUI[i] = true;
            }
            else
            {
                m_bShowUI[i] = false;
            }

            i++;
        }

        return true;
    }

    public void Refresh(Boolean bFirst)
    {
        Dictionary<Int32, MissionPackage> pHashTable = DataManager.Instance().GetMissionPackageDic();
        if(pHashTable == null)
        {
            return;
        }

        // Resizes the row count to the mission count before the rows are filled.
        m_MissionPanel.ResetUICount(pHashTable.Count, true);

        Int32 i									= 0;

        MISSION_PACKAGE_DATA pData;
        pData.m_Group							= 0;
        pData.m_Index							= 0;
        pData.m_Value							= 0;
        pData.m_State							= 0;

        // 값이 들어오면
        if (JCNetworkManager.Instance.m_pMissionPackageData != null && 
            JCNetworkManager.Instance.m_pMissionPackageData.Length >= 1 )
        {
            pData.Set(JCNetworkManager.Instance.m_pMissionPackageData[0]);
        }

        Boolean bNoGet							= false;
        Boolean bGet							= false;
        Boolean bIng							= true;

        foreach (MissionPackage pInfo in pHashTable.Values)
        {
            PanelItemInfo pItem					= m_MissionPanel.GetPanel(i);
            if (pItem == null)
            {
                i++;
                continue;
            }

            // 미수락중
            if (pData.m_Index > i + 1)			{ bNoGet = true;    bGet = true;    bIng = false; }
            else    // 수락중
            {
                bNoGet = false; bGet = false;   bIng = false;

                // The current row shows Reward when its value equals the target and Ing otherwise;
                // state 1 sets bClear, which swaps either for Complete. With m_Index 2, a matching
                // value and state 0: row 1 Complete, row 2 Reward, later rows Wait.
                if (pData.m_Index == i + 1)
                {
                    if (IsGet(pInfo, pData.m_Value) == true)
                        bGet = true;
                    else
                        bIng = true;

                    // 보상 받기 가능 상태
                    if (pData.m_State == 1)
                    {
                        bNoGet = true;
                    }
                }
             }

            SetItemUI(pInfo, pItem.pPanelRootObj, bNoGet, bGet, bIng);

            i++;
        }

        // Reallocated after the resize so Update's indexes stay in range; all entries start false,
        // which makes Update redraw icons for every visible row.
        m_bShowUI								= new Boolean[m_MissionPanel.GetPanelCount()];
        // m_Index is 1-based, so m_Index - 1 is the zero-based current row; m_Index 0 or 1 gives a
        // position that SetScroll ignores.
        SetScroll(pData.m_Index - 1, bFirst);
    }

    public void SetScroll(Int32 iPos, Boolean bFirst)
    {
        if (iPos <= 0)
        {
            return;
        }

        GameObject pRootObj						= m_MissionPanel.GetParent();
        if (pRootObj == null)
        {
            return;
        }

        if (m_MissionPanel.m_pOwnerGrid == null)
        {
            return;
        }

        SpringPanel[] pSpringPanel				= pRootObj.GetComponentsInChildren<SpringPanel>();
        if (pSpringPanel == null || pSpringPanel.Length == 0)
        {
            return;
        }

        // Number of whole rows that fit in the clip area, using integer division: clip height 450
        // and cell height 100 give 4.
        Int32 iCell								= (Int32)m_MissionPanel.m_pOwnerPanel.clipRange.w / (Int32)m_MissionPanel.m_pOwnerGrid.cellHeight;
        Single fOffset							= 0;

        // Clamps so the last page is not scrolled past: with 10 rows, 4 visible and iPos 8, iPos
        // becomes 6 and the offset is the leftover clip height, 450 - 400 = 50.
        if (iPos >= m_MissionPanel.GetPanelCount() - iCell)
        {
            iPos								= m_MissionPanel.GetPanelCount() - iCell;
            fOffset								= m_MissionPanel.m_pOwnerPanel.clipRange.w - (iCell * m_MissionPanel.m_pOwnerGrid.cellHeight);
        }

        // Passed as SpringPanel.Begin's third argument: 100 on first open, 10 on later refreshes.
        Single fDuration						= 100;
        if (bFirst == false)
        {
            fDuration							= 10;
        }
        // Target y is -255 plus one cell height per row minus the leftover offset; iPos 2 with
        // cell height 100 and no offset gives -55.
        SpringPanel.Begin(pSpringPanel[0].gameObject, new Vector3(pSpringPanel[0].transform.localPosition.x, -255 + (iPos * m_MissionPanel.m_pOwnerGrid.cellHeight) - fOffset, 0), fDuration);
    }

    //--------------------------------------------------------------------------------------------------
    // 미션 완료 체크
    public static Boolean IsGet(MissionPackage pMission, Int32 iValue)
    {
        // SvrValue == ReqValue 이면 무조건 완료
        if (HaienBlessUI.GetMaxCount(pMission) == iValue)
            return true;

        // Only an exact match counts, so a value above the target returns false.
        return false;
    }

    // 리스트 보상 아이콘 셋팅
    public void SetItemIcon(GameObject pObj, MissionPackage pMission)
    {
        if (pObj == null || pMission == null)
            return;

        Transform[] pChild						= pObj.GetComponentsInChildren<Transform>(true);

        Int32 i = 0;
        Int32 j = 0;
        for (i = 0; i < pChild.Length; i++)
        {
            if (pChild[i] != null)
            {
                if (pObj != pChild[i].gameObject)
                {
                    // Children named Item1 to Item6 take slot j of the reward arrays, so j reaches
                    // at most 5; the row object itself is skipped.
                    for (j = 0; j < 6; j++)
                    {
                        if (pChild[i].name == "Item" + (j + 1))
                        {
                            SetItemUI(pChild[i].gameObject, pMission.m_iItemTID[j], pMission.m_iItemCount[j], pMission.m_MissionImg[j]);
                        }
                    }
                }
            }
        }
    }

    // 리스트 셋팅
    public void SetItemUI(MissionPackage pMission, GameObject pObj, Boolean bClear, Boolean bGet, Boolean bIng)
    {
        // bClear shows Complete; bGet without bClear shows Reward; bIng without bClear shows Ing;
        // Wait shows only when all three are false.
        if (pObj == null || pMission == null)
            return;

        Transform[] pChild						= pObj.GetComponentsInChildren<Transform>(true);

        Int32 i = 0;
        for (i = 0; i < pChild.Length; i++)
        {
            if (pChild[i] != null)
            {
                if (pObj != pChild[i].gameObject)
                {
                    if (pChild[i].name == "Reward")
                    {
                        if (bGet == true && bClear == false)
                        {
                            pChild[i].gameObject.SetActive(true);
                        }
                        else
                        {
                            pChild[i].gameObject.SetActive(false);
                        }
                    }
                    else if (pChild[i].name == "Complete")
                    {
                        if (bClear == true)
                        {
                            pChild[i].gameObject.SetActive(true);
                        }
                        else
                        {
                            pChild[i].gameObject.SetActive(false);
                        }
                    }
                    else if (pChild[i].name == "Ing")
                    {
                        if (bClear == false && bIng == true)
                        {
                            pChild[i].gameObject.SetActive(true);
                        }
                        else
                        {
                            pChild[i].gameObject.SetActive(false);
                        }
                    }
                    else if (pChild[i].name == "Wait")
                    {
                        if (bClear == false && bIng == false && bGet == false)
                        {
                            pChild[i].gameObject.SetActive(true);
                        }
                        else
                        {
                            pChild[i].gameObject.SetActive(false);
                        }
                    }
                    else if (pChild[i].name == "MissionTitleLabel")
                    {
                        UILabel pLabel = pChild[i].gameObject.GetComponent<UILabel>();
                        if (pLabel != null)
                        {
                            pLabel.text = pMission.m_MissionName;
                        }
                    }
                }
            }
        }
    }

    // 아이콘 셋팅
    public void SetItemUI(GameObject pObj, Int32 iTID, Int32 iCount, String strSpriteName)
    {
        if (pObj == null)
            return;

        // An item ID with no data hides the whole slot, which is how unused reward slots
        // disappear.
        ItemBase pItem = DataManager.Instance().GetItemData(iTID);
        if (pItem == null)
        {
            pObj.SetActive(false);
            return;
        }

        SetIconTip(iTID, pObj, iCount, 0.5f);   // 툴팁 처리
        pObj.SetActive(true);

        Transform[] pChild = pObj.GetComponentsInChildren<Transform>(true);

        Int32 i = 0;
        for (i = 0; i < pChild.Length; i++)
        {
            if (pChild[i].name == "ItemIcon")
            {
                // With a sprite name set, the generic item icon is hidden and the named sprite is
                // shown instead; with none, the icon is drawn and the sprite hidden.
                if (String.IsNullOrEmpty(strSpriteName))
                {
                    SetIconUI(pItem.iID, pChild[i].gameObject, 0, 0, 0, iCount, 1);
                }
                else
                {
                    pChild[i].gameObject.SetActive(false);
                }
            }
            else if (pChild[i].name == "ImgSprite")
            {
                UISprite pSprite = pChild[i].GetComponent<UISprite>();
                if (pSprite == null)
                    continue;

                if (String.IsNullOrEmpty(strSpriteName) == false)
                {
                    pSprite.gameObject.SetActive(true);
                    pSprite.spriteName = strSpriteName;
                    pSprite.bMakePixelPerfect = true;
                    pSprite.MakePixelPerfect();
                }
                else
                {
                    pSprite.gameObject.SetActive(false);
                }
            }
            else if (pChild[i].name == "ItemNameLabel")
            {
                UILabel pLabel = pChild[i].GetComponent<UILabel>();
                if (pLabel == null)
                    continue;

                pLabel.text = pItem.pItemName;
            }
            else if (pChild[i].name == "NumberLabel")
            {
                UILabel pLabel = pChild[i].GetComponent<UILabel>();
                if (pLabel == null)
                    continue;

                // Group 1 items with a count of 999 or more show "x 1"; item ID 2004 shows the
                // bare count; all others show "x" and the count.
                if (pItem.iItemGroup == 1 && iCount >= 999) {
                    pLabel.text = String.Format("x {0}", 1);
                } else if ( pItem.iID == 2004) {
                    pLabel.text = String.Format("{0}", iCount);
                } else {
                    pLabel.text = String.Format("x {0}", iCount);
                }
            }
        }
    }

    // 미션 진행 체크
    public static Int32 GetMaxCount(MissionPackage pMission)
    {
        if (pMission == null)
            return 0;

        // SpecialMissionType에서 체크하도록
        if (HaienBlessUI.GetMissionUseCount(pMission) == true)
        {
            // Counted missions use m_iReq[3] as the target value; any other type completes at 1,
            // so a StagePlay mission with m_iReq[0] of 2 is done when the server value reaches 1.
            return pMission.m_iReq[3];
        }

        // 나머지는 1로 체크
        return 1;
    }

    // SpecialMissionType에서
    // 유저데이터에 남은 count를 갖고 상속받아서 체크할건지 (return true)
    // 유저데이터에 완료 count를 갖고 상속받아서 체크할 건지 (return false)
    // 결정
    public static Boolean GetMissionUseCount(MissionPackage pMission)
    {
        if (pMission == null)
            return false;

        // StagePlay and StageLevel count only when m_iReq[0] is 1; every type not listed falls to
        // default and returns false, making its target 1.
        switch ((ESpecialMissionType)pMission.m_iMissionType)
        {
            case ESpecialMissionType.ESpecialMissionType_StagePlay:
                {
                    if (pMission.m_iReq[0] == 1)
                    {
                        return true;
                    }
                    return false;
                }

            case ESpecialMissionType.ESpecialMissionType_StageMonsterKill:
                {
                    return true;
                }

            case ESpecialMissionType.ESpecialMissionType_StageLevel:
                {
                    if (pMission.m_iReq[0] == 1)
                    {
                        return true;
                    }
                    return false;
                }

            case ESpecialMissionType.ESpecialMissionType_StageItem:
                {
                    return true;
                }

            case ESpecialMissionType.ESpecialMissionType_UserLevel:
                {
                    return false;
                }

            case ESpecialMissionType.ESpecialMissionType_RandomBox:
            case ESpecialMissionType.ESpecialMissionType_CashPoint:
            case ESpecialMissionType.ESpecialMissionType_GamePoint:
            case ESpecialMissionType.ESpecialMissionType_Post:
            case ESpecialMissionType.ESpecialMissionType_FriendGive:
            case ESpecialMissionType.ESpecialMissionType_FriendCount:
            case ESpecialMissionType.ESpecialMissionType_FriendHelp:
            case ESpecialMissionType.ESpecialMissionType_AchievementClear:
                {
                    return true;
                }
            case ESpecialMissionType.ESpecialMissionType_SpecialMissionClear:
                {
                    return false;
                }

            case ESpecialMissionType.ESpecialMissionType_EquipmentGet:
            case ESpecialMissionType.ESpecialMissionType_EquipmentProduce:
            case ESpecialMissionType.ESpecialMissionType_EquipmentDismantle:
            case ESpecialMissionType.ESpecialMissionType_EquipmentSell:
            case ESpecialMissionType.ESpecialMissionType_EquipmentWear:
            case ESpecialMissionType.ESpecialMissionType_UnEquipment:
            case ESpecialMissionType.ESpecialMissionType_EquipmentUpgrade:
            case ESpecialMissionType.ESpecialMissionType_EquipmentMagical:
            case ESpecialMissionType.ESpecialMissionType_EquipmentOptionChange:

            case ESpecialMissionType.ESpecialMissionType_GoldDungeon:
            case ESpecialMissionType.ESpecialMissionType_DailyDungeon:
            case ESpecialMissionType.ESpecialMissionType_Dungeon:

            case ESpecialMissionType.ESpecialMissionType_DailyConquestPlay:
            case ESpecialMissionType.ESpecialMissionType_DailyConquestPoint:
            case ESpecialMissionType.ESpecialMissionType_DailyConquestStore:

            case ESpecialMissionType.ESpecialMissionType_RaidPlay:
            case ESpecialMissionType.ESpecialMissionType_RaidPoint:
            case ESpecialMissionType.ESpecialMissionType_RaidStore:

            case ESpecialMissionType.ESpecialMissionType_ArenaPlay:
            case ESpecialMissionType.ESpecialMissionType_ArenaPoint:
            case ESpecialMissionType.ESpecialMissionType_ArenaStore:

            case ESpecialMissionType.ESpecialMissionType_ExploreVoyagePlay:
            case ESpecialMissionType.ESpecialMissionType_SearchExploreIsland:
  
            case ESpecialMissionType.ESpecialMissionType_GuildAttendance:

            case ESpecialMissionType.ESpecialMissionType_GuildWarPlay:
            case ESpecialMissionType.ESpecialMissionType_GuildPoint:
            case ESpecialMissionType.ESpecialMissionType_GuildStore:
                {
                    return true;
                }

            case ESpecialMissionType.ESpecialMissionType_SpecificCharacter:
            case ESpecialMissionType.ESpecialMissionType_CharacterRare:
                {
                    return false;
                }

            case ESpecialMissionType.ESpecialMissionType_CharacterUpgrade:
                {
                    return true;
                }

            case ESpecialMissionType.ESpecialMissionType_ExpPotion:
            case ESpecialMissionType.ESpecialMissionType_WearMaterial:
            case ESpecialMissionType.ESpecialMissionType_SkillUpgrade:
                {
                    return true;
                }

            default:
                {
                    return false;
                }
        }
    }
}
