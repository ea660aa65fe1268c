/*
 * Shows the special mission whose id the network manager holds in m_iSpecialEventPlayID and claims
 * its reward. Create binds the labels, the complete button and the reward icon by name, then calls
 * Refresh, which redraws everything from DataManager's mission data and the current play count.
 * IsNew decides both whether the complete button is enabled and whether a tap on it sends the
 * claim; m_bWaitServer blocks taps until OnReward redraws.
 */
using UnityEngine;

/// <summary>
/// Special mission: the mission the server says is running (JCNetworkManager
/// m_iSpecialEventPlayID) with its name, description, progress against its goal and reward.
/// "CompleteButton" claims the reward once the goal is reached; "CloseButton" closes.
/// </summary>
public class SMissionUI : UIBase
{
	protected UILabel m_pNameLabel = null;
	protected UILabel m_pDescLabel = null;
	protected UILabel m_pProgressLabel = null;
	protected UIButton m_pCompleteButton = null;
	protected GameObject m_pRewardIcon = null;

	public SMissionUI()
	{
	}

	/// <summary>
	/// The running mission's goal is reached and its reward not yet claimed.
	/// </summary>
	public static bool IsNew()
	{
		SpecialMission pMission = DataManager.Instance().GetSpecialMission(JCNetworkManager.Instance.m_iSpecialEventPlayID);
		if (pMission == null)
		{
			return false;
		}
		// Only the first requirement counts: with m_iReq[0] = 5, a play count of 5 or more returns
		// true.
		return JCNetworkManager.Instance.m_iSpecialEventPlayCount >= pMission.m_iReq[0];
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
			switch (pLabels[i].name)
			{
			case "MissionNameLabel": m_pNameLabel = pLabels[i]; break;
			case "MissionDescLabel": m_pDescLabel = pLabels[i]; break;
			case "ProgressLabel": m_pProgressLabel = pLabels[i]; break;
			}
		}
		UIButton[] pButtons = m_pParent.GetComponentsInChildren<UIButton>(true);
		for (int i = 0; i < pButtons.Length; i++)
		{
			if (pButtons[i].name == "CompleteButton")
			{
				m_pCompleteButton = pButtons[i];
			}
			else if (pButtons[i].name == "RewardIcon")
			{
				// The reward icon is searched among buttons, so the object named RewardIcon must
				// carry a UIButton to be found.
				m_pRewardIcon = pButtons[i].gameObject;
			}
		}
		Refresh();
	}

	public void Refresh()
	{
		SpecialMission pMission = DataManager.Instance().GetSpecialMission(JCNetworkManager.Instance.m_iSpecialEventPlayID);
		if (pMission == null)
		{
			// With no mission data the labels keep their previous text and only the claim button
			// is disabled.
			SetEnabled(m_pCompleteButton, false);
			return;
		}
		if (m_pNameLabel != null)
		{
			m_pNameLabel.text = pMission.m_MissionName;
		}
		if (m_pDescLabel != null)
		{
			m_pDescLabel.text = pMission.m_MissionDesc;
		}
		if (m_pProgressLabel != null)
		{
			// Progress is capped at the goal: a count of 7 against a goal of 5 shows 5/5.
			m_pProgressLabel.text = Mathf.Min(JCNetworkManager.Instance.m_iSpecialEventPlayCount, pMission.m_iReq[0]) + "/" + pMission.m_iReq[0];
		}
		SetIconUI(pMission.m_iItemID, m_pRewardIcon, 0, 0, 0, pMission.m_iItemCount, 1);
		SetEnabled(m_pCompleteButton, IsNew(), true);
	}

	public void OnReward(short sError)
	{
		// Any reply, success or error, clears the wait flag and redraws from the count the network
		// manager now holds.
		m_bWaitServer = false;
		Refresh();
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
		else if (gs.name == "CompleteButton" && IsNew())
		{
			m_bWaitServer = true;
			JCNetworkManager.Instance.SendSpecialMissionRewardReq(OnReward, JCNetworkManager.Instance.m_iSpecialEventPlayID);
		}
	}

	public override bool CloseUI()
	{
		// Closing removes this panel by its own name and shows the lobby again if LobbyUI is open.
		UIManager.Instance().RemoveUI(m_strUIPanelName);
		LobbyUI pLobby = UIManager.Instance().GetUI("LobbyUI") as LobbyUI;
		if (pLobby != null)
		{
			pLobby.SetActive(true);
		}
		return false;
	}
}
