using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Windows.Forms;
using Util.Command;

namespace Valbetro.Synchronization
{
	/// <summary>
	/// Performs synchronization between a designated local directory and the "Repository"
	/// </summary>
	public class Synchronizer
	{
		/// <summary>
		/// Event handler for Progress events.  This will get called for progress notifications during long operations.
		/// </summary>
		public delegate void OnProgressHandler ( ProgressEventArgs e );

		/// <summary>
		/// Accessor (property) methods for retrieving the value of LocalRoot
		/// </summary>
		public string LocalRoot
		{
			get
			{
				return localRoot;
			}
		}

		/// <summary>
		/// Accessor (property) methods for retrieving and setting the value of DeltaThreshold
		/// </summary>
		public int DeltaThreshold
		{
			set
			{
				deltaThreshold = value;
			}
			get
			{
				return deltaThreshold;
			}
		}
	
		/// <summary>
		/// Accessor (property) methods for retrieving the value of Username
		/// </summary>
		public string Username
		{
			get
			{
				return username;
			}
		}

		/// <summary>
		/// Progress.  This is fired during long operations to report progress.
		/// </summary>
		public event OnProgressHandler OnProgress;

		/// <summary>
		/// Accessor (property) methods for retrieving and setting the AcquiredLock flag
		/// </summary>
		public bool AcquiredLock
		{
			set
			{
				_acquiredLock = value;
			}
			get
			{
				return _acquiredLock;
			}
		}

		/// <summary>
		/// Accessor (property) methods for retrieving and setting the cancel flag
		/// </summary>
		public bool Cancel
		{
			set
			{
				cancel = true;			// Always set to true, whatever value is assigned
				// The flag is passed to the repository so a transfer already in progress can also
				// stop.
				rep.Cancel = true;
			}
			get
			{
				return cancel;
			}
		}

		/// <summary>
		/// Creates a new synchronizer for the given repository and local directory.
		/// </summary>
		/// <param name="server">The network path to the repository files or file on the web server</param>
		/// <param name="localRoot">The root directory of the project on the CD (e.g. &lt;DRIVE&gt;:\Valbetro\Company)</param>
		/// <param name="cred">The user credintials.</param>
		public Synchronizer ( string server, string localRoot, Credentials cred, string GUID )
		{
			rep = Repository.CreateRepository ( server, cred );
			// Repository progress is forwarded through the same event, so subscribers see both
			// kinds of notification.
			rep.OnProgress += new Repository.OnProgressHandler ( FireProgressEvent );
			this.localRoot = localRoot;
			// The trailing separator is required. LocalDirectoryList strips localRoot.Length
			// characters to get relative paths, and the session file paths are built by plain
			// concatenation.
			if ( !this.localRoot.EndsWith ( Path.DirectorySeparatorChar.ToString () ) )
			{
				this.localRoot += Path.DirectorySeparatorChar;
			}
			fileList = new ArrayList ();
			username = rep.WindowsUsername;
			this.GUID = GUID;
		}

		/// <summary>
		/// Updates the repository files with files in the local directory
		/// </summary>
		public bool UpdateRemoteFiles ()
		{
			FileDif[] fd = GetDifferentialList(null,null);
			if ( fd == null )
				return false;
			return UpdateRemoteFiles(fd);
		}

		public bool CreateTouchFile()
		{
			// The lock is recorded only when creation succeeds. RemoveTouchFile relies on this
			// flag.
			bool success = rep.CreateTouchFile();

			if (success)
				this.AcquiredLock = true;

			return success;
		}

		public bool RemoveTouchFile()
		{
			// Only a lock file this instance created is removed. Otherwise false is returned
			// without touching the repository.
			if (!this.AcquiredLock)
				return false;

			return rep.RemoveTouchFile();
		}

		public bool TouchFileExists()
		{
			return rep.TouchFileExists();
		}

