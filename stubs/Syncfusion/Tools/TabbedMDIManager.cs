// Stand-in for Syncfusion's TabbedMDIManager: a row of tabs above the MDI area of a form, one tab for
// each MDI child, built on a Windows Forms TabControl; choosing a tab activates its window.
using System;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
	public class TabbedMDIManager
	{
		private Form _form;
		private TabControl _tabs;

		/// <summary>
		/// Kept; the tabs show the windows' titles only.
		/// </summary>
		public bool UseIconsInTabs { get; set; }

		public Form[] MdiChildren
		{
			get { return _form == null ? new Form[0] : _form.MdiChildren; }
		}

		/// <summary>
		/// Shows the MDI children of the form as tabs, those it has and those it gets.
		/// </summary>
		public void AttachToMdiContainer(Form form)
		{
			_form = form;
			_tabs = new TabControl();
			_tabs.Dock = DockStyle.Top;
			_tabs.Visible = false;
			AddToMdiHost(form, _tabs);
			MdiClient client = FindMdiClient(form);
			// The MDI area may hold controls of its own, such as scroll bars: only forms get tabs.
			client.ControlAdded += delegate(object sender, ControlEventArgs e)
			{
				if (e.Control is Form)
				{
					Track((Form)e.Control);
				}
			};
			client.ControlRemoved += delegate(object sender, ControlEventArgs e)
			{
				if (e.Control is Form)
				{
					ShowTab((Form)e.Control, false);
				}
			};
			foreach (Form child in form.MdiChildren)
			{
				Track(child);
			}
			form.MdiChildActivate += delegate
			{
				TabPage page = FindTab(form.ActiveMdiChild);
				if (page != null)
				{
					_tabs.SelectedTab = page;
				}
			};
			_tabs.SelectedIndexChanged += delegate
			{
				Form child = _tabs.SelectedTab == null ? null : (Form)_tabs.SelectedTab.Tag;
				if (child != null && child != form.ActiveMdiChild)
				{
					child.Activate();
				}
			};
		}

		/// <summary>
		/// Gives the child a tab while it is shown, titled as the window is, and fills the MDI area
		/// with it.
		/// </summary>
		private void Track(Form child)
		{
			child.WindowState = FormWindowState.Maximized;
			child.VisibleChanged += delegate
			{
				ShowTab(child, child.Visible);
			};
			child.TextChanged += delegate
			{
				TabPage page = FindTab(child);
				if (page != null)
				{
					page.Text = child.Text;
				}
			};
			ShowTab(child, child.Visible);
		}

		private void ShowTab(Form child, bool shown)
		{
			TabPage page = FindTab(child);
			if (shown && page == null)
			{
				page = new TabPage(child.Text);
				page.Tag = child;
				_tabs.TabPages.Add(page);
				// Only the row of tabs shows, as high as a tab, however the tabs scroll: the
				// windows fill the MDI area below.
				_tabs.Height = _tabs.ItemSize.Height + 2;
			}
			else if (!shown && page != null)
			{
				_tabs.TabPages.Remove(page);
			}
			_tabs.Visible = _tabs.TabCount > 0;
		}

		private TabPage FindTab(Form child)
		{
			foreach (TabPage page in _tabs.TabPages)
			{
				if (page.Tag == child)
				{
					return page;
				}
			}
			return null;
		}

		internal static MdiClient FindMdiClient(Form form)
		{
			foreach (Control control in form.Controls)
			{
				if (control is MdiClient)
				{
					return (MdiClient)control;
				}
			}
			return null;
		}

		/// <summary>
		/// Docks a control on the form after the bars and panels already docked there and before
		/// the MDI area, which fills what is left.
		/// </summary>
		internal static void AddToMdiHost(Form form, Control control)
		{
			form.Controls.Add(control);
			form.Controls.SetChildIndex(control, 0);
			MdiClient client = FindMdiClient(form);
			if (client != null)
			{
				form.Controls.SetChildIndex(client, 0);
			}
		}
	}
}
