using System.Collections.Generic;
using System.IO;
using GameHost;
using StandInServer;
using UnityEngine;
using Xunit;

/// <summary>
/// The battle jobs from the lobby, one after another on one level 30 account: a story stage fought
/// with a hero's skill card and 2X, its result with the experience and the level-up; the next stage
/// at the speed carried over, quit; a dungeon won, then its cooldown; a weekly dungeon lost and
/// left from its result.
/// </summary>
public class StageTests
{
	[Fact]
	public void BattleJobsFromTheLobby()
	{
		ServerSettings pServerSettings = StartRun.MakeServerSettings(true);
		pServerSettings.NewPlayer.UserLevel = 30;
		using (StandIn pServer = new StandIn(pServerSettings))
		{
			pServer.Start();
			// One point of experience short of level 31: the first won fight raises the level.
			Tables pTables = Tables.Load(Path.GetDirectoryName(pServerSettings.BillingFile()));
			pServerSettings.NewPlayer.UserExp = pTables.LevelExp("userexp", 31) - 1;
			Host pHost = StartRun.StartHost(pServer, "stage-tests");
			StartRun.RegisterName(pHost);
			Assert.True(pHost.RunUntil(() => Host.FindWidget("StageButton") != null && UIManager.Instance().IsInputPossible(), 6000), pHost.Show());

			StageWithSkillCardTo2XAndResult(pHost);
			NextStageAtCarriedSpeedThenQuit(pHost);
			DungeonWonThenCooldown(pHost);
			DailyDungeonLostAndLeft(pHost);
		}
	}

	static GameScene Game()
	{
		return SceneManager.Instance().GetScene(SceneType.EScene_Game) as GameScene;
	}

	static List<GameUnitInfo> Party()
	{
		List<GameUnitInfo> pParty = new List<GameUnitInfo>();
		foreach (GameUnitInfo pUnit in Game().m_pBattleMgr.GetTeam(GameBattleManager.PLAYER_TEAM).m_lstUnits)
		{
			pParty.Add(pUnit);
		}
		return pParty;
	}

	static void Click(Host pHost, params string[] strNames)
	{
		foreach (string strName in strNames)
		{
			Assert.Equal(string.Empty, pHost.Run("click " + strName));
		}
	}

	/// <summary>
	/// The fight has started and its loading screen is gone.
	/// </summary>
	static void RunUntilFight(Host pHost)
	{
		Assert.True(pHost.RunUntil(() => SceneManager.Instance().IsNowScene(SceneType.EScene_Game) && UIManager.Instance().GetUI("LoadingUI") == null
			&& Game().m_pBattleMgr != null && Game().m_pBattleMgr.IsGameStart() && !Game().m_pBattleMgr.m_bNextPhaseUpdate, 3000), pHost.Show());
	}

