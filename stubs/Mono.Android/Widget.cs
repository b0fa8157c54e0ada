// Stand-in for Android.Widget (Mono.Android): the widgets the app's layouts use, and toasts.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Views;
using PhoneStandIn;

namespace Android.Widget
{
	public enum ToastLength { Short, Long }

	public class Toast
	{
		string text;

		/// <summary>As on Android, a toast needs the UI thread's looper: another thread throws.</summary>
		public static Toast MakeText(Context context, string text, ToastLength duration) =>
			Phone.OnUiThread ? new Toast { text = text } : throw new InvalidOperationException("Can't toast on a thread that has not called Looper.prepare()");

		public void Show() => Phone.Report("[toast] " + text);
	}

	public class TextView : View
	{
		public enum BufferType { Normal, Spannable, Editable }

		public string Text { get; set; }

		/// <summary>
		/// The buffer type is ignored and the spans are dropped; only the plain text is kept,
		/// unlike Android.
		/// </summary>
		public void SetText(ISpanned text, BufferType type) => Text = text.ToString();

		/// <summary>
		/// Ignores the colour, whereas Android changes the text colour.
		/// </summary>
		public void SetTextColor(Color color) { }

		internal override IEnumerable<string> Describe() { yield return IdName + ": " + Text; }
	}

	public class Button : TextView { }

	public class ImageButton : View
	{
		internal override IEnumerable<string> Describe() { yield return IdName + ": (image)"; }
	}

	public abstract class CompoundButton : Button
	{
		public bool Checked { get; set; }

		internal override IEnumerable<string> Describe() { yield return IdName + ": " + (Checked ? "[x] " : "[ ] ") + Text; }
	}

	public class CheckBox : CompoundButton
	{
		internal override void PerformClick()
		{
			Checked = !Checked;
			base.PerformClick();
		}
	}

	public class RadioButton : CompoundButton
	{
		internal override void PerformClick()
		{
			if (Parent is RadioGroup group)
				foreach (var other in group.Children.OfType<RadioButton>())
					other.Checked = false;
			Checked = true;
			base.PerformClick();
		}
	}

	public class RadioGroup : ViewGroup { }

	public abstract class BaseAdapter : Java.Lang.Object
	{
		public abstract Java.Lang.Object GetItem(int position);
		public abstract long GetItemId(int position);
		public abstract int Count { get; }
		public abstract View GetView(int position, View convertView, ViewGroup parent);
	}

	public class ArrayAdapter<T> : BaseAdapter
	{
		readonly List<T> items;

		/// <summary>
		/// The context and the layout id are ignored; Android inflates rows from that layout.
		/// </summary>
		public ArrayAdapter(Context context, int textViewResourceId, IList<T> objects) => items = objects.ToList();

		/// <summary>
		/// Empty here; Android uses this layout for the drop-down rows.
		/// </summary>
		public void SetDropDownViewResource(int resource) { }

		public int GetPosition(T item) => items.IndexOf(item);

		public override Java.Lang.Object GetItem(int position) => new Java.Lang.Object(items[position]);

		public override long GetItemId(int position) => position;

		public override int Count => items.Count;

		/// <summary>
		/// A bare TextView holding ToString of the item, with no layout inflated and convertView
		/// never reused, unlike Android.
		/// </summary>
		public override View GetView(int position, View convertView, ViewGroup parent) => new TextView { Text = items[position].ToString() };
	}

	public abstract class AdapterView : ViewGroup
	{
		public class ItemClickEventArgs : EventArgs
		{
			internal ItemClickEventArgs(int position) => Position = position;
			public int Position { get; }
		}

		public class ItemLongClickEventArgs : EventArgs
		{
			internal ItemLongClickEventArgs(int position) => Position = position;
			public int Position { get; }
		}

		public class ItemSelectedEventArgs : EventArgs
		{
			internal ItemSelectedEventArgs(int position) => Position = position;
			public int Position { get; }
		}
	}

	public class ListView : AdapterView
	{
		public BaseAdapter Adapter { get; set; }

		public int Count => Adapter?.Count ?? 0;

		public event EventHandler<ItemClickEventArgs> ItemClick;
		/// <summary>
		/// Nothing here ever raises this event, whereas Android raises it on a long press of a row.
		/// </summary>
		public event EventHandler<ItemLongClickEventArgs> ItemLongClick;

		internal void PerformItemClick(int position)
		{
			if (position < 0 || position >= Count)
				throw new InvalidOperationException("the list has no row " + position);
			ItemClick?.Invoke(this, new ItemClickEventArgs(position));
		}

		/// <summary>A line per row: the texts of its views, as the row shows them.</summary>
		internal override IEnumerable<string> Describe()
		{
			for (int i = 0; i < Count; i++)
			{
				var row = Adapter.GetView(i, null, this);
				var texts = row.All().Where(v => v.Shown).OfType<TextView>().Select(t => t.Text).Where(t => !string.IsNullOrEmpty(t));
				yield return string.Format("{0}[{1}]: {2}", IdName, i, string.Join(" | ", texts));
			}
		}
	}

	public class Spinner : AdapterView
	{
		BaseAdapter adapter;
		int selected = -1, reported = -1;

		public string Prompt { get; set; }

		public event EventHandler<ItemSelectedEventArgs> ItemSelected;

		/// <summary>Setting the adapter selects its first entry, as Android does.</summary>
		public BaseAdapter Adapter
		{
			get { return adapter; }
			set
			{
				adapter = value;
				reported = -1;
				Select(value != null && value.Count > 0 ? 0 : -1);
			}
		}

		public void SetSelection(int position)
		{
			if (adapter != null && position >= 0 && position < adapter.Count)
				Select(position);
		}

		/// <summary>ItemSelected comes after the current work on the UI thread, once for a changed selection.</summary>
		void Select(int position)
		{
			selected = position;
			Phone.Post(() =>
			{
				if (selected >= 0 && selected != reported)
				{
					reported = selected;
					ItemSelected?.Invoke(this, new ItemSelectedEventArgs(selected));
				}
			});
		}

		public Java.Lang.Object GetItemAtPosition(int position) => adapter.GetItem(position);

		internal override IEnumerable<string> Describe()
		{
			var entries = Enumerable.Range(0, adapter?.Count ?? 0).Select(i => i == selected ? "*" + adapter.GetItem(i) + "*" : adapter.GetItem(i).ToString());
			yield return IdName + ": " + string.Join(" | ", entries);
		}
	}
}
