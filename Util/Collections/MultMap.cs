using System;
using System.Collections;

namespace Util.Collections
{
	/// <summary>
	/// Maps a key to a list of values: each key keeps every value added under it, in the order
	/// they were added.
	/// </summary>
	public class MultMap
	{
		private Hashtable _map = new Hashtable();

		public MultMap()
		{
		}

		/// <summary>
		/// Adds value under key. Without allowDuplicates a value already held under that key
		/// (by Equals) is not added again.
		/// </summary>
		public void Add(object key, object value, bool allowDuplicates)
		{
			ArrayList values = (ArrayList)_map[key];
			if (values == null)
			{
				values = new ArrayList();
				_map.Add(key, values);
			}
			if (allowDuplicates || !values.Contains(value))
				values.Add(value);
		}

		public void Clear()
		{
			_map.Clear();
		}

		public bool Contains(object key)
		{
			return _map.ContainsKey(key);
		}

		public ICollection Keys
		{
			get { return _map.Keys; }
		}

		/// <summary>
		/// The values held under key, or null for a key that was never added.
		/// </summary>
		public ArrayList this[object key]
		{
			get { return (ArrayList)_map[key]; }
		}
	}
}
