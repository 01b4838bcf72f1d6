using System.Drawing;
using Valbetro.Model;

namespace Valbetro.Editor.Command
{
	/// <summary>
	/// Command to insert a Text label in a Slide
	/// </summary>
	public sealed class InsertTextCommand : InsertAssetCommandBase
	{
		protected override InsertAssetResult GetAssetsToInsert()
		{
			InsertAssetResult assets;
			// A Graphics from the active form is needed, presumably to size the text, and it is
			// disposed right after creation.
			using (Graphics g = ContextHandler.Instance.ActiveContext.Form.CreateGraphics())
			{
				assets = new InsertAssetResult(Asset.CreateTextAsset(TargetSlide, "New text", new Layer[] {TargetLayer}, g));
			}
			return assets;
		}
	}
}
