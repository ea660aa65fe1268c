using GameHost;
using StandInServer;
using Xunit;

/// <summary>
/// An arena fight from the arena screen: a rival of the list is challenged, the arena party is
/// picked on the start screen, the fight runs to its end, the arena result shows the outcome, and
/// back in the arena screen the entry is used and the fight counted as the client reported it.
/// </summary>
public class ArenaTests
{
	[Fact]
	public void ArenaFightFromStartScreenToResultAndBack()
	{
		ServerSettings pServerSettings = StartRun.MakeServerSettings(true);
		// The arena opens at the level its benefit row names.
		pServerSettings.NewPlayer.UserLevel = 40;

		using (StandIn pServer = new StandIn(pServerSettings))
		{
			pServer.Start();
			Host pHost = StartRun.StartHost(pServer, "arena-tests");
			StartRun.RegisterName(pHost);
			Assert.True(pHost.RunUntil(() => Host.FindWidget("ArenaButton") != null && UIManager.Instance().IsInputPossible(), 6000), pHost.Show());

			// The arena screen lists the rivals; one is challenged and the start screen opens.
			Assert.Equal(string.Empty, pHost.Run("click ArenaButton"));
			Assert.True(pHost.RunUntil(() => UIManager.Instance().GetUI("ArenaUI") != null && Host.FindWidget("BattleButton") != null, 300), pHost.Show());
			Assert.Equal(4, JCNetworkManager.Instance.m_pArenaInfo.m_RecommendCount);
			Assert.Equal(string.Empty, pHost.Run("click BattleButton"));
			Assert.True(pHost.RunUntil(() => UIManager.Instance().GetUI("ArenaStartUI") != null && Host.FindWidget("HeroIcon1") != null, 300), pHost.Show());

			// No arena party yet: the three heroes join it, then the fight starts.
			Assert.True(JCNetworkManager.Instance.IsAllEmptyPlaySlot(EPlaySlotType.EPlaySlotType_Arena));
			Assert.Equal(string.Empty, pHost.Run("click HeroIcon1"));
			Assert.True(pHost.RunUntil(() => Host.FindWidget("ItemButton3") != null, 300), pHost.Show());
			foreach (string strCard in new string[] { "ItemButton1", "ItemButton2", "ItemButton3" })
			{
				Assert.Equal(string.Empty, pHost.Run("click " + strCard));
			}
			Assert.Equal(string.Empty, pHost.Run("click PartyQuitButton"));
			Assert.True(pHost.RunUntil(() => UIManager.Instance().GetUI("FormationUI") == null, 300), pHost.Show());
			Assert.NotNull(JCNetworkManager.Instance.FindSlotCharacter(EPlaySlotType.EPlaySlotType_Arena, 2));
			Assert.Equal(string.Empty, pHost.Run("click StartButton"));
			Assert.True(pHost.RunUntil(() => SceneManager.Instance().IsNowScene(SceneType.EScene_Game), 3000), pHost.Show());
			string strRival = JCNetworkManager.Instance.m_pArenaInfo.m_BattleUser.m_NickName;
			Assert.False(string.IsNullOrEmpty(strRival));

			// The fight runs to its end (a side out or the time up); the arena result shows it.
			Assert.True(pHost.RunUntil(() => UIManager.Instance().GetUI("ArenaResultUI") != null && Host.FindWidget("NextButton") != null, 20000), pHost.Show());
			GameScene pGame = SceneManager.Instance().GetScene(SceneType.EScene_Game) as GameScene;
			Assert.True(pGame.IsGameEnd());
			Assert.Equal(pGame.IsGameWin(), Host.FindWidget("Victory") != null);
			Assert.Equal(!pGame.IsGameWin(), Host.FindWidget("Defeat") != null);

			// Back in the arena screen: one entry of five is used and the fight is on the record.
			Assert.Equal(string.Empty, pHost.Run("click NextButton"));
			Assert.True(pHost.RunUntil(() => SceneManager.Instance().IsNowScene(SceneType.EScene_Lobby) && UIManager.Instance().GetUI("ArenaUI") != null
				&& UIManager.Instance().IsInputPossible(), 3000), pHost.Show());
			ARENA_USER_DATA pMine = JCNetworkManager.Instance.m_pArenaInfo.m_MyData;
			Assert.Equal(1, pMine.m_ArenaCount);
			Assert.Equal(pGame.IsGameWin() ? 1 : 0, (int)pMine.m_WinCount);
			Assert.Equal(pGame.IsGameWin() ? 0 : 1, (int)pMine.m_LoseCount);
		}
	}
}
