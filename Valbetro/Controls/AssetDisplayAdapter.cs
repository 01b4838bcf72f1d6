using System;
using System.Diagnostics;
using System.Reflection;
using System.IO;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Globalization;
using Valbetro.Model;
using Util;
using Util.EventLog;
using Util.Graphics;

namespace Valbetro.Controls
{
	public abstract class AssetDisplayAdapter
	{
		protected AssetChangedEventHandler OnAssetChange;

		
		private Asset mAsset;
		public bool Selected = false;
		protected static CultureInfo UsaCultureInfo = new CultureInfo("en-US", false);
		abstract internal void DoPaint(Graphics g);
        
		public static AssetDisplayAdapter For (Asset asset)
		{
			switch(asset.AssetType)
			{
				case "GA":
					try { return new AnimationAssetDisplayAdapter(asset); }
					catch (Exception e) { Logging.Failed(string.Format("Animation Asset DisplayAdapter {0}", e.ToString()), EventLogEntryType.FailureAudit);
						MessageBox.Show(e.ToString(), "Animation Asset DisplayAdapter");
						return  null;
					}
					
				case "RT":
					return new RichTextDisplayAdapter(asset);
				case "TX":
					return new TextAssetDisplayAdapter(asset);
				case "IM":
					return new ImageAssetDisplayAdapter(asset);
				case "SN":
					return new SoundAssetDisplayAdapter(asset);
				case "MV":
					return new WmpAssetDisplayAdapter(asset);   // new WMP/AVI/MPG asset 
				case "QT":
					return new QuickTimeAssetDisplayAdapter(asset); // new QuickTime asset
				case "FL":
					return new FlashAssetDisplayAdapter(asset);   // new flash asset
				case "NB":
					return new NavButtonDisplayAdapter(asset);
				case "CO":
					return new ComboBoxAssetDisplayAdapter(asset);
				case "LB":
					return new ListBoxDisplayAdapter(asset);
				case "CH":
					return new CheckBoxDisplayAdapter(asset);
				case "TM":
					return new TimerAssetDisplayAdapter(asset);
				case "OL":
					if (asset.FileName.IndexOf('!') > -1)
					{
						if (asset.FileName.IndexOf(':') > -1)
							return new ExcelSpreadsheetAssetDisplayAdapter(asset);
						else
							return new ExcelChartDisplayAdapter(asset);
					}

					if(string.Compare(Path.GetExtension(asset.FileName), ".xls", true, UsaCultureInfo) == 0)
						return new ExcelSpreadsheetAssetDisplayAdapter(asset);
					if(string.Compare(Path.GetExtension(asset.FileName), ".doc", true, UsaCultureInfo) == 0)
						return new MSWordAssetDisplayAdapter(asset);
					if(string.Compare(Path.GetExtension(asset.FileName), ".ppt", true, UsaCultureInfo) == 0)
						return new PowerPointAssetDisplayAdapter(asset);

					throw new Exception("Unknown OLE file type:" + Path.GetExtension(asset.FileName));
				case "GR":
					return new GroupAssetDisplayAdapter(asset);
			}
			return new GenericAssetDisplayAdapter(asset);
		}
        
		protected AssetDisplayAdapter(Asset asset)
		{
			mAsset = asset;
		}
        
		public void Paint (Graphics g, bool showBuildOrder_)
		{
			DrawBackground(g);
			DoPaint(g);
			DrawSelectionHandles(g);
			if (showBuildOrder_)
				DrawBuildOrder(g);
		}


		public virtual Rectangle GetBounds(Graphics g)
		{
			return mAsset.Bounds;
		}

		public Asset Asset
		{
			get { return mAsset; }
		}

		internal virtual void DrawSelectionHandles(Graphics g)
		{
			if(Selected)
			{
				using(Pen pen = this.GetSelectionBorderPen())
				{
					pen.Width = 2;
					pen.DashStyle = DashStyle.Dash;

					try
					{
						g.DrawRectangle(pen, GetBounds(g));
					}
					catch(Exception e_)
					{
						// this appears to occur very occassionaly
						// presume that it is a rendering issue
#if DEBUG
						Trace.WriteLine(e_.ToString());
#endif
					}
				}
			}
		}

