/*
 * Runs the slide problem check on the target slide; the command has nothing to undo.
 */
using Valbetro;
using Valbetro.Model;
using Util.Command;

namespace Valbetro.Editor.Command
{
	public sealed class FindSlideProblems : EditorCommand
	{
		public FindSlideProblems()
		{
		}

		protected override CommandResult DoCommand(object sender)
		{
			Slide.LocateSlideProblems(TargetSlide);
			return CommandResult.Execute;
		}
		protected override void UndoCommand(object sender)
		{
		}
	}
}
