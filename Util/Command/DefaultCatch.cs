/*
 * Shows an error in a resizable form: a label for the message, a read-only, scrolling, unwrapped
 * text box for the stack trace and an OK button, with each property passing its text straight to
 * one control or to the form's caption.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Util.Command
{
	/// <summary>
	/// The error form: what went wrong (ErrorMsg), where (StackTraceMsg), under a Title.
	/// </summary>
	public class DefaultCatch : Form
	{
		private Label _errorLabel = new Label();
		private TextBox _stackTrace = new TextBox();
		private Button _okButton = new Button();

		public DefaultCatch()
		{
			Text = "Error";
			FormBorderStyle = FormBorderStyle.Sizable;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(520, 300);
			_errorLabel.SetBounds(10, 10, 500, 48);
			_errorLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			_stackTrace.SetBounds(10, 64, 500, 190);
			// Anchored on all four sides, the trace box is the one control that grows with the
			// form, while the label only widens and the button keeps to the bottom-right corner.
			_stackTrace.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			_stackTrace.Multiline = true;
			_stackTrace.ReadOnly = true;
			_stackTrace.ScrollBars = ScrollBars.Both;
			_stackTrace.WordWrap = false;
			_okButton.Text = "OK";
			// With this DialogResult the button closes a form shown by ShowDialog, and as
			// AcceptButton it is pressed by Enter.
			_okButton.DialogResult = DialogResult.OK;
			_okButton.SetBounds(435, 264, 75, 25);
			_okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			AcceptButton = _okButton;
			Controls.AddRange(new Control[] { _errorLabel, _stackTrace, _okButton });
		}

		public string ErrorMsg
		{
			get { return _errorLabel.Text; }
			set { _errorLabel.Text = value; }
		}

		public string StackTraceMsg
		{
			get { return _stackTrace.Text; }
			set { _stackTrace.Text = value; }
		}

		public string Title
		{
			get { return Text; }
			set { Text = value; }
		}
	}
}
