/*
 * Pastes clones of the assets passed under ArgsAssets onto the target slide. DoCommand groups the
 * clones by their old Order, gives each group a new order from the slide's top value upward, and
 * places each clone by type. Nav buttons, button bars and slide bars replace the slide's existing
 * ones, which are kept for undo. Other assets are added as they are, moved onto the target layer,
 * or shifted by _getPasteOffset. _pastedAssets drives both the selection after the paste and
 * UndoCommand, which also restores what was replaced.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.Text;

using Util.Collections;
using Util.Command;
using Valbetro;
using Valbetro.Model;

namespace Valbetro.Editor.Command
{
	/// <summary>
	/// Command to paste previously copied assets
	/// </summary>
	public sealed class PasteAssetsCommand : EditorCommand
	{
		/// <summary>
		/// Every clone placed by DoCommand; it becomes the selection afterwards and is what undo
		/// takes off the slide.
		/// </summary>
		private AssetCollection _pastedAssets = new AssetCollection();
		/// <summary>
		/// The nav buttons, button bars and slide bars that the pasted ones replaced, each as the
		/// collection removed; undo puts them back.
		/// </summary>
		private ArrayList _replacedAssets;

		/// <summary>
		/// Key under which the caller puts the AssetCollection to paste into _args.
		/// </summary>
		public const string ArgsAssets = "Assets";

		/// <summary>
		/// Command to paste previously copied assets
		/// </summary>
		protected override CommandResult DoCommand(object sender)
		{
			TargetAssets = _args[ArgsAssets] as AssetCollection;
			_replacedAssets = new ArrayList();

			// Returning on an empty paste also keeps _getPasteOffset from being called with no
			// assets, since its loop stops only when one asset's bounds are found free.
			int assetCount = TargetAssets.Count;
			if (assetCount == 0)
				return CommandResult.Execute;

			// Clones are keyed by their source Order, several per key, so assets that shared an
			// order still share one after the paste.
			MultMap orders = new MultMap();
			for (int i = 0; i < assetCount; ++i)
				orders.Add(TargetAssets[i].Order, TargetAssets[i].Clone(), false);

			// The offset is computed from the originals against the slide before any clone is
			// added.
			Point pasteOffset = _getPasteOffset(TargetAssets);

			short maxzValue = TargetSlide.Assets.MaxZValue;

			// Sorted keys keep the old stacking: with MaxZValue 10 and source orders 3, 3 and 7,
			// both order-3 clones get 10 and the order-7 clone gets 11.
			ArrayList al = new ArrayList(orders.Keys);
			al.Sort();
            
            foreach (object o in al)
            {
                short order = maxzValue++;
                foreach (Asset newAsset in orders[o])
                {
                    if (newAsset == null)
                        continue;
                    _pastedAssets.Add(newAsset);

                    newAsset.Order = order;
                    // Both checks read the clone's old parent, so they must come before Parent is
                    // set to the target slide.
                    bool fromOtherPresentation = newAsset.Parent.Presentation != this.TargetPresentation;
                    bool fromOtherSlide = newAsset.Parent != TargetSlide;
                    newAsset.Parent = TargetSlide;
                    newAsset.IsNew = true;

                    switch (newAsset.AssetType)
						{
                            case "NB":
                                // The removed nav buttons are kept for undo even when none were
                                // found; a single one hands its bounds and order to the new
                                // button.
                                AssetCollection navbuttons = TargetSlide.Assets.RemoveNavButton(TargetSlide, TargetLayer, newAsset.Comment);
                                _replacedAssets.Add(navbuttons);
                                if (navbuttons.Count == 0)
                                {
                                    TargetSlide.Add(newAsset);
                                }
                                else if (navbuttons.Count == 1)
                                {
                                    Asset oldAsset = navbuttons[0];
                                    newAsset.Bounds = oldAsset.Bounds;
                                    newAsset.Order = oldAsset.Order;
                                    TargetSlide.Add(newAsset);
                                    // Lowering order affects only later clones in this same group;
                                    // the next group still takes its order from maxzValue.
                                    order -= 1;
                                }
                                else
                                {
                                    // With several matches the user sees their positions and
                                    // orders, and the first match's bounds and order are used.
                                    StringBuilder sb = new StringBuilder(100);
                                    sb.Append("Unable to determine the location of the Nav Button,");
                                    sb.Append(Environment.NewLine);
                                    sb.AppendFormat("since there was {0} asset(s) on the layer.", navbuttons.Count);
                                    sb.Append(Environment.NewLine);

                                    int counter = 0;
                                    foreach (Asset oldAsset in navbuttons)
                                    {
                                        sb.AppendFormat("   Asset:{0}  X:{1} Y:{2}  Order Number:{3}", counter, oldAsset.Bounds.X, oldAsset.Bounds.Y, oldAsset.Order);
                                        counter++;
                                    }
                                    sb.Append("Replaced the location & order number on the new Nav Button with one of the above assets");
                                    MessageBox.Show(sb.ToString(), "Pasting Assets");

                                    Asset a = navbuttons[0];
                                    newAsset.Bounds = a.Bounds;
                                    newAsset.Order = a.Order;
                                    TargetSlide.Add(newAsset);
                                    order -= 1;
                                }
                                break;
                            case "BB":
                                // The slide's button bars follow the same replacement rules as nav
                                // buttons.
                                AssetCollection buttonbars = TargetSlide.Assets.RemoveButtonBar(TargetSlide);
                                _replacedAssets.Add(buttonbars);
                                if (buttonbars.Count == 0)
                                {
                                    TargetSlide.Add(newAsset);
                                }
                                else if (buttonbars.Count == 1)
                                {
                                    Asset oldAsset = buttonbars[0];
                                    newAsset.Bounds = oldAsset.Bounds;
                                    newAsset.Order = oldAsset.Order;
                                    TargetSlide.Add(newAsset);
                                    order -= 1;
                                }
                                else
                                {
                                    StringBuilder sb = new StringBuilder(100);
                                    sb.Append("Unable to determine the location of the ButtonBar,");
                                    sb.Append(Environment.NewLine);
                                    sb.AppendFormat("since there was {0} asset(s) on the layer.", buttonbars.Count);
                                    sb.Append(Environment.NewLine);

                                    int counter = 0;
                                    foreach (Asset oldAsset in buttonbars)
                                    {
                                        sb.AppendFormat("   Asset:{0}  X:{1} Y:{2}  Order Number:{3}", counter, oldAsset.Bounds.X, oldAsset.Bounds.Y, oldAsset.Order);
                                        counter++;
                                    }
                                    sb.Append("Replaced the location & order number on the new ButtonBar with one of the above assets");
                                    MessageBox.Show(sb.ToString(), "Pasting Assets");

                                    Asset a = buttonbars[0];
                                    newAsset.Bounds = a.Bounds;
                                    newAsset.Order = a.Order;
                                    TargetSlide.Add(newAsset);
                                    order -= 1;
                                }
                                break;
                            case "SB":
                                // The old slide bar is saved for undo, and the new one moves left
                                // of the origin: a width of 200 gives X = -201, which puts its
                                // right edge at -1.
                                _replacedAssets.Add(TargetSlide.Assets.RemoveSlideBar(TargetSlide));
                                Rectangle r = newAsset.Bounds;
                                r.X = ((r.Width * -1) - 1);
                                newAsset.Bounds = r;

                                TargetSlide.Add(newAsset);
                                break;
                            default:
                                // Assets from another presentation or slide keep their bounds; a
                                // same-slide asset not on the target layer is given that layer,
                                // and one already on it is shifted by pasteOffset and added to it
                                // again.
                                if (fromOtherPresentation)
                                {
                                    // copy/paste to new project
                                    TargetSlide.Add(newAsset);
                                }
                                else if (fromOtherSlide)
                                {
                                    TargetSlide.Add(newAsset);
                                }
                                else if (newAsset.Layers.FindByName(TargetLayer.Name) == null)
                                {
                                    newAsset.NewLayer = TargetLayer;
                                    TargetSlide.Add(newAsset);
                                }
                                else
                                {
                                    Rectangle r2 = newAsset.Bounds;
                                    r2.Offset(pasteOffset);
                                    newAsset.Bounds = r2;
                                    newAsset.AddToLayer(TargetLayer);

                                    TargetSlide.Add(newAsset);
                                }
						break;
                    }
				}
            }

			// The slide is checked for problems once every clone is placed.
			Slide.LocateSlideProblems(TargetSlide);

			return CommandResult.Execute;
		}

		protected override void SetPostDoSelectionState(object sender)
		{
			TargetContext.Selection.Select(sender, _pastedAssets);
		}

		protected override void UndoCommand(object sender)
		{
			// Each pasted asset is taken off all its layers, walking an array copy so the removals
			// don't change the collection being iterated, before the whole batch leaves the slide.
			foreach(Asset a in _pastedAssets)
			{
				Layer[] layers = a.Layers.ToArray();
				foreach(Layer l in layers)
				{
					a.RemoveFromLayer(l);
				}
			}

			TargetSlide.Remove(_pastedAssets, RemoveBehavior.RemoveFromSlide);
			// Replaced nav buttons, button bars and slide bars are added back in the order they
			// were removed.
			foreach(AssetCollection replaced in _replacedAssets)
				TargetSlide.Add(replaced);
		}

		/// <summary>
		/// Returns the smallest multiple of 15 at which shifting both axes leaves at least one
		/// pasted asset's bounds unequal to every slide asset's bounds. If copies already sit at
		/// offsets 0 and 15, it returns (30, 30). Only exact bounds matches count, and because the
		/// slide holds a finite number of assets, some offset always misses.
		/// </summary>
		private Point _getPasteOffset(AssetCollection assetsToPaste)
		{
			int offset = 0;
			bool needsOffset = true;
			while(needsOffset)
			{
				foreach(Asset a in assetsToPaste)
				{
					Rectangle r = a.Bounds;
					r.Offset(offset, offset);

					bool hit = false;
					foreach(Asset ta in TargetSlide.Assets)
					{
						if (ta.Bounds.Equals(r))
						{
							hit = true;
							break;
						}
					}

					if (!hit)
					{
						needsOffset = false;
						break;
					}

				}
				if (needsOffset)
					offset += 15;
			}
			return new Point(offset, offset);
		}
	}
}
