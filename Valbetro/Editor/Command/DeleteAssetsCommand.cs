/*
 * Removes the selected assets from the selected slide, asking the slide to rasterize their layers,
 * and adds the same collection back on undo. Redo repeats the removal with the targets captured at
 * first execution.
 */
using Util.Command;
using Valbetro.Model;

namespace Valbetro.Editor.Command
{
	/// <summary>
	/// Summary description for DeleteAssetsCommand.
	/// </summary>
    public sealed class DeleteAssetsCommand : EditorCommand
	{
        public DeleteAssetsCommand()
        {
        }

        #region " Command Overrides "
        protected override CommandResult DoCommand(object sender)
        {       
            this.TargetSlide.Remove(this.TargetAssets, RemoveBehavior.RasterizeAssetLayers);
            return CommandResult.Success;
        }

        protected override void UndoCommand(object sender)
        {
            this.TargetSlide.Add(this.TargetAssets);
        }
        #endregion
    }
}
