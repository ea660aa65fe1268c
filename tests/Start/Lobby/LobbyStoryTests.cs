using System;
using System.Collections.Generic;
using System.Linq;
using GameHost;
using StandInServer;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

/// <summary>
/// One program against one stand-in server for the lobby and story jobs, which run in the order
/// of their names, each from the lobby and back to it. The account is at level 30 with chapter 1
/// and 2 on Normal (but 2-1, which J13b wins) and chapter 1 on Hard won with three stars, the boss
/// of 1-5 out of plays, a guild, one pickaxe and 4000 gems.
/// </summary>
public class LobbyRun : IDisposable
{
	public StandIn Server;
	public Host Host;

	public LobbyRun()
	{
		ServerSettings pSettings = StartRun.MakeServerSettings(true);
		pSettings.NewPlayer.UserLevel = 30;
		pSettings.EnergySeconds = 3000;
		for (int i = 1; i <= 30; i++)
		{
			if (i != 11)
			{
				pSettings.NewPlayer.Stages.Add(i, new StageState { Score = 3 });
			}
		}
		pSettings.NewPlayer.Stages[5].PlayCount = 0;
		pSettings.NewPlayer.Guild = new GuildState { Name = "Knights" };
		pSettings.NewPlayer.MineCoin = 1;
		pSettings.NewPlayer.CashPoint = 4000;
		Server = new StandIn(pSettings);
		Server.Start();
		Host = StartRun.StartHost(Server, "lobby-tests");
		StartRun.RegisterName(Host);
	}

	public void Dispose()
	{
		Server.Dispose();
	}
}

// The jobs run in the order of their names (J09 first).
[TestCaseOrderer("JobOrderer", "Lobby.Tests")]
public class LobbyStoryTests : IClassFixture<LobbyRun>
{
	readonly Host m_pHost;
	readonly StandIn m_pServer;
	JCNetworkManager Net { get { return JCNetworkManager.Instance; } }

	public LobbyStoryTests(LobbyRun pRun)
	{
		m_pHost = pRun.Host;
		m_pServer = pRun.Server;
		m_pHost.RunUntil(() => IsOpen("LobbyUI") && Host.FindWidget("StageButton") != null, 6000);
		// A job that failed half way leaves its screens open: they are closed down to the lobby.
		for (int i = 0; i < 8 && !IsOpen("LobbyUI"); i++)
		{
			GameObject pButton = Host.FindWidget("PopupOKButton") ?? Host.FindWidget("QuitButton") ?? Host.FindWidget("CloseButton");
			if (pButton != null)
			{
				m_pHost.Click(pButton);
			}
			else
			{
				UIManager.Instance().GetUI("LobbyUI").SetActive(true);
			}
			m_pHost.RunUntil(() => IsOpen("LobbyUI"), 3000);
		}
		Until(() => IsOpen("LobbyUI") && Host.FindWidget("StageButton") != null, 3000);
	}

	void Until(Func<bool> pCondition, int iFrames = 3000)
	{
		Assert.True(m_pHost.RunUntil(pCondition, iFrames), m_pHost.Show());
	}

	void Tap(string strName)
	{
		Assert.Equal(string.Empty, m_pHost.Run("click " + strName));
	}

	static bool IsOpen(string strUI)
	{
		UIBase pUI = UIManager.Instance().GetUI(strUI);
		return pUI != null && pUI.GetActive() && UIManager.Instance().IsInputPossible();
	}

	static string Label(string strUI, string strLabel)
	{
		UILabel pLabel = UIManager.Instance().GetUI(strUI).GetParentUI().GetComponentsInChildren<UILabel>(false).FirstOrDefault(l => l.name == strLabel);
		return pLabel == null ? null : pLabel.text;
	}

	// The story map from the lobby, and a stage's start screen from it.
	void OpenStage(string strStage, string strLobbyButton = "StageButton")
	{
		Tap(strLobbyButton);
		Until(() => IsOpen("MapSelUI") && Host.FindWidget(strStage) != null);
		Tap(strStage);
		Until(() => IsOpen("MapStartUI"));
	}

