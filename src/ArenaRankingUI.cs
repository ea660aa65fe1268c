/*
 * Shows the arena's top rank list from JCNetworkManager's ArenaInfo. The list panel is built on
 * the first MakeUserListPanel call, on this screen's parent object, and later calls only reset and
 * refill the rows. A tap on a row's visit button sends a visit request for that player.
 * m_bWaitServer drops all taps until OnUserVisit answers.
 */
using System;
using UnityEngine;

/// <summary>
/// The arena's top ranked players, one row each (rank, name and level, score, leader). A row's
/// "VisitButton" visits that player.
/// </summary>
public class ArenaRankingUI : UIBase
{
    protected DragPanel m_pRankingPanel;
    /// <summary>
    /// Nickname of the player whose visit request is pending.
    /// </summary>
    private string m_strVisitNick = string.Empty;

    public ArenaRankingUI()
        : base()
    {
    }

    public override void Create()
    {
        base.Create();
    }

    /// <summary>
    /// Builds one row per entry of the top rank list the server sent.
    /// </summary>
    public void MakeUserListPanel()
    {
        // Built once, so the row layout settings are applied a single time.
        if (m_pRankingPanel == null)
        {
            m_pRankingPanel = new DragPanel();
            m_pRankingPanel.Create(m_pParent);
            m_pRankingPanel.SettingButtonCnt(1);
            m_pRankingPanel.SettingButtonInfo(0, "VisitButton");
        }

        ArenaInfo pArena = JCNetworkManager.Instance.m_pArenaInfo;
        // Clamped to the array: a count of 7 with 5 slots gives 5 rows.
        int iCount = Math.Min(pArena.m_TopRankListCount, pArena.m_pTopRankListData.Length);
        m_pRankingPanel.ResetUICount(iCount, true);
        for (int i = 0; i < iCount; ++i)
        {
            PanelItemInfo pInfo = m_pRankingPanel.GetPanel(i);
            // A null entry leaves its row as the reset made it.
            if (pInfo == null || pArena.m_pTopRankListData[i] == null)
            {
                continue;
            }
            SetUserInfo(pInfo.pPanelRootObj, pArena.m_pTopRankListData[i]);
        }
        m_pRankingPanel.Refresh(true);
    }

    public void SetUserInfo(GameObject pRootObj, ARENA_USER_DATA pData)
    {
        if (pRootObj == null)
        {
            return;
        }

        UILabel[] pLabels = pRootObj.GetComponentsInChildren<UILabel>(true);
        for (int i = 0; i < pLabels.Length; ++i)
        {
            // Labels are matched by name; any other label is not touched.
            switch (pLabels[i].name)
            {
                case "RankingLabel": pLabels[i].text = pData.m_ArenaRank.ToString(); break;
                case "UserLabel": pLabels[i].text = "LV." + pData.m_UserLevel + " " + pData.m_NickName; break;
                case "ScoreLabel": pLabels[i].text = pData.m_ArenaScore.ToString(); break;
                case "RecordLabel": pLabels[i].text = pData.m_WinCount + "/" + pData.m_LoseCount; break;
            }
        }

        UIButton[] pButtons = pRootObj.GetComponentsInChildren<UIButton>(true);
        for (int i = 0; i < pButtons.Length; ++i)
        {
            if (pButtons[i].name == "HeroIcon")
            {
                // The leader's unit is drawn into the row's HeroIcon button.
                SetUnitSlot(pButtons[i].gameObject, pData.m_LeaderSlot, 0, 0, false);
            }
        }
    }

    public override void OnClick(GameObject gs)
    {
        // A visit request is pending; taps wait for its answer.
        if (m_bWaitServer)
        {
            return;
        }
        if (gs.name == "CloseButton")
        {
            CloseUI();
            return;
        }

        int iIndex;
        int iCmd;
        // The returned row index is used as the index into the top rank list, which matches
        // because rows were made in list order.
        if (m_pRankingPanel != null && m_pRankingPanel.GetButtonByGO(gs, out iIndex, out iCmd))
        {
            ARENA_USER_DATA pData = JCNetworkManager.Instance.m_pArenaInfo.m_pTopRankListData[iIndex];
            // Empty rows and the player's own entry send no visit request.
            if (pData == null || pData.m_NickName == JCNetworkManager.Instance.GetNickName())
            {
                return;
            }
            m_bWaitServer = true;
            m_strVisitNick = pData.m_NickName;
            JCNetworkManager.Instance.SendUserVisiteReq(m_strVisitNick, new JCCallbackFunc(OnUserVisit));
        }
    }

    public void OnUserVisit(short sError)
    {
        m_bWaitServer = false;
        // On an error only the wait flag is cleared; no screen opens.
        if (sError != 0)
        {
            return;
        }
        // Opens the visit screen with no callback.
        UIManager.Instance().AddUI("VisitUI", null, 0);
    }

    public override bool Update()
    {
        if (m_pRankingPanel != null)
        {
            // The panel is updated each frame once it exists.
            m_pRankingPanel.Update();
        }
        return true;
    }

    public override bool CloseUI()
    {
        // Removed by its fixed panel name.
        UIManager.Instance().RemoveUI("ArenaRankingUI");
        return true;
    }
}