		protected virtual Pen GetSelectionBorderPen()
		{
			return new Pen(Color.Lime);
		}
 
		internal virtual void DrawBackground(Graphics g)
		{
			if(mAsset.IsTransparent)
				return;
			
			using(SolidBrush brush = new SolidBrush(mAsset.BackColor))
				g.FillRectangle(brush, GetBounds(g) );
		}

		static Font mBuildOrderFont = new Font("Arial", 8);

		internal virtual void DrawBuildOrder(Graphics g)
		{
			// dont show build order of asset is in a group
			if(mAsset.GroupName != null && mAsset.GroupName.Length > 0)
				return;

			Rectangle r = GetBounds(g);
			string text = mAsset.Order.ToString();
			SizeF size = g.MeasureString(text, mBuildOrderFont, r.Width, StringFormat.GenericDefault);
			g.FillRectangle(Brushes.Beige, r.X, r.Y, size.Width+10, size.Height);
			g.DrawString(text, mBuildOrderFont, Brushes.DarkBlue, r.Location);
		}
	}

	public sealed class SoundAssetDisplayAdapter : AssetDisplayAdapter
	{
		internal SoundAssetDisplayAdapter(Asset asset)
			: base(asset)
		{
		}
        
		internal override void DoPaint(Graphics g)
		{
			CreateImageHatch.DoPaint(g, Asset.Bounds, "Valbetro.Controls.Graphics.Sound.jpg", System.Reflection.Assembly.GetExecutingAssembly(), ref NoWarning, true, true);
		}
        
		private static bool NoWarning = false;
	}

	public sealed class TimerAssetDisplayAdapter : AssetDisplayAdapter
	{
		internal TimerAssetDisplayAdapter(Asset asset)
			: base(asset)
		{
		}
        
		internal override void DoPaint(Graphics g)
		{
			CreateImageHatch.DoPaint(g, Asset.Bounds, "Valbetro.Controls.Graphics.Timer.jpg", System.Reflection.Assembly.GetExecutingAssembly(), ref NoWarning, true, true);
		}
        
		private static bool NoWarning = false;
	}

	public sealed class GenericAssetDisplayAdapter:AssetDisplayAdapter
	{
		internal GenericAssetDisplayAdapter(Asset asset):base(asset)
		{
		}
        
		internal override void DoPaint(Graphics g)
		{
			using(Pen dottedGrayPen = new Pen(Color.LightGray, 1.0f))
			{
				dottedGrayPen.DashStyle = DashStyle.Dot;
				g.DrawRectangle(dottedGrayPen, GetBounds(g));
			}
		}
	}

	public sealed class CheckBoxDisplayAdapter : AssetDisplayAdapter
	{
		private Bitmap _bitmap;

		public CheckBoxDisplayAdapter(Asset asset)
			: base(asset)
		{
			if (asset.File != null && asset.File.FullName != null)
			{
				using (Image fileImage = Image.FromFile(asset.File.FullName))
					_bitmap = new Bitmap(fileImage);
			}
			else
			{
				_bitmap = null;
			}
		}

		internal override void DoPaint(Graphics g)
		{
			Rectangle rect = GetBounds(g);

			if (_bitmap == null)
			{
				Color c = Color.FromArgb(64, Color.White);
				System.Drawing.Brush b = new SolidBrush(c);
				g.FillRectangle(b, rect);
				b.Dispose();
			}
			else
			{
				using (Bitmap tmpMap = new Bitmap(_bitmap))
				{
					using (System.Drawing.Imaging.ImageAttributes imgAttrib =
						new System.Drawing.Imaging.ImageAttributes())
					{
						imgAttrib.SetColorKey(Asset.BackColor, Asset.BackColor);

						switch (Asset.AutoSize)
						{
							case AutosizeMode.HasAutosize:
								g.DrawImage(tmpMap, GetBounds(g), 0, 0, rect.Width, rect.Height, GraphicsUnit.Pixel, imgAttrib);
								break;
							case AutosizeMode.HasNoAutosize:
                                g.DrawImage(tmpMap, GetBounds(g), 0, 0, rect.Width, rect.Height, GraphicsUnit.Pixel, imgAttrib);
								break;
							case AutosizeMode.NoAutosize:
								g.DrawImage(tmpMap, rect, 0, 0, rect.Width, rect.Height, GraphicsUnit.Pixel, imgAttrib);
								break;
						}
					}
				}
			}
		}