	// From a stage's start screen through the map back to the lobby.
	void BackToLobby()
	{
		Tap("CloseButton");
		Until(() => IsOpen("MapSelUI") && UIManager.Instance().GetUI("MapStartUI") == null);
		Tap("CloseButton");
		Until(() => IsOpen("LobbyUI") && UIManager.Instance().GetUI("MapSelUI") == null);
	}

	[Fact]
	public void J09_LobbyShowsThePlayerAndTakesBackFromAContent()
	{
		Assert.Equal("Tester", Label("LobbyUI", "NickNameLabel"));
		Assert.Contains("30", Label("LobbyUI", "UserLevelLabel"));
		Tap("StageButton");
		Until(() => IsOpen("MapSelUI"));
		Assert.False(UIManager.Instance().GetUI("LobbyUI").GetActive());
		Tap("CloseButton");
		Until(() => IsOpen("LobbyUI"));
	}

	[Fact]
	public void J10_TopBarEnergyShowsItsRecoveryAndGrowsBack()
	{
		int iEnergy = Net.GetEnergy();
		Assert.True(iEnergy < Net.GetEnergyMax());
		Assert.Matches(@"^" + iEnergy + "/" + Net.GetEnergyMax() + @" \((50:00|49:[0-5]\d)\)$", Label("ALLBG", "CoinPoint"));
		// A point a second: the server pushes the grown energy on the client's next request.
		m_pServer.Settings.EnergySeconds = 1;
		Until(() => Net.GetEnergy() > iEnergy, 3000);
		m_pServer.Settings.EnergySeconds = 3000;
		Until(() => Label("ALLBG", "CoinPoint").StartsWith(Net.GetEnergy() + "/"), 3000);
	}

	[Fact]
	public void J11_ProfileShowsNameAndLevel()
	{
		Tap("MyInfoButton");
		Until(() => IsOpen("MyInfoUI"));
		Assert.Equal("Tester", Label("MyInfoUI", "NameLabel"));
		Assert.Contains("30", Label("MyInfoUI", "LevelLabel"));
		Tap("CloseButton");
		Until(() => IsOpen("LobbyUI") && UIManager.Instance().GetUI("MyInfoUI") == null);
	}

	[Fact]
	public void J12_VisitFromTheRankingShowsThePlayerAndGoesBackToTheLobby()
	{
		Tap("RankingButton");
		Until(() => IsOpen("RankingUI") && Host.FindWidget("VisitButton", 1) != null);
		Assert.Equal(string.Empty, m_pHost.Run("click VisitButton 1"));
		Until(() => IsOpen("VisitUI"));
		Assert.False(UIManager.Instance().GetUI("LobbyUI").GetActive());
		Assert.Equal("Tester", Label("VisitUI", "NameLabel"));
		Assert.Equal("Knights", Label("VisitUI", "GuildLabel"));
		// The player's arena rank: below the server's four arena rivals.
		Assert.Equal("5", Label("VisitUI", "ArenaRankLabel"));
		// The player's parties, each named from its text row.
		Tap("PartyInfoButton");
		Until(() => IsOpen("VisitPartyInfoUI"));
		Assert.Equal(DataManager.Instance().GetGameText("Visit_Partyinfo_Tab1"), Label("VisitPartyInfoUI", "DeckNameLabel"));
		Tap("CloseButton");
		Until(() => UIManager.Instance().GetUI("VisitPartyInfoUI") == null && IsOpen("VisitUI"));
		Tap("CloseButton");
		Until(() => UIManager.Instance().GetUI("VisitUI") == null && IsOpen("RankingUI"));
		Assert.True(UIManager.Instance().GetUI("LobbyUI").GetActive());
		Tap("CloseButton");
		Until(() => IsOpen("LobbyUI") && UIManager.Instance().GetUI("RankingUI") == null);
	}

