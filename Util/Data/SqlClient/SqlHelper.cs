namespace Util.Data.SqlClient
{
	using System.Data.SqlClient;

	/// <summary>
	/// The static SQL Server helpers that Util.Data.SqlHelper forwards to (see ProviderSqlHelper).
	/// </summary>
	public sealed class SqlHelper : ProviderSqlHelper<SqlConnection, SqlTransaction, SqlCommand, SqlParameter, SqlDataReader, SqlDataAdapter>
	{
		private SqlHelper()
		{
		}
	}
}
