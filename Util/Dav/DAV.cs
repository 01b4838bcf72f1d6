using System;
using System.Collections;
using System.Net;
using ADODB;
using System.Xml;
using System.IO;
using System.Threading;
using System.Runtime.InteropServices;
using System.Xml.XPath;

namespace Util.Dav
{
	/// <summary>
	/// Base for file and folder wrappers; holds the server path, credentials and one reusable ADO
	/// record that each operation opens and closes again.
	/// </summary>
	public class DAV
	{
		protected Hashtable _fields;
		protected string _host;
		protected string _name;
		protected string _password;
		protected string _path;
		protected string _username;
		protected Record _adodbRecord;
		/// <summary>
		/// _path is kept URL-encoded, so display names are decoded here while requests use the raw
		/// form.
		/// </summary>
		public string FullName{get{return System.Web.HttpUtility.UrlDecode(_path);}}
		public string Name{get{return System.Web.HttpUtility.UrlDecode(_name);}}
		public Hashtable Fields{get{return _fields;}set{_fields=value;}}
		public string Host{get{return _host;}}

		public DAV(string path, string username, string password)
		{
			//Initialize variables
			_fields=new Hashtable();
			_username=username;
			_password=password;
			_path=path;
			// Throws UriFormatException here if path is not an absolute URI.
			_host=new Uri(_path).Host;
			_adodbRecord=new Record ();
		}

		protected void OpenADORecord(Record record,object source,object activeConnection,
			ConnectModeEnum conMode,RecordCreateOptionsEnum createMode,
			RecordOpenOptionsEnum recordMode, string username, string password)
		{
			// Up to four attempts with one second between them; only errors that are not
			// "directory not found" or "access denied" are retried.
			for(int i=1;i<=4;++i)
			{
				try
				{
					record.Open(source,activeConnection,conMode,createMode,recordMode,username,password);
				}
				catch (COMException e)
				{
					// ParseOLEDBError always throws, so the catches below choose by mapped type:
					// missing paths and denied access rethrow at once instead of being retried.
					try {ParseOLEDBError (e,"Error trying to open record");}
					catch (DirectoryNotFoundException ) {throw e;}
					catch (UnauthorizedAccessException ) {throw e;}
					catch {Thread.Sleep(1000);if (i!=4) continue;}
					throw e;
				}
				// Reached only when Open succeeded, ending the retry loop.
				break;
			}
		}

		protected XmlDocument GetDAVResponse(byte[] arrData, WebRequest HTTPRequest) 
		{ 
			//Declare  
			XmlDocument xmlDoc = new XmlDocument();

			//If there is posting data, then write it to stream 
			if (arrData != null)
			{ 
				System.IO.Stream oStream = HTTPRequest.GetRequestStream();
				oStream.Write(arrData, 0, arrData.Length);
				oStream.Close();
			}

			//Get Response Status codes, and so forth. 
			//See http://www.faqs.org/rfcs/rfc2518.html for more info. 
			HttpWebResponse HWebResp = (HttpWebResponse)HTTPRequest.GetResponse();

			//If there is a stream of data, then write it to 
			//the XML Object 
			System.IO.Stream oResponse = HWebResp.GetResponseStream(); 

			//Feed stream from webresponse into a stream reader 
			StreamReader oSR = new StreamReader(oResponse); 

			//Read all the text 

			string strResult = oSR.ReadToEnd();
			// Closing gives the connection back; an open response keeps it from later requests.
			HWebResp.Close();

			//Edit node in case of empty response
			if (strResult=="")
			{
				// An empty body, as for a PUT or DELETE with no content, becomes a placeholder
				// root so LoadXml does not throw.
				strResult="<?xml version=\"1.0\" ?><NoResponse></NoResponse>";
			}

			//Declare the XML Document Object and load response xml.
			XmlDocument xResult = new XmlDocument(); 
			// No resolver, so a DTD or external entity in the server reply is never fetched.
			xResult.XmlResolver = null;
			xResult.LoadXml(strResult); 

			return xResult;

		} //End GetDAVResponse

