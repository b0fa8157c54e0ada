using System.Collections.Generic;
using System.IO;
using System.Text;
using PhoneStandIn;
using Soltebex.HAM.DXCluster.Lite.Library.Callsign;
using Soltebex.HAM.DXCluster.Lite.Library.Common;
using Xunit;

namespace DXClusterLite.Tests
{
	public class AppTests
	{
		[Fact]
		public void SplashLoadsThePrefixesAndOpensMain()
		{
			string screen = TestPhone.Start();

			Assert.StartsWith("== MainActivity: Soltebex DX Cluster Lite / DX Cluster Lite ==", screen);
			Assert.Contains("dxClusterList[0]: Please select a band to get started", screen);
			// Back finishes MainActivity and the stack is then empty, so the start-up left no
			// other activity beneath it.
			Phone.Back();
			Assert.Equal("(the app is closed)", Phone.Screen());
		}

		[Fact]
		public void AboutShowsTheVersionFromTheManifestAndItsLinks()
		{
			TestPhone.Start();
			Phone.ChooseMenu("menu_about");
			Assert.Contains("post_version: Version: 1.1 (11)", Phone.Screen());

			Phone.Click("twitterlogo");
			// Comparing the whole list rather than using Contains also checks that the tap
			// reported nothing besides opening the browser.
			Assert.Equal(new List<string> { "[browser] https://twitter.com/exampleradio" }, Phone.NewEvents());
		}

		[Fact]
		public void LinksOpenTheBrowserOrTheWebViewAndUpClosesThem()
		{
			TestPhone.Start();
			Phone.Click("soltebexButton");
			Assert.Equal(new List<string> { "[browser] http://www.dxapp.example" }, Phone.NewEvents());

			Phone.ChooseMenu("action_tweet_soltebex");
			Assert.Contains("webView: https://twitter.com/example_account", Phone.Screen());
			Phone.Up();
			Phone.ChooseMenu("menu_settings");
			// The settings screen has its own soltebexButton, and it opens a different address
			// than the main screen's button does.
			Phone.Click("soltebexButton");
			Assert.Equal(new List<string> { "[browser] http://www.example-radio.example" }, Phone.NewEvents());
			Phone.Up();
			Assert.StartsWith("== MainActivity", Phone.Screen());
		}

		/// <summary>
		/// Exists only to reach CallsignHelper's static PrefixDictionary, which every
		/// CallsignHelper in the process shares.
		/// </summary>
		class PrefixFile : CallsignHelper
		{
			PrefixFile(Stream stream) : base(stream) { }

			/// <summary>The prefixes are kept once a process: replace them by the file given.</summary>
			internal static CallsignHelper Load(Stream stream)
			{
				// Clearing the shared dictionary makes the next constructor read the given stream
				// instead of keeping the prefixes already loaded.
				PrefixDictionary = null;
				return new CallsignHelper(stream);
			}
		}

		/// <summary>
		/// Builds one prefix element; end adds extra child elements, here an end date that makes a
		/// prefix no longer current.
		/// </summary>
		static string Prefix(string record, string call, string entity, string end = "") =>
			string.Format("<prefix record=\"{0}\"><call>{1}</call><entity>{2}</entity>{3}</prefix>", record, call, entity, end);

		[Fact]
		public void CallsignHelperFindsTheLongestCurrentPrefixOfTheHighestRecord()
		{
			string xml = "<prefixes>" + Prefix("1", "U", "EUROPEAN RUSSIA") + Prefix("2", "UA9", "ASIATIC RUSSIA") + Prefix("3", "4U1UN", "UNITED NATIONS HQ")
				+ Prefix("4", "Y2", "GERMAN DEMOCRATIC REPUBLIC", "<end>1990-10-02</end>") + Prefix("9", "DL", "FEDERAL REPUBLIC OF GERMANY") + Prefix("5", "DL", "GERMANY")
				+ Prefix("6", "EA8", "CANARY ISLANDS") + Prefix("7", "K", "UNITED STATES") + "</prefixes>";
			try
			{
				var helper = PrefixFile.Load(new MemoryStream(Encoding.UTF8.GetBytes(xml)));

				// The lowercase "ua9abc" matches UA9 rather than U, so the match ignores case and
				// the longest prefix wins. "UA3ABC" only matches U, and "4U1ITU" matches nothing,
				// which gives null.
				Assert.Equal("ASIATIC RUSSIA", helper.FindPrefix("ua9abc").entity);
				Assert.Equal("EUROPEAN RUSSIA", helper.FindPrefix("UA3ABC").entity);
				Assert.Equal("UNITED NATIONS HQ", helper.FindPrefix("4U1UN").entity);
				Assert.Null(helper.FindPrefix("4U1ITU"));
				// Y2 has an end date and ZZ9 matches no prefix; in both cases GetCountry gives an
				// empty string.
				Assert.Equal("", helper.GetCountry("Y21ABC"));
				Assert.Equal("", helper.GetCountry("ZZ9ZZ"));
				// DL appears in records 9 and 5; the higher record wins, and GetCountry returns
				// the entity in title case.
				Assert.Equal("Federal Republic Of Germany", helper.GetCountry("DL1ABC"));
				Assert.Equal("United States", helper.GetCountry("K1ABC"));
				Assert.Equal("DL1ABC", helper.GetMainCallsignPart("EA8/DL1ABC"));
				Assert.Equal("DL1ABC/P", helper.GetMainCallsignPart("DL1ABC/P"));
				Assert.Equal("ZZ9/ZZ", helper.GetMainCallsignPart("ZZ9/ZZ"));
			}
			finally
			{
				// Reloads the real prefix asset even if an assert failed, so later tests in the
				// same process see the full list again.
				using (var asset = File.OpenRead(Path.Combine(System.AppContext.BaseDirectory, "Assets", "FilteredPrefix.xml")))
					PrefixFile.Load(asset);
			}
		}

		[Fact]
		public void TheCsvListSkipsCommentsAndLinesWithoutFields()
		{
			// Of the five lines, the comment, the empty line, the line without carets and the
			// three-field line are all dropped; only the five-field K1ABC line becomes an item.
			var items = new DXCluster().BuildDXClusterItemList(new List<string> { "# call^freq^time^spotter^comment", "", "no spots today", "K2ABC^7010.0^1400Z", "K1ABC^7012.5^1403Z^PA3ABC^CW 579" });

			var item = Assert.Single(items);
			Assert.Equal(("K1ABC", "7012.5", "1403Z", "PA3ABC", "CW 579"), (item.DXCallSign, item.Frequency, item.UTCstr, item.Spotter, item.Comments));
		}
	}
}
