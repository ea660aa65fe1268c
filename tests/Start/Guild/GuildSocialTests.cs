using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using GameHost;
using StandInServer;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

/// <summary>
/// The server and the program, started once for the jobs of this class; each job starts and ends
/// in the lobby.
/// </summary>
public sealed class GuildSocialRun : IDisposable
{
	public StandIn m_pServer;
	public Host m_pHost;
	public readonly Dictionary<string, OtherPlayer> m_pOthers = new Dictionary<string, OtherPlayer>();

	public GuildSocialRun()
	{
		ServerSettings pSettings = StartRun.MakeServerSettings(true);
		// Guilds open by player level.
		pSettings.NewPlayer.UserLevel = 30;
		m_pServer = new StandIn(pSettings);
		m_pServer.Start();
		m_pHost = StartRun.StartHost(m_pServer, "guild-tests");
		StartRun.RegisterName(m_pHost);
		Assert.True(m_pHost.RunUntil(() => Host.FindWidget("GuildButton") != null && UIManager.Instance().IsInputPossible(), 6000), m_pHost.Show());
	}

	/// <summary>
	/// The program's own account on the server.
	/// </summary>
	public PlayerState Me()
	{
		return m_pServer.Game.FindPlayer(LineManager.Instance().m_sAccessToken);
	}

	/// <summary>
	/// Another player of the server, named strName, made once.
	/// </summary>
	public OtherPlayer Other(string strName)
	{
		if (!m_pOthers.ContainsKey(strName))
		{
			OtherPlayer pOther = new OtherPlayer(m_pServer, strName);
			Assert.True(m_pHost.RunUntil(() => pOther.State(m_pServer) != null && pOther.State(m_pServer).NickName == strName, 3000));
			m_pOthers[strName] = pOther;
		}
		return m_pOthers[strName];
	}

	public void Dispose()
	{
		foreach (OtherPlayer pOther in m_pOthers.Values)
		{
			pOther.Dispose();
		}
		m_pServer.Dispose();
	}
}

/// <summary>
/// The guild jobs (hub, create, info and join, member records, guild war, season rewards) and the
/// social ones (chat, chat user actions, friends, ranking), played from the lobby; the other
/// players are plain clients of the same server.
/// </summary>
// The jobs run in the order of their names: each builds on the state the one before left.
[TestCaseOrderer("JobOrderer", "Guild.Tests")]
public class GuildSocialTests : IClassFixture<GuildSocialRun>
{
	readonly GuildSocialRun m_pRun;
	readonly Host m_pHost;

	public GuildSocialTests(GuildSocialRun pRun)
	{
		m_pRun = pRun;
		m_pHost = pRun.m_pHost;
	}

	// The texts of the active labels of that name on that screen, top down.
	static List<string> Labels(string strUI, string strLabel)
	{
		UIBase pUI = UIManager.Instance().GetUI(strUI);
		List<string> pTexts = new List<string>();
		if (pUI != null && pUI.GetParentUI() != null && pUI.GetParentUI().activeInHierarchy)
		{
			foreach (UILabel pLabel in pUI.GetParentUI().GetComponentsInChildren<UILabel>(false))
			{
				if (pLabel.name == strLabel)
				{
					pTexts.Add(pLabel.text);
				}
			}
		}
		return pTexts;
	}

	void Click(string strWidget)
	{
		Assert.Equal(string.Empty, m_pHost.Run("click " + strWidget));
	}

	void WaitFor(Func<bool> pCondition, int iFrames = 3000)
	{
		Assert.True(m_pHost.RunUntil(pCondition, iFrames), m_pHost.Show());
	}

	void WaitForUI(string strUI, string strWidget)
	{
		WaitFor(() => UIManager.Instance().GetUI(strUI) != null && !UIManager.Instance().GetUI(strUI).m_bWaitServer && Host.FindWidget(strWidget) != null
			&& UIManager.Instance().IsInputPossible());
	}

	// From the guild hub (or another screen with a close button) back to the lobby.
	void BackToLobby()
	{
		for (int i = 0; i < 5 && UIManager.Instance().GetUI("LobbyUI").GetParentUI().activeInHierarchy == false; i++)
		{
			WaitFor(() => Host.FindWidget("CloseButton") != null && UIManager.Instance().IsInputPossible());
			Click("CloseButton");
			m_pHost.RunFrames(20);
		}
		WaitForUI("LobbyUI", "GuildButton");
	}

