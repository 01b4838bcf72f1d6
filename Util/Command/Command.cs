using System;
using System.Collections;
using System.Globalization;
using System.Threading;

namespace Util.Command
{
	/// <summary>
	/// A unit of work that CommandManager runs on a context, and undoes and redoes when it is
	/// undoable. The manager creates it from its type, fills _args from the Hashtable given to Do,
	/// runs Execute (on _thread when started asynchronously) and keeps its result in Status.
	/// </summary>
	public abstract class Command
	{
		/// <summary>
		/// The culture for comparisons and case changes that must not depend on the user's locale.
		/// </summary>
		public static readonly CultureInfo UsaCultureInfo = new CultureInfo("en-US", false);

		/// <summary>
		/// The arguments given to CommandManager.Do, by name.
		/// </summary>
		protected Hashtable _args = new Hashtable();

		/// <summary>
		/// The thread the command runs on when it was started asynchronously, else null.
		/// </summary>
		protected Thread _thread;

		private CommandResult _status = CommandResult.Pending;

		/// <summary>
		/// Raised, on the command's own thread, with each step of its progress.
		/// </summary>
		public event Util.Progress.ProgressEventHandler Progress;

		/// <summary>
		/// Raised, on the command's own thread, when a run (do, undo or redo) has ended.
		/// </summary>
		public event CommandEventHandler Finished;

		public virtual string Name
		{
			get { return GetType().Name; }
		}

		public virtual string Description
		{
			get { return Name; }
		}

		/// <summary>
		/// Only undoable commands that succeed go onto the undo stack.
		/// </summary>
		public virtual bool IsUndoable
		{
			get { return false; }
		}

		/// <summary>
		/// Pending before the first run, InProcess while it runs, then the result of the run.
		/// </summary>
		public CommandResult Status
		{
			get { return _status; }
			protected internal set { _status = value; }
		}

		/// <summary>
		/// True once a run has ended.
		/// </summary>
		public bool IsFinished
		{
			get { return _status != CommandResult.Pending && _status != CommandResult.InProcess; }
		}

		protected abstract CommandResult Execute(object sender, IContext context);

		protected abstract void Unexecute(object sender, IContext context);

		/// <summary>
		/// Stops a command that runs on its own thread; it ends Cancelled. Commands that can stop
		/// at a safe point override this.
		/// </summary>
		public virtual void Abort()
		{
			if (_thread != null && _thread.IsAlive && _thread != Thread.CurrentThread)
			{
				_thread.Abort();
				_thread.Join();
				_status = CommandResult.Cancelled;
			}
		}

		protected void OnProgress(ProgressEventArgs e)
		{
			Util.Progress.ProgressEventHandler progress = Progress;
			if (progress != null)
				progress(this, e);
		}

		internal void SetArgs(Hashtable args)
		{
			_args = args == null ? new Hashtable() : args;
		}

		internal void SetThread(Thread thread)
		{
			_thread = thread;
		}

		/// <summary>
		/// Runs Execute; an exception ends the run as a failure and is passed on.
		/// </summary>
		internal CommandResult Run(object sender, IContext context)
		{
			_status = CommandResult.InProcess;
			try
			{
				CommandResult result = Execute(sender, context);
				// Abort may have settled the status while the command ran.
				if (_status == CommandResult.InProcess)
					_status = result;
			}
			catch (ThreadAbortException)
			{
				_status = CommandResult.Cancelled;
				Thread.ResetAbort();
			}
			catch
			{
				_status = CommandResult.Failure;
				throw;
			}
			finally
			{
				OnFinished();
			}
			return _status;
		}

		internal void RunUndo(object sender, IContext context)
		{
			try
			{
				Unexecute(sender, context);
			}
			finally
			{
				OnFinished();
			}
		}

		private void OnFinished()
		{
			CommandEventHandler finished = Finished;
			if (finished != null)
				finished(this, new CommandEventArgs(this));
		}
	}
}