		/// <summary>
		/// Updates the repository with the given file differential list
		/// </summary>
		public bool UpdateRemoteFiles ( FileDif[] difList )
		{
			// Cancel is reset on entry, so a Cancel set before this call has no effect on it.
			cancel = false;
			ArrayList newRemoteFiles = new ArrayList ();
			
			if ( cancel == true)
				return false;

			FireProgressEvent ( new ProgressEventArgs ( 100, 20, "Updating remote files" ) );

			foreach ( FileDif fd in difList )
			{
				if ( cancel == true)
					return false;

				if ( fd.Status==FileDif.DifStatus.NEWER_LOCAL || fd.Status==FileDif.DifStatus.ONLY_LOCAL )
				{
					newRemoteFiles.Add ( fd.LocalFile );
				}
			}
			// Uploads run before remote deletions. A cancel between the two steps leaves new files
			// uploaded and obsolete ones still present.
			rep.PutFiles ( localRoot, ( string[] )newRemoteFiles.ToArray ( typeof ( string ) ), Repository.FilesMode.REPLACE );

			if ( cancel == true)
				return false;

			FireProgressEvent ( new ProgressEventArgs ( 100, 60, "Deleting obsolete remote files" ) );

			newRemoteFiles.Clear ();
			foreach ( FileDif fd in difList )
			{
				// The same ONLY_REP entries that UpdateLocalFiles would download are deleted here.
				// The two update methods must not be run on one list expecting both effects.
				if ( fd.Status==FileDif.DifStatus.ONLY_REP )
				{
					newRemoteFiles.Add ( fd.RemoteFile );
				}

				if ( cancel == true)
					return false;
			}

			if ( cancel == true)
				return false;

			rep.DeleteFiles ( ( string[] )newRemoteFiles.ToArray ( typeof ( string ) ) );
			
			if ( cancel == true)
				return false;

			FireProgressEvent ( new ProgressEventArgs ( 100, 100, "Remote file update complete" ) );

			return true;
		}

		/// <summary>
		/// Updates the contents of the local directory with the repository files
		/// </summary>
		public bool UpdateLocalFiles ()
		{
			FileDif[] fd = GetDifferentialList(null,null);
			if ( fd == null )
				return false;
			return UpdateLocalFiles(fd);
		}

		/// <summary>
		/// Updates the contents of the local directory with the repository files
		/// </summary>
		/// <param name="difList">The pre-calculated FileDifferential list.</param>
		public bool UpdateLocalFiles ( FileDif[] difList )
		{
			cancel = false;

			ArrayList newLocalFiles = new ArrayList ();

			FireProgressEvent ( new ProgressEventArgs ( 100, 10, "Determining changed files" ) );

			FireProgressEvent ( new ProgressEventArgs ( 100, 50, "Updating local files" ) );
			foreach ( FileDif fd in difList )
			{
				if ( cancel == true)
					return false;

				// Only NEWER_REP and ONLY_REP are fetched. ONLY_LOCAL files are left in place, not
				// deleted locally.
				if ( fd.Status==FileDif.DifStatus.NEWER_REP || fd.Status==FileDif.DifStatus.ONLY_REP )
				{
					newLocalFiles.Add ( fd.RemoteFile );
				}
			}

			if ( cancel == true)
				return false;

			rep.GetFiles ( localRoot, ( string[] )newLocalFiles.ToArray ( typeof ( string ) ), Repository.FilesMode.REPLACE );
			
			if ( cancel == true)
				return false;

			FireProgressEvent ( new ProgressEventArgs ( 100, 100, "Local file update complete" ) );

			return true;
		}

		/// <summary>
		/// Ensures the directory for preserved session files exists
		/// </summary>
		public bool BackupSessionFiles ()
		{
			cancel = false; // Reset cancel.

			if ( !Directory.Exists ( localRoot + "Preserved") )
			{
				// CreateDirectory also succeeds when the directory exists. The check only avoids
				// the call.
				Directory.CreateDirectory ( localRoot + "Preserved" );
			}
			return true;
		}

