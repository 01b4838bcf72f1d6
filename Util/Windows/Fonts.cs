using System;
using System.Drawing;
using System.Collections.Specialized;

namespace Util.Windows
{
	/// <summary>
	/// Fonts util class.
	/// </summary>
	public class Fonts
	{
		/// <summary>
		/// Put all the font families into an array.
		/// </summary>
		private static FontFamily[] mFontFamiliesArray = FontFamily.Families;
		/// <summary>
		/// Caches both found and missing names, so each name scans the families once. The families
		/// are read once, so fonts installed later are not seen.
		/// </summary>
		private static HybridDictionary mFonts = new HybridDictionary();

		public Fonts()
		{
		}

		public static bool IsInSystem(string fontName)
		{
			if(mFonts.Contains(fontName))
			{
				return ((bool) (mFonts[fontName]));
			}

			for(int iLoop1 = 0; iLoop1 < mFontFamiliesArray.Length; iLoop1++)
			{
				// This is an exact, case-sensitive match on the family name.
				if(mFontFamiliesArray[iLoop1].Name == fontName)
				{
					mFonts.Add(fontName, true);
					return true;
				}

			}
			mFonts.Add(fontName, false);
			return false;
		}
	}
}
