/*
 * Callback signature reporting description, status text, and progress against a maximum value.
 */
namespace Veldetix.Util.IO
{
    public delegate void ProgressDelegate(string description, string status, int maxProgress, int progress);
}
