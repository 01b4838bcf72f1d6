namespace Valbetro.Model
{
	using System;
	using System.Collections;

	public enum PresentationChangeType
	{
		None,
		SlideAdded,
		SlideRemoved,
		SlideAddedToHierarchy,
		SlideRemovedFromHierarchy,
		GridGuidePropertyChange
	}

	public delegate void PresentationChangedEventHandler(object sender, PresentationChangeEventArgs args);

	/// <summary>
	/// Summary description for PresentationChangeEventArgs.
	/// </summary>
	public class PresentationChangeEventArgs : EventArgs
	{
		/// <summary>
		/// ChangeType defaults to None and stays settable, so handlers may see it altered after
		/// construction.
		/// </summary>
		PresentationChangeType m_ChangeType;
		ArrayList m_AssetsList;
		AssetCollection.AddBehavior m_AssetAddBehavior;
		AssetCollection.RemoveBehavior m_AssetRemoveBehavior;

		public PresentationChangeEventArgs()
		{
			// Every constructor chains here, so these behaviour defaults hold unless the
			// four-argument overload replaces them.
			m_AssetAddBehavior = AssetCollection.AddBehavior.Smart;
			m_AssetRemoveBehavior = AssetCollection.RemoveBehavior.Default;
		}
		public PresentationChangeEventArgs(PresentationChangeType theType) : this()
		{
			m_ChangeType = theType;
		}

		/// <summary>
		/// The list is kept as given, not copied; it may be null.
		/// </summary>
		public PresentationChangeEventArgs(PresentationChangeType theType, ArrayList theAssets) : this(theType)
		{
			m_AssetsList = theAssets;
		}

		public PresentationChangeEventArgs(PresentationChangeType theType, AssetCollection theAssets, AssetCollection.AddBehavior addBehavior, AssetCollection.RemoveBehavior removeBehavior) : this(theType)
		{
			// Takes the collection's own list, so later changes to the collection are visible
			// through AssetsArray.
			m_AssetsList = theAssets._GetList();
			m_AssetAddBehavior = addBehavior;
			m_AssetRemoveBehavior = removeBehavior;
		}

		/// <summary>
		/// Null when built without assets.
		/// </summary>
		public ArrayList AssetsArray
		{
			get {return m_AssetsList;}
		}

		public PresentationChangeType ChangeType
		{
			get {return m_ChangeType;}
			set {m_ChangeType = value;}
		}

		public AssetCollection.AddBehavior AssetAddBehavior
		{
			get {return m_AssetAddBehavior;}
		}

		public AssetCollection.RemoveBehavior AssetRemoveBehavior
		{
			get {return m_AssetRemoveBehavior;}
		}
	}
}
