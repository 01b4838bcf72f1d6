using System.Drawing;
using Valbetro.Model;
using Util.Command;

namespace Valbetro.Editor.Command
{
	/// <summary>
	/// Moves the bounds of the specified Asset by the specifed delta.
	/// </summary>
	public sealed class MoveAssetCommand : ModifyObjectPropertyCommandBase
	{
		public const string ArgsDelta = "Delta";

		protected override string[] AffectedPropertyNames
		{
			get {return new string[] {"Bounds"};}
		}

		protected override CommandResult ModifyObjectProperty()
		{
			// The delta is added to each asset's X and Y, e.g. a rectangle at (10,20) with a delta
			// of (5,-3) moves to (15,17), and its size is kept.
			Point delta = (Point)_args[ArgsDelta];
			
			foreach (Asset asset in TargetObjects)
			{
				Rectangle rTemp = asset.Bounds;
				rTemp.Offset(delta);
				asset.Bounds = rTemp;
			}
			return CommandResult.Success;
		}
	}
}
