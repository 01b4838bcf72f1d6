namespace Veldetix.Util.Data
{
	/// <summary>
	/// Identifies the data provider available in the framework.
	/// </summary>
	public enum DataProviderName
	{
		/// <summary>
		/// <see cref="System.Data.OleDb"/> data provider.
		/// </summary>
		OleDb=1,

		/// <summary>
		/// <see cref="System.Data.SqlClient"/> data provider.
		/// </summary>
		SqlClient=2
	}
}
