/*
 * Holds process-wide static state that the activities use to hand data to one another, such as the
 * selected spot and the URL for the web view, along with the user settings. SaveSettings and
 * RetrieveSettings copy five of these settings to and from the app's private shared preferences
 * under the same keys. The other properties live only in memory for the life of the process.
 */
using System;
using Android.Graphics;
using Android.App;

using Android.Content;
using Android.Util;
using Android.Runtime;
using Soltebex.HAM.DXCluster.Lite.Library.Entities;
using Soltebex.HAM.DXCluster.Lite.Library.Common;
using Soltebex.HAM.DXCluster.Lite.Library.Callsign;
using Soltebex.DXCluster.Common;

namespace Soltebex.HAM.DXCluster.Lite.Android
{
		public class AppContext
		{
				/// <summary>
				/// The {0} and {1} placeholders take latitude and longitude. Zoom 5 is used for
				/// countries listed in BigCountries, against zoom 7 in GoogleMapsLatLonUrl.
				/// </summary>
				public const string GoogleMapsLatLonBigCountriesUrl				= "https://www.google.com/maps/@{0},{1},5z/";
				/// <summary>
				/// Callers compare against an upper-cased country name, so every entry must be
				/// upper case. Both English and Dutch names are listed.
				/// </summary>
				public static string[] BigCountries								= new string[] {"CANADA","UNITED STATES","BRAZIL","ASIATIC RUSSIA","AUSTRALIA","ARGENTINA","CHINA","INDIA","ARGENTINIË","AUSTRALIË","AZIATISCH RUSLAND","BRAZILIË","VERENIGDE STATEN"};

				public static string GoogleMapsLatLonUrl						= "https://www.google.com/maps/@{0},{1},7z/";

				/// <summary>
				/// Translate runs only once, when the static fields are first initialised. A later
				/// language change does not update these strings.
				/// </summary>
				public static string NoInternetConnectionSmall					= "No internet connection".Translate();
				public static string NoInternetConnectionLong					= "An internet connection is necessary to show the info".Translate();
				public static string UnknownServerErrorSmall					= "Server not available".Translate();
				public static string UnknownServerErrorLong						= "Try refreshing the page".Translate();
				public static string HamQTHWebsite								= @"https://www.HamQTH.com/{0}";
				public static string QRZWebsite									= @"https://www.QRZ.com/db/{0}";
				public static string MainAppName								= "Soltebex-DXCluster-Lite";
				public static DateTime LastTimeAdWasShown						{ get; set; }
				public static DXClusterProviderEnum MainSelectedClusterProvider	{ get; set; }
				public static CallbookProviderEnum MainCallbookProvider			{ get; set; }
				/// <summary>
				/// DetailsActivity.OnCreate reads this without a null check, so it must be set
				/// before that activity starts.
				/// </summary>
				public static DXClusterItem MainSelectedDXClusterItem			{ get; set; }
				public static CallsignHelper MainCallsignHelper					{ get; set; }
				/// <summary>
				/// DetailsActivity writes this just before it starts WebViewActivity.
				/// </summary>
				public static string	MainWebViewUrl							{ get; set; }			
				public static FT817nd MainRigForCat					            { get; set; }				
				public static string MainBTDeviceForCat					        { get; set; }				
				public static bool MainUseCatInterface					        { get; set; }				
				public static bool MainUseAutorefresh					        { get; set; }				
				public static int Interval										= 15;

				public static void SaveSettings()
				{
						ISharedPreferencesEditor sharedPrefs		= Application.Context.GetSharedPreferences(AppContext.MainAppName, FileCreationMode.Private).Edit();
						sharedPrefs.PutString("ClusterProvider", AppContext.MainSelectedClusterProvider.ToString());
						sharedPrefs.PutString("CallbookProvider", AppContext.MainCallbookProvider.ToString());
						sharedPrefs.PutBoolean("UseCatInterface", AppContext.MainUseCatInterface);
						sharedPrefs.PutBoolean("UseAutorefresh", AppContext.MainUseAutorefresh);						
						sharedPrefs.PutString("BTDeviceForCat", AppContext.MainBTDeviceForCat);
						// Commit writes the edits synchronously. Nothing put on the editor is
						// stored until it runs.
						sharedPrefs.Commit();
				}
				public static void RetrieveSettings()
				{
						ISharedPreferences sharedPrefs		= Application.Context.GetSharedPreferences(AppContext.MainAppName, FileCreationMode.Private);
						// Enum.Parse throws if a stored string names no member of the enum. When a
						// key is missing, the providers fall back to Web1 and QRZ, CAT and
						// auto-refresh to off, and the device name to empty.
						AppContext.MainSelectedClusterProvider				= (DXClusterProviderEnum)Enum.Parse(typeof(DXClusterProviderEnum), sharedPrefs.GetString("ClusterProvider", "Web1"));
						AppContext.MainCallbookProvider						= (CallbookProviderEnum)Enum.Parse(typeof(CallbookProviderEnum), sharedPrefs.GetString("CallbookProvider", "QRZ"));
						AppContext.MainUseCatInterface						= sharedPrefs.GetBoolean("UseCatInterface", false);
						AppContext.MainUseAutorefresh						= sharedPrefs.GetBoolean("UseAutorefresh", false);
						AppContext.MainBTDeviceForCat						= sharedPrefs.GetString("BTDeviceForCat", "");
				}
		}
}
