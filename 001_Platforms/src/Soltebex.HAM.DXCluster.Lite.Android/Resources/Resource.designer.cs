#pragma warning disable 1591

namespace Soltebex.HAM.DXCluster.Lite.Android
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource
	{
		static Resource()
		{
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}

		public partial class Drawable
		{
			// aapt resource value: 0x7f020000
			public const int ic_action_about = 2130837504;

			// aapt resource value: 0x7f020001
			public const int ic_action_settings = 2130837505;

			// aapt resource value: 0x7f020002
			public const int icon = 2130837506;

			private Drawable()
			{
			}
		}

		public partial class Layout
		{
			// aapt resource value: 0x7f030000
			public const int About = 2130903040;

			// aapt resource value: 0x7f030001
			public const int DXClusterItem = 2130903041;

			// aapt resource value: 0x7f030002
			public const int DetailsRelativeLayout = 2130903042;

			// aapt resource value: 0x7f030003
			public const int SettingsActivity = 2130903043;

			// aapt resource value: 0x7f030004
			public const int spotlist = 2130903044;

			// aapt resource value: 0x7f030005
			public const int webview = 2130903045;

			private Layout()
			{
			}
		}

		public partial class Menu
		{
			// aapt resource value: 0x7f040000
			public const int ContextMenu = 2130968576;

			// aapt resource value: 0x7f040001
			public const int OptionsMenu = 2130968577;

			// aapt resource value: 0x7f040002
			public const int options_details = 2130968578;

			private Menu()
			{
			}
		}

		public partial class String
		{
			// aapt resource value: 0x7f050000
			public const int app_name = 2131034112;

			// aapt resource value: 0x7f050001
			public const int app_name_short = 2131034113;

			// aapt resource value: 0x7f050002
			public const int app_details_name = 2131034114;

			// aapt resource value: 0x7f050003
			public const int app_details_description = 2131034115;

			// aapt resource value: 0x7f050004
			public const int app_about_name = 2131034116;

			// aapt resource value: 0x7f050005
			public const int app_about_description = 2131034117;

			// aapt resource value: 0x7f050006
			public const int app_settings_name = 2131034118;

			// aapt resource value: 0x7f050007
			public const int app_settings_description = 2131034119;

			// aapt resource value: 0x7f050008
			public const int details = 2131034120;

			// aapt resource value: 0x7f050009
			public const int details_subtitle = 2131034121;

			// aapt resource value: 0x7f05000a
			public const int website = 2131034122;

			// aapt resource value: 0x7f05000b
			public const int use_autorefresh = 2131034123;

			// aapt resource value: 0x7f05000c
			public const int use_cat = 2131034124;

			// aapt resource value: 0x7f05000d
			public const int bluetooth_device = 2131034125;

			// aapt resource value: 0x7f05000e
			public const int disclaimer = 2131034126;

			// aapt resource value: 0x7f05000f
			public const int loading = 2131034127;

			private String()
			{
			}
		}

		public partial class Style
		{
			// aapt resource value: 0x7f060000
			public const int Theme_Dxcluster = 2131099648;

			// aapt resource value: 0x7f060001
			public const int Theme_Splash = 2131099649;

			private Style()
			{
			}
		}

		public partial class Id
		{
			// aapt resource value: 0x7f070000
			public const int soltebexlogo = 2131165184;

			// aapt resource value: 0x7f070001
			public const int post_version = 2131165185;

			// aapt resource value: 0x7f070002
			public const int androidlogo = 2131165186;

			// aapt resource value: 0x7f070003
			public const int twitterlogo = 2131165187;

			// aapt resource value: 0x7f070004
			public const int youtubelogo = 2131165188;

			// aapt resource value: 0x7f070005
			public const int googleplus = 2131165189;

			// aapt resource value: 0x7f070006
			public const int value_dx_callsign = 2131165190;

			// aapt resource value: 0x7f070007
			public const int value_dx_country = 2131165191;

			// aapt resource value: 0x7f070008
			public const int value_frequency = 2131165192;

			// aapt resource value: 0x7f070009
			public const int value_time = 2131165193;

			// aapt resource value: 0x7f07000a
			public const int value_dx_comment = 2131165194;

			// aapt resource value: 0x7f07000b
			public const int value_spot_callsign = 2131165195;

			// aapt resource value: 0x7f07000c
			public const int value_dx_continent = 2131165196;

			// aapt resource value: 0x7f07000d
			public const int value_dx_zones = 2131165197;

			// aapt resource value: 0x7f07000e
			public const int value_dx_state = 2131165198;

			// aapt resource value: 0x7f07000f
			public const int value_spot_country = 2131165199;

			// aapt resource value: 0x7f070010
			public const int value_spot_continent = 2131165200;

			// aapt resource value: 0x7f070011
			public const int value_spot_zones = 2131165201;

			// aapt resource value: 0x7f070012
			public const int value_spot_state = 2131165202;

			// aapt resource value: 0x7f070013
			public const int comments = 2131165203;

			// aapt resource value: 0x7f070014
			public const int soltebexButton = 2131165204;

			// aapt resource value: 0x7f070015
			public const int useClusterProvider1 = 2131165205;

			// aapt resource value: 0x7f070016
			public const int useClusterProvider2 = 2131165206;

			// aapt resource value: 0x7f070017
			public const int useAutorefresh = 2131165207;

			// aapt resource value: 0x7f070018
			public const int useCatInterface = 2131165208;

			// aapt resource value: 0x7f070019
			public const int BluetoothDeviceLabel = 2131165209;

			// aapt resource value: 0x7f07001a
			public const int btdevices = 2131165210;

			// aapt resource value: 0x7f07001b
			public const int disclaimerFT8x7 = 2131165211;

			// aapt resource value: 0x7f07001c
			public const int dxClusterList = 2131165212;

			// aapt resource value: 0x7f07001d
			public const int ListFooter = 2131165213;

			// aapt resource value: 0x7f07001e
			public const int indicator = 2131165214;

			// aapt resource value: 0x7f07001f
			public const int webView = 2131165215;

			// aapt resource value: 0x7f070020
			public const int details = 2131165216;

			// aapt resource value: 0x7f070021
			public const int jump_to_frequency = 2131165217;

			// aapt resource value: 0x7f070022
			public const int refresh_data_MainMenu = 2131165218;

			// aapt resource value: 0x7f070023
			public const int action_160 = 2131165219;

			// aapt resource value: 0x7f070024
			public const int action_80 = 2131165220;

			// aapt resource value: 0x7f070025
			public const int action_60 = 2131165221;

			// aapt resource value: 0x7f070026
			public const int action_40 = 2131165222;

			// aapt resource value: 0x7f070027
			public const int action_30 = 2131165223;

			// aapt resource value: 0x7f070028
			public const int action_20 = 2131165224;

			// aapt resource value: 0x7f070029
			public const int action_17 = 2131165225;

			// aapt resource value: 0x7f07002a
			public const int action_15 = 2131165226;

			// aapt resource value: 0x7f07002b
			public const int action_12 = 2131165227;

			// aapt resource value: 0x7f07002c
			public const int action_10 = 2131165228;

			// aapt resource value: 0x7f07002d
			public const int action_6 = 2131165229;

			// aapt resource value: 0x7f07002e
			public const int action_5 = 2131165230;

			// aapt resource value: 0x7f07002f
			public const int action_4 = 2131165231;

			// aapt resource value: 0x7f070030
			public const int action_2 = 2131165232;

			// aapt resource value: 0x7f070031
			public const int previous_frequency = 2131165233;

			// aapt resource value: 0x7f070032
			public const int action_tweet_soltebex = 2131165234;

			// aapt resource value: 0x7f070033
			public const int menu_settings = 2131165235;

			// aapt resource value: 0x7f070034
			public const int menu_about = 2131165236;

			// aapt resource value: 0x7f070035
			public const int settingsQRZ = 2131165237;

			// aapt resource value: 0x7f070036
			public const int settingsHamQTH = 2131165238;

			private Id()
			{
			}
		}
	}
}
#pragma warning restore 1591
