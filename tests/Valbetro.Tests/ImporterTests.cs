using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Util.Command;
using Valbetro.Importer.PPT;
using Valbetro.Importer.PPT.Command;
using Valbetro.Model;
using Context = Valbetro.Importer.PPT.Context;
using Xunit;

namespace Valbetro.Tests
{
	/// <summary>
	/// The PowerPoint import as the wizard runs it, on a three-slide .pptx written here, into a new
	/// presentation from the "_Import From PowerPoint" template; and the Excel stand-in as the
	/// Editor's insert-chart command asks it.
	/// </summary>
	public class ImporterTests : IClassFixture<ImporterTests.Import>
	{
		private const string Namespaces = " xmlns:p=\"http://schemas.openxmlformats.org/presentationml/2006/main\""
			+ " xmlns:a=\"http://schemas.openxmlformats.org/drawingml/2006/main\""
			+ " xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\"";

		private Import _import;

		public ImporterTests(Import import)
		{
			_import = import;
		}

		/// <summary>
		/// Writes a zip of the given parts: name, then text or bytes.
		/// </summary>
		private static void Zip(string path, params object[] parts)
		{
			using (ZipArchive zip = new ZipArchive(File.Create(path), ZipArchiveMode.Create))
			{
				for (int i = 0; i < parts.Length; i += 2)
				{
					using (Stream entry = zip.CreateEntry((string)parts[i]).Open())
					{
						byte[] bytes = parts[i + 1] as byte[] ?? Encoding.UTF8.GetBytes((string)parts[i + 1]);
						entry.Write(bytes, 0, bytes.Length);
					}
				}
			}
		}

