// Stand-in for Android's resource system: finds the name of a resource id in the app's Resource
// class and reads the layout, menu and string XML that the app ships in Resources/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Views;
using Android.Widget;

namespace PhoneStandIn
{
	internal static class Res
	{
		static readonly XNamespace android = "http://schemas.android.com/apk/res/android";
		static Dictionary<string, string> strings;
		static int groups;

		static string Folder => Path.Combine(AppContext.BaseDirectory, "Resources");

		static FieldInfo[] Fields(string kind) => Phone.ResourceType.GetNestedType(kind)?.GetFields() ?? new FieldInfo[0];

		internal static string Name(string kind, int id) =>
			Fields(kind).FirstOrDefault(f => (int)f.GetValue(null) == id)?.Name ?? throw new InvalidOperationException(string.Format("no {0} resource 0x{1:x}", kind, id));

		internal static int Id(string kind, string name) =>
			(int)(Fields(kind).FirstOrDefault(f => f.Name == name) ?? throw new InvalidOperationException(string.Format("no {0} resource {1}", kind, name))).GetValue(null);

		static XElement Load(string kind, int id) => XDocument.Load(Path.Combine(Folder, kind.ToLower(), Name(kind, id) + ".xml")).Root;

		internal static string String(int id) => String(Name("String", id));

		static string String(string name)
		{
			if (strings == null)
				strings = Directory.GetFiles(Path.Combine(Folder, "values"), "*.xml").SelectMany(f => XDocument.Load(f).Root.Elements("string"))
					.ToDictionary(e => (string)e.Attribute("name"), e => e.Value);
			return strings.TryGetValue(name, out var s) ? s : throw new InvalidOperationException("no string resource " + name);
		}

		static string Attr(XElement e, string name) => (string)e.Attribute(android + name);

		static string Text(string value) => value != null && value.StartsWith("@string/") ? String(value.Substring(8)) : value;

		static int? IdOf(XElement e)
		{
			string id = Attr(e, "id");
			return id == null ? (int?)null : Id("Id", id.Substring(id.IndexOf('/') + 1));
		}

		internal static View Inflate(int layout)
		{
			return Build(Load("Layout", layout));
		}

		static View Build(XElement e)
		{
			View view;
			switch (e.Name.LocalName)
			{
				case "TextView": view = new TextView(); break;
				case "Button": view = new Button(); break;
				case "ImageButton": view = new ImageButton(); break;
				case "CheckBox": view = new CheckBox(); break;
				case "RadioButton": view = new RadioButton(); break;
				case "RadioGroup": view = new RadioGroup(); break;
				case "Spinner": view = new Spinner(); break;
				case "ListView": view = new ListView(); break;
				case "WebView": view = new Android.Webkit.WebView(); break;
				// All of these containers become a plain ViewGroup that keeps its children in
				// order; none of them lays out or scrolls.
				case "LinearLayout": case "RelativeLayout": case "ScrollView": case "FrameLayout": view = new ViewGroup(); break;
				default: throw new InvalidOperationException("the stand-in has no view " + e.Name.LocalName);
			}
			if (IdOf(e) is int id)
			{
				view.Id = id;
				view.IdName = Name("Id", id);
			}
			if (view is TextView text)
				text.Text = Text(Attr(e, "text")) ?? "";
			if (view is CompoundButton button)
				button.Checked = Attr(e, "checked") == "true";
			switch (Attr(e, "visibility"))
			{
				case "invisible": view.Visibility = ViewStates.Invisible; break;
				case "gone": view.Visibility = ViewStates.Gone; break;
			}
			if (view is ViewGroup group)
				foreach (var child in e.Elements())
					group.Add(Build(child));
			return view;
		}

		internal static void InflateMenu(int menu, Menu into) => FillMenu(Load("Menu", menu), into, 0);

		static void FillMenu(XElement e, Menu into, int group)
		{
			foreach (var child in e.Elements())
			{
				if (child.Name.LocalName == "group")
				{
					// Only a group with checkableBehavior single gets a group id. Under a group
					// marked all, which Android makes checkable, an item stays uncheckable here
					// unless the item sets checkable itself.
					FillMenu(child, into, Attr(child, "checkableBehavior") == "single" ? ++groups : 0);
					continue;
				}
				var sub = child.Element("menu") != null ? new Menu() : null;
				var item = new MenuItem(IdOf(child) ?? 0, Text(Attr(child, "title")), sub)
				{
					GroupId = group,
					Owner = into,
					Checkable = group != 0 || Attr(child, "checkable") == "true",
					Visible = Attr(child, "visible") != "false"
				};
				into.Items.Add(item);
				if (sub != null)
					FillMenu(child.Element("menu"), sub, 0);
			}
		}
	}
}
