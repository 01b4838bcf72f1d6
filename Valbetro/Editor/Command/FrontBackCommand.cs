/*
 * Moves the first selected asset to the front or back of the slide's stacking order, as chosen by
 * the Operation argument. DoCommand records the asset and its order first, and undo relies on both
 * to move the asset back to that exact order.
 */
using System.Windows.Forms;

using Valbetro.Model;

using Util;
using Util.Command;

namespace Valbetro.Editor.Command
{
	public sealed class FrontBackCommand : EditorCommand
	{
		//Public Declations
		public const string ARGSOPERATION = "Operation";
		public enum Operation
		{
			Front,
			Back
		};
		
		//Private Members
		private Asset mAsset;
		private short order;
		
		//Constructors
		public FrontBackCommand()
		{
		}//end constructor

		//Methods
		protected override CommandResult DoCommand(object sender) 
		{
			mAsset = this.TargetAssets[0];
			this.order = this.TargetAssets[0].Order;

			Operation operation = (Operation) _args[ARGSOPERATION];
			
			if(operation == Operation.Front)
			{
				TargetSlide.MoveAssetToFront(TargetAssets[0]);
			}
			else
			{
				TargetSlide.MoveAssetToBack(TargetAssets[0]);
			}//end else
			return CommandResult.Success;
		}//end method

		protected override void UndoCommand(object sender) 
		{
			this.TargetSlide.MoveAssetTo(this.mAsset, this.order);
		}//end method
	}//end class
}//end namespace
