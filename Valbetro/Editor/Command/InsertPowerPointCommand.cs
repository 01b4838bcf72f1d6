using System.IO;
using Valbetro.Model;

namespace Valbetro.Editor.Command
{
	/// <summary>
	/// Command to insert a PowerPoint Asset
	/// </summary>
	public sealed class InsertPowerPointCommand : InsertFileAssetCommandBase
	{
		protected override string[] AllowableFileTypes
		{
			// The PowerPoint filter, index 0, is the default.
			get {return new string[] {"PowerPoint slides (*.ppt)|*.ppt", "All files (*.*)|*.*"};}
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
			// The asset refers to the copied file on the target layer.
			return Asset.CreatePowerPointAsset(TargetSlide, fileinfo, DefaultMediaPath, new Layer[] {TargetLayer});
		}
	}
}
