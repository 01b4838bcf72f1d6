using System.ComponentModel;
using System.Windows.Forms;

using Valbetro.Model;
using Util.Command;
using Util.Windows.Forms;

namespace Valbetro.Editor.Command
{
	/// <summary>
	/// Command for viewing the assets of the current slide as a grid; it performs no changes.
	/// </summary>
	public sealed class ViewAssetsAsGridCommand : EditorCommand
	{
		/// <summary>
		/// Nothing changes, so there is nothing for undo to restore.
		/// </summary>
		protected override CommandResult DoCommand( object sender )
		{
			// The editor's Database window is that grid.
			((TabbedEditor)TargetContext.Form.MdiParent).ViewWindowSlideAssets(sender, System.EventArgs.Empty);
			return CommandResult.Success;
		}

		protected override void UndoCommand( object sender )
		{
		}
	}
}
