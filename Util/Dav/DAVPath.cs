/*
 * Static helpers that swap path separators and drop the last segment of a slash-separated path.
 */
using System;
using System.IO;

namespace Util.Dav
{
	/// <summary>
	/// This is a helper Class for DAVPath manipulation
	/// </summary>
	public sealed class DAVPath
	{
		public DAVPath()
		{
		}
		public static string GetDirectoryName(string filename)
		{
			return Path.GetDirectoryName(filename);
		}

		public static string StripTerminalDir(string s)
		{
			char[] delims={'/'};
			// Trailing slashes are trimmed first, so "a/b/c/" becomes "a/b/c" and then returns
			// "a/b/"; input with no slash returns an empty string.
			s=s.TrimEnd(delims);
			int lastSlash=s.LastIndexOf("/");
			if (lastSlash==-1) return "";
			return s.Substring(0,lastSlash+1);
		}

		public static string ToBackSlashes (string s)
		{
			return s.Replace("/","\\");
		}

		public static string ToForwardSlashes (string s)
		{
			return s.Replace("\\","/");
		}
	}
}
