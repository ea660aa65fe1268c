// Stand-in for the game's login server and game server: its settings. Ports default to the ones
// the client code names (JCLoginNetworkManager.m_ServerPort, the desktop entry localhost:22501).
using System;
using System.Globalization;
using System.IO;

namespace StandInServer
{
	public class ServerSettings
	{
		// Port 0 takes a free port (tests).
		public int LoginPort = 10100;
		public int GamePort = 22501;

		// The name the server list gives the client for the game server.
		public string Host = "localhost";

		// The data tables (the repo's Assets/StreamingAssets/ds; found from the working folder or
		// the program's folder when not set).
		public string DataPath;

		// The length of one hour of an explore voyage, in seconds (a run can shorten it).
		public int VoyageHourSeconds = 3600;

		// The seconds one point of energy takes to grow back (a run can shorten it).
		public int EnergySeconds = 300;

		// The days the server's date runs ahead of this machine's (a test moves it to a new day).
		public int ClockDays;

		// What a new account starts with (each account gets its own copy).
		public PlayerState NewPlayer = PlayerState.CreateDefault();

		// Command line: --login-port N, --game-port N, --host NAME, --tutorial FLAGS (the tutorial
		// flags of a new account; -1 = every lesson done), --level N (a new account's level), --voyage-hour SECONDS,
		// --energy-seconds SECONDS, --data DIR. Environment:
		// STANDIN_LOGIN_PORT, STANDIN_GAME_PORT, STANDIN_HOST, STANDIN_TUTORIAL, STANDIN_DATA. The
		// command line wins.
		public static ServerSettings Parse(string[] args)
		{
			ServerSettings s = new ServerSettings();
			s.Apply("--login-port", Environment.GetEnvironmentVariable("STANDIN_LOGIN_PORT"));
			s.Apply("--game-port", Environment.GetEnvironmentVariable("STANDIN_GAME_PORT"));
			s.Apply("--host", Environment.GetEnvironmentVariable("STANDIN_HOST"));
			s.Apply("--tutorial", Environment.GetEnvironmentVariable("STANDIN_TUTORIAL"));
			s.Apply("--data", Environment.GetEnvironmentVariable("STANDIN_DATA"));
			for (int i = 0; i < args.Length; i++)
			{
				string name = args[i];
				string value = null;
				int eq = name.IndexOf('=');
				if (eq > 0)
				{
					value = name.Substring(eq + 1);
					name = name.Substring(0, eq);
				}
				else if (i + 1 < args.Length)
				{
					value = args[++i];
				}
				if (!s.Apply(name, value))
					throw new ArgumentException("unknown setting or missing value: " + args[i]);
			}
			return s;
		}

		// billing.bytes in the data folder (null when there is none).
		public string BillingFile()
		{
			string dir = DataPath;
			if (string.IsNullOrEmpty(dir))
				dir = FindData(Directory.GetCurrentDirectory()) ?? FindData(AppContext.BaseDirectory);
			return dir == null ? null : Path.Combine(dir, "billing.bytes");
		}

		static string FindData(string start)
		{
			for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
			{
				string ds = Path.Combine(d.FullName, "Assets", "StreamingAssets", "ds");
				if (Directory.Exists(ds))
					return ds;
			}
			return null;
		}

		bool Apply(string name, string value)
		{
			if (string.IsNullOrEmpty(value))
				return false;
			switch (name)
			{
				case "--login-port": LoginPort = int.Parse(value, CultureInfo.InvariantCulture); return true;
				case "--game-port": GamePort = int.Parse(value, CultureInfo.InvariantCulture); return true;
				case "--host": Host = value; return true;
				case "--tutorial": NewPlayer.Tutorial = int.Parse(value, CultureInfo.InvariantCulture); return true;
				case "--level": NewPlayer.UserLevel = int.Parse(value, CultureInfo.InvariantCulture); return true;
				case "--gold": NewPlayer.GamePoint = int.Parse(value, CultureInfo.InvariantCulture); return true;
				case "--voyage-hour": VoyageHourSeconds = int.Parse(value, CultureInfo.InvariantCulture); return true;
				case "--energy-seconds": EnergySeconds = int.Parse(value, CultureInfo.InvariantCulture); return true;
				case "--data": DataPath = value; return true;
			}
			return false;
		}
	}
}
