// Stand-in for Syncfusion's AppStateSerializer and SerializeMode: named state values kept in the XML
// file "<path>.xml", read when first asked for and written by PersistNow.
using System.Collections;
using System.IO;
using System.Xml;

namespace Syncfusion.Runtime.Serialization
{
	public enum SerializeMode
	{
		XMLFile
	}

	/// <summary>
	/// Keeps named string values for components such as the DockingManager. The file holds an
	/// "AppState" element with one "Value" element (attributes Key and Data) per value.
	/// </summary>
	public class AppStateSerializer
	{
		private readonly string _path;
		private Hashtable _values;

		public AppStateSerializer(SerializeMode mode, string path)
		{
			_path = path;
		}

		/// <summary>
		/// The path given, without the ".xml" that the file name adds.
		/// </summary>
		public string SerializationPath
		{
			get { return _path; }
		}

		/// <summary>
		/// The stored value, or null. Reading first loads the file, and throws if it can't be read.
		/// Storing before any read starts a new state, which replaces the file's.
		/// </summary>
		internal string this[string key]
		{
			get
			{
				if (_values == null)
				{
					_values = new Hashtable();
					if (File.Exists(_path + ".xml"))
					{
						XmlDocument document = new XmlDocument();
						document.Load(_path + ".xml");
						foreach (XmlElement value in document.DocumentElement.SelectNodes("Value"))
						{
							_values[value.GetAttribute("Key")] = value.GetAttribute("Data");
						}
					}
				}
				return (string)_values[key];
			}
			set
			{
				if (_values == null)
				{
					_values = new Hashtable();
				}
				_values[key] = value;
			}
		}

		/// <summary>
		/// Writes the values to "&lt;path&gt;.xml", creating its folder if needed. With no value
		/// read or stored, the file already holds the state.
		/// </summary>
		public void PersistNow()
		{
			if (_values == null)
			{
				return;
			}
			string folder = Path.GetDirectoryName(Path.GetFullPath(_path));
			Directory.CreateDirectory(folder);
			XmlDocument document = new XmlDocument();
			document.AppendChild(document.CreateElement("AppState"));
			foreach (DictionaryEntry entry in _values)
			{
				XmlElement value = document.CreateElement("Value");
				value.SetAttribute("Key", (string)entry.Key);
				value.SetAttribute("Data", (string)entry.Value);
				document.DocumentElement.AppendChild(value);
			}
			document.Save(_path + ".xml");
		}
	}
}
