/*
 * Implements the repository operations over WebDAV. Every remote item is addressed as remoteRoot
 * plus a forward-slash relative path, and each DAV object is given the stored login. Listing walks
 * the remote tree recursively into the shared fileList, then turns it into a table of FileDetails.
 * Copies in either direction carry a file's modification time through a custom DAV property
 * holding UTC text, and deletes move files under a Deleted folder. Long operations reset the
 * shared cancel flag, poll it between items and report progress through FireProgressEvent.
 */
using System;
using System.IO;
using System.Collections;
using System.Globalization;

using Util.Dav;

namespace Valbetro.Synchronization
{
	internal class DAVRepository : Repository
	{

		private const string touchfile = "Users/touchfile";
		internal DAVRepository(string server, Credentials cred) 
		{
			this.server = server;
			this.password = cred.Password;
			accessusername = cred.AccessUsername;
			windowsusername = cred.WindowsUsername;

			if (!this.server.EndsWith("/")) this.server += "/";
			remoteRoot = this.server;

			if(!remoteRoot.EndsWith("/")) remoteRoot += "/";

			fileList = new ArrayList();
		}

		/// <summary>
		/// Returns a recursive listing keyed by lower-cased path relative to the directory, with the
		/// platform's directory separator, or null if cancelled mid-way.
		/// </summary>
		internal override Hashtable DirectoryList(string directory)
		{
			cancel = false;

			directory = DAVPath.ToForwardSlashes(directory);
			string fulldirectory;

			// An empty directory means the repository root. Otherwise the leading slash is dropped
			// and a trailing one added, so /Media becomes Media/ before it is appended to
			// remoteRoot.
			if(!directory.Equals("")) {
				if(!directory.EndsWith("/")) directory += "/";
				if(directory.StartsWith("/")) directory = directory.Remove(0, 1);

				fulldirectory = remoteRoot + directory;
			} else fulldirectory = remoteRoot;

			fileList.Clear();
			PopulateFileList(fulldirectory);

			Hashtable hash = new Hashtable();
			foreach(DAVFileInfo fi in fileList) {
				if(cancel) return null;
						
				FileDetails details = new FileDetails();
				details.Filename = fi.FullName.Remove(0,fulldirectory.Length).Replace('/', Path.DirectorySeparatorChar);
				details.Date = GetLastModifiedTime(fi);
				details.Length = fi.Length;

				// Keys are lower-cased with a fixed culture. Hashtable.Add throws
				// ArgumentException on a duplicate key, so two remote names differing only by case
				// stop the listing with that exception.
				hash.Add(details.Filename.ToLower(UsaCultureInfo), details);
			}
			return hash;
		}

		#region Helper for DirectoryList
		/// <summary>
		/// Works depth-first: it adds the files of this directory, then recurses into each
		/// subdirectory. It returns false once cancel is seen, leaving fileList partly filled.
		/// </summary>
		private bool PopulateFileList(string directory)
		{
			directory = DAVPath.ToForwardSlashes(directory);

			if(!directory.EndsWith("/")) directory += "/";

			DAVDirectoryInfo di = new DAVDirectoryInfo(directory, accessusername, password);

			DAVFileInfo[] fileInfos = di.GetFiles();

			try 
			{
				foreach(DAVFileInfo fi in fileInfos) 
				{
					try 
					{
						fileList.Add(fi);
					} 
					catch (Exception e) 
					{
						throw e;
					}
					if(cancel) return false;
				}
			} 
			catch(FileNotFoundException) 
			{ 
			}

			try 
			{
				DAVDirectoryInfo[] dirInfos = di.GetDirectories();
				foreach(DAVDirectoryInfo diInfo in dirInfos) 
				{
					if(cancel) return false;
					PopulateFileList(diInfo.Name);
				}
			} 
			catch(DirectoryNotFoundException) 
			{	
			}
			return true;
		}
		#endregion

