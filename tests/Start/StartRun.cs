using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameHost;
using StandInServer;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

/// <summary>
/// The start as the start tests run it: the stand-in server on free ports of this machine, the
/// host against it with a data folder of its own, and a new account named from the login screen.
/// </summary>
public static class StartRun
{
	/// <summary>
	/// Server settings on free ports; bLessonsDone makes a new account one that has done its
	/// lessons (from the name to the lobby, no intro fight).
	/// </summary>
	public static ServerSettings MakeServerSettings(bool bLessonsDone)
	{
		ServerSettings pServerSettings = new ServerSettings();
		pServerSettings.LoginPort = 0;
		pServerSettings.GamePort = 0;
		if (bLessonsDone)
		{
			pServerSettings.NewPlayer.Tutorial = -1;
		}
		return pServerSettings;
	}

	/// <summary>
	/// The host started against pServer, its persistent data in a new temp folder named after
	/// strName.
	/// </summary>
	public static Host StartHost(StandIn pServer, string strName)
	{
		HostSettings pHostSettings = new HostSettings();
		pHostSettings.LoginHost = "localhost";
		pHostSettings.LoginPort = pServer.LoginPort;
		pHostSettings.PersistentPath = Path.Combine(Path.GetTempPath(), strName + "-" + Guid.NewGuid().ToString("N"));
		pHostSettings.FrameSleepMs = 1;

		Host pHost = new Host();
		pHost.Start(pHostSettings);
		return pHost;
	}

	/// <summary>
	/// Logos, title, patch list: the login screen offers the start; a new account has no name
	/// yet, so it is named "Tester".
	/// </summary>
	public static void RegisterName(Host pHost)
	{
		Assert.True(pHost.RunUntil(() => UIManager.Instance() != null && UIManager.Instance().GetUI("LoginUI") != null
			&& Host.FindWidget("StartButton") != null && UIManager.Instance().IsInputPossible(), 6000), pHost.Show());
		Assert.Equal(string.Empty, pHost.Run("click StartButton"));

		Assert.True(pHost.RunUntil(() => Host.FindWidget("NickInput") != null && UIManager.Instance().IsInputPossible(), 3000), pHost.Show());
		Assert.Equal(string.Empty, pHost.Run("type NickInput Tester"));
		Assert.Equal(string.Empty, pHost.Run("click PopupOKButton"));
	}
}

/// <summary>
/// Runs the jobs in the order of their names: each goes on from where the one before left the
/// program.
/// </summary>
public class JobOrderer : ITestCaseOrderer
{
	public IEnumerable<TTestCase> OrderTestCases<TTestCase>(IEnumerable<TTestCase> testCases) where TTestCase : ITestCase
	{
		return testCases.OrderBy(t => t.TestMethod.Method.Name, StringComparer.Ordinal);
	}
}
