/*
 * Shows the guild war lobby on top of the guild hub, hiding the hub while the lobby is open and
 * showing it again on close. Create requests the war summary; OnGuildWarMain fills the season, end
 * time and enemy name from JCNetworkManager and then requests the ranking list. Each list request
 * records its kind in m_eNowList and sets m_bWaitServer, and OnList reads the matching slot of
 * m_lstGuildInfo to redraw the rows. Update counts the time label down against the stored end
 * tick.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Guild war lobby over the guild hub: the season, step and time left, the opposing guild, and
/// the war ranking ("RankingButton") or the guild's war record ("RecordButton") in one list.
/// "FormationButton" edits the two war parties, "BattleButton" opens the battle field.
/// </summary>
public class GuildWarLobbyUI : UIBase
{
    /// <summary>
    /// The one list panel shared by the ranking and the record view; no row button is configured,
    /// so rows are display only.
    /// </summary>
    private DragPanel m_pListPanel = null;
    /// <summary>
    /// The kind of list shown or requested: E_CHALLENGE for the war ranking, E_CHALLENGE_HISTORY
    /// for the guild's war record. It also indexes m_lstGuildInfo in OnList.
    /// </summary>
    private EGUILDSUMMARY m_eNowList = EGUILDSUMMARY.E_CHALLENGE;
    private List<GuildData> m_lstShow = new List<GuildData>();
    private UILabel m_pSeasonLabel;
    private UILabel m_pTimeLabel;
    private UILabel m_pEnemyGuildLabel;
    /// <summary>
    /// Absolute tick at which the current step ends. It stays 0 until the summary arrives, which
    /// keeps Update from touching the time label.
    /// </summary>
    private long m_lEndTime = 0;

    public GuildWarLobbyUI()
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

        Transform[] Objs = m_pParent.GetComponentsInChildren<Transform>(true);
        foreach (Transform obj in Objs)
        {
            switch (obj.name)
            {
                case "GuildListPanel":
                    m_pListPanel = new DragPanel();
                    m_pListPanel.Create(obj.gameObject);
                    break;
                case "SeasonLabel": m_pSeasonLabel = obj.GetComponent<UILabel>(); break;
                case "TimeLabel": m_pTimeLabel = obj.GetComponent<UILabel>(); break;
                case "EnemyGuildLabel": m_pEnemyGuildLabel = obj.GetComponent<UILabel>(); break;
            }
        }

        GuildUI pGuildUI = UIManager.Instance().GetUI("GuildUI") as GuildUI;
        if (pGuildUI != null)
        {
            // The hub is hidden here and shown again in CloseUI.
            pGuildUI.SetActive(false);
        }

        // Without a loaded guild nothing is requested, so the season, timer and list stay empty.
        if (JCNetworkManager.Instance.m_pMyGuild != null)
        {
            m_bWaitServer = true;
            JCNetworkManager.Instance.SendGetGuildWarMainReq(JCNetworkManager.Instance.m_pMyGuild.m_GuildUID, new JCCallbackFunc(OnGuildWarMain));
        }
    }

    public void OnGuildWarMain(short sError)
    {
        m_bWaitServer = false;
        if (sError != 0)
        {
            return;
        }
        GuildWarSeasonData pSeason = JCNetworkManager.Instance.m_pGuildWarSeason;
        if (pSeason != null)
        {
            if (m_pSeasonLabel != null)
            {
                // Season and step joined with a dash: season 3, step 2 shows "3-2".
                m_pSeasonLabel.text = pSeason.m_Season + "-" + pSeason.m_Step;
            }
            // The remaining time becomes an end tick once, so Update can recompute it: now 1000
            // plus 600 remaining gives 1600, and at tick 1450 the label shows 150.
            m_lEndTime = JCNetworkManager.Instance.GetNowTicks() + pSeason.m_RemainTime;
        }
        if (m_pEnemyGuildLabel != null)
        {
            m_pEnemyGuildLabel.text = JCNetworkManager.Instance.m_pGuildWarField.m_EnermyGuildInfo.m_GuildName;
        }
        // The ranking is the first list shown; its request sets the wait flag again.
        RequestList(EGUILDSUMMARY.E_CHALLENGE);
    }

    private void RequestList(EGUILDSUMMARY eList)
    {
        m_eNowList = eList;
        m_bWaitServer = true;
        // Any kind other than history requests ranking page 1.
        if (eList == EGUILDSUMMARY.E_CHALLENGE_HISTORY)
        {
            JCNetworkManager.Instance.SendGetGuildWarRecordReq(new JCCallbackFunc(OnList));
        }
        else
        {
            JCNetworkManager.Instance.SendGetGuildWarRankReq(1, new JCCallbackFunc(OnList));
        }
    }

    public void OnList(short sError)
    {
        m_bWaitServer = false;
        if (sError != 0)
        {
            return;
        }

        m_lstShow.Clear();
        // Because OnClick is blocked while waiting, m_eNowList still names the request being
        // answered.
        List<GuildData> pList = JCNetworkManager.Instance.m_lstGuildInfo[(int)m_eNowList];
        if (pList != null)
        {
            m_lstShow.AddRange(pList);
        }
        if (m_pListPanel == null)
        {
            return;
        }

        m_pListPanel.ResetUICount(m_lstShow.Count, true);
        for (int i = 0; i < m_lstShow.Count; i++)
        {
            PanelItemInfo pInfo = m_pListPanel.GetPanel(i);
            if (pInfo == null || pInfo.pPanelRootObj == null)
            {
                continue;
            }
            GuildData pGuild = m_lstShow[i];
            UILabel[] pLabels = pInfo.pPanelRootObj.GetComponentsInChildren<UILabel>(true);
            for (int j = 0; j < pLabels.Length; j++)
            {
                switch (pLabels[j].name)
                {
                    case "GuildNameLabel": pLabels[j].text = pGuild.m_GuildName; break;
                    case "GuildRankingLabel": pLabels[j].text = pGuild.m_GuildRank.ToString(); break;
                    // Wins and losses joined with a slash, for example "12/4".
                    case "RecordLabel": pLabels[j].text = pGuild.m_TotalWinCount + "/" + pGuild.m_TotalLoseCount; break;
                    case "GuildPointLabel": pLabels[j].text = pGuild.m_WarPoint.ToString(); break;
                }
            }
            Transform[] pTrans = pInfo.pPanelRootObj.GetComponentsInChildren<Transform>(true);
            for (int j = 0; j < pTrans.Length; j++)
            {
                if (pTrans[j].name == "VictorySprite")
                {
                    // The victory and defeat markers appear only in the record list, one per row
                    // depending on m_bWin; in the ranking both are hidden.
                    SetActive(pTrans[j].gameObject, m_eNowList == EGUILDSUMMARY.E_CHALLENGE_HISTORY && pGuild.m_bWin);
                }
                else if (pTrans[j].name == "DefeatSprite")
                {
                    SetActive(pTrans[j].gameObject, m_eNowList == EGUILDSUMMARY.E_CHALLENGE_HISTORY && !pGuild.m_bWin);
                }
            }
        }
        m_pListPanel.Refresh(true);
    }

    public void Callback_RuleUI(UIBase pUi, int nSel)
    {
        if (pUi == null)
        {
            return;
        }
        ((RuleUI)pUi).SettingMainUI(this);
    }

    public override void OnClick(GameObject gs)
    {
        // Every button is ignored until the pending list or summary reply arrives.
        if (m_bWaitServer)
        {
            return;
        }

        switch (gs.name)
        {
            case "CloseButton":
                CloseUI();
                return;
            case "RankingButton":
                RequestList(EGUILDSUMMARY.E_CHALLENGE);
                return;
            case "RecordButton":
                RequestList(EGUILDSUMMARY.E_CHALLENGE_HISTORY);
                return;
            case "FormationButton":
                UIManager.Instance().AddUI("GuildFormationUI");
                return;
            case "BattleButton":
                // Opens the battle field; OnGuildWarUI then hides this lobby.
                UIManager.Instance().AddUI("GuildWarUI", new UICallback(OnGuildWarUI));
                return;
            case "RewardButton":
                UIManager.Instance().AddUI("GuildRewardPopupUI");
                return;
            case "RuleButton":
                UIManager.Instance().AddUI("RuleUI", new UICallback(Callback_RuleUI), 0);
                return;
        }
    }

    public void OnGuildWarUI(UIBase pUI, int iSel)
    {
        if (pUI != null)
        {
            // Hides the lobby only when the battle screen was actually created.
            SetActive(false);
        }
    }

    public override bool Update()
    {
        if (m_pTimeLabel != null && m_lEndTime > 0)
        {
            long lRemain = m_lEndTime - JCNetworkManager.Instance.GetNowTicks();
            // Once the end tick passes, the label stays at zero instead of going negative.
            m_pTimeLabel.text = DataManager.Instance().GetTimeText(lRemain < 0 ? 0 : lRemain);
        }
        if (m_pListPanel != null)
        {
            m_pListPanel.Update();
        }
        return true;
    }

    public override bool CloseUI()
    {
        // Unregisters from GuildWarUIManager before removing itself, then reactivates the hub that
        // Create hid.
        GuildWarUIManager.Instance().RemoveGuildSubUI(this);
        UIManager.Instance().RemoveUI("GuildWarLobbyUI");
        GuildUI pGuildUI = UIManager.Instance().GetUI("GuildUI") as GuildUI;
        if (pGuildUI != null)
        {
            pGuildUI.SetActive(true);
        }
        return false;
    }
}
