using System;
using System.Linq;
using GameHost;
using StandInServer;
using Xunit;

/// <summary>
/// The modes outside the story, one after another from the lobby of one new account (the program
/// starts once per process): the sky tower's treasure floor, the fight floor after it and its
/// raid's start screen, explore (voyages, the sea search, a fight, the explore point purchase), the
/// world arena (ranking, the day's five fights and the purchase of more), the arena (ranking, top
/// player, a fight, its record, a revenge, the day's five entries and the purchase of more) and the
/// raid (its three entries and the purchase of more). Each part ends back in the lobby.
/// </summary>
public class ArenaTests
{
	Host m_pHost;
	StandIn m_pServer;

	[Fact]
	public void ModesFromTheLobby()
	{
		ServerSettings pServerSettings = StartRun.MakeServerSettings(true);
		// The arena opens at the level its benefit row names; the account stands at the sky
		// tower's first treasure floor (its heroes at full HP), holds 1000 gems, and a voyage hour
		// lasts three seconds.
		pServerSettings.NewPlayer.UserLevel = 40;
		pServerSettings.NewPlayer.ConquestTID = 3;
		pServerSettings.NewPlayer.CashPoint = 1000;
		foreach (HeroState pHero in pServerSettings.NewPlayer.Heroes.Values)
		{
			pHero.PlaySlot[(int)EPlaySlotType.EPlaySlotType_ConquestHP] = 100;
		}
		pServerSettings.VoyageHourSeconds = 3;

		using (StandIn pServer = new StandIn(pServerSettings))
		{
			m_pServer = pServer;
			pServer.Start();
			m_pHost = StartRun.StartHost(pServer, "arena-tests");
			StartRun.RegisterName(m_pHost);
			Assert.True(m_pHost.RunUntil(() => Host.FindWidget("ArenaButton") != null && UIManager.Instance().IsInputPossible(), 6000), m_pHost.Show());

			SkyTowerTreasure();
			Explore();
			WorldArena();
			Arena();
			Raid();
		}
	}

	void Click(string strWidget)
	{
		Assert.True(m_pHost.RunUntil(() => Host.FindWidget(strWidget) != null && UIManager.Instance().IsInputPossible(), 3000), strWidget + "\n" + m_pHost.Show());
		Assert.Equal(string.Empty, m_pHost.Run("click " + strWidget));
	}

	void WaitUI(string strUI)
	{
		Assert.True(m_pHost.RunUntil(() => UIManager.Instance().GetUI(strUI) != null && UIManager.Instance().IsInputPossible(), 3000), strUI + "\n" + m_pHost.Show());
	}

	static string Text(string strLabel)
	{
		return Host.FindWidget(strLabel).GetComponent<UILabel>().text;
	}

	void BackToLobby()
	{
		Assert.True(m_pHost.RunUntil(() => SceneManager.Instance().IsNowScene(SceneType.EScene_Lobby) && Host.FindWidget("ArenaButton") != null
			&& UIManager.Instance().IsInputPossible(), 3000), m_pHost.Show());
	}

	// The first iCount heroes listed into the party of the open formation screen (cards in rows of
	// four).
	void PickHeroes(int iCount)
	{
		Click("HeroIcon1");
		string[] pCards = { "ItemButton1", "ItemButton2", "ItemButton3", "ItemButton4", "ItemButton1 2", "ItemButton2 2" };
		for (int i = 0; i < iCount; i++)
		{
			string strCard = pCards[i];
			Assert.True(m_pHost.RunUntil(() => Host.FindWidget("ItemButton2", 2) != null, 3000), m_pHost.Show());
			Assert.Equal(string.Empty, m_pHost.Run("click " + strCard));
		}
		Click("PartyQuitButton");
		Assert.True(m_pHost.RunUntil(() => UIManager.Instance().GetUI("FormationUI") == null, 3000), m_pHost.Show());
	}

