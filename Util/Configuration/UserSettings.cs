using System;
using System.Collections;
using System.IO;
using System.Xml;

namespace Util.Configuration
{
	/// <summary>
	/// The user's settings of a program: named values, the recently used files and how many of them
	/// are kept. They are kept in an XML file in the user's application-data folder (under
	/// SubKeyString) and written by Save.
	/// </summary>
	public class UserSettings
	{
		/// <summary>
		/// The folder of the program's user files, under the user's application-data folder.
		/// </summary>
		public static string SubKeyString = "Valbetro Editor";

		private static string _fileName = "ValbetroEditorUserSettings";

		private string _path;
		private Hashtable _values = new Hashtable();
		private ArrayList _recentFiles = new ArrayList();
		private int _maxRecentFiles = 4;

		private UserSettings(string path)
		{
			_path = path;
		}

		private static string UserFolder
		{
			get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), SubKeyString); }
		}

		/// <summary>
		/// The user's settings, or null when the user has none yet.
		/// </summary>
		public static UserSettings GetUserSettings()
		{
			string path = Path.Combine(UserFolder, _fileName + ".xml");
			return File.Exists(path) ? Load(path) : null;
		}

		/// <summary>
		/// The settings installed in folder as the defaults of every user, which become the user's
		/// own; null when the folder holds none.
		/// </summary>
		public static UserSettings UserDefaultSettings(string folder)
		{
			string installed = Path.Combine(folder, _fileName + ".xml");
			if (!File.Exists(installed))
				return null;
			Directory.CreateDirectory(UserFolder);
			string path = Path.Combine(UserFolder, _fileName + ".xml");
			File.Copy(installed, path, true);
			return Load(path);
		}

		/// <summary>
		/// The user's settings file of that name, made with no values when it does not exist yet.
		/// </summary>
		public static UserSettings CreateUserSettingFile(string name)
		{
			_fileName = name;
			string path = Path.Combine(UserFolder, name + ".xml");
			if (File.Exists(path))
				return Load(path);
			UserSettings settings = new UserSettings(path);
			settings.Save();
			return settings;
		}

		/// <summary>
		/// The value of a setting, "" for one never set.
		/// </summary>
		public string this[string key]
		{
			get { return _values.Contains(key) ? (string)_values[key] : ""; }
			set { _values[key] = value; }
		}

		/// <summary>
		/// The recently used files, the latest first.
		/// </summary>
		public string[] RecentFiles
		{
			get { return (string[])_recentFiles.ToArray(typeof(string)); }
		}

		public int MaxRecentFiles
		{
			get { return _maxRecentFiles; }
			set
			{
				_maxRecentFiles = Math.Max(0, value);
				if (_recentFiles.Count > _maxRecentFiles)
					_recentFiles.RemoveRange(_maxRecentFiles, _recentFiles.Count - _maxRecentFiles);
			}
		}

		/// <summary>
		/// Puts file first among the recent files, keeping at most MaxRecentFiles.
		/// </summary>
		public void AddRecentFile(string file)
		{
			RemoveRecentFile(file);
			_recentFiles.Insert(0, file);
			MaxRecentFiles = _maxRecentFiles;
		}

		public void RemoveRecentFile(string file)
		{
			for (int i = _recentFiles.Count - 1; i >= 0; i--)
			{
				if (string.Compare((string)_recentFiles[i], file, true) == 0)
					_recentFiles.RemoveAt(i);
			}
		}

		public void Save()
		{
			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement("UserSettings");
			root.SetAttribute("MaxRecentFiles", _maxRecentFiles.ToString());
			doc.AppendChild(root);
			foreach (DictionaryEntry value in _values)
			{
				XmlElement setting = doc.CreateElement("Setting");
				setting.SetAttribute("Name", (string)value.Key);
				setting.SetAttribute("Value", (string)value.Value);
				root.AppendChild(setting);
			}
			foreach (string file in _recentFiles)
				root.AppendChild(doc.CreateElement("RecentFile")).InnerText = file;
			Directory.CreateDirectory(Path.GetDirectoryName(_path));
			doc.Save(_path);
		}

		private static UserSettings Load(string path)
		{
			UserSettings settings = new UserSettings(path);
			XmlDocument doc = new XmlDocument();
			doc.Load(path);
			XmlElement root = doc.DocumentElement;
			settings._maxRecentFiles = int.Parse(root.GetAttribute("MaxRecentFiles"));
			foreach (XmlElement setting in root.SelectNodes("Setting"))
				settings._values[setting.GetAttribute("Name")] = setting.GetAttribute("Value");
			foreach (XmlElement file in root.SelectNodes("RecentFile"))
				settings._recentFiles.Add(file.InnerText);
			return settings;
		}
	}
}
