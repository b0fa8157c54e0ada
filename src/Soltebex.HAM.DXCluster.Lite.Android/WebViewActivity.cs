/*
 * Shows a web page inside an embedded WebView, under an action bar whose up icon closes the
 * screen. A nested WebViewClient shares a loading-indicator TextView with the activity. It shows
 * the indicator when a load starts and hides it when a page finishes, so the indicator tracks each
 * navigation.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Widget;

namespace Soltebex.HAM.DXCluster.Lite.Android
{
    [Activity(Label = "WebViewActivity", Theme = "@style/Theme.Dxcluster")]
    public class WebViewActivity : Activity
    {
        TextView _theIndicator;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Window features must be requested before SetContentView adds content, or Android
            // throws.
            RequestWindowFeature(WindowFeatures.ActionBar);
            SetContentView(Resource.Layout.webview);

            // enable navigation (back) via icon
            ActionBar.NavigationMode = ActionBarNavigationMode.Standard;
            ActionBar.SetTitle(Resource.String.details);
            ActionBar.SetSubtitle(Resource.String.details_subtitle);
            ActionBar.SetDisplayShowTitleEnabled(true);
            ActionBar.SetDisplayHomeAsUpEnabled(true);
            ActionBar.SetHomeButtonEnabled(true);

            _theIndicator = FindViewById<TextView>(Resource.Id.indicator);

            // The client is attached before LoadUrl, so the first page's callbacks already reach
            // the indicator.
            var webView = FindViewById<WebView>(Resource.Id.webView);
            webView.SetWebViewClient(new MyWebViewClient(_theIndicator));

            // Enable Javascript
            webView.Settings.JavaScriptEnabled = true;
            // With UseWideViewPort, the page is laid out at its viewport width and zoomed out to
            // fit the screen.
            webView.Settings.LoadWithOverviewMode = true;
            webView.Settings.UseWideViewPort = true;

            // The start URL comes from AppContext.MainWebViewUrl; later link navigation goes
            // through MyWebViewClient.
            webView.LoadUrl(AppContext.MainWebViewUrl);
        }

        /// <summary>
        /// Back navigation handler
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            base.OnOptionsItemSelected(item);

            // Only the Home (up) icon closes the activity; any other item still returns true,
            // marking it handled.
            if (item.ItemId == global::Android.Resource.Id.Home)
            {
                Finish();
            }

            return true;
        }

        /// <summary>
        /// Wenview client implementation
        /// 
        /// Used to overwrite URLs to open them via the internal WebView
        /// instead of the system's default browser
        /// </summary>
        private class MyWebViewClient : WebViewClient
        {
            TextView _theIndicator;

            public MyWebViewClient(TextView indicator) : base()
            {
                _theIndicator = indicator;
                // Showing the indicator here covers the initial LoadUrl before any client callback
                // fires.
                indicator.Visibility = ViewStates.Visible;
            }

            /// <summary>
            /// Loading the URL in the same view and returning true marks the navigation as handled
            /// here; the indicator is shown again for the new page.
            /// </summary>
            public override bool ShouldOverrideUrlLoading(WebView view, string url)
            {
                _theIndicator.Visibility = ViewStates.Visible;
                view.LoadUrl(url);
                return true;
            }

            public override void OnLoadResource(WebView view, string url)
            {
            }

            public override void OnPageFinished(WebView view, string url)
            {
                // Hidden once a page finishes; until then it stays visible, as set by the
                // constructor or ShouldOverrideUrlLoading.
                _theIndicator.Visibility = ViewStates.Gone;
                base.OnPageFinished(view, url);
            }
        }
    }
}
