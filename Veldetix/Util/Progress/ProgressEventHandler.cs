/*
 * Serializable event handler signature taking a sender and ProgressEventArgs.
 */
namespace Veldetix.Util.Progress
{
    using System;

    [Serializable]
    public delegate void ProgressEventHandler (Object sender, ProgressEventArgs e);
}