	[Fact]
	public void S01_GuildInfoShowsTheMembersAndJoins()
	{
		OtherPlayer pDelta = m_pRun.Other("Delta");
		Wallet.Give(pDelta.State(m_pRun.m_pServer), 2004, 100000);
		JPPacketCreateGuildReq pCreate = new JPPacketCreateGuildReq();
		pCreate.m_GuildName = "DeltaWolves";
		pCreate.m_GuildJoinType = (short)EGuildJoinType.EGuildJoinType_Free;
		pDelta.Send(pCreate);
		WaitFor(() => pDelta.State(m_pRun.m_pServer).Guild != null);

		// No guild: the hub lists the guilds to join; one's info shows its members by name.
		Click("GuildButton");
		WaitForUI("GuildUI", "InfoButton");
		Click("InfoButton");
		WaitForUI("GuildInfoUI", "JoinButton");
		WaitFor(() => Labels("GuildInfoUI", "UserLabel").Count > 0);
		Assert.Equal(new[] { "Delta" }, Labels("GuildInfoUI", "UserLabel").ToArray());

		// A free guild takes the player at once.
		Click("JoinButton");
		WaitForUI("PopupUI", "PopupOKButton");
		Click("PopupOKButton");
		WaitFor(() => m_pRun.Me().Guild != null && UIManager.Instance().GetUI("GuildInfoUI") == null && Host.FindWidget("PopupOKButton") != null);
		Assert.Equal("DeltaWolves", m_pRun.Me().Guild.Name);
		Assert.Equal(2, m_pRun.Me().Guild.Members.Count);
		Click("PopupOKButton");

		// Leaves it again for the guild of its own.
		WaitForUI("GuildUI", "LeaveButton");
		Click("LeaveButton");
		WaitForUI("PopupUI", "PopupOKButton");
		Click("PopupOKButton");
		WaitFor(() => m_pRun.Me().Guild == null);
		BackToLobby();
	}

	[Fact]
	public void S02_CreateRefusesALongNameAndMakesTheGuild()
	{
		Click("GuildButton");
		WaitForUI("GuildUI", "CreateButton");
		Click("CreateButton");
		WaitForUI("GuildPopupUI", "Banner3");
		Click("Banner3");
		Click("PopupOKButton");
		WaitForUI("GuildCreatePopupUI", "GuildNameButton");

		// Over 14 characters: the message, and no request.
		Assert.Equal(string.Empty, m_pHost.Run("type GuildNameButton TesterKnightsLong"));
		WaitFor(() => UIManager.Instance().GetUI("PopupUI") != null);
		Assert.Equal(string.Format(DataManager.Instance().GetWarringText("GuildUI_GuildNameLengthOver"), 14), Labels("PopupUI", "Text").Single());
		Click("PopupCancelButton");
		Click("PopupOKButton");
		WaitFor(() => UIManager.Instance().GetUI("GuildCreatePopupUI") == null && UIManager.Instance().GetUI("PopupUI") == null);
		Assert.Null(m_pRun.Me().Guild);

		Click("CreateButton");
		WaitForUI("GuildPopupUI", "Banner3");
		Click("Banner3");
		Click("PopupOKButton");
		WaitForUI("GuildCreatePopupUI", "GuildNameButton");
		Assert.Equal(string.Empty, m_pHost.Run("type GuildNameButton TesterKnights"));

		// A new account's gold is short of the 100000 of the billing row: the game's error, no
		// guild; with it, the guild takes it.
		Click("PopupOKButton");
		WaitFor(() => Labels("PopupUI", "Text").Contains(DataManager.Instance().GetGameText("EErrorType_GamePointShortage")));
		Click("PopupOKButton");
		Assert.Null(m_pRun.Me().Guild);
		Wallet.Give(m_pRun.Me(), 2004, 100000);
		int iGold = m_pRun.Me().GamePoint;
		WaitForUI("GuildCreatePopupUI", "PopupOKButton");
		Click("PopupOKButton");
		WaitForUI("PopupUI", "PopupOKButton");
		Click("PopupOKButton");
		WaitFor(() => Labels("GuildUI", "GuildNameLabel").Contains("TesterKnights"));
		Assert.Equal(iGold - 100000, m_pRun.Me().GamePoint);
		Assert.Equal("TesterKnights", m_pRun.Me().Guild.Name);
		Assert.Equal((short)EGuildMemberType.eGuildMemberType_Master, m_pRun.Me().GuildMemberType);
		BackToLobby();
	}

