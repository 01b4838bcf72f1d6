/*
 * Creates a normal image asset from a chosen image file on the target layer, with the first image
 * extension preselected. Failures are shown in a message box, not logged, and null is returned.
 */
using System;
using Valbetro;
using System.Windows.Forms;
using System.IO;
using System.Text;
using Valbetro.Model;

namespace Valbetro.Editor.Command
{
	public sealed class InsertImageNormalCommand : InsertFileAssetCommandBase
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
			Asset newasset;
			try			
			{
                        newasset = Asset.CreateImageNormalAsset(TargetSlide,
                                                    fileinfo,
                                                    TargetPresentation,
                                                                DefaultMediaPath,
                                                                    new Layer[] { TargetLayer });
			}
			catch(Exception e)
			{
				// An "Out of memory." exception from Image.FromFile is how GDI+ reports an
				// unrecognised image file, so it is shown as an unsupported format with the path
				// on its own line.
				if (e.StackTrace.IndexOf("Image.FromFile") != -1 && e.Message == "Out of memory.")
				{
                    StringBuilder sb = new StringBuilder(20);
                    sb.AppendFormat("Image File Format Is Not Supported For File: {0}", Environment.NewLine);
					sb.Append(fileinfo.FullName);
					MessageBox.Show(sb.ToString(), "Create New Asset From File",
						MessageBoxButtons.OK, MessageBoxIcon.Error);
					newasset = null;
				}
				else
				{
					MessageBox.Show(e.Message, "Create New Asset From File",
						MessageBoxButtons.OK, MessageBoxIcon.Error);
					newasset = null;
				}
			}
			
			return newasset;
		}
	}
}
