using System;
using System.Drawing;
using System.Collections;
using Util.Command;
using Valbetro.Model;

namespace Valbetro.Editor.Command
{
	/// <summary>
	/// Command to insert a shadow
	/// </summary>
	public sealed class InsertShadowCommand : EditorCommand
	{
		private AssetCollection _shadowAssets = null;
		private AssetCollection _shadowGroups = null;
		private Hashtable _backgroundColors = null;

		// Methods to implement
		protected override CommandResult DoCommand(object sender)
		{
			// On redo the stored shadow assets are added again without showing the picker, so the
			// same shadows come back.
			if (!IsRedoing)
			{
				// reset shadow asset container
				_shadowAssets = new AssetCollection();
				_backgroundColors = new Hashtable();

				// Do nothing if no assets are selected.
				if (TargetAssets.Count == 0)
				{
					return CommandResult.Cancel;
				}

				// Precondition: assets must be of type text
				foreach (Asset asset in TargetAssets)
				{
					// A single non-text asset fails the whole command before any change is made.
					if (asset.AssetType != "TX")
					{
						throw new ArgumentException("You can only apply shadows to textual assets.");
					}
				}

				// Display the shadow picker
				ShadowPicker shadowPicker = new ShadowPicker(TargetAssets[0]);
				if (shadowPicker.ShowDialog(TargetContext.Form) != System.Windows.Forms.DialogResult.OK)
				{
					shadowPicker.Dispose();
					return CommandResult.Cancel;
				}
				Point offset = shadowPicker.Offset;
				Color color = shadowPicker.SelectedColor;

				//we know the assets are selected and we use the static method
				//to add a drop shadow to the objects targeted

				foreach (Asset asset in TargetAssets)
				{
					// Background colours are saved before AddDropShadow because undo restores them
					// from this table.
					_backgroundColors.Add(asset, asset.BackColor);
				}
				AssetCollection _tempShadowAssets = Asset.AddDropShadow(TargetSlide, TargetAssets, offset, color);
				if (_tempShadowAssets.Count == 0)
				{
					// Returning here leaves the picker undisposed and the colour table filled.
					return CommandResult.Error;
				}
				_shadowAssets = _tempShadowAssets;
			
				// clean up
				shadowPicker.Dispose();
			}

			// reset group container
			_shadowGroups = new AssetCollection();
			// Shadows are paired with targets by index, so AddDropShadow must return them in the
			// same order as TargetAssets.
			for (int i = 0; i < _shadowAssets.Count; i++)
			{
				TargetSlide.Add(_shadowAssets[i]);
				// Put the shadow asset below (before) its parent.
				// WARNING: This assumes that the parent was inserted at
				// the end of the Assets list, which will be the case if
				// the assets were inserted through the standard Valbetro
				// editor insert commands.
				TargetSlide.MoveAssetTo(_shadowAssets[i], Convert.ToInt16(TargetAssets[i].Order - 1));
				// The text goes transparent over its shadow, as AddDropShadow made it, on a redo too.
				TargetAssets[i].BackColor = Color.Fuchsia;

				// add these two assets to a new group
				AssetCollection groupItems = new AssetCollection();
				// The shadow goes into the group first, so it comes before its parent within the
				// group.
				groupItems.Add(_shadowAssets[i]);
				groupItems.Add(TargetAssets[i]);
				Asset group = Asset.CreateGroupAsset(TargetSlide, groupItems);
				TargetSlide.Add(group);
				_shadowGroups.Add(group);
			}

			return CommandResult.Success;
		}
		
		protected override void SetPostDoSelectionState(object sender)
		{
			TargetContext.Selection.Select(sender, _shadowGroups);
		}
		
		protected override void UndoCommand(object sender)
		{
			// undo effects on parent asset
			foreach (Asset asset in TargetAssets)
			{
				// Undo clears the group name and puts each parent back on the slide directly,
				// since its group is about to be deleted.
				asset.GroupName = String.Empty;
				asset.BackColor = (Color) _backgroundColors[asset];
				TargetSlide.Add(asset);
			}

			// reset shadow asset container
			foreach (Asset shadow in _shadowGroups)
			{
				// Groups are emptied before deletion so that deleting them does not also delete
				// the parents they held.
				shadow.GroupItems.Clear();
			}

			// remove the shadow group asset
			TargetSlide.Remove(_shadowGroups, RemoveBehavior.DeleteFromSlide);
			// and the shadows, which come back to the slide from their groups only to leave it
			TargetSlide.Add(_shadowAssets);
			TargetSlide.Remove(_shadowAssets, RemoveBehavior.DeleteFromSlide);
		}
		
	}
}
