// Stands in for ADODB.Record (Microsoft ActiveX Data Objects) opened on a URL through the Internet
// Publishing provider: a file or folder of a WebDAV server, reached over HTTP. As with the provider,
// a failure is a COMException carrying the OLE DB HRESULT for it.
using System;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;

namespace ADODB
{
	public class Record
	{
		internal const int E_ACCESSDENIED = unchecked((int)0x80040E09);
		internal const int E_NOTFOUND = unchecked((int)0x80040E19);
		internal const int E_RESOURCEEXISTS = unchecked((int)0x80040E98);
		internal const int E_FILEOPEN = unchecked((int)0x800A0BBA);
		internal const int E_FILEWRITE = unchecked((int)0x800A0BBC);
		internal const int E_ITEMNOTFOUND = unchecked((int)0x800A0CC1);
		internal const int E_FAIL = unchecked((int)0x80004005);

		private string _url;
		private string _userName;
		private string _password;
		private ObjectStateEnum _state = ObjectStateEnum.adStateClosed;
		private Fields _fields;

		public ObjectStateEnum State
		{
			get { return _state; }
		}

		/// <summary>
		/// The properties of the resource, read when it was opened; Update writes the changed ones.
		/// </summary>
		public Fields Fields
		{
			get { return _fields; }
		}

		/// <summary>
		/// Opens the resource named by Source, or by the "URL=" of ActiveConnection. adFailIfNotExists
		/// reads its properties; adCreateCollection makes a folder; otherwise a file is made empty,
		/// over an existing one only with adCreateOverwrite.
		/// </summary>
		public void Open(object Source, object ActiveConnection, ConnectModeEnum Mode, RecordCreateOptionsEnum CreateOptions,
			RecordOpenOptionsEnum Options, string UserName, string Password)
		{
			_url = Convert.ToString(Source);
			if (_url.Length == 0)
				_url = Convert.ToString(ActiveConnection);
			if (_url.StartsWith("URL=", StringComparison.OrdinalIgnoreCase))
				_url = _url.Substring(4);
			_userName = UserName;
			_password = Password;
			_fields = new Fields(this);
			if (CreateOptions == RecordCreateOptionsEnum.adFailIfNotExists)
				_readProperties();
			else if ((CreateOptions & RecordCreateOptionsEnum.adCreateCollection) != 0)
				Send("MKCOL", null, null).Close();
			else if ((CreateOptions & RecordCreateOptionsEnum.adCreateOverwrite) != 0)
				Send("PUT", new byte[0], "application/octet-stream").Close();
			else
				Send("PUT", new byte[0], "application/octet-stream", "If-None-Match", "*").Close();
			_state = ObjectStateEnum.adStateOpen;
		}

		public void Close()
		{
			_state = ObjectStateEnum.adStateClosed;
		}

		public void DeleteRecord(string Source, bool Async)
		{
			Send("DELETE", null, null).Close();
		}

		/// <summary>
		/// Copies the open resource to Destination; adCopyUnspecified fails where Destination exists.
		/// </summary>
		public void CopyRecord(string Source, string Destination, string UserName, string Password, CopyRecordOptionsEnum Options, bool Async)
		{
			Send("COPY", null, null, "Destination", new Uri(Destination).AbsoluteUri, "Overwrite", "F").Close();
		}

		/// <summary>
		/// PROPFIND of all properties, each field named by its namespace and name ("DAV:getcontentlength"),
		/// and "DAV:iscollection" true for a folder.
		/// </summary>
		private void _readProperties()
		{
			XmlDocument reply = SendXml("PROPFIND", "<propfind xmlns=\"DAV:\"><allprop/></propfind>", "Depth", "0");
			bool isCollection = false;
			foreach (XmlElement prop in reply.GetElementsByTagName("prop", "DAV:"))
			{
				foreach (XmlNode property in prop.ChildNodes)
				{
					if (property is XmlElement)
						_fields.Load(property.NamespaceURI + property.LocalName, property.InnerText);
				}
				XmlElement type = prop["resourcetype", "DAV:"];
				isCollection |= type != null && type["collection", "DAV:"] != null;
			}
			_fields.Load("DAV:iscollection", isCollection);
		}

		/// <summary>
		/// Sends an XML request body and gives the XML reply; a multistatus reply that tells of a
		/// failure for any part is thrown as a COMException.
		/// </summary>
		internal XmlDocument SendXml(string method, string body, params string[] headers)
		{
			XmlDocument reply = new XmlDocument();
			reply.XmlResolver = null;
			using (HttpWebResponse response = Send(method, Encoding.UTF8.GetBytes("<?xml version=\"1.0\"?>" + body), "text/xml", headers))
			using (System.IO.Stream stream = response.GetResponseStream())
				reply.Load(stream);
			foreach (XmlNode status in reply.GetElementsByTagName("status", "DAV:"))
			{
				if (status.InnerText.IndexOf(" 2") < 0)
					throw new COMException(method + " " + _url + ": " + status.InnerText, E_FAIL);
			}
			return reply;
		}

		/// <summary>
		/// Sends one request for this resource with the record's credentials. An error status, or no
		/// answer at all, is thrown as a COMException with the HRESULT the provider gives for it.
		/// </summary>
		internal HttpWebResponse Send(string method, byte[] body, string contentType, params string[] headers)
		{
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(_url);
			request.Method = method;
			request.PreAuthenticate = true;
			request.Credentials = new NetworkCredential(_userName, _password, "");
			for (int i = 0; i < headers.Length; i += 2)
				request.Headers[headers[i]] = headers[i + 1];
			try
			{
				if (body != null)
				{
					request.ContentType = contentType;
					request.ContentLength = body.Length;
					using (System.IO.Stream stream = request.GetRequestStream())
						stream.Write(body, 0, body.Length);
				}
				return (HttpWebResponse)request.GetResponse();
			}
			catch (WebException e)
			{
				HttpWebResponse response = e.Response as HttpWebResponse;
				int status = response == null ? 0 : (int)response.StatusCode;
				if (response != null)
					response.Close();
				throw new COMException(method + " " + _url + ": " + e.Message, _errorCode(status));
			}
		}

		private static int _errorCode(int httpStatus)
		{
			switch (httpStatus)
			{
				case 401:
				case 403:
					return E_ACCESSDENIED;
				// 409: a folder on the way is missing.
				case 404:
				case 409:
					return E_NOTFOUND;
				// 405: MKCOL where something exists; 412: a PUT or COPY that may not replace.
				case 405:
				case 412:
					return E_RESOURCEEXISTS;
				default:
					return E_FAIL;
			}
		}
	}
}