	[Fact]
	public void S03_HubInvitesAndLevelsUpFromTheMembersGuildPoints()
	{
		OtherPlayer pBravo = m_pRun.Other("Bravo");
		Click("GuildButton");
		WaitForUI("GuildUI", "ManageButton");
		Click("ManageButton");
		WaitForUI("GuildManagePopupUI", "InviteButton");
		Assert.Equal(string.Empty, m_pHost.Run("type InviteInput Bravo"));
		Click("InviteButton");
		WaitFor(() => m_pRun.Me().Guild.Invited.Contains(pBravo.State(m_pRun.m_pServer)));

		// A member's guild points are the guild's experience: enough for the next level.
		Wallet.Give(m_pRun.Me(), 3394, 1000);
		WaitForUI("GuildManagePopupUI", "LevelUpButton");
		Click("LevelUpButton");
		WaitFor(() => m_pRun.Me().Guild.Level == 2);
		BackToLobby();
		Click("GuildButton");
		WaitFor(() => Labels("GuildUI", "GuildLevelLabel").Contains("2"));
		// The points the member gave to the guild, on the member's row.
		WaitFor(() => Labels("GuildUI", "GuildPointLabel").Contains("1000"));

		// The invited player joins.
		JPPacketReplyInviteGuildReq pReply = new JPPacketReplyInviteGuildReq();
		pReply.m_GuildName = "TesterKnights";
		pReply.m_Reply = 1;
		pBravo.Send(pReply);
		WaitFor(() => pBravo.State(m_pRun.m_pServer).Guild == m_pRun.Me().Guild);
		BackToLobby();
	}

	[Fact]
	public void S04_MemberRecordsListTheMembersAndAKickAsksByName()
	{
		m_pRun.Other("Bravo").State(m_pRun.m_pServer).UserLevel = 45;
		Click("GuildButton");
		// Kicking the member asks first, by the member's name (cancelled here).
		WaitFor(() => Labels("GuildUI", "UserLabel").Contains("Bravo") && UIManager.Instance().IsInputPossible());
		Click("MemberButton " + (Labels("GuildUI", "UserLabel").IndexOf("Bravo") + 1));
		WaitForUI("GuildMemberSettingUI", "KickButton");
		Click("KickButton");
		WaitFor(() => Labels("PopupUI", "Text").Contains(string.Format(DataManager.Instance().GetGameText("GuildUI_PopupKick"), "Bravo")));
		Click("PopupCancelButton");
		Click("CloseButton");
		WaitForUI("GuildUI", "ScriptoriumButton");
		Click("ScriptoriumButton");
		WaitFor(() => Labels("GuildScriptoriumUI", "UserNameLabel").Count == 2);
		List<string> pNames = Labels("GuildScriptoriumUI", "UserNameLabel");
		Assert.Equal(new[] { "Bravo", "Tester" }, pNames.OrderBy(s => s).ToArray());
		Assert.Equal("LV 45", Labels("GuildScriptoriumUI", "LevelLabel")[pNames.IndexOf("Bravo")]);
		BackToLobby();
	}

	[Fact]
	public void S05_SeasonRewardsListTheRewardTable()
	{
		Click("GuildButton");
		WaitForUI("GuildUI", "RewardButton");
		Click("RewardButton");
		WaitFor(() => Labels("GuildRewardPopupUI", "Reward2Label").Count > 0);
		List<GuildRewardInfoData> pTable = DataManager.Instance().GetGuildRewardInfoList();
		List<string> pGems = Labels("GuildRewardPopupUI", "Reward2Label");
		Assert.Equal(pTable.Count, pGems.Count);
		for (int i = 0; i < pTable.Count; i++)
		{
			Assert.EndsWith("x" + pTable[i].pInfo[1].m_Count, pGems[i]);
		}
		BackToLobby();
	}

