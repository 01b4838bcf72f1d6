using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Util.PropertyGrid
{
	// Provides a dropdown UI-based editor for values
	// that can be represented in the list box.
	internal class StandardValuesUIEditor : UITypeEditor {
		GenericValueEditor editor;
		StandardValuesListBox listbox;
		IWindowsFormsEditorService edSvc;

		public StandardValuesUIEditor(GenericValueEditor editor) {
			this.editor = editor;
		}

		public override UITypeEditorEditStyle 
			GetEditStyle(ITypeDescriptorContext context) {
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) {
			// The editor service from the first call is kept and reused for later edits.
			if (edSvc == null)
				edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

			if (edSvc != null) {
				// The list box is built once and then cleared and refilled on every edit.
				if (listbox == null) {
					listbox = new StandardValuesListBox(editor);
					listbox.SelectedIndexChanged += new EventHandler(OnListBoxChanged);
				}

				object[] v = editor.GetStandardValues();

				listbox.Items.Clear();

				// figure out the maximum width needed and fill the listbox
				int maxsize = 0;
				Font font = listbox.Font;

				using (System.Drawing.Graphics graphics = listbox.CreateGraphics()) {
					foreach(object cur in v) {
						// A value that is already listed, by Equals, is added only once.
						if (!listbox.Items.Contains(cur)) {
							String text = editor.GetValueAsText(cur);
							// With preview-only items there is no text to fit, so text widths are
							// not measured.
							if (!editor.ShowPreviewOnly)
								maxsize = (int)Math.Max(maxsize, graphics.MeasureString(text, font).Width) ;
							listbox.Items.Add(cur);
						}
					}
				}

				// The 24 pixels cover the 20-pixel swatch plus its 2-pixel offset that OnDrawItem
				// shifts the text past.
				if (editor.paintValueSupported) {
					// Add space for the paintvalue stuff
					maxsize += 24;
				}

				Rectangle bounds = editor.Bounds ;
				listbox.SelectedItem = value;

				// Start popping down the control, adjusting its width and height before it is shown.
				listbox.Height = Math.Max(font.Height + 2, Math.Min(200, listbox.PreferredHeight));
				// With the height above, the list is at most 200 pixels tall and at least one font
				// row plus 2. It is never narrower than the edited cell.
				listbox.Width = Math.Max(maxsize, bounds.Width);

				// This blocks until the drop-down closes. A selection change closes it through
				// OnListBoxChanged.
				edSvc.DropDownControl(listbox);

				// see if the user selected something. If so, replace the value.
				if (listbox.SelectedItem != null)
					return listbox.SelectedItem;
				else
					return value;
			}

			return value;
		}

		/// <summary>
		/// Any selection change, by mouse or keyboard, ends the edit at once.
		/// </summary>
		void OnListBoxChanged(object sender, EventArgs e) {
			edSvc.CloseDropDown();
		}
	}

	// Custom listbox for use with the standardvalues dropdown.
	// Handles maintaining a width based on a maximum item's width
	// and special handling of paintable items.
	internal class StandardValuesListBox : ListBox {
		GenericValueEditor editor;

		public StandardValuesListBox(GenericValueEditor control)
			: base() {
			this.editor = control;
			BorderStyle = BorderStyle.None ;
			IntegralHeight = false;

			// Variable owner drawing lets OnMeasureItem enlarge each row and OnDrawItem paint
			// previews.
			DrawMode = DrawMode.OwnerDrawVariable;
		}

		protected override void OnDrawItem(DrawItemEventArgs e) {
			e.DrawBackground();
			if (e.Index < 0 || e.Index >= Items.Count)
				return;

			object currentValue = Items[e.Index];

			Rectangle r = e.Bounds;
			if (editor.paintValueSupported) {
				Pen pen = new Pen(this.ForeColor);
				try {
					Rectangle paintRect = e.Bounds;
					// One pixel less in height keeps the DrawRectangle border inside the row,
					// since the border covers Height + 1 pixels.
					paintRect.Height -= 1;
					if (editor.ShowPreviewOnly) {
						paintRect.X += 2;
						paintRect.Width -= 5;
					}
					else {
						// The swatch is 20 wide at offset 2, and the text starts 22 pixels in.
						// This must match the 24 reserved in EditorValue.
						paintRect.Width = 20;
						paintRect.X += 2;
						
						r.X += 22;
						r.Width -= 22;
					}

					editor.Editor.PaintValue(currentValue, e.Graphics, paintRect);

					e.Graphics.DrawRectangle(pen, paintRect);
				}
				finally {
					pen.Dispose();
				}
			}

			// Text is left out only when a preview alone stands for the value.
			if (!editor.ShowPreviewOnly || !editor.paintValueSupported) {
				Brush foreColorBrush = new SolidBrush(e.ForeColor);

				StringFormat format = new StringFormat();

				try {
					e.Graphics.DrawString(
						editor.GetValueAsText(currentValue),
						this.Font, foreColorBrush,
						r,
						format);				
				}
				finally {
					foreColorBrush.Dispose();
					format.Dispose();
				}
			}
		}

		protected override void OnMeasureItem(MeasureItemEventArgs e) {
			// The extra pixel per row leaves room for the swatch border.
			e.ItemHeight += 1;
		}
	}
}
