/*
 * Adapts the generic command base for importer commands by casting the context to Context and
 * forwarding to DoCommand and UndoCommand.
 */
using Util.Command;

namespace Valbetro.Importer.PPT.Command
{
    /// <summary>
    /// Superklasse för Commados till ImporterApplication
    /// </summary>
    public abstract class ImporterCommand : Util.Command.Command
    {
        protected override CommandResult Execute(object sender, IContext c)
        {
            // A context that is not a Context throws InvalidCastException here.
            return DoCommand(sender, (Context)c);
        }

        protected override void Unexecute(object sender, IContext c)
        {
            UndoCommand(sender, (Context)c);
        }

        public override bool IsUndoable
        {
            get
            {
                // Reports false unless a subclass overrides it.
                return false;
            }
        }

        protected abstract CommandResult DoCommand(object sender, Context context);
        protected abstract void UndoCommand(object sender, Context context);
    }
}
