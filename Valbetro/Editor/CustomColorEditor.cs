using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Text;
using System.Windows.Forms;
namespace Valbetro.Editor
{
	/// <summary>
	/// Wenn ein Editor benötigt wird, während der PropertyGrid eine Eigenschaft anzeigt in der eigene
	/// Daten kapasuliert sind, kann man einen eigenen Editor angeben
	/// </summary>
	public sealed class CustomColorEditor : System.Drawing.Design.UITypeEditor
	{

        /// <summary>
        /// Und wir zeigen an, dass wir als Dropdown arbeiten
        /// </summary>
        /// <param name="c">Der Kontext</param>
        /// <returns>Und wir sagen, dass der Editor als Dropdown angeboten wird</returns>
		public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext c)
		{
			// DropDown tells the grid to show the arrow button that triggers EditValue.
			return UITypeEditorEditStyle.DropDown;
		}

        /// <summary>
        /// Wenn man möchte kann man vorher prüfen, ob der Wert umgeändert werden darf.
        /// </summary>
        /// <param name="context">Erzeugungskontext der Property</param>
        /// <param name="value">Der aktuelle Wert</param>
        /// <returns>Wenn ungültig, einfach nur etwas anderes zurückliefern als der Wert</returns>
        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, System.IServiceProvider sp, object value)
        {

            // Only Color values are edited; anything else, including null, is handed back
            // untouched so the grid keeps its current value.
            if (!(value is System.Drawing.Color))
            {
                return value;
            }
            ColorPickerSF picker = new ColorPickerSF();
            // The picker opens on the current colour so confirming without changes returns the
            // same colour.
            picker.SelectedColor = (Color)value;
            Color result = Color.Empty;
            if (picker.ShowDialog().Equals(DialogResult.OK))
            {
                result = picker.SelectedColor;
            }
            picker.Dispose();

            // Color.Empty marks "no choice": it stays Empty when the dialog is cancelled, so the
            // original value is returned and the property is left unchanged. A picked colour that
            // equals Color.Empty would also be treated as a cancel.
            if (!result.Equals(Color.Empty))
            {
                return result;
            }
            else {
                return value;
            }
        }

		/// <summary>
		/// Die anzeigemethode
		/// </summary>
		/// <param name="context">Der Erzeugungskontext</param>
		/// <returns>true, wenn man einen Vorschaubereich haben möchte</returns>
		public override bool GetPaintValueSupported(System.ComponentModel.ITypeDescriptorContext context)
		{
            return true;
        }

		/// <summary>
		/// Das Zeichnen im kleinen Bereich
		/// </summary>
		/// <param name="e">Die Eventdaten des zugehörigen UITypeEditors</param>
		public override void PaintValue(System.Drawing.Design.PaintValueEventArgs e)
		{
			
			// The cast assumes e.Value is a Color; the swatch fills the whole preview bounds
			// before the border is drawn over it.
			e.Graphics.FillRectangle(new SolidBrush((Color)e.Value), e.Bounds);
            e.Graphics.DrawRectangle(System.Drawing.Pens.Black, e.Bounds);
            
		}
		
	}
}