		/// <summary>
		/// Turns a multistatus reply into one entry per response element, leaving out the entry for
		/// the folder itself.
		/// </summary>
		internal DAVResponse[] ParseDAVXMLResponse (XmlDocument xmlDoc)
		{

			ArrayList responseArr=new ArrayList ();

			//Declare namespace manager object
			XmlNamespaceManager XMLnsmgr=new XmlNamespaceManager (xmlDoc.NameTable);

			//Start parsing Propfind xml response
			string xmlns=xmlDoc.NameTable.Get("DAV:");

			//Select response elements
			XmlNodeList nodeList=xmlDoc.GetElementsByTagName("response",xmlns);

			//Parse selected response
			foreach (XmlNode nodeResponse in nodeList)
			{
				//Declare a response object
				DAVResponse davResponse=new DAVResponse ();
				davResponse.IsCollection=false;
				//Initialize the response
				XmlNodeReader nodeReader=new XmlNodeReader (nodeResponse);
				// tagValue is the namespace plus local name of the latest element, e.g. "DAV:" +
				// "href" gives "DAV:href"; text nodes are matched against it.
				string tagValue=string.Empty;
				string preTagValue=string.Empty;

				while (!nodeReader.EOF)
				{
					//Break on completion of document
					if (!nodeReader.Read())
						break;
					//Else get child node properties and attributes
					switch (nodeReader.NodeType)
					{
						case XmlNodeType.Text:
							
							//If a status node, then Ignore
							if (tagValue=="DAV:status")
							{
								// This break only leaves the switch; status text is never stored
								// as a property.
								break;
							}
							//Else if a href node, then parse for AbsoluteUri
							else if (tagValue=="DAV:href")
							{
								//Get href value
								String href=nodeReader.Value;

								if (href.StartsWith("http"))
								{
									//Parse for the full path stored in the href as above.
									davResponse.Uri=new Uri(href);
								}
								else
								{
									davResponse.Uri=new Uri(new Uri(_path),href);
								}
							}
							//Else if a iscollection node, then determine type of response 
							//(If it's a Folder or Not)
							else if (tagValue=="DAV:iscollection")
							{
								//If iscollection = 1				
								if (nodeReader.Value.Equals("1"))
								{	//Entry is a folder
									davResponse.IsCollection=true;
								}
							}
							//Else add all childnode derived values as properties			
							else if (tagValue.Length>0)
							{
								//Ignore empty property values
								string propertyValue=nodeReader.Value;
								if (propertyValue.Length>0)
								{
									//Add childnode property values to the properties of the response
									davResponse.Properties.Add(tagValue, propertyValue);
								}
							}
							break;

						// Elements with no text, like an empty resourcetype, leave tagValue set
						// but add no property.
						case XmlNodeType.Element:
							//Update tag value
							tagValue=(nodeReader.LookupNamespace(nodeReader.Prefix)+nodeReader.LocalName);
							//Update current response type, if child node is a resourcetype collection
							if (preTagValue.Equals("DAV:resourcetype") && tagValue.Equals("DAV:collection"))
							{
								//Current response is a collection
								davResponse.IsCollection=true;
							}
							//Set preTagValue = tagValue
							preTagValue=tagValue;												
							break;
					}
				}

				//Add response uri to array only if not similar to current requested uri
				if (System.Web.HttpUtility.UrlDecode(davResponse.Uri.AbsoluteUri).ToUpper().Equals(System.Web.HttpUtility.UrlDecode(_path).ToUpper()))
				{
					continue;
				}

				responseArr.Add(davResponse);
			}

			return (DAVResponse[])responseArr.ToArray(typeof(DAVResponse));
		}

