// Stand-in for Syncfusion's XPMenus BarItem, ParentBarItem and BarItems: the menu entries the Editor
// builds, shown through Windows Forms ToolStrip menus. An item may stand in several menus at once
// (the Editor shares one "-" separator), so each menu is built afresh from the items when it opens.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools.XPMenus
{
	/// <summary>
	/// A menu entry: text with '&amp;' marking its access key, or "-" for a separator.
	/// </summary>
	public class BarItem
	{
		public BarItem() : this("")
		{
		}

		public BarItem(string text)
		{
			Text = text;
			Enabled = true;
			ImageIndex = -1;
		}

		public string Text { get; set; }

		public bool Enabled { get; set; }

		public bool Checked { get; set; }

		public object Tag { get; set; }

		/// <summary>
		/// Shown beside the text; the form that owns the menu dispatches the keys itself.
		/// </summary>
		public Shortcut Shortcut { get; set; }

		public int ImageIndex { get; set; }

		public ImageList ImageList { get; set; }

		/// <summary>
		/// BarItems.FindItem matches on it when given a category of 0 or more.
		/// </summary>
		public int CategoryIndex { get; set; }

		public string ID { get; set; }

		public event EventHandler Click;

		/// <summary>
		/// Builds the menu entry that shows this item as it is now.
		/// </summary>
		internal virtual ToolStripItem CreateMenuItem()
		{
			if (Text == "-")
			{
				return new ToolStripSeparator();
			}
			ToolStripMenuItem item = new ToolStripMenuItem(Text);
			item.Enabled = Enabled;
			item.Checked = Checked;
			if (Shortcut != Shortcut.None)
			{
				item.ShortcutKeyDisplayString = TypeDescriptor.GetConverter(typeof(Keys)).ConvertToString((Keys)Shortcut);
			}
			if (ImageList != null && ImageIndex >= 0 && ImageIndex < ImageList.Images.Count)
			{
				item.Image = ImageList.Images[ImageIndex];
			}
			item.Click += delegate
			{
				if (Click != null)
				{
					Click(this, EventArgs.Empty);
				}
			};
			return item;
		}
	}

	/// <summary>
	/// A menu entry that opens a submenu of its Items. BeforePopup, then Popup, are raised before
	/// the submenu is built and shown, so their handlers may change the items.
	/// </summary>
	public class ParentBarItem : BarItem
	{
		private readonly BarItems _items = new BarItems();
		private readonly List<int> _separatorIndices = new List<int>();

		public ParentBarItem()
		{
		}

		public ParentBarItem(string text) : base(text)
		{
		}

		public BarItems Items
		{
			get { return _items; }
		}

		/// <summary>
		/// Indexes of the items that a separator line precedes.
		/// </summary>
		public List<int> SeparatorIndices
		{
			get { return _separatorIndices; }
		}

		public event EventHandler Popup;

		public event CancelEventHandler BeforePopup;

		internal override ToolStripItem CreateMenuItem()
		{
			ToolStripMenuItem item = (ToolStripMenuItem)base.CreateMenuItem();
			FillMenu(item.DropDownItems);
			item.DropDown.Opening += delegate(object sender, CancelEventArgs e)
			{
				e.Cancel = !OpenMenu(item.DropDownItems);
			};
			return item;
		}

		/// <summary>
		/// Raises BeforePopup and Popup, then rebuilds the submenu in the given collection.
		/// Returns false when a BeforePopup handler cancels.
		/// </summary>
		internal bool OpenMenu(ToolStripItemCollection menu)
		{
			CancelEventArgs args = new CancelEventArgs();
			if (BeforePopup != null)
			{
				BeforePopup(this, args);
			}
			if (args.Cancel)
			{
				return false;
			}
			if (Popup != null)
			{
				Popup(this, EventArgs.Empty);
			}
			FillMenu(menu);
			return true;
		}

		internal void FillMenu(ToolStripItemCollection menu)
		{
			menu.Clear();
			for (int i = 0; i < _items.Count; i++)
			{
				if (i > 0 && _separatorIndices.Contains(i))
				{
					menu.Add(new ToolStripSeparator());
				}
				menu.Add(_items[i].CreateMenuItem());
			}
		}
	}

	/// <summary>
	/// An ordered list of bar items.
	/// </summary>
	public class BarItems : IEnumerable
	{
		private readonly ArrayList _list = new ArrayList();

		/// <summary>
		/// Raised when items are added or removed, so that a shown menu bar rebuilds.
		/// </summary>
		internal event EventHandler Changed;

		public int Count
		{
			get { return _list.Count; }
		}

		public BarItem this[int index]
		{
			get { return (BarItem)_list[index]; }
		}

		public void Add(BarItem item)
		{
			_list.Add(item);
			OnChanged();
		}

		public void AddRange(BarItem[] items)
		{
			_list.AddRange(items);
			OnChanged();
		}

		public void AddRange(BarItems items)
		{
			_list.AddRange(items._list);
			OnChanged();
		}

		public void Remove(BarItem item)
		{
			_list.Remove(item);
			OnChanged();
		}

		public void Clear()
		{
			_list.Clear();
			OnChanged();
		}

		/// <summary>
		/// The first item with the given text (compared as written, '&amp;' included) and, unless
		/// the category is negative, in the given category; null when there is none.
		/// </summary>
		public BarItem FindItem(string text, int categoryIndex)
		{
			foreach (BarItem item in _list)
			{
				if (item.Text == text && (categoryIndex < 0 || item.CategoryIndex == categoryIndex))
				{
					return item;
				}
			}
			return null;
		}

		public IEnumerator GetEnumerator()
		{
			return _list.GetEnumerator();
		}

		private void OnChanged()
		{
			if (Changed != null)
			{
				Changed(this, EventArgs.Empty);
			}
		}
	}
}
