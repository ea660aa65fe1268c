// Stand-in for the game's login server and game server: both on loopback in one process.
using System;

namespace StandInServer
{
	public class StandIn : IDisposable
	{
		Listener m_Login;
		Listener m_Game;

		public ServerSettings Settings { get; private set; }
		public PacketCatalog Catalog { get; private set; }
		public GameServer Game { get; private set; }

		public int LoginPort { get { return m_Login.Port; } }
		public int GamePort { get { return m_Game.Port; } }

		public StandIn(ServerSettings settings)
		{
			Settings = settings;
		}

		// Starts the game server first, so the server list names its port.
		public void Start()
		{
			Catalog = new PacketCatalog();
			Game = new GameServer(Catalog, Settings);
			m_Game = new Listener("game server", Settings.GamePort, Game);
			m_Game.Start();

			LoginServer login = new LoginServer(Catalog, () => LoginServer.MakeServerList(Settings.Host, m_Game.Port));
			m_Login = new Listener("login server", Settings.LoginPort, login);
			m_Login.Start();
		}

		public void Stop()
		{
			if (m_Login != null) m_Login.Stop();
			if (m_Game != null) m_Game.Stop();
		}

		public void Dispose()
		{
			Stop();
		}
	}
}
