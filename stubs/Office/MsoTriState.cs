// Stand-in for Office.MsoTriState of the Office type library: a yes/no value that can also be
// mixed, with the type library's values.
namespace Office
{
	public enum MsoTriState
	{
		msoTriStateToggle = -3,
		msoTriStateMixed = -2,
		msoTrue = -1,
		msoFalse = 0,
		msoCTrue = 1
	}
}
