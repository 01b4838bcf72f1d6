/*
 * Inserts an image from the clipboard by saving it to a file the user names, copying that file
 * into the media folder and building an asset from it. GetAssetsToInsert accepts bitmap data
 * directly, tries to turn an enhanced metafile into a bitmap by running an external program, and
 * otherwise reports the clipboard's format. The save steps share mFileInfo and mCmdResult and run
 * in order: the dialog picks a name and format, the bitmap is written, then the file is moved.
 * InsertClipboardCommand builds the asset, centred when the image is smaller than the screen.
 */
using System;
using System.Windows.Forms;
using System.Globalization;
using System.IO;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Threading;

using Util;
using Util.Command;
using Util.EventLog;

using Valbetro.Model;

namespace Valbetro.Editor.Command
{
	public abstract class InsertClipboardCommandBase : InsertAssetCommandBase
	{
		//Constructors
		protected InsertClipboardCommandBase() : base() { }

		//Private members
		private FileInfo mFileInfo;
		/// <summary>
		/// Progress of the save: Continue once the dialog has a usable name and format, Success
		/// once the bitmap is written, Cancel when the user backs out. It lives on the instance, so
		/// its value carries across the three save methods.
		/// </summary>
		private CommandResult mCmdResult = CommandResult.Continue;
		private string[] clipBoardImageTypes = new string []
			{	"bmp files (*.bmp)|*.bmp",
				"png files (*.png)|*.png",
				"gif files (*.gif)|*.gif",
				"jpg files (*.jpg)|*.jpg"
			};
		private string[] clipBoardImageTypesJpeg = new string []
			{
				"jpg files (*.jpg)|*.jpg" 
			};

		//Protected Interface
		protected virtual string[] AllowableFileTypes
		{
			get { return new string[]{"All files (*.*)|*.*"}; }
		}//end property

		protected virtual int DefaultFileTypeIndex
		{
			get { return 0; }
		}//end property

		protected abstract Asset CreateNewAssetFromFile(System.IO.FileInfo fileinfo);

		/// <summary>
		/// True when the clipboard lists a bitmap under either the "System.Drawing.Bitmap" or the
		/// "Bitmap" format name.
		/// </summary>
		protected bool IsBMP()
		{
			// An empty clipboard gives no data object on some platforms: as one with no formats.
			IDataObject data = System.Windows.Forms.Clipboard.GetDataObject() ?? new DataObject();
			string[] sfa = data.GetFormats();
			bool isValidFmt = false;
			for(int i = 0; i < sfa.Length; i++)
			{
				if("System.Drawing.Bitmap" == sfa[i])
				{
					isValidFmt = true; break;
				}

				if("Bitmap" == sfa[i])
				{
					isValidFmt = true; break;
				}
			}//end for

			return isValidFmt;

		} //End IsBMP

		/// <summary>
		/// True when the clipboard holds an enhanced metafile, the one format this command tries to
		/// convert before giving up.
		/// </summary>
		protected bool RequireConversion()
		{
			IDataObject data = System.Windows.Forms.Clipboard.GetDataObject() ?? new DataObject();
			string[] sfa = data.GetFormats();
			bool isMetaFile = false;
			for(int i = 0; i < sfa.Length; i++)
			{
				if(DataFormats.EnhancedMetafile == sfa[i])
				{
					isMetaFile = true;
					break;
				}//end if
			}//end for
			return isMetaFile;
		} //End RequireConversion

		//Public on protected Interface
		protected override InsertAssetResult GetAssetsToInsert()
		{
			// A bitmap is saved at once and a metafile gets one conversion attempt. Anything else,
			// including a conversion that still yields no bitmap, ends in UndefinedClipboard and
			// Error.
			if(this.IsBMP())
			{
				return SaveFileClipboard();
			}//end if

			if(this.RequireConversion())
			{
				// Both ConvertCLP2BMP.exe and MetaConvert.exe must be in the editor working
				// directory, or the command stops with a message and Error. The process started is
				// ConvertCLP2BMP.exe, with no window.
				string sFilePath = ContextHandler.Instance.ActiveContext.Presentation.EditorWorkingDirectory;
				string sFileName = Path.Combine(sFilePath, "ConvertCLP2BMP.exe");
				FileInfo fi = new FileInfo(sFileName);
				if(!fi.Exists)
				{
					MessageBox.Show("Unable to locate file 'ConvertCLP2BMP.exe' in " + sFilePath,
									  "Insert Clipboard as Image:EnhancedMetafile");
					return new InsertAssetResult(CommandResult.Error);
				}
				Process exeProcess = new Process();
				exeProcess.StartInfo.FileName = sFileName;

				sFileName = Path.Combine(sFilePath, "MetaConvert.exe");
				fi = new FileInfo(sFileName);
				if(!fi.Exists)
				{
					MessageBox.Show("Unable to locate file 'MetaConvert.exe' in " + sFilePath,
						"Insert Clipboard as Image:EnhancedMetafile");
					return new InsertAssetResult(CommandResult.Error);
				}
				exeProcess.StartInfo.CreateNoWindow = true;

				try
				{
					exeProcess.Start();
					// Waits up to 10000 ms. A timeout is reported as Error, while an exit in time
					// re-checks the clipboard for a bitmap. An exception from starting the process
					// is shown and then falls through to the unsupported-format path.
					if(exeProcess.WaitForExit(10000)) 
					{
						if(this.IsBMP())
						{
							return SaveFileClipboard();
						}//end if
					}
					else
					{
						MessageBox.Show("Unable to Convert EnhancedMetafile To Bitmap",
							"Insert Clipboard as Image:EnhancedMetafile");
						return new InsertAssetResult(CommandResult.Error);
					}
				}
				catch(Exception ex)
				{
					MessageBox.Show(ex.Message);
				}//end try/catch
			}//end if

			UndefinedClipboard();
			return new InsertAssetResult(CommandResult.Error);
		}//end method

