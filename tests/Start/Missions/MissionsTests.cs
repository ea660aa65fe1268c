using System.Linq;
using System.Reflection;
using GameHost;
using StandInServer;
using UnityEngine;
using Xunit;

/// <summary>
/// The lobby's own jobs one after another, each from the lobby and back to it: attendance and the
/// mail its reward comes in, the rewards board, achievements (claims, claim-all, the guild tab and
/// progress from a stage fight), options and language, the new-year board game and Haien bless.
/// </summary>
public class MissionsTests
{
	// The text of the first active label of that name on a screen, from the top of its tree down.
	static string Label(string strUI, string strName)
	{
		UIBase pUI = UIManager.Instance().GetUI(strUI);
		Assert.True(pUI != null, "no screen " + strUI);
		UILabel pLabel = pUI.GetParentUI().GetComponentsInChildren<UILabel>(false).FirstOrDefault(l => l.name == strName);
		Assert.True(pLabel != null, "no label " + strName + " on " + strUI);
		return pLabel.text;
	}

	static bool AtLobby()
	{
		UIBase pLobby = UIManager.Instance().GetUI("LobbyUI");
		return pLobby != null && pLobby.GetActive() && UIManager.Instance().IsInputPossible() && Host.FindWidget("AchievementButton") != null;
	}

	// A tap on the widget once it is there.
	static void Click(Host pHost, string strName)
	{
		Assert.True(pHost.RunUntil(() => Host.FindWidget(strName) != null, 3000), pHost.Show());
		Assert.Equal(string.Empty, pHost.Run("click " + strName));
	}

	[Fact]
	public void LobbyJobsFromTheLobbyAndBack()
	{
		ServerSettings pServerSettings = StartRun.MakeServerSettings(true);
		pServerSettings.NewPlayer.UserLevel = 30;
		// Founding the guild (achievements) takes 100000 gold.
		pServerSettings.NewPlayer.GamePoint = 110000;
		using (StandIn pServer = new StandIn(pServerSettings))
		{
			pServer.Start();
			Host pHost = StartRun.StartHost(pServer, "missions-tests");
			StartRun.RegisterName(pHost);
			Assert.True(pHost.RunUntil(AtLobby, 6000), pHost.Show());

			Attendance(pHost);
			Mail(pHost);
			RewardsBoard(pHost, pServer);
			Achievements(pHost);
			Options(pHost, pServer);
			BoardGame(pHost, pServer);
			HaienBless(pHost);
			NewDay(pHost, pServer);
		}
	}

	// Dice that always throw 2.
	class TwoDice : System.Random
	{
		public override int Next(int iMin, int iMax)
		{
			return 2;
		}
	}

	// The first attendance of the day: the board counts day 1, and its reward, the day's row of
	// the board (no return-player row), waits in the mail.
	static void Attendance(Host pHost)
	{
		Click(pHost, "AttendButton");
		Assert.True(pHost.RunUntil(() => UIManager.Instance().GetUI("AttendUI") != null && Host.FindWidget("DayCountLabel") != null, 3000), pHost.Show());
		Assert.Equal("01/28", Label("AttendUI", "DayCountLabel"));
		AttendanceReward pDay1 = DataManager.Instance().m_AttendRewardNormalList.First(r => r.m_iDay == 1);
		MAIL_BOX_DATA pMail = Assert.Single(JCNetworkManager.Instance.m_NormalMailList);
		Assert.Equal(new int[] { pDay1.m_iItemTID, 0 }, pMail.m_ItemTID.Take(2).ToArray());
		Assert.Equal(pDay1.m_iCount, pMail.m_ItemCount[0]);

		// The seven-day board's popup, the seven-day board, the month board.
		Click(pHost, "PopupOKButton");
		Click(pHost, "CloseButton");
		Click(pHost, "CloseButton");
		Assert.True(pHost.RunUntil(AtLobby, 3000), pHost.Show());
	}

