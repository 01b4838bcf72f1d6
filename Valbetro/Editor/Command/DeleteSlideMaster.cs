using System;
using System.Windows.Forms;

using Util.Command;
using Valbetro.Model;

namespace Valbetro.Editor.Command
{
	/// <summary>
	/// Command to delete a slide master.
	/// </summary>
	public sealed class DeleteSlideMaster : EditorCommand
	{
		/// <summary>
		/// True when no slide in the presentation has this name, ignoring case.
		/// </summary>
		private bool _isValidSlideName(string name)
		{
			foreach (Slide slide in TargetPresentation.Slides)
			{
				if (String.Compare(slide.Name, name, true, UsaCultureInfo) == 0)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Command to delete a slide master.
		/// </summary>
		protected override CommandResult DoCommand(object sender)
		{
            DeleteSlideMasterForm form = new DeleteSlideMasterForm();
            SlideMaster slides = null;
            // A cancel deletes nothing, not even the master selected before it.
            if (form.ShowDialog(this.TargetContext.Form) != DialogResult.OK)
            {
                form.Dispose();
                return CommandResult.Cancelled;
            }

            slides = form.SlideMaster;
            SlideMaster.Delete(ContextHandler.Instance.ActiveContext.Presentation, slides);

            form.Dispose();
            return CommandResult.Execute;
		}

		protected override void SetPostDoSelectionState(object sender)
		{
		}

		/// <summary>
		/// Deletion has no undo; this method does nothing.
		/// </summary>
		protected override void UndoCommand(object sender)
		{
		}
	}
}
