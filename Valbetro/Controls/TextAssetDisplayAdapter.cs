using System;
using System.Collections;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

using Valbetro.Model;

using Util;

using wUtil = Util.Win32;

namespace Valbetro.Controls {
	/// <summary>
	/// Displays a plain text asset.
	/// </summary>
	public sealed class TextAssetDisplayAdapter : AssetDisplayAdapter {
		#region members
		/// <summary>
		/// Wrapped line strings from _parseLines; they are cleared after each draw.
		/// </summary>
		private ArrayList _lines = new ArrayList();
		private float _linespace;
		private float _yDpi = 0;

		/// <summary>
		/// These DC and GDI handles are valid only between _initDeviceContext and
		/// _restoreDeviceContext.
		/// </summary>
		IntPtr _hdc;
		IntPtr _oldFont;
		IntPtr _tempFont;
		int _oldBkMode;
		int _oldBgColor;
		int _oldForeColor;
		#endregion members

		/// <summary>
		/// Ctor
		/// </summary>
		/// <param name="asset"></param>
		internal TextAssetDisplayAdapter(Asset asset) : base(asset) {
			_hdc = new IntPtr();
			_oldFont = new System.IntPtr();
			_tempFont = new System.IntPtr();
		}

		/// <summary>
		/// Override of the paint method in the base class
		/// This is the method the controls screen container calls to get the asset to paint itself
		/// </summary>
		/// <param name="g_"></param>
		internal sealed override void DoPaint(Graphics g_) {

			Mutex myMutex = new Mutex(true);
			myMutex.WaitOne();
			
			try {
				_yDpi = g_.DpiY; 
				#region get the font baseline heights
				// -1 means use the font's own height. Otherwise LineSpacing is in points, e.g. 12
				// pt at 96 dpi gives 16 px.
				if(Asset.LineSpacing != -1) {
					_linespace = _pointToPixel(Asset.LineSpacing, _yDpi);
				} else {
					try {
						// Get the font height
						System.Drawing.Font font = new Font(Asset.Font.Name, Asset.Font.Size, Asset.Font.Style);
						_linespace = font.GetHeight(g_);
						font.Dispose();
					}catch(Exception exc) {
						System.Console.Error.WriteLine("TextAssetDisplayAdapter:DoPaint::{0}", exc);
					}
				}
				#endregion
		
				// The asset font must be selected before _parseLines measures text. The HDC is
				// then released, because the Graphics cannot be used while it holds the HDC, and
				// GetHrgn below needs it.
				_initDeviceContext(g_);
				_parseLines();
				// Must follow _parseLines, because the FitToContent height depends on the line
				// count.
				Rectangle BoundRect = _getBounds();
				_restoreDeviceContext(g_);
				using(Region backingRegion = new Region(BoundRect)) {
					// convert the container's clipping area to the correct format
					IntPtr region = backingRegion.GetHrgn(g_);
	
					// update the asset's device context with the container's clipping area
					_initDeviceContext(g_);
					wUtil.GDI32.SelectClipRgn(_hdc, region);	// Clip the Region to the device context clipping region
					_drawText();
					_lines.Clear();
					_restoreDeviceContext(g_);
					wUtil.GDI32.DeleteObject(region);
				}
			} catch(ExternalException exce) {
				MessageBox.Show(exce.Message,"TextAssetDisplay Error:01");
			} finally {
				myMutex.ReleaseMutex();
				myMutex.Close();
			}
		}
		
