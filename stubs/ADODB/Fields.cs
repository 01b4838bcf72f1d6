// Stands in for ADODB.Fields and ADODB.Field (Microsoft ActiveX Data Objects) of a Record opened on
// a WebDAV resource: its properties, written back with PROPPATCH.
using System.Collections;
using System.Runtime.InteropServices;
using System.Xml;

namespace ADODB
{
	public class Fields
	{
		private Record _record;
		private Hashtable _fields = new Hashtable();

		internal Fields(Record record)
		{
			_record = record;
		}

		/// <summary>
		/// The property of that name. One the resource does not have yet can be given a value to be
		/// written by Update; reading its value fails.
		/// </summary>
		public Field this[object Index]
		{
			get
			{
				Field field = (Field)_fields[Index];
				if (field == null)
					_fields[Index] = field = new Field((string)Index);
				return field;
			}
		}

		internal void Load(string name, object value)
		{
			this[name].Load(value);
		}

		/// <summary>
		/// Sets the changed properties on the server with one PROPPATCH.
		/// </summary>
		public void Update()
		{
			XmlDocument request = new XmlDocument();
			XmlElement prop = (XmlElement)request.AppendChild(request.CreateElement("D", "propertyupdate", "DAV:"))
				.AppendChild(request.CreateElement("D", "set", "DAV:"))
				.AppendChild(request.CreateElement("D", "prop", "DAV:"));
			foreach (Field field in _fields.Values)
			{
				if (!field.Changed)
					continue;
				// "VALBETRO:lastmodified": the namespace is all up to the last colon.
				int split = field.Name.LastIndexOf(':') + 1;
				prop.AppendChild(request.CreateElement("x", field.Name.Substring(split), field.Name.Substring(0, split)))
					.InnerText = field.Value.ToString();
			}
			_record.SendXml("PROPPATCH", request.OuterXml);
			foreach (Field field in _fields.Values)
			{
				if (field.Changed)
					field.Load(field.Value);
			}
		}
	}

	public class Field
	{
		private string _name;
		private object _value;
		private bool _hasValue;
		private bool _changed;

		internal Field(string name)
		{
			_name = name;
		}

		internal string Name
		{
			get { return _name; }
		}

		public object Value
		{
			get
			{
				if (!_hasValue)
					throw new COMException("Item cannot be found in the collection corresponding to the requested name or ordinal: " + _name, Record.E_ITEMNOTFOUND);
				return _value;
			}
			set
			{
				_value = value;
				_hasValue = _changed = true;
			}
		}

		internal bool Changed
		{
			get { return _changed; }
		}

		internal void Load(object value)
		{
			_value = value;
			_hasValue = true;
			_changed = false;
		}
	}
}
