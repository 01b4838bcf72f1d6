// Stand-in for PowerPoint.Shape of the PowerPoint type library: a shape on a slide, with the
// members the model and the importer read of it.
namespace PowerPoint
{
	public interface Shape
	{
		string Name { get; }

		Office.MsoShapeType Type { get; }

		/// <summary>
		/// The placeholder's own kind, for a shape of type msoPlaceholder; any other shape throws.
		/// </summary>
		PlaceholderFormat PlaceholderFormat { get; }

		Office.MsoTriState Visible { get; }

		/// <summary>
		/// Position and size on the slide, in points, and the turn in degrees clockwise.
		/// </summary>
		float Left { get; }

		float Top { get; }

		float Width { get; }

		float Height { get; }

		float Rotation { get; }

		/// <summary>
		/// The shapes of a group, placed on the slide.
		/// </summary>
		GroupShapes GroupItems { get; }

		Office.MsoTriState HasTextFrame { get; }

		TextFrame TextFrame { get; }

		FillFormat Fill { get; }

		/// <summary>
		/// What a media shape plays, and the file it plays.
		/// </summary>
		PpMediaType MediaType { get; }

		LinkFormat LinkFormat { get; }

		ActionSettings ActionSettings { get; }

		/// <summary>
		/// Writes the shape's picture to pathName in filter's format: a picture's own image, a
		/// blank one for any other shape, at one pixel a point unless scaleWidth and scaleHeight
		/// say otherwise.
		/// </summary>
		void Export(string pathName, PpShapeFormat filter, int scaleWidth, int scaleHeight, PpExportMode exportMode);
	}
}