	// A ship sails for three hours, another for an hour and comes back with gold (five
	// heroes each); the first search of a new account's points (while the first ship sails)
	// finds a pirate, which the second ship's party fights (the fight goes on the explore record);
	// the second finds its points short and buys them back (the explore point purchase, priced in
	// gold for the search), the third finds a treasure's gold.
	void Explore()
	{
		JCNetworkManager pNet = JCNetworkManager.Instance;
		Click("ExploreButton");
		WaitUI("ExploreUI");
		DateTime pBack = DateTime.Now;
		for (int i = 0; i < 2; i++)
		{
			Click("ExploreButton");
			Click(i == 0 ? "TimeButton3" : "TimeButton1");
			Click("StartButton");
			Click("PopupOKButton");
			PickHeroes(5);
			Click("StartButton");
			Assert.True(m_pHost.RunUntil(() => UIManager.Instance().GetUI("ExploreStartUI") == null && Host.FindWidget("SearchButton") != null
				&& UIManager.Instance().IsInputPossible(), 3000), m_pHost.Show());
			pBack = DateTime.Now.AddSeconds(3.5);
		}

		Assert.True(m_pHost.RunUntil(() => DateTime.Now > pBack, 100000));
		int iGold = GameMoney.Instance().GamePoint;
		Click("ShipButton2");
		WaitUI("ExploreRewardUI");
		Assert.Equal(2004, pNet.m_pExploreEndReward.m_Data[0].m_ItemTID);
		Assert.True(pNet.m_pExploreEndReward.m_Data[0].m_ItemCount > 0);
		Assert.Equal(iGold + pNet.m_pExploreEndReward.m_Data[0].m_ItemCount, GameMoney.Instance().GamePoint);
		Click("CloseButton");
		Assert.True(m_pHost.RunUntil(() => UIManager.Instance().GetUI("ExploreRewardUI") == null && UIManager.Instance().IsInputPossible(), 3000), m_pHost.Show());

		Assert.Equal(30, pNet.m_pExploreMyData.m_ExploreCurPoint);
		Click("SearchButton");
		WaitUI("SearchStartUI");
		Assert.Equal(ExploreSearchData.eSearchType.SearchPirate, pNet.m_pExploreSearchData.eNowSeach);
		Assert.Equal(10, pNet.m_pExploreMyData.m_ExploreCurPoint);
		GameScene pGame = Fight("ExploreResultUI", "StartButton2");
		Click("NextButton");
		Assert.True(m_pHost.RunUntil(() => UIManager.Instance().GetUI("ExploreUI") != null && Host.FindWidget("RecordButton") != null
			&& UIManager.Instance().IsInputPossible(), 3000), m_pHost.Show());
		Click("RecordButton");
		WaitUI("ExploreRecordUI");
		Assert.Equal(1, pNet.m_pExploreRecord.m_DataCount);
		Assert.Equal(pGame.IsGameWin() ? 1 : 0, pNet.m_pExploreRecord.m_BattleRecord[0].m_Win);
		Click("CloseButton");
		Assert.True(m_pHost.RunUntil(() => UIManager.Instance().GetUI("ExploreRecordUI") == null && UIManager.Instance().IsInputPossible(), 3000), m_pHost.Show());

		int iGems = GameMoney.Instance().CashPoint;
		Click("SearchButton");
		Click("PopupOKButton");
		WaitUI("PurchaseUI");
		// The popup names the explore points compasses, as the not-enough popup does.
		Assert.Equal(string.Format(DataManager.Instance().GetGameText("PurchasePopup"), "Compass"), Text("TextLabel"));
		Click("PopupOKButton");
		Assert.True(m_pHost.RunUntil(() => UIManager.Instance().GetUI("PurchaseUI") == null, 3000), m_pHost.Show());
		Assert.Equal(30, pNet.m_pExploreMyData.m_ExploreCurPoint);
		Assert.Equal(iGems - DataManager.Instance().GetUserActionPrice(EUserActionType.EUserActionType_RechargeExplorePoint).m_Amount, GameMoney.Instance().CashPoint);

		iGold = GameMoney.Instance().GamePoint;
		Click("SearchButton");
		WaitUI("ExploreRewardUI");
		Assert.Equal(ExploreSearchData.eSearchType.SearchReward, pNet.m_pExploreSearchData.eNowSeach);
		int iFound = pNet.m_pExploreSearchData.m_Data[0].m_ItemCount;
		Assert.True(iFound > 0);
		Assert.Equal(iGold + iFound, GameMoney.Instance().GamePoint);
		Click("CloseButton");
		Assert.True(m_pHost.RunUntil(() => UIManager.Instance().GetUI("ExploreRewardUI") == null && UIManager.Instance().IsInputPossible(), 3000), m_pHost.Show());
		Click("CloseButton");
		BackToLobby();
	}