	[Fact]
	public void J13_ConfirmPopupCancelSendsNothing()
	{
		OpenStage("Stage1");
		int iGems = GameMoney.Instance().CashPoint;
		Tap("CompleteButton");
		Until(() => IsOpen("PopupUI"));
		Tap("PopupCancelButton");
		Until(() => UIManager.Instance().GetUI("PopupUI") == null, 30);
		m_pHost.RunFrames(30);
		Assert.Null(UIManager.Instance().GetUI("StageInstanceCompleteUI"));
		Assert.Equal(iGems, GameMoney.Instance().CashPoint);
		BackToLobby();
	}

	[Fact]
	public void J13b_ChapterTwoOpensWithItsIntro()
	{
		// Chapter 2's first stage, never won: its intro plays and goes on by itself to the stage's
		// screen. The stage is then won, as the later jobs expect, and 1-1 chosen again.
		Tap("StageButton");
		Until(() => IsOpen("MapSelUI") && Host.FindWidget("Stage1") != null);
		Tap("NextButton");
		Until(() => Host.FindWidget("Stage11") != null);
		// 2-1, never won, shows no stars on the map (its button showed 1-1's three before).
		Assert.DoesNotContain(Host.FindWidget("Stage11").GetComponentsInChildren<Transform>(false), t => t.name.StartsWith("Star"));
		Tap("Stage11");
		Until(() => UIManager.Instance().GetUI("IntroUI") != null);
		Until(() => UIManager.Instance().GetUI("IntroUI") == null && IsOpen("MapStartUI"), 3000);
		Tap("StartButton");
		Until(() => IsOpen("FriendSelUI"));
		Tap("StartButton");
		Until(() => Host.FindWidget("QuitButton") != null && UIManager.Instance().GetUI("GameResultUI") != null, 20000);
		Assert.True(Net.GetStageScore(11) > 0);
		Tap("QuitButton");
		Until(() => SceneManager.Instance().IsNowScene(SceneType.EScene_Lobby) && IsOpen("MapSelUI"), 3000);
		Tap("CloseButton");
		Until(() => IsOpen("LobbyUI") && UIManager.Instance().GetUI("MapSelUI") == null);
		Tap("StageButton");
		Until(() => IsOpen("MapSelUI") && Host.FindWidget("PrevButton") != null);
		Tap("PrevButton");
		Until(() => Host.FindWidget("Stage1") != null);
		Tap("Stage1");
		Until(() => IsOpen("MapStartUI"));
		BackToLobby();
	}

	[Fact]
	public void J14_StoryMapOpensChapterTwoHardNightmareAndSeasonTwo()
	{
		Tap("StageButton");
		Until(() => IsOpen("MapSelUI") && Host.FindWidget("Stage1") != null);
		Tap("NextButton");
		Until(() => Host.FindWidget("Stage11") != null);
		Assert.Equal("Chapter 2 - Dark Woods", Label("MapSelUI", "MapTitleLabel"));
		Tap("HardButton");
		Until(() => Host.FindWidget("Stage21") != null);
		// Hard chapter 2 has no stages: the map shows none of Hard chapter 1's buttons there.
		Tap("NextButton");
		Until(() => Host.FindWidget("PrevButton") != null);
		Assert.Null(Host.FindWidget("Stage21"));
		Tap("NightMareButton");
		Until(() => Host.FindWidget("Stage31") != null);
		// Nightmare 1-2 is past the next stage: the one mistake the map checks.
		Tap("Stage32");
		Until(() => IsOpen("PopupUI"));
		Assert.Equal(DataManager.Instance().GetGameText("EErrorType_Notreadytostage"), Label("PopupUI", "Text"));
		Tap("PopupOKButton");
		Until(() => UIManager.Instance().GetUI("PopupUI") == null);
		Tap("CloseButton");
		Until(() => IsOpen("LobbyUI") && UIManager.Instance().GetUI("MapSelUI") == null);

		// Season two's first stage, never won, opens its intro talk (stage_13_1) before its screen.
		Tap("Stage2Button");
		Until(() => IsOpen("MapSelUI") && Host.FindWidget("Stage361") != null);
		Tap("Stage361");
		Until(() => TutorialManager.IsVisible() && TutorialManager.m_bIntroTalkMode);
		Assert.Equal(DataManager.Instance().GetGameText("TALK_STAGE_13_1_1"), Label("TutorialUI", "TalkLabel"));
		Tap("NextButton");
		Until(() => IsOpen("MapStartUI"));
		Assert.Equal(361, Net.GetSelStage());
		BackToLobby();
	}

