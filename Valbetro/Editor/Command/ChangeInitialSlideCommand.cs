/*
 * Sets the presentation's initial slide to the Slide passed under ARGSINITIALSLIDE. It remembers
 * the previous one so that UndoCommand can put it back.
 */
using Util.Command;
using Valbetro.Model;

namespace Valbetro.Editor.Command
{
	/// <summary>
	/// Summary description for ChangeInitialSlideCommand.
	/// </summary>
    public sealed class ChangeInitialSlideCommand : EditorCommand
	{
        #region " Constants & Enums "
        public const string ARGSINITIALSLIDE = "InitialSlide";
        #endregion
 		
        public ChangeInitialSlideCommand()
		{
		}

        #region " Properties & Variables "
        private Valbetro.Model.Slide _oldInitialSlide = null;
        #endregion

        #region " Command Overrides "
        protected override CommandResult DoCommand(object sender)
        {
            Slide newInitialSlide = (Slide)(this._args[ChangeInitialSlideCommand.ARGSINITIALSLIDE]);
            // Read again on every run, so a redo after an undo records the slide that the undo
            // restored.
            _oldInitialSlide = this.TargetPresentation.InitialSlide;
            this.TargetPresentation.InitialSlide = newInitialSlide;
            return CommandResult.Success;
        }

        protected override void UndoCommand(object sender)
        {
            this.TargetPresentation.InitialSlide = _oldInitialSlide;
            // Cleared once restored; the next redo reads the current value again.
            _oldInitialSlide = null;
        }
        #endregion
    }
}
