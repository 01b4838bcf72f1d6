/*
 * Turns a file list on the clipboard into normal image assets on the target slide's current layer.
 * The clipboard data object is read when the command is constructed, so DoCommand works on what
 * was there at that moment. Files that already match something in the media folder are refused.
 * Every problem is collected into one message and makes the result Fail. Undo detaches and removes
 * the assets that were created.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
using System.Collections;
using System.Text;

using Util.Command;
using Util.IO;

using Valbetro;
using Valbetro.Model;
using Valbetro.Controls;

namespace Valbetro.Editor
{
	public sealed class DragAndDrop : Valbetro.Editor.Command.EditorCommand
	{
		private IDataObject clipBoardObj = System.Windows.Forms.Clipboard.GetDataObject();
		
		private AssetCollection _pastedAssets = new AssetCollection();
		
		public DragAndDrop()
		{
		}

		protected override void UndoCommand(object sender)
		{
			foreach (Asset a in _pastedAssets)
			{
				Layer[] layers = a.Layers.ToArray();
				foreach (Layer l in layers)
				{
					a.RemoveFromLayer(l);
				}
			}

			TargetSlide.Remove(_pastedAssets, RemoveBehavior.RemoveFromSlide);
		}		
	
		protected override CommandResult DoCommand(object sender)
		{
			if (clipBoardObj.GetDataPresent(DataFormats.FileDrop))
			{
				string[] FileList = (string[])clipBoardObj.GetData(DataFormats.FileDrop);
			
				Find mySearchDir = new Find();
				// Find scans MediaPathFolder; if it lists no files at all, the command fails
				// before any dropped file is checked.
				mySearchDir.FindIt(MediaPathFolder);
				ArrayList existingFileCollection = mySearchDir.Files;
				
				if (existingFileCollection.Count == 0)
				{
					MessageBox.Show("Unable to any files in the MediaFolder", "Drag & Drop");
					return CommandResult.Fail;
				}
                
				StringBuilder sb = new StringBuilder();
				foreach(string file in FileList)
				{
					FileInfo fi = new FileInfo(file);
					if (!fi.Exists)
					{
						sb.AppendFormat("File does not exists: '{0}'\n", file);
					}
					else
					{
						// Any match that Find reports counts as a duplicate, and each matching
						// path is listed under the dropped file.
						ArrayList duplicateFileCollection = mySearchDir.MatchingFiles(file);
						if (duplicateFileCollection.Count > 0)
						{
							sb.AppendFormat("File already exists in MediaFolder: '{0}'\n", file);
							foreach (string s in duplicateFileCollection)
								sb.AppendFormat("\t{0}\n", s);
						}
						else
						{
							try
							{
								_pastedAssets.Add(Asset.CreateImageNormalAsset(TargetSlide,  
																			  		fi,
																			  		TargetPresentation,
																			  		DefaultMediaPath, 
																			  		new Layer[] { TargetLayer }));
							}
							catch(Exception e)
							{
								if (e.StackTrace.IndexOf("Image.FromFile") != -1 && e.Message == "Out of memory.")
									sb.AppendFormat("Image File Format Is Not Supported For File: '{0}'\n", fi.FullName);
								else
								{
									sb.AppendFormat("Error when creating asset For File: '{0}'\n", fi.FullName);
									sb.AppendFormat("\t{0}\n", e.Message);
								}
							}
						}
					}
				}

				// One problem makes the whole result Fail, while assets already created for the
				// other files stay in _pastedAssets.
				if (sb.Length != 0)
				{
					MessageBox.Show(sb.ToString(), "Create New Asset From File");
					return CommandResult.Fail;
				}

				return CommandResult.Execute;
			}		
			
			return CommandResult.Fail;
		}
		
		/// <summary>
		/// The drag arguments are ignored: it returns true when the clipboard, not the dragged
		/// data, offers the FileDrop format.
		/// </summary>
		public static bool CheckAllowableDataFormats(DragEventArgs e)
		{
			IDataObject clipBoardObj = System.Windows.Forms.Clipboard.GetDataObject();
			
			//contents format
			string[] contentFormats = clipBoardObj.GetFormats();
			for (int i=0; i < contentFormats.Length; i++)
				if (DataFormats.FileDrop == contentFormats[i])
					return true;
			return false;
		}
	}
}
