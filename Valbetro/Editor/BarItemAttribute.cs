using System;
using System.Windows.Forms;

namespace Valbetro.Editor
{
	/// <summary>
	/// Marks a method as something that is to be accessed on the document from the menus.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method|AttributeTargets.Field, AllowMultiple=true)]
	public sealed class BarItemAttribute : Attribute
	{
		/// <summary>
		/// Name of the menu item.
		/// </summary>
		public readonly string Name;

		/// <summary>
		/// Shortcut to be associated with the menu item.
		/// </summary>
		public readonly Shortcut Shortcut;

		/// <summary>
		/// Indicates whether the item should be added to a separate group.
        /// A separator will be drawn for the group.
		/// </summary>
		public readonly bool BeginGroup;
		
		/// <summary>
		/// If >= 0, the index of the image to use from the image list.
		/// </summary>
		public readonly int ImageIndex;

        /// <summary>
        /// Type of menu this item can belong to.
        /// </summary>
        public readonly MenuActivationRequirement Requirement;

		/// <summary>
		/// Indicates whether a toolbar button should be assigned to that item.
		/// </summary>
		private bool mHasToolBarButton;
		/// <summary>
		/// Exposed read-only; the flag can only be set through the constructor argument.
		/// </summary>
		public bool HasToolBarButton
		{
			get
			{
				return mHasToolBarButton;
			}
		}

		/// <summary>
		/// An image index of -1 means no image, since only values &gt;= 0 select one from the image
		/// list.
		/// </summary>
		public BarItemAttribute(string name) : this(name,-1)
		{
		}

		/// <summary>
		/// Each shorter overload forwards to a longer one. Omitted arguments become Shortcut.None,
		/// no new group, image -1, no toolbar button, MenuActivationRequirement.None and IsParent
		/// false.
		/// </summary>
		public BarItemAttribute(string name,int imageIndex) : this(name,Shortcut.None,false,imageIndex) {}
		public BarItemAttribute(string name,Shortcut shortcut): this(name,shortcut,false) {}
		public BarItemAttribute(string name,Shortcut shortcut,bool beginGroup):this(name,shortcut,beginGroup,-1){}
		public BarItemAttribute(string name,Shortcut shortcut,bool beginGroup,int imageIndex):this(name,shortcut,beginGroup,imageIndex,false,MenuActivationRequirement.None){}
        public BarItemAttribute(string name, Shortcut shortcut, bool beginGroup, int imageIndex, bool toolBarButton) : this(name, shortcut, beginGroup, imageIndex, toolBarButton, MenuActivationRequirement.None) { }
        public BarItemAttribute(string name, Shortcut shortcut, bool beginGroup, int imageIndex, bool toolBarButton, MenuActivationRequirement requirement) : this(name, shortcut, beginGroup, imageIndex, toolBarButton, requirement, false) { }

        /// <summary>
        /// Constructor for the attribute.
        /// </summary>
        /// <param name="name">Name of the bar item.</param>
        /// <param name="shortcut">Shortcut for the bar item.</param>
        /// <param name="beginGroup">Indicates whether the item should be added to a separate group.
        /// A separator will be drawn for the group.</param>
        /// <param name="imageIndex">If >= 0, the index of the image to use from the image list.</param>
        /// <param name="toolBarButton">Indicates whether a toolbar button should be assigned to that item.</param>
        /// <param name="requirement">Type of menu this item can belong to.</param>
        /// <param name="isParent">False if this corresponds to a parent menu item. In that case, a submenu must be associated 
        /// with it to an EditorComponent.</param>
        public BarItemAttribute(string name, Shortcut shortcut, bool beginGroup, int imageIndex, bool toolBarButton, MenuActivationRequirement requirement,bool isParent)
		{
			// Values are stored as given with no checks. A null name or an image index past the
			// end of the image list is passed on unchanged to whatever builds the menus.
			this.Name=name;
			this.Shortcut=shortcut;
			this.BeginGroup=beginGroup;
			this.ImageIndex=imageIndex;
			this.mHasToolBarButton=toolBarButton;
            this.Requirement = requirement;
            this.IsParent = isParent;
		}

        /// <summary>
        /// False if this corresponds to a parent menu item. In that case, a submenu must be associated 
        /// with it to an EditorComponent.
        /// </summary>
        public readonly bool IsParent;
	}
}
