/*
 * Edits a drop shadow as two offsets from -50 to 50 and a colour kept as the colour button's
 * background. Preview opens AssetPreviewForm on the current values, and the caller reads Offset
 * and SelectedColor after OK.
 */
using System.Drawing;
using System.Windows.Forms;
using Valbetro.Model;

namespace Valbetro.Editor
{
	/// <summary>
	/// Chooses the offset and colour of the drop shadow of a text asset; Preview shows the asset's
	/// caption with that shadow (AssetPreviewForm).
	/// </summary>
	public sealed class ShadowPicker : System.Windows.Forms.Form
	{
		private Asset _asset;
		private NumericUpDown _xOffset = new NumericUpDown();
		private NumericUpDown _yOffset = new NumericUpDown();
		private Button _colorButton = new Button();

		public ShadowPicker(Asset asset)
		{
			_asset = asset;
			DialogLayout.Apply(this, "Drop Shadow", 300, 150, true);
			DialogLayout.AddLabel(this, "Offset X:", 12, 14, 70, 20);
			DialogLayout.AddLabel(this, "Offset Y:", 150, 14, 70, 20);
			DialogLayout.AddLabel(this, "Colour:", 12, 48, 70, 20);
			_xOffset.SetBounds(82, 12, 55, 20);
			_yOffset.SetBounds(220, 12, 55, 20);
			foreach (NumericUpDown offset in new NumericUpDown[] { _xOffset, _yOffset })
			{
				offset.Minimum = -50;
				offset.Maximum = 50;
				// Both offsets start at 3 and the colour at black; nothing is read from the asset
				// to set them.
				offset.Value = 3;
			}
			_colorButton.SetBounds(82, 44, 55, 25);
			_colorButton.BackColor = Color.Black;
			_colorButton.Click += delegate
			{
				using (ColorDialog dialog = new ColorDialog())
				{
					// The chooser opens on the current colour, and Cancel leaves the button's
					// colour unchanged.
					dialog.Color = _colorButton.BackColor;
					if (dialog.ShowDialog(this) == DialogResult.OK)
						_colorButton.BackColor = dialog.Color;
				}
			};
			Button previewButton = new Button();
			previewButton.Text = "&Preview";
			previewButton.SetBounds(12, 113, 75, 25);
			previewButton.Click += delegate
			{
				// Modal over this dialog and disposed on close; it takes the values as they stand,
				// so several can be tried before OK.
				using (AssetPreviewForm preview = new AssetPreviewForm(_asset, Offset, SelectedColor))
					preview.ShowDialog(this);
			};
			Controls.AddRange(new Control[] { _xOffset, _yOffset, _colorButton, previewButton });
		}

		public Point Offset
		{
			get { return new Point((int)_xOffset.Value, (int)_yOffset.Value); }
		}

		public Color SelectedColor
		{
			get { return _colorButton.BackColor; }
		}
	}
}
