/*
 * Fills rect with a blue and white large checkerboard, then draws an icon, loaded from an assembly
 * resource through IconCheck, centred in it. When IconCheck returns null only the checkerboard is
 * painted, and the caller's NoWarning flag is set.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;

namespace Util.Graphics {
	/// <summary>
	/// Summary description for CreateIconHatch.
	/// </summary>
	public sealed class CreateIconHatch {
		
		public CreateIconHatch() {
		}
		
		/// <param name="g"></param>
		/// <param name="rect"></param>
		/// <param name="iconName"></param>
		/// <param name="assembly"></param>
		/// <param name="NoWarning"></param>
		public static void DoPaint(System.Drawing.Graphics g, Rectangle rect, string iconName, Assembly assembly, ref bool NoWarning) {
			IconCheck check = new IconCheck();
			Icon icon = check.IconName(iconName, assembly, NoWarning);

			g.FillRectangle(new HatchBrush(HatchStyle.LargeCheckerBoard, Color.Blue, Color.White),rect);

			if (icon == null) {
				NoWarning = true;
				return;
			}

			// For rect (10,20) of size 100x60 and a 32x32 icon, x = 50-16+10 = 44 and y = 30-16+20
			// = 34. An icon larger than rect gets offsets that make it overflow both edges evenly.
			int x = rect.Width/2  - icon.Width/2 + rect.Left;
			int y = rect.Height/2 - icon.Height/2 + rect.Top;
			Rectangle rectPos = new Rectangle(new Point(x,y),icon.Size);

			g.DrawIcon(icon, rectPos);
		}

	}
}
