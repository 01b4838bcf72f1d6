#region using
using System;
#endregion using

namespace Util.Command
{
    /// <summary>
    /// In the event of a broadcast event through a singleton, convey participants in a
    /// command through a broadcasted event that conveys the command.
    /// </summary>
    public class CommandEventArgs : EventArgs
    {
        /// <summary>
        /// Private backing field for corresponding public property
        /// </summary>
        private Command _command;

        /// <summary>
        /// The command created in this execution stack.
        /// </summary>
        public Command Command { get { return (_command); } }

        /// <summary>
        /// Constructor - orchestrate values and invoke the base
        /// </summary>
        /// <param name="command">
        /// The command created in this execution stack.
        /// </param>
        public CommandEventArgs(Command command)
        {
            // No null check, so a null command is accepted and Command then returns null; nothing
            // else assigns the field, so it stays fixed after construction.
            _command = command;
        }
    }
}
