namespace Valbetro.Model
{
	/// <summary>
	/// Summary description for PresentationMode.
	/// </summary>
	public enum PresentationMode
		{
		/// <summary>
		/// Both equals Interactive | Linear, so the values can be tested as bits.
		/// </summary>
		None = 0,
		Interactive = 1,
		Linear = 2,
		Both = 3,
		}
}
