using System.IO;
using Valbetro.Model;

namespace Valbetro.Editor.Command
{
	/// <summary>
	/// Command to insert a Flash Asset
	/// </summary>
	public sealed class InsertFlashCommand : InsertFileAssetCommandBase
	{
		protected override string[] AllowableFileTypes
		{
			// The first filter, index 0, is the default.
			get {return new string[] {"Shockwave Flash Files (*.swf)| *.swf", "All files (*.*)|*.*"};}
		}

		protected override int DefaultFileTypeIndex
		{
			get {return 0;}
		}

		/// <summary>Returns a refence to the newly created asset</summary>
		/// <param name="fileinfo">The new File added to the File system</param>
		/// <returns>The new asset</returns>
		protected override Asset CreateNewAssetFromFile(FileInfo fileinfo)
		{
			// The asset is built from the file already copied under DefaultMediaPath and goes on
			// the target layer.
			return Asset.CreateFlashAsset(TargetSlide, fileinfo, DefaultMediaPath, new Layer[] {TargetLayer});
		}
	}
}
