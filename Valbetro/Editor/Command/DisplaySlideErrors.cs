/*
 * Shows the error list for the target slide in a ShowSlideErrors window; the command has nothing
 * to undo.
 */
using Valbetro.Model;
using Util.Command;

namespace Valbetro.Editor.Command
{
	public sealed class DisplaySlideErrors : EditorCommand
	{
		public DisplaySlideErrors()
		{
		}

		protected override CommandResult DoCommand(object sender)
		{
			ShowSlideErrors f = new ShowSlideErrors();
			f.Slide = this.TargetSlide;
			f.Display();
			return CommandResult.Execute;
		}

		protected override void UndoCommand(object sender)
		{
		}
	}
}