	// The attendance mail is taken: its gold is the player's and it leaves the box.
	static void Mail(Host pHost)
	{
		int iGold = GameMoney.Instance().GamePoint;
		Click(pHost, "MailButton");
		Assert.True(pHost.RunUntil(() => Host.FindWidget("CompleteButton") != null, 3000), pHost.Show());
		Assert.Equal("Attendance day 1", Label("MailUI", "MailContentLabel"));
		Click(pHost, "CompleteButton");
		Assert.True(pHost.RunUntil(() => UIManager.Instance().GetUI("AcceptAllUI") != null, 3000), pHost.Show());
		Assert.Equal(iGold + 1000, GameMoney.Instance().GamePoint);
		Assert.Empty(JCNetworkManager.Instance.m_NormalMailList);
		Click(pHost, "PopupOKButton");
		Click(pHost, "CloseButton");
		Assert.True(pHost.RunUntil(AtLobby, 3000), pHost.Show());
	}

	// The time energy reward (the first claim of the board): 30 energy, one of four taken; then
	// the first login reward, once the player has been on for its time; an hour on (on the
	// server and as the client counts it), the other five, and the last leaves none to claim.
	static void RewardsBoard(Host pHost, StandIn pServer)
	{
		int iEnergy = JCNetworkManager.Instance.GetEnergy();
		Click(pHost, "RewardButton");
		Assert.True(pHost.RunUntil(() => Host.FindWidget("AcceptButton") != null, 3000), pHost.Show());
		Click(pHost, "AcceptButton");
		Assert.True(pHost.RunUntil(() => JCNetworkManager.Instance.GetEnergy() != iEnergy, 3000), pHost.Show());
		Assert.Equal(iEnergy + 30, JCNetworkManager.Instance.GetEnergy());
		Assert.Contains("Claims left today: 3 (1/4)", pHost.Show());
		Click(pHost, "AcceptCloseButton");
		Assert.True(pHost.RunUntil(() => Host.FindWidget("AcceptButton") != null, 100000), pHost.Show());
		Click(pHost, "AcceptButton");
		Assert.True(pHost.RunUntil(() => pHost.Show().Contains("Claims left today: 5 (1/6)"), 3000), pHost.Show());
		Click(pHost, "AcceptCloseButton");
		System.Collections.IDictionary pLobbies = (System.Collections.IDictionary)typeof(GameServer).GetField("m_Lobby", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(pServer.Game);
		((LobbyState)pLobbies[pServer.Game.FindPlayer(LineManager.Instance().m_sAccessToken)]).ConnectedAt -= 3600;
		JCNetworkManager.Instance.m_iDailyConnectionTime += 3600;
		for (int i = 2; i <= 6; i++)
		{
			Assert.True(pHost.RunUntil(() => RewardUI.GetConnectionRewardActive() && Host.FindWidget("AcceptButton") != null, 3000), pHost.Show());
			Click(pHost, "AcceptButton");
			Assert.True(pHost.RunUntil(() => pHost.Show().Contains("Claims left today: " + (6 - i) + " (" + i + "/6)"), 3000), pHost.Show());
			Click(pHost, "AcceptCloseButton");
		}
		Assert.False(RewardUI.GetConnectionRewardActive());
		Click(pHost, "CloseButton");
		Assert.True(pHost.RunUntil(AtLobby, 3000), pHost.Show());
	}

	// A claim of the daily tab rebuilds the list with the next mission of its kind; the total tab
	// (one kind of mission) is claimed all at once; in a guild the guild tab shows its mission, and
	// a stage fight moves the stage missions of both tabs and the special mission.
	static void Achievements(Host pHost)
	{
		int iGem = GameMoney.Instance().CashPoint;
		Click(pHost, "AchievementButton");
		Assert.True(pHost.RunUntil(() => Host.FindWidget("CompleteButton") != null, 3000), pHost.Show());
		Assert.Equal("Player Level 1", Label("AchievementUI", "TitleLabel"));
		Click(pHost, "CompleteButton");
		Assert.True(pHost.RunUntil(() => Label("AchievementUI", "TitleLabel") == "Player Level 2", 3000), pHost.Show());
		Assert.Equal(iGem + 20, GameMoney.Instance().CashPoint);
		Click(pHost, "PopupOKButton");

		Click(pHost, "SortNormal");
		Assert.Equal("Heroes Owned 1", Label("AchievementUI", "TitleLabel"));
		Click(pHost, "AllAcept");
		Assert.True(pHost.RunUntil(() => Label("AchievementUI", "AcheiveCountLabel") == "0/0", 3000), pHost.Show());
		Assert.Equal(iGem + 40, GameMoney.Instance().CashPoint);
		Click(pHost, "PopupOKButton");
		Click(pHost, "CloseButton");
		Assert.True(pHost.RunUntil(AtLobby, 3000), pHost.Show());

		// A guild of the player's own.
		Click(pHost, "GuildButton");
		Assert.True(pHost.RunUntil(() => Host.FindWidget("CreateButton") != null, 3000), pHost.Show());
		Click(pHost, "CreateButton");
		Click(pHost, "Banner3");
		Click(pHost, "PopupOKButton");
		Assert.True(pHost.RunUntil(() => Host.FindWidget("GuildNameButton") != null, 3000), pHost.Show());
		Assert.Equal(string.Empty, pHost.Run("type GuildNameButton Misfits"));
		Click(pHost, "PopupOKButton");
		Assert.True(pHost.RunUntil(() => JCNetworkManager.Instance.m_pMyGuild != null && JCNetworkManager.Instance.m_pMyGuild.m_GuildUID != 0
			&& UIManager.Instance().GetUI("GuildCreatePopupUI") == null && UIManager.Instance().GetUI("PopupUI") != null, 3000), pHost.Show());
		Click(pHost, "PopupOKButton");
		Click(pHost, "CloseButton");
		Assert.True(pHost.RunUntil(AtLobby, 3000), pHost.Show());
		Click(pHost, "AchievementButton");
		Click(pHost, "SortGuild");
		Assert.Equal("Stage Plays 1", Label("AchievementUI", "TitleLabel"));
		Assert.Equal("0 / 3", Label("AchievementUI", "ProgressLabel"));
		Click(pHost, "CloseButton");
		Assert.True(pHost.RunUntil(AtLobby, 3000), pHost.Show());

		// Stage 1-1, fought to its end.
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
		Assert.True(pHost.RunUntil(() => Host.FindWidget("QuitButton") != null, 20000), pHost.Show());
		Click(pHost, "QuitButton");
		Assert.True(pHost.RunUntil(() => SceneManager.Instance().IsNowScene(SceneType.EScene_Lobby) && Host.FindWidget("Stage1") != null, 3000), pHost.Show());
		Click(pHost, "CloseButton");
		Assert.True(pHost.RunUntil(AtLobby, 3000), pHost.Show());

		Click(pHost, "AchievementButton");
		Assert.Contains("TitleLabel: Stages Today 1\n  DescriptionLabel: Play 5 stages today.\n  ProgressLabel: 1 / 5", pHost.Show());
		Click(pHost, "SortGuild");
		Assert.Equal("1 / 3", Label("AchievementUI", "ProgressLabel"));
		Click(pHost, "CloseButton");
		Assert.True(pHost.RunUntil(AtLobby, 3000), pHost.Show());

		// The special mission (clear stage 1-5) counts the stages cleared.
		Click(pHost, "SpecialQuestButton");
		Assert.True(pHost.RunUntil(() => UIManager.Instance().GetUI("SMissionUI") != null, 3000), pHost.Show());
		Assert.Equal(JCNetworkManager.Instance.GetStageScore(1) > 0 ? "1/5" : "0/5", Label("SMissionUI", "ProgressLabel"));
		Click(pHost, "CloseButton");
		Assert.True(pHost.RunUntil(AtLobby, 3000), pHost.Show());
	}

	// Music off (saved with the options) and the push alarm off (the server keeps it), Japanese
	// and back to English.
	static void Options(Host pHost, StandIn pServer)
	{
		PlayerState pPlayer = pServer.Game.FindPlayer(LineManager.Instance().m_sAccessToken);
		Assert.NotNull(pPlayer);
		Assert.Equal(1, pPlayer.GameOption);
		Click(pHost, "OptionButton");
		Assert.True(pHost.RunUntil(() => Host.FindWidget("BGMCheck") != null, 3000), pHost.Show());
		string strSaved = Application.persistentDataPath + "/gameoption.json";
		Click(pHost, "BGMCheck");
		Assert.Contains("{ \"BGM\" : \"Off\" }", System.IO.File.ReadAllText(strSaved));
		Click(pHost, "AlarmCheck");
		Assert.True(pHost.RunUntil(() => pPlayer.GameOption == 0, 3000), pHost.Show());
		Assert.False(DataManager.Instance().m_bAlaram);

		Click(pHost, "LanguageButton");
		Click(pHost, "JapaneseButton");
		Assert.Equal(ELanguageType.ELanguageType_Japan, DataManager.Instance().m_eLanguageType);
		Click(pHost, "LanguageButton");
		Click(pHost, "EnglishButton");
		Assert.Equal(ELanguageType.ELanguageType_English, DataManager.Instance().m_eLanguageType);
		Click(pHost, "CloseButton");
		Assert.True(pHost.RunUntil(AtLobby, 3000), pHost.Show());
	}

	// A throw of the board game takes four of the new account's tokens, no warning popup; the
	// rival's piece lands on the player's (both throw 2), which takes two more (the catch sheet),
	// on the server and on the screen.
	static void BoardGame(Host pHost, StandIn pServer)
	{
		typeof(GameServer).GetField("m_BoardDice", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(pServer.Game, new TwoDice());
		Click(pHost, "EventButton");
		Click(pHost, "MiniGameButton");
		Assert.True(pHost.RunUntil(() => Host.FindWidget("UseButton") != null, 3000), pHost.Show());
		Assert.Equal(20, JCNetworkManager.Instance.GetItemMaterialInfo(3660).m_Count);
		Click(pHost, "UseButton");
		Assert.True(pHost.RunUntil(() => JCNetworkManager.Instance.GetItemMaterialInfo(3660).m_Count != 20, 3000), pHost.Show());
		Assert.Equal(14, JCNetworkManager.Instance.GetItemMaterialInfo(3660).m_Count);
		Assert.Null(UIManager.Instance().GetUI("PopupUI"));

		// The throw plays out: the box's reward, then the rival's move, the catch's portrait (a tap
		// ends it) and popup.
		Assert.True(pHost.RunUntil(() => UIManager.Instance().GetUI("AcceptAllUI") != null, 3000), pHost.Show());
		Click(pHost, "PopupOKButton");
		Assert.True(pHost.RunUntil(() => Host.FindWidget("LabelText") != null, 3000), pHost.Show());
		Click(pHost, "LabelText");
		Assert.True(pHost.RunUntil(() => UIManager.Instance().GetUI("PopupUI") != null, 3000), pHost.Show());
		Assert.Equal(string.Format(DataManager.Instance().GetGameText("Minigame_Caught_Text"), 2), Label("PopupUI", "Text"));
		Assert.Equal(14, (UIManager.Instance().GetUI("EventNewYearUI") as EventNewyearUI).m_iYutCount);
		Click(pHost, "PopupOKButton");
		Click(pHost, "CloseButton");
		Click(pHost, "CloseButton");
		Assert.True(pHost.RunUntil(AtLobby, 3000), pHost.Show());
	}

	// Haien bless, not owned: no mission data comes, and the buy view offers the package at its
	// price; the buy (as a guest) ends unpaid, as the store stand-in never pays.
	static void HaienBless(Host pHost)
	{
		Click(pHost, "HaienBlessButton");
		Assert.True(pHost.RunUntil(() => UIManager.Instance().GetUI("HaienBlessUI") != null && Host.FindWidget("VipBuyButton") != null, 3000), pHost.Show());
		Assert.Null(JCNetworkManager.Instance.m_pMissionPackageData);
		Assert.Equal(HaienBlessUI.m_pBillingInfo.m_PriceString, Label("HaienBlessUI", "PriceLabel2"));
		int iGems = GameMoney.Instance().CashPoint;
		Click(pHost, "VipBuyButton");
		Assert.True(pHost.RunUntil(() => UIManager.Instance().GetUI("PopupUI") != null && Label("PopupUI", "Text") == DataManager.Instance().GetGameText("Memberjoin_info"), 3000), pHost.Show());
		Click(pHost, "PopupCancelButton");
		Assert.True(pHost.RunUntil(() => UIManager.Instance().GetUI("PopupUI") != null && Label("PopupUI", "Text") == DataManager.Instance().GetGameText("EErrorType_BillingFailed"), 3000), pHost.Show());
		Assert.Equal(iGems, GameMoney.Instance().CashPoint);
		Click(pHost, "PopupOKButton");
		Click(pHost, "CloseButton");
		Assert.True(pHost.RunUntil(AtLobby, 3000), pHost.Show());
	}

	// The server's date a day on: the next request (the attendance board's) starts the day's
	// counts again, as attendance counts its second day: the daily tab's missions claimed the day
	// before are open again, its counts start from 0, and the time energy and login rewards have
	// their claims back.
	static void NewDay(Host pHost, StandIn pServer)
	{
		pServer.Settings.ClockDays = 1;
		Click(pHost, "AttendButton");
		Assert.True(pHost.RunUntil(() => UIManager.Instance().GetUI("AttendUI") != null && Host.FindWidget("DayCountLabel") != null, 3000), pHost.Show());
		Assert.Equal("02/28", Label("AttendUI", "DayCountLabel"));
		Click(pHost, "PopupOKButton");
		Click(pHost, "CloseButton");
		Click(pHost, "CloseButton");
		Assert.True(pHost.RunUntil(AtLobby, 3000), pHost.Show());

		Click(pHost, "AchievementButton");
		Assert.True(pHost.RunUntil(() => pHost.Show().Contains("TitleLabel: Player Level 1\n"), 3000), pHost.Show());
		Assert.Contains("TitleLabel: Stages Today 1\n  DescriptionLabel: Play 5 stages today.\n  ProgressLabel: 0 / 5", pHost.Show());
		Click(pHost, "CloseButton");
		Assert.True(pHost.RunUntil(AtLobby, 3000), pHost.Show());

		Click(pHost, "RewardButton");
		Assert.True(pHost.RunUntil(() => Host.FindWidget("AcceptButton") != null, 3000), pHost.Show());
		Assert.Contains("Claims left today: 4 (0/4)", pHost.Show());
		Assert.Contains("Claims left today: 6 (0/6)", pHost.Show());
		Click(pHost, "CloseButton");
		Assert.True(pHost.RunUntil(AtLobby, 3000), pHost.Show());

		// The board game starts again: every box's reward is back (the day before, box 2's was
		// taken); the Songpyeon held stay.
		Click(pHost, "EventButton");
		Click(pHost, "MiniGameButton");
		Assert.True(pHost.RunUntil(() => Host.FindWidget("UseButton") != null, 3000), pHost.Show());
		Assert.Equal(16, UIManager.Instance().GetUI("EventNewYearUI").GetParentUI().GetComponentsInChildren<Transform>(false).Count(t => t.name == "idle_main"));
		Assert.Equal(14, JCNetworkManager.Instance.GetItemMaterialInfo(3660).m_Count);
		Click(pHost, "CloseButton");
		Click(pHost, "CloseButton");
		Assert.True(pHost.RunUntil(AtLobby, 3000), pHost.Show());
	}
}
