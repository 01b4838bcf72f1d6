/*
 * Static helpers that turn PowerPoint interop values into System.Drawing ones: font attributes
 * become a Font, Office tri-state flags become bools, and a packed RGB integer becomes a Color.
 * PPTFontToSystemFont uses TriStateToBool for each style flag.
 */
using System.Drawing;
using System.Drawing.Imaging;

using Valbetro.Model;
using PowerPoint;
using MsoTriState = Office.MsoTriState;

namespace Valbetro.Importer.PPT
{
	/// <summary>
	/// Converts PowerPoint values into their System.Drawing counterparts.
	/// </summary>
	public sealed class ObjectConverter
	{
		/// <summary>
		/// Mixed and toggle states count as off for bold, italic and underline, and strikethrough
		/// is never set; a negative size falls back to 10 points.
		/// </summary>
		public static System.Drawing.Font PPTFontToSystemFont(PowerPoint.Font source)
		{
			bool bold = ObjectConverter.TriStateToBool(source.Bold, false, false);
			bool italic = ObjectConverter.TriStateToBool(source.Italic, false, false);
			bool strikethrough = false;
			bool underline = ObjectConverter.TriStateToBool(source.Underline, false, false);

			FontStyle style = FontStyle.Regular;
			if (bold == true) style |= FontStyle.Bold;
			if (italic == true) style |= FontStyle.Italic;
			if (strikethrough == true) style |= FontStyle.Strikeout;
			if (underline == true) style |= FontStyle.Underline;

			float size = 10;
			if (source.Size >= 0) size = source.Size;

			return new System.Drawing.Font(source.Name, size, style);
		}

		/// <summary>
		/// msoCTrue, msoTrue and any unlisted value map to true, msoFalse to false, and the mixed
		/// and toggle states to the values the caller passes.
		/// </summary>
		public static bool TriStateToBool(MsoTriState source, bool valIfMixed, bool valIfToggle)
		{
			switch (source)
			{
				case MsoTriState.msoCTrue:
				default:
					return true;
				case MsoTriState.msoTrue:
					return true;
				case MsoTriState.msoFalse:
					return false;
				case MsoTriState.msoTriStateMixed:
					return valIfMixed;
				case MsoTriState.msoTriStateToggle:
					return valIfToggle;
			}
		}

		/// <summary>
		/// RGB holds red in the low byte, green in the next and blue in the third: 33023 (255 +
		/// 128*256) gives red 255, green 128, blue 0; the Color is fully opaque.
		/// </summary>
		public static Color PPTColorToSystemColor(ColorFormat source)
		{			 
			int red		= source.RGB & 255;
			int green	= (source.RGB & 65280)/256;
			int blue	= (source.RGB & 16711680)/65536;
			return Color.FromArgb(red, green, blue);
		}
	}
}
