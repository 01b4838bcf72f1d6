using System;
using System.IO;
using System.Net;
using System.Collections;
using System.Text;
using System.Xml;
using System.Runtime.InteropServices;

using ADODB;

namespace Veldetix.Util.Dav
{
	/// <summary>
	/// Base class for DAV objects.
	/// </summary>
	public class DAV
	{
		/// <summary>
		/// Store username to authenticate
		/// </summary>
		protected string _username;

		/// <summary>
		/// Store password to authenticate
		/// </summary>
		protected string _password;

		/// <summary>
		/// Full path
		/// </summary>
		protected string _path;

		/// <summary>
		/// Name
		/// </summary>
		protected string _name;

		/// <summary>
		/// Host
		/// </summary>
		protected string _host;

		/// <summary>
		/// ADO record used to access the resource
		/// </summary>
		protected ADODB.Record _adodbRecord;

		/// <summary>
		/// Cached attributes
		/// </summary>
		protected Hashtable _fields = new Hashtable();

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="path">The URL path of the DAV resource</param>
		/// <param name="username">Username</param>
		/// <param name="password">Password</param>
		public DAV(string path, string username, string password)
		{
			// Credentials are kept per object and passed on every record open, copy and web
			// request; child objects built from listings are given the same pair.
			this._username = username;
			this._password = password;
			this._path = path;
			// Throws UriFormatException for a relative or malformed path, so every DAV object
			// needs an absolute URL.
			this._host = new Uri(_path).Host;
			// One record is reused by all operations on this object; each operation opens it and
			// must close it again in its finally block before the next one can open it.
			_adodbRecord = new RecordClass();
		}

		/// <summary>
		/// Get/Set the cached DAV properties (used internally)
		/// </summary>
		public Hashtable Fields
		{
			get { return this._fields; }
			set { this._fields = value; }
		}

		/// <summary>
		/// Gets the full path of the DAV resource
		/// </summary>
		public string FullName
		{
			get { return System.Web.HttpUtility.UrlDecode(_path); }
		}

		/// <summary>
		/// Gets the name of the DAV resource
		/// </summary>
		public string Name
		{
			get { return System.Web.HttpUtility.UrlDecode(_name); }
		}

		/// <summary>
		/// Gets the server host name
		/// </summary>
		public string Host
		{
			get { return _host; }
		}

		#region Internal Methods

		/// <summary>
		/// Parses the "multistatus" XML document response from a Web DAV PROPFIND query.
		/// </summary>
		/// <param name="xmlDoc">XML document to parse</param>
		/// <returns>A list of DAV resources encapsulated into DAVResponse objects</returns>
		internal DAVResponse[] ParseDAVXMLResponse(XmlDocument xmlDoc)
		{
			ArrayList davResponseCollection = new ArrayList();

			XmlNamespaceManager xmlNSManager = new XmlNamespaceManager(xmlDoc.NameTable);

			// NameTable.Get returns null when "DAV:" never occurs in the document, such as the
			// empty-response placeholder, and then no response nodes are matched.
			string namespaceDAV = xmlDoc.NameTable.Get("DAV:");
			XmlNodeList xmlResponseNodes = xmlDoc.GetElementsByTagName("response", namespaceDAV);

			foreach (XmlNode xmlNode in xmlResponseNodes)
			{
				DAVResponse davResponse = new DAVResponse();
				davResponse.IsCollection = false;

				XmlNodeReader xmlReader = new XmlNodeReader(xmlNode);
		
				string currentNodeQName = "";
				string prevNodeQName = "";

				while (!xmlReader.EOF)
				{
					if (!xmlReader.Read()) break;
					switch (xmlReader.NodeType)
					{
						case XmlNodeType.Element :
							// Names are keyed as namespace URI plus local name, e.g. "DAV:" +
							// "href" gives "DAV:href", whatever prefix the server chose.
							currentNodeQName = xmlReader.LookupNamespace(xmlReader.Prefix) + xmlReader.LocalName;
							// A collection is recognised only when a collection element comes
							// straight after resourcetype in document order.
							if (prevNodeQName.Equals("DAV:resourcetype") && (currentNodeQName.Equals("DAV:collection")))
							{
								davResponse.IsCollection = true;
							}
							prevNodeQName = currentNodeQName;
							break;

						case XmlNodeType.Text :
							
							if (currentNodeQName == "DAV:status")
							{
								string status = xmlReader.Value;
							}
							else if (currentNodeQName == "DAV:href")
							{
								// The href decides which resource this response describes; without
								// one, Uri stays null and the comparison below throws.
								string uri = xmlReader.Value;
								
								//The protocol/host/port part of the URI retrieved don't match those I've entered
								//So I have to make sure to use the same protocol/host/port so that I can access the proper pages)
								if (!uri.StartsWith("http"))
								{
									string uriprefix = _path.Split("//".ToCharArray())[0] + "//";
									// The scheme of _path and its host and port are carried over
									// to relative hrefs.
									davResponse.Uri = new Uri(new Uri(uriprefix + new Uri(_path).Authority), uri);
								}
								else
								{
									davResponse.Uri = new Uri(uri);
								}
							}
							else if (currentNodeQName == "DAV:iscollection")
							{
								string val = xmlReader.Value;
								if (val.Equals("1")) davResponse.IsCollection = true;
							}
							else if (currentNodeQName.Length > 0)
							{
								string val = xmlReader.Value;
								// Empty text values are dropped, so a property missing from
								// Properties may have been returned empty.
								if (val.Length > 0) davResponse.Properties.Add(currentNodeQName, val);
							}
							break;
					}
				}

				// if the uri of the response object is the same as the directory we are trying to list
				// then we want to ignore it because it is not actually a valid file (just the containing directory)
				if (!System.Web.HttpUtility.UrlDecode(davResponse.Uri.AbsoluteUri).ToUpper().Equals(System.Web.HttpUtility.UrlDecode(_path).ToUpper())) davResponseCollection.Add(davResponse);
			}
			return (DAVResponse[])davResponseCollection.ToArray(typeof(DAVResponse));
		}
		#endregion

