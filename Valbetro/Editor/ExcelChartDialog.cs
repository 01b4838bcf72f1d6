/*
 * Lists the given chart names for the user to pick one; ChartName is the selected one, or empty
 * when there is none.
 */
using System.Collections;
using System.Windows.Forms;

namespace Valbetro.Editor
{
	/// <summary>
	/// Picks one of the charts of a workbook by name.
	/// </summary>
	public sealed class ExcelChartDialog : System.Windows.Forms.Form
	{
		private ListBox _chartsListBox = new ListBox();

		public ExcelChartDialog(ArrayList chartNames)
		{
			DialogLayout.Apply(this, "Excel Chart", 280, 230, true);
			DialogLayout.AddLabel(this, "Choose the chart to show:", 12, 8, 256, 18);
			_chartsListBox.SetBounds(12, 28, 256, 150);
			_chartsListBox.Items.AddRange(chartNames.ToArray());
			// Preselects the first name so that OK with no click still returns one.
			if (_chartsListBox.Items.Count > 0)
				_chartsListBox.SelectedIndex = 0;
			// A double-click accepts the dialog, as OK does.
			_chartsListBox.DoubleClick += delegate { DialogResult = DialogResult.OK; };
			Controls.Add(_chartsListBox);
		}

		public string ChartName
		{
			get { return _chartsListBox.SelectedItem == null ? "" : _chartsListBox.SelectedItem.ToString(); }
		}
	}
}
