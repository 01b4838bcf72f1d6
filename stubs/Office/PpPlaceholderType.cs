// Stand-in for PowerPoint.PpPlaceholderType of the PowerPoint type library: what a placeholder
// shape holds, with the type library's values.
namespace PowerPoint
{
	public enum PpPlaceholderType
	{
		ppPlaceholderMixed = -2,
		ppPlaceholderTitle = 1,
		ppPlaceholderBody = 2,
		ppPlaceholderCenterTitle = 3,
		ppPlaceholderSubtitle = 4,
		ppPlaceholderVerticalTitle = 5,
		ppPlaceholderVerticalBody = 6,
		ppPlaceholderObject = 7,
		ppPlaceholderChart = 8,
		ppPlaceholderBitmap = 9,
		ppPlaceholderMediaClip = 10,
		ppPlaceholderOrgChart = 11,
		ppPlaceholderTable = 12,
		ppPlaceholderSlideNumber = 13,
		ppPlaceholderHeader = 14,
		ppPlaceholderFooter = 15,
		ppPlaceholderDate = 16
	}
}
