/*
 * Adds a uniquely named layer to the target slide. On undo, it detaches every asset of the slide
 * from that layer before removing the layer.
 */
using System;
using Util.Command;
using Valbetro.Model;

namespace Valbetro.Editor.Command
{
	/// <summary>
	/// Command to insert a Layer
	/// </summary>
	public sealed class InsertLayerCommand : EditorCommand
	{
		public const string NEWLAYERNAME = "New Layer";
		private Layer _layer = null;

		// Methods to implement
		protected override CommandResult DoCommand(object sender)
		{
			string newName = NEWLAYERNAME;
			// Name trace: if "New Layer" and "New Layer (1)" exist, the loop rejects both and
			// settles on "New Layer (2)".
			int i = 1;
			while (TargetSlide.Layers.FindByName(newName) != null)
				newName = String.Format("New Layer ({0})", i++);
			_layer = TargetSlide.AddLayer(newName);
			return CommandResult.Success;
		}
		
		protected override void SetPostDoSelectionState(object sender)
		{
			TargetContext.Selection.Select(sender, _layer);
		}
		
		protected override void UndoCommand(object sender)
		{
			foreach (Asset asset in TargetSlide.Assets)
				if (asset.Layers.Contains(_layer))
					asset.RemoveFromLayer(_layer);

			TargetSlide.RemoveLayer(_layer);
		}
	}
}
