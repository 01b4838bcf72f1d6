using System;

namespace Valbetro.Model
{
	/// <summary>
	/// Describes a layer as used in VALBETRO.
	/// </summary>
	public sealed class Layer
	{
        /// <summary>
        /// The name of the layer that stands for all layers.
        /// </summary>
        public static readonly string ALL_NAME = "ALL";

        /// <summary>
        /// Never null, because the constructor rejects null.
        /// </summary>
        private string _name = string.Empty;

        internal Layer(IAssetContainer parent, string name)
		{
			if(name == null)
                throw new ArgumentException("A null Layer cannot be created.");
            _name = name;
		}

		#region PublicProperties
		/// <summary>
		/// Gets the parent of this Layer.
		/// </summary>
		public IAssetContainer Parent
		{
			get {return null;}
		}

		/// <summary>
		/// Gets the name of this Layer.
		/// </summary>
		public string Name
		{ 
			get {return _name;}
		}

		/// <summary>
		/// Indicates the name of this Layer.
		/// </summary>
		/// <returns>The name of this Layer.</returns>
		public override string ToString()
		{
			return _name;
		}
		#endregion PublicProperties
        } // end class

    /// <summary>
    /// Puts "ALL" first. Names that are both integers compare numerically, so "2" comes before
    /// "10". Otherwise names compare as strings.
    /// </summary>
    public sealed class LayerComparer : System.Collections.IComparer
    {

        public int Compare (object x, object y)
        {
            Layer a = x as Layer;
            Layer b = y as Layer;
            int res = 0;
            if (a.Name.Equals (b.Name))
                res = 0;
            else if (a.Name.Equals (Layer.ALL_NAME))
                res = -1;
            else if (b.Name.Equals (Layer.ALL_NAME))
                res = 1;
            else
            {
                // A name that fails int.Parse falls back to string comparison for the pair.
                try
                {
                    res = System.Collections.Comparer.Default.Compare (int.Parse (a.Name), int.Parse (b.Name));
                }
                catch (System.Exception)
                {
                    res = System.Collections.Comparer.Default.Compare (a.Name, b.Name);
                }
            }
                return res;
        }
    }
}