		/// <summary>
		/// US ASCII only: Purpose: get one line at a time from the caption to display
		/// </summary>
		private void _parseLines() {
		
			#region declarations
			// characters that fit in the current line.
			int numChars=0;
			int numRemembered = 0;
			// Position of newline character, if found.
			int nextNewlinePos=0;

			// Caption string
			string text = Asset.Caption;
			// length of the caption string
			int textLength = Asset.Caption.Length;
			// Newline in caption exists AND is before end of line, i.e. it's in the line
			bool newlineInLine;
			

			int maxPixelWidth = Asset.Bounds.Width;
			Size size = new Size(0,0);
			#endregion
			
			// convert all \r\n to \r.
			text = text.Replace("\r\n","\r");

			int num=0;
			#region parse the lines
			// At most 20 lines are produced; any further text is dropped.
			while(text.Length>0 && num<20) {
				// Get the maximum number of valid characters that fit within the maxPixelwidth. Stored in numChars
				wUtil.GDI32.GetTextExtentExPoint( _hdc, text, text.Length, maxPixelWidth, ref numChars, 0, ref size);

				// Look for a newline IF it is within the part of the
				// string that fits on the line, i.e. before numChars
				nextNewlinePos = text.IndexOf('\r');
				if(nextNewlinePos > -1 && nextNewlinePos < numChars) {
					numChars = nextNewlinePos;
					newlineInLine = true;
				} else {
					newlineInLine = false;
				}


				// Zero fits when the text starts with '\r' (an empty line) or when not even one
				// character fits.
				if(numChars < 1) {
					// if no pixels fit, and if first char is newline
					// increment past newline, else just
					// assign text so we don't infinite loop

					if(newlineInLine) {
						// Since we are just moving past
						// the \r, we must decrement
						// length by two: one for the \r 
						// and one for the \n
						textLength = textLength - 2;
						// textLength counts down from the caption's original length, two per
						// skipped empty line; below 1, parsing stops.
						if(textLength < 1) {
							return;
						}
						_lines.Add("");
						text = text.Substring(1);
						continue;
					} else {
						// Could not fit any text on a line.
						numChars = textLength;
					}

				} else {
					// handle wordwrap here.
					if(numChars < textLength && !newlineInLine) {
						// save current position
						numRemembered = numChars;
						// back up to a wrapping char
						while(numChars > 0 && 
							!_isWrapChar(text[numChars-1])
							&& numChars != text.Length) {
									// Backs up to just after the last space or control character
									// so words are not split. Example: with "hello world" and 8
									// fitting, it backs to 6, giving "hello ".
									numChars--;
						}
                    
						if(numChars < 1) {
							// no wrapping char was found; revert to current position
							numChars = numRemembered;
						}
					}
					_lines.Add(text.Substring(0, numChars));
					text = text.Substring(numChars);
					

					// in the case of wordwrap, recalc
					if(text.IndexOf("\r") == 0) {
						// Drops the '\r' that ended this line so it does not become an empty line
						// next time.
						text = text.Substring(1);
				}

				}
				num++;
			} // end while
			#endregion
		}

		private void _drawText() {
			#region declarations
			int bntWidth = Asset.Bounds.Width;
			Size extent = new Size(0,0);
			int posX = Asset.Bounds.X;
			int posY = Asset.Bounds.Y;
			int curLine = 0;
			int maxHeight = Asset.Bounds.Bottom;
			#endregion

			#region print the lines
			foreach(string txt_ in _lines) {
				// Lines whose top would fall below Bounds.Bottom are skipped. A line that starts
				// inside the bounds is drawn and clipped.
				if(posY + curLine <= maxHeight) {
					switch (Asset.Alignment) {
						case HorizontalAlignment.Left:
							wUtil.GDI32.TextOut(_hdc, posX, posY + curLine, txt_, txt_.Length);
							break;
						case HorizontalAlignment.Right:
							wUtil.GDI32.GetTextExtentPoint32(_hdc, txt_, txt_.Length, ref extent);
							wUtil.GDI32.TextOut(_hdc, posX + bntWidth - extent.Width, posY + curLine, txt_, txt_.Length);
							break;
						case HorizontalAlignment.Center:
							wUtil.GDI32.GetTextExtentPoint32(_hdc, txt_, txt_.Length, ref extent);
							// The shift halves the free width, e.g. width 200 and extent 120 give
							// 40.
							wUtil.GDI32.TextOut(_hdc, posX + ((bntWidth - extent.Width) >> 1), posY + curLine, txt_, txt_.Length);
							break;
					}
					// Truncated on every line, e.g. 18.4 px advances 18, so the error grows with
					// each line.
					curLine += (int)_linespace;
				}
			}
			#endregion
		}