	// The treasure floor's box gives the floor's rewards of the sky tower sheet
	// (floor 3: 30 conquest points and 1500 gold), and so does a fight floor's end.
	void SkyTowerTreasure()
	{
		JCNetworkManager pNet = JCNetworkManager.Instance;
		int iGold = GameMoney.Instance().GamePoint;
		int iPoints = pNet.m_ConquestPoint;
		Click("ConquestButton");
		WaitUI("NewconquestUI");
		// The top bar shows the player's own gems, gold and energy while the tower is up.
		Assert.True(m_pHost.RunUntil(() => Text("GemPoint") == "" + GameMoney.Instance().CashPoint && Text("GoldPoint") == "" + GameMoney.Instance().GamePoint
			&& Text("CoinPoint").Replace("[1FFFFC]", "").Replace("[FFFFFF]", "").StartsWith(pNet.GetEnergy() + "/"), 3000), m_pHost.Show());
		Click("Mark3");
		WaitUI("ConquestRewardUI");
		Assert.Equal(2, pNet.m_ConquestRewardCount);
		Assert.Equal(iPoints + 30, pNet.m_ConquestPoint);
		Assert.Equal(iGold + 1500, GameMoney.Instance().GamePoint);
		Click("CloseButton");
		Assert.True(m_pHost.RunUntil(() => UIManager.Instance().GetUI("ConquestRewardUI") == null && UIManager.Instance().IsInputPossible(), 3000), m_pHost.Show());

		// The fight floor after it gives its row too (floor 4: 40 conquest points and 2000 gold;
		// before the voyages, which take five of the six heroes).
		iGold = GameMoney.Instance().GamePoint;
		iPoints = pNet.m_ConquestPoint;
		Click("Mark4");
		WaitUI("ConquestStartUI");
		PickHeroes(5);
		Fight("ConquestResultUI");
		Assert.Equal(2, pNet.m_ConquestRewardCount);
		Assert.Equal(iPoints + 40, pNet.m_ConquestPoint);
		Assert.Equal(iGold + 2000, GameMoney.Instance().GamePoint);
		Click("NextButton");
		WaitUI("NewconquestUI");

		// The tower raid's start screen shows the boss of its sheet in the enemy slot.
		Click("RaidButton");
		WaitUI("ConquestRaidStartUI");
		// Until the ranking's answer the screen ignores taps, so its close waits for it.
		Assert.True(m_pHost.RunUntil(() => pNet.m_ConquestData.m_RaidRank != null, 3000), m_pHost.Show());
		Assert.Equal("Lv." + DataManager.Instance().GetConquestRaidInfo(1).m_SpawnList[0].m_ItemLevel,
			Host.FindWidget("EnemyIcon1").GetComponentsInChildren<UILabel>(true).First(l => l.name == "LevelLabel").text);
		Click("CloseButton");
		WaitUI("NewconquestUI");
		Click("CloseButton");
		BackToLobby();
	}