	/// <summary>
	/// Stage 1-1 from the map. A tapped skill card fires its hero's summoner skill,
	/// 2X doubles the speed; the won fight gives the player and the party the stage's energy in
	/// experience, which raises the level (and gives its level-up energy): the level-up popup opens
	/// over the result.
	/// </summary>
	static void StageWithSkillCardTo2XAndResult(Host pHost)
	{
		JCNetworkManager pNet = JCNetworkManager.Instance;
		int iExp = pNet.GetEXP();
		int iLevel = pNet.GetLV();
		JCItemCharacter pHero = pNet.FindSlotCharacter(EPlaySlotType.EPlaySlotType_Stage, 0);
		int iHeroExp = pHero.m_EXP;
		int iEnergy = pNet.GetEnergy();
		Click(pHost, "StageButton");
		Assert.True(pHost.RunUntil(() => Host.FindWidget("Stage1") != null, 3000), pHost.Show());
		Click(pHost, "Stage1");
		Assert.True(pHost.RunUntil(() => UIManager.Instance().GetUI("MapStartUI") != null && UIManager.Instance().GetUI("MapStartUI").GetActive(), 3000), pHost.Show());
		Click(pHost, "StartButton");
		Assert.True(pHost.RunUntil(() => UIManager.Instance().GetUI("FriendSelUI") != null, 3000), pHost.Show());
		Click(pHost, "StartButton");
		// Stage 1-1 opens with a talk; a tap ends it and the fight goes on.
		Assert.True(pHost.RunUntil(() => TutorialManager.IsVisible() && Host.FindWidget("NextButton") != null, 3000), pHost.Show());
		Click(pHost, "NextButton");
		RunUntilFight(pHost);

		// The party's summoner skills are ready and none has fired; the first card fires one.
		Assert.True(pHost.RunUntil(() => Party().Exists(u => Game().IsUseSkill(u.m_iUID) == ESKILLUSEWARNING.E_USE), 3000), pHost.Show());
		Assert.DoesNotContain(Party(), u => u.GetSummonerSkillCoolTimePercent() > 0f);
		Click(pHost, "CardButton1");
		Assert.True(pHost.RunUntil(() => Party().Exists(u => u.GetSummonerSkillCoolTimePercent() > 0f), 3000), pHost.Show());
		Click(pHost, "2X");
		Assert.True(Game().Get2XGameSpeed());

		Assert.True(pHost.RunUntil(() => UIManager.Instance().GetUI("UserLevelUpUI") != null, 20000), pHost.Show());
		Assert.True(Game().IsGameWin());
		int iStageEnergy = DataManager.Instance().GetStageInfo(1).m_Energy;
		int iLevelUpEnergy = DataManager.Instance().GetUserExpData(iLevel + 1).Benefit[(int)EUserBenefitType.EUserBenefitType_LevelUpEnergy];
		Assert.Equal(iEnergy - iStageEnergy + iLevelUpEnergy, pNet.GetEnergy());
		Assert.Equal(iExp + iStageEnergy, pNet.GetEXP());
		Assert.Equal(iLevel + 1, pNet.GetLV());
		Assert.Equal(iHeroExp + iStageEnergy, pHero.m_EXP);
		Assert.Equal("EXP +" + iStageEnergy, Host.FindWidget("GainExpLabel").GetComponent<UILabel>().text);
		// The result's player EXP bar runs over the full bar into the new level and stays shown.
		pHost.Run("wait 60");
		GameResultUI pResult = UIManager.Instance().GetUI("GameResultUI") as GameResultUI;
		UISprite pUserExpBar = pResult.m_ExpSprite[pResult.m_iMaxSlotCount];
		Assert.True(pUserExpBar.gameObject.activeSelf && pUserExpBar.transform.localScale.x > 0f, "user EXP bar: active " + pUserExpBar.gameObject.activeSelf + ", x " + pUserExpBar.transform.localScale.x);
		Click(pHost, "CloseButton");
		Assert.True(pHost.RunUntil(() => UIManager.Instance().GetUI("UserLevelUpUI") == null && Host.FindWidget("NextButton") != null, 3000), pHost.Show());
	}

