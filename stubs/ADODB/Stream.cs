// Stands in for ADODB.Stream and its class StreamClass (Microsoft ActiveX Data Objects) opened from
// a Record: the content of a WebDAV file, fetched with GET into a local file or sent with PUT from
// one.
using System;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;

namespace ADODB
{
	public interface Stream
	{
		StreamTypeEnum Type { get; set; }
		ObjectStateEnum State { get; }
		void Open(object Source, ConnectModeEnum Mode, StreamOpenOptionsEnum Options, string UserName, string Password);
		void SaveToFile(string FileName, SaveOptionsEnum Options);
		void LoadFromFile(string FileName);
		void Close();
	}

	public class StreamClass : Stream
	{
		private Record _record;
		private StreamTypeEnum _type = StreamTypeEnum.adTypeBinary;

		public StreamTypeEnum Type
		{
			get { return _type; }
			set { _type = value; }
		}

		public ObjectStateEnum State
		{
			get { return _record == null ? ObjectStateEnum.adStateClosed : ObjectStateEnum.adStateOpen; }
		}

		/// <summary>
		/// Opens the content of Source, an open Record.
		/// </summary>
		public void Open(object Source, ConnectModeEnum Mode, StreamOpenOptionsEnum Options, string UserName, string Password)
		{
			_record = (Record)Source;
		}

		/// <summary>
		/// Writes the content into FileName, replacing what is there.
		/// </summary>
		public void SaveToFile(string FileName, SaveOptionsEnum Options)
		{
			using (HttpWebResponse response = _record.Send("GET", null, null))
			using (System.IO.Stream content = response.GetResponseStream())
			{
				try
				{
					using (FileStream file = File.Create(FileName))
						content.CopyTo(file);
				}
				catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
				{
					throw new COMException("Write to file failed: " + FileName + ": " + e.Message, Record.E_FILEWRITE);
				}
			}
		}

		/// <summary>
		/// Makes the content that of FileName.
		/// </summary>
		public void LoadFromFile(string FileName)
		{
			byte[] content;
			try
			{
				content = File.ReadAllBytes(FileName);
			}
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
			{
				throw new COMException("File could not be opened: " + FileName + ": " + e.Message, Record.E_FILEOPEN);
			}
			_record.Send("PUT", content, "application/octet-stream").Close();
		}

		public void Close()
		{
			_record = null;
		}
	}
}
