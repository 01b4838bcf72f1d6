using System.IO;
using Valbetro.Model;

namespace Valbetro.Editor.Command
{
	/// <summary>
	/// Command to insert a WMP Asset
	/// </summary>
	public sealed class InsertWmpVideoCommand : InsertFileAssetCommandBase
	{
		protected override string[] AllowableFileTypes
		{
			// Video filters come from Asset, and index 0 is the default.
			get {return Asset.WmpVideoFileExtensions;}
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
			// The WMP asset is created from the copied file on the target layer.
			return Asset.CreateWmpVideoAsset(TargetSlide, fileinfo, DefaultMediaPath, new Layer[] {TargetLayer});
		}
	}
}
