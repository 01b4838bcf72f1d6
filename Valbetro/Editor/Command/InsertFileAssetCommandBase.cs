/*
 * Lets the user pick a file, moves it into the presentation's media folder and builds an asset
 * from the moved file. GetAssetsToInsert drives the flow: GetAssetFileInfo opens the dialog,
 * AssetMove copies the file, and the subclass's CreateNewAssetFromFile makes the asset. Any
 * failure or cancel becomes an InsertAssetResult carrying Error or the move's own result code.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.IO;

using Util;
using Util.Command;
using Util.EventLog;

using Valbetro.Model;

namespace Valbetro.Editor.Command
{
	public abstract class InsertFileAssetCommandBase : InsertAssetCommandBase
	{
		//Constructors
		protected InsertFileAssetCommandBase() : base() { }
	
		//Public or Protected Interface
		protected virtual string[] AllowableFileTypes 
		{
			get { return new string[]{"All files (*.*)|*.*"}; }
		}//end property

		protected virtual int DefaultFileTypeIndex
		{
			get { return 0; }
		}//end property

		protected override InsertAssetResult GetAssetsToInsert()
		{
			string targetPath = this.MediaPathFolder;
			FileInfo fileInfo = GetAssetFileInfo();

			// A cancelled dialog also lands here and is reported as Error, not Cancel.
			if(fileInfo == null)
				return new InsertAssetResult(CommandResult.Error);

			ArrayList al = new ArrayList(3);
			try 
			{
				// AssetMove returns three items: the result code, whether an existing file was
				// overwritten, and the FileInfo of the file in the media folder.
				al = EditorCommand.AssetMove(fileInfo, targetPath);
				if( (CommandResult)al[0] != CommandResult.Success )
				{
					return new InsertAssetResult( (CommandResult)al[0] );
				}
			}
			catch(SystemException)
			{
				System.Windows.Forms.MessageBox.Show("Unable to copy file to Media Directory",
													 "Error:01");
				return new InsertAssetResult(CommandResult.Error);
			}
			catch(Exception)
			{
				System.Windows.Forms.MessageBox.Show("Unable to copy file to Media Directory",
													 "Error:02");
				return new InsertAssetResult(CommandResult.Error);
			}
		
			Asset asset = CreateNewAssetFromFile((FileInfo)al[2]);
			if(asset != null)
			{
				asset.BackColor = System.Drawing.Color.Fuchsia;
				try
				{
					// When an existing media file was overwritten, the presentation is notified
					// that the file under that name changed.
					if(((EditorCommand.AssetMoveResult)al[1]) == EditorCommand.AssetMoveResult.OverWrite)
					{
						asset.Parent.Presentation.NotifyAssetsFileChanged(asset.FileName);
					}
					return new InsertAssetResult(asset);
				}
				catch(Exception error)
				{
					System.Windows.Forms.MessageBox.Show(error.Message ,
														 "CreateNewAssetFromFile Error:04");
					return new InsertAssetResult(CommandResult.Error);	
				}
			}
			else
			{
				return new InsertAssetResult(CommandResult.Error);
			}
		}//end method

		protected virtual FileInfo GetAssetFileInfo()
		{
			using (OpenFileDialog openFileDialog1 = new OpenFileDialog()) 
			{
				openFileDialog1.Filter = string.Join("|", AllowableFileTypes);
				// The dialog's FilterIndex counts from 1, so a zero-based default of 0 selects the
				// first filter.
				openFileDialog1.FilterIndex = DefaultFileTypeIndex + 1;

				DialogResult openFileDialog1Results = openFileDialog1.ShowDialog(TargetContext.Form);
				if (openFileDialog1Results != DialogResult.OK) 
				{
					return null;
				}//end if
				return new FileInfo(openFileDialog1.FileName);
			}//end using
		}//end method

		protected abstract Asset CreateNewAssetFromFile(System.IO.FileInfo fileinfo);

	}//end class
}//end namespace
