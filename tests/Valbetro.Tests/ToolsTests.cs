/*
 * Drives the Editor the way a user does: each test opens a presentation made from the blank
 * template in its own EditorSession, runs commands through session.Menu and checks the model, the
 * files on disk or the settings afterwards. Dialogs that a menu command shows modally are answered
 * by handlers registered on session.Dialogs before that menu call, so each handler must be in
 * place first. Where the Editor offers no public way in, the helpers call protected event methods
 * or read private fields by reflection. Every session is disposed by its using block, which ends
 * the test's editor.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Util.Command;
using Util.Configuration;
using Valbetro.Editor;
using Valbetro.Editor.Command;
using Valbetro.Model;
using Xunit;

namespace Valbetro.Tests
{
	/// <summary>
	/// The Editor's templates, slide masters and Tools menu, and the commands joined to its Insert
	/// and Tools menus and to the Slide Library, as a user runs them.
	/// </summary>
	public class ToolsTests
	{
		/// <summary>
		/// Reaches protected instance members such as OnLinkClicked, OnMouseMove, OnKeyDown and
		/// OnPopup, and private fields of TabbedEditor.
		/// </summary>
		private const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Instance;

		/// <summary>
		/// An editor with the presentation file made from the blank template open, on the slide of
		/// that name if one is given.
		/// </summary>
		private static EditorSession Open(out Presentation show, string slide = null)
		{
			EditorSession session = new EditorSession();
			// The new file is made from the blank template under the session's folder, and opening
			// it makes it the active presentation read on the next line.
			session.Editor.OpenPresentation(session, session.NewFile("Show"));
			show = session.Active.Presentation;
			// With no slide name the selection is left as opening leaves it.
			if (slide != null)
				session.Active.Selection.Select(session, show.Slides.FindByName(slide));
			return session;
		}

		/// <summary>
		/// Picks file in the file dialog as a user does: to its folder first (the dialog may start
		/// in one that is gone), then the file.
		/// </summary>
		private static void ChooseFile(Form dialog, string file)
		{
			Dialogs.ChooseFile(dialog, Path.GetDirectoryName(file), "Open");
			Dialogs.ChooseFile(dialog, Path.GetFileName(file), "Open");
		}

		/// <summary>
		/// A picture of one colour, 32 by 32.
		/// </summary>
		private static string Picture(EditorSession session, string name)
		{
			// The picture is saved in the session's folder, outside the presentation's media
			// folder, so a test either copies it into HDMedia itself or lets a command copy it
			// there.
			string file = Path.Combine(session.Folder, name);
			using (Bitmap picture = new Bitmap(32, 32))
			{
				// The Graphics object is disposed before Save so that the white fill is in the
				// bitmap when it is written; every pixel is white, so any pixel picked later reads
				// ffffff.
				using (Graphics g = Graphics.FromImage(picture))
					g.Clear(Color.White);
				picture.Save(file, ImageFormat.Bmp);
			}
			return file;
		}

		private static Asset InsertText(EditorSession session)
		{
			// The inserted text asset is left selected, so the first selected asset is the one
			// just made.
			session.Menu("&Insert|Text");
			return session.Active.Selection.Assets[0];
		}

		/// <summary>
		/// Finds the button by control name, searching all nested controls, and takes the first
		/// match; PerformClick raises its Click as a user's click does.
		/// </summary>
		private static void Click(Control control, string name)
		{
			((Button)control.Controls.Find(name, true)[0]).PerformClick();
		}

		private static void ClickLink(LinkLabel link)
		{
			// OnLinkClicked is protected, so it is called by reflection with the label's first
			// link; this raises LinkClicked and runs the dialog's own handler.
			typeof(LinkLabel).GetMethod("OnLinkClicked", Hidden).Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });
		}

		private static string AssetTypes(Slide slide)
		{
			ArrayList types = new ArrayList();
			foreach (Asset asset in slide.Assets)
				types.Add(asset.AssetType);
			// Sorting makes the result independent of insertion order, so six inserted assets
			// compare as "CH,CO,LB,NB,TM,VS".
			types.Sort();
			return string.Join(",", (string[])types.ToArray(typeof(string)));
		}

		[Fact]
		public void ApplyTemplateChangesMastersBackgroundsAndTextStylesUntilUndoneOrCancelled()
		{
			Presentation show;
			using (EditorSession session = Open(out show))
			{
				Asset text = InsertText(session);
				Template grey = Template.FindByName("Grey Presentation 1024x768");
				session.Dialogs.Answer("Apply Template", delegate(Form form)
				{
					ListBox templates = Dialogs.Find<ListBox>(form);
					// Relies on the list box holding the templates in Template.List() order, so
					// the index found there selects the grey template.
					templates.SelectedIndex = Array.IndexOf(Template.List(), grey);
					Dialogs.Press(form, "&OK");
				});

				session.Menu("F&ormat|Apply &template");
				Assert.Same(grey, show.Template);
				foreach (Slide slide in show.Slides)
				{
					// Each slide's master takes the template's background, and the slide's own
					// background is a copy in the presentation's HDMedia folder.
					Assert.Equal("Grey.png", slide.SlideMaster.Background.File.Name);
					Assert.Equal(Path.Combine(show.AppPath, "HDMedia", "Grey.png"), slide.Background.File.FullName);
				}
				Assert.Equal(24, text.Font.Size);
				Assert.Equal(Color.Yellow.ToArgb(), text.ForeColor.ToArgb());

				session.Menu("&Edit|&Undo");
				Assert.Equal("Blank Presentation 1024x768", show.TemplateName);
				Assert.Equal("Blank.png", show.Slides[0].Background.File.Name);
				Assert.Equal(12, text.Font.Size);

				// The progress dialog's Cancel aborts the command as it runs: nothing changes.
				Hashtable args = new Hashtable();
				args[ApplyTemplateCommand.ARGSNEWTEMPLATE] = grey;
				// The command is aborted at once, and the loop keeps pumping this thread's
				// messages until it reports finished, since the command and its progress dialog
				// run through them.
				Util.Command.Command cancelled = session.Active.CommandManager.Do(this, typeof(ApplyTemplateCommand), args, true, TransactionOption.DecomposeTransaction);
				cancelled.Abort();
				while (!cancelled.IsFinished)
					Application.DoEvents();
				Assert.Equal(CommandResult.Cancelled, cancelled.Status);
				Assert.Equal("Blank Presentation 1024x768", show.TemplateName);
				Assert.Equal(12, text.Font.Size);

				// Cancelled while its values are set, those already set go back.
				Util.Command.Command applying = session.Active.CommandManager.Do(this, typeof(ApplyTemplateCommand), args, true, TransactionOption.DecomposeTransaction);
				// Aborting only once the value stage reaches 3 lets some template values be set
				// first, so the asserts below show those are rolled back as well.
				applying.Progress += delegate(object sender, ProgressEventArgs e)
				{
					if (e.OverallDescription == "Applying template values" && e.Value >= 3)
						applying.Abort();
				};
				while (!applying.IsFinished)
					Application.DoEvents();
				Assert.Equal(CommandResult.Cancelled, applying.Status);
				Assert.Equal("Blank Presentation 1024x768", show.TemplateName);
				Assert.Equal("Blank.png", show.Slides[0].Background.File.Name);
			}
		}

		[Fact]
		public void ASlideBecomesANamedSlideMasterAndOnlyAnOkDeletesIt()
		{
			Presentation show;
			using (EditorSession session = Open(out show, "Main Menu"))
			{
				session.Menu("&Insert|Text");
				// Setting a slide master first asks to save the presentation, then asks for the
				// master's name in an InputBox.
				session.Dialogs.Click("Save Presentation", "OK").Answer("Choose a name for the slide master:", delegate(Form form)
				{
					((Util.Windows.Forms.InputBox)form).InputText = "Menu Master";
					Dialogs.Press(form, "&OK");
				});
				session.Menu("F&ormat|Set as slide master");
				Assert.NotNull(show.SlideMasters.GetByName("Menu Master"));
				// Loading the file again shows that the master, with the inserted Text1 asset, was
				// written to disk and not only kept in memory.
				Assert.NotNull(Presentation.Load(this, show.Filename).SlideMasters.GetByName("Menu Master").Assets.FindByName("Text1"));

				// The handler reads button when it runs, so changing it between the two menu calls
				// makes the same handler cancel first and confirm second.
				string button = "Cancel";
				session.Dialogs.Answer("Delete Slide Master", delegate(Form form)
				{
					foreach (ListViewItem master in Dialogs.Find<ListView>(form).Items)
						master.Selected = master.Text == "Menu Master";
					Dialogs.Press(form, button);
				});
				session.Menu("&Tools|&Delete SlideMaster");
				Assert.NotNull(show.SlideMasters.GetByName("Menu Master"));
				button = "OK";
				session.Menu("&Tools|&Delete SlideMaster");
				Assert.Null(show.SlideMasters.GetByName("Menu Master"));
				Assert.Null(Presentation.Load(this, show.Filename).SlideMasters.GetByName("Menu Master"));
			}
		}

		[Fact]
		public void TheLinkCheckerFindsALinkToAMissingAssetAndTheEventPickerMendsIt()
		{
			Presentation show;
			using (EditorSession session = Open(out show))
			{
				Asset text = InsertText(session);
				// The command names an asset that does not exist, which gives the link checker a
				// broken link to find.
				text.OnLeftClick = "ActorShow(Ghost)";
				string found = null;
				ArrayList offered = new ArrayList();
				session.Dialogs.Answer("Link Checker", delegate(Form form)
				{
					Dialogs.Press(form, "&Next");
					LinkLabel link = Dialogs.Find<LinkLabel>(form);
					found = link.Text;
					// Clicking the link opens the Events dialog while the Link Checker is still
					// open; the second handler answers it before the checker is closed.
					ClickLink(link);
					form.Close();
				}).Answer("Events", delegate(Form form)
				{
					foreach (PresentationCommand command in Dialogs.Find<ListBox>(form).Items)
						offered.Add(command.Name);
					// The corrected command is typed into the code box; pressing OK writes it back
					// to the asset's OnLeftClick.
					form.Controls.Find("commandCode", true)[0].Text = "ActorShow(" + text.Name + ")";
					Dialogs.Press(form, "&OK");
				});

				session.Menu("&Tools|&Link checker");
				Assert.Equal("ActorShow(Ghost)", found);
				Assert.Equal(new string[] { "GotoPage", "ActorShow", "ActorHide" }, offered.ToArray(typeof(string)));
				Assert.Equal("ActorShow(" + text.Name + ")", text.OnLeftClick);
			}
		}

		[Fact]
		public void OptionsShowTheGridAndGuidesInTheUserSettings()
		{
			Presentation show;
			using (EditorSession session = Open(out show))
			{
				session.Dialogs.Answer("Options", delegate(Form form)
				{
					foreach (string option in new string[] { "_showGridCheckBox", "_showGuidesCheckBox" })
						((CheckBox)form.Controls.Find(option, true)[0]).Checked = true;
					Dialogs.Press(form, "OK");
				});
				session.Menu("&Tools|&Options");
				// The options are stored as the strings "True" in the user's settings.
				Assert.Equal("True", UserSettings.GetUserSettings()["ShowGrid"]);
				Assert.Equal("True", UserSettings.GetUserSettings()["ShowGuides"]);
			}
		}

		[Fact]
		public void TheColourPickedFromTheSlideViewBecomesTheAssetsTransparentColour()
		{
			Presentation show;
			using (EditorSession session = Open(out show))
			{
				string help = null;
				session.Dialogs.Answer("Color Picker Help", delegate(Form form)
				{
					help = Dialogs.Find<Label>(form).Text;
					Dialogs.Press(form, "&OK");
				});
				session.Menu("&Tools|Color Picker Help");
				Assert.Equal("Please use keyboard keys 'z' or '/' to pick a color from the slide", help);

				Slide slide = session.Active.Selection.Slide;
				// The image asset is built from a file inside the presentation's HDMedia folder,
				// with the first media path, on the All layer.
				File.Copy(Picture(session, "White.bmp"), Path.Combine(show.AppPath, "HDMedia", "White.bmp"));
				Asset image = Asset.CreateImageNormalAsset(slide, new FileInfo(Path.Combine(show.AppPath, "HDMedia", "White.bmp")),
					show, (MediaPath)show.MediaPaths[0], new Layer[] { slide.Layers.FindByName(Layer.ALL_NAME) });
				slide.Add(image);
				session.Active.Selection.Select(this, image);
				string picked = null;
				session.Dialogs.Answer("Color Pixel Picker", delegate(Form form)
				{
					// The hex colour boxes are read before the transparent link is clicked, so
					// picked holds the colour the picker showed.
					picked = form.Controls.Find("RedHexText", true)[0].Text + form.Controls.Find("GreenHexText", true)[0].Text + form.Controls.Find("BlueHexText", true)[0].Text;
					ClickLink((LinkLabel)form.Controls.Find("MakeTransparentLink", true)[0]);
				});

				Control view = ((PresentationForm)session.Editor.ActiveMdiChild).SlideViewWidget;
				// Moving the pointer 10 pixels inside the image's bounds places it over a white
				// pixel; the Z key then picks the colour under the pointer and opens the Color
				// Pixel Picker.
				typeof(Control).GetMethod("OnMouseMove", Hidden).Invoke(view, new object[] { new MouseEventArgs(MouseButtons.None, 0, image.Bounds.X + 10, image.Bounds.Y + 10, 0) });
				typeof(Control).GetMethod("OnKeyDown", Hidden).Invoke(view, new object[] { new KeyEventArgs(Keys.Z) });
				Assert.Equal("ffffff", picked);
				Assert.Equal(Color.White.ToArgb(), image.TransparentColor.ToArgb());
			}
		}

		[Fact]
		public void ReviewingIssuesListsTheSlidesProblemsOrThePresentations()
		{
			Presentation show;
			using (EditorSession session = Open(out show, "Title Page"))
			{
				session.Menu("&Tools|&Review Slide Issues");
				session.Menu("&Tools|Review &Presentation Issues");
				ArrayList lists = new ArrayList();
				// The issue lists are modeless, so they are still open after the menus return and
				// are found among the open forms, slide issues first; the loop below closes them.
				foreach (Form form in Application.OpenForms)
				{
					if (form is ShowSlideErrors)
						lists.Add(Dialogs.Find<ListBox>(form));
				}
				Assert.Equal(2, lists.Count);
				Assert.Equal(new object[] { "No problems found." }, new ArrayList(((ListBox)lists[0]).Items).ToArray());
				Assert.Contains("Main Menu: Main Menu: (LSP113) Missing Properly formatted 'Nav Button Down'", ((ListBox)lists[1]).Items.Cast<object>());
				foreach (ListBox list in lists)
					list.FindForm().Close();
			}
		}

		[Fact]
		public void ThePresenterRegisteredForPresentationsPreviewsTheSelectedSlideWhichIsThenPutBack()
		{
			Presentation show;
			using (EditorSession session = Open(out show, "Control Panel"))
			{
				// The machine's own registration is put back at the end.
				const string key = @".opf\shell\Open\command";
				// CreateSubKey makes sure the key exists; installed is null when the machine had
				// no Open command for .opf files.
				object installed = Microsoft.Win32.Registry.ClassesRoot.CreateSubKey(key).GetValue("");
				Presenter.Program.Main(new string[] { "/register" });
				Microsoft.Win32.RegistryKey command = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(key, true);
				try
				{
					Assert.Equal("\"" + typeof(Presenter.Program).Assembly.Location + "\" \"%1\"", command.GetValue(""));
					// In the Presenter's place, a program that notes the file it is given.
					string noter = Path.Combine(session.Folder, "noter");
					// A shell script that writes its first argument into a file named after itself
					// plus .txt; chmod makes it executable so the shell command can start it.
					File.WriteAllText(noter, "#!/bin/sh\necho \"$1\" > \"$0.txt\"\n");
					Process.Start("chmod", "+x \"" + noter + "\"").WaitForExit();
					// Pointing the Open command at the script makes the preview start it with the
					// presentation file as %1.
					command.SetValue("", "\"" + noter + "\" \"%1\"");
					object startSlide = null;
					session.Dialogs.Answer("Preview Slide in Presenter", delegate(Form form)
					{
						// Read while the preview's dialog is still open, the presentation's
						// database already names the selected slide as its initial page.
						startSlide = Presentation.GetSqlHelper().ExecuteScalar(show.ConnectionString, System.Data.CommandType.Text, "SELECT [Value] FROM App_Variables WHERE [Name] = 'InitialPage'");
						Dialogs.Press(form, "&OK");
					});

					session.Menu("&Tools|&Preview Slide in Presenter");
					Assert.Equal("Control Panel", startSlide);
					// After the preview the saved presentation starts on Title Page again.
					Assert.Equal("Title Page", Presentation.Load(this, show.Filename).InitialSlide.Name);
					// Waits up to 100 times 50 ms, five seconds, for the started script to write
					// its file.
					for (int wait = 0; !File.Exists(noter + ".txt") && wait < 100; wait++)
						System.Threading.Thread.Sleep(50);
					// echo ends its output with a newline.
					Assert.Equal(show.Filename + "\n", File.ReadAllText(noter + ".txt"));
				}
				finally
				{
					// With no earlier registration the whole .opf key is deleted, taking the
					// registration this test made with it.
					if (installed != null)
						command.SetValue("", installed);
					else
						Microsoft.Win32.Registry.ClassesRoot.DeleteSubKeyTree(".opf");
					command.Close();
				}
			}
		}

		[Fact]
		public void TheInsertMenuInsertsFormControlsTimersAndButtonsOnTheSlide()
		{
			Presentation show;
			using (EditorSession session = Open(out show))
			{
				string picture = Picture(session, "Button.bmp");
				// The Nav Button dialog's Select Image opens the file dialog, which the first
				// handler answers with the picture.
				session.Dialogs.Answer("Open", delegate(Form form) { ChooseFile(form, picture); }).Answer("Nav Button", delegate(Form form)
				{
					Dialogs.Press(form, "Select Image...");
					Dialogs.Press(form, "OK");
				});
				// Each item inserts one asset on the selected slide, which gives one of each type
				// code checked below.
				foreach (string item in new string[] { "Check box", "Combo box", "List box", "Scroll bar", "Timer", "Nav button" })
					session.Menu("&Insert|" + item);
				Assert.Equal("CH,CO,LB,NB,TM,VS", AssetTypes(session.Active.Selection.Slide));
				Assert.True(File.Exists(Path.Combine(show.AppPath, "HDMedia", "Button.bmp")));

				// A scroll bar's slider file chosen outside the media folder is copied there and
				// kept by its copy.
				Slide slide = session.Active.Selection.Slide;
				Asset scrollBar = slide.Assets.ToArray().First(asset => asset.AssetType == "VS");
				session.Active.Selection.Select(this, scrollBar);
				// The slider file is set through the property grid as a user edits it, using the
				// editing tests' helper.
				EditingTests.SetProperty(Dialogs.Find<PropertyGrid>(Dialogs.Find<Valbetro.Editor.Widget.PropertyGridWidget>(session.Editor)), "SliderNormalFile", picture);
				// Only the file's name is kept, because the file was copied into the media folder.
				Assert.Equal("Button.bmp", scrollBar.SliderNormalFileName);
				session.Active.Selection.Select(this, slide.Assets.ToArray().First(asset => asset.AssetType == "NB"));

				// A nav button pasted takes the place of the one with its comment, until undone.
				EditingTests.Focus(EditingTests.SlideView(session));
				session.Menu("&Edit|&Copy");
				session.Menu("&Edit|&Paste");
				Assert.Equal("CH,CO,LB,NB,TM,VS", AssetTypes(session.Active.Selection.Slide));
				session.Menu("&Edit|&Undo");
				Assert.Equal("CH,CO,LB,NB,TM,VS", AssetTypes(session.Active.Selection.Slide));
			}
		}

		[Fact]
		public void TheBulletAndTableOfContentsWizardsInsertGroupsOfABulletAndItsText()
		{
			Presentation show;
			using (EditorSession session = Open(out show))
			{
				Slide title = show.Slides.FindByName("Title Page");
				// Each slide is appended as the last child of Title Page, Main Menu first, which
				// is the order the table of contents lists them in.
				foreach (string child in new string[] { "Main Menu", "Control Panel" })
				{
					session.Active.Selection.Select(this, show.Slides.FindByName(child));
					Hashtable args = new Hashtable();
					args[ReorderHierarchyCommand.ArgsNewParent] = title;
					args[ReorderHierarchyCommand.ArgsNewChildNumber] = title.TreeChildren.Count;
					session.Active.CommandManager.Do(this, typeof(ReorderHierarchyCommand), args);
				}
				session.Active.Selection.Select(this, title);
				string bullet = Picture(session, "Bullet.bmp");
				// The File Exists question, which can come when Bullet.bmp is chosen a second
				// time, is answered OK.
				session.Dialogs.Click("File Exists", "OK").Answer("Open", delegate(Form form) { ChooseFile(form, bullet); }).Answer("Insert Bullet Wizard", delegate(Form form)
				{
					Dialogs.Press(form, "Next >");
					// Two lines of bullet text give two bullet groups, hence "GR,GR".
					form.Controls.Find("BulletTextBox", true)[0].Text = "One\nTwo";
					Dialogs.Press(form, "Next >");
					Click(form, "ChangeBulletButton");
					Dialogs.Press(form, "Next >");
					Dialogs.Press(form, "Finish");
				}).Answer("", delegate(Form form)
				{
					// The handler for the empty caption checks the form's type and leaves every
					// other form alone.
					if (!(form is TocWizardDialog))
						return;
					Dialogs.Press(form, "Next >");
					Dialogs.Press(form, "Next >");
					Click(form, "ChangeBulletButton");
					Dialogs.Press(form, "Next >");
					Dialogs.Press(form, "Finish");
				});

				session.Menu("&Insert|Bullets");
				Assert.Equal("GR,GR", AssetTypes(title));
				Assert.True(File.Exists(Path.Combine(show.AppPath, "HDMedia", "Bullet.bmp")));
				session.Menu("&Insert|Table of contents");
				ArrayList links = new ArrayList();
				foreach (Asset asset in title.Assets)
				{
					Asset[] items = asset.AssetType == "GR" ? (Asset[])asset.GroupItems.ToArray(typeof(Asset)) : new Asset[0];
					// Only the table of contents' groups carry a click command on their first
					// item; the bullet wizard's groups are skipped, so both items link to the same
					// slide.
					if (items.Length > 0 && items[0].OnLeftClick.Length > 0)
						links.Add(items[0].OnLeftClick + " " + items[1].OnLeftClick);
				}
				Assert.Equal(new string[] { "GotoPage(Main Menu) GotoPage(Main Menu)", "GotoPage(Control Panel) GotoPage(Control Panel)" }, links.ToArray(typeof(string)));
			}
		}

		[Fact]
		public void UnusedMediaFilesMoveToTheirOwnFolderUntilUndone()
		{
			Presentation show;
			using (EditorSession session = Open(out show))
			{
				string media = Path.Combine(show.AppPath, "HDMedia");
				// Nothing in the presentation uses Spare.bmp, while Blank.png is the blank
				// template's background and stays.
				File.Copy(Picture(session, "Spare.bmp"), Path.Combine(media, "Spare.bmp"));
				session.Menu("&Tools|Move &Unused Files");
				Assert.True(File.Exists(Path.Combine(media, "Unused", "Spare.bmp")));
				Assert.True(File.Exists(Path.Combine(media, "Blank.png")));
				session.Menu("&Edit|&Undo");
				Assert.True(File.Exists(Path.Combine(media, "Spare.bmp")));
				// Redo moves it again, and can be undone: a redo that failed (its error window
				// closed as a user would) could not.
				session.Dialogs.Click("EditorCommand Execute", "OK");
				session.Menu("&Edit|&Redo");
				Assert.True(File.Exists(Path.Combine(media, "Unused", "Spare.bmp")));
				session.Menu("&Edit|&Undo");
				Assert.True(File.Exists(Path.Combine(media, "Spare.bmp")));
			}
		}

		[Fact]
		public void TheSlideLibraryShowsTheAssetsOfASlideAsAGrid()
		{
			Presentation show;
			using (EditorSession session = Open(out show))
			{
				// The Slide Library widget is a private field of the editor, read by reflection.
				Control library = (Control)typeof(TabbedEditor).GetField("_slideLibraryWidget", Hidden).GetValue(session.Editor);
				ListView slides = Dialogs.Find<ListView>(library);
				slides.Items[0].Selected = true;
				ContextMenu menu = slides.ContextMenu;
				// Raising the menu's Popup first lets its items be set up for the selected slide
				// before the first one is clicked.
				typeof(ContextMenu).GetMethod("OnPopup", Hidden).Invoke(menu, new object[] { EventArgs.Empty });
				menu.MenuItems[0].PerformClick();
				Assert.Equal("View Assets as Grid", menu.MenuItems[0].Text);
				Assert.True(((Control)typeof(TabbedEditor).GetField("_assetsGridWidget", Hidden).GetValue(session.Editor)).Visible);
			}
		}
	}
}