		/// <summary>
		/// Restores the presentations file created during the previous session
		/// </summary>
		public bool RestoreSessionFiles ()
		{
			cancel = false;

			try
			{
				// Copying with overwrite replaces the current databases with the preserved copies.
				// A missing backup is ignored, but other IO errors propagate to the caller.
				File.Copy ( Path.Combine ( localRoot, "Preserved", "Presentations.mdb" ), localRoot + "Presentations.mdb", true );
			}
			catch ( FileNotFoundException )
			{
				// Chomp... This can occur legitimately if the user simply 
				// reinserted an orninal disk after ejecting the CD
			}
			
			try
			{
				File.Copy ( Path.Combine ( localRoot, "Preserved", "Session.mdb" ), localRoot + "Session.mdb", true );
			}
			catch ( FileNotFoundException )
			{
				// Chomp... This can occur legitimately if the user simply 
				// reinserted an orninal disk after ejecting the CD
			}

			return true;
		}

		////////////////////////////////////////////////////////////////////
		// Statics

		/// <summary>
		/// Calculates the number of bytes to transfer given a file differential list
		/// </summary>
		/// <param name="fd">the list of file differences</param>
		/// <param name="upload">Outputs the number of bytes to transfer local to repository</param>
		/// <param name="download">Outputs the number of bytes to transfer repository to local</param>
		public static void CalculateTransferBytes ( FileDif[] fd, out long upload, out long download ) 
		{
			upload = 0;
			download = 0;

			foreach ( FileDif fdChangeItem in fd )
			{
				if ( (fdChangeItem.Status == FileDif.DifStatus.NEWER_LOCAL ) 
						|| ( fdChangeItem.Status == FileDif.DifStatus.ONLY_LOCAL ) )
				{
					try
					{
						// Sums use long. For example, two uploads of 1,000 and 2,500 bytes give
						// upload = 3,500. Entries with other statuses add nothing.
						upload += fdChangeItem.LocalSize;
					}
					catch ( Exception )
					{
						// chomp... Probably just a never-created null file
					}
				}
				if ( (fdChangeItem.Status == FileDif.DifStatus.NEWER_REP ) 
						|| ( fdChangeItem.Status == FileDif.DifStatus.ONLY_REP ) )
				{
					try
					{
						// ONLY_LOCAL entries carry RemoteSize 0 and ONLY_REP entries carry
						// LocalSize 0, so each file counts once, in one direction.
						download += fdChangeItem.RemoteSize;
					}
					catch ( Exception )
					{
						// chomp... Probably just a never-created null file
					}
				}
			} // end: foreach fdChangeItem
		} // end: CalculateTransferBytes


		/// <summary>
		/// Reports repository access; currently always succeeds
		/// </summary>
		/// <returns>true on success</returns>
		public bool RecordRepositoryAccess ()
		{
			return true;
		}

		/// <summary>
		/// Uploads the user files
		/// </summary>
		public bool UploadUserFiles ()
		{
			cancel = false;

			ArrayList fileList = new ArrayList ();
			// The user's files are the databases of the presenter's session.
			fileList.Add ( "Session.mdb" );
			fileList.Add ( "Presentations.mdb" );

			// The target folder takes the form Users\<Username>-{<GUID>} under the repository
			// root.
			string relativeRemotePath = Path.Combine ( "Users", Username + @"-{" + GUID + @"}" );
			return rep.PutFiles ( localRoot, ( string[] )fileList.ToArray ( typeof ( string ) ), Repository.FilesMode.REPLACE, relativeRemotePath );
		}

		/// <summary>
		/// Maximum difference in seconds between file dates for files to count as identical
		/// </summary>
		private int deltaThreshold = 60;

		/// <summary>
		/// Local version of the username
		/// </summary>
		private string username = "DefaultUser";

		/// <summary>
		/// The repository instance.
		/// </summary>
		private Repository rep;

		/// <summary>
		/// Stores the local root directory on the CD
		/// </summary>
		private string localRoot;

		/// <summary>
		/// Set to true when a cancel is in progress.  This is 
		/// only used internally by the uploading functions
		/// </summary>
		private bool cancel = false;

