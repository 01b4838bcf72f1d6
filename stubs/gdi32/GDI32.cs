// Stand-in for the gdi32.dll text calls that the text and rich-text adapters of Valbetro.Controls
// make on the hdc of the Graphics they paint on; gdi32 does not exist on this platform. Under
// Mono, Graphics.GetHdc() gives libgdiplus's own graphics handle and Font.ToHfont() libgdiplus's
// own font handle, so this keeps each hdc's state (font, text and background colours, background
// mode, clip region) and measures and draws with libgdiplus itself. Compiled into the library (it
// fills Util.Win32's TEXTMETRIC).
using System;
using System.Collections;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Util.Win32
{
	/// <summary>
	/// The gdi32 text calls, done through libgdiplus on the graphics behind an hdc.
	/// </summary>
	public sealed class GDI32
	{
		/// <summary>SetBkMode: the background is left as it is.</summary>
		public const int TRANSPARENT = 1;
		/// <summary>SetBkMode: the background of the text is filled with the background colour.</summary>
		public const int OPAQUE = 2;

		/// <summary>
		/// What a device context holds between calls.
		/// </summary>
		private sealed class DeviceContext
		{
			public IntPtr Font = IntPtr.Zero;
			public IntPtr Clip = IntPtr.Zero;
			public int TextColor = 0x000000;
			public int BkColor = 0xFFFFFF;
			public int BkMode = OPAQUE;
		}

		private static Hashtable _contexts = new Hashtable();
		/// <summary>Regions made by Region.GetHrgn that were selected as a clip, so DeleteObject frees them.</summary>
		private static Hashtable _regions = new Hashtable();
		private static IntPtr _format = _createFormat();

		private GDI32()
		{
		}

		/// <summary>
		/// Selects a font (the handle of Font.ToHfont) into the hdc; the hdc keeps its own copy and
		/// frees the one before. Returns zero: the handle selected before may belong to a Font
		/// that has freed it since, so it is not given back to be selected again.
		/// </summary>
		public static IntPtr SelectObject(IntPtr hdc, IntPtr obj)
		{
			lock(_contexts)
			{
				DeviceContext dc = _context(hdc);
				IntPtr copy = IntPtr.Zero;
				if(obj != IntPtr.Zero && GdipCloneFont(obj, out copy) != 0)
					return IntPtr.Zero;
				if(dc.Font != IntPtr.Zero)
					GdipDeleteFont(dc.Font);
				dc.Font = copy;
				return IntPtr.Zero;
			}
		}

		/// <summary>
		/// Frees a region from Region.GetHrgn once it has been selected. A font handle belongs to
		/// its Font under Mono, which frees it.
		/// </summary>
		public static bool DeleteObject(IntPtr obj)
		{
			lock(_contexts)
			{
				if(_regions.ContainsKey(obj))
				{
					_regions.Remove(obj);
					GdipDeleteRegion(obj);
				}
				return true;
			}
		}

		/// <summary>
		/// Clips the hdc's drawing to a copy of the region; zero removes the clip.
		/// </summary>
		public static int SelectClipRgn(IntPtr hdc, IntPtr hrgn)
		{
			lock(_contexts)
			{
				DeviceContext dc = _context(hdc);
				if(dc.Clip != IntPtr.Zero)
					GdipDeleteRegion(dc.Clip);
				dc.Clip = IntPtr.Zero;
				if(hrgn != IntPtr.Zero)
				{
					_regions[hrgn] = hrgn;
					GdipCloneRegion(hrgn, out dc.Clip);
				}
				return 1;
			}
		}

		/// <summary>
		/// Sets how TextOut treats the background (TRANSPARENT or OPAQUE); returns the mode
		/// before, or zero for another value.
		/// </summary>
		public static int SetBkMode(IntPtr hdc, int mode)
		{
			if(mode != TRANSPARENT && mode != OPAQUE)
				return 0;
			lock(_contexts)
				return _swap(ref _context(hdc).BkMode, mode);
		}

		/// <summary>
		/// Sets the background colour (a COLORREF, 0x00BBGGRR); returns the one before.
		/// </summary>
		public static int SetBkColor(IntPtr hdc, int color)
		{
			lock(_contexts)
				return _swap(ref _context(hdc).BkColor, color);
		}

		/// <summary>
		/// Sets the text colour (a COLORREF, 0x00BBGGRR); returns the one before.
		/// </summary>
		public static int SetTextColor(IntPtr hdc, int color)
		{
			lock(_contexts)
				return _swap(ref _context(hdc).TextColor, color);
		}

		/// <summary>
		/// The width of the first count characters in the selected font, and the font's height.
		/// </summary>
		public static bool GetTextExtentPoint32(IntPtr hdc, string text, int count, ref Size size)
		{
			lock(_contexts)
			{
				DeviceContext dc = _context(hdc);
				IntPtr graphics;
				if(dc.Font == IntPtr.Zero || GdipCreateFromHDC(hdc, out graphics) != 0)
					return false;
				size = new Size(_width(graphics, dc.Font, text, count), _metrics(graphics, dc.Font).tmHeight);
				GdipDeleteGraphics(graphics);
				return true;
			}
		}

		/// <summary>
		/// As GetTextExtentPoint32, and how many of the characters fit in maxExtent pixels. No
		/// array of partial extents is filled: the callers pass none (lpDx 0).
		/// </summary>
		public static bool GetTextExtentExPoint(IntPtr hdc, string text, int count, int maxExtent, ref int fit, int lpDx, ref Size size)
		{
			lock(_contexts)
			{
				DeviceContext dc = _context(hdc);
				IntPtr graphics;
				if(dc.Font == IntPtr.Zero || GdipCreateFromHDC(hdc, out graphics) != 0)
					return false;
				int low = 0, high = count;
				while(low < high)
				{
					int middle = (low + high + 1) / 2;
					if(_width(graphics, dc.Font, text, middle) <= maxExtent)
						low = middle;
					else
						high = middle - 1;
				}
				fit = low;
				size = new Size(_width(graphics, dc.Font, text, count), _metrics(graphics, dc.Font).tmHeight);
				GdipDeleteGraphics(graphics);
				return true;
			}
		}

		/// <summary>
		/// The selected font's metrics in pixels: height, ascent, descent, leadings, weight and style.
		/// </summary>
		public static bool GetTextMetrics(IntPtr hdc, ref TEXTMETRIC metrics)
		{
			lock(_contexts)
			{
				DeviceContext dc = _context(hdc);
				IntPtr graphics;
				if(dc.Font == IntPtr.Zero || GdipCreateFromHDC(hdc, out graphics) != 0)
					return false;
				metrics = _metrics(graphics, dc.Font);
				GdipDeleteGraphics(graphics);
				return true;
			}
		}

		/// <summary>
		/// Draws the first count characters with the top left of their cell at x, y in the text
		/// colour, on the background colour when the mode is OPAQUE, within the clip region.
		/// </summary>
		public static bool TextOut(IntPtr hdc, int x, int y, string text, int count)
		{
			lock(_contexts)
			{
				DeviceContext dc = _context(hdc);
				IntPtr graphics, brush;
				if(dc.Font == IntPtr.Zero || GdipCreateFromHDC(hdc, out graphics) != 0)
					return false;
				if(dc.Clip != IntPtr.Zero)
					GdipSetClipRegion(graphics, dc.Clip, 0);
				if(dc.BkMode == OPAQUE)
				{
					GdipCreateSolidFill(ColorTranslator.FromWin32(dc.BkColor).ToArgb(), out brush);
					GdipFillRectangleI(graphics, brush, x, y, _width(graphics, dc.Font, text, count), _metrics(graphics, dc.Font).tmHeight);
					GdipDeleteBrush(brush);
				}
				RectangleF layout = new RectangleF(x, y, 0, 0);
				GdipCreateSolidFill(ColorTranslator.FromWin32(dc.TextColor).ToArgb(), out brush);
				int status = GdipDrawString(graphics, text, count, dc.Font, ref layout, _format, brush);
				GdipDeleteBrush(brush);
				GdipDeleteGraphics(graphics);
				return status == 0;
			}
		}

		private static int _swap(ref int setting, int value)
		{
			int old = setting;
			setting = value;
			return old;
		}

		private static DeviceContext _context(IntPtr hdc)
		{
			DeviceContext dc = (DeviceContext)_contexts[hdc];
			if(dc == null)
			{
				dc = new DeviceContext();
				_contexts[hdc] = dc;
			}
			return dc;
		}

		/// <summary>
		/// Lays text out as gdi32 does: no padding, no wrapping, trailing spaces counted.
		/// </summary>
		private static IntPtr _createFormat()
		{
			IntPtr typographic, format;
			GdipStringFormatGetGenericTypographic(out typographic);
			GdipCloneStringFormat(typographic, out format);
			// NoWrap | NoClip | MeasureTrailingSpaces
			GdipSetStringFormatFlags(format, 0x1000 | 0x4000 | 0x0800);
			return format;
		}

		private static int _width(IntPtr graphics, IntPtr font, string text, int count)
		{
			if(count <= 0)
				return 0;
			RectangleF layout = new RectangleF(0, 0, 0, 0), bounds;
			int fitted, lines;
			GdipMeasureString(graphics, text, count, font, ref layout, _format, out bounds, out fitted, out lines);
			return (int)Math.Round(bounds.Width);
		}

		private static TEXTMETRIC _metrics(IntPtr graphics, IntPtr font)
		{
			IntPtr family;
			int style;
			float lineHeight;
			ushort em, ascent, descent, spacing;
			GdipGetFamily(font, out family);
			GdipGetFontStyle(font, out style);
			GdipGetFontHeight(font, graphics, out lineHeight);
			GdipGetEmHeight(family, style, out em);
			GdipGetCellAscent(family, style, out ascent);
			GdipGetCellDescent(family, style, out descent);
			GdipGetLineSpacing(family, style, out spacing);
			GdipDeleteFontFamily(family);

			float pixelsPerUnit = lineHeight / spacing;
			TEXTMETRIC metrics = new TEXTMETRIC();
			metrics.tmAscent = (int)Math.Round(ascent * pixelsPerUnit);
			metrics.tmDescent = (int)Math.Round(descent * pixelsPerUnit);
			metrics.tmHeight = metrics.tmAscent + metrics.tmDescent;
			metrics.tmInternalLeading = metrics.tmHeight - (int)Math.Round(em * pixelsPerUnit);
			metrics.tmExternalLeading = Math.Max(0, (int)Math.Round(lineHeight) - metrics.tmHeight);
			metrics.tmWeight = (style & (int)FontStyle.Bold) != 0 ? 700 : 400;
			metrics.tmItalic = (byte)((style & (int)FontStyle.Italic) != 0 ? 1 : 0);
			metrics.tmUnderlined = (byte)((style & (int)FontStyle.Underline) != 0 ? 1 : 0);
			metrics.tmStruckOut = (byte)((style & (int)FontStyle.Strikeout) != 0 ? 1 : 0);
			return metrics;
		}

		#region libgdiplus
		private const string GdiPlus = "gdiplus.dll";

		[DllImport(GdiPlus)] private static extern int GdipCreateFromHDC(IntPtr hdc, out IntPtr graphics);
		[DllImport(GdiPlus)] private static extern int GdipDeleteGraphics(IntPtr graphics);
		[DllImport(GdiPlus)] private static extern int GdipCloneFont(IntPtr font, out IntPtr clone);
		[DllImport(GdiPlus)] private static extern int GdipDeleteFont(IntPtr font);
		[DllImport(GdiPlus)] private static extern int GdipGetFamily(IntPtr font, out IntPtr family);
		[DllImport(GdiPlus)] private static extern int GdipDeleteFontFamily(IntPtr family);
		[DllImport(GdiPlus)] private static extern int GdipGetFontStyle(IntPtr font, out int style);
		[DllImport(GdiPlus)] private static extern int GdipGetFontHeight(IntPtr font, IntPtr graphics, out float height);
		[DllImport(GdiPlus)] private static extern int GdipGetEmHeight(IntPtr family, int style, out ushort em);
		[DllImport(GdiPlus)] private static extern int GdipGetCellAscent(IntPtr family, int style, out ushort ascent);
		[DllImport(GdiPlus)] private static extern int GdipGetCellDescent(IntPtr family, int style, out ushort descent);
		[DllImport(GdiPlus)] private static extern int GdipGetLineSpacing(IntPtr family, int style, out ushort spacing);
		[DllImport(GdiPlus)] private static extern int GdipCloneRegion(IntPtr region, out IntPtr clone);
		[DllImport(GdiPlus)] private static extern int GdipDeleteRegion(IntPtr region);
		[DllImport(GdiPlus)] private static extern int GdipSetClipRegion(IntPtr graphics, IntPtr region, int combineMode);
		[DllImport(GdiPlus)] private static extern int GdipCreateSolidFill(int argb, out IntPtr brush);
		[DllImport(GdiPlus)] private static extern int GdipDeleteBrush(IntPtr brush);
		[DllImport(GdiPlus)] private static extern int GdipFillRectangleI(IntPtr graphics, IntPtr brush, int x, int y, int width, int height);
		[DllImport(GdiPlus)] private static extern int GdipStringFormatGetGenericTypographic(out IntPtr format);
		[DllImport(GdiPlus)] private static extern int GdipCloneStringFormat(IntPtr format, out IntPtr clone);
		[DllImport(GdiPlus)] private static extern int GdipSetStringFormatFlags(IntPtr format, int flags);
		[DllImport(GdiPlus)] private static extern int GdipDrawString(IntPtr graphics, [MarshalAs(UnmanagedType.LPWStr)] string text, int length, IntPtr font, ref RectangleF layout, IntPtr format, IntPtr brush);
		[DllImport(GdiPlus)] private static extern int GdipMeasureString(IntPtr graphics, [MarshalAs(UnmanagedType.LPWStr)] string text, int length, IntPtr font, ref RectangleF layout, IntPtr format, out RectangleF bounds, out int codepointsFitted, out int linesFilled);
		#endregion
	}
}
