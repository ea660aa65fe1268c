/*
 * Steps through DataManager's limit-item list and shows each eligible item in turn in the
 * LimitedEdition UI. Show resets the filter and cursor, then Next scans forward from m_iLimitIndex
 * for the next item whose type matches m_eType, whose level range (when set) holds the user's
 * level, and whose m_bOk is still true. The cursor and the current and previous items are static,
 * so progress is shared through the singleton. CheckUpdate clears m_bOk on a matched item so later
 * scans skip it. IsLast reports when the last Next call found nothing after an item had been
 * shown.
 */
using UnityEngine;

public class LimitedEditionMgr
{
    private static LimitedEditionMgr m_pInstance = new LimitedEditionMgr();

    /// <summary>
    /// Position just after the last shown item; Next resumes scanning here.
    /// </summary>
    private static int m_iLimitIndex = 0;

    private static LimitItemInfo m_pCurrItemInfo = null;
    private static LimitItemInfo m_pOldItemInfo = null;
    
    public ELimitShowtype     m_eType = ELimitShowtype.Normal;

    public bool m_bPurchaseUI = false;
    /// <summary>
    /// When false, Energy requests open PurchaseUI instead of limited items; Init sets it back to
    /// true.
    /// </summary>
    public bool m_bEnergyPopup = true;

    public static LimitedEditionMgr Instance()
    {
        return m_pInstance;
    }

    public void Init()
    {
        m_bEnergyPopup = true;
    }

    public void Show(ELimitShowtype eType, bool bPurchaseUI = false)
    {
        // With Energy popups off, PurchaseUI opens and the cursor and filter stay unchanged.
        if(eType == ELimitShowtype.Energy && m_bEnergyPopup == false)
        {
            UIManager.Instance().AddUI("PurchaseUI", OnPurchaseUI, 1);
            return;
        }
        
        m_eType = eType;
        m_iLimitIndex = 0;
        m_pOldItemInfo = null;
        
        m_bPurchaseUI = bPurchaseUI;
        
        Next();
    }

    public void Next()
    {
        // The previous result is kept so that the end of Next and IsLast can compare it with the
        // new one.
        m_pOldItemInfo = m_pCurrItemInfo;
        m_pCurrItemInfo = null;

        for (int i = m_iLimitIndex; i < DataManager.Instance().m_pLimitItemInfo.Count; i++)
        {
            LimitItemInfo item = DataManager.Instance().m_pLimitItemInfo[i];
            // Normal accepts only One (6) and Total (7), Energy only 5, and All any of the three;
            // for example, a type-5 item is skipped under Normal.
            if (m_eType == ELimitShowtype.Normal && item.m_iType != (int)ELimitType.ELimitType_One && item.m_iType != (int)ELimitType.ELimitType_Total)
            {
                continue;
            }

            if (m_eType == ELimitShowtype.Energy && item.m_iType != (int)ELimitType.ELimitType_Energy)
            {
                continue;
            }

            if(m_eType == ELimitShowtype.All && item.m_iType != (int)ELimitType.ELimitType_One && item.m_iType != (int)ELimitType.ELimitType_Total && item.m_iType != (int)ELimitType.ELimitType_Energy)
            {
                continue;
            }

            // A level range applies only when the max is above 0; with min 10 and max 20, only
            // levels 10 to 20 inclusive pass.
            if (item.m_iMaxLevel > 0)
            {
                if (JCNetworkManager.Instance.m_UserLevel < item.m_iMinLevel || JCNetworkManager.Instance.m_UserLevel > item.m_iMaxLevel)
                {
                    continue;
                }
            }

            // Items already cleared by CheckUpdate are skipped.
            if (item.m_bOk == false)
            {
                continue;
            }

            // The cursor moves past the found item so the next call continues after it.
            m_iLimitIndex = i + 1;
            m_pCurrItemInfo = DataManager.Instance().m_pLimitItemInfo[i];

            LimitedEdition ui = (LimitedEdition)UIManager.Instance().GetUI("LimitedEdition");
            // If the UI is not open, AddUI opens it and OnShow fills it with the current item;
            // otherwise the open UI is updated in place.
            if (ui == null)
            {
                UIManager.Instance().AddUI("LimitedEdition", OnShow, 0);
            }
            else
            {
                ui.SetData(m_pCurrItemInfo);
            }

            break;
        }

        // In Energy mode with popups off, this runs after the scan and returns before the
        // end-of-list handling.
        if (m_bEnergyPopup == false && m_eType == ELimitShowtype.Energy)
        {
            UIManager.Instance().AddUI("PurchaseUI", OnPurchaseUI, 1);
            return;
        }

        // The list ran out after showing an item, so the open UI receives null.
        if (m_pOldItemInfo != null && m_pCurrItemInfo == null)
        {
            LimitedEdition ui = (LimitedEdition)UIManager.Instance().GetUI("LimitedEdition");
            if (ui != null)
            {
                ui.SetData(m_pCurrItemInfo);
            }
        }
        else if (m_pOldItemInfo == null && m_pCurrItemInfo == null)
        {
            LimitedEdition ui = (LimitedEdition)UIManager.Instance().GetUI("LimitedEdition");
            if (ui != null)
            {
                ui.CloseUI();
            }
            else if (m_bPurchaseUI && m_eType == ELimitShowtype.Energy && Instance().m_bPurchaseUI == true)
            {
                UIManager.Instance().AddUI("PurchaseUI", OnPurchaseUI, 1);
            }
        }
    }

    public bool IsLast()
    {
        // True only right after a Next call that found nothing following a shown item.
        if(m_pOldItemInfo != null && m_pCurrItemInfo == null)
        {
            return true;
        }

        return false;
    }

    public void CheckUpdate(int iType, int iID)
    {
        for (int i = 0; i < DataManager.Instance().m_pLimitItemInfo.Count; i++)
        {
            LimitItemInfo item = DataManager.Instance().m_pLimitItemInfo[i];
            // Only the first item matching both type and id is marked; if none matches, nothing
            // changes.
            if (item.m_iType == iType && item.m_iID == iID)
            {
                item.m_bOk = false;
                if (Debug.isDebugBuild)
                {
					Debug.Log ("#################" + " " + i + ", " + item.m_iType + ", " + item.m_iID + ", " + item.m_bOk);
                }
                return;
            }
        }
    }

    /// <summary>
    /// Callback for AddUI that fills the newly opened LimitedEdition UI; it returns early when
    /// given null.
    /// </summary>
    public void OnShow(UIBase pBaseUI, int iSel)
    {
        LimitedEdition ui = (LimitedEdition)pBaseUI;
        if (ui == null)
        {
            return;
        }
        ui.SetData(m_pCurrItemInfo);
    }
    
    public void OnPurchaseUI(UIBase pUI, int iSel)
    {
        // Using as means a null or non-PurchaseUI argument is ignored; iSel is read as a
        // PurchaseUIType.
        PurchaseUI pPurchaseUI = pUI as PurchaseUI;
        if (pPurchaseUI == null)
        {
            return;
        }
        
        pPurchaseUI.RefreshPurchase((PurchaseUIType)iSel);
    }
}
