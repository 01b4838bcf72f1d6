// Stand-in for Syncfusion's ComboBoxAdv: a Windows Forms combo box that also takes the
// initialisation calls the designer code makes on it.
using System.ComponentModel;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
	public class ComboBoxAdv : ComboBox, ISupportInitialize
	{
		void ISupportInitialize.BeginInit()
		{
		}

		void ISupportInitialize.EndInit()
		{
		}
	}
}
