// The start (stands in for Unity's player): its settings. The login server defaults to this
// machine on the port the code names (JCLoginNetworkManager.m_ServerPort).
using System;
using System.Globalization;
using System.IO;

namespace GameHost
{
	public class HostSettings
	{
		public string LoginHost = "localhost";
		public int LoginPort = 10100;

		// The repo's Assets/ folder (found from the working folder or the program's folder).
		public string AssetsPath;

		// Where the game writes its local saves and PlayerPrefs.
		public string PersistentPath;

		// Game time of one frame, frames run after each click or type, and real time slept a frame
		// (so that the servers' answers arrive while frames run).
		public float FrameTime = 1f / 30f;
		public int FramesPerCommand = 10;
		public int FrameSleepMs = 5;

		// Command line: --login-host NAME, --login-port N, --assets DIR, --data DIR.
		// Environment: LOGIN_HOST, LOGIN_PORT, GAME_ASSETS, GAME_DATA. The command line wins.
		public static HostSettings Parse(string[] args)
		{
			HostSettings s = new HostSettings();
			s.Apply("--login-host", Environment.GetEnvironmentVariable("LOGIN_HOST"));
			s.Apply("--login-port", Environment.GetEnvironmentVariable("LOGIN_PORT"));
			s.Apply("--assets", Environment.GetEnvironmentVariable("GAME_ASSETS"));
			s.Apply("--data", Environment.GetEnvironmentVariable("GAME_DATA"));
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

		bool Apply(string name, string value)
		{
			if (string.IsNullOrEmpty(value))
				return false;
			switch (name)
			{
				case "--login-host": LoginHost = value; return true;
				case "--login-port": LoginPort = int.Parse(value, CultureInfo.InvariantCulture); return true;
				case "--assets": AssetsPath = value; return true;
				case "--data": PersistentPath = value; return true;
			}
			return false;
		}

		// Fills the paths that were not set.
		public void Resolve()
		{
			if (string.IsNullOrEmpty(AssetsPath))
			{
				AssetsPath = FindAssets(Directory.GetCurrentDirectory());
				if (AssetsPath == null)
					AssetsPath = FindAssets(AppContext.BaseDirectory);
				if (AssetsPath == null)
					throw new DirectoryNotFoundException("no Assets/Resources folder above " + Directory.GetCurrentDirectory() + "; use --assets DIR");
			}
			AssetsPath = Path.GetFullPath(AssetsPath);
			if (string.IsNullOrEmpty(PersistentPath))
				PersistentPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "game-host");
			Directory.CreateDirectory(PersistentPath);
		}

		static string FindAssets(string start)
		{
			for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
			{
				string assets = Path.Combine(d.FullName, "Assets");
				if (Directory.Exists(Path.Combine(assets, "Resources")))
					return assets;
			}
			return null;
		}
	}
}
