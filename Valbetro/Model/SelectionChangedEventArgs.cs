/*
 * Carries what a selection change touched: a SelectionChangeTypes flag value and, only when built
 * with the integer constructor, lists of added and removed items. ChangeType returns the same
 * flags as an int. The single-argument constructor leaves both lists null.
 */
using System;
using System.Collections;

namespace Valbetro.Model
{
	public sealed class SelectionChangedEventArgs : EventArgs
	{
        private readonly SelectionChangeTypes _type;
		ArrayList					m_AddedSelection;
	    ArrayList					m_RemovedSelection;

        public SelectionChangedEventArgs(SelectionChangeTypes type)
		{
            _type = type;
		}

		/// <summary>
		/// The int is cast straight to the flag type, so any bit pattern is accepted without
		/// checking.
		/// </summary>
		public SelectionChangedEventArgs
		(
		int							lChangeType,
		ArrayList					theAddedSelection,
		ArrayList					theRemovedSelection
		)
		{
			_type = (SelectionChangeTypes)lChangeType;
			m_AddedSelection = theAddedSelection;
			m_RemovedSelection = theRemovedSelection;
		}

        public SelectionChangeTypes SelectionChangeTypes { get { return _type; } }

		public int					ChangeType
		{
			get { return (int)_type; }		// the type of selection being changed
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