		#region Protected Methods

		/// <summary>
		/// Reads directory contents
		/// </summary>
		/// <param name="properties">Properties to query</param>
		protected DAV[] ReadDirectoryContents(Hashtable properties)
		{
			System.Net.WebRequest httpSourceRequest = System.Net.WebRequest.Create(_path);

			XmlDocument xmlDoc = new XmlDocument();

			// These three properties are always requested so that listings can tell files from
			// folders and report sizes.
			string[] STANDARD_PROPERTIES = {"resourcetype", "iscollection", "getcontentlength"};
			if (properties.ContainsKey("DAV"))
			{
				string[] davprops = (string[])properties["DAV"];
				ArrayList props = new ArrayList();
				props.AddRange(davprops);

				foreach (string s in STANDARD_PROPERTIES)
				{
					if (Array.IndexOf(davprops, s) == -1)
					{
						props.Add(s);
					}
				}
				// The caller's Hashtable is modified in place, so the merged DAV list stays
				// visible to the caller afterwards.
				properties["DAV"] = props.ToArray(typeof(string));
			}
			else
			{
				properties.Add("DAV", STANDARD_PROPERTIES);
			}
			Hashtable nsprefixes = new Hashtable();
			string nsdef = "";
			// Prefixes run 'a', 'b', 'c' in Hashtable enumeration order, so the prefix given to
			// DAV varies with the other keys.
			char nsname = 'a';
			foreach (DictionaryEntry entry in properties)
			{
				nsprefixes.Add(entry.Key.ToString(), nsname);
				// Each key becomes a namespace with a colon appended, e.g. "DAV" declares
				// xmlns:a="DAV:".
				nsdef += "xmlns:" + nsname + "=\"" + entry.Key + ":\" ";
				nsname++;
			}

			string primarynsprefix = nsprefixes["DAV"].ToString();
			string xmlReqBody = "<?xml version=\"1.0\"?><" + primarynsprefix + ":propfind " + nsdef + ">";
			xmlReqBody += "<" + primarynsprefix + ":prop>";
			foreach (DictionaryEntry entry in properties)
			{
				string prefix = nsprefixes[entry.Key.ToString()].ToString();
				string[] props = (string[])entry.Value;
				foreach (string prop in props)
				{
					xmlReqBody += "<" + prefix + ":" + prop + "/>";
				}
			}
			xmlReqBody += "</" + primarynsprefix + ":prop></" + primarynsprefix + ":propfind>";

			// Loading the built string checks that it is well-formed XML before it is sent.
			xmlDoc.LoadXml(xmlReqBody);
			byte[] request = System.Text.Encoding.ASCII.GetBytes(xmlDoc.OuterXml);

			httpSourceRequest.PreAuthenticate = true;
			httpSourceRequest.Credentials = new NetworkCredential(_username, _password, "");
			httpSourceRequest.ContentType = "text/xml";
			httpSourceRequest.ContentLength = (long)request.Length;
			httpSourceRequest.Method = "PROPFIND";
			// Depth 1 lists the folder and its direct children only, not deeper levels.
			httpSourceRequest.Headers.Add("Depth", "1");

			XmlDocument davResponse = GetDAVResponse(request, httpSourceRequest);
			DAVResponse[] responses = ParseDAVXMLResponse(davResponse);
		
			ArrayList returnVal = new ArrayList();
			foreach (DAVResponse response in responses)
			{
				// The last URI segment is the child's own name; a folder's segment keeps its
				// trailing slash, e.g. "sub/".
				string uriDir = response.Uri.Segments[(response.Uri.Segments.Length - 1)];
				string collectionStatus = "";
				
				if (response.IsCollection)
				{
					collectionStatus = "True";
				}
				else
				{
					collectionStatus = "False";
				}

				// An empty last segment (only the root "/" segment) yields no item.
				if (uriDir.Length > 0)
				{
					// Children are addressed by appending the name to this path, so _path must end
					// in "/", as DAVDirectoryInfo ensures.
					DAV davItem = new DAV(_path + uriDir, _username, _password);
					// Stored as the strings "True" or "False" because the directory listings
					// compare against those exact strings.
					davItem.Fields.Add("DAV:iscollection", collectionStatus);
					foreach (DictionaryEntry entry in response.Properties)
					{
						if (entry.Value.ToString().Length > 0)
						{
							davItem.Fields.Add(entry.Key.ToString(), entry.Value.ToString());
						}
					}
					returnVal.Add(davItem);
				}
			}

			return ((DAV[])returnVal.ToArray(typeof(DAV)));
		}