		internal override void DeleteFiles(string[] files)
		{
			cancel = false;

			FireProgressEvent(new Util.Command.ProgressEventArgs(100, 0, "Preparing to delete..." ));

			int i = 0;
			foreach(string f in files)
			{
				i++;
				if(cancel) return;

				string file = DAVPath.ToForwardSlashes(f);

				// Deletion is a move into Deleted/ under the root, keeping the same relative path;
				// the matching folder there is created first when absent.
				DAVDirectoryInfo di = new DAVDirectoryInfo(remoteRoot + "Deleted/" + DAVPath.GetDirectoryName(file), accessusername, password);
				if(!di.Exists) di.Create();
				
				DAVFileInfo fi = new DAVFileInfo(remoteRoot + "Deleted/" + file, accessusername, password);
				if(fi.Exists) fi.Delete();

				fi = new DAVFileInfo(remoteRoot + file, accessusername, password);
				fi.Move(remoteRoot + "Deleted/" + file);

				// Maps the i-th of n items onto 20 to 100 percent after the initial 0: with n = 4
				// it reports 40, 60, 80, then 100.
				int percent = 100 - (int)(((float)(files.Length - i) / (float)files.Length)*80);

				FireProgressEvent(new Util.Command.ProgressEventArgs(100, percent, "Deleting file: " + file ));
			}
			FireProgressEvent(new Util.Command.ProgressEventArgs(100, 100, "Deletion complete..." ));
		}

		internal override bool FileExists(string file)
		{
			file = DAVPath.ToForwardSlashes(file);
			DAVFileInfo fi = new DAVFileInfo(remoteRoot + file, accessusername, password);
			return fi.Exists;
		}

		/// <summary>
		/// Any failure, such as a missing file, yields 0, so a zero result does not tell an empty
		/// file from an absent one.
		/// </summary>
		internal override long GetFileSize(string file)
		{
			file = DAVPath.ToForwardSlashes(file);
			long x = 0;
			try 
			{
				x = new DAVFileInfo(remoteRoot + file, accessusername, password).Length;
			} 
			catch(Exception) 
			{
			}
			return x;
		}

		/// <summary>
		/// Returns false without touching anything when the marker file already exists. Otherwise
		/// it creates the Users folder if needed, then the file.
		/// </summary>
		internal override bool CreateTouchFile()
		{
			if(TouchFileExists()) return false;
			DAVFileInfo d = new DAVFileInfo(remoteRoot + touchfile, accessusername, password);
			string path = DAVPath.ToForwardSlashes( DAVPath.GetDirectoryName(touchfile) );
			DAVDirectoryInfo pd = new DAVDirectoryInfo( remoteRoot + path, accessusername, password);
			if(!pd.Exists) pd.Create();
			d.Create();
			return true;
		}

		internal override bool TouchFileExists()
		{
			DAVFileInfo d = new DAVFileInfo(remoteRoot + touchfile, accessusername, password);
			if(d.Exists) return true;
			return false;
		}

		internal override bool RemoveTouchFile()
		{
			try 
			{
				if(!TouchFileExists()) return false;
				DAVFileInfo d = new DAVFileInfo(remoteRoot + touchfile, accessusername, password);
				d.Delete();
				return true;
			} 
			catch(Exception) 
			{
				return false;
			}
		}

		internal override void RemoveDirectory(string dir)
		{
			dir = DAVPath.ToForwardSlashes(dir);
			DAVDirectoryInfo d = new DAVDirectoryInfo(remoteRoot + dir, accessusername, password);
			d.Delete();
		}

		internal override bool PutFiles(string localRoot, string[] files, FilesMode mode, string sub)
		{
			cancel = false;

			Hashtable hash = new Hashtable();

			FireProgressEvent(new Util.Command.ProgressEventArgs(100, 0, "Copying files..."));

			if(sub.Length > 0) {
				if(!sub.EndsWith("/")) sub += "/";
				if(sub.StartsWith("/")) sub = sub.Remove(0,1);
			}

			int i = 0;
			foreach(string f in files)
			{
				i++;

				if(mode == FilesMode.NO_REPLACE && FileExists(DAVPath.ToForwardSlashes(sub + f))) continue;

				string parentDir = DAVPath.GetDirectoryName(f);
				// hash remembers parent folders already handled, so each remote folder gets one
				// existence check and creation per call.
				if(!hash.Contains(parentDir)) 
				{
					hash.Add(parentDir, "present");
					DAVDirectoryInfo d = new DAVDirectoryInfo(DAVPath.ToForwardSlashes(remoteRoot  + sub + parentDir ), accessusername, password);
					if(!d.Exists) d.Create();
				}

				int percent = 100 - (int)(((float)(files.Length - i) / (float)files.Length)*80);
				FireProgressEvent(new Util.Command.ProgressEventArgs(100, percent, "Copying file: " + f + " From: " + localRoot + " To: " + remoteRoot ));
				DAVFileInfo df = new DAVFileInfo( DAVPath.ToForwardSlashes(remoteRoot + sub + f), accessusername, password);
				df.CopyToRemote(localRoot + f);
				// Stores the local write time as UTC text in the custom property, so
				// GetLastModifiedTime can later convert it back to local time.
				SetLastModifiedTime(df, System.IO.File.GetLastWriteTime(localRoot + f).ToUniversalTime());
				if(cancel) return false;
			}
			return true;
		}

