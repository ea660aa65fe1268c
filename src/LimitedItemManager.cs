/*
 * Keeps the client-side display state for limited-time products, both single items and bundles of
 * up to four items. Setting wraps DataManager's item info into master lists once. The CheckUpdate
 * overloads refresh buy limits from purchase history and store expiry deadlines by TID. The Time*
 * methods and AllItemShow filter the master lists into view lists. ShowLimitedUI drops expired
 * entries and opens LimitedEdition, and its callback hands the view lists over and clears them.
 * TimeAttendUIClose, TimeMonthItem and TimeEnergyBuy set m_bView0 on each item they queue and skip
 * flagged items, so each item is queued at most once by them.
 */
using System;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Holds time-limit state for an item. bView false means the item is hidden, and i64RemineTime is
/// an absolute deadline in GetNowTicks units.
/// </summary>
public class LimitSeasonData
{
    public bool         bView;
    public long         i64RemineTime;
}

/// <summary>
/// 단일 상품 item 
/// </summary>
public class LimitItemData
{
    public LimitItemInfo    pData;
    //EMONTH_ITEM_TYPE.EMONTH_ITEM_TYPE_SINGLE 은 bView0만 쓸거임
    public bool             m_bView0;
    public bool             m_bView1;
    /// <summary>
    /// Stays null until CheckUpdate(TID, ...) matches this item, and GetSeasonData treats null as
    /// showable.
    /// </summary>
    public LimitSeasonData  pRemineTime;
}


/// <summary>
/// 월정액 item
/// </summary>
public class LimitMonthItemData
{    
    /// <summary>
    /// Holds the number of filled slots, copied from iItemCount. Loops that use it assume slots 0
    /// to iPackageCount-1 are non-null.
    /// </summary>
    public int                  iPackageCount;
    /// <summary>
    /// Points to the same object as the last slot matched by CheckUpdate(TID, ...), not to a copy.
    /// </summary>
    public LimitSeasonData      pRemineTime;
    //EMONTH_ITEM_TYPE.EMONTH_ITEM_TYPE_MONTH 
    public LimitItemData[]      pMonthItem = new LimitItemData[4];

}

/// <summary>
/// 댕팩 관리자
/// </summary>
public class LimitedItemManager
{

	////////////////////////////////////////////////////
	//------------------------------------------------
	//Static
	private	static		LimitedItemManager		 				m_Instance		= null;
    /// <summary>
    /// Created lazily on first call, and one instance is shared afterwards.
    /// </summary>
    public static LimitedItemManager Instance()
	{
		if(m_Instance == null)
		{
			m_Instance		= new LimitedItemManager();
		}
		return	m_Instance;
	}
    //------------------------------------------------
    ///////////////////////////////////////////////////

    //우리가 아는 아이템 정보
    List<LimitItemData> m_lstLimitSingleItemData = new List<LimitItemData>();        //단일아이템
    /// <summary>
    /// These master lists are filled only by Setting. The filters read them and set flags on their
    /// entries, but never remove entries.
    /// </summary>
    List<LimitMonthItemData> m_lstLimitMonthItemData = new List<LimitMonthItemData>();   //묶음 아이템


    /// <summary>
    /// Set by UICallback_LimitedEdition and cleared by LimitedEdtionRelease. OnBuyComplet acts only
    /// while it is non-null.
    /// </summary>
    LimitedEdition  m_pLimitedEdition;          //한정판 UI
    /// <summary>
    /// This name and the two fields below are stored by SettingNextUI and opened by
    /// LimitedEdtionRelease. ShowLimitedUI nulls the name, which cancels any pending next UI.
    /// </summary>
    string          m_pNextUIName;
    UICallback      m_pNextUICallback;
    int             m_iNextUISel;

    /// <summary>
    /// 한정판 UI에서 공유하는 리스트(너무 많은 덩치-_-)
    /// </summary>
    List<LimitItemData> m_lstViewSingleData = new List<LimitItemData>();        //단일아이템
    /// <summary>
    /// The view lists are filled by the Time* methods and AllItemShow, then pruned by
    /// SettingShowLimitedItem, then copied into LimitedEdition and cleared.
    /// </summary>
    List<LimitMonthItemData> m_lstViewMonthData = new List<LimitMonthItemData>();   //묶음 아이템

