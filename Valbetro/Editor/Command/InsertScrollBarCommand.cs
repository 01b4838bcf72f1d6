using Valbetro.Model;

namespace Valbetro.Editor.Command
{
	/// <summary>
	/// Command to insert a ScrollBar in a Slide
	/// </summary>
	public sealed class InsertScrollBarCommand : InsertAssetCommandBase
	{
		protected override InsertAssetResult GetAssetsToInsert()
		{
			// The scroll bar is placed on the target layer only.
			return new InsertAssetResult(Asset.CreateScrollBarAsset(TargetSlide, new Layer[] {TargetLayer}));
		}
	}
}
