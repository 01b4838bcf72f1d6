using System.Drawing;
using System.Windows.Forms;

namespace Valbetro.Editor
{
	/// <summary>
	/// The frame the editor's small dialogs share: a fixed dialog centred on its owner, with OK
	/// (and Cancel) at its bottom right.
	/// </summary>
	internal static class DialogLayout
	{
		internal static void Apply(Form form, string title, int width, int height, bool withCancel)
		{
			Apply(form, title, width, height, withCancel, "&OK", DialogResult.OK);
		}

		/// <summary>
		/// The same, with okText on the accepting button, which closes the dialog with okResult.
		/// </summary>
		internal static void Apply(Form form, string title, int width, int height, bool withCancel, string okText, DialogResult okResult)
		{
			form.Text = title;
			form.FormBorderStyle = FormBorderStyle.FixedDialog;
			form.MaximizeBox = false;
			form.MinimizeBox = false;
			form.ShowInTaskbar = false;
			form.StartPosition = FormStartPosition.CenterParent;
			form.ClientSize = new Size(width, height);
			Button okButton = new Button();
			okButton.Text = okText;
			okButton.DialogResult = okResult;
			okButton.SetBounds(width - (withCancel ? 168 : 87), height - 37, 75, 25);
			form.AcceptButton = okButton;
			form.Controls.Add(okButton);
			if (withCancel)
			{
				Button cancelButton = new Button();
				cancelButton.Text = "&Cancel";
				cancelButton.DialogResult = DialogResult.Cancel;
				cancelButton.SetBounds(width - 87, height - 37, 75, 25);
				form.CancelButton = cancelButton;
				form.Controls.Add(cancelButton);
			}
		}

		/// <summary>
		/// A label at the given place of form.
		/// </summary>
		internal static Label AddLabel(Form form, string text, int x, int y, int width, int height)
		{
			Label label = new Label();
			label.Text = text;
			label.SetBounds(x, y, width, height);
			form.Controls.Add(label);
			return label;
		}
	}
}
