using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace Util.PropertyGrid
{
	/// <summary>
	/// The control that edits a value of one type through that type's own TypeConverter (its
	/// standard values and their text) and UITypeEditor (its painted preview). Its Bounds give the
	/// width of the drop-down that StandardValuesUIEditor opens for it.
	/// </summary>
	internal class GenericValueEditor : Control {
		TypeConverter converter;
		UITypeEditor editor;
		bool showPreviewOnly;

		/// <summary>
		/// True when the type's UITypeEditor paints a preview of a value.
		/// </summary>
		internal bool paintValueSupported;

		public GenericValueEditor(Type valueType) {
			converter = TypeDescriptor.GetConverter(valueType);
			editor = (UITypeEditor)TypeDescriptor.GetEditor(valueType, typeof(UITypeEditor));
			paintValueSupported = editor != null && editor.GetPaintValueSupported();
		}

		public UITypeEditor Editor {
			get { return editor; }
		}

		/// <summary>
		/// When set, a value is shown by its painted preview alone, without its text.
		/// </summary>
		public bool ShowPreviewOnly {
			get { return showPreviewOnly; }
			set { showPreviewOnly = value; }
		}

		public object[] GetStandardValues() {
			ICollection values = converter.GetStandardValuesSupported() ? converter.GetStandardValues() : null;
			if (values == null)
				return new object[0];
			object[] result = new object[values.Count];
			values.CopyTo(result, 0);
			return result;
		}

		public string GetValueAsText(object value) {
			return converter.ConvertToString(value);
		}
	}
}
