// Stand-in for PowerPoint reading and rendering a presentation: the documents of Presentation.cs,
// Shape.cs and ShapeParts.cs over the parts of a .pptx file (presentation, slides, their layouts
// and master, notes slides, pictures). Places and sizes go from EMU to points (12700 EMU a
// point). What the host renders (a shape, a slide background) is written as a blank picture of
// its size; a picture shape is written as its own image.
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Office;

namespace PowerPoint
{
	internal sealed class PptxPresentation : Presentation, Slides
	{
		private string _name;
		private PptxSlide _master;
		private ArrayList _slides = new ArrayList();
		private ArrayList _ids = new ArrayList();

		internal PptxPresentation(OpenXmlPackage package, string path)
		{
			_name = Path.GetFileName(path);
			string part;
			XmlElement root = package.MainPart("p:presentation", out part);
			XmlElement size = (XmlElement)root.SelectSingleNode("p:sldSz", package.Ns);
			SlideSize = new SizeF(PptxShape.Points(size, "cx"), PptxShape.Points(size, "cy"));
			XmlElement master = (XmlElement)root.SelectSingleNode("p:sldMasterIdLst/p:sldMasterId", package.Ns);
			_master = new PptxSlide(this, package, package.Target(part, master.GetAttribute("id", OpenXmlPackage.RelationshipNs)));
			foreach (XmlElement slide in root.SelectNodes("p:sldIdLst/p:sldId", package.Ns))
			{
				_ids.Add(int.Parse(slide.GetAttribute("id")));
				_slides.Add(new PptxSlide(this, package, package.Target(part, slide.GetAttribute("id", OpenXmlPackage.RelationshipNs))));
			}
		}

		/// <summary>
		/// In points.
		/// </summary>
		internal SizeF SlideSize { get; private set; }

		public string Name
		{
			get { return _name; }
		}

		public Slides Slides
		{
			get { return this; }
		}

		public Master SlideMaster
		{
			get { return _master; }
		}

		public int Count
		{
			get { return _slides.Count; }
		}

		public Slide FindBySlideID(int slideID)
		{
			return (Slide)_slides[_ids.IndexOf(slideID)];
		}

		public Slide Item(int index)
		{
			return (Slide)_slides[index - 1];
		}

		public IEnumerator GetEnumerator()
		{
			return _slides.GetEnumerator();
		}

		/// <summary>
		/// "id,index,title" of the slide read from part, as a jump to it is written.
		/// </summary>
		internal string SubAddress(string part)
		{
			for (int i = 0; i < _slides.Count; i++)
			{
				PptxSlide slide = (PptxSlide)_slides[i];
				if (slide.Part == part)
					return string.Format("{0},{1},{2}", _ids[i], i + 1, slide.Title);
			}
			return "";
		}
	}

	/// <summary>
	/// A slide, the slide master or a notes slide.
	/// </summary>
	internal sealed class PptxSlide : Slide, Master, SlideRange, ShapeRange
	{
		private PptxPresentation _presentation;
		private PptxShapes _shapes = new PptxShapes();
		private bool _ownBackground;
		private PptxSlide _notes;

		internal PptxSlide(PptxPresentation presentation, OpenXmlPackage package, string part)
		{
			_presentation = presentation;
			Part = part;
			XmlNode slide = package.Xml(part).DocumentElement.SelectSingleNode("p:cSld", package.Ns);
			_ownBackground = slide.SelectSingleNode("p:bg", package.Ns) != null;
			// A placeholder with no place of its own has that of its layout, else of its master.
			string layout = package.TargetOfType(part, "slideLayout");
			string[] inherited = { layout, layout == null ? package.TargetOfType(part, "notesMaster") : package.TargetOfType(layout, "slideMaster") };
			PptxShape.Read(slide.SelectSingleNode("p:spTree", package.Ns), _shapes, this, package, inherited, new double[] { 0, 1, 0, 1 });
			string notes = package.TargetOfType(part, "notesSlide");
			if (notes != null)
				_notes = new PptxSlide(presentation, package, notes);
		}

		internal string Part { get; private set; }

		internal PptxPresentation Presentation
		{
			get { return _presentation; }
		}

		/// <summary>
		/// The text of the slide's title placeholder, or "".
		/// </summary>
		internal string Title
		{
			get
			{
				foreach (PptxShape shape in _shapes)
				{
					if (shape.IsTitle)
						return shape.Text;
				}
				return "";
			}
		}

