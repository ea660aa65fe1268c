using System;
using System.IO;
using GameHost;
using StandInServer;
using Xunit;

/// <summary>
/// The start: from the logo and title screens, through the patch list of the login server and the
/// game login, to the lobby, as a player taps it.
/// </summary>
public class StartTests
{
	[Fact]
	public void GuestRegistersNameAndReachesLobby()
	{
		ServerSettings pServerSettings = new ServerSettings();
		pServerSettings.LoginPort = 0;
		pServerSettings.GamePort = 0;
		// An account that has done its lessons goes from the name to the lobby (no intro fight).
		pServerSettings.NewPlayer.Tutorial = -1;

		using (StandIn pServer = new StandIn(pServerSettings))
		{
			pServer.Start();

			HostSettings pHostSettings = new HostSettings();
			pHostSettings.LoginHost = "localhost";
			pHostSettings.LoginPort = pServer.LoginPort;
			pHostSettings.PersistentPath = Path.Combine(Path.GetTempPath(), "start-tests-" + Guid.NewGuid().ToString("N"));
			pHostSettings.FrameSleepMs = 1;

			Host pHost = new Host();
			pHost.Start(pHostSettings);

			// Logos, title, patch list: the login screen offers the start.
			Assert.True(pHost.RunUntil(() => UIManager.Instance() != null && UIManager.Instance().GetUI("LoginUI") != null
				&& Host.FindWidget("StartButton") != null && UIManager.Instance().IsInputPossible(), 6000), pHost.Show());
			Assert.Equal(string.Empty, pHost.Run("click StartButton"));

			// A new account has no name yet.
			Assert.True(pHost.RunUntil(() => Host.FindWidget("NickInput") != null && UIManager.Instance().IsInputPossible(), 3000), pHost.Show());
			Assert.Equal(string.Empty, pHost.Run("type NickInput Tester"));
			Assert.Equal(string.Empty, pHost.Run("click PopupOKButton"));

			Assert.True(pHost.RunUntil(() => SceneManager.Instance().IsNowScene(SceneType.EScene_Lobby)
				&& UIManager.Instance().GetUI("LobbyUI") != null, 6000), pHost.Show());
			Assert.Equal("Tester", JCNetworkManager.Instance.GetNickName());
			Assert.Contains("LobbyUI", pHost.Show());
		}
	}
}
