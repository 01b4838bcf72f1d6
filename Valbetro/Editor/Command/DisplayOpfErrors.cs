/*
 * Shows the error list in a ShowSlideErrors window with no slide set; the command has nothing to
 * undo.
 */
using Valbetro.Model;
using Util.Command;

namespace Valbetro.Editor.Command
{
	public sealed class DisplayOpfErrors : EditorCommand
	{
		public DisplayOpfErrors()
		{
		}

		protected override CommandResult DoCommand(object sender)
		{
			ShowSlideErrors f = new ShowSlideErrors();
			f.Display();
			return CommandResult.Execute;
		}

		protected override void UndoCommand(object sender)
		{
		}
	}
}
