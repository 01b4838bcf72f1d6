using System.IO;
using System.Windows.Forms;

namespace Valbetro.Editor
{
	/// <summary>
	/// Asked when a different file of the same name already stands where a file is to be copied:
	/// Overwrite closes with Ignore, Rename with No (NewFileName then names the new file in the
	/// same folder), Cancel with Cancel.
	/// </summary>
	public sealed class RenameOverwriteDialog : System.Windows.Forms.Form
	{
		private string _targetPath;
		private TextBox _nameTextBox = new TextBox();

		public RenameOverwriteDialog(string targetPath)
		{
			_targetPath = targetPath;
			DialogLayout.Apply(this, "File Exists", 420, 130, true, "&Overwrite", DialogResult.Ignore);
			AcceptButton = null;
			DialogLayout.AddLabel(this, "A different file named '" + Path.GetFileName(targetPath) + "' is already in\n'" + Path.GetDirectoryName(targetPath) + "'.\nOverwrite it, or copy under a new name:", 12, 8, 396, 46);
			_nameTextBox.SetBounds(12, 60, 300, 20);
			_nameTextBox.Text = Path.GetFileName(targetPath);
			Button renameButton = new Button();
			renameButton.Text = "&Rename";
			renameButton.DialogResult = DialogResult.No;
			renameButton.SetBounds(333, 58, 75, 25);
			Controls.AddRange(new Control[] { _nameTextBox, renameButton });
		}

		/// <summary>
		/// The full path of the new name, in the folder of the file that stood in the way.
		/// </summary>
		public string NewFileName
		{
			get { return Path.Combine(Path.GetDirectoryName(_targetPath), _nameTextBox.Text); }
		}
	}
}
