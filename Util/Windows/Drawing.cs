using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Runtime.InteropServices ;

namespace Util.Windows
{
	/// <summary>
	/// Static measuring helpers; instances carry no state.
	/// </summary>
	public sealed class Drawing
	{
		static string text1 = "1234567890abcdefghijklmnopqrstuvwzyzABCDEFGHIJKLMNOPQRSTUVWXYZ!@#$%^&*()_+=-[]{}|;:<>?,./";
		public Drawing()
		{
		}

		/// <summary>
		/// Mean width of the sample characters, each measured alone without typographic padding.
		/// For example, widths 6, 8 and 10 give 8.
		/// </summary>
		public static float GetAverageCharacterWidth(System.Drawing.Graphics gr, Font font) {

			ArrayList widths = new ArrayList() ;

			string text = string.Empty ;
			for (int i=0; i < text1.Length; i++) {
				text = text1.Substring(i, 1) ;

				// Passing PointF.Empty as the first parameter causes the string to be measured
				// at (0,0)
				//
				// NOTE: We are using string format generic typographics to ensure a more
				// accurate character widths of these strings
				SizeF size = gr.MeasureString(text, font, new PointF(), StringFormat.GenericTypographic) ;
				float currentWidth = size.Width ;

				widths.Add(currentWidth) ;
			}

			float totalWidth = 0.0f ;

			foreach (float width in widths)
				totalWidth += width ;

			// The sample string is not empty, so the count is never zero.
			float averageCharWidth = totalWidth/widths.Count ;

			return averageCharWidth ;
		}

		/// <summary>
		/// Width of the widest sample character, measured one at a time; 0 if none is wider.
		/// </summary>
		public static float GetMaximumCharacterWidth(System.Drawing.Graphics gr, Font font) {
			float maximumCharWidth = 0.0f ;

			string text = string.Empty ;
			for (int i=0; i < text1.Length; i++) {
				text = text1.Substring(i, 1) ;

				// Passing PointF.Empty as the first parameter causes the string to be measured
				// at (0,0)
				//
				// NOTE: We are using string format generic typographics to ensure a more
				// accurate character widths of these strings

				SizeF size = gr.MeasureString(text, font, new PointF(), StringFormat.GenericTypographic) ;
				float currentWidth = size.Width ;
				if (currentWidth > maximumCharWidth)
					maximumCharWidth = currentWidth ;
			}

			return maximumCharWidth ;
		}

		// result of two points
		public static Rectangle GetRectangle(Point p1, Point p2) {
			// Accepts corners in either order. For example, (10,5) and (4,9) give X=4, Y=5,
			// Width=6, Height=4. Equal coordinates give zero size.
			Rectangle r ;
			r = new Rectangle() ;				
			if (p1.X < p2.X) {
				r.X = p1.X ;
				r.Width = p2.X - p1.X ;
			}
			else {
				r.X = p2.X ;
				r.Width = p1.X - p2.X ;
			}
			if (p1.Y < p2.Y) {
				r.Y = p1.Y ;
				r.Height = p2.Y - p1.Y ;
			}
			else {

				r.Y = p2.Y;
				r.Height = p1.Y - p2.Y ;
			}
			return r ;
		}
	}
}
