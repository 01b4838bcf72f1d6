using System;
using System.IO;
using Valbetro.Model;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Excel;

namespace Valbetro.Editor.Command
{
	/// <summary>
	/// Command to insert an Excel Chart
	/// </summary>
	public sealed class InsertExcelChartCommand : InsertFileAssetCommandBase
	{
		private string mChartName;
		
		// Methods to implement
		protected override string[] AllowableFileTypes
		{
			get
			{
				return new string[] {"Excel Spreadsheets (*.xls)|*.xls", "All files (*.*)|*.*"};
			}
		}

		protected override int DefaultFileTypeIndex
		{
			get {return 0;}
		}

		/// <summary>Performs any additional processing required to get the fileinfo</summary>
		/// <returns>The FileInfo if this file should be added to the Presentation, otherwise null</returns>
		protected override FileInfo GetAssetFileInfo()
		{
			FileInfo fileinfo = base.GetAssetFileInfo();
			if (fileinfo == null)
				return fileinfo;

			ArrayList chartNames = new ArrayList();
			
			// start Excel
			try
			{
				ApplicationClass ec = new ApplicationClass();
				Excel.Application xl = ec.Application;
				xl.Visible = false;

				xl.Workbooks.Open(fileinfo.FullName, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
				if (xl.ActiveWorkbook != null)
				{
					// Only chart sheets in the Charts collection are listed; charts embedded in
					// worksheets are not.
					foreach( Chart chart in xl.ActiveWorkbook.Charts)
						chartNames.Add(chart.Name);
				}
				// The workbook is closed on success, but the Excel instance created above is not
				// quit here.
				xl.Workbooks.Close();
			}
			catch (System.Runtime.InteropServices.COMException ex)
			{
				// This COM error code is treated as "Excel not installed": the user gets a message
				// and the command yields null without rethrowing.
				if (ex.ErrorCode == -2147221164)
					MessageBox.Show("Excel must be installed for this feature to work.");
				else
				{
					MessageBox.Show(ex.Message);
					// Any other COM failure is shown and then rethrown, so the caller sees the
					// exception.
					throw ex;
				}
				return null;
			}

			// A workbook with no charts yields null, so nothing is added.
			if (chartNames.Count == 0)
			{
				MessageBox.Show("The workbook you selected contains no charts.");
				return null;
			}
			ExcelChartDialog dlg = new ExcelChartDialog(chartNames);
			// Cancelling the chart picker also yields null, and the dialog is disposed on both
			// paths.
			if (dlg.ShowDialog(TargetContext.Form) != DialogResult.OK)
			{
				dlg.Dispose();
				return null;
			}
			mChartName = dlg.ChartName;
			dlg.Dispose();
			
			return fileinfo;
		}

		/// <summary>Returns a refence to the newly created asset</summary>
		/// <param name="fileinfo">The new File added to the File system</param>
		/// <returns>The new asset</returns>
		protected override Asset CreateNewAssetFromFile(FileInfo fileinfo)
		{
			// The asset source is "file name!chart name", e.g. "Book1.xls!Chart1".
			return Asset.CreateExcelAsset(TargetSlide, fileinfo.Name + "!" + mChartName, DefaultMediaPath, new Layer[] {TargetLayer});
		}
	}
}
