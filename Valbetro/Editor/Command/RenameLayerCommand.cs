using System;
using System.Windows.Forms;

using Valbetro.Editor;
using Valbetro.Model;
using Util.Command;
using Util.Windows.Forms;

namespace Valbetro.Editor.Command
{
	/// <summary>
	/// This class changes the name of a layer.  Assets that were in that
	/// layer are automatically updated to be in the new layer.
	/// </summary>
	public sealed class RenameLayerCommand : EditorCommand
	{
		public const string ArgsNewName = "New Name";

		private string _newName;
		private string _oldName;

		protected override CommandResult DoCommand( object sender )
		{
			// The old name is read before validation so undo can recreate the layer under it.
			_oldName = TargetLayer.Name;

			// get the user input
			_newName = (string)_args[ArgsNewName];

			// validate name
			if( TargetSlide.Layers.FindByName(_newName) != null )
				throw new ArgumentException("A layer with this name already exists.");
			// Renaming is done by adding a new layer, moving every member asset onto it, then
			// removing the old one, so the old layer object does not survive.
			if( _oldName == Layer.ALL_NAME )
				throw new ArgumentException("The ALL layer cannot be renamed.");

			// change name
			Layer l = TargetSlide.AddLayer(_newName);
			foreach( Asset a in TargetSlide.Assets )
			{
				// Search for the oldLayer on all assets
				if( ( a.Layers.Contains(TargetLayer) ) )
				{
					// The new layer is added before the old is removed, so an asset is never left
					// with no layers in between.
					a.AddToLayer( l );
					a.RemoveFromLayer( TargetLayer );
				}
			}

			TargetSlide.RemoveLayer( TargetLayer );

			return CommandResult.Success;
		}

		/// <summary>
		/// Set to new layer selected
		/// </summary>
		/// <param name="sender"></param>
		protected sealed override void SetPostDoSelectionState(object sender)
		{
            TargetContext.Selection.Select(sender, TargetSlide.Layers.FindByName(_newName));
		}

		protected override void UndoCommand( object sender )
		{
			// change the layer back the way it was
			// first find the current layer, and then create a new one (naming it to what it was)
			// finally fix up all the layers on the assets

			Layer currentLayer = TargetSlide.Layers.FindByName(_newName);

			// Undo builds a fresh layer with the old name and points TargetLayer at it, because
			// the one removed in DoCommand is not put back.
			TargetLayer = TargetSlide.AddLayer(_oldName);
			foreach( Asset a in TargetSlide.Assets )
			{
				// Search for the oldLayer on all assets
				if( ( a.Layers.Contains(currentLayer) ) )
				{
					a.AddToLayer( TargetLayer );
					a.RemoveFromLayer( currentLayer );
				}
			}

			TargetSlide.RemoveLayer( currentLayer );
		}
	}
}
