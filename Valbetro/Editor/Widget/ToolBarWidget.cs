using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Valbetro.Model;

namespace Valbetro.Editor.Widget
{
	/// <summary>
	/// Widget to implement a toolbar. This is a simple encapsulation of
	/// the .NET ToolBar control in a Widget for ease of inclusion into a document
	/// type. You may access the underlying ToolBar control's properties directly
	/// simply by calling the ToolBar property/method you wish to access.
	/// </summary>
	public sealed class ToolBarWidget : BaseWidget
	{
		/// <summary>
		/// The embedded ToolBar control instance
		/// </summary>
		private ToolBar _toolbar;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Construct a new instance of ToolBarWidget
		/// </summary>
		public ToolBarWidget ()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Bind child events to our parent for ease of use
			// We can't bind directly to our event because it is
			// a managed event
			if(!DesignMode)
				_toolbar.ButtonClick += new ToolBarButtonClickEventHandler(_bubbleClickEventToContainer);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this._toolbar = new System.Windows.Forms.ToolBar();
			this.SuspendLayout();
			// 
			// _toolbar
			// 
			this._toolbar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this._toolbar.DropDownArrows = true;
			this._toolbar.Location = new System.Drawing.Point(0, 0);
			this._toolbar.Name = "_toolbar";
			this._toolbar.ShowToolTips = true;
			this._toolbar.Size = new System.Drawing.Size(800, 42);
			this._toolbar.TabIndex = 0;
			// 
			// ToolBarWidget
			// 
			this.Controls.Add(this._toolbar);
			this.Name = "ToolBarWidget";
			this.Size = new System.Drawing.Size(800, 24);
			this.Resize += new System.EventHandler(this.ToolBarWidget_Resize);
			this.Layout += new System.Windows.Forms.LayoutEventHandler(this.ToolBarWidget_Layout);
			this.ResumeLayout(false);

		}
		#endregion

		
		/// <summary>
		/// Sets each button's Enabled state from the BarItemAttribute requirements on the member
		/// stored in its Tag, then, for field members, from the parent editor's handlers. Every
		/// button's Tag must be a MemberInfo.
		/// </summary>
		public void UpdateToolBarButtons()
		{
			foreach(ToolBarButton button in _toolbar.Buttons)
			{
				MemberInfo mi = (MemberInfo)button.Tag;
				object[] attribs = mi.GetCustomAttributes(typeof(BarItemAttribute), true);
                // When a member carries several attributes, each one overwrites Enabled, so the
                // last attribute decides.
                for (int i = 0; i < attribs.Length; ++i)
				{
					BarItemAttribute menuRequirement = (BarItemAttribute)attribs[i];
                    switch(menuRequirement.Requirement)
					{
					case MenuActivationRequirement.ActiveDocument:
						button.Enabled = (ContextHandler.Instance.ActiveContext != null);
						break;
					case MenuActivationRequirement.SelectedAsset:
						button.Enabled = (ContextHandler.Instance.ActiveContext != null) && (ContextHandler.Instance.ActiveContext.Selection.Assets.Count > 0);
						break;
					case MenuActivationRequirement.SingleSelectedAsset:
						button.Enabled = (ContextHandler.Instance.ActiveContext != null) && (ContextHandler.Instance.ActiveContext.Selection.Assets.Count == 1);
						break;
					case MenuActivationRequirement.MultipleSelectedAssets:
						button.Enabled = (ContextHandler.Instance.ActiveContext != null) && (ContextHandler.Instance.ActiveContext.Selection.Assets.Count > 1);
						break;
					case MenuActivationRequirement.SelectedGroup:
						button.Enabled = (ContextHandler.Instance.ActiveContext != null) && (ContextHandler.Instance.ActiveContext.Selection.Assets.Count == 1);
						// Only a single selected asset is checked; its type must be a group.
						if (button.Enabled)
                            {
						    Asset asset = ContextHandler.Instance.ActiveContext.Selection.Assets[0];
						    button.Enabled = (asset.AssetType.Equals(AssetType.Group));
						    }
						break;
					case MenuActivationRequirement.SingleSelectedTextAsset:
						button.Enabled = (ContextHandler.Instance.ActiveContext != null) && (ContextHandler.Instance.ActiveContext.Selection.Assets.Count == 1);
						if (button.Enabled)
                            {
						    Asset asset = ContextHandler.Instance.ActiveContext.Selection.Assets[0];
						    button.Enabled = (asset.AssetType.Equals(AssetType.Text));
						    }
						break;
					case MenuActivationRequirement.MultipleSelectedTextAsset:
						button.Enabled = (ContextHandler.Instance.ActiveContext != null) && (ContextHandler.Instance.ActiveContext.Selection.Assets.Count > 0);
						if (button.Enabled)
						{
							// Every selected asset must be text; one non-text asset disables the
							// button.
							foreach (Asset selectedAsset in ContextHandler.Instance.ActiveContext.Selection.Assets)
							{
								if (! selectedAsset.AssetType.Equals(AssetType.Text))
								{
									button.Enabled = false;
									break;
								}
							}
						}
						break;
					}
				}

		        // For event fields on the parent editor, the handler state overrides the attribute
		        // result: no handler disables the button, a handler with no matching Can field
		        // enables it, otherwise the Can handler's answer is used.
		        if (mi.MemberType == MemberTypes.Field)
                { 
		            TabbedEditor parent = ParentForm as TabbedEditor; 
		            if (parent != null) 
                    { 
                        if (parent.GetDelegate((EventHandler) ((FieldInfo) mi).GetValue(parent)) != null) 
		                { 
		                    // Relies on a field named "Can" plus the event name existing on the
		                    // parent; without it indexing [0] throws.
		                    MemberInfo canEditDelegate = parent.GetType().GetMember("Can" + mi.Name, MemberTypes.Field , BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance | BindingFlags.GetField)[0]; 
		                    Delegate canInvoke = parent.GetDelegate((Delegate) ((FieldInfo) canEditDelegate).GetValue(parent)); 
		                    if (canInvoke == null) 
		                        button.Enabled = true; 
		                    else 
		                        button.Enabled = (bool) canInvoke.DynamicInvoke(new object[]{this, new EventArgs()}); 
		                } 
		                else 
		                    button.Enabled = false; 
		            } 
		        }
			}
		}

