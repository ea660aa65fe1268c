using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameHost;
using StandInServer;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

/// <summary>
/// The server and the program, started once for the start's jobs: a new account that has done
/// every lesson but the tutorial fight, the lobby's first lesson and the EXP item lesson.
/// </summary>
public class StartFixture : IDisposable
{
	public StandIn m_pServer;
	public Host m_pHost;

	public StartFixture()
	{
		ServerSettings pServerSettings = StartRun.MakeServerSettings(false);
		pServerSettings.NewPlayer.Tutorial = ~((int)ETutorialType.ETutorialType_Stage0 | (int)ETutorialType.ETutorialType_Stage1
			| (int)ETutorialType.ETutorialType_UseExp);
		m_pServer = new StandIn(pServerSettings);
		m_pServer.Start();
		m_pHost = StartRun.StartHost(m_pServer, "start-tests");
	}

	public void Dispose()
	{
		m_pServer.Dispose();
	}
}

/// <summary>
/// The start, as a player taps it: logos, title and patch list, server select, login, name,
/// intro, loading, the tutorial fight, then from the lobby the tap sound, the credits, the EXP
/// item lesson, the app going to the background, and a lost connection.
/// </summary>
[TestCaseOrderer("JobOrderer", "Start.Tests")]
public class StartTests : IClassFixture<StartFixture>
{
	StartFixture m_pStart;
	Host m_pHost;

	public StartTests(StartFixture pStart)
	{
		m_pStart = pStart;
		m_pHost = pStart.m_pHost;
	}

	// A sound of that clip plays on one of the sound manager's channels.
	static bool IsPlaying(string strClip)
	{
		return GameObject.Find("Loop").GetComponents<AudioSource>().Any(a => a.clip != null && a.clip.name == strClip && a.isPlaying);
	}

	// The text of a key, which the text table must hold.
	static string Text(string strKey)
	{
		string strText = DataManager.Instance().GetGameText(strKey);
		Assert.False(string.IsNullOrEmpty(strText), strKey);
		return strText;
	}

	bool AtLobby()
	{
		return SceneManager.Instance().IsNowScene(SceneType.EScene_Lobby) && UIManager.Instance().GetUI("LobbyUI") != null
			&& UIManager.Instance().GetUI("LobbyUI").GetActive() && !TutorialManager.IsVisible() && UIManager.Instance().IsInputPossible();
	}

	[Fact]
	public void Job01_LogoTapFastForwards()
	{
		// The logo is on screen once the login scene has started and time runs.
		Assert.True(m_pHost.RunUntil(() => SceneManager.Instance() != null && SceneManager.Instance().IsNowScene(SceneType.EScene_Login)
			&& Time.timeScale == 1f && Host.FindWidget("EvtaRio") != null, 3000), m_pHost.Show());
		Assert.Equal(string.Empty, m_pHost.Run("click EvtaRio"));
		Assert.Equal(3f, Time.timeScale);
	}

	[Fact]
	public void Job01b_TitleDoorOpensWithItsSound()
	{
		// Near the end of the data load the title's door opens, with its sound.
		Assert.True(m_pHost.RunUntil(() => IsPlaying("titleani01"), 3000), m_pHost.Show());
	}

	[Fact]
	public void Job02_TitlePlaysMusicThenLogin()
	{
		// The title music plays through the patch list, started once.
		bool bMusic = false;
		Assert.True(m_pHost.RunUntil(() =>
		{
			bMusic |= IsPlaying("title");
			return UIManager.Instance() != null && UIManager.Instance().GetUI("LoginUI") != null && Host.FindWidget("StartButton") != null
				&& UIManager.Instance().IsInputPossible();
		}, 3000), m_pHost.Show());
		Assert.True(bMusic);
	}

	[Fact]
	public void Job03_ServerSelectPicksServer()
	{
		Assert.Equal(string.Empty, m_pHost.Run("click ServerButton"));
		Assert.True(m_pHost.RunUntil(() => Host.FindWidget("Element") != null, 3000), m_pHost.Show());
		// The first row is the stand-in's server; the local row of a desktop build comes last.
		Assert.Equal(string.Empty, m_pHost.Run("click Element 1"));
		Assert.True(m_pHost.RunUntil(() => UIManager.Instance().GetUI("ServerSelUI") == null, 3000), m_pHost.Show());
		Assert.Equal(m_pStart.m_pServer.GamePort, JCNetworkManager.Instance.GetLoginServerPort());
		Assert.Contains("ServerLabel: Local", m_pHost.Show());
	}

