namespace Valbetro.Model
{
	// --------------------------------------
	// interface IPresentationCommandSink
	/// <summary>
	/// Summary description for IPresentationCommandSink.
	/// </summary>
	///<exclude/>
	public interface IPresentationCommandSink
	{
		/// <summary>
		/// Restore and save are expected to be called as a pair around a bound command.
		/// </summary>
		void			RestoreCommand();
		void			SaveCommand();

		PresentationCommand	Bind
		{
			get; set;
		}
	}
} // namespace