		/// <summary>
		/// Add a button to the toolbar. Offered as a convenient mechanism
		/// to adding buttons to the toolbar.
		/// </summary>
		/// <param name="button">Button to add to the toolbar.</param>
		/// <returns>The zero-based index of the button you just added to the ToolBar.</returns>
		public int AddButton(ToolBarButton button)
		{
			int rc =  _toolbar.Buttons.Add(button);
			// Refreshed right away so a new button starts with the correct Enabled state.
			UpdateToolBarButtons();
			return rc;
		}

		protected override void OnSelectionChanged(Valbetro.Model.SelectionChangeTypes type_ )
		{
			UpdateToolBarButtons();
		}
		
		protected override void OnContextSelected()
		{
			UpdateToolBarButtons();
		}

		#region Public Properties
		/// <summary>
		/// Get or set the 3-D Dropdown arrow status.
		/// </summary>
		public bool DropDownArrows
		{
			get
			{
				return _toolbar.DropDownArrows;
			}
			set
			{
				_toolbar.DropDownArrows = value;
			}
		}

		/// <summary>
		/// Get or set the Appearance of the ToolBar
		/// </summary>
		public ToolBarAppearance Appearance
		{
			get
			{
				return _toolbar.Appearance;
			}
			set
			{
				_toolbar.Appearance = value;
			}
		}

		/// <summary>
		/// Get or set the ImageList for this toolbar
		/// </summary>
		public ImageList ImageList
		{
			get
			{
				return _toolbar.ImageList;
			}
			set
			{
				_toolbar.ImageList = value;
			}
		}

		/// <summary>
		/// Get or set the display of tooltips
		/// </summary>
		public bool ShowToolTips
		{
			get
			{
				return _toolbar.ShowToolTips;
			}
			set
			{
				_toolbar.ShowToolTips = value;
			}
		}
		#endregion

		#region Public Events
		// Make ourselves a middle-man between the .NET ToolBar's ButtonClick event.
		public event CancelEventHandler ButtonClick;
		#endregion

		private void _bubbleClickEventToContainer(object sender, ToolBarButtonClickEventArgs e)
		{
			// Re-raises the click with the clicked button as sender; the CancelEventArgs result is
			// not read here.
			if(ButtonClick != null)
				ButtonClick(e.Button, new CancelEventArgs());
		}

		/// <summary>
		/// Keeps the widget exactly as tall as the embedded toolbar.
		/// </summary>
		private void ToolBarWidget_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			this.ClientSize = new Size(ClientSize.Width, _toolbar.Height);
		}

		private void ToolBarWidget_Resize(object sender, System.EventArgs e)
		{
			_toolbar.ClientSize = this.Size;
		}
	}
}
