/*
 * Appends timestamped, comma-separated level and message lines to a text file, keeping only
 * entries at or above a minimum level, and reports any failure while writing to the Windows event
 * log.
 */
using System;
using System.IO;

namespace Veldetix.Util.Logging
{
	/// <summary>
	/// Summary description for Log.
	/// </summary>
	public class Log
	{
		public enum LogLevel {Debug=0, Info, Warn, Error, Fatal};
		private string _filename;
		public LogLevel _logLevel = LogLevel.Error;

		public Log(string filename)
		{
			_filename = filename;

		}

		/// <summary>
		/// The file is opened before the level check, so it is created even when the entry is
		/// dropped; with the default Error level, Debug, Info and Warn entries are skipped.
		/// </summary>
		public void Append(LogLevel level, string message)
		{
			// The lock covers this instance only, so separate Log objects on the same file do not
			// wait for each other.
			lock (this)
			{
				StreamWriter streamWriter = null;

				try
				{
					streamWriter = File.AppendText(_filename);
					if (level >= _logLevel) 
					{
						streamWriter.WriteLine(DateTime.Now.ToString() + "," + level + "," + message);
					}
				}
				catch (Exception e)
				{
					System.Diagnostics.EventLog.WriteEntry("Logging exception in Veldetix.Util.Logging:",
						e.ToString(),
						System.Diagnostics.EventLogEntryType.Error);
				}
				finally
				{
					if (streamWriter != null) 
						streamWriter.Close();
				}
			}
		}


		public LogLevel Level
		{
			get 
			{
				return this._logLevel;
			}
			set 
			{
				this._logLevel = value;
			}
		}
	}
}
