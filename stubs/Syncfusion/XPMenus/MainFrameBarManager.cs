// Stand-in for Syncfusion's XPMenus MainFrameBarManager, Bar and BarStyle: the bars of a form, each
// shown as a Windows Forms MenuStrip docked at the top of the form once the manager's
// initialisation ends.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools.XPMenus
{
	[Flags]
	public enum BarStyle
	{
		AllowQuickCustomizing = 1,
		IsMainMenu = 2,
		RotateWhenVertical = 4,
		Visible = 8
	}

	/// <summary>
	/// Holds the bars of a form and every item they use.
	/// </summary>
	public class MainFrameBarManager : Component, ISupportInitialize
	{
		private readonly BarItems _items = new BarItems();
		private readonly List<Bar> _bars = new List<Bar>();

		public MainFrameBarManager(IContainer container, Form form)
		{
			container.Add(this);
			Form = form;
		}

		/// <summary>
		/// Every item that the bars may show.
		/// </summary>
		public BarItems Items
		{
			get { return _items; }
		}

		public List<Bar> Bars
		{
			get { return _bars; }
		}

		public Form Form { get; set; }

		/// <summary>
		/// Saved bar positions, in the maker's own format; kept, not read.
		/// </summary>
		public MemoryStream BarPositionInfo { get; set; }

		public string CurrentBaseFormType { get; set; }

		public ImageList ImageList { get; set; }

		public ImageList LargeImageList { get; set; }

		public bool ResetCustomization { get; set; }

		void ISupportInitialize.BeginInit()
		{
		}

		/// <summary>
		/// Shows the bars on the form.
		/// </summary>
		void ISupportInitialize.EndInit()
		{
			foreach (Bar bar in _bars)
			{
				bar.Show(Form);
			}
		}
	}

	/// <summary>
	/// A menu bar, shown on its manager's form with one entry for each of its items.
	/// </summary>
	public class Bar
	{
		private readonly BarItems _items = new BarItems();
		private MenuStrip _strip;

		public Bar(MainFrameBarManager manager, string name)
		{
			Manager = manager;
			BarName = name;
			_items.Changed += delegate
			{
				Rebuild();
			};
		}

		public BarItems Items
		{
			get { return _items; }
		}

		public string BarName { get; set; }

		public BarStyle BarStyle { get; set; }

		public MainFrameBarManager Manager { get; set; }

		internal void Show(Form form)
		{
			if (_strip != null || form == null)
			{
				return;
			}
			_strip = new MenuStrip();
			_strip.Name = BarName;
			_strip.Visible = (BarStyle & BarStyle.Visible) != 0;
			form.Controls.Add(_strip);
			if ((BarStyle & BarStyle.IsMainMenu) != 0)
			{
				form.MainMenuStrip = _strip;
			}
			Rebuild();
		}

		private void Rebuild()
		{
			if (_strip == null)
			{
				return;
			}
			_strip.Items.Clear();
			foreach (BarItem item in _items)
			{
				_strip.Items.Add(item.CreateMenuItem());
			}
		}
	}
}
