using System;
using System.Drawing;
using System.Windows.Forms;

namespace Veldetix.Util.Windows.Forms
{
	/// <summary>
	/// A small palette of colours that opens at a point of the screen. Clicking a colour closes it
	/// with OK and that Color; Escape or leaving it closes it with Cancel.
	/// </summary>
	public class ColorPaletteDialog : Form
	{
		private const int SwatchSize = 18;
		private const int Columns = 8;
		private static readonly Color[] Palette = new Color[]
		{
			Color.Black, Color.Gray, Color.Maroon, Color.Olive, Color.Green, Color.Teal, Color.Navy, Color.Purple,
			Color.White, Color.Silver, Color.Red, Color.Yellow, Color.Lime, Color.Aqua, Color.Blue, Color.Fuchsia,
			Color.Brown, Color.Orange, Color.Gold, Color.Khaki, Color.SkyBlue, Color.Pink, Color.Violet, Color.Tan
		};

		private Color _color = Color.Empty;

		public ColorPaletteDialog(int x, int y)
		{
			FormBorderStyle = FormBorderStyle.FixedToolWindow;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
			Location = new Point(x, y);
			KeyPreview = true;
			ClientSize = new Size(Columns * SwatchSize, (Palette.Length + Columns - 1) / Columns * SwatchSize);
			for (int i = 0; i < Palette.Length; i++)
			{
				Button swatch = new Button();
				swatch.FlatStyle = FlatStyle.Flat;
				swatch.BackColor = Palette[i];
				swatch.Bounds = new Rectangle(i % Columns * SwatchSize, i / Columns * SwatchSize, SwatchSize, SwatchSize);
				swatch.Click += new EventHandler(swatch_Click);
				Controls.Add(swatch);
			}
		}

		/// <summary>
		/// The colour clicked, Color.Empty until one is.
		/// </summary>
		public Color Color
		{
			get { return _color; }
		}

		private void swatch_Click(object sender, EventArgs e)
		{
			_color = ((Button)sender).BackColor;
			DialogResult = DialogResult.OK;
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape)
				DialogResult = DialogResult.Cancel;
			base.OnKeyDown(e);
		}

		protected override void OnDeactivate(EventArgs e)
		{
			if (DialogResult == DialogResult.None)
				DialogResult = DialogResult.Cancel;
			base.OnDeactivate(e);
		}
	}
}