		public override System.Drawing.Rectangle GetBounds(System.Drawing.Graphics g)
		{
			switch (Asset.AutoSize)
			{
				case AutosizeMode.HasAutosize:
					return Asset.Bounds;
				case AutosizeMode.HasNoAutosize:
					if (_bitmap != null)
					{
						return new System.Drawing.Rectangle(Asset.Bounds.Location, _bitmap.Size);
					}
					else
					{
						return Asset.Bounds;
					}
				case AutosizeMode.NoAutosize:
					return Asset.Bounds;
			}
			return Asset.Bounds;
		}
	}

	public sealed class GroupAssetDisplayAdapter:AssetDisplayAdapter
	{	
		internal GroupAssetDisplayAdapter(Asset asset):base(asset)
		{
			CornflowerBluePen.DashStyle = DashStyle.Dot;
		}
        
		private static Pen CornflowerBluePen = new Pen(Color.CornflowerBlue);
        
		internal override void DrawSelectionHandles(Graphics g)
		{
			if(!Selected)
				g.DrawRectangle(CornflowerBluePen, GetBounds(g));
			else
				base.DrawSelectionHandles (g);
		}
		
		internal override void DrawBackground(Graphics g)
		{
			ArrayList al = Asset.GroupItems;
			al.Sort();
			foreach(Asset a in al)
			{
				AssetDisplayAdapter da = AssetDisplayAdapter.For(a);
				da.DrawBackground(g);
			}
		}

		internal override void DoPaint(Graphics g)
		{
			ArrayList al = Asset.GroupItems;
			al.Sort();
			foreach(Asset a in al)
			{
				AssetDisplayAdapter da = AssetDisplayAdapter.For(a);
				da.DoPaint(g);
			}
		}
	}

	public sealed class NavButtonDisplayAdapter:AssetDisplayAdapter
	{
		private Bitmap _bitmap;

		internal NavButtonDisplayAdapter(Asset asset):base(asset)
		{
			if (asset.File == null)
			{
				_bitmap = null;
				return;
			}

			string s = asset.File.FullName;
			if (s != null)
			{
				using (Image fileImage = Image.FromFile(s))
					_bitmap = new Bitmap(fileImage);
			}
			else
			{
				_bitmap = null;
			}
		}

		public override Rectangle GetBounds(Graphics g)
		{
			switch (Asset.AutoSize)
			{
				case AutosizeMode.HasAutosize:
					return Asset.Bounds;
				case AutosizeMode.HasNoAutosize:
					if (_bitmap != null)
					{
						return new Rectangle(Asset.Bounds.Location, _bitmap.Size);
					}
					else
					{
						return Asset.Bounds;
					}
				case AutosizeMode.NoAutosize:
					return Asset.Bounds;
			}
			return Asset.Bounds;
		}
        
		internal override void  DoPaint(System.Drawing.Graphics g)
		{
			Rectangle rec = GetBounds(g);

			if (_bitmap == null)
			{
				using(System.Drawing.Brush b = new SolidBrush(Color.FromArgb(64, Color.White)))
					g.FillRectangle(b, rec);
			}
			else
			{
				using (Bitmap tmpMap = new Bitmap(_bitmap))
				{
					using (System.Drawing.Imaging.ImageAttributes imgAttrib =
						new System.Drawing.Imaging.ImageAttributes())
					{
						imgAttrib.SetColorKey(Asset.BackColor, Asset.BackColor);

						switch (Asset.AutoSize)
						{
							case AutosizeMode.HasAutosize:
							case AutosizeMode.HasNoAutosize:
								g.DrawImage(tmpMap, new Rectangle(rec.Location, _bitmap.Size), 0, 0, rec.Width, rec.Height, GraphicsUnit.Pixel, imgAttrib);
								break;
							case AutosizeMode.NoAutosize:
								g.DrawImage(tmpMap, rec, 0, 0, rec.Width, rec.Height, GraphicsUnit.Pixel, imgAttrib);
								break;
						}
					}
				}
			}
		}
	}