	[Fact]
	public void Job04_LoginAsksNewAccountForName()
	{
		Assert.Equal(string.Empty, m_pHost.Run("click StartButton"));
		Assert.True(m_pHost.RunUntil(() => Host.FindWidget("NickInput") != null && UIManager.Instance().IsInputPossible(), 3000), m_pHost.Show());
		Assert.False(JCNetworkManager.Instance.CheckNickName());
	}

	[Fact]
	public void Job05_NameTooShortThenRegistered()
	{
		Assert.Equal(string.Empty, m_pHost.Run("type NickInput T"));
		Assert.Equal(string.Empty, m_pHost.Run("click PopupOKButton"));
		Assert.True(m_pHost.RunUntil(() => UIManager.Instance().GetUI("PopupUI") != null, 3000), m_pHost.Show());
		Assert.Contains("Text: " + Text("EErrorType_AccountIDLength"), m_pHost.Show());
		Assert.Equal(string.Empty, m_pHost.Run("click PopupOKButton"));
		Assert.True(m_pHost.RunUntil(() => UIManager.Instance().GetUI("PopupUI") == null, 3000), m_pHost.Show());

		// Typing on adds to the field: "Tester".
		Assert.Equal(string.Empty, m_pHost.Run("type NickInput ester"));
		Assert.Equal(string.Empty, m_pHost.Run("click PopupOKButton"));
		Assert.True(m_pHost.RunUntil(() => JCNetworkManager.Instance.CheckNickName(), 3000), m_pHost.Show());
		Assert.Equal("Tester", JCNetworkManager.Instance.GetNickName());
	}

	[Fact]
	public void Job07_IntroForNewPlayerSkipsToTutorialStage()
	{
		Assert.True(m_pHost.RunUntil(() => UIManager.Instance().GetUI("IntroUI") != null && Host.FindWidget("SkipButton") != null, 3000), m_pHost.Show());
		Assert.Equal(string.Empty, m_pHost.Run("click SkipButton"));
		Assert.True(m_pHost.RunUntil(() => UIManager.Instance().GetUI("IntroUI") == null, 3000), m_pHost.Show());
	}

	[Fact]
	public void Job08_LoadingShowsTipOnWayToBattle()
	{
		string strTip = null;
		Assert.True(m_pHost.RunUntil(() =>
		{
			GameObject pTip = Host.FindWidget("TipLabel");
			if (pTip != null && UIManager.Instance().GetUI("LoadingUI") != null)
				strTip = pTip.GetComponent<UILabel>().text;
			return SceneManager.Instance().IsNowScene(SceneType.EScene_Game);
		}, 3000), m_pHost.Show());
		List<string> pTips = new List<string>();
		for (int i = 1; i <= LoadingUI.MAXCOUNT; i++)
			pTips.Add(Text(string.Format("LoadingTip{0:0000}", i)));
		Assert.NotNull(strTip);
		Assert.Contains(strTip, pTips);
	}

	[Fact]
	public void Job67a_TutorialLessonInFightThenLobby()
	{
		// The first lesson talks over the fight; two taps end it and the server marks it done.
		Assert.True(m_pHost.RunUntil(() => TutorialManager.IsVisible() && TutorialManager.GetTutorialUI() != null, 3000), m_pHost.Show());
		Assert.Equal(ETutorialType.ETutorialType_Stage0, TutorialManager.m_iStep);
		Assert.Equal(string.Empty, m_pHost.Run("click NextButton"));
		Assert.Equal(string.Empty, m_pHost.Run("click NextButton"));
		Assert.True(m_pHost.RunUntil(() => (JCNetworkManager.Instance.m_Tutorial & (int)ETutorialType.ETutorialType_Stage0) != 0, 3000), m_pHost.Show());

		// The party wins; from the result to the stage map, closed to the lobby.
		Assert.True(m_pHost.RunUntil(() => Host.FindWidget("QuitButton") != null, 6000), m_pHost.Show());
		Assert.True((SceneManager.Instance().GetScene(SceneType.EScene_Game) as GameScene).IsGameWin());
		Assert.Equal(string.Empty, m_pHost.Run("click QuitButton"));
		Assert.True(m_pHost.RunUntil(() => SceneManager.Instance().IsNowScene(SceneType.EScene_Lobby) && Host.FindWidget("CloseButton") != null, 3000), m_pHost.Show());
		Assert.Equal(string.Empty, m_pHost.Run("click CloseButton"));

		// The lobby opens the next lesson; after it the lobby is the player's.
		Assert.True(m_pHost.RunUntil(() => TutorialManager.IsVisible() && TutorialManager.GetTutorialUI() != null, 3000), m_pHost.Show());
		Assert.Equal(ETutorialType.ETutorialType_Stage1, TutorialManager.m_iStep);
		Assert.Equal(string.Empty, m_pHost.Run("click NextButton"));
		Assert.Equal(string.Empty, m_pHost.Run("click NextButton"));
		Assert.True(m_pHost.RunUntil(AtLobby, 3000), m_pHost.Show());
		Assert.NotEqual(0, JCNetworkManager.Instance.m_Tutorial & (int)ETutorialType.ETutorialType_Stage1);
	}