		/// <summary>
		/// Stores the presentation GUID that has attached itself to this synchronizer object
		/// </summary>
		private string GUID;

		/// <summary>
		/// Stores the list off files in a directory while recursion is occuring
		/// </summary>
		private ArrayList fileList;

		private bool _acquiredLock = false;

		/// <summary>
		/// Compares the remote and local directory file lists to determine which
		/// files need to be updated (and which direction they need to travel)
		/// </summary>
		public FileDif[] GetDifferentialList ( string[] localExclude, string[] remoteExclude )
		{
			// Progress arguments are a total of 100 and the current value. This method reports 10
			// to 30, and the update methods report their own 10 to 100 scale.
			FireProgressEvent ( new ProgressEventArgs ( 100, 10, "Reading remote file list" ) );

			// Note the filenames are always saved as lower case to ensure case sensitivity
			//   is not an issue
			Hashtable remoteFileList = rep.DirectoryList ();

			FireProgressEvent ( new ProgressEventArgs ( 100, 20, "Reading local file list" ) );

			Hashtable localFileList = LocalDirectoryList ();

			Hashtable allFilesList = new Hashtable ();

			FireProgressEvent ( new ProgressEventArgs ( 100, 30, "Determining required file updates" ) );

			// Populate the new list of files
			foreach ( DictionaryEntry deRemote in remoteFileList )
			{
				if ( cancel == true)
					return null;

				// Keys are lower-cased with a fixed culture, and LocalDirectoryList does the same.
				// A file whose name differs only in case on the two sides therefore pairs up as
				// one entry.
				string remotePath = ( ( string )deRemote.Key ).ToLower ( UsaCultureInfo );
				if ( FileIsExcluded ( remotePath, remoteExclude ) == false )
				{
					
					// If the file exists in the local file list, then the file exists
					// in both places and we need to determine which is most recent and
					// then record that to the new hashtable
					if ( localFileList.Contains ( remotePath ) )
					{
						// Get the information structures for both copies of the file
						FileDetails fiLocal = ( FileDetails )localFileList[remotePath];
						FileDetails fiRemote = ( FileDetails )deRemote.Value;

						// Get the date difference between the two files.  If it is within the
						// delta threshold, we'll consider the files identical
						FileDif fdDif = new FileDif ();
						fdDif.LocalFile = fiLocal.Filename;
						fdDif.RemoteFile = fiRemote.Filename;
						fdDif.LocalSize = fiLocal.Length;
						fdDif.RemoteSize = fiRemote.Length;
						TimeSpan ts = fiRemote.Date.Subtract ( fiLocal.Date );
						// The cast truncates before comparing, so only a gap of a full second
						// beyond the threshold counts. With the default of 60, a gap of 30 or 60.9
						// seconds is treated as IDENTICAL, while 61 seconds picks a direction.
						if ( ( int )Math.Abs ( ts.TotalSeconds ) > deltaThreshold )
						{
							// Positive means the repository copy has the later date, so it is
							// downloaded. Zero or negative means the local copy is uploaded.
							if ( ts.TotalSeconds > 0 )
							{
								fdDif.Status = FileDif.DifStatus.NEWER_REP;
							}
							else
							{
								fdDif.Status = FileDif.DifStatus.NEWER_LOCAL;
							}
						}
						else
						{
							fdDif.Status = FileDif.DifStatus.IDENTICAL;
						}
						// Hashtable.Add throws ArgumentException on a duplicate key. Two remote
						// names that lower-case to the same path would stop the comparison here.
						allFilesList.Add ( remotePath, fdDif );
					}
					else 
					// Otherwise, the file needs to be added to the local directory
					{
						FileDif fdDif = new FileDif ();
						fdDif.LocalFile = null;
						fdDif.RemoteFile = ( ( FileDetails )deRemote.Value ).Filename;
						fdDif.LocalSize = 0;
						fdDif.RemoteSize = ( ( FileDetails )deRemote.Value ).Length;
						fdDif.Status = FileDif.DifStatus.ONLY_REP;
						allFilesList.Add ( remotePath, fdDif );
					}
				}
			}

			foreach ( DictionaryEntry deLocal in localFileList )
			{
				if ( cancel == true)
					return null;

				string localPath = ( ( string )deLocal.Key ).ToLower ( UsaCultureInfo );
				// Paths already recorded by the remote pass are skipped, so a file present on both
				// sides appears only once. Only the remaining local files become ONLY_LOCAL.
				if ( ( FileIsExcluded ( localPath, localExclude ) == false ) && ( allFilesList.Contains ( localPath ) == false ) )
				{
					FileDif fdDif = new FileDif ();
					fdDif.LocalFile = ( ( FileDetails )deLocal.Value ).Filename;
					fdDif.RemoteFile = null;
					fdDif.LocalSize = ( ( FileDetails )deLocal.Value ).Length;
					fdDif.RemoteSize = 0;
					fdDif.Status = FileDif.DifStatus.ONLY_LOCAL;
					allFilesList.Add ( localPath, fdDif );
				}
			}

			FileDif[] difList = new FileDif[allFilesList.Count];
			int currentIndex = 0;
			foreach ( DictionaryEntry de in allFilesList )
			{
				if ( cancel == true)
					return null;

				FileDif fd = new FileDif ();
				fd = ( FileDif )de.Value;
				difList[currentIndex++] = fd;
			}
			// Sort all files
			Array.Sort ( difList );
			return difList;
		}

