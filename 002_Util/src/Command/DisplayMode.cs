namespace Util.Command
{
	/// <summary>
	/// Label is 0, so it is the value of an unassigned field.
	/// </summary>
	public enum DisplayMode
	{
		Label,
		List
	}
}
