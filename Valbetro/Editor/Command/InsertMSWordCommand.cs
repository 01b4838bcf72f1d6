using System.IO;
using Valbetro.Model;

namespace Valbetro.Editor.Command
{
	/// <summary>
	/// Command to insert an MS Word Asset
	/// </summary>
	public sealed class InsertMSWordCommand : InsertFileAssetCommandBase
	{
		protected override string[] AllowableFileTypes
		{
			// The Word filter, index 0, is the default.
			get {return new string[] {"MS Word Documents (*.doc)|*.doc", "All files (*.*)|*.*"};}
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
			// The file has already been placed under DefaultMediaPath by the base class.
			return Asset.CreateMSWordAsset(TargetSlide, fileinfo, DefaultMediaPath, new Layer[] {TargetLayer});
		}
	}
}
