using System.Windows.Forms;

namespace Valbetro.Editor
{
	/// <summary>
	/// Shown while the Presenter previews the slide; closing it puts the presentation's start
	/// slide back.
	/// </summary>
	public sealed class RunPresenterMsg : System.Windows.Forms.Form
	{
		public RunPresenterMsg()
		{
			DialogLayout.Apply(this, "Preview Slide in Presenter", 360, 110, false);
			DialogLayout.AddLabel(this, "The Presenter is showing the current slide.\nPress OK when you have finished the preview.", 12, 12, 336, 56);
		}
	}
}
