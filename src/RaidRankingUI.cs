/*
 * Fills the raid ranking screen from a JCRaid and sends a visit request for a tapped row. Create
 * binds the own-rank, own-damage and title labels by name and builds a drag panel whose rows carry
 * one button. SetRaidInfo must come after Create because it fills that panel. OnClick maps a row's
 * button back to its index in m_RankingData, and m_bWaitServer blocks further taps until
 * OnUserVisit answers.
 */
using System;
using UnityEngine;

/// <summary>
/// Damage ranking of one raid: the top players (rank, name and level, damage) and the player's
/// own rank and damage. A row's "VisitButton" visits that player.
/// </summary>
public class RaidRankingUI : UIBase
{
    private JCRaid m_pRaid;
    private DragPanel m_pRankingPanel;
    private UILabel m_pMyRankLabel;
    private UILabel m_pMyDamageLabel;
    private UILabel m_pTitleLabel;

    public RaidRankingUI()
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

        UILabel[] pLabels = m_pParent.GetComponentsInChildren<UILabel>(true);
        for (int i = 0; i < pLabels.Length; i++)
        {
            switch (pLabels[i].name)
            {
                case "MyRankingLabel": m_pMyRankLabel = pLabels[i]; break;
                case "MyScoreLabel": m_pMyDamageLabel = pLabels[i]; break;
                case "TitleLabel": m_pTitleLabel = pLabels[i]; break;
            }
        }

        m_pRankingPanel = new DragPanel();
        m_pRankingPanel.Create(m_pParent);
        // Each row gets one command button, index 0, bound to the child named VisitButton;
        // GetButtonByGO in OnClick finds it by that binding.
        m_pRankingPanel.SettingButtonCnt(1);
        m_pRankingPanel.SettingButtonInfo(0, "VisitButton");
    }

    public void SetRaidInfo(JCRaid pRaid)
    {
        m_pRaid = pRaid;
        if (m_pRaid == null)
        {
            return;
        }

        RaidInfo pInfo = DataManager.Instance().GetRaidInfo(m_pRaid.pData.m_RaidTID);
        if (m_pTitleLabel != null && pInfo != null)
        {
            m_pTitleLabel.text = pInfo.m_RaidName;
        }
        if (m_pMyRankLabel != null)
        {
            m_pMyRankLabel.text = string.Empty + m_pRaid.m_MyTopRank;
        }
        if (m_pMyDamageLabel != null)
        {
            m_pMyDamageLabel.text = m_pRaid.m_MyDamage + " (" + m_pRaid.m_MyDamagePercent + "%)";
        }

        // Rows stop at the first entry without a nickname, so entries after a gap are not shown:
        // with A, B, empty, C the list shows two rows.
        int iCount = 0;
        while (iCount < m_pRaid.m_RankingData.Length && !string.IsNullOrEmpty(m_pRaid.m_RankingData[iCount].m_NickName))
        {
            iCount++;
        }

        m_pRankingPanel.ResetUICount(iCount, true);
        for (int i = 0; i < iCount; i++)
        {
            PanelItemInfo pPanel = m_pRankingPanel.GetPanel(i);
            if (pPanel == null || pPanel.pPanelRootObj == null)
            {
                continue;
            }
            RAID_RANKING_DATA pData = m_pRaid.m_RankingData[i];
            UILabel[] pLabels = pPanel.pPanelRootObj.GetComponentsInChildren<UILabel>(true);
            for (int j = 0; j < pLabels.Length; j++)
            {
                switch (pLabels[j].name)
                {
                    // Rank is the row position plus one, so the order of m_RankingData is the
                    // ranking order.
                    case "RankNumLabel": pLabels[j].text = string.Empty + (i + 1); break;
                    case "UserLabel": pLabels[j].text = "LV." + pData.m_UserLevel + " " + pData.m_NickName; break;
                    case "ScoreLabel": pLabels[j].text = string.Empty + pData.m_Damage; break;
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
        if (gs.name == "CloseButton")
        {
            CloseUI();
            return;
        }

        int iIndex;
        int iCmd;
        // The row index from GetButtonByGO is used directly in m_RankingData, because row i was
        // filled from entry i.
        if (m_pRaid != null && m_pRankingPanel.GetButtonByGO(gs, out iIndex, out iCmd))
        {
            string strNick = m_pRaid.m_RankingData[iIndex].m_NickName;
            // Empty entries and the player's own nickname send no request.
            if (string.IsNullOrEmpty(strNick) || strNick == JCNetworkManager.Instance.GetNickName())
            {
                return;
            }
            // Set before sending so taps during the request are ignored; OnUserVisit clears it on
            // success and on error alike.
            m_bWaitServer = true;
            JCNetworkManager.Instance.SendUserVisiteReq(strNick, new JCCallbackFunc(OnUserVisit));
        }
    }

    public void OnUserVisit(short sError)
    {
        m_bWaitServer = false;
        if (sError != 0)
        {
            // On an error the ranking stays up with taps enabled again.
            return;
        }
        UIManager.Instance().AddUI("VisitUI", null, 0);
    }

    public override bool Update()
    {
        // Forwards the per-frame update to the drag panel.
        m_pRankingPanel.Update();
        return true;
    }

    public override bool CloseUI()
    {
        UIManager.Instance().RemoveUI("RaidRankingUI");
        return false;
    }
}
