/*
 * Lists the items of an explore reward. SetReward takes the item array for the reward kind from
 * JCNetworkManager, drops entries with TID 0, and lays out the rest as "ItemButton1" plus copies
 * of it, each with its icon and tip. CloseUI removes this screen, and also the search popup when
 * the reward came from a search. It then refreshes the top points and shows ExploreUI again,
 * refreshed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Items a sea search found (treasure) or a ship brought home at the end of its voyage.
/// "CloseButton" takes the player back to the explore areas.
/// </summary>
public class ExploreRewardUI : UIBase
{
    /// <summary>
    /// Kind of the reward last set; CloseUI reads it to decide whether the search popup must close
    /// too.
    /// </summary>
    private EExploreReward m_eReward = EExploreReward.E_NONE;
    private UIButton m_pItemButton;
    /// <summary>
    /// Item buttons shown. Entry 0 is the template "ItemButton1" itself; later entries are copies.
    /// </summary>
    private List<GameObject> m_pItems = new List<GameObject>();

    public ExploreRewardUI()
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
    }

    public void SetReward(EExploreReward eReward)
    {
        m_eReward = eReward;
        // Stays null for any other kind, or when there is no end reward, which leaves the list
        // empty.
        ITEM_BASE_DATA[] pData = null;
        if (eReward == EExploreReward.E_Search)
        {
            pData = JCNetworkManager.Instance.m_pExploreSearchData.m_Data;
        }
        else if (eReward == EExploreReward.E_EndReward && JCNetworkManager.Instance.m_pExploreEndReward != null)
        {
            pData = JCNetworkManager.Instance.m_pExploreEndReward.m_Data;
        }

        // Copies from the last call are destroyed; the template at index 0 is kept for reuse.
        for (int i = 1; i < m_pItems.Count; i++)
        {
            Destroy(m_pItems[i]);
        }
        m_pItems.Clear();

        if (m_pItemButton == null)
        {
            return;
        }

        // Counts shown items, not array positions, so skipped entries leave no gaps. With TIDs A,
        // 0, B, item A uses ItemButton1 and B becomes the copy ItemButton2.
        int iCount = 0;
        for (int i = 0; pData != null && i < pData.Length; i++)
        {
            if (pData[i].m_ItemTID == 0)
            {
                continue;
            }
            GameObject pObj = m_pItemButton.gameObject;
            if (iCount > 0)
            {
                pObj = CopyObject(m_pItemButton.gameObject, m_pItemButton.transform.parent.gameObject);
                pObj.name = "ItemButton" + (iCount + 1);
                UIManager.Instance().SettingUIPannel(pObj);
            }
            SetActive(pObj, true);
            SetIconUI(pData[i].m_ItemTID, pObj, 0, 0, 0, pData[i].m_ItemCount, 1);
            SetIconTip(pData[i].m_ItemTID, pObj, pData[i].m_ItemCount);
            m_pItems.Add(pObj);
            iCount++;
        }
        // With nothing to show, the template is hidden instead of keeping the previous reward's
        // icon.
        if (iCount == 0)
        {
            SetActive(m_pItemButton, false);
        }

        UIGrid pGrid = m_pItemButton.transform.parent != null ? m_pItemButton.transform.parent.GetComponent<UIGrid>() : null;
        if (pGrid != null)
        {
            pGrid.Reposition();
        }
    }

    public override void OnClick(GameObject gs)
    {
        if (gs.name == "CloseButton")
        {
            CloseUI();
        }
    }

    public override bool CloseUI()
    {
        UIManager.Instance().RemoveUI("ExploreRewardUI");
        if (m_eReward == EExploreReward.E_Search)
        {
            UIManager.Instance().RemoveUI("SearchPopupUI");
        }

        RefreshTopPoint();

        ExploreUI pExplore = UIManager.Instance().GetUI("ExploreUI") as ExploreUI;
        if (pExplore != null)
        {
            pExplore.SetActive(true);
            pExplore.Refresh();
        }
        return false;
    }
}
