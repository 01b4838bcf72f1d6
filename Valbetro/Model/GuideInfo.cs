using System.Drawing;

namespace Valbetro.Model
{
	/// <summary>
	/// The GuideInfo class stores data associated with the guidelines display.
	/// </summary>
	/// <remarks>
	/// The GuideInfo class gives access to the guidelines visibility and color.
	/// </remarks>
	public sealed class GuideInfo
	{
		#region Fields
		private bool _visible;
		private System.Drawing.Color _color;
		#endregion Fields
		#region PublicProperties
		/// <summary>
		/// Gets or sets the visibility of the GuideLines.
		/// </summary>
		public bool Visible
		{
			get {return _visible;}
			set {_visible = value;}
		}

		/// <summary>
		/// Gets or sets the color of the GuideLines.
		/// </summary>
		public System.Drawing.Color Color
		{
			get {return _color;}
			set {_color = value;}
		}
		#endregion PublicProperties

        #region PublicConstructors
        /// <summary>
        /// Creates a default GuideInfo instance. Default: not visible, color = fuchsia
        /// </summary>
        public GuideInfo()
        {
            _visible = false;
            // Matches GuideLine.DefaultColor.
            _color = System.Drawing.Color.Fuchsia;
        }

        /// <summary>
        /// Creates a GuideInfo instance with the specified visibility and color.
        /// </summary>
        public GuideInfo(bool visible, System.Drawing.Color color)
        {
            _visible = visible;
            _color = color;
        }
        #endregion PublicConstructors
	} //end class
}
