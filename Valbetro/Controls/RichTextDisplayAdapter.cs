using System;
using System.Collections;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

using Valbetro.Model;

using wUtil = Util.Win32;
namespace Valbetro.Controls {
	/// <summary>
	/// Converts RichText string to GDI calls
	/// </summary>
	public sealed class RichTextDisplayAdapter : AssetDisplayAdapter {
		/// <summary>
		/// The RichTextBox is never shown. It parses the RTF so each character's font, color,
		/// offset and alignment can be read through its selection.
		/// </summary>
		private RichTextBox _richTextBox;
		/// <summary>
		/// Each entry is an ArrayList of five-element glyph boxes (text, Font, TEXTMETRIC, Color,
		/// offset), followed by the line's alignment and then its pixel width. The list is rebuilt
		/// on each paint.
		/// </summary>
		private ArrayList   _lines = new ArrayList();
		private int _assetHeight, _assetWidth;
		#region constructor

		internal RichTextDisplayAdapter(Asset asset) : base(asset) {
			_richTextBox = new RichTextBox(); 
			_assetHeight = 0;
			_assetWidth  = 0;
		}
		#endregion
		

		/// <summary>
		/// unpacks and preps the rtf format for GDI drawing.
		/// </summary>
		/// <param name="g"></param>
		internal sealed override void DoPaint(Graphics g) {
			Mutex myMutex = new Mutex(true);
			myMutex.WaitOne();
			try {
				// Rtf must be set before parsing, because both parsers read per-character
				// selection properties.
				_richTextBox.Rtf = Asset.Caption;
				_richTextBox.ShowSelectionMargin = false;
				// StretchToFit wraps at the asset width as well as at newlines; the other modes
				// break only at '\n'.
				if(Asset.AutoSize.Equals(AutosizeMode.StretchToFit)) {
					_parseLinesStretch(g);
					_drawText2(g);
				} else {
					// AutoSize.FitToContent = 1, and
					// NoAutoSize = 0
					_parseLinesOther(g);
					_drawText2(g);
				}

				// Cleared because _drawText2 strips each entry's trailer, so an entry cannot be
				// drawn twice.
				_lines.Clear();
			} catch(ExternalException exce) {
				MessageBox.Show(exce.Message,"RichTextDisplay Error:01");
				_lines.Clear();
			} finally {
				myMutex.ReleaseMutex();
				myMutex.Close();
			}
		}
		

