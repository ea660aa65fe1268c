/*
 * Lays out the last sky tower payout as item icons. Create finds the template button ItemButton1
 * and calls Refresh, which reuses the template for the first item and clones it beside itself for
 * each further item. CloseUI removes the popup, refreshes the top points and tells the tower
 * screen to open, show the leader and redraw the floor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The sky tower's treasure payout, shown when the leader reaches a chest. "CloseButton" goes
/// back to the tower, where the leader shows again.
/// </summary>
public class ConquestRewardUI : UIBase
{
    private UIButton m_pItemButton;
    private List<GameObject> m_pItems = new List<GameObject>();

    public ConquestRewardUI()
        : base()
    {
    }

    public override void Create()
    {
        base.Create();
        if (m_pParent == null)
        {
            return;
        }

        UIButton[] pButtons = m_pParent.GetComponentsInChildren<UIButton>(true);
        for (int i = 0; i < pButtons.Length; i++)
        {
            if (pButtons[i].name == "ItemButton1")
            {
                m_pItemButton = pButtons[i];
            }
        }
        Refresh();
    }

    /// <summary>
    /// One icon per item of the last conquest payout.
    /// </summary>
    public void Refresh()
    {
        // Index 0 is the template itself, so only the clones from index 1 on are destroyed before
        // the list is cleared.
        for (int i = 1; i < m_pItems.Count; i++)
        {
            Destroy(m_pItems[i]);
        }
        m_pItems.Clear();
        if (m_pItemButton == null)
        {
            return;
        }

        ITEM_BASE_DATA[] pData = JCNetworkManager.Instance.m_ConquestReward;
        // Only the first m_ConquestRewardCount entries are read, capped by the array length: a
        // count of 5 over a 3-entry array reads 3.
        int iMax = pData == null ? 0 : Math.Min(JCNetworkManager.Instance.m_ConquestRewardCount, pData.Length);
        int iCount = 0;
        for (int i = 0; i < iMax; i++)
        {
            // Entries with item ID 0 take no button, so the buttons stay numbered without gaps.
            if (pData[i].m_ItemTID == 0)
            {
                continue;
            }
            GameObject pObj = m_pItemButton.gameObject;
            if (iCount > 0)
            {
                pObj = CopyObject(m_pItemButton.gameObject, m_pItemButton.transform.parent.gameObject);
                // Clones are named ItemButton2, ItemButton3 and onward, in the order of the shown
                // items.
                pObj.name = "ItemButton" + (iCount + 1);
                UIManager.Instance().SettingUIPannel(pObj);
            }
            SetActive(pObj, true);
            SetIconUI(pData[i].m_ItemTID, pObj, 0, 0, 0, pData[i].m_ItemCount, 1);
            SetIconTip(pData[i].m_ItemTID, pObj, pData[i].m_ItemCount);
            m_pItems.Add(pObj);
            iCount++;
        }
        // With nothing to show, the template is hidden.
        if (iCount == 0)
        {
            SetActive(m_pItemButton, false);
        }
    }

    public override void OnClick(GameObject gs)
    {
        if (gs.name == "CloseButton" || gs.name == "OkButton")
        {
            CloseUI();
        }
    }

    public override bool CloseUI()
    {
        UIManager.Instance().RemoveUI("ConquestRewardUI");

        RefreshTopPoint();

        ConquestUI pConquest = UIManager.Instance().GetUI("NewconquestUI") as ConquestUI;
        if (pConquest != null)
        {
            pConquest.ConquestOpen();
            pConquest.ShowUnit();
            pConquest.RefreshFloor(false);
        }
        return false;
    }
}
