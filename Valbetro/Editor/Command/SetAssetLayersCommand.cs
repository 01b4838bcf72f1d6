/*
 * Sets which layers the target assets belong to from a dialog's choices, storing per asset the
 * layers to add and to remove. Redo replays these stored lists without showing the dialog, and
 * undo reverses them. An asset left with no layers is deleted from the slide and remembered so
 * undo can put it back.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using Util.Command;
using Valbetro.Model;

namespace Valbetro.Editor.Command
{
	/// <summary>
	/// This command sets what layers an asset is on.
	/// </summary>
	public sealed class SetAssetLayersCommand : EditorCommand
	{
		private Hashtable _layersToAdd;
		private Hashtable _layersToRemove;
		private AssetCollection _assetsRemoved;

		protected override CommandResult DoCommand( object sender )
		{
			if( ! IsRedoing )
			{
				SetAssetLayersDialog dlg = new SetAssetLayersDialog( TargetSlide, TargetAssets );
				DialogResult result = dlg.ShowDialog( TargetContext.Form );

				if( result != DialogResult.OK )
				{
					return CommandResult.Cancelled;
				}
				
				_layersToAdd = new Hashtable();
				_layersToRemove = new Hashtable();
				foreach( Asset a in TargetAssets )
				{
					ArrayList layersToAdd = new ArrayList();
					ArrayList layersToRemove = new ArrayList();

					// Only layers that change membership are recorded, so undo removes just the
					// layers this command added and keeps the ones the asset already had.
					foreach( Layer l in dlg.SelectedLayers )
						if( ! a.Layers.Contains( l ) )
							layersToAdd.Add( l );

					foreach( Layer l in dlg.DeselectedLayers )
						if( a.Layers.Contains( l ) )
							layersToRemove.Add( l );

					_layersToAdd[a] = layersToAdd;
					_layersToRemove[a] = layersToRemove;
				}
				dlg.Dispose();
			}

			_assetsRemoved = new AssetCollection();
			foreach( Asset a in TargetAssets )
			{
				foreach( Layer l in (ArrayList)_layersToAdd[a] )
				{
					a.AddToLayer( l );
				}
				foreach( Layer l in (ArrayList)_layersToRemove[a] )
				{
					a.RemoveFromLayer( l );
				}
				// An asset in no layer is deleted; e.g. an asset only on layer A, with A
				// deselected, ends with zero layers.
				if( a.Layers.Count < 1 )
				{
					_assetsRemoved.Add(a);
					TargetSlide.Remove(a, RemoveBehavior.Delete);
				}
			}


			return CommandResult.Success;
		}

		
		protected override void UndoCommand( object sender )
		{
			foreach( Asset a in TargetAssets )
			{
				if( _assetsRemoved.Contains( a ) )
				{
					// The asset is put back on the slide before its layers are restored.
					TargetSlide.Add(a);
				}
				foreach( Layer l in (ArrayList)_layersToAdd[a] )
				{
					a.RemoveFromLayer( l );
				}
				foreach( Layer l in (ArrayList)_layersToRemove[a] )
				{
					a.AddToLayer( l );
				}
			}
		}
	}
}