		/// <summary>
		/// Parses OLE DB exceptions thrown during COM calls
		/// </summary>
		/// <param name="e">The COMException that was thrown</param>
		/// <param name="msg">The custom error message</param>
		protected void ParseOLEDBError(COMException e, string msg)
		{
			switch (e.ErrorCode)
			{
				// Every branch throws, so callers never continue normally after this call.
				case unchecked((int)0x80040e98) :
					throw new IOException("Write failed because object exists\n" + msg, e);
				case unchecked((int)0x80040e09) :
					throw new UnauthorizedAccessException("Access denied\n" + msg, e);
				case unchecked((int)0x80040e19) :
					throw new DirectoryNotFoundException("Directory not found\n" + msg, e);
				case unchecked((int)0x800a0bba) :
					throw new IOException("File could not be opened\n" + msg, e);
				case unchecked((int)0x800a0bbc) :
					throw new IOException("Write to file failed\n" + msg, e);
				default :
					// Unrecognised codes surface as a plain Exception with the numeric code in the
					// message.
					throw new Exception("Unknown OLE DB Exception (Error# " + e.ErrorCode + ")\n" + msg, e);
			}
		}

		/// <summary>
		/// Convenience method for opening an ADODB.Record with automatic retry on exception
		/// </summary>
		/// <param name="record">The record to open</param>
		/// <param name="source">The source URI for the record</param>
		/// <param name="activeConnection">The active connection for the record</param>
		/// <param name="conMode">Connection mode of the record</param>
		/// <param name="createMode">Creation mode of the record</param>
		/// <param name="recordMode">Record open mode</param>
		/// <param name="username">Username for authentication</param>
		/// <param name="password">Password for authentication</param>
		protected void OpenADORecord(ADODB.Record record, object source, object activeConnection, ConnectModeEnum conMode, RecordCreateOptionsEnum createMode, RecordOpenOptionsEnum recordMode, string username, string password)
		{
			// Up to four attempts, one second apart, for errors that may be temporary.
			for (int retryCount = 1; retryCount <= 4; retryCount++)
			{
				try
				{
					record.Open(source, activeConnection, conMode, createMode, recordMode, username, password);
					break;
				}
				catch (COMException e)
				{
					try
					{
						ParseOLEDBError(e, "Error trying to open record");
					}
					catch (DirectoryNotFoundException)
					{
						// Missing-directory and access-denied errors are not retried and rethrow
						// the original COMException for the caller to map.
						throw e;
					}
					catch (UnauthorizedAccessException)
					{
						throw e;
					}
					catch
					{
						System.Threading.Thread.Sleep(1000);
						if (retryCount == 4)
						{
							// After the fourth failure the original COMException is rethrown, not
							// the mapped exception.
							throw e;
						}
					}
					continue;
				}
			}
		}

		/// <summary>
		/// Returns an XML document object based on the response of a DAV web query
		/// </summary>
		/// <param name="arrData">The query itself</param>
		/// <param name="HTTPRequest">The request object to submit, should have all properties filled in except ContentStream</param>
		protected XmlDocument GetDAVResponse(byte[] arrData, WebRequest HTTPRequest)
		{
			XmlDocument xmlDoc = new XmlDocument();
			if (arrData != null)
			{
				// A null body skips writing, for requests that send no content.
				Stream str = HTTPRequest.GetRequestStream();
				str.Write(arrData, 0, arrData.Length);
				str.Close();
			}
			HttpWebResponse httpWebResponse = (HttpWebResponse)HTTPRequest.GetResponse();
			Stream streamResponse = httpWebResponse.GetResponseStream();
			StreamReader streamReader = new StreamReader(streamResponse);
			string str2 = streamReader.ReadToEnd();
			streamReader.Close();
			httpWebResponse.Close();
			if (str2 == "")
			{
				// An empty response is swapped for a placeholder document so that LoadXml does not
				// throw.
				str2 = "<?xml version=\"1.0\" ?><NoResponse></NoResponse>";
			}
			XmlDocument doc = new XmlDocument();
			// With no resolver, external DTDs and entities in the server's XML are not fetched.
			doc.XmlResolver = null;
			doc.LoadXml(str2);
			return doc;
		}
		#endregion
	}
}
