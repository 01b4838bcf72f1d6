// Stand-in for System.Data.OleDb.OleDbParameterCollection (Jet): the parameters of an OleDbCommand,
// in the order they are bound.
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;

namespace System.Data.OleDb
{
	public sealed class OleDbParameterCollection : DbParameterCollection
	{
		private List<OleDbParameter> _items = new List<OleDbParameter>();

		internal OleDbParameterCollection()
		{
		}

		public OleDbParameter Add(OleDbParameter value)
		{
			// Accepts null, and a parameter already held by another collection, where the real
			// class rejects both.
			_items.Add(value);
			return value;
		}

		public OleDbParameter Add(string parameterName, object value)
		{
			return Add(new OleDbParameter(parameterName, value));
		}

		public override int Add(object value)
		{
			_items.Add((OleDbParameter)value);
			return _items.Count - 1;
		}

		public override void AddRange(Array values)
		{
			foreach (object value in values)
				Add(value);
		}

		public override void Clear()
		{
			_items.Clear();
		}

		public override bool Contains(object value)
		{
			return _items.Contains(value as OleDbParameter);
		}

		public override bool Contains(string value)
		{
			return IndexOf(value) >= 0;
		}

		public override void CopyTo(Array array, int index)
		{
			((ICollection)_items).CopyTo(array, index);
		}

		public override int Count
		{
			get { return _items.Count; }
		}

		public override IEnumerator GetEnumerator()
		{
			return _items.GetEnumerator();
		}

		public override int IndexOf(object value)
		{
			return _items.IndexOf(value as OleDbParameter);
		}

		public override int IndexOf(string parameterName)
		{
			return _items.FindIndex(p => string.Equals(p.ParameterName, parameterName, StringComparison.OrdinalIgnoreCase));
		}

		public override void Insert(int index, object value)
		{
			_items.Insert(index, (OleDbParameter)value);
		}

		public override bool IsFixedSize
		{
			get { return false; }
		}

		public override bool IsReadOnly
		{
			get { return false; }
		}

		public override bool IsSynchronized
		{
			get { return false; }
		}

		public override void Remove(object value)
		{
			_items.Remove((OleDbParameter)value);
		}

		public override void RemoveAt(int index)
		{
			_items.RemoveAt(index);
		}

		public override void RemoveAt(string parameterName)
		{
			RemoveAt(IndexOf(parameterName));
		}

		public override object SyncRoot
		{
			get { return ((ICollection)_items).SyncRoot; }
		}

		public new OleDbParameter this[int index]
		{
			get { return _items[index]; }
			set { _items[index] = value; }
		}

		protected override DbParameter GetParameter(int index)
		{
			return _items[index];
		}

		protected override DbParameter GetParameter(string parameterName)
		{
			// An unknown name gives index -1, so this throws ArgumentOutOfRangeException, where
			// the real class throws IndexOutOfRangeException; RemoveAt and SetParameter by name do
			// the same.
			return _items[IndexOf(parameterName)];
		}

		protected override void SetParameter(int index, DbParameter value)
		{
			_items[index] = (OleDbParameter)value;
		}

		protected override void SetParameter(string parameterName, DbParameter value)
		{
			_items[IndexOf(parameterName)] = (OleDbParameter)value;
		}
	}
}