	[Fact]
	public void J15_BossRetriesAreBoughtBack()
	{
		OpenStage("Stage5");
		Assert.Equal(0, Net.GetBossStagePlayCount(5));
		int iGems = GameMoney.Instance().CashPoint;
		Tap("ChanceBuyButton");
		Until(() => IsOpen("PurchaseUI"));
		int iPrice = DataManager.Instance().GetUserActionPrice(EUserActionType.EUserActionType_StageBossCountReset, 0).m_Amount;
		Tap("PopupOKButton");
		Until(() => UIManager.Instance().GetUI("PurchaseUI") == null);
		Assert.Equal(Net.GetBossStagePlayCountMax(5), Net.GetBossStagePlayCount(5));
		Assert.Equal(1, Net.GetBossStageResetCount(5));
		Assert.Equal(iGems - iPrice, GameMoney.Instance().CashPoint);
		// The stage screen reads the plays given back.
		string strCount = string.Format(DataManager.Instance().GetGameText("BossStage_RemainCount"), Net.GetBossStagePlayCountMax(5), Net.GetBossStagePlayCountMax(5));
		Assert.Equal(strCount, Label("MapStartUI", "ChanceLeftLabel"));
		BackToLobby();
	}

	// A hero's card in the party editor (its NameLabel names the hero).
	static GameObject Card(int iTID)
	{
		string strName = DataManager.Instance().GetCharacterData(iTID).pItemName;
		return UIManager.Instance().GetUI("FormationUI").GetParentUI().GetComponentsInChildren<UILabel>(false)
			.First(l => l.name == "NameLabel" && l.text == strName).transform.parent.gameObject;
	}

	List<JCItemCharacter> StageParty()
	{
		return Enumerable.Range(0, 5).Select(i => Net.FindSlotCharacter(EPlaySlotType.EPlaySlotType_Stage, i)).ToList();
	}

	// The heroes the start screen's party row shows (a slot with a hero shows its level).
	static int RowHeroes()
	{
		return Enumerable.Range(1, 5).Count(i => Host.FindWidget("HeroIcon" + i).GetComponentsInChildren<UILabel>(true).Any(l => l.name == "LevelLabel" && l.text != string.Empty));
	}

	[Fact]
	public void J16_PartyEditorTakesAHeroOutAndBack()
	{
		OpenStage("Stage1");
		JCItemCharacter pThird = Net.FindSlotCharacter(EPlaySlotType.EPlaySlotType_Stage, 2);
		Assert.NotNull(pThird);
		Tap("HeroIcon3");
		Until(() => IsOpen("FormationUI") && Host.FindWidget("ItemButton3") != null);
		m_pHost.Click(Card(pThird.m_TID));
		// The heroes behind it move up; the row shows the four once they are in place.
		Until(() => RowHeroes() == 4, 60);
		Tap("PartyQuitButton");
		Until(() => UIManager.Instance().GetUI("FormationUI") == null);
		Assert.DoesNotContain(pThird, StageParty());

		Tap("HeroIcon3");
		Until(() => IsOpen("FormationUI") && Host.FindWidget("ItemButton3") != null);
		m_pHost.Click(Card(pThird.m_TID));
		Tap("PartyQuitButton");
		Until(() => UIManager.Instance().GetUI("FormationUI") == null);
		Assert.Contains(pThird, StageParty());
		BackToLobby();
	}

