using System;
using System.Collections;

namespace Valbetro.Model
{
	/// <summary>
	/// Represents a collection of Layers.
	/// </summary>
	public sealed class LayerCollection
	{
		#region Fields
		private ArrayList List = new ArrayList();
		#endregion Fields
		
		internal LayerCollection()
		{
		}

        internal LayerCollection(Layer[] layers)
        {
            foreach (Layer l in layers)
            Add(l);
        }

		/// <summary>
		/// Names are unique within a collection. A duplicate throws, and the list is left
		/// unchanged.
		/// </summary>
		internal int Add(Layer l)
		{
            if (FindByName(l.Name) != null)
            {
				throw new System.ArgumentException("A Layer with this name already exists.");
			}
			return List.Add(l);
		}

		internal void Remove(Layer l)
		{ 
			List.Remove(l);
		}

		#region PublicProperties
		/// <summary>
		/// Gets the number of Layers in the  collection.
		/// </summary>
		public int Count
		{ 
			get {return List.Count;}
		}
		
		/// <summary>
		/// Gets the Layer with the specified index.
		/// </summary>
		public Layer this[int index]
		{
			get {return (Layer)List[index];}
		}
		#endregion PublicProperties

		#region PublicMethods
		/// <summary>
		/// Returns the index of the specified Layer.
		/// </summary>
		public int IndexOf(Layer l)
		{
			return List.IndexOf(l);
		}

		/// <summary>
		/// Checks if the LayerCollection contains the specified Layer.
		/// </summary>
		public bool Contains(Layer l)
        {
            // A null layer counts as contained.
            if (l == null)
                return true;
            // Matches by name, so a different Layer object with the same name counts as contained.
            return FindByName(l.Name) != null;
		}

		/// <summary>
		/// Locate the Layer with the specified name.
		/// </summary>
		/// <param name="name">Name of Layer</param>
		/// <returns>The Layer found or null.</returns>
		public Layer FindByName(string name)
		{
			try
			{
				foreach (Layer l in List)
					if (l.Name.Equals(name))
						return l;
			}
			catch(Exception ex)
			{
				// Logs to stderr and then rethrows.
				System.Console.Error.WriteLine("FindByName::{0}", ex.Message); throw ex;
			}
			return null;
		}
		internal void Clear()
        {
            List.Clear();
        }

		/// <summary>
		/// Copies the Layers to a new Array of Layer.
		/// </summary>
		public Layer[] ToArray()
        {
            return (Layer[])List.ToArray(typeof(Valbetro.Model.Layer ));
        }

        public sealed class LayerEnumerator
        {
            private int _index = -1;                                        // Current enumerator index
            private LayerCollection _coll = null;

            /// <summary>
            /// Creates an enumerator over the specified collection.
            /// </summary>
            /// <param name="coll">The collection to enumerate.</param>
            public LayerEnumerator(LayerCollection coll)
            {
                _coll = coll;
            }

            /// <summary>
            /// Gets the current Layer.
            /// </summary>
            public Layer Current
            {
                get {return _coll[_index];}
            }

            /// <summary>
            /// Advances to the next Layer.
            /// </summary>
            /// <returns>False when the end of the collection has been reached.</returns>
            public bool MoveNext()
            {
                if (_index >= (_coll.Count - 1))
                    return false;
                _index++;
                return true;
            }

            /// <summary>
            /// Resets the enumerator to its initial position.
            /// </summary>
            public void Reset()
            {
                _index = -1;
            }
        }

        /// <summary>
        /// Returns an enumerator over the Layers.
        /// </summary>
        public LayerEnumerator GetEnumerator()
        {
            return new LayerEnumerator(this);
        }

		/// <summary>
		/// Returns the comma separated names of the Layers.
		/// </summary>
        /// <seealso cref="System.Object.ToString"/>
		public override string ToString()
		{
			// Example: layers ALL, 1 and 2 give "ALL,1,2". An empty collection gives an empty
			// string.
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			for(int i=0; i<List.Count; ++i)
			{
				Layer l = (Layer)List[i];
				if (i > 0) sb.Append(",");
				sb.Append(l.ToString()); 
			}
			return sb.ToString();
		}

        #endregion PublicMethods
    } // end class
}
