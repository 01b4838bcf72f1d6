using Valbetro.Model;

namespace Valbetro.Editor.Command
{
	/// <summary>
	/// Command to insert a ComboBox in a Slide
	/// </summary>
	public sealed class InsertComboBoxCommand : InsertAssetCommandBase
	{
		/// <summary>
		/// The combo box is created on the target layer only; the base class is left to add it to
		/// the slide and to undo it.
		/// </summary>
		protected override InsertAssetResult GetAssetsToInsert()
		{
			return new InsertAssetResult(Asset.CreateComboBoxAsset(TargetSlide, new Layer[] {TargetLayer}));
		}
	}
}
