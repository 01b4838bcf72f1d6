/*
 * Delegate signature for handlers taking a sender and ProgressEventArgs.
 */
namespace Veldetix.Util.Command
{
	public delegate void ProgressEventHandler(object sender, ProgressEventArgs e);
}
