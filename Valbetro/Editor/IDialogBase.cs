namespace Valbetro.Editor
{
	/// <summary>
	/// The dialog that holds a property page (IPropertyPageBase.PropertyDialog).
	/// </summary>
	public interface IDialogBase
	{
	}
}
