// Stand-in for System.Data.OleDb.OleDbParameter (Jet): a value bound by its position in the
// command, whatever its name, as OLE DB binds it.
using System.Data;
using System.Data.Common;

namespace System.Data.OleDb
{
	public sealed class OleDbParameter : DbParameter, ICloneable
	{
		private string _name = "";
		private string _sourceColumn = "";
		private object _value;
		private DbType _dbType = DbType.Object;
		private bool _dbTypeSet;

		public OleDbParameter()
		{
		}

		public OleDbParameter(string name, object value)
		{
			ParameterName = name;
			Value = value;
		}

		public override DbType DbType
		{
			get { return _dbTypeSet ? _dbType : TypeOf(_value); }
			set { _dbType = value; _dbTypeSet = true; }
		}

		public override void ResetDbType()
		{
			_dbTypeSet = false;
		}

		public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;

		public override bool IsNullable { get; set; }

		public override string ParameterName
		{
			get { return _name; }
			set { _name = value ?? ""; }
		}

		public override string SourceColumn
		{
			get { return _sourceColumn; }
			set { _sourceColumn = value ?? ""; }
		}

		public override bool SourceColumnNullMapping { get; set; }

		public override DataRowVersion SourceVersion { get; set; } = DataRowVersion.Current;

		public override int Size { get; set; }

		public override object Value
		{
			get { return _value; }
			set { _value = value; }
		}

		public object Clone()
		{
			// Size, IsNullable, SourceVersion and SourceColumnNullMapping are not copied, unlike
			// the real Clone.
			OleDbParameter copy = new OleDbParameter(_name, _value);
			copy._dbType = _dbType;
			copy._dbTypeSet = _dbTypeSet;
			copy.Direction = Direction;
			copy.SourceColumn = _sourceColumn;
			return copy;
		}

		private static DbType TypeOf(object value)
		{
			if (value == null || value is DBNull)
				return DbType.Object;
			switch (Type.GetTypeCode(value.GetType()))
			{
				case TypeCode.Boolean: return DbType.Boolean;
				case TypeCode.Byte: return DbType.Byte;
				case TypeCode.Int16: return DbType.Int16;
				case TypeCode.Int32: return DbType.Int32;
				case TypeCode.Int64: return DbType.Int64;
				case TypeCode.UInt16: return DbType.UInt16;
				case TypeCode.UInt32: return DbType.UInt32;
				case TypeCode.Single: return DbType.Single;
				case TypeCode.Double: return DbType.Double;
				case TypeCode.Decimal: return DbType.Decimal;
				case TypeCode.DateTime: return DbType.DateTime;
				case TypeCode.String: return DbType.String;
				// Other types, byte[] and Guid among them, give Object, where the real class
				// infers Binary and Guid.
				default: return DbType.Object;
			}
		}
	}
}
