using System;

namespace Valbetro.Model
{
	/// <summary>
	/// Each constructor fills only the fields its arguments name; every other property stays null,
	/// so handlers must check which ones are set.
	/// </summary>
	public delegate void AssetChangedEventHandler(object sender, AssetChangeArgs args);

	///<summary>
	///	AssetChangeArgs are used with the AssetChanged event to indicate what's changed for an asset or a collection of assets.
	/// Use the overrides that take string/
	///</summary>
	public sealed class AssetChangeArgs : EventArgs
	{
		public readonly string[] PropertyNames;
		public readonly Asset Asset;
		AssetCollection m_Collection;
		AssetCollection m_TargetCollection;
		string m_strPropertyName;

		public AssetChangeArgs(string[] propertyNames)
		{
			this.PropertyNames = propertyNames;
		}

		/// <summary>
		/// Uses an empty array rather than null, so handlers can enumerate the names without a null
		/// check.
		/// </summary>
		public AssetChangeArgs() : this(new string[0])
		{
		}

		public AssetChangeArgs(Asset theAsset)
		{
			Asset = theAsset;
		}
		public AssetChangeArgs(AssetCollection theCollection)
		{
			m_Collection = theCollection;
		}

		//for changes on single properties
		public AssetChangeArgs(Asset theAsset, string strPropertyName)
		{
			Asset = theAsset;
			m_strPropertyName = strPropertyName;
		}

		//for movement of single objects
		public AssetChangeArgs(Asset theAsset, AssetCollection theCollection, AssetCollection theTargetCollection)
		{
			// Asset is the moved object, Collection its source and TargetCollection its
			// destination.
			Asset = theAsset;
			m_Collection = theCollection;
			m_TargetCollection = theTargetCollection;
		}

		public AssetCollection Collection
		{
			get {return m_Collection;}
		}

		public AssetCollection TargetCollection
		{
			get {return m_TargetCollection;}
		}

		public string PropertyName
		{
			get {return m_strPropertyName;}
		}
	}
}
