using System;
using System.Collections.Generic;
using System.Reflection;
using PhoneStandIn;
using Xunit;

namespace DXClusterLite.Tests
{
	public class SpotTests : IDisposable
	{
		/// <summary>
		/// xUnit disposes the class after each test, so spots added by one test are reset before
		/// the next test runs.
		/// </summary>
		public void Dispose() => TestPhone.ResetSpots();

		[Fact]
		public void WebsiteOneListsTheBandsSpotsNewestFirst()
		{
			TestPhone.Start();
			string screen = TestPhone.Band("action_20");

			Assert.Contains("dxClusterList[0]: UA9ABC | Asiatic Russia | 14013.5 | 1418Z | CW contest | EA5XX", screen);
			Assert.Contains("dxClusterList[4]: JA1XYZ | Japan | 14025.0 | 1402Z | CW 599 up 1 | DL1ABC", screen);
			// The sample gives this band five rows, so index 5 must be absent.
			Assert.DoesNotContain("dxClusterList[5]", screen);
			Assert.Matches(@"ListFooter: Last Refresh: \d", screen);
		}

		[Fact]
		public void WebsiteTwoListsTheBandsSpots()
		{
			TestPhone.Start();
			TestPhone.Settings("useClusterProvider2");
			// Up leaves Settings so that the band menu is chosen on the main screen.
			Phone.Up();
			TestPhone.AddSpot("1300 DL1ABC 7001.0 ZZ9ZZ CW");
			string screen = TestPhone.Band("action_40");

			Assert.Contains("dxClusterList[0]: VU2ABC | India | 7005.0 | 14:20Z | CW weak | OH2ABC", screen);
			Assert.Contains("dxClusterList[4]: K1ABC | United States | 7012.5 | 14:03Z | CW 579 | PA3ABC", screen);
			// The added spot comes after the sample's five rows, and its row has no country field.
			Assert.Contains("dxClusterList[5]: ZZ9ZZ | 7001.0 | 13:00Z | CW | DL1ABC", screen);
			Assert.DoesNotContain("dxClusterList[6]", screen);
		}

		[Fact]
		public void AnUnreachableServerShowsTheErrorRow()
		{
			TestPhone.Start();
			// The assertion runs while the server is stopped, and the server is then restarted on
			// the same port.
			TestPhone.Unreachable(() => Assert.Contains("dxClusterList[0]: Server unavailable, choose another Cluster provider in the settings. Do you have an internet connection?", TestPhone.Band("action_20")));
		}

		[Fact]
		public void RefreshReloadsTheBand()
		{
			TestPhone.Start();
			TestPhone.Band("action_20");
			TestPhone.AddSpot("1425 DL1ABC 14100.0 K9XYZ RTTY");

			// The refresh loads in the background, so Tap waits for K9XYZ; its time, 1425, is
			// later than 1418, so it lands at index 0.
			string screen = TestPhone.Tap(() => Phone.ChooseMenu("refresh_data_MainMenu"), s => s.Contains("K9XYZ"));
			Assert.Contains("dxClusterList[0]: K9XYZ | United States | 14100.0 | 1425Z | RTTY | DL1ABC", screen);
		}

		[Fact]
		public void RefreshNeedsABandAndANetwork()
		{
			string start = TestPhone.Start();
			Phone.ChooseMenu("refresh_data_MainMenu");
			// With no band chosen, refresh leaves the start screen unchanged.
			Assert.Equal(start, Phone.Settle());

			TestPhone.Band("action_20");
			Phone.Network = false;
			Phone.ChooseMenu("refresh_data_MainMenu");
			Assert.Equal(new List<string> { "[toast] An internet connection is necessary to show the info" }, Phone.NewEvents());
			Assert.Contains("dxClusterList[0]: No band selected or no connection", Phone.Screen());
		}

		/// <summary>
		/// With only a member name, this reads a private field of the top activity; with arguments,
		/// it invokes a private method of that name.
		/// </summary>
		static object MainActivity(string member, params object[] args)
		{
			var flags = BindingFlags.Instance | BindingFlags.NonPublic;
			var main = Phone.Top;
			return args.Length == 0 ? main.GetType().GetField(member, flags).GetValue(main) : main.GetType().GetMethod(member, flags).Invoke(main, args);
		}