		/// <summary>
		/// Saves the clipboard bitmap under a user-chosen name, then copies the file into the media
		/// folder unless it already lives there. An ExternalException or ThreadStateException from
		/// the save step, or a cancelled dialog, gives Cancel; a failed copy gives Error.
		/// </summary>
		InsertAssetResult SaveFileClipboard()
		{
			bool doOverwrite = false;
			string DestFilePath = this.MediaPathFolder;
			try
			{
				SaveClipboardBitmap();
			}
			catch (ExternalException eEx)
			{ 
				MessageBox.Show(eEx.Message, "Insert From Clipboard"); 
				return new InsertAssetResult(CommandResult.Cancel);
			}
			catch (ThreadStateException tsEx)
			{
				MessageBox.Show(tsEx.Message, "Insert From Clipboard"); 
				return new InsertAssetResult(CommandResult.Cancel);
			}

			// mFileInfo is null when no save has succeeded on this instance, and a Cancel from the
			// dialog also stops here.
			if((mFileInfo == null) || (mCmdResult == CommandResult.Cancel)) 
			{	/* user cancelled operation or error occured */
				return new InsertAssetResult(CommandResult.Cancel);
			}

			// The directory gets a trailing separator so it matches the media folder path in the
			// case-insensitive comparison.
			string thisDirName = mFileInfo.Directory.FullName.ToLower(UsaCultureInfo);
			if(!thisDirName.EndsWith(Path.DirectorySeparatorChar.ToString()))
				thisDirName += Path.DirectorySeparatorChar;
			// Example: a file saved as C:\Temp\a.png has the directory c:\temp\, which differs
			// from the media folder, so it is copied there; a file saved straight into the media
			// folder is used in place.
			if(0 != String.Compare(thisDirName, DestFilePath, true,  new CultureInfo("en-US", false)))
			{ /* file not already in Media subdir */
				string destFileName = Path.Combine(DestFilePath, mFileInfo.Name);
				if(File.Exists(destFileName))
				{
					// Rename/overwrite loop: Ignore means overwrite the existing file, and No
					// takes the new name typed in the dialog and asks again if that name is also
					// taken. Any other answer cancels the command.
					while(true)
					{
						RenameOverwriteDialog rnOvrDlg = new RenameOverwriteDialog(destFileName);
						DialogResult result = rnOvrDlg.ShowDialog();
						if(result == DialogResult.Ignore)
						{
							doOverwrite = true;
							break;
						}
						else if(result == DialogResult.No)
						{
							destFileName = rnOvrDlg.NewFileName;
							if(File.Exists(destFileName))
							{
								rnOvrDlg.Dispose();
								continue;
							}
							else break;
						}
						else
						{	/* user cancelled operation */
							return new InsertAssetResult(CommandResult.Cancel);
						}
					}//end while
				}//end if : user did not cancel and filename's still the same

				/* move file to proper media subdir */
				try 
				{
					// Copies with overwrite on, so an existing file is replaced only after the
					// user chose Ignore or picked a free name; mFileInfo then points at the copy.
					mFileInfo = mFileInfo.CopyTo(destFileName, true);
				}
				catch(SystemException)
				{
					MessageBox.Show("Unable to copy file to Media Directory",
						"Error:");
					return new InsertAssetResult(CommandResult.Error);
				}
				catch(Exception)
				{
					MessageBox.Show("Unable to copy file to Media Directory",
						"Error:");
					return new InsertAssetResult(CommandResult.Error);
				}
			}
			Asset asset = CreateNewAssetFromFile(mFileInfo);
			if(asset != null) 
			{
				// After an overwrite, the presentation is notified that this file name now has new
				// contents.
				if(doOverwrite)
				{
					asset.Parent.Presentation.NotifyAssetsFileChanged(asset.FileName);
				}
				return new InsertAssetResult(asset);
			}
			else
			{
				return new InsertAssetResult(CommandResult.Error);
			}
		} //end method

