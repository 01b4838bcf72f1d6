using System;
using System.IO;

namespace Util.IO {
	/// <summary>Directory Utilities</summary>
	public sealed class Inode {
		private Exception dirXcp;

		/// <summary>
		/// The Exceptions for creating a directory, etc.
		/// </summary>
		public Exception Xcp {
			get {
				return dirXcp;
			}
		}

		public Inode() {
		}
		
		/// <param name="dirName"></param>
		/// <returns></returns>
		public DirectoryInfo MkDir(string dirName) {
			DirectoryInfo fh = null;
			try {
				fh = Directory.CreateDirectory(dirName);
			}
			catch(Exception xcp) {
 				dirXcp = xcp;
			}
			return fh;
		}	// end-of-MkDir


		/// <summary>
		/// Directory.CreateDirectory already creates all missing parents, so this matches MkDir.
		/// </summary>
		public DirectoryInfo MkDirParents(string dirName) {
			DirectoryInfo fh = null;
			try {
				fh = Directory.CreateDirectory(dirName);
			}
			catch(Exception xcp) {
 				dirXcp = xcp;
			}
			return fh;
		}	// end-of-mkDirParent

	}	// end-of-class
}	// end-of-namespace
