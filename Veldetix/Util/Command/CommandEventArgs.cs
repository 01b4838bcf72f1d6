namespace Veldetix.Util.Command
{
	using System;
	
	/// <summary>
	/// EventArgs subclass to pass a command to an event handler.
	/// </summary>
	public class CommandEventArgs : EventArgs
	{
		private Command _command;
		
		/// <summary>
		/// Returns the contained Command
		/// </summary>
		public Command Command
		{
			get { return this._command; }
		}

		/// <summary>
		/// CommandEventArgs ctor.
		/// </summary>
		/// <param name="command">The command to contain in the EventArgs</param>
		public CommandEventArgs(Command command)
		{
			// The command is stored as given, with no null check, and cannot be replaced
			// afterwards because the property has no setter.
			this._command = command;
		}
	}
}
