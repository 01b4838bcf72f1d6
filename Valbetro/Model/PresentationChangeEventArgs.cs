/*
 * Carries the details of a presentation change: its kind, and optionally the affected slide or a
 * list of assets with the add and remove behaviors that apply to them. Every constructor chains
 * back to the parameterless one, so assets default to Smart adding and Default removal unless the
 * four-argument constructor overrides them.
 */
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
		GridGuidePropertyChange,

		/// <summary>
		/// These aliases reuse earlier values, so SlideRoomCreated equals SlideAdded and a switch
		/// cannot have separate case labels for both.
		/// </summary>
		SlideRoomCreated = SlideAdded,
		SlideRoomRemoved = SlideRemoved,
		SlideMasterCreated = SlideAddedToHierarchy,
		SlideMasterRemoved = SlideRemovedFromHierarchy
	}

	public delegate void PresentationChangedEventHandler(object sender, PresentationChangeEventArgs args);

    /// <summary>
    /// Slide is readonly and set only by the constructor.
    /// </summary>
    public sealed class PresentationChangeEventArgs : System.EventArgs
    {
        public PresentationChangeType Type;
        public readonly Slide Slide;
		ArrayList m_AssetsList;
		AssetCollection.AddBehavior m_AssetAddBehavior;
		RemoveBehavior m_AssetRemoveBehavior;

		public PresentationChangeEventArgs()
		{
			m_AssetAddBehavior = AssetCollection.AddBehavior.Smart;
			m_AssetRemoveBehavior = RemoveBehavior.Default;
		}
		public PresentationChangeEventArgs(PresentationChangeType theType) : this()
		{
			Type = theType;
		}

        public PresentationChangeEventArgs(Slide slide, PresentationChangeType type) : this(type)
        {
            Slide = slide;
        }

		public PresentationChangeEventArgs(PresentationChangeType theType, ArrayList theAssets) : this(theType)
		{
			m_AssetsList = theAssets;
		}

		public PresentationChangeEventArgs(PresentationChangeType theType, AssetCollection theAssets, AssetCollection.AddBehavior addBehavior, RemoveBehavior removeBehavior) : this(theType)
		{
			// Keeps the list returned by _GetList rather than the AssetCollection itself; a null
			// theAssets throws here.
			m_AssetsList = theAssets._GetList();
			m_AssetAddBehavior = addBehavior;
			m_AssetRemoveBehavior = removeBehavior;
		}

		public ArrayList AssetsArray
		{
			// Null when the instance was built by a constructor that takes no assets.
			get {return m_AssetsList;}
		}

		/// <summary>
		/// Defaults to None and stays settable, so handlers may see it altered after construction.
		/// </summary>
		public PresentationChangeType ChangeType
		{
			get {return Type;}
			set {Type = value;}
		}

		public AssetCollection.AddBehavior AssetAddBehavior
		{
			get {return m_AssetAddBehavior;}
		}

		public RemoveBehavior AssetRemoveBehavior
		{
			get {return m_AssetRemoveBehavior;}
		}
    }
}
