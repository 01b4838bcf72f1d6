/*
 * Represents one file on a WebDAV server and works on it through an ADODB Record opened by URL
 * with the stored credentials. Each operation opens the shared record through the base class's
 * retrying OpenADORecord, does its work, and closes the record in a finally block so the next call
 * can open it again. COM failures go to ParseOLEDBError, which always throws an IO, access or
 * general exception in their place. Stream copies add their own four-try retry, while
 * CopyToRemoteManual sends an HTTP PUT directly.
 */
using System;
using ADODB;
using System.IO;
using System.Threading;
using System.Net;
using System.Runtime.InteropServices;

namespace Util.Dav
{
	public sealed class DAVFileInfo:DAV
	{
		public DAVFileInfo(string path, string username, string password):base(path,username,password)
		{
			_name=_path.Substring(_path.LastIndexOf("/")+1);
		}
		
		public void CopyTo (string path)
		{
			try
			{
				OpenADORecord(_adodbRecord,"","URL="+_path,ConnectModeEnum.adModeWrite,
					RecordCreateOptionsEnum.adFailIfNotExists,RecordOpenOptionsEnum.adOpenRecordUnspecified,_username,_password);
				// The target path is handed to CopyRecord as given; the finally block then closes
				// the record so later calls on this object can reopen it.
				_adodbRecord.CopyRecord("",path,_username,_password,CopyRecordOptionsEnum.adCopyUnspecified,false);
			}
			catch(COMException e)
			{DAV.ParseOLEDBError (e, "Error copying file: "+FullName+" to: "+path);}
			finally
			{
				if (_adodbRecord.State!=ObjectStateEnum.adStateClosed) _adodbRecord.Close();
			}
		}//End Copy

		public void CopyToLocal(string localfile)
		{
			ADODB.Stream OADOStream=new StreamClass();
			try
			{
				OpenADORecord(_adodbRecord,"","URL="+_path,ConnectModeEnum.adModeRead,
					RecordCreateOptionsEnum.adFailIfNotExists,RecordOpenOptionsEnum.adOpenRecordUnspecified,_username,_password);
				// Tries to open a binary stream on the record and save it up to four times, one
				// second apart; a successful pass breaks out, and the fourth failure is rethrown
				// so a COMException reaches the outer catch.
				for(int i=1;i<=4;++i)
				{
					try
					{
						OADOStream.Open((object)_adodbRecord,
							ConnectModeEnum.adModeReadWrite,
							StreamOpenOptionsEnum.adOpenStreamFromRecord,_username,_password);
						OADOStream.Type=StreamTypeEnum.adTypeBinary;
						OADOStream.SaveToFile(localfile,SaveOptionsEnum.adSaveCreateOverWrite);
						OADOStream.Close ();
					}
					catch (Exception) 
					{
						if (i==4) throw;
						if (OADOStream.State!=ObjectStateEnum.adStateClosed)
						{
							OADOStream.Close();
						}
						Thread.Sleep(1000); 
						continue;
					}
					break;
				}
			}
			catch(COMException e)
			{DAV.ParseOLEDBError (e, "Error copying file: "+FullName+" to: "+localfile);}
			finally
			{
				if (_adodbRecord.State!=ObjectStateEnum.adStateClosed) _adodbRecord.Close();
				if (OADOStream.State!=ObjectStateEnum.adStateClosed) OADOStream.Close();
			}
		}//End Copy to local

		public void CopyToRemote(string localfile)
		{
			ADODB.Stream OADOStream=new StreamClass();
			try
			{
				// adCreateOverwrite creates the remote file or replaces an existing one, and its
				// content is then loaded from the local file through the same four-try stream loop
				// as CopyToLocal.
				OpenADORecord(_adodbRecord,"","URL="+_path,ConnectModeEnum.adModeReadWrite,
					RecordCreateOptionsEnum.adCreateOverwrite,RecordOpenOptionsEnum.adOpenRecordUnspecified,_username,_password);
				for(int i=1;i<=4;++i)
				{
					try
					{
						OADOStream.Open((object)_adodbRecord,
							ConnectModeEnum.adModeReadWrite,
							StreamOpenOptionsEnum.adOpenStreamFromRecord,_username,_password);
						OADOStream.Type=StreamTypeEnum.adTypeBinary;
						OADOStream.LoadFromFile(localfile);
						OADOStream.Close ();
					}
					catch (Exception) 
					{
						if (i==4) throw;
						if (OADOStream.State!=ObjectStateEnum.adStateClosed)
						{
							OADOStream.Close();
						}
						Thread.Sleep(1000); 
						continue;
					}
					break;
				}
			}
			catch(COMException e)
			{DAV.ParseOLEDBError (e, "Error copying file: "+localfile+" to: "+FullName);}
			finally
			{
				if (_adodbRecord.State!=ObjectStateEnum.adStateClosed) _adodbRecord.Close();
				if (OADOStream.State!=ObjectStateEnum.adStateClosed) OADOStream.Close();
			}
		}//End Copy to Remote

