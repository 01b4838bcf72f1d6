/*
 * Moves the first selected asset one step forward or backward in stacking order, as chosen by the
 * Operation entry in the command arguments. Its order is recorded before the move, so undo can put
 * it straight back at that order.
 */
using Valbetro.Model;

using Util.Command;

namespace Valbetro.Editor.Command
{
	public sealed class ForwardBackwardCommand : EditorCommand
	{
		public const string ARGSOPERATION = "Operation";

		public enum Operation
		{
			BringForward,
			SendBackward
		};
		private Asset mAsset;
		private short _order;

		public ForwardBackwardCommand()
		{
		}
		
		protected override CommandResult DoCommand(object sender) 
		{
			this.mAsset = this.TargetAssets[0];
			this._order = this.TargetAssets[0].Order;
			Operation operation = (Operation) _args[ARGSOPERATION];
			
			if(operation == Operation.BringForward)
			{
				TargetSlide.MoveAssetForward(TargetAssets[0]);
			}
			else
			{
				TargetSlide.MoveAssetBackward(TargetAssets[0]);
			}//end else

			return CommandResult.Success;
		}

		protected override void UndoCommand(object sender) 
		{
			TargetSlide.MoveAssetTo(mAsset, this._order);
		}
	}//end class
}//end namespace
