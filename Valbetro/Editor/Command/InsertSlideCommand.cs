/*
 * Asks for a slide master and a name, and reopens the dialog until the name is unique. It then
 * builds the slide, picks its default layer and adds it to the presentation. Redo and undo reuse
 * the same slide through Unremove and Remove, so the dialog appears only on the first run.
 */
using System;
using System.Windows.Forms;
using Valbetro.Model;
using Util.Command;

namespace Valbetro.Editor.Command
{
	/// <summary>
	/// Command to insert a new slide is a Presentation.
	/// </summary>
	public sealed class InsertSlideCommand : EditorCommand
	{
		private Slide _insertedSlide;

		/// <summary>Used when inserting a new Slide to determine if the supplied name is
		/// unique within the Presentation</summary>
		/// <param name="name"></param>
		/// <returns></returns>
		private bool _isValidSlideName(string name)
		{
			foreach (Slide s in TargetPresentation.Slides)
				if (String.Compare(s.Name, name, true, Util.Command.Command.UsaCultureInfo) == 0)
					return false;
			return true;
		}

		// Methods to implement
		protected override CommandResult DoCommand(object sender)
		{
			string slideName = String.Empty;

			if (!IsRedoing)
			{
				InsertSlideDialog insSlideDlg = new InsertSlideDialog();
				bool cont = false;
				SlideMaster insertMaster = null;

				// Each duplicate name shows a message and reopens the dialog. Cancel at any point
				// ends the command without creating a slide.
				while (!cont)
				{
					insSlideDlg.ShowDialog(TargetContext.Form);
					if (insSlideDlg.DialogResult == DialogResult.OK)
					{
						insertMaster = insSlideDlg.SlideMaster;
						slideName = insSlideDlg.SlideName;
						cont = _isValidSlideName(slideName);
						if (!cont)
							MessageBox.Show(String.Format("A slide named {0} already exists. Please choose a new name for this slide.", slideName));
					}
					else
						return CommandResult.Cancel;
				}
				_insertedSlide = Slide.New(TargetContext.Presentation, insertMaster, slideName);
				_insertedSlide.DefaultLayer = _insertedSlide.Layers.FindByName(insertMaster.DefaultLayerName);
				// Falls back to the layer named Layer.ALL_NAME when the master's default layer
				// name matches no layer of the new slide.
				if (_insertedSlide.DefaultLayer == null)
					_insertedSlide.DefaultLayer = _insertedSlide.Layers.FindByName(Layer.ALL_NAME);
				TargetPresentation.AddSlide(sender, _insertedSlide);
				insSlideDlg.Dispose();
			}
			else
				_insertedSlide.Unremove(sender);
			
			return CommandResult.Success;
		}
		
		protected override void SetPostDoSelectionState(object sender)
		{
			TargetContext.Selection.Select(sender, _insertedSlide);
		}
		protected override void UndoCommand(object sender)
		{
			_insertedSlide.Remove(sender);
		}
	}
}
