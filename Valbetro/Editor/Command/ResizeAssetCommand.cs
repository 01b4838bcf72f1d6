/*
 * Declares Bounds as the affected property and assigns new rectangles to the target assets,
 * skipping any asset that sizes itself in both width and height.
 */
using System.Drawing;
using System.Windows.Forms;

using Valbetro.Model;
using Util.Command;


namespace Valbetro.Editor.Command
{
	/// <summary>
	/// Allows the user to resize an asset's bounds.
	/// Optionally resizes assets text too.
	/// </summary>
	public sealed class ResizeAssetCommand : ModifyObjectPropertyCommandBase
	{
		public const string ArgsBounds = "Bounds";

		protected override string[] AffectedPropertyNames
		{
			get
			{	
				string[] names = {ArgsBounds};
				return names;
			}
		}

		protected override CommandResult ModifyObjectProperty()
		{
			// The rectangles pair with TargetObjects by index, so the array needs an entry for
			// each target or indexing throws.
			Rectangle[] bounds = (Rectangle[])_args[ArgsBounds];
			for( int i = 0 ; i < TargetObjects.Count ; ++i )
			{
				if( ((Asset)TargetObjects[i]).AutoSize != AutosizeMode.WidthAndHeight )
					((Asset)TargetObjects[i]).Bounds = bounds[i];			
			}
			return CommandResult.Success;
		}
	}
}
