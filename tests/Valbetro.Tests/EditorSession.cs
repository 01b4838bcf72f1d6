using System;
using System.IO;
using System.Windows.Forms;
using Valbetro.Editor;
using Valbetro.Model;
using Xunit;

namespace Valbetro.Tests
{
	/// <summary>
	/// The Editor as its Main starts it (TabbedEditor, shown), with the user's settings in a folder
	/// of the session's own and its dialogs answered by Dialogs (the licence message with OK; a
	/// question to save on close with No). Menu clicks a menu item as the user does.
	/// </summary>
	internal sealed class EditorSession : IDisposable
	{
		public readonly Dialogs Dialogs = new Dialogs();
		public readonly TabbedEditor Editor;
		public readonly string Folder = Path.Combine(Path.GetTempPath(), "valbetro-editor-" + Guid.NewGuid().ToString("N"));

		/// <summary>
		/// Folders the session made elsewhere, deleted with it.
		/// </summary>
		public readonly System.Collections.ArrayList Folders = new System.Collections.ArrayList();

		public EditorSession()
		{
			// Mono finds the user's application-data folder there, and in it where the user's
			// desktop is (the folder a file dialog first shows).
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Folder, "config"));
			Directory.CreateDirectory(Path.Combine(Folder, "config"));
			File.WriteAllText(Path.Combine(Folder, "config", "user-dirs.dirs"), "XDG_DESKTOP_DIR=\"" + Folder + "\"\n");
			Dialogs.Click("Invalid License", "OK");
			Editor = new TabbedEditor();
			Editor.Show();
			Application.DoEvents();
		}

		public Context Active
		{
			get { return ContextHandler.Instance.ActiveContext; }
		}

		/// <summary>
		/// A new presentation from the blank template, in a folder of the session's.
		/// </summary>
		public string NewFile(string name)
		{
			DirectoryInfo folder = Directory.CreateDirectory(Path.Combine(Folder, name));
			return Presentation.New(this, Template.FindByName("Blank Presentation 1024x768"), folder, name + ".opf").Filename;
		}

		/// <summary>
		/// Opens each menu on the path ("&amp;File|&amp;Save", as the [BarItem] names it) and
		/// clicks its last item, which must be enabled.
		/// </summary>
		public void Menu(string path)
		{
			ToolStripMenuItem item = Item(path);
			Assert.True(item.Enabled, path + " is disabled");
			item.PerformClick();
			for (int i = 0; i < 10; i++)
				Application.DoEvents();
		}

		/// <summary>
		/// Opens each menu on the path, as a user does before a click, and gives its last item.
		/// </summary>
		public ToolStripMenuItem Item(string path)
		{
			ToolStripItemCollection items = Editor.MainMenuStrip.Items;
			ToolStripMenuItem top = null;
			ToolStripMenuItem item = null;
			foreach (string name in path.Split('|'))
			{
				if (item != null)
				{
					top = top ?? item;
					item.ShowDropDown();
					items = item.DropDownItems;
				}
				item = null;
				foreach (ToolStripItem candidate in items)
				{
					if (candidate.Text == name)
						item = (ToolStripMenuItem)candidate;
				}
				Assert.True(item != null, path + ": no " + name);
			}
			if (top != null)
				top.HideDropDown();
			return item;
		}

		public void Dispose()
		{
			Dialogs.Click("Valbetro Editor", "No");
			Editor.Close();
			Application.DoEvents();
			Dialogs.Dispose();
			// The program ends here: the next session starts with no open presentations and
			// nothing listening to them.
			ProgramEnd.Reset();
			// Its drawing objects are let go now, while nothing draws: libgdiplus takes no font from
			// two threads at once, the finalizer's and the next session's.
			GC.Collect();
			GC.WaitForPendingFinalizers();
			Folders.Add(Folder);
			foreach (string folder in Folders)
			{
				if (Directory.Exists(folder))
					Directory.Delete(folder, true);
			}
		}

		private sealed class ProgramEnd : ContextHandler
		{
			public static void Reset()
			{
				mInstance = new ProgramEnd();
			}
		}
	}
}
