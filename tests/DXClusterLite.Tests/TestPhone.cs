using System;
using System.IO;
using DXClusterServer;
using PhoneStandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DXClusterLite.Tests
{
	/// <summary>The phone and the cluster websites as the tests use them: one server, reached as the http_proxy.</summary>
	static class TestPhone
	{
		/// <summary>
		/// The spots file sits in its own temp folder and is shared by the server and by AddSpot.
		/// </summary>
		internal static readonly string SpotsFile = Path.Combine(Directory.CreateTempSubdirectory().FullName, "spots.txt");
		/// <summary>
		/// The one server and the one phone are shared by all tests, which is why test
		/// parallelization is disabled for the assembly.
		/// </summary>
		internal static ClusterServer Server;
		internal static string DataFolder;

		static TestPhone()
		{
			// The spots file must exist before the server reads it.
			ResetSpots();
			Server = new ClusterServer(SpotsFile, 0);
			// The app's web requests go through this proxy, so the local server stands in for the
			// cluster websites.
			Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + Server.Port);
		}

		/// <summary>Starts the app with the phone's data in a new folder, or in the one given (a restart).</summary>
		internal static string Start(string dataFolder = null)
		{
			// Any app left running by an earlier test is stopped first.
			Phone.Quit();
			DataFolder = dataFolder ?? Directory.CreateTempSubdirectory().FullName;
			Environment.SetEnvironmentVariable("PHONE_DATA", DataFolder);
			Phone.Start(typeof(Soltebex.HAM.DXCluster.Lite.Android.MainActivity).Assembly);
			// Startup events are drained, so callers see only the events of their own taps.
			Phone.NewEvents();
			return Phone.Screen();
		}

		/// <summary>Opens Settings and taps the views named.</summary>
		internal static void Settings(params string[] clicks)
		{
			Phone.ChooseMenu("menu_settings");
			foreach (var click in clicks)
				Phone.Click(click);
		}

		/// <summary>Chooses a band in the options menu of a new start and waits for its list.</summary>
		internal static string Band(string band) => Tap(() => Phone.ChooseMenu(band), s => s.Contains("Last Refresh"));

		/// <summary>Taps, then waits until the screen shows what the app loads in the background.</summary>
		internal static string Tap(Action tap, Func<string, bool> until)
		{
			tap();
			return Phone.WaitFor(until);
		}

		/// <summary>Adds a spot to the websites' spots file; ResetSpots takes the sample back.</summary>
		internal static void AddSpot(string spot) => File.AppendAllLines(SpotsFile, new[] { spot });

		internal static void ResetSpots() => File.Copy(Path.Combine(AppContext.BaseDirectory, "spots.txt"), SpotsFile, true);

		/// <summary>Makes the cluster websites unreachable while the action runs.</summary>
		internal static void Unreachable(Action action)
		{
			int port = Server.Port;
			Server.Stop();
			try { action(); }
			finally { Server = new ClusterServer(SpotsFile, port); }
		}
	}
}
