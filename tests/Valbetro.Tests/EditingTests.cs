/*
 * Drives the Editor on a fresh presentation as a user would, and checks the model after each
 * editing job and after Undo and Redo. Each test opens an EditorSession and queues answers in
 * session.Dialogs for the dialogs a command will show. It then runs the menu path through
 * session.Menu and asserts on slides, layers, assets and files. Mouse, key and double-click input
 * goes straight to protected Control handlers by reflection, while Click posts messages through
 * the windowing queue, and panels are reached with Dialogs.Find on the Editor. The last test
 * builds a Presentation and a SlideViewWidget without a session and calls the snapping and z-order
 * rules directly.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Valbetro.Editor;
using Valbetro.Editor.Command;
using Valbetro.Editor.Widget;
using Valbetro.Model;
using Xunit;

namespace Valbetro.Tests
{
	/// <summary>
	/// The Editor's editing jobs (Edit, Insert and Format menus, the slide view and the panels),
	/// each run as the Editor runs it on an open presentation, then undone and redone.
	/// </summary>
	public class EditingTests
	{
		/// <summary>
		/// Opens a new presentation in the session; its Main Menu slide is selected.
		/// </summary>
		private static Slide Open(EditorSession session)
		{
			// The file comes from the session, so each test works on a presentation of its own;
			// the return value relies on OpenPresentation leaving a slide selected.
			session.Editor.OpenPresentation(session, session.NewFile("Show"));
			return session.Active.Selection.Slide;
		}

		/// <summary>
		/// Casts the Editor's active MDI child, so this works only while a PresentationForm is in
		/// front: another child type throws InvalidCastException, and no active child gives a
		/// NullReferenceException.
		/// </summary>
		internal static SlideViewWidget SlideView(EditorSession session)
		{
			return ((PresentationForm)session.Editor.ActiveMdiChild).SlideViewWidget;
		}

		/// <summary>
		/// Gives the keyboard to control, as a click on it does, so that the Edit menu acts on it.
		/// </summary>
		internal static void Focus(Control control)
		{
			control.Focus();
			// DoEvents lets the focus messages run before the caller's next menu command, which
			// then finds the control holding the keyboard.
			Application.DoEvents();
		}

		/// <summary>
		/// Adds the text through Insert rather than building it, so the insert is an undo step like
		/// a user's, as the later Undos of these inserts show. The new asset is taken as the first
		/// of the selection, and its caption and bounds are then set straight on the model, so the
		/// positions the tests assert on start from known numbers.
		/// </summary>
		private static Asset Text(EditorSession session, string caption, Rectangle bounds)
		{
			session.Menu("&Insert|Text");
			Asset text = session.Active.Selection.Assets[0];
			text.Caption = caption;
			text.Bounds = bounds;
			return text;
		}

		/// <summary>
		/// Captions come in the order Sort gives, which the expected strings show to be ascending
		/// Order: assets a, b and c with Orders 3, 1 and 2 read "b,c,a". An empty slide gives "".
		/// </summary>
		private static string Captions(Slide slide)
		{
			ArrayList captions = new ArrayList();
			foreach (Asset asset in slide.Assets.Sort())
				captions.Add(asset.Caption);
			return string.Join(",", (string[])captions.ToArray(typeof(string)));
		}

		/// <summary>
		/// Two assets copied and pasted on their own slide give four, with the copies offset from
		/// the originals; a paste on another slide keeps the source's bounds.
		/// </summary>
		[Fact]
		public void EditMenuCutsCopiesPastesDeletesAndSelectsTheSlideViewsAssetsAndUndoesThem()
		{
			using (EditorSession session = new EditorSession())
			{
				Slide slide = Open(session);
				// The editor's own clipboard is set to null first, so that what an earlier test
				// copied into it is not what Paste takes below.
				Valbetro.Editor.Clipboard.SetDataObject(null);
				Asset a = Text(session, "a", new Rectangle(10, 10, 50, 20));
				Text(session, "b", new Rectangle(100, 10, 50, 20));
				// Select all then takes the slide view's assets, a and b.
				Focus(SlideView(session));

				session.Menu("&Edit|&Select all");
				Assert.Equal(2, session.Active.Selection.Assets.Count);
				session.Menu("&Edit|&Copy");
				session.Menu("&Edit|&Paste");
				Assert.Equal("a,b,a,b", Captions(slide));
				// The first selected paste is the copy of a: from (10, 10) it lands at (25, 25),
				// 15 further on each axis, and keeps its size of 50 by 20.
				Assert.Equal(new Rectangle(25, 25, 50, 20), session.Active.Selection.Assets[0].Bounds);
				session.Menu("&Edit|&Undo");
				Assert.Equal("a,b", Captions(slide));
				session.Menu("&Edit|&Redo");
				Assert.Equal("a,b,a,b", Captions(slide));

				// With only a selected, Cut takes one asset: "a,b,a,b" less the first a reads
				// "b,a,b".
				session.Active.Selection.Select(this, a);
				session.Menu("&Edit|&Cut");
				Assert.Equal("b,a,b", Captions(slide));
				session.Menu("&Edit|&Undo");
				Assert.Equal("a,b,a,b", Captions(slide));

				// Pasted on another slide, an asset keeps its place, also over an earlier paste.
				session.Active.Selection.Select(this, a);
				session.Menu("&Edit|&Copy");
				session.Active.Selection.Select(this, session.Active.Presentation.Slides.FindByName("Title Page"));
				session.Menu("&Edit|&Paste");
				// The second Paste falls on the spot the first one filled, yet the asset selected
				// after it still has a's bounds (10, 10, 50, 20), with no offset.
				session.Menu("&Edit|&Paste");
				Assert.Equal(a.Bounds, session.Active.Selection.Assets[0].Bounds);
			}
		}

		/// <summary>
		/// Main Menu is one of the required slides and stays, while a slide added by Insert is
		/// deleted, undone and redone; deleting a layer takes its asset with it, and the undo
		/// brings back the same objects.
		/// </summary>
		[Fact]
		public void DeleteSlideRefusesTheFourRequiredSlidesAndDeleteLayerTakesItsAssets()
		{
			using (EditorSession session = new EditorSession())
			{
				Slide menu = Open(session);
				// The answer is queued before the command because the menu call shows the
				// confirmation and the message box while it runs; Dialogs.Text then holds their
				// text for the assertion.
				session.Dialogs.Click("Delete Slide - 'Main Menu'", "OK");
				session.Menu("&Edit|&Delete slide");
				Assert.Contains("This is a require slide for the Presenter", session.Dialogs.Text);
				Assert.False(menu.IsRemoved);

				// The Insert Slide answer types the new slide's name into the dialog's text box
				// and presses OK.
				session.Dialogs.Answer("Insert Slide", delegate(Form form) { Dialogs.Find<TextBox>(form).Text = "Extra"; Dialogs.Press(form, "&OK"); });
				session.Menu("&Insert|&New Slide");
				Slide extra = session.Active.Selection.Slide;
				session.Dialogs.Click("Delete Slide - 'Extra'", "Yes");
				session.Menu("&Edit|&Delete slide");
				Assert.True(extra.IsRemoved);
				// With Extra deleted, the selection has moved off it to another slide.
				Assert.NotSame(extra, session.Active.Selection.Slide);
				session.Menu("&Edit|&Undo");
				Assert.False(extra.IsRemoved);
				// Redo deletes the same slide again, not the one after it.
				session.Menu("&Edit|&Redo");
				Assert.True(extra.IsRemoved);
				Assert.False(menu.IsRemoved);
				session.Menu("&Edit|&Undo");

				// After the message box, with a slide out of the tree shown, one click on Main Menu in
				// the Project View selects it.
				session.Active.Selection.Select(this, extra);
				TreeView tree = Dialogs.Find<TreeView>(Dialogs.Find<SlideHierarchyWidget>(session.Editor));
				// Nodes[1] is expected to be Main Menu; the click lands five pixels in from the
				// node's left and at its vertical middle, so it hits the node and not the gap
				// between rows.
				Rectangle node = tree.Nodes[1].Bounds;
				Click(tree, node.X + 5, node.Y + node.Height / 2);
				Assert.Same(menu, session.Active.Selection.Slide);
				session.Menu("&Insert|New layer");
				// The new layer becomes the selected layer, and the text inserted next is put on
				// it, as text.Layers[0] shows.
				Layer layer = session.Active.Selection.Layer;
				Assert.Equal("New Layer", layer.Name);
				Asset text = Text(session, "on the new layer", new Rectangle(0, 0, 50, 20));
				session.Menu("&Edit|&Delete layer");
				Assert.Null(menu.Layers.FindByName("New Layer"));
				// A count of zero shows that the slide held no asset but the one on the deleted
				// layer.
				Assert.Equal(0, menu.Assets.Count);
				session.Menu("&Edit|&Undo");
				Assert.Equal("New Layer", ((Layer)menu.Layers.FindByName("New Layer")).Name);
				// Undo gives back the very same asset object, not a copy, on the restored layer.
				Assert.Same(text, menu.Assets[0]);
				Assert.Equal("New Layer", text.Layers[0].Name);
				session.Menu("&Edit|&Redo");
				Assert.Equal(0, menu.Assets.Count);
			}
		}

		/// <summary>
		/// Covers a refused duplicate slide name, a slide duplicated with its assets, and layer
		/// names made unique by a number in brackets.
		/// </summary>
		[Fact]
		public void InsertMakesSlidesFromAMasterOfUniqueNamesDuplicatesSlidesAndLayersAndAddsLayers()
		{
			using (EditorSession session = new EditorSession())
			{
				Slide menu = Open(session);
				Presentation show = session.Active.Presentation;
				string name = "main menu";
				// The delegate runs each time the Insert Slide dialog opens: the first time it
				// types "main menu" and then switches name, so the dialog shown again after the
				// refusal gets "Intro". The refusal shows that names are compared without case,
				// since the slide is named "Main Menu".
				session.Dialogs.Answer("Insert Slide", delegate(Form form) { Dialogs.Find<TextBox>(form).Text = name; name = "Intro"; Dialogs.Press(form, "&OK"); });
				// An empty title matches the message box that reports the name already taken.
				session.Dialogs.Click("", "OK");
				session.Menu("&Insert|&New Slide");
				Assert.Contains("A slide named main menu already exists.", session.Dialogs.Text);
				Slide intro = show.Slides.FindByName("Intro");
				Assert.Same(intro, session.Active.Selection.Slide);
				// A slide made by Insert New Slide uses the master named _BlankSlide and gets a
				// default layer.
				Assert.Equal("_BlankSlide", intro.SlideMaster.Name);
				Assert.NotNull(intro.DefaultLayer);
				session.Menu("&Edit|&Undo");
				Assert.True(intro.IsRemoved);
				session.Menu("&Edit|&Redo");
				Assert.False(intro.IsRemoved);

				session.Active.Selection.Select(this, menu);
				Text(session, "copied", new Rectangle(10, 10, 50, 20));
				session.Menu("&Insert|&Duplicate Slide");
				Slide copy = session.Active.Selection.Slide;
				Assert.NotSame(menu, copy);
				Assert.Equal("copied", Captions(copy));
				// A new asset on the copy is named on from the copied ones, as on the original: a
				// name that a group holds would not be seen by the slide's renaming.
				Assert.Equal("Text2", Text(session, "added", new Rectangle(10, 40, 50, 20)).Name);
				// The first Undo takes back the text added on the copy and the second the
				// Duplicate itself, after which the selection returns to Main Menu.
				session.Menu("&Edit|&Undo");
				session.Menu("&Edit|&Undo");
				Assert.True(copy.IsRemoved);
				Assert.Same(menu, session.Active.Selection.Slide);

				session.Menu("&Insert|New layer");
				session.Menu("&Insert|New layer");
				// Main Menu already has a "New Layer" from the first insert, so the second one
				// gets " (1)" after the name.
				Assert.Equal("New Layer (1)", session.Active.Selection.Layer.Name);
				session.Menu("&Edit|&Undo");
				Assert.Null(menu.Layers.FindByName("New Layer (1)"));

				Layer all = menu.Layers.FindByName(Layer.ALL_NAME);
				session.Active.Selection.Select(this, all);
				// Duplicating the all-assets layer copies its one asset onto the twin: the slide
				// then shows two "copied" captions, one on each layer.
				session.Menu("&Insert|Duplicate layer");
				Layer twin = session.Active.Selection.Layer;
				Assert.Equal(Layer.ALL_NAME + " (1)", twin.Name);
				Assert.Equal("copied,copied", Captions(menu));
				Assert.Equal(1, menu.Assets.FindByLayer(all).Count);
				Assert.Equal(1, menu.Assets.FindByLayer(twin).Count);
				// One Undo takes back both the twin layer and the asset copied onto it.
				session.Menu("&Edit|&Undo");
				Assert.Equal("copied", Captions(menu));
				Assert.Null(menu.Layers.FindByName(twin.Name));
			}
		}

		/// <summary>
		/// Writes a file of each kind that Insert takes into folder: pictures, an animated gif,
		/// media and Office files, and a workbook with a worksheet and two chart sheets.
		/// </summary>
		private static string Sources(string folder)
		{
			// The folder is created if it is missing, but File.Copy below throws if anim.gif is
			// already there, so each call needs a folder not filled before. The picture is a blank
			// 40 by 30 PNG, and Animated.gif is read from a Data folder under the working
			// directory.
			Directory.CreateDirectory(folder);
			using (Bitmap picture = new Bitmap(40, 30))
				picture.Save(Path.Combine(folder, "picture.png"), System.Drawing.Imaging.ImageFormat.Png);
			File.Copy(Path.Combine("Data", "Animated.gif"), Path.Combine(folder, "anim.gif"));
			// These files hold only their own names as text; the inserts are checked for names,
			// kinds and copies, not for content.
			foreach (string name in new string[] { "sound.wav", "video.wmv", "movie.mov", "clip.swf", "slide.ppt", "letter.doc" })
				File.WriteAllText(Path.Combine(folder, name), name);
			// Format strings for a relationships part and for one relationship in it: in rel, {0}
			// is the id number, {1} the last segment of the relationship type and {2} the target
			// part.
			string rels = "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">{0}</Relationships>";
			string rel = "<Relationship Id=\"rId{0}\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/{1}\" Target=\"{2}\"/>";
			using (System.IO.Compression.ZipArchive zip = System.IO.Compression.ZipFile.Open(Path.Combine(folder, "book.xlsx"), System.IO.Compression.ZipArchiveMode.Create))
			{
				// Pairs of entry name and content: the package relationships point at the
				// workbook, the workbook names the sheets Data, Sales and Costs, and its
				// relationships make the first a worksheet and the other two chart sheets.
				string[] parts = {
					"_rels/.rels", string.Format(rels, string.Format(rel, 1, "officeDocument", "xl/workbook.xml")),
					"xl/workbook.xml", "<workbook xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\"><sheets>"
						+ "<sheet name=\"Data\" sheetId=\"1\" r:id=\"rId1\"/><sheet name=\"Sales\" sheetId=\"2\" r:id=\"rId2\"/><sheet name=\"Costs\" sheetId=\"3\" r:id=\"rId3\"/></sheets></workbook>",
					"xl/_rels/workbook.xml.rels", string.Format(rels, string.Format(rel, 1, "worksheet", "worksheets/sheet1.xml")
						+ string.Format(rel, 2, "chartsheet", "chartsheets/sheet1.xml") + string.Format(rel, 3, "chartsheet", "chartsheets/sheet2.xml")) };
				// Steps by two through the pairs and writes each content into a new zip entry;
				// disposing the writer closes the entry stream before the archive itself is
				// closed.
				for (int i = 0; i < parts.Length; i += 2)
				{
					using (StreamWriter entry = new StreamWriter(zip.CreateEntry(parts[i]).Open()))
						entry.Write(parts[i + 1]);
				}
			}
			return folder;
		}

		/// <summary>
		/// Inserts one asset of each kind through the Open dialog, then a second picture.png from
		/// elsewhere, answered once with Rename and once with Overwrite.
		/// </summary>
		[Fact]
		public void InsertTakesEachKindOfAssetFromAFileIntoTheMediaFolderAndAsksWhenADifferentFileHasItsName()
		{
			using (EditorSession session = new EditorSession())
			{
				Slide slide = Open(session);
				string media = Path.Combine(session.Active.Presentation.AppPath, "HDMedia");
				string source = Sources(Path.Combine(session.Folder, "source"));
				string file = null;
				// The answer reads file when the dialog opens, so setting file before each menu
				// command chooses what that command inserts.
				session.Dialogs.Answer("Open", delegate(Form form) { Dialogs.ChooseFile(form, Path.Combine(source, file), "Open"); });
				// Excel Spreadsheet asks for a range, given as A1:C4. Excel Chart lists the chart
				// sheets, and index 1 is the second of them, which the expected name
				// book.xlsx!Costs shows to be Costs.
				session.Dialogs.Answer("Excel Spreadsheet", delegate(Form form) { Dialogs.Find<TextBox>(form).Text = "A1:C4"; Dialogs.Press(form, "&OK"); });
				session.Dialogs.Answer("Excel Chart", delegate(Form form) { Dialogs.Find<ListBox>(form).SelectedIndex = 1; Dialogs.Press(form, "&OK"); });
				// Four strings to a row: the menu path, the source file, the expected AssetType
				// and the expected FileName. A Highlight image keeps an empty FileName, and the
				// Excel rows add the sheet after "!", and for a worksheet the range as well.
				string[] kinds = {
					"&Insert|Image|Normal", "picture.png", "IM", "picture.png",
					"&Insert|Image|Highlight", "picture.png", "IM", "",
					"&Insert|Sound", "sound.wav", "SN", "sound.wav",
					"&Insert|Video|Windows Media Player", "video.wmv", "MV", "video.wmv",
					"&Insert|Video|QuickTime", "movie.mov", "QT", "movie.mov",
					"&Insert|Flash .swf file", "clip.swf", "FL", "clip.swf",
					"&Insert|Animated .gif file", "anim.gif", "GA", "anim.gif",
					"&Insert|MS Office &Object|&Powerpoint  slide", "slide.ppt", "OL", "slide.ppt",
					"&Insert|MS Office &Object|&Word document", "letter.doc", "OL", "letter.doc",
					"&Insert|MS Office &Object|Excel &spreadsheet", "book.xlsx", "OL", "book.xlsx!Data!A1:C4",
					"&Insert|MS Office &Object|Excel &chart", "book.xlsx", "OL", "book.xlsx!Costs" };
				for (int i = 0; i < kinds.Length; i += 4)
				{
					file = kinds[i + 1];
					session.Menu(kinds[i]);
					Asset asset = session.Active.Selection.Assets[0];
					Assert.Equal(kinds[i + 2], asset.AssetType);
					Assert.Equal(kinds[i + 3], asset.FileName);
					// Each kind's file is found in HDMedia under its source name; the menu path is
					// the message on failure.
					Assert.True(File.Exists(Path.Combine(media, file)), kinds[i]);
					// Each row adds exactly one asset: the third row, i = 8, leaves 8 / 4 + 1 = 3.
					Assert.Equal(i / 4 + 1, slide.Assets.Count);
				}
				session.Menu("&Edit|&Undo");
				// One Undo removes only the last insert, so eleven rows leave ten assets.
				Assert.Equal(kinds.Length / 4 - 1, slide.Assets.Count);

				// A different file of the same name: renamed, then overwritten.
				using (Bitmap picture = new Bitmap(20, 10))
					picture.Save(Path.Combine(source, "other.png"), System.Drawing.Imaging.ImageFormat.Png);
				// A 20 by 10 picture is saved and moved into a subfolder under the name
				// picture.png, so it clashes with the 40 by 30 picture.png already in the media
				// folder.
				Directory.CreateDirectory(Path.Combine(source, "other"));
				File.Move(Path.Combine(source, "other.png"), Path.Combine(source, "other", "picture.png"));
				file = Path.Combine("other", "picture.png");
				// Rename keeps both files: the new asset takes renamed.png, and its 20 by 10 size
				// shows it was made from the new picture.
				session.Dialogs.Answer("File Exists", delegate(Form form) { Dialogs.Find<TextBox>(form).Text = "renamed.png"; Dialogs.Press(form, "&Rename"); });
				session.Menu("&Insert|Image|Normal");
				Assert.Equal("renamed.png", session.Active.Selection.Assets[0].FileName);
				Assert.Equal(new Size(20, 10), session.Active.Selection.Assets[0].Bounds.Size);
				// Overwrite replaces the media folder's picture.png, whose bytes then equal those
				// of the new source.
				session.Dialogs.Click("File Exists", "&Overwrite");
				session.Menu("&Insert|Image|Normal");
				Assert.Equal("picture.png", session.Active.Selection.Assets[0].FileName);
				Assert.Equal(File.ReadAllBytes(Path.Combine(source, file)), File.ReadAllBytes(Path.Combine(media, "picture.png")));
			}
		}

		/// <summary>
		/// The Orders of the given assets, in argument order, joined by commas, for example
		/// "1,2,3".
		/// </summary>
		private static string Orders(params Asset[] assets)
		{
			string[] orders = new string[assets.Length];
			for (int i = 0; i < assets.Length; i++)
				orders[i] = assets[i].Order.ToString();
			return string.Join(",", orders);
		}

		/// <summary>
		/// Every Format job here is checked through Orders, Captions, Bounds or GroupName, and each
		/// one is undone in turn.
		/// </summary>
		[Fact]
		public void FormatSetsLayersZOrderAndBuildOrderGroupsAndAlignsAssets()
		{
			using (EditorSession session = new EditorSession())
			{
				Slide slide = Open(session);
				Asset a = Text(session, "a", new Rectangle(300, 10, 50, 20));
				Asset b = Text(session, "b", new Rectangle(10, 200, 60, 30));
				Asset c = Text(session, "c", new Rectangle(100, 100, 40, 20));
				// Three inserts are numbered from 1 in the order they were made.
				Assert.Equal("1,2,3", Orders(a, b, c));

				session.Active.Selection.Select(this, a);
				// a goes from 1 to the front at 3, and b and c, which were in front of it, close
				// up to 1 and 2.
				session.Menu("F&ormat|Bring to &front");
				Assert.Equal("3,1,2", Orders(a, b, c));
				// Backward swaps a with c, the asset one place behind it at 2, so a becomes 2 and
				// c becomes 3.
				session.Menu("F&ormat|Send b&ackward");
				Assert.Equal("2,1,3", Orders(a, b, c));
				// To the back puts a at 0, and b, which was behind it at 1, moves up to 2; c at 3
				// stays.
				session.Menu("F&ormat|Send to &back");
				Assert.Equal("0,2,3", Orders(a, b, c));
				// Forward from 0 finds no asset at 1 and moves a there alone.
				session.Menu("F&ormat|Bring f&orward");
				Assert.Equal("1,2,3", Orders(a, b, c));
				session.Menu("&Edit|&Undo");
				// The two Undos take back Bring forward and Send to back, leaving "2,1,3".
				session.Menu("&Edit|&Undo");
				Assert.Equal("2,1,3", Orders(a, b, c));

				// Pairs of a Set build order item and the orders of a, b and c it gives from
				// positions a (300, 10), b (10, 200) and c (100, 100). Top to bottom goes by Y, so
				// a at 10, c at 100 and b at 200 become 1, 2 and 3, read as "1,3,2"; Left to right
				// goes by X, b then c then a, read as "3,1,2".
				string[] directions = { "&Top to bottom", "1,3,2", "&Bottom to top", "3,1,2", "&Left to right", "3,1,2", "&Right to left", "1,3,2" };
				for (int i = 0; i < directions.Length; i += 2)
				{
					session.Menu("F&ormat|S&et build order|" + directions[i]);
					Assert.Equal(directions[i + 1], Orders(a, b, c));
				}
				session.Menu("&Edit|&Undo");
				// One Undo goes back to what Left to right gave, "3,1,2".
				Assert.Equal("3,1,2", Orders(a, b, c));

				// Layers: b goes onto a new layer alone, then onto none, which takes it off the slide.
				session.Menu("&Insert|New layer");
				Layer all = slide.Layers.FindByName(Layer.ALL_NAME);
				session.Active.Selection.Select(this, b);
				// The dialog's items are compared with all as Layer objects: every layer but the
				// all-assets one is checked, so b ends up on New Layer alone.
				session.Dialogs.Answer("Set Asset Layers", delegate(Form form)
				{
					CheckedListBox layers = Dialogs.Find<CheckedListBox>(form);
					for (int i = 0; i < layers.Items.Count; i++)
						layers.SetItemChecked(i, layers.Items[i] != all);
					Dialogs.Press(form, "&OK");
				});
				session.Menu("F&ormat|&Set asset layers");
				Assert.Equal("New Layer", b.Layers.ToString());
				session.Dialogs.Answer("Set Asset Layers", delegate(Form form)
				{
					CheckedListBox layers = Dialogs.Find<CheckedListBox>(form);
					for (int i = 0; i < layers.Items.Count; i++)
						layers.SetItemChecked(i, false);
					Dialogs.Press(form, "&OK");
				});
				session.Active.Selection.Select(this, b);
				session.Menu("F&ormat|&Set asset layers");
				// With b off the slide, c at order 2 and a at 3 remain.
				Assert.Equal("c,a", Captions(slide));
				session.Menu("&Edit|&Undo");
				session.Menu("&Edit|&Undo");
				Assert.Equal("b,c,a", Captions(slide));
				// Two Undos take back both layer changes, and b is again on the all-assets layer
				// only.
				Assert.Equal(Layer.ALL_NAME, b.Layers.ToString());

				AssetCollection selected = new AssetCollection();
				selected.Add(a);
				selected.Add(b);
				session.Active.Selection.Select(this, selected);
				// a is at (300, 10, 50, 20) and b at (10, 200, 60, 30): Align left moves a to b's
				// left edge, X 10.
				session.Menu("F&ormat|A&lign assets|Align &left");
				Assert.Equal(new Point(10, 10), a.Bounds.Location);
				// The bottom edges meet at b's, 200 + 30 = 230, so a's Y becomes 230 - 20 = 210
				// and b does not move.
				session.Menu("F&ormat|A&lign assets|Align &bottom");
				Assert.Equal(new Rectangle(10, 210, 50, 20), a.Bounds);
				Assert.Equal(new Rectangle(10, 200, 60, 30), b.Bounds);
				// The right edges meet at b's, 10 + 60 = 70, so a's X becomes 70 - 50 = 20.
				session.Menu("F&ormat|A&lign assets|Align &right");
				Assert.Equal(20, a.Bounds.X);
				// The top edges meet at the higher one, b's 200.
				session.Menu("F&ormat|A&lign assets|Align &top");
				Assert.Equal(200, a.Bounds.Y);
				session.Menu("&Edit|&Undo");
				// Undo takes back only Align top; a keeps the X that Align right gave it.
				Assert.Equal(new Rectangle(20, 210, 50, 20), a.Bounds);

				session.Menu("F&ormat|&Group assets");
				Asset group = session.Active.Selection.Assets[0];
				Assert.Equal("GR", group.AssetType);
				// The group spans a (20, 210, 50, 20) and b (10, 200, 60, 30), X 10 to 70 and Y
				// 200 to 230, which are b's bounds; the slide then holds the group and c.
				Assert.Equal(new Rectangle(10, 200, 60, 30), group.Bounds);
				Assert.Equal(2, group.GroupItems.Count);
				Assert.Equal(2, slide.Assets.Count);
				session.Menu("F&ormat|&Ungroup assets");
				// Ungroup puts a and b back beside c and drops the group asset.
				Assert.Equal(3, slide.Assets.Count);
				Assert.False(slide.Assets.Contains(group));
				session.Menu("&Edit|&Undo");
				Assert.Equal(2, slide.Assets.Count);
				// Undoing Ungroup brings a back into the group under the group's name.
				Assert.Equal(group.Name, a.GroupName);
				session.Menu("&Edit|&Redo");
				Assert.Equal(3, slide.Assets.Count);
				session.Menu("&Edit|&Undo");
				// These take back Ungroup and then Group itself, so a belongs to no group again.
				session.Menu("&Edit|&Undo");
				Assert.Equal("b,c,a", Captions(slide));
				Assert.Equal("", a.GroupName);

				// Another slide chosen in the Slide Library leaves no asset of this one to format.
				session.Active.Selection.Select(this, a);
				// Selecting the list item changes the Editor's selected slide, which leaves Format
				// no asset of Main Menu to act on.
				foreach (ListViewItem item in Dialogs.Find<ListView>(Dialogs.Find<SlideLibraryWidget>(session.Editor)).Items)
					item.Selected = item.Text == "Title Page";
				Assert.Equal("Title Page", session.Active.Selection.Slide.Name);
				Assert.False(session.Item("F&ormat|Bring to &front").Enabled);
			}
		}

		/// <summary>
		/// Find and Replace is run through the same dialog with three scopes and then with case
		/// matching, and each run undoes as one step.
		/// </summary>
		[Fact]
		public void FindAndReplaceChangesCaptionsOfTheLayerTheSlideOrThePresentationAndUndoesThem()
		{
			using (EditorSession session = new EditorSession())
			{
				Slide menu = Open(session);
				// cat goes on before the new layer exists, other after it on New Layer, and far on
				// Title Page, so each wider scope below reaches one more of them.
				Asset cat = Text(session, "a cat", new Rectangle(0, 0, 50, 20));
				session.Menu("&Insert|New layer");
				Asset other = Text(session, "other cat", new Rectangle(0, 40, 50, 20));
				Slide title = session.Active.Presentation.Slides.FindByName("Title Page");
				session.Active.Selection.Select(this, title);
				Asset far = Text(session, "far CAT", new Rectangle(0, 0, 50, 20));
				session.Active.Selection.Select(this, menu);

				// The delegate reads scope and matchCase when the dialog opens, so changing them
				// between runs changes what the next run does.
				string scope = "Current &layers";
				bool matchCase = false;
				session.Dialogs.Click("End of Document", "No");
				session.Dialogs.Answer("Find and Replace", delegate(Form form)
				{
					// Controls are told apart by name or by the text they show; the check box
					// labelled Replace with turns replacing on, and the radio button whose text
					// equals scope picks the range.
					foreach (Control control in Dialogs.FindAll<Control>(form))
					{
						if (control.Name == "_findTextBox")
							control.Text = "cat";
						else if (control.Name == "_replaceTextBox")
							control.Text = "dog";
						else if (control.Text == "Replace w&ith:")
							((CheckBox)control).Checked = true;
						else if (control.Text == scope)
							((RadioButton)control).Checked = true;
						else if (control.Text == "Matc&h case")
							((CheckBox)control).Checked = matchCase;
					}
					// Find Next is pressed, then Replace three times, more presses than any single
					// run here has matches for.
					Dialogs.Press(form, "&Find Next");
					for (int i = 0; i < 3; i++)
						Dialogs.Press(form, "&Replace");
					Dialogs.Press(form, "&Close");
				});
				session.Menu("&Edit|&Find and Replace");
				// The layers scope reaches only other, on the selected New Layer; cat, on the same
				// slide, is left as it was.
				Assert.Equal("a cat,other dog,far CAT", cat.Caption + "," + other.Caption + "," + far.Caption);
				scope = "Current &slide";
				session.Menu("&Edit|&Find and Replace");
				Assert.Equal("a dog,other dog,far CAT", cat.Caption + "," + other.Caption + "," + far.Caption);
				scope = "Current &presentation";
				session.Menu("&Edit|&Find and Replace");
				// Case is not matched yet, so "cat" finds "far CAT".
				Assert.Equal("far dog", far.Caption);
				session.Menu("&Edit|&Undo");
				// Each run undoes as one: the first Undo takes back only the presentation run and
				// the second the slide run.
				Assert.Equal("far CAT", far.Caption);
				session.Menu("&Edit|&Undo");
				Assert.Equal("a cat,other dog", cat.Caption + "," + other.Caption);
				session.Menu("&Edit|&Redo");
				Assert.Equal("a dog", cat.Caption);
				// With Match case, "cat" does not find "CAT".
				matchCase = true;
				session.Menu("&Edit|&Find and Replace");
				Assert.Equal("far CAT", far.Caption);
			}
		}

		/// <summary>
		/// The rows of the Assets table in the presentation's file.
		/// </summary>
		private static int Rows(Presentation presentation)
		{
			// Counts what the saved file holds, not the model in memory, so callers save first.
			return Presentation.GetSqlHelper().ExecuteDataset(presentation.ConnectionString, System.Data.CommandType.Text, "SELECT Name FROM Assets").Tables[0].Rows.Count;
		}

		/// <summary>
		/// Inserts from the clipboard and as rich text, then gives a text asset a drop shadow and
		/// checks the model and the saved rows through Undo and Redo.
		/// </summary>
		[Fact]
		public void InsertTakesAPictureFromTheClipboardRichTextAndADropShadowUnderText()
		{
			using (EditorSession session = new EditorSession())
			{
				Slide slide = Open(session);
				string media = Path.Combine(session.Active.Presentation.AppPath, "HDMedia");
				// A bitmap, under its type's name: Mono's clipboard holds no Bitmap format.
				System.Windows.Forms.Clipboard.SetDataObject(new DataObject(typeof(Bitmap).FullName, new Bitmap(100, 50)), true);
				// The save dialog is answered with a file in the media folder, and the new asset
				// takes that file's name.
				session.Dialogs.Answer("Saving Clipboard Image To File", delegate(Form form) { Dialogs.ChooseFile(form, Path.Combine(media, "pasted.png"), "Save"); });
				session.Menu("&Insert|Image|Clipboard");
				Asset pasted = session.Active.Selection.Assets[0];
				Assert.Equal("pasted.png", pasted.FileName);
				// The picture keeps its 100 by 50 size.
				Assert.Equal(new Rectangle(462, 359, 100, 50), pasted.Bounds);
				session.Menu("&Edit|&Undo");
				Assert.Equal(0, slide.Assets.Count);

				session.Dialogs.Answer("Rich Text", delegate(Form form) { Dialogs.Find<RichTextBox>(form).Text = "Rich words"; Dialogs.Press(form, "OK"); });
				session.Menu("&Insert|Rich Text");
				Asset rich = session.Active.Selection.Assets[0];
				Assert.Equal("RT", rich.AssetType);
				// Contains rather than Equal, because the caption may hold more than the typed
				// words.
				Assert.Contains("Rich words", rich.Caption);

				Asset text = Text(session, "shadowed", new Rectangle(50, 60, 80, 20));
				text.BackColor = Color.Blue;
				Presentation show = session.Active.Presentation;
				// The presentation is saved before and after the shadow, so that Rows compares
				// saved rows.
				show.Save();
				int rows = Rows(show);
				session.Dialogs.Click("Drop Shadow", "&OK");
				session.Menu("&Insert|Drop shadow");
				show.Save();
				Asset group = session.Active.Selection.Assets[0];
				Assert.Equal("GR", group.AssetType);
				// The group's two items are the text and its shadow in either order; the one that
				// is not text is the shadow.
				Asset shadow = (Asset)group.GroupItems[0] == text ? (Asset)group.GroupItems[1] : (Asset)group.GroupItems[0];
				// The shadow sits 3 right of and 3 below the text at (50, 60) with the same size;
				// it takes the text's blue, the text turns Fuchsia, and its lower Order puts it
				// behind the text.
				Assert.Equal(new Rectangle(53, 63, 80, 20), shadow.Bounds);
				Assert.Equal(Color.Blue, shadow.BackColor);
				Assert.Equal(Color.Fuchsia, text.BackColor);
				Assert.True(shadow.Order < text.Order);
				session.Menu("&Edit|&Undo");
				// Undo leaves the rich text and the text, with the group and its shadow gone and
				// the text blue again.
				Assert.Equal(2, slide.Assets.Count);
				Assert.True(slide.Assets.Contains(text) && slide.Assets.Contains(rich));
				Assert.Equal(Color.Blue, text.BackColor);
				// The shadow's row goes with the group's.
				show.Save();
				Assert.Equal(rows, Rows(show));
				session.Menu("&Edit|&Redo");
				Assert.Equal(Color.Fuchsia, text.BackColor);
				Assert.Equal("GR", session.Active.Selection.Assets[0].AssetType);
			}
		}

		/// <summary>
		/// What the mouse does at x, y of the slide view, as its events bring it ("Down", "Move",
		/// "Up").
		/// </summary>
		private static void Mouse(Control view, string what, MouseButtons button, int x, int y)
		{
			// Calls the protected OnMouseDown, OnMouseMove or OnMouseUp by name; Invoke on a
			// virtual method dispatches to the override, so the widget's own handler runs without
			// passing the message filters. One click and no wheel delta are passed.
			typeof(Control).GetMethod("OnMouse" + what, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
				.Invoke(view, new object[] { new MouseEventArgs(button, 1, x, y, 0) });
		}

		/// <summary>
		/// Clicks at x, y of control through the windowing system's queue, as the user's click
		/// comes: past the message filters, then to the control.
		/// </summary>
		private static void Click(Control control, int x, int y)
		{
			// XplatUI and Msg are internal types of the Windows Forms assembly in use and are
			// reached by reflection. The two message values are posted in order to the control's
			// handle, which reading Handle creates if it does not yet exist.
			Type messages = typeof(Control).Assembly.GetType("System.Windows.Forms.Msg");
			System.Reflection.MethodInfo post = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI").GetMethod("PostMessage",
				System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static, null, new Type[] { typeof(IntPtr), messages, typeof(IntPtr), typeof(IntPtr) }, null);
			foreach (int message in new int[] { 0x0201, 0x0202 })
				post.Invoke(null, new object[] { control.Handle, Enum.ToObject(messages, message), (IntPtr)(message == 0x0201 ? 1 : 0), (IntPtr)((y << 16) | x) });
			// Ten rounds of DoEvents give the posted messages, and whatever they start, time to
			// run before the caller asserts.
			for (int i = 0; i < 10; i++)
				Application.DoEvents();
		}

		/// <summary>
		/// Down, a move to the midpoint, a move to the end and Up, all with the left button:
		/// Drag(view, 50, 50, 400, 200) passes (225, 125) on its way. Integer division rounds the
		/// midpoint down for positive coordinates.
		/// </summary>
		private static void Drag(Control view, int x, int y, int toX, int toY)
		{
			Mouse(view, "Down", MouseButtons.Left, x, y);
			Mouse(view, "Move", MouseButtons.Left, (x + toX) / 2, (y + toY) / 2);
			Mouse(view, "Move", MouseButtons.Left, toX, toY);
			Mouse(view, "Up", MouseButtons.Left, toX, toY);
		}

		/// <summary>
		/// Opens the control's context menu where the right button went down and clicks its item.
		/// </summary>
		private static void ContextMenuClick(Control view, int x, int y, string text)
		{
			// The right button goes down first, at the point where the menu then opens, which is
			// where Add Horizontal Guide puts its guide in the test. Every item whose text matches
			// is clicked, and the menu is closed afterwards.
			Mouse(view, "Down", MouseButtons.Right, x, y);
			view.ContextMenuStrip.Show(view, x, y);
			foreach (ToolStripItem item in view.ContextMenuStrip.Items)
			{
				if (item.Text == text)
					item.PerformClick();
			}
			view.ContextMenuStrip.Close();
		}

		/// <summary>
		/// Calls the protected OnDoubleClick by reflection, which reaches the widget's override,
		/// with no position given.
		/// </summary>
		private static void DoubleClick(Control view)
		{
			typeof(Control).GetMethod("OnDoubleClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
				.Invoke(view, new object[] { EventArgs.Empty });
		}

		/// <summary>
		/// Calls the protected OnKeyDown with key, which may carry modifier flags such as
		/// Keys.Shift.
		/// </summary>
		private static void Key(Control view, Keys key)
		{
			typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
				.Invoke(view, new object[] { new KeyEventArgs(key) });
		}

		[Fact]
		public void SlideViewSelectsMovesResizesNudgesAndEditsAssetsWithTheMouseAndKeysAndAddsGuides()
		{
			using (EditorSession session = new EditorSession())
			{
				Slide slide = Open(session);
				Presentation show = session.Active.Presentation;
				// Grid and guides are hidden first, so no move below is pulled onto them until the
				// snapping part turns them on.
				show.GridInfo.Visible = false;
				show.GuidesInfo.Visible = false;
				SlideViewWidget view = SlideView(session);
				Asset a = Text(session, "a", new Rectangle(100, 100, 60, 30));
				Asset b = Text(session, "b", new Rectangle(300, 100, 60, 30));
				Focus(view);
				// The Edit menu's Undo below needs the view to hold the keyboard.
				Assert.True(view.ContainsFocus);

				// (130, 115) lies inside a, which covers X 100 to 160 and Y 100 to 130.
				Mouse(view, "Down", MouseButtons.Left, 130, 115);
				Mouse(view, "Up", MouseButtons.Left, 130, 115);
				Assert.Same(a, session.Active.Selection.Assets[0]);
				// A drag starting on empty slide draws a band from (50, 50) to (400, 200) that
				// holds both a and b.
				Drag(view, 50, 50, 400, 200);
				Assert.Equal(2, session.Active.Selection.Assets.Count);
				// Dragging from inside a moves the whole selection by (20, 10): a to (120, 110)
				// and b to (320, 110).
				Drag(view, 130, 115, 150, 125);
				Assert.Equal(new Point(120, 110), a.Bounds.Location);
				Assert.Equal(new Point(320, 110), b.Bounds.Location);
				session.Menu("&Edit|&Undo");
				Assert.Equal(new Point(100, 100), a.Bounds.Location);

				// A small band on empty space holds no asset and leaves nothing selected.
				Drag(view, 20, 20, 30, 30);
				Assert.Equal(0, session.Active.Selection.Assets.Count);
				// The press on a, with no Up of its own, comes before the drag that resizes it.
				Mouse(view, "Down", MouseButtons.Left, 130, 115);
				// The drag starts at (158, 115), two in from a's right edge at 160 and level with
				// its middle, and the 20 moved to the right grow the width from 60 to 80. The 20
				// moved down do not change the height.
				Drag(view, 158, 115, 178, 135);
				Assert.Equal(new Rectangle(100, 100, 80, 30), a.Bounds);

				// Right moves a by 1 to X 101 and Shift+Down by 10 to Y 110; the typed digits 2
				// and 5 then make the next arrow move by 25, so Left takes X from 101 to 76.
				Key(view, Keys.Right);
				Key(view, Keys.Down | Keys.Shift);
				Key(view, Keys.D2);
				Key(view, Keys.D5);
				Key(view, Keys.Left);
				Assert.Equal(new Point(76, 110), a.Bounds.Location);
				// Undo takes back only the last arrow, the move of 25 to the left.
				session.Menu("&Edit|&Undo");
				Assert.Equal(new Point(101, 110), a.Bounds.Location);

				// Grid and guides pull what moves onto them, unless Alt is down.
				show.GridInfo.Visible = show.GridInfo.SnapToGrid = true;
				show.GridInfo.XInterval = show.GridInfo.YInterval = 20;
				show.GridInfo.Gravity = 0.25f;
				// With lines every 20 and gravity 0.25, an edge snaps within 5. The drag moves a
				// from (101, 110) by (12, 16) to (113, 126), and a's bottom edge at 156 lies 4
				// from 160, so Y becomes 130; neither X edge, 113 or 193, lies within 5 of a line,
				// so X stays 113.
				Drag(view, 130, 120, 142, 136);
				Assert.Equal(new Point(113, 130), a.Bounds.Location);
				show.GridInfo.Visible = false;
				show.GuidesInfo.Visible = true;
				show.Add(new GuideLine(show, 250, GuideLineAxis.Vertical));
				// Moving 50 to the right puts a at X 163 with its right edge at 243, 7 from the
				// guide at 250, so a is pulled to X 170.
				Drag(view, 150, 145, 200, 145);
				Assert.Equal(new Point(170, 130), a.Bounds.Location);

				// The context menu adds a guide where it opened and removes the one under it.
				int guides = show.Guides.Count;
				// The new guide is appended last, so its index equals the count taken before.
				ContextMenuClick(view, 500, 400, "Add Horizontal Guide");
				Assert.Equal(guides + 1, show.Guides.Count);
				GuideLine added = (GuideLine)show.Guides[guides];
				Assert.Equal(400, added.Position);
				Assert.Equal(GuideLineAxis.Horizontal, added.Axis);
				// A drag that starts on the guide moves it, here from 400 to 420.
				Drag(view, 600, 400, 600, 420);
				Assert.Equal(420, added.Position);
				ContextMenuClick(view, 600, 420, "Remove Guide");
				Assert.True(added.IsRemoved);

				// A double click edits a caption, a rich text, or the file of another asset.
				session.Active.Selection.Select(this, a);
				session.Dialogs.Answer("Caption", delegate(Form form) { Dialogs.Find<TextBox>(form).Text = "edited"; Dialogs.Press(form, "&OK"); });
				DoubleClick(view);
				Assert.Equal("edited", a.Caption);
				session.Menu("&Edit|&Undo");
				Assert.Equal("a", a.Caption);

				// A double click on a rich text asset opens the Rich Text dialog instead.
				session.Dialogs.Answer("Rich Text", delegate(Form form) { Dialogs.Find<RichTextBox>(form).Text = "rich"; Dialogs.Press(form, "OK"); });
				session.Menu("&Insert|Rich Text");
				Asset rich = session.Active.Selection.Assets[0];
				session.Dialogs.Answer("Rich Text", delegate(Form form) { Dialogs.Find<RichTextBox>(form).Text = "richer"; Dialogs.Press(form, "OK"); });
				DoubleClick(view);
				Assert.Contains("richer", rich.Caption);
				session.Menu("&Edit|&Undo");
				Assert.DoesNotContain("richer", rich.Caption);

				// A file already in the media folder is taken as it is.
				string media = Path.Combine(show.AppPath, "HDMedia");
				// Other.png, a copy of Blank.png in the media folder, is the file the double click
				// below switches the image to.
				File.Copy(Path.Combine(media, "Blank.png"), Path.Combine(media, "Other.png"));
				string file = "Blank.png";
				session.Dialogs.Answer("Open", delegate(Form form) { Dialogs.ChooseFile(form, Path.Combine(media, file), "Open"); });
				// A File Exists question, if one is asked, is cancelled, and the image still takes
				// the chosen file, which already lies in the media folder.
				session.Dialogs.Click("File Exists", "&Cancel");
				session.Menu("&Insert|Image|Normal");
				Asset image = session.Active.Selection.Assets[0];
				file = "Other.png";
				DoubleClick(view);
				Assert.Equal("Other.png", image.FileName);
				session.Menu("&Edit|&Undo");
				Assert.Equal("Blank.png", image.FileName);
			}
		}

		/// <summary>
		/// Gives the property of that label a value as its row in the grid does when edited; with
		/// no value given, the value its editor gives, as the row's button opens it.
		/// </summary>
		internal static void SetProperty(PropertyGrid grid, string label, object value = null)
		{
			// Climbs from the selected item to the root, then walks the whole tree breadth first:
			// items grows while it is read, so each child is visited after its parent. The first
			// item whose label matches gets the value. A null value cannot be set through this
			// helper, since null asks the property's UITypeEditor for one, with the item passed as
			// both context and service provider.
			GridItem root = grid.SelectedGridItem;
			while (root.Parent != null)
				root = root.Parent;
			ArrayList items = new ArrayList();
			items.Add(root);
			for (int i = 0; i < items.Count; i++)
			{
				GridItem item = (GridItem)items[i];
				if (item.Label == label)
				{
					if (value == null)
						value = ((System.Drawing.Design.UITypeEditor)item.PropertyDescriptor.GetEditor(typeof(System.Drawing.Design.UITypeEditor)))
							.EditValue(item as System.ComponentModel.ITypeDescriptorContext, item as IServiceProvider, item.Value);
					// GridItem has no public setter for this, so the concrete item type's
					// SetValue(object, out string) is invoked by reflection, with the null in the
					// argument array standing for the out parameter.
					item.GetType().GetMethod("SetValue", new Type[] { typeof(object), typeof(string).MakeByRefType() }).Invoke(item, new object[] { value, null });
					Application.DoEvents();
					return;
				}
				for (int j = 0; j < item.GridItems.Count; j++)
					items.Add(item.GridItems[j]);
			}
			// Fails the test, naming the label, when no row of the grid has it.
			Assert.True(false, "no property " + label);
		}

		[Fact]
		public void PanelsSelectRenameAndTakeDroppedFilesOnLayersSaveTypedNotesAndSetPropertiesUndoably()
		{
			using (EditorSession session = new EditorSession())
			{
				Slide slide = Open(session);
				session.Menu("&Insert|New layer");
				Layer layer = session.Active.Selection.Layer;
				ListView layers = Dialogs.Find<ListView>(Dialogs.Find<LayersWidget>(session.Editor));
				Layer all = slide.Layers.FindByName(Layer.ALL_NAME);
				// Each item's Tag is its Layer, so selecting the item of the all-assets layer
				// makes that the selected layer.
				foreach (ListViewItem item in layers.Items)
				{
					if (item.Tag == all)
						item.Selected = true;
				}
				Assert.Same(all, session.Active.Selection.Layer);

				// Renamed in its label; a name the slide has already, or none, is refused.
				System.Reflection.MethodInfo afterLabelEdit = typeof(ListView).GetMethod("OnAfterLabelEdit", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
				session.Active.Selection.Select(this, layer);
				// Item index 0 is passed with the new label, and the rename falls on the selected
				// layer, New Layer, as the assertions show.
				afterLabelEdit.Invoke(layers, new object[] { new LabelEditEventArgs(0, "Backdrop") });
				Assert.Equal("Backdrop", session.Active.Selection.Layer.Name);
				Assert.Null(slide.Layers.FindByName("New Layer"));
				// This message box is answered by adding its label text to Dialogs.Messages, so
				// Dialogs.Text includes it.
				session.Dialogs.Answer("EditorCommand Execute", delegate(Form form) { session.Dialogs.Messages.Add(Dialogs.Find<Label>(form).Text); Dialogs.Press(form, "OK"); });
				afterLabelEdit.Invoke(layers, new object[] { new LabelEditEventArgs(0, Layer.ALL_NAME) });
				Assert.Contains("A layer with this name already exists.", session.Dialogs.Text);
				Assert.NotNull(slide.Layers.FindByName("Backdrop"));
				session.Menu("&Edit|&Undo");
				// Undo takes back the rename to Backdrop, since the refused rename left nothing to
				// undo.
				Assert.Equal("New Layer", session.Active.Selection.Layer.Name);

				// Files dropped from the file manager come onto the slide on the selected layer.
				string source = Sources(Path.Combine(session.Folder, "source"));
				// A FileDrop list of three files, as a file manager drops them, at (10, 10) with
				// Copy allowed.
				DataObject files = new DataObject(DataFormats.FileDrop, new string[] { Path.Combine(source, "picture.png"), Path.Combine(source, "anim.gif"), Path.Combine(source, "sound.wav") });
				typeof(Control).GetMethod("OnDragDrop", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
					.Invoke(Dialogs.Find<LayersWidget>(session.Editor), new object[] { new DragEventArgs(files, 0, 10, 10, DragDropEffects.Copy, DragDropEffects.Copy) });
				Assert.Equal(3, slide.Assets.Count);
				// Each dropped asset is on New Layer, the layer still selected, and its file has
				// been copied into HDMedia.
				foreach (Asset asset in slide.Assets)
				{
					Assert.Equal("New Layer", asset.Layers.ToString());
					Assert.True(File.Exists(asset.File.FullName));
					Assert.Equal(Path.Combine(session.Active.Presentation.AppPath, "HDMedia"), asset.File.DirectoryName);
				}

				// A picture's highlight file, chosen through its row's file dialog, is copied into the media folder.
				PropertyGrid grid = Dialogs.Find<PropertyGrid>(Dialogs.Find<PropertyGridWidget>(session.Editor));
				Asset picture = null;
				foreach (Asset asset in slide.Assets)
				{
					if (asset.File.Name == "picture.png")
						picture = asset;
				}
				session.Active.Selection.Select(this, picture);
				// other.png has the content of picture.png under another name, so the file
				// dialog's choice can be told apart.
				File.Copy(Path.Combine(source, "picture.png"), Path.Combine(source, "other.png"));
				session.Dialogs.Answer("Open", delegate(Form form) { Dialogs.ChooseFile(form, Path.Combine(source, "other.png"), "Open"); });
				// Given no value, SetProperty opens the property's editor, whose file dialog is
				// answered with other.png.
				SetProperty(grid, "HighlightFileName");
				Assert.True(File.Exists(Path.Combine(session.Active.Presentation.AppPath, "HDMedia", "other.png")));
				Assert.EndsWith("other.png", picture.HighlightFileName);
				session.Menu("&Edit|&Undo");
				// ?? "" turns a null name after Undo into an empty one for the assertion.
				Assert.DoesNotContain("other.png", picture.HighlightFileName ?? "");
				// A bare name is looked up in the media folder's subfolders and copied from there;
				// one found nowhere is refused with a message.
				string sub = Directory.CreateDirectory(Path.Combine(session.Active.Presentation.AppPath, "HDMedia", "sub")).FullName;
				File.Copy(Path.Combine(source, "picture.png"), Path.Combine(sub, "third.png"));
				SetProperty(grid, "HighlightFileName", "third.png");
				Assert.Equal(Path.Combine(session.Active.Presentation.AppPath, "HDMedia", "third.png"), picture.HighlightFile.FullName);
				session.Dialogs.Click("Copying Files to Media Folder", "OK");
				// A name found neither in HDMedia nor in its subfolders.
				SetProperty(grid, "HighlightFileName", "none.png");
				Assert.Contains("Unable to locate file", session.Dialogs.Text);

				// Notes typed in Speaker Notes go to the slide when the panel is left.
				TextBox notes = Dialogs.Find<TextBox>(Dialogs.Find<SpeakerNotesWidget>(session.Editor));
				Focus(notes);
				notes.Text = "Say hello";
				// Focus moving to the slide view is what commits the typed notes.
				Focus(SlideView(session));
				Assert.Equal("Say hello", slide.SpeakerNotes);
				session.Menu("&Edit|&Undo");
				Assert.Equal("", slide.SpeakerNotes);
				Assert.Equal("", notes.Text);

				// Properties: each change, of one asset or of several at once, undoes as one.
				session.Active.Selection.Select(this, new AssetCollection());
				SetProperty(grid, "SpeakerNotes", "From the grid");
				Assert.Equal("From the grid", slide.SpeakerNotes);
				Asset a = Text(session, "a", new Rectangle(0, 0, 40, 20));
				Asset b = Text(session, "b", new Rectangle(0, 50, 40, 20));
				// The selection is b, the last insert, so only b turns red.
				SetProperty(grid, "BackColor", Color.Red);
				Assert.Equal(Color.Red, b.BackColor);
				AssetCollection both = new AssetCollection();
				both.Add(a);
				both.Add(b);
				session.Active.Selection.Select(this, both);
				// One property is set on two assets at once.
				SetProperty(grid, "BackColor", Color.Green);
				Assert.Equal(Color.Green, a.BackColor);
				Assert.Equal(Color.Green, b.BackColor);
				session.Menu("&Edit|&Undo");
				Assert.Equal(Color.Red, b.BackColor);
				// One Undo restores each asset's own earlier color: red for b, and for a the
				// Fuchsia its text asset had.
				Assert.Equal(Color.Fuchsia, a.BackColor);
				session.Menu("&Edit|&Undo");
				Assert.Equal(Color.Fuchsia, b.BackColor);
			}
		}

		/// <summary>
		/// Copy, Cut and Paste are run in four panels: slides in the Slide Library and the Project
		/// View, text in Speaker Notes and cells in the Database.
		/// </summary>
		[Fact]
		public void EditMenuCopiesAndPastesSlidesInTheLibraryAndTheProjectViewTextInSpeakerNotesAndCellsInTheDatabase()
		{
			using (EditorSession session = new EditorSession())
			{
				Slide menu = Open(session);
				Presentation show = session.Active.Presentation;
				Text(session, "on the menu", new Rectangle(0, 0, 50, 20));
				Slide title = show.Slides.FindByName("Title Page");
				int slides = show.Slides.Count;

				// The Slide Library: a copied slide is pasted as a new slide; the required ones stay.
				ListView library = Dialogs.Find<ListView>(Dialogs.Find<SlideLibraryWidget>(session.Editor));
				// With the library holding the keyboard, Copy takes the selected slide, Main Menu.
				Focus(library);
				session.Menu("&Edit|&Copy");
				session.Active.Selection.Select(this, title);
				session.Menu("&Edit|&Paste");
				Slide pasted = session.Active.Selection.Slide;
				Assert.Equal(slides + 1, show.Slides.Count);
				// The pasted slide carries the copied slide's asset.
				Assert.Equal("on the menu", Captions(pasted));
				// The initial slide is asked about, and kept on No.
				session.Dialogs.Click("Delete Slide - 'Title Page'", "No");
				// Delete on the initial slide asks first, and with the answer No, Title Page
				// stays.
				session.Active.Selection.Select(this, title);
				session.Menu("&Edit|&Delete");
				Assert.Contains("This is the initial slide", session.Dialogs.Text);
				Assert.False(title.IsRemoved);
				session.Active.Selection.Select(this, pasted);
				session.Dialogs.Click("Delete Slide - '" + pasted.Name + "'", "Yes");
				// After a message box, a click on the library's list gives it the keyboard.
				Control items = (Control)typeof(ListView).GetField("item_control", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(library);
				// The click falls near the bottom left of the item area, five pixels in from each
				// edge, and goes through the queue, so it follows the message box as a user's
				// click would.
				Click(items, 5, items.Height - 5);
				session.Menu("&Edit|&Cut");
				Assert.True(pasted.IsRemoved);
				// Pasted after a Cut, the copy is a live slide that Undo takes away.
				Click(items, 5, items.Height - 5);
				session.Menu("&Edit|&Paste");
				Slide again = session.Active.Selection.Slide;
				Assert.False(again.IsRemoved);
				session.Menu("&Edit|&Undo");
				Assert.True(again.IsRemoved);
				// These take back the Cut and then the first Paste, so pasted is removed again.
				session.Menu("&Edit|&Undo");
				session.Menu("&Edit|&Undo");
				// Removed slides stay counted in Slides: with pasted and again both removed, the
				// count is slides + 2.
				Assert.Equal(slides, show.Slides.Count - 2);
				Assert.True(pasted.IsRemoved);
				Click(items, 5, items.Height - 5);
				// Copy is enabled again after the click, which shows that the list has the
				// keyboard back.
				Assert.True(session.Item("&Edit|&Copy").Enabled);

				// The Project View: the copy becomes a child of the selected slide, and one undo
				// takes both steps back.
				TreeView tree = Dialogs.Find<TreeView>(Dialogs.Find<SlideHierarchyWidget>(session.Editor));
				Focus(tree);
				session.Active.Selection.Select(this, menu);
				// Main Menu is copied from the tree and pasted while Title Page is selected.
				session.Menu("&Edit|&Copy");
				session.Active.Selection.Select(this, title);
				session.Menu("&Edit|&Paste");
				Slide child = session.Active.Selection.Slide;
				Assert.Same(title, child.TreeParent);
				// The tree shows it at once under Title Page, its first root.
				Assert.Same(child, tree.Nodes[0].Nodes[0].Tag);
				Assert.Equal("on the menu", Captions(child));
				session.Menu("&Edit|&Undo");
				Assert.True(child.IsRemoved);
				Assert.Equal(0, title.TreeChildren.Count);
				Assert.Equal(0, tree.Nodes[0].Nodes.Count);
				// Redo gives back that very copy, under the same parent.
				session.Menu("&Edit|&Redo");
				Assert.False(child.IsRemoved);
				Assert.Same(child, tree.Nodes[0].Nodes[0].Tag);
				// Three copies are now counted, pasted, again and child, and only child is live.
				Assert.Equal(slides + 3, show.Slides.Count);

				// Speaker Notes: text through the Windows clipboard.
				session.Active.Selection.Select(this, menu);
				TextBox notes = Dialogs.Find<TextBox>(Dialogs.Find<SpeakerNotesWidget>(session.Editor));
				Focus(notes);
				notes.Text = "Hello there";
				// Select all and Copy act on the text box, and the text goes to the Windows
				// clipboard, not to the editor's.
				session.Menu("&Edit|&Select all");
				session.Menu("&Edit|&Copy");
				Assert.Equal("Hello there", System.Windows.Forms.Clipboard.GetText());
				// Selects " there", the six characters from index 5, which Cut takes away to leave
				// "Hello".
				notes.Select(5, 6);
				session.Menu("&Edit|&Cut");
				Assert.Equal("Hello", notes.Text);
				session.Menu("&Edit|&Paste");
				// The caret may sit at either end after Cut. A paste at the end gives "Hello
				// there", which the expression turns into " thereHello", and a paste at the front
				// gives " thereHello" as it is, so both pass.
				Assert.Equal(" thereHello", notes.Text.Substring(0, 5) == "Hello" ? notes.Text.Substring(5) + "Hello" : notes.Text);
				Focus(SlideView(session));
				// Leaving the text box commits its text as the slide's notes.
				Assert.Equal(notes.Text, menu.SpeakerNotes);

				// The Database: cells through the Windows clipboard.
				session.Dialogs.Click("Save Presentation", "OK");
				session.Menu("&View|&Window|Database");
				// _assetsGridWidget is a private field of TabbedEditor, read by reflection from
				// the Editor.
				AssetsGridWidget database = (AssetsGridWidget)typeof(TabbedEditor).GetField("_assetsGridWidget", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(session.Editor);
				DataGridView cells = Dialogs.Find<DataGridView>(database);
				// Columns are looked up by name, so their order in the grid does not matter.
				int file = cells.Columns["Filename"].Index;
				int comment = cells.Columns["Comment"].Index;
				Focus(cells);
				cells.CurrentCell = cells[file, 0];
				session.Menu("&Edit|&Copy");
				// Row 0's file name is Blank.png, and Delete and Select all are disabled while a
				// cell is current.
				Assert.Equal("Blank.png", System.Windows.Forms.Clipboard.GetText());
				Assert.False(session.Item("&Edit|&Delete").Enabled);
				Assert.False(session.Item("&Edit|&Select all").Enabled);
				cells.CurrentCell = cells[comment, 0];
				session.Menu("&Edit|&Paste");
				// Paste puts the copied text into the Comment cell, and Cut then leaves
				// DBNull.Value there.
				Assert.Equal("Blank.png", cells[comment, 0].Value);
				session.Menu("&Edit|&Cut");
				Assert.Equal(DBNull.Value, cells[comment, 0].Value);
			}
		}

		/// <summary>
		/// Invokes a private instance method of SlideViewWidget by name; the result comes back
		/// boxed, and Assert.Equal compares it with the expected Point or Rectangle through Equals.
		/// </summary>
		private static object Snap(SlideViewWidget view, string rule, params object[] args)
		{
			return typeof(SlideViewWidget).GetMethod(rule, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(view, args);
		}

		/// <summary>
		/// What the slide view's gestures and the Format commands rest on: snapping to the grid
		/// and the guides, renumbering the z-order, and the bounds and layers of a group.
		/// </summary>
		[Fact]
		public void SnappingZOrderAndGroupBoundsFollowTheirRules()
		{
			// ModelTests().NewShow builds a presentation with no session or Editor, and the view
			// gets a Context made from it and a bare Form.
			Presentation show = new ModelTests().NewShow();
			Slide slide = show.Slides.FindByName("Main Menu");
			using (Form form = new Form())
			{
				SlideViewWidget view = new SlideViewWidget(new Context(show, form));
				show.GridInfo.Visible = show.GridInfo.SnapToGrid = true;
				show.GridInfo.XInterval = show.GridInfo.YInterval = 20;
				show.GridInfo.Gravity = 0.25f;
				show.GuidesInfo.Visible = false;
				// Within a quarter of the interval of a line, onto it; between, where it is.
				Assert.Equal(new Point(100, 120), Snap(view, "GetGridSnappedPoint", new Point(104, 116)));
				// X 110 lies 10 from both 100 and 120, and Y 105 lies exactly 5 from 100 and also
				// stays, so a distance equal to the limit does not snap.
				Assert.Equal(new Point(110, 105), Snap(view, "GetGridSnappedPoint", new Point(110, 105)));
				// A rectangle snaps by its edge nearer a line and keeps its size; a tie leaves it.
				Assert.Equal(new Rectangle(44, 30, 36, 20), Snap(view, "GetGridSnappedRectangle", new Rectangle(43, 30, 36, 20)));
				// Left 43 lies 3 from 40 and right 73 lies 7 from 80, so X becomes 40; top 42 lies
				// 2 from 40 and bottom 57 lies 3 from 60, so Y becomes 40.
				Assert.Equal(new Rectangle(40, 40, 30, 15), Snap(view, "GetGridSnappedRectangle", new Rectangle(43, 42, 30, 15)));
				show.GridInfo.Visible = false;
				show.GuidesInfo.Visible = true;
				show.Add(new GuideLine(show, 200, GuideLineAxis.Vertical));
				show.Add(new GuideLine(show, 205, GuideLineAxis.Vertical));
				show.Add(new GuideLine(show, 300, GuideLineAxis.Horizontal));
				// The nearest guide under ten away, on each axis by itself.
				Assert.Equal(new Point(205, 300), Snap(view, "GetGuideSnappedPoint", new Point(207, 291)));
				// X 190 and Y 310 each lie exactly 10 from a guide, which is not under ten, so
				// neither moves.
				Assert.Equal(new Point(190, 310), Snap(view, "GetGuideSnappedPoint", new Point(190, 310)));
				// The right edge 203 lies 2 from 205 and 3 from 200, so X becomes 205 - 50 = 155;
				// the bottom edge 298 lies 2 from 300, so Y becomes 260.
				Assert.Equal(new Rectangle(155, 260, 50, 40), Snap(view, "GetGuideSnappedRectangle", new Rectangle(153, 258, 50, 40)));
				// Alt snaps to nothing.
				Assert.Equal(new Point(207, 291), Snap(view, "GetSnapAdjustedPoint", new SlideViewWidget.Stimulus(MouseButtons.Left, 1, 0, 207, 291, Keys.Alt)));
				// Without Alt the same point takes the guides, since the grid is hidden.
				Assert.Equal(new Point(205, 300), Snap(view, "GetSnapAdjustedPoint", new SlideViewWidget.Stimulus(MouseButtons.Left, 1, 0, 207, 291, Keys.None)));
			}

			// Four text assets on the all-assets layer, measured with a Graphics made from a 1 by
			// 1 bitmap, get Orders 1 to 4 in the order they are added.
			Asset[] assets = new Asset[4];
			using (Bitmap bitmap = new Bitmap(1, 1))
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				for (int i = 0; i < assets.Length; i++)
				{
					assets[i] = Asset.CreateTextAsset(slide, "t" + i, new Layer[] { slide.Layers.FindByName(Layer.ALL_NAME) }, g);
					slide.Add(assets[i]);
				}
			}
			Assert.Equal("1,2,3,4", Orders(assets));
			// To the front: those in front close up behind; to the back: those behind move up.
			slide.MoveAssetToFront(assets[1]);
			Assert.Equal("1,4,2,3", Orders(assets));
			// assets[3] at 3 goes to 0, and assets[0] and assets[2], behind it at 1 and 2, move up
			// to 2 and 3.
			slide.MoveAssetToBack(assets[3]);
			Assert.Equal("2,4,3,0", Orders(assets));
			// One step, swapping with the asset there, if any.
			slide.MoveAssetBackward(assets[2]);
			Assert.Equal("3,4,2,0", Orders(assets));
			// assets[1] is already at the front, 4, so nothing changes.
			slide.MoveAssetForward(assets[1]);
			Assert.Equal("3,4,2,0", Orders(assets));
			// To a place: those between shift by one toward the gap.
			slide.MoveAssetTo(assets[1], 1);
			Assert.Equal("4,1,3,0", Orders(assets));
			// assets[3] goes from 0 to 4, and those at 1 to 4 each shift down by one, which gives
			// assets[1] 0, assets[2] 2 and assets[0] 3.
			slide.MoveAssetTo(assets[3], 4);
			Assert.Equal("3,0,2,4", Orders(assets));

			// A group spans its members, takes the layers of all of them, and takes them off the
			// slide.
			Layer other = slide.AddLayer("Other");
			assets[0].Bounds = new Rectangle(10, 10, 20, 20);
			assets[1].Bounds = new Rectangle(50, 5, 10, 10);
			// NewLayer puts assets[1] on Other, so the group's layers join the all-assets layer
			// and Other.
			assets[1].NewLayer = other;
			AssetCollection members = new AssetCollection();
			members.Add(assets[0]);
			members.Add(assets[1]);
			Asset group = Asset.CreateGroupAsset(slide, members);
			// The group spans X 10 to 60 and Y 5 to 30: its left and bottom come from assets[0],
			// its right and top from assets[1].
			Assert.Equal(new Rectangle(10, 5, 50, 25), group.Bounds);
			Assert.Equal(Layer.ALL_NAME + ",Other", group.Layers.ToString());
			Assert.Equal(group.Name, assets[1].GroupName);
			Assert.False(slide.Assets.Contains(assets[0]));
		}
	}
}
