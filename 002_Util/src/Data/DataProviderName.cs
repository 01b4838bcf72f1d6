namespace Util.Data
{	
	/// <summary>
	/// No member is zero, so a default-initialized value names no provider.
	/// </summary>
	public enum DataProviderName
	{
		OleDb = 1,
		SqlClient = 2
	}
}
