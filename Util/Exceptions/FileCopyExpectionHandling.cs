/*
 * Turns an exception from a file copy into a message naming which of the source and destination
 * paths caused it. CopyErrorMsg rethrows the exception so its catch clauses sort it by type. Each
 * clause then checks the two paths against the file system and builds its text, joining two
 * culprits as "source/destination" before a shared suffix. FullPathLength supports the path-length
 * check.
 */
using System;
using System.IO;

namespace Util.Exceptions {
	/// <summary>
	/// check for exceptions on file copy
	/// </summary>
	public sealed class FileCopyExpectionHandling {
		
		public FileCopyExpectionHandling() {
		}
		
		/// <param name="xcp"></param>
		/// <param name="sourceFileName"></param>
		/// <param name="destFileName"></param>
		/// <param name="OverWrite"></param>
		/// <returns></returns>
		public static string CopyErrorMsg(Exception xcp, string sourceFileName, string destFileName, bool OverWrite) {
			// errorType is also the accumulator: each clause tests it for emptiness to decide
			// whether the second name needs a "/" separator before it.
			string  errorType = string.Empty;

			// Both names are trimmed before any check, so a name of only spaces is reported as
			// empty.
			sourceFileName = sourceFileName.Trim();
			destFileName   = destFileName.Trim();

			try
			{
				// Rethrowing lets the catch clauses below match on the exception's runtime type,
				// and a type none of them matches propagates out of this method. Clause order
				// matters: ArgumentNullException derives from ArgumentException, and the not-found
				// and too-long exceptions derive from IOException, so each specific clause sits
				// before its base.
				throw xcp;
			}
			catch (UnauthorizedAccessException)
			{
				errorType = xcp.Message;
			}

			catch (ArgumentNullException)
			{
				if (sourceFileName == null) {
					errorType = sourceFileName;
				}
				if (destFileName == null) {
					if (errorType.Length == 0) {
						errorType = destFileName;
					} else {
						errorType = errorType + "/" + destFileName;
					}
				}
				if (errorType.Length != 0) {
					errorType += " is null";
				}
			}

			catch(ArgumentException)
			{
				if (sourceFileName.Length == 0) {
					errorType = sourceFileName;
				}
				if (destFileName.Length == 0) {
					if (errorType.Length == 0) {
						errorType = destFileName;
					} else {
						errorType = errorType + "/" + destFileName;
					}
				}
				if (errorType.Length != 0) {
					errorType += " is empty";
				} else {
					// Reached only when neither trimmed name is empty.
					if (sourceFileName.IndexOfAny(Path.InvalidPathChars) != -1) {
						errorType = sourceFileName;
					}
					if  (destFileName.IndexOfAny(Path.InvalidPathChars) != -1) {
						if (errorType.Length == 0) {
							errorType = destFileName;
						} else {
							errorType = errorType + "/" + destFileName;
						}
					}
					if (errorType.Length != 0) {
						errorType += " contains Invalid Path Characters";
					} else {
						// A path that names an existing directory is rejected as a copy source or
						// target.
						DirectoryInfo targetDir = new DirectoryInfo(sourceFileName);
						if (targetDir.Exists) {
							errorType = sourceFileName;
						}
						targetDir = new DirectoryInfo(destFileName);
						if (targetDir.Exists) {
							if (errorType.Length == 0) {
								errorType = destFileName;
							} else {
								errorType = errorType + "/" + destFileName;
							}
						}
						if (errorType.Length != 0) {
							errorType += " can not be a directory";
						}
					}
				}
			}

			catch(PathTooLongException)
			{
				int pathLen = FullPathLength(sourceFileName);
				// 247 is the longest accepted directory path; for example, a full path of 248
				// characters names that file.
				if (pathLen > 247) {
					errorType = sourceFileName;
				}
				pathLen = FullPathLength(destFileName);
				if (pathLen > 247) {
					if (errorType.Length == 0) {
						errorType = destFileName;
					} else {
						errorType = errorType + "/" + destFileName;
					}
				}
				if (errorType.Length != 0) {
					errorType += " : directory must be less than 248 characters";
				} else {
					// Checked only when neither directory part was too long.
					int fileLen = Path.GetFileName(sourceFileName).Length;
					if (fileLen > 259) {
						errorType = sourceFileName;
					}
					fileLen = Path.GetFileName(destFileName).Length;
					if (fileLen > 259) {
						if (errorType.Length == 0) {
							errorType = destFileName;
						} else {
							errorType = errorType + "/" + destFileName;
						}
					}
					if (errorType.Length != 0) {
						errorType += " : file names must be less than 260 characters";
					}
				}
			}

			catch(DirectoryNotFoundException)
			{
				// The whole full path of each name is tested as a directory, and each name for
				// which none exists is added.
				DirectoryInfo targetDir = new DirectoryInfo(Path.GetFullPath(sourceFileName));
				if (!targetDir.Exists) {
					errorType = sourceFileName;
				}
				targetDir = new DirectoryInfo(Path.GetFullPath(destFileName));
				if (!targetDir.Exists) {
					if (errorType.Length == 0) {
						errorType = destFileName;
					} else {
						errorType = errorType + "/" + destFileName;
					}
				}
				if (errorType.Length != 0) {
					errorType += " : directory does not exists";
				}
			}

			catch(FileNotFoundException)
			{
				// Each name that is not an existing file is added; for example, a missing source
				// "a" and an absent destination "b" give "a/b : file does not exists".
				if (!File.Exists(sourceFileName)) {
					errorType = sourceFileName;
				}
				if (!File.Exists(destFileName)) {
					if (errorType.Length == 0) {
						errorType = destFileName;
					} else {
						errorType = errorType + "/" + destFileName;
					}
				}
				if (errorType.Length != 0) {
					errorType += " : file does not exists";
				}
			}

			catch(IOException)
			{
				// Without OverWrite an existing target is the reported cause; with it, a read-only
				// target is.
				if (File.Exists(destFileName) && !OverWrite) {
					errorType = destFileName + " exists, 'Copy' requires the OverWrite flag set to true";
				} else if (File.Exists(destFileName)) {
					FileAttributes fileProp = File.GetAttributes(destFileName);
					// Masks the attribute flags, so the read-only bit is detected even when other
					// attributes are set.
					if ((fileProp & FileAttributes.ReadOnly) == FileAttributes.ReadOnly) {
						errorType = destFileName + " is ReadOnly, File Attributes needs to be set to ReadWrite";
					}
				}
			}

			catch(NotSupportedException)
			{
				// Both paths are named here without checking either of them.
				errorType = string.Format("{0}/{1} is in an invalid format",
					sourceFileName,destFileName);
			}

			// Empty when a clause matched but none of its path checks found a cause.
			return errorType;
		}

		/// <summary>
		/// Gives the length of the absolute form of path. When Path.GetFullPath itself throws
		/// PathTooLongException, it returns int.MaxValue, which exceeds 247, so that name is still
		/// reported as too long.
		/// </summary>
		private static int FullPathLength(string path) {
			try {
				return Path.GetFullPath(path).Length;
			} catch (PathTooLongException) {
				return int.MaxValue;
			}
		}

	}	// end-of-class
}	// end-of-namespace
