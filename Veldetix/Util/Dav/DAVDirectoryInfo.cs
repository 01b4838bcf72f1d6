using System;
using System.IO;
using System.Collections;
using System.Runtime.InteropServices;
using ADODB;

namespace Veldetix.Util.Dav
{
	/// <summary>
	/// Emulates the System.IO.DirectoryInfo class to support WebDAV
	/// </summary>
	public sealed class DAVDirectoryInfo : DAV
	{
		#region Constructors

		public DAVDirectoryInfo(string path, string username, string password) : base(path, username, password)
		{
			// Forcing a trailing '/' lets child names be appended directly when listing.
			if (!_path.EndsWith("/")) _path += "/";
			this._name = this._path;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets a boolean value specifying whether the directory exists
		/// </summary>
		public bool Exists
		{
			get
			{
				bool returnVal = false;
				try
				{
					OpenADORecord(this._adodbRecord, "", "URL=" + _path, ConnectModeEnum.adModeRead, RecordCreateOptionsEnum.adFailIfNotExists, RecordOpenOptionsEnum.adOpenRecordUnspecified, this._username, this._password);
					
					if (this._adodbRecord.Fields["DAV:iscollection"].Value.ToString().Equals("True"))
					{
						returnVal = true;
					}
				}
				catch (COMException e)
				{
					try
					{
						ParseOLEDBError(e, "Error checking for existence of directory: " + FullName);
					}
					catch (DirectoryNotFoundException)
					{
						returnVal = false;
					}
				}
				finally
				{
					if (this._adodbRecord.State != ObjectStateEnum.adStateClosed) this._adodbRecord.Close();
				}
				return returnVal;
			}
		}
		#endregion

		#region Public methods

		/// <summary>
		/// Gets an array of files contained in the current directory
		/// </summary>
		/// <returns>The local files</returns>
		public DAVFileInfo[] GetFiles()
		{
			// After the first listing both files and folders are cached; later changes on the
			// server are not seen by this object.
			if (_readList == true)
			{
				if (_fileList.Count > 0)
				{
					return (DAVFileInfo[])_fileList.ToArray(typeof(DAVFileInfo));
				}
				else
				{
					return (new DAVFileInfo[0]);
				}
			}
			else
			{
				Hashtable props = new Hashtable();
				// The extra namespace is sent with every listing alongside the standard DAV
				// properties.
				props.Add("VALBETRO", new string[] { "lastmodified" });
				DAV[] davFiles = ReadDirectoryContents(props);
				foreach (DAV dav in davFiles)
				{
					if (dav.Fields["DAV:iscollection"].ToString().Equals("False"))
					{
						DAVFileInfo oFile = new DAVFileInfo(dav.FullName, this._username, this._password);
						// The fields come from the listing, so the child object answers cached
						// attribute reads without a server round trip.
						oFile.Fields = dav.Fields;
						this._fileList.Add(oFile);
					}
					else
					{
						DAVDirectoryInfo oDir = new DAVDirectoryInfo(dav.FullName, this._username, this._password);
						oDir.Fields = dav.Fields;
						this._dirList.Add(oDir);
					}
				}
				this._readList = true;
				if (this._fileList.Count > 0)
				{
					return (DAVFileInfo[])_fileList.ToArray(typeof(DAVFileInfo));
				}
				else
				{
					return (new DAVFileInfo[0]);
				}
			}
		}

		/// <summary>
		/// Gets an array of current directory's subdirectories
		/// </summary>
		public DAVDirectoryInfo[] GetDirectories()
		{
			if (_readList == true)
			{
				if (this._dirList.Count > 0)
				{
					return((DAVDirectoryInfo[])this._dirList.ToArray(typeof(DAVDirectoryInfo)));
				}
				else
				{
					return(new DAVDirectoryInfo[0]);
				}
			}
			else
			{
				Hashtable props = new Hashtable();
				props.Add("VALBETRO", new string[] { "lastmodified" });
				DAV[] davFiles = ReadDirectoryContents(props);
				foreach(DAV dav in davFiles)
				{
					if (dav.Fields["DAV:iscollection"].ToString().Equals("True"))
					{
						DAVDirectoryInfo oDir = new DAVDirectoryInfo(dav.FullName, this._username, this._password);
						oDir.Fields = dav.Fields;
						this._dirList.Add(oDir);
					}
					else
					{
						DAVFileInfo oFile = new DAVFileInfo(dav.FullName, this._username, this._password);
						oFile.Fields = dav.Fields;
						this._fileList.Add(oFile);
					}
				}
				this._readList = true;
				if (this._dirList.Count > 0)
				{
					return((DAVDirectoryInfo[])this._dirList.ToArray(typeof(DAVDirectoryInfo)));
				}
				else
				{
					return(new DAVDirectoryInfo[0]);
				}
			}
		}

		/// <summary>
		/// Removes the directory from the WebDAV server
		/// </summary>
		public void Delete()
		{
			try
			{
				OpenADORecord(this._adodbRecord, "", "URL=" + _path, ConnectModeEnum.adModeWrite, RecordCreateOptionsEnum.adFailIfNotExists, RecordOpenOptionsEnum.adOpenRecordUnspecified, this._username, this._password);
				if (!this._adodbRecord.Fields["DAV:iscollection"].Value.ToString().Equals("True"))
				{
					throw new DirectoryNotFoundException("The directory name is invalid."); 
				}

				this._adodbRecord.DeleteRecord("", false);
			}
			catch (COMException e)
			{
				ParseOLEDBError(e, "Error deleting directory: " + FullName); 
			}
			finally
			{
				if (this._adodbRecord.State != ObjectStateEnum.adStateClosed) this._adodbRecord.Close();
			}
		}

		/// <summary>
		/// Creates the directory on the WebDAV server.  Automatically generates parent subdirectories if needed.
		/// </summary>
		public void Create()
		{
			try
			{
				// don't do anything if it already exists
				DAVDirectoryInfo currentDir = new DAVDirectoryInfo(_path, this._username, this._password);
				if (currentDir.Exists) return;
				
				// Calculate from which point we need to create
				string dirPath = _path;
				// Walks up one level at a time until an existing ancestor is found; reaching an
				// empty path means no ancestor exists.
				while (!currentDir.Exists)
				{
					dirPath = DAVPath.StripTerminalDir(dirPath);
					if (dirPath.Length == 0) throw new DirectoryNotFoundException("Could not create path: " + _path);
					currentDir = new DAVDirectoryInfo(dirPath, this._username, this._password);
				}

				// Compare the remaining difference to explicitly create each subsequent directory
				string[] remainDirs = _path.TrimEnd("/".ToCharArray()).Substring(dirPath.Length).Split("/".ToCharArray());
				string createDir = dirPath;
				if (!createDir.EndsWith("/")) createDir += "/";
				foreach (string dir in remainDirs)
				{
					createDir += dir + "/";

					// Each level is created in turn from parent to child, since a folder can only
					// be made inside an existing one.
					OpenADORecord(this._adodbRecord, createDir, "", ConnectModeEnum.adModeReadWrite, RecordCreateOptionsEnum.adCreateCollection, RecordOpenOptionsEnum.adOpenRecordUnspecified, this._username, this._password);
					this._adodbRecord.Close();
				}
			}
			catch (COMException e)
			{
				ParseOLEDBError(e, "Error creating directory: " + FullName); 
			}
			finally
			{
				if (this._adodbRecord.State != ObjectStateEnum.adStateClosed) this._adodbRecord.Close();
			}
		}
		#endregion

		#region Private Fields

		/// <summary>
		/// Indicates whether or not the directory list for the root has been read in yet
		/// </summary>
		private bool _readList = false;

		/// <summary>
		/// The list of directories
		/// </summary>
		private ArrayList _dirList = new ArrayList();

		/// <summary>
		/// The list of files
		/// </summary>
		private ArrayList _fileList = new ArrayList();
		#endregion
	}
}
