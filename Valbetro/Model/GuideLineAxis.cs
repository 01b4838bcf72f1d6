namespace Valbetro.Model
{
	/// <summary>
	/// Applies to guideline. Indicate whether this particular guideline is vertical or horizontal.
	/// </summary>
	public enum GuideLineAxis
	{
		Horizontal,
		Vertical
    }
}
