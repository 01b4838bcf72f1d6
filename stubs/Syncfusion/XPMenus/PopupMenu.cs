// Stand-in for Syncfusion's XPMenus PopupMenu and PopupMenusManager: a context menu built from a
// ParentBarItem, shown through a Windows Forms ContextMenuStrip.
using System.ComponentModel;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools.XPMenus
{
	/// <summary>
	/// A context menu whose entries are the items of its ParentBarItem.
	/// </summary>
	public class PopupMenu : Component
	{
		public PopupMenu(IContainer container)
		{
			container.Add(this);
		}

		public ParentBarItem ParentBarItem { get; set; }
	}

	/// <summary>
	/// Gives controls their popup menus.
	/// </summary>
	public class PopupMenusManager : Component
	{
		public PopupMenusManager(IContainer container)
		{
			container.Add(this);
		}

		/// <summary>
		/// Makes the menu the control's context menu; its items' BeforePopup and Popup are raised
		/// each time it opens.
		/// </summary>
		public void SetXPContextMenu(Control control, PopupMenu menu)
		{
			ContextMenuStrip strip = new ContextMenuStrip();
			if (menu.ParentBarItem != null)
			{
				menu.ParentBarItem.FillMenu(strip.Items);
			}
			strip.Opening += delegate(object sender, CancelEventArgs e)
			{
				e.Cancel = menu.ParentBarItem == null || !menu.ParentBarItem.OpenMenu(strip.Items);
			};
			control.ContextMenuStrip = strip;
		}
	}
}
