// Stand-in for Crownwood.Magic's WizardDialog: a Windows Forms dialog filled by a WizardControl,
// for subclasses to give pages.
using System.Windows.Forms;
using Crownwood.Magic.Controls;

namespace Crownwood.Magic.Forms
{
	public class WizardDialog : Form
	{
		protected WizardControl wizardControl;

		public WizardDialog()
		{
			wizardControl = new WizardControl();
			wizardControl.Dock = DockStyle.Fill;
			wizardControl.WizardPageEnter += new WizardControl.WizardPageHandler(OnWizardPageEnter);
			Controls.Add(wizardControl);
		}

		/// <summary>
		/// Called each time the wizard turns to a page, before the wizard's WizardPageEnter handlers
		/// that subclasses add.
		/// </summary>
		protected virtual void OnWizardPageEnter(WizardPage wp, WizardControl wc)
		{
		}
	}
}
