/*
 * Helpers for slash-style path strings, used to walk up WebDAV URLs.
 */
using System;
using System.IO;

namespace Veldetix.Util.Dav
{
	/// <summary>
	/// Follows System.IO.Path api, but modified to support WebDAV
	/// </summary>
	public sealed class DAVPath
	{
		#region Static Methods

		public static string GetDirectoryName(string filename)
		{
			return System.IO.Path.GetDirectoryName(filename);
		}
		
		public static string ToForwardSlashes(string s)
		{
			return s.Replace("\\", "/");
		}

		public static string ToBackSlashes(string s)
		{
			return s.Replace("/", "\\");
		}

		public static string StripTerminalDir(string s)
		{
			s = s.TrimEnd("/".ToCharArray());
			
			int i = s.LastIndexOf("/");

			if (i == -1)
			{
				return "";
			}
			else
			{
				return s.Substring(0, i + 1);
			}
		}
		#endregion
	}
}
