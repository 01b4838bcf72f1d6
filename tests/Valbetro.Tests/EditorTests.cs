using System;
using System.IO;
using System.Windows.Forms;
using Util.Configuration;
using Valbetro.Editor;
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
	}
}
