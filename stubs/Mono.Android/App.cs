// Stand-in for Android.App and Android.Content (Mono.Android): activities on the phone's back
// stack, intents, the application context, shared preferences in a file, package info, assets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using PhoneStandIn;

namespace Android.App
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public string Label { get; set; }
		public string Theme { get; set; }
		public string Icon { get; set; }
		public bool MainLauncher { get; set; }
		public bool NoHistory { get; set; }
		public ConfigChanges ConfigurationChanges { get; set; }
	}

	public enum ActionBarNavigationMode { Standard }

	public class ActionBar
	{
		internal string Title, Subtitle;
		internal bool HomeAsUp;

		public ActionBarNavigationMode NavigationMode { get; set; }

		public void SetTitle(int resId) => Title = Res.String(resId);

		public void SetSubtitle(int resId) => Subtitle = Res.String(resId);

		/// <summary>
		/// Does nothing in this stub; on Android it shows or hides the title in the action bar.
		/// </summary>
		public void SetDisplayShowTitleEnabled(bool showTitle) { }

		public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) => HomeAsUp = showHomeAsUp;

		/// <summary>
		/// Ignores its argument in this stub, while Android turns the home button on or off.
		/// </summary>
		public void SetHomeButtonEnabled(bool enabled) { }
	}

	public class Application : Context
	{
		public static Context Context { get; } = new Application();
	}

	public class Activity : Context
	{
		internal View Content;
		internal readonly PhoneStandIn.Menu OptionsMenu = new PhoneStandIn.Menu();

		public ActionBar ActionBar { get; } = new ActionBar();
		public LayoutInflater LayoutInflater { get; } = new LayoutInflater();
		public MenuInflater MenuInflater => new MenuInflater(this);
		public Context BaseContext => this;
		public Context ApplicationContext => Application.Context;

		protected internal virtual void OnCreate(Bundle savedInstanceState) { }
		protected internal virtual void OnResume() { }
		protected internal virtual void OnPause() { }
		protected internal virtual void OnDestroy() { }
		public virtual void OnConfigurationChanged(Configuration newConfig) { }
		public virtual bool OnCreateOptionsMenu(IMenu menu) => true;
		public virtual bool OnOptionsItemSelected(IMenuItem item) => false;
		public virtual bool OnMenuOpened(int featureId, IMenu menu) => true;
		public virtual void OnCreateContextMenu(IContextMenu menu, View v, IContextMenuContextMenuInfo menuInfo) { }
		public virtual bool OnContextItemSelected(IMenuItem item) => false;

		/// <summary>
		/// Always returns true and turns on no feature in this stub, while Android returns whether
		/// the feature is supported.
		/// </summary>
		public bool RequestWindowFeature(WindowFeatures featureId) => true;

		public void SetContentView(int layoutResID) => Content = Res.Inflate(layoutResID);

		public T FindViewById<T>(int id) where T : View => Content?.FindViewById<T>(id);

		public void RegisterForContextMenu(View view) => view.ContextMenuOwner = this;

		public void RunOnUiThread(Action action) => Phone.Post(action);

		public void StartActivity(Type type) => StartActivity(new Intent(this, type));

		/// <summary>An activity of the app goes on the back stack; a view intent opens the phone's browser.</summary>
		public void StartActivity(Intent intent)
		{
			if (intent.Action == Intent.ActionView)
				Phone.Report("[browser] " + intent.Data);
			else
				Phone.Post(() => Phone.Launch(intent.Component));
		}

		public void Finish() => Phone.Post(() => { if (Phone.Stack.Contains(this)) Phone.Close(this); });
	}
}

namespace Android.Content
{
	public enum FileCreationMode { Private = 0 }

	public class Intent
	{
		public const string ActionView = "android.intent.action.VIEW";
		internal string Action;
		internal Android.Net.Uri Data;
		internal Type Component;

		/// <summary>
		/// The package context is ignored; only the activity type is kept.
		/// </summary>
		public Intent(Context packageContext, Type type) => Component = type;

		public Intent(string action, Android.Net.Uri uri)
		{
			Action = action;
			Data = uri;
		}
	}

