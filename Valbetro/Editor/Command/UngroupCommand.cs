using System;
using System.Collections;

using Valbetro.Model;
using Util.Command;

namespace Valbetro.Editor.Command
{
	/// <summary>
	/// If all selected assets are in groups, this command ungroups them.
	/// </summary>
    public sealed class UngroupCommand : EditorCommand
    {
        private Hashtable _groupsToAssets;

        protected override CommandResult DoCommand(object sender)
        {
            // build a hashtable of groups to assets
            if (!IsRedoing)
            {
                _groupsToAssets = new Hashtable();
                foreach (Asset a in TargetAssets)
                {
                    // Only group assets are ungrouped; other selected assets are left as they are
                    // and stay selected.
                    if (a.AssetType == "GR")
                        _groupsToAssets[a] = a.GroupItems;
                }
            }

            // remove the group, and add the assets
            foreach (Asset group in _groupsToAssets.Keys)
            {
                ArrayList assets = (ArrayList)_groupsToAssets[group];

                foreach (Asset asset in assets)
                {
                    asset.GroupName = string.Empty;
                    TargetSlide.Add(asset);
                }
                TargetSlide.Remove(group, RemoveBehavior.Delete);
            }

            return CommandResult.Success;
        }

        protected override void SetPostDoSelectionState(object sender)
        {
            AssetCollection newSelection = new AssetCollection();

            // Add all assets that are currently linked to a Group
            foreach (Asset group in _groupsToAssets.Keys)
            {
                ArrayList assets = (ArrayList)_groupsToAssets[group];
                foreach (Asset asset in assets)
                {
                    newSelection.Add(asset);
                }
            }

            // Add all assets that are still not removed
            foreach (Asset asset in TargetAssets)
            {
                // Assets that were not groups and still exist stay selected along with the freed
                // members.
                if (!asset.IsRemoved
                    && !newSelection.Contains(asset))
                {
                    newSelection.Add(asset);
                }
            }

            TargetContext.Selection.Select(sender, newSelection);
        }

        protected override void UndoCommand(object sender)
        {
            // remove the assets, restore the group
            foreach (Asset group in _groupsToAssets.Keys)
            {
                // The members leave the slide for the group again, as grouping takes them.
                foreach (Asset asset in (ArrayList)_groupsToAssets[group])
                {
                    asset.GroupName = group.Name;
                    TargetSlide.Remove(asset, RemoveBehavior.AlwaysRemoveFromCollection);
                }
                TargetSlide.Add(group);
            }
        }
    }
}
