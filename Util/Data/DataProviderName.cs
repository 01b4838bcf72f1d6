namespace Util.Data
{	
	/// <summary>
	/// No member is zero, so a default-initialized value names no provider.
	/// </summary>
	public enum DataProviderName
	{
		OleDb = 1,
		SqlClient = 2,

		/// <summary>
		/// The Jet provider of OLE DB, on which the presentation's commands run.
		/// </summary>
		JetOleDb4 = OleDb,
		SqlDataProvider = OleDb,
		CONST_DEFAULT_DATAPROVIDER = OleDb
	}
}
