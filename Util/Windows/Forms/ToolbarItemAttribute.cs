using System;
using System.Windows.Forms;
using Microsoft.Win32;
namespace Util.Windows.Forms
{
	/// <summary>
	/// 工具列屬性
	/// </summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)] 
	public sealed class ToolbarItemAttribute : Attribute
	{
		/// <summary>
		/// 工具列屬性
		/// </summary>
		/// <param name="text">顯示文字</param>
		public ToolbarItemAttribute(string text)
			: this(text, Shortcut.None)
		{
		}
		/// <summary>
		/// 工具列屬性
		/// </summary>
		/// <param name="text">顯示文字</param>
		/// <param name="shortcut">快捷鍵</param>
		public ToolbarItemAttribute(string text, Shortcut shortcut)
			: this(text, shortcut, false)
		{
		}

		/// <summary>
		/// 工具列屬性
		/// </summary>
		/// <param name="text">顯示文字</param>
		/// <param name="imageIndex">圖片索引</param>
		/// <param name="toolTipText">工具提示</param>
		public ToolbarItemAttribute(string text, int imageIndex, string toolTipText)
			: this(text, Shortcut.None, false, imageIndex, toolTipText)
		{
		}

		/// <summary>
		/// 工具列屬性
		/// </summary>
		/// <param name="text">顯示文字</param> 
		/// <param name="shortcut">快捷鍵</param>
		/// <param name="beginGroup">是否開啟群組</param>
		public ToolbarItemAttribute(string text, Shortcut shortcut, bool beginGroup)
			: this(text, shortcut, beginGroup, -1)
		{
		}

		/// <summary>
		/// 工具列屬性
		/// </summary>
		/// <param name="text">顯示文字</param>
		/// <param name="shortcut">快捷鍵</param>
		/// <param name="beginGroup">是否開啟群組</param>
		/// <param name="imageIndex">圖片索引</param>
		public ToolbarItemAttribute(string text, Shortcut shortcut, bool beginGroup, int imageIndex)
			: this(text, shortcut, beginGroup, imageIndex, "")
		{
		}
		/// <summary>
		/// 工具列屬性
		/// </summary>
		/// <param name="text">顯示文字</param>
		/// <param name="shortcut">快捷鍵</param>
		/// <param name="beginGroup">是否開啟群組</param>
		/// <param name="imageIndex">圖片索引</param>
		/// <param name="toolTipText">工具提示</param>
		public ToolbarItemAttribute(string text, Shortcut shortcut, bool beginGroup, int imageIndex, string toolTipText)
			: this(text, shortcut, beginGroup, imageIndex, toolTipText, ToolBarButtonStyle.PushButton)
		{
		}
		/// <summary>
		/// 工具列屬性
		/// </summary>
		/// <param name="text">顯示文字</param>
		/// <param name="shortcut">快捷鍵</param>
		/// <param name="beginGroup">是否開啟群組</param>
		/// <param name="imageIndex">圖片索引</param>
		/// <param name="toolTipText">工具提示</param>
		/// <param name="style">按鈕樣式</param>
		public ToolbarItemAttribute(string text, Shortcut shortcut, bool beginGroup, int imageIndex, string toolTipText, ToolBarButtonStyle style)
		{
			// Every other constructor chains to this one, with these defaults: shortcut
			// Shortcut.None, beginGroup false, imageIndex -1, tooltip "" and style PushButton.
			mText =  text;
			mShortcut =  shortcut;
			mBeginGroup =  beginGroup;
			mImageIndex = imageIndex;
			// An empty tooltip comes in through the chained constructors, but a caller passing
			// null gets null.
			mToolTipText = toolTipText;
			// The six fields are private and no member reads them, so a change to these values has
			// no effect anywhere else in this class.
			mStyle = style;
		}
		#region 字段
		/// <summary>
		/// 顯示文字
		/// </summary>
		private string mText;
		/// <summary>
		/// 快捷鍵
		/// </summary>
		private Shortcut mShortcut;
		/// <summary>
		/// 是否開啟群組
		/// </summary>
		private bool mBeginGroup;
		/// <summary>
		/// 圖像索引
		/// </summary>
		private int mImageIndex;
		/// <summary>
		/// 工具提示
		/// </summary>
		private string mToolTipText;
		/// <summary>
		/// 按鈕樣式
		/// </summary>
		private ToolBarButtonStyle mStyle;
		#endregion
	}
}
