using Valbetro.Model;

namespace Valbetro.Editor.Command
{
	/// <summary>
	/// Command to insert a ListBox in a Slide
	/// </summary>
	public sealed class InsertListBoxCommand : InsertAssetCommandBase
	{
		protected override InsertAssetResult GetAssetsToInsert()
		{
			// The list box is placed on the target layer only.
			return new InsertAssetResult(Asset.CreateListBoxAsset(TargetSlide, new Layer[] {TargetLayer}));
		}
	}
}
