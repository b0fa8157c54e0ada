// Stand-in phone: the host API that starts the app and taps it, for stubs/Phone and the tests.
// Android itself cannot run here; this runs the app's activities on one UI thread and
// reports what the phone would show (toasts, browser, vibration, the radio) as event lines.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Android.App;
using Android.Views;
using Android.Widget;

namespace PhoneStandIn
{
	public static class Phone
	{
		static BlockingCollection<Action> queue;
		static Thread uiThread;
		static readonly List<string> events = new List<string>();
		static int eventsRead;
		internal static readonly List<Activity> Stack = new List<Activity>();
		internal static Menu OpenContextMenu;
		internal static Type ResourceType;

		/// <summary>Whether the phone has a network; the connectivity service follows it.</summary>
		public static bool Network { get; set; } = true;
		/// <summary>Whether the Bluetooth adapter is enabled.</summary>
		public static bool Bluetooth { get; set; } = true;

		/// <summary>The phone's data folder (shared preferences): PHONE_DATA, else phone-data beside the binaries.</summary>
		public static string DataFolder => Environment.GetEnvironmentVariable("PHONE_DATA") is string d && d != "" ? d : Path.Combine(AppContext.BaseDirectory, "phone-data");

		internal static bool OnUiThread => Thread.CurrentThread == uiThread;

		public static Activity Top { get { lock (Stack) return Stack.LastOrDefault(); } }

		/// <summary>Starts the app: its MainLauncher activity, as the launcher does.</summary>
		public static void Start(Assembly app)
		{
			Quit();
			Network = true;
			Bluetooth = true;
			ResourceType = app.GetTypes().First(t => t.Name == "Resource" && t.GetNestedType("Layout") != null);
			var launcher = app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
			queue = new BlockingCollection<Action>();
			var q = queue;
			uiThread = new Thread(() => { foreach (var a in q.GetConsumingEnumerable()) a(); }) { IsBackground = true, Name = "UI" };
			uiThread.Start();
			Post(() => Launch(launcher));
			Settle();
		}

		/// <summary>Leaves the app: every activity is paused and destroyed, the UI thread stops.</summary>
		public static void Quit()
		{
			if (queue == null)
				return;
			Run(() => { while (Top != null) Close(Top); });
			queue.CompleteAdding();
			queue = null;
			OpenContextMenu = null;
		}

		internal static void Report(string line)
		{
			lock (events) events.Add(line);
		}

		/// <summary>The event lines reported since the last call, once the UI thread has done its pending work.</summary>
		public static List<string> NewEvents()
		{
			if (queue != null)
				Run(() => { });
			lock (events) { var n = events.Skip(eventsRead).ToList(); eventsRead = events.Count; return n; }
		}

		internal static void Post(Action a)
		{
			queue?.Add(() => { try { a(); } catch (Exception e) { Report("[crash] " + e); } });
		}

		/// <summary>Runs an action on the UI thread and waits for it.</summary>
		public static T Run<T>(Func<T> f)
		{
			if (Thread.CurrentThread == uiThread)
				return f();
			T result = default(T);
			Exception error = null;
			using (var done = new ManualResetEventSlim())
			{
				queue.Add(() => { try { result = f(); } catch (Exception e) { error = e; } finally { done.Set(); } });
				done.Wait();
			}
			if (error != null)
				throw new InvalidOperationException(error.Message, error);
			return result;
		}

		public static void Run(Action a) => Run(() => { a(); return 0; });

		/// <summary>Waits until two looks at the screen a quarter second apart agree (at most ten seconds).</summary>
		public static string Settle()
		{
			string last = null;
			var until = DateTime.Now.AddSeconds(10);
			while (true)
			{
				Thread.Sleep(250);
				string now = Screen();
				if (now == last || DateTime.Now > until)
					return now;
				last = now;
			}
		}

		/// <summary>Waits until the screen satisfies the condition (at most ten seconds) and returns it.</summary>
		public static string WaitFor(Func<string, bool> condition)
		{
			var until = DateTime.Now.AddSeconds(10);
			string now = Screen();
			while (!condition(now) && DateTime.Now < until)
			{
				Thread.Sleep(50);
				now = Screen();
			}
			return now;
		}

