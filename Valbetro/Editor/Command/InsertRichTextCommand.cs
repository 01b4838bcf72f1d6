/*
 * Opens the rich-text editor on a fuchsia background and inserts its RTF, placed at the editor's
 * text bounds, as a rich-text asset on the target layer.
 */
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using Valbetro;
using Valbetro.Controls;
using Valbetro.Model;


namespace Valbetro.Editor.Command
{
	public sealed class InsertRichTextCommand : InsertAssetCommandBase
	{
		protected override InsertAssetResult GetAssetsToInsert()
		{
			RichTextEditorControl form = new RichTextEditorControl();
			form.RtfBackgroundColor = Color.Fuchsia;
			// Only Cancel aborts; any other dialog result inserts the asset.
			if (form.ShowDialog(TargetContext.Form) == DialogResult.Cancel)
			{
				form.Dispose();
				return new InsertAssetResult(Util.Command.CommandResult.Cancel);
			}
			return new InsertAssetResult(
				Asset.CreateRichTextAsset(TargetSlide,
				form.RTF,
				form.TextBounds, new Layer[] { TargetLayer }));
		}
	}
}
