using System;
using System.Windows.Forms;

namespace Valbetro.Editor
{
	/// <summary>
	/// Picks the part of a workbook an Excel asset shows: one of its sheets and a range of cells.
	/// RangeInfo is written straight after the file name, as "!Sheet!A1:D10".
	/// </summary>
	public sealed class ExcelPicker : System.Windows.Forms.Form
	{
		private ComboBox _sheetsComboBox = new ComboBox();
		private TextBox _rangeTextBox = new TextBox();

		public ExcelPicker(string fullFileName)
		{
			DialogLayout.Apply(this, "Excel Spreadsheet", 320, 120, true);
			DialogLayout.AddLabel(this, "Sheet:", 12, 14, 80, 20);
			DialogLayout.AddLabel(this, "Cells (A1:D10):", 12, 44, 90, 20);
			_sheetsComboBox.SetBounds(110, 12, 198, 20);
			_sheetsComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			_rangeTextBox.SetBounds(110, 42, 198, 20);
			Excel.Application excel = new Excel.ApplicationClass().Application;
			excel.Workbooks.Open(fullFileName, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
			foreach (Excel.Worksheet sheet in excel.ActiveWorkbook.Worksheets)
				_sheetsComboBox.Items.Add(sheet.Name);
			excel.Workbooks.Close();
			if (_sheetsComboBox.Items.Count > 0)
				_sheetsComboBox.SelectedIndex = 0;
			Controls.AddRange(new Control[] { _sheetsComboBox, _rangeTextBox });
		}

		public string RangeInfo
		{
			get { return "!" + _sheetsComboBox.Text + "!" + _rangeTextBox.Text.Trim(); }
		}

		/// <summary>
		/// A range names two cells, such as A1:D10.
		/// </summary>
		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			if (DialogResult == DialogResult.OK && !System.Text.RegularExpressions.Regex.IsMatch(_rangeTextBox.Text.Trim(), @"^[A-Za-z]+\d+:[A-Za-z]+\d+$"))
			{
				MessageBox.Show(this, "Please give the cells as a range, such as A1:D10.", Text);
				e.Cancel = true;
			}
			base.OnClosing(e);
		}
	}
}
