namespace Veldetix.Util.Command
{
	/// <summary>
	/// Result of command execution
	/// </summary>
	public enum CommandResult : int
	{
		/// <summary>
		/// Command was performed without errors.
		/// </summary>
		Succeeded=0,

		/// <summary>
		/// Command execution was cancelled, typically by the user.
		/// </summary>
		Cancelled=1,

		/// <summary>
		/// Command failed to execute.
		/// </summary>
		Failed=2,

		/// <summary>
		/// Command is executing or running.
		/// </summary>
		Executing=3,

		/// <summary>
		/// Command has not yet begun running.
		/// </summary>
		Pending=4
	}
}
