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
			public const int ic_action_about = 2130837504;
			public const int ic_action_settings = 2130837505;
			public const int icon = 2130837506;
			private Drawable()
			{
			}
		}

		public partial class Layout
		{
			public const int About = 2130903040;
			public const int DXClusterItem = 2130903041;
			public const int DetailsRelativeLayout = 2130903042;
			public const int SettingsActivity = 2130903043;
			public const int spotlist = 2130903044;
			public const int webview = 2130903045;
			private Layout()
			{
			}
		}

		public partial class Menu
		{
			public const int ContextMenu = 2130968576;
			public const int OptionsMenu = 2130968577;
			public const int options_details = 2130968578;
			private Menu()
			{
			}
		}

		public partial class String
		{
			public const int app_name = 2131034112;
			public const int app_name_short = 2131034113;
			public const int app_details_name = 2131034114;
			public const int app_details_description = 2131034115;
			public const int app_about_name = 2131034116;
			public const int app_about_description = 2131034117;
			public const int app_settings_name = 2131034118;
			public const int app_settings_description = 2131034119;
			public const int details = 2131034120;
			public const int details_subtitle = 2131034121;
			public const int website = 2131034122;
			public const int use_autorefresh = 2131034123;
			public const int use_cat = 2131034124;
			public const int bluetooth_device = 2131034125;
			public const int disclaimer = 2131034126;
			public const int loading = 2131034127;
			private String()
			{
			}
		}

		public partial class Style
		{
			public const int Theme_Dxcluster = 2131099648;
			public const int Theme_Splash = 2131099649;
			private Style()
			{
			}
		}

		public partial class Id
		{
			public const int soltebexlogo = 2131165184;
			public const int post_version = 2131165185;
			public const int androidlogo = 2131165186;
			public const int twitterlogo = 2131165187;
			public const int youtubelogo = 2131165188;
			public const int googleplus = 2131165189;
			public const int value_dx_callsign = 2131165190;
			public const int value_dx_country = 2131165191;
			public const int value_frequency = 2131165192;
			public const int value_time = 2131165193;
			public const int value_dx_comment = 2131165194;
			public const int value_spot_callsign = 2131165195;
			public const int value_dx_continent = 2131165196;
			public const int value_dx_zones = 2131165197;
			public const int value_dx_state = 2131165198;
			public const int value_spot_country = 2131165199;
			public const int value_spot_continent = 2131165200;
			public const int value_spot_zones = 2131165201;
			public const int value_spot_state = 2131165202;
			public const int comments = 2131165203;
			public const int soltebexButton = 2131165204;
			public const int useClusterProvider1 = 2131165205;
			public const int useClusterProvider2 = 2131165206;
			public const int useAutorefresh = 2131165207;
			public const int useCatInterface = 2131165208;
			public const int BluetoothDeviceLabel = 2131165209;
			public const int btdevices = 2131165210;
			public const int disclaimerFT8x7 = 2131165211;
			public const int dxClusterList = 2131165212;
			public const int ListFooter = 2131165213;
			public const int indicator = 2131165214;
			public const int webView = 2131165215;
			public const int details = 2131165216;
			public const int jump_to_frequency = 2131165217;
			public const int refresh_data_MainMenu = 2131165218;
			public const int action_160 = 2131165219;
			public const int action_80 = 2131165220;
			public const int action_60 = 2131165221;
			public const int action_40 = 2131165222;
			public const int action_30 = 2131165223;
			public const int action_20 = 2131165224;
			public const int action_17 = 2131165225;
			public const int action_15 = 2131165226;
			public const int action_12 = 2131165227;
			public const int action_10 = 2131165228;
			public const int action_6 = 2131165229;
			public const int action_5 = 2131165230;
			public const int action_4 = 2131165231;
			public const int action_2 = 2131165232;
			public const int previous_frequency = 2131165233;
			public const int action_tweet_soltebex = 2131165234;
			public const int menu_settings = 2131165235;
			public const int menu_about = 2131165236;
			public const int settingsQRZ = 2131165237;
			public const int settingsHamQTH = 2131165238;
			private Id()
			{
			}
		}
	}
}
#pragma warning restore 1591