		/// <summary>
		/// Selects one character at a time, measures it in its own font, and wraps when the next
		/// character would pass Asset.Bounds.Width.
		/// </summary>
		private void _parseLinesStretch(Graphics g_) {

			IntPtr	myHdc = g_.GetHdc();
			IntPtr	currHFont = IntPtr.Zero;
			int		currLine = 0;
			int		currHeight = 0;
			ArrayList LineData = new ArrayList();
			// Linewidth in pixels
			int iCurWidthAsPixels = 0;
			#region Get the text char by char, line it up according to width.

			int iRtb_TextLength = _richTextBox.Text.Length;
			
			for(int iLengthCounter = 0; iLengthCounter < iRtb_TextLength; iLengthCounter++) {
				ArrayList charBox = new ArrayList(5);

				#region Get Text, Font, Height, Color for glyph (char or specific highlight of char)
				// Get the text, Font, Height, Color for glyph (char or specific highlight of char)
				_richTextBox.SelectionStart = iLengthCounter;
				_richTextBox.SelectionLength = 1;
				string szText = _richTextBox.SelectedText;
				Font charFont = _richTextBox.SelectionFont;
				int iCharOffset = _richTextBox.SelectionCharOffset;
				#endregion

				#region Get text extents for glyph
				// need to calc char extent w/in container
				currHFont = charFont.ToHfont(); 
				// The character's font must be selected into the DC before measuring, or the
				// extent and metrics would come from whatever font was selected before.
				IntPtr previousFont = wUtil.GDI32.SelectObject(myHdc, currHFont);
				Size currSize = new Size(0,0);
				wUtil.GDI32.GetTextExtentPoint32(myHdc, szText, 1, ref currSize);
				//
				// text metrics holds the member tmExternalLeading which holds:
				// The amount of extra leading (space) that the application adds between rows. This area
				// will be blank and will never contain any text. The leading is not included in the height
				// assigned to characters.
				wUtil.TEXTMETRIC textMetrics = new wUtil.TEXTMETRIC();
				wUtil.GDI32.GetTextMetrics(myHdc, ref textMetrics);
				#endregion

				#region Setup the container for the glyph data
				charBox.Add(szText);
				charBox.Add(charFont);
				charBox.Add(textMetrics);
				charBox.Add(_richTextBox.SelectionColor);
				// Character offset in pixels, positive=down
				charBox.Add(iCharOffset);
				//
				currLine = (textMetrics.tmExternalLeading + textMetrics.tmHeight + Math.Abs(iCharOffset));
				currHeight = Math.Max(currLine, currHeight);
				#endregion

				#region Is char box too wide? Reached a '\n' char ?
				// The break is taken before this character is added, so the overflowing character
				// or the '\n' starts the next line.
				if(iCurWidthAsPixels + currSize.Width > Asset.Bounds.Width || szText == "\n") {
					//Create a wrapping boundary
					// The alignment at a caret: a selected '\n' also reaches into the next paragraph.
					_richTextBox.SelectionLength = 0;
					LineData.Add(_richTextBox.SelectionAlignment);
					LineData.Add(iCurWidthAsPixels);
					
					// copy LineData so as not to be rewritten
					ArrayList tmpToAdd = new ArrayList(LineData);
					_lines.Add(tmpToAdd);

					// clear linedata
					LineData.Clear();
					
					// Adjustments
					_assetHeight += currHeight;                          // add a line's worth of data into the composite holder of the text assets.
					_assetWidth = Math.Max(_assetWidth, iCurWidthAsPixels);  // keep track of the widest line
					iCurWidthAsPixels = 0;
					currHeight = 0;

				}
				#endregion

				LineData.Add(charBox);
				iCurWidthAsPixels += currSize.Width;
				#region Cleanups
				// Clean up now since we are going to replace
				wUtil.GDI32.SelectObject(myHdc, previousFont);
				wUtil.GDI32.DeleteObject(currHFont);
				#endregion
			}
			
			// load rest of buffered lines
			if(LineData.Count > 0) {
				// The alignment here is that of the last character selected.
				_richTextBox.SelectionLength = 0;
				LineData.Add(_richTextBox.SelectionAlignment);
				LineData.Add(iCurWidthAsPixels);

				ArrayList tmpToAdd = new ArrayList(LineData);
				_lines.Add(tmpToAdd);

				// clear linedata
				LineData.Clear();
				
				_assetHeight += currHeight;
				_assetWidth = Math.Max(_assetWidth,iCurWidthAsPixels);
			}
			
			// release DC and clear memory
			g_.ReleaseHdc(myHdc);
			#endregion
		}