		internal override bool GetFiles(string localRoot, string[] files, FilesMode mode)
		{
			cancel = false;

			FireProgressEvent(new Util.Command.ProgressEventArgs(100, 0, "Copying files..."));

			int i = 0;
			foreach(string f in files)
			{
				i++;
				if(!IsUnderLocalRoot(localRoot, f)) continue;
				if(System.IO.File.Exists(localRoot + f)) 
				{
					if(mode == FilesMode.NO_REPLACE) continue;
					System.IO.FileAttributes attrs = System.IO.File.GetAttributes(localRoot + f);
					// Hidden and ReadOnly are cleared by XOR only when set, so the copy can
					// overwrite the existing file; other attributes are kept.
					if((attrs & System.IO.FileAttributes.Hidden) == System.IO.FileAttributes.Hidden) attrs = attrs ^ System.IO.FileAttributes.Hidden;
					if((attrs & System.IO.FileAttributes.ReadOnly) == System.IO.FileAttributes.ReadOnly) attrs = attrs ^ System.IO.FileAttributes.ReadOnly;
					System.IO.File.SetAttributes(localRoot + f,attrs);
				}

				string dirname = System.IO.Path.GetDirectoryName(f);

				System.IO.DirectoryInfo d = new System.IO.DirectoryInfo(localRoot + dirname);
				if(!d.Exists) d.Create();

				int percent = 100 - (int)(((float)(files.Length - i) / (float)files.Length)*80);
				FireProgressEvent(new Util.Command.ProgressEventArgs(100, percent, "Copying file: " + DAVPath.ToForwardSlashes(f) + " From: " + remoteRoot + " To: " + localRoot ));

				DAVFileInfo df = new DAVFileInfo( DAVPath.ToForwardSlashes(remoteRoot + f), accessusername, password);
				df.CopyToLocal(localRoot + f);

				DateTime date = GetLastModifiedTime(df);
				try {
					System.IO.File.SetLastWriteTime(localRoot + f, date);
				} catch {}

				if(cancel) return false;
			}
			return true;
		}

		/// <summary>
		/// Resolves both paths fully and requires the target to be longer than the root and to
		/// start with it, ignoring case. With root C:\data\, a.txt gives true, ..\x gives C:\x
		/// (false) and an empty file gives the root itself (false).
		/// </summary>
		private static bool IsUnderLocalRoot(string localRoot, string file)
		{
			string root = Path.GetFullPath(localRoot.Length == 0 ? "." : localRoot);
			if(localRoot.Length == 0 && !root.EndsWith(Path.DirectorySeparatorChar.ToString())) root += Path.DirectorySeparatorChar;
			string target = Path.GetFullPath(localRoot + file);
			return target.Length > root.Length && target.StartsWith(root, StringComparison.OrdinalIgnoreCase);
		}

		#region Helper functions for Modified File times
		/// <summary>
		/// Parses the property with the current culture, and ToLocalTime treats a time of
		/// unspecified kind as UTC. If reading or parsing fails, the current UTC time is written
		/// back and the current local time is returned.
		/// </summary>
		private DateTime GetLastModifiedTime(DAVFileInfo f) 
		{
			DateTime t = DateTime.Now;
			try 
			{
				string a = f.GetAttribute("VALBETRO:lastmodified");
				DateTime date = DateTime.Parse(a);
				
				t = date.ToLocalTime();
		
			} 
			catch 
			{
				f.SetAttribute("VALBETRO:lastmodified", DateTime.Now.ToUniversalTime().ToString());
			}
			return t;
		}

		private void SetLastModifiedTime(DAVFileInfo f, DateTime d) 
		{
			f.SetAttribute("VALBETRO:lastmodified", d.ToString());
		}
		#endregion

		/// <summary>
		/// Fixed en-US culture with user overrides off, so lower-cased keys do not depend on the
		/// machine's regional settings.
		/// </summary>
		protected static CultureInfo UsaCultureInfo = new CultureInfo("en-US", false);
	}
}