	[Fact]
	public void Job67b_ExpItemLessonInInventory()
	{
		Assert.Equal(string.Empty, m_pHost.Run("click InvenButton"));
		Assert.True(m_pHost.RunUntil(() => Host.FindWidget("SortItem") != null && UIManager.Instance().IsInputPossible(), 3000), m_pHost.Show());
		Assert.Equal(string.Empty, m_pHost.Run("click SortItem"));
		Assert.True(m_pHost.RunUntil(() => TutorialManager.IsVisible() && TutorialManager.GetTutorialUI() != null, 3000), m_pHost.Show());
		Assert.Equal(ETutorialType.ETutorialType_UseExp, TutorialManager.m_iStep);
		Assert.Contains("TalkLabel: " + Text("TUTORIAL_USEEXP_1"), m_pHost.Show());
		Assert.Equal(string.Empty, m_pHost.Run("click NextButton"));
		Assert.True(m_pHost.RunUntil(() => (JCNetworkManager.Instance.m_Tutorial & (int)ETutorialType.ETutorialType_UseExp) != 0
			&& !TutorialManager.IsVisible(), 3000), m_pHost.Show());
		Assert.Equal(string.Empty, m_pHost.Run("click CloseButton"));
		Assert.True(m_pHost.RunUntil(AtLobby, 3000), m_pHost.Show());
	}

	[Fact]
	public void Job67c_StageTalkPausesFightUntilTapped()
	{
		Assert.True(m_pHost.RunUntil(AtLobby, 3000), m_pHost.Show());
		Assert.Equal(string.Empty, m_pHost.Run("click StageButton"));
		Assert.True(m_pHost.RunUntil(() => Host.FindWidget("Stage1") != null, 3000), m_pHost.Show());
		Assert.Equal(string.Empty, m_pHost.Run("click Stage1"));
		Assert.True(m_pHost.RunUntil(() => UIManager.Instance().GetUI("MapStartUI") != null && UIManager.Instance().GetUI("MapStartUI").GetActive(), 3000), m_pHost.Show());
		Assert.Equal(string.Empty, m_pHost.Run("click StartButton"));
		Assert.True(m_pHost.RunUntil(() => UIManager.Instance().GetUI("FriendSelUI") != null, 3000), m_pHost.Show());
		Assert.Equal(string.Empty, m_pHost.Run("click StartButton"));

		// The first wave of stage 1-1 opens its talk, which a tap ends.
		Assert.True(m_pHost.RunUntil(() => SceneManager.Instance().IsNowScene(SceneType.EScene_Game) && TutorialManager.IsVisible()
			&& Host.FindWidget("NextButton") != null, 3000), m_pHost.Show());
		Assert.Contains("TalkLabel: " + Text("TALK_1_1_1_1"), m_pHost.Show());
		Assert.Equal(string.Empty, m_pHost.Run("click NextButton"));
		Assert.False(TutorialManager.IsVisible());

		// The fight goes on to its end; back through the stage map to the lobby.
		Assert.True(m_pHost.RunUntil(() => Host.FindWidget("QuitButton") != null, 20000), m_pHost.Show());
		Assert.Equal(string.Empty, m_pHost.Run("click QuitButton"));
		Assert.True(m_pHost.RunUntil(() => SceneManager.Instance().IsNowScene(SceneType.EScene_Lobby) && Host.FindWidget("CloseButton") != null, 3000), m_pHost.Show());
		Assert.Equal(string.Empty, m_pHost.Run("click CloseButton"));
		Assert.True(m_pHost.RunUntil(AtLobby, 3000), m_pHost.Show());
	}

