using System;
using System.Windows.Forms;

using Valbetro.Model;
using Util.Command;
using Util.Windows.Forms;

namespace Valbetro.Editor.Command
{
	/// <summary>
	/// This command allows you to create a new slide master based on the
	/// attributes of the current slide.  Note that redo/undo is
	/// not supported by this command.
	/// <para>
	/// Saving is enforced before creating a slide master.  This is
	/// because there are many parts of the program that simply read
	/// the presentation database directly, and we want to make sure
	/// the database is up to date.  We do not want to have to
	/// make changes to all those sections of code.
	/// </para>
	/// </summary>
	public sealed class SetAsSlideMasterCommand : EditorCommand
	{
		// we don't want to have to ask the use for the name of the slide twice:
		// once when enqueueing, and once when executing (because they're on different threads)
		private string mSlideMasterName;

		protected override CommandResult DoCommand( object sender )
		{
			// Saving and both prompts happen only on the first run; the chosen name is kept in the
			// field for redo.
			if( ! IsRedoing )
			{
				// Save the presentation if there are unsaved changes.
				// This is important so that new slides look like old slides.
				// The function simply won't work on an unsaved presentation.
				if( TargetPresentation.ShouldSave )
				{
					DialogResult yn = MessageBox.Show( "Your presentation needs to be saved before using this feature.  Save now?", "Save Presentation", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning );

					if( yn == DialogResult.Cancel )
						return CommandResult.Cancelled;

					try
					{
						Cursor.Current = Cursors.WaitCursor;
						TargetPresentation.Save();
					}
					finally
					{
						Cursor.Current = Cursors.Default;
					}
				}

				using( InputBox dlg = new InputBox() )
				{
					dlg.Prompt = "Choose a name for the slide master:";
					dlg.Icon = TargetContext.Form.Icon;
					DialogResult result = dlg.ShowDialog( TargetContext.Form );
					if( result != DialogResult.OK )
						return CommandResult.Cancelled;

					mSlideMasterName = dlg.InputText;
					// An existing master with the same name is replaced only after the user
					// confirms.
					if( TargetPresentation.SlideMasters.GetByName( mSlideMasterName ) != null )
					{
						DialogResult overwrite = MessageBox.Show( TargetContext.Form, 
							"A slide master by that name already exists in this presentation." + 
							"  Would you like to overwrite the existing slide master with a new one based on the current slide?", 
							"Overwrite?",
							MessageBoxButtons.OKCancel );
						if( overwrite == DialogResult.Cancel )
							return CommandResult.Cancelled;
					}
				}
			}

			TargetPresentation.CreateSlideMasterFromSlide( TargetSlide.Name, mSlideMasterName );
			return CommandResult.Success;
		}

		/// <summary>
		/// This command is not undo-able!
		/// </summary>
		public override bool IsUndoable
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// IsUndoable returns false, so this is expected never to run; it throws if it does.
		/// </summary>
		protected override void UndoCommand( object sender )
		{
			// simply should not be called
			throw new ApplicationException("Creating a slide master cannot be un-done.");
		}
	}
}
