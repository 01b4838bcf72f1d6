/*
 * Property-grid editor for Color values: it uses the drop-down edit style, opens ColorPickerSF
 * preset to the current color, and paints a black-outlined swatch of the value.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;

namespace Valbetro.Editor
{
	public sealed class CustomColorEditorText : System.Drawing.Design.UITypeEditor
	{
		public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext c)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider sp, object value)
		{
			// Values that aren't colors are returned unchanged.
			if (!(value is System.Drawing.Color))
				return value;

			ColorPickerSF frm = new ColorPickerSF();
			frm.SelectedColor = (System.Drawing.Color)value;
			Color selectedColor = Color.Empty;

			// A cancelled dialog leaves selectedColor as Color.Empty, so the old value is
			// returned; choosing Color.Empty in the picker has the same effect.
			if (frm.ShowDialog() == DialogResult.OK)
			{
				selectedColor = frm.SelectedColor;
			}
			frm.Dispose();

            if (!selectedColor.Equals(Color.Empty))
				return selectedColor;

			return value;
		}

		/// <summary>
		/// Returning true lets the grid call PaintValue to draw the swatch next to the value.
		/// </summary>
		public override bool GetPaintValueSupported(System.ComponentModel.ITypeDescriptorContext context)
		{
			return true;
		}

		public override void PaintValue(PaintValueEventArgs e)
		{
			e.Graphics.FillRectangle(new SolidBrush((Color)e.Value), e.Bounds);
			e.Graphics.DrawRectangle(Pens.Black, e.Bounds);
		}
	}
}
