/*
 * Shows the rich text editor as a modal dialog and returns Cancel when it closes with Cancel,
 * Success otherwise; undo does nothing.
 */
using System.Windows.Forms;

using Util.Command;
using Valbetro.Model;

namespace Valbetro.Editor.Command
{
	/// <summary>
	/// Summary description for RunRichTextEditor.
	/// </summary>
	public sealed class RunRichTextEditor : EditorCommand
	{
		protected override CommandResult DoCommand(object sender)
		{
			RichTextEditorControl richtexteditor = new RichTextEditorControl();

			if(richtexteditor.ShowDialog() == DialogResult.Cancel)
			{
				return CommandResult.Cancel;
			}

			richtexteditor.Dispose();			

			return CommandResult.Success;
		}

		protected override void UndoCommand(object sender)
		{
			return;
		}
	}
}
