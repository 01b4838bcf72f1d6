/*
 * Delegate signature for handlers taking a sender and CommandEventArgs.
 */
namespace Veldetix.Util.Command
{
	public delegate void CommandEventHandler(object sender, CommandEventArgs e);
}
