/*
 * Shared base for the synchronization commands. Execute casts the context, builds a new
 * Synchronizer from RepositoryInfo and Credentials, forwards its progress events and runs the
 * subclass's DoCommand. RemoveTouchFile is called in finally on every exit, and Abort asks for
 * cancellation before forcing the worker thread to stop.
 */
using System;
using System.Threading;

using Util.Command;

namespace Valbetro.Synchronization.Command
{
    public abstract class SyncherCommand : Util.Command.Command
	{
		protected Context mContext;

		private const int abortTimeout = 15;

		protected override CommandResult Execute(object sender, Util.Command.IContext c)
		{
			bool bCaughtAbort = false;
			try
			{
				mContext = (Context)c;

				mContext.Synchronizer = new Synchronizer(mContext.RepositoryInfo.Server, 
					mContext.RepositoryInfo.LocalRoot,
					mContext.Credentials,
					mContext.RepositoryInfo.GUID);
			
				mContext.Description = string.Empty;

				mContext.Synchronizer.OnProgress += new Synchronizer.OnProgressHandler(OnProgress);

				return DoCommand(sender);
			}
			catch (ThreadAbortException)
			{
				// A thread abort is caught and then reset in finally, so the thread carries on and
				// Execute returns COMMAND_ABORT.
				bCaughtAbort = true;
			}
			finally
			{
				Context cx = (Context) c;
				cx.Synchronizer.RemoveTouchFile();
				if ( bCaughtAbort )
					Thread.ResetAbort();		// Reset the thread since we caught the exception
			}
			return CommandResult.COMMAND_ABORT;
		}

		public override void Abort()
		{
			mContext.Synchronizer.Cancel = true;
			DateTime PreBlockTime = DateTime.Now;
			while ( this._thread.IsAlive == true)
			{
				Thread.Sleep(100);

				// check for time out
				TimeSpan PostBlockTime = DateTime.Now.Subtract(PreBlockTime);
				// Seconds is the seconds component of the elapsed span; for example, after 16 s it
				// reads 16, which exceeds 15, so the thread is aborted and joined.
				if (PostBlockTime.Seconds > SyncherCommand.abortTimeout)
				{
					this._thread.Abort();
					this._thread.Join();
					Status = CommandResult.COMMAND_ABORT;
					break;
				}
			}
		}

		protected override void Unexecute(object sender, Util.Command.IContext c)
		{
		}

		protected void UpdateProgress(int current, int total, string currentMsg, string overallMsg)
		{
			// ProgressEventArgs takes total before current, the reverse of this method's parameter
			// order.
			ProgressEventArgs e = new ProgressEventArgs(total, current, currentMsg, overallMsg);
			this.OnProgress(e);
		}

		protected abstract CommandResult DoCommand(object sender);
	}
}
