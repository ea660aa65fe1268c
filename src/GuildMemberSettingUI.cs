/*
 * Shows the selected guild member and sends the manager's action on them. The member is read once
 * from the hub when the popup is built, Refresh shows only the buttons the player's rank allows,
 * and each action goes to the server as a manage request with the member's nickname. m_eCommand
 * remembers the action across the confirmation popup and the reply; after a successful change the
 * guild is reloaded and the hub is rebuilt on the master or member panel before the popup closes.
 * Visiting opens VisitUI instead.
 */
using System;
using UnityEngine;

/// <summary>
/// Actions of a guild manager on the member last tapped in the guild hub
/// (GuildUI.m_pSelectMember): visit, appoint or dismiss the sub-master, hand over the master, or
/// expel. Every change reloads the member list.
/// </summary>
public class GuildMemberSettingUI : UIBase
{
    /// <summary>
    /// Snapshot of the hub's selection taken in Create; if it is null, OnClick only lets the popup
    /// close.
    /// </summary>
    private GuildMemberData m_pMember;
    /// <summary>
    /// Last action chosen; read by the confirmation callback and by OnGuildLoad to pick the hub
    /// panel.
    /// </summary>
    private EGuildManageType m_eCommand = EGuildManageType.EGuildManageType_None;
    private UILabel m_pUserLabel;
    private UIButton m_pAppointButton;
    private UIButton m_pDismissButton;
    private UIButton m_pDelegateButton;

    public GuildMemberSettingUI()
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
            if (pLabels[i].name == "UserLabel")
            {
                m_pUserLabel = pLabels[i];
            }
        }

        UIButton[] pButtons = m_pParent.GetComponentsInChildren<UIButton>(true);
        for (int i = 0; i < pButtons.Length; i++)
        {
            switch (pButtons[i].name)
            {
                case "AppointButton": m_pAppointButton = pButtons[i]; break;
                case "DismissButton": m_pDismissButton = pButtons[i]; break;
                case "DelegateButton": m_pDelegateButton = pButtons[i]; break;
            }
        }

        if (GuildUI.Instance() != null)
        {
            m_pMember = GuildUI.Instance().m_pSelectMember;
        }
        Refresh();
    }

    /// <summary>
    /// Only the master can appoint, dismiss and hand over; a sub-master can only expel members.
    /// </summary>
    public void Refresh()
    {
        if (m_pMember == null)
        {
            return;
        }
        if (m_pUserLabel != null)
        {
            m_pUserLabel.text = "LV." + m_pMember.m_Level + " " + m_pMember.m_NickName;
        }

        GuildData pGuild = JCNetworkManager.Instance.m_pMyGuild;
        // The player counts as master when the guild's master nickname equals the player's own;
        // bSubMaster describes the tapped member, not the player. Example: a master looking at a
        // sub-master sees Dismiss and Delegate but not Appoint.
        bool bMaster = pGuild != null && pGuild.m_MasterNickName == JCNetworkManager.Instance.GetNickName();
        bool bSubMaster = m_pMember.m_MemberType == (short)EGuildMemberType.eGuildMemberType_SubMaster;
        SetActive(m_pAppointButton, bMaster && !bSubMaster);
        SetActive(m_pDismissButton, bMaster && bSubMaster);
        SetActive(m_pDelegateButton, bMaster);
    }

    public override void OnClick(GameObject gs)
    {
        // While a reply is awaited, or with no member, only the close buttons work.
        if (m_bWaitServer || m_pMember == null)
        {
            if (gs.name == "CloseButton" || gs.name == "PopupCloseButton")
            {
                CloseUI();
            }
            return;
        }

        switch (gs.name)
        {
            case "CloseButton":
            case "PopupCloseButton":
                CloseUI();
                return;
            case "VisitButton":
                m_bWaitServer = true;
                JCNetworkManager.Instance.SendUserVisiteReq(m_pMember.m_NickName, new JCCallbackFunc(OnUserVisit));
                return;
            case "AppointButton":
                // Appoint and dismiss go out at once; delegate and kick are confirmed first.
                SendCommand(EGuildManageType.EGuildManageType_AppointSubMaster);
                return;
            case "DismissButton":
                SendCommand(EGuildManageType.EGuildManageType_DismissSubMaster);
                return;
            case "DelegateButton":
                // The command is stored before the popup opens because the popup callback only
                // learns OK or cancel.
                m_eCommand = EGuildManageType.EGuildManageType_DelegateMaster;
                UIManager.Instance().OpenPopup(new PopupCallBack(PopupCallBack_Confirm), null, m_pMember.m_NickName, ePopupType.ePopup_Basic, ePopupButtonType.eOKCancel, 0, 0, string.Empty);
                return;
            case "KickButton":
                m_eCommand = EGuildManageType.EGuildManageType_KickOut;
                UIManager.Instance().OpenPopup(new PopupCallBack(PopupCallBack_Confirm), null, string.Format(DataManager.Instance().GetGameText("GuildUI_PopupKick"), m_pMember.m_NickName), ePopupType.ePopup_Basic, ePopupButtonType.eOKCancel, 0, 0, string.Empty);
                return;
        }
    }

    public void PopupCallBack_Confirm(bool bOK)
    {
        if (bOK)
        {
            SendCommand(m_eCommand);
        }
    }

    private void SendCommand(EGuildManageType eCommand)
    {
        // Stored again so OnGuildLoad sees the command that was really sent.
        m_eCommand = eCommand;
        m_bWaitServer = true;
        JCNetworkManager.Instance.SendManageGuildMemberReq((int)eCommand, m_pMember.m_NickName, new JCCallbackFunc(OnManageMember));
    }

    public void OnManageMember(short sError)
    {
        m_bWaitServer = false;
        if (sError != 0)
        {
            return;
        }

        // Handing over the master makes the player a member; the hub is rebuilt from the guild.
        JCNetworkManager.Instance.SendGuildLoadReq(new JCCallbackFunc(OnGuildLoad));
    }

    public void OnGuildLoad(short sError)
    {
        if (GuildUI.Instance() != null)
        {
            // Reached after the guild reload whatever its error; only a handed-over master moves
            // the hub to the member panel.
            GuildUI.Instance().SetGuild(m_eCommand == EGuildManageType.EGuildManageType_DelegateMaster ? EGuildUIPanel.E_GuildMemberPanel : EGuildUIPanel.E_GuildMasterPanel);
        }
        CloseUI();
    }

    public void OnUserVisit(short sError)
    {
        m_bWaitServer = false;
        if (sError != 0)
        {
            return;
        }
        // On a successful visit this popup closes before VisitUI is added.
        CloseUI();
        UIManager.Instance().AddUI("VisitUI", null, 0);
    }

    public override bool CloseUI()
    {
        UIManager.Instance().RemoveUI("GuildMemberSettingUI");
        return false;
    }
}
