namespace Valbetro.Model
{
	using System;

	/// <summary>
	/// Each constructor fills only the fields its arguments name; every other property stays null,
	/// so handlers must check which ones are set.
	/// </summary>
	public delegate void AssetChangedEventHandler(object sender, AssetChangeArgs args);

	///<summary>
	///	AssetChangeArgs are used with the AssetChanged event to indicate what's changed for an asset or a collection of assets.
	/// Use the overrides that take string/
	///</summary>
	public class AssetChangeArgs : EventArgs
	{
		Asset m_Asset;
		AssetCollection m_Collection;
		AssetCollection m_TargetCollection;
		string m_strPropertyName;

		public AssetChangeArgs(Asset theAsset)
		{
			m_Asset = theAsset;
		}
		public AssetChangeArgs(AssetCollection theCollection)
		{
			m_Collection = theCollection;
		}

		//for changes on single properties
		public AssetChangeArgs(Asset theAsset, string strPropertyName)
		{
			m_Asset = theAsset;
			m_strPropertyName = strPropertyName;
		}

		//for movement of single objects
		public AssetChangeArgs(Asset theAsset, AssetCollection theCollection, AssetCollection theTargetCollection)
		{
			// Asset is the moved object, Collection its source and TargetCollection its
			// destination.
			m_Asset = theAsset;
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


		public Asset Asset
		{
			get {return m_Asset;}
		}

		public string PropertyName
		{
			get {return m_strPropertyName;}
		}
	}
}
