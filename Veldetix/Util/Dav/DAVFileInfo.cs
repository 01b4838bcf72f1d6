/*
 * Wraps a single WebDAV resource as a file. Each member opens the ADO record inherited from DAV at
 * the resource URL through OpenADORecord, reads or writes, then closes the record in a finally
 * block so the next call can reopen it. ParseOLEDBError throws a mapped exception in every case,
 * so a COM catch block never falls through to a normal return. GetAttribute answers from the
 * cached Fields, which a directory listing fills, before asking the server. CopyToRemoteManual
 * alone bypasses ADO and sends a plain HTTP PUT.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using ADODB;

namespace Veldetix.Util.Dav
{
	/// <summary>
	/// Emulates the System.IO.FileInfo class to support WebDAV
	/// </summary>
	public sealed class DAVFileInfo : DAV
	{
		#region Constructors

		public DAVFileInfo(string path, string username, string password) : base(path, username, password)
		{
			_name = _path.Substring(_path.LastIndexOf("/") + 1);
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets a boolean value specifying whether the file exists
		/// </summary>
		public bool Exists
		{
			get
			{
				bool returnVal = false;
				try
				{
					OpenADORecord(this._adodbRecord, "", "URL=" + _path, ConnectModeEnum.adModeRead, RecordCreateOptionsEnum.adFailIfNotExists, RecordOpenOptionsEnum.adOpenRecordUnspecified, _username, _password);
					
					// Any resource whose DAV:iscollection value is not the text "True" counts as a
					// file, so an existing folder reports false.
					if (!_adodbRecord.Fields["DAV:iscollection"].Value.ToString().Equals("True"))
					{
						returnVal = true;
					}
				}
				catch (COMException e)
				{
					try
					{
						ParseOLEDBError(e, "Error checking existence of file: " + FullName);
					}
					catch (DirectoryNotFoundException)
					{
						// Only the not-found mapping becomes false; every other mapped exception
						// leaves the getter after the finally closes the record.
						return false;
					}
				}
				finally
				{
					if (this._adodbRecord.State != ObjectStateEnum.adStateClosed) this._adodbRecord.Close();
				}
				return returnVal;
			}
		}

		/// <summary>
		/// Gets the length of the file, in bytes
		/// </summary>
		public long Length
		{
			get
			{
				long returnVal = 0;
				// GetAttribute opens, closes and maps errors on its own, so a file from a
				// directory listing answers from its cached getcontentlength with no server call;
				// a non-numeric value makes long.Parse throw instead of returning 0.
				try
				{
					// Parsed as long, so sizes above int.MaxValue are read too.
					returnVal = long.Parse(GetAttribute("DAV:getcontentlength"));
				}
				catch (COMException e)
				{
					ParseOLEDBError(e, "Error checking size of file: " + FullName); 
				}
				finally
				{
					if (this._adodbRecord.State != ObjectStateEnum.adStateClosed) this._adodbRecord.Close();
				}
				return returnVal;
			}
		}

		/// <summary>
		/// Gets the timestamp of the last modification time of file, as local time
		/// </summary>
		public DateTime LastWriteTime
		{
			get
			{
				DateTime returnVal = DateTime.MinValue;
				try
				{
					OpenADORecord(this._adodbRecord, "", "URL=" + _path, ConnectModeEnum.adModeRead, RecordCreateOptionsEnum.adFailIfNotExists, RecordOpenOptionsEnum.adOpenRecordUnspecified, this._username, this._password);
					// This always reads from the server, not the cached Fields, and parses with
					// the current culture's DateTime.Parse rules before the local-time conversion
					// on return.
					returnVal = DateTime.Parse(_adodbRecord.Fields["DAV:getlastmodified"].Value.ToString());
				}
				catch (COMException e)
				{
					ParseOLEDBError(e, "Error checking timestamp of file: " + FullName); 
				}
				finally
				{
					if (this._adodbRecord.State != ObjectStateEnum.adStateClosed) this._adodbRecord.Close();
				}
				return returnVal.ToLocalTime();
			}
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// Copies this file to another file on the WebDAV server.
		/// </summary>
		public void CopyTo(string path)
		{
			try
			{
				OpenADORecord(_adodbRecord, "", "URL=" + _path, ConnectModeEnum.adModeWrite, RecordCreateOptionsEnum.adFailIfNotExists, RecordOpenOptionsEnum.adOpenRecordUnspecified, _username, _password);
				// CopyRecord copies the opened resource to the destination URL in path with the
				// same credentials; the final false makes the call synchronous.
				this._adodbRecord.CopyRecord("", path, this._username, this._password, CopyRecordOptionsEnum.adCopyUnspecified, false);
			}
			catch (COMException e)
			{
				ParseOLEDBError(e, "Error copying file: " + FullName + " to: " + path);
			}
			finally
			{
				if (this._adodbRecord.State != ObjectStateEnum.adStateClosed) this._adodbRecord.Close();
			}
		}

		/// <summary>
		/// Moves this file to another file on the WebDAV server.
		/// </summary>
		public void Move(string path)
		{
			// Move is a copy followed by a delete, not one server-side move, so if Delete throws,
			// both the source and the copy remain.
			CopyTo(path);
			Delete();
		}
		
		/// <summary>
		/// Gets the value of a DAV property
		/// </summary>
		/// <param name="fieldname">The property name (including DAV namespace prefix)</param>
		public string GetAttribute(string fieldname)
		{
			string returnVal = null;
			// Cached values win: a file from DAVDirectoryInfo.GetFiles returns what its listing
			// fetched, keyed as namespace plus local name, such as "DAV:getcontentlength", even if
			// the server has since changed.
			if (_fields.ContainsKey(fieldname))
			{
				return _fields[fieldname].ToString();
			}

			try
			{
				OpenADORecord(this._adodbRecord, "", "URL=" + _path, ConnectModeEnum.adModeRead, RecordCreateOptionsEnum.adFailIfNotExists, RecordOpenOptionsEnum.adOpenRecordUnspecified, this._username, this._password);
				returnVal = _adodbRecord.Fields[fieldname].Value.ToString();
			}
			catch (COMException e)
			{
				ParseOLEDBError(e, "Error reading attribute: " + fieldname + " on file: " + FullName); 
			}
			finally
			{
				if (this._adodbRecord.State != ObjectStateEnum.adStateClosed) this._adodbRecord.Close();
			}
			return returnVal;
		}

		/// <summary>
		/// Sets the value of a DAV property
		/// </summary>
		/// <param name="fieldname">The property name (including DAV namespace prefix)</param>
		/// <param name="fieldval">The property value</param>
		public void SetAttribute(string fieldname, string fieldval)
		{
			try
			{
				OpenADORecord(this._adodbRecord, "", "URL=" + _path, ConnectModeEnum.adModeReadWrite, RecordCreateOptionsEnum.adFailIfNotExists, RecordOpenOptionsEnum.adOpenRecordUnspecified, this._username, this._password);
				// Setting and saving the field is retried up to four times, one second apart; the
				// fourth failure is rethrown, where a COMException reaches the outer catch for
				// mapping and any other type propagates unchanged.
				for (int retryCount = 1; retryCount <= 4; retryCount++)
				{
					try
					{
						_adodbRecord.Fields[fieldname].Value = fieldval;
						_adodbRecord.Fields.Update();
						break;
					}
					catch (Exception e)
					{
						if (retryCount == 4) throw e;
						System.Threading.Thread.Sleep(1000);
					}
				}
			}
			catch (COMException e)
			{
				ParseOLEDBError(e, "Error setting attribute: " + fieldname + " on file: " + FullName + " to: " + fieldval); 
			}
			finally
			{
				if (this._adodbRecord.State != ObjectStateEnum.adStateClosed) this._adodbRecord.Close();
			}
		}

		/// <summary>
		/// Copies the WebDAV file to a local file
		/// </summary>
		public void CopyToLocal(string localfile)
		{
			ADODB.Stream fstream = new ADODB.StreamClass();
			try
			{
				OpenADORecord(this._adodbRecord, "", "URL=" + _path, ConnectModeEnum.adModeRead, RecordCreateOptionsEnum.adFailIfNotExists, RecordOpenOptionsEnum.adOpenRecordUnspecified, this._username, _password);

				// The stream is opened from the already open record, switched to binary so bytes
				// are saved unchanged, and written to localfile, replacing any existing file.
				for (int retryCount = 1; retryCount <= 4; retryCount++)
				{
					try
					{
						fstream.Open(this._adodbRecord, ConnectModeEnum.adModeReadWrite, StreamOpenOptionsEnum.adOpenStreamFromRecord, this._username, this._password);
						fstream.Type = StreamTypeEnum.adTypeBinary;
						fstream.SaveToFile(localfile, SaveOptionsEnum.adSaveCreateOverWrite);
						fstream.Close();
						break;
					}
					catch (Exception e)
					{
						if (retryCount == 4) throw e;
						// Closing the stream before the next attempt lets Open be called again on
						// the same stream object.
						if (fstream.State != ObjectStateEnum.adStateClosed) fstream.Close();
						System.Threading.Thread.Sleep(1000);
					}
				}
			}
			catch (COMException e)
			{
				ParseOLEDBError(e, "Error copying file: " + FullName + " to: " + localfile); 
			}
			finally
			{
				if (this._adodbRecord.State != ObjectStateEnum.adStateClosed) this._adodbRecord.Close();
				if (fstream.State != ObjectStateEnum.adStateClosed) fstream.Close();
			}
		}

		/// <summary>
		/// Copies a local file to a WebDAV file
		/// </summary>
		/// <param name="localfile">Path to local file to be copied</param>
		public void CopyToRemote(string localfile)
		{
			ADODB.Stream fstream = new ADODB.StreamClass();
			try
			{
				// adCreateOverwrite opens the resource whether or not it exists, replacing any
				// existing one, before its stream is loaded from the local file.
				OpenADORecord(this._adodbRecord, "", "URL=" + _path, ConnectModeEnum.adModeReadWrite, RecordCreateOptionsEnum.adCreateOverwrite, RecordOpenOptionsEnum.adOpenRecordUnspecified, this._username, this._password);
				
				for (int retryCount = 1; retryCount <= 4; retryCount++)
				{
					try
					{
						fstream.Open(this._adodbRecord, ConnectModeEnum.adModeReadWrite, StreamOpenOptionsEnum.adOpenStreamFromRecord, this._username, this._password);
						fstream.Type = StreamTypeEnum.adTypeBinary;
						fstream.LoadFromFile(localfile);
						fstream.Close();
						break;
					}
					catch (Exception e)
					{
						if (retryCount == 4) throw e;
						if (fstream.State != ObjectStateEnum.adStateClosed) fstream.Close();
						System.Threading.Thread.Sleep(1000);
					}
				}
			}
			catch (COMException e)
			{
				ParseOLEDBError(e, "Error copying file: " + localfile + " to: " + FullName); 
			}
			finally
			{
				if (this._adodbRecord.State != ObjectStateEnum.adStateClosed) this._adodbRecord.Close();
				if (fstream.State != ObjectStateEnum.adStateClosed) fstream.Close();
			}
		}

		/// <summary>
		/// Manually copies a file (no third party API)
		/// </summary>
		/// <param name="localFile">The full path to the local file to copy</param>
		public void CopyToRemoteManual(string localFile)
		{
			System.Net.HttpWebRequest webReq = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(_path);
			webReq.PreAuthenticate = true;
			webReq.Credentials = new System.Net.NetworkCredential(_username, _password);
			webReq.ContentType = "application/octet-stream";
			webReq.Method = "PUT";

			FileInfo fileInfo = new FileInfo(localFile);
			// The whole file is buffered in memory, with its length cast to int for the array
			// size.
			int length = (int)fileInfo.Length;

			using (Stream PutStream = webReq.GetRequestStream())
			{
				byte[] buffer = new byte[length];
				using (Stream FileStream = File.OpenRead(localFile))
				{
					FileStream.Read(buffer,0,length);
				}

				int writeBufferSize = 4096;
				// For 10000 bytes, remainder is 1808 and fullChunks is 2, so 4096 bytes go from
				// offsets 0 and 4096, then 1808 from 8192; an empty file writes once with zero
				// bytes.
				int remainder = length % writeBufferSize;
				int fullChunks = (length - remainder)/writeBufferSize;
				int i;
				for (i = 0; i < fullChunks; i++)
				{
					PutStream.Write(buffer, (i * writeBufferSize),writeBufferSize);
				}
				PutStream.Write(buffer,fullChunks * writeBufferSize,remainder);
			}

			using (System.Net.WebResponse webResponse = webReq.GetResponse())
			{
				// The response headers are printed to the console; an error status surfaces as a
				// WebException from GetResponse instead.
				Console.WriteLine("Success: " + webResponse.Headers);
			}
		}

		/// <summary>
		/// Removes the file from the WebDAV server.
		/// </summary>
		public void Delete()
		{
			try
			{
				OpenADORecord(this._adodbRecord, "", "URL=" + _path, ConnectModeEnum.adModeWrite, RecordCreateOptionsEnum.adFailIfNotExists, RecordOpenOptionsEnum.adOpenRecordUnspecified, this._username, this._password);
				// Folders are refused; FileNotFoundException is not a COMException, so it skips
				// the catch and propagates after the finally closes the record.
				if (this._adodbRecord.Fields["DAV:iscollection"].Value.ToString().Equals("True"))
				{
					throw new FileNotFoundException("The file name is invalid."); 
				}

				this._adodbRecord.DeleteRecord("", false);
			}
			catch (COMException e)
			{
				ParseOLEDBError(e, "Error deleting file: " + FullName); 
			}
			finally
			{
				if (this._adodbRecord.State != ObjectStateEnum.adStateClosed) this._adodbRecord.Close();
			}
		}

		/// <summary>
		/// Creates the file on the WebDAV server.
		/// </summary>
		public void Create()
		{
			try
			{
				// adCreateNonCollection creates a plain resource at the URL; opening it is the
				// whole operation, and the finally only closes it.
				OpenADORecord(this._adodbRecord, "", "URL=" + _path, ConnectModeEnum.adModeReadWrite, RecordCreateOptionsEnum.adCreateNonCollection, RecordOpenOptionsEnum.adOpenRecordUnspecified, this._username, this._password);
			}
			catch (COMException e)
			{
				ParseOLEDBError(e, "Error creating file: " + FullName);
			}
			finally
			{
				if (this._adodbRecord.State != ObjectStateEnum.adStateClosed) this._adodbRecord.Close();
			}
		}
		#endregion
	}
}
