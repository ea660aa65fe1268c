using GameHost;
using StandInServer;
using Xunit;

/// <summary>
/// A new account's start: the name, the intro, the tutorial stage with its first lesson, the
/// result, and the lobby with its next lesson.
/// </summary>
public class TutorialTests
{
	[Fact]
	public void NewAccountPlaysTutorialStageAndReachesLobby()
	{
		using (StandIn pServer = new StandIn(StartRun.MakeServerSettings(false)))
		{
			pServer.Start();
			Host pHost = StartRun.StartHost(pServer, "tutorial-tests");
			StartRun.RegisterName(pHost);

			// No lesson done yet: the intro, then the tutorial stage.
			Assert.True(pHost.RunUntil(() => Host.FindWidget("SkipButton") != null, 3000), pHost.Show());
			Assert.Equal(string.Empty, pHost.Run("click SkipButton"));

			// The first lesson talks over the fight; two taps end it and the server marks it done.
			Assert.True(pHost.RunUntil(() => TutorialManager.IsVisible() && TutorialManager.GetTutorialUI() != null, 3000), pHost.Show());
			Assert.Equal(ETutorialType.ETutorialType_Stage0, TutorialManager.m_iStep);
			Assert.Equal(string.Empty, pHost.Run("click NextButton"));
			Assert.Equal(string.Empty, pHost.Run("click NextButton"));
			Assert.True(pHost.RunUntil(() => (JCNetworkManager.Instance.m_Tutorial & (int)ETutorialType.ETutorialType_Stage0) != 0, 300), pHost.Show());

			// The party wins; from the result the player leaves for the lobby's stage map.
			Assert.True(pHost.RunUntil(() => Host.FindWidget("QuitButton") != null, 6000), pHost.Show());
			Assert.True((SceneManager.Instance().GetScene(SceneType.EScene_Game) as GameScene).IsGameWin());
			Assert.Equal(string.Empty, pHost.Run("click QuitButton"));
			Assert.True(pHost.RunUntil(() => SceneManager.Instance().IsNowScene(SceneType.EScene_Lobby) && Host.FindWidget("CloseButton") != null, 3000), pHost.Show());
			Assert.Equal(string.Empty, pHost.Run("click CloseButton"));

			// The lobby opens the next lesson; after it the lobby is the player's.
			Assert.True(pHost.RunUntil(() => TutorialManager.IsVisible() && TutorialManager.GetTutorialUI() != null, 3000), pHost.Show());
			Assert.Equal(ETutorialType.ETutorialType_Stage1, TutorialManager.m_iStep);
			Assert.Equal(string.Empty, pHost.Run("click NextButton"));
			Assert.Equal(string.Empty, pHost.Run("click NextButton"));
			Assert.True(pHost.RunUntil(() => (JCNetworkManager.Instance.m_Tutorial & (int)ETutorialType.ETutorialType_Stage1) != 0
				&& !TutorialManager.IsVisible() && UIManager.Instance().IsInputPossible(), 300), pHost.Show());
			Assert.True(UIManager.Instance().GetUI("LobbyUI").GetActive(), pHost.Show());
		}
	}
}
