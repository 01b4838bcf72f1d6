// Stand-in for PowerPoint.PlaceholderFormat of the PowerPoint type library: what a placeholder
// shape stands for.
namespace PowerPoint
{
	public interface PlaceholderFormat
	{
		PpPlaceholderType Type { get; }
	}
}