		/// <summary>
		/// Tells the user which format the clipboard holds, checking formats in a fixed order and
		/// naming only the first one present. With none of them present, it reports an unknown
		/// format or an empty clipboard.
		/// </summary>
		void UndefinedClipboard()
		{
			IDataObject iData = System.Windows.Forms.Clipboard.GetDataObject() ?? new DataObject();
			if(iData.GetDataPresent(DataFormats.CommaSeparatedValue))
			{
				MessageBox.Show("Unsupported Clipboard Format:CommaSeparatedValue",
					"Insert Clipboard");
				return ;
			}

			if(iData.GetDataPresent(DataFormats.Dib))
			{
				MessageBox.Show("Unsupported Clipboard Format:Dib",
					"Insert Clipboard");
				return ;
			}	
		
			if(iData.GetDataPresent(DataFormats.Dif))
			{
				MessageBox.Show("Unsupported Clipboard Format:Dif",
					"Insert Clipboard");
				return ;
			}

			if(iData.GetDataPresent(DataFormats.FileDrop))
			{
				MessageBox.Show("Unsupported Clipboard Format:FileDrop",
					"Insert Clipboard");
				return ;
			}

			if(iData.GetDataPresent(DataFormats.Html))
			{
				MessageBox.Show("Unsupported Clipboard Format:Html",
					"Insert Clipboard");
				return ;
			}				

			if(iData.GetDataPresent(DataFormats.MetafilePict))
			{
				MessageBox.Show("Unsupported Clipboard Format:MetafilePict",
					"Insert Clipboard");
				return ;
			}				

			if(iData.GetDataPresent(DataFormats.OemText))
			{
				MessageBox.Show("Unsupported Clipboard Format:OemText",
					"Insert Clipboard");
				return ;
			}				

			if(iData.GetDataPresent(DataFormats.Palette))
			{
				MessageBox.Show("Unsupported Clipboard Format:Palette",
					"Insert Clipboard");
				return ;
			}				

			if(iData.GetDataPresent(DataFormats.PenData))
			{
				MessageBox.Show("Unsupported Clipboard Format:PenData",
					"Insert Clipboard");
				return ;
			}				

			if(iData.GetDataPresent(DataFormats.Riff))
			{
				MessageBox.Show("Unsupported Clipboard Format:Riff",
					"Insert Clipboard");
				return ;
			}				

			if(iData.GetDataPresent(DataFormats.Rtf))
			{
				MessageBox.Show("Unsupported Clipboard Format:Rtf",
					"Insert Clipboard");
				return ;
			}				

			if(iData.GetDataPresent(DataFormats.Serializable))
			{
				MessageBox.Show("Unsupported Clipboard Format:Serializable",
					"Insert Clipboard");
				return ;
			}				

			if(iData.GetDataPresent(DataFormats.StringFormat))
			{
				MessageBox.Show("Unsupported Clipboard Format:StringFormat",
					"Insert Clipboard");
				return ;
			}				

			if(iData.GetDataPresent(DataFormats.SymbolicLink))
			{
				MessageBox.Show("Unsupported Clipboard Format:SymbolicLink",
					"Insert Clipboard");
				return ;
			}				

			if(iData.GetDataPresent(DataFormats.Text))
			{
				MessageBox.Show("Unsupported Clipboard Format:Text",
					"Insert Clipboard");
				return ;
			}				

			if(iData.GetDataPresent(DataFormats.Tiff))
			{
				MessageBox.Show("Unsupported Clipboard Format:Tiff",
					"Insert Clipboard");
				return ;
			}				

			if(iData.GetDataPresent(DataFormats.UnicodeText))
			{
				MessageBox.Show("Unsupported Clipboard Format:UnicodeText",
					"Insert Clipboard");
				return ;
			}				

			if(iData.GetDataPresent(DataFormats.WaveAudio))
			{
				MessageBox.Show("Unsupported Clipboard Format:WaveAudio",
					"Insert Clipboard");
				return ;
			}				

			MessageBox.Show("Unknown Clipboard Format\nOR\nEmpty Clipboard",
				"Insert Clipboard");
			return ;
		}//end method