		/// <summary>
		/// Sends a Depth 1 PROPFIND for the given namespace-to-property-names map; the map is
		/// changed in place to include the standard properties.
		/// </summary>
		protected DAV[] ReadDirectoryContents(Hashtable properties)
		{
			WebRequest request=WebRequest.Create(_path);
			// These three are always requested because IsCollection and file length are derived
			// from them.
			string[] stdproperties = new string[]{"resourcetype", "iscollection", "getcontentlength"};
			if (properties.ContainsKey("DAV"))
			{
				string[] davProperties=(string[])properties["DAV"];
				ArrayList arr=new ArrayList ();
				arr.AddRange((ICollection)davProperties);
				foreach (string property in stdproperties)
				{
					if (Array.IndexOf(davProperties,property)==-1)
						arr.Add(property);
				}
				properties["DAV"]=(string[])arr.ToArray(typeof(string));
			}
			else
			{
				properties.Add("DAV",stdproperties);
			}

			//Declare namespaceHashTable
			Hashtable namespaceHashTable=new Hashtable ();
			//Declare xhmlnsString
			string xhmlnsString=string.Empty;
			//Set incrementor variable
			char incVar='a';
			//Initialize xhmlnsString
			foreach (DictionaryEntry entry in properties)
			{
				// Each namespace gets a one-letter prefix in table order, e.g. "DAV" -> 'a', the
				// next -> 'b'; more than 26 namespaces would run past 'z'.
				namespaceHashTable.Add(entry.Key.ToString(),incVar);
				xhmlnsString=xhmlnsString+"xmlns:"+incVar+"=\""+entry.Key.ToString()+":\" ";
				incVar++;
			}

			//Parse requested properties
			string propfindNode=namespaceHashTable["DAV"].ToString();
			// The DAV prefix is looked up because Hashtable order decides which letter "DAV"
			// received.
			string propfindString="<?xml version=\"1.0\"?><"+propfindNode+":propfind "+xhmlnsString+">";
			propfindString=propfindString+"<"+propfindNode+":prop>";
			foreach (DictionaryEntry entry in properties)
			{
				string shortName=namespaceHashTable[entry.Key.ToString()].ToString();
				foreach (string property in (string[])entry.Value)
				{
					propfindString=propfindString+"<"+shortName+":"+property+"/>";
				}
			}
			propfindString=propfindString+"</"+propfindNode+":prop></"+propfindNode+":propfind>";
			
			//Create XMLDoc object from PROPFIND xml string
			XmlDocument requestDoc=new XmlDocument ();
			requestDoc.LoadXml(propfindString);

			//Prepare the PROPFIND request
			byte[] requestData=System.Text.Encoding.ASCII.GetBytes(requestDoc.OuterXml);
			request.PreAuthenticate=true;
			request.Credentials=new NetworkCredential(_username,_password,"");
			request.ContentType="text/xml";
			request.ContentLength=requestData.Length;
			request.Method="PROPFIND";
			// Depth 1 lists the folder and its direct children only.
			request.Headers.Add("Depth","1");

			//Send the request and parse the response
			XmlDocument responseDoc=GetDAVResponse(requestData,request);
			DAVResponse[] responses=ParseDAVXMLResponse(responseDoc);

			//Convert the responses into DAV entities
			ArrayList davList=new ArrayList ();
			foreach (DAVResponse davResponse in responses)
			{
				// The last segment keeps a trailing '/' for folders, e.g. "sub/", so appending it
				// to _path yields a folder path.
				string entryName=davResponse.Uri.Segments[davResponse.Uri.Segments.Length-1];
				string isCollection=string.Empty;
				if (davResponse.IsCollection)
					isCollection="True";
				else
					isCollection="False";
				// An empty last segment is skipped, so no child is built with the parent's own
				// path.
				if (entryName.Length>0)
				{
					DAV davEntity=new DAV (_path+entryName,_username,_password);
					davEntity.Fields.Add("DAV:iscollection",isCollection);
					foreach (DictionaryEntry property in davResponse.Properties)
					{
						if (property.Value.ToString().Length>0)
							davEntity.Fields.Add(property.Key.ToString(),property.Value.ToString());
					}
					davList.Add(davEntity);
				}
			}
			return (DAV[])davList.ToArray(typeof(DAV));
		}

		/// <summary>
		/// Always throws: maps known OLE DB HRESULTs to .NET IO exceptions and anything else to a
		/// general Exception, each carrying the original COM exception.
		/// </summary>
		protected static void ParseOLEDBError (COMException e, string msg)
		{
			//Select and parse COM exceptions on error
			int errorCode=e.ErrorCode;
			switch (errorCode)
			{
				//Username oreffective rights and permissions conflict with
				//User privileges on the server. No Overwrite Permissions.
				case -2147217911: 
					throw new UnauthorizedAccessException ("Access denied\n"+msg, e);
				//Writing to the file failed
				case -2146825284: 
					throw new System.IO.IOException ("Write to file failed\n"+msg, e);
				//Directory not found or at times specified filename was not
				//in the correct format
				case -2147217895: 
					throw new DirectoryNotFoundException ("Directory not found\n"+msg, e);
				//Filename already exists on server with no overwrite flags
				case -2147217768 :  
					throw new System.IO.IOException ("Write failed because object exists\n"+msg, e);
				//Indicates error in opening a stream. Mostly pertains to problems in 
				//the underlying connection or the lack of effective rights to open file
				//for access in the specified mode
				case -2146825286: 
					throw new System.IO.IOException("File could not be opened\n"+msg, e);
				default:
					// Callers that retry on failure treat this default case as transient.
					throw new Exception ("Unknown OLE DB Exception (Error# "+errorCode+")\n"+msg, e);
			}
		}
	}
}
