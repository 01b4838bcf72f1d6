// Stand-in for Syncfusion's DockingManager, DockVisibilityChangedEventHandler and
// DockVisibilityChangedEventArgs: the controls given to it become captioned panels docked on the
// sides of the host form (Windows Forms panels and splitters), or floating tool windows, or MDI
// child windows; which panels are shown, and where, is saved through an AppStateSerializer.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Syncfusion.Runtime.Serialization;

namespace Syncfusion.Windows.Forms.Tools
{
	public delegate void DockVisibilityChangedEventHandler(object sender, DockVisibilityChangedEventArgs arg);

	public class DockVisibilityChangedEventArgs : EventArgs
	{
		private readonly Control _control;

		public DockVisibilityChangedEventArgs(Control control)
		{
			_control = control;
		}

		/// <summary>
		/// The control whose panel was shown or hidden.
		/// </summary>
		public Control Control
		{
			get { return _control; }
		}
	}

	/// <summary>
	/// Docks controls on the host form. The layout the form was built with is read from the sizes
	/// its designer gave the controls: a control at least half as wide as the form docks at the
	/// bottom; of the narrower ones, those as wide as the first dock on the left, the others on
	/// the right; panels on one side share it evenly.
	/// </summary>
	public class DockingManager : Component, ISupportInitialize
	{
		private enum Place
		{
			Docked,
			Floating,
			MdiChild
		}

		/// <summary>
		/// A docked control with its caption, which names it and holds the button that hides it.
		/// </summary>
		private sealed class DockPanel : Panel, IMessageFilter
		{
			private const int WM_LBUTTONDOWN = 0x0201;
			private const int WM_RBUTTONDOWN = 0x0204;

			internal readonly Control Content;
			internal readonly Label Caption = new Label();
			internal readonly Panel Body = new Panel();
			internal Size DesignSize { get; set; }
			internal DockStyle Side;
			internal Place Place;
			internal bool Shown = true;
			internal Form Window;

			internal DockPanel(DockingManager manager, Control content)
			{
				Content = content;
				Body.Dock = DockStyle.Fill;
				Caption.Dock = DockStyle.Top;
				Caption.Height = 18;
				Caption.BackColor = SystemColors.ActiveCaption;
				Caption.ForeColor = SystemColors.ActiveCaptionText;
				Label close = new Label();
				close.Text = "x";
				close.TextAlign = ContentAlignment.MiddleCenter;
				close.Dock = DockStyle.Right;
				close.Width = 18;
				close.Click += delegate
				{
					manager.SetShown(this, false);
				};
				Caption.Controls.Add(close);
				Controls.Add(Body);
				Controls.Add(Caption);
				Disposed += delegate
				{
					Application.RemoveMessageFilter(this);
				};
			}

			/// <summary>
			/// A press on a control of the panel gives it the keyboard before the control handles
			/// the press, as a click on a docked window does, also while no control of the host
			/// form has it (after a dialog closed).
			/// </summary>
			public bool PreFilterMessage(ref Message m)
			{
				Control pressed = m.Msg == WM_LBUTTONDOWN || m.Msg == WM_RBUTTONDOWN ? Control.FromHandle(m.HWnd) : null;
				if (pressed != null && (pressed == Content || Content.Contains(pressed)))
				{
					// A part that hands the keyboard on, as a list's items do, or that Mono still
					// counts as holding it, leaves it to the control it is part of.
					for (Control part = pressed; !part.ContainsFocus; part = part.Parent)
					{
						if (part.CanSelect)
						{
							part.Focus();
						}
						if (part == Content)
						{
							break;
						}
					}
				}
				return false;
			}
		}

		private readonly List<DockPanel> _panels = new List<DockPanel>();
		private readonly Dictionary<DockStyle, Panel> _sites = new Dictionary<DockStyle, Panel>();
		private bool _initializing;

		public DockingManager(IContainer container)
		{
			container.Add(this);
		}

		/// <summary>
		/// The designer's layout in the maker's own format; kept, not read.
		/// </summary>
		public MemoryStream DockLayoutStream { get; set; }

		public Form HostForm { get; set; }

		/// <summary>
		/// Raised when a panel is shown or hidden, by a call or by its close button.
		/// </summary>
		public event DockVisibilityChangedEventHandler DockVisibilityChanged;

