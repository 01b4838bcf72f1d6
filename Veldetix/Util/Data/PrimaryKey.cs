using System.Collections;

namespace Veldetix.Util.Data
{
	/// <summary>
	/// This class represents one/many field(s) in a database table that are part of that table's primary key
	/// </summary>
	public class PrimaryKey
	{
		public readonly Hashtable NameValuePairs=new Hashtable();

		public PrimaryKey(){}

		public PrimaryKey(string fieldName,object val)
		{
			AddNameValuePair(fieldName,val);
		}

		/// <summary>
		/// A null table gives an empty key.
		/// </summary>
		public PrimaryKey(Hashtable nameValuePairs)
		{
			if(nameValuePairs!=null)
			{
				foreach(object name in nameValuePairs.Keys)
				{
					NameValuePairs.Add(name,nameValuePairs[name]);
				}
			}
		}

		public void AddNameValuePair(string fieldName,object val)
		{
			// Hashtable.Add throws on a duplicate or null field name.
			NameValuePairs.Add(fieldName,val);
		}
	}
}