    /// <summary>
    /// ShowLimitedUI saves these so SettingShowLimitedItem can pass the plug to AddUI and report
    /// the result.
    /// </summary>
    int             m_iShowLimitedUIPlug;
    ShowLimitedUICallbackFunc m_pShowLimitedUICallbackFunc;


    /// <summary>
    /// Holds the iSel passed back by the LimitedEdition callback. TextureNotFound reads it as a
    /// LIMITEDADDUIID.
    /// </summary>
    public int      m_iPlug;

    //----------------------------------------------------------
    // Method
    public LimitedEdition GetLimitedEdition()
    {
        return m_pLimitedEdition;
    }

    //한정판 상품 리소스 다시 읽게 하기
    public void LimitedEdtionRelease()
    {
        //nextUIpopup
        if (!string.IsNullOrEmpty(m_pNextUIName))
        {
            // Opens the UI queued by SettingNextUI, if any, with its stored callback and
            // selection. The name is then cleared so it cannot open twice.
            UIManager.Instance().AddUI(m_pNextUIName, m_pNextUICallback, m_iNextUISel);
        }
        m_pNextUIName = string.Empty;
        m_pLimitedEdition = null;
    }
    

    //빌도드 씬에서 텍스쳐를 로드하지 못했을때...
    public void TextureNotFound()
    {
        LIMITEDADDUIID eID      = (LIMITEDADDUIID)m_iPlug;

        switch(eID)
        {
            case LIMITEDADDUIID.E_LOBBY:
            break;

            // Only the package shop context shows the no-item popup, and the lobby context does
            // nothing.
            case LIMITEDADDUIID.E_PACKAGESHOP:
            {
		        UIManager.Instance().OpenPopup(null, null, DataManager.Instance().GetGameText("Totalshop_popup_noitem"), ePopupType.ePopup_Basic, ePopupButtonType.eOK);
            }
            break;
        }
    }

    /// <summary>
    /// TID를 통해 무엇인지 확인
    /// </summary>
    public LimitItemData GetLimitItemData(BillingInfo pInfo)
    {
        // Matching compares BillingInfo references, not TIDs. Singles are searched first, then
        // every non-null bundle slot, and null is returned if nothing matches.
        for (int i = 0; i < m_lstLimitSingleItemData.Count; ++i)
        {
            if(null == m_lstLimitSingleItemData[i].pData.m_pBillingInfo)
            {
                continue;
            }
            if (m_lstLimitSingleItemData[i].pData.m_pBillingInfo == pInfo)
            {
                return m_lstLimitSingleItemData[i];
            }
        }
        for (int i = 0; i < m_lstLimitMonthItemData.Count; ++i)
        {
            if (m_lstLimitMonthItemData[i].pMonthItem == null)
            {
                continue;
            }
            for (int ii = 0; ii < m_lstLimitMonthItemData[i].pMonthItem.Length; ++ii)
            {
                if(null == m_lstLimitMonthItemData[i].pMonthItem[ii] || null == m_lstLimitMonthItemData[i].pMonthItem[ii].pData)
                {
                    continue;
                }
                if (null == m_lstLimitMonthItemData[i].pMonthItem[ii].pData.m_pBillingInfo)
                {
                    continue;
                }
                if (m_lstLimitMonthItemData[i].pMonthItem[ii].pData.m_pBillingInfo == pInfo)
                {
                    return m_lstLimitMonthItemData[i].pMonthItem[ii];
                }
            }
        }

        return null;
    }

