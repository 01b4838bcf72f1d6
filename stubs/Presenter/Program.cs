// Stands in for the Presenter (presenter.exe), the program that plays a presentation, which
// PresenterSynch and the Editor's Tools > Preview start: a window that shows the presentation file
// and the start slide it was given on its command line.
using System;
using System.Windows.Forms;

namespace Presenter
{
	public static class Program
	{
		[STAThread]
		public static void Main(string[] args)
		{
			Form form = new Form();
			form.Text = "Presenter";
			Label label = new Label();
			label.Dock = DockStyle.Fill;
			label.Text = "File: " + (args.Length > 0 ? args[0] : "(none)") +
				"\nStart slide: " + (args.Length > 1 ? args[1] : "(the presentation's own)");
			form.Controls.Add(label);
			Application.Run(form);
		}
	}
}
