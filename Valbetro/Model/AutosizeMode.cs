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
		Stretch,

		/// <summary>
		/// Keeps the bounds and crops the content to them.
		/// </summary>
		NoAutoSize = Crop,
		NoAutosize = Crop,
		AutosizeNone = Crop,
		/// <summary>
		/// Sizes the asset to its content.
		/// </summary>
		FitToContent = Fit,
		HasAutosize = Fit,
		WidthAndHeight = Fit,
		Shrink = Fit,
		/// <summary>
		/// Scales the content to the bounds.
		/// </summary>
		StretchToFit = Stretch,
		HasNoAutosize = Stretch
	}
}