    /// <summary>
    /// 처음에 한번만 설정(각 상품 타입 정보 넣기. 리스트에 매번 생성하긴 좀 번거러움으로)
    /// </summary>
	public void Setting()
	{
        //단일아이템 셋팅
        for(int i = 0 ; i < DataManager.Instance().m_LimitSIngleItemInfo.Count ; ++i)
        {
            // Each call appends new wrappers, so a second call would list every product twice.
            LimitItemData pTempData                             = new LimitItemData();
            pTempData.pData                                     = DataManager.Instance().m_LimitSIngleItemInfo[i];
            m_lstLimitSingleItemData.Add(pTempData);
        }

        //복합아이템 셋팅
        for (int i = 0; i < DataManager.Instance().m_LimitMonthItem.Count; ++i)
        {
            LimitMonthItemData pTempMonthData                   = new LimitMonthItemData();
            // Fills slots 0 to iItemCount-1. Unused slots stay null, which the null checks in
            // GetLimitItemData and CheckUpdate(TID, ...) allow for.
            for (int ii = 0; ii < DataManager.Instance().m_LimitMonthItem[i].iItemCount; ++ii)
            {
                pTempMonthData.pMonthItem[ii]                   = new LimitItemData();
                pTempMonthData.pMonthItem[ii].pData             = DataManager.Instance().m_LimitMonthItem[i].pMonthItem[ii];
            }

            pTempMonthData.iPackageCount = DataManager.Instance().m_LimitMonthItem[i].iItemCount;

            m_lstLimitMonthItemData.Add(pTempMonthData);
        }

	}

    /// <summary>
    /// 패킷 받으면 초기화 해주기..
    /// </summary>
    public void InitData()
    {
        // Clears only the view lists. The master lists and their m_bView0 flags are kept.
        m_lstViewSingleData.Clear();
        m_lstViewMonthData.Clear();
        
    }

    /// <summary>
    /// 갱신
    /// </summary>
	public void CheckUpdate(DB_BILLING_HISTORY_DATA pData)
	{
		// Updates every billing entry whose limit main and sub group equal the history record, so
		// several entries can change at once.
		foreach(BillingInfo pBillingData in DataManager.Instance().GetBillingInfoDic().Values)
		{
			if(pBillingData.m_pLimitData != null && 
				pBillingData.m_pLimitData.m_pMainID == pData.m_MainGroup && 
				pBillingData.m_pLimitData.m_iSubID == pData.m_SubGroup)
			{
				pBillingData.m_pLimitData.m_iDayBuyCount = pData.m_BuyCount;

				// m_bBuy is set only when a positive limit is reached. With max 3, a count of 3
				// marks the item bought and a count of 2 does not. A max of 0 never marks it.
				if(pBillingData.m_pLimitData.m_iDayBuyCount >= pBillingData.m_pLimitData.m_iMaxBuyCount && pBillingData.m_pLimitData.m_iMaxBuyCount > 0)
				{
					pBillingData.m_pLimitData.m_bBuy = true;
				}
				else
				{
					pBillingData.m_pLimitData.m_bBuy = false;
				}
			}
		}
	}


    /// <summary>
    /// TID를 기준으로 잔여시간을 재계산 후 리스트 재정리.
    /// </summary>
	public void CheckUpdate(int TID, long iRemineTime)
	{
        //단일아이템
        for (int i = 0; i < m_lstLimitSingleItemData.Count; ++i)
        {
            if (m_lstLimitSingleItemData[i].pData.m_pBillingInfo.m_TID == TID)
            {
                // A new LimitSeasonData replaces the old one on each match, so earlier state is
                // not carried over.
                m_lstLimitSingleItemData[i].pRemineTime                 = new LimitSeasonData();

                if (iRemineTime <= 0)
                {
                    m_lstLimitSingleItemData[i].pRemineTime.bView       = false;
                }
                else
                {
                    m_lstLimitSingleItemData[i].pRemineTime.bView       = true;
                    // Turns the relative remaining time into an absolute deadline. For example,
                    // 600 remaining at now 1000 stores 1600.
                    m_lstLimitSingleItemData[i].pRemineTime.i64RemineTime = iRemineTime + JCNetworkManager.Instance.GetNowTicks();
                }
            }
        }

        //복합아이템
        for (int i = 0; i < m_lstLimitMonthItemData.Count; ++i)
        {
            // This loop walks all four array slots with null checks instead of stopping at
            // iPackageCount.
            for (int ii = 0; ii < m_lstLimitMonthItemData[i].pMonthItem.Length; ++ii)
            {
                if (null == m_lstLimitMonthItemData[i].pMonthItem[ii] || null == m_lstLimitMonthItemData[i].pMonthItem[ii].pData)
                {
                    continue;
                }

                if (m_lstLimitMonthItemData[i].pMonthItem[ii].pData.m_pBillingInfo.m_TID == TID)
                {
                    m_lstLimitMonthItemData[i].pMonthItem[ii].pRemineTime = new LimitSeasonData();

                    if (iRemineTime <= 0)
                    {
                        m_lstLimitMonthItemData[i].pMonthItem[ii].pRemineTime.bView = false;
                    }
                    else
                    {
                        m_lstLimitMonthItemData[i].pMonthItem[ii].pRemineTime.bView = true;
                        m_lstLimitMonthItemData[i].pMonthItem[ii].pRemineTime.i64RemineTime = iRemineTime + JCNetworkManager.Instance.GetNowTicks();
                    }

                    // The bundle shares the slot's object. If several slots match the TID, the
                    // last one wins.
                    m_lstLimitMonthItemData[i].pRemineTime = m_lstLimitMonthItemData[i].pMonthItem[ii].pRemineTime;
                }
            }
        }	
	}

