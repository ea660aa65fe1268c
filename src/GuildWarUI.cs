/*
 * Drives the guild war field screen. Create binds the named children and registers the screen with
 * GuildWarUIManager. It then asks for the own field, and OnMyField asks for the enemy field.
 * Refresh draws both lists from JCNetworkManager.Instance.m_pGuildWarField, and it runs only after
 * both requests succeed. m_bWaitServer is set before each request and cleared in its callback, and
 * OnClick ignores clicks while it is set. A row click asks for that row's profile and then opens
 * the start screen for an enemy row or the info popup for an own row.
 */
using System;
using UnityEngine;

/// <summary>
/// Guild war battle field: both guilds' totals and the enemy members, one row each (level, name,
/// power, how often attacked). A row's "AttackButton" loads that member's two teams and opens
/// GuildWarStartUI. The own guild's members ("MyListPanel") show theirs with a row's "InfoButton"
/// (GuildWarFriendInfoPopupUI).
/// </summary>
public class GuildWarUI : UIBase
{
    /// <summary>
    /// Each enemy row gets one button, AttackButton, as command 0. Own rows get InfoButton the same
    /// way in m_pMyPanel.
    /// </summary>
    private DragPanel m_pEnemyPanel = null;
    private DragPanel m_pMyPanel = null;
    private UILabel m_pAttackCountLabel;
    private UILabel m_pMyTeamLabel;
    private UILabel m_pEnemyTeamLabel;
    private UILabel m_pGuildNameLabel;