		/// <summary>
		/// Relationships rId1, rId2, ... of the given "type target" pairs; a file: target is outside.
		/// </summary>
		private static string Relations(params string[] typeTargets)
		{
			StringBuilder xml = new StringBuilder("<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">");
			for (int i = 0; i < typeTargets.Length; i++)
			{
				string[] typeTarget = typeTargets[i].Split(' ');
				xml.AppendFormat("<Relationship Id=\"rId{0}\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/{1}\" Target=\"{2}\"{3}/>",
					i + 1, typeTarget[0], typeTarget[1], typeTarget[1].StartsWith("file:") ? " TargetMode=\"External\"" : "");
			}
			return xml.Append("</Relationships>").ToString();
		}

		/// <summary>
		/// A shape at x, y, width, height points; nonVisual holds its kind; link the relationship
		/// of a click jump to a slide; inner what follows its shape properties.
		/// </summary>
		private static string Shape(string element, string name, string nonVisual, int[] place, string link, string inner)
		{
			return string.Format("<p:{0}><p:nv{1}Pr><p:cNvPr id=\"9\" name=\"{2}\">{3}</p:cNvPr>{4}</p:nv{1}Pr>{5}"
				+ "<p:spPr><a:xfrm><a:off x=\"{6}\" y=\"{7}\"/><a:ext cx=\"{8}\" cy=\"{9}\"/></a:xfrm></p:spPr>{10}</p:{0}>",
				element, element == "pic" ? "Pic" : "Sp", name,
				link == null ? "" : "<a:hlinkClick r:id=\"" + link + "\" action=\"ppaction://hlinksldjump\"/>",
				nonVisual, element == "pic" ? "<p:blipFill><a:blip r:embed=\"rId1\"/></p:blipFill>" : "",
				place[0] * 12700, place[1] * 12700, place[2] * 12700, place[3] * 12700, inner);
		}

		private static string Text(string nonVisual, int[] place, string link, string text)
		{
			return Shape("sp", "Text", nonVisual, place, link,
				"<p:txBody><a:bodyPr/><a:p><a:r><a:rPr sz=\"2400\" b=\"1\"/><a:t>" + text + "</a:t></a:r></a:p></p:txBody>");
		}

		private static string Title(string text)
		{
			return Text("<p:cNvSpPr/><p:nvPr><p:ph type=\"title\"/></p:nvPr>", new int[] { 36, 20, 648, 80 }, null, text);
		}

		private static string Slide(string kind, params string[] shapes)
		{
			return "<p:" + kind + Namespaces + "><p:cSld><p:spTree>" + string.Concat(shapes) + "</p:spTree></p:cSld></p:" + kind + ">";
		}

		/// <summary>
		/// deck.pptx, 720 by 540 points: a title and a text box that jumps to slide 3, with
		/// speaker notes beside a text box on the notes page; a title, a picture and a linked film; a title and a box that jumps back
		/// to slide 1.
		/// </summary>
		internal static void WriteDeck(string path)
		{
			byte[] png;
			using (Bitmap picture = new Bitmap(3, 2))
			using (MemoryStream bytes = new MemoryStream())
			{
				picture.Save(bytes, ImageFormat.Png);
				png = bytes.ToArray();
			}
			string textBox = "<p:cNvSpPr txBox=\"1\"/><p:nvPr/>";
			Zip(path,
				"_rels/.rels", Relations("officeDocument ppt/presentation.xml"),
				"ppt/presentation.xml", "<p:presentation" + Namespaces + "><p:sldMasterIdLst><p:sldMasterId id=\"2147483648\" r:id=\"rId1\"/>"
					+ "</p:sldMasterIdLst><p:sldIdLst><p:sldId id=\"256\" r:id=\"rId2\"/><p:sldId id=\"257\" r:id=\"rId3\"/>"
					+ "<p:sldId id=\"258\" r:id=\"rId4\"/></p:sldIdLst><p:sldSz cx=\"9144000\" cy=\"6858000\"/></p:presentation>",
				"ppt/_rels/presentation.xml.rels", Relations("slideMaster slideMasters/slideMaster1.xml", "slide slides/slide1.xml",
					"slide slides/slide2.xml", "slide slides/slide3.xml"),
				"ppt/slideMasters/slideMaster1.xml", Slide("sldMaster"),
				"ppt/slides/slide1.xml", Slide("sld", Title("Welcome"), Text(textBox, new int[] { 100, 200, 300, 50 }, "rId2", "To the end")),
				"ppt/slides/_rels/slide1.xml.rels", Relations("notesSlide ../notesSlides/notesSlide1.xml", "slide slide3.xml"),
				"ppt/notesSlides/notesSlide1.xml", Slide("notes",
					Text("<p:cNvSpPr/><p:nvPr><p:ph type=\"body\" idx=\"1\"/></p:nvPr>", new int[] { 50, 300, 400, 100 }, null, "Say hello"),
					Text(textBox, new int[] { 50, 450, 400, 50 }, null, "Aside")),
				"ppt/slides/slide2.xml", Slide("sld", Title("Picture"), Shape("pic", "Photo", "<p:cNvPicPr/><p:nvPr/>", new int[] { 100, 100, 150, 95 }, null, ""),
					Shape("pic", "Film", "<p:cNvPicPr/><p:nvPr><a:videoFile r:link=\"rId2\"/></p:nvPr>", new int[] { 400, 100, 160, 120 }, null, "")),
				"ppt/slides/_rels/slide2.xml.rels", Relations("image ../media/image1.png", "video file:///films/clip.avi"),
				"ppt/media/image1.png", png,
				"ppt/slides/slide3.xml", Slide("sld", Title("The end"), Shape("sp", "Back", "<p:cNvSpPr/><p:nvPr/>", new int[] { -10, 400, 100, 40 }, "rId1", "")),
				"ppt/slides/_rels/slide3.xml.rels", Relations("slide slide1.xml"));
		}

		/// <summary>
		/// The import of deck.pptx into a new presentation, set up and run as the wizard's
		/// "Run with defaults" does, saved and loaded again.
		/// </summary>
		public sealed class Import : IDisposable
		{
			public string Folder = Path.Combine(Path.GetTempPath(), "valbetro-" + Guid.NewGuid().ToString("N"));
			public CommandResult Result;
			public Presentation Saved;
			public ListBox Log = new ListBox();

			public Import()
			{
				Directory.CreateDirectory(Folder);
				string deck = Path.Combine(Folder, "deck.pptx");
				WriteDeck(deck);
				Context context = new Context(null);
				context.LogsHandle = Log;
				context.SlideAssetProgressBar = new ProgressBar();
				context.AssetProgressBar = new ProgressBar();
				context.PPTSaveFormat(".png");
				context.CreateEmptyTextBoxAsImage = true;
				context.PPTPresentation = context.Application.Presentations.Open(deck, Office.MsoTriState.msoTrue,
					Office.MsoTriState.msoFalse, Office.MsoTriState.msoFalse);
				context.SlideAssetProgressBar.Maximum = context.PPTPresentation.Slides.Count;
				context.IsNew = true;
				context.Template = Template.FindByName("_Import From PowerPoint");
				context.ValbetroFileName = "Imported.opf";
				context.ValbetroDirectory = Path.Combine(Folder, "Imported");
				context.UsePPTBackground = true;
				context.SlideNaming = "deck-Slide-";
				context.ValbetroSlideSizeSetting("1024x768");
				context.ValbetroPresentation = Presentation.New(this, context.Template, new DirectoryInfo(context.ValbetroDirectory), "Imported.opf");
				context.ValbetroPresentation.ScreenWidth = context.ValbetroSlideSize.Width;
				context.ValbetroPresentation.ScreenHeight = context.ValbetroSlideSize.Height;
				Result = CommandManager.For(context).Do(this, typeof(DoImportCommand), new Hashtable(), false, TransactionOption.Required).Status;
				context.Dispose();
				Saved = Presentation.Load(this, context.ValbetroPresentation.Filename);
			}

			public void Dispose()
			{
				Directory.Delete(Folder, true);
			}

			public Slide Slide(int number)
			{
				return Saved.Slides.FindByName("deck-Slide-00" + number);
			}
		}

		private static string Names(Slide slide)
		{
			ArrayList names = new ArrayList();
			foreach (Asset asset in slide.Assets)
			{
				if (asset.Comment == "None" && asset.AssetType != "BB")
					names.Add(asset.AssetType + ":" + asset.Name);
			}
			names.Sort();
			return string.Join(",", (string[])names.ToArray(typeof(string)));
		}

		/// <summary>
		/// The Editor's File > Import: the wizard, answered as a user fills it (the file, a new
		/// presentation, the Editor run after it, Run Default), makes the presentation that the
		/// Editor then opens.
		/// </summary>
		[Fact]
		public void FileImportFromPowerPointOpensTheImportedPresentation()
		{
			using (EditorSession session = new EditorSession())
			{
				string deck = Path.Combine(session.Folder, "deck.pptx");
				Directory.CreateDirectory(session.Folder);
				WriteDeck(deck);
				session.Dialogs.Answer("Pick PowerPoint File", delegate(Form form) { Dialogs.ChooseFile(form, deck, "Open"); });
				session.Dialogs.Answer("PowerPoint Importer", delegate(Form form)
				{
					((Button)form.Controls.Find("GotoStartButton", true)[0]).PerformClick();
					((Button)form.Controls.Find("ChoosePPTButton", true)[0]).PerformClick();
					((RadioButton)form.Controls.Find("CreateNewRB", true)[0]).PerformClick();
					((CheckBox)form.Controls.Find("ValbetroEditorRunCheckBox", true)[0]).Checked = true;
					((Button)form.Controls.Find("RunWithDefaultsButton", true)[0]).PerformClick();
				});
				session.Menu("&File|&Import|Import From &PowerPoint");
				Presentation imported = session.Active.Presentation;
				session.Folders.Add(imported.AppPath);
				Slide first = null;
				foreach (Slide slide in imported.Slides)
				{
					if (slide.Name.EndsWith("Slide-001"))
						first = slide;
				}
				Assert.Equal("Say hello", first.SpeakerNotes);
				Assert.Equal("RT:ppTextBox1,RT:ppTitle1", Names(first));
			}
		}

		[Fact]
		public void ImportMakesASlideOfEachPowerPointSlideWithItsShapesAsAssetsAndItsNotes()
		{
			Assert.Equal(CommandResult.Success, _import.Result);
			SlideMaster master = _import.Saved.SlideMasters.GetByName("deck.pptx-BK");
			Assert.True(File.Exists(Path.Combine(_import.Saved.AppPath, "HDMedia", master.Background.FileName)));
			Slide first = _import.Slide(1);
			Assert.Equal("deck.pptx-BK", first.SlideMaster.Name);
			Assert.Equal("RT:ppTextBox1,RT:ppTitle1", Names(first));
			using (RichTextBox title = new RichTextBox())
			{
				title.Rtf = first.Assets.FindByName("ppTitle1").Caption;
				Assert.Equal("Welcome", title.Text.Trim());
			}
			Assert.Equal("Say hello", first.SpeakerNotes);

			Slide second = _import.Slide(2);
			Assert.Equal("IM:ppPicture1,MV:PPTVideo1,RT:ppTitle1", Names(second));
			Asset picture = second.Assets.FindByName("ppPicture1");
			Assert.True(File.Exists(Path.Combine(_import.Saved.AppPath, "HDMedia", picture.FileName)));
			Assert.Contains(_import.Log.Items.Cast<string>(), line => line.EndsWith("Asset:PPTVideo1 FileName:/films/clip.avi"));

			Assert.Equal("IM:ppAutoShape1,RT:ppTitle1", Names(_import.Slide(3)));
		}

		/// <summary>
		/// Places go from points to pixels of the chosen screen (1024 / 720 points across here),
		/// rounded up, a place left of or above the slide to 1; the nav buttons go to the bottom
		/// edge of that screen; a jump to a slide becomes GotoPage of its new name, whether that
		/// slide comes before (at once) or after (once all are made).
		/// </summary>
		[Fact]
		public void PlacesAreScaledToTheScreenButtonsMoveToItsEdgeAndJumpsGoToTheNewSlides()
		{
			Assert.Equal(new Rectangle(143, 143, 214, 136), _import.Slide(2).Assets.FindByName("ppPicture1").Bounds);
			Asset back = _import.Slide(3).Assets.FindByName("ppAutoShape1");
			Assert.Equal(new Rectangle(1, 569, 143, 57), back.Bounds);
			Assert.Equal(new Point(924, 728), _import.Slide(3).Assets.FindByName("DOWNNAVARROW").Bounds.Location);

			Assert.Equal("GotoPage(deck-Slide-001)", back.OnLeftClick);
			Assert.Equal("GotoPage(deck-Slide-003)", _import.Slide(1).Assets.FindByName("ppTextBox1").OnLeftClick);
		}

		/// <summary>
		/// The wizard's slide-name prefix ends in one dash, a blank one is "Slide-"; the screen
		/// sizes of its list place the buttons along their bottom edge.
		/// </summary>
		[Fact]
		public void SlideNamesTakeADashedPrefixAndTheScreenSizePlacesTheButtons()
		{
			Context context = new Context(null);
			context.SlideNaming = "Intro";
			Assert.Equal("Intro-", context.SlideNaming);
			context.SlideNaming = "Intro-";
			Assert.Equal("Intro-", context.SlideNaming);
			context.SlideNaming = "  ";
			Assert.Equal("Slide-", context.SlideNaming);

			context.ValbetroSlideSizeSetting(" 800x600");
			Assert.Equal(new Size(800, 600), context.ValbetroSlideSize);
			Assert.Equal("800x600", context.TemplateSize);
			Assert.Equal(new Point(0, 560), context.ButtonLocation[Context.ButtonName.ButtonBar]);
			Assert.Equal(new Point(750, 560), context.ButtonLocation[Context.ButtonName.Right]);
		}

		/// <summary>
		/// As InsertExcelChartCommand asks: the chart sheets of a workbook by name, and its
		/// worksheets; a file that is no workbook fails as Excel does.
		/// </summary>
		[Fact]
		public void ExcelListsTheChartsAndSheetsOfAWorkbook()
		{
			string book = Path.Combine(_import.Folder, "book.xlsx");
			Zip(book,
				"_rels/.rels", Relations("officeDocument xl/workbook.xml"),
				"xl/workbook.xml", "<workbook xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\" xmlns:r=\""
					+ "http://schemas.openxmlformats.org/officeDocument/2006/relationships\"><sheets><sheet name=\"Data\" sheetId=\"1\" r:id=\"rId1\"/>"
					+ "<sheet name=\"Sales Chart\" sheetId=\"2\" r:id=\"rId2\"/></sheets></workbook>",
				"xl/_rels/workbook.xml.rels", Relations("worksheet worksheets/sheet1.xml", "chartsheet chartsheets/sheet1.xml"));
			Excel.Application excel = new Excel.ApplicationClass().Application;
			excel.Visible = false;
			excel.Workbooks.Open(book, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
				Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
			ArrayList names = new ArrayList();
			foreach (Excel.Chart chart in excel.ActiveWorkbook.Charts)
				names.Add(chart.Name);
			foreach (Excel.Worksheet sheet in excel.ActiveWorkbook.Worksheets)
				names.Add(sheet.Name);
			Assert.Equal(new string[] { "Sales Chart", "Data" }, names.ToArray());
			excel.Workbooks.Close();
			Assert.Null(excel.ActiveWorkbook);

			Assert.Throws<COMException>(() => excel.Workbooks.Open(Path.Combine(_import.Folder, "deck.pptx")));
		}
	}
}
