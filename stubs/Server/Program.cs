// Stand-in for the game's login server and game server: a console program that listens on
// loopback until it is stopped (Ctrl+C or a kill).
using System;
using System.Threading;

namespace StandInServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			ServerSettings settings;
			try
			{
				settings = ServerSettings.Parse(args);
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e.Message);
				Console.Error.WriteLine("usage: StandInServer [--login-port N] [--game-port N] [--host NAME] [--tutorial FLAGS] [--data DIR]");
				return 2;
			}

			using (StandIn server = new StandIn(settings))
			{
				server.Start();
				ManualResetEvent stop = new ManualResetEvent(false);
				Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
				AppDomain.CurrentDomain.ProcessExit += (s, e) => stop.Set();
				stop.WaitOne();
			}
			return 0;
		}
	}
}
