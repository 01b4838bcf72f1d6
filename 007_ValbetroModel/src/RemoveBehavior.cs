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
		Default
	}
}