	// The lobby shows the top three; its ranking lists the rivals and the player; a ban
	// vote for two heroes comes back as a vote each, and a second vote of the week is refused; a
	// new account has the six heroes the world arena takes, so its start screen opens and the
	// day's five coins are fought, each against the next listed rival with its listed party (each
	// end answers the player's standing: the fights of the week, the grade of the sheet for the
	// score), then a start offers the coins' purchase, which gives them back.
	void WorldArena()
	{
		WorldArenaInfo pInfo = JCNetworkManager.Instance.m_pWorldArenaInfo;
		Click("WorldArenaButton");
		WaitUI("CombineArenaLobbyUI");
		Assert.Equal(3, pInfo.m_RankerCount);
		Click("ListButton");
		WaitUI("CombineArenaPopupUI");
		Assert.True(m_pHost.RunUntil(() => pInfo.m_TopRankListCount == 5, 3000), m_pHost.Show());
		Assert.Equal("Tester", pInfo.m_pTopRankListData[4].m_NickName);
		Click("CloseButton");

		Click("VoteButton");
		WaitUI("VotePopupUI");
		Click("HeroIcon1");
		Click("HeroIcon2");
		Click("VoteOkButton");
		Assert.True(m_pHost.RunUntil(() => UIManager.Instance().GetUI("VotePopupUI") == null, 3000), m_pHost.Show());
		Assert.Equal(2, pInfo.m_BanCharacterInfo.Length);
		Assert.Equal(1, pInfo.m_BanCharacterInfo[0].m_Count);
		Click("VoteButton");
		WaitUI("VotePopupUI");
		Click("HeroIcon3");
		Click("VoteOkButton");
		Assert.True(m_pHost.RunUntil(() => m_pHost.Show().Contains("Text: " + DataManager.Instance().GetGameText("EErrorType_WorldArenaBan")), 3000), m_pHost.Show());
		Click("PopupOKButton");
		Click("CloseButton");
		Assert.True(m_pHost.RunUntil(() => UIManager.Instance().GetUI("VotePopupUI") == null, 3000), m_pHost.Show());
		Assert.Equal(2, pInfo.m_BanCharacterInfo.Length);
		Assert.Equal(pInfo.m_pTopRankListData[0].m_NickName, pInfo.m_pRankerData[0].m_NickName);

		Click("ReadyButton");
		WaitUI("CombineArenaStartUI");
		PickHeroes(6);
		for (int i = 1; i <= 5; i++)
		{
			Fight("CombineArenaResultUI");
			CWorldArenaPlayerData pListed = pInfo.m_pTopRankListData[(i - 1) % 4];
			Assert.Equal(pListed.m_NickName, pInfo.m_BattleUser.m_NickName);
			Assert.Equal(pListed.m_ArenaSlot[4].m_TID, pInfo.m_BattleUser.m_ArenaSlot[4].m_TID);
			Assert.Equal(i, pInfo.m_MyData.m_WeeklyTotal);
			Assert.Equal(4, pInfo.m_MyData.m_Grade);
			Click("NextButton");
			WaitUI("CombineArenaStartUI");
			// The screen opens again as the world arena's data comes back.
			m_pHost.RunFrames(60);
		}
		Assert.Equal(0, pInfo.m_WorldArenaCoin);
		int iGems = GameMoney.Instance().CashPoint;
		Click("StartButton");
		WaitUI("PurchaseUI");
		Click("PopupOKButton");
		Assert.True(m_pHost.RunUntil(() => UIManager.Instance().GetUI("PurchaseUI") == null, 3000), m_pHost.Show());
		Assert.Equal(5, pInfo.m_WorldArenaCoin);
		Assert.Equal(iGems - DataManager.Instance().GetUserActionPrice(EUserActionType.EUserActionType_WorldArenaCoinRecharge).m_Amount, GameMoney.Instance().CashPoint);
		Click("CloseButton");
		Click("CloseButton");
		BackToLobby();
	}