	public abstract class Context : Java.Lang.Object
	{
		public const string VibratorService = "vibrator";
		public const string ConnectivityService = "connectivity";

		static XElement Manifest => XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Properties", "AndroidManifest.xml")).Root;

		public string PackageName => (string)Manifest.Attribute("package");

		public PackageManager PackageManager => new PackageManager(Manifest);

		public AssetManager Assets { get; } = new AssetManager();

		public Java.Lang.Object GetSystemService(string name)
		{
			switch (name)
			{
				case VibratorService: return new Vibrator();
				case ConnectivityService: return new Android.Net.ConnectivityManager();
				default: return null;
			}
		}

		/// <summary>
		/// The mode is ignored, and each call reads the file again into a new object, while Android
		/// gives back one shared instance for each name.
		/// </summary>
		public ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => new SharedPreferences(name);
	}

	public interface ISharedPreferences
	{
		string GetString(string key, string defValue);
		bool GetBoolean(string key, bool defValue);
		ISharedPreferencesEditor Edit();
	}

	public interface ISharedPreferencesEditor
	{
		ISharedPreferencesEditor PutString(string key, string value);
		ISharedPreferencesEditor PutBoolean(string key, bool value);
		bool Commit();
	}

	/// <summary>Preferences kept as Android keeps them: shared_prefs/NAME.xml in the phone's data folder.</summary>
	internal class SharedPreferences : ISharedPreferences, ISharedPreferencesEditor
	{
		readonly string file;
		readonly Dictionary<string, XElement> values;

		internal SharedPreferences(string name)
		{
			file = Path.Combine(Phone.DataFolder, "shared_prefs", name + ".xml");
			values = File.Exists(file) ? XDocument.Load(file).Root.Elements().ToDictionary(e => (string)e.Attribute("name")) : new Dictionary<string, XElement>();
		}

		public string GetString(string key, string defValue) => values.TryGetValue(key, out var e) ? e.Value : defValue;

		public bool GetBoolean(string key, bool defValue) => values.TryGetValue(key, out var e) ? (bool)e.Attribute("value") : defValue;

		/// <summary>
		/// The editor is the preferences object itself, so a Put shows in the getters at once; on
		/// Android, edits are seen only after Commit or Apply.
		/// </summary>
		public ISharedPreferencesEditor Edit() => this;

		public ISharedPreferencesEditor PutString(string key, string value)
		{
			values[key] = new XElement("string", new XAttribute("name", key), value);
			return this;
		}

		public ISharedPreferencesEditor PutBoolean(string key, bool value)
		{
			values[key] = new XElement("boolean", new XAttribute("name", key), new XAttribute("value", value));
			return this;
		}

		public bool Commit()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			new XDocument(new XElement("map", values.Values)).Save(file);
			// A failed write throws here instead of returning false as Android does.
			return true;
		}
	}
}

namespace Android.Content.PM
{
	[Flags]
	public enum ConfigChanges { Orientation = 0x80, ScreenSize = 0x400 }

	public class PackageInfo
	{
		public string VersionName { get; internal set; }
		public int VersionCode { get; internal set; }
	}

	public class PackageManager
	{
		static readonly System.Xml.Linq.XNamespace android = "http://schemas.android.com/apk/res/android";
		readonly XElement manifest;

		internal PackageManager(XElement manifest) => this.manifest = manifest;

		/// <summary>The version of the installed package, from its manifest.</summary>
		public PackageInfo GetPackageInfo(string packageName, int flags)
		{
			// Throws InvalidOperationException where Android throws
			// PackageManager.NameNotFoundException, and the flags are ignored.
			if (packageName != (string)manifest.Attribute("package"))
				throw new InvalidOperationException("package not installed: " + packageName);
			return new PackageInfo { VersionName = (string)manifest.Attribute(android + "versionName"), VersionCode = (int)manifest.Attribute(android + "versionCode") };
		}
	}
}

namespace Android.Content.Res
{
	public class Configuration { }

	public class AssetManager
	{
		/// <summary>Opens one of the app's assets, shipped in Assets/ beside the binaries.</summary>
		public Stream Open(string fileName) => File.OpenRead(Path.Combine(AppContext.BaseDirectory, "Assets", fileName));
	}
}
