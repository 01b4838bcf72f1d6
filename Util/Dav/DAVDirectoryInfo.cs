using System;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;
using ADODB;


namespace Util.Dav
{
	/// <summary>
	/// This is a Wrapper classes for DAV
	/// </summary>
	public sealed class DAVDirectoryInfo:DAV
	{
		private ArrayList _dirList;
		private ArrayList _fileList;
		private bool _readList;
		
		public DAVDirectoryInfo(string path, string username, string password):base(path,username,password)
		{
			_readList=false;
			_dirList=new ArrayList ();
			_fileList=new ArrayList ();
			// A trailing '/' is required because child names are appended straight onto _path.
			if (!_path.EndsWith("/"))
			{
				_path+="/";
			}
			_name=_path;
		}

		public void Create()
		{
			try
			{
				// Uses a fresh instance so the existence check does not touch this object's
				// record.
				DAVDirectoryInfo davInfo=new DAVDirectoryInfo(_path,_username,_password);
				if (!davInfo.Exists)
				{
					//Create folder hierarchy till the first available directory
					string dirPath=_path;
					// Walks up one level at a time until an existing ancestor is found; running
					// out of '/' separators means no ancestor exists.
					while(!davInfo.Exists)
					{
						dirPath=DAVPath.StripTerminalDir(dirPath);
						if (dirPath.Length==0)
						{
							throw new DirectoryNotFoundException ("Could not create path: "+_path);
						}
						davInfo=new DAVDirectoryInfo (dirPath,_username,_password);
					}

					//Create folders for the rest of the folder hierarchy
					//trim terminal / if any
					char[] delims={'/'};
					string[] allDir=(_path.TrimEnd(delims)).Substring(dirPath.Length).Split(delims);
					string tempDir=dirPath;
					if (!tempDir.EndsWith("/")) tempDir=tempDir+"/";
					foreach (string dir in allDir)
					{
						tempDir=tempDir+dir+"/";
						OpenADORecord(_adodbRecord,tempDir,"",ConnectModeEnum.adModeReadWrite,
							RecordCreateOptionsEnum.adCreateCollection,
							RecordOpenOptionsEnum.adOpenRecordUnspecified,_username,_password);
						_adodbRecord.Close();
					}
				}
				//else folder exists. Do nothing
			}
			catch (COMException e)
			{DAV.ParseOLEDBError (e, "Error creating directory: "+FullName);}
			finally
			{
				if (_adodbRecord.State!=ObjectStateEnum.adStateClosed)
					_adodbRecord.Close ();
			}
		}//End CreateDAVDir

		public void Delete()
		{
			try
			{
				// An empty source with "URL=" in the connection argument opens the record directly
				// by URL.
				OpenADORecord(_adodbRecord,"","URL="+_path,ConnectModeEnum.adModeWrite,
					RecordCreateOptionsEnum.adFailIfNotExists,RecordOpenOptionsEnum.adOpenRecordUnspecified,_username,_password);
				//Raise error if the path is not a folder
				if (!_adodbRecord.Fields["DAV:iscollection"].Value.ToString().Equals("True"))
				{
					// This is not a COMException, so it passes the catch below unchanged.
					throw new DirectoryNotFoundException ("The directory name is invalid.");
				}
				_adodbRecord.DeleteRecord("",false);
			}
			catch (COMException e)
			{DAV.ParseOLEDBError (e, "Error deleting directory: "+FullName);}
			finally
			{
				if (_adodbRecord.State!=ObjectStateEnum.adStateClosed)
					_adodbRecord.Close ();
			}

		}//End DeleteDAVDir		

