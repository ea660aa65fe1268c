// The start: reads the settings, loads the first scene and then plays the commands read from
// standard input (click NAME, type NAME TEXT, wait N, show, quit), one a line.
using System;

namespace GameHost
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			HostSettings settings;
			try
			{
				settings = HostSettings.Parse(args);
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e.Message);
				Console.Error.WriteLine("usage: Host [--login-host NAME] [--login-port N] [--assets DIR] [--data DIR]");
				return 2;
			}

			Host host = new Host();
			host.Start(settings);

			string line;
			while (!host.Quitting && (line = Console.ReadLine()) != null)
			{
				Console.Out.Write(host.Run(line));
				Console.Out.Flush();
			}
			return 0;
		}
	}
}