	[Fact]
	public void J17_InstantClearSpendsEnergyAndGivesTheDrops()
	{
		OpenStage("Stage1");
		int iEnergy = Net.GetEnergy();
		int iGems = GameMoney.Instance().CashPoint;
		int iGold = GameMoney.Instance().GamePoint;
		Tap("CompleteButton");
		Until(() => IsOpen("PopupUI"));
		Tap("PopupOKButton");
		Until(() => IsOpen("StageInstanceCompleteUI"));
		int iDropGold = Net.m_RandomReward.Where(d => d.m_ItemTID == 2004).Sum(d => d.m_ItemCount);
		Assert.True(iDropGold > 0);
		Assert.Equal(iEnergy - DataManager.Instance().GetStageInfo(1).m_Energy, Net.GetEnergy());
		Assert.Equal(iGems - DataManager.Instance().GetUserActionPrice(EUserActionType.EUserActionType_StageImmediately, 0).m_Amount, GameMoney.Instance().CashPoint);
		Assert.Equal(iGold + iDropGold, GameMoney.Instance().GamePoint);
		Tap("QuitButton");
		Until(() => IsOpen("MapStartUI") && UIManager.Instance().GetUI("StageInstanceCompleteUI") == null);
		BackToLobby();
	}

	[Fact]
	public void J18_J20_FriendPickScreenStartsTheStageOnAutoRepeat()
	{
		OpenStage("Stage1");
		int iEnergy = Net.GetEnergy();
		Tap("StartButton");
		Until(() => IsOpen("FriendSelUI"));
		Assert.Equal(string.Empty + DataManager.Instance().GetStageInfo(1).m_Energy, Label("FriendSelUI", "PriceLabel"));
		Tap("ContinueButton");
		// The repeat presses the start for the player: the stage starts and its energy is paid.
		Until(() => SceneManager.Instance().IsNowScene(SceneType.EScene_Game), 3000);
		Assert.NotNull(UIManager.Instance().GetUI("ContinueUI"));
		Assert.Equal(iEnergy - DataManager.Instance().GetStageInfo(1).m_Energy, Net.GetEnergy());
		// Stage 1-1 has a score, so no talk opens: the repeat wins it and starts it again. A tap
		// stops the repeat; the fight goes on to its result, and the result screen quits to the map.
		Until(() => Net.GetEnergy() == iEnergy - 2 * DataManager.Instance().GetStageInfo(1).m_Energy, 30000);
		Assert.False(TutorialManager.IsVisible());
		m_pHost.Click(UIManager.Instance().GetUI("ContinueUI").GetParentUI());
		Until(() => Label("ContinueUI", "StopLabel") != null, 30);
		Until(() => Host.FindWidget("QuitButton") != null && UIManager.Instance().GetUI("GameResultUI") != null, 20000);
		Tap("QuitButton");
		Until(() => SceneManager.Instance().IsNowScene(SceneType.EScene_Lobby) && IsOpen("MapSelUI"), 3000);
		if (UIManager.Instance().GetUI("ContinueUI") != null)
		{
			m_pHost.Click(UIManager.Instance().GetUI("ContinueUI").GetParentUI());
		}
		Tap("CloseButton");
		Until(() => IsOpen("LobbyUI") && UIManager.Instance().GetUI("MapSelUI") == null);
	}

