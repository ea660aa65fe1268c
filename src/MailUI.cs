/*
 * Shows the player's mailbox in three tabs and claims mail or friend points through server
 * requests, using lists that the network manager holds. Create finds the list panel, the empty
 * label and the claim-all button, then SettingServerList fills the list for the open tab. A click
 * either switches tabs, claims one row (Receive) or claims the whole tab (ReceiveAll). Each
 * request sets m_bWaitServer, which blocks further clicks until its callback clears it and
 * rebuilds the list. Closing starts a frame countdown in m_nRemoveCount; Update runs it down, then
 * removes the panel and shows the lobby again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Mailbox with three tabs: normal mail ("NormalTab"), bought items ("PayTab") and friend points
/// ("FriendTab"). A row's "CompleteButton" claims that mail, "ReceiveAllButton" claims everything
/// of the tab; claimed items are listed on AcceptAllUI.
/// </summary>
public class MailUI : UIBase
{
    /// <summary>
    /// The three tab indices are also positions in TAB_NAMES, which is how OnClick turns a tab
    /// button's name into its index, so the constants and the array must stay in the same order.
    /// </summary>
    private const int TAB_MAIL = 0;
    private const int TAB_PAYMAIL = 1;
    private const int TAB_FRIEND = 2;
    private static readonly string[] TAB_NAMES = { "NormalTab", "PayTab", "FriendTab" };

    private MailPanelList m_pMailList = new MailPanelList();
    /// <summary>
    /// Rows of the friend tab, rebuilt by SettingServerList. A row's position is the index the mail
    /// list reports on click, so Receive and ReceiveAll read the friend and the point type from
    /// here.
    /// </summary>
    private List<UIMailFriendPoint> m_lstFriendPoint = new List<UIMailFriendPoint>();
    private int m_iTab = TAB_MAIL;
    private UILabel m_pNoneLabel;
    private UIButton m_pAllAcceptButton;
    /// <summary>
    /// Frames left before the panel is removed. 0 means no close is pending; any positive value
    /// makes OnClick ignore input.
    /// </summary>
    private int m_nRemoveCount = 0;

    public MailUI()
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

        // Passing true includes inactive children, so parts that are hidden at load are still
        // found.
        Transform[] Objs = m_pParent.GetComponentsInChildren<Transform>(true);
        foreach (Transform obj in Objs)
        {
            switch (obj.name)
            {
                case "ListPanel": m_pMailList.Create(this, obj.gameObject); break;
                case "NoneLabel": m_pNoneLabel = obj.GetComponent<UILabel>(); break;
                case "ReceiveAllButton": m_pAllAcceptButton = obj.GetComponent<UIButton>(); break;
            }
        }
        SettingServerList();
    }

    /// <summary>
    /// Rebuilds the list of the open tab from the mail and friend data the server sent.
    /// </summary>
    public void SettingServerList()
    {
        JCNetworkManager pNet = JCNetworkManager.Instance;
        int iCount = 0;
        switch (m_iTab)
        {
            case TAB_PAYMAIL:
                m_pMailList.RefreshPayMail(pNet.m_PayMailList);
                iCount = pNet.m_PayMailList.Count;
                break;
            case TAB_FRIEND:
                // One friend can add two rows: type 0 for given points and type 1 for help points.
                // A friend with 3 given and 2 help points gives two rows that both carry that
                // friend's UID, with types 0 and 1.
                m_lstFriendPoint.Clear();
                foreach (JCFriend pFriend in pNet.m_FriendManager.m_MyFriends.Values)
                {
                    if (pFriend.m_RecvGivePoint > 0)
                    {
                        m_lstFriendPoint.Add(new UIMailFriendPoint(pFriend.m_FriendNickName, pFriend.m_FriendAccountUID, 0, pFriend.m_RecvGivePoint));
                    }
                    if (pFriend.m_RecvHelpPoint > 0)
                    {
                        m_lstFriendPoint.Add(new UIMailFriendPoint(pFriend.m_FriendNickName, pFriend.m_FriendAccountUID, 1, pFriend.m_RecvHelpPoint));
                    }
                }
                m_pMailList.RefreshFriend(m_lstFriendPoint);
                iCount = m_lstFriendPoint.Count;
                break;
            default:
                m_pMailList.RefreshMail(pNet.m_NormalMailList);
                iCount = pNet.m_NormalMailList.Count;
                break;
        }
        // The empty label shows only when there are no rows, and claim-all is enabled only when
        // there is something to claim.
        SetActive(m_pNoneLabel, iCount == 0);
        if (m_pAllAcceptButton != null)
        {
            SetEnabled(m_pAllAcceptButton, iCount > 0, true);
        }
    }

    public override void OnClick(GameObject gs)
    {
        // While a close counts down or a request waits for its callback, every click is dropped,
        // so no second request goes out.
        if (m_nRemoveCount > 0 || m_bWaitServer)
        {
            return;
        }

        switch (gs.name)
        {
            case "CloseButton":
                CloseUI();
                return;
            case "ReceiveAllButton":
                ReceiveAll();
                return;
        }

        for (int i = 0; i < TAB_NAMES.Length; i++)
        {
            if (gs.name == TAB_NAMES[i])
            {
                // Clicking the tab that is already open does nothing; only a change of tab
                // rebuilds the list.
                if (m_iTab != i)
                {
                    m_iTab = i;
                    SettingServerList();
                }
                return;
            }
        }

        // The list reports the index of the clicked row, or a negative value when the click was
        // not on a row's claim button.
        int iIdx = m_pMailList.OnClick(gs);
        if (iIdx >= 0)
        {
            Receive(iIdx);
        }
    }

    private void Receive(int iIdx)
    {
        JCNetworkManager pNet = JCNetworkManager.Instance;
        switch (m_iTab)
        {
            case TAB_PAYMAIL:
                // The index is checked against the current list, so a row left over from an older
                // list sends nothing and m_bWaitServer stays false.
                if (iIdx < pNet.m_PayMailList.Count)
                {
                    m_bWaitServer = true;
                    pNet.SendMailBoxReceiveReq(new JCCallbackFunc(OnMailReceive), pNet.m_PayMailList[iIdx].m_UID);
                }
                break;
            case TAB_FRIEND:
                if (iIdx < m_lstFriendPoint.Count)
                {
                    m_bWaitServer = true;
                    pNet.SendFriendReceiveReq(new JCCallbackFunc(OnFriendReceive), m_lstFriendPoint[iIdx].m_lFriendIndex, (byte)m_lstFriendPoint[iIdx].m_sLoveType);
                }
                break;
            default:
                if (iIdx < pNet.m_NormalMailList.Count)
                {
                    m_bWaitServer = true;
                    pNet.SendMailBoxReceiveReq(new JCCallbackFunc(OnMailReceive), pNet.m_NormalMailList[iIdx].m_UID);
                }
                break;
        }
    }

    /// <summary>
    /// Mail is claimed all at once (UID -1); friend points one friend after another.
    /// </summary>
    private void ReceiveAll()
    {
        // Friend points are claimed one row per request. This sends the first row only, and
        // OnFriendReceiveAll calls back in here while rows remain.
        if (m_iTab == TAB_FRIEND)
        {
            if (m_lstFriendPoint.Count > 0)
            {
                m_bWaitServer = true;
                JCNetworkManager.Instance.SendFriendReceiveReq(new JCCallbackFunc(OnFriendReceiveAll), m_lstFriendPoint[0].m_lFriendIndex, (byte)m_lstFriendPoint[0].m_sLoveType);
            }
            return;
        }
        m_bWaitServer = true;
        // Both mail tabs take this path. The request carries UID -1 and does not name the tab.
        JCNetworkManager.Instance.SendMailBoxReceiveReq(new JCCallbackFunc(OnMailReceive), -1);
    }

    public void OnMailReceive(short sError)
    {
        m_bWaitServer = false;
        // On an error only the wait flag is cleared; the list and the top points keep their old
        // values.
        if (sError != 0)
        {
            return;
        }

        RefreshTopPoint();
        SettingServerList();
        // The claimed items come back in the network manager's gift list, and the popup opens only
        // when that list holds at least one item.
        if (JCNetworkManager.Instance.m_MailGiftList.Count > 0)
        {
            UIManager.Instance().AddUI("AcceptAllUI", new UICallback(OnAcceptAllUI));
        }
    }

    public void OnAcceptAllUI(UIBase pUI, int iSel)
    {
        AcceptAllUI pAccept = pUI as AcceptAllUI;
        List<ITEM_BASE_DATA> pItems = JCNetworkManager.Instance.m_MailGiftList;
        if (pAccept == null)
        {
            return;
        }
        // The count is set before the rows are added. The last AddItem call is flagged (i equals
        // Count - 1), so the popup knows the list is complete.
        pAccept.SetRewardAllCount(pItems.Count, DataManager.Instance().GetGameText("ClaimReward"), DataManager.Instance().GetGameText("AcceptRewardInfo"), null);
        for (int i = 0; i < pItems.Count; i++)
        {
            RewardInfo pInfo = new RewardInfo();
            pInfo.m_TID = pItems[i].m_ItemTID;
            pInfo.m_Count = pItems[i].m_ItemCount;
            pAccept.AddItem(pInfo, false, i == pItems.Count - 1);
        }
    }

    /// <summary>
    /// The error code is not checked here; the list is rebuilt from the server data either way.
    /// </summary>
    public void OnFriendReceive(short sError)
    {
        m_bWaitServer = false;
        RefreshTopPoint();
        SettingServerList();
    }

    public void OnFriendReceiveAll(short sError)
    {
        m_bWaitServer = false;
        // On an error the chain of requests stops after a rebuild, so the rows shown match what is
        // left to claim.
        if (sError != 0)
        {
            SettingServerList();
            return;
        }
        OnFriendReceive(sError);
        // OnFriendReceive has already rebuilt m_lstFriendPoint without the claimed row, so the
        // next ReceiveAll sends the new first row. The chain ends when no rows remain.
        if (m_lstFriendPoint.Count > 0)
        {
            ReceiveAll();
        }
    }

    public override bool Update()
    {
        if (m_nRemoveCount > 0)
        {
            // CloseUI sets the count to 5, so the fifth Update brings it to 0, removes the panel,
            // shows the lobby and returns false. Until then the list keeps updating.
            --m_nRemoveCount;
            if (m_nRemoveCount <= 0)
            {
                UIManager.Instance().RemoveUI("MailUI");
                LobbyUI pLobby = UIManager.Instance().GetUI("LobbyUI") as LobbyUI;
                if (pLobby != null)
                {
                    pLobby.SetActive(true);
                }
                return false;
            }
        }
        m_pMailList.Update();
        return true;
    }

    public override bool CloseUI()
    {
        // A second close while the countdown runs does not restart it.
        if (m_nRemoveCount <= 0)
        {
            m_nRemoveCount = 5;
        }
        return true;
    }
}
