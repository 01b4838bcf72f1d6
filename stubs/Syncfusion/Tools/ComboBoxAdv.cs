// Stand-in for Syncfusion's ComboBoxAdv: a Windows Forms combo box that also takes the
// initialisation calls the designer code makes on it.
using System.ComponentModel;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
	public class ComboBoxAdv : ComboBox, ISupportInitialize
	{
		/// <summary>
		/// An index past the items, as the editor's rich text dialog sets while its lists are
		/// still empty, leaves the selection as it is.
		/// </summary>
		public new int SelectedIndex
		{
			get { return base.SelectedIndex; }
			set
			{
				if (value < Items.Count)
					base.SelectedIndex = value;
			}
		}

		void ISupportInitialize.BeginInit()
		{
		}

		void ISupportInitialize.EndInit()
		{
		}
	}
}
