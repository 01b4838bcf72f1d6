// Stand-in for PowerPoint.Shape of the PowerPoint type library: a shape on a slide, with the
// members the model reads of it.
namespace PowerPoint
{
	public interface Shape
	{
		Office.MsoShapeType Type { get; }

		/// <summary>
		/// The placeholder's own kind, for a shape of type msoPlaceholder.
		/// </summary>
		PlaceholderFormat PlaceholderFormat { get; }
	}
}