		/// <summary>
		/// True for a space and for '\t' through '\r' (tab, LF, VT, FF, CR).
		/// </summary>
		private static bool _isWrapChar(char chWrapCheck_) {
			bool retVal = false;
			retVal = (chWrapCheck_ == ' ' || (chWrapCheck_ >= '\t' && chWrapCheck_ <= '\r'));
			return retVal;

		}
		/// <summary>
		/// Override the Asset.Bounds based on object setup. If in auto-size mode
		///		recalc asset rect/bounds.
		/// </summary>
		/// <returns></returns>
		public Rectangle _getBounds() {

			// Verify FitToContent Autosize Mode
			if(Asset.AutoSize.Equals(AutosizeMode.FitToContent)) {
				// FitToContent keeps the location and width and takes the height from the parsed
				// lines.
				Rectangle fitBounds = _getFitBounds();
				// Replace the asset's bounds with the autofit, but re-materialize
				// ONLY if they are not the same
				if(Asset.Bounds!=fitBounds)
					Asset.Bounds = fitBounds;
			}
			return Asset.Bounds;
		}

		/// <summary>
		/// Get a rectangle of the proper dimenstion based on the caller's necessities.
		/// </summary>
		/// <returns></returns>
		private Rectangle _getFitBounds() {
			// resize rectangle based on # of lines
			int height = _lines.Count * (int)_linespace;

			// Adds the gap when the font is taller than the spacing so the last line is not cut.
			// Example: 3 lines x 14 = 42, and a font height of 18 gives 46.
			if(Asset.Font.Height > _linespace) {
				height = height + (int)(Asset.Font.Height - _linespace);
			}
			return new Rectangle(Asset.Bounds.Location, new Size(Asset.Bounds.Width, height));
		}
		/// <summary>
		/// converts a size in points to pixels.
		/// </summary>
		/// <param name="pt_"></param>
		/// <param name="dpi_"></param>
		/// <returns></returns>
		private static float _pointToPixel(int pt_, float dpi_) {
			// 72 points per inch, e.g. 12 pt at 96 dpi gives 16 px.
			return pt_ * (dpi_ / 72);
		}

		/// <summary>
		/// Initialize stuffs that we need for device context
		/// </summary>
		private void _initDeviceContext(Graphics g_) {
			// An asset with an empty Name throws before the DC is taken.
			if(Asset.Name.Length == 0) {
				throw new ArgumentNullException(Asset.Name,"Display Text Asset - Font is not set for this Asset:");
			}

			_hdc = g_.GetHdc();

	     
			// get the windows font class
			System.Drawing.Font font = new Font(Asset.Font.Name, Asset.Font.Size, Asset.Font.Style);
			// The handle is the Font's own under Mono, so the Font is disposed once the DC has
			// taken its copy of the font.
			_tempFont = font.ToHfont();
			
			// convert to windows object
			_oldFont = wUtil.GDI32.SelectObject(_hdc, _tempFont);
			font.Dispose();
			
			int isBackTransparent = Asset.IsTransparent ? wUtil.GDI32.TRANSPARENT : wUtil.GDI32.OPAQUE;
			_oldBkMode = wUtil.GDI32.SetBkMode(_hdc, isBackTransparent);
			_oldBgColor = wUtil.GDI32.SetBkColor(_hdc,ColorTranslator.ToWin32(Asset.BackColor));

			// set the foreground color
			_oldForeColor = wUtil.GDI32.SetTextColor(_hdc,ColorTranslator.ToWin32(Asset.ForeColor));
			

		}
		
		/// <summary>
		/// Restore the device context
		/// </summary>
		private void _restoreDeviceContext(Graphics g_) {
			// select font
			wUtil.GDI32.SelectObject(_hdc, _oldFont);
			
			// Clean up now since we are going to replace
			wUtil.GDI32.DeleteObject(_tempFont);
			wUtil.GDI32.DeleteObject(_oldFont);
			wUtil.GDI32.SetBkColor(_hdc, _oldBgColor);
			wUtil.GDI32.SetBkMode(_hdc, _oldBkMode);
			wUtil.GDI32.SetTextColor(_hdc, _oldForeColor);
			
			// release the HDC
			g_.ReleaseHdc(_hdc);
			// Clears any clip left on the Graphics once the HDC is released.
			g_.ResetClip();
		}

	}
}
