using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Threading;

using Valbetro.Model;

using Util;

namespace Valbetro.Controls {

	/// <summary>
	/// Paints an image asset from Asset.File, or from Asset.HighlightFile when File is absent; a
	/// highlight image is drawn gray through a color matrix.
	/// </summary>
	public sealed class ImageAssetDisplayAdapter : AssetDisplayAdapter {
		#region members
		private static Font errorFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, ((System.Byte)(0)));

		/// <summary>
		/// Set by _getBitmap: Normal when Asset.File was used, Hightlight when only HighlightFile
		/// was; DoPaint applies the gray matrix only for Hightlight.
		/// </summary>
		private enum ImageType{None, Normal, Hightlight};
		ImageType UseType;

		private Bitmap _bitmap = null;
		#endregion members
		
		/// <summary>
		/// Ctor
		/// </summary>
		internal ImageAssetDisplayAdapter(Asset asset) : base(asset) {

			// imageType picks the loader by extension. _resetSize then loads its own copy only to
			// read the pixel size.
			_bitmap = imageType();
			if(asset.AutoSize == AutosizeMode.FitToContent) {
				_resetSize();
			}

			asset.AssetChanged += new AssetChangedEventHandler(ImageAssetChanged);
		}

		/// <summary>
		/// delegate method for handling AssetChanged events
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ImageAssetChanged(object sender, AssetChangeArgs e) {

			// A FileName change reloads the bitmap. An AutoSize change only resizes the bounds
			// from the file and keeps the loaded bitmap.
			if(Array.IndexOf(e.PropertyNames , "FileName") >-1) {
					_bitmap = imageType();
			}
			if(Array.IndexOf(e.PropertyNames, "AutoSize") > -1 ) {
				if(Asset.AutoSize == AutosizeMode.FitToContent) {
					_resetSize();
				}
			}
		}
		
		/// <summary>
		/// Override of the paint method in the base class
		/// This is the method the controls screen container calls to get the asset to paint itself
		/// </summary>
		/// <param name="g"></param>
		internal sealed override void DoPaint(Graphics g) {
			try {
				Rectangle BoundRect = GetBounds(g);
				Brush pBrush;
				
				#region check for missing file and display error
				// _bitmap is null when there is no file, the read or decode failed, the extension
				// is .eps, or the extension is not listed.
				if(_bitmap == null) {
					// show missing file
					pBrush = new SolidBrush(Color.LightGray);
					g.FillRectangle(pBrush, BoundRect);
					pBrush = new SolidBrush(Color.DodgerBlue);
					g.DrawString("Missing File", errorFont, pBrush,Asset.Bounds.Location);
					pBrush.Dispose();
					return;
				}
				#endregion
			
				ImageAttributes pAttr = new ImageAttributes();
				
				#region check for transparency and highlight
				// Color.Empty means no transparent color was chosen, so Fuchsia is the default
				// key. MakeTransparent changes _bitmap itself on every paint.
				if(Asset.TransparentColor == Color.Empty) {
					_bitmap.MakeTransparent(Color.Fuchsia);
				} else {
					_bitmap.MakeTransparent(Asset.TransparentColor);
				}
				if(UseType == ImageType.Hightlight) {
					// Each output channel is the average of R, G and B. Alpha is replaced by the
					// constant .33 offset whatever the source alpha. Example: pure red (1,0,0)
					// becomes gray .33 at 33% opacity.
					ColorMatrix pColorMatrix = new ColorMatrix();
					pColorMatrix.Matrix00 = .33f; // red to red
					pColorMatrix.Matrix01 = .33f; // green to red
					pColorMatrix.Matrix02 = .33f; // blue to red
					pColorMatrix.Matrix10 = .33f; // red to green
					pColorMatrix.Matrix11 = .33f; // green to green
					pColorMatrix.Matrix12 = .33f; // blue to green
					pColorMatrix.Matrix20 = .33f; // red to blue
					pColorMatrix.Matrix21 = .33f; // green to blue
					pColorMatrix.Matrix22 = .33f; // blue to blue 
					//alpha
					pColorMatrix.Matrix33 = .0f; // alpha transparency
					//offset
					pColorMatrix.Matrix43 = .33f; // offset in the RGB color space ranging from 0 to 1
					pAttr.SetColorMatrix(pColorMatrix);
				}

				#endregion
				#region draw image based on autosize mode

				switch(Asset.AutoSize) {
					case AutosizeMode.NoAutoSize:
						// The source rectangle is the top-left BoundRect-sized area at 1:1, so the
						// image is cropped or padded, never scaled. For FitToContent the bounds
						// already match the image size.
						g.DrawImage(_bitmap, GetBounds(g), 0, 0, BoundRect.Width, BoundRect.Height, GraphicsUnit.Pixel, pAttr);
						break;
					case AutosizeMode.FitToContent:
						g.DrawImage(_bitmap, GetBounds(g), 0, 0, BoundRect.Width, BoundRect.Height, GraphicsUnit.Pixel, pAttr);
						break;
					case AutosizeMode.StretchToFit:
					// The source is the whole bitmap, so the image is scaled into the bounds.
					GraphicsUnit pUnit = GraphicsUnit.Pixel;
					RectangleF pSrcRect = _bitmap.GetBounds(ref pUnit);
						g.DrawImage(_bitmap, GetBounds(g), (float)Convert.ToInt32(pSrcRect.X ), (float)Convert.ToInt32(pSrcRect.Y ), pSrcRect.Width, pSrcRect.Height , GraphicsUnit.Pixel, pAttr);
						break;
				}
				#endregion
				pAttr.Dispose();
			} catch(Exception) {
				// eat it
			}
		}
		

