using System;
using UnityEngine;

/// <summary>
/// Small popup beside a raid ranking row: that player's name and level, damage and rank. Any tap
/// closes it.
/// </summary>
public class RaidPartyUI : UIBase
{
    private Transform m_pPanel;
    private UILabel m_pUserLabel;
    private UILabel m_pScoreLabel;
    private UILabel m_pRankLabel;

    public RaidPartyUI()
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

        Transform[] pTrans = m_pParent.GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < pTrans.Length; i++)
        {
            if (pTrans[i].name == "Panel")
            {
                m_pPanel = pTrans[i];
                break;
            }
        }

        UILabel[] pLabels = m_pParent.GetComponentsInChildren<UILabel>(true);
        for (int i = 0; i < pLabels.Length; i++)
        {
            switch (pLabels[i].name)
            {
                case "UserLabel": m_pUserLabel = pLabels[i]; break;
                case "ScoreLabel": m_pScoreLabel = pLabels[i]; break;
                case "RankNumLabel": m_pRankLabel = pLabels[i]; break;
            }
        }
    }

    /// <summary>
    /// Places the popup's panel at the given local position (next to the tapped row).
    /// </summary>
    public void SetPos(Vector3 vPos)
    {
        if (m_pPanel != null)
        {
            m_pPanel.localPosition = vPos;
        }
    }

    /// <summary>
    /// iSel is the ranking row (0-based) of pRaid.
    /// </summary>
    public void SetUI(JCRaid pRaid, int iSel)
    {
        if (pRaid == null || iSel < 0 || iSel >= pRaid.m_RankingData.Length)
        {
            return;
        }
        RAID_RANKING_DATA pData = pRaid.m_RankingData[iSel];
        if (m_pUserLabel != null) m_pUserLabel.text = "LV." + pData.m_UserLevel + " " + pData.m_NickName;
        if (m_pScoreLabel != null) m_pScoreLabel.text = string.Empty + pData.m_Damage;
        if (m_pRankLabel != null) m_pRankLabel.text = string.Empty + (iSel + 1);
    }

    public override void OnClick(GameObject gs)
    {
        CloseUI();
    }

    public override bool CloseUI()
    {
        UIManager.Instance().RemoveUI("RaidPartyUI");
        return false;
    }
}