		/// <summary>
		/// Sends the file by a direct HTTP PUT with the stored credentials instead of through
		/// ADODB, and reads the whole local file into memory first.
		/// </summary>
		public void CopyToRemoteManual(string localFile)
		{
			// PUT the file into dav store

			HttpWebRequest req = (HttpWebRequest)WebRequest.Create(_path);
			req.PreAuthenticate=true;
			req.Credentials = new NetworkCredential(_username, _password, "");
			req.ContentType = "application/octet-stream";
			req.Method = "PUT";

			int iFileLen = (int)(new FileInfo (localFile).Length);
			using (System.IO.Stream reqStream = req.GetRequestStream ())
			{
				byte [] inStreamData = new byte [iFileLen];
				using (System.IO.Stream inStream = File.OpenRead (localFile))
				{
					inStream.Read (inStreamData, 0, iFileLen);
				}
			
				// send it in larger chunks  ...
				int iChunkSize = 4096;
				// Splits the data into whole 4096-byte chunks plus a remainder: a 10000-byte file
				// gives iExtra 1808 and iChunks 2, so the loop writes at offsets 0 and 4096 and
				// then 1808 bytes at 8192.
				int iExtra = iFileLen % iChunkSize;
				int iChunks = (iFileLen - iExtra) / iChunkSize;
				int i = 0;
				for (i = 0; i < iChunks; i ++)
				{
					reqStream.Write (inStreamData, i * iChunkSize, iChunkSize);
				}
				// After the loop i equals iChunks, so this writes the remainder right after the
				// last full chunk; for an empty file it writes zero bytes at offset 0.
				reqStream.Write (inStreamData, i * iChunkSize, iExtra);
			}
			
			// Getting the response completes the PUT; an error status surfaces as a WebException
			// from GetResponse, not through ParseOLEDBError.
			using (WebResponse response = req.GetResponse ())
			{
				Console.WriteLine ("Success: " + response.Headers);
			}
		}//End Copy to remote

		/// <summary>
		/// True only when the URL opens and its DAV:iscollection field is not True; an error that
		/// ParseOLEDBError maps to DirectoryNotFoundException returns false, while its other
		/// exceptions propagate.
		/// </summary>
		public bool Exists
		{
			get
			{
				bool fileExists=false;
				try
				{
					OpenADORecord(_adodbRecord,"","URL="+_path,ConnectModeEnum.adModeRead,
						RecordCreateOptionsEnum.adFailIfNotExists,RecordOpenOptionsEnum.adOpenRecordUnspecified,_username,_password);
					//Return false if the path is a folder
					if (_adodbRecord.Fields["DAV:iscollection"].Value.ToString().Equals("True"))
					{
						return fileExists;
					}
					fileExists=true;
				}
				catch (COMException e)
				{
					try {DAV.ParseOLEDBError (e, "Error checking existence of file: "+FullName);}
					//File does not exist  (Return false if not a correct directory name)
					catch (DirectoryNotFoundException) {return false;}
				}
				finally
				{
					if (_adodbRecord.State!=ObjectStateEnum.adStateClosed)
						_adodbRecord.Close ();
				}
				return fileExists;
			}
		}

		public void Create()
		{
			try
			{
				// Opening with adCreateNonCollection creates the file at the URL; no content is
				// written, and the record is closed at once in the finally block.
				OpenADORecord(_adodbRecord,"","URL="+_path,ConnectModeEnum.adModeReadWrite,
					RecordCreateOptionsEnum.adCreateNonCollection,RecordOpenOptionsEnum.adOpenRecordUnspecified,_username,_password);
			}
			catch(COMException e)
			{DAV.ParseOLEDBError (e, "Error creating file: "+FullName);}
			finally
			{
				if (_adodbRecord.State!=ObjectStateEnum.adStateClosed) _adodbRecord.Close();
			}
		}

