using System;
using System.IO;
using System.Windows.Forms;
using Util.Configuration;
using Valbetro.Editor;
using Valbetro.Editor.Widget;
using Valbetro.Model;
using Xunit;

namespace Valbetro.Tests
{
	/// <summary>
	/// The Editor's jobs from its start, through its menus, as a user runs them.
	/// </summary>
	public class EditorTests
	{
		[Fact]
		public void StartShowsTheLicenceMessageBuildsTheMenusAndKeepsTheSettings()
		{
			string settings;
			using (EditorSession session = new EditorSession())
			{
				Assert.Contains("Invalid License: Could not validate license; terminating", session.Dialogs.Text);
				string[] menus = { "&File", "&Edit", "&View", "&Insert", "F&ormat", "&Tools", "&Help", "&Window" };
				for (int i = 0; i < menus.Length; i++)
					Assert.Equal(menus[i], session.Editor.MainMenuStrip.Items[i].Text);
				settings = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), UserSettings.SubKeyString);
				session.Editor.Close();
				Assert.Equal("Normal", UserSettings.GetUserSettings()["LastWindowState"]);
				Assert.True(File.Exists(Path.Combine(settings, "dockstate.xml")));
			}
		}
	
		/// <summary>
		/// Answers the New Presentation dialog: the blank template, under that project name.
		/// </summary>
		private static void NewPresentation(Form form, string name)
		{
			foreach (ListViewItem item in Dialogs.Find<ListView>(form).Items)
				item.Selected = item.Text == "Blank Presentation 1024x768";
			Dialogs.Find<TextBox>(form).Text = name;
			Dialogs.Press(form, "&OK");
		}

		[Fact]
		public void FileMenuMakesOpensSavesAndClosesPresentations()
		{
			string created;
			using (EditorSession session = new EditorSession())
			{
				// Ctrl+N is New's key.
				bool asked = false;
				session.Dialogs.Answer("New Presentation", delegate(Form form) { asked = true; Dialogs.Press(form, "&Cancel"); });
				typeof(TabbedEditor).GetMethod("ProcessCmdKey", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
					.Invoke(session.Editor, new object[] { new Message(), Keys.Control | Keys.N });
				Assert.True(asked);

				// New, in the project folder the dialog names.
				string name = "New" + Guid.NewGuid().ToString("N");
				session.Dialogs.Answer("New Presentation", delegate(Form form) { NewPresentation(form, name); });
				session.Menu("&File|&New");
				created = session.Active.Presentation.Filename;
				session.Folders.Add(Path.GetDirectoryName(created));
				Assert.Equal(name + ".opf", Path.GetFileName(created));

				// Save, and Properties.
				session.Active.Presentation.Slides.FindByName("Main Menu").SpeakerNotes = "saved";
				session.Menu("&File|&Save");
				Assert.Equal("saved", Presentation.Load(this, created).Slides.FindByName("Main Menu").SpeakerNotes);
				session.Dialogs.Click("Presentation Properties", "&OK");
				session.Menu("&File|Properties");

				// Save As in another folder makes a project folder of that name there, and opens
				// the copy.
				string copy = Path.Combine(session.Folder, "Copy", "Copy.opf");
				session.Dialogs.Answer("Save As", delegate(Form form) { Dialogs.ChooseFile(form, Path.Combine(session.Folder, "Copy.opf"), "Save"); });
				session.Menu("&File|S&ave as");
				Assert.Equal(copy, session.Active.Presentation.Filename);
				Assert.Equal("saved", Presentation.Load(this, copy).Slides.FindByName("Main Menu").SpeakerNotes);
				// A folder that holds a presentation is refused, its name in any case.
				session.Dialogs.Answer("Save As", delegate(Form form) { Dialogs.ChooseFile(form, Path.Combine(Path.GetDirectoryName(created), "Clash.opf"), "Save"); });
				session.Dialogs.Click("SaveAs Warning:03", "Cancel");
				session.Menu("&File|S&ave as");
				Assert.Contains("There are existing opf in the directory you have chosen:\n" + name + ".opf", session.Dialogs.Text);
				Assert.Equal(copy, session.Active.Presentation.Filename);

				// Close asks to save a changed presentation; Recent Files and Open bring them back.
				session.Active.Presentation.Slides.FindByName("Main Menu").SpeakerNotes = "not saved";
				session.Dialogs.Click("Valbetro Editor", "No");
				session.Menu("&File|&Close");
				Assert.Contains("Do you want to save the changes to " + copy, session.Dialogs.Text);
				session.Menu("&File|&Close");
				Assert.Null(session.Active);
				session.Menu("&File|&Recent Files|&1  " + copy);
				Assert.Equal(copy, session.Active.Presentation.Filename);
				Assert.Equal("saved", session.Active.Presentation.Slides.FindByName("Main Menu").SpeakerNotes);
				session.Dialogs.Answer("Open", delegate(Form form) { Dialogs.ChooseFile(form, created, "Open"); });
				session.Menu("&File|&Open");
				Assert.Equal(created, session.Active.Presentation.Filename);
				Assert.Equal(2, ContextHandler.Instance.Contexts.Count);

				session.Menu("&File|E&xit");
				Assert.True(session.Editor.IsDisposed);
			}
		}
	
		[Fact]
		public void ViewMenuShowsThePanelsZoomsAndSwitchesBetweenPresentations()
		{
			using (EditorSession session = new EditorSession())
			{
				// Opened as Main opens the files given on the command line.
				string first = session.NewFile("First");
				string second = session.NewFile("Second");
				session.Editor.OpenPresentation(session.Editor, first);
				session.Editor.OpenPresentation(session.Editor, second);
				PresentationForm window = (PresentationForm)session.Editor.ActiveMdiChild;

				session.Menu("&View|&Window|&Slide Library|&Thumbnails");
				Assert.Equal(SlideLibraryViewStyle.Thumbnails, Dialogs.Find<SlideLibraryWidget>(session.Editor).ViewStyle);
				session.Menu("&View|Show build order");
				Assert.True(window.SlideViewWidget.ShowBuildOrder);
				session.Menu("&View|&Zoom|&50%");
				Assert.Equal(0.5f, window.SlideViewWidget.Zoom);
				session.Dialogs.Answer("Zoom", delegate(Form form) { Dialogs.Find<NumericUpDown>(form).Value = 150; Dialogs.Press(form, "&OK"); });
				session.Menu("&View|&Zoom|&Zoom");
				Assert.Equal(1.5f, window.SlideViewWidget.Zoom);

				// The Database panel floats over the others, which it disables, and lists the
				// slide's asset rows.
				session.Menu("&View|&Window|Database");
				AssetsGridWidget grid = null;
				foreach (Form owned in session.Editor.OwnedForms)
					grid = grid ?? Dialogs.Find<AssetsGridWidget>(owned);
				Assert.True(grid.Visible && grid.Enabled);
				Assert.False(window.SlideViewWidget.Enabled);
				Assert.NotEqual(0, ((System.Data.DataTable)Dialogs.Find<Syncfusion.Windows.Forms.Grid.GridDataBoundGrid>(grid).DataSource).Rows.Count);

				// The Window menu lists both and switches to the one chosen.
				session.Menu("&Window|&0: " + first);
				Assert.Equal(first, session.Active.Presentation.Filename);
				Assert.Equal("Main Menu", session.Active.Selection.Slide.Name);
				// The tabs of four open presentations scroll in their row, which stays shown.
				session.Editor.OpenPresentation(session.Editor, session.NewFile("Third"));
				session.Editor.OpenPresentation(session.Editor, session.NewFile("Fourth"));
				TabControl tabs = Dialogs.Find<TabControl>(session.Editor);
				Assert.True(tabs.Visible && tabs.Height > tabs.GetTabRect(tabs.SelectedIndex).Bottom, tabs.Height.ToString());
				session.Menu("&Tools|Reset &Windows");
			}
		}

		[Fact]
		public void HelpMenuAndHarmlessMistakes()
		{
			using (EditorSession session = new EditorSession())
			{
				session.Dialogs.Click("About Valbetro Editor", "&OK").Click("Activation", "OK").Click("", "OK");
				session.Menu("&Help|About Valbetro Editor");
				session.Menu("&Help|Activation");
				Assert.Contains("Activation: The licence service cannot be reached", session.Dialogs.Text);
				Assert.DoesNotContain("Authentication", session.Dialogs.Text);
				session.Menu("&Help|Valbetro Editor help");

				// A file that is not there, and a second copy of an open presentation.
				session.Editor.OpenPresentation(session.Editor, Path.Combine(session.Folder, "None.opf"));
				Assert.Contains("Could not find file " + Path.Combine(session.Folder, "None.opf"), session.Dialogs.Text);
				string file = session.NewFile("Once");
				session.Editor.OpenPresentation(session.Editor, file);
				session.Editor.OpenPresentation(session.Editor, file);
				Assert.Equal(1, ContextHandler.Instance.Contexts.Count);
				Assert.False(session.Editor.IsDisposed);
			}
		}
	}
}
