namespace Util.Data.OleDb
{
	using System.Data.OleDb;

	/// <summary>
	/// The static OLE DB helpers that Util.Data.SqlHelper forwards to (see ProviderSqlHelper).
	/// </summary>
	public sealed class SqlHelper : ProviderSqlHelper<OleDbConnection, OleDbTransaction, OleDbCommand, OleDbParameter, OleDbDataReader, OleDbDataAdapter>
	{
		private SqlHelper()
		{
		}
	}
}