	public sealed class ComboBoxAssetDisplayAdapter : AssetDisplayAdapter
	{
		public ComboBoxAssetDisplayAdapter(Asset asset)
			: base(asset)
		{
		}

		internal override void DoPaint(Graphics g)
		{
			using(Brush b = new SolidBrush(Asset.BackColor))
				g.FillRectangle(b, Asset.Bounds);
		}
	}

	public sealed class ListBoxDisplayAdapter : AssetDisplayAdapter
	{
		public ListBoxDisplayAdapter( Asset asset )
			: base( asset )
		{
		}
	
		internal override void DoPaint(Graphics g)
		{
			using(Brush b = new SolidBrush(Asset.BackColor))
				g.FillRectangle(b, Asset.Bounds);
		}
	}

	public sealed class ScrollBarAssetDisplayAdapter : AssetDisplayAdapter
	{

		public ScrollBarAssetDisplayAdapter( Asset asset )
			: base(asset )
		{
		}

		internal override void DoPaint(Graphics g)
		{
			using(Brush b = new SolidBrush(Asset.BackColor))
				g.FillRectangle(b, Asset.Bounds);
		}
	}

	public sealed class AnimationAssetDisplayAdapter:AssetDisplayAdapter
	{
		
		
		private Asset mAsset;

		public AnimationAssetDisplayAdapter(Asset asset)
			: base(asset )
		{
			mAsset = asset;
		}
		Bitmap bitMapToDraw = null;
		
		public bool ThumbnailCallback()
		{
			return false;
		}
		
