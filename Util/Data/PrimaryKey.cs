/*
 * Holds a key as a table of field names to values, which starts empty, copied from a given table,
 * or with one pair.
 */
using System;
using System.Collections;

namespace Util.Data
{
	/// <summary>
	/// A PrimaryKey class. This class is used in conjunction with 
	/// PersistentNodeManager and PersistentNode.
	/// </summary>
	public sealed class PrimaryKey
	{
		public readonly Hashtable NameValuePairs;

		public PrimaryKey()
		{
			NameValuePairs = new Hashtable();
		}

		public PrimaryKey( Hashtable nameValuePairs )
		{
			NameValuePairs = new Hashtable();

			// Copying means later changes to the caller's table leave this key unchanged; null
			// gives an empty key.
			if( nameValuePairs!=null )
			{
				foreach( Object n in nameValuePairs.Keys )
					NameValuePairs.Add( n, nameValuePairs[n] );
			}
		}

		public PrimaryKey( String fieldName, Object val )
		{
			NameValuePairs = new Hashtable();
			AddNameValuePair( fieldName, val );
		}

		public void AddNameValuePair( String fieldName, Object val )
		{	
            // Hashtable.Add throws on a null or duplicate field name.
            NameValuePairs.Add( fieldName, val );
		}
	}
}
