/*
 * Builds assets through the model on the "Main Menu" slide of a fresh presentation, paints them
 * into a bitmap with the adapter that AssetDisplayAdapter.For picks, and checks the result by
 * where pixels of a given colour land. Each test gets its own instance, so the constructor makes a
 * new show and Dispose hands cleanup to ModelTests. MediaFile must run before an asset that names
 * the file is created, because it writes the file into the show's HDMedia folder. Paint and Ink
 * turn a set of assets into a rectangle per colour that the assertions compare with asset bounds.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Valbetro.Controls;
using Valbetro.Model;
using Xunit;

namespace Valbetro.Tests
{
	/// <summary>
	/// How assets paint (Valbetro.Controls): made through the model on a slide of a presentation from the
	/// shipped template, painted into a bitmap as the slide view paints them.
	/// </summary>
	public class ControlsTests : IDisposable
	{
		/// <summary>
		/// Used only to make the show and to dispose of it afterwards.
		/// </summary>
		private ModelTests _shows = new ModelTests();
		private Presentation _show;
		private Slide _slide;
		private Layer[] _layers;

		public ControlsTests()
		{
			_show = _shows.NewShow();
			_slide = _show.Slides.FindByName("Main Menu");
			// Every asset made by these tests goes on this single layer of the slide.
			_layers = new Layer[] { _slide.Layers.FindByName(Layer.ALL_NAME) };
		}

		public void Dispose()
		{
			_shows.Dispose();
		}

		/// <summary>
		/// The show's first media path, passed with each file to the Create...Asset calls.
		/// </summary>
		private MediaPath Media
		{
			get { return (MediaPath)_show.MediaPaths[0]; }
		}

		/// <summary>
		/// A file in the media folder: a .png is 60x40, a fuchsia band over red over a lime band;
		/// a .gif is the animated one beside the tests, a .wmf the 60x40 metafile there; any other
		/// file is empty.
		/// </summary>
		private FileInfo MediaFile(string name)
		{
			// The same folder the show reads its media from, so a created asset finds the file by
			// name.
			string path = Path.Combine(_show.AppPath, "HDMedia", name);
			if (name.EndsWith(".png"))
			{
				// Rows 0 to 9 are fuchsia, 10 to 29 red and 30 to 39 lime; the image tests sample
				// one row from each band.
				using (Bitmap picture = new Bitmap(60, 40))
				{
					using (Graphics g = Graphics.FromImage(picture))
					{
						g.Clear(Color.Red);
						g.FillRectangle(Brushes.Fuchsia, 0, 0, 60, 10);
						g.FillRectangle(Brushes.Lime, 0, 30, 60, 10);
					}
					picture.Save(path, ImageFormat.Png);
				}
			}
			else if (name.EndsWith(".gif"))
				File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Animated.gif"), path);
			else if (name.EndsWith(".wmf"))
				File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Picture.wmf"), path);
			else
				File.WriteAllText(path, "");
			return new FileInfo(path);
		}

		/// <summary>
		/// Assets are painted in the order given, later ones over earlier ones, on black so that
		/// any coloured pixel came from an asset.
		/// </summary>
		private static Bitmap Paint(params Asset[] assets)
		{
			Bitmap canvas = new Bitmap(400, 200);
			using (Graphics g = Graphics.FromImage(canvas))
			{
				g.Clear(Color.Black);
				foreach (Asset asset in assets)
					AssetDisplayAdapter.For(asset).Paint(g, false);
			}
			return canvas;
		}

		/// <summary>
		/// The smallest rectangle that holds every pixel of the colour; empty when there is none.
		/// </summary>
		private static Rectangle Ink(Bitmap canvas, Predicate<Color> colour)
		{
			// For example, matching pixels at (3, 4) and (10, 6) grow the result to Rectangle(3,
			// 4, 8, 3); no match leaves Rectangle.Empty.
			Rectangle ink = Rectangle.Empty;
			for (int y = 0; y < canvas.Height; y++)
				for (int x = 0; x < canvas.Width; x++)
					if (colour(canvas.GetPixel(x, y)))
						ink = ink.IsEmpty ? new Rectangle(x, y, 1, 1) : Rectangle.Union(ink, new Rectangle(x, y, 1, 1));
			return ink;
		}

		private static bool IsRed(Color c)
		{
			// Thresholds rather than exact colours let antialiased glyph edges count.
			return c.R > 150 && c.G < 100 && c.B < 100;
		}

		private static bool IsBlue(Color c)
		{
			return c.B > 150 && c.R < 100 && c.G < 100;
		}

		private static bool IsGreen(Color c)
		{
			// Looser than the other two because the rich-text green is 0,128,0, whose G of 128
			// passes the 80 limit.
			return c.G > 80 && c.R < 60 && c.B < 60;
		}

		[Fact]
		public void TextPaintsItsCaptionInItsColourAlignedWrappedAndClippedToItsBounds()
		{
			Style style = (Style)_show.Styles[0];
			// The box spans x 20 to 170 and y 20 to 50; the caption is too long for one line at
			// that width.
			Asset centred = Asset.CreateTextAsset(_slide, "Centred words wrap onto more lines than fit", _layers, style, new Rectangle(20, 20, 150, 30));
			centred.Alignment = HorizontalAlignment.Center;
			centred.ForeColor = Color.Red;
			centred.BackColor = Color.White;
			Asset right = Asset.CreateTextAsset(_slide, "Right", _layers, style, new Rectangle(200, 20, 150, 30));
			right.Alignment = HorizontalAlignment.Right;
			right.ForeColor = Color.Blue;
			right.BackColor = Color.Fuchsia;

			using (Bitmap canvas = Paint(centred, right))
			{
				Rectangle red = Ink(canvas, IsRed);
				Assert.True(centred.Bounds.Contains(red), red.ToString());
				// A wrapped line keeps its trailing space, which it centres with it.
				Assert.InRange((red.Left - 20) - (170 - red.Right), -5, 5);
				// Ink below the first line's height shows that the caption wrapped.
				Assert.True(red.Bottom > 20 + centred.Font.Height, "the caption wraps onto a second line");
				// The box's top-left pixel lies off the centred glyphs, so it shows whether the
				// back colour was filled.
				Assert.Equal(Color.White.ToArgb(), canvas.GetPixel(20, 20).ToArgb());

				Rectangle blue = Ink(canvas, IsBlue);
				// Right is an exclusive edge, so right-aligned text ends at 350 at most; three
				// pixels of slack cover glyph side bearings.
				Assert.InRange(blue.Right, 347, 350);
				Assert.True(blue.Left > 200 && blue.Top > 20, blue.ToString());
				// Fuchsia is the transparent colour: nothing is painted behind the glyphs.
				Assert.Equal(Rectangle.Empty, Ink(canvas, c => c.ToArgb() == Color.Fuchsia.ToArgb()));
			}
		}

		[Fact]
		public void RichTextPaintsEachRunInItsColourOnItsParagraphsAlignment()
		{
			// Colour-table entry 1 is red, 2 blue, 3 green; the first paragraph is centred (\qc),
			// the second right-aligned (\qr), and \fs28 is 14 points in RTF half-points.
			string rtf = @"{\rtf1\ansi{\fonttbl{\f0 DejaVu Sans;}}{\colortbl;\red255\green0\blue0;\red0\green0\blue255;\red0\green128\blue0;}"
				+ @"\pard\qc\f0\fs28\cf1 Red \cf2 Blue\par\pard\qr\cf3 Green\par}";
			Asset rich = Asset.CreateRichTextAsset(_slide, rtf, Color.White, _layers);
			// The Rtf that Mono's RichTextBox gives back has no paragraph alignment: the caption is set as written.
			rich.Caption = rtf;
			rich.Bounds = new Rectangle(20, 100, 300, 80);

			using (Bitmap canvas = Paint(rich))
			{
				Rectangle red = Ink(canvas, IsRed), blue = Ink(canvas, IsBlue), green = Ink(canvas, IsGreen);
				Assert.True(red.Right <= blue.Left, red + " " + blue);
				// Red and blue share one centred line, so the gap from the box's left edge (20)
				// and the gap to its right edge (320) match within 3 pixels.
				Assert.InRange((red.Left - 20) - (320 - blue.Right), -3, 3);
				Assert.True(green.Top >= red.Bottom, red + " " + green);
				// The right-aligned green line ends near the box's right edge at 320.
				Assert.InRange(green.Right, 310, 320);
				Assert.True(rich.Bounds.Contains(Rectangle.Union(red, green)));
			}
		}

		[Fact]
		public void ImagePaintsItsFileWithItsTransparentColourKeyedOutAndItsHighlightGrey()
		{
			FileInfo file = MediaFile("Picture.png");
			Asset plain = Asset.CreateImageNormalAsset(_slide, file, new Point(20, 20), Media, _layers);
			Asset keyed = Asset.CreateImageNormalAsset(_slide, file, new Point(100, 20), Media, _layers);
			keyed.TransparentColor = Color.Lime;
			Asset highlight = Asset.CreateImageHighlightAsset(_slide, file, new Point(180, 20), Media, _layers);

			using (Bitmap canvas = Paint(plain, keyed, highlight))
			{
				// The bounds take the picture's own 60x40 size at the given point.
				Assert.Equal(new Rectangle(20, 20, 60, 40), plain.Bounds);
				// Without a transparent colour of its own, fuchsia shows the slide through.
				Assert.Equal(new int[] { Color.Black.ToArgb(), Color.Red.ToArgb(), Color.Lime.ToArgb(), Color.Black.ToArgb() },
					new int[] { canvas.GetPixel(50, 25).ToArgb(), canvas.GetPixel(50, 40).ToArgb(), canvas.GetPixel(50, 55).ToArgb(), canvas.GetPixel(50, 61).ToArgb() });
				Assert.Equal(new int[] { Color.Fuchsia.ToArgb(), Color.Red.ToArgb(), Color.Black.ToArgb() },
					new int[] { canvas.GetPixel(130, 25).ToArgb(), canvas.GetPixel(130, 40).ToArgb(), canvas.GetPixel(130, 55).ToArgb() });
				// (210, 40) is picture row 20, red in the file; the highlight paints it with equal
				// non-zero R, G and B.
				Color grey = canvas.GetPixel(210, 40);
				Assert.True(grey.R > 0 && grey.R == grey.G && grey.G == grey.B, grey.ToString());
			}

			// A metafile is painted as a picture too, not as a missing file.
			using (Bitmap canvas = Paint(Asset.CreateImageNormalAsset(_slide, MediaFile("Picture.wmf"), new Point(300, 20), Media, _layers)))
				Assert.NotEqual(Color.LightGray.ToArgb(), canvas.GetPixel(330, 40).ToArgb());

			// The slide view keeps its adapter: another file is painted by it at once.
			AssetDisplayAdapter shown = AssetDisplayAdapter.For(plain);
			// Only the file name changes; the adapter fetched before is reused without calling For
			// again.
			plain.FileName = MediaFile("Moving.gif").Name;
			using (Bitmap canvas = new Bitmap(100, 100))
			using (Graphics g = Graphics.FromImage(canvas))
			{
				shown.Paint(g, false);
				// (50, 40) is in the old picture's red band, so red here would mean the old file
				// was still painted.
				Assert.False(IsRed(canvas.GetPixel(50, 40)));
			}
		}

		[Fact]
		public void AnAnimatedGifIsRefusedForAnImageAndTheWarningPictureTakesItsPlace()
		{
			Asset image = Asset.CreateImageNormalAsset(_slide, MediaFile("Moving.gif"), new Point(20, 20), Media, _layers);

			using (Bitmap canvas = Paint(image))
			{
				// Errors are kept by asset name; the first one for this asset names the refusal.
				Assert.Contains("is an Animation GIF", (string)image.ErrorMsgCollection[image.Name][0]);
				// (28, 28) is inside the image's bounds, so neither the file's red nor the slide's
				// black may show there.
				Color painted = canvas.GetPixel(28, 28);
				Assert.False(IsRed(painted) || painted.ToArgb() == Color.Black.ToArgb(), painted.ToString());
			}
		}

		[Fact]
		public void ASlideMastersThumbnailShowsItsBackgroundAndTheAssetsOfItsDefaultLayer()
		{
			// The background picture of the template, now a fuchsia band over red over a lime band.
			MediaFile("Blank.png");
			// The new slide is based on the "_BlankSlide" master, whose background is the picture
			// MediaFile just wrote.
			Slide working = Slide.New(_show, _show.SlideMasters.GetByName("_BlankSlide"), "Working");
			_show.AddSlide(this, working);
			Asset box = Asset.CreateListBoxAsset(working, new Layer[] { working.Layers.FindByName(Layer.ALL_NAME) });
			box.Bounds = new Rectangle(512, 384, 256, 192);
			box.BackColor = Color.Blue;
			working.Add(box);
			// The show is saved with the new slide before a master is made from it.
			_show.Save();
			Context context = new Context(_show, null);
			// The context is registered only while the master is made and removed in finally, so
			// ContextHandler's shared state does not reach later tests even if the call throws.
			ContextHandler.Instance.Add(this, context, true);
			try
			{
				_show.CreateSlideMasterFromSlide("Working", "Menu Master");
			}
			finally
			{
				ContextHandler.Instance.Remove(this, context);
			}

			using (Bitmap thumbnail = (Bitmap)CreateSlideThumbNail.Do(_show.SlideMasters.GetByName("Menu Master"), new Size(128, 96), Color.Red))
			{
				// Although 128x96 is requested, the thumbnail comes back at 256x192.
				Assert.Equal(new Size(256, 192), thumbnail.Size);
				// The points sample, in order, the top band of the background, its middle, the
				// blue list box and the bottom band.
				Assert.Equal(new int[] { Color.Fuchsia.ToArgb(), Color.Red.ToArgb(), Color.Blue.ToArgb(), Color.Lime.ToArgb() },
					new int[] { thumbnail.GetPixel(20, 20).ToArgb(), thumbnail.GetPixel(20, 100).ToArgb(), thumbnail.GetPixel(160, 120).ToArgb(), thumbnail.GetPixel(20, 180).ToArgb() });
			}
		}

		[Fact]
		public void EachAssetTypeIsPaintedByItsAdapter()
		{
			FileInfo picture = MediaFile("Picture.png");
			// The combo box is added to the slide and to a collection, which becomes the group
			// asset's only member.
			Asset member = Asset.CreateComboBoxAsset(_slide, _layers);
			_slide.Add(member);
			AssetCollection members = new AssetCollection();
			members.Add(member);
			// Pairs of an asset and the adapter type that For must return for it; the loop below
			// steps two at a time.
			object[] kinds = {
				Asset.CreateAnimationAsset(_slide, MediaFile("Moving.gif"), Point.Empty, Media, _layers), typeof(AnimationAssetDisplayAdapter),
				Asset.CreateRichTextAsset(_slide, @"{\rtf1 Rich}", Color.White, _layers), typeof(RichTextDisplayAdapter),
				Asset.CreateTextAsset(_slide, "Text", _layers, (Style)_show.Styles[0], Rectangle.Empty), typeof(TextAssetDisplayAdapter),
				Asset.CreateImageNormalAsset(_slide, picture, Point.Empty, Media, _layers), typeof(ImageAssetDisplayAdapter),
				Asset.CreateSoundAsset(_slide, MediaFile("Sound.wav"), Media, _layers), typeof(SoundAssetDisplayAdapter),
				Asset.CreateWmpVideoAsset(_slide, MediaFile("Video.wmv"), Media, _layers), typeof(WmpAssetDisplayAdapter),
				Asset.CreateQTVideoAsset(_slide, MediaFile("Video.mov"), Media, _layers), typeof(QuickTimeAssetDisplayAdapter),
				Asset.CreateFlashAsset(_slide, MediaFile("Movie.swf"), Media, _layers), typeof(FlashAssetDisplayAdapter),
				Asset.CreateNavButtonAsset(_slide, picture, Media, _layers), typeof(NavButtonDisplayAdapter),
				Asset.CreateComboBoxAsset(_slide, _layers), typeof(ComboBoxAssetDisplayAdapter),
				Asset.CreateListBoxAsset(_slide, _layers), typeof(ListBoxDisplayAdapter),
				Asset.CreateCheckBoxAsset(_slide, picture, Media, _layers), typeof(CheckBoxDisplayAdapter),
				Asset.CreateTimerAsset(_slide, _layers), typeof(TimerAssetDisplayAdapter),
				Asset.CreateGroupAsset(_slide, members), typeof(GroupAssetDisplayAdapter),
				Asset.CreateMSWordAsset(_slide, MediaFile("Letter.doc"), Media, _layers), typeof(MSWordAssetDisplayAdapter),
				Asset.CreatePowerPointAsset(_slide, MediaFile("Deck.ppt"), Media, _layers), typeof(PowerPointAssetDisplayAdapter),
				Asset.CreateExcelAsset(_slide, MediaFile("Book.xls").Name, Media, _layers), typeof(ExcelSpreadsheetAssetDisplayAdapter),
				Asset.CreateExcelAsset(_slide, "Book.xls!Sheet1!A1:C4", Media, _layers), typeof(ExcelSpreadsheetAssetDisplayAdapter),
				Asset.CreateExcelAsset(_slide, "Book.xls!Chart1", Media, _layers), typeof(ExcelChartDisplayAdapter),
				Asset.CreateScrollBarAsset(_slide, _layers), typeof(GenericAssetDisplayAdapter),
				_slide.Background, typeof(GenericAssetDisplayAdapter),
			};

			for (int i = 0; i < kinds.Length; i += 2)
				Assert.IsType((Type)kinds[i + 1], AssetDisplayAdapter.For((Asset)kinds[i]));
			// An Excel asset whose file is a .txt has no adapter, and For throws with a message
			// that names the extension.
			Asset notes = Asset.CreateExcelAsset(_slide, MediaFile("Notes.txt").Name, Media, _layers);
			Assert.Equal("Unknown OLE file type:.txt", Assert.ThrowsAny<Exception>(() => AssetDisplayAdapter.For(notes)).Message);
		}
	}
}
