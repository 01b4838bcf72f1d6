// Stand-in for System.Data.OleDb.OleDbException: the error of the Jet stand-in (OleDbConnection.cs),
// carrying the SQLite error as its inner exception.
using System.Data.Common;

namespace System.Data.OleDb
{
	[Serializable]
	public sealed class OleDbException : DbException
	{
		public OleDbException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
