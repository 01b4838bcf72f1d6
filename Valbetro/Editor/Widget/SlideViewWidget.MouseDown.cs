using System.Windows.Forms;
using Valbetro.Controls;
using Valbetro.Model;

namespace Valbetro.Editor.Widget
{
	public sealed partial class SlideViewWidget
	{
		/// <summary>
		/// Starts the gesture that MouseMove follows and MouseUp ends: on a guide, moving it; on an
		/// asset's border, resizing the selection; inside an asset, moving the selection; elsewhere,
		/// a rubber band. The press point is kept for the context menu too.
		/// </summary>
		private void SlideViewWidget_MouseDown(object sender, MouseEventArgs e)
		{
			e = _screenToModel(e);
			Stimulus stimulus = new Stimulus(e);
			Focus();
			_initialStimulus = stimulus;
			_lastProcessedStimulus = stimulus;
			if (e.Button != MouseButtons.Left)
				return;

			if (GetGuideLineAtPoint(stimulus.Point) != null)
			{
				_currentGestureType = GestureType.MovingGuide;
			}
			else
			{
				// The asset on top at the point, as GetAssetEdgeAtPoint picks it.
				Asset hit = null;
				AssetEdge edge = AssetEdge.None;
				foreach (Asset asset in _assetToDisplayAdapter.Keys)
				{
					AssetEdge assetEdge = GetAssetEdgeAtPoint((AssetDisplayAdapter)_assetToDisplayAdapter[asset], stimulus.Point);
					if (assetEdge != AssetEdge.None && (hit == null || asset.Order > hit.Order))
					{
						hit = asset;
						edge = assetEdge;
					}
				}

				bool adding = (stimulus.ModifierKeys & Keys.Shift) != 0;
				if (hit == null)
				{
					if (!adding)
						ActiveContext.Selection.Select(sender, new AssetCollection());
					_currentGestureType = GestureType.Rubberbanding;
				}
				else
				{
					// A press on an asset of the selection keeps the selection, so that all of it
					// moves; Shift adds the asset to it.
					if (!ActiveContext.Selection.Assets.Contains(hit))
					{
						AssetCollection selected = new AssetCollection();
						if (adding)
						{
							foreach (Asset asset in ActiveContext.Selection.Assets)
								selected.Add(asset);
						}
						selected.Add(hit);
						_SelectedAssets = selected;
						ActiveContext.Selection.Select(sender, selected);
					}
					_currentResizingDirection = sizingDirectionForEdge(edge);
					if (edge == AssetEdge.Forbidden)
						_currentGestureType = GestureType.None;
					else if (_currentResizingDirection == ResizingDirection.None)
						_currentGestureType = GestureType.MovingAsset;
					else
						_currentGestureType = GestureType.ResizingAsset;
				}
			}
			// The first outline; MouseMove redraws it, and a release at the press point erases it.
			PaintReversibleGesture(stimulus);
		}
	}
}
