/*
 * Loads the master's guild settings from the client's guild data into inputs and checkboxes and
 * tracks the chosen join type as the checks change. On save it compares each setting with the
 * guild data and sends a request for each that differs. m_iPending counts the requests still out
 * and blocks clicks; after the last reply the guild is reloaded and the hub refreshed, and with
 * nothing changed the screen closes at once.
 */
using System;
using UnityEngine;

/// <summary>
/// Guild settings of the master: notice ("NoticeInput"), greeting ("GreetingInput"), how players
/// join ("JoinFree", "JoinPermit", "PrivateFree", "PrivatePermit") and whether the sub-master may
/// act for an absent master ("DelegationCheck"). "SaveButton" sends what changed.
/// </summary>
public class GuildOptionUI : UIBase
{
    private UIInput m_pNoticeInput;
    private UIInput m_pGreetingInput;
    /// <summary>
    /// Indexed like JOIN_NAMES, so slot i holds the checkbox for join type i; a name not found
    /// leaves its slot null.
    /// </summary>
    private UICheckbox[] m_pJoinChecks = new UICheckbox[4];
    private UICheckbox m_pDelegationCheck;
    private static readonly string[] JOIN_NAMES = { "JoinFree", "JoinPermit", "PrivateFree", "PrivatePermit" };
    /// <summary>
    /// Join type picked in the UI, starting from the guild's own value; Save compares it with the
    /// guild's.
    /// </summary>
    private int m_iJoinType = 0;
    /// <summary>
    /// Requests sent by Save and not yet answered.
    /// </summary>
    private int m_iPending = 0;

    public GuildOptionUI()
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

        UIInput[] pInputs = m_pParent.GetComponentsInChildren<UIInput>(true);
        for (int i = 0; i < pInputs.Length; i++)
        {
            if (pInputs[i].name == "NoticeInput")
            {
                m_pNoticeInput = pInputs[i];
            }
            else if (pInputs[i].name == "GreetingInput")
            {
                m_pGreetingInput = pInputs[i];
            }
        }

        UICheckbox[] pChecks = m_pParent.GetComponentsInChildren<UICheckbox>(true);
        for (int i = 0; i < pChecks.Length; i++)
        {
            for (int j = 0; j < JOIN_NAMES.Length; j++)
            {
                if (pChecks[i].name == JOIN_NAMES[j])
                {
                    m_pJoinChecks[j] = pChecks[i];
                }
            }
            if (pChecks[i].name == "DelegationCheck")
            {
                m_pDelegationCheck = pChecks[i];
            }
        }

        GuildData pGuild = JCNetworkManager.Instance.m_pMyGuild;
        if (pGuild == null)
        {
            return;
        }
        if (m_pNoticeInput != null) m_pNoticeInput.text = pGuild.m_GuildNotice;
        if (m_pGreetingInput != null) m_pGreetingInput.text = pGuild.m_GuildGreeting;
        m_iJoinType = pGuild.m_GuildJoinType;
        for (int i = 0; i < m_pJoinChecks.Length; i++)
        {
            if (m_pJoinChecks[i] != null)
            {
                // Only the box of the guild's join type starts checked; a value outside 0 to 3
                // checks none.
                m_pJoinChecks[i].isChecked = i == m_iJoinType;
            }
        }
        if (m_pDelegationCheck != null)
        {
            m_pDelegationCheck.isChecked = pGuild.m_bDelegationState;
        }
    }

    public override void OnActivate(GameObject gs)
    {
        for (int i = 0; i < JOIN_NAMES.Length; i++)
        {
            // Only a box that is now checked sets the type, so the event of a box turning off
            // leaves m_iJoinType alone.
            if (gs.name == JOIN_NAMES[i] && m_pJoinChecks[i] != null && m_pJoinChecks[i].isChecked)
            {
                m_iJoinType = i;
            }
        }
    }

    public override void OnClick(GameObject gs)
    {
        // Every click, close included, is ignored while saves are out.
        if (m_iPending > 0)
        {
            return;
        }

        switch (gs.name)
        {
            case "CloseButton":
            case "PopupCancelButton":
                CloseUI();
                return;
            case "SaveButton":
            case "PopupOKButton":
                Save();
                return;
        }
    }

    /// <summary>
    /// One request per changed setting; the screen closes when the last reply is in.
    /// </summary>
    private void Save()
    {
        GuildData pGuild = JCNetworkManager.Instance.m_pMyGuild;
        if (pGuild == null)
        {
            CloseUI();
            return;
        }

        if (m_pNoticeInput != null && m_pNoticeInput.text != pGuild.m_GuildNotice)
        {
            m_iPending++;
            JCNetworkManager.Instance.SendManageGuildReq((int)EGuildManageType.EGuildManageType_UpdateNotice, m_pNoticeInput.text, new JCCallbackFunc(OnSaved));
        }
        if (m_pGreetingInput != null && m_pGreetingInput.text != pGuild.m_GuildGreeting)
        {
            m_iPending++;
            JCNetworkManager.Instance.SendManageGuildReq((int)EGuildManageType.EGuildManageType_UpdateGreetings, m_pGreetingInput.text, new JCCallbackFunc(OnSaved));
        }
        if (m_iJoinType != pGuild.m_GuildJoinType)
        {
            // The join-type commands follow the join types in the same order.
            m_iPending++;
            // Example: choosing PrivateFree, index 2, sends the command two past ChangeFree.
            JCNetworkManager.Instance.SendManageGuildReq((int)EGuildManageType.EGuildManageType_ChangeFree + m_iJoinType, string.Empty, new JCCallbackFunc(OnSaved));
        }
        if (m_pDelegationCheck != null && m_pDelegationCheck.isChecked != pGuild.m_bDelegationState)
        {
            m_iPending++;
            JCNetworkManager.Instance.SendGuildDelegationStateReq(m_pDelegationCheck.isChecked, new JCCallbackFunc(OnSaved));
        }

        // With nothing changed no request is out, so the screen closes without a reload.
        if (m_iPending == 0)
        {
            CloseUI();
        }
    }

    public void OnSaved(short sError)
    {
        // Replies are counted whatever their error. Example: a changed notice and delegation give
        // 2; the first reply leaves 1 and returns, the second reaches 0 and reloads the guild.
        m_iPending--;
        if (m_iPending > 0)
        {
            return;
        }
        m_iPending = 0;
        JCNetworkManager.Instance.SendGuildLoadReq(new JCCallbackFunc(OnGuildLoad));
    }

    public void OnGuildLoad(short sError)
    {
        if (GuildUI.Instance() != null)
        {
            GuildUI.Instance().RefreshGuildInfo();
        }
        // The screen closes after the reload whether or not it succeeded.
        CloseUI();
    }

    public override bool CloseUI()
    {
        UIManager.Instance().RemoveUI("GuildOptionUI");
        return false;
    }
}
