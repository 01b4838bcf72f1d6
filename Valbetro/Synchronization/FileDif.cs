/*
 * Records how one file compares between the local folder and the repository, with both sizes;
 * CompareTo orders entries by local name, ignoring case under en-US rules.
 */
using System;
using System.Globalization;

namespace Valbetro.Synchronization
{
	public sealed class FileDif : IComparable
	{
		public enum DifStatus 
		{
			IDENTICAL = 1,
			NEWER_REP = 2,
			NEWER_LOCAL = 3,
			ONLY_REP = 4,
			ONLY_LOCAL = 5
		}

		public string LocalFile;
		public string RemoteFile;
		public DifStatus Status;
		public long LocalSize;
		public long RemoteSize;

		public int CompareTo(Object fd) 
		{
			return String.Compare(LocalFile, ((FileDif) fd).LocalFile,true, new CultureInfo("en-US", false));
		}
	}

}
