/*
 * Base for commands that insert assets. On the first run, DoCommand asks the subclass for the
 * assets and stops with the subclass's result if it is not Success. Otherwise it keeps them, so a
 * redo reinserts the same objects without asking again. The inserted assets become TargetAssets,
 * so the selection set after a successful run is built from them, and undo removes them from the
 * slide.
 */
using Util.Command;
using Valbetro.Model;

namespace Valbetro.Editor.Command
{
	/// <summary>
	/// Summary description for InsertAssetCommandBase.
	/// </summary>
    /// 
    public abstract class InsertAssetCommandBase : EditorCommand
    {
        protected InsertAssetCommandBase()
        {
        }
            
        #region " Properties & variables "
        /// <summary>
        /// Assets from the first run; redo adds them again and undo removes them.
        /// </summary>
        private AssetCollection mInsertedAssets;
        #endregion

        /// <summary>
        /// This is a function since may be a cancel involved in getting assets to insert.
        /// </summary>
        /// <returns></returns>
        #region " Abstracts "
        protected abstract InsertAssetResult GetAssetsToInsert();
        #endregion
        
        #region " Command Overriders "
        protected override CommandResult DoCommand(object sender)
        {
            if(IsRedoing == false)
            {
                InsertAssetResult iar = this.GetAssetsToInsert();   
                if (iar.Result != CommandResult.Success)
                {
                    return iar.Result;
                }
                mInsertedAssets = iar.Assets;
            }
            
            this.TargetAssets = mInsertedAssets;
            this.TargetSlide.Add(this.TargetAssets);
            
            return CommandResult.Success;
        }

        protected override void UndoCommand(object sender)
        {
            this.TargetSlide.Remove(mInsertedAssets, RemoveBehavior.RasterizeAssetLayers);
        }
        #endregion
    }
}
