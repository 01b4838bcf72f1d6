/*
 * A button drawn in one of two looks: a dialog button with three dots near its bottom, or a
 * combobox drop-down arrow. IsDialog picks the look and repaints, and presses of the left button
 * set a pushed flag that the arrow look draws.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Drawing.Text;
using System.Windows.Forms.Design;

namespace Util.PropertyGrid
{
	internal class EditorButton : Button {
		bool dialog;
		/// <summary>
		/// Set only while the left button is held down, and read only by the combobox look.
		/// </summary>
		bool pushed;


		public EditorButton() {
			this.SetStyle(ControlStyles.Selectable, true);
			this.BackColor = SystemColors.Control;
			this.ForeColor = SystemColors.ControlText;
			this.TabStop = false;
			this.IsDefault = false;
			this.dialog = false;
			this.Cursor = Cursors.Default;
		}

		public bool IsDialog {
			get { return dialog; }
			set {
				dialog = value;
				Invalidate();
			}
		}

		protected override void OnMouseDown(MouseEventArgs arg) {
			base.OnMouseDown(arg);

			if (arg.Button == MouseButtons.Left) {
				pushed = true;
				Invalidate();
			}
		}

		protected override void OnMouseUp(MouseEventArgs arg) {
			base.OnMouseUp(arg);

			if (arg.Button == MouseButtons.Left) {
				pushed = false;
				Invalidate();
			}
		}

		protected override void OnPaint(PaintEventArgs pe) {
			System.Drawing.Graphics g = pe.Graphics;
			Rectangle r = this.ClientRectangle;

			if (dialog) {
				base.OnPaint(pe);


				// The three 2-pixel dots are 4 pixels apart and span 10 pixels, so x starts 5
				// pixels left of centre; for example, a width of 20 puts the dots at 5, 9 and 13.
				int x = r.X + r.Width/2 - 5;
				int y = r.Bottom - 5;

				Brush foreBrush = new SolidBrush(this.Enabled ? SystemColors.ControlText : SystemColors.GrayText);

				g.FillRectangle(foreBrush, x, y, 2, 2);
				g.FillRectangle(foreBrush, x + 4, y, 2, 2);
				g.FillRectangle(foreBrush, x + 8, y, 2, 2);

				foreBrush.Dispose();
			} else {
				// It's a combobox, so draw us like a combobox.
				ControlPaint.DrawComboButton(g, this.ClientRectangle, 
					!this.Enabled ? ButtonState.Inactive : 
					pushed ? ButtonState.Pushed : 
					ButtonState.Normal);
			}
		}
	}
}