	/// <summary>
	/// The result's next stage starts at the speed chosen in the last fight; the
	/// pause popup's cancel goes on with the fight, its OK leaves it for the stage start screen
	/// with the stage not cleared and no experience.
	/// </summary>
	static void NextStageAtCarriedSpeedThenQuit(Host pHost)
	{
		JCNetworkManager pNet = JCNetworkManager.Instance;
		Click(pHost, "NextButton");
		Assert.True(pHost.RunUntil(() => SceneManager.Instance().IsNowScene(SceneType.EScene_Lobby) && UIManager.Instance().GetUI("MapStartUI") != null
			&& Host.FindWidget("StartButton") != null && UIManager.Instance().IsInputPossible(), 3000), pHost.Show());
		pHost.Run("wait 30");
		Assert.Equal(2, pNet.GetSelStage());
		int iExp = pNet.GetEXP();
		Click(pHost, "StartButton");
		Assert.True(pHost.RunUntil(() => UIManager.Instance().GetUI("FriendSelUI") != null, 3000), pHost.Show());
		Click(pHost, "StartButton");
		RunUntilFight(pHost);
		Assert.True(Game().Get2XGameSpeed());
		Assert.Equal(2f, Time.timeScale);

		Click(pHost, "CloseButton");
		Assert.True(pHost.RunUntil(() => Host.FindWidget("PopupCancelButton") != null, 3000), pHost.Show());
		Assert.True(Game().IsPauseGame());
		Click(pHost, "PopupCancelButton");
		pHost.Run("wait 30");
		Assert.False(Game().IsPauseGame());
		Assert.Equal(2f, Time.timeScale);

		Click(pHost, "CloseButton");
		Assert.True(pHost.RunUntil(() => Host.FindWidget("PopupOKButton") != null, 3000), pHost.Show());
		Click(pHost, "PopupOKButton");
		Assert.True(pHost.RunUntil(() => SceneManager.Instance().IsNowScene(SceneType.EScene_Lobby) && UIManager.Instance().GetUI("MapStartUI") != null
			&& UIManager.Instance().IsInputPossible(), 3000), pHost.Show());
		Assert.Equal(0, pNet.GetStageScore(2));
		Assert.Equal(iExp, pNet.GetEXP());
		pHost.Run("wait 30");
		Click(pHost, "CloseButton");
		Assert.True(pHost.RunUntil(() => Host.FindWidget("Stage2") != null && UIManager.Instance().GetUI("MapStartUI") == null && UIManager.Instance().IsInputPossible(), 3000), pHost.Show());
		Click(pHost, "CloseButton");
		Assert.True(pHost.RunUntil(() => Host.FindWidget("DungeonButton") != null && UIManager.Instance().IsInputPossible(), 3000), pHost.Show());
	}

	/// <summary>
	/// The dungeon's party: the three heroes.
	/// </summary>
	static void PickParty(Host pHost)
	{
		Click(pHost, "PartyEditButton");
		Assert.True(pHost.RunUntil(() => Host.FindWidget("ItemButton3") != null, 3000), pHost.Show());
		// Five of the six heroes (the cards come in rows of four): a party short of heroes while more
		// are held would be asked about first.
		Click(pHost, "ItemButton1", "ItemButton2", "ItemButton3", "ItemButton4", "ItemButton1 2", "PartyQuitButton");
		Assert.True(pHost.RunUntil(() => UIManager.Instance().GetUI("FormationUI") == null, 3000), pHost.Show());
	}

	/// <summary>
	/// The first dungeon of the open group (the only group with rows). Its start pays the dungeon's energy and uses one
	/// of the group's five entries; the won fight gives the start's drops and the experience; back
	/// in the dungeon list the group is cooling down, and a tap on it says so.
	/// </summary>
	static void DungeonWonThenCooldown(Host pHost)
	{
		JCNetworkManager pNet = JCNetworkManager.Instance;
		Click(pHost, "DungeonButton");
		Assert.True(pHost.RunUntil(() => UIManager.Instance().GetUI("DungeonUI") != null && Host.FindWidget("ItemButton1") != null && UIManager.Instance().IsInputPossible(), 3000), pHost.Show());
		Assert.Equal(1, pNet.m_DungeonData.m_DungeonState[0]);
		Assert.Equal(0, pNet.m_DungeonData.m_DungeonState[1]);
		Assert.Equal(5, pNet.m_DungeonData.m_DungeonPlayCount[0]);
		int iEnergy = pNet.GetEnergy();
		int iGold = GameMoney.Instance().GamePoint;
		int iExp = pNet.GetEXP();
		Click(pHost, "ItemButton1");
		Assert.True(pHost.RunUntil(() => Host.FindWidget("DungeonButton1") != null, 3000), pHost.Show());
		Click(pHost, "DungeonButton1");
		Assert.True(pHost.RunUntil(() => UIManager.Instance().GetUI("DungeonStartUI") != null && Host.FindWidget("PartyEditButton") != null, 3000), pHost.Show());
		PickParty(pHost);
		Click(pHost, "StartButton");
		RunUntilFight(pHost);

		Assert.True(pHost.RunUntil(() => UIManager.Instance().GetUI("DungeonResultUI") != null && Host.FindWidget("QuitButton") != null, 20000), pHost.Show());
		Assert.True(Game().IsGameWin());
		int iDropGold = 0;
		foreach (ITEM_BASE_DATA pDrop in pNet.m_RandomReward)
		{
			iDropGold += (pDrop.m_ItemTID == 2004) ? pDrop.m_ItemCount : 0;
		}
		Assert.True(iDropGold > 0);
		int iDungeonEnergy = DataManager.Instance().GetDungeonInfo(1).m_Energy;
		Assert.Equal(iEnergy - iDungeonEnergy, pNet.GetEnergy());
		Assert.Equal(iGold + iDropGold, GameMoney.Instance().GamePoint);
		Assert.Equal(iExp + iDungeonEnergy, pNet.GetEXP());

		Click(pHost, "QuitButton");
		Assert.True(pHost.RunUntil(() => SceneManager.Instance().IsNowScene(SceneType.EScene_Lobby) && UIManager.Instance().GetUI("DungeonUI") != null
			&& Host.FindWidget("ItemButton1") != null && UIManager.Instance().IsInputPossible(), 3000), pHost.Show());
		Assert.Equal(4, pNet.m_DungeonData.m_DungeonPlayCount[0]);
		Click(pHost, "ItemButton1");
		Assert.True(pHost.RunUntil(() => UIManager.Instance().GetUI("PopupUI") != null && Host.FindWidget("PopupOKButton") != null, 3000), pHost.Show());
		Assert.Contains(DataManager.Instance().GetGameText("EErrorType_DungeonPlayTime"), pHost.Show());
		Assert.Null(UIManager.Instance().GetUI("DungeonSelUI"));
		Click(pHost, "PopupOKButton", "CloseButton");
		Assert.True(pHost.RunUntil(() => Host.FindWidget("DailyDungeonButton") != null && UIManager.Instance().IsInputPossible(), 3000), pHost.Show());
	}

