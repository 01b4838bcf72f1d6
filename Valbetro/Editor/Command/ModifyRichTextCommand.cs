/*
 * Edits the rich text and background color of the first selected asset, then copies both to every
 * selected asset.
 */
using System;
using System.Windows.Forms;

using Util.Command;
using Valbetro.Controls;
using Valbetro.Model;

namespace Valbetro.Editor.Command
{
	public sealed class ModifyRichTextCommand : ModifyObjectPropertyCommandBase
	{
		protected override string[] AffectedPropertyNames
		{
			get { return new string[] {"Caption"}; }
		}
		
		protected override CommandResult ModifyObjectProperty()
		{
			// Any exception is shown, and the command still reports Execute, keeping whatever
			// assets were already changed.
			try
			{		
    			RichTextEditorControl form = new RichTextEditorControl(((Asset)TargetObjects[0]).Caption);
				form.RtfBackgroundColor = ((Asset)TargetObjects[0]).BackColor;
				if (form.ShowDialog(TargetContext.Form) == DialogResult.Cancel)
				{
					form.Dispose();
					return CommandResult.Cancel;
				}

				foreach(Asset a in TargetObjects)
				{
					a.Caption = form.RichText;
					a.BackColor = form.RtfBackgroundColor;
				}
				form.Dispose();
			}
			catch(Exception e)
			{
				MessageBox.Show(e.Message);
			}

			return CommandResult.Execute;
		}
	}
}