	[Fact]
	public void S06_GuildWarAttackIsKeptAndLeadsBackToTheGuild()
	{
		// The guild met: Delta's, with a war party of four of Delta's heroes (its story party has five).
		OtherPlayer pDelta = m_pRun.Other("Delta");
		JPPacketSetGuildWarSlotReq pSlot = new JPPacketSetGuildWarSlotReq();
		pSlot.m_SlotType = (int)EPlaySlotType.EPlaySlotType_GuildWar1;
		int[] pHeroes = pDelta.State(m_pRun.m_pServer).Heroes.Keys.ToArray();
		Array.Copy(pHeroes, pSlot.m_Slot, Math.Min(4, pHeroes.Length));
		pDelta.Send(pSlot);

		Click("GuildButton");
		WaitForUI("GuildUI", "GuildWarButton");
		Click("GuildWarButton");
		WaitForUI("GuildWarLobbyUI", "FormationButton");
		Assert.Equal("DeltaWolves", Labels("GuildWarLobbyUI", "EnemyGuildLabel").Single());

		// The first war party: the three heroes.
		Click("FormationButton");
		WaitForUI("GuildFormationUI", "PartyEditButton");
		Click("PartyEditButton");
		WaitForUI("FormationUI", "ItemButton3");
		foreach (string strCard in new string[] { "ItemButton1", "ItemButton2", "ItemButton3" })
		{
			Click(strCard);
		}
		Click("PartyOkButton");
		WaitForUI("PopupUI", "PopupOKButton");
		Click("PopupOKButton");
		WaitFor(() => UIManager.Instance().GetUI("PopupUI") == null && Host.FindWidget("CloseButton") != null);
		Click("CloseButton");

		// The battle field: two attacks; Delta's party is attacked with the first.
		WaitForUI("GuildWarLobbyUI", "BattleButton");
		Click("BattleButton");
		WaitFor(() => Labels("GuildWarUI", "AttackCountLabel").Contains("2/2") && Host.FindWidget("AttackButton") != null);
		Click("AttackButton");
		WaitForUI("GuildWarStartUI", "StartButton");
		Click("StartButton");
		WaitFor(() => SceneManager.Instance().IsNowScene(SceneType.EScene_Game), 3000);
		WaitFor(() => UIManager.Instance().GetUI("GuildWarResultUI") != null && Host.FindWidget("QuitButton") != null, 40000);

		// Back in the guild, not the bare lobby; the attack is spent and Delta attacked once.
		Click("QuitButton");
		WaitFor(() => SceneManager.Instance().IsNowScene(SceneType.EScene_Lobby) && UIManager.Instance().GetUI("GuildUI") != null, 3000);
		WaitForUI("GuildUI", "GuildWarButton");
		Click("GuildWarButton");
		WaitForUI("GuildWarLobbyUI", "BattleButton");
		Click("BattleButton");
		WaitFor(() => Labels("GuildWarUI", "AttackCountLabel").Count > 0 && UIManager.Instance().IsInputPossible());
		Assert.Equal("1/2", Labels("GuildWarUI", "AttackCountLabel").Single());
		Assert.Equal("1", Labels("GuildWarUI", "DefenseLabel")[0]);
		// Each member shows the power of the two war parties that an attack on it fights.
		GuildWarPlayerData pFought = JCNetworkManager.Instance.m_GuildWarPlayerData;
		Assert.Equal(pFought.m_EnermySlot1.Concat(pFought.m_EnermySlot2).Sum(h => DataManager.Instance().CalcPower(h)).ToString(), Labels("GuildWarUI", "PowerLabel")[0]);
		Click("CloseButton");

		// The record holds the war against Delta's guild.
		WaitForUI("GuildWarLobbyUI", "RecordButton");
		Click("RecordButton");
		WaitFor(() => Labels("GuildWarLobbyUI", "GuildNameLabel").Count == 1);
		Assert.Equal("DeltaWolves", Labels("GuildWarLobbyUI", "GuildNameLabel").Single());
		Assert.Equal("1/0", Labels("GuildWarLobbyUI", "RecordLabel").Single());
		BackToLobby();
	}

