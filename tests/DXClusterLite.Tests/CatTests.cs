using System.Collections.Generic;
using PhoneStandIn;
using Soltebex.DXCluster.Common;
using Xunit;

namespace DXClusterLite.Tests
{
	public class CatTests
	{
		[Fact]
		public void SettingsSurviveARestart()
		{
			TestPhone.Start();
			TestPhone.Settings("useClusterProvider2", "useAutorefresh", "useCatInterface");
			// Entry 0 is the "Select a Bluetooth device" prompt, so entry 1 picks the FT-817ND.
			Phone.Select("btdevices", 1);
			Assert.Equal(new List<string> { "[toast] Make sure the CAT settings on the FT-8x7 are ok and restart the app" }, Phone.NewEvents());

			TestPhone.Start(TestPhone.DataFolder);
			TestPhone.Settings();
			string screen = Phone.Screen();
			// In the spinner line, asterisks mark the selected entry, and the newline requires it
			// to end the line; provider 1 is unticked once provider 2 is chosen.
			foreach (var shown in new[] { "useClusterProvider1: [ ]", "useClusterProvider2: [x]", "useAutorefresh: [x]", "useCatInterface: [x]", "btdevices: *FT-817ND*\n" })
				Assert.Contains(shown, screen);
		}

		[Fact]
		public void TheCatCheckBoxShowsAndHidesTheDeviceChoice()
		{
			TestPhone.Start();
			TestPhone.Settings();
			Assert.DoesNotContain("btdevices", Phone.Screen());

			Phone.Click("useCatInterface");
			string screen = Phone.Screen();
			foreach (var shown in new[] { "BluetoothDeviceLabel: Bluetooth device", "btdevices: *Select a Bluetooth device* | FT-817ND", "disclaimerFT8x7: " })
				Assert.Contains(shown, screen);

			Phone.Click("useCatInterface");
			Assert.DoesNotContain("BluetoothDeviceLabel", Phone.Screen());
		}

		[Fact]
		public void JumpToFrequencyTunesTheRadioUntilCatIsClosed()
		{
			TestPhone.Start();
			TestPhone.Settings("useCatInterface");
			Phone.Select("btdevices", 1);
			Phone.Up();
			TestPhone.Band("action_40");
			// Discards the events reported so far, so that the next assert sees only what the jump
			// reports.
			Phone.NewEvents();

			Phone.Item(4);
			Phone.ChooseContext("jump_to_frequency");
			// The spot's 7012.5 kHz reaches the radio as "7.012.50 MHz", and the vibration is
			// reported before the radio is tuned.
			Assert.Equal(new List<string> { "[vibrate] 100 ms", "[FT-817ND] frequency set to 7.012.50 MHz", "[toast] Frequency 7012.5 was sent to FT-8x7" }, Phone.NewEvents());

			Phone.ChooseMenu("previous_frequency");
			Assert.Equal(new List<string> { "[toast] CAT Connection closed" }, Phone.NewEvents());
			// Once the connection is closed, the previous_frequency item is no longer shown in the
			// menu.
			Assert.DoesNotContain("previous_frequency", Phone.Menu());

			Phone.Item(4);
			Phone.ChooseContext("details");
			Assert.Contains("value_dx_callsign: K1ABC", Phone.Screen());
		}

		[Fact]
		public void JumpToFrequencyNeedsADeviceAndBluetooth()
		{
			TestPhone.Start();
			TestPhone.Settings("useCatInterface");
			Phone.Up();
			TestPhone.Band("action_20");
			Phone.NewEvents();
			Phone.Item(0);
			Phone.ChooseContext("jump_to_frequency");
			Assert.Equal(new List<string> { "[toast] Choose a bluetooth device in the settings page" }, Phone.NewEvents());

			TestPhone.Settings();
			Phone.Up();
			Phone.Item(0);
			Phone.ChooseContext("jump_to_frequency");
			Assert.Equal(new List<string> { "[toast] Choose a bluetooth device in the settings page" }, Phone.NewEvents());

			TestPhone.Settings();
			Phone.Select("btdevices", 1);
			Phone.Up();
			Phone.NewEvents();
			Phone.Bluetooth = false;
			Phone.Item(0);
			Phone.ChooseContext("jump_to_frequency");
			// With a device chosen but Bluetooth off, the vibration still comes first; only the
			// connection then fails.
			Assert.Equal(new List<string> { "[vibrate] 100 ms", "[toast] Cannot connect to FT-8x7, make sure the CAT settings are ok" }, Phone.NewEvents());

			TestPhone.Settings();
			Phone.Up();
			Phone.Bluetooth = true;
			Phone.Item(0);
			Phone.ChooseContext("jump_to_frequency");
			Assert.Contains("[FT-817ND] frequency set to 14.013.50 MHz", Phone.NewEvents());
		}

		[Fact]
		public void TheRadioTellsItsFrequencyAndMode()
		{
			// Bluetooth is static phone state that another test may have left off, and this test
			// does not call Phone.Start, which is what resets it.
			Phone.Bluetooth = true;
			var rig = new FT817nd("FT-817ND");
			rig.SetFrequencyOnRig("7012.5");

			var info = rig.GetFrequencyAndModeOnRig();
			// Reading back 7012.5 gives "7012.50" with two decimals, and the mode is USB.
			Assert.Equal(("7012.50", FT817nd.ModeEnum.USB), (info.Frequency, info.Mode));
			rig.CloseSerialPort();
		}
	}
}
