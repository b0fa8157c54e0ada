// Stand-in for the smaller parts of Mono.Android the app calls: Java.Lang.Object, Android.OS,
// Android.Net (connectivity), Android.Text (Html), Android.Graphics, Android.Webkit, Android.Runtime.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using Android.Views;
using PhoneStandIn;

namespace Java.Lang
{
	public class Object : IDisposable
	{
		readonly object value;

		public Object() { }

		internal Object(object value) => this.value = value;

		public override string ToString() => value?.ToString() ?? base.ToString();

		/// <summary>
		/// Empty here, whereas Mono.Android's Dispose releases the object's Java peer.
		/// </summary>
		public virtual void Dispose() { }
	}
}

namespace Java.Util
{
	public class UUID
	{
		readonly Guid id;

		UUID(Guid id) => this.id = id;

		public static UUID FromString(string uuid) => new UUID(Guid.Parse(uuid));

		public override string ToString() => id.ToString();
	}
}

namespace Android
{
	public static class Resource
	{
		public static class Id
		{
			public const int Home = 16908332;
		}

		public static class Layout
		{
			public const int SimpleSpinnerItem = 17367048;
			public const int SimpleSpinnerDropDownItem = 17367049;
		}
	}
}

namespace Android.OS
{
	public class Bundle { }

	public enum BuildVersionCodes { N = 24, P = 28 }

	public static class Build
	{
		public static class VERSION
		{
			/// <summary>The stand-in phone runs Android 9.</summary>
			public static BuildVersionCodes SdkInt => BuildVersionCodes.P;
		}
	}

	public class Vibrator : Java.Lang.Object
	{
		public void Vibrate(long milliseconds) => Phone.Report(string.Format("[vibrate] {0} ms", milliseconds));
	}
}

namespace Android.Net
{
	public class Uri
	{
		readonly string uri;

		Uri(string uri) => this.uri = uri;

		public static Uri Parse(string uriString) => new Uri(uriString);

		public override string ToString() => uri;
	}

	public class NetworkInfo : Java.Lang.Object
	{
		public bool IsConnected => Phone.Network;
	}

	public class ConnectivityManager : Java.Lang.Object
	{
		/// <summary>No active network while the phone's network is switched off.</summary>
		public NetworkInfo ActiveNetworkInfo => Phone.Network ? new NetworkInfo() : null;
	}
}

namespace Android.Text
{
	public interface ISpanned { }

	public enum FromHtmlOptions { ModeLegacy = 0 }

	public static class Html
	{
		/// <summary>
		/// Holds only the plain text, whereas Android returns text with style spans, and tags such
		/// as br there become line breaks rather than being dropped.
		/// </summary>
		class Spanned : ISpanned
		{
			internal string Text;
			public override string ToString() => Text;
		}

		/// <summary>The text of the HTML, its tags dropped and entities decoded.</summary>
		public static ISpanned FromHtml(string source, FromHtmlOptions flags) => new Spanned { Text = WebUtility.HtmlDecode(Regex.Replace(source, "<[^>]*>", "")) };

		public static ISpanned FromHtml(string source) => FromHtml(source, FromHtmlOptions.ModeLegacy);
	}
}

namespace Android.Graphics
{
	public struct Color
	{
		/// <summary>
		/// Returns the default Color value, not the blue-violet that Android's Color.BlueViolet
		/// gives.
		/// </summary>
		public static Color BlueViolet => new Color();
	}
}

namespace Android.Runtime
{
	public static class ResourceIdManager
	{
		/// <summary>The app's resource ids are fixed here, so a library's need no update.</summary>
		public static void UpdateIdValues() { }
	}
}

namespace Android.Webkit
{
	public class WebSettings
	{
		public bool JavaScriptEnabled { get; set; }
		public bool LoadWithOverviewMode { get; set; }
		public bool UseWideViewPort { get; set; }
	}

	public class WebViewClient : Java.Lang.Object
	{
		public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;
		public virtual void OnLoadResource(WebView view, string url) { }
		public virtual void OnPageFinished(WebView view, string url) { }
	}

	/// <summary>Keeps the URL as the page shown; nothing is rendered.</summary>
	public class WebView : View
	{
		WebViewClient client;
		internal string Url;

		public WebSettings Settings { get; } = new WebSettings();

		public void SetWebViewClient(WebViewClient client) => this.client = client;

		public void LoadUrl(string url)
		{
			Url = url;
			// Called at once on the caller's thread with nothing fetched, and
			// ShouldOverrideUrlLoading and OnLoadResource are never called; Android calls
			// OnPageFinished later, once the page has loaded.
			client?.OnPageFinished(this, url);
		}

		internal override IEnumerable<string> Describe() { yield return IdName + ": " + Url; }
	}
}