	// The lobby's arena rank board shows the player's rank, the ranking holds the
	// rivals and the player, the top player can be visited (its rank shown), a rival of the list
	// is fought (the arena party picked on the start screen), the result shows the outcome and the
	// ranks it moved the player by (its score moved), the entry is used, a wait follows, the reward
	// timer runs on and the fight is on the record (with the rival's party power). Another player's
	// won fight against the player is on the record as a lost defence, which the player revenges.
	void Arena()
	{
		ArenaInfo pArena = JCNetworkManager.Instance.m_pArenaInfo;
		// A new account stands fifth, below the four rivals.
		Click("RankingButton");
		Assert.True(m_pHost.RunUntil(() => m_pHost.Show().Contains("RecordLabel: Arena rank : 5"), 3000), m_pHost.Show());
		Click("CloseButton");
		BackToLobby();
		Click("ArenaButton");
		Assert.True(m_pHost.RunUntil(() => UIManager.Instance().GetUI("ArenaUI") != null && Host.FindWidget("BattleButton") != null, 3000), m_pHost.Show());
		Assert.Equal(4, pArena.m_RecommendCount);
		// The top player's row and each rival's row show the leader's card.
		Assert.Equal(5, ActiveCards("ArenaUI"));
		long lRewardTime = pArena.m_ArenaRewardTime;

		Click("TopRankingButton");
		WaitUI("ArenaRankingUI");
		Assert.Equal(5, pArena.m_TopRankListCount);
		Assert.Equal("Tester", pArena.m_pTopRankListData[4].m_NickName);
		Click("CloseButton");

		Click("TopUser");
		WaitUI("VisitUI");
		Assert.Contains("NameLabel: " + pArena.m_TopData.m_NickName, m_pHost.Show());
		Assert.Contains("ArenaRankLabel: 1", m_pHost.Show());
		Click("CloseButton");

		Click("BattleButton");
		WaitUI("ArenaStartUI");
		// The start screen shows the rival's leader card.
		Assert.NotNull(Host.FindWidget("LeaderItemCard"));
		Assert.True(JCNetworkManager.Instance.IsAllEmptyPlaySlot(EPlaySlotType.EPlaySlotType_Arena));
		PickHeroes(5);
		Assert.NotNull(JCNetworkManager.Instance.FindSlotCharacter(EPlaySlotType.EPlaySlotType_Arena, 4));
		GameScene pGame = Fight("ArenaResultUI");
		string strRival = pArena.m_BattleUser.m_NickName;
		Assert.False(string.IsNullOrEmpty(strRival));
		Assert.Equal(pGame.IsGameWin(), Host.FindWidget("Victory") != null);
		Assert.Equal(!pGame.IsGameWin(), Host.FindWidget("Defeat") != null);
		Click("NextButton");
		Assert.True(m_pHost.RunUntil(() => SceneManager.Instance().IsNowScene(SceneType.EScene_Lobby) && UIManager.Instance().GetUI("ArenaUI") != null
			&& UIManager.Instance().IsInputPossible(), 3000), m_pHost.Show());
		ARENA_USER_DATA pMine = pArena.m_MyData;
		Assert.Equal(1, pMine.m_ArenaCount);
		Assert.Equal(pGame.IsGameWin() ? 1 : 0, pMine.m_WinCount);
		Assert.Equal(pGame.IsGameWin() ? 0 : 1, pMine.m_LoseCount);
		// A new account stands last (800 below the rivals' 850 to 1000): a win passes the last.
		Assert.Equal(ModeState.ARENA_SCORE + (pGame.IsGameWin() ? ModeState.ARENA_WIN_SCORE : -ModeState.ARENA_LOSE_SCORE), pMine.m_ArenaScore);
		Assert.Equal(pGame.IsGameWin() ? 4 : 5, pMine.m_ArenaRank);
		Assert.Equal(5 - pMine.m_ArenaRank, ArenaResultUI.m_iChangeRank);
		Assert.True(DataManager.Instance().GetRemainTime(pMine.m_ArenaEnterNextTime) > 0);
		Assert.InRange(pArena.m_ArenaRewardTime - lRewardTime, -2, 2);

		Click("RecordButton");
		WaitUI("ArenaRecordUI");
		Assert.Equal(1, pArena.m_RecordCount);
		Assert.Equal(strRival, pArena.m_pRecordData[0].m_NickName);
		Assert.Equal(1, pArena.m_pRecordData[0].m_Attack);
		Assert.Equal(pGame.IsGameWin() ? 1 : 2, pArena.m_pRecordData[0].m_Win);
		Assert.Equal(pArena.m_BattleUser.m_DefenseSlot.Sum(h => DataManager.Instance().CalcPower(h)), pArena.m_pRecordData[0].m_BattlePower);
		// The record's row shows the rival's leader card.
		Assert.Equal(1, ActiveCards("ArenaRecordUI"));
		Click("CloseButton");

		// Bravo, another player, sets its party and beats the player (its last request, a game
		// option, shows when the server has taken them all).
		using (OtherPlayer pBravo = new OtherPlayer(m_pServer, "Bravo"))
		{
			JPPacketArenaSetDefenseSlotReq pSlot = new JPPacketArenaSetDefenseSlotReq();
			pSlot.m_DefenseSlot = new int[] { 1029, 1021, 1008, 1001, 1035 };
			pBravo.Send(pSlot);
			JPPacketArenaStartBattleReq pStart = new JPPacketArenaStartBattleReq();
			pStart.m_TargetNickName = "Tester";
			pBravo.Send(pStart);
			JPPacketArenaEndBattleReq pEnd = new JPPacketArenaEndBattleReq();
			pEnd.m_Win = 1;
			pBravo.Send(pEnd);
			JPPacketGameOptionReq pDone = new JPPacketGameOptionReq();
			pDone.m_GameOption = 7;
			pBravo.Send(pDone);
			Assert.True(m_pHost.RunUntil(() => pBravo.State(m_pServer) != null && pBravo.State(m_pServer).GameOption == 7, 3000));
		}

		// The wait is bought off; the lost defence is revenged.
		BuyArenaWait();
		Click("RecordButton");
		WaitUI("ArenaRecordUI");
		Assert.Equal(2, pArena.m_RecordCount);
		Assert.Equal("Bravo", pArena.m_pRecordData[0].m_NickName);
		Assert.Equal(2, pArena.m_pRecordData[0].m_Attack);
		Assert.Equal(2, pArena.m_pRecordData[0].m_Win);
		Click("RevengeButton");
		WaitUI("ArenaStartUI");
		Fight("ArenaResultUI");
		Click("NextButton");
		Assert.True(m_pHost.RunUntil(() => UIManager.Instance().GetUI("ArenaUI") != null && Host.FindWidget("BattleButton") != null
			&& UIManager.Instance().IsInputPossible(), 3000), m_pHost.Show());
		Click("RecordButton");
		WaitUI("ArenaRecordUI");
		Assert.Equal(3, pArena.m_RecordCount);
		Assert.Equal("Bravo", pArena.m_pRecordData[0].m_NickName);
		Assert.Equal(1, pArena.m_pRecordData[0].m_Attack);
		Assert.Equal(1, pArena.m_pRecordData[1].m_Revenge);
		Click("CloseButton");

		// The day's other three entries, each after its wait is bought; then a fight is refused
		// and the entries are bought back.
		for (int i = 0; i < 3; i++)
		{
			BuyArenaWait();
			Click("BattleButton");
			WaitUI("ArenaStartUI");
			Fight("ArenaResultUI");
			Click("NextButton");
			Assert.True(m_pHost.RunUntil(() => UIManager.Instance().GetUI("ArenaUI") != null && Host.FindWidget("BattleButton") != null
				&& UIManager.Instance().IsInputPossible(), 3000), m_pHost.Show());
		}
		BuyArenaWait();
		Assert.Equal(5, pArena.m_MyData.m_ArenaCount);
		Click("BattleButton");
		Assert.Contains("Text: " + DataManager.Instance().GetGameText("EErrorType_ArenaTiket"), m_pHost.Show());
		Click("PopupOKButton");
		int iGems = GameMoney.Instance().CashPoint;
		Click("ArenaResetButton");
		WaitUI("PurchaseUI");
		// The popup names what it buys by its billing row, as the other purchases without an item.
		Assert.Equal(string.Format(DataManager.Instance().GetGameText("PurchasePopup"), "Arena Entries"), Text("TextLabel"));
		Click("PopupOKButton");
		Assert.True(m_pHost.RunUntil(() => UIManager.Instance().GetUI("PurchaseUI") == null, 3000), m_pHost.Show());
		Assert.Equal(0, JCNetworkManager.Instance.m_pArenaInfo.m_MyData.m_ArenaCount);
		Assert.Equal(iGems - DataManager.Instance().GetUserActionPrice(EUserActionType.EUserActionType_ArenaLimitEnter).m_Amount, GameMoney.Instance().CashPoint);
		Click("CloseButton");
		BackToLobby();
	}