		void ISupportInitialize.BeginInit()
		{
			_initializing = true;
		}

		/// <summary>
		/// Docks the controls given so far, in the layout the form was built with.
		/// </summary>
		void ISupportInitialize.EndInit()
		{
			_initializing = false;
			foreach (DockPanel panel in _panels)
			{
				Prepare(panel);
			}
			LoadDesignerDockState();
		}

		/// <summary>
		/// Makes the control a docked panel. The callers only ever enable docking.
		/// </summary>
		public void SetEnableDocking(Control control, bool enable)
		{
			if (enable && Find(control) == null)
			{
				DockPanel panel = new DockPanel(this, control);
				_panels.Add(panel);
				if (!_initializing && HostForm != null)
				{
					Prepare(panel);
					Arrange(panel);
				}
			}
		}

		public void SetDockLabel(Control control, string label)
		{
			DockPanel panel = Find(control);
			panel.Caption.Text = label;
			if (panel.Window != null)
			{
				panel.Window.Text = label;
			}
		}

		public void SetDockVisibility(Control control, bool visible)
		{
			SetShown(Find(control), visible);
		}

		/// <summary>
		/// Gives the control's window, or the control itself when docked, the focus.
		/// </summary>
		public void ActivateControl(Control control)
		{
			DockPanel panel = Find(control);
			if (panel.Window != null)
			{
				panel.Window.Activate();
			}
			else
			{
				control.Focus();
			}
		}

		/// <summary>
		/// Shows the control as an MDI child window of the host form, or docks it again.
		/// </summary>
		public void SetAsMDIChild(Control control, bool mdiChild)
		{
			DockPanel panel = Find(control);
			panel.Place = mdiChild ? Place.MdiChild : Place.Docked;
			Arrange(panel);
		}

		/// <summary>
		/// Shows the control in a floating tool window, or docks it again.
		/// </summary>
		public void SetFloatOnly(Control control, bool floatOnly)
		{
			DockPanel panel = Find(control);
			panel.Place = floatOnly ? Place.Floating : Place.Docked;
			Arrange(panel);
		}

		/// <summary>
		/// Docks every panel where the form was built to have it, and shows it.
		/// </summary>
		public void LoadDesignerDockState()
		{
			foreach (DockPanel panel in _panels)
			{
				panel.Place = Place.Docked;
				Arrange(panel);
				SetShown(panel, true);
			}
		}

		/// <summary>
		/// Stores, for each panel, where it is and whether it is shown.
		/// </summary>
		public void SaveDockState(AppStateSerializer serializer)
		{
			foreach (DockPanel panel in _panels)
			{
				serializer[StateKey(panel)] = panel.Place + "," + panel.Shown;
			}
		}

		/// <summary>
		/// Puts back the panels that the serializer holds a state for; false when it holds none.
		/// </summary>
		public bool LoadDockState(AppStateSerializer serializer)
		{
			bool found = false;
			foreach (DockPanel panel in _panels)
			{
				string state = serializer[StateKey(panel)];
				if (state != null)
				{
					string[] parts = state.Split(',');
					panel.Place = (Place)Enum.Parse(typeof(Place), parts[0]);
					Arrange(panel);
					SetShown(panel, bool.Parse(parts[1]));
					found = true;
				}
			}
			return found;
		}

		private static string StateKey(DockPanel panel)
		{
			return "DockingManager." + panel.Content.Name;
		}

		private DockPanel Find(Control control)
		{
			return _panels.Find(delegate(DockPanel panel) { return panel.Content == control; });
		}

		/// <summary>
		/// Takes the control's designer size, puts it in its panel and picks the panel's side.
		/// </summary>
		private void Prepare(DockPanel panel)
		{
			panel.DesignSize = panel.Content.Size;
			panel.Content.Dock = DockStyle.Fill;
			panel.Body.Controls.Add(panel.Content);
			Application.AddMessageFilter(panel);
			panel.Side = DockStyle.Bottom;
			if (panel.DesignSize.Width * 2 < HostForm.ClientSize.Width)
			{
				DockPanel left = _panels.Find(delegate(DockPanel other) { return other.Side == DockStyle.Left; });
				panel.Side = left == null || left.DesignSize.Width == panel.DesignSize.Width ? DockStyle.Left : DockStyle.Right;
			}
			Panel site;
			if (!_sites.TryGetValue(panel.Side, out site))
			{
				site = new Panel();
				site.Dock = panel.Side;
				site.Size = Size.Empty;
				site.Layout += LayoutSite;
				Splitter splitter = new Splitter();
				splitter.Dock = panel.Side;
				site.Tag = splitter;
				TabbedMDIManager.AddToMdiHost(HostForm, site);
				TabbedMDIManager.AddToMdiHost(HostForm, splitter);
				_sites[panel.Side] = site;
			}
			if (panel.Side == DockStyle.Bottom)
			{
				site.Height = Math.Max(site.Height, panel.DesignSize.Height + panel.Caption.Height);
			}
			else
			{
				site.Width = Math.Max(site.Width, panel.DesignSize.Width);
			}
		}