	[Fact]
	public void Job68_CreditsTapAsksToCloseThenClose()
	{
		Assert.True(m_pHost.RunUntil(AtLobby, 3000), m_pHost.Show());
		Assert.Equal(string.Empty, m_pHost.Run("click OptionButton"));
		Assert.True(m_pHost.RunUntil(() => Host.FindWidget("CreditButton") != null, 3000), m_pHost.Show());
		Assert.Equal(string.Empty, m_pHost.Run("click CreditButton"));
		Assert.True(m_pHost.RunUntil(() => UIManager.Instance().GetUI("CreditUI") != null && Host.FindWidget("WORD1") != null, 3000), m_pHost.Show());

		// A tap anywhere on the credits asks whether to close them.
		Assert.Equal(string.Empty, m_pHost.Run("click WORD1"));
		Assert.Contains("Text: " + Text("RequireCloseCredit"), m_pHost.Show());
		Assert.Equal(string.Empty, m_pHost.Run("click PopupOKButton"));
		Assert.True(m_pHost.RunUntil(() => UIManager.Instance().GetUI("CreditUI") == null, 3000), m_pHost.Show());
		Assert.Equal(string.Empty, m_pHost.Run("click CloseButton"));
		Assert.True(m_pHost.RunUntil(AtLobby, 3000), m_pHost.Show());
	}

	[Fact]
	public void Job76_LobbyButtonTapPlaysTouchSound()
	{
		Assert.True(m_pHost.RunUntil(AtLobby, 3000), m_pHost.Show());
		Assert.False(IsPlaying("touch1"));
		Assert.Equal(string.Empty, m_pHost.Run("click OptionButton"));
		Assert.True(IsPlaying("touch1"));
		Assert.Equal(string.Empty, m_pHost.Run("click CloseButton"));
		Assert.True(m_pHost.RunUntil(AtLobby, 3000), m_pHost.Show());
	}

	[Fact]
	public void Job77_PauseSchedulesLocalNotices()
	{
		Assert.True(m_pHost.RunUntil(AtLobby, 3000), m_pHost.Show());
		LocalNotice pNotice = GameObject.Find("Loop").GetComponent<LocalNotice>();
		LocalNoticeData pData = new LocalNoticeData();
		pData.strTitle = "Energy";
		pData.strMessage = "Your energy is full.";
		pData.strTime = "01:30:00";
		pNotice.List.Add(pData);

		TextWriter pErr = Console.Error;
		StringWriter pLog = new StringWriter();
		Console.SetError(pLog);
		try
		{
			Assert.Equal(string.Empty, m_pHost.Run("pause"));
		}
		finally
		{
			Console.SetError(pErr);
			pNotice.List.Clear();
		}
		// The first notice is number 5, due 90 minutes after the app went to the background.
		Assert.Contains("LocalNotification 5 in 01:30:00: Energy", pLog.ToString());
		Assert.True(m_pHost.RunUntil(AtLobby, 3000), m_pHost.Show());
	}

	[Fact]
	public void Job90_LostServerAsksToReconnect()
	{
		Assert.True(m_pHost.RunUntil(AtLobby, 3000), m_pHost.Show());
		int iLoginPort = m_pStart.m_pServer.LoginPort;
		int iGamePort = m_pStart.m_pServer.GamePort;
		m_pStart.m_pServer.Stop();

		// The tries run out and the reconnect popup says so.
		Assert.True(m_pHost.RunUntil(() => UIManager.Instance().GetUI("ServerReconnectUI") != null && Host.FindWidget("PopupOKButton") != null, 3000), m_pHost.Show());
		Assert.Contains("Text: " + Text("GameServerRetry"), m_pHost.Show());

		// The server is back on its ports; OK logs in again and the lobby is the player's.
		ServerSettings pSettings = StartRun.MakeServerSettings(true);
		pSettings.LoginPort = iLoginPort;
		pSettings.GamePort = iGamePort;
		m_pStart.m_pServer = new StandIn(pSettings);
		m_pStart.m_pServer.Start();
		Assert.Equal(string.Empty, m_pHost.Run("click PopupOKButton"));
		Assert.True(m_pHost.RunUntil(() => UIManager.Instance().GetUI("ServerReconnectUI") == null && AtLobby(), 3000), m_pHost.Show());
	}
}