	[Fact]
	public void S07_ChatShowsOwnAndOthersLinesAndMutesAFlood()
	{
		OtherPlayer pBravo = m_pRun.Other("Bravo");
		Click("ChatBtn");
		WaitForUI("ChatUI", "SortNormal");
		Click("SortNormal");
		Assert.Equal(string.Empty, m_pHost.Run("type ChatInput Hello guild"));
		JPPacketChatReq pLine = new JPPacketChatReq();
		pLine.m_ChatType = (short)EChatType.EChatType_Talk;
		pLine.m_Message = "Hi from Bravo";
		pBravo.Send(pLine);
		WaitFor(() => Labels("ChatUI", "Label").Any(s => s.Contains("Bravo:") && s.EndsWith("Hi from Bravo")));
		Assert.Contains(Labels("ChatUI", "Label"), s => s.Contains("Tester:") && s.EndsWith("Hello guild"));
		// Closed and opened again after a line, the chat still lets five lines out before the mute.
		Click("CloseButton");
		WaitFor(() => UIManager.Instance().GetUI("ChatUI") == null && Host.FindWidget("ChatBtn") != null && UIManager.Instance().IsInputPossible());
		Click("ChatBtn");
		WaitForUI("ChatUI", "SortNormal");
		Click("SortNormal");

		// Five lines within 8 s: the sixth is held back and the mute is told.
		foreach (string strLine in new string[] { "one", "two", "three", "four", "five", "six" })
		{
			Assert.Equal(string.Empty, m_pHost.Run("type ChatInput " + strLine));
		}
		m_pHost.RunFrames(10);
		Assert.Contains(Labels("ChatUI", "Label"), s => s.Contains(string.Format(DataManager.Instance().GetGameText("Chat_Alert1"), 60)));
		Assert.DoesNotContain(Labels("ChatUI", "Label"), s => s.EndsWith("six"));
		WaitFor(() => Labels("ChatUI", "Label").Any(s => s.EndsWith("Tester:[ffffff] five")));
	}

	[Fact]
	public void S08_ChatNameAddsAFriend()
	{
		// Still in the chat: Bravo's name opens the actions; Add sends a friend invitation.
		WaitForUI("ChatUI", "NameButton");
		UnityEngine.GameObject pName = null;
		for (int i = 1; Host.FindWidget("NameButton", i) != null; i++)
		{
			if (Host.FindWidget("NameButton", i).GetComponentsInChildren<UILabel>(true).Any(l => l.text.Contains("Bravo")))
			{
				pName = Host.FindWidget("NameButton", i);
			}
		}
		Assert.NotNull(pName);
		m_pHost.Click(pName);
		WaitForUI("ChatPopupUI", "AddButton");
		Assert.Equal("Bravo", Labels("ChatPopupUI", "TitleLabel").Single());
		Click("AddButton");
		WaitFor(() => JCNetworkManager.Instance.m_FriendManager.m_MyFriends.Values.Any(f => f.m_FriendNickName == "Bravo"));
		Assert.Equal((byte)EFriendState.EFriendState_Invite, JCNetworkManager.Instance.m_FriendManager.m_MyFriends.Values.Single(f => f.m_FriendNickName == "Bravo").m_State);
		WaitFor(() => Host.FindWidget("PopupOKButton") != null);
		Click("PopupOKButton");
		BackToLobby();
	}

	[Fact]
	public void S09_FriendsReceiveAndGiveAGift()
	{
		// Bravo takes the invitation and sends friend points.
		OtherPlayer pBravo = m_pRun.Other("Bravo");
		long lMe = long.Parse(m_pRun.Me().AccountID);
		JPPacketFriendAcceptReq pAccept = new JPPacketFriendAcceptReq();
		pAccept.m_FriendAccountUID = lMe;
		pBravo.Send(pAccept);
		JPPacketFriendGiveReq pGive = new JPPacketFriendGiveReq();
		pGive.m_FriendAccountUID = lMe;
		pBravo.Send(pGive);
		WaitFor(() => JCNetworkManager.Instance.m_FriendManager.m_MyFriends.Values.Any(f => f.m_FriendNickName == "Bravo" && f.m_RecvGivePoint > 0));

		int iPoints = JCNetworkManager.Instance.m_SocialPoint;
		Click("FriendButton");
		WaitForUI("FriendUI", "ReceiveAllButton");
		Click("ReceiveAllButton");
		WaitForUI("FriendGiftAllUi", "ReceiveButton");
		Click("ReceiveButton");
		WaitFor(() => JCNetworkManager.Instance.m_SocialPoint == iPoints + 10);
		Click("CloseButton");
		WaitFor(() => UIManager.Instance().GetUI("FriendGiftAllUi") == null && Host.FindWidget("GiftButton") != null && UIManager.Instance().IsInputPossible());

		// A gift goes to Bravo once: the button then waits for the next day.
		Click("GiftButton");
		WaitFor(() => Host.FindWidget("GiftButton") == null);
		Assert.Equal(0, JCNetworkManager.Instance.m_FriendManager.m_MyFriends.Values.Single(f => f.m_FriendNickName == "Bravo").m_GiveFlag);
		BackToLobby();
	}

