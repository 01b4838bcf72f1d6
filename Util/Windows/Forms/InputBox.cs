/*
 * Builds a fixed-size modal dialog in code: a prompt label above a single-line text box, with OK
 * and Cancel buttons whose DialogResult ends ShowDialog. The caller sets Prompt and, if wanted,
 * InputText before showing it, and reads InputText after OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Util.Windows.Forms
{
	/// <summary>
	/// Asks the user for one line of text under a prompt.
	/// </summary>
	public class InputBox : Form
	{
		private Label _promptLabel = new Label();
		private TextBox _inputTextBox = new TextBox();

		public InputBox()
		{
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(340, 105);
			_promptLabel.SetBounds(12, 10, 316, 20);
			_inputTextBox.SetBounds(12, 34, 316, 20);
			Button okButton = new Button();
			okButton.Text = "&OK";
			okButton.DialogResult = DialogResult.OK;
			okButton.SetBounds(172, 68, 75, 25);
			Button cancelButton = new Button();
			cancelButton.Text = "&Cancel";
			cancelButton.DialogResult = DialogResult.Cancel;
			cancelButton.SetBounds(253, 68, 75, 25);
			// Enter presses OK and Escape presses Cancel, so the keyboard closes the dialog with
			// the same results as the buttons.
			AcceptButton = okButton;
			CancelButton = cancelButton;
			Controls.AddRange(new Control[] { _promptLabel, _inputTextBox, okButton, cancelButton });
		}

		public string Prompt
		{
			get { return _promptLabel.Text; }
			// The prompt is also the window's title.
			set { _promptLabel.Text = value; Text = value; }
		}

		public string InputText
		{
			get { return _inputTextBox.Text; }
			set { _inputTextBox.Text = value; }
		}
	}
}
