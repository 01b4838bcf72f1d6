using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Util.Graphics {
	/// <summary>
	/// Summary description for ConvertMetaFile.
	/// </summary>
	public class ConvertMetaFile {
		
		public const uint CF_METAFILEPICT = 3;
		public const uint CF_ENHMETAFILE = 14;
		
		/// <param name="hWndNewOwner"></param>
		/// <returns></returns>
		[DllImport("user32.dll") ]
		public static extern bool OpenClipboard(IntPtr hWndNewOwner);
		
		/// <returns></returns>
		[DllImport("user32.dll") ]
		public static extern bool CloseClipboard();
		
		/// <param name="format"></param>
		/// <returns></returns>
		[DllImport("user32.dll") ]
		public static extern IntPtr GetClipboardData(uint format);
		
		/// <param name="format"></param>
		/// <returns></returns>
		[DllImport("user32.dll") ]
		public static extern bool IsClipboardFormatAvailable(uint format);

		/// <returns></returns>
		public static Bitmap Do() {
			Metafile mf = null;

			if(OpenClipboard(IntPtr.Zero)) {
				if (IsClipboardFormatAvailable(CF_ENHMETAFILE)) {
							
					IntPtr meta_handle = GetClipboardData(CF_ENHMETAFILE);
					if(!meta_handle.Equals(IntPtr.Zero)) {
						// false leaves the handle to the clipboard, which still owns it.
						mf = new Metafile(meta_handle, false);
					}

				}
				// CloseClipboard must run whenever OpenClipboard succeeded, or other programs
				// cannot use the clipboard.
				CloseClipboard();
			}

			return mf == null ? null : new Bitmap(mf);
		}

	}	// end-of-class
}	// end-of-namespace
