/*
 * Creates an image-highlight asset from a chosen image file on the target layer, with the first
 * image extension preselected. On failure it logs the error, shows it and returns null.
 */
using System;
using Valbetro;
using System.Windows.Forms;
using System.IO;
using Valbetro.Model;

namespace Valbetro.Editor.Command
{
	public sealed class InsertImageHighlightCommand : InsertFileAssetCommandBase
	{
		protected override string[] AllowableFileTypes
		{
			get { return Asset.ImageFileExtensions; }
		}
			
		protected override int DefaultFileTypeIndex
		{
			get { return 0; }
		}
		
		protected override Asset CreateNewAssetFromFile(FileInfo fileinfo)
		{
		    string message;
            Asset newasset = null;
			try			
			{
                        newasset = Asset.CreateImageHighlightAsset(TargetSlide,
                                                    fileinfo,
                                                    TargetPresentation,
                                                                DefaultMediaPath,
                                                                    new Layer[] { TargetLayer });
			}
			catch(Exception ex)
			{
				message = "";
				// GDI+ reports an unrecognised image file as an "Out of memory." exception thrown
				// from Image.FromFile, so that pair is shown as an unsupported format; any other
				// failure logs the full exception text.
				if (ex.StackTrace.IndexOf("Image.FromFile") != -1 && ex.Message == "Out of memory.")
				{
					message = string.Format("Image File Format Is Not Supported For File: \n'{0}'", 
					                        fileinfo.FullName);
					Util.EventLog.Logging.Failed(message, System.Diagnostics.EventLogEntryType.Error);
				}
				else
				{
					message = ex.ToString();
					Util.EventLog.Logging.Failed(String.Format("Create New Asset From File '{0}' {1}", 
						fileinfo.FullName, ex),
						System.Diagnostics.EventLogEntryType.Error);
				}

				MessageBox.Show(message, "Create New Asset From File",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Null is returned after every failure, after both the log entry and the message
                // box.
                newasset = null;
			}
			
			return newasset;
		}
	}
}
