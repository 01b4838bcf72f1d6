/*
 * Abstract base for the stores that files are synchronized with. CreateRepository picks
 * DAVRepository for servers starting with "http" and UNCRepository otherwise. Subclasses implement
 * listing, transfer, deletion and touch-file operations, read the write-only Cancel through the
 * cancel field, and report progress through FireProgressEvent.
 */
using System;
using System.Collections;
using Util.Command;

namespace Valbetro.Synchronization
{
	internal abstract class Repository
	{
		protected string			server;
		protected string			accessusername;
		protected string			windowsusername;
		protected string			password;
		protected ArrayList			fileList;
		protected string			remoteRoot;

		// Progress Update notifications
		public delegate void OnProgressHandler(ProgressEventArgs e);
		public event OnProgressHandler OnProgress;

		protected bool cancel = false;

		internal enum FilesMode
		{
			REPLACE = 1,
			NO_REPLACE = 2
		}
		
		internal string Server
		{
			get { return server;}
		}

		internal string AccessUsername
		{
			get { return accessusername;}
		}

		internal string WindowsUsername
		{
			get { return windowsusername;}
		}
	
		internal bool Cancel
		{
			set { cancel = value;}
		}

		internal static Repository CreateRepository(string server, Credentials cred) 
		{ 
			// Perform local test
			if( server.StartsWith("http") )
			{
				return new DAVRepository(server, cred);
			}
			
			return new UNCRepository(server, cred);
		}

		internal abstract Hashtable DirectoryList(string directory);
		/// <summary>
		/// Lists with an empty directory string.
		/// </summary>
		internal Hashtable DirectoryList()
		{
			return DirectoryList("");
		}
		internal abstract void DeleteFiles(string[] files);
		internal abstract bool FileExists(string file);
		internal abstract long GetFileSize(string file);
		internal abstract bool CreateTouchFile();
		internal abstract bool TouchFileExists();
		internal abstract bool RemoveTouchFile();
		internal abstract void RemoveDirectory(string dir);
		internal bool PutFiles(string localRoot, string[] files, FilesMode mode)
		{
			// Forwards with an empty sub string.
			return PutFiles( localRoot, files, mode, "" );
		}
		internal abstract bool PutFiles(string localRoot, string[] files, FilesMode mode, string sub);
		internal abstract bool GetFiles(string localRoot, string[] files, FilesMode mode);
		
		protected void FireProgressEvent( ProgressEventArgs p )
		{
			// The null check skips raising the event when nothing has subscribed.
			if ( OnProgress != null )
				OnProgress( p );
		}
	}
}
