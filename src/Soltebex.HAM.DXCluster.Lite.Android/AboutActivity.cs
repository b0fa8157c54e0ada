/*
 * Shows the about screen: it sets up the action bar with an up button, wires five image buttons to
 * open external pages through view intents, and fills in the installed package's version. Both
 * logo buttons share one handler, and the up button closes the activity.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Android.Net;

namespace Soltebex.HAM.DXCluster.Lite.Android
{
		[Activity (Label = "Soltebex DX Cluster - About", Icon = "@drawable/ic_action_about", Theme="@style/Theme.Dxcluster")]			
		public class AboutActivity : Activity
		{

                protected override void OnCreate (Bundle bundle)
				{
						base.OnCreate (bundle);
						// The action bar feature has to be requested before SetContentView adds
						// the content, so this order must be kept.
						RequestWindowFeature (WindowFeatures.ActionBar );						

						SetContentView (Resource.Layout.About);
						ActionBar.NavigationMode   = ActionBarNavigationMode.Standard;
						ActionBar.SetTitle (Resource.String.app_about_name);
						ActionBar.SetSubtitle (Resource.String.app_about_description);
						ActionBar.SetDisplayShowTitleEnabled (true);
						ActionBar.SetDisplayHomeAsUpEnabled (true);
						ActionBar.SetHomeButtonEnabled (true);

						FindViewById<ImageButton>(Resource.Id.soltebexlogo).Click			+= HandleImageLogoClick;
						FindViewById<ImageButton>(Resource.Id.twitterlogo).Click		    += HandleTwitterClick;
						FindViewById<ImageButton>(Resource.Id.youtubelogo).Click			+= HandleYoutubeClick;						
						FindViewById<ImageButton>(Resource.Id.googleplus).Click 			+= HandleGooglePlusClick;
						FindViewById<ImageButton>(Resource.Id.androidlogo).Click 			+= HandleImageLogoClick;


						// Any exception while reading package info is swallowed, so the version
						// TextView keeps its text from the layout. Example: a version name N and
						// version code 7 show as "Version: N (7)".
						try
						{
								Context context							= ApplicationContext;
    							string versionName						= context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionName;
    							int versionCode							= context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionCode;    							
								FindViewById<TextView>(Resource.Id.post_version).Text	= string.Format("Version: {0} ({1})" ,versionName, versionCode);
						}
						catch
						{
						}
				}
				private void HandleGooglePlusClick(object sender, EventArgs e)
				{
						var uri				= global::Android.Net.Uri.Parse("https://plus.google.com/+ExampleRadio/videos");
				        var intent			= new Intent(Intent.ActionView, uri);
				        // ActionView with a web URI lets the system choose a browser or a matching
				        // app. StartActivity throws ActivityNotFoundException if no app can handle
				        // the intent.
				        StartActivity(intent);
				}
				private void HandleYoutubeClick(object sender, EventArgs e)
				{
				    var uri				= global::Android.Net.Uri.Parse("http://www.youtube.com/playlist?list=PLAYLIST_ID");
				    var intent			= new Intent(Intent.ActionView, uri);
				    StartActivity(intent);
				}
				private void HandleTwitterClick(object sender, EventArgs e)
				{
				    var uri				= global::Android.Net.Uri.Parse("https://twitter.com/exampleradio");
				    var intent			= new Intent(Intent.ActionView, uri);
				    StartActivity(intent);
				}
				/// <summary>
				/// Both logo buttons wired in OnCreate share this handler, so both open the same
				/// page.
				/// </summary>
				private void HandleImageLogoClick(object sender, EventArgs e)
				{
				    
				    var uri				= global::Android.Net.Uri.Parse("http://www.example-radio.example/androidapp");
				    var intent			= new Intent(Intent.ActionView, uri);
				    StartActivity(intent);
				}
				public override bool OnOptionsItemSelected(IMenuItem item)
				{
						base.OnOptionsItemSelected (item);
						// Only the action bar home (up) item is handled, and it closes this
						// activity. True is returned for every item, so each selection counts as
						// consumed.
						switch (item.ItemId)
						{								
								case global::Android.Resource.Id.Home:
										Finish ();
										break;
						}
						return true;
				}
		}
}
