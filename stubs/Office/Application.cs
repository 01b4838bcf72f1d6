// Stand-in for PowerPoint's application (_Application, Application, ApplicationClass and
// Presentations of the PowerPoint type library): the host program, here a reader of Office Open
// XML presentations (.pptx) that opens them without a window.
namespace PowerPoint
{
	public interface _Application
	{
		Presentations Presentations { get; }

		void Quit();
	}

	public interface Application : _Application
	{
	}

	public interface Presentations
	{
		/// <summary>
		/// Reads the presentation in fileName whole; a file that is missing or is no presentation
		/// throws a COMException, as the host does. Every presentation opens read-only, untitled
		/// and without a window.
		/// </summary>
		Presentation Open(string fileName, Office.MsoTriState readOnly, Office.MsoTriState untitled, Office.MsoTriState withWindow);
	}

	public class ApplicationClass : Application, Presentations
	{
		public Presentations Presentations
		{
			get { return this; }
		}

		public Presentation Open(string fileName, Office.MsoTriState readOnly, Office.MsoTriState untitled, Office.MsoTriState withWindow)
		{
			return Office.OpenXmlPackage.Read("PowerPoint", fileName, delegate(Office.OpenXmlPackage package)
			{
				return new PptxPresentation(package, fileName);
			});
		}

		/// <summary>
		/// Nothing stays open: each presentation was read whole when it was opened.
		/// </summary>
		public void Quit()
		{
		}
	}
}