		public override System.Drawing.Rectangle GetBounds(System.Drawing.Graphics g)
		{
			switch (mAsset.AutoSize)
			{
				case AutosizeMode.HasAutosize:
					return mAsset.Bounds;
				case AutosizeMode.HasNoAutosize:
					if (bitMapToDraw != null)
					{
						return new System.Drawing.Rectangle(Asset.Bounds.Location, bitMapToDraw.Size);
					}
					else
					{
						return mAsset.Bounds;
					}
				case AutosizeMode.NoAutosize:
					return mAsset.Bounds;
			}
			return Asset.Bounds;
		}

		
		internal override void DoPaint(Graphics g)
		{
			mAsset.ErrorMsgCollectionClear();
			Image img = Image.FromFile(mAsset.File.FullName);

			if (!ImageAnimator.CanAnimate(img))
			{
				string message = string.Format("Unable to load asset '{0}' because file '{1}' is not an Animation GIF.", mAsset.Name, mAsset.File.FullName);
				mAsset.ErrorMsgCollectionAdd(mAsset.Name, message);
				bool tmpBool = false;
				CreateImageHatch.DoPaint(g, mAsset.Bounds, @"Valbetro.Controls.Graphics.aniGifRequired.jpg", System.Reflection.Assembly.GetExecutingAssembly(), ref tmpBool, false, false);
				img.Dispose();
				return; 
			}
			

			Image.GetThumbnailImageAbort animationCallBack = new Image.GetThumbnailImageAbort(ThumbnailCallback);

			Rectangle tmpRect = GetBounds(g);

			Bitmap imgSmall = (Bitmap)img.GetThumbnailImage(tmpRect.Width
				, tmpRect.Height, animationCallBack, System.IntPtr.Zero);
			img.Dispose();

			if (imgSmall == null)
			{
				Color c = Color.FromArgb(64, Color.White);
				System.Drawing.Brush b = new System.Drawing.SolidBrush(c);
				g.FillRectangle(b, tmpRect);
				b.Dispose();
				return;
			}
		

			if (bitMapToDraw != null)
				bitMapToDraw.Dispose();
			bitMapToDraw = new Bitmap(imgSmall);

			Rectangle _targetBitmapRect = new Rectangle(Asset.Bounds.Location, imgSmall.Size);

			ImageAttributes imgAttrib = new ImageAttributes();

			try
			{
				imgAttrib.SetColorKey(Asset.BackColor, Asset.BackColor);
				imgAttrib.SetColorKey(Asset.BackColor, Asset.BackColor);
				switch (Asset.AutoSize)
				{
					case AutosizeMode.HasAutosize:
					case AutosizeMode.HasNoAutosize:
						g.DrawImage(bitMapToDraw, new System.Drawing.Rectangle(tmpRect.Location,
							imgSmall.Size), 0, 0, tmpRect.Width, tmpRect.Height, GraphicsUnit.Pixel, imgAttrib);
						break;
					case AutosizeMode.NoAutosize:
						g.DrawImage(bitMapToDraw, tmpRect, 0, 0, tmpRect.Width, tmpRect.Height, GraphicsUnit.Pixel, imgAttrib);
						break;
				}
			}
			finally
			{
				if (imgAttrib != null)
				{
					imgAttrib.Dispose();
				}
			}

			// place animation of GIF Vector art in the asset
			ImageAttributes tmpImgAttrib = new ImageAttributes();
			// using GIF with transparent areas and make the transparent areas visible 
			tmpImgAttrib.SetColorKey(Color.Fuchsia, Color.Fuchsia);

			System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();



			System.IO.Stream strm = asm.GetManifestResourceStream(@"Valbetro.Controls.Graphics.This-is-an-animated-GIF.gif");
			img = Bitmap.FromStream(strm);

            // Use smaller dimension to determine animation size
            int smallestImageSide = Math.Min(img.Width, img.Height);
            int smallestDisplaySide = Math.Min(tmpRect.Width, tmpRect.Height);
			if (smallestImageSide > smallestDisplaySide) // if animation is bigger than thumbnail
			{
				int left, top, newWidth, newHeight;

                newWidth = smallestDisplaySide;
                newHeight = smallestDisplaySide;

				left = (_targetBitmapRect.Width - newWidth) / 2 + _targetBitmapRect.Left;
				top = (_targetBitmapRect.Height - newHeight) / 2 + _targetBitmapRect.Top;

				_targetBitmapRect = new Rectangle(new Point(left, top), new Size(newWidth, newHeight));
			}
			else // draw original size animation in thumbnail
			{
				int left, top;

				left = _targetBitmapRect.Width / 2 - img.Width / 2 + _targetBitmapRect.Left;
				top = _targetBitmapRect.Height / 2 - img.Height / 2 + _targetBitmapRect.Top;

				_targetBitmapRect = new Rectangle(new Point(left, top), img.Size);
			}

			g.DrawImage(img, _targetBitmapRect);

			img.Dispose();
			tmpImgAttrib.Dispose();
			imgSmall.Dispose();
		}
	}

