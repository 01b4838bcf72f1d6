// Stand-in for Office.MsoFillType of the Office type library: how a shape is filled, with the
// type library's values.
namespace Office
{
	public enum MsoFillType
	{
		msoFillSolid = 1,
		msoFillPatterned = 2,
		msoFillGradient = 3,
		msoFillBackground = 5,
		msoFillPicture = 6
	}
}
