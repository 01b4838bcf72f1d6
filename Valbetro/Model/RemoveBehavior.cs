namespace Valbetro.Model
{
	/// <summary>
	/// Defines behavior on reomval.
	/// </summary>
	public enum RemoveBehavior
	{
		/// <summary>
		/// Default comes second, so the zero value is AlwaysRemoveFromCollection.
		/// </summary>
		AlwaysRemoveFromCollection,
		Default,

		/// <summary>
		/// Takes the asset out of the slide's collection at once.
		/// </summary>
		Purge = AlwaysRemoveFromCollection,
		/// <summary>
		/// Flag the asset removed: the save deletes its row, and undo can bring it back.
		/// </summary>
		RasterizeAssetLayers = Default,
		RemoveFromSlide = Default,
		Restorable = Default,
		Delete = Default,
		DeleteFromSlide = Default
	}
}