		/// <summary>
		/// Puts the panel in its place: its side of the host form, or its own window.
		/// </summary>
		private void Arrange(DockPanel panel)
		{
			Form oldWindow = panel.Window;
			bool mdiChild = panel.Place == Place.MdiChild;
			panel.Caption.Visible = panel.Place == Place.Docked;
			if (panel.Place == Place.Docked)
			{
				panel.Window = null;
				panel.Dock = DockStyle.None;
				panel.Parent = _sites[panel.Side];
				panel.Visible = panel.Shown;
			}
			else
			{
				if (oldWindow == null || oldWindow.IsMdiChild != mdiChild)
				{
					panel.Window = NewWindow(panel, mdiChild);
				}
				panel.Dock = DockStyle.Fill;
				panel.Parent = panel.Window;
				panel.Visible = true;
				panel.Window.Visible = panel.Shown;
			}
			if (oldWindow != null && oldWindow != panel.Window)
			{
				oldWindow.Dispose();
			}
			UpdateSites();
		}

		private Form NewWindow(DockPanel panel, bool mdiChild)
		{
			Form window = new Form();
			window.Text = panel.Caption.Text;
			window.ShowInTaskbar = false;
			window.ClientSize = panel.DesignSize;
			if (mdiChild)
			{
				window.MdiParent = HostForm;
			}
			else
			{
				window.FormBorderStyle = FormBorderStyle.SizableToolWindow;
				window.Owner = HostForm;
			}
			// Closing the window hides the panel; the window stays for the next time it is shown.
			window.FormClosing += delegate(object sender, FormClosingEventArgs e)
			{
				if (e.CloseReason == CloseReason.UserClosing)
				{
					e.Cancel = true;
					SetShown(panel, false);
				}
			};
			return window;
		}

		private void SetShown(DockPanel panel, bool shown)
		{
			if (panel.Shown == shown)
			{
				return;
			}
			panel.Shown = shown;
			if (panel.Window != null)
			{
				panel.Window.Visible = shown;
			}
			else
			{
				panel.Visible = shown;
			}
			UpdateSites();
			if (DockVisibilityChanged != null)
			{
				DockVisibilityChanged(this, new DockVisibilityChangedEventArgs(panel.Content));
			}
		}

		/// <summary>
		/// Shows a side, with its splitter, only while it holds a shown panel.
		/// </summary>
		private void UpdateSites()
		{
			foreach (Panel site in _sites.Values)
			{
				bool used = _panels.Exists(delegate(DockPanel panel)
				{
					return panel.Parent == site && panel.Shown;
				});
				site.Visible = used;
				((Splitter)site.Tag).Visible = used;
				site.PerformLayout();
			}
		}

		/// <summary>
		/// Shares a side among its shown panels: one above the other on the left and right, side
		/// by side at the bottom.
		/// </summary>
		private void LayoutSite(object sender, LayoutEventArgs e)
		{
			Panel site = (Panel)sender;
			List<DockPanel> shown = _panels.FindAll(delegate(DockPanel panel)
			{
				return panel.Parent == site && panel.Shown;
			});
			Size area = site.ClientSize;
			bool across = site.Dock == DockStyle.Bottom;
			int length = across ? area.Width : area.Height;
			for (int i = 0; i < shown.Count; i++)
			{
				int from = length * i / shown.Count;
				int to = length * (i + 1) / shown.Count;
				shown[i].Bounds = across ? new Rectangle(from, 0, to - from, area.Height) : new Rectangle(0, from, area.Width, to - from);
			}
		}
	}
}
