// Stand-in for Syncfusion's FolderBrowser, FolderBrowserFolder and FolderBrowserStyles: picks a
// folder through the Windows Forms FolderBrowserDialog.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms
{
	/// <summary>
	/// Where browsing starts.
	/// </summary>
	public enum FolderBrowserFolder
	{
		MyDocuments,
		MyComputer
	}

	[Flags]
	public enum FolderBrowserStyles
	{
		BrowseForComputer = 1,
		DontIncludeNetworkFolderAndPrinter = 2
	}

	public class FolderBrowser : Component
	{
		private string _directoryPath = "";

		public FolderBrowser(IContainer container)
		{
			container.Add(this);
		}

		public FolderBrowserFolder StartLocation { get; set; }

		/// <summary>
		/// Kept; the dialog offers the folders of this machine.
		/// </summary>
		public FolderBrowserStyles Style { get; set; }

		/// <summary>
		/// The folder chosen in the last dialog that ended with OK.
		/// </summary>
		public string DirectoryPath
		{
			get { return _directoryPath; }
		}

		public DialogResult ShowDialog()
		{
			using (FolderBrowserDialog dialog = new FolderBrowserDialog())
			{
				if (StartLocation == FolderBrowserFolder.MyComputer)
				{
					dialog.RootFolder = Environment.SpecialFolder.MyComputer;
				}
				else
				{
					dialog.SelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
				}
				DialogResult result = dialog.ShowDialog();
				if (result == DialogResult.OK)
				{
					_directoryPath = dialog.SelectedPath;
				}
				return result;
			}
		}
	}
}
