// Stand-in for PowerPoint.PpExportMode of the PowerPoint type library: how an export is scaled.
namespace PowerPoint
{
	public enum PpExportMode
	{
		ppScaleToFit = 3
	}
}
