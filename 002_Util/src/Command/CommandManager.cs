using System.Windows.Forms ;

namespace Util.Command
{
    /// <summary>
    /// Default is zero, so an unassigned value means Default.
    /// </summary>
    public enum TransactionOption 
    {
        Default  = 0x0,
        Shared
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
		Pending = 4
	}

	public delegate void ProgressEventHandler(object sender, ProgressEventArgs e);
}