	[Fact]
	public void J19_MineInstantClearAndPickaxeRecharge()
	{
		OpenStage("Stage1", "MineButton");
		Assert.Equal(eSelStageType.MineStage, Net.m_eStagePlayType);
		int iCoins = Net.m_iMineCoin;
		int iGems = GameMoney.Instance().CashPoint;
		int iGold = GameMoney.Instance().GamePoint;
		Tap("CompleteButton");
		Until(() => IsOpen("PopupUI"));
		Tap("PopupOKButton");
		Until(() => IsOpen("StageInstanceCompleteUI"));
		int iDropGold = Net.m_RandomReward.Where(d => d.m_ItemTID == 2004).Sum(d => d.m_ItemCount);
		Assert.True(iDropGold > 0);
		Assert.Equal(iCoins - 1, Net.m_iMineCoin);
		Assert.Equal(iGold + iDropGold, GameMoney.Instance().GamePoint);
		iGems -= DataManager.Instance().GetUserActionPrice(EUserActionType.EUserActionType_StageImmediately, 0).m_Amount;
		Assert.Equal(iGems, GameMoney.Instance().CashPoint);
		Tap("QuitButton");
		Until(() => IsOpen("MapStartUI") && UIManager.Instance().GetUI("StageInstanceCompleteUI") == null);

		// With no pickaxe left the server refuses the clear and takes nothing.
		Tap("CompleteButton");
		Until(() => IsOpen("PopupUI"));
		Tap("PopupOKButton");
		Until(() => IsOpen("PopupUI") && Label("PopupUI", "Text") == DataManager.Instance().GetGameText("EErrorType_MineCoinShortage"));
		Tap("PopupOKButton");
		Until(() => UIManager.Instance().GetUI("PopupUI") == null && IsOpen("MapStartUI"));
		Assert.Equal(iGems, GameMoney.Instance().CashPoint);

		// The pickaxes are bought back to the most held, for the price of the day's first recharge.
		Tap("CoinButton");
		Until(() => IsOpen("PurchaseUI"));
		Assert.Equal("Buy Mine Coin?", Label("PurchaseUI", "TextLabel"));
		Tap("PopupOKButton");
		Until(() => UIManager.Instance().GetUI("PurchaseUI") == null);
		Assert.Equal((int)EUserPointZO.EUserPointZO_Energy_ConstMineCoin, Net.m_iMineCoin);
		Assert.Equal(1, Net.m_iMineCoinRechargeCount);
		Assert.Equal(iGems - DataManager.Instance().GetUserActionPrice(EUserActionType.EUserActionType_MineRecharge, 0).m_Amount, GameMoney.Instance().CashPoint);

		// With every pickaxe held a top-up is refused.
		Tap("CoinButton");
		Until(() => IsOpen("PurchaseUI"));
		Tap("PopupOKButton");
		Until(() => IsOpen("PopupUI") && Label("PopupUI", "Text") == DataManager.Instance().GetGameText("EErrorType_MineCoinFull"));
		Tap("PopupOKButton");
		Until(() => UIManager.Instance().GetUI("PopupUI") == null);
		Assert.Equal(1, Net.m_iMineCoinRechargeCount);
		Tap("PopupCancelButton");
		Until(() => UIManager.Instance().GetUI("PurchaseUI") == null && IsOpen("MapStartUI"));
		BackToLobby();
	}

