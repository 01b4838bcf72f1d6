using System.Drawing;
using System.Windows.Forms;

namespace Veldetix.Util.Windows.Forms
{
	/// <summary>
	/// A button that shows a colour as a swatch in its centre (nothing when CenterColor is empty).
	/// </summary>
	public class ColorButton : Button
	{
		private Color _centerColor = Color.Empty;

		public Color CenterColor
		{
			get { return _centerColor; }
			set { _centerColor = value; Invalidate(); }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (_centerColor.IsEmpty)
				return;
			Rectangle swatch = ClientRectangle;
			swatch.Inflate(-6, -6);
			using (Brush brush = new SolidBrush(_centerColor))
				e.Graphics.FillRectangle(brush, swatch);
			e.Graphics.DrawRectangle(SystemPens.ControlDarkDark, swatch);
		}
	}
}
