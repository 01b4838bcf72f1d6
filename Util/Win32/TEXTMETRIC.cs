/*
 * Sequential Ansi layout of the Win32 TEXTMETRIC font-metrics structure, for interop calls that
 * fill it. The fields must stay in the declared order, since marshaling copies them by position.
 */
using System.Runtime.InteropServices;

namespace Util.Win32
{
	//  TEXT METRIC Structure
	[
		StructLayout(LayoutKind.Sequential, CharSet=CharSet.Ansi)
	]
	public struct TEXTMETRIC 
	{
		public int      tmHeight;
		public int      tmAscent;
		public int      tmDescent;
		public int      tmInternalLeading;
		public int      tmExternalLeading;
		public int      tmAveCharWidth;
		public int      tmMaxCharWidth;
		public int      tmWeight;
		public int      tmOverhang;
		public int      tmDigitizedAspectX;
		public int      tmDigitizedAspectY;
		/// <summary>
		/// The Ansi charset makes these character fields single bytes.
		/// </summary>
		public byte tmFirstChar;
		public byte tmLastChar;
		public byte tmDefaultChar;
		public byte tmBreakChar;
		public byte tmItalic;
		public byte tmUnderlined;
		public byte tmStruckOut;
		public byte tmPitchAndFamily;
		public byte tmCharSet;
	}
}
