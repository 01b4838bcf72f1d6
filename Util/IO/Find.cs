using System;
using System.Globalization;
using System.IO;
using System.Collections;
using System.Collections.Specialized;
using System.Security.Cryptography;

namespace Util.IO
{
	/// <summary>
	/// Searches and builds a file array and a dir collection.
	/// needed for Directory/File searching.
	/// </summary>
	public class Find
	{

		/// <summary>
		/// possible results from the populated returns
		/// </summary>
		public enum SAME
		{
			/// <summary>
			/// File exists but nothing matches
			/// </summary>
			None = 0,
			/// <summary>
			/// File is found but more than 1 occurance of the same filename found
			/// </summary>
			MultiFilesFound ,
			/// <summary>
			/// no matching filename found
			/// </summary>
			NotInDir,
			/// <summary>
			/// same file name but not the same size, therefore not the same file. 
			/// </summary>
			NotSameSize,
			/// <summary>
			/// Same file name but not the identical file.
			/// </summary>
			NotSameSum,
			/// <summary>
			/// Same file name and the same file.
			/// </summary>
			Match,
			/// <summary>
			/// The same file, byte for byte: Match.
			/// </summary>
			BYTEFORBYTE = Match
		}

		/// <summary>
		/// File Information from the searched for directory
		/// </summary>
		private ArrayList FoundFilesArrayList = new ArrayList();
		private StringCollection FoundDirsCollection = new StringCollection();
		private StringCollection warnings = new StringCollection();
		
		/// <summary>
		/// Maps a file's base name to every FileInfo found with that name across the tree.
		/// </summary>
		private Util.Collections.MultMap fileBaseNames = new Util.Collections.MultMap();

		/// <summary>
		/// culture used to compare checksums
		/// </summary>
		protected static CultureInfo UsaCultureInfo = new CultureInfo("en-US", false);
		
		/// <summary>
		/// default class constructor
		/// </summary>
		public Find()
		{
		}

		/// <summary>
		/// warnings collector
		/// </summary>
		public StringCollection Warnings {
			get {
				return warnings;
			}
		}

		/// <param name="fileData"></param>
		/// <param name="matchingFile"></param>
		/// <returns></returns>
		public SAME IsInPathMultiple(FileInfo fileData, out FileInfo matchingFile) {
			// Assumes the name is present in the map.
			ArrayList foundFiles = fileBaseNames[fileData.Name];

			foreach (FileInfo foundFileInfo in foundFiles) {
				if (Find.CheckFiles(foundFileInfo, fileData) == SAME.Match) {
					matchingFile = foundFileInfo;
					return SAME.Match;
				}
			}

			matchingFile = null;
			return SAME.None;
		}

		/// <summary>
		/// Verify if a file is in the search path
		/// </summary>
		/// <param name="fileData"></param>
		/// <returns></returns>
		public SAME IsInPath(FileInfo fileData) {
			string name = fileData.Name;
			if (!fileBaseNames.Contains(name)) {
				return SAME.NotInDir;
			}

			
			ArrayList foundFiles = fileBaseNames[name];
			// With several same-named files no content check is made; IsInPathMultiple handles
			// that case.
			if (foundFiles.Count > 1) {
				return SAME.MultiFilesFound;
			}

			return Find.CheckFiles((FileInfo)foundFiles[0], fileData);
		}	// end-of-IsIn

		/// <summary>
		/// verifies 2 files are exactly the same file.
		/// </summary>
		/// <param name="foundFileInfo"></param>
		/// <param name="fileData"></param>
		/// <returns></returns>
		public static SAME CheckFiles(FileInfo foundFileInfo, FileInfo fileData) {
			// same filename but not the same size
			if (!foundFileInfo.Length.Equals(fileData.Length)) {
				return SAME.NotSameSize;
			} 

			// same size but different md5 sums
			MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
			FileStream fileStream = File.OpenRead(fileData.FullName);
			byte[] hash = md5.ComputeHash(fileStream);
			fileStream.Close();
			string hashStr = BitConverter.ToString(hash);

			fileStream = File.OpenRead(foundFileInfo.FullName);
			byte[] hash2 = md5.ComputeHash(fileStream);
			fileStream.Close();
			string hashStr2 = BitConverter.ToString(hash2);
			
			// The comparison ignores case under a fixed culture so the result does not depend on
			// the user's locale.
			if (String.Compare(hashStr, hashStr2, true, UsaCultureInfo) == 0) {
				return SAME.Match;
			}
			
			// same size but different files.
			return SAME.NotSameSum;
		}	// CheckFiles
		
		/// <summary>
		/// returns true if any read errors happened in this dir / file search
		/// </summary>
		public bool GotWarnings {
			get {
				return warnings.Count > 0;
			}
		}

		/// <summary>
		/// returns the Files found
		/// </summary>
		public ArrayList Files {
			get {
				return FoundFilesArrayList;
			}
		}
		
		/// <summary>
		/// returns a collection of the directories searched
		/// </summary>
		public StringCollection Dirs {
			get {
				return FoundDirsCollection;
			}
		}

		/// <summary>
		/// returns an arraylist of files matching the search path, empty when none does
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public ArrayList MatchingFiles(string name) {
			return fileBaseNames[name] ?? new ArrayList();
		}

		/// <summary>
		/// Performs a try of the directory searching for all files found
		/// </summary>
		/// <param name="dirName"></param>
		public void FindIt(string dirName) {

			FoundFilesArrayList.Clear();
			FoundDirsCollection.Clear();
			fileBaseNames.Clear();
			warnings.Clear();

			DirectoryInfo d = new DirectoryInfo(dirName);
			if (!d.Exists) {
			   return;
			}

			// Get File Names in the next dir
			foreach (FileInfo thisFile in d.GetFiles()) {
				FoundFilesArrayList.Add(thisFile);
				fileBaseNames.Add(thisFile.Name, thisFile, false);
			}

			// Get DirectoryNames and process them recursively
			string dirNameSave;
			foreach (DirectoryInfo directory in d.GetDirectories()) {
				// Child paths are built from dirName, so stored paths stay relative if dirName was
				// relative.
				dirNameSave = Path.Combine(dirName, directory.Name);
				FoundDirsCollection.Add(dirNameSave);
				FindItPrivate(dirNameSave);
			}
		}		// end-of-Directory search

		/// <summary>
		/// search for directories/files
		/// recursive search
		/// </summary>
		/// <param name="dirName"></param>
		private void FindItPrivate(string dirName) {
			DirectoryInfo d = new DirectoryInfo(dirName);
			if (!d.Exists) return;

			FileInfo[] filesInDir;
			DirectoryInfo[] dirsInDir;
			try {
				filesInDir = d.GetFiles();
				dirsInDir = d.GetDirectories();
			} catch (UnauthorizedAccessException ex) {
				warnings.Add(dirName + ": " + ex.Message);
				return;
			}

			// get Files
			foreach ( FileInfo fileFound in filesInDir ) {
				FoundFilesArrayList.Add(fileFound);
				fileBaseNames.Add(fileFound.Name, fileFound, false);
			}

			string dirNameSave;

			foreach ( DirectoryInfo dirFound in dirsInDir ) {
				dirNameSave = Path.Combine(dirName, dirFound.Name);
				FoundDirsCollection.Add(dirNameSave);
				FindItPrivate(dirNameSave);
			}
		}	// end-of-FindItPrivate
		 

	}	// end-of-class

}	// end-of-namespace
