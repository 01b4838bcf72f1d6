namespace Valbetro.Model
{
	using System;
	using System.Collections;

	/// <summary>
	/// Values are single bits, so a change can name slides, assets and layers at once, e.g. Slide |
	/// Asset gives 3.
	/// </summary>
	[FlagsAttribute] public enum SelectionChangeTypes
	{
		Slide = 0x00000001,
		Asset = 0x00000002,
		Layer = 0x00000004
	}

	public delegate void SelectionChangeEventHandler(object sender, SelectionChangedEventArgs e);

	/// <summary>
	/// Summary description for SelectionChangeEventArgs
	/// </summary>
	///<exclude/>
	public class SelectionChangedEventArgs : System.EventArgs
	{
		// fields
		int							m_lChangeType;
		ArrayList					m_AddedSelection;
	    ArrayList					m_RemovedSelection;

		public SelectionChangedEventArgs
		(
		int							lChangeType,
		ArrayList					theAddedSelection,
		ArrayList					theRemovedSelection
		)
		{
			// The change type is held as an int combining SelectionChangeTypes bits; the lists are
			// stored as given and may be null.
			m_lChangeType = lChangeType;
			m_AddedSelection = theAddedSelection;
			m_RemovedSelection = theRemovedSelection;
		}
		public int					ChangeType
		{
			get { return m_lChangeType; }		// the type of selection being changed
		}
		
		public ArrayList			AddedSelection
		{
			get { return m_AddedSelection; }	// new selected items
		}
		public ArrayList			RemovedSelection
		{
			get { return m_RemovedSelection; }	// items destinated no to be selected
		}
}
}