		/// <summary>
		/// Attempt to get the bitmap
		/// </summary>
		/// <returns></returns>
		private Bitmap _getBitmap() {
			// Reset first so a lookup that finds no file leaves None rather than the previous
			// type. File takes precedence over HighlightFile.
			UseType = ImageType.None;
			string FileName = string.Empty;
			#region attempt to get the files
			FileInfo File = Asset.File;
			if(File != null && File.FullName != null) {
				UseType = ImageType.Normal;
				FileName = File.FullName;
			} else {
				File = Asset.HighlightFile;
				if(File != null && File.FullName != null) {
					UseType = ImageType.Hightlight;
					FileName = File.FullName;
				}
			}
			#endregion

			#region no files found
			if(FileName.Length == 0) {
				return null;
			}
			#endregion

			#region return the bitmap
			return GetBitMapFromFile(FileName);
			#endregion
		}
		
		/// <summary>
		/// create the bitmap from the file path
		/// </summary>
		/// <param name="imageFileName"></param>
		/// <returns></returns>
		private Bitmap GetBitMapFromFile(string imageFileName) {
			// The file is copied into memory and decoded from a MemoryStream, so the file is
			// closed as soon as it is read. The MemoryStream is left open because GDI+ may read
			// from it for the image's lifetime.
			byte[] imgData = null;
			System.IO.Stream stream = null;
			try {
				stream = new System.IO.FileStream(imageFileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read, 4096, true);
				imgData = new byte[stream.Length];
				stream.Seek(0, System.IO.SeekOrigin.Begin);
				stream.Read(imgData, 0, (int)stream.Length); 
			} catch(System.Threading.ThreadAbortException) {
				if(imgData != null){imgData = null;}
				return null;
			} catch(Exception exc) {
				System.Console.Error.WriteLine("GetBitMapFromFile::{0}", exc.Message);
				System.Console.Error.WriteLine(exc.StackTrace);
				System.Console.Error.WriteLine("----------------------------------------------");
				if(imgData != null){imgData = null;}
				return null;
			} finally {
				if(stream != null) {
					stream.Close();
					stream = null;
				}
			}
			// A decoded image that is not a Bitmap, such as a metafile, is drawn into one.
			try {
				Image image = Image.FromStream(new System.IO.MemoryStream(imgData));
				if(image is Bitmap)
					return (Bitmap)image;
				using(image)
					return new Bitmap(image);
			} catch(ArgumentException) {
				return null;
			}
		}
		
		/// <summary>
		/// Reset the Asset's size based on the size of the image
		/// </summary>
		private void _resetSize() {
			// A separate copy is loaded, and disposed once its size is read; it also refreshes
			// UseType.
			using(Bitmap pBMap = _getBitmap()) {
				if(pBMap != null) {
					if(Asset.Bounds.Size != pBMap.Size) {
						// Keeps the location and takes the image's pixel size. Bounds is assigned
						// only when the size differs.
						Asset.Bounds = new Rectangle(Asset.Bounds.Location, pBMap.Size);
					}
				}
			}
		}
		public bool ThumbnailCallback() {return false;}

		/// <summary>
		/// Chooses by the extension of the same file _getBitmap will pick (File first, then
		/// HighlightFile), lowercased with a fixed culture.
		/// </summary>
		private Bitmap imageType() {

			#region ensure asset file or highlight file
			FileInfo File = Asset.File;
			bool hasFile = false;
			if(File != null && File.FullName != null) {
				hasFile = true;
			} else {
				File = Asset.HighlightFile;
				if(File != null && File.FullName != null) {
					hasFile = true;
				}
			}
			if(false == hasFile) {
				// no file to GET
				return null;
			}
			#endregion

			#region switch on type
			switch(File.Extension.ToLower(AssetDisplayAdapter.UsaCultureInfo)) {
				case ".bmp":
					return _getBitmap();
				case ".emf":
					return _getBitmap();
				case ".gif":
					// Animated GIFs are rejected. An error is recorded on the asset, and an
					// embedded warning picture scaled to the asset bounds is returned instead.
					// A file GDI+ cannot read leaves the warning aside; _getBitmap below then gives
					// null, and Missing File is painted.
					try {
						using(System.Drawing.Image gifImg = Image.FromFile(File.FullName)) {
							if(ImageAnimator.CanAnimate(gifImg)) {
								string errorMsg = string.Format("Unable to load asset '{0}' because file '{1}' is an Animation GIF.", Asset.Name, File.FullName);
								Asset.ErrorMsgCollectionAdd(Asset.Name, errorMsg);
								// display warning image
								Assembly myAssembly = Assembly.GetExecutingAssembly();
								System.IO.Stream fromStream = myAssembly.GetManifestResourceStream("Valbetro.Controls.Graphics.Please-Select-Non-Animated-GIF.jpg");
								using(System.Drawing.Image result = Image.FromStream(fromStream)) {
									// A new Bitmap copies the pixels, so the resource image can be
									// disposed by the using block.
									Bitmap warning = new Bitmap(result, Asset.Bounds.Size);
									fromStream.Close();
									return warning;
								}
							}
						}
					} catch(OutOfMemoryException) {
					}
					return _getBitmap();
				case ".jpg":
					return _getBitmap();
				case ".png":
					return _getBitmap();
				case ".tif":
					return _getBitmap();
				case ".wmf":
					return _getBitmap();
				case ".eps":
					return null;
			}
			#endregion
			// Unlisted extensions yield null and paint as "Missing File".
			System.Console.Error.WriteLine("U");
			return null;
			
		}

	}
}