		public MsoTriState FollowMasterBackground
		{
			get { return _ownBackground ? MsoTriState.msoFalse : MsoTriState.msoTrue; }
		}

		public ShapeRange Background
		{
			get { return this; }
		}

		public Shapes Shapes
		{
			get { return _shapes; }
		}

		public SlideRange NotesPage
		{
			get { return _notes != null ? (SlideRange)_notes : new PptxShapes(); }
		}

		public float Width
		{
			get { return _presentation.SlideSize.Width; }
		}

		public float Height
		{
			get { return _presentation.SlideSize.Height; }
		}

		public void Export(string pathName, PpShapeFormat filter, int scaleWidth, int scaleHeight, PpExportMode exportMode)
		{
			// The picture is always blank white at the slide size and exportMode is ignored, where
			// PowerPoint renders the slide, or through Background the slide's or master's
			// background, with everything it shows.
			PptxShape.WritePicture(pathName, filter, scaleWidth, scaleHeight, _presentation.SlideSize, null);
		}
	}

	internal sealed class PptxShapes : ArrayList, Shapes, GroupShapes, SlideRange
	{
		public Shapes Shapes
		{
			get { return this; }
		}
	}

	/// <summary>
	/// A shape; it answers for its own parts too (placeholder, text frame and text, fill and its
	/// colour, link, click action and its hyperlink).
	/// </summary>
	internal sealed class PptxShape : Shape, PlaceholderFormat, TextFrame, TextRange, FillFormat, ColorFormat, LinkFormat,
		ActionSettings, ActionSetting, Hyperlink
	{
		private const double EmuPerPoint = 12700;

		private string _name;
		private MsoShapeType _type;
		private bool _isPlaceholder;
		private PpPlaceholderType _placeholder;
		private bool _visible;
		private float _left;
		private float _top;
		private float _width;
		private float _height;
		private float _rotation;
		private PptxShapes _items;
		private string _text;
		private string _rtf;
		private bool _filled;
		private MsoFillType _fillType = MsoFillType.msoFillSolid;
		private int _rgb;
		private float _transparency;
		private PpMediaType _mediaType = PpMediaType.ppMediaTypeOther;
		private string _link;
		private PptxPresentation _presentation;
		private string _jump;
		private byte[] _image;

		/// <summary>
		/// Adds to shapes each shape of tree, placed on the slide through place: { x offset, x
		/// scale, y offset, y scale } from the tree's EMU to the slide's.
		/// </summary>
		internal static void Read(XmlNode tree, PptxShapes shapes, PptxSlide slide, OpenXmlPackage package, string[] inherited, double[] place)
		{
			foreach (XmlNode node in tree.ChildNodes)
			{
				// Only these elements in the p namespace, directly in the tree, are read, so a
				// shape wrapped in mc:AlternateContent is skipped, while PowerPoint shows and
				// lists it.
				if (node.NamespaceURI == package.Ns.LookupNamespace("p") && "|sp|pic|grpSp|graphicFrame|cxnSp|".Contains("|" + node.LocalName + "|"))
					shapes.Add(new PptxShape((XmlElement)node, slide, package, inherited, place));
			}
		}

		private PptxShape(XmlElement element, PptxSlide slide, OpenXmlPackage package, string[] inherited, double[] place)
		{
			XmlNamespaceManager ns = package.Ns;
			_presentation = slide.Presentation;
			XmlElement properties = (XmlElement)element.SelectSingleNode("*[1]/p:cNvPr", ns);
			_name = properties.GetAttribute("name");
			_visible = !On(properties, "hidden");
			XmlElement placeholder = (XmlElement)element.SelectSingleNode("*[1]/p:nvPr/p:ph", ns);
			XmlElement media = (XmlElement)element.SelectSingleNode("*[1]/p:nvPr/a:videoFile|*[1]/p:nvPr/a:quickTimeFile|*[1]/p:nvPr/a:audioFile|*[1]/p:nvPr/a:wavAudioFile", ns);
			switch (element.LocalName)
			{
				case "grpSp":
					_type = MsoShapeType.msoGroup;
					break;
				case "cxnSp":
					_type = MsoShapeType.msoLine;
					break;
				case "graphicFrame":
					string data = ((XmlElement)element.SelectSingleNode("a:graphic/a:graphicData", ns)).GetAttribute("uri");
					// A SmartArt diagram frame falls to msoEmbeddedOLEObject here, where
					// PowerPoint reports msoSmartArt.
					_type = data.EndsWith("/table") ? MsoShapeType.msoTable : data.EndsWith("/chart") ? MsoShapeType.msoChart : MsoShapeType.msoEmbeddedOLEObject;
					break;
				case "pic":
					_type = media != null ? MsoShapeType.msoMedia : MsoShapeType.msoPicture;
					break;
				default:
					_type = element.SelectSingleNode("*[1]/p:cNvSpPr[@txBox='1']", ns) != null ? MsoShapeType.msoTextBox
						: element.SelectSingleNode("p:spPr/a:custGeom", ns) != null ? MsoShapeType.msoFreeform : MsoShapeType.msoAutoShape;
					break;
			}
			if (placeholder != null)
			{
				_type = MsoShapeType.msoPlaceholder;
				_isPlaceholder = true;
				_placeholder = PlaceholderType(placeholder.GetAttribute("type"));
			}

			XmlElement transform = (XmlElement)element.SelectSingleNode("p:spPr/a:xfrm|p:grpSpPr/a:xfrm|p:xfrm", ns);
			if (transform == null && placeholder != null)
				transform = Inherited(placeholder, package, inherited);
			XmlElement offset = transform == null ? null : (XmlElement)transform.SelectSingleNode("a:off", ns);
			XmlElement extent = transform == null ? null : (XmlElement)transform.SelectSingleNode("a:ext", ns);
			_left = (float)((place[0] + Emu(offset, "x") * place[1]) / EmuPerPoint);
			_top = (float)((place[2] + Emu(offset, "y") * place[3]) / EmuPerPoint);
			_width = (float)(Emu(extent, "cx") * place[1] / EmuPerPoint);
			_height = (float)(Emu(extent, "cy") * place[3] / EmuPerPoint);
			_rotation = (float)(Emu(transform, "rot") / 60000);
			if (_type == MsoShapeType.msoGroup)
			{
				// The group's members are placed in its own frame (chOff, chExt), which its place
				// (off, ext) maps onto the slide.
				XmlElement childOffset = (XmlElement)transform.SelectSingleNode("a:chOff", ns);
				XmlElement childExtent = (XmlElement)transform.SelectSingleNode("a:chExt", ns);
				double scaleX = Emu(childExtent, "cx") == 0 ? 1 : Emu(extent, "cx") / Emu(childExtent, "cx");
				double scaleY = Emu(childExtent, "cy") == 0 ? 1 : Emu(extent, "cy") / Emu(childExtent, "cy");
				_items = new PptxShapes();
				Read(element, _items, slide, package, inherited, new double[] {
					place[0] + place[1] * (Emu(offset, "x") - Emu(childOffset, "x") * scaleX), place[1] * scaleX,
					place[2] + place[3] * (Emu(offset, "y") - Emu(childOffset, "y") * scaleY), place[3] * scaleY });
			}

			XmlNode body = element.SelectSingleNode("p:txBody", ns);
			if (body != null)
				ReadText(body, ns);

			// Only a fill written in the shape's own spPr counts, so a fill that comes from the
			// shape's style or from its layout or master leaves Fill not visible here, where
			// PowerPoint applies it.
			XmlElement fill = (XmlElement)element.SelectSingleNode("p:spPr/a:solidFill|p:spPr/a:gradFill|p:spPr/a:blipFill|p:spPr/a:pattFill", ns);
			_filled = fill != null || On(element, "useBgFill");
			if (On(element, "useBgFill"))
				_fillType = MsoFillType.msoFillBackground;
			else if (fill != null && fill.LocalName != "solidFill")
				_fillType = fill.LocalName == "gradFill" ? MsoFillType.msoFillGradient : fill.LocalName == "blipFill" ? MsoFillType.msoFillPicture : MsoFillType.msoFillPatterned;
			// Only an srgbClr colour is read; a scheme, preset or system colour leaves RGB and
			// Transparency at 0, where PowerPoint resolves the colour from the theme.
			XmlElement color = fill == null ? null : (XmlElement)fill.SelectSingleNode("a:srgbClr", ns);
			if (color != null)
			{
				int value = int.Parse(color.GetAttribute("val"), NumberStyles.HexNumber);
				_rgb = (value >> 16) | (value & 0xFF00) | ((value & 0xFF) << 16);
				XmlElement alpha = (XmlElement)color.SelectSingleNode("a:alpha", ns);
				_transparency = alpha == null ? 0 : 1 - (float)(Emu(alpha, "val") / 100000);
			}

			if (media != null)
			{
				_mediaType = media.LocalName.IndexOf("udio") >= 0 ? PpMediaType.ppMediaTypeSound : PpMediaType.ppMediaTypeMovie;
				string id = media.GetAttribute("link", OpenXmlPackage.RelationshipNs);
				_link = package.Target(slide.Part, id.Length != 0 ? id : media.GetAttribute("embed", OpenXmlPackage.RelationshipNs));
				if (_link != null && _link.StartsWith("file:"))
					_link = new Uri(_link).LocalPath;
			}

			XmlElement click = (XmlElement)properties.SelectSingleNode("a:hlinkClick", ns);
			if (click != null && click.GetAttribute("action").StartsWith("ppaction://hlinksldjump"))
				_jump = package.Target(slide.Part, click.GetAttribute("id", OpenXmlPackage.RelationshipNs));

			XmlElement blip = (XmlElement)element.SelectSingleNode("p:blipFill/a:blip[@r:embed]", ns);
			if (blip != null)
				_image = package.Bytes(package.Target(slide.Part, blip.GetAttribute("embed", OpenXmlPackage.RelationshipNs)));
		}

		internal static float Points(XmlElement element, string attribute)
		{
			return (float)(Emu(element, attribute) / EmuPerPoint);
		}

		private static double Emu(XmlElement element, string attribute)
		{
			return element == null || !element.HasAttribute(attribute) ? 0 : double.Parse(element.GetAttribute(attribute), CultureInfo.InvariantCulture);
		}

		private static bool On(XmlElement element, string attribute)
		{
			return element.GetAttribute(attribute) == "1" || element.GetAttribute(attribute) == "true";
		}

		private static PpPlaceholderType PlaceholderType(string type)
		{
			switch (type)
			{
				case "title":
					return PpPlaceholderType.ppPlaceholderTitle;
				case "body":
					return PpPlaceholderType.ppPlaceholderBody;
				case "ctrTitle":
					return PpPlaceholderType.ppPlaceholderCenterTitle;
				case "subTitle":
					return PpPlaceholderType.ppPlaceholderSubtitle;
				case "dt":
					return PpPlaceholderType.ppPlaceholderDate;
				case "ftr":
					return PpPlaceholderType.ppPlaceholderFooter;
				case "hdr":
					return PpPlaceholderType.ppPlaceholderHeader;
				case "sldNum":
					return PpPlaceholderType.ppPlaceholderSlideNumber;
				case "chart":
					return PpPlaceholderType.ppPlaceholderChart;
				case "tbl":
					return PpPlaceholderType.ppPlaceholderTable;
				case "dgm":
					return PpPlaceholderType.ppPlaceholderOrgChart;
				case "media":
					return PpPlaceholderType.ppPlaceholderMediaClip;
				case "pic":
				case "clipArt":
					return PpPlaceholderType.ppPlaceholderBitmap;
				default:
					// "obj", the kind of a placeholder that names none.
					return PpPlaceholderType.ppPlaceholderObject;
			}
		}

		/// <summary>
		/// The place (xfrm) of the placeholder of the first of parts that matches placeholder by
		/// its index, else by its kind, or null.
		/// </summary>
		private static XmlElement Inherited(XmlElement placeholder, OpenXmlPackage package, string[] parts)
		{
			foreach (string part in parts)
			{
				XmlElement sameKind = null;
				foreach (XmlElement other in part == null ? (IEnumerable)new object[0] : package.Xml(part).SelectNodes("//p:sp/*[1]/p:nvPr/p:ph", package.Ns))
				{
					XmlElement transform = (XmlElement)other.SelectSingleNode("../../../p:spPr/a:xfrm", package.Ns);
					if (transform == null)
						continue;
					if (placeholder.HasAttribute("idx") && placeholder.GetAttribute("idx") == other.GetAttribute("idx"))
						return transform;
					if (sameKind == null && Kind(placeholder) == Kind(other))
						sameKind = transform;
				}
				if (sameKind != null)
					return sameKind;
			}
			return null;
		}

		/// <summary>
		/// Title or body for the placeholders a layout's master holds as one.
		/// </summary>
		private static string Kind(XmlElement placeholder)
		{
			string type = placeholder.GetAttribute("type");
			if (type == "ctrTitle")
				return "title";
			return type == "" || type == "obj" || type == "subTitle" ? "body" : type;
		}

		/// <summary>
		/// The text of body, its paragraphs ended by "\r" and its line breaks by "\v", and the
		/// same as RTF with each run's font, size (18 points when it names none), colour, bold,
		/// italic and underline, and each paragraph's alignment.
		/// </summary>
		private void ReadText(XmlNode body, XmlNamespaceManager ns)
		{
			StringBuilder text = new StringBuilder();
			StringBuilder rtf = new StringBuilder();
			ArrayList fonts = new ArrayList(new string[] { "Arial" });
			ArrayList colors = new ArrayList();
			int paragraphs = 0;
			foreach (XmlElement paragraph in body.SelectNodes("a:p", ns))
			{
				if (paragraphs++ > 0)
				{
					text.Append('\r');
					rtf.Append("\\par\r\n");
				}
				XmlElement layout = (XmlElement)paragraph.SelectSingleNode("a:pPr", ns);
				string align = layout == null ? "" : layout.GetAttribute("algn");
				rtf.Append(align == "ctr" ? "\\pard\\qc" : align == "r" ? "\\pard\\qr" : align == "just" ? "\\pard\\qj" : "\\pard");
				foreach (XmlElement run in paragraph.SelectNodes("a:r|a:fld|a:br", ns))
				{
					XmlElement look = (XmlElement)run.SelectSingleNode("a:rPr", ns) ?? run.OwnerDocument.CreateElement("rPr");
					XmlElement typeface = (XmlElement)look.SelectSingleNode("a:latin", ns);
					// A theme font, whose typeface starts with "+", becomes Arial, a run with no
					// sz gets 18 points and a colour not given as srgbClr is left out, where
					// PowerPoint resolves each from the theme and the placeholder, layout and
					// master styles.
					string font = typeface == null || typeface.GetAttribute("typeface").StartsWith("+") ? "Arial" : typeface.GetAttribute("typeface");
					XmlElement color = (XmlElement)look.SelectSingleNode("a:solidFill/a:srgbClr", ns);
					string underline = look.GetAttribute("u");
					rtf.AppendFormat("\\f{0}\\fs{1}\\cf{2}\\b{3}\\i{4}\\ul{5} ", IndexOf(fonts, font),
						look.HasAttribute("sz") ? int.Parse(look.GetAttribute("sz")) / 50 : 36,
						color == null ? 0 : IndexOf(colors, color.GetAttribute("val")) + 1,
						On(look, "b") ? "" : "0", On(look, "i") ? "" : "0", underline == "" || underline == "none" ? "none" : "");
					XmlNode words = run.SelectSingleNode("a:t", ns);
					text.Append(run.LocalName == "br" ? "\v" : words == null ? "" : words.InnerText);
					rtf.Append(run.LocalName == "br" ? "\\line " : words == null ? "" : Escape(words.InnerText));
				}
			}
			StringBuilder head = new StringBuilder("{\\rtf1\\ansi\\deff0{\\fonttbl");
			for (int i = 0; i < fonts.Count; i++)
				head.AppendFormat("{{\\f{0} {1};}}", i, fonts[i]);
			head.Append("}{\\colortbl;");
			foreach (string color in colors)
			{
				int value = int.Parse(color, NumberStyles.HexNumber);
				head.AppendFormat("\\red{0}\\green{1}\\blue{2};", value >> 16, (value >> 8) & 0xFF, value & 0xFF);
			}
			_text = text.ToString();
			_rtf = head.Append("}\r\n").Append(rtf).Append("}").ToString();
		}

		private static int IndexOf(ArrayList list, string item)
		{
			if (!list.Contains(item))
				list.Add(item);
			return list.IndexOf(item);
		}

		private static string Escape(string words)
		{
			StringBuilder escaped = new StringBuilder();
			foreach (char c in words)
			{
				if (c == '\\' || c == '{' || c == '}')
					escaped.Append('\\').Append(c);
				else if (c == '\t')
					escaped.Append("\\tab ");
				else if (c > 127)
					escaped.Append("\\u").Append((short)c).Append('?');
				else
					escaped.Append(c);
			}
			return escaped.ToString();
		}

		/// <summary>
		/// Writes a picture width by height pixels (at one pixel a point of size when these are
		/// 0), white, with image, when there is one, drawn over it all.
		/// </summary>
		internal static void WritePicture(string path, PpShapeFormat format, int width, int height, SizeF size, byte[] image)
		{
			if (width == 0 || height == 0)
			{
				width = (int)Math.Ceiling(size.Width);
				height = (int)Math.Ceiling(size.Height);
			}
			using (Bitmap picture = new Bitmap(Math.Max(1, width), Math.Max(1, height)))
			{
				using (Graphics graphics = Graphics.FromImage(picture))
				{
					graphics.Clear(Color.White);
					if (image != null)
					{
						using (Image own = Image.FromStream(new MemoryStream(image)))
						{
							graphics.DrawImage(own, 0, 0, picture.Width, picture.Height);
						}
					}
				}
				ImageFormat[] formats = { ImageFormat.Gif, ImageFormat.Jpeg, ImageFormat.Png, ImageFormat.Bmp };
				picture.Save(path, formats[(int)format]);
			}
		}

		internal bool IsTitle
		{
			get { return _isPlaceholder && (_placeholder == PpPlaceholderType.ppPlaceholderTitle || _placeholder == PpPlaceholderType.ppPlaceholderCenterTitle); }
		}

		public string Name
		{
			get { return _name; }
		}

		public MsoShapeType Type
		{
			get { return _type; }
		}

		public PlaceholderFormat PlaceholderFormat
		{
			get
			{
				// PowerPoint throws a COMException here rather than an InvalidOperationException.
				if (!_isPlaceholder)
					throw new InvalidOperationException("'" + _name + "' is no placeholder.");
				return this;
			}
		}

		PpPlaceholderType PlaceholderFormat.Type
		{
			get { return _placeholder; }
		}

		public MsoTriState Visible
		{
			get { return _visible ? MsoTriState.msoTrue : MsoTriState.msoFalse; }
		}

		public float Left
		{
			get { return _left; }
		}

		public float Top
		{
			get { return _top; }
		}

		public float Width
		{
			get { return _width; }
		}

		public float Height
		{
			get { return _height; }
		}

		public float Rotation
		{
			get { return _rotation; }
		}

		public GroupShapes GroupItems
		{
			get { return _items; }
		}

		public MsoTriState HasTextFrame
		{
			get { return _text != null ? MsoTriState.msoTrue : MsoTriState.msoFalse; }
		}

		public TextFrame TextFrame
		{
			get { return this; }
		}

		public MsoTriState HasText
		{
			get { return _text != null && _text.Length != 0 ? MsoTriState.msoTrue : MsoTriState.msoFalse; }
		}

		public TextRange TextRange
		{
			get { return this; }
		}

		public string Text
		{
			get { return _text; }
		}

		public void Copy()
		{
			DataObject data = new DataObject();
			data.SetData(DataFormats.Rtf, _rtf);
			data.SetData(DataFormats.Text, _text.Replace("\r", "\r\n"));
			Clipboard.SetDataObject(data, true);
		}

		public FillFormat Fill
		{
			get { return this; }
		}

		MsoTriState FillFormat.Visible
		{
			get { return _filled ? MsoTriState.msoTrue : MsoTriState.msoFalse; }
		}

		MsoFillType FillFormat.Type
		{
			get { return _fillType; }
		}

		public float Transparency
		{
			get { return _transparency; }
		}

		public ColorFormat ForeColor
		{
			get { return this; }
		}

		public int RGB
		{
			get { return _rgb; }
		}

		public PpMediaType MediaType
		{
			get { return _mediaType; }
		}

		public LinkFormat LinkFormat
		{
			get { return this; }
		}

		public string SourceFullName
		{
			get { return _link; }
		}

		public ActionSettings ActionSettings
		{
			get { return this; }
		}

		public ActionSetting Item(PpMouseActivation index)
		{
			// index is ignored, so every activation gives the click setting, where PowerPoint
			// keeps one setting for a mouse click and another for mouse over.
			return this;
		}

		public Hyperlink Hyperlink
		{
			get { return this; }
		}

		public string SubAddress
		{
			// Only a jump to a slide gives a sub-address here; PowerPoint also gives one for other
			// hyperlinks, such as the anchor of a web link.
			get { return _jump == null ? "" : _presentation.SubAddress(_jump); }
		}

		public void Export(string pathName, PpShapeFormat filter, int scaleWidth, int scaleHeight, PpExportMode exportMode)
		{
			// A picture shape gives its own image stretched to the size and any other shape a
			// blank white picture, where PowerPoint renders the shape itself; exportMode is
			// ignored here.
			WritePicture(pathName, filter, scaleWidth, scaleHeight, new SizeF(_width, _height), _image);
		}
	}
}