		/// <summary>
		/// Same as _parseLinesStretch, but breaks only at '\n'. Lines wider than the bounds are cut
		/// by the clip region in _drawText2.
		/// </summary>
		private void _parseLinesOther(Graphics g_) {

			IntPtr	myHdc = g_.GetHdc();
			// Handle to the current font ie: charFont.ToHFont()
			IntPtr	currHFont = IntPtr.Zero;

			int		currentLine = 0;
			// Highest peak of the given text! (curLine);
			int		currHeight = 0;
			ArrayList LineData = new ArrayList();
			int iCurWidthAsPixels = 0;
			#region Get the text char by char, line it up according to width.

			// Get the Length of the text.
			int iRtb_TextLength = _richTextBox.Text.Length;
			// Individually get each char from the richtextbox.
			for(int iLengthCounter = 0; iLengthCounter < iRtb_TextLength; iLengthCounter++) {
				ArrayList charBox   = new ArrayList(5);

				// Get the text, Font, Height, Color for glyph (char or specific highlight of char)
				_richTextBox.SelectionStart  = iLengthCounter;
				_richTextBox.SelectionLength = 1;
				string szText        = _richTextBox.SelectedText;
				Font   charFont      = _richTextBox.SelectionFont;
				int    iCharOffset   = _richTextBox.SelectionCharOffset;

				// need to calc char extent w/in container
				currHFont = charFont.ToHfont(); 
				IntPtr previousFont = wUtil.GDI32.SelectObject(myHdc, currHFont);
				Size currSize = new Size(0,0);
				wUtil.GDI32.GetTextExtentPoint32(myHdc, szText, 1, ref currSize);
				//
				// text metrics holds the member tmExternalLeading which holds:
				// The amount of extra leading (space) that the application adds between rows. This area
				// will be blank and will never contain any text. The leading is not included in the height
				// assigned to characters.
				wUtil.TEXTMETRIC textMetrics = new wUtil.TEXTMETRIC();
				wUtil.GDI32.GetTextMetrics(myHdc, ref textMetrics);

				#region Load up the array with some good glyph data.
				charBox.Add(szText);			// 0
				charBox.Add(charFont);			// 1
				charBox.Add(textMetrics);		// 2
				charBox.Add(_richTextBox.SelectionColor); // 3
				// Character offset in pixels, positive=down // 4
				charBox.Add(iCharOffset);
				//
				// Height of the text in pixles. Factors in leads!
				currentLine = (textMetrics.tmExternalLeading + textMetrics.tmHeight + Math.Abs(iCharOffset));
				// Compare the newest height against the previous greatest height.
				currHeight = Math.Max(currentLine, currHeight);
				#endregion
				

				#region Handle newlines here.
				if(szText == "\n") {
					// The alignment at a caret: a selected '\n' also reaches into the next paragraph.
					_richTextBox.SelectionLength = 0;
					LineData.Add(_richTextBox.SelectionAlignment);
					LineData.Add(iCurWidthAsPixels);

					ArrayList tmpToAdd = new ArrayList(LineData);
					_lines.Add(tmpToAdd);

					// clear linedata
					LineData.Clear();

					_assetHeight += currHeight;
					_assetWidth = Math.Max(_assetWidth, iCurWidthAsPixels);
					iCurWidthAsPixels = 0;
					currHeight = 0;

				}
				#endregion

				LineData.Add(charBox);
				iCurWidthAsPixels += currSize.Width;

				#region Just some cleanups
				// Clean up now since we are going to replace
				wUtil.GDI32.SelectObject(myHdc, previousFont);
				wUtil.GDI32.DeleteObject(currHFont);
				#endregion
			}
			
			// load rest of buffered lines
			if(LineData.Count > 0) {
				_richTextBox.SelectionLength = 0;
				LineData.Add(_richTextBox.SelectionAlignment);
				LineData.Add(iCurWidthAsPixels);

				ArrayList tmpToAdd = new ArrayList(LineData);
				_lines.Add(tmpToAdd);

				// clear linedata
				LineData.Clear();

				_assetHeight += currHeight;
				_assetWidth = Math.Max(_assetWidth,iCurWidthAsPixels);
			}
			
			// release DC and clear memory
			g_.ReleaseHdc(myHdc);
			#endregion

		}



		
		/// <summary>
		/// Draws _lines top-down inside a clip region of Asset.Bounds, one TextOut per character
		/// with a shared baseline per line.
		/// </summary>
		private void _drawText2(Graphics g_) {
			#region variabledeclarations

			// the current xy position
			int posX, posY;

			IntPtr oldFont = IntPtr.Zero;
			IntPtr tmpFont = IntPtr.Zero;

			// Create a region out of the bounding rectangle
			Region backingRegion = new Region(Asset.Bounds);

			// Convert the asset's region to a pointer
			IntPtr region = backingRegion.GetHrgn(g_);

			// get the graphics object's device context
			IntPtr hdc = g_.GetHdc();
			
			// Clip the Region to the device context clipping region
			wUtil.GDI32.SelectClipRgn(hdc, region);

			#region line properties
			Color currBgColor = Asset.BackColor;

			if(Asset.IsTransparent == false ) {
				wUtil.GDI32.SetBkColor(hdc, ColorTranslator.ToWin32(currBgColor));
				wUtil.GDI32.SetBkMode(hdc, wUtil.GDI32.OPAQUE);
			} else {
				wUtil.GDI32.SetBkMode(hdc, wUtil.GDI32.TRANSPARENT);
			}

			posY = Asset.Bounds.Top;
			posX = Asset.Bounds.Left;
			#endregion

			wUtil.TEXTMETRIC tm;

			HorizontalAlignment lineAlignment = HorizontalAlignment.Left;
			#endregion
			
			foreach (ArrayList currLine in _lines) {
	
				#region declarations
				int curLineHeightExt = 0;
				int curLineAscent = 0;

 				ArrayList glyphs = currLine;
				
				// linewidth in alignment
				int curLineWidth = (int)glyphs[glyphs.Count-1];
				// The width is the last element, so it is removed first; alignment comes next.
				// Removing them leaves only glyph boxes for the loops below.
				glyphs.RemoveAt(glyphs.Count-1);
				lineAlignment = (HorizontalAlignment)glyphs[glyphs.Count-1];
				glyphs.RemoveAt(glyphs.Count-1);


				#endregion
				
				#region setup bounds
				switch(lineAlignment) {
					
					case HorizontalAlignment.Left:
						posX = Asset.Bounds.Left;
						break;
					case HorizontalAlignment.Right:
						// Right alignment ends the line at the right edge. A line wider than the
						// bounds starts left of Bounds.Left.
						posX = Asset.Bounds.Right - curLineWidth;
						break;
					case HorizontalAlignment.Center:
						// Example: bounds width 200 and a line width of 120 give posX = Left + 40.
						posX = Asset.Bounds.Left + (Asset.Bounds.Width - curLineWidth)/2;
						break;
					default:
						break;
				}
				#endregion
					
				#region curlineheightext
				// First pass: the tallest extent sets how far posY advances, and the largest
				// ascent sets the shared baseline.
				foreach (ArrayList charBox in glyphs) {
					string    szText    = (string)charBox[0];    // element 0. string
					tm = (wUtil.TEXTMETRIC)charBox[2];// element 2. tm
					int charOffset = (int)charBox[4]; // ele4. charOffset

					Size currSize = new Size(0,0);
					wUtil.GDI32.GetTextExtentPoint32(hdc, szText, 1, ref currSize);

					int curCharHeightExt = tm.tmExternalLeading + tm.tmHeight + Math.Abs(charOffset);
					int curCharAscent = tm.tmAscent;

					if(curCharHeightExt > curLineHeightExt)
						curLineHeightExt = curCharHeightExt;

					if(curCharAscent > curLineAscent)
						curLineAscent = curCharAscent;

				}
				#endregion
				
				#region figure out the glyphs
				foreach (ArrayList currGlyph in glyphs) {
					string szText = (string)currGlyph[0];
					Font charFont = (Font)currGlyph[1];
					wUtil.TEXTMETRIC tmData = (wUtil.TEXTMETRIC)currGlyph[2];
					Color charColor = (Color)currGlyph[3];
					int charOffset = (int)currGlyph[4];

					tmpFont = charFont.ToHfont();
					oldFont = wUtil.GDI32.SelectObject(hdc, tmpFont);

					// set the current color of the text
					wUtil.GDI32.SetTextColor(hdc, ColorTranslator.ToWin32(charColor));
					wUtil.GDI32.SetBkColor(hdc, ColorTranslator.ToWin32(currBgColor));
		
					// Get the current char width
					Size currSize = new Size(0,0);
					wUtil.GDI32.GetTextExtentPoint32(hdc, szText, 1, ref currSize);



					// setup the height
					int charAscent = tmData.tmAscent;

					int posYexcess;
					posYexcess = posY;
					// Lowers each character by (line ascent - its ascent) so the baselines meet.
					// Example: line ascent 20 and char ascent 14 draw it 6 px lower.
					posYexcess += curLineAscent-charAscent;



					// finally output the glyphy
					if(szText != "\n") {
						// Subtracting charOffset moves a positive offset up. '\n' glyphs add
						// height but are neither drawn nor advanced past.
						wUtil.GDI32.TextOut(hdc, posX, posYexcess-charOffset, szText, 1); // 1 b/c single characters
						posX += currSize.Width;
					}

					wUtil.GDI32.SelectObject(hdc, oldFont);
					wUtil.GDI32.DeleteObject(tmpFont);

				}
				// Advances by the tallest extent, which includes leading and offsets.
				posY += curLineHeightExt;
				#endregion

			}
			wUtil.GDI32.DeleteObject(oldFont);
			wUtil.GDI32.DeleteObject(region);
			backingRegion.Dispose();
			g_.ReleaseHdc(hdc);

		}
		
		private static bool _isWrapChar(char chWrapCheck_) {
			bool retVal = false;
			retVal = (chWrapCheck_ == ' ' || (chWrapCheck_ >= '\t' && chWrapCheck_ <= '\r'));
			return retVal;

		}

		private delegate void UpdateOnGuiDelegate(Graphics g);
	}
}
