/*
 * Lists the active presentation's styles, read once when the dialog is built; Style selects one
 * before showing and returns the chosen one, or null when none is selected.
 */
using System.Windows.Forms;
using Valbetro.Model;

namespace Valbetro.Editor
{
	/// <summary>
	/// Picks one of the text styles of the active presentation.
	/// </summary>
	public sealed class StylePickerDialog : System.Windows.Forms.Form
	{
		private ListBox _stylesListBox = new ListBox();

		public StylePickerDialog()
		{
			DialogLayout.Apply(this, "Text Style", 280, 230, true);
			_stylesListBox.SetBounds(12, 12, 256, 166);
			foreach (Style style in ContextHandler.Instance.ActiveContext.Presentation.Styles)
				_stylesListBox.Items.Add(style);
			// A double-click accepts, as OK does.
			_stylesListBox.DoubleClick += delegate { DialogResult = DialogResult.OK; };
			Controls.Add(_stylesListBox);
		}

		public Style Style
		{
			get { return (Style)_stylesListBox.SelectedItem; }
			set { _stylesListBox.SelectedItem = value; }
		}
	}
}
