using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Daily connection rewards: one slot per reward of the table ("RewardSlot1"..), with its items,
/// the play time it needs ("TimeLabel") and a "CompleteSprite" once claimed (bit iID of the
/// server's flag). "AcceptButton" claims the first reward whose time has come and that is not
/// claimed yet; otherwise "RemainTimeLabel" counts down to the next one. The claimed items are
/// shown in the reward list. "CloseButton" closes.
/// </summary>
public class ConnectionRewardUI : UIBase
{
	protected const int SLOT_MAX = 8;

	protected List<ConnectionReward> m_pRewards = new List<ConnectionReward>();
	protected GameObject[] m_pSlots = new GameObject[SLOT_MAX];
	protected UIButton m_pAcceptButton = null;
	protected UILabel m_pRemainTimeLabel = null;
	protected ConnectionReward m_pRecvReward = null;
	protected float m_fRefreshTime = 0.0f;

	public ConnectionRewardUI()
	{
	}

	public override void Create()
	{
		base.Create();
		if (m_pParent == null)
		{
			return;
		}
		Transform[] pTrans = m_pParent.GetComponentsInChildren<Transform>(true);
		for (int i = 0; i < pTrans.Length; i++)
		{
			int iIndex = GetNameIndex(pTrans[i].name, "RewardSlot");
			if (iIndex >= 1 && iIndex <= SLOT_MAX)
			{
				m_pSlots[iIndex - 1] = pTrans[i].gameObject;
			}
		}
		UIButton[] pButtons = m_pParent.GetComponentsInChildren<UIButton>(true);
		for (int i = 0; i < pButtons.Length; i++)
		{
			if (pButtons[i].name == "AcceptButton")
			{
				m_pAcceptButton = pButtons[i];
			}
		}
		UILabel[] pLabels = m_pParent.GetComponentsInChildren<UILabel>(true);
		for (int i = 0; i < pLabels.Length; i++)
		{
			if (pLabels[i].name == "RemainTimeLabel")
			{
				m_pRemainTimeLabel = pLabels[i];
			}
		}

		m_pRewards.Clear();
		Dictionary<int, ConnectionReward> pDic = DataManager.Instance().GetConnectionRewardDic();
		if (pDic != null)
		{
			foreach (ConnectionReward pReward in pDic.Values)
			{
				// Claimed state is bit iID of the flag; ids below 1 are not rewards.
				if (pReward.iID >= 1)
				{
					m_pRewards.Add(pReward);
				}
			}
		}
		m_pRewards.Sort(delegate (ConnectionReward a, ConnectionReward b) { return a.iID.CompareTo(b.iID); });
		Refresh();
	}

	/// <summary>
	/// Seconds played today, as the server counted them plus the time since they arrived.
	/// </summary>
	protected long GetPlayTime()
	{
		JCNetworkManager pNet = JCNetworkManager.Instance;
		return pNet.m_iDailyConnectionTime + (pNet.GetNowTicks() - pNet.m_iGetDailyConnectionTime);
	}

	protected bool IsReceived(ConnectionReward pReward)
	{
		return (JCNetworkManager.Instance.m_DailyConnectionFlag & (1 << pReward.iID)) != 0;
	}

	/// <summary>
	/// The reward that can be claimed now, or null.
	/// </summary>
	protected ConnectionReward GetNowReward()
	{
		long lTime = GetPlayTime();
		for (int i = 0; i < m_pRewards.Count; i++)
		{
			if (lTime > m_pRewards[i].iReqTime && !IsReceived(m_pRewards[i]))
			{
				return m_pRewards[i];
			}
		}
		return null;
	}

	public void Refresh()
	{
		long lTime = GetPlayTime();
		long lNext = -1;
		for (int i = 0; i < SLOT_MAX; i++)
		{
			bool bShow = i < m_pRewards.Count;
			SetActive(m_pSlots[i], bShow);
			if (!bShow || m_pSlots[i] == null)
			{
				continue;
			}
			ConnectionReward pReward = m_pRewards[i];
			SetIconUI(pReward.iRewardItems[0], m_pSlots[i], 0, 0, 0, pReward.iRewardItemCounts[0], 1);
			SetNewIcon(m_pSlots[i], "CompleteSprite", IsReceived(pReward));
			UILabel[] pLabels = m_pSlots[i].GetComponentsInChildren<UILabel>(true);
			for (int j = 0; j < pLabels.Length; j++)
			{
				if (pLabels[j].name == "TimeLabel")
				{
					pLabels[j].text = (pReward.iReqTime / 60) + "min";
				}
			}
			if (lNext < 0 && lTime <= pReward.iReqTime)
			{
				lNext = pReward.iReqTime - lTime;
			}
		}
		ConnectionReward pNow = GetNowReward();
		SetEnabled(m_pAcceptButton, pNow != null && !m_bWaitServer, true);
		if (m_pRemainTimeLabel != null)
		{
			if (pNow != null || lNext < 0)
			{
				m_pRemainTimeLabel.text = string.Empty;
			}
			else
			{
				m_pRemainTimeLabel.text = string.Format("{0:00}:{1:00}", lNext / 60, lNext % 60);
			}
		}
	}

	public override bool Update()
	{
		if (Time.realtimeSinceStartup - m_fRefreshTime >= 1.0f)
		{
			m_fRefreshTime = Time.realtimeSinceStartup;
			Refresh();
		}
		return true;
	}

	public override void OnClick(GameObject gs)
	{
		if (gs == null || m_bWaitServer)
		{
			return;
		}
		if (gs.name == "CloseButton")
		{
			CloseUI();
		}
		else if (gs.name == "AcceptButton")
		{
			m_pRecvReward = GetNowReward();
			if (m_pRecvReward == null)
			{
				return;
			}
			m_bWaitServer = true;
			JCNetworkManager.Instance.SendDailyConnectionRewardReq(OnRecvReward, m_pRecvReward.iID);
		}
	}

	public void OnRecvReward(short sError)
	{
		m_bWaitServer = false;
		Refresh();
		if (sError != 0 || m_pRecvReward == null)
		{
			return;
		}
		RefreshTopPoint();
		UIManager.Instance().AddUI("AcceptAllUI", OnAcceptAllUI);
	}

	public void OnAcceptAllUI(UIBase pUI, int iSel)
	{
		AcceptAllUI pAccept = pUI as AcceptAllUI;
		if (pAccept == null || m_pRecvReward == null)
		{
			return;
		}
		int iCount = 0;
		for (int i = 0; i < m_pRecvReward.iRewardItems.Length; i++)
		{
			if (m_pRecvReward.iRewardItems[i] == 0)
			{
				continue;
			}
			RewardInfo pInfo = new RewardInfo();
			pInfo.m_TID = m_pRecvReward.iRewardItems[i];
			pInfo.m_Count = m_pRecvReward.iRewardItemCounts[i];
			pAccept.AddItem(pInfo, false, i == m_pRecvReward.iRewardItems.Length - 1);
			iCount++;
		}
		pAccept.SetRewardAllCount(iCount, DataManager.Instance().GetGameText("ClaimReward"), DataManager.Instance().GetGameText("AcceptRewardInfo"));
		m_pRecvReward = null;
	}

	public override bool CloseUI()
	{
		UIManager.Instance().RemoveUI(m_strUIPanelName);
		return false;
	}
}
