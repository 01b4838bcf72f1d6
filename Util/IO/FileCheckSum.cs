using System;
using System.IO;
using System.Collections;
using System.Security.Cryptography;
using System.Collections.Specialized;

namespace Util.IO
{
	/// <summary>Summary description for FileCheckSum.</summary>
	public class FileCheckSum {
		/// <summary>
		/// collection for checksum string and filename occurance.
		/// </summary>
		HybridDictionary sumDictionary = new HybridDictionary();
		
		public FileCheckSum() {
		}

		/// <summary>
		/// verifies if any file(s) can be found with a matching checksum.
		/// </summary>
		/// <param name="fileName"></param>
		/// <param name="AddToList"></param>
		/// <returns></returns>
		public ArrayList FileInformation(string fileName, bool AddToList) {
			ArrayList fl = new ArrayList();

			string checkSum = CheckSum5(fileName);
			fl.Add(checkSum);

			if (sumDictionary.Contains(checkSum)) {
				fl.Add(sumDictionary[checkSum]);
			} else if (AddToList) {
				sumDictionary.Add(checkSum, fileName);
			}

			return fl;
		}

		/// <summary>
		/// obtain the check sum for a file
		/// </summary>
		/// <param name="fileName"></param>
		/// <returns></returns>
		public static string CheckSum5(string fileName) {
			MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
			FileStream fileStream = File.OpenRead(fileName);
			byte[] hash = md5.ComputeHash(fileStream);
			fileStream.Close();
			// Formats the hash as uppercase hex pairs separated by dashes.
			return BitConverter.ToString(hash);
		}

	}	// end-of-class fileCheckSum
}	// end-of-namespace
