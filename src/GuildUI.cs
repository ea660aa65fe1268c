/*
 * Drives the guild hub screen from the guild state kept in JCNetworkManager. InitUI picks a panel
 * through GetMyPanel and SetGuild, which either requests a guild list or shows the player's guild
 * and requests its members. Each request sets m_bWaitServer, which blocks OnClick until the
 * matching On... callback clears it and redraws from the network manager's lists. Tapped rows are
 * mapped back to data by index, so m_lstShowGuild and m_lstMember must stay in the order the rows
 * were drawn. Closing is deferred: CloseMainUI starts a frame countdown that Update finishes by
 * removing the hub and showing the lobby.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Guild hub. A player without a guild sees the guild lists ("GuildNonePanel": recommended,
/// ranking, search; a row's "InfoButton" opens GuildInfoUI) and can create one. A member sees
/// the guild's info and member list ("GuildMemberPanel"); the master and sub-master see the same
/// with the management buttons ("GuildMasterPanel"). Sub-screens (shop, war, records, rewards,
/// management) open over it.
/// </summary>
public class GuildUI : UIBase
{
	/// <summary>
	/// Set in Create and cleared in Release, so Instance() returns null while no created hub
	/// exists.
	/// </summary>
	private static GuildUI s_pInstance = null;

	/// <summary>
	/// The member the player last tapped (member list or GuildInfoUI row).
	/// </summary>
	public GuildMemberData m_pSelectMember = null;

	/// <summary>
	/// False while a guild war battle is being entered from the war screens.
	/// </summary>
	public bool m_bActiveLobby = true;

	/// <summary>
	/// The panel SetGuild last showed; Update uses it to decide which list panel to tick.
	/// </summary>
	private EGuildUIPanel m_eNowPanel = EGuildUIPanel.E_NONE;
	/// <summary>
	/// The kind of the last guild list request. It selects the m_lstGuildInfo slot that
	/// RefreshGuildList reads and the join mode passed to GuildInfoUI.
	/// </summary>
	private EGUILDSUMMARY m_eNowList = EGUILDSUMMARY.E_RECOMMEND;
	/// <summary>
	/// Indexed by EGuildUIPanel; entries stay null for panels not found under the parent.
	/// </summary>
	private GameObject[] m_pPanels = new GameObject[(int)EGuildUIPanel.E_GuildPanelCnt];
	private DragPanel m_pGuildListPanel = null;
	private DragPanel m_pMemberListPanel = null;
	/// <summary>
	/// Rows in drawn order; a tapped guild list row index is resolved through this list.
	/// </summary>
	private List<GuildData> m_lstShowGuild = new List<GuildData>();
	/// <summary>
	/// Members in drawn order (sorted by level); a tapped member row index is resolved through this
	/// list.
	/// </summary>
	private List<GuildMemberData> m_lstMember = new List<GuildMemberData>();
	private GuildData m_pSelectGuild = null;
	private UIInput m_pSearchInput = null;
	private UILabel m_pGuildNameLabel = null;
	private UILabel m_pGuildLevelLabel = null;
	private UILabel m_pGuildRankingLabel = null;
	private UILabel m_pGuildPointLabel = null;
	private UILabel m_pGuildMemberLabel = null;
	private UILabel m_pNoticeLabel = null;
	private UITexture m_pFlagTexture = null;
	/// <summary>
	/// Frames left before the hub removes itself. Zero means no close is pending; while it is
	/// positive, OnClick ignores input.
	/// </summary>
	private int m_nRemoveCount = 0;

	public GuildUI()
		: base()
	{
	}

	public static GuildUI Instance()
	{
		return s_pInstance;
	}

	public override void Create()
	{
		base.Create();
		if (m_pParent == null)
		{
			return;
		}
		// Registered only after the parent check, so a Create without a parent leaves the previous
		// instance in place.
		s_pInstance = this;

		Transform[] Objs = m_pParent.GetComponentsInChildren<Transform>(true);
		foreach (Transform obj in Objs)
		{
			switch (obj.name)
			{
				case "GuildNonePanel": m_pPanels[(int)EGuildUIPanel.E_GuildNonePanel] = obj.gameObject; break;
				case "GuildMasterPanel": m_pPanels[(int)EGuildUIPanel.E_GuildMasterPanel] = obj.gameObject; break;
				case "GuildMemberPanel": m_pPanels[(int)EGuildUIPanel.E_GuildMemberPanel] = obj.gameObject; break;
				case "GuildListPanel":
					// Each guild row exposes one button, "InfoButton", so GetButtonByGO can later
					// turn a tap into a row index.
					m_pGuildListPanel = new DragPanel();
					m_pGuildListPanel.Create(obj.gameObject);
					m_pGuildListPanel.SettingButtonCnt(1);
					m_pGuildListPanel.SettingButtonInfo(0, "InfoButton");
					break;
				case "MemberListPanel":
					// Each member row exposes one button, "MemberButton", which OnClick resolves
					// to an index into m_lstMember.
					m_pMemberListPanel = new DragPanel();
					m_pMemberListPanel.Create(obj.gameObject);
					m_pMemberListPanel.SettingButtonCnt(1);
					m_pMemberListPanel.SettingButtonInfo(0, "MemberButton");
					break;
				case "SearchInput": m_pSearchInput = obj.GetComponent<UIInput>(); break;
				case "GuildNameLabel": m_pGuildNameLabel = obj.GetComponent<UILabel>(); break;
				case "GuildLevelLabel": m_pGuildLevelLabel = obj.GetComponent<UILabel>(); break;
				case "GuildRankingLabel": m_pGuildRankingLabel = obj.GetComponent<UILabel>(); break;
				case "GuildPointLabel": m_pGuildPointLabel = obj.GetComponent<UILabel>(); break;
				case "GuildMemberLabel": m_pGuildMemberLabel = obj.GetComponent<UILabel>(); break;
				case "NoticeLabel": m_pNoticeLabel = obj.GetComponent<UILabel>(); break;
				case "FlagTexture": m_pFlagTexture = obj.GetComponent<UITexture>(); break;
			}
		}
		// Also called from CloseMainUI when the hub starts closing.
		GuildWarUIManager.Instance().Init();
	}

	/// <summary>
	/// Runs each time the lobby opens the guild (after the guild load reply).
	/// </summary>
	public override void InitUI()
	{
		base.InitUI();
		// Resetting the countdown cancels any close that was still pending when the hub is shown
		// again.
		m_nRemoveCount = 0;
		m_bActiveLobby = true;

		AllBGUI pAllBG = UIManager.Instance().GetUI("ALLBG") as AllBGUI;
		if (pAllBG != null)
		{
			pAllBG.SetActiveTopMenu(true);
		}

		// The panel follows the loaded guild: no guild, master, or any other member.
		SetGuild(GetMyPanel());
	}

	public static bool IsMyGuild()
	{
		// A guild object whose UID is 0 counts as no guild.
		return JCNetworkManager.Instance.m_pMyGuild != null && JCNetworkManager.Instance.m_pMyGuild.m_GuildUID != 0;
	}

	/// <summary>
	/// True for the guild master and the sub-master.
	/// </summary>
	public static bool IsGuildManager()
	{
		if (IsMyGuild() == false)
		{
			return false;
		}
		GuildData pGuild = JCNetworkManager.Instance.m_pMyGuild;
		// The master is recognized by nickname alone. The sub-master is found through the loaded
		// member list, so until that list is filled a sub-master is treated as an ordinary member.
		if (pGuild.m_MasterNickName == JCNetworkManager.Instance.GetNickName())
		{
			return true;
		}
		GuildMemberData pMe = FindMember(JCNetworkManager.Instance.GetNickName());
		return pMe != null && pMe.m_MemberType == (short)EGuildMemberType.eGuildMemberType_SubMaster;
	}

	private static GuildMemberData FindMember(string strNick)
	{
		// A linear search by nickname that returns the first match, or null when the list is
		// missing.
		List<GuildMemberData> pList = JCNetworkManager.Instance.m_lstGuildUserData[(int)EGUILDMEMBER.E_MYGUILDMEMBER];
		if (pList == null)
		{
			return null;
		}
		for (int i = 0; i < pList.Count; i++)
		{
			if (pList[i].m_NickName == strNick)
			{
				return pList[i];
			}
		}
		return null;
	}

	private EGuildUIPanel GetMyPanel()
	{
		if (IsMyGuild() == false)
		{
			return EGuildUIPanel.E_GuildNonePanel;
		}
		// Only the master gets the master panel; a sub-master gets the member panel, while
		// IsGuildManager still grants management actions on member taps.
		return JCNetworkManager.Instance.m_pMyGuild.m_MasterNickName == JCNetworkManager.Instance.GetNickName() ? EGuildUIPanel.E_GuildMasterPanel : EGuildUIPanel.E_GuildMemberPanel;
	}

	/// <summary>
	/// Shows one of the hub's panels. The master and member panels (re)load the member list; the
	/// no-guild panel loads the recommended guilds.
	/// </summary>
	public void SetGuild(EGuildUIPanel ePanel)
	{
		// After creating or joining a guild the master/member choice follows the loaded guild; with
		// no guild loaded only the guild lists can be shown.
		if (ePanel == EGuildUIPanel.E_GuildMasterPanel || ePanel == EGuildUIPanel.E_GuildMemberPanel)
		{
			if (IsMyGuild() == false)
			{
				ePanel = EGuildUIPanel.E_GuildNonePanel;
			}
			else if (JCNetworkManager.Instance.m_pMyGuild.m_MasterNickName == JCNetworkManager.Instance.GetNickName())
			{
				ePanel = EGuildUIPanel.E_GuildMasterPanel;
			}
		}
		m_eNowPanel = ePanel;

		for (int i = 0; i < m_pPanels.Length; i++)
		{
			SetActive(m_pPanels[i], false);
		}
		// The member panel's content is shared with the master panel, which adds the management
		// buttons on top.
		if (ePanel == EGuildUIPanel.E_GuildMasterPanel)
		{
			SetActive(m_pPanels[(int)EGuildUIPanel.E_GuildMemberPanel], true);
		}
		// Only values that index into m_pPanels are activated; any other value just triggers the
		// data request below.
		if (ePanel >= 0 && (int)ePanel < m_pPanels.Length)
		{
			SetActive(m_pPanels[(int)ePanel], true);
		}

		if (ePanel == EGuildUIPanel.E_GuildNonePanel || ePanel == EGuildUIPanel.E_GuildCreatePanel)
		{
			RequestGuildList(EGUILDSUMMARY.E_RECOMMEND);
		}
		else
		{
			RefreshGuildInfo();
			// Draws the header from cached guild data now and blocks clicks until OnMemberAll
			// delivers the member list.
			m_bWaitServer = true;
			JCNetworkManager.Instance.SendGuildMemberAllReq(JCNetworkManager.Instance.m_pMyGuild.m_GuildName, new JCCallbackFunc(OnMemberAll));
		}
	}

	public void OnMemberAll(short sError)
	{
		m_bWaitServer = false;
		// On error the lock is released but the previously drawn rows stay.
		if (sError != 0)
		{
			return;
		}
		RefreshMemberInfo();
	}

	/// <summary>
	/// Guild name, level, rank, points, members and notice of the player's guild.
	/// </summary>
	public void RefreshGuildInfo()
	{
		GuildData pGuild = JCNetworkManager.Instance.m_pMyGuild;
		if (pGuild == null)
		{
			return;
		}
		if (m_pGuildNameLabel != null) m_pGuildNameLabel.text = pGuild.m_GuildName;
		if (m_pGuildLevelLabel != null) m_pGuildLevelLabel.text = pGuild.m_GuildLevel.ToString();
		if (m_pGuildRankingLabel != null) m_pGuildRankingLabel.text = pGuild.m_GuildRank.ToString();
		if (m_pGuildPointLabel != null) m_pGuildPointLabel.text = pGuild.m_GuildExp.ToString();
		if (m_pGuildMemberLabel != null) m_pGuildMemberLabel.text = pGuild.m_CurrentMemberCount + "/" + pGuild.m_MaxMemberCount;
		// The notice passes through the chat filter before display.
		if (m_pNoticeLabel != null) m_pNoticeLabel.text = DataManager.Instance().FilteringChattingMessage(pGuild.m_GuildNotice);
		if (m_pFlagTexture != null)
		{
			// m_GuildMark is formatted as it is, so mark 5 loads "guildbanner/flag_0005".
			m_pFlagTexture.SetCustomTexture(UIManager.Instance().GetUITex(string.Format("guildbanner/flag_{0:0000}", pGuild.m_GuildMark)));
		}
	}

	/// <summary>
	/// Rebuilds the member list of the player's guild, highest level first.
	/// </summary>
	public void RefreshMemberInfo()
	{
		m_lstMember.Clear();
		List<GuildMemberData> pList = JCNetworkManager.Instance.m_lstGuildUserData[(int)EGUILDMEMBER.E_MYGUILDMEMBER];
		if (pList != null)
		{
			m_lstMember.AddRange(pList);
		}
		// Sorts by descending level: levels 12, 30 and 7 become 30, 12, 7. List.Sort is not
		// stable, so members of equal level may swap places between refreshes.
		m_lstMember.Sort(delegate(GuildMemberData a, GuildMemberData b) { return b.m_Level.CompareTo(a.m_Level); });

		if (m_pMemberListPanel == null)
		{
			return;
		}
		// Panel row i shows m_lstMember[i], which OnClick relies on to find the tapped member.
		m_pMemberListPanel.ResetUICount(m_lstMember.Count, true);
		for (int i = 0; i < m_lstMember.Count; i++)
		{
			PanelItemInfo pInfo = m_pMemberListPanel.GetPanel(i);
			if (pInfo != null)
			{
				SettingMemberInfo(pInfo, m_lstMember[i], EGUILDMEMBER_ARRAYAL.ELEVEL);
			}
		}
		m_pMemberListPanel.Refresh(true);
		// Redraws the header after the member reply has been applied.
		RefreshGuildInfo();
	}

	/// <summary>
	/// Fills one member row: name, level, donated points, last login and the leader's icon. The
	/// sort key decides which value the row's "ValueLabel" shows.
	/// </summary>
	public void SettingMemberInfo(PanelItemInfo pInfo, GuildMemberData pMemberInfo, EGUILDMEMBER_ARRAYAL eSort)
	{
		if (pInfo == null || pInfo.pPanelRootObj == null || pMemberInfo == null)
		{
			return;
		}

		UILabel[] pLabels = pInfo.pPanelRootObj.GetComponentsInChildren<UILabel>(true);
		for (int i = 0; i < pLabels.Length; i++)
		{
			switch (pLabels[i].name)
			{
				case "UserLabel": pLabels[i].text = pMemberInfo.m_NickName; break;
				case "LevelLabel": pLabels[i].text = "LV." + pMemberInfo.m_Level; break;
				case "GuildPointLabel": pLabels[i].text = pMemberInfo.m_DonatePoint.ToString(); break;
				case "AccessTimeLabel":
					{
						// Time since last login. A last login after the current tick would give a
						// negative value, so it is clamped: now 1000 and login 1200 gives -200,
						// shown as 0.
						long lTime = JCNetworkManager.Instance.GetNowTicks() - pMemberInfo.m_LastLoginTime;
						pLabels[i].text = DataManager.Instance().GetTimeText(lTime < 0 ? 0 : lTime);
					}
					break;
				case "ValueLabel":
					// Only EPOWER and EGUILDPOINT change the value shown. Every other key,
					// including the ELEVEL passed by RefreshMemberInfo, shows the level.
					switch (eSort)
					{
						case EGUILDMEMBER_ARRAYAL.EPOWER: pLabels[i].text = DataManager.Instance().CalcPower(pMemberInfo.m_LeaderSlot).ToString(); break;
						case EGUILDMEMBER_ARRAYAL.EGUILDPOINT: pLabels[i].text = pMemberInfo.m_DonatePoint.ToString(); break;
						default: pLabels[i].text = pMemberInfo.m_Level.ToString(); break;
					}
					break;
			}
		}

		Transform[] pTrans = pInfo.pPanelRootObj.GetComponentsInChildren<Transform>(true);
		for (int i = 0; i < pTrans.Length; i++)
		{
			if (pTrans[i].name == "HeroIcon")
			{
				SetUnitSlot(pTrans[i].gameObject, pMemberInfo.m_LeaderSlot, 0, 0, false);
			}
			else if (pTrans[i].name == "GuildMaster")
			{
				// At most one of the two rank icons is on, since each member has a single member
				// type.
				SetActive(pTrans[i].gameObject, pMemberInfo.m_MemberType == (short)EGuildMemberType.eGuildMemberType_Master);
			}
			else if (pTrans[i].name == "GuildManager")
			{
				SetActive(pTrans[i].gameObject, pMemberInfo.m_MemberType == (short)EGuildMemberType.eGuildMemberType_SubMaster);
			}
		}
	}

	private void RequestGuildList(EGUILDSUMMARY eList)
	{
		m_eNowList = eList;
		m_bWaitServer = true;
		switch (eList)
		{
			case EGUILDSUMMARY.E_RANK:
				JCNetworkManager.Instance.SendGuildRankingReq(1, new JCCallbackFunc(OnGuildList));
				break;
			case EGUILDSUMMARY.E_SEARCH:
				// Without an input field, the search is sent with an empty string.
				JCNetworkManager.Instance.SendSearchGuildReq(EGUILDSUMMARY.E_SEARCH, m_pSearchInput != null ? m_pSearchInput.text : string.Empty, new JCCallbackFunc(OnGuildList));
				break;
			case EGUILDSUMMARY.E_INVITE:
				JCNetworkManager.Instance.SendGuildInvitationListReq(1, new JCCallbackFunc(OnGuildList));
				break;
			default:
				// Any kind not handled above falls back to the recommended list. m_eNowList is
				// rewritten so that RefreshGuildList reads the recommended slot.
				m_eNowList = EGUILDSUMMARY.E_RECOMMEND;
				JCNetworkManager.Instance.SendRecommendGuildReq(new JCCallbackFunc(OnGuildList));
				break;
		}
	}

	public void OnGuildList(short sError)
	{
		m_bWaitServer = false;
		if (sError != 0)
		{
			return;
		}
		RefreshGuildList();
	}

	public void RefreshGuildList()
	{
		m_lstShowGuild.Clear();
		// Reads the slot matching m_eNowList. Because OnClick is blocked while a request is
		// pending, this is the slot of the request just answered.
		List<GuildData> pList = JCNetworkManager.Instance.m_lstGuildInfo[(int)m_eNowList];
		if (pList != null)
		{
			m_lstShowGuild.AddRange(pList);
		}
		if (m_pGuildListPanel == null)
		{
			return;
		}

		m_pGuildListPanel.ResetUICount(m_lstShowGuild.Count, true);
		for (int i = 0; i < m_lstShowGuild.Count; i++)
		{
			PanelItemInfo pInfo = m_pGuildListPanel.GetPanel(i);
			// Rows without an object are skipped but keep their index, so row i still matches
			// m_lstShowGuild[i].
			if (pInfo == null || pInfo.pPanelRootObj == null)
			{
				continue;
			}
			GuildData pGuild = m_lstShowGuild[i];
			UILabel[] pLabels = pInfo.pPanelRootObj.GetComponentsInChildren<UILabel>(true);
			for (int j = 0; j < pLabels.Length; j++)
			{
				switch (pLabels[j].name)
				{
					case "GuildNameLabel": pLabels[j].text = pGuild.m_GuildName; break;
					case "GuildLevelLabel": pLabels[j].text = pGuild.m_GuildLevel.ToString(); break;
					case "GuildRankingLabel": pLabels[j].text = pGuild.m_GuildRank.ToString(); break;
					case "GuildMemberLabel": pLabels[j].text = pGuild.m_CurrentMemberCount + "/" + pGuild.m_MaxMemberCount; break;
					case "MasterLabel": pLabels[j].text = pGuild.m_MasterNickName; break;
				}
			}
		}
		m_pGuildListPanel.Refresh(true);
	}

	/// <summary>
	/// Loads the tapped guild's members, then opens its info screen.
	/// </summary>
	public void OnGuildInfoMember(short sError)
	{
		m_bWaitServer = false;
		// Opens nothing on error or without a selected guild, but the click lock is released
		// either way.
		if (sError != 0 || m_pSelectGuild == null)
		{
			return;
		}
		UIManager.Instance().AddUI("GuildInfoUI", new UICallback(OnGuildInfoUI));
	}

	public void OnGuildInfoUI(UIBase pUI, int iSel)
	{
		GuildInfoUI pInfo = pUI as GuildInfoUI;
		if (pInfo == null || m_pSelectGuild == null)
		{
			return;
		}
		// Maps the list the guild was picked from to GuildInfoUI's join mode. Ranking and
		// invitations have their own modes; recommend and search both use the recommend mode.
		EGuildNone eJoinType = EGuildNone.E_SortRecommend;
		if (m_eNowList == EGUILDSUMMARY.E_RANK)
		{
			eJoinType = EGuildNone.E_SortRanking;
		}
		else if (m_eNowList == EGUILDSUMMARY.E_INVITE)
		{
			eJoinType = EGuildNone.E_SortAccept;
		}
		// The members are copied into a new list, so GuildInfoUI does not hold the network
		// manager's list object.
		List<GuildMemberData> pMembers = new List<GuildMemberData>();
		List<GuildMemberData> pList = JCNetworkManager.Instance.m_lstGuildUserData[(int)EGUILDMEMBER.E_MYGUILDMEMBER];
		if (pList != null)
		{
			pMembers.AddRange(pList);
		}
		pInfo.Init(eJoinType, m_pSelectGuild, pMembers);
	}

	public void OnUserVisit(short sError)
	{
		m_bWaitServer = false;
		if (sError != 0)
		{
			return;
		}
		UIManager.Instance().AddUI("VisitUI", null, 0);
	}

	public void PopupCallBack_Leave(bool bOK)
	{
		// Sending needs the loaded guild's name, so nothing is sent if the player has no guild
		// when the popup is confirmed.
		if (bOK == false || IsMyGuild() == false)
		{
			return;
		}
		m_bWaitServer = true;
		JCNetworkManager.Instance.SendLeaveGuildReq(JCNetworkManager.Instance.m_pMyGuild.m_GuildName, new JCCallbackFunc(OnLeaveGuild));
	}

	public void OnLeaveGuild(short sError)
	{
		m_bWaitServer = false;
		if (sError != 0)
		{
			return;
		}
		// After leaving, the hub switches to the no-guild panel, which requests the recommended
		// guilds.
		SetGuild(EGuildUIPanel.E_GuildNonePanel);
	}

	public void Callback_RuleUI(UIBase pUi, int nSel)
	{
		if (pUi == null)
		{
			return;
		}
		((RuleUI)pUi).SettingMainUI(this);
	}

	/// <summary>
	/// A guild sub-screen opened over the hub hides it until it is closed again.
	/// </summary>
	public void OnSubUI(UIBase pUI, int iSel)
	{
		if (pUI == null)
		{
			return;
		}
		GuildWarUIManager.Instance().AddGuildSubUI(pUI);
	}

	/// <summary>
	/// The records screen counts the loaded records, then asks for them afresh.
	/// </summary>
	public void OnScriptoriumUI(UIBase pUI, int iSel)
	{
		GuildScriptoriumUI pRecord = pUI as GuildScriptoriumUI;
		if (pRecord == null)
		{
			return;
		}
		// Registered as a guild sub-screen before it is initialised and filled.
		OnSubUI(pUI, iSel);
		pRecord.Init();
		pRecord.Refresh();
	}

	public override void OnClick(GameObject gs)
	{
		// Ignores all input while a close is counting down or a server reply is pending.
		if (m_nRemoveCount > 0 || m_bWaitServer)
		{
			return;
		}

		switch (gs.name)
		{
			case "CloseButton":
				CloseMainUI();
				return;
			case "CreateButton":
				UIManager.Instance().AddUI("GuildPopupUI");
				return;
			case "RecommendButton":
				RequestGuildList(EGUILDSUMMARY.E_RECOMMEND);
				return;
			case "RankingButton":
				RequestGuildList(EGUILDSUMMARY.E_RANK);
				return;
			case "InviteListButton":
				RequestGuildList(EGUILDSUMMARY.E_INVITE);
				return;
			case "SearchButton":
				RequestGuildList(EGUILDSUMMARY.E_SEARCH);
				return;
			case "ShopButton":
				{
					AllBGUI pAllBG = UIManager.Instance().GetUI("ALLBG") as AllBGUI;
					if (pAllBG != null)
					{
						pAllBG.OpenShopUI(EShopType.EShopType_Guild);
					}
				}
				return;
			case "ManageButton":
				UIManager.Instance().AddUI("GuildManagePopupUI");
				return;
			case "OptionButton":
				UIManager.Instance().AddUI("GuildOptionUI");
				return;
			case "ScriptoriumButton":
				UIManager.Instance().AddUI("GuildScriptoriumUI", new UICallback(OnScriptoriumUI));
				return;
			case "GuildWarButton":
				UIManager.Instance().AddUI("GuildWarLobbyUI", new UICallback(OnSubUI));
				return;
			case "RewardButton":
				UIManager.Instance().AddUI("GuildRewardPopupUI");
				return;
			case "RuleButton":
				UIManager.Instance().AddUI("RuleUI", new UICallback(Callback_RuleUI), 0);
				return;
			case "LeaveButton":
				// Leaving goes through an OK/Cancel popup; only OK reaches the leave request in
				// PopupCallBack_Leave.
				UIManager.Instance().OpenPopup(new PopupCallBack(PopupCallBack_Leave), null, DataManager.Instance().GetGameText("GuildUI_PopupLeave"), ePopupType.ePopup_Basic, ePopupButtonType.eOKCancel, 0, 0, string.Empty);
				return;
		}

		int iRow;
		int iCmd;
		// Names not matched above are tried as row buttons, first of the guild list and then of
		// the member list.
		if (m_pGuildListPanel != null && m_pGuildListPanel.GetButtonByGO(gs, out iRow, out iCmd))
		{
			if (iRow < 0 || iRow >= m_lstShowGuild.Count)
			{
				return;
			}
			// The selected guild is kept so that OnGuildInfoMember and OnGuildInfoUI can use it
			// once the member reply arrives.
			m_pSelectGuild = m_lstShowGuild[iRow];
			m_bWaitServer = true;
			JCNetworkManager.Instance.SendGuildMemberAllReq(m_pSelectGuild.m_GuildName, new JCCallbackFunc(OnGuildInfoMember));
			return;
		}

		if (m_pMemberListPanel != null && m_pMemberListPanel.GetButtonByGO(gs, out iRow, out iCmd))
		{
			if (iRow < 0 || iRow >= m_lstMember.Count)
			{
				return;
			}
			// Set before the self check, so tapping one's own row still updates the public
			// selection while doing nothing else.
			m_pSelectMember = m_lstMember[iRow];
			if (m_pSelectMember.m_NickName == JCNetworkManager.Instance.GetNickName())
			{
				return;
			}
			// Managers get the member actions; everyone else visits the member.
			if (IsGuildManager())
			{
				// The member actions screen opens without a server request; other players need a
				// visit reply before VisitUI opens.
				UIManager.Instance().AddUI("GuildMemberSettingUI");
			}
			else
			{
				m_bWaitServer = true;
				JCNetworkManager.Instance.SendUserVisiteReq(m_pSelectMember.m_NickName, new JCCallbackFunc(OnUserVisit));
			}
		}
	}

	/// <summary>
	/// Leaves the guild hub for the lobby (closing its sub-screens first).
	/// </summary>
	public void CloseMainUI()
	{
		// A second close during the countdown is ignored, so the countdown does not restart.
		if (m_nRemoveCount > 0)
		{
			return;
		}
		GuildWarUIManager.Instance().Init();
		// Five frames: Update lowers the count to 4, 3, 2, 1, 0 and removes the hub on its fifth
		// call.
		m_nRemoveCount = 5;
	}

	public override bool CloseUI()
	{
		CloseMainUI();
		return true;
	}

	public override bool Update()
	{
		if (m_nRemoveCount > 0)
		{
			--m_nRemoveCount;
			if (m_nRemoveCount <= 0)
			{
				// Removes the hub and reactivates the lobby; returning false skips the rest of
				// this frame's update.
				UIManager.Instance().RemoveUI("GuildUI");
				LobbyUI pLobby = UIManager.Instance().GetUI("LobbyUI") as LobbyUI;
				if (pLobby != null)
				{
					pLobby.SetActive(true);
				}
				return false;
			}
		}

		// Only the list on the visible panel is ticked: the guild list when there is no guild, the
		// member list otherwise.
		if (m_pGuildListPanel != null && m_eNowPanel == EGuildUIPanel.E_GuildNonePanel)
		{
			m_pGuildListPanel.Update();
		}
		if (m_pMemberListPanel != null && m_eNowPanel != EGuildUIPanel.E_GuildNonePanel)
		{
			m_pMemberListPanel.Update();
		}
		return true;
	}

	public override void Release()
	{
		// Clears the static only when it still points here, so a newer hub instance stays
		// registered.
		if (s_pInstance == this)
		{
			s_pInstance = null;
		}
		base.Release();
	}
}
