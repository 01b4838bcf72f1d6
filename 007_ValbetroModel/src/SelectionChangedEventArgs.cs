using System;

namespace Valbetro.Model
{
	/// <summary>
	/// Carries which parts of the selection changed.
	/// </summary>
	public sealed class SelectionChangedEventArgs : EventArgs
	{
        private readonly SelectionChangeTypes _type;
        public SelectionChangedEventArgs(SelectionChangeTypes type)
		{
            _type = type;
		}

        public SelectionChangeTypes SelectionChangeTypes { get { return _type; } }
	}
}
