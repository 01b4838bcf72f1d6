using System;
using System.IO;
using System.Security.Cryptography;
using System.Collections;
using System.Globalization;

namespace Util.IO
{
	public class InodeStatic
	{

		private static string DirectorySeparatorString = Path.DirectorySeparatorChar.ToString();

		protected static CultureInfo UsaCultureInfo = new CultureInfo("en-US", false);

		#region method JoinMethod
		/// <summary>
		/// This method lets you join two directories correctly,
		/// ie. avoid a doubled separator when dir1 already ends with one,
		/// and add a separator when it does not.
		/// </summary>
		public static string Join(string dir1, string dir2)
		{
			// A null dir1 throws here; an empty dir1 gets a separator prefixed to dir2.
			if (dir1.EndsWith(DirectorySeparatorString))
			{
				return dir1 + dir2;
			}
			else
			{
				return dir1 + Path.DirectorySeparatorChar + dir2;
			}
		}
		#endregion

		#region method SplitPathMethod
		/// <summary>
		/// Splits a path into a list of directories that make it up.
		/// ie: path = "/Users/someone/Stuff/blah.html"
		/// return: string[]{"", "Users","someone","Stuff","blah.html"}
		/// </summary>
		public static string[] SplitPath(string pathIn)
		{
			if (pathIn.EndsWith(DirectorySeparatorString))
			{
				// Only one trailing separator is dropped, so "a\\" splits into {"a"}, while
				// "a\\\\" still yields a trailing empty part.
				pathIn = pathIn.Remove(pathIn.Length - 1, 1);
			}
			return pathIn.Split(Path.DirectorySeparatorChar);
		}
		#endregion

		#region enum MatchEnum
		/// <summary>
		/// MatchEnum
		/// Results from comparing two files with FileSame().
		///     NotSame if (different size)
		///     SameSize if (same size && different hash values)
		///     SameMd5sum if (same size && same hash values)
		/// </summary>
		public enum Match
		{
			NotSame,
			SameSize,
			SameMd5sum,
			MD5sum = SameMd5sum
		}
		#endregion
        
		#region method FileSameMethod
		/// <summary>
		/// FileSame
		/// Determines if two files are the same via MD5SUM, and byte size.
		/// Returns the Match result, both sizes and, if the sizes are equal, both hashes.
		/// </summary>
		public static ArrayList FileSame(FileInfo fileOneInfo, FileInfo fileTwoInfo)
		{
			//set the default return value to its most basic level
			//and pass back information about how to do the comparison

			ArrayList returnList = new ArrayList(3);
			// Slot layout the caller reads by index: [0] Match, [1] first length, [2] second
			// length, then [3] and [4] hex hashes only when the sizes are equal, so a NotSame
			// result holds three items and a hashed result five.
			returnList.Add(Match.NotSame);
			returnList.Add(fileOneInfo.Length);
			returnList.Add(fileTwoInfo.Length);

			// first compare: byte size
			if (fileOneInfo.Length != fileTwoInfo.Length)
			{
				return returnList;
			}

		
			//if the byte size is the same, md5sum the file

			//encode with MD5
			MD5CryptoServiceProvider md5Encoder = new MD5CryptoServiceProvider();
			FileStream fileStream;
			byte[] md5Hash;

			//handle the first file
			fileStream = File.OpenRead(fileOneInfo.FullName);
			// The same MD5 instance is reused for both files; each ComputeHash call starts a fresh
			// hash, so the first file's bytes do not carry over.
			md5Hash = md5Encoder.ComputeHash(fileStream);
			fileStream.Close();
			// BitConverter gives uppercase hex pairs joined by dashes, e.g. "9E-10-7D-..." for the
			// 16-byte hash, 47 characters in all.
			string fileOneMd5 = BitConverter.ToString(md5Hash);
			returnList.Add(fileOneMd5);

			//handle the second file
			fileStream = File.OpenRead(fileTwoInfo.FullName);
			md5Hash = md5Encoder.ComputeHash(fileStream);
			fileStream.Close();
			string fileTwoMd5 = BitConverter.ToString(md5Hash);
			returnList.Add(fileTwoMd5);

			// second compare: hex value
			if (String.Compare(fileOneMd5, fileTwoMd5, true, UsaCultureInfo) == 0)
			{
				returnList[0] = Match.SameMd5sum;
			}
			else
			{
				returnList[0] = Match.SameSize;
			}

			//return the determination
			return returnList;
		
		}
		#endregion
	}

}
