/*
 * Prefills the inherited name field with the current guild name, sends the rename only when the
 * inherited name check passes, and defers closing to Update, which refreshes the hub's guild info
 * only after a rename succeeded.
 */
using UnityEngine;

/// <summary>
/// Renames the player's guild. The name input and its checks are those of guild creation; OK
/// sends the rename request instead of a create request.
/// </summary>
public class GuildNameChangeUI : GuildCreatePopupUI
{
    private bool m_bChanged = false;

    public GuildNameChangeUI()
        : base()
    {
    }

    public override void Create()
    {
        base.Create();
        if (m_pGuildNameButton != null && JCNetworkManager.Instance.m_pMyGuild != null)
        {
            m_pGuildNameButton.text = JCNetworkManager.Instance.m_pMyGuild.m_GuildName;
        }
    }

    public override void OnClick(GameObject gs)
    {
        switch (gs.name)
        {
            case "PopupOKButton":
                if (m_bWaitServer || m_pGuildNameButton == null)
                {
                    return;
                }
                // The request goes out only when PopUpGuilNameError returns false.
                if (!PopUpGuilNameError(m_pGuildNameButton.text))
                {
                    m_bWaitServer = true;
                    JCNetworkManager.Instance.SendGuildNameChangeReq(m_pGuildNameButton.text, new JCCallbackFunc(OnGuildNameChange));
                }
                break;
            case "PopupCancelButton":
            case "CloseButton":
                // Cancel and close are honoured even while a rename is out.
                m_bClose = true;
                break;
        }
    }

    public void OnGuildNameChange(short sError)
    {
        m_bWaitServer = false;
        if (sError == 0)
        {
            m_bChanged = true;
            m_bClose = true;
        }
    }

    public override bool Update()
    {
        if (m_bClose)
        {
            m_bClose = false;
            if (m_bChanged && GuildUI.Instance() != null)
            {
                // m_bChanged is set only by a successful reply, so a cancel leaves the hub
                // untouched.
                GuildUI.Instance().RefreshGuildInfo();
            }
            UIManager.Instance().RemoveUI("GuildNameChangeUI");
            return false;
        }
        return true;
    }
}