    public GuildWarUI()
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
                case "EnemyListPanel":
                    m_pEnemyPanel = new DragPanel();
                    m_pEnemyPanel.Create(obj.gameObject);
                    m_pEnemyPanel.SettingButtonCnt(1);
                    m_pEnemyPanel.SettingButtonInfo(0, "AttackButton");
                    break;
                case "MyListPanel":
                    m_pMyPanel = new DragPanel();
                    m_pMyPanel.Create(obj.gameObject);
                    m_pMyPanel.SettingButtonCnt(1);
                    m_pMyPanel.SettingButtonInfo(0, "InfoButton");
                    break;
                case "AttackCountLabel": m_pAttackCountLabel = obj.GetComponent<UILabel>(); break;
                case "MyTeamLabel": m_pMyTeamLabel = obj.GetComponent<UILabel>(); break;
                case "EnemyTeamLabel": m_pEnemyTeamLabel = obj.GetComponent<UILabel>(); break;
                case "GuildNameLabel": m_pGuildNameLabel = obj.GetComponent<UILabel>(); break;
            }
        }

        // This registration is undone by RemoveGuildSubUI in CloseUI.
        GuildWarUIManager.Instance().AddGuildSubUI(this);
        m_bWaitServer = true;
        // The true argument selects the own guild's field. The enemy field is asked for only after
        // this request succeeds.
        JCNetworkManager.Instance.SendGetGuildWarBattleFieldReq(new JCCallbackFunc(OnMyField), true);
    }

    public void OnMyField(short sError)
    {
        // On an error the enemy request is never sent, so Refresh does not run and the labels keep
        // their previous text.
        if (sError != 0)
        {
            m_bWaitServer = false;
            return;
        }
        JCNetworkManager.Instance.SendGetGuildWarBattleFieldReq(new JCCallbackFunc(OnEnemyField), false);
    }

    public void OnEnemyField(short sError)
    {
        // The flag is cleared before the error check, so a failed load still lets the player click
        // Close.
        m_bWaitServer = false;
        if (sError != 0)
        {
            return;
        }
        Refresh();
    }

    public void Refresh()
    {
        // Refresh works only from the network manager's shared field, and it does nothing until
        // that field exists.
        GuildWarBattleFieldInfo pField = JCNetworkManager.Instance.m_pGuildWarField;
        if (pField == null)
        {
            return;
        }
        if (m_pAttackCountLabel != null) m_pAttackCountLabel.text = pField.m_MyAttackCount + "/" + pField.m_MaxAttackCount;
        if (m_pMyTeamLabel != null) m_pMyTeamLabel.text = pField.m_MyTeamFinishAttackCount + "/" + pField.m_MyTeamTotalCount;
        if (m_pEnemyTeamLabel != null) m_pEnemyTeamLabel.text = pField.m_EnermyFinishAttackCount + "/" + pField.m_EnermyTotalCount;
        if (m_pGuildNameLabel != null) m_pGuildNameLabel.text = pField.m_EnermyGuildInfo.m_GuildName;

        RefreshMembers(m_pMyPanel, pField.m_MyMembers, pField.m_MyMemberCount);
        RefreshMembers(m_pEnemyPanel, pField.m_EnemyMembers, pField.m_EnemyMemberCount);
    }

    private void RefreshMembers(DragPanel pPanel, GUILDWARMEBER[] pMembers, int iMemberCount)
    {
        if (pPanel == null || pMembers == null)
        {
            return;
        }
        // The row count is limited by both values. For example, a count of 30 with a 20-entry
        // array gives 20 rows.
        int iCount = Math.Min(iMemberCount, pMembers.Length);
        pPanel.ResetUICount(iCount, true);
        for (int i = 0; i < iCount; i++)
        {
            PanelItemInfo pInfo = pPanel.GetPanel(i);
            if (pInfo == null || pInfo.pPanelRootObj == null)
            {
                continue;
            }
            GUILDWARMEBER pMember = pMembers[i];
            // Labels are found by name, and labels with any other name in the row are left as they
            // are.
            UILabel[] pLabels = pInfo.pPanelRootObj.GetComponentsInChildren<UILabel>(true);
            for (int j = 0; j < pLabels.Length; j++)
            {
                switch (pLabels[j].name)
                {
                    case "UserLabel": pLabels[j].text = "LV." + pMember.m_Level + " " + pMember.m_NickName; break;
                    case "PowerLabel": pLabels[j].text = pMember.m_BattlePower.ToString(); break;
                    case "DefenseLabel": pLabels[j].text = pMember.m_DefenseCount.ToString(); break;
                }
            }
        }
        pPanel.Refresh(true);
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

        // iRow is the clicked row index and is sent as a short. Each panel has only one button, so
        // iCmd is not read.
        int iRow;
        int iCmd;
        // The enemy panel is tested first, and the own panel only when the clicked object is not
        // an enemy button.
        if (m_pEnemyPanel != null && m_pEnemyPanel.GetButtonByGO(gs, out iRow, out iCmd))
        {
            m_bWaitServer = true;
            // The false argument selects the enemy side. OnBattleProfile opens GuildWarStartUI
            // once the profile arrives.
            JCNetworkManager.Instance.SendGetGuildWarBattleProfileReq(new JCCallbackFunc(OnBattleProfile), false, (short)iRow);
            return;
        }
        if (m_pMyPanel != null && m_pMyPanel.GetButtonByGO(gs, out iRow, out iCmd))
        {
            m_bWaitServer = true;
            JCNetworkManager.Instance.SendGetGuildWarBattleProfileReq(new JCCallbackFunc(OnFriendProfile), true, (short)iRow);
        }
    }

    public void OnFriendProfile(short sError)
    {
        // The flag is cleared before the error check, so a failed request does not leave clicks
        // blocked.
        m_bWaitServer = false;
        if (sError != 0)
        {
            return;
        }
        // The popup is handed to OnFriendInfoUI, which refreshes it so it shows the profile just
        // loaded.
        UIManager.Instance().AddUI("GuildWarFriendInfoPopupUI", new UICallback(OnFriendInfoUI));
    }

    public void OnFriendInfoUI(UIBase pUI, int iSel)
    {
        GuildWarFriendInfoPopupui pInfo = pUI as GuildWarFriendInfoPopupui;
        if (pInfo != null)
        {
            pInfo.Refresh();
        }
    }

    public void OnBattleProfile(short sError)
    {
        m_bWaitServer = false;
        if (sError != 0)
        {
            return;
        }
        UIManager.Instance().AddUI("GuildWarStartUI", new UICallback(OnGuildWarStartUI));
    }

    public void OnGuildWarStartUI(UIBase pUI, int iSel)
    {
        GuildWarStartUI pStart = pUI as GuildWarStartUI;
        if (pStart != null)
        {
            pStart.Refresh();
            // This screen is hidden only when the created UI really is a GuildWarStartUI.
            SetActive(false);
        }
    }

    /// <summary>
    /// Both panels are updated every frame, and the method always returns true.
    /// </summary>
    public override bool Update()
    {
        if (m_pEnemyPanel != null)
        {
            m_pEnemyPanel.Update();
        }
        if (m_pMyPanel != null)
        {
            m_pMyPanel.Update();
        }
        return true;
    }

    public override bool CloseUI()
    {
        // Closing unregisters this screen, removes it under the fixed name "GuildWarUI" and shows
        // the lobby again if the lobby exists.
        GuildWarUIManager.Instance().RemoveGuildSubUI(this);
        UIManager.Instance().RemoveUI("GuildWarUI");
        GuildWarLobbyUI pLobby = UIManager.Instance().GetUI("GuildWarLobbyUI") as GuildWarLobbyUI;
        if (pLobby != null)
        {
            pLobby.SetActive(true);
        }
        return false;
    }
}
