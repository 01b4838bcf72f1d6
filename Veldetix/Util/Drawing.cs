/*
 * Builds the axis-aligned rectangle spanned by two corner points given in any order.
 */
using System.Drawing;

namespace Veldetix.Util
{
	/// <summary>
	/// Summary description for Drawing.
	/// </summary>
	public class Drawing
	{
		public Drawing()
		{
		
		}

		public static Rectangle GetRectangle( Point p1, Point p2 )
		{
			Rectangle rect = new Rectangle();

			// The smaller coordinate becomes the origin and the difference the size, so (5,9) and
			// (2,3) give X=2, Y=3, Width=3, Height=6.
			if ( p1.X < p2.X )
			{
				rect.X = p1.X;
				rect.Width = p2.X - p1.X;
			}
			else
			{
				rect.X = p2.X;
				rect.Width = p1.X - p2.X;
			}

			if ( p1.Y < p2.Y )
			{
				rect.Y = p1.Y;
				rect.Height = p2.Y - p1.Y;
			}
			else
			{
				rect.Y = p2.Y;
				rect.Height = p1.Y - p2.Y;
			}

			return rect;
		}

	}
}
