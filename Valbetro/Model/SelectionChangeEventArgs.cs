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
		Layer = 0x00000004,

		SlideChanged = Slide,
		LayerChanged = Layer,
		/// <summary>
		/// The selected assets, or their properties, changed.
		/// </summary>
		Selection = Asset,
		Property = Asset
	}

	public delegate void SelectionChangeEventHandler(object sender, SelectionChangedEventArgs e);
}
