// Stand-in for Crownwood.Magic's WizardPage: one page of a WizardControl, a Windows Forms panel
// holding the page's controls.
using System;
using System.Windows.Forms;

namespace Crownwood.Magic.Controls
{
	public class WizardPage : Panel
	{
		public string CaptionTitle { get; set; }

		/// <summary>
		/// The line shown under the wizard's title while this page is shown.
		/// </summary>
		public string SubTitle { get; set; }

		/// <summary>
		/// The page's title: its caption.
		/// </summary>
		public string Title
		{
			get { return CaptionTitle; }
		}

		/// <summary>
		/// A full page takes the wizard's title area as well.
		/// </summary>
		public bool FullPage { get; set; }

		/// <summary>
		/// Whether the page is the one shown.
		/// </summary>
		public bool Selected { get; set; }

		/// <summary>
		/// Raises Enter when the wizard turns to the page.
		/// </summary>
		internal void RaiseEnter()
		{
			OnEnter(EventArgs.Empty);
		}
	}
}
