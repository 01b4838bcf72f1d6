using System;
using System.Windows.Forms;
using System.Data;
using System.Collections;

using Util.Command;
using Valbetro.Model;
using Valbetro.Synchronization;

namespace Valbetro.Editor.Command
{
	//Duplicate Layer
	public sealed class DuplicateLayerCommand: EditorCommand
	{
		Layer _newLayer;
		AssetCollection _pastedAssets = new AssetCollection();

		public DuplicateLayerCommand()
		{
		}//end constructor


		protected override CommandResult DoCommand(object sender)
		{
			string targetname = this.TargetLayer.Name;
			int counter = 1;

			// Appends " (1)", " (2)" and so on until the name is free, e.g. "Background" becomes
			// "Background (1)" if that name is taken.
			while(this.TargetSlide.Layers.FindByName(targetname) != null )
			{
				targetname = this.TargetLayer.Name + string.Format(" ({0})", counter++);
			}//end while

			_newLayer = TargetSlide.AddLayer(targetname);
			AssetCollection assets = new AssetCollection();
			
			// Only assets already on the source layer are copied; the originals are not changed.
			foreach(Asset asset in this.TargetSlide.Assets)  
			{
				if(asset.Layers.Contains(this.TargetLayer))
				{
					assets.Add(asset);
				}//end if
			}//end foreach


			PasteAssets(assets,  _newLayer);


			return CommandResult.Success;
		}//end method

		protected override void SetPostDoSelectionState(object sender)
		{
			TargetContext.Selection.Select(sender, _newLayer);
		}//end method
	
		/// <summary>
		/// Clones are added in ascending Order so the copies keep the stacking order of the
		/// originals; assets sharing an Order value stay grouped under one key.
		/// </summary>
		void PasteAssets(AssetCollection TargetAssets, Layer TargetLayer)
		{

			int count = TargetAssets.Count;
			// With no assets the new layer is left empty but still created.
			if(count == 0)
			{
				return;
			}
			else
			{
				Util.Collections.MultMap multmap = null;
				multmap = new Util.Collections.MultMap();
				int j;
				for ( j = 0; j < count; j++)
				{
					// Clones are placed, so the originals stay on their own layers.
					multmap.Add(TargetAssets[j].Order, TargetAssets[j].Clone(), false);
				}

				ArrayList keyList = new ArrayList(multmap.Keys);
				keyList.Sort();
				foreach(object key in keyList)
				{
					foreach( Asset assetItem in multmap[key])
					{
						if(assetItem != null)
						{

							//PasteAsset
							if(assetItem.Parent != TargetSlide)
							{
								assetItem.Parent = TargetSlide;
							}
							// A clone whose parent belongs to a different presentation is flagged
							// as new.
							if(assetItem.Parent.Presentation != TargetPresentation)
							{
								assetItem.IsNew = true;
							}
							assetItem.IsRemoved = false;
							assetItem.NewLayer = TargetLayer;
							TargetSlide.Add(assetItem);
							this._pastedAssets.Add(assetItem);
						}
					}//end foreach
				}//end foreach
			}//end else
		}//end method

		/// <summary>
		/// Undo takes the pasted clones off the slide, strips the new layer from every asset that
		/// carries it and then drops the layer.
		/// </summary>
		protected override void UndoCommand(object sender) 
		{
			this.TargetSlide.Remove(this._pastedAssets, RemoveBehavior.RemoveFromSlide);
			foreach(Asset asset in this.TargetSlide.Assets) 
			{
				if(asset.Layers.Contains(this._newLayer))
				{
					asset.RemoveFromLayer(this._newLayer);
				}//end if
			}//end foreach
			this.TargetSlide.RemoveLayer(this._newLayer);
		}//end method
	}//end class 
}//end namespace
