namespace Valbetro.Model
{
	/// <summary>
	/// Summary description for SlideChangeType.
	/// </summary>
	public enum SlideChangeType
	{
		/// <summary>
		/// AssetRemoved is the zero value, so an unset field reads as a removal.
		/// </summary>
		AssetRemoved,
		AssetAdded,
		AssetPropertyChange,
		SlidePropertyChange,
		SlideLayersChange,

		Insert = AssetAdded,
		Delete = AssetRemoved,
		/// <summary>
		/// The slide itself changed (its name, background, notes, ...).
		/// </summary>
		Update = SlidePropertyChange,
		Renamed = SlidePropertyChange,
		PropertiesChanged = SlidePropertyChange,
		ContentModified = SlidePropertyChange,
		MultipleAsset = SlidePropertyChange,
		LayerListChanged = SlideLayersChange
	}
}
