// Stand-in for the Excel type library (namespace Excel: ApplicationClass, Application,
// Workbooks, Workbook, Sheets, Chart, Worksheet): the host program, here a reader of Office Open
// XML workbooks (.xlsx) that lists their sheets; it shows no window.
using System.Collections;
using System.Xml;
using Office;

namespace Excel
{
	public interface Application
	{
		/// <summary>
		/// Kept; there is no window to show.
		/// </summary>
		bool Visible { get; set; }

		Workbooks Workbooks { get; }

		/// <summary>
		/// The workbook opened last, or null when none is open.
		/// </summary>
		Workbook ActiveWorkbook { get; }
	}

	public interface Workbooks
	{
		/// <summary>
		/// Reads the workbook in fileName and makes it the active one; a file that is missing or
		/// is no workbook throws a COMException, as the host does. The options are not read.
		/// </summary>
		Workbook Open(string fileName, params object[] options);

		/// <summary>
		/// Closes every open workbook.
		/// </summary>
		void Close();
	}

	public interface Workbook
	{
		/// <summary>
		/// The chart sheets, as Chart.
		/// </summary>
		Sheets Charts { get; }

		/// <summary>
		/// The worksheets, as Worksheet.
		/// </summary>
		Sheets Worksheets { get; }
	}

	public interface Sheets : IEnumerable
	{
		int Count { get; }
	}

	public interface Chart
	{
		/// <summary>
		/// The name on the sheet's tab.
		/// </summary>
		string Name { get; }
	}

	public interface Worksheet
	{
		string Name { get; }
	}

	public class ApplicationClass : Application, Workbooks
	{
		private ArrayList _open = new ArrayList();

		public Application Application
		{
			get { return this; }
		}

		public bool Visible { get; set; }

		public Workbooks Workbooks
		{
			get { return this; }
		}

		public Workbook ActiveWorkbook
		{
			get { return _open.Count == 0 ? null : (Workbook)_open[_open.Count - 1]; }
		}

		public Workbook Open(string fileName, params object[] options)
		{
			Workbook book = OpenXmlPackage.Read("Excel", fileName, delegate(OpenXmlPackage package)
			{
				return new XlsxWorkbook(package);
			});
			_open.Add(book);
			return book;
		}

		public void Close()
		{
			_open.Clear();
		}
	}

	internal sealed class XlsxWorkbook : Workbook
	{
		private XlsxSheets _charts = new XlsxSheets();
		private XlsxSheets _worksheets = new XlsxSheets();

		/// <summary>
		/// Each sheet of the workbook part, in tab order, is a worksheet or a chart sheet by the
		/// type of the relationship that leads to it.
		/// </summary>
		internal XlsxWorkbook(OpenXmlPackage package)
		{
			string part;
			foreach (XmlElement sheet in package.MainPart("x:workbook", out part).SelectNodes("x:sheets/x:sheet", package.Ns))
			{
				string type = package.Relationship(part, sheet.GetAttribute("id", OpenXmlPackage.RelationshipNs)).GetAttribute("Type");
				if (type.EndsWith("/chartsheet"))
					_charts.Add(new XlsxSheet(sheet.GetAttribute("name")));
				else if (type.EndsWith("/worksheet"))
					_worksheets.Add(new XlsxSheet(sheet.GetAttribute("name")));
			}
		}

		public Sheets Charts
		{
			get { return _charts; }
		}

		public Sheets Worksheets
		{
			get { return _worksheets; }
		}
	}

	internal sealed class XlsxSheets : ArrayList, Sheets
	{
	}

	internal sealed class XlsxSheet : Chart, Worksheet
	{
		private string _name;

		internal XlsxSheet(string name)
		{
			_name = name;
		}

		public string Name
		{
			get { return _name; }
		}
	}
}
