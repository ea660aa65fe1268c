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
		// An account that has done its lessons goes from the name to the lobby (no intro fight).
		using (StandIn pServer = new StandIn(StartRun.MakeServerSettings(true)))
		{
			pServer.Start();
			Host pHost = StartRun.StartHost(pServer, "start-tests");
			StartRun.RegisterName(pHost);

			Assert.True(pHost.RunUntil(() => SceneManager.Instance().IsNowScene(SceneType.EScene_Lobby)
				&& UIManager.Instance().GetUI("LobbyUI") != null, 6000), pHost.Show());
			Assert.Equal("Tester", JCNetworkManager.Instance.GetNickName());
			Assert.Contains("LobbyUI", pHost.Show());
		}
	}
}
