/*
 * Shows a world-arena ranking list in a drag panel and switches between the top list and the list
 * around the player's own rank, each fetched from the server on request. RequestList records which
 * list is wanted and blocks input; OnRankList lifts the block, and MakeRankList builds one row per
 * player. A row's detail tap asks the server for that player and, on success, opens the party
 * popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// World arena ranking list: the top players ("TopButton") or the players around the player's own
/// rank ("MyButton"). A row's "DetailButton" opens that player's party (CombineArenaPartyUI).
/// </summary>
public class CombineArenaPopupUI : UIBase
{
    private DragPanel m_pRankingPanel;
    private List<CWorldArenaPlayerData> m_pShowList = new List<CWorldArenaPlayerData>();
    /// <summary>
    /// Chooses which WorldArenaInfo list MakeRankList reads; it is set before the request, so the
    /// view built on the reply matches the button pressed.
    /// </summary>
    private bool m_bTopList = true;

    public CombineArenaPopupUI()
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

        m_pRankingPanel = new DragPanel();
        m_pRankingPanel.Create(m_pParent);
        // Each row has one command button, DetailButton, which GetButtonByGO later maps back to
        // the row index.
        m_pRankingPanel.SettingButtonCnt(1);
        m_pRankingPanel.SettingButtonInfo(0, "DetailButton");

        RequestList(true);
    }

    private void RequestList(bool bTop)
    {
        m_bTopList = bTop;
        // Set before sending, so OnClick ignores taps during the wait; both callbacks clear it.
        m_bWaitServer = true;
        if (bTop)
        {
            JCNetworkManager.Instance.SendWorldArenaTopRankReq(new JCCallbackFunc(OnRankList));
        }
        else
        {
            JCNetworkManager.Instance.SendWorldArenaMyRankReq(new JCCallbackFunc(OnRankList));
        }
    }

    public void OnRankList(short sError)
    {
        m_bWaitServer = false;
        // On error the rows stay as they were, still showing the list from the previous request.
        if (sError != 0)
        {
            return;
        }
        MakeRankList();
    }

    public void MakeRankList()
    {
        WorldArenaInfo pInfo = JCNetworkManager.Instance.m_pWorldArenaInfo;
        // The list is not copied: m_pShowList refers to the one held in WorldArenaInfo, so panel
        // indices match it directly.
        m_pShowList = m_bTopList ? pInfo.m_pTopRankListData : pInfo.m_pNearRankListData;

        m_pRankingPanel.ResetUICount(m_pShowList.Count, true);
        for (int i = 0; i < m_pShowList.Count; i++)
        {
            PanelItemInfo pPanel = m_pRankingPanel.GetPanel(i);
            if (pPanel == null || pPanel.pPanelRootObj == null)
            {
                continue;
            }
            CWorldArenaPlayerData pData = m_pShowList[i];
            UILabel[] pLabels = pPanel.pPanelRootObj.GetComponentsInChildren<UILabel>(true);
            for (int j = 0; j < pLabels.Length; j++)
            {
                switch (pLabels[j].name)
                {
                    case "RankingLabel": pLabels[j].text = string.Empty + pData.m_Rank; break;
                    case "UserLabel": pLabels[j].text = "LV." + pData.m_UserLevel + " " + pData.m_NickName; break;
                    case "GuildNameLabel": pLabels[j].text = pData.m_GuildName; break;
                    case "ScoreLabel": pLabels[j].text = string.Empty + pData.m_Score; break;
                }
            }
            UIButton[] pButtons = pPanel.pPanelRootObj.GetComponentsInChildren<UIButton>(true);
            for (int j = 0; j < pButtons.Length; j++)
            {
                // Each row shows only the leader, in its HeroIcon button.
                if (pButtons[j].name == "HeroIcon")
                {
                    SetUnitSlot(pButtons[j].gameObject, pData.m_LeaderSlot, 0, 0, false);
                }
            }
        }
        m_pRankingPanel.Refresh(true);
    }

    public override void OnClick(GameObject gs)
    {
        if (m_bWaitServer)
        {
            return;
        }

        switch (gs.name)
        {
            case "CloseButton":
            case "PopupCloseButton":
                CloseUI();
                return;
            case "TopButton":
                RequestList(true);
                return;
            case "MyButton":
                RequestList(false);
                return;
        }

        int iIndex;
        int iCmd;
        // Only a row inside the shown list sends a request, keyed by that player's world code and
        // account id.
        if (m_pRankingPanel.GetButtonByGO(gs, out iIndex, out iCmd) && iIndex < m_pShowList.Count)
        {
            m_bWaitServer = true;
            JCNetworkManager.Instance.SendWorldArenaDetailReq(new JCCallbackFunc(OnDetail), m_pShowList[iIndex].m_WorldCode, m_pShowList[iIndex].m_AccountUID);
        }
    }

    public void OnDetail(short sError)
    {
        m_bWaitServer = false;
        if (sError != 0)
        {
            return;
        }
        // The party popup reads its data from WorldArenaInfo.m_SelectUser when it is created.
        UIManager.Instance().AddUI("CombineArenaPartyUI");
    }

    public override bool Update()
    {
        m_pRankingPanel.Update();
        return true;
    }

    public override bool CloseUI()
    {
        UIManager.Instance().RemoveUI("CombineArenaPopupUI");
        return false;
    }
}