	/// <summary>
	/// The first weekly dungeon uses one of the day's two entries and its energy; the party
	/// falls (the test ends the fight as a loss), and the defeat's quit goes back to the weekly
	/// dungeon list.
	/// </summary>
	static void DailyDungeonLostAndLeft(Host pHost)
	{
		JCNetworkManager pNet = JCNetworkManager.Instance;
		Click(pHost, "DailyDungeonButton");
		Assert.True(pHost.RunUntil(() => UIManager.Instance().GetUI("DailyDungeonUI") != null && Host.FindWidget("ItemButton1") != null && UIManager.Instance().IsInputPossible(), 3000), pHost.Show());
		Assert.Equal(2, pNet.m_DailyDungeonData.m_DailyDungeonPlayCount);
		Assert.Equal(0, pNet.m_DailyDungeonData.m_DailyDungeonState[1]);
		int iEnergy = pNet.GetEnergy();
		Click(pHost, "ItemButton1");
		Assert.True(pHost.RunUntil(() => Host.FindWidget("DungeonButton1") != null, 3000), pHost.Show());
		Click(pHost, "DungeonButton1");
		Assert.True(pHost.RunUntil(() => UIManager.Instance().GetUI("DungeonStartUI") != null && Host.FindWidget("PartyEditButton") != null, 3000), pHost.Show());
		PickParty(pHost);
		Click(pHost, "StartButton");
		RunUntilFight(pHost);
		Assert.Equal(1, pNet.m_DailyDungeonData.m_DailyDungeonPlayCount);
		Assert.Equal(iEnergy - DataManager.Instance().GetDailyDungeonInfo(1).m_Energy, pNet.GetEnergy());

		foreach (GameUnitInfo pUnit in Party())
		{
			pUnit.Dead();
		}
		Assert.True(pHost.RunUntil(() => UIManager.Instance().GetUI("DungeonResultUI") != null && Host.FindWidget("QuitButton") != null, 3000), pHost.Show());
		Assert.False(Game().IsGameWin());
		Assert.NotNull(Host.FindWidget("Defeat"));
		Assert.Null(Host.FindWidget("NextButton"));
		Click(pHost, "QuitButton");
		Assert.True(pHost.RunUntil(() => SceneManager.Instance().IsNowScene(SceneType.EScene_Lobby) && UIManager.Instance().GetUI("DailyDungeonUI") != null
			&& UIManager.Instance().IsInputPossible(), 3000), pHost.Show());
	}
}
