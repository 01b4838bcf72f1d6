using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Util.Exceptions;

namespace Util.IO
{
	/// <summary>
	/// Copies the folder tree of FromFolder into toFolder, file by file, showing how far it got,
	/// and closes itself when it ends. WorkDone says that the whole tree was copied; Cancel stops
	/// the copy after the file at hand.
	/// </summary>
	public class XcopyWithProgress : Form
	{
		private string _fromFolder = string.Empty;
		private string _toFolder = string.Empty;
		private bool _workDone;
		private volatile bool _cancelled;
		private Label _fileLabel = new Label();
		private ProgressBar _progressBar = new ProgressBar();
		private Button _cancelButton = new Button();

		public XcopyWithProgress()
		{
			FormBorderStyle = FormBorderStyle.FixedDialog;
			ControlBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(400, 100);
			_fileLabel.SetBounds(10, 10, 380, 18);
			_progressBar.SetBounds(10, 32, 380, 20);
			_cancelButton.Text = "Cancel";
			_cancelButton.SetBounds(315, 65, 75, 25);
			_cancelButton.Click += new EventHandler(_cancelButton_Click);
			Controls.AddRange(new Control[] { _fileLabel, _progressBar, _cancelButton });
		}

		public string FromFolder
		{
			get { return _fromFolder; }
			set { _fromFolder = value; }
		}

		public string toFolder
		{
			get { return _toFolder; }
			set { _toFolder = value; }
		}

		public string TitleBar
		{
			get { return Text; }
			set { Text = value; }
		}

		/// <summary>
		/// True once every file of the tree was copied.
		/// </summary>
		public bool WorkDone
		{
			get { return _workDone; }
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			ThreadPool.QueueUserWorkItem(delegate { _copy(); });
		}

		/// <summary>
		/// Makes the folders first, then copies the files over any that stand in the way; the
		/// first failure ends the copy and is shown to the user.
		/// </summary>
		private void _copy()
		{
			string source = Path.GetFullPath(_fromFolder).TrimEnd(Path.DirectorySeparatorChar);
			string from = source;
			string to = _toFolder;
			string error = null;
			try
			{
				if (!Directory.Exists(source))
					throw new DirectoryNotFoundException();
				Find find = new Find();
				find.FindIt(source);
				if (find.GotWarnings)
					throw new UnauthorizedAccessException(find.Warnings[0]);
				Directory.CreateDirectory(_toFolder);
				foreach (string dir in find.Dirs)
					Directory.CreateDirectory(Path.Combine(_toFolder, dir.Substring(source.Length + 1)));
				for (int i = 0; i < find.Files.Count && !_cancelled; i++)
				{
					FileInfo file = (FileInfo)find.Files[i];
					from = file.FullName;
					to = Path.Combine(_toFolder, from.Substring(source.Length + 1));
					_show(from.Substring(source.Length + 1), i, find.Files.Count);
					file.CopyTo(to, true);
				}
				_workDone = !_cancelled;
			}
			catch (Exception xcp)
			{
				error = FileCopyExpectionHandling.CopyErrorMsg(xcp, from, to, true);
				if (error.Length == 0)
					error = xcp.Message;
			}
			BeginInvoke(new MethodInvoker(delegate
			{
				if (error != null)
					MessageBox.Show(this, error, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				Close();
			}));
		}

		private void _show(string file, int done, int count)
		{
			BeginInvoke(new MethodInvoker(delegate
			{
				_fileLabel.Text = file;
				_progressBar.Maximum = count;
				_progressBar.Value = done;
			}));
		}

		private void _cancelButton_Click(object sender, EventArgs e)
		{
			_cancelled = true;
			_cancelButton.Enabled = false;
		}
	}
}
