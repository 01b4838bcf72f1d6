/*
 * Lets the user pick a new file for the selected assets and stores its path in each one's
 * FileName. ModifyObjectProperty requires one shared asset type, picks the dialog filter for it
 * and passes it to GetNewFileName, which returns an empty string on any cancel or failure. A file
 * from outside the media folder is copied into it first, and a name clash is settled by the user.
 * For OLE assets the OleFileFilter getter also sets _isExcelChart, so it must run before
 * GetNewFileName, which then asks for a chart and appends '!' and the chart name to the path.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using System.IO;
using System.Collections;
using System.Globalization;

using Util.Command;
using Valbetro.Model;
using Valbetro;

namespace Valbetro.Editor.Command
{
	public class ChangeFileCommand : ModifyObjectPropertyCommandBase
	{
		protected override string[] AffectedPropertyNames
		{
			get { return new string[] {"FileName"}; }
		}
		
		protected override CommandResult ModifyObjectProperty()
		{
			// The first selected asset sets the type that every other one must match; a mixed
			// selection throws before any dialog opens.
			string assettype = ((Asset)TargetObjects[0]).AssetType;
			foreach(Asset a in TargetObjects)
			{
				if (a.AssetType != assettype)
					throw new ArgumentException("All selected assets must be of the same type.");
			}

			string[] allowedFiles;
			// Each case gives entries in OpenFileDialog's "description|pattern" form; an unlisted
			// type throws, so no dialog opens for it.
			switch(assettype)
			{
				case "IM":
					allowedFiles = Asset.ImageFileExtensions;
					break;
				case "MV":
					allowedFiles = Asset.WmpVideoFileExtensions;
					break;
				case "QT":
					allowedFiles = Asset.QTVideoFileExtensions;
					break;
				case "OL":
					allowedFiles = this.OleFileFilter;
					break;
				case "GA":
					allowedFiles = new string[] {
                        "Animated Gif(*.gif)|*.gif"
                    };
					break;
				case "SM":
					allowedFiles = new string[] {
						"Bink(*.bik)|*.bik"
					};
					break;


				default:
					throw new ArgumentException("Assets of this type cannot have their filenames set.");
			}

			string newFileName = GetNewFileName(allowedFiles);

			// An empty name means a cancel or a failed copy or chart pick, and no asset is
			// changed.
			if (newFileName.Length == 0)
				return CommandResult.Cancel;

			foreach (Asset a in TargetObjects)
				a.FileName = newFileName;

			TargetPresentation.NotifyAssetsFileChanged(newFileName);

			return CommandResult.Execute;
		}
		
		private string GetNewFileName(string[] allowedFiles_)
		{
			OpenFileDialog ofd = new OpenFileDialog();
			// Joining entries with '|' makes one filter string, e.g. {"A(*.a)|*.a","B(*.b)|*.b"}
			// gives "A(*.a)|*.a|B(*.b)|*.b"; FilterIndex 1 is one-based and preselects the first
			// pair.
			ofd.Filter = string.Join("|", allowedFiles_);
			ofd.InitialDirectory = this.MediaPathFolder;
			ofd.FilterIndex = 1;

			DialogResult dr = ofd.ShowDialog(this.TargetContext.Form);
			if (dr != DialogResult.OK)
			{
				ofd.Dispose();
				return "";
			}

			string FileName = ofd.FileName;
			ofd.Dispose();

			FileInfo fi = new FileInfo(FileName);
            // The trailing separator is added so the directory compares equal to MediaPathFolder,
            // which is compared as a folder path ending in a separator.
            string didir = fi.Directory.FullName.ToLower(UsaCultureInfo);
			if (!didir.EndsWith(Path.DirectorySeparatorChar.ToString()))
				didir += Path.DirectorySeparatorChar;

			// A file already in the media folder is used where it is; any other file is copied
			// there, possibly under a new name.
			string TargetFileName = FileName;
			if (String.Compare(didir, this.MediaPathFolder, true, new System.Globalization.CultureInfo("en-US", false)) != 0)
			{
				TargetFileName = Path.Combine(this.MediaPathFolder, fi.Name);
				if (File.Exists(TargetFileName))
				{
					// The dialog repeats until the name is free or the user chooses overwrite; any
					// result other than rename or overwrite aborts the whole change.
					do
					{
						RenameOverwriteDialog rod = new RenameOverwriteDialog(TargetFileName);
						dr = rod.ShowDialog();

                        if (dr == DialogResult.Ignore) //overwrite
                            break;

                        if (dr == DialogResult.No) //rename
							TargetFileName = rod.NewFileName;
						else
						{
							rod.Dispose();
							return "";
						}

					} while (File.Exists(TargetFileName));

				}
            }
			else
			{
				return FileName;
			}

			try
			{
				// Overwrite is true so that the overwrite choice above replaces the existing file;
				// both catch blocks report the failure and return an empty name.
				fi = fi.CopyTo(TargetFileName, true);
			}
			catch (System.SystemException)
			{
				MessageBox.Show("Unable to copy file to Media Directory", "GetNewFileName:01");
				return "";
			}
			catch (System.Exception)
			{
				MessageBox.Show("Unable to copy file to Media Directory", "GetNewFileName:02");
				return "";
			}

            FileName = TargetFileName;
			//check for Excel Chart
            if (!this._isExcelChart)
				return FileName;

			//let the user choose a chart if the selected file is Excel
			ArrayList names = new ArrayList();
			//try to get the chart names from the Workbook 
            
			Excel.ApplicationClass oExcel;
			Excel.Application oApp;

			// Excel runs hidden while the chart names of the opened workbook are collected; an
			// error is shown and leaves the list empty, which the check below turns into a cancel.
			try
			{
				oExcel  = new Excel.ApplicationClass();
                oApp = oExcel.Application;

                oApp.Visible = false;

                oApp.Workbooks.Open( 
					ofd.FileName , 
					Missing.Value, 
					Missing.Value, 
					Missing.Value, 
					Missing.Value, 
					Missing.Value,
					Missing.Value, 
					Missing.Value, 
					Missing.Value, 
					Missing.Value, 
					Missing.Value, 
					Missing.Value, 
					Missing.Value
				);
					foreach (Excel.Chart c in oApp.ActiveWorkbook.Charts)
					names.Add(c.Name);

                oApp.Workbooks.Close();
			}
			catch (Exception e)
			{
				MessageBox.Show(e.Message, "ChangeFile Error:01");
			}
			if (names.Count == 0)
			{
				MessageBox.Show("The Workbook you selected contains no charts.", "GetNewFileName:03");
				return "";
			}

			ExcelChartDialog ec = new ExcelChartDialog(names);
			dr = ec.ShowDialog(this.TargetContext.Form);
			if (dr != DialogResult.OK)
			{
				ec.Dispose();
				return "";
			}
			// The chart is recorded by appending '!' and its name, e.g. "sales.xls!Chart1", the
			// form that OleFileFilter recognises.
			FileName = FileName + "!" + ec.ChartName;
			ec.Dispose();
			return FileName;
		}
		
		private string[] OleFileFilter
		{
			get
			{
				// The filter follows the current file's extension; an extension containing '!',
				// such as ".xls!Chart1" from "sales.xls!Chart1", marks an Excel chart and turns on
				// the chart step.
				string ext = ((Asset)TargetObjects[0]).File.Extension;
				switch(ext)
				{
					case ".doc":
						return new string[] {
							"MS Word Documents (*.doc)|*.doc"
						};

					case ".ppt":
						return new string[] {
							"PowerPoint slides (*.ppt)|*.ppt"
						};

					case ".xls":
						return new string[] {
							"Excel Spreadsheets (*.xls)|*.xls"
						};
				}
					
				if (ext.IndexOf("!") > -1)
				{
					_isExcelChart = true;
					return new string[] {
						"Excel Spreadsheets (*.xls)|*.xls"
					};
				}
				
				return new string[] {""};
			}
		}

        /// <summary>
        /// Set only by OleFileFilter; GetNewFileName reads it to decide whether to ask for a chart.
        /// </summary>
        private bool _isExcelChart = false;
	}
}
