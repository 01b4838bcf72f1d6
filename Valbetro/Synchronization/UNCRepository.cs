/*
 * Treats a directory tree reached through a path prefix as a sync repository, listing, copying,
 * deleting and flagging files relative to remoteRoot. DirectoryList fills the shared fileList
 * through recursive PopulateFileList, then turns it into a Hashtable keyed by lower-cased relative
 * path. PutFiles and GetFiles copy between a local root and remoteRoot, either skipping existing
 * targets or clearing their read-only and hidden bits before overwriting. DeleteFiles moves files
 * into a Deleted tree rather than erasing them. Each long operation first clears the inherited
 * cancel flag, then polls it in its loop and reports progress through FireProgressEvent.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

using Util;
using Util.Command;

namespace Valbetro.Synchronization
{
	internal class UNCRepository : Repository
	{
		/// <summary>
		/// Fixed culture for lower-casing keys, so the same path yields the same key whatever the
		/// thread's current culture.
		/// </summary>
		protected static CultureInfo UsaCultureInfo = new CultureInfo("en-US",false);
        /// <summary>
        /// Path of the marker file, relative to remoteRoot; on Windows it is Users\touchfile.
        /// </summary>
        static readonly String touchfile = Path.Combine("Users", "touchfile");

        /// <summary>
        /// Copies the credential values into fields and builds remoteRoot from the server path; no
        /// connection is opened here.
        /// </summary>
        internal UNCRepository(String server, Credentials cred)
		{
			this.server = server;
			this.password = cred.Password;
			this.accessusername = cred.AccessUsername;
            this.windowsusername = cred.WindowsUsername;
			// Both server and remoteRoot end with a separator, so relative paths can be appended
			// directly.
			if (!this.server.EndsWith(Path.DirectorySeparatorChar.ToString())) this.server += Path.DirectorySeparatorChar;
			// Every other method builds paths as remoteRoot plus a relative name, so remoteRoot
			// must end with a separator.
			remoteRoot = this.server;
			if (!remoteRoot.EndsWith(Path.DirectorySeparatorChar.ToString())) remoteRoot += Path.DirectorySeparatorChar;
			// Scratch list refilled by each DirectoryList call; it is shared instance state, so
			// concurrent listings on one object would mix results.
			fileList = new System.Collections.ArrayList();
		} // UNCRepository.ctor()

		/// <summary>
		/// Returns null if cancelled mid-way; otherwise maps each lower-cased path relative to the
		/// listed directory to its date and length.
		/// </summary>
		internal override Hashtable DirectoryList(String directory)
		{
			cancel = false;
			String dirname;
			// Normalises e.g. "\docs" to "docs\", so dirname becomes remoteRoot + "docs\" and the
			// prefix strip below removes the right number of characters.
			if (directory != "")
			{
				if (!directory.EndsWith(@"\")) directory += @"\";
				if (directory.StartsWith(@"\")) directory = directory.Remove(0,1);
				dirname = remoteRoot + directory;
			}
			else dirname = remoteRoot;
			fileList.Clear();
			PopulateFileList(dirname);
			Hashtable list = new Hashtable();
			foreach (FileInfo info in fileList)
			{
				if (cancel) return null;
				// Given dirname "\\srv\share\docs\" and file "\\srv\share\docs\a\B.txt", the key
				// is "a\b.txt"; Hashtable.Add throws ArgumentException if two paths lower-case to
				// the same key.
				FileDetails filedetails = new FileDetails();
				filedetails.Filename = info.FullName.Remove(0,dirname.Length);
				filedetails.Date = info.LastWriteTime;
				filedetails.Length = info.Length;
				// set filename into hashtable
				list.Add(filedetails.Filename.ToLower(UsaCultureInfo),filedetails);
			} // foreach files open
			return list;
		} // UNCRepository.DirectoryList()

		/// <summary>
		/// Appends every file under directory, depth first, to fileList; returns false once cancel
		/// is seen.
		/// </summary>
		private bool PopulateFileList(String directory)
		{
			if (!directory.EndsWith(Path.DirectorySeparatorChar.ToString())) directory += Path.DirectorySeparatorChar;
			DirectoryInfo dir = new DirectoryInfo(directory);
			// GetFiles is outside the try, so a missing or inaccessible directory throws to the
			// caller.
			FileInfo[] fileinfo = dir.GetFiles();
			try
			{
				foreach (FileInfo info in fileinfo)
				{
					fileList.Add(info);
					if (cancel) return false;
				} // foreach
			} // try populating file list
			catch (FileNotFoundException) {} // trap nonexistant files
            try
            {
                DirectoryInfo[] dirinfo = dir.GetDirectories();
                foreach (DirectoryInfo info in dirinfo)
                {
                    if (cancel) return false;
                    // The nested result is ignored; after a nested cancel, this level stops at its
                    // own cancel check before the next subdirectory.
                    PopulateFileList(directory + info.Name);
                }
            }
            catch (DirectoryNotFoundException)
            { }
			return true;
		} // UNCRepository.PopulateFileList()

        /// <summary>
        /// Each relative path is moved from remoteRoot into the same relative place under
        /// remoteRoot\Deleted\, keeping its folder structure.
        /// </summary>
        internal override void DeleteFiles(String[] files)
		{
			cancel = false;
			FireProgressEvent(new ProgressEventArgs(100,0,
				"Preparing to delete..."));
            int i = 0;
			foreach (String file in files)
			{
                i++;
                if (cancel)
				{
					return;
				} // cancel pressed
				// CreateDirectory makes every missing folder in the chain, so nested relative
				// paths work on first use.
				if (!Directory.Exists(remoteRoot + "Deleted" + Path.DirectorySeparatorChar +
					Path.GetDirectoryName(file)))
				{
					Directory.CreateDirectory(remoteRoot + "Deleted" + Path.DirectorySeparatorChar +
						Path.GetDirectoryName(file));
				}
				// An earlier deleted copy with the same path is replaced, because File.Move fails
				// if the target exists.
				if (File.Exists(remoteRoot + "Deleted" + Path.DirectorySeparatorChar + file))
				{
					File.Delete(remoteRoot + "Deleted" + Path.DirectorySeparatorChar + file);
				}
				File.Move(remoteRoot + file,remoteRoot + "Deleted" + Path.DirectorySeparatorChar + file);
                int progress = 20 + (int)((float)(files.Length - i) / (float)files.Length * 80.0F);
                FireProgressEvent(new ProgressEventArgs(100, progress,
                    "Deleting file: " + file));
			}
			FireProgressEvent(new ProgressEventArgs(100,100,
				"Deletion complete"));
		} // UNCRepository.DeleteFiles()

		internal override bool FileExists(String file)
		{
			return File.Exists(remoteRoot + file);
		} // UNCRepository.FileExists()

		/// <summary>
		/// Returns 0 on any error, which callers cannot tell apart from an empty file.
		/// </summary>
		internal override long GetFileSize(String file)
		{
			long size = 0;
			try
			{
				size = new FileInfo(remoteRoot + file).Length;
			}
			catch(Exception) {}
			return size;
		} // UNCRepository.GetFileSize()

		/// <summary>
		/// Returns false when the marker already exists, so a true result means this call created
		/// it.
		/// </summary>
		internal override bool CreateTouchFile()
		{
			if (TouchFileExists()) return false;
			Directory.CreateDirectory(Path.GetDirectoryName(remoteRoot + touchfile));
			FileStream file = File.Create(remoteRoot + touchfile);
			file.Close();
			return true;
		} // UNCRepository.CreateTouchFile()

		internal override bool TouchFileExists()
		{
			if(File.Exists(remoteRoot + touchfile)) return true;
			return false;
		} // UNCRepository.TouchFileExists()

		/// <summary>
		/// Any failure during the check or delete is reported as false, the same as when no marker
		/// exists.
		/// </summary>
		internal override bool RemoveTouchFile()
		{
            try
            {
                if (!TouchFileExists()) return false;
                File.Delete(remoteRoot + touchfile);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
		} // UNCRepository.RemoveTouchFile()

		/// <summary>
		/// The argument is used as given, not joined to remoteRoot; Directory.Delete throws if the
		/// folder is not empty.
		/// </summary>
		internal override void RemoveDirectory(String dir)
		{
			Directory.Delete(dir);
		} // UNCRepository.RemoveDirectory()

		/// <summary>
		/// Copies localRoot + file to remoteRoot + sub + file, so localRoot must end with a
		/// separator and file names must be relative.
		/// </summary>
		internal override bool PutFiles(String localRoot, String[] files,
			FilesMode mode, String sub)
		{
			cancel = false;
			FireProgressEvent(new ProgressEventArgs(100, 0,
				"Copying files"));
			// Normalises sub like the directory argument in DirectoryList, e.g. "\in" becomes
			// "in\".
			if (sub.Length > 0)
			{
				if (!sub.EndsWith(Path.DirectorySeparatorChar.ToString())) sub += Path.DirectorySeparatorChar;
				if (sub.StartsWith(@"\")) sub = sub.Remove(0,1);
			}
			int i = 0;
			foreach (String file in files)
			{
				i++;
				// check if file exists
				if (FileExists(sub + file))
				{
					// if no replace, skip
					if (mode == FilesMode.NO_REPLACE) continue;
					// otherwise, clear attributes
					FileAttributes attrib =
						File.GetAttributes(remoteRoot + sub + file);
					// remove readonly
					if ((attrib & FileAttributes.ReadOnly) ==
						FileAttributes.ReadOnly)
					{
						// XOR clears the bit only because it was just found set; File.Copy with
						// overwrite is refused on a read-only or hidden target.
						attrib ^= FileAttributes.ReadOnly;
					} // readonly attrib == true
					if ((attrib & FileAttributes.Hidden) ==
						FileAttributes.Hidden)
					{
						attrib ^= FileAttributes.Hidden;
					} // hidden attrib == true
					// set attributes
					File.SetAttributes(remoteRoot + sub + file,attrib);
				} // if (File.Exists(destination + file) == true)
				// if sub directory doesn't exist, create it
				String subdir = Path.GetDirectoryName(file);
				// For a file without a folder part, subdir is empty and this checks remoteRoot +
				// sub itself.
				if (!Directory.Exists(remoteRoot + sub + subdir))
				{
					Directory.CreateDirectory(remoteRoot + sub + subdir);
				}
				// copy the file
				int ProgressPercent =
					100 - (int)((float)(files.Length - i) / (float)files.Length * 80.0F);
				// With 4 files the percent is 100 - 60 = 40 for the first and 100 for the last;
				// files skipped under NO_REPLACE report nothing.
				FireProgressEvent(new ProgressEventArgs(100, ProgressPercent,
					"Copying file: " + file + " From: " + localRoot + " To: " + remoteRoot));
				try
				{
					File.Copy(localRoot + file,remoteRoot + sub + file,true);
				} // try copying file
				catch (Exception e)
				{
					throw e; // pass it along
				}
				// Cancel is checked only after a copy finishes, so the current file is always
				// completed.
				if (cancel) return false;
			} // foreach file
			return true;
		} // UNCRepository.PutFiles()

		/// <summary>
		/// Mirrors PutFiles in the other direction without a sub folder, copying remoteRoot + file
		/// to localRoot + file.
		/// </summary>
		internal override bool GetFiles(String localRoot, String[] files,
			FilesMode mode)
		{
			cancel = false;
			FireProgressEvent(new ProgressEventArgs(100, 0,
				"Copying files..."));
			int i = 0;
			foreach (String file in files)
			{
				i++;
				// check locally if file exists
				if (File.Exists(localRoot + file))
				{
					// if no replace, skip
					if (mode == FilesMode.NO_REPLACE) continue;
					// otherwise, clear attributes
					FileAttributes attrib = File.GetAttributes(localRoot + file);
					// remove readonly
					if ((attrib & FileAttributes.ReadOnly) ==
						FileAttributes.ReadOnly)
					{
						attrib ^= FileAttributes.ReadOnly;
					} // readonly attrib == true
					if ((attrib & FileAttributes.Hidden) ==
						FileAttributes.Hidden)
					{
						attrib ^= FileAttributes.Hidden;
					} // hidden attrib == true
					// set attributes
					File.SetAttributes(localRoot + file,attrib);
				} // if FileExists locally
				// if sub directory doesn't exist, create it
				String subdir = Path.GetDirectoryName(file);
				if (!Directory.Exists(localRoot + subdir))
				{
					Directory.CreateDirectory(localRoot + subdir);
				}
				// copy the file
				int ProgressPercent =
					100 - (int)((float)(files.Length - i) / (float)files.Length * 80.0F);
				FireProgressEvent(new ProgressEventArgs(100, ProgressPercent, 
					"Copying file: " + file + " From: " + remoteRoot +
					" To: " + localRoot));
				try
				{
					File.Copy(remoteRoot + file,localRoot + file,true);
				} // try copying file
				catch (Exception e)
				{
					throw e; // pass it along
				}
				// Returns false after the file in progress, leaving the files already copied in
				// place.
				if (cancel) return false;
			} // foreach file
			return true;
		} // UNCRepository.GetFiles()

	} // class UNCRepository
} // namespace Valbetro.Synchronization
