namespace Veldetix.Util.Command
{
	/// <summary>
	/// Preferred method of command display.
	/// </summary>
	public enum DisplayMode
	{
		/// <summary>
		/// Display command as a single command instance.
		/// </summary>
		Label=0,

		/// <summary>
		/// Display series of commands as a list.
		/// </summary>
		List=1
	}
}
