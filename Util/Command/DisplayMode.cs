namespace Util.Command
{
	/// <summary>
	/// Label is 0, so it is the value of an unassigned field.
	/// </summary>
	public enum DisplayMode
	{
		Label,
		List,
		/// <summary>
		/// A progress bar with the current step, as it comes.
		/// </summary>
		RealTime,
		/// <summary>
		/// A progress bar with what the whole job does and its current step.
		/// </summary>
		FullProgress
	}
}
