/*
 * Launcher screen that loads the callsign prefix data from the bundled asset into
 * AppContext.MainCallsignHelper, then starts MainActivity. NoHistory keeps it off the back stack.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Soltebex.HAM.DXCluster.Lite.Library.Callsign;



namespace Soltebex.HAM.DXCluster.Lite.Android
{
    [Activity(Theme = "@style/Theme.Splash", MainLauncher = true, NoHistory = true, Icon = "@drawable/icon")]
    public class SplashActivity : Activity
	{
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
			InitializeCallsignHelper();
			StartActivity(typeof(MainActivity));
		}

		private void InitializeCallsignHelper()
		{
			// Because of the null check, the asset is read at most once per process.
			if (AppContext.MainCallsignHelper==null)
			{
				using (var stream = Assets.Open("FilteredPrefix.xml"))
				{
					AppContext.MainCallsignHelper= new CallsignHelper(stream);
				}
			}
		}
	}
}
