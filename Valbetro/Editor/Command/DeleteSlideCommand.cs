/*
 * Deletes the target slide and picks the slide to select next. On a first run the user must
 * confirm, and slides named Control Panel, Title Page, Exit Page or Main Menu are refused with a
 * message and Cancel; a redo skips both the prompt and the name check. Undo calls Unremove on the
 * same slide object and makes it the initial slide again if it was the initial slide before.
 */
using System.Windows.Forms;
using System.Data;
using System.Collections;

using Util;
using Util.Command;
using Util.EventLog;
using Valbetro.Model;
using Valbetro.Synchronization;

namespace Valbetro.Editor.Command
{
	//Delete Slide
	public sealed class DeleteSlideCommand: EditorCommand
	{
		//history data
		bool _wasInitialSlide = false;
		/// <summary>
		/// The slide removed by the last run; undo brings back this same object.
		/// </summary>
		Slide mUndoSlide = null;

		//Constructors
		public DeleteSlideCommand()
		{
		}//end constructor

		//Methods
		protected override CommandResult DoCommand(object sender)
		{
			bool isInitSlide = (TargetSlide == TargetPresentation.InitialSlide);

			if(!this.IsRedoing)			
			{
				string message;
				if(isInitSlide)
				{
					message = "This is the initial slide for presentation. Are you sure you want to delete this slide?";
				}
				else
				{
					if(TargetSlide.Name == "Control Panel"
						||TargetSlide.Name == "Title Page"
						|| TargetSlide.Name == "Exit Page"
						|| TargetSlide.Name == "Main Menu")
					{
						MessageBox.Show(" This is a require slide for the Presenter", 
							 			string.Format("Delete Slide - '{0}'", TargetSlide.Name));
														  
						return CommandResult.Cancel;
					}
					message = "Are you sure you want to delete this slide?";
				}

				DialogResult result = MessageBox.Show(message, 
													  string.Format("Delete Slide - '{0}'", TargetSlide.Name), 
													  MessageBoxButtons.YesNo);

				if (result == DialogResult.No)
					return CommandResult.Cancel;
			}

			mUndoSlide = TargetSlide;
			SortedList sorted =TargetPresentation.Slides.ToSortedList();
			// Position in the name-sorted list, taken before removal so the next slide by name can
			// be found. Example: with A, B, C, deleting B gives index 1 and C becomes the target;
			// deleting C gives index 2, no slot 3 exists, so the target becomes null.
			int index = sorted.IndexOfKey(TargetSlide.Name);

			TargetSlide.Remove(sender);
		
			_wasInitialSlide = isInitSlide;

			if(isInitSlide)
			{
				TargetPresentation.InitialSlide = null;
				// The new initial slide is the first one in Slides order that is not marked
				// removed, or none if every slide is removed.
				for( int i= 0; i < TargetPresentation.Slides.Count; i++)
				{
					if(! TargetPresentation.Slides[i].IsRemoved)
					{
						TargetPresentation.InitialSlide =  TargetPresentation.Slides[i];
						break;
					}
				}
			}

			if(sorted.Count > index + 1)
			{
				TargetSlide = (Slide)sorted.GetByIndex(index + 1);
			}
			else
			{
				TargetSlide = null;
			}

			return CommandResult.Success;
		}//end method

		protected override void SetPostDoSelectionState(object sender)
		{
			if(null != TargetSlide) 
				TargetContext.Selection.Select(sender, TargetSlide);
			else
			{
				SortedList sorted = TargetPresentation.Slides.ToSortedList();
				Slide slide = null;

				for(int i = 0; i < sorted.Count; i++)
				{
					slide = (Slide)sorted.GetByIndex(i);
					if(null != slide && !slide.IsRemoved)
					{
						TargetContext.Selection.Select(sender, slide);
						return ;
					}
				}
			}
		}//end method

		protected override void UndoCommand(object sender) 
		{
			mUndoSlide.Unremove(sender);
			TargetSlide = mUndoSlide;

			if(_wasInitialSlide)
				TargetPresentation.InitialSlide = mUndoSlide;
		}//end method
	}//end class
}//end namespace
