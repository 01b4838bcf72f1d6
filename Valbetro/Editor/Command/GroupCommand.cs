/*
 * Builds a group asset from two or more selected assets, adds it to the slide and selects it. Undo
 * clears each member's group name, adds the members back to the slide, empties the group and
 * removes it restorably.
 */
using System.Windows.Forms;
using System.Data;

using Util.Command;
using Valbetro.Model;
using Valbetro.Synchronization;

namespace Valbetro.Editor.Command
{
	//Group Command
	public sealed class GroupCommand: EditorCommand
	{
		AssetCollection _groupItems;
		Asset _insertedAsset;

		public GroupCommand()
		{
		}//end constructor

		protected override CommandResult DoCommand(object sender)
		{
			// A redo reuses the member list from the first run and builds a new group asset from
			// it; fewer than two selected assets on a first run gives Error.
			if(!this.IsRedoing)
			{	//groups the selected assets
				this._groupItems = new AssetCollection();

				if(null != TargetAssets && TargetAssets.Count > 1)
				{
					foreach(Asset asset in TargetAssets)
						this._groupItems.Add(asset);
				}
				else
					return CommandResult.Error;
			}//end if

			this._insertedAsset = Asset.CreateGroupAsset(TargetSlide, this._groupItems);
			TargetSlide.Add(_insertedAsset);
			this.TargetContext.Selection.Select(sender, _insertedAsset);

			return CommandResult.Success;
		}//end method

		protected override void SetPostDoSelectionState(object sender)
		{
			this.TargetContext.Selection.Select(sender, _insertedAsset);
		}//end method
	
		protected override void UndoCommand(object sender) 
		{
			//ungroup
			foreach(Asset asset in this._groupItems)
			{
				asset.GroupName = string.Empty;
				TargetSlide.Add(asset);
			}
			_insertedAsset.GroupItems.Clear();
			TargetSlide.Remove(_insertedAsset, RemoveBehavior.Restorable);
		}//end method
	}//end class
}//end namespace
