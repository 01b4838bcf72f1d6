using System.Windows.Forms;

namespace Valbetro.Editor
{
	/// <summary>
	/// A message under a title, with an OK button.
	/// </summary>
	public sealed class GeneralMsg : System.Windows.Forms.Form
	{
		private Label _messageLabel;

		public GeneralMsg()
		{
			DialogLayout.Apply(this, "", 360, 110, false);
			_messageLabel = DialogLayout.AddLabel(this, "", 12, 12, 336, 56);
		}

		public string Title
		{
			get { return Text; }
			set { Text = value; }
		}

		public string Message
		{
			get { return _messageLabel.Text; }
			set { _messageLabel.Text = value; }
		}
	}
}
