/*
 * Collects in sequence: ReceiveButton queues every friend with points waiting, and each server
 * reply sends the next request, so only one is in flight. m_bWaitServer blocks clicks until the
 * queue runs dry. The total is then read again from the friend manager's data.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Collects the friendship and help points every friend has sent: "ReceiveButton" takes them one
/// friend after another and shows the total ("TotalLabel"); "CloseButton" closes and the friend
/// list refreshes.
/// </summary>
public class FriendGiftAllUi : UIBase
{
	/// <summary>
	/// Friends still to collect from, front first; filled by ReceiveButton and shortened by one per
	/// request.
	/// </summary>
	protected List<JCFriend> m_pWait = new List<JCFriend>();
	protected int m_iTotal = 0;
	protected UILabel m_pTotalLabel = null;

	public FriendGiftAllUi()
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
			if (pLabels[i].name == "TotalLabel")
			{
				m_pTotalLabel = pLabels[i];
			}
		}
		RefreshTotal();
	}

	protected void RefreshTotal()
	{
		m_iTotal = 0;
		foreach (JCFriend pFriend in JCNetworkManager.Instance.m_FriendManager.m_MyFriends.Values)
		{
			if (pFriend != null)
			{
				// Sums both point kinds of every friend, e.g. 3 friendship plus 2 help gives 5.
				m_iTotal += pFriend.m_RecvGivePoint + pFriend.m_RecvHelpPoint;
			}
		}
		if (m_pTotalLabel != null)
		{
			m_pTotalLabel.text = string.Empty + m_iTotal;
		}
	}

	protected void ReceiveNext()
	{
		// An empty queue ends the run: clicks unlock and the label shows what the friend data now
		// holds.
		if (m_pWait.Count == 0)
		{
			m_bWaitServer = false;
			RefreshTotal();
			RefreshTopPoint();
			return;
		}
		JCFriend pFriend = m_pWait[0];
		// Removed before sending, so the reply moves on to the next friend.
		m_pWait.RemoveAt(0);
		JCNetworkManager.Instance.SendFriendReceiveReq(OnReceive, pFriend.m_FriendAccountUID, 0);
	}

	public void OnReceive(short sError)
	{
		// Any error drops the rest of the queue, so ReceiveNext ends the run at once.
		if (sError != 0)
		{
			m_pWait.Clear();
		}
		ReceiveNext();
	}

	public override void OnClick(GameObject gs)
	{
		if (gs == null || m_bWaitServer)
		{
			return;
		}
		if (gs.name == "ReceiveButton")
		{
			m_pWait.Clear();
			foreach (JCFriend pFriend in JCNetworkManager.Instance.m_FriendManager.m_MyFriends.Values)
			{
				if (pFriend != null && (pFriend.m_RecvGivePoint > 0 || pFriend.m_RecvHelpPoint > 0))
				{
					m_pWait.Add(pFriend);
				}
			}
			// Set before ReceiveNext; with nobody queued, ReceiveNext clears it straight away.
			m_bWaitServer = true;
			ReceiveNext();
		}
		else if (gs.name == "CloseButton")
		{
			CloseUI();
		}
	}

	public override bool CloseUI()
	{
		UIManager.Instance().RemoveUI(m_strUIPanelName);
		FriendUI pFriendUI = UIManager.Instance().GetUI("FriendUI") as FriendUI;
		if (pFriendUI != null)
		{
			pFriendUI.Refresh();
		}
		return false;
	}
}
