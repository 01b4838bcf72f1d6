using System;
using System.Drawing;
using System.Windows.Forms;

namespace Valbetro.Synchronization
{
	/// <summary>
	/// Asks for the repository: its server (a WebDAV address starting with http, or a shared
	/// folder), and the user name and password the server is accessed with.
	/// </summary>
	public sealed class RepositoryInfoDlg : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox _serverTextBox = new TextBox();
		private System.Windows.Forms.TextBox _usernameTextBox = new TextBox();
		private System.Windows.Forms.TextBox _passwordTextBox = new TextBox();

		/// <summary>
		/// Shows the given values; null shows as empty.
		/// </summary>
		public RepositoryInfoDlg(string server, string username, string password)
		{
			InitializeComponent();
			_serverTextBox.Text = server;
			_usernameTextBox.Text = username;
			_passwordTextBox.Text = password;
		}

		/// <summary>
		/// The values as entered, never null.
		/// </summary>
		public string Server
		{
			get { return _serverTextBox.Text; }
		}

		public string Username
		{
			get { return _usernameTextBox.Text; }
		}

		public string Password
		{
			get { return _passwordTextBox.Text; }
		}

		private void InitializeComponent()
		{
			Button okButton = new Button();
			Button cancelButton = new Button();
			string[] labels = { "&Server:", "&Username:", "&Password:" };
			TextBox[] textBoxes = { _serverTextBox, _usernameTextBox, _passwordTextBox };
			for (int i = 0; i < textBoxes.Length; i++)
			{
				Label label = new Label();
				label.Text = labels[i];
				label.SetBounds(8, 12 + i * 28, 72, 16);
				textBoxes[i].SetBounds(80, 10 + i * 28, 296, 20);
				Controls.Add(label);
				Controls.Add(textBoxes[i]);
			}
			_passwordTextBox.PasswordChar = '*';
			okButton.DialogResult = DialogResult.OK;
			okButton.Text = "&OK";
			okButton.SetBounds(216, 96, 75, 23);
			cancelButton.DialogResult = DialogResult.Cancel;
			cancelButton.Text = "&Cancel";
			cancelButton.SetBounds(301, 96, 75, 23);
			Controls.Add(okButton);
			Controls.Add(cancelButton);
			AcceptButton = okButton;
			CancelButton = cancelButton;
			ClientSize = new Size(384, 128);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Repository Settings";
		}
	}
}
