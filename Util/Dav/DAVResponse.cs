/*
 * Holds one response element parsed from a PROPFIND reply: its resolved URI, whether it is a
 * collection, and its other properties keyed by namespace plus local name.
 */
using System;
using System.Collections;


namespace Util.Dav
{
	internal class DAVResponse
	{
		private Uri _uri;
		private Hashtable _properties;
		private bool _iscollection;

		public Uri Uri
		{
			get{return _uri;}
			set{_uri=value;}
		}
		public Hashtable Properties
		{
			get{return _properties;}
			set{_properties=value;}
		}
		public bool IsCollection
		{
			get{return _iscollection;}
			set{_iscollection=value;}
		}

		public DAVResponse()
		{
			_properties=new Hashtable ();
		}			
	}
}
