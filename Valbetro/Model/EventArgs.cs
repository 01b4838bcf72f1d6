using System;
using System.Drawing;

namespace Valbetro.Model
{
    #region SlideChangeArgsClass
    /// <summary>
    /// The SlideChangeArgs class implements EventArgs for when 
    /// assets are updated in the slide.
    /// </summary>
    public sealed class SlideChangeArgs : System.EventArgs
    {

        #region Fields
        /// <summary>
        /// The type of change that occurred.
        /// </summary>
        public readonly SlideChangeType Type;
        /// <summary>
        /// The Assets that were updated.
        /// </summary>
        public readonly AssetCollection Assets;
        /// <summary>
        /// The layer that was updated.
        /// </summary>
        public readonly LayerCollection Layers;
        /// <summary>
        /// The invalid area of the SlideWindow.
        /// </summary>
        public readonly System.Drawing.Rectangle InvalidArea;
        #endregion Fields

        #region PublicConstructors
        /// <summary>
        /// Create an event with an Asset that has changed, the type of change
        /// that has occurred and the area to be invalidated.
        /// </summary>
        /// <param name="asset">The asset that's been updated.</param>
        /// <param name="type">The type of change that occurred.</param>
        /// <param name="invalidArea">The Rectangle of the asset updated changed.</param>
        public SlideChangeArgs(Asset asset, SlideChangeType type, Rectangle invalidArea)
        {
            // Wraps the single asset so handlers can always read Assets as a collection.
            Assets = new AssetCollection();
            Assets.Add(asset);
            Type = type;
            InvalidArea = invalidArea;
        }

        /// <summary>
        /// Create an event with an Asset that has changed and the type of change 
        /// that has occurred.
        /// </summary>
        /// <param name="asset">The Asset that has changed.</param>
        /// <param name="type">The type of change that occurred.</param>
        public SlideChangeArgs(Asset asset, SlideChangeType type)
        {
            Assets = new AssetCollection();
            Assets.Add(asset);
            Type = type;
        }

        /// <summary>
        /// Create an event with an AssetCollection that has assets which have
        /// changed and the type of change that has occurred.
        /// </summary>
        /// <param name="assets">The AssetCollection of changed assets.</param>
        /// <param name="type">The type of change that occurred.</param>
        public SlideChangeArgs(AssetCollection assets, SlideChangeType type)
        {
            Type = type;
            Assets = assets;
        }

        /// <summary>
        /// Create an event with an Layer that has assets which have
        /// changed and the type of change that has occurred.
        /// </summary>
        /// <param name="layer">The Layer of changed assets.</param>
        /// <param name="type">The type of change that occurred.</param>
        public SlideChangeArgs(Layer layer, SlideChangeType type)
        {
            Type = type;
            Assets = new AssetCollection();
            // Assets is left empty rather than null, so handlers can iterate it for a layer
            // change.
            Layers = new LayerCollection(new Layer[] { layer });
        }

        /// <summary>
        /// Constructor for the Property Change event.
        /// </summary>
        /// <param name="type">Must be SlideChangeType.SlidePropertyChange.</param>
        public SlideChangeArgs(SlideChangeType type)
        {
			// Only a property change may be raised with no asset, layer or area. Any other type
			// throws here.
			if (type.Equals(SlideChangeType.SlidePropertyChange))
				Type = type;
			else
                 throw new ArgumentException ("Only SlidePropertyChange can be specified without additional arguments.");
			// Assets and InvalidArea are given empty values so handlers need no null checks.
			Assets = new AssetCollection();
			InvalidArea = Rectangle.Empty;
		}
		#endregion PublicConstructors
	} // end class 
	#endregion SlideChangeArgsClass
	
	#region ActiveChangedEventArgsClass
	/// <summary>
	/// The ActiveChangedEventArgs class implements EventArgs for when ContextHandler.ActiveContext has been updated.
	/// </summary>
	public sealed class ActiveChangedEventArgs : EventArgs
	{
		#region Fields
		/// <summary>
		/// Captured when the event is raised. It can be null when no Context is active.
		/// </summary>
		private Context mContext;
		#endregion Fields
		#region PublicConstructors
		/// <summary>
		/// Create an event with the current Context.
		/// </summary>
		/// <param name="context">The current Context.</param>
		public ActiveChangedEventArgs(Context context)
		{
			mContext = context;
		}

		#endregion PublicConstructors
		#region PublicProperties
		/// <summary>
		/// Gets the current Context.
		/// </summary>
		public Context Context
		{ 
			get {return mContext;}
		}
		#endregion PublicProperties
    } // end class 
    #endregion
} // end namespace
