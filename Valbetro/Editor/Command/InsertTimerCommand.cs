using Valbetro.Model;

namespace Valbetro.Editor.Command
{
	/// <summary>
	/// Command to insert a Timer in a Slide
	/// </summary>
	public sealed class InsertTimerCommand : InsertAssetCommandBase
	{
		protected override InsertAssetResult GetAssetsToInsert()
		{
			// The timer is placed on the target layer only.
			return new InsertAssetResult(Asset.CreateTimerAsset(TargetSlide, new Layer[] {TargetLayer}));
		}
	}
}
