/*
 * Exercises the presentation model end to end. Each test makes a presentation from the "Blank
 * Presentation 1024x768" template in a fresh temporary folder, changes it through the model, saves
 * it, and reloads it from its file so that the asserts read what was written rather than what is
 * in memory. NewFolder records every folder it hands out, and Dispose deletes them; xUnit calls
 * Dispose after each test and makes a new instance per test, so the list holds only that test's
 * folders. Helpers add an image asset from the template's Blank.png, run raw SQL against the
 * presentation's database, and join slide names into one comparable string. LoadFailure runs a
 * load that is meant to fail and closes the error form the model shows, so the test does not wait
 * on a user.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Util.Command;
using Valbetro.Model;
using Xunit;

namespace Valbetro.Tests
{
	/// <summary>
	/// The model's jobs as the Editor runs them, on the shipped templates, each in a folder of its
	/// own under the temporary folder.
	/// </summary>
	public class ModelTests : IDisposable
	{
		/// <summary>
		/// Every path NewFolder has named in this test, whether or not anything created it; Dispose
		/// removes each one that exists.
		/// </summary>
		private ArrayList _folders = new ArrayList();

		public void Dispose()
		{
			foreach (string folder in _folders)
			{
				// A path is listed as soon as it is named, so a test that stops early may leave it
				// uncreated; the check keeps Dispose from throwing then, and the recursive delete
				// takes media and database files with the folder.
				if (Directory.Exists(folder))
					Directory.Delete(folder, true);
			}
		}

		private string NewFolder()
		{
			// The GUID in "N" form is 32 hex digits with no dashes, so each test gets its own
			// folder under the temp path and repeated runs never meet an old one.
			string folder = Path.Combine(Path.GetTempPath(), "valbetro-" + Guid.NewGuid().ToString("N"));
			_folders.Add(folder);
			return folder;
		}

		internal Presentation NewShow()
		{
			DirectoryInfo folder = Directory.CreateDirectory(NewFolder());
			// The file name also names the presentation: NewCopiesTheTemplateFolder expects "Show"
			// as its name and Show.opf under its AppPath.
			return Presentation.New(this, Template.FindByName("Blank Presentation 1024x768"), folder, "Show.opf");
		}

		private Presentation Reload(Presentation presentation)
		{
			// Reads the presentation again from its file, so only saved changes show up in what it
			// returns.
			return Presentation.Load(this, presentation.Filename);
		}

		private static Asset AddImage(Presentation presentation, Slide slide)
		{
			// Uses the template's Blank.png from HDMedia, the first media path and the slide's ALL
			// layer; the result is added to the slide and returned so callers can keep its
			// generated name.
			Asset image = Asset.CreateImageNormalAsset(slide, new FileInfo(Path.Combine(presentation.AppPath, "HDMedia", "Blank.png")),
				presentation, (MediaPath)presentation.MediaPaths[0], new Layer[] { slide.Layers.FindByName(Layer.ALL_NAME) });
			slide.Add(image);
			return image;
		}

		private static void Execute(Presentation presentation, string sql)
		{
			// Writes straight to the presentation's database, past the model, so a test can make
			// states the model itself would not, such as two slides of one name.
			Presentation.GetSqlHelper().ExecuteNonQuery(presentation.ConnectionString, CommandType.Text, sql);
		}

		private static string Names(SlideSolution slides)
		{
			ArrayList names = new ArrayList();
			foreach (Slide slide in slides)
				names.Add(slide.Name);
			// Names keep collection order, e.g. "Title Page,Main Menu", so order is checked in one
			// string compare.
			return string.Join(",", (string[])names.ToArray(typeof(string)));
		}

		/// <summary>
		/// Runs a load that fails: the model shows the error in its error form (closed here as a
		/// user would) and throws it on.
		/// </summary>
		private Exception LoadFailure(string file)
		{
			bool shown = false;
			// A Windows Forms timer ticks through this thread's message loop, so its tick can
			// close the error form while Load is still inside the call that shows it.
			using (Timer closer = new Timer())
			{
				// The form is looked for every 50 ms until one is found.
				closer.Interval = 50;
				closer.Tick += delegate
				{
					foreach (Form form in Application.OpenForms)
					{
						if (form is DefaultCatch)
						{
							shown = true;
							form.Close();
							// Only the first error form found is closed on each tick.
							return;
						}
					}
				};
				closer.Start();
				// Record.Exception hands back what Load threw instead of failing the test, or null
				// if Load succeeded.
				Exception failure = Record.Exception(() => Presentation.Load(this, file));
				// Proves the error was shown to the user before it was thrown on, not only thrown.
				Assert.True(shown);
				return failure;
			}
		}

		[Fact]
		public void TemplatesAreListedBesideTheProgramAndFoundByNameAndSize()
		{
			Assert.Equal(3, Template.List().Length);
			Template blank = Template.FindBySize(new Size(1024, 768));
			Assert.Equal("Blank Presentation 1024x768", blank.TemplateName);
			Assert.Equal(Path.Combine(Template.TEMPLATE_DIR, "Blank Presentation 1024x768"), blank.FolderName);
			Assert.Equal("Blank Presentation 1024x768.opt", blank.FileName);
			// No shipped template is 800x600, so the size lookup gives null.
			Assert.Null(Template.FindBySize(new Size(800, 600)));
			Template import = Template.FindByName("_Import From PowerPoint");
			Assert.NotEqual("", import.Description);
			// The import template, opened as a presentation, has the "_BlankSlide" master that the
			// import later uses, holding the nav arrow.
			Assert.NotNull(import.AsPresentation(this).SlideMasters.GetByName("_BlankSlide").Assets.FindByName("UPNAVARROW"));
		}

		[Fact]
		public void NewCopiesTheTemplateFolderAndOpensTheCopyUnderItsName()
		{
			Presentation show = NewShow();

			Assert.Equal(Path.Combine(show.AppPath, "Show.opf"), show.Filename);
			// The copy holds only the new opf; the template's .opt is not carried over under its
			// own name.
			Assert.False(File.Exists(Path.Combine(show.AppPath, "Blank Presentation 1024x768.opt")));
			Assert.True(File.Exists(Path.Combine(show.AppPath, "HDMedia", "Blank.png")));
			Assert.Equal("Show", show.Name);
			Assert.Equal("Show", Reload(show).Name);
			Assert.Equal("Blank Presentation 1024x768", show.Template.TemplateName);
		}

		[Fact]
		public void LoadReadsSettingsStylesMediaPathsMastersAndTheSlideTree()
		{
			// Reloaded so that screen size, styles, media paths and the tree come from the saved
			// file.
			Presentation show = Reload(NewShow());

			Assert.Equal(new Size(1024, 768), new Size(show.ScreenWidth, show.ScreenHeight));
			Assert.Equal("Title Page", show.InitialSlide.Name);
			Assert.Equal("Normal", ((Style)show.Styles[0]).Name);
			MediaPath media = (MediaPath)show.MediaPaths[0];
			Assert.Equal("HDMedia", media.Name);
			Assert.Equal(MediaPath.DeviceType.HD, media.Device);
			Assert.Equal("Title Page,Main Menu,Control Panel,Exit Page", Names(show.RootNodes));
			Slide menu = show.Slides.FindByName("Main Menu");
			Assert.Same(show.SlideMasters.GetByName("_BlankSlide"), menu.SlideMaster);
			Assert.Equal(Path.Combine(show.AppPath, "HDMedia", "Blank.png"), menu.Background.File.FullName);
			// A freshly loaded presentation has no unsaved changes.
			Assert.False(show.ShouldSave);
		}

		[Fact]
		public void SaveWritesSlidesAssetsGuidesAndColoursThatLoadFindsAgain()
		{
			Presentation show = NewShow();
			Slide added = Slide.New(show, show.SlideMasters.GetByName("_BlankSlide"), "Products");
			show.AddSlide(this, added);
			show.AddRootNode(this, added);
			Slide menu = show.Slides.FindByName("Main Menu");
			// Three images so that one is kept, one renamed and moved, and one removed after the
			// first save, each found again by its generated name.
			string kept = AddImage(show, menu).Name;
			string moved = AddImage(show, menu).Name;
			string removed = AddImage(show, menu).Name;
			show.Add(new GuideLine(show, 120, GuideLineAxis.Vertical));
			show.CustomColors[3] = Color.FromArgb(10, 20, 30);
			Assert.True(show.ShouldSave);
			show.Save();

			// The second round edits a reloaded copy, so rename, move and removal are checked as
			// changes to data already saved, not as new data.
			show = Reload(show);
			menu = show.Slides.FindByName("Main Menu");
			Asset logo = menu.Assets.FindByName(moved);
			logo.Name = "Logo";
			logo.Bounds = new Rectangle(40, 50, 60, 70);
			menu.Remove(menu.Assets.FindByName(removed), RemoveBehavior.Default);
			show.Save();

			show = Reload(show);
			Assert.Equal("Title Page,Main Menu,Control Panel,Exit Page,Products", Names(show.RootNodes));
			Assert.NotNull(show.Slides.FindByName("Products").Background);
			Assert.True(show.Slides.FindByName("Products").IsPrintable && show.Slides.FindByName("Products").IsShownInHistory);
			menu = show.Slides.FindByName("Main Menu");
			// Of the three images, the removed one is gone and the other two remain.
			Assert.Equal(2, menu.Assets.Count);
			Assert.NotNull(menu.Assets.FindByName(kept));
			Assert.Null(menu.Assets.FindByName(removed));
			Assert.Equal(new Rectangle(40, 50, 60, 70), menu.Assets.FindByName("Logo").Bounds);
			GuideLine guide = (GuideLine)show.Guides[0];
			Assert.Equal(new object[] { 120, GuideLineAxis.Vertical }, new object[] { guide.Position, guide.Axis });
			// ToArgb compares only the colour value; Color equality also weighs whether a colour
			// is named.
			Assert.Equal(Color.FromArgb(10, 20, 30).ToArgb(), ((Color)show.CustomColors[3]).ToArgb());

			// Reopened, a new asset takes no name that a group's member holds.
			AssetCollection members = new AssetCollection();
			members.Add(menu.Assets.FindByName(kept));
			members.Add(menu.Assets.FindByName("Logo"));
			menu.Add(Asset.CreateGroupAsset(menu, members));
			show.Save();
			show = Reload(show);
			menu = show.Slides.FindByName("Main Menu");
			// The group holds both images, so the slide now counts one asset.
			Assert.Equal(1, menu.Assets.Count);
			Assert.NotEqual(kept, AddImage(show, menu).Name);
		}

		[Fact]
		public void SaveAsInTheSameFolderWritesTheChangesIntoTheCopyOnly()
		{
			Presentation show = NewShow();
			AddImage(show, show.Slides.FindByName("Main Menu"));

			Presentation copy = show.SaveAsInSamePath(this, "Copy.opf");

			Assert.Equal(Path.Combine(show.AppPath, "Copy.opf"), copy.Filename);
			Assert.Equal(1, copy.Slides.FindByName("Main Menu").Assets.Count);
			// The original was never saved, so its own file still has no assets on the menu slide.
			Assert.Equal(0, Reload(show).Slides.FindByName("Main Menu").Assets.Count);
		}

		[Fact]
		public void SaveAsInAnotherFolderCopiesTheMediaAndLeavesOneOpf()
		{
			Presentation show = NewShow();
			AddImage(show, show.Slides.FindByName("Main Menu"));
			string folder = NewFolder();

			Presentation moved = show.SaveAsDifferentPath(this, folder, "Moved.opf");

			// The new presentation goes into a subfolder named after the file without its
			// extension, here "Moved".
			string target = Path.Combine(folder, "Moved");
			Assert.Equal(Path.Combine(target, "Moved.opf"), moved.Filename);
			// Only the new opf lands there; the source's Show.opf is not copied with the media.
			Assert.Equal(new string[] { Path.Combine(target, "Moved.opf") }, Directory.GetFiles(target, "*.opf"));
			Assert.True(File.Exists(Path.Combine(target, "HDMedia", "Blank.png")));
			Assert.Equal(1, moved.Slides.FindByName("Main Menu").Assets.Count);

			// Not into a folder that holds a presentation.
			using (Dialogs dialogs = new Dialogs().Click("SaveAsDifferentPath:01", "OK"))
			{
				// Saving into a folder that already holds an opf gives null and a message, which
				// the Dialogs helper answers with OK.
				Assert.Null(show.SaveAsDifferentPath(this, target, "Clash.opf"));
				Assert.Contains("since it contains an opf file 'Moved.opf'", dialogs.Text);
			}
		}

		[Fact]
		public void ASlideBecomesASlideMasterForNewSlidesAndTheMasterIsDeleted()
		{
			Presentation show = NewShow();
			Slide working = Slide.New(show, show.SlideMasters.GetByName("_BlankSlide"), "Working");
			show.AddSlide(this, working);
			string image = AddImage(show, working).Name;
			show.Save();
			Context context = new Context(show, null);
			// The context is registered only around the master calls and removed in the finally
			// block even when an assert fails, so it does not outlive this test.
			ContextHandler.Instance.Add(this, context, true);
			try
			{
				show.CreateSlideMasterFromSlide("Working", "Menu Master");
				SlideMaster master = show.SlideMasters.GetByName("Menu Master");
				Assert.NotNull(master.Background);
				Slide made = Slide.New(show, master, "Second Menu");
				// A slide made from the new master carries the source slide's image under the same
				// name.
				Assert.NotNull(made.Assets.FindByName(image));

				SlideMaster.Delete(show, master);
				Assert.Null(show.SlideMasters.GetByName("Menu Master"));
			}
			finally
			{
				ContextHandler.Instance.Remove(this, context);
			}
			Presentation again = Reload(show);
			Assert.Null(again.SlideMasters.GetByName("Menu Master"));
			// Deleting the master leaves the slide it was made from, and that slide's image, in
			// place.
			Assert.Equal(1, again.Slides.FindByName("Working").Assets.Count);
		}

		[Fact]
		public void AssetColumnsRoundTrip()
		{
			Presentation show = NewShow();
			Slide menu = show.Slides.FindByName("Main Menu");
			// A second layer so that the layer list must store both, read back as "ALL,2".
			Layer layer = menu.AddLayer("2");
			Asset text = Asset.CreateTextAsset(menu, "Hello", new Layer[] { menu.Layers.FindByName(Layer.ALL_NAME), layer },
				(Style)show.Styles[0], new Rectangle(1, 2, 300, 40));
			// A fractional size and two styles at once check that the font is stored in full, not
			// rounded.
			text.Font = new Font(FontFamily.GenericSansSerif, 13.5F, FontStyle.Bold | FontStyle.Italic);
			text.ForeColor = Color.FromArgb(1, 2, 3);
			text.BackColor = Color.FromArgb(4, 5, 6);
			text.HighlightForeColor = Color.FromArgb(7, 8, 9);
			text.HighlightBackColor = Color.FromArgb(10, 11, 12);
			text.Alignment = HorizontalAlignment.Center;
			text.LineSpacing = 18;
			text.Comment = "note";
			text.OnLeftClick = "GotoPage(Exit Page)";
			text.OnRollover = "Play(x)";
			text.ToolTipText = "tip";
			text.DisplayedIn = PresentationMode.Linear;
			text.EnabledIn = PresentationMode.Interactive;
			text.Effect = Effect.Dissolve;
			text.Delay = 70;
			text.Grain = 3;
			text.Loops = 2;
			text.IsDithered = true;
			text.AutoSize = AutosizeMode.Fit;
			menu.Add(text);
			show.Save();

			Asset back = Reload(show).Slides.FindByName("Main Menu").Assets.FindByName(text.Name);

			Assert.Equal("Hello", back.Caption);
			Assert.Equal("ALL,2", back.Layers.ToString());
			Assert.Equal(new Rectangle(1, 2, 300, 40), back.Bounds);
			Assert.Equal(new object[] { 13.5F, true, true, false }, new object[] { back.Font.Size, back.Font.Bold, back.Font.Italic, back.Font.Underline });
			Assert.Equal(new int[] { text.ForeColor.ToArgb(), text.BackColor.ToArgb(), text.HighlightForeColor.ToArgb(), text.HighlightBackColor.ToArgb() },
				new int[] { back.ForeColor.ToArgb(), back.BackColor.ToArgb(), back.HighlightForeColor.ToArgb(), back.HighlightBackColor.ToArgb() });
			Assert.Equal(HorizontalAlignment.Center, back.Alignment);
			Assert.Equal(new object[] { "note", "GotoPage(Exit Page)", "Play(x)", "tip" }, new object[] { back.Comment, back.OnLeftClick, back.OnRollover, back.ToolTipText });
			Assert.Equal(new object[] { PresentationMode.Linear, PresentationMode.Interactive, Effect.Dissolve, AutosizeMode.Fit },
				new object[] { back.DisplayedIn, back.EnabledIn, back.Effect, back.AutoSize });
			// Order is not set here, so the value the model gave on Add must come back unchanged.
			Assert.Equal(new short[] { 18, 70, 3, 2, text.Order }, new short[] { back.LineSpacing, back.Delay, back.Grain, back.Loops, back.Order });
			Assert.True(back.IsDithered);
			Assert.Equal("Normal", back.Style.Name);
		}

		[Fact]
		public void TreeIndexOrdersTheSlideTreeAndLeavesSlidesWithoutOneOutOfIt()
		{
			Presentation show = NewShow();
			Slide menu = show.Slides.FindByName("Main Menu");
			Slide exit = show.Slides.FindByName("Exit Page");
			// A slide leaves the root list before it becomes a child, so the tree reads Main Menu
			// > Exit Page > Control Panel.
			show.RemoveRootNode(this, exit);
			menu.AddTreeChild(this, exit);
			Slide panel = show.Slides.FindByName("Control Panel");
			show.RemoveRootNode(this, panel);
			exit.AddTreeChild(this, panel);
			// Added to the presentation but never placed in the tree, so after reload it has no
			// parent and is no root.
			Slide loose = Slide.New(show, show.SlideMasters.GetByName("_BlankSlide"), "Loose");
			show.AddSlide(this, loose);
			Slide last = Slide.New(show, show.SlideMasters.GetByName("_BlankSlide"), "Last");
			show.AddSlide(this, last);
			show.AddRootNode(this, last);
			show.Save();

			show = Reload(show);

			// Roots come back in the order they were added, with the moved slides under their
			// parents.
			Assert.Equal("Title Page,Main Menu,Last", Names(show.RootNodes));
			Assert.Equal("Exit Page", Names(show.Slides.FindByName("Main Menu").TreeChildren));
			Assert.Equal("Control Panel", Names(show.Slides.FindByName("Exit Page").TreeChildren));
			Slide outside = show.Slides.FindByName("Loose");
			Assert.Null(outside.TreeParent);
			Assert.False(show.RootNodes.Contains(outside));
		}

		[Fact]
		public void LoadRefusesTwoSlidesOfOneNameAMissingTemplateNameAndAMissingFile()
		{
			Presentation twice = NewShow();
			// Copies the Exit Page row, giving two slides of one name for Load to refuse.
			Execute(twice, "INSERT INTO Pages SELECT * FROM Pages WHERE PageName = 'Exit Page'");
			Assert.Contains("2 slides named \"Exit Page\"", LoadFailure(twice.Filename).Message);

			Presentation nameless = NewShow();
			// Without its TemplateName setting the presentation cannot tell which template it came
			// from.
			Execute(nameless, "DELETE FROM App_Variables WHERE Name = 'TemplateName'");
			Assert.Equal("Template could not be determined", LoadFailure(nameless.Filename).Message);

			string missing = Path.Combine(nameless.AppPath, "Missing.opf");
			Assert.Equal("OleDbException", LoadFailure(missing).GetType().Name);
			// The failed open of a missing file leaves no file behind.
			Assert.False(File.Exists(missing));
		}
	}
}
