using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace Util.Command
{
	/// <summary>
	/// Follows a running command: shows its progress as the DisplayMode asks, lets the user cancel
	/// it when the dialog was made cancellable (Abort), and closes itself when the command ends.
	/// </summary>
	public class ProgressDialog : Form
	{
		private Command _command;
		private DisplayMode _mode;
		private ProgressBar _progressBar = new ProgressBar();
		private Label _overallLabel = new Label();
		private Label _statusLabel = new Label();
		private ListBox _steps = new ListBox();
		private Button _cancelButton = new Button();

		public ProgressDialog(string title, bool cancellable, DisplayMode mode)
		{
			_mode = mode;
			Text = title;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			ControlBox = false;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(400, mode == DisplayMode.List ? 220 : 120);

			_overallLabel.SetBounds(10, 10, 380, 18);
			_overallLabel.Visible = mode == DisplayMode.FullProgress;
			_statusLabel.SetBounds(10, mode == DisplayMode.FullProgress ? 30 : 10, 380, 18);
			_statusLabel.Visible = mode != DisplayMode.List;
			_progressBar.SetBounds(10, 52, 380, 20);
			_progressBar.Visible = mode == DisplayMode.RealTime || mode == DisplayMode.FullProgress;
			_steps.SetBounds(10, 10, 380, 160);
			_steps.Visible = mode == DisplayMode.List;
			_cancelButton.Text = "Cancel";
			_cancelButton.SetBounds(315, ClientSize.Height - 35, 75, 25);
			_cancelButton.Visible = cancellable;
			_cancelButton.Click += new EventHandler(_cancelButton_Click);
			Controls.AddRange(new Control[] { _overallLabel, _statusLabel, _progressBar, _steps, _cancelButton });
		}

		/// <summary>
		/// The command to follow.
		/// </summary>
		public Command Command
		{
			get { return _command; }
			set
			{
				_command = value;
				_command.Progress += new Util.Progress.ProgressEventHandler(_command_Progress);
				_command.Finished += new CommandEventHandler(_command_Finished);
			}
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			// A command that ended before the dialog opened closes it at once.
			if (_command == null || _command.IsFinished)
				Close();
		}

		protected override void OnClosed(EventArgs e)
		{
			if (_command != null)
			{
				_command.Progress -= new Util.Progress.ProgressEventHandler(_command_Progress);
				_command.Finished -= new CommandEventHandler(_command_Finished);
			}
			base.OnClosed(e);
		}

		private void _command_Progress(object sender, ProgressEventArgs e)
		{
			if (IsHandleCreated)
				BeginInvoke(new Util.Progress.ProgressEventHandler(_showProgress), new object[] { sender, e });
		}

		private void _showProgress(object sender, ProgressEventArgs e)
		{
			if (e.OverallDescription != null)
				_overallLabel.Text = e.OverallDescription;
			_statusLabel.Text = e.StatusDescription;
			if (_mode == DisplayMode.List)
				_steps.SelectedIndex = _steps.Items.Add(e.StatusDescription);
			if (e.Maximum > 0)
			{
				_progressBar.Maximum = e.Maximum;
				_progressBar.Value = Math.Max(0, Math.Min(e.Value, e.Maximum));
			}
		}

		private void _command_Finished(object sender, CommandEventArgs e)
		{
			if (IsHandleCreated)
				BeginInvoke(new MethodInvoker(Close));
		}

		/// <summary>
		/// The command is stopped from another thread, so that this one goes on showing what it
		/// does until it ends.
		/// </summary>
		private void _cancelButton_Click(object sender, EventArgs e)
		{
			_cancelButton.Enabled = false;
			_statusLabel.Text = "Cancelling...";
			Command command = _command;
			ThreadPool.QueueUserWorkItem(delegate { command.Abort(); });
		}
	}
}
