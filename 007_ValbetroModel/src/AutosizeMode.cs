namespace Valbetro.Model
{
	/// <summary>
	/// Summary description for AutosizeMode.
	/// </summary>
	public enum AutosizeMode
	{
		/// <summary>
		/// Chooses how an image is sized to its bounds.
		/// </summary>
		Crop,
		Fit,
		Stretch
	}
}
