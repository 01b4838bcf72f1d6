// Stands in for the Presenter (presenter.exe), the program that plays a presentation, which
// PresenterSynch and the Editor's Tools > Preview start: a window that shows the presentation file
// it was given on its command line and the start slide that file names. "presenter.exe /register"
// registers it as the program that opens a presentation (.opf), as its installer would, where the
// Editor looks for it.
using System;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Mono.Data.Sqlite;

namespace Presenter
{
	public static class Program
	{
		[STAThread]
		public static void Main(string[] args)
		{
			if (args.Length > 0 && args[0] == "/register")
			{
				using (RegistryKey command = Registry.ClassesRoot.CreateSubKey(@".opf\shell\Open\command"))
					command.SetValue("", "\"" + Assembly.GetExecutingAssembly().Location + "\" \"%1\"");
				return;
			}
			Form form = new Form();
			form.Text = "Presenter";
			Label label = new Label();
			label.Dock = DockStyle.Fill;
			label.Text = "File: " + (args.Length > 0 ? args[0] : "(none)") +
				"\nStart slide: " + (args.Length > 0 ? _startSlide(args[0]) : "(none)");
			form.Controls.Add(label);
			Application.Run(form);
		}

		/// <summary>
		/// The slide the presentation starts on (its setting InitialPage).
		/// </summary>
		private static string _startSlide(string file)
		{
			using (SqliteConnection connection = new SqliteConnection("Data Source=" + file + ";Read Only=True"))
			{
				connection.Open();
				SqliteCommand command = connection.CreateCommand();
				command.CommandText = "SELECT [Value] FROM App_Variables WHERE [Name] = 'InitialPage'";
				return Convert.ToString(command.ExecuteScalar());
			}
		}
	}
}
