/*
 * Runs a CommandManager through undo, redo, transactions, failing results and asynchronous runs.
 * Its commands write into a Log context, so each step can be checked as the log's comma-joined
 * text. Append adds its Text argument on execute and removes it on undo. Wait reports progress and
 * then blocks on a shared event, which each test resets before use and sets to let the command
 * end. For gives back the same manager for the same context, so each test makes its own Log to
 * start with an empty history.
 */
using System;
using System.Collections;
using System.Threading;
using Util.Command;
using Xunit;

namespace Valbetro.Tests
{
	public class CommandManagerTests
	{
		private class Log : IContext
		{
			public ArrayList Lines = new ArrayList();
		}

		private class Append : Command
		{
			public override bool IsUndoable { get { return true; } }

			protected override CommandResult Execute(object sender, IContext context)
			{
				((Log)context).Lines.Add(_args["Text"]);
				// A Result argument chooses the outcome; without one the command succeeds, which
				// lets the failure test pass Failure or Cancel through the same class.
				return (CommandResult)(_args["Result"] ?? CommandResult.Success);
			}

			protected override void Unexecute(object sender, IContext context)
			{
				((Log)context).Lines.Remove(_args["Text"]);
			}
		}

		private class Wait : Command
		{
			/// <summary>
			/// Static, so every Wait shares it; a test must Reset it before Do, or the command ends
			/// at once.
			/// </summary>
			public static ManualResetEvent Go = new ManualResetEvent(false);

			protected override CommandResult Execute(object sender, IContext context)
			{
				OnProgress(new ProgressEventArgs(2, 1, "waiting"));
				Go.WaitOne();
				return CommandResult.Success;
			}

			protected override void Unexecute(object sender, IContext context)
			{
			}
		}

		private static Hashtable Args(string text)
		{
			Hashtable args = new Hashtable();
			args["Text"] = text;
			return args;
		}

		private static string Text(Log log)
		{
			return string.Join(",", (string[])log.Lines.ToArray(typeof(string)));
		}

		[Fact]
		public void UndoAndRedoGoBackAndForthInOrder()
		{
			Log log = new Log();
			CommandManager manager = CommandManager.For(log);
			Assert.Same(manager, CommandManager.For(log));
			Assert.False(manager.CanUndo);

			manager.Do(this, typeof(Append), Args("a"));
			manager.Do(this, typeof(Append), Args("b"));
			Assert.Equal("a,b", Text(log));

			manager.Undo(this);
			Assert.Equal("a", Text(log));
			Assert.True(manager.CanRedo);
			manager.Undo(this);
			Assert.Equal("", Text(log));
			Assert.False(manager.CanUndo);

			manager.Redo(this);
			Assert.Equal("a", Text(log));
			manager.Redo(this);
			Assert.Equal("a,b", Text(log));
			Assert.False(manager.CanRedo);

			// A new command after an undo drops what could have been redone.
			manager.Undo(this);
			manager.Do(this, typeof(Append), Args("c"));
			Assert.False(manager.CanRedo);
			Assert.Equal("a,c", Text(log));
		}

		[Fact]
		public void ATransactionUndoesAndRedoesAsOne()
		{
			Log log = new Log();
			CommandManager manager = CommandManager.For(log);
			manager.Do(this, typeof(Append), Args("a"));
			manager.BeginTransaction();
			manager.Do(this, typeof(Append), Args("b"));
			manager.Do(this, typeof(Append), Args("c"), TransactionOption.Required);
			Assert.False(manager.CanUndo);
			manager.CommitTransaction();

			manager.Undo(this);
			Assert.Equal("a", Text(log));
			manager.Redo(this);
			Assert.Equal("a,b,c", Text(log));

			// TransactionBegin opens one that CommitTransaction closes; an empty one leaves nothing.
			manager.Do(this, typeof(Append), Args("d"), TransactionOption.TransactionBegin);
			manager.Do(this, typeof(Append), Args("e"));
			manager.CommitTransaction();
			manager.BeginTransaction();
			manager.CommitTransaction();
			// The empty transaction adds no step, so this undo takes back d and e together, and
			// the next one takes back b and c.
			manager.Undo(this);
			Assert.Equal("a,b,c", Text(log));
			manager.Undo(this);
			Assert.Equal("a", Text(log));
		}

		[Fact]
		public void AFailedOrCancelledCommandIsNotKeptForUndo()
		{
			Log log = new Log();
			CommandManager manager = CommandManager.For(log);
			Hashtable failing = Args("x");
			failing["Result"] = CommandResult.Failure;
			Command failed = manager.Do(this, typeof(Append), failing);
			Assert.Equal(CommandResult.Failed, failed.Status);
			Hashtable cancelling = Args("y");
			cancelling["Result"] = CommandResult.Cancel;
			Assert.Equal(CommandResult.Cancelled, manager.Do(this, typeof(Append), cancelling).Status);
			Assert.False(manager.CanUndo);
		}

		[Fact]
		public void AnAsyncCommandRunsOnItsOwnThreadUntilItEndsOrIsAborted()
		{
			Log log = new Log();
			CommandManager manager = CommandManager.For(log);
			ManualResetEvent finished = new ManualResetEvent(false);

			Wait.Go.Reset();
			Command running = manager.Do(this, typeof(Wait), null, true);
			// The handler is attached after Do returns but before Go is set, so the command is
			// still blocked and Finished cannot fire before anyone listens.
			running.Finished += delegate { finished.Set(); };
			Assert.Equal(CommandResult.InProcess, running.Status);
			Wait.Go.Set();
			// Five seconds bound the wait, so a command that never ends fails the test instead of
			// hanging it.
			Assert.True(finished.WaitOne(5000));
			Assert.Equal(CommandResult.Success, running.Status);

			Wait.Go.Reset();
			Command aborted = manager.Do(this, typeof(Wait), null, true);
			// Go stays reset, so only Abort can end this run, and the asserts expect it to be
			// finished and Cancelled at once.
			aborted.Abort();
			Assert.Equal(CommandResult.Cancelled, aborted.Status);
			Assert.True(aborted.IsFinished);
		}
	}
}
