// Stand-in for the file reading of the Office host programs: an Office Open XML file (.pptx,
// .xlsx) is a zip of XML parts tied together by relationship parts; PowerPoint and Excel here
// read their documents through this.
using System;
using System.Collections;
using System.IO;
using System.IO.Compression;
using System.Runtime.InteropServices;
using System.Xml;

namespace Office
{
	internal sealed class OpenXmlPackage : IDisposable
	{
		internal const string RelationshipNs = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";

		private ZipArchive _zip;
		private Hashtable _parts = new Hashtable();
		private XmlNamespaceManager _ns = new XmlNamespaceManager(new NameTable());

		private OpenXmlPackage(string path)
		{
			_zip = new ZipArchive(File.OpenRead(path), ZipArchiveMode.Read);
			_ns.AddNamespace("p", "http://schemas.openxmlformats.org/presentationml/2006/main");
			_ns.AddNamespace("a", "http://schemas.openxmlformats.org/drawingml/2006/main");
			_ns.AddNamespace("x", "http://schemas.openxmlformats.org/spreadsheetml/2006/main");
			_ns.AddNamespace("r", RelationshipNs);
			_ns.AddNamespace("rel", "http://schemas.openxmlformats.org/package/2006/relationships");
		}

		/// <summary>
		/// Reads the file at path with read; a file that is missing or that read cannot make out
		/// fails as the host program does, with a COMException.
		/// </summary>
		internal static T Read<T>(string program, string path, Func<OpenXmlPackage, T> read)
		{
			try
			{
				using (OpenXmlPackage package = new OpenXmlPackage(path))
				{
					return read(package);
				}
			}
			catch (Exception e)
			{
				throw new COMException(string.Format("{0} cannot open '{1}': {2}", program, path, e.Message), unchecked((int)0x80004005));
			}
		}

		/// <summary>
		/// The prefixes p (PresentationML), a (DrawingML), x (SpreadsheetML), r and rel.
		/// </summary>
		internal XmlNamespaceManager Ns
		{
			get { return _ns; }
		}

		/// <summary>
		/// The root element of the package's main part, with the part's name; a main part of
		/// another kind than root (as "p:presentation") is another kind of document, which
		/// throws.
		/// </summary>
		internal XmlElement MainPart(string root, out string part)
		{
			part = TargetOfType("", "officeDocument");
			XmlDocument main = part == null ? null : Xml(part);
			XmlElement element = main == null ? null : (XmlElement)main.SelectSingleNode(root, _ns);
			if (element == null)
				throw new InvalidDataException("it holds no " + root.Substring(2) + ".");
			return element;
		}

		/// <summary>
		/// The part of that name, read once; null when there is none.
		/// </summary>
		internal XmlDocument Xml(string part)
		{
			if (!_parts.Contains(part))
			{
				XmlDocument document = null;
				ZipArchiveEntry entry = _zip.GetEntry(part);
				if (entry != null)
				{
					document = new XmlDocument(_ns.NameTable);
					using (Stream stream = entry.Open())
					{
						document.Load(stream);
					}
				}
				_parts[part] = document;
			}
			return (XmlDocument)_parts[part];
		}

		internal byte[] Bytes(string part)
		{
			using (Stream stream = _zip.GetEntry(part).Open())
			using (MemoryStream bytes = new MemoryStream())
			{
				stream.CopyTo(bytes);
				return bytes.ToArray();
			}
		}

		/// <summary>
		/// The relationship of part (of the package itself when part is "") with that id, or null.
		/// </summary>
		internal XmlElement Relationship(string part, string id)
		{
			return (XmlElement)Relationships(part).SelectSingleNode("rel:Relationship[@Id='" + id + "']", _ns);
		}

		/// <summary>
		/// Where the relationship of part with that id leads: the name of a part of the package,
		/// or the outside target as written; null when there is none.
		/// </summary>
		internal string Target(string part, string id)
		{
			return Resolve(part, Relationship(part, id));
		}

		/// <summary>
		/// Where the first relationship of part of that type ("slideLayout", "notesSlide", ...)
		/// leads, or null.
		/// </summary>
		internal string TargetOfType(string part, string type)
		{
			foreach (XmlElement relationship in Relationships(part).SelectNodes("rel:Relationship", _ns))
			{
				if (relationship.GetAttribute("Type").EndsWith("/" + type))
					return Resolve(part, relationship);
			}
			return null;
		}

		private XmlNode Relationships(string part)
		{
			int slash = part.LastIndexOf('/') + 1;
			XmlDocument relationships = Xml(part.Substring(0, slash) + "_rels/" + part.Substring(slash) + ".rels");
			return relationships == null ? (XmlNode)new XmlDocument(_ns.NameTable) : relationships.DocumentElement;
		}

		public void Dispose()
		{
			_zip.Dispose();
		}

		private static string Resolve(string part, XmlElement relationship)
		{
			if (relationship == null)
				return null;
			string target = relationship.GetAttribute("Target");
			if (relationship.GetAttribute("TargetMode") == "External")
				return target;
			string path = target.StartsWith("/") ? target.Substring(1) : part.Substring(0, part.LastIndexOf('/') + 1) + target;
			ArrayList names = new ArrayList();
			foreach (string name in path.Split('/'))
			{
				if (name == "..")
					names.RemoveAt(names.Count - 1);
				else if (name != ".")
					names.Add(name);
			}
			return string.Join("/", (string[])names.ToArray(typeof(string)));
		}
	}
}
