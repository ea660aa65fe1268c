/*
 * Runs the guild management popup against the server: each action sends one request through
 * JCNetworkManager with a callback. m_bWaitServer is set before the send and cleared in the
 * callback, and while it is set OnClick drops every click. The applicant rows are built from the
 * client's shared member buffer after the first request in Create, and again after each accept or
 * deny. Level up reloads the guild and refreshes the hub, deleting asks for confirmation first,
 * and closing asks the server for the guild once more so the hub can switch to its master panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Guild management for the master and sub-master: the join applications (a row's
/// "AcceptButton"/"DenyButton"), inviting a player by name ("InviteInput" + "InviteButton"),
/// guild level up, renaming ("NameChangeButton") and disbanding the guild ("DeleteButton").
/// </summary>
public class GuildManagePopupUI : UIBase
{
    /// <summary>
    /// Scrolling list of applicant rows; each row has two buttons, command 0 accept and command 1
    /// deny, which OnClick maps back to a row and a command.
    /// </summary>
    private DragPanel m_pApplyPanel = null;
    /// <summary>
    /// Copy of the applicants as last drawn; row i of the panel shows entry i, so the row index
    /// from a button picks the nickname to send.
    /// </summary>
    private List<GuildMemberData> m_lstApply = new List<GuildMemberData>();
    private UIInput m_pInviteInput = null;
    private UILabel m_pNoneLabel = null;

    public GuildManagePopupUI()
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
                case "ApplyListPanel":
                    m_pApplyPanel = new DragPanel();
                    m_pApplyPanel.Create(obj.gameObject);
                    m_pApplyPanel.SettingButtonCnt(2);
                    m_pApplyPanel.SettingButtonInfo(0, "AcceptButton");
                    m_pApplyPanel.SettingButtonInfo(1, "DenyButton");
                    break;
                case "InviteInput": m_pInviteInput = obj.GetComponent<UIInput>(); break;
                case "ListNoneLabel": m_pNoneLabel = obj.GetComponent<UILabel>(); break;
            }
        }
        // The list is asked for as soon as the popup is built, so the rows start empty until
        // OnApplyList runs.
        RequestApplyList();
    }

    private void RequestApplyList()
    {
        m_bWaitServer = true;
        // The volunteer manage type with an empty name is the request for the applicant list; the
        // answer is read from the client's member buffer, not from the callback.
        JCNetworkManager.Instance.SendManageGuildMemberReq((int)EGuildManageType.EGuildManageType_Volunteer, string.Empty, new JCCallbackFunc(OnApplyList));
    }

    public void OnApplyList(short sError)
    {
        m_bWaitServer = false;
        // On an error the rows already shown stay as they are.
        if (sError != 0)
        {
            return;
        }

        m_lstApply.Clear();
        List<GuildMemberData> pList = JCNetworkManager.Instance.m_lstGuildUserData[(int)EGUILDMEMBER.E_ACCEPTUISER];
        if (pList != null)
        {
            m_lstApply.AddRange(pList);
        }
        SetActive(m_pNoneLabel, m_lstApply.Count == 0);
        if (m_pApplyPanel == null)
        {
            return;
        }

        // The panel is resized to one row per applicant before the rows are filled, so GetPanel(i)
        // is asked only for i below the count; a row without a root object is skipped.
        m_pApplyPanel.ResetUICount(m_lstApply.Count, true);
        for (int i = 0; i < m_lstApply.Count; i++)
        {
            PanelItemInfo pInfo = m_pApplyPanel.GetPanel(i);
            if (pInfo == null || pInfo.pPanelRootObj == null)
            {
                continue;
            }
            UILabel[] pLabels = pInfo.pPanelRootObj.GetComponentsInChildren<UILabel>(true);
            for (int j = 0; j < pLabels.Length; j++)
            {
                if (pLabels[j].name == "UserLabel")
                {
                    // Example: an applicant of level 12 with nickname X shows as "LV.12 X".
                    pLabels[j].text = "LV." + m_lstApply[i].m_Level + " " + m_lstApply[i].m_NickName;
                }
            }
            Transform[] pTrans = pInfo.pPanelRootObj.GetComponentsInChildren<Transform>(true);
            for (int j = 0; j < pTrans.Length; j++)
            {
                if (pTrans[j].name == "HeroIcon")
                {
                    SetUnitSlot(pTrans[j].gameObject, m_lstApply[i].m_LeaderSlot, 0, 0, false);
                }
            }
        }
        m_pApplyPanel.Refresh(true);
    }

    public override void OnClick(GameObject gs)
    {
        // While any request is out every click, close included, is ignored.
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
            case "InviteButton":
                if (m_pInviteInput != null && string.IsNullOrEmpty(m_pInviteInput.text) == false)
                {
                    m_bWaitServer = true;
                    JCNetworkManager.Instance.SendInviteGuildReq(m_pInviteInput.text, new JCCallbackFunc(OnInvite));
                }
                return;
            case "LevelUpButton":
                m_bWaitServer = true;
                JCNetworkManager.Instance.SendGuildLevelUpReq(new JCCallbackFunc(OnGuildChanged));
                return;
            case "NameChangeButton":
                UIManager.Instance().AddUI("GuildNameChangeUI");
                return;
            case "DeleteButton":
                if (JCNetworkManager.Instance.m_pMyGuild != null)
                {
                    UIManager.Instance().OpenPopup(new PopupCallBack(PopupCallBack_Delete), null, JCNetworkManager.Instance.m_pMyGuild.m_GuildName, ePopupType.ePopup_Basic, ePopupButtonType.eOKCancel, 0, 0, string.Empty);
                }
                return;
        }

        int iRow;
        int iCmd;
        // A click that matched no named button may be a row button; the row index is checked
        // against the copied list before it is used.
        if (m_pApplyPanel != null && m_pApplyPanel.GetButtonByGO(gs, out iRow, out iCmd) && iRow < m_lstApply.Count)
        {
            // Example: the deny button of the third row gives row 2, command 1, so a deny request
            // goes for the third applicant's nickname.
            EGuildManageType eType = iCmd == 0 ? EGuildManageType.EGuildManageType_Accept : EGuildManageType.EGuildManageType_Deny;
            m_bWaitServer = true;
            JCNetworkManager.Instance.SendManageGuildMemberReq((int)eType, m_lstApply[iRow].m_NickName, new JCCallbackFunc(OnApplyReply));
        }
    }

    /// <summary>
    /// The applicant list comes again; the hub's member list reloads when this popup closes (the
    /// two lists share the client's member buffer, so they are not asked for at once).
    /// </summary>
    public void OnApplyReply(short sError)
    {
        m_bWaitServer = false;
        if (sError != 0)
        {
            return;
        }
        RequestApplyList();
    }

    public void OnInvite(short sError)
    {
        m_bWaitServer = false;
        if (sError == 0 && m_pInviteInput != null)
        {
            m_pInviteInput.text = string.Empty;
        }
    }

    public void OnGuildChanged(short sError)
    {
        m_bWaitServer = false;
        if (sError != 0)
        {
            return;
        }
        // A successful level up is followed by a guild reload, whose callback refreshes the hub's
        // guild info; m_bWaitServer is already clear by then.
        JCNetworkManager.Instance.SendGuildLoadReq(new JCCallbackFunc(OnGuildLoad));
    }

    public void OnGuildLoad(short sError)
    {
        if (GuildUI.Instance() != null)
        {
            GuildUI.Instance().RefreshGuildInfo();
        }
    }

    public void OnClosedGuildLoad(short sError)
    {
        if (GuildUI.Instance() != null)
        {
            GuildUI.Instance().SetGuild(EGuildUIPanel.E_GuildMasterPanel);
        }
    }

    public void PopupCallBack_Delete(bool bOK)
    {
        if (bOK == false || JCNetworkManager.Instance.m_pMyGuild == null)
        {
            return;
        }
        m_bWaitServer = true;
        // Delete is sent by guild name; only a success closes the popup, through CloseUI and its
        // guild reload.
        JCNetworkManager.Instance.SendDeleteGuildReq(JCNetworkManager.Instance.m_pMyGuild.m_GuildName, new JCCallbackFunc(OnDeleteGuild));
    }

    public void OnDeleteGuild(short sError)
    {
        m_bWaitServer = false;
        if (sError != 0)
        {
            return;
        }
        CloseUI();
    }

    public override bool Update()
    {
        if (m_pApplyPanel != null)
        {
            // The drag panel is driven from here each frame.
            m_pApplyPanel.Update();
        }
        return true;
    }

    /// <summary>
    /// The hub reloads the guild (its member count) and then its member list once this popup goes.
    /// </summary>
    public override bool CloseUI()
    {
        JCNetworkManager.Instance.SendGuildLoadReq(new JCCallbackFunc(OnClosedGuildLoad));
        UIManager.Instance().RemoveUI("GuildManagePopupUI");
        return false;
    }
}
