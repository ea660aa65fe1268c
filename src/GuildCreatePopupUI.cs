/// <summary>
/// Guild creation popup: it reads the guild name from an input field, checks it, and on OK sends a
/// create request followed by two more requests, each sent only after the previous one succeeds.
/// Callbacks only set flags; the success popup and the removal of this UI happen in Update.
/// </summary>
public class GuildCreatePopupUI : UIBase
{
    protected UIInput m_pGuildNameButton;
    protected bool m_bClose;
    protected bool m_bGuildMake;
    protected int m_nSelectBanner;

    public override void Create()
    {
        if (this.m_pParent == null)
        {
            return;
        }
        // Without the include-inactive flag, only active UIInput components are searched.
        UIInput[] comps = this.m_pParent.GetComponentsInChildren<UIInput>();
        for (int i = 0; i < comps.Length; i++)
        {
            if (comps[i].name == "GuildNameButton")
            {
                this.m_pGuildNameButton = comps[i];
                this.m_pGuildNameButton.onSubmit = new UIInput.OnSubmit(this.OnSubmitGuildName);
                break;
            }
        }
        base.Create();
    }

    public void SetBanner(int nSelectBanner)
    {
        // Stored one higher than the given selection, so selection 0 is sent as banner 1.
        this.m_nSelectBanner = nSelectBanner + 1;
    }

    public void OnSubmitGuildName(string inputString)
    {
        this.PopUpGuilNameError(inputString);
    }

    /// <summary>
    /// Returns true when a popup was shown, meaning the name is rejected: it is empty, longer than
    /// 14 UTF-16 chars, or contains emoji. Returns false when the name is accepted.
    /// </summary>
    protected bool PopUpGuilNameError(string inputString)
    {
        if (inputString.Length < 1)
        {
            UIManager.Instance().OpenPopup(null, null, DataManager.Instance().GetWarringText("GuildUI_PopupDoGuildName"), ePopupType.ePopup_Basic, ePopupButtonType.eOK, 0, 0, string.Empty);
            return true;
        }
        if (inputString.Length > 14)
        {
            string s = DataManager.Instance().GetWarringText("GuildUI_GuildNameLengthOver");
            if (string.IsNullOrEmpty(s))
            {
                s = "길드명은 {0}자를 넘을 수 없습니다.";
            }
            UIManager.Instance().OpenPopup(null, null, string.Format(s, 14), ePopupType.ePopup_Basic, ePopupButtonType.eOK, 0, 0, string.Empty);
            return true;
        }
        if (DataManager.Instance().IsInEmojiString(inputString))
        {
            UIManager.Instance().OpenPopup(null, null, DataManager.Instance().GetWarringText("EErrorType_GuildNameError"), ePopupType.ePopup_Basic, ePopupButtonType.eOK, 0, 0, string.Empty);
            return true;
        }
        return false;
    }

    public override bool Update()
    {
        // Both flags are set together on success, so this frame opens the popup and then removes
        // this UI below.
        if (this.m_bGuildMake)
        {
            string str2 = DataManager.Instance().GetGameText("GuildUI_PopupMake");
            if (string.IsNullOrEmpty(str2))
            {
                str2 = "\"{0}\"길드가 생성되었습니다.";
            }
            UIManager.Instance().OpenPopup(new PopupCallBack(this.PopupCallBack_GuildCreateButton), null, string.Format(str2, this.m_pGuildNameButton.text), ePopupType.ePopup_Basic, ePopupButtonType.eOK, 0, 0, string.Empty);
            if (GuildUI.Instance() != null)
            {
                GuildUI.Instance().SetGuild(EGuildUIPanel.E_GuildMasterPanel);
            }
            this.m_bGuildMake = false;
        }
        if (this.m_bClose)
        {
            UIManager.Instance().RemoveUI("GuildCreatePopupUI");
            this.m_bClose = false;
            return false;
        }
        return base.Update();
    }

    public override bool CloseUI()
    {
        this.m_bClose = true;
        return base.CloseUI();
    }

    public override void OnClick(UnityEngine.GameObject gs)
    {
        switch (gs.name)
        {
            case "PopupOKButton":
                if (!this.PopUpGuilNameError(this.m_pGuildNameButton.text))
                {
                    // The name is read again from the input field here and in later callbacks, so
                    // it must not change while the requests are running.
                    JCNetworkManager.Instance.SendCreateGuildReq(this.m_pGuildNameButton.text, string.Empty, string.Empty, (short) this.m_nSelectBanner, 0, new JCCallbackFunc(this.JCCallbackFunc_GuildCreateButton));
                }
                break;
            case "PopupCancelButton":
                this.m_bClose = true;
                break;
            case "CloseButton":
                this.m_bClose = true;
                break;
        }
        base.OnClick(gs);
    }

    public void PopupCallBack_GuildCreateButton(bool bOK)
    {
    }

    /// <summary>
    /// Any non-zero error ends the chain silently and leaves the popup open.
    /// </summary>
    public void JCCallbackFunc_GuildCreateButton(short sError)
    {
        if (sError == 0)
        {
            JCNetworkManager.Instance.SendGetMyGuildReq(new JCCallbackFunc(this.JCCallbackFunc_SendGetMyGuildReq));
        }
    }

    public void JCCallbackFunc_SendGetMyGuildReq(short sError)
    {
        if (sError == 0)
        {
            JCNetworkManager.Instance.SendGuildMemberAllReq(this.m_pGuildNameButton.text, new JCCallbackFunc(this.JCRecvFunc_GuildMemberAllAck));
        }
    }

    public void JCRecvFunc_GuildMemberAllAck(short sError)
    {
        if (sError == 0)
        {
            this.m_bGuildMake = true;
            this.m_bClose = true;
        }
    }
}
