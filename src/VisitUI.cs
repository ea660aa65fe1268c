using UnityEngine;

/// <summary>
/// Another player's profile after a visit request: name and level ("NameLabel", "LevelLabel"),
/// guild ("GuildLabel"), arena rank ("ArenaRankLabel") and the heroes of the player's party
/// ("HeroIcon1".."HeroIcon5"). "PartyInfoButton" opens the player's decks, "AddFriendButton"
/// sends a friend request, "CloseButton" closes.
/// </summary>
public class VisitUI : UIBase
{
	protected string m_strClassName = string.Empty;
	protected UIButton[] m_pHeroIcons = new UIButton[5];

	public VisitUI()
	{
	}

	public override void Create()
	{
		base.Create();
		if (m_pParent == null)
		{
			return;
		}
		UIButton[] pButtons = m_pParent.GetComponentsInChildren<UIButton>(true);
		for (int i = 0; i < pButtons.Length; i++)
		{
			for (int j = 0; j < m_pHeroIcons.Length; j++)
			{
				if (pButtons[i].name == "HeroIcon" + (j + 1))
				{
					m_pHeroIcons[j] = pButtons[i];
				}
			}
		}
		RefreshSlotUnits();
	}

	/// <summary>
	/// Who opened the visit (the screen to return to).
	/// </summary>
	public void SetClassName(string strClassName)
	{
		m_strClassName = strClassName;
	}

	public void RefreshSlotUnits()
	{
		JCNetworkManager pNet = JCNetworkManager.Instance;
		JCFriendManager pFriends = pNet.m_FriendManager;
		if (m_pParent == null)
		{
			return;
		}
		UILabel[] pLabels = m_pParent.GetComponentsInChildren<UILabel>(true);
		for (int i = 0; i < pLabels.Length; i++)
		{
			switch (pLabels[i].name)
			{
			case "NameLabel": pLabels[i].text = pNet.m_sVisitNickName; break;
			case "LevelLabel": pLabels[i].text = "Lv." + pNet.m_iVisitLevel; break;
			case "GuildLabel": pLabels[i].text = pFriends.m_GuildName; break;
			case "ArenaRankLabel": pLabels[i].text = (pFriends.m_ArenaRank > 0) ? (string.Empty + pFriends.m_ArenaRank) : "-"; break;
			}
		}
		DB_CHARACTER_DATA[] pSlots = pFriends.m_VisitSlot;
		for (int i = 0; i < m_pHeroIcons.Length; i++)
		{
			if (m_pHeroIcons[i] == null)
			{
				continue;
			}
			DB_CHARACTER_DATA pFound = new DB_CHARACTER_DATA();
			for (int j = 0; pSlots != null && j < pSlots.Length; j++)
			{
				if (pSlots[j].m_PlaySlot != null && pSlots[j].m_PlaySlot[(int)EPlaySlotType.EPlaySlotType_Stage] == i + 1)
				{
					pFound = pSlots[j];
					break;
				}
			}
			SetUnitSlot(m_pHeroIcons[i].gameObject, pFound, 100, 100, false);
		}
	}

	public void OnAddFriend(short sError)
	{
		m_bWaitServer = false;
	}

	public override void OnClick(GameObject gs)
	{
		if (gs == null || m_bWaitServer)
		{
			return;
		}
		switch (gs.name)
		{
		case "CloseButton":
			CloseUI();
			break;
		case "PartyInfoButton":
			UIManager.Instance().AddUI("VisitPartyInfoUI");
			break;
		case "AddFriendButton":
			m_bWaitServer = true;
			JCNetworkManager.Instance.SendFriendInviteReq(JCNetworkManager.Instance.m_sVisitNickName, OnAddFriend);
			break;
		}
	}

	public override bool CloseUI()
	{
		// The chat and the ranking hide the lobby menu for the visit and name themselves: the
		// visit goes back to them over the lobby.
		if (m_strClassName.Length > 0)
		{
			LobbyUI pLobbyUI = UIManager.Instance().GetUI("LobbyUI") as LobbyUI;
			if (pLobbyUI != null)
			{
				pLobbyUI.SetActive(true);
			}
		}
		UIManager.Instance().RemoveUI("VisitPartyInfoUI");
		UIManager.Instance().RemoveUI(m_strUIPanelName);
		return false;
	}
}
