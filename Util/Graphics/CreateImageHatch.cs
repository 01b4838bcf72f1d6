/*
 * Draws an image read from a named assembly manifest resource into rect, optionally over a blue
 * and white checkerboard. When the resource lookup fails or finds nothing, a message box is shown
 * unless NoWarning is already set, and the method returns without drawing an image. With NoHash
 * false the checkerboard is painted before the null-stream check, so a missing resource still
 * leaves the hatch behind. DirectOverlay stretches the image across all of rect; otherwise it is
 * centred or shrunk to a square.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.IO;
using System.Windows.Forms;

namespace Util.Graphics {
	/// <summary>
	/// Summary description for CreateImageHatch.
	/// </summary>
	public sealed class CreateImageHatch {
		

		public CreateImageHatch() {
		}
		
		/// <param name="g"></param>
		/// <param name="rect"></param>
		/// <param name="iconName"></param>
		/// <param name="assembly"></param>
		/// <param name="NoWarning"></param>
		/// <param name="DirectOverlay"></param>
		/// <param name="NoHash"></param>
		public static void DoPaint(System.Drawing.Graphics g, Rectangle rect, string iconName, Assembly assembly, ref bool NoWarning, bool DirectOverlay, bool NoHash) {
			Image image = null;
			Stream stream = null;

			try {
				stream = assembly.GetManifestResourceStream(iconName);
			}
			catch(ArgumentNullException) {
				// NoWarning is passed by ref and works as a shared flag: the first failure shows a
				// box and sets it, so later calls made with the same variable stay silent.
				if (!NoWarning) {
					NoWarning = true;
					MessageBox.Show("Icon Name is null", "CreateImageHatch:01");
				}
				return;
			}
			catch(ArgumentException) {
				if (!NoWarning) {
					NoWarning = true;
					MessageBox.Show("Icon Name is empty", "CreateImageHatch:02");
				}
				return;
			}
			catch(System.Security.SecurityException) {
				if (!NoWarning) {
					NoWarning = true;
					MessageBox.Show("User does not have permission to access:\n" + iconName, "CreateIconHatch:03");
				}
				return;
			}
			
			if (!NoHash) {
				using (HatchBrush hatch = new HatchBrush(HatchStyle.LargeCheckerBoard, Color.Blue, Color.White)) {
					g.FillRectangle(hatch,rect);
				}
			}

			if (stream == null) {
				if (!NoWarning) {
					NoWarning = true;
					MessageBox.Show("Unable to create Icon from '" + iconName + "'.\nThis will not affect the slide.", "CreateImageHatch:04");
				}
				return;
			}

			image = Image.FromStream(stream);
			if (image == null) {
				if (!NoWarning) {
					NoWarning = true;
					MessageBox.Show("Unable to create Icon from '" + iconName + "'.\nThis will not affect the slide.", "CreateImageHatch:05");
				}
				image.Dispose();
				stream = null;
				return;
			}

			// For rect 200x100 at (0,0) and a 150x120 image, minImage 120 exceeds minAvail 100, so
			// the image is drawn into a 100x100 square at (50,0) whatever its aspect ratio. A
			// 40x30 image is drawn at its own size at (80,35).
			if (!DirectOverlay) {
				int minImage   = Math.Min(image.Width, image.Height);
				int minAvail   = Math.Min(rect.Width, rect.Height);
				if (minImage > minAvail) {
					int x = (rect.Width  - minAvail)/2 + rect.Left;
					int y = (rect.Height - minAvail)/2 + rect.Top;
					rect = new Rectangle(new Point(x, y),new Size(minAvail, minAvail));
				} else {
					int x = rect.Width/2  - image.Width/2 + rect.Left;
					int y = rect.Height/2 - image.Height/2 + rect.Top;
					rect = new Rectangle(new Point(x,y), image.Size);
				}
			}

			g.DrawImage(image, rect);

			stream = null;
			image.Dispose();
		}

	}
}
