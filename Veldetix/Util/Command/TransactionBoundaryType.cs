namespace Veldetix.Util.Command
{
	/// <summary>
	/// Describes transaction boundaries.
	/// </summary>
	internal enum TransactionBoundaryType
	{
		/// <summary>
		/// Boundary marks the beginning of a transaction.
		/// </summary>
		Start=0,

		/// <summary>
		/// Boundary marks the end of a transaction.
		/// </summary>
		End=1
	}
}