	/// <summary>
	/// create a thumbnail image of a slide
	/// </summary>
	public sealed class CreateSlideThumbNail
	{
		public static Image Do(object thumbnailSource_, Size _thumbNailSize, Color OutLineColor)
		{
			SlideMaster slide = (SlideMaster)thumbnailSource_;
			Bitmap bitmap = null;
			double width = 0, height = 0;
			try
			{
				Rectangle background = slide.Background.Bounds;
				width = background.Width;
				height = background.Height;
			}catch(Exception){
				if(height == 0 && width == 0){
					height = width = 256;
				}else{
					return null;
				}
			}

			try
			{
				bitmap = new Bitmap((int)width, (int)height);
			}
			catch(Exception)
			{
				// this exception occasionally occurs
				// if a thumbnail is being shown and the page gets flipped it shows?
				return null;
			}

			int tnHeight = 0;
			int tnWidth = 0;

			if (width > height)
			{
				tnWidth = 256;
				tnHeight = (int)(256 * (height / width)); 
			}
			else if(width < height)
			{
				tnHeight = 256;
				tnWidth = (int)(256 * (width / height));
			}
			else
			{
				tnHeight = _thumbNailSize.Height;
				tnWidth = _thumbNailSize.Width;
			}
			if(tnHeight < _thumbNailSize.Height || tnWidth < _thumbNailSize.Width )
			{
				_thumbNailSize.Width = tnWidth;
				_thumbNailSize.Height = tnHeight;
			}
			using (bitmap)
			{
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				Rectangle r = new Rectangle(0, 0, (int)width, (int)height);

				// set the background, relies on the background image set on the first layer
				try
				{
					using (SolidBrush brush = new SolidBrush(Color.Black))
						graphics.FillRectangle(brush, r);
					Asset backgroundAsset = slide.Background;
					if (backgroundAsset != null && backgroundAsset.FileName != null && backgroundAsset.File.FullName != null)
					{
						using (Image backgroundImage = Image.FromFile(backgroundAsset.File.FullName))
							graphics.DrawImage(backgroundImage, r);
					}
				}
				catch (Exception)
				{
					// sometimes an error when placing the background image in the thumbnail, why?  as of June 2007 we believe has 
					// to do with an unreadable image format, BMP support is limited.
					return null;
				}

				try
				{
					AssetCollection assets = slide.Assets;
					for (int uct = 0; uct < assets.Count; uct++)
					{
						Asset asset = assets[uct];

						if (asset.Layers.Contains(slide.DefaultLayer))
						{
							AssetDisplayAdapter da = AssetDisplayAdapter.For(asset);
							da.Paint(graphics, false);  // true displays build order
						}
					}
				}
				catch (Exception)
				{
					// we are getting exception when .Pains on the GIF or other AssetDisplayAdapters are called
					// because they are being modified and Adapter has not had time to respond to the change
					// while drawing, just trap an go on as the user won't notice the issue, not much we know how 
					// to do about it without investing more time than it is worth right now.
				}
				// draw the border to outline the slide thumbnail so you can seeyour resulting print
				using (Pen pn = new Pen(OutLineColor))
				{
					graphics.DrawRectangle(pn, r);
				}
			}
			return new Bitmap(bitmap, tnWidth, tnHeight);
			}
		}
	}

	public sealed class ExcelChartDisplayAdapter:AssetDisplayAdapter
	{
		internal ExcelChartDisplayAdapter(Valbetro.Model.Asset asset):base(asset)
		{
		}
        
		internal override void DoPaint(Graphics g)
		{
			CreateImageHatch.DoPaint(g, Asset.Bounds, @"Valbetro.Controls.Graphics.excelchart.jpg", System.Reflection.Assembly.GetExecutingAssembly(), ref NoWarning, false, false);
		}
        
		private static bool NoWarning = false;
	}

	public sealed class ExcelAssetDisplayAdapter:AssetDisplayAdapter
	{
		
		internal ExcelAssetDisplayAdapter(Asset asset):base(asset)
		{
		}
        
		internal override void DoPaint(Graphics g)
		{
			CreateIconHatch.DoPaint(g, Asset.Bounds, @"Valbetro.Controls.Graphics.Excel.ico", System.Reflection.Assembly.GetExecutingAssembly(), ref NoWarning);
		}
        
		private static bool NoWarning = false;
	}

	public sealed class ExcelSpreadsheetAssetDisplayAdapter:AssetDisplayAdapter
	{
		
		internal ExcelSpreadsheetAssetDisplayAdapter(Asset asset):base(asset)
		{
		}
        
		internal override void DoPaint(Graphics g)
		{
			CreateImageHatch.DoPaint(g, Asset.Bounds, @"Valbetro.Controls.Graphics.excel.jpg", System.Reflection.Assembly.GetExecutingAssembly(), ref NoWarning, false, false);
		}
        
		private static bool NoWarning = false;
	}

	public sealed class FlashAssetDisplayAdapter:AssetDisplayAdapter
	{
		internal FlashAssetDisplayAdapter(Valbetro.Model.Asset asset):base(asset)
		{			
		}
        
		internal override void DoPaint(Graphics g)
		{
			CreateImageHatch.DoPaint(g, Asset.Bounds, @"Valbetro.Controls.Graphics.flash.jpg", System.Reflection.Assembly.GetExecutingAssembly(), ref NoWarning, false, false);
		}
        
		private static bool NoWarning = false;
	}
}
