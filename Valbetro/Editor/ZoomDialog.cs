/*
 * Asks for a zoom percentage between 10 and 1000 in a DialogLayout frame with OK and Cancel.
 */
using System;
using System.Windows.Forms;

namespace Valbetro.Editor
{
	/// <summary>
	/// Asks for the zoom of the slide view, in percent.
	/// </summary>
	public sealed class ZoomDialog : System.Windows.Forms.Form
	{
		private NumericUpDown _percent = new NumericUpDown();

		public ZoomDialog()
		{
			DialogLayout.Apply(this, "Zoom", 250, 80, true);
			DialogLayout.AddLabel(this, "Zoom (%):", 12, 14, 100, 20);
			_percent.SetBounds(120, 12, 118, 20);
			_percent.Minimum = 10;
			_percent.Maximum = 1000;
			Controls.Add(_percent);
		}

		public int Value
		{
			get { return (int)_percent.Value; }
			// Clamps first, because NumericUpDown throws on a value outside its range: 5 becomes
			// 10 and 2000 becomes 1000.
			set { _percent.Value = Math.Max(_percent.Minimum, Math.Min(_percent.Maximum, value)); }
		}
	}
}
