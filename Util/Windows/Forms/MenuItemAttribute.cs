/*
 * Marks a method with one menu entry, and AllowMultiple lets one method carry several. Every
 * shorter constructor chains, directly or through another, to the five-argument one, supplying
 * Shortcut.None, no group break, image index -1 and MenuActivationRequirement.None for what it
 * omits; the public readonly fields then hold those values unchanged.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
namespace Util.Windows.Forms
{
	/// <summary>
	/// 菜單屬性
	/// </summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class MenuItemAttribute : Attribute
	{
		/// <summary>
		/// Image index -1 is what every overload without an image index passes on.
		/// </summary>
		public MenuItemAttribute( string itemName )
			: this(itemName, -1)
		{
		}

		public MenuItemAttribute( string itemName, int imageIndex )
			: this(itemName, Shortcut.None, false, imageIndex )
		{
		}

		public MenuItemAttribute( string itemName, Shortcut shortcut )
			: this(itemName, shortcut, false)
		{
		}				

		public MenuItemAttribute( string itemName, Shortcut shortcut, bool beginGroup )
			: this(itemName, shortcut, beginGroup, -1 )
		{
		}

		public MenuItemAttribute( string itemName, Shortcut shortcut, bool beginGroup, int imageIndex )
			: this(itemName, shortcut, beginGroup, imageIndex, MenuActivationRequirement.None )
		{
		}

		/// <summary>
		/// Only this constructor can set a requirement other than None.
		/// </summary>
		public MenuItemAttribute( string itemName, Shortcut shortcut, bool beginGroup, int imageIndex, MenuActivationRequirement requirement )
		{
			ItemName =  itemName;
			Shortcut =  shortcut;
			BeginGroup =  beginGroup;
			ImageIndex = imageIndex;
			Requirement = requirement;
		}
				
		/// <summary>
		/// 項目名稱
		/// </summary>
		public readonly string ItemName;
		/// <summary>
		/// 快捷鍵
		/// </summary>
		public readonly Shortcut Shortcut;
		/// <summary>
		/// 是否開啟群組
		/// </summary>
		public readonly bool BeginGroup;
		/// <summary>
		/// 圖示索引
		/// </summary>
		public readonly int ImageIndex;
		/// <summary>
		/// 菜單啟用需要
		/// </summary>
		public readonly MenuActivationRequirement Requirement;
	}
}