	[Fact]
	public void J21_LevelUpGivesItsEnergyAndHeroesStopAtTheCap()
	{
		// One point short of level 31; the party's first hero one point short of the end of level
		// 41, the hero level cap of level 31.
		PlayerState pPlayer = m_pServer.Game.FindPlayer(LineManager.Instance().m_sAccessToken);
		JCItemCharacter pHero = Net.FindSlotCharacter(EPlaySlotType.EPlaySlotType_Stage, 0);
		int iCap = DataManager.Instance().GetUserExpData(31).Benefit[(int)EUserBenefitType.EUserBenefitType_CharacterLevelMax];
		int iCapExp = DataManager.Instance().GetCharacterExpData(iCap).iNextExp;
		pPlayer.UserExp = DataManager.Instance().GetUserExpData(30).iNextExp - 1;
		pPlayer.Heroes[pHero.m_TID].Level = (byte)iCap;
		pPlayer.Heroes[pHero.m_TID].Exp = iCapExp - 1;

		OpenStage("Stage1");
		int iEnergy = Net.GetEnergy();
		Tap("CompleteButton");
		Until(() => IsOpen("PopupUI"));
		Tap("PopupOKButton");
		Until(() => IsOpen("UserLevelUpUI"));
		int iLevelUpEnergy = DataManager.Instance().GetUserExpData(31).Benefit[(int)EUserBenefitType.EUserBenefitType_LevelUpEnergy];
		Assert.Equal(31, Net.GetLV());
		Assert.Equal(string.Format("{0:00}", iLevelUpEnergy), Label("UserLevelUpUI", "GetCoinLabel"));
		Assert.Equal(iEnergy - DataManager.Instance().GetStageInfo(1).m_Energy + iLevelUpEnergy, Net.GetEnergy());
		pHero = Net.FindSlotCharacter(EPlaySlotType.EPlaySlotType_Stage, 0);
		Assert.Equal(iCap, pHero.m_Level);
		Assert.Equal(iCapExp, pHero.m_EXP);
		for (int i = 0; i < 5 && UIManager.Instance().GetUI("UserLevelUpUI") != null; i++)
		{
			Tap("CloseButton");
			m_pHost.RunFrames(30);
		}
		Until(() => IsOpen("StageInstanceCompleteUI"));
		Tap("QuitButton");
		Until(() => IsOpen("MapStartUI") && UIManager.Instance().GetUI("StageInstanceCompleteUI") == null);
		BackToLobby();
	}

	[Fact]
	public void J22_TopBarBuysCostTheirCountsRowUpToTheLastRow()
	{
		// The day's buys of gold, each at the billing row of the day's count; one past the last row
		// is refused.
		int iLimit = DataManager.Instance().GetBillingInfo(EUserActionType.EUserActionType_GamePointRecharge).Count;
		for (int i = 0; i <= iLimit; i++)
		{
			int iGems = GameMoney.Instance().CashPoint;
			Tap("GoldButton");
			Until(() => IsOpen("PurchaseUI"));
			Tap("PopupOKButton");
			if (i == iLimit)
			{
				break;
			}
			Until(() => UIManager.Instance().GetUI("PurchaseUI") == null);
			Assert.Equal(i + 1, Net.m_GamePointRechargeCount);
			Assert.Equal(iGems - DataManager.Instance().GetUserActionPrice(EUserActionType.EUserActionType_GamePointRecharge, i).m_Amount, GameMoney.Instance().CashPoint);
		}
		Until(() => IsOpen("PopupUI") && Label("PopupUI", "Text") == DataManager.Instance().GetGameText("EErrorType_RechargeInfo"));
		Tap("PopupOKButton");
		Until(() => UIManager.Instance().GetUI("PopupUI") == null);
		Assert.Equal(iLimit, Net.m_GamePointRechargeCount);
		Tap("PopupCancelButton");
		Until(() => IsOpen("LobbyUI") && UIManager.Instance().GetUI("PurchaseUI") == null);
	}

	[Fact]
	public void J23_EventStageStartSpendsItsEnergy()
	{
		int iEnergy = Net.GetEnergy();
		Tap("EventButton");
		Until(() => IsOpen("EventUI"));
		Tap("EventDungeonButton");
		Until(() => IsOpen("EventStartUI"));
		Tap("StartButton");
		Until(() => SceneManager.Instance().IsNowScene(SceneType.EScene_Game), 3000);
		Assert.Equal(iEnergy - DataManager.Instance().GetEventStageInfo(1).m_Energy, Net.GetEnergy());
		Until(() => Host.FindWidget("QuitButton") != null && UIManager.Instance().GetUI("GameResultUI") != null, 20000);
		Tap("QuitButton");
		Until(() => SceneManager.Instance().IsNowScene(SceneType.EScene_Lobby) && IsOpen("EventStartUI"), 3000);
		Tap("CloseButton");
		Until(() => IsOpen("LobbyUI") && UIManager.Instance().GetUI("EventStartUI") == null);
	}
}