		/// <summary>
		/// Determines if a given file is in the exclusion list
		/// </summary>
		/// <param name="file">The file to check</param>
		/// <param name="exList">An array of excluded file extensions</param>
		/// <returns>true if the file should be excluded</returns>
		private static bool FileIsExcluded ( string file, string[] exList )
		{
			// A null list excludes nothing.
			if ( exList == null )
			{
				return false;
			}
			file = file.ToLower ( UsaCultureInfo );
			// Convert the file extension to lowercase for comparison, then
			// just compare the two strings
			foreach ( string badFile in exList )
			{
				string exFile = badFile.ToLower ( UsaCultureInfo ).Replace ( '\\', Path.DirectorySeparatorChar );

				// See if this exclude item has a wildcard
				int wildCardIndex = exFile.IndexOf("*");
				if (wildCardIndex > -1)
				{
					// Split the exclude item by directory structure
					char[] directoryDelimiterChar = {Path.DirectorySeparatorChar};
					String[] splitExcludeFile  = exFile.Split(directoryDelimiterChar);
					String[] splitSubjectFile  = file.Split(directoryDelimiterChar);

					// Test to see if this is an explicitly rooted item
					if (splitExcludeFile.Length > 0)
					{
						if (splitSubjectFile.Length < splitExcludeFile.Length)
						{
							// This exclude pattern is more directories deep than the subject file
							continue;
						}

						// (Length-1) means don't check the last sub-directory or file name
						bool match = true;
						// Every segment except the last must match exactly. For the pattern
						// "media\*.tmp", the file "media\a.tmp" is excluded, "media\sub\a.tmp" is
						// not (it has more segments), and "docs\a.tmp" is not. A pattern with no
						// backslash, like "*.tmp", runs this loop zero times.
						for (int i=0; i < splitExcludeFile.Length-1; i++)
						{
							if (!splitSubjectFile[i].Equals(splitExcludeFile[i]))
							{
								// Starts don't line up, get out of this loop and test the next exclude pattern
								match = false;
								break;
							}
						}
						if (!match)
						{
							// Starts don't line up, test the next exclude pattern
							continue;
						}
					}

					// Starts are aligned, see if the ending matches too

					if (exFile.EndsWith("*"))
					{
						// Starts line up and the wildcard is the last char, definitely a match
						return true;
					}

					if (splitSubjectFile.Length > splitExcludeFile.Length)
					{
						// This exclude pattern is applies to files directly in a directory, not contents of subdirectories
						continue;
					}

					// Everything up to the wildcard is a match, just see if the rest also matches
					if (file.EndsWith(exFile.Substring(wildCardIndex+1)))
					{
						// Everything up to the wildcard is a match and everything after 
						// is a match, it is very definitely a match
						return true;
					}
				}
				else if ( exFile.Equals ( file ) )
				{
					// Just a straight character for character string comparison
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Enumerates the contents of the local directory and all subdirectories
		/// </summary>
		/// <returns>An array list containing file details of each file</returns>
		private Hashtable LocalDirectoryList () 
		{
			// fileList is an instance field shared with PopulateFileList. It is cleared so
			// repeated calls do not accumulate entries, which also means two listings must not run
			// at once on one instance.
			fileList.Clear ();

			PopulateFileList ( localRoot );

			Hashtable fileDetailsList = new Hashtable ();

			foreach ( FileInfo fi in fileList )
			{
				if ( cancel == true ) 
				{
					return null;
				}
				FileDetails fd = new FileDetails ();
				// For localRoot "C:\Valbetro\Company\" and the file
				// "C:\Valbetro\Company\Media\a.ppt", this gives "Media\a.ppt". That is the same
				// relative form used as the repository key.
				fd.Filename = ( fi.FullName ).Remove ( 0, localRoot.Length );
				fd.Date = fi.LastWriteTime;
				fd.Length = fi.Length;
				fileDetailsList.Add ( ( fd.Filename ).ToLower ( UsaCultureInfo ), fd );
			}

			return fileDetailsList;
		}

		/// <summary>
		/// Accumulates a list of all files, including files in all subdirectories
		/// </summary>
		private bool PopulateFileList ( string directory ) 
		{
			if ( !directory.EndsWith ( Path.DirectorySeparatorChar.ToString () ) )
			{
				directory += Path.DirectorySeparatorChar;
			}
			DirectoryInfo localDirectory = new DirectoryInfo ( directory );
			try
			{
				FileInfo[] localFiles = localDirectory.GetFiles (  );
				foreach ( FileInfo fi in localFiles )
				{
					// Don't include readonly files or hidden files and folders
					if ( ( ( fi.Attributes & FileAttributes.ReadOnly ) != FileAttributes.ReadOnly ) &&
						( ( fi.Attributes & FileAttributes.Hidden ) != FileAttributes.Hidden ) ) 
					{

						fileList.Add ( fi );
						if ( cancel == true ) 
						{
							return false;
						} // End if ( cancel == true )
					}
				} // End foreach ( FileInfo fi in localFiles )
			}
			catch ( FileNotFoundException )
			{
				// There are not local files.  No problem, it may be a directory that only
				// has been directories recursively underneath it
			}

			try
			{
				DirectoryInfo[] localDirectories = localDirectory.GetDirectories (  );
				foreach ( DirectoryInfo di in localDirectories )
				{
					// Recursion runs depth first. Cancel is checked after each subdirectory, so a
					// cancel stops the walk with a partial list.
					PopulateFileList ( directory + di.Name );
					if ( cancel == true ) 
					{
						return false;
					} // End if ( cancel == true )
				} // End foreach ( DirectoryInfo di in localDirectories )
			}
			catch ( DirectoryNotFoundException )
			{
				// There are no local directories.  No problem, it may simply be a directory
				// that only has files directly under it
			}
			return true;
		} // End function PopulateFileList

		/// <summary>
		/// Raises the progress event.
		/// </summary>
		/// <param name="e">The progress vent arguments</param>
		private void FireProgressEvent ( ProgressEventArgs e )
		{
			if ( OnProgress != null )
			{
				// The handler runs synchronously on the calling thread before work continues.
				OnProgress( e );
			}
		}

		/// <summary>
		/// Culture information for upercase and lowercase conversion
		/// </summary>
		protected static CultureInfo UsaCultureInfo = new CultureInfo ( "en-US", false );

	} //end: class Synchronizer

} //end: namespace Valbetro.Synchronization
