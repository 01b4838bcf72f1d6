/*
 * Turns an exception raised while creating a directory into a message about dirName. It rethrows
 * the exception inside a try block so that the catch clauses choose a branch by exception type.
 * Each branch inspects the path or the file system and sets a message only when its own condition
 * holds, otherwise an empty string is returned. Exception types that have no matching clause
 * propagate to the caller.
 */
using System;
using System.IO;

namespace Util.Exceptions {
	/// <summary>
	/// Summary description for MkDirExpectionHandling.
	/// </summary>
	public sealed class MkDirExpectionHandling {
		
		public MkDirExpectionHandling() {
		}
		
		/// <param name="xcp"></param>
		/// <param name="dirName"></param>
		/// <returns></returns>
		public static string MkDirErrorMsg(Exception xcp, string dirName) {
			string errorType = string.Empty;

			dirName = dirName.Trim();

			try
			{
				// The order of the catch clauses matters: ArgumentNullException must come before
				// ArgumentException, and PathTooLongException and DirectoryNotFoundException
				// before IOException, because each of them derives from the later type.
				throw xcp;
			}
			catch(UnauthorizedAccessException)
			{
				errorType = xcp.Message;
			}
			catch(ArgumentNullException)
			{
				if (dirName == null) {
					errorType = string.Format(" {0} is null", dirName);
				}
			}
			catch(ArgumentException)
			{
				if (dirName.Length == 0) {
					errorType = string.Format(" {0} is empty", dirName);
				} else {
					if  (dirName.IndexOfAny(Path.InvalidPathChars) != -1) {
						errorType = string.Format("{0} contains Invalid Path Characters", dirName);
					} 
				}
			}
			catch(PathTooLongException)
			{
				int pathLen = dirName.Length;
				// A 260-character name gets the length message, while a PathTooLongException for a
				// 200-character name returns an empty string.
				if (pathLen > 247) {
					errorType = string.Format("{0} : directory must be less than 248 characters", dirName);
					errorType += " ";
				}
			}
			catch(DirectoryNotFoundException)
			{
				DirectoryInfo subDir = new DirectoryInfo(dirName);
				// The message is produced only when the parent directory is missing, not when some
				// deeper part of the path is.
				DirectoryInfo parentDir = new DirectoryInfo(subDir.Parent.ToString());
				if (!parentDir.Exists) {
					errorType = string.Format("{0} : parent directory does not exists", dirName);
				} 
			}
			catch(IOException)
			{
				// Reads the attributes of dirName itself; only a read-only attribute produces a
				// message.
				FileAttributes dirProp = File.GetAttributes(dirName);
				if ((dirProp & FileAttributes.ReadOnly) == FileAttributes.ReadOnly) {
					errorType = dirName + " is ReadOnly, Directory Attributes needs to be set to ReadWrite";
				}
			}
			catch(NotSupportedException)
			{
				errorType = string.Format("{0} Creating a directory with only the colon (:) character was attempted", dirName);
			}

			return errorType;
		}
	}
}
