/*
 * Runs synchronization commands through a CommandManager bound to one Context, which carries the
 * owner window, repository info, credentials, sizes and results between this class and the
 * commands. Each public call loads the inputs into the context and starts a command with mgr.Do.
 * It then binds the command to a modal progress dialog and, once the dialog closes, reads back the
 * command's status and the context. The static helpers format byte counts and ask the user to
 * confirm a transfer size.
 */
using System;
using System.Windows.Forms;

using Util.Command;
using Valbetro.Synchronization.Command;

namespace Valbetro.Synchronization
{
	/// <summary>
	/// Used to handle sychronization within a Valbetro editor or presenter
	/// application
	/// </summary>
	public sealed class FileSynch
	{
		/// <summary>
		/// Upload and Download share the values of EditorUpload and EditorDownload, so they take
		/// the same switch branches in DoSynch.
		/// </summary>
		public enum SynchType 
		{
			EditorUpload,
			EditorDownload,
			Presenter,
			Player,
			// The names the Editor's File > Synchronize menu gives them.
			Upload = EditorUpload,
			Download = EditorDownload
		}
		public enum ConfirmTransfer
		{
			confirmUp,
			confirmDown,
			confirmBoth
		}

		public FileSynch(IWin32Window owner)
		{
			mContext = new Context();
			mContext.Owner = owner;
			mgr = CommandManager.For(mContext);
		}

		/// <summary>
		/// Sizes are reset before the command runs and copied to the out parameters whatever the
		/// outcome. Only Success returns true, and a failure message appears only when Description
		/// is non-empty.
		/// </summary>
		public bool GetPlayerTransferBytes(RepositoryInfo repositoryInfo, Credentials cred, out long upSize, out long downSize) 
		{
			
			_progressDlg = new ProgressDialog("Synchronization", true, DisplayMode.RealTime);			
			mContext.RepositoryInfo = repositoryInfo;
			mContext.Credentials = cred;
			mContext.UpSize = 0;
			mContext.DownSize = 0;

			Util.Command.Command cmd = mgr.Do(this, typeof(GetPlayerTransferBytesCommand), null, true);
			_progressDlg.Command = cmd;
			_progressDlg.ShowDialog();

			upSize = mContext.UpSize;
			downSize = mContext.DownSize;

			switch (cmd.Status) 
			{
				case CommandResult.Success:
					_progressDlg.Dispose();
					return true;
				case CommandResult.Failure:
					if (mContext.Description != "") MessageBox.Show(mContext.Owner, mContext.Description, "Operation Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
					_progressDlg.Dispose();
					return false;
				case CommandResult.Cancelled:
					_progressDlg.Dispose();
					return false;
				default:
					_progressDlg.Dispose();
					return false;
			}
		}

		public bool DoSynch(object sender, SynchType synchtype, RepositoryInfo ri, Credentials cred) 
		{
			mContext.RepositoryInfo = ri;
			mContext.Credentials = cred;
			mContext.UpSize = 0;
			mContext.DownSize = 0;

			Util.Command.Command cmd = null;
			string title = "Synchronization";

			switch(synchtype) 
			{
				case SynchType.EditorUpload:
					cmd = mgr.Do(sender, typeof(EditorPostCommand), null, true);
					title = "Progress [Upload to Repository]";
					break;
				case SynchType.EditorDownload:
					cmd = mgr.Do(sender, typeof(EditorUpdateCommand), null, true);
					title = "Progress [Download from Repository]";
					break;
				case SynchType.Presenter:
					cmd = mgr.Do(sender, typeof(PresenterSynchCommand), null, true);
					title = "Progress [Synchronize with Repository]";
					break;
				case SynchType.Player:
					cmd = mgr.Do(sender, typeof(PlayerSynchCommand), null, true);
					title = "Progress [Downloading from Respository]";
					break;
			}
			_progressDlg = new ProgressDialog(title, false, DisplayMode.RealTime);
			_progressDlg.Command = cmd;
			_progressDlg.ShowDialog();

			// Success is cleared first and set only by a successful command. A failure shows the
			// error from Description, while a cancellation returns false without a message.
			mContext.Success = false;
			switch (cmd.Status) 
			{
				case CommandResult.Success:
					mContext.Success = true;
					ShowResults();
					break;
				case CommandResult.Failure:
					ShowResults();
					break;
			}
			_progressDlg.Dispose();

			return mContext.Success;
		}

		public static bool ConfirmTransferSize(IWin32Window owner, long upSize, long downSize, ConfirmTransfer flag)
		{
			// Asked from the command's own thread: the question is put on the owner's thread,
			// which this platform's windowing needs.
			Control ownerControl = owner as Control;
			if (ownerControl != null && ownerControl.InvokeRequired)
				return (bool)ownerControl.Invoke(new Func<IWin32Window, long, long, ConfirmTransfer, bool>(ConfirmTransferSize), owner, upSize, downSize, flag);
			// No question is needed when nothing moves, or when only download is being confirmed
			// and it is zero; the user sees an information box and gets false.
			if((upSize == 0 && downSize == 0) || (downSize == 0 && flag == ConfirmTransfer.confirmDown))
			{
				MessageBox.Show(owner, "All files are in sync", "No sync needed", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return false;
			}

			string uploadString   = FormatDataSize(upSize);
			string downloadString = FormatDataSize(downSize);
			string message = string.Empty;
			switch(flag)
			{
				case ConfirmTransfer.confirmBoth:
					message = "You are about to upload " + uploadString +
					          " of data, and download " + downloadString + 
						      " of data. Do you wish to proceed?";
					break;
				case ConfirmTransfer.confirmUp:
					// Under confirmUp, a zero upload with a nonzero downSize is worded as deleting
					// that amount from the server.
					if (upSize == 0)
						message = "You are about to delete " + downloadString + 
							" of unused data from the server. Do you wish to proceed?";
					else
						message = "You are about to upload " + uploadString + 
						          " of data. Do you wish to proceed?";
					break;
				case ConfirmTransfer.confirmDown:
					message = "You are about to download " + downloadString + 
						      " of data. Do you wish to proceed?";
					break;
			}

			// OK returns true; Cancel, including closing the box, returns false.
			if(MessageBox.Show(owner, message, "Confirm Sync", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.Cancel) return true;

			return false;
		}
			
		/// <summary>
		/// Sizes below 1024 are shown in bytes, below one million in kilobytes of 1024, and
		/// otherwise in megabytes of 1000000. F uses the culture's decimal digits, so in en-US 2048
		/// gives 2.00 KB and 1500000 gives 1.50 MB.
		/// </summary>
		public static string FormatDataSize(long dataSize)
		{
			if (dataSize < 1024)
				return dataSize + " bytes";
			else if (dataSize < 1000000)
				return ((double)dataSize/1024).ToString("F") + " KB";
			else
				return ((double)dataSize/1000000).ToString("F") + " MB";
		}

		/// <summary>
		/// Only a failed run reaches the message box; DoSynch calls this after both success and
		/// failure.
		/// </summary>
		private void ShowResults() 
		{
			if (mContext.Success)
				return;

			MessageBox.Show(
				mContext.Owner,
				"The update failed due to the following error: " + mContext.Description,
				"Update Failed",
				MessageBoxButtons.OK,
				MessageBoxIcon.Error
				);
		}

		#region Private Members

		private ProgressDialog	_progressDlg;
		private Context			mContext;
		private CommandManager mgr;

		#endregion
	}
}
