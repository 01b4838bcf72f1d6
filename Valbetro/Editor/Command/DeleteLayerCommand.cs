using System;
using Util.Command;
using Valbetro.Model;

namespace Valbetro.Editor.Command
{
	/// <summary>
	/// Summary description for DeleteLayerCommand.
	/// </summary>
    /// 
    public sealed class DeleteLayerCommand : EditorCommand
	{
		public DeleteLayerCommand()
		{
        }

        private AssetCollection _assetsOnLayer;

        #region " Command Overrides "
        protected override CommandResult DoCommand(object sender)
        {
            // Assets on the layer are gathered once so undo and redo restore exactly the same set.
            if (!IsRedoing) //if this is a redo, we already have our assets
            {
                _assetsOnLayer = new AssetCollection();

                //add each asset on the layer to the assetsOnLayer collection
                foreach(Asset asset in this.TargetSlide.Assets)
                {
                    if (asset.Layers.Contains(this.TargetLayer))
                    {
                        _assetsOnLayer.Add(asset);
                    }
                }
            }

            foreach (Asset asset in _assetsOnLayer)
            {
                //will this asset be left with no layers after we remove? If so, just remove it...
                Boolean removeAsset = true;
                
                // An asset is deleted only when every layer it belongs to has the target layer's
                // name; otherwise it just leaves that layer.
                foreach (Layer layer in asset.Layers)
                {
                    if (!layer.Name.Equals(TargetLayer.Name))
                    {
                        removeAsset = false;
                        break;
                    }
                }

                if (removeAsset)
                {
                    this.TargetSlide.Remove(asset, RemoveBehavior.RasterizeAssetLayers);
                }
                else
                {
                    asset.RemoveFromLayer(this.TargetLayer);
                }
            }

            this.TargetSlide.RemoveLayer(this.TargetLayer);

            return CommandResult.Success;
        }

        /// <summary>
        /// Looks up the layer's index after removal; if it is gone the index is -1, the downward
        /// search is skipped and the upward one starts at 0.
        /// </summary>
        protected override void SetPostDoSelectionState(object sender)
        {
            int lIndex = this.TargetSlide.Layers.IndexOf(this.TargetLayer);

            Layer newSelectedLayer = null;

            //first, try to get a layer below this one that is not null
            for (int j = lIndex - 1; j >= 0; j--)
            {
                if(this.TargetSlide.Layers[j] != null)
                {
                    newSelectedLayer = this.TargetSlide.Layers[j];
                    break;
                }
            }
            
            //if still null, try to get a layer above
            if (newSelectedLayer == null)
            {
                for (int i = lIndex + 1; i < this.TargetSlide.Layers.Count; i++)
                {
                    if(this.TargetSlide.Layers[i] != null)
                    {
                        newSelectedLayer = this.TargetSlide.Layers[i];
                        break;
                    }
                }
            }

            // May select null when the slide has no layers left.
            this.TargetContext.Selection.Select(sender, newSelectedLayer);
        }                      

        protected override void UndoCommand(object sender)
        {
            // A new layer with the same name is created, and TargetLayer points to it so later
            // redo and undo use the recreated layer.
            this.TargetLayer = this.TargetSlide.AddLayer(this.TargetLayer.Name);
            foreach(Asset asset in _assetsOnLayer)
            {
                // An asset that was on the deleted layer alone left the slide with it, and comes
                // back on the recreated layer alone.
                if (!this.TargetSlide.Assets.Contains(asset))
                {
                    asset.NewLayer = this.TargetLayer;
                    this.TargetSlide.Add(asset);
                }
                else
                {
                    asset.AddToLayer(this.TargetLayer);
                }
            }
        }
        #endregion
    }
}