    /// <summary>
    /// 한정판 구매 창 닫힘 처리 콜백 함수.
    /// </summary>
    public void UICallback_LimitedEdition(UIBase pUi, int iSel)
    {
        LimitedEdition pLobby = pUi as LimitedEdition;
        if (pLobby == null)
        {
            return;
        }

        //리스트에 담긴것을 한정판으로 넘김
        pLobby.AddLimitItemInfo(m_lstViewSingleData.ToArray(), m_lstViewMonthData.ToArray());

        // The selection value returned by the UI becomes the plug that TextureNotFound reads.
        m_iPlug = iSel;

        m_lstViewSingleData.Clear();
        m_lstViewMonthData.Clear();

        //로비가 켜지고 셋팅이 되면 숨김.
		PurchaseUI pPurchaseUI = UIManager.Instance().GetUI("PurchaseUI") as PurchaseUI;
        if (pPurchaseUI != null)
        {
            pPurchaseUI.SetActive(false);
        }
        //no close
        m_pLimitedEdition = pLobby;
        // The reference is kept and the UI only hidden, so OnBuyComplet can advance it and
        // LimitedEdtionRelease can let it go.
        pLobby.SetActive(false);
    }

    /// <summary>
    /// 구매 성공시.
    /// </summary>
    public void OnBuyComplet(LimitItemData pItemData)
    {
        // The item argument is not used. The held LimitedEdition just moves to its next item.
        if (m_pLimitedEdition != null)
        {
            m_pLimitedEdition.NextItem();
        }
    }


    public void SettingNextUI(string pNextUIName, UICallback pUiCallback, int iSel)
    {
        m_pNextUIName = pNextUIName;
        m_pNextUICallback = pUiCallback;
        m_iNextUISel = iSel;
    }


