// Stand-in for PowerPoint.PpMediaType of the PowerPoint type library: what a media shape plays,
// with the type library's values.
namespace PowerPoint
{
	public enum PpMediaType
	{
		ppMediaTypeOther = 1,
		ppMediaTypeSound = 2,
		ppMediaTypeMovie = 3
	}
}
