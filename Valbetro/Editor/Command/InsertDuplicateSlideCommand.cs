using Util.Command;
using Valbetro.Model;

namespace Valbetro.Editor.Command
{
	/// <summary>
	/// Command to duplicate a Slide
	/// </summary>
	public sealed class InsertDuplicateSlideCommand: EditorCommand
	{
		private Slide mNewSlide;
		
		// Methods to implement
		protected override CommandResult DoCommand(object sender)
		{
			// The duplicate is kept so that undo, redo and the post-do selection act on the same
			// slide that was added.
			if (IsRedoing)
				mNewSlide.Unremove(sender);
			else
			{
				mNewSlide = Slide.Duplicate(TargetSlide);
				TargetPresentation.AddSlide(sender, mNewSlide);
			}
			return CommandResult.Success;
		}
		protected override void SetPostDoSelectionState(object sender)
		{
			TargetContext.Selection.Select(sender, mNewSlide);
		}
		protected override void UndoCommand(object sender)
		{
			// Undo removes only the copy; the source slide is untouched.
			mNewSlide.Remove(sender);
		}
	}
}
