namespace Valbetro.Model
{
	/// <summary>
	/// The GridInfo class stores data associated with the gridlines display.
	/// </summary>
	/// <remarks>
	/// The GridInfo class gives access to the gridlines visibility, 
	/// and x- and y-coordinate interval data.
	/// </remarks>
	public sealed class GridInfo
	{
		#region Fields
		private bool _visible;
		private int _x;
		private int _y;
		/// <summary>
		/// This default is set only by the initializer. The second constructor leaves it as well.
		/// </summary>
		private float _gravity = 0.4f;
		private bool _snapToGrid;
		#endregion Fields
		#region PublicProperties
		/// <summary>
		/// Gets or sets the visibility of the gridlines.
		/// </summary>
		public bool Visible
		{
			get {return _visible;}
			set {_visible = value;}
		}
        /// <summary>
        /// Gets or sets the x-coordinate interval of the gridlines.
        /// </summary>
        public int XInterval
        {
            get { return _x; }
            set { _x = value; }
        }
        /// <summary>
        /// Gets or sets the y-coordinate interval of the gridlines.
        /// </summary>
        public int YInterval
        {
            get { return _y; }
            set { _y = value; }
        }

        public float Gravity
		{
			get { return _gravity; }
			set { _gravity = value; }
		}
		
		public bool SnapToGrid
		{
			get { return _snapToGrid; }
			set { _snapToGrid = value; }
		}

		#endregion PublicProperties
		#region PublicConstructors
		/// <summary>
		/// Creates a default GridInfo instance.
		/// </summary>
		public GridInfo()
		{
			_visible = false;
			// The default spacing is 20 units on both axes.
			_x = 20;
			_y = 20;
        }
        /// <summary>
        /// Creates a GridInfo instance with the specified intervals and visibility.
        /// </summary>
        public GridInfo(int x, int y, bool visible)
        {
            _x = x;
            _y = y;
            _visible = visible;
        }
        #endregion PublicConstructors
    }
}