	// The leader cards shown on the open screen of that name.
	static int ActiveCards(string strUI)
	{
		return UIManager.Instance().GetUI(strUI).GetParentUI().GetComponentsInChildren<UITexture>(false).Count(t => t.name == "ItemCard");
	}

	// The reset button offers the wait's purchase, which ends the wait at its price.
	void BuyArenaWait()
	{
		int iGems = GameMoney.Instance().CashPoint;
		Click("ArenaResetButton");
		WaitUI("PurchaseUI");
		Click("PopupOKButton");
		Assert.True(m_pHost.RunUntil(() => UIManager.Instance().GetUI("PurchaseUI") == null, 3000), m_pHost.Show());
		Assert.True(DataManager.Instance().GetRemainTime(JCNetworkManager.Instance.m_pArenaInfo.m_MyData.m_ArenaEnterNextTime) <= 0);
		Assert.Equal(iGems - DataManager.Instance().GetUserActionPrice(EUserActionType.EUserActionType_ArenaCoolTime).m_Amount, GameMoney.Instance().CashPoint);
	}

	// From the start screen open: the fight runs to its end (a side out or the time up) and the
	// result screen of the mode opens.
	GameScene Fight(string strResultUI, string strStart = "StartButton")
	{
		Click(strStart);
		Assert.True(m_pHost.RunUntil(() => SceneManager.Instance().IsNowScene(SceneType.EScene_Game), 3000), m_pHost.Show());
		Assert.True(m_pHost.RunUntil(() => UIManager.Instance().GetUI(strResultUI) != null && Host.FindWidget("NextButton") != null
			&& UIManager.Instance().IsInputPossible(), 20000), m_pHost.Show());
		GameScene pGame = SceneManager.Instance().GetScene(SceneType.EScene_Game) as GameScene;
		Assert.True(pGame.IsGameEnd());
		return pGame;
	}