		public void Delete()
		{
			try
			{
				OpenADORecord(_adodbRecord,"","URL="+_path,ConnectModeEnum.adModeWrite,
					RecordCreateOptionsEnum.adFailIfNotExists,RecordOpenOptionsEnum.adOpenRecordUnspecified,_username,_password);
				//Raise fileNotFound error if the path is a folder
				if (_adodbRecord.Fields["DAV:iscollection"].Value.ToString().Equals("True"))
				{
					// FileNotFoundException is not a COMException, so it passes the catch below
					// unchanged.
					throw new FileNotFoundException ("The file name is invalid.");
				}
				_adodbRecord.DeleteRecord("",false);
			}
			catch(COMException e)
			{DAV.ParseOLEDBError (e, "Error deleting file: "+FullName);}
			finally
			{
				if (_adodbRecord.State!=ObjectStateEnum.adStateClosed) _adodbRecord.Close();
			}
		}

		/// <summary>
		/// Returns the value from the Fields table when present, as for files built from a
		/// directory listing, keyed like DAV:getcontentlength; otherwise it reads the field from
		/// the server without storing it.
		/// </summary>
		public string GetAttribute(string fieldname)
		{
			string retVal=null;
			//Read value from file attribute collection, if exists
			if (_fields.ContainsKey(fieldname))
			{
				return _fields[fieldname].ToString();
			}
			else
			{
				//Else Query the server
				try
				{
					OpenADORecord(_adodbRecord,"","URL="+_path,ConnectModeEnum.adModeRead,
						RecordCreateOptionsEnum.adFailIfNotExists,RecordOpenOptionsEnum.adOpenRecordUnspecified,_username,_password);
					retVal=_adodbRecord.Fields[fieldname].Value.ToString();
				}
				catch (COMException e)
				{DAV.ParseOLEDBError (e, "Error reading attribute: "+fieldname+" on file: "+FullName);}
				finally
				{
					if (_adodbRecord.State!=ObjectStateEnum.adStateClosed) _adodbRecord.Close();
				}
			}
			return retVal;
		}
		
		/// <summary>
		/// Deletes only after the copy returns; a failed copy throws, because ParseOLEDBError
		/// always throws, so the source is kept.
		/// </summary>
		public void Move(string path)
		{
			CopyTo (path);
			Delete ();
		}

		public void SetAttribute(string fieldname,string fieldval)
		{
			try
			{
				OpenADORecord(_adodbRecord,"","URL="+_path,ConnectModeEnum.adModeReadWrite,
					RecordCreateOptionsEnum.adFailIfNotExists,RecordOpenOptionsEnum.adOpenRecordUnspecified,_username,_password);
				// Sets and saves the field up to four times, one second apart, and rethrows the
				// fourth failure.
				for(int i=1;i<=4;++i)
				{
					try
					{
						_adodbRecord.Fields[fieldname].Value=fieldval;
						_adodbRecord.Fields.Update();
					}
					catch (Exception) 
					{
						if (i==4) throw;
						Thread.Sleep(1000); 
						continue;
					}
					break;
				}
			}
			catch(COMException e)
			{DAV.ParseOLEDBError (e,"Error setting attribute: "+fieldname+" on file: "+FullName+" to: "+fieldval);}
			finally
			{
				if (_adodbRecord.State!=ObjectStateEnum.adStateClosed) _adodbRecord.Close();
			}

		}//End SetAttribute

		public DateTime LastWriteTime
		{
			get
			{
				DateTime lwt=DateTime.MinValue;
				try
				{
					OpenADORecord(_adodbRecord,"","URL="+_path,ConnectModeEnum.adModeRead,
						RecordCreateOptionsEnum.adFailIfNotExists,RecordOpenOptionsEnum.adOpenRecordUnspecified,_username,_password);
					// Parses the server's DAV:getlastmodified text with DateTime.Parse; the getter
					// converts the result to local time before returning.
					lwt=DateTime.Parse(_adodbRecord.Fields["DAV:getlastmodified"].Value.ToString());
				}
				catch(COMException e)
				{DAV.ParseOLEDBError (e,"Error checking timestamp of file: "+FullName);}
				finally
				{
					if (_adodbRecord.State!=ObjectStateEnum.adStateClosed) _adodbRecord.Close();
				}
				return lwt.ToLocalTime();
			}
		}//End LastWriteTime

		public long Length
		{
			get
			{
				long fSize=0;
				try
				{
					// Uses the DAV:getcontentlength value cached from a directory listing when
					// present, otherwise the server value through GetAttribute, and parses it as a
					// long.
					fSize=long.Parse(GetAttribute("DAV:getcontentlength"));
				}
				catch (COMException e)
				{DAV.ParseOLEDBError(e,"Error checking size of file: "+FullName);}
				finally
				{
					if (_adodbRecord.State!=ObjectStateEnum.adStateClosed) _adodbRecord.Close();
				}
				return fSize;
			}
		}
		
	}//End DAVFileInfo Class
}
