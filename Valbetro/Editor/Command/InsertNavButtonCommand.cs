using System.Windows.Forms;
using Valbetro.Model;
using System.IO;

namespace Valbetro.Editor.Command
{
	/// <summary>
	/// Command to insert a Nav Button in a Slide
	/// </summary>
	public sealed class InsertNavButtonCommand : InsertFileAssetCommandBase
	{
		/// <summary>Performs any additional processing required to get the fileinfo</summary>
		/// <returns>The FileInfo if this file should be added to the Presentation, otherwise null</returns>
		protected override FileInfo GetAssetFileInfo()
		{
			// The form supplies its own image file instead of using a file-open dialog, and it is
			// disposed by the using block.
			using (NavButtonForm dlg = new NavButtonForm(TargetPresentation))
			{
				dlg.ShowDialog(TargetContext.Form);
				// Any result other than OK returns null, so nothing is inserted.
				return dlg.DialogResult == DialogResult.OK
					? dlg.ImageFile
					: null;
			}
		}

		/// <summary>Returns a refence to the newly created asset</summary>
		/// <param name="fileinfo">The new File added to the File system</param>
		/// <returns>The new asset</returns>
		protected override Asset CreateNewAssetFromFile(FileInfo fileinfo)
		{
			return Asset.CreateNavButtonAsset(TargetSlide, fileinfo, DefaultMediaPath, new Layer[] {TargetLayer});
		}
	}
}
