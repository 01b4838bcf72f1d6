using System;
using System.Collections;

namespace Veldetix.Util.Dav
{
	/// <summary>
	/// Encapsulates a single response or resource from the server following a query
	/// </summary>
	internal class DAVResponse
	{
		/// <summary>
		/// The full path
		/// </summary>
		private Uri _uri;

		/// <summary>
		/// The properties of the resource str=propval
		/// </summary>
		private Hashtable _properties = new Hashtable();
		
		/// <summary>
		/// Stores whether the resource is a collection or not
		/// </summary>
		private bool _iscollection;

		
		/// <summary>
		/// Default constructor
		/// </summary>
		public DAVResponse()
		{
		}

		#region Properties
		/// <summary>
		/// Get/Set the full path
		/// </summary>
		public Uri Uri
		{
			get { return _uri; }
			set { _uri = value; }
		}

		/// <summary>
		/// Get/Set the properties of the resource
		/// </summary>
		public Hashtable Properties
		{
			get { return _properties; }
			set { _properties = value; }
		}

		/// <summary>
		/// Get/Set whether this object is a collection or not
		/// </summary>
		public bool IsCollection
		{
			get
			{
				return (_iscollection);
			}
			set
			{
				_iscollection = value;
			}
		}
		#endregion
	}
}
