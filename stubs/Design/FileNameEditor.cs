// Stand-in for System.Design's FileNameEditor, whose EditValue Mono leaves unimplemented (it
// throws NotImplementedException): the Properties panel's file name editors derive from it. It
// asks for a file with an open file dialog that InitializeDialog prepares, and gives its name.
// Compiled into the library, which then needs no System.Design.
using System;
using System.ComponentModel;
using System.Drawing.Design;

namespace System.Windows.Forms.Design
{
	public class FileNameEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		/// <summary>
		/// The name of the file chosen, or the value as it was when the dialog is cancelled.
		/// </summary>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				InitializeDialog(dialog);
				if (value is string)
					dialog.FileName = (string)value;
				return dialog.ShowDialog() == DialogResult.OK ? dialog.FileName : value;
			}
		}

		protected virtual void InitializeDialog(OpenFileDialog openFileDialog)
		{
			openFileDialog.Filter = "All Files(*.*)|*.*";
			openFileDialog.Title = "Open File";
		}
	}
}