	[Fact]
	public void S10_PowerBoardsCountThePartyPowerByClass()
	{
		// The client's own count of its story party.
		int iPower = 0;
		for (int i = 0; i < 5; i++)
		{
			JCItemCharacter pHero = JCNetworkManager.Instance.FindSlotCharacter(EPlaySlotType.EPlaySlotType_Stage, i);
			if (pHero != null)
			{
				iPower += DataManager.Instance().CalcPower(pHero);
			}
		}
		Assert.True(iPower > 0);

		Click("RankingButton");
		WaitForUI("RankingUI", "MenuPower");
		// Back on the arena rank board from Win with Weekly checked: the rank board as first shown.
		string strRank = DataManager.Instance().GetGameText("Ranking_Chart_ArenaRank");
		WaitFor(() => Labels("RankingUI", "RecordLabel").Count == 3);
		List<string> pReal = Labels("RankingUI", "RecordLabel");
		Click("ButtonArenaWin");
		WaitFor(() => Labels("RankingUI", "RecordLabel").Count == 3 && !Labels("RankingUI", "RecordLabel")[0].StartsWith(strRank));
		Click("SortWeekly");
		WaitFor(() => m_pHost.Run("click ButtonArenaReal") == string.Empty && Labels("RankingUI", "RecordLabel").All(s => s.StartsWith(strRank)));
		Assert.Equal(pReal, Labels("RankingUI", "RecordLabel"));
		Click("MenuPower");
		WaitFor(() => Host.FindWidget("SortAll") != null && UIManager.Instance().IsInputPossible());
		Click("SortAll");
		WaitFor(() => Labels("RankingUI", "PowerLabel").Count == 3);
		List<string> pUsers = Labels("RankingUI", "UserLabel");
		Assert.Equal(iPower.ToString(), Labels("RankingUI", "PowerLabel")[pUsers.IndexOf("Lv.30 Tester")]);

		// The leader's class decides the board by class it is on.
		int iJob = DataManager.Instance().GetCharacterData(JCNetworkManager.Instance.FindSlotCharacter(EPlaySlotType.EPlaySlotType_Stage, 0).m_TID).iJobType;
		string[] pTabs = { "SortWarrior", "SortCrusader", "SortAssassin", "SortSorcerer", "SortPriest" };
		Click(pTabs[iJob - 1]);
		WaitFor(() => UIManager.Instance().IsInputPossible() && Labels("RankingUI", "UserLabel").Contains("Lv.30 Tester"));
		Click(pTabs[iJob % 5]);
		WaitFor(() => UIManager.Instance().IsInputPossible() && !Labels("RankingUI", "UserLabel").Contains("Lv.30 Tester"));
		// Back on the power boards after a class: the all-classes filter goes with the board shown.
		Click("MenuArena");
		WaitFor(() => Labels("RankingUI", "RecordLabel").Count == 3 && Labels("RankingUI", "RecordLabel").All(s => s.StartsWith(strRank)));
		Click("MenuPower");
		WaitFor(() => Labels("RankingUI", "PowerLabel").Count == 3 && UIManager.Instance().IsInputPossible());
		Assert.True(Host.FindWidget("SortAll").GetComponent<UICheckbox>().isChecked, "the all-classes filter is not the one checked");
		BackToLobby();
	}

	[Fact]
	public void S11_GuildSkillsSpendTheSkillPointsOfTheLevel()
	{
		// No screen asks for guild skills: Delta, master of a guild of level 2 (2 skill points),
		// raises the first skill three times and resets them.
		OtherPlayer pDelta = m_pRun.Other("Delta");
		GuildState pGuild = pDelta.State(m_pRun.m_pServer).Guild;
		Wallet.Give(pDelta.State(m_pRun.m_pServer), 3394, 1000);
		pDelta.Send(new JPPacketGuildLevelUpReq());
		WaitFor(() => pGuild.Level == 2);
		Assert.Equal(2, pGuild.SP);
		for (int i = 0; i < 3; i++)
		{
			JPPacketSetGuildSkillReq pSkill = new JPPacketSetGuildSkillReq();
			pSkill.m_CommandType = (int)EGuildManageType.EGuildManagerType_LevelUpGuildSkill;
			pDelta.Send(pSkill);
		}
		JPPacketSetGuildSkillReq pReset = new JPPacketSetGuildSkillReq();
		pReset.m_CommandType = (int)EGuildManageType.EGuildManagerType_InitGuildSkill;
		WaitFor(() => pGuild.Skill[0] == 2 && pGuild.SP == 0);
		pDelta.Send(pReset);
		WaitFor(() => pGuild.Skill[0] == 0 && pGuild.SP == 2);
	}
}
