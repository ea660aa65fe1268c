using GameHost;
using StandInServer;
using Xunit;

/// <summary>
/// A chapter 1 story stage from its start screen: the start pays the stage's energy, the party
/// fights it out, the result screen shows the outcome, and back in the lobby the stage map shows
/// the score the fight gave, as the server stored it, with the won drops applied.
/// </summary>
public class StageTests
{
	[Fact]
	public void StageFromStartScreenToResultAndBackToMap()
	{
		using (StandIn pServer = new StandIn(StartRun.MakeServerSettings(true)))
		{
			pServer.Start();
			Host pHost = StartRun.StartHost(pServer, "stage-tests");
			StartRun.RegisterName(pHost);
			Assert.True(pHost.RunUntil(() => Host.FindWidget("StageButton") != null && UIManager.Instance().IsInputPossible(), 6000), pHost.Show());

			// Lobby, stage map, stage 1-1's start screen, the helper pick, the fight.
			Assert.Equal(string.Empty, pHost.Run("click StageButton"));
			Assert.True(pHost.RunUntil(() => Host.FindWidget("Stage1") != null, 300), pHost.Show());
			Assert.Equal(0, JCNetworkManager.Instance.GetStageScore(1));
			int iEnergy = JCNetworkManager.Instance.GetEnergy();
			int iGold = GameMoney.Instance().GamePoint;
			Assert.Equal(string.Empty, pHost.Run("click Stage1"));
			Assert.True(pHost.RunUntil(() => UIManager.Instance().GetUI("MapStartUI") != null && UIManager.Instance().GetUI("MapStartUI").GetActive(), 300), pHost.Show());
			Assert.Equal(string.Empty, pHost.Run("click StartButton"));
			Assert.True(pHost.RunUntil(() => UIManager.Instance().GetUI("FriendSelUI") != null, 300), pHost.Show());
			Assert.Equal(string.Empty, pHost.Run("click StartButton"));
			Assert.True(pHost.RunUntil(() => SceneManager.Instance().IsNowScene(SceneType.EScene_Game), 3000), pHost.Show());
			// Stage 1-1 opens with a talk; a tap ends it and the fight goes on.
			Assert.True(pHost.RunUntil(() => TutorialManager.IsVisible() && Host.FindWidget("NextButton") != null, 300), pHost.Show());
			Assert.Equal(string.Empty, pHost.Run("click NextButton"));

			// The fight runs to its end; the result screen shows what the fight decided.
			Assert.True(pHost.RunUntil(() => Host.FindWidget("QuitButton") != null, 20000), pHost.Show());
			GameScene pGame = SceneManager.Instance().GetScene(SceneType.EScene_Game) as GameScene;
			GameResultUI pResult = UIManager.Instance().GetUI("GameResultUI") as GameResultUI;
			Assert.True(pGame.IsGameEnd());
			int iStars = pGame.IsGameWin() ? pGame.GetStarScore() : 0;
			int iDropGold = 0;
			foreach (ITEM_BASE_DATA pDrop in JCNetworkManager.Instance.m_RandomReward)
			{
				iDropGold += (pDrop.m_ItemTID == 2004) ? pDrop.m_ItemCount : 0;
			}
			Assert.Equal(iStars, JCNetworkManager.Instance.m_iEndGameScore);
			Assert.Equal(pGame.IsGameWin(), pResult.m_WinPanel.activeSelf);
			Assert.Equal(!pGame.IsGameWin(), pResult.m_DefeatPanel.activeSelf);

			// Back on the stage map: the stage shows the score the server stored from the fight, the
			// energy is paid and a won fight's drops (the start ack's) are the player's.
			Assert.Equal(string.Empty, pHost.Run("click QuitButton"));
			Assert.True(pHost.RunUntil(() => SceneManager.Instance().IsNowScene(SceneType.EScene_Lobby) && Host.FindWidget("Stage1") != null, 3000), pHost.Show());
			Assert.Equal(iStars, JCNetworkManager.Instance.GetStageScore(1));
			Assert.Equal(iEnergy - DataManager.Instance().GetStageInfo(1).m_Energy, JCNetworkManager.Instance.GetEnergy());
			Assert.Equal(iGold + (iStars > 0 ? iDropGold : 0), GameMoney.Instance().GamePoint);
			Assert.Equal(iStars > 0, Host.FindWidget("Stage1").transform.Find("MapClearSprite").gameObject.activeSelf);
		}
	}
}
