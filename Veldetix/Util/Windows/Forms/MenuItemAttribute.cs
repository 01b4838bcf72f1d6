using System;
using System.Windows.Forms;

namespace Veldetix.Util.Windows.Forms
{
	/// <summary>
	/// Summary description for MenuItemAttribute.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple=true)]
	public class MenuItemAttribute : System.Attribute
	{
		#region Public Member Variables

		/// <summary>This is intended to be the name of the method in the calling class you want to associate to the menu item</summary>
		public readonly string ItemName;

		/// <summary>This represents the shortcut that the menu item will use</summary>
		public readonly Shortcut Shortcut;

		/// <summary>Determines whether the menu shows a line before this item</summary>
		public readonly bool BeginGroup;

		/// <summary>Provides the index to the ImageList in the menu its added to that this menu item will use</summary>
		public readonly int ImageIndex;

		/// <summary>Enumeration indicating rules for whether menu item is enabled</summary>
		public readonly MenuActivationRequirement Requirement;

		#endregion

		#region Constructors
		

		/// <summary>This attribute sets up the association between a method or property of the same name as the parameter and a menu item of the same name.  Selecting the menu item will call the method or property specified.</summary>
		/// <param name="itemName">The name of both your method or property and the menu item</param>
		public MenuItemAttribute(string itemName) : this(itemName, -1)
		{
		}

		/// <summary>This attribute sets up the association between a method or property of the same name as the parameter and a menu item of the same name.  Selecting the menu item will call the method or property specified.</summary>
		/// <param name="itemName">The name of both your method or property and the menu item</param>
		/// <param name="imageIndex">The ImageList index that this item will use for its image</param>
		public MenuItemAttribute(string itemName, int imageIndex) : this(itemName, Shortcut.None, false, imageIndex)
		{
		}

		/// <summary>This attribute sets up the association between a method or property of the same name as the parameter and a menu item of the same name.  Selecting the menu item will call the method or property specified.</summary>
		/// <param name="itemName">The name of both your method or property and the menu item</param>
		/// <param name="shortcut">The shortcut key associated to this menu item</param>
		public MenuItemAttribute(string itemName, Shortcut shortcut) : this(itemName, shortcut, false)
		{
		}

		/// <summary>This attribute sets up the association between a method or property of the same name as the parameter and a menu item of the same name.  Selecting the menu item will call the method or property specified.</summary>
		/// <param name="itemName">The name of both your method or property and the menu item</param>
		/// <param name="shortcut">The shortcut key associated to this menu item</param>
		/// <param name="beginGroup">Whether or not the menu places a horizontal divider before this item</param>
		public MenuItemAttribute(string itemName, Shortcut shortcut, bool beginGroup) : this(itemName, shortcut, beginGroup, -1)
		{
		}

		/// <summary>This attribute sets up the association between a method or property of the same name as the parameter and a menu item of the same name.  Selecting the menu item will call the method or property specified.</summary>
		/// <param name="itemName">The name of both your method or property and the menu item</param>
		/// <param name="shortcut">The shortcut key associated to this menu item</param>
		/// <param name="beginGroup">Whether or not the menu places a horizontal divider before this item</param>
		/// <param name="imageIndex">The ImageList index that this item will use for its image</param>
		public MenuItemAttribute(string itemName, Shortcut shortcut, bool beginGroup, int imageIndex) : this(itemName, shortcut, beginGroup, imageIndex, MenuActivationRequirement.None)
		{
		}

		/// <summary>This attribute sets up the association between a method or property of the same name as the parameter and a menu item of the same name.  Selecting the menu item will call the method or property specified.</summary>
		/// <param name="itemName">The name of both your method or property and the menu item</param>
		/// <param name="shortcut">The shortcut key associated to this menu item</param>
		/// <param name="beginGroup">Whether or not the menu places a horizontal divider before this item</param>
		/// <param name="imageIndex">The ImageList index that this item will use for its image</param>
		/// <param name="requirement">Enumeration indicating how activation of the menu item is processed</param>
		public MenuItemAttribute(string itemName, Shortcut shortcut, bool beginGroup, int imageIndex, MenuActivationRequirement requirement)
		{
			// The fields are readonly, so the values are fixed at construction.
			this.ItemName = itemName;
			this.Shortcut = shortcut;
			this.BeginGroup = beginGroup;
			// A value of -1 is what the shorter constructors pass when no image index is given.
			this.ImageIndex = imageIndex;
			// The shorter constructors pass MenuActivationRequirement.None when no enablement rule
			// is given.
			this.Requirement = requirement;
		}

		#endregion

	}
}
