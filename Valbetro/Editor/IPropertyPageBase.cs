/*
 * Declares a property page contract with an owning dialog, UI setup, an apply step and a value-set
 * event.
 */
using System;
using System.Windows.Forms;

namespace Valbetro.Editor
{
	public interface IPropertyPageBase
	{
		IDialogBase PropertyDialog {get;set;}

		void InitializeUI();

		void OnApply(object sender_);

		event PropertyValueSetEventHandler PropertyValueSet;
	}

    public delegate void PropertyValueSetEventHandler(object sender, PropertyValueSetEventArgs args);
}
