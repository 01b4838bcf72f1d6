namespace Valbetro.Editor
{
	using System.ComponentModel;
	using System.Drawing.Design;
	using System;
	using System.Windows.Forms;
	using System.Globalization;
	using System.Windows.Forms.Design;
	using Valbetro.Model;

	#region LineSpacingTypeConverter
	/// <summary>
	/// Creates the options shown in LineSpacingType in the Text Editor Attribute Grid
	/// </summary>
	public sealed class LineSpacingTypeConverter : StringConverter
	{
		/// <summary>
		/// Builds 102 choices: "Auto" at index 0 followed by "0" through "100" at indexes 1 to 101,
		/// so the array size must stay at the count of numbers plus one.
		/// </summary>
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			string[] values = new string[102];
			values[0]  = "Auto";

			for (int i = 0; i < 101; i++)
				values[i+1] = i.ToString();

			return new StandardValuesCollection(values);
		}


		/// <summary>
		/// Returning false lets the grid accept typed values that are not in the list, such as
		/// "150" or "12.5".
		/// </summary>
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			// We want to allow user input so ensure it's not exclusive to any set vales.
			return false;
		}


		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			// We show specific possible values that can be used.
			return true;
		}
	}
	#endregion

	#region FileEditor
	/// <summary>
	/// Summary description for FileEditor.
	/// </summary>
	public sealed class FileEditor : FileNameEditor
	{
		/// <summary>
		/// Passes straight through to the base editor; the returned object is whatever the file
		/// dialog yields, or the original value when cancelled.
		/// </summary>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			return base.EditValue(context, provider, value);
		}
	}
	#endregion


	#region CursorFileEditor
	/// <summary>
	/// Summary description for CursorFileEditor.
	/// </summary>
	public class CursorFileEditor : FileNameEditor
	{
		protected static CultureInfo UsaCultureInfo = new CultureInfo("en-US", false);

		protected override void InitializeDialog(OpenFileDialog openFileDialog)
		{
			// Each entry is a "description|pattern" pair; joining with "|" yields the alternating
			// form the dialog filter expects.
			openFileDialog.Filter = string.Join("|", new string[] { "Cursors and Icons (*.cur;*.ico)|*.cur;*.ico",
																"Cursors (*.cur)|*.cur",
																"Icons (*.ico)|*.ico",
																"All files (*.*)|*.*"});

			// Filter indexes are one-based in OpenFileDialog, so 0 still selects the first filter
			// pair.
			openFileDialog.FilterIndex = 0;
		}
	}
	#endregion

	#region ImageFileEditor
	/// <summary>
	/// Summary description for ImageFileEditor.
	/// </summary>
	public class ImageFileEditor : FileNameEditor
	{
		protected static CultureInfo UsaCultureInfo = new CultureInfo("en-US", false);

		protected override void InitializeDialog(OpenFileDialog openFileDialog)
		{
			// Each element of the extension list must already be a "description|pattern" pair or
			// the joined filter is rejected by the dialog.
			openFileDialog.Filter = string.Join("|", Asset.ImageFileExtensions);
			openFileDialog.FilterIndex = 0;
		}
	}
	#endregion

	#region WmpVideoFileEditor
	/// <summary>
	/// Summary description for WmpVideoFileEditor.
	/// </summary>
	public class WmpVideoFileEditor : FileNameEditor
	{
		protected static CultureInfo UsaCultureInfo = new CultureInfo("en-US", false);

		protected override void InitializeDialog(OpenFileDialog openFileDialog)
		{
			openFileDialog.Filter = string.Join("|", Asset.WmpVideoFileExtensions);
			openFileDialog.FilterIndex = 0;
		}
	}
	#endregion

	#region QTVideoFileEditor
	/// <summary>
	/// Summary description for QTVideoFileEditor.
	/// </summary>
	public class QTVideoFileEditor : FileNameEditor
	{
		protected static CultureInfo UsaCultureInfo = new CultureInfo("en-US", false);
		
		
		protected override void InitializeDialog(OpenFileDialog openFileDialog)
		{
			openFileDialog.Filter = string.Join("|", Asset.QTVideoFileExtensions);
			openFileDialog.FilterIndex = 0;
		}
	}
	#endregion

	#region SoundFileEditor
	/// <summary>
	/// Summary description for SoundFileEditor.
	/// </summary>
	public class SoundFileEditor : FileNameEditor
	{
		protected static CultureInfo UsaCultureInfo = new CultureInfo("en-US", false);

		protected override void InitializeDialog(OpenFileDialog openFileDialog)
		{
			openFileDialog.Filter = string.Join("|", Asset.SoundFileExtensions);
			openFileDialog.FilterIndex = 0;
		}
	}
	#endregion

	#region FlashFileEditor
	/// <summary>
	/// Summary description for FlashFileEditor.
	/// </summary>
	public class FlashFileEditor : FileNameEditor
	{
		protected static CultureInfo UsaCultureInfo = new CultureInfo("en-US", false);

		protected override void InitializeDialog(OpenFileDialog openFileDialog)
		{
			openFileDialog.Filter = string.Join("|", new string[] { "Shockwave Flash files (*.swf;)|*.swf;"});

			openFileDialog.FilterIndex = 0;
		}
	}
	#endregion

	#region Clipboard
	/// <summary>
	/// Provides a placeholder for in memory data.  Copy and Paste 
	/// use this placeholder rather than the WinForms ClipBoard to
	/// support Undo, and to keep the real ClipBoard clean.
	/// </summary>
	public sealed class Clipboard
	{
		private static object mData;

		/// <summary>
		/// Returns the stored reference itself, so a caller changing the result changes what a
		/// later paste sees.
		/// </summary>
		public static object GetData()
		{
			return mData;
		}
		public static bool GetDataPresent(Type type)
		{
			//If we have data, and the type is of the type requested.
			if (mData != null && type.IsAssignableFrom(mData.GetType()))
				return true;
			return false;
		}
		/// <summary>
		/// Replaces any previous content; passing null empties the buffer, so GetDataPresent
		/// returns false afterwards.
		/// </summary>
		public static void SetDataObject(object data)
		{
			mData = data;
		}
	}
	#endregion
}
