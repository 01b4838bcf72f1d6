// Stand-in for a PowerPoint document (Presentation, Slides, Slide, Master, SlideRange and
// ShapeRange of the PowerPoint type library), with the members the importer reads of it.
using System.Collections;

namespace PowerPoint
{
	public interface Presentation
	{
		/// <summary>
		/// The file name, with its extension.
		/// </summary>
		string Name { get; }

		Slides Slides { get; }

		Master SlideMaster { get; }
	}

	/// <summary>
	/// The slides in show order.
	/// </summary>
	public interface Slides : IEnumerable
	{
		int Count { get; }

		/// <summary>
		/// The slide of that id; an unknown id throws.
		/// </summary>
		Slide FindBySlideID(int slideID);

		/// <summary>
		/// The slide at index, counted from 1; an index out of range throws.
		/// </summary>
		Slide Item(int index);
	}

	public interface Slide
	{
		/// <summary>
		/// msoFalse when the slide has a background of its own.
		/// </summary>
		Office.MsoTriState FollowMasterBackground { get; }

		ShapeRange Background { get; }

		Shapes Shapes { get; }

		/// <summary>
		/// The notes page of the slide; its shapes are none when the slide has no notes.
		/// </summary>
		SlideRange NotesPage { get; }
	}

	public interface Master
	{
		/// <summary>
		/// The slide size, in points.
		/// </summary>
		float Width { get; }

		float Height { get; }

		ShapeRange Background { get; }

		Shapes Shapes { get; }
	}

	public interface SlideRange
	{
		Shapes Shapes { get; }
	}

	public interface ShapeRange
	{
		/// <summary>
		/// Writes the picture of the range to pathName in filter's format, scaleWidth by
		/// scaleHeight pixels, or one pixel a point when these are 0.
		/// </summary>
		void Export(string pathName, PpShapeFormat filter, int scaleWidth, int scaleHeight, PpExportMode exportMode);
	}
}