		/// <summary>
		/// The first call to GetDirectories or GetFiles reads both lists; later calls return the
		/// cached lists, never refetching from the server.
		/// </summary>
		public DAVDirectoryInfo[] GetDirectories()
		{
			//If directory contents cached
			if (_readList)
			{
				//And directoryList is not empty
				if (_dirList.Count>0)
					return (DAVDirectoryInfo[])_dirList.ToArray(typeof(DAVDirectoryInfo));
				else
					return new DAVDirectoryInfo [0];
			}

			//Prepare content properties to fetch
			Hashtable propertiesHashTable=new Hashtable ();
			string[] otherProps=new string[]{"lastmodified"};
			propertiesHashTable.Add("VALBETRO",otherProps);

			//Read Dir contents as DAV Entities
			DAV[] davEntities=ReadDirectoryContents(propertiesHashTable);

			//Extract Dir properties
			foreach (DAV davInfo in davEntities)
			{
				// The "True"/"False" strings come from ReadDirectoryContents, which always sets
				// this field.
				if (davInfo.Fields["DAV:iscollection"].ToString().Equals("True"))
				{
					//Create new DAVDirInfo object and fill its properties collection
					DAVDirectoryInfo dirInfo=new DAVDirectoryInfo (davInfo.FullName,_username,_password);
					// The fetched property table is shared, not copied, with the new object.
					dirInfo.Fields=davInfo.Fields;
					//Add the DirInfoObject to the _dirList
					_dirList.Add(dirInfo);
				}
				else
				{
					//Create new DAVFileInfo object and fill its properties collection
					DAVFileInfo fileInfo=new DAVFileInfo (davInfo.FullName,_username,_password);
					fileInfo.Fields=davInfo.Fields;
					//Add the FileInfoObject to the _fileList
					_fileList.Add(fileInfo);
				}
			}

			//Set browse complete flag value
			_readList=true;

			//Return DAVDirInfo array instead of ArrayList
			if (_dirList.Count>0)
				return (DAVDirectoryInfo[])_dirList.ToArray(typeof(DAVDirectoryInfo));
			else
				return new DAVDirectoryInfo [0];

		}//End GetDirectories

		public DAVFileInfo[] GetFiles()
		{
			//if directory contents cached
			if (_readList)
			{
				//And fileList is not empty
				if (_fileList.Count>0)
					return (DAVFileInfo[])_fileList.ToArray(typeof(DAVFileInfo));
				else
					return new DAVFileInfo [0];
			}

			//Prepare content properties to fetch
			Hashtable propertiesHashTable=new Hashtable ();
			string[] otherProps=new string[]{"lastmodified"};
			propertiesHashTable.Add("VALBETRO",otherProps);

			//Read Dir contents as DAV Entities
			DAV[] davEntities=ReadDirectoryContents(propertiesHashTable);

			//Extract Dir properties
			foreach (DAV davInfo in davEntities)
			{
				if (davInfo.Fields["DAV:iscollection"].ToString().Equals("False"))
				{
					//Create new DAVFileInfo object and fill its properties collection
					DAVFileInfo fileInfo=new DAVFileInfo (davInfo.FullName,_username,_password);
					fileInfo.Fields=davInfo.Fields;
					//Add the FileInfoObject to the _fileList
					_fileList.Add(fileInfo);
				}
				else
				{
					//Create new DAVDirInfo object and fill its properties collection
					DAVDirectoryInfo dirInfo=new DAVDirectoryInfo (davInfo.FullName,_username,_password);
					dirInfo.Fields=davInfo.Fields;
					//Add the DirInfoObject to the _dirList
					_dirList.Add(dirInfo);
				}
			}

			//Set browse complete flag value
			_readList=true;

			//Return DAVFileInfo array instead of ArrayList
			if (_fileList.Count>0)
				return (DAVFileInfo[])_fileList.ToArray(typeof(DAVFileInfo));
			else
				return new DAVFileInfo [0];

		}//End GetFiles

		/// <summary>
		/// A missing path, or a path naming a file, reads as false; other server errors propagate
		/// as mapped exceptions.
		/// </summary>
		public bool Exists
		{
			get
			{
				bool dirExists=false;
				try
				{
					OpenADORecord(_adodbRecord,"","URL="+_path,ConnectModeEnum.adModeRead,
						RecordCreateOptionsEnum.adFailIfNotExists,RecordOpenOptionsEnum.adOpenRecordUnspecified,_username,_password);
					//Return false if the path is not a folder
					if (!_adodbRecord.Fields["DAV:iscollection"].Value.ToString().Equals("True"))
					{	return dirExists;
					}
					dirExists=true;
				}
				catch (COMException e)
				{
					try {DAV.ParseOLEDBError (e, "Error checking for existence of directory: "+FullName);}
					//Directory does not exist  (Return false if not a correct directory name)
					catch (DirectoryNotFoundException) {return false;}
				}
				finally
				{
					if (_adodbRecord.State!=ObjectStateEnum.adStateClosed)
						_adodbRecord.Close ();
				}
				return dirExists;
			}
		}


	}
}
