using System.IO;
using Valbetro.Model;

namespace Valbetro.Editor.Command
{
	/// <summary>
	/// Command to insert a Sound Asset
	/// </summary>
	public sealed class InsertSoundCommand : InsertFileAssetCommandBase
	{
		protected override string[] AllowableFileTypes
		{
			// Allowed sound types come from Asset, and the first one is the default.
			get {return Asset.SoundFileExtensions;}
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
			// The sound asset is placed on the target layer.
			return Asset.CreateSoundAsset(TargetSlide, fileinfo, DefaultMediaPath, new Layer[] {TargetLayer});
		}
	}
}
