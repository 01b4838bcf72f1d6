using System.IO;
using Valbetro.Model;
using System.Windows.Forms;

namespace Valbetro.Editor.Command
{
	/// <summary>
	/// Command to insert an Excel Spreadsheet
	/// </summary>
	public sealed class InsertExcelSpreadsheetCommand : InsertFileAssetCommandBase
	{
		private string mRangeInfo;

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

			ExcelPicker picker = new ExcelPicker(fileinfo.FullName);
			// If the picker is cancelled, no file is returned and nothing is inserted.
			picker.ShowDialog();
			// On cancel mRangeInfo keeps its earlier value, or null the first time.
			bool accepted = picker.DialogResult == DialogResult.OK;
			if (accepted)
				mRangeInfo = picker.RangeInfo;
			picker.Dispose();
			return accepted ? fileinfo : null;
		}

		/// <summary>Returns a refence to the newly created asset</summary>
		/// <param name="fileinfo">The new File added to the File system</param>
		/// <returns>The new asset</returns>
		protected override Asset CreateNewAssetFromFile(FileInfo fileinfo)
		{
			// The range text is appended straight after the file name with no separator, so the
			// picker's RangeInfo must carry its own prefix.
			return Asset.CreateExcelAsset(TargetSlide, fileinfo.Name + mRangeInfo, DefaultMediaPath, new Layer[] {TargetLayer});
		}
	}
}
