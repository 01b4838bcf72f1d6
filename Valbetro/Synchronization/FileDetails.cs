using System;

namespace Valbetro.Synchronization
{
	/// <summary>
	/// One remote file entry; Filename is relative with the platform's directory separator and Date is in local time.
	/// </summary>
	public sealed class FileDetails
	{
		public string Filename;
		public DateTime Date;
		public long Length;
	}
}
