using System.Windows.Forms;

using Util;
using Util.Command;

namespace Valbetro.Editor.Command
{
	/// <summary>
	/// Edits only the Caption property; undo and redo data come from the shared dialog.
	/// </summary>
	public sealed class FindReplaceCommand : ModifyObjectPropertyCommandBase 
	{
		//Static Singleton member -- bad, but best of the two evils
		private static readonly FindReplaceDialog DIALOG = new FindReplaceDialog();

		//Protected Methods & Properties
		protected override string[] AffectedPropertyNames 
		{
			get { return new string[]{"Caption"}; }
		}//end property

		/// <summary>
		/// The single dialog is reset on every run, so its undo and redo data must be copied out
		/// before the next command reuses it.
		/// </summary>
		protected override CommandResult ModifyObjectProperty()
		{
			FindReplaceCommand.DIALOG.Reset();
			FindReplaceCommand.DIALOG.ShowDialog(TargetContext.Form);

			this.mOriginalData = FindReplaceCommand.DIALOG.UndoData;
			this.mNewData = FindReplaceCommand.DIALOG.RedoData;
			return CommandResult.Success;
		}//end method

		//Constructors
		public FindReplaceCommand()
		{
		}
	}//end class
}//end namespace
