using System.Drawing;

namespace Veldetix.Util.Windows
{
	/// <summary>
	/// Summary description for Drawing.
	/// </summary>
	public class Drawing
	{
		public Drawing()
		{
		}

		/// <summary>
		/// Returns the widest single character among digits and Latin letters, each measured alone
		/// with typographic format.
		/// </summary>
		public static float GetMaximumCharacterWidth(Graphics gr, Font font)
		{
			//For each character in the string
			//find the max width
			string s = "1234567890abcdefghijklmnopqrstuvwzyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
			float maxWidth = 0;
			string ts = string.Empty;

			for(int i = 0; i < s.Length; i++)
			{
				ts = s.Substring(i,1);
				float mw = gr.MeasureString(ts, font, Point.Empty, StringFormat.GenericTypographic).Width;
				if(mw > maxWidth)
					maxWidth = mw;
			}
			return maxWidth;
		}
		
		/// <summary>
		/// Returns the mean width of the same characters, each measured alone, so kerning between
		/// them is not counted.
		/// </summary>
		public static float GetAverageCharacterWidth(Graphics gr, Font font)
		{
			//For each character in the string
			//get the width
			string s = "1234567890abcdefghijklmnopqrstuvwzyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
			System.Collections.ArrayList widthlist = new System.Collections.ArrayList();
			string ts = string.Empty;
			float accumulatedWidth = 0;
			
			for(int i = 0; i < s.Length; i++)
			{
				ts = s.Substring(i,1);
				float w = gr.MeasureString(ts, font, Point.Empty, StringFormat.GenericTypographic).Width;
				widthlist.Add(w);
			}
			
			foreach (float f in widthlist)
				accumulatedWidth += f;
			
			return accumulatedWidth/widthlist.Count;
		}

	}
}