		[Fact]
		public void AutorefreshReloadsEveryFiveMinutesAndOnResume()
		{
			TestPhone.Start();
			TestPhone.Settings("useAutorefresh");
			Phone.Up();
			TestPhone.Band("action_20");
			var timer = (System.Timers.Timer)MainActivity("refreshTimer");
			// 300000 ms is five minutes.
			Assert.Equal((300000.0, true), (timer.Interval, timer.Enabled));

			TestPhone.AddSpot("1425 DL1ABC 14100.0 K9XYZ RTTY");
			// The handler is called as the timer would call it: the timer as sender and null event
			// args.
			Assert.Contains("K9XYZ", TestPhone.Tap(() => MainActivity("HandleRefreshTimerElapsed", timer, null), s => s.Contains("K9XYZ")));

			TestPhone.AddSpot("1426 DL1ABC 14101.0 VK2XYZ RTTY");
			// Backdating the last refresh by five minutes makes the return from About count as a
			// resume that reloads; VK2XYZ at 1426 shows the reload happened.
			Phone.Top.GetType().GetField("lastRefreshTime", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Phone.Top, DateTime.Now.AddMinutes(-5));
			Phone.ChooseMenu("menu_about");
			Assert.Contains("VK2XYZ", TestPhone.Tap(Phone.Up, s => s.Contains("VK2XYZ")));

			Phone.Network = false;
			// A timer tick with the network off gives the toast and the error row instead of a
			// list.
			MainActivity("HandleRefreshTimerElapsed", timer, null);
			Assert.Equal(new List<string> { "[toast] An internet connection is necessary to show the info" }, Phone.NewEvents());
			Assert.Contains("dxClusterList[0]: No band selected or no connection", Phone.Screen());
		}

		[Fact]
		public void WithoutAutorefreshTheTimerLeavesTheList()
		{
			TestPhone.Start();
			string screen = TestPhone.Band("action_20");
			TestPhone.AddSpot("1425 DL1ABC 14100.0 K9XYZ RTTY");

			// Two arguments are passed, so the handler is invoked; autorefresh is off, so the
			// screen stays the same despite K9XYZ.
			MainActivity("HandleRefreshTimerElapsed", MainActivity("refreshTimer"), null);
			Assert.Equal(screen, Phone.Settle());
		}

		[Fact]
		public void ASpotShowsItsDetails()
		{
			TestPhone.Start();
			TestPhone.Band("action_20");
			// Opens the details of the second row.
			Phone.Item(1);

			Assert.Equal(string.Join("\n", "== DetailsActivity: Spot Details / Tap a call sign or a country ==",
				"value_dx_callsign: ZL1ABC", "value_dx_country: New Zealand", "value_dx_continent: Oceania", "value_dx_zones: 32, 60", "value_dx_state: 170",
				"value_spot_callsign: W1AW", "value_spot_country: United States", "value_spot_continent: North America", "value_spot_zones: 5, 8", "value_spot_state: 291",
				"value_time: 1414Z", "value_frequency: 14230.0", "comments: -", "soltebexButton: www.example-radio.example"), Phone.Screen());

			Phone.Up();
			var helper = Soltebex.HAM.DXCluster.Lite.Android.AppContext.MainCallsignHelper;
			// Without the helper, the spotter's country and continent are blank; the finally block
			// restores the helper for the other tests.
			Soltebex.HAM.DXCluster.Lite.Android.AppContext.MainCallsignHelper = null;
			try
			{
				Phone.Item(1);
				Assert.Contains("value_spot_callsign: W1AW\nvalue_spot_country: \nvalue_spot_continent: \n", Phone.Screen());
			}
			finally { Soltebex.HAM.DXCluster.Lite.Android.AppContext.MainCallsignHelper = helper; }
		}

		[Fact]
		public void CallSignsOpenTheChosenCallbook()
		{
			TestPhone.Start();
			TestPhone.Band("action_20");
			Phone.Item(1);
			Phone.Click("value_dx_callsign");
			Assert.Contains("webView: https://www.QRZ.com/db/ZL1ABC", Phone.Screen());

			Phone.Up();
			// The callbook choice is made from the details screen's menu.
			Phone.ChooseMenu("settingsHamQTH");
			Phone.Click("value_spot_callsign");
			Assert.Contains("webView: https://www.HamQTH.com/W1AW", Phone.Screen());

			// A restart on the same data folder shows that the HamQTH choice was kept.
			TestPhone.Start(TestPhone.DataFolder);
			TestPhone.Band("action_20");
			Phone.Item(1);
			Assert.Contains("settingsHamQTH: [x] Callbook: HamQTH", Phone.Menu());
		}

		[Fact]
		public void CountriesOpenTheMapZoomedOutForBigCountries()
		{
			TestPhone.Start();
			TestPhone.Band("action_20");
			Phone.Item(1);
			Phone.Click("value_dx_country");
			Assert.Contains("webView: https://www.google.com/maps/@-41.83,173.27,7z/", Phone.Screen());

			Phone.Up();
			Phone.Click("value_spot_country");
			// The spotter's country opens at zoom 5, while the DX country opened at zoom 7.
			Assert.Contains("webView: https://www.google.com/maps/@37.53,-91.67,5z/", Phone.Screen());
		}
	}
}
