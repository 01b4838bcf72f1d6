/*
 * Edits a multi-line caption in a DialogLayout frame with OK and Cancel; the caller sets Caption
 * before showing it and reads it after OK.
 */
using System.Windows.Forms;

namespace Valbetro.Editor
{
	/// <summary>
	/// Edits the caption of a text asset.
	/// </summary>
	public sealed class AssetCaptionDialog : System.Windows.Forms.Form
	{
		private TextBox _captionTextBox = new TextBox();

		public AssetCaptionDialog()
		{
			DialogLayout.Apply(this, "Caption", 400, 220, true);
			_captionTextBox.SetBounds(12, 12, 376, 160);
			_captionTextBox.Multiline = true;
			// Lets Enter start a new line instead of pressing OK.
			_captionTextBox.AcceptsReturn = true;
			_captionTextBox.ScrollBars = ScrollBars.Vertical;
			Controls.Add(_captionTextBox);
		}

		public string Caption
		{
			get { return _captionTextBox.Text; }
			set { _captionTextBox.Text = value; }
		}
	}
}
