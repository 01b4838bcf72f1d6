using System.Collections;
using System.Windows.Forms;
using Valbetro.Model;

namespace Valbetro.Editor
{
	/// <summary>
	/// Lists the layers of a slide, each checked when every one of the assets is on it; the checked
	/// ones are SelectedLayers, the others DeselectedLayers.
	/// </summary>
	public sealed class SetAssetLayersDialog : System.Windows.Forms.Form
	{
		private CheckedListBox _layersListBox = new CheckedListBox();

		public SetAssetLayersDialog(Slide slide, AssetCollection assets)
		{
			DialogLayout.Apply(this, "Set Asset Layers", 280, 250, true);
			_layersListBox.SetBounds(12, 12, 256, 188);
			_layersListBox.CheckOnClick = true;
			foreach (Layer layer in slide.Layers)
			{
				bool onAll = assets.Count > 0;
				foreach (Asset asset in assets)
					onAll &= asset.Layers.Contains(layer);
				_layersListBox.Items.Add(layer, onAll);
			}
			Controls.Add(_layersListBox);
		}

		public ICollection SelectedLayers
		{
			get { return new ArrayList(_layersListBox.CheckedItems); }
		}

		public ICollection DeselectedLayers
		{
			get
			{
				ArrayList deselected = new ArrayList(_layersListBox.Items);
				foreach (object layer in _layersListBox.CheckedItems)
					deselected.Remove(layer);
				return deselected;
			}
		}
	}
}
