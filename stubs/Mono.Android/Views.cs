// Stand-in for Android.Views (Mono.Android): views, menus and their inflaters, read from the app's XML.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using PhoneStandIn;

namespace Android.Views
{
	public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

	public enum WindowFeatures { ActionBar = 8 }

	public interface IMenuItem
	{
		int ItemId { get; }
		IMenuItem SetVisible(bool visible);
		IMenuItem SetChecked(bool @checked);
	}

	public interface IMenu
	{
		IMenuItem FindItem(int id);
	}

	public interface IContextMenu : IMenu { }

	public interface IContextMenuContextMenuInfo { }

	public class View : Java.Lang.Object
	{
		internal string IdName;
		internal ViewGroup Parent;
		internal Activity ContextMenuOwner;

		public int Id { get; set; }
		public ViewStates Visibility { get; set; }
		public event EventHandler Click;

		internal virtual void PerformClick() => Click?.Invoke(this, EventArgs.Empty);

		public T FindViewById<T>(int id) where T : View => (T)All().FirstOrDefault(v => v.Id == id);

		/// <summary>Opens the context menu of an activity that registered this view.</summary>
		public bool ShowContextMenu()
		{
			if (ContextMenuOwner == null)
				return false;
			var menu = new Menu();
			ContextMenuOwner.OnCreateContextMenu(menu, this, null);
			Phone.OpenContextMenu = menu;
			return true;
		}

		internal IEnumerable<View> All() => new[] { this }.Concat(this is ViewGroup g ? g.Children.SelectMany(c => c.All()) : Enumerable.Empty<View>());

		internal bool Shown => Visibility == ViewStates.Visible && (Parent == null || Parent.Shown);

		internal virtual IEnumerable<string> Describe() { yield return IdName + ":"; }
	}

	public class ViewGroup : View
	{
		internal readonly List<View> Children = new List<View>();

		internal void Add(View child)
		{
			child.Parent = this;
			Children.Add(child);
		}

		internal override IEnumerable<string> Describe() => Enumerable.Empty<string>();
	}

	public class LayoutInflater
	{
		/// <summary>
		/// Returns the inflated view even when it is attached, while Android returns the root in
		/// that case. The root gives no layout parameters when it is not attached.
		/// </summary>
		public View Inflate(int resource, ViewGroup root, bool attachToRoot)
		{
			var view = Res.Inflate(resource);
			if (attachToRoot)
				root.Add(view);
			return view;
		}
	}

	public class MenuInflater
	{
		/// <summary>
		/// The context is ignored.
		/// </summary>
		public MenuInflater(Context context) { }

		public void Inflate(int menuRes, IMenu menu) => Res.InflateMenu(menuRes, (Menu)menu);
	}
}

namespace PhoneStandIn
{
	internal class Menu : Android.Views.IContextMenu
	{
		internal readonly List<MenuItem> Items = new List<MenuItem>();

		IEnumerable<MenuItem> All => Items.SelectMany(i => new[] { i }.Concat(i.SubMenu?.All ?? Enumerable.Empty<MenuItem>()));

		public Android.Views.IMenuItem FindItem(int id) => All.FirstOrDefault(i => i.ItemId == id);

		internal MenuItem Find(string idName) => All.FirstOrDefault(i => i.ItemId != 0 && Res.Name("Id", i.ItemId) == idName);

		internal string Describe(string indent) => string.Concat(Items.Where(i => i.Visible).Select(i =>
			string.Format("{0}{1}{2}{3}\n", indent, i.ItemId == 0 ? "" : Res.Name("Id", i.ItemId) + ": ", i.Checkable ? (i.Checked ? "[x] " : "[ ] ") : "", i.Title)
			+ i.SubMenu?.Describe(indent + "  ")));
	}

	internal class MenuItem : Android.Views.IMenuItem
	{
		internal string Title;
		internal Menu SubMenu, Owner;
		internal int GroupId;
		internal bool Checkable, Checked, Visible = true;

		internal MenuItem(int id, string title, Menu subMenu)
		{
			ItemId = id;
			Title = title;
			SubMenu = subMenu;
		}

		public int ItemId { get; }

		public Android.Views.IMenuItem SetVisible(bool visible)
		{
			Visible = visible;
			return this;
		}

		public Android.Views.IMenuItem SetChecked(bool @checked)
		{
			if (@checked && GroupId != 0)
				foreach (var other in Owner.Items.Where(i => i.GroupId == GroupId))
					other.Checked = false;
			Checked = @checked;
			return this;
		}
	}
}