		internal static void Launch(Type type)
		{
			var activity = (Activity)Activator.CreateInstance(type);
			Activity below = Top;
			below?.OnPause();
			lock (Stack) Stack.Add(activity);
			// Android calls OnStart between OnCreate and OnResume; this stub never calls it.
			activity.OnCreate(null);
			activity.OnCreateOptionsMenu(activity.OptionsMenu);
			activity.OnResume();
			if (below != null && below.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true)
			{
				below.OnDestroy();
				lock (Stack) Stack.Remove(below);
			}
		}

		internal static void Close(Activity activity)
		{
			bool wasTop = activity == Top;
			if (wasTop)
				activity.OnPause();
			// Android calls OnStop between OnPause and OnDestroy; this stub never calls it, and a
			// covered activity below is only paused, never stopped.
			activity.OnDestroy();
			lock (Stack) Stack.Remove(activity);
			if (wasTop)
				Top?.OnResume();
		}

		static Activity Current => Top ?? throw new InvalidOperationException("the app is not running");

		static View ViewNamed(string id)
		{
			var view = Current.Content?.All().FirstOrDefault(v => v.IdName == id && v.Shown);
			return view ?? throw new InvalidOperationException("no view " + id + " on the screen");
		}

		/// <summary>Taps a view by its id.</summary>
		public static void Click(string id) => Run(() => ViewNamed(id).PerformClick());

		/// <summary>Taps row n of the list on the screen.</summary>
		public static void Item(int n) => Run(() => ((ListView)Current.Content.All().First(v => v is ListView && v.Shown)).PerformItemClick(n));

		/// <summary>Chooses entry n of a spinner.</summary>
		public static void Select(string id, int n) => Run(() => ((Spinner)ViewNamed(id)).SetSelection(n));

		/// <summary>Opens the options menu and lists the items shown.</summary>
		public static string Menu() => Run(() =>
		{
			Current.OnMenuOpened((int)WindowFeatures.ActionBar, Current.OptionsMenu);
			return Current.OptionsMenu.Describe("");
		});

		/// <summary>Chooses an item of the options menu by its id.</summary>
		public static void ChooseMenu(string id) => Run(() =>
		{
			Current.OnMenuOpened((int)WindowFeatures.ActionBar, Current.OptionsMenu);
			var item = Current.OptionsMenu.Find(id);
			if (item == null || !item.Visible)
				throw new InvalidOperationException("no menu item " + id);
			Current.OnOptionsItemSelected(item);
		});

		/// <summary>Chooses an item of the open context menu by its id.</summary>
		public static void ChooseContext(string id) => Run(() =>
		{
			var item = OpenContextMenu?.Find(id) ?? throw new InvalidOperationException("no context menu item " + id);
			OpenContextMenu = null;
			Current.OnContextItemSelected(item);
		});

		/// <summary>Taps Up (the action bar's home) where the activity shows it.</summary>
		public static void Up() => Run(() =>
		{
			if (!Current.ActionBar.HomeAsUp)
				throw new InvalidOperationException("no Up on this screen");
			Current.OnOptionsItemSelected(new MenuItem(global::Android.Resource.Id.Home, "Home", null));
		});

		/// <summary>The Back key: closes an open context menu, else the top activity.</summary>
		public static void Back() => Run(() =>
		{
			if (OpenContextMenu != null)
				OpenContextMenu = null;
			else
				Current.Finish();
		});

		/// <summary>What the screen shows: the title line, then a line per visible view with an id.</summary>
		public static string Screen() => Run(() =>
		{
			var top = Top;
			if (top == null)
				return "(the app is closed)";
			var text = new StringBuilder();
			text.AppendLine(string.Format("== {0}: {1} / {2} ==", top.GetType().Name, top.ActionBar.Title, top.ActionBar.Subtitle));
			if (top.Content != null)
				foreach (var view in top.Content.All().Where(v => v.Shown && v.IdName != null))
					foreach (var line in view.Describe())
						text.AppendLine(line);
			if (OpenContextMenu != null)
				text.Append("-- context menu --\n" + OpenContextMenu.Describe(""));
			return text.ToString().TrimEnd();
		});
	}
}
