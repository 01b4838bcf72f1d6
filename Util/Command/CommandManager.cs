using System;
using System.Collections;
using System.Threading;
using System.Windows.Forms ;

namespace Util.Command
{
    /// <summary>
    /// Default is zero, so an unassigned value means Default.
    /// </summary>
    public enum TransactionOption 
    {
        Default  = 0x0,
        Shared,
        /// <summary>
        /// Runs in the open transaction, or in one of its own: the same as Shared.
        /// </summary>
        Required = Shared,
        /// <summary>
        /// Opens a transaction that the command starts and CommitTransaction ends, so the commands
        /// done until then undo and redo with it as one; a command done so while the transaction
        /// is open joins it.
        /// </summary>
        TransactionBegin,
        /// <summary>
        /// Stands alone on the undo stack even while a transaction is open.
        /// </summary>
        DecomposeTransaction
    }

	public delegate void CommandEventHandler(
				object sender, 
				CommandEventArgs e);

	/// <summary>
	/// Explicit numbers keep each result's value independent of the declaration order.
	/// </summary>
	public enum CommandResult
	{
		Succeeded = 0,
		Cancelled = 1,
		Failed = 2,
		Executing = 3,
		Pending = 4,
		/// <summary>
		/// A step succeeded and the command goes on with the next one.
		/// </summary>
		Continue = 5,

		Success = Succeeded,
		Execute = Succeeded,
		COMMAND_SUCCESS = Succeeded,
		Cancel = Cancelled,
		COMMAND_ABORT = Cancelled,
		Failure = Failed,
		Fail = Failed,
		Error = Failed,
		COMMAND_FAILURE = Failed,
		InProcess = Executing
	}

	/// <summary>
	/// Runs the commands of one context and keeps what it did for undo and redo. A command done
	/// between BeginTransaction and CommitTransaction undoes and redoes with the others of that
	/// transaction as one.
	/// </summary>
	public class CommandManager
	{
		private static Hashtable _managers = new Hashtable();

		private IContext _context;
		// Commands and transaction boundaries, the latest on top.
		private Stack _undo = new Stack();
		private Stack _redo = new Stack();
		private int _openTransactions;

		private CommandManager(IContext context)
		{
			_context = context;
		}

		/// <summary>
		/// The one manager of context.
		/// </summary>
		public static CommandManager For(IContext context)
		{
			lock (_managers.SyncRoot)
			{
				CommandManager manager = (CommandManager)_managers[context];
				if (manager == null)
				{
					manager = new CommandManager(context);
					_managers[context] = manager;
				}
				return manager;
			}
		}

		public Command Do(object sender, Type command)
		{
			return Do(sender, command, null, false, TransactionOption.Default);
		}

		public Command Do(object sender, Type command, Hashtable args)
		{
			return Do(sender, command, args, false, TransactionOption.Default);
		}

		public Command Do(object sender, Type command, Hashtable args, bool async)
		{
			return Do(sender, command, args, async, TransactionOption.Default);
		}

		public Command Do(object sender, Type command, Hashtable args, TransactionOption transactionOption)
		{
			return Do(sender, command, args, false, transactionOption);
		}

		/// <summary>
		/// Creates the command from its type and runs it with args; async runs it on a thread of
		/// its own and returns at once (Status then says how far it is). The command is returned
		/// either way.
		/// </summary>
		public Command Do(object sender, Type command, Hashtable args, bool async, TransactionOption transactionOption)
		{
			Command cmd = (Command)Activator.CreateInstance(command, true);
			cmd.SetArgs(args);
			if (transactionOption == TransactionOption.TransactionBegin && _openTransactions == 0)
				BeginTransaction();
			if (!async)
			{
				_record(cmd, cmd.Run(sender, _context));
				return cmd;
			}
			Thread thread = new Thread(delegate()
			{
				CommandResult result;
				try
				{
					result = cmd.Run(sender, _context);
				}
				catch (Exception)
				{
					result = CommandResult.Failed;
				}
				_record(cmd, result);
			});
			thread.SetApartmentState(ApartmentState.STA);
			thread.IsBackground = true;
			cmd.SetThread(thread);
			cmd.Status = CommandResult.InProcess;
			thread.Start();
			return cmd;
		}

		private void _record(Command cmd, CommandResult result)
		{
			if (result != CommandResult.Succeeded || !cmd.IsUndoable)
				return;
			lock (this)
			{
				_undo.Push(cmd);
				_redo.Clear();
			}
		}

		public void BeginTransaction()
		{
			lock (this)
			{
				_undo.Push(TransactionBoundaryType.Start);
				_openTransactions++;
			}
		}

		public void CommitTransaction()
		{
			lock (this)
			{
				if (_openTransactions == 0)
					return;
				_openTransactions--;
				// A transaction in which nothing was done leaves nothing to undo.
				if (_undo.Peek() is TransactionBoundaryType && (TransactionBoundaryType)_undo.Peek() == TransactionBoundaryType.Start)
					_undo.Pop();
				else
					_undo.Push(TransactionBoundaryType.End);
			}
		}

		public bool CanUndo
		{
			get { lock (this) return _openTransactions == 0 && _undo.Count > 0; }
		}

		public bool CanRedo
		{
			get { lock (this) return _openTransactions == 0 && _redo.Count > 0; }
		}

		/// <summary>
		/// Undoes the last command, or the last transaction as a whole.
		/// </summary>
		public void Undo(object sender)
		{
			if (!CanUndo)
				return;
			foreach (object entry in _move(_undo, _redo))
			{
				Command cmd = entry as Command;
				if (cmd != null)
					cmd.RunUndo(sender, _context);
			}
		}

		/// <summary>
		/// Does again what the last Undo undid.
		/// </summary>
		public void Redo(object sender)
		{
			if (!CanRedo)
				return;
			foreach (object entry in _move(_redo, _undo))
			{
				Command cmd = entry as Command;
				if (cmd != null)
					cmd.Run(sender, _context);
			}
		}

		/// <summary>
		/// Moves the top entry of from, with the whole transaction it closes, onto to, and gives
		/// the entries in the order they were taken (latest first).
		/// </summary>
		private ArrayList _move(Stack from, Stack to)
		{
			ArrayList moved = new ArrayList();
			lock (this)
			{
				int depth = 0;
				do
				{
					object entry = from.Pop();
					if (entry is TransactionBoundaryType)
						depth += (TransactionBoundaryType)entry == TransactionBoundaryType.End ? 1 : -1;
					moved.Add(entry);
				}
				while (depth != 0 && from.Count > 0);
				// The transaction lies reversed on the other stack: its Start marker on top.
				foreach (object entry in moved)
					to.Push(_flip(entry));
			}
			return moved;
		}

		private static object _flip(object entry)
		{
			if (entry is TransactionBoundaryType)
				return (TransactionBoundaryType)entry == TransactionBoundaryType.End ? TransactionBoundaryType.Start : TransactionBoundaryType.End;
			return entry;
		}
	}
}
