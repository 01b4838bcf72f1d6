using Valbetro.Model;
using Util.Command;

namespace Valbetro.Editor.Command
{
	/// <summary>
	/// Command to set the caption of the targeted assets.
	/// </summary>
	public sealed class ModifyCaptionCommand : ModifyObjectPropertyCommandBase
	{
		protected override string[] AffectedPropertyNames
		{
			get {return new string[] {"Caption"};}
		}

		protected override CommandResult ModifyObjectProperty()
		{
			using (AssetCaptionDialog captionDialog = new AssetCaptionDialog())
			{
				// setup the caption edit box to the value of the first asset, since we are setting them all to the same
				captionDialog.Caption = ((Asset)TargetObjects[0]).Caption;
				System.Windows.Forms.DialogResult result = captionDialog.ShowDialog(TargetContext.Form);
				if (result == System.Windows.Forms.DialogResult.OK)
				{
					// set all asset captions to the new value
					foreach (Asset asset in TargetObjects)
					{
						// Every target gets the same caption; cancel leaves them all unchanged.
						asset.Caption = captionDialog.Caption;
					}

					return CommandResult.Success;
				}
				return CommandResult.Cancel;
			}
		}
	}
}
