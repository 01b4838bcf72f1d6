// Stand-in for PowerPoint.PpShapeFormat of the PowerPoint type library: the picture format of an
// export.
namespace PowerPoint
{
	public enum PpShapeFormat
	{
		ppShapeFormatGIF = 0,
		ppShapeFormatJPG = 1,
		ppShapeFormatPNG = 2,
		ppShapeFormatBMP = 3
	}
}
