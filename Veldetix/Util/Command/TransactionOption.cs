namespace Veldetix.Util.Command
{
	/// <summary>
	/// Indicates transaction option for onscreen command execution.
	/// </summary>
	public enum TransactionOption
	{
		/// <summary>
		/// Execute command within a new database transaction.
		/// </summary>
		Default=0,

		/// <summary>
		/// Execute command within and existing or new database transaction.
		/// </summary>
		Shared=1
	}
}