	// The raid's three entries are fought (the party of all six heroes), each after the
	// wait of the one before is bought off, then a start offers the entries' purchase, which
	// gives them back, each at its count's billing row.
	void Raid()
	{
		JCRaid pRaid = JCNetworkManager.Instance.m_pRaidInfos[1];
		Click("RaidButton");
		WaitUI("RaidUI");
		for (int i = 0; i < 3; i++)
		{
			Click("EnterButton");
			WaitUI("RaidStartUI");
			if (i == 0)
			{
				PickHeroes(6);
			}
			else
			{
				BuyRaidWait(pRaid);
			}
			Fight("RaidResultUI");
			Click("NextButton");
			Assert.True(m_pHost.RunUntil(() => UIManager.Instance().GetUI("RaidUI") != null && Host.FindWidget("EnterButton") != null
				&& UIManager.Instance().IsInputPossible(), 3000), m_pHost.Show());
		}
		Assert.Equal(0, pRaid.m_RaidPlayCount);
		int iGems = GameMoney.Instance().CashPoint;
		Click("EnterButton");
		WaitUI("RaidStartUI");
		Click("StartButton");
		WaitUI("PurchaseUI");
		Click("PopupOKButton");
		Assert.True(m_pHost.RunUntil(() => UIManager.Instance().GetUI("PurchaseUI") == null, 3000), m_pHost.Show());
		Assert.Equal(3, pRaid.m_RaidPlayCount);
		Assert.Equal(1, pRaid.m_RaidRechargeCount);
		Assert.Equal(iGems - DataManager.Instance().GetUserActionPrice(EUserActionType.EUserActionType_RaidCountReset).m_Amount, GameMoney.Instance().CashPoint);

		// The entries bought are fought; the day's second purchase costs the price of its count's
		// row.
		for (int i = 0; i < 3; i++)
		{
			if (i > 0)
			{
				Click("EnterButton");
				WaitUI("RaidStartUI");
			}
			BuyRaidWait(pRaid);
			Fight("RaidResultUI");
			Click("NextButton");
			Assert.True(m_pHost.RunUntil(() => UIManager.Instance().GetUI("RaidUI") != null && Host.FindWidget("EnterButton") != null
				&& UIManager.Instance().IsInputPossible(), 3000), m_pHost.Show());
		}
		iGems = GameMoney.Instance().CashPoint;
		Click("EnterButton");
		WaitUI("RaidStartUI");
		Click("StartButton");
		WaitUI("PurchaseUI");
		Assert.Contains("PriceLabel: " + DataManager.Instance().GetUserActionPrice(EUserActionType.EUserActionType_RaidCountReset, 1).m_Amount, m_pHost.Show());
		Click("PopupOKButton");
		Assert.True(m_pHost.RunUntil(() => UIManager.Instance().GetUI("PurchaseUI") == null, 3000), m_pHost.Show());
		Assert.Equal(2, pRaid.m_RaidRechargeCount);
		Assert.Equal(iGems - DataManager.Instance().GetUserActionPrice(EUserActionType.EUserActionType_RaidCountReset, 1).m_Amount, GameMoney.Instance().CashPoint);
		Click("CloseButton");
		Click("CloseButton");
		BackToLobby();
	}

	// A start while the raid's wait lies ahead offers the time reset, which ends it.
	void BuyRaidWait(JCRaid pRaid)
	{
		Assert.True(DataManager.Instance().GetRemainTime(pRaid.m_RaidPlayTime) > 0);
		int iWaitGems = GameMoney.Instance().CashPoint;
		Click("StartButton");
		WaitUI("PurchaseUI");
		Click("PopupOKButton");
		Assert.True(m_pHost.RunUntil(() => UIManager.Instance().GetUI("PurchaseUI") == null, 3000), m_pHost.Show());
		Assert.True(DataManager.Instance().GetRemainTime(pRaid.m_RaidPlayTime) <= 0);
		Assert.Equal(iWaitGems - DataManager.Instance().GetUserActionPrice(EUserActionType.EUserActionType_RaidTimeReset).m_Amount, GameMoney.Instance().CashPoint);
	}
}
