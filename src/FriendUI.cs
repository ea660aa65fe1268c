/*
 * The friends and accept tabs filter the friend manager's data by state and draw at once. The
 * recommend and LINE tabs first ask the server, and OnRefresh draws them when the reply comes.
 * Every row action also sets m_bWaitServer and passes OnRefresh, which unlocks clicks, redraws the
 * open tab and updates the lobby's friend badge. m_eNowType and m_bLineInvite together pick which
 * list a row index refers to: m_pFriends on game tabs, m_pLineFriends on LINE tabs.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Friends, with tabs: friends ("FriendTab"), requests to answer ("AcceptTab"), recommended
/// players ("RecommendTab") and LINE friends ("LineTab": those already playing, to send gifts to,
/// or those to invite). Each row ("ListPanel", card "ItemButton1") shows the leader hero and the
/// name; its "GiftButton" sends friendship points, "AcceptButton" accepts a request,
/// "InviteButton" sends a request (or a LINE invite), "RemoveButton" removes a friend.
/// "SearchButton" asks the player named in "NickInput"; "ReceiveAllButton" opens the gift
/// collection; "CloseButton" closes.
/// </summary>
public class FriendUI : UIBase
{
	/// <summary>
	/// Compared with each friend's m_State cast to EFriendState, so a tab lists the friends whose
	/// state equals its value; the Line value switches to the LINE lists.
	/// </summary>
	public EFriendState m_eNowType = EFriendState.EFriendState_Complete;

	protected ListPanelFriend m_pListPanel = new ListPanelFriend();
	protected List<JCFriend> m_pFriends = new List<JCFriend>();
	/// <summary>
	/// LINE rows, rebuilt from the server's lists whenever a LINE tab is drawn.
	/// </summary>
	protected List<LINEFRIEND> m_pLineFriends = new List<LINEFRIEND>();
	/// <summary>
	/// While the LINE tab is open, picks the invite list (true) or the gift list (false); the tab
	/// buttons set it before SetTab.
	/// </summary>
	protected bool m_bLineInvite = false;
	protected UIInput m_pNickInput = null;
	protected UILabel m_pCountLabel = null;

	public FriendUI()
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
			if (pInputs[i].name == "NickInput")
			{
				m_pNickInput = pInputs[i];
			}
		}
		UILabel[] pLabels = m_pParent.GetComponentsInChildren<UILabel>(true);
		for (int i = 0; i < pLabels.Length; i++)
		{
			if (pLabels[i].name == "FriendCountLabel")
			{
				m_pCountLabel = pLabels[i];
			}
		}
		Transform[] pTrans = m_pParent.GetComponentsInChildren<Transform>(true);
		for (int i = 0; i < pTrans.Length; i++)
		{
			if (pTrans[i].name == "ListPanel")
			{
				m_pListPanel.Create(pTrans[i].gameObject);
				m_pListPanel.SettingIconCnt(1, "ItemCard");
				m_pListPanel.SettingButtonCnt(1);
				m_pListPanel.SettingButtonInfo(0, "ItemButton1");
				break;
			}
		}
		Refresh();
	}

	public bool IsLineList()
	{
		return m_eNowType == EFriendState.EFriendState_Line;
	}

	public bool IsLineGiftMode()
	{
		return IsLineList() && m_bLineInvite == false;
	}

	public bool IsLineInviteMode()
	{
		return IsLineList() && m_bLineInvite;
	}

	/// <summary>
	/// LINE friends to invite (from the invite list the server sent).
	/// </summary>
	public void RefreshLine()
	{
		m_pLineFriends.Clear();
		List<LINE_FRIEND_DATA> pList = JCNetworkManager.Instance.m_pListLineInvite;
		for (int i = 0; i < pList.Count; i++)
		{
			LINEFRIEND pFriend = new LINEFRIEND();
			pFriend.m_sMID = pList[i].m_FriendAccountID;
			// Both fields take the account id, so the row shows the id as its name.
			pFriend.m_sDisplayName = pList[i].m_FriendAccountID;
			pFriend.m_bInvite = true;
			m_pLineFriends.Add(pFriend);
		}
		ShowLineList();
	}

	/// <summary>
	/// LINE friends who play, to send gifts to.
	/// </summary>
	public void RefreshLineGame()
	{
		m_pLineFriends.Clear();
		List<LINE_FRIEND_DATA> pList = JCNetworkManager.Instance.m_pListLineGift;
		for (int i = 0; i < pList.Count; i++)
		{
			LINEFRIEND pFriend = new LINEFRIEND();
			pFriend.m_sMID = pList[i].m_FriendAccountID;
			pFriend.m_sDisplayName = pList[i].m_FriendAccountID;
			pFriend.m_bGame = true;
			pFriend.m_bGift = true;
			m_pLineFriends.Add(pFriend);
		}
		ShowLineList();
	}

	protected void ShowLineList()
	{
		// Emptied so no game friend row is left behind while LINE rows are shown.
		m_pFriends.Clear();
		m_pListPanel.ResetUICount(m_pLineFriends.Count, true);
		for (int i = 0; i < m_pLineFriends.Count; i++)
		{
			m_pListPanel.SetInfo(i, EFriendState.EFriendState_Line, m_pLineFriends[i]);
		}
		m_pListPanel.Update(this, true);
	}

	/// <summary>
	/// Rows of the open tab.
	/// </summary>
	public void Refresh()
	{
		// LINE tabs redraw from the lists the server last sent, without a new request.
		if (IsLineList())
		{
			if (m_bLineInvite)
			{
				RefreshLine();
			}
			else
			{
				RefreshLineGame();
			}
			return;
		}
		m_pFriends.Clear();
		int iFriendCount = 0;
		foreach (JCFriend pFriend in JCNetworkManager.Instance.m_FriendManager.m_MyFriends.Values)
		{
			if (pFriend == null)
			{
				continue;
			}
			// The count label counts every completed friend, whichever tab is open.
			EFriendState eState = (EFriendState)pFriend.m_State;
			if (eState == EFriendState.EFriendState_Complete)
			{
				iFriendCount++;
			}
			// On AcceptTab, for example, only friends whose state is EFriendState_Accept are
			// listed.
			if (eState == m_eNowType)
			{
				m_pFriends.Add(pFriend);
			}
		}
		if (m_pCountLabel != null)
		{
			m_pCountLabel.text = string.Empty + iFriendCount;
		}
		m_pListPanel.ResetUICount(m_pFriends.Count, true);
		for (int i = 0; i < m_pFriends.Count; i++)
		{
			DB_CHARACTER_DATA pLeader = m_pFriends[i].m_LeaderSlot;
			m_pListPanel.SetInfo(i, m_eNowType, m_pFriends[i]);
			m_pListPanel.SetIcon(i, 0, pLeader.m_TID, pLeader.m_Level, pLeader.m_Rare, pLeader.m_Grade, 1);
		}
		m_pListPanel.Update(this, true);
	}

	protected void SetTab(EFriendState eType)
	{
		m_eNowType = eType;
		// These tabs wait for a server list; clicks stay blocked until OnRefresh draws it.
		if (eType == EFriendState.EFriendState_Recommend)
		{
			m_bWaitServer = true;
			JCNetworkManager.Instance.SendUserListReq(OnRefresh);
			return;
		}
		if (eType == EFriendState.EFriendState_Line)
		{
			m_bWaitServer = true;
			if (m_bLineInvite)
			{
				JCNetworkManager.Instance.SendInviteLineFriendListReq(OnRefresh);
			}
			else
			{
				JCNetworkManager.Instance.SendLineFriendListReq(OnRefresh);
			}
			return;
		}
		Refresh();
	}

	public void OnRefresh(short sError)
	{
		// Unlocks and redraws whatever sError is, so a failed request leaves the current data on
		// screen.
		m_bWaitServer = false;
		Refresh();
		LobbyUI pLobby = UIManager.Instance().GetUI("LobbyUI") as LobbyUI;
		if (pLobby != null)
		{
			pLobby.CheckNewUI((int)ELobbyToggleButton.EFRIEND, pLobby.IsCheckFriendNew());
		}
	}

	/// <summary>
	/// Row of a button inside a row's card.
	/// </summary>
	protected int GetRow(GameObject gs)
	{
		// Walks up from the clicked object to each row's root; the first row that is an ancestor
		// wins, and -1 means the click was outside the list.
		for (int i = 0; i < m_pListPanel.GetPanelCount(); i++)
		{
			PanelItemInfo pInfo = m_pListPanel.GetItem(i);
			if (pInfo == null || pInfo.pPanelRootObj == null)
			{
				continue;
			}
			for (Transform pTrans = gs.transform; pTrans != null; pTrans = pTrans.parent)
			{
				if (pTrans.gameObject == pInfo.pPanelRootObj)
				{
					return i;
				}
			}
		}
		return -1;
	}

	public override void OnClick(GameObject gs)
	{
		if (gs == null || m_bWaitServer || IsTip())
		{
			return;
		}
		switch (gs.name)
		{
		case "CloseButton":
			CloseUI();
			return;
		case "FriendTab":
			SetTab(EFriendState.EFriendState_Complete);
			return;
		case "AcceptTab":
			SetTab(EFriendState.EFriendState_Accept);
			return;
		case "RecommendTab":
			SetTab(EFriendState.EFriendState_Recommend);
			return;
		case "LineTab":
			m_bLineInvite = false;
			SetTab(EFriendState.EFriendState_Line);
			return;
		case "LineInviteTab":
			m_bLineInvite = true;
			SetTab(EFriendState.EFriendState_Line);
			return;
		case "ReceiveAllButton":
			// The collection window calls Refresh here when it closes.
			UIManager.Instance().AddUI("FriendGiftAllUi");
			return;
		case "SearchButton":
			// An empty nickname sends nothing.
			if (m_pNickInput != null && !string.IsNullOrEmpty(m_pNickInput.text))
			{
				m_bWaitServer = true;
				JCNetworkManager.Instance.SendFriendInviteReq(m_pNickInput.text, OnRefresh);
			}
			return;
		}

		// Names not handled above are buttons inside a row.
		int iRow = GetRow(gs);
		if (iRow < 0)
		{
			return;
		}
		if (IsLineList())
		{
			if (iRow >= m_pLineFriends.Count)
			{
				return;
			}
			// Locked before the button is known; the else branch unlocks again so a tap on any
			// other part of the row does not freeze the screen.
			m_bWaitServer = true;
			if (gs.name == "InviteButton")
			{
				JCNetworkManager.Instance.SendInviteLineFriendReq(OnRefresh, m_pLineFriends[iRow].m_sMID);
			}
			else if (gs.name == "GiftButton")
			{
				JCNetworkManager.Instance.SendLineFriendGiveReq(OnRefresh, m_pLineFriends[iRow].m_sMID);
			}
			else
			{
				m_bWaitServer = false;
			}
			return;
		}
		if (iRow >= m_pFriends.Count)
		{
			return;
		}
		JCFriend pFriend = m_pFriends[iRow];
		switch (gs.name)
		{
		case "GiftButton":
			m_bWaitServer = true;
			JCNetworkManager.Instance.SendFriendGiveReq(pFriend.m_FriendAccountUID, OnRefresh);
			break;
		case "AcceptButton":
			m_bWaitServer = true;
			JCNetworkManager.Instance.SendFriendAcceptReq(pFriend.m_FriendAccountUID, OnRefresh);
			break;
		case "InviteButton":
			m_bWaitServer = true;
			// Sends the request by the row's nickname, the same call SearchButton uses.
			JCNetworkManager.Instance.SendFriendInviteReq(pFriend.m_FriendNickName, OnRefresh);
			break;
		case "RemoveButton":
			m_bWaitServer = true;
			JCNetworkManager.Instance.SendFriendRemoveReq(pFriend.m_FriendAccountUID, OnRefresh);
			break;
		case "VisitButton":
			// No lock is set here; OnVisit opens VisitUI only on success.
			JCNetworkManager.Instance.SendUserVisiteReq(pFriend.m_FriendNickName, OnVisit);
			break;
		}
	}

	public void OnVisit(short sError)
	{
		if (sError == 0)
		{
			UIManager.Instance().AddUI("VisitUI");
		}
	}

	public override bool CloseUI()
	{
		// Closing shows the lobby again.
		UIManager.Instance().RemoveUI(m_strUIPanelName);
		LobbyUI pLobby = UIManager.Instance().GetUI("LobbyUI") as LobbyUI;
		if (pLobby != null)
		{
			pLobby.SetActive(true);
		}
		return false;
	}
}
