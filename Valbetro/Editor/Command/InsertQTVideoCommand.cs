using System.IO;
using Valbetro.Model;

namespace Valbetro.Editor.Command
{
	/// <summary>
	/// Command to insert a QuickTime Video Asset
	/// </summary>
	public sealed class InsertQTVideoCommand : InsertFileAssetCommandBase
	{
		protected override string[] AllowableFileTypes
		{
			// The filter list comes from Asset, so it stays in step with the video types the model
			// accepts.
			get {return Asset.QTVideoFileExtensions;}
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
			// The video asset is created on the target layer from the copied file.
			return Asset.CreateQTVideoAsset(TargetSlide, fileinfo, DefaultMediaPath, new Layer[] {TargetLayer});
		}
	}
}