		/// <summary>
		/// Asks for a file name and format, then writes the clipboard bitmap there and records the
		/// file. A save failure is logged, not rethrown, so mFileInfo is left unchanged and
		/// mCmdResult stays Continue.
		/// </summary>
		void SaveClipboardBitmap()
		{
			string fileName = string.Empty;
			ImageFormat imageFormat = null;
			SaveClipboardDialogBox(ref fileName, ref imageFormat);

			// Anything but Continue means the dialog was cancelled, so nothing is saved.
			if(mCmdResult != CommandResult.Continue)
				return;

			try
			{
				// Asked by its type, which names the bitmap under either of its formats.
				Bitmap bmp = (Bitmap)System.Windows.Forms.Clipboard.GetDataObject().GetData(typeof(Bitmap));
				bmp.Save(fileName, imageFormat);
				mFileInfo = new FileInfo(fileName); mCmdResult = CommandResult.Success;
			}
			catch(Exception ex)
			{
				Logging.Failed(
					string.Format("SaveClipboardBitmap '{0}'",ex.ToString()), 
					System.Diagnostics.EventLogEntryType.Error);
			}//end try/catch

		}//end method

		/// <summary>
		/// Starts from Cancel and repeats the save dialog until the extension maps to an image
		/// format, which sets Continue, or the user closes the dialog, which keeps Cancel. Example:
		/// "pic.JPEG" lowercases to ".jpeg" and saves as Jpeg, while "pic.tif" shows a warning and
		/// reopens the dialog.
		/// </summary>
		void SaveClipboardDialogBox(ref string fileName, ref ImageFormat imageFormat)
		{
			SaveFileDialog saveFileDialog1 = new SaveFileDialog();
			saveFileDialog1.Filter = string.Join("|", clipBoardImageTypes);
			// FilterIndex counts from 1, so the bmp filter is selected first.
			saveFileDialog1.FilterIndex = 1 ;
			saveFileDialog1.Title = "Saving Clipboard Image To File";
			saveFileDialog1.RestoreDirectory = true ;
			mCmdResult = CommandResult.Cancel;

			do
			{
				if(saveFileDialog1.ShowDialog() != DialogResult.OK) 
				{
					mCmdResult = CommandResult.Cancel; break ;
				}//end if

				fileName = saveFileDialog1.FileName;
				switch(Path.GetExtension(fileName).ToLower(UsaCultureInfo))
				{
					case ".jpeg":
					case ".jpg":
						imageFormat = ImageFormat.Jpeg;
						mCmdResult = CommandResult.Continue;
						break;	
					case ".bmp":
						imageFormat = ImageFormat.Bmp;
						mCmdResult = CommandResult.Continue; 
						break;
					case ".png":
						imageFormat = ImageFormat.Png;
						mCmdResult = CommandResult.Continue;
						break;
					case ".wmf":
						imageFormat = ImageFormat.Wmf;
						mCmdResult = CommandResult.Continue;
						break;
					case ".gif":
						imageFormat = ImageFormat.Gif;
						mCmdResult = CommandResult.Continue;
						break;
					default:
						MessageBox.Show("Please pick 'png', 'wmf', 'gif', 'jpeg' or 'bmp' file type",
										   "Save Clipboard to File");
						break;
				}//end switch
			}while(mCmdResult != CommandResult.Continue);
			saveFileDialog1.Dispose();
		}//end method
	}//end class

	public sealed class InsertClipboardCommand : InsertClipboardCommandBase
	{
		//Constructors
		public InsertClipboardCommand()
		{
		}//end constructor

		//Methods
		protected override string [] AllowableFileTypes 
		{
			get { return Asset.ImageFileExtensions; }
		}//end property

		protected override int DefaultFileTypeIndex 
		{
			get { return 0; }
		}//end property

		/// <summary>
		/// Centres the image when it is narrower or shorter than the screen, with each offset at
		/// least 1. Example: on an 800 by 600 screen, a 200 by 100 image goes to (300, 250) and a
		/// 1000 by 100 image goes to (1, 250); an image at least as large as the screen goes to (0,
		/// 0).
		/// </summary>
		protected override Asset CreateNewAssetFromFile(System.IO.FileInfo fileinfo)
		{
			Point location;
			// The image is opened only to read its size and is disposed once the asset has been
			// created.
			using (System.Drawing.Image image = System.Drawing.Image.FromFile(fileinfo.FullName)) 
			{
				if (image.Width < this.TargetPresentation.ScreenWidth 
					|| image.Height < this.TargetPresentation.ScreenHeight) 
				{
					int xOffset = Math.Max(1, (TargetPresentation.ScreenWidth - image.Width) / 2);
					int yOffset = Math.Max(1, (TargetPresentation.ScreenHeight - image.Height) / 2);
					location = new Point(xOffset, yOffset);
				}
				else 
				{
					location = new Point(0, 0);
				}
				return Asset.CreateImageNormalAsset(
									this.TargetSlide, 
									fileinfo, 
									location,
									this.DefaultMediaPath,
									new Layer[] {this.TargetLayer}
									    );
			}//end using
		}//end method
	}//end class
}//end namespace
