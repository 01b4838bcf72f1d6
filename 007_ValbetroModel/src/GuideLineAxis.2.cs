namespace Valbetro.Model
{
	/// <summary>
	/// Summary description for GuideLineAxis.
	/// </summary>
	public enum GuideLineAxis
	{
		/// <summary>
		/// Starts at one, so a default zero value matches neither axis.
		/// </summary>
		Horizontal = 1,
		Vertical,
	}
}