    /// <summary>
    /// 보여지는 한정판이 있는가?
    /// </summary>
    public bool IsShowLimitedUI()
    {
        // Only checks that the lists are non-empty and does not prune expired entries, so
        // ShowLimitedUI can still open nothing after this returns true.
        if ((m_lstViewSingleData != null && m_lstViewSingleData.Count > 0) || 
             m_lstViewMonthData != null && m_lstViewMonthData.Count > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 보여질수 있는 한정상품이 있을경우 한정판 UI 생성
    /// </summary>
    public void ShowLimitedUI(ShowLimitedUICallbackFunc pFunc = null, int iPlug = 0)
    {
        // Any next UI queued earlier is dropped once a show is requested.
        m_pNextUIName = null;

        if((m_lstViewSingleData != null && m_lstViewSingleData.Count > 0) || 
            m_lstViewMonthData != null && m_lstViewMonthData.Count > 0)
        {
            m_iShowLimitedUIPlug = iPlug;
            m_pShowLimitedUICallbackFunc = pFunc;
            SettingShowLimitedItem();
        }
        else
        {
            if (pFunc != null)
            {
                // With nothing queued, the caller is told false at once and no UI is created.
                pFunc(false);
            }
        }
    }

    void SettingShowLimitedItem()
    {
        // Iterates a snapshot so entries can be removed from the live list during the loop.
        LimitItemData[] pArrySingle = m_lstViewSingleData.ToArray();
        if (pArrySingle != null)
        {
            for (int i = 0; i < pArrySingle.Length; i++)
            {
                if (!GetSeasonData(pArrySingle[i].pRemineTime))
                {
                    m_lstViewSingleData.Remove(pArrySingle[i]);
                }
            }
        }
        LimitMonthItemData[] pArryMonth = m_lstViewMonthData.ToArray();
        if (pArryMonth != null)
        {
            for (int i = 0; i < pArryMonth.Length; i++)
            {
                // Bundles are judged by their shared pRemineTime, which comes from the last
                // matched slot.
                if (!GetSeasonData(pArryMonth[i].pRemineTime))
                {
                    m_lstViewMonthData.Remove(pArryMonth[i]);
                }
            }
        }


        if ((m_lstViewSingleData != null && m_lstViewSingleData.Count > 0) ||
             m_lstViewMonthData != null && m_lstViewMonthData.Count > 0)
        {
            // The plug goes through AddUI as the selection and comes back as iSel in
            // UICallback_LimitedEdition.
            UIManager.Instance().AddUI("LimitedEdition", new UICallback(UICallback_LimitedEdition), m_iShowLimitedUIPlug);
            if (m_pShowLimitedUICallbackFunc != null)
            {
                m_pShowLimitedUICallbackFunc(true);
            }
        }
        else
        {

            if (m_pShowLimitedUICallbackFunc != null)
            {
                m_pShowLimitedUICallbackFunc(false);
            }
        }
    }
    

    /// <summary>
    /// Returns true when the item may still be shown. Null means no time data and returns true,
    /// bView false returns false, and a deadline whose remaining time is 0 or less returns false.
    /// </summary>
    public bool GetSeasonData(LimitSeasonData pData)
    {
        if (pData == null)
        {
            return true;
        }

        if (!pData.bView)
        {//시즌 마감시간이 없는 판매 상품 
            return false;
        }


        if (DataManager.Instance().GetRemainTime(pData.i64RemineTime) <= 0)
        {
            return false;
        }

        return true;
    }


    /// <summary>
    /// 로비 시점: 출석체크 이펙트가 사라졌을때..
    /// </summary>
    public void TimeAttendUIClose()
    {
        // Queues single items other than energy-popup items, skipping ones already bought, already
        // flagged, without a back texture, or outside the level range. Each queued item is
        // flagged, the list is sorted, and then bundles are evaluated.
        m_lstViewSingleData.Clear();
        for(int i = 0 ; i < m_lstLimitSingleItemData.Count ; ++i)
        {
            if (m_lstLimitSingleItemData[i].pData.m_pBillingInfo.m_eActionType == EUserActionType.EUserActionType_Popup_Energy)
            {
                continue;
            }

            if(m_lstLimitSingleItemData[i].pData.m_bBuy == true)
            {//이미 구매한경우 보지마셈.
                continue;
            }

            if (m_lstLimitSingleItemData[i].m_bView0)
            {
                continue;
            }

            if(string.IsNullOrEmpty(m_lstLimitSingleItemData[i].pData.m_pBillingInfo.m_pBackTextureID))
            {
                continue;
            }

            if (CheckLimitedLevel(m_lstLimitSingleItemData[i].pData))
            {
                m_lstLimitSingleItemData[i].m_bView0 = true;
                m_lstViewSingleData.Add(m_lstLimitSingleItemData[i]);
            }
        }

        if(m_lstViewSingleData != null && m_lstViewSingleData.Count > 0)
        {
            m_lstViewSingleData.Sort(SortDisplay);
        }

        TimeMonthItem();
    }

    public bool CheckLimitedLevel(LimitItemInfo pInfo)
    {
        // Minimum and maximum both 0 means no level limit; otherwise the check is an inclusive
        // range. With min 10 and max 20, level 20 passes and level 21 fails.
        if ((pInfo.m_pBillingInfo.m_iMinLevel == 0 && pInfo.m_pBillingInfo.m_iMaxLevel == 0) ||
                     (pInfo.m_pBillingInfo.m_iMinLevel <= JCNetworkManager.Instance.m_UserLevel && pInfo.m_pBillingInfo.m_iMaxLevel >= JCNetworkManager.Instance.m_UserLevel))
        {
            return true;
        }

        return false;
    }

    public void TimeMonthItem()
    {
        m_lstViewMonthData.Clear();

        // bStat1 marks a disqualifying slot and bStat2 marks an unbought slot. A bundle is queued
        // only if no slot disqualifies and at least one slot is unbought. Slots bought and
        // unbought queue it, all bought does not, and a bad third slot stops the loop and clears
        // bStat2.
        bool bStat1 = false;
        bool bStat2 = false;

        for (int i = 0; i < m_lstLimitMonthItemData.Count; ++i)
        {
            bStat1 = false;
            bStat2 = false;

            for (int ii = 0; ii < m_lstLimitMonthItemData[i].iPackageCount; ++ii)
            {
                if (m_lstLimitMonthItemData[i].pMonthItem[ii].m_bView0)
                {
                    bStat1 = true;
                }
                else if (string.IsNullOrEmpty(m_lstLimitMonthItemData[i].pMonthItem[ii].pData.m_pBillingInfo.m_pBackTextureID))
                {
                    bStat1 = true;
                }
                else if (!CheckLimitedLevel(m_lstLimitMonthItemData[i].pMonthItem[ii].pData))
                {//MaxLevel <> MinLevel <> 현재 레벨
                    bStat1 = true;
                }
                else if (m_lstLimitMonthItemData[i].pMonthItem[ii].pData.m_bBuy == false)
                {
                    bStat2 = true;
                }

                if (bStat1 == true)
                {
                    bStat2 = false;
                    break;
                }
            }

            if (bStat2 == true)
            {                
                for (int ii = 0; ii < m_lstLimitMonthItemData[i].iPackageCount; ++ii)
                {
                    // Flagging every slot makes later TimeMonthItem calls reject this bundle at
                    // its first slot.
                    m_lstLimitMonthItemData[i].pMonthItem[ii].m_bView0 = true;
                }
                m_lstViewMonthData.Add(m_lstLimitMonthItemData[i]);
            }
        }

        if(m_lstViewMonthData != null && m_lstViewMonthData.Count > 0)
        {
            m_lstViewMonthData.Sort(SortDisplay);
        }
    }

    /// <summary>
    /// 리스트에 포함되어있다면 열수 있는 조건을 모두 충족한 상태.
    /// </summary>
    public void AllItemShow()
    {
        // Applies the same bought, texture and level filters as TimeAttendUIClose and
        // TimeMonthItem, but ignores m_bView0 and the energy action type and sets no flags.
        m_lstViewSingleData.Clear();
        m_lstViewMonthData.Clear();

        for (int i = 0; i < m_lstLimitSingleItemData.Count; ++i)
        {
            if (m_lstLimitSingleItemData[i].pData.m_bBuy == true)
            {//이미 구매한경우 보지마셈.
                continue;
            }

            if(string.IsNullOrEmpty(m_lstLimitSingleItemData[i].pData.m_pBillingInfo.m_pBackTextureID))
            {
                continue;
            }

            if (CheckLimitedLevel(m_lstLimitSingleItemData[i].pData))
            {
                m_lstViewSingleData.Add(m_lstLimitSingleItemData[i]);
            }
        }


        bool bStat1 = false;
        bool bStat2 = false;
        for (int i = 0; i < m_lstLimitMonthItemData.Count; ++i)
        {
            bStat1 = false;
            bStat2 = false;

            for (int ii = 0; ii < m_lstLimitMonthItemData[i].iPackageCount; ++ii)
            {
                if (string.IsNullOrEmpty(m_lstLimitMonthItemData[i].pMonthItem[ii].pData.m_pBillingInfo.m_pBackTextureID))
                {
                    bStat1 = true;
                }
                else if (!CheckLimitedLevel(m_lstLimitMonthItemData[i].pMonthItem[ii].pData))
                {//MaxLevel <> MinLevel <> 현재 레벨
                    bStat1 = true;
                }
                else if (m_lstLimitMonthItemData[i].pMonthItem[ii].pData.m_bBuy == false)
                {
                    bStat2 = true;
                }

                if (bStat1 == true)
                {
                    bStat2 = false;
                    break;
                }
            }

            if (bStat2 == true)
            {
                m_lstViewMonthData.Add(m_lstLimitMonthItemData[i]);
            }
        }

        if (m_lstViewSingleData != null && m_lstViewSingleData.Count > 0)
        {
            m_lstViewSingleData.Sort(SortDisplay);
        }

        if (m_lstViewMonthData != null && m_lstViewMonthData.Count > 0)
        {
            m_lstViewMonthData.Sort(SortDisplay);
        }
    }

    /// <summary>
    /// Sorts ascending by DisplayID. An entry missing its item info compares equal to everything.
    /// </summary>
    int SortDisplay(LimitItemData pDest, LimitItemData pSour)
    {
        if (null == pDest || null == pDest.pData || null == pDest.pData.m_pBillingInfo)
        {
            return 0;
        }
        else if (null == pSour || null == pSour.pData || null == pSour.pData.m_pBillingInfo)
        {
            return 0;
        }
        else
        {
            return pDest.pData.m_pBillingInfo.m_DisplayID.CompareTo(pSour.pData.m_pBillingInfo.m_DisplayID);
        }
    }

    /// <summary>
    /// Bundles are ordered by the DisplayID of slot 0 only.
    /// </summary>
    int SortDisplay(LimitMonthItemData pDest, LimitMonthItemData pSour)
    {
        if (null == pDest || null == pDest.pMonthItem[0] || null == pDest.pMonthItem[0].pData || null == pDest.pMonthItem[0].pData.m_pBillingInfo)
        {
            return 0;
        }
        else if (null == pSour || null == pSour.pMonthItem[0] || null == pSour.pMonthItem[0].pData || null == pSour.pMonthItem[0].pData.m_pBillingInfo)
        {
            return 0;
        }
        else
        {
            return pDest.pMonthItem[0].pData.m_pBillingInfo.m_DisplayID.CompareTo(pSour.pMonthItem[0].pData.m_pBillingInfo.m_DisplayID);
        }
    }

    /// <summary>
    /// 로비 시점:로비의 EUIMODE_LOBBY _IN의 끝에.
    /// </summary>
    public void TimeLobbyUIIn()
    {
       // Entering the lobby runs the same selection as the attendance close.
       TimeAttendUIClose();
    }

    /// <summary>
    /// EIDState.TSTATE_ENERGY_BUY의(에너지 구매 팝업) 마지막에.
    /// </summary>
    public void TimeEnergyBuy()
    {
        m_lstViewSingleData.Clear();
        m_lstViewMonthData.Clear();

        //월정액 상품은 에너지 타입이 없어.....
        for (int i = 0; i < m_lstLimitSingleItemData.Count; ++i)
        {
            // Only energy-popup single items qualify here, and the bundle list is left empty.
            if (m_lstLimitSingleItemData[i].pData.m_pBillingInfo.m_eActionType != EUserActionType.EUserActionType_Popup_Energy)
            {
                continue;
            }

            if (m_lstLimitSingleItemData[i].pData.m_bBuy == true)
            {//이미 구매한경우 보지마셈.
                continue;
            }

            if(string.IsNullOrEmpty(m_lstLimitSingleItemData[i].pData.m_pBillingInfo.m_pBackTextureID))
            {
                continue;
            }

            if (m_lstLimitSingleItemData[i].m_bView0)
            {
                continue;
            }

            if (CheckLimitedLevel(m_lstLimitSingleItemData[i].pData))
            {
                m_lstLimitSingleItemData[i].m_bView0 = true;
                m_lstViewSingleData.Add(m_lstLimitSingleItemData[i]);
            }
        }

        if (m_lstViewSingleData != null && m_lstViewSingleData.Count > 0)
        {
            m_lstViewSingleData.Sort(SortDisplay);
        }
    }

    /// <summary>
    /// 게임 패배시
    /// </summary>
    public void TimeGameDefeat()
    {
        // After a defeat both view lists are emptied, so a later ShowLimitedUI opens nothing until
        // a Time* method refills them.
        m_lstViewSingleData.Clear();
        m_lstViewMonthData.Clear();
    }
}
