using System;
using System.Diagnostics;

namespace Util.EventLog {
	/// <summary>
	/// Summary description for Logging.
	/// </summary>
	public class Logging {
		public Logging() {
		}

		/// <param name="message"></param>
		/// <param name="type"></param>
		/// <param name="eventID"></param>
		/// <param name="category"></param>
		public static void WriteEntry(string message, EventLogEntryType type, int eventID, Int16 category) {
			return;
		}	
		
		/// <param name="message"></param>
		/// <param name="type"></param>
		public static void Failed(string message, EventLogEntryType type) {
			return;
		}	

		/// <param name="message"></param>
		/// <param name="type"></param>
		public static void Passed(string message, EventLogEntryType type) {
			return;
		}	
		
	}
}
