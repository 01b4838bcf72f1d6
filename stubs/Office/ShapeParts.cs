// Stand-in for the parts of a PowerPoint shape in the PowerPoint type library (Shapes,
// GroupShapes, TextFrame, TextRange, Font, FillFormat, ColorFormat, LinkFormat, ActionSettings,
// ActionSetting, Hyperlink), with the members the importer reads of them.
using System.Collections;

namespace PowerPoint
{
	public interface Shapes : IEnumerable
	{
		int Count { get; }
	}

	public interface GroupShapes : IEnumerable
	{
		int Count { get; }
	}

	public interface TextFrame
	{
		Office.MsoTriState HasText { get; }

		TextRange TextRange { get; }
	}

	public interface TextRange
	{
		/// <summary>
		/// The text, its paragraphs ended by "\r".
		/// </summary>
		string Text { get; }

		/// <summary>
		/// Puts the text on the clipboard, formatted (RTF) and plain.
		/// </summary>
		void Copy();
	}

	public interface Font
	{
		Office.MsoTriState Bold { get; }

		Office.MsoTriState Italic { get; }

		Office.MsoTriState Underline { get; }

		float Size { get; }

		string Name { get; }
	}

	public interface FillFormat
	{
		Office.MsoTriState Visible { get; }

		Office.MsoFillType Type { get; }

		/// <summary>
		/// From 0 (opaque) to 1 (clear).
		/// </summary>
		float Transparency { get; }

		ColorFormat ForeColor { get; }
	}

	public interface ColorFormat
	{
		/// <summary>
		/// Red in the low byte, then green, then blue.
		/// </summary>
		int RGB { get; }
	}

	public interface LinkFormat
	{
		/// <summary>
		/// The file a media shape plays.
		/// </summary>
		string SourceFullName { get; }
	}

	public interface ActionSettings
	{
		ActionSetting Item(PpMouseActivation index);
	}

	public interface ActionSetting
	{
		Hyperlink Hyperlink { get; }
	}

	public interface Hyperlink
	{
		/// <summary>
		/// For a jump to a slide, "id,index,title" of that slide; else "".
		/// </summary>
		string SubAddress { get; }
	}
}
