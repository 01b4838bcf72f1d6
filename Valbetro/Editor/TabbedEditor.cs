using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;
using Syncfusion.Windows.Forms.Tools.XPMenus;
using System.IO;
using System.Text;
using Util.EventLog;
using Util.Configuration;
using Syncfusion.Runtime.Serialization;
using System.Reflection;
using Valbetro.Model;
using Valbetro.Editor.Widget;
using Valbetro.Editor.Command;
using System.Data;
using System.Globalization;
using Valbetro.Licensing;

namespace Valbetro.Editor
{
	/// <summary>
	/// Summary description for TabbedEditor.
	/// </summary>
	public class TabbedEditor : System.Windows.Forms.Form
	{
		#region Syncfusion objects
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem _separatorBarItem;
		/// <summary>
		/// MDI manager.
		/// </summary>
		private Syncfusion.Windows.Forms.Tools.TabbedMDIManager _tabbedMdiManager;
		/// <summary>
		/// Docking manager.
		/// </summary>
		private Syncfusion.Windows.Forms.Tools.DockingManager _dockingManager;
		/// <summary>
		/// Main menu.
		/// </summary>
		private Syncfusion.Windows.Forms.Tools.XPMenus.Bar _mainMenuBar;
		/// <summary>
		/// Main bar manager.
		/// </summary>		
		private Syncfusion.Windows.Forms.Tools.XPMenus.MainFrameBarManager _mainFrameBarManager;
		#endregion
		private System.Windows.Forms.HelpProvider _helpProvider;
		/// <summary>
		/// Menu and Toolbar images.
		/// </summary>
		private System.Windows.Forms.ImageList _menuItemsImageList;
		/// <summary>
		/// Docking managers tabs.
		/// </summary>
		private System.Windows.Forms.ImageList _widgetTabImageList;
		/// <summary>
		/// The open dialog.
		/// </summary>
		private System.Windows.Forms.OpenFileDialog _openFileDialog;
		/// <summary>
		/// The SaveAs dialog.
		/// </summary>
		private System.Windows.Forms.SaveFileDialog _saveAsDialog;
		/// <summary>
		/// Editor's status bar.
		/// </summary>
		private System.Windows.Forms.StatusBar _statusBar;
		/// <summary>
		/// Backing for user settings.
		/// </summary>
		private UserSettings _userSettings;
		/// <summary>
		/// Backing for guide information for new pres.
		/// </summary>
		private GuideInfo _guideInfo = null;
		/// <summary>
		/// Backing for grid information for new pres.
		/// </summary>
		private GridInfo _gridInfo = null;
		#region widgets
		/// <summary>
		/// Backing for assets grid widget.
		/// </summary>
		private Valbetro.Editor.Widget.AssetsGridWidget _assetsGridWidget;

		/// <summary>
		/// Backing for layers widget.
		/// </summary>		
		private Valbetro.Editor.Widget.LayersWidget _layersWidget;
		/// <summary>
		/// Backing for property widget.
		/// </summary>		
		private Valbetro.Editor.Widget.PropertyGridWidget _propertyGridWidget;
		/// <summary>
		/// Backing for slide hierarchy widget.
		/// </summary>
		private Valbetro.Editor.Widget.SlideHierarchyWidget _slideHierarchyWidget;
		/// <summary>
		/// Backing for library widget.
		/// </summary>		
		private Valbetro.Editor.Widget.SlideLibraryWidget _slideLibraryWidget;
		/// <summary>
		/// Backing for speaker notes widget.
		/// </summary>		
		private Valbetro.Editor.Widget.SpeakerNotesWidget _speakerNotesWidget;
		/// <summary>
		/// Backing for toolbar notes widget.
		/// </summary>		
		private Valbetro.Editor.Widget.ToolBarWidget _toolBar;
		#endregion
		
		#region Member variables

		/// <summary>
		/// This will allow us to save / load the Control states (size, positions)
		/// </summary>
		private AppStateSerializer mEditorWindowDocking = new AppStateSerializer(SerializeMode.XMLFile, System.IO.Path.Combine(System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), UserSettings.SubKeyString), "dockstate"));
		/// <summary>
		/// Used to save the current working directory of the editor.
		/// </summary>
		private string EditorProgramDirectory = string.Empty;


		/// <summary>
		/// a table of accelerator keys to BarItem
		/// </summary>
		private Hashtable _shortcuts = new Hashtable();
		#endregion

		#region Commands
		[BarItem("&Edit|&Cut", Shortcut.CtrlX,false,21,true,MenuActivationRequirement.ActiveDocument)]
		internal System.EventHandler EditCut = null;

		/// <summary>
		/// Command handler for the Cut command
		/// </summary>
		internal CanEventHandler CanEditCut = null;

		[BarItem("&Edit|&Copy", Shortcut.CtrlC,false,20,true,MenuActivationRequirement.ActiveDocument)]
		internal System.EventHandler EditCopy = null;

		/// <summary>
		/// Command handler for the copy command.
		/// </summary>
		internal CanEventHandler CanEditCopy = null;

		[BarItem("&Edit|&Paste", Shortcut.CtrlV,false,22,true,MenuActivationRequirement.ActiveDocument)]
		internal System.EventHandler EditPaste = null;

		/// <summary>
		/// Command handler for the paste command.
		/// </summary>
		internal CanEventHandler CanEditPaste = null;

		[BarItem("&Edit|&Delete", Shortcut.Del,false,30,true,MenuActivationRequirement.ActiveDocument)]
		internal EventHandler EditDelete = null;

		/// <summary>
		/// Command handler for the delete command.
		/// </summary>
		internal CanEventHandler CanEditDelete = null;

		[BarItem("&Edit|&Select all", Shortcut.CtrlA,true,-1,false,MenuActivationRequirement.ActiveDocument)]
		internal EventHandler EditSelectAll = null;

		/// <summary>
		/// Command handler for the select all command.
		/// </summary>
		internal CanEventHandler CanEditSelectAll = null;
		#endregion

		#region constructor + load initializations
		/// <summary>
		/// Initializes the <see cref="TabbedEditor"/> class.
		/// </summary>
		public TabbedEditor()
		{
			try 
			{
				//
				// Required for Windows Form Designer support
				//
				InitializeComponent();
				//
				// Resets the BarItem collection.
				//
				this.EditorProgramDirectory = Directory.GetCurrentDirectory();
				this._separatorBarItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem("-");
				this._mainFrameBarManager.Items.Add(this._separatorBarItem);
				this._tabbedMdiManager = new Syncfusion.Windows.Forms.Tools.TabbedMDIManager();
				this._tabbedMdiManager.UseIconsInTabs = false;
			}
			catch (Exception ex) 
			{
				// A failure here only shows its message. Construction goes on, and the licence
				// check below still runs.
				MessageBox.Show(ex.Message);
			}
			if (!Valbetro.Licensing.LicenseValidation.DoValidation())
			{
				MessageBox.Show("Could not validate license; terminating",
					"Invalid License", MessageBoxButtons.OK, MessageBoxIcon.Error);
				Util.EventLog.Logging.Failed("Could not validate license; terminating", EventLogEntryType.FailureAudit );
			}
			// Help is looked up as a .chm file beside the executable.
			this._helpProvider.HelpNamespace = System.Windows.Forms.Application.StartupPath + "\\Valbetro Editor Help.chm";
		}

		/// <summary>
		/// Initialize the window
		/// </summary>
		/// <remarks>This procedure is called once the window is displayed</remarks>
		private void TabbedEditor_Load(System.Object sender, System.EventArgs e)
		{
			//
			// Attach the current editor MDI form.
			//
			_tabbedMdiManager.AttachToMdiContainer(this);
			//
			// Creates the Bar items and Menu items.
			//
			Syncfusion.Windows.Forms.Tools.XPMenus.BarItems barItems = this.CreateBarItems();
			//
			// Adding the Menu Items.
			//
			this._mainMenuBar.Items.AddRange(barItems); 
			//
			// Adding the Toolbar button items.
			//
			this.CreateToolbarButtons();
			//
			// Set the Window menu
			//
			BarItem placeholderItem = new BarItem("Placeholder");
			// The placeholder gives the Window menu a child, so it shows as a submenu.
			// windowBarItem_Popup replaces it on each opening.
			this._mainFrameBarManager.Items.Add(placeholderItem);
			ParentBarItem windowBarItem = new ParentBarItem("&Window");
			windowBarItem.Items.Add(placeholderItem);
			windowBarItem.Popup += new EventHandler(this.windowBarItem_Popup);
			this._mainFrameBarManager.Items.Add(windowBarItem); 
			this._mainMenuBar.Items.Add(windowBarItem);

			//
			// Initialize the widgets layout
			//
			FileInfo ourFileInfo = new FileInfo(Application.ExecutablePath);
			bool useInstallDefaultForDocking = false;
			//
			//try to get tries to load (already installed file) dockstate from the serialization directory, else use 
			//  runtime install executable directory, else fail back to designer windows layout setting.
			//
			try 
			{
				// The presence of the file is checked with ".xml" appended, because the XML
				// serializer stores its state under that name.
				if( System.IO.File.Exists(this.mEditorWindowDocking.SerializationPath + ".xml") )
					this._dockingManager.LoadDockState(this.mEditorWindowDocking);
				else 
				{
					//try the install directory
					AppStateSerializer installDockState = new AppStateSerializer(SerializeMode.XMLFile, System.IO.Path.Combine(ourFileInfo.DirectoryName ,"dockstate" ));
					// The dock state placed next to the executable is used only when the user has
					// none of their own.
					if( System.IO.File.Exists(installDockState.SerializationPath + ".xml") )
					{
						this._dockingManager.LoadDockState(installDockState);
						useInstallDefaultForDocking = true;
					}
					else 
						this._dockingManager.LoadDesignerDockState();
				}
			}
			catch 
			{
				// Any failure in loading saved dock state falls back to the layout built into the
				// form.
				this._dockingManager.LoadDesignerDockState();
			}
			this._gridInfo = new GridInfo();
			this._guideInfo = new GuideInfo();
			this._userSettings = UserSettings.GetUserSettings();
			if( this._userSettings == null )
			{
				//if there is an installed user setting let them use it
				if( useInstallDefaultForDocking )
					this._userSettings = UserSettings.UserDefaultSettings(ourFileInfo.DirectoryName);
				this._userSettings = UserSettings.CreateUserSettingFile("ValbetroEditorUserSettings");
			}
			//
			//Size the main window to the saved state values
			//
			switch(this._userSettings["LastWindowState"])
			{
				case "Normal":
				{
					// Int32.Parse throws on an empty or non-numeric value. The Normal case assumes
					// all four bounds were saved together.
					int top = Int32.Parse(this._userSettings["LastTop"]);
					int left = Int32.Parse(this._userSettings["LastLeft"]);
					Point loc = new Point(left, top);

					int width = Int32.Parse(this._userSettings["LastWidth"]);
					int height = Int32.Parse(this._userSettings["LastHeight"]);

					this.SetDesktopBounds(loc.X,loc.Y, width, height);
					this.WindowState=FormWindowState.Normal;
					break;
				}											
				case "Maximized":
				{
					this.WindowState=FormWindowState.Maximized;
					break;
				}
			}
			// These compare with bool.ToString() text, "True", which matches what
			// TabbedEditor_Closing writes.
			this._guideInfo.Visible = this._userSettings["ShowGuides"] == "True";
			this._gridInfo.Visible = this._userSettings["ShowGrid"] == "True";
			this._gridInfo.SnapToGrid = this._userSettings["SnapToGrid"] == "True";
			// Empty values leave the GridInfo defaults. A non-numeric value makes Int32.Parse
			// throw here.
			if( this._userSettings["GridX"].Length > 0 )
			{
				this._gridInfo.XInterval = Int32.Parse(this._userSettings["GridX"]);
			}
			if( this._userSettings["GridY"].Length > 0 )
			{
				this._gridInfo.YInterval = Int32.Parse(this._userSettings["GridY"]);
			}
			if( this._userSettings["GuideColor"].Length > 0 )
			{
				// The colour round-trips as a signed ARGB integer written by Color.ToArgb in
				// TabbedEditor_Closing. An empty value keeps the GuideInfo default.
				this._guideInfo.Color = Color.FromArgb(Int32.Parse(this._userSettings["GuideColor"]));
			}
			//
			// Initialize the library view type
			//
			if( this._userSettings["LibraryView"] == "Thumbnails" )
			{
				this._slideLibraryWidget.ViewStyle = SlideLibraryViewStyle.Thumbnails;
			}
			//
			// initialize any event hooks for widgets
			//
			ContextHandler.Instance.ActiveChanged += new ContextHandler.ActiveChangedEventHandler(this.ActiveContextChanged);
			ContextHandler.Instance.ActiveChanged += new ContextHandler.ActiveChangedEventHandler(this._assetsGridWidget.OnActiveContextChanged);
			ContextHandler.Instance.ActiveChanged += new ContextHandler.ActiveChangedEventHandler(this._slideLibraryWidget.OnActiveContextChanged);
			ContextHandler.Instance.ActiveChanged += new ContextHandler.ActiveChangedEventHandler(this._slideHierarchyWidget.OnActiveContextChanged);
			ContextHandler.Instance.ActiveChanged += new ContextHandler.ActiveChangedEventHandler(this._speakerNotesWidget.OnActiveContextChanged);
			ContextHandler.Instance.ActiveChanged += new ContextHandler.ActiveChangedEventHandler(this._layersWidget.OnActiveContextChanged);
			ContextHandler.Instance.ActiveChanged += new ContextHandler.ActiveChangedEventHandler(this._propertyGridWidget.OnActiveContextChanged);
			ContextHandler.Instance.ActiveChanged += new ContextHandler.ActiveChangedEventHandler(this._toolBar.OnActiveContextChanged);
			this._slideHierarchyWidget.HookEvents(this);
			this._assetsGridWidget.HookEvents(this);
			this._slideLibraryWidget.HookEvents(this);
			this._speakerNotesWidget.HookEvents(this);
			this._layersWidget.HookEvents(this);
			this._propertyGridWidget.HookEvents(this);
			this._toolBar.HookEvents(this);
			//
			// Update the most recent used files
			//
			this.UpdateRecentFileMenu();

			//
			//Set active context to null
			//
			ContextHandler.Instance.SetActive(this, null);
			// The database grid always starts hidden, whatever the saved dock state says.
			this.HideAssetsGrid();
		}
		#endregion

		#region user setting history of recently used files
		/// <summary>
		/// Updates the current file to the Recent File list.
		/// </summary>
		/// <param name="filePath">The file to be updated.</param>
		private void UpdateRecentFiles(string filePath) 
		{
			this._userSettings.AddRecentFile(filePath);
			this.UpdateRecentFileMenu();
		}
		/// <summary>
		/// Updates the Recent File menu.
		/// </summary>
		private void UpdateRecentFileMenu() 
		{
			#region File | Recent Files submenu
			ParentBarItem parent = (ParentBarItem)((ParentBarItem)this._mainMenuBar.Items.FindItem("&File", -1)).Items.FindItem("&Recent Files", -1);
			//
			// Clean up Bar items added to the File | Recent files submenu.
			//
			foreach(BarItem item in parent.Items) 
			{
				// Old items are removed from the bar manager as well as from the submenu.
				// Otherwise each rebuild would leave stale items registered.
				this._mainFrameBarManager.Items.Remove(item);
			}
			//
			// Clear the File | Recent files submenu.
			//
			parent.Items.Clear();
			//
			// Disable the File | Recent files submenu.
			//
			parent.Enabled = false;
			//
			// Adds the Bar items to the Recent Files submenu.
			//
			for (int i = 1; i <= _userSettings.RecentFiles.Length; i++) 
			{
				// The counter starts at 1 so the menu accelerators read &1, &2 and so on. The
				// array index is one less.
				String item = _userSettings.RecentFiles[i - 1];

				if (item.Length > 0) 
				{ 					
					if (File.Exists(item)) 
					{ 
						parent.Enabled = true; 
						BarItem rf = new BarItem();
						// The two-space separator is what OpenRecentFile searches for to get the
						// path back. Keep both in step.
						rf.Text = "&" + i.ToString() + "  " + item;
						rf.Click += new EventHandler(this.OpenRecentFile);
						this._mainFrameBarManager.Items.Add(rf);
						parent.Items.Add(rf);
					}
					else 
					{ 
						// Files that no longer exist are pruned from the user settings while the
						// menu is built.
						_userSettings.RemoveRecentFile(item); 
					}
				}
			}
			#endregion
		}
		/// <summary>
		/// Opens the recently used file.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OpenRecentFile(System.Object sender, System.EventArgs e) 
		{
			BarItem recentFile = (BarItem) sender;
			
			// Item text is built as "&<n>  <path>", with two spaces. For example, "&3  C:\p\a.opf"
			// gives index 2, and the substring from 4 is "C:\p\a.opf". A path that itself holds
			// two spaces is still cut at the first pair, which follows the number.
			int index = recentFile.Text.IndexOf("  ");
			
			string filename = recentFile.Text.Substring(index + 2, (recentFile.Text.Length - (index +2)));
			
			this.OpenPresentation(sender, filename);
		}
		#endregion

		#region accelerators, Bar Items, menu and toolbar buttons INIT
		/// <summary>
		/// Processes accelerator keys.
		/// </summary>
		/// <param name="msg"></param>
		/// <param name="keyData"></param>
		/// <returns></returns>
		protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData) 
		{
			//
			// Determine if there are any key shortcuts registered 
			// for the keys pressed.
			//
			Syncfusion.Windows.Forms.Tools.XPMenus.BarItem item = this._shortcuts[Convert.ToInt32(keyData)] as Syncfusion.Windows.Forms.Tools.XPMenus.BarItem;  
			if (item != null) 
			{
				//
				// Updated the item with the current context.
				//
				this.UpdateCommand(item, new System.EventArgs());
				//
				// If the item is not enabled return else execute the item.
				//
				if (!item.Enabled) 
					return false; 
				// Returning true tells Windows Forms the key was handled, so it is not passed on
				// to the focused control. A disabled command returns false and the key goes on as
				// normal.
				this.ExecuteCommand(item,new System.EventArgs());
				return true; 
			}
			return false;
		}
		
		/// <summary>
		/// Adds bar items for Menu, Submenu or Placeholder items .
		/// </summary>
		/// <param name="items"></param>
		/// <param name="name"></param>
		/// <param name="beginGroup"></param>
		/// <param name="isParent"></param>
		/// <returns></returns>
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem CreateBarItem(Syncfusion.Windows.Forms.Tools.XPMenus.BarItems items, string name, bool beginGroup, bool isParent) 
		{
			// The path is split on '|' and built one level per call. For example,
			// "&File|Synchronize|Upload" finds or creates "&File", then recurses with
			// "Synchronize|Upload", then with "Upload". The item returned is the leaf.
			string[] names = name.Split('|');
			Syncfusion.Windows.Forms.Tools.XPMenus.BarItem parent = null;

			foreach (Syncfusion.Windows.Forms.Tools.XPMenus.BarItem item in items) 
			{
				if (item.Text.Equals(names[0])) 
				{ 
					parent = item; 
					break; 
				}
			}

			if (parent == null) 
			{
				// The separator is added only at the leaf level, and only when the item is new. A
				// menu that already exists never gets a second separator.
				if (beginGroup && names.Length == 1) 
					items.Add(this._separatorBarItem);
				// Any level that still has names below it becomes a ParentBarItem, as does a leaf
				// whose attribute marks it as a parent, such as Recent Files. Its Popup refreshes
				// the enabled state of its children.
				if (names.Length > 1 || isParent) 
				{
					parent = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem(names[0]);
					((Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem)parent).Popup += new EventHandler(this.UpdateCommand);
				}
				else
					parent = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem(names[0]); 
				// Every item is also registered with the bar manager. Removing items elsewhere
				// must undo this registration too.
				this._mainFrameBarManager.Items.Add(parent); 
				items.Add(parent); 
			}
			if (names.Length > 1) 
				return this.CreateBarItem(((Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem)parent).Items, string.Join("|",names,1,names.Length - 1),beginGroup,isParent);
			return parent;
		}
		
		/// <summary>
		/// Creates bar items from method attributes and reflections.
		/// </summary>
		/// <returns></returns>
		public Syncfusion.Windows.Forms.Tools.XPMenus.BarItems CreateBarItems() 
		{
			Syncfusion.Windows.Forms.Tools.XPMenus.BarItems parents = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItems();
			
			Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem parent = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem("&File");
			parent.Popup += new EventHandler(this.UpdateCommand);
			this._mainFrameBarManager.Items.Add(parent); 
			parents.Add(parent);

			parent = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem("&Edit");
			parent.Popup += new EventHandler(this.UpdateCommand);
			this._mainFrameBarManager.Items.Add(parent); 
			parents.Add(parent);
			//
			// Gets all non-public instance members declared on this form using reflection.
			//
			foreach (MemberInfo member in this.GetType().GetMembers(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly | BindingFlags.InvokeMethod)) 
			{
				//
				// gets all the custom attributes which a BarItemAttribute.
				//
				foreach (BarItemAttribute attribute in member.GetCustomAttributes(typeof(BarItemAttribute),true)) 
				{
					//
					// Populate the Bar items collection with the BarItemAttribute information.
					//
					Syncfusion.Windows.Forms.Tools.XPMenus.BarItem menu = this.CreateBarItem(parents, attribute.Name, attribute.BeginGroup, attribute.IsParent);
					menu.Shortcut = attribute.Shortcut; 
					// The table is keyed by the integer value of the Shortcut. ProcessCmdKey looks
					// it up with the integer of the pressed Keys, which works because Shortcut
					// values are Keys combinations. A later attribute with the same shortcut
					// replaces the earlier entry, so only the last one registered answers the key.
					// Items with Shortcut.None are all stored under the same key.
					this._shortcuts[Convert.ToInt32(menu.Shortcut)] = menu;
					//
					// The menu items(BarItems) image is specified in the _menuItemsImageList image list.
					//
					menu.ImageIndex =  attribute.ImageIndex; 
					// The Tag holds the MemberInfo. UpdateCommand and ExecuteCommand rely on it to
					// find the attribute and the handler.
					menu.ImageList = this._menuItemsImageList; menu.Tag = member; 
					menu.Click += new EventHandler(this.ExecuteCommand);
				}
			}
			return parents;
		}
		
		/// <summary>
		/// Creates button for toolbar.
		/// </summary>
		private void CreateToolbarButtons() 
		{
			#region Create buttons
			ArrayList editButtons = new ArrayList();
			ArrayList fileButtons = new ArrayList();
			ArrayList otherButtons = new ArrayList();

			//
			// Gets all non-public instance members declared on this form using reflection.
			//
			foreach (MemberInfo member in this.GetType().GetMembers(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly | BindingFlags.InvokeMethod)) 
			{
				//
				// gets all the custom attributes which a BarItemAttribute.
				//
				foreach (BarItemAttribute attribute in member.GetCustomAttributes(typeof(BarItemAttribute),true)) 
				{
					if( attribute.HasToolBarButton )
					{
						System.Windows.Forms.ToolBarButton toolBarButton = new System.Windows.Forms.ToolBarButton();
						toolBarButton.ImageIndex = attribute.ImageIndex;
						string[] buttonNameList = attribute.Name.Split('|');
						toolBarButton.ToolTipText = buttonNameList[buttonNameList.Length-1];
						toolBarButton.Tag = member;
						// The test ignores case under a fixed culture, so "&File" matches "&FILE"
						// whatever the user's locale.
						if( string.Compare(buttonNameList[0],"&FILE",true,TabbedEditor.UsaCultureInfo) == 0 )
							fileButtons.Add(toolBarButton);
						else if( string.Compare(buttonNameList[0],"&EDIT",true,TabbedEditor.UsaCultureInfo) == 0 )
							editButtons.Add(toolBarButton);
						else
							otherButtons.Add(toolBarButton);
					}
				}
			}
			#endregion

			#region Try to add them in the order File, Edit, all the rest
			// Toolbar order is File buttons, then Edit buttons, then the rest. Within each group,
			// order follows reflection order of members.
			foreach( System.Windows.Forms.ToolBarButton tbb in fileButtons )
				this._toolBar.AddButton(tbb);

			foreach( System.Windows.Forms.ToolBarButton tbb in editButtons )
				this._toolBar.AddButton(tbb);

			foreach( System.Windows.Forms.ToolBarButton tbb in otherButtons )
				this._toolBar.AddButton(tbb);
			#endregion
		}
		#endregion 

		#region commands
		/// <summary>
		/// Finds the focused widet.
		/// </summary>
		/// <param name="c"></param>
		/// <returns></returns>
		private BaseWidget FindFocusedWidget(System.Windows.Forms.Control c)
		{
			// if the control has focus, return it
			BaseWidget widget = c as BaseWidget;
			// The search is depth-first and returns the first focused BaseWidget found. A focused
			// control that is not a widget is walked through, not returned.
			if(c.ContainsFocus == true && widget != null)
				return widget;

			// walk the child controls
			foreach(Control childControl in c.Controls)
			{
				BaseWidget focusedWidget = FindFocusedWidget(childControl);
				if(focusedWidget != null)
					return focusedWidget;
			}
			return null;
		}

		/// <summary>
		/// Given a delegate, returns the target handler
		/// whenever a widget has focus. Otherwise, it 
		/// returns the form's handler if present. If
		/// none exists, it returns null
		/// </summary>
		/// <param name="d_"></param>
		/// <returns></returns>
		internal Delegate GetDelegate(Delegate d_)
		{
			if(d_ == null)
				return null;

			BaseWidget focusedWidget = FindFocusedWidget(this);
			// A floating panel, such as the Database, is a window of its own that this form owns.
			foreach (Form owned in OwnedForms)
			{
				if (focusedWidget == null)
					focusedWidget = FindFocusedWidget(owned);
			}
			// With no widget focused this returns null, even when the form itself has a handler in
			// the list.
			if(focusedWidget == null)
				return null;

			// Does a widget have focus?
			foreach(Delegate d in d_.GetInvocationList())
			{
				// A handler whose target is the focused widget wins over the form's own handler.
				if(d.Target == focusedWidget)
					return d;
			}

			// return the form's handler
			foreach(Delegate d in d_.GetInvocationList())
			{
				if(d.Target == this)
					return d;
			}
			return null;
		}

		/// <summary>
		/// Updates the state of the commands.
		/// </summary>
		/// <param name="sender">The sender</param>
		/// <param name="e">The arguments</param>
		private void UpdateCommand(object sender, EventArgs e)
		{
			//
			// Checks if it is an parent item.
			//
			Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem childBarItem = sender as Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem;
			if (childBarItem != null) 
			{ 
				//
				// update all the sub commands.
				//
				foreach(Syncfusion.Windows.Forms.Tools.XPMenus.BarItem childItem in childBarItem.Items) 
				{ 
					this.UpdateCommand(childItem, e);
				}
			}
			//
			// Checks if it is standard bar item,if yes updates it.
			//
			Syncfusion.Windows.Forms.Tools.XPMenus.BarItem barItem = sender as Syncfusion.Windows.Forms.Tools.XPMenus.BarItem;
			if (barItem != null) 
			{
				//
				// Cases: No method nor event associated
				// Case: event or method exists but no requirement
				// Case: requirement but no context
				// Case: requirement and context

				//
				// Gets the field information of the relfected member.
				//
				MemberInfo member = barItem.Tag as MemberInfo;
				if (member == null)
				{
					return;//nothing associated with this menu item
				}

				//
				// Gets the action requirement from the BarItem Attribute.
				//
				object[] objs = member.GetCustomAttributes(typeof(BarItemAttribute),true);

				//
				// allows for one or more requirements to be efficient
				//
				for (int i = 0;i < objs.Length;i++) 
				{
					// Each BarItemAttribute on the member sets Enabled in turn, so with several
					// attributes the last one decides.
					BarItemAttribute attrib = (BarItemAttribute) objs[i];

					switch (attrib.Requirement) 
					{
						case MenuActivationRequirement.ActiveDocument:
						{
							barItem.Enabled = ContextHandler.Instance.ActiveContext != null;
							break;
						}
						case MenuActivationRequirement.SelectedAsset:
						{
							barItem.Enabled = 
								ContextHandler.Instance.ActiveContext != null
								&& ContextHandler.Instance.ActiveContext.Selection.Assets.Count > 0;
							break;
						}
						case MenuActivationRequirement.SingleSelectedAsset:
						{
							barItem.Enabled = 
								ContextHandler.Instance.ActiveContext != null
								&& ContextHandler.Instance.ActiveContext.Selection.Assets.Count == 1;
							break;
						}
						case MenuActivationRequirement.MultipleSelectedAssets:
						{
							barItem.Enabled = 
								ContextHandler.Instance.ActiveContext != null
								&& ContextHandler.Instance.ActiveContext.Selection.Assets.Count > 1;
							break;
						}
						case MenuActivationRequirement.SelectedGroup:
						{
							barItem.Enabled = 
								ContextHandler.Instance.ActiveContext != null
								&& ContextHandler.Instance.ActiveContext.Selection.Assets.Count == 1;
							if( barItem.Enabled )
							{
								Asset firstAsset = ContextHandler.Instance.ActiveContext.Selection.Assets[0];
								// "GR" marks a group asset. Ungroup needs exactly one selected
								// asset of that type.
								barItem.Enabled = firstAsset.AssetType.Equals("GR");
							}
							break;
						}
						case MenuActivationRequirement.SingleSelectedTextAsset:
						{
							barItem.Enabled = 
								ContextHandler.Instance.ActiveContext != null
								&& ContextHandler.Instance.ActiveContext.Selection.Assets.Count == 1;
							if( barItem.Enabled )
							{
								Asset firstAsset = ContextHandler.Instance.ActiveContext.Selection.Assets[0];
								barItem.Enabled = firstAsset.AssetType.Equals("TX");
							}
							break;
						}
						case MenuActivationRequirement.MultipleSelectedTextAsset:
						{
							barItem.Enabled = 
								ContextHandler.Instance.ActiveContext != null
								&& ContextHandler.Instance.ActiveContext.Selection.Assets.Count > 0;
							if( barItem.Enabled )
							{
								foreach( Asset asset in ContextHandler.Instance.ActiveContext.Selection.Assets )
								{
									// Every selected asset must be text ("TX"). A single non-text
									// asset disables the item.
									if( !asset.AssetType.Equals("TX") )
									{
										barItem.Enabled = false;
										break;
									}
								}
							}
							break;
						}
					}
				}

				//based on member type to get to delegate
				if (member.MemberType == MemberTypes.Field )
				{
					FieldInfo field = (FieldInfo) member;

					// Field commands stay disabled unless some handler is found for the focused
					// widget or the form. This can override an Enabled value set by the
					// requirement above.
					if (this.GetDelegate((EventHandler) field.GetValue(this)) != null) 
					{
						// Each delegate field "X" must have a matching "CanX" field. Index 0
						// throws if it is missing.
						MemberInfo mi = this.GetType().GetMember("Can" + member.Name, MemberTypes.Field, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly | BindingFlags.InvokeMethod)[0];

						Delegate canDelegate = this.GetDelegate((Delegate) ((FieldInfo) mi).GetValue(this));

						// No Can-handler means the command is always available once a handler
						// exists.
						if (canDelegate == null) 
						{ 
							barItem.Enabled = true;
							return; 
						}

						// The Can-handler is called with the same sender and args, and must return
						// a bool.
						barItem.Enabled = (bool) canDelegate.DynamicInvoke(new object[] {sender, e});
						return;
					}
					else 
					{ 
						barItem.Enabled = false; 
					}
				}
			}
		}
		
		/// <summary>
		/// Execute a matching menu item command,ie) method name equals to menu or toolbar item
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ExecuteCommand(object sender, EventArgs e)
		{
			//
			// Get the field information of relfected member.
			//
			System.Reflection.FieldInfo field = null;
			System.Reflection.MethodInfo method = null;
			//
			// Check whether the sender is a BarItem.
			// 
			Syncfusion.Windows.Forms.Tools.XPMenus.BarItem barItem = sender as Syncfusion.Windows.Forms.Tools.XPMenus.BarItem;
			if(barItem != null) 
			{
				//
				// BarItem associated with a Field.
				//
				field = barItem.Tag as FieldInfo;
				//
				// BarItem associated with a Method.
				// 
				method = barItem.Tag as MethodInfo;
			}
			else 
			{
				//
				// Check if the ToolBarButton has the associated the member field.
				//
				ToolBarButton toolBarButton = sender as ToolBarButton;
				if (toolBarButton != null) 
				{
					//
					// ToolbarButton associated with a Field.
					//
					field = toolBarButton.Tag as FieldInfo;
					//
					// ToolbarButton associated with a Method.
					//
					method = toolBarButton.Tag as MethodInfo;
				}
			}
			//
			// If there is a field or a method with the sender write now
			// Execute it.
			//
			bool keeptrying = true;
			// The loop ends only on success or on Cancel.
			while (keeptrying)
			{
				try 
				{
					if(method != null )
					{
						method.Invoke(this, new object[] {sender, e}); 
					}
					else if (field != null) 
					{
						Delegate del = this.GetDelegate((Delegate) field.GetValue(this));

						del.DynamicInvoke(new object[] {sender, e});
					}                      
					keeptrying = false;
				}
				catch (Exception anyEx)
				{
					// GetBaseException unwraps the TargetInvocationException that
					// MethodInfo.Invoke and DynamicInvoke throw, so the user sees the real
					// message.
					System.Exception ex = anyEx.GetBaseException();		// in case this is reflection and we need to unwrap
					Util.Command.DefaultCatch dc = new Util.Command.DefaultCatch();
					dc.StackTraceMsg = ex.StackTrace;
					dc.ErrorMsg = ex.Message;
					dc.Title = "Presentation Loading";
					dc.ShowDialog();
					dc.Dispose();

					DialogResult result = MessageBox.Show(this, "Do you wish to retry or cancel", ex.GetType().Name, 
						MessageBoxButtons.RetryCancel, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
					// Retry runs the whole command again from the start with the same sender.
					// Cancel gives up silently.
					if (result == DialogResult.Retry)
					{
						keeptrying = true;
					}
					else
					{
						keeptrying = false;
					}
				}
			}
		}
		#endregion

		#region passivation events + widget focus
		/// <summary>
		/// Save actions before the window closing
		/// </summary>
		private void TabbedEditor_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			//Save control state
			try
			{
				// Dock state is written before the settings, inside the same try. Any failure
				// skips everything after it without telling the user.
				this._dockingManager.SaveDockState(this.mEditorWindowDocking);
				this.mEditorWindowDocking.PersistNow();

				//
				// Determine last state of window
				//
				if(this.WindowState==FormWindowState.Maximized)
				{
					// Minimized is stored as Normal without new bounds, so the previous saved
					// bounds are used next time.
					this._userSettings["LastWindowState"]="Maximized";
				}
				else if(this.WindowState==FormWindowState.Minimized)
				{
					this._userSettings["LastWindowState"]="Normal";
				}
				else
				{
					this._userSettings["LastTop"]=this.DesktopBounds.Top.ToString();
					this._userSettings["LastLeft"]=this.DesktopBounds.Left.ToString();
					this._userSettings["LastHeight"]=this.DesktopBounds.Height.ToString();
					this._userSettings["LastWidth"]=this.DesktopBounds.Width.ToString();
					this._userSettings["LastWindowState"]="Normal";
				}
				if( this._slideLibraryWidget.ViewStyle == SlideLibraryViewStyle.Thumbnails )
				{
					this._userSettings["LibraryView"]="Thumbnails";
				}
				else
				{
					this._userSettings["LibraryView"]="Titles";
				}
				//
				// Store default grid and guide info as user settings
				//
				this._userSettings["GridX"] = this._gridInfo.XInterval.ToString();
				this._userSettings["GridY"] = this._gridInfo.YInterval.ToString();
				this._userSettings["ShowGrid"] = this._gridInfo.Visible.ToString();
				this._userSettings["SnapToGrid"] = this._gridInfo.SnapToGrid.ToString();
				
				this._userSettings["ShowGuides"] = this._guideInfo.Visible.ToString();
				this._userSettings["GuideColor"] = this._guideInfo.Color.ToArgb().ToString();

				//
				//Save user settings to settings file
				//
				this._userSettings.Save();
			}
			catch(Exception)
			{
			}
			// Owned forms are closed one by one. A failure is logged and the rest still close.
			foreach(System.Windows.Forms.Form f in this.OwnedForms)
			{
				try
				{
					System.Console.Error.WriteLine("OwnedForms  " + f.Name);
					f.Close();
				}
				catch(Exception ex)
				{
					Util.EventLog.Logging.Failed( string.Format("OwnedForms child {0} {1}", f.Name, ex.ToString()), EventLogEntryType.FailureAudit);
				}
			}
		}

		/// <summary>
		/// Displays the widget with the focus.
		/// </summary>
		/// <param name="control_">The widget that will be given the focus.</param>
		/// <remarks>Called by all the widget display commands, this displays the widget and gives it the focus.</remarks>
		private void FocusWidget(System.Windows.Forms.Control control_)
		{
			//Show the Window
			this._dockingManager.SetDockVisibility(control_, true);
			//set focus to the window
			control_.Select();
			control_.Focus();
			
			//Make it the active window
			_dockingManager.ActivateControl(control_);
		}
		#endregion

		#region dispose methods
		/// <summary>
		/// This overload method dispose controls that you have defined, then dispose the base class.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources</param>
		protected override void Dispose( bool disposing)
		{
			// Disposal, including base.Dispose, runs only when disposing is true and the container
			// exists.
			if ( disposing && null != this.components )
			{
				if ( disposing )
				{
					if (components != null) 
					{
						components.Dispose();
					}
				}
				// A NullReferenceException from the base disposal is ignored. Other exceptions are
				// logged, not thrown.
				try 
				{
					base.Dispose( disposing );
				}
				catch (NullReferenceException)
				{
				}
				catch (Exception ex)
				{
					Util.EventLog.Logging.Failed(string.Format("Unable to base.Dispose Error'{0}'", ex.ToString()),EventLogEntryType.Error);
				}
			}
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Enables the UI elements so that they cannot be accessed for the editing of certain elements
		/// </summary>
		/// <remarks>Use this to enable or disable elements of the UI from being accessed while a UI element
		/// such as the database for assets or keywords is being editted.</remarks>
		private void EnableUIElements(bool enabled)
		{
			//Deactivate the window
			this._slideLibraryWidget.Enabled = enabled;
			this._slideHierarchyWidget.Enabled = enabled;
			this._speakerNotesWidget.Enabled = enabled;
			this._layersWidget.Enabled = enabled;
			this._propertyGridWidget.Enabled = enabled;
		}
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TabbedEditor));
			this._menuItemsImageList = new System.Windows.Forms.ImageList(this.components);
			this._openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this._widgetTabImageList = new System.Windows.Forms.ImageList(this.components);
			this._saveAsDialog = new System.Windows.Forms.SaveFileDialog();
			this._assetsGridWidget = new Valbetro.Editor.Widget.AssetsGridWidget();
			this._speakerNotesWidget = new Valbetro.Editor.Widget.SpeakerNotesWidget();
			this._slideLibraryWidget = new Valbetro.Editor.Widget.SlideLibraryWidget();
			this._propertyGridWidget = new Valbetro.Editor.Widget.PropertyGridWidget();
			this._slideHierarchyWidget = new Valbetro.Editor.Widget.SlideHierarchyWidget();
			this._layersWidget = new Valbetro.Editor.Widget.LayersWidget();
			this._statusBar = new System.Windows.Forms.StatusBar();
			this._helpProvider = new System.Windows.Forms.HelpProvider();
			this._toolBar = new Valbetro.Editor.Widget.ToolBarWidget();
			this._mainFrameBarManager = new Syncfusion.Windows.Forms.Tools.XPMenus.MainFrameBarManager(this.components,this);
			this._mainMenuBar = new Syncfusion.Windows.Forms.Tools.XPMenus.Bar(this._mainFrameBarManager,"MainMenu");
			this._dockingManager = new Syncfusion.Windows.Forms.Tools.DockingManager(this.components);
			((System.ComponentModel.ISupportInitialize)(this._mainFrameBarManager)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._dockingManager)).BeginInit();
			this.SuspendLayout();
			// 
			// _menuItemsImageList
			// 
			this._menuItemsImageList.ImageSize = new System.Drawing.Size(16, 16);
			this._menuItemsImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_menuItemsImageList.ImageStream")));
			this._menuItemsImageList.TransparentColor = System.Drawing.Color.Fuchsia;
			// 
			// _openFileDialog
			// 
			this._openFileDialog.DefaultExt = "*.opf";
			this._openFileDialog.Filter = "Valbetro Presentation files (*.opf)|*.opf|All files (*.*)|*.*";
			// 
			// _widgetTabImageList
			// 
			this._widgetTabImageList.ImageSize = new System.Drawing.Size(24, 24);
			this._widgetTabImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_widgetTabImageList.ImageStream")));
			this._widgetTabImageList.TransparentColor = System.Drawing.Color.Fuchsia;
			// 
			// _saveAsDialog
			// 
			this._saveAsDialog.DefaultExt = "opf";
			this._saveAsDialog.Filter = "Valbetro Presentation files (*.opf)|*.opf|All files (*.*)|*.*";
			// 
			// _speakerNotesWidget
			// 
			this._dockingManager.SetEnableDocking(this._speakerNotesWidget, true);
			this._speakerNotesWidget.Location = new System.Drawing.Point(1, 20);
			this._speakerNotesWidget.Name = "_speakerNotesWidget";
			this._speakerNotesWidget.Size = new System.Drawing.Size(790, 108);
			this._speakerNotesWidget.TabIndex = 10;
			// 
			// _assetsGridWidget
			// 
			this._dockingManager.SetEnableDocking(this._assetsGridWidget, true);
			this._assetsGridWidget.Location = new System.Drawing.Point(1, 20);
			this._assetsGridWidget.Name = "_assetsGridWidget";
			this._assetsGridWidget.Size = new System.Drawing.Size(790, 82);
			this._assetsGridWidget.TabIndex = 11;
			this._dockingManager.DockVisibilityChanged += new Syncfusion.Windows.Forms.Tools.DockVisibilityChangedEventHandler(this._dockingManager_DockVisibilityChanged);
			// 
			// _slideLibraryWidget
			// 
			this._dockingManager.SetEnableDocking(this._slideLibraryWidget, true);
			this._helpProvider.SetHelpKeyword(this._slideLibraryWidget, "Slide Library");
			this._helpProvider.SetHelpNavigator(this._slideLibraryWidget, System.Windows.Forms.HelpNavigator.Index);
			this._helpProvider.SetHelpString(this._slideLibraryWidget, "Slide Library");
			this._slideLibraryWidget.Location = new System.Drawing.Point(1, 20);
			this._slideLibraryWidget.Name = "_slideLibraryWidget";
			this._helpProvider.SetShowHelp(this._slideLibraryWidget, true);
			this._slideLibraryWidget.Size = new System.Drawing.Size(142, 147);
			this._slideLibraryWidget.TabIndex = 9;
			this._slideLibraryWidget.ViewStyle = Valbetro.Editor.Widget.SlideLibraryViewStyle.SlideNames;
			// 
			// _propertyGridWidget
			// 
			this._dockingManager.SetEnableDocking(this._propertyGridWidget, true);
			this._helpProvider.SetHelpKeyword(this._propertyGridWidget, "Property View");
			this._helpProvider.SetHelpNavigator(this._propertyGridWidget, System.Windows.Forms.HelpNavigator.Index);
			this._helpProvider.SetHelpString(this._propertyGridWidget, "Property View");
			this._propertyGridWidget.Location = new System.Drawing.Point(1, 20);
			this._propertyGridWidget.Name = "_propertyGridWidget";
			this._helpProvider.SetShowHelp(this._propertyGridWidget, true);
			this._propertyGridWidget.Size = new System.Drawing.Size(208, 148);
			this._propertyGridWidget.TabIndex = 7;
			// 
			// _slideHierarchyWidget
			// 
			this._dockingManager.SetEnableDocking(this._slideHierarchyWidget, true);
			this._helpProvider.SetHelpKeyword(this._slideHierarchyWidget, "Slide Hierarchy");
			this._helpProvider.SetHelpNavigator(this._slideHierarchyWidget, System.Windows.Forms.HelpNavigator.Topic);
			this._helpProvider.SetHelpString(this._slideHierarchyWidget, "Slide Hierarchy");
			this._slideHierarchyWidget.Location = new System.Drawing.Point(1, 20);
			this._slideHierarchyWidget.Name = "_slideHierarchyWidget";
			this._helpProvider.SetShowHelp(this._slideHierarchyWidget, true);
			this._slideHierarchyWidget.Size = new System.Drawing.Size(208, 151);
			this._slideHierarchyWidget.TabIndex = 6;
			// 
			// _layersWidget
			// 
			this._dockingManager.SetEnableDocking(this._layersWidget, true);
			this._helpProvider.SetHelpKeyword(this._layersWidget, "Speaker Notes");
			this._helpProvider.SetHelpNavigator(this._layersWidget, System.Windows.Forms.HelpNavigator.KeywordIndex);
			this._helpProvider.SetHelpString(this._layersWidget, "Speaker Notes");
			this._layersWidget.Location = new System.Drawing.Point(1, 20);
			this._layersWidget.Name = "_layersWidget";
			this._helpProvider.SetShowHelp(this._layersWidget, true);
			this._layersWidget.Size = new System.Drawing.Size(142, 152);
			this._layersWidget.TabIndex = 5;
			// 
			// _statusBar
			// 
			this._statusBar.Location = new System.Drawing.Point(0, 544);
			this._statusBar.Name = "_statusBar";
			this._statusBar.Size = new System.Drawing.Size(792, 22);
			this._statusBar.TabIndex = 8;
			// 
			// _helpProvider
			// 
			this._helpProvider.HelpNamespace = "";
			// 
			// _toolBar
			// 
			this._toolBar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this._toolBar.Dock = System.Windows.Forms.DockStyle.Top;
			this._toolBar.DropDownArrows = true;
			this._toolBar.ImageList = this._menuItemsImageList;
			this._toolBar.Location = new System.Drawing.Point(0, 24);
			this._toolBar.Name = "_toolBar";
			this._toolBar.ShowToolTips = true;
			this._toolBar.Size = new System.Drawing.Size(792, 42);
			this._toolBar.TabIndex = 13;
			this._toolBar.ButtonClick += new System.ComponentModel.CancelEventHandler(this._toolBar_ButtonClick);
			// 
			// _mainFrameBarManager
			// 
			this._mainFrameBarManager.BarPositionInfo = ((System.IO.MemoryStream)(resources.GetObject("_mainFrameBarManager.BarPositionInfo")));
			this._mainFrameBarManager.Bars.Add(this._mainMenuBar);
			this._mainFrameBarManager.CurrentBaseFormType = "System.Windows.Forms.Form";
			this._mainFrameBarManager.Form = this;
			this._mainFrameBarManager.ImageList = null;
			this._mainFrameBarManager.LargeImageList = null;
			this._mainFrameBarManager.ResetCustomization = false;
			// 
			// _mainMenuBar
			// 
			this._mainMenuBar.BarName = "MainMenu";
			this._mainMenuBar.BarStyle = Syncfusion.Windows.Forms.Tools.XPMenus.BarStyle.AllowQuickCustomizing | Syncfusion.Windows.Forms.Tools.XPMenus.BarStyle.IsMainMenu | Syncfusion.Windows.Forms.Tools.XPMenus.BarStyle.RotateWhenVertical | Syncfusion.Windows.Forms.Tools.XPMenus.BarStyle.Visible;
			this._mainMenuBar.Manager = this._mainFrameBarManager;
			// 
			// _dockingManager
			// 
			this._dockingManager.DockLayoutStream = ((System.IO.MemoryStream)(resources.GetObject("_dockingManager.DockLayoutStream")));
			this._dockingManager.HostForm = this;
			this._dockingManager.SetDockLabel(this._assetsGridWidget, "Database");
			this._dockingManager.SetDockLabel(this._speakerNotesWidget, "Speaker Notes");
			this._dockingManager.SetDockLabel(this._slideLibraryWidget, "Slide Library");
			this._dockingManager.SetDockLabel(this._propertyGridWidget, "Properties");
			this._dockingManager.SetDockLabel(this._slideHierarchyWidget, "Project View");
			this._dockingManager.SetDockLabel(this._layersWidget, "Layers");
			// 
			// TabbedEditor
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(792, 566);
			this.Controls.Add(this._toolBar);
			this.Controls.Add(this._statusBar);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.IsMdiContainer = true;
			this.Name = "TabbedEditor";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Valbetro Editor";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.TabbedEditor_Closing);
			this.MdiChildActivate += new System.EventHandler(this.TabbedEditor_MdiChildActivate);
			this.Load += new System.EventHandler(this.TabbedEditor_Load);
			this.Layout += new System.Windows.Forms.LayoutEventHandler(this.TabbedEditor_Layout);
			((System.ComponentModel.ISupportInitialize)(this._mainFrameBarManager)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._dockingManager)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		#region IO
		/// <summary>
		/// Creates a new presentation window.
		/// </summary>
		/// <param name="presentation_">The presentation.</param>
		private void OpenPresentation( Valbetro.Model.Presentation presentation_ )
		{
			if (presentation_ == null)
			{
				return;
			}

			Cursor currentCursor = Cursor.Current;
			try 
			{
				Cursor.Current = Cursors.WaitCursor;
				this._statusBar.Text = "Opening presentation...";
				presentation_.EditorWorkingDirectory = this.EditorProgramDirectory;
				presentation_.GridInfo = this._gridInfo;
				// Every presentation gets the same GridInfo and GuideInfo objects, so Options
				// changes apply to all open presentations.
				presentation_.GuidesInfo = this._guideInfo;

				PresentationForm form = new PresentationForm(presentation_);
				form.MdiParent = this;

				form.Show();
				// This runs after Show, so ActiveMdiChild is the new form whose pixel-info display
				// is toggled.
				this.ToggleShowPixelInfo();
				this.UpdateRecentFiles(presentation_.Filename); 
			} 
			finally 
			{
				Cursor.Current = currentCursor;
				this._statusBar.Text = "" ;		// empty it, now when users type in a text field, system not confused  - no status
			}
		}

		/// <summary>
		/// Opens a presentation file.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="filename">The filename.</param>
		internal  void OpenPresentation(object sender, string filename)
		{
			if (!File.Exists(filename)) 
			{
				MessageBox.Show("Could not find file " + filename);
				return;
			}

			// check for an existing open presentation

			foreach (Context c in ContextHandler.Instance.Contexts)
			{
				// An already-open file is only activated, not loaded twice. Paths are compared as
				// exact strings, so different spellings of one path open twice.
				if(c.Presentation.Filename == filename)
				{
					ContextHandler.Instance.SetActive(this,c);
					return;
				}
			}

			Cursor currentCursor = Cursor.Current;
			try 
			{
				Cursor.Current = Cursors.WaitCursor;
				Presentation presentation = Presentation.Load(sender, filename);
				OpenPresentation(presentation);
			} 
			finally 
			{
				Cursor.Current = currentCursor;
			}
		}
		/// <summary>
		/// Close a presentation screen.
		/// </summary>
		private void ClosePresentation()
		{
			if (this.ActiveMdiChild != null)
			{
				this.ActiveMdiChild.Close();
				// Mono activates the next window without raising MdiChildActivate.
				this.TabbedEditor_MdiChildActivate(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Cretes a new presentation on a ?, if user selects cancel then return null, otherwise all files copied.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		[BarItem("&File|&New", Shortcut.CtrlN, false, 2, true, MenuActivationRequirement.None)]
		private void FileNew(System.Object sender, System.EventArgs e)
		{
			NewPresentationDialog newdlg = new NewPresentationDialog(); 
			DialogResult dr = newdlg.ShowDialog(this);
			this.Update();
			if (dr == DialogResult.OK)
			{
				Cursor currentCursor = Cursor.Current;
				try 
				{
					Cursor.Current = Cursors.WaitCursor;
					Template template = newdlg.Template;
					DirectoryInfo targetPath = newdlg.TargetDirectory;
					string projectName = newdlg.ProjectName;
					Presentation presentation = Presentation.New(sender, template, targetPath, projectName);
					presentation.EditorWorkingDirectory  = this.EditorProgramDirectory;
					this._statusBar.Text = "Opening presentation...";
					this.OpenPresentation(presentation);
				} 
				finally 
				{
					Cursor.Current = currentCursor;
					this._statusBar.Text = "" ;		// empty it, now when users type in a text field, system not confused  - no status
				}
				newdlg.Dispose();
			}
		}


		/// <summary>
		/// Opens an existing opf file using the open file dialog.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("&File|&Open", Shortcut.CtrlO, true, 5, true, MenuActivationRequirement.None)]
		private void FileOpen(System.Object sender, System.EventArgs e)
		{
			if (this._openFileDialog.ShowDialog(this) == DialogResult.OK)
			{
				this.OpenPresentation(sender, this._openFileDialog.FileName);
			}
		}

		/// <summary>
		/// Closes the active presentation window.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("&File|&Close", Shortcut.CtrlF4, false, 8, false, MenuActivationRequirement.ActiveDocument)]
		private void FileClose(System.Object sender, System.EventArgs e)
		{
			this.ClosePresentation();
		}

		/// <summary>
		/// Conncects an event from the progress bar controls to update the status line in the editor
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		private void _saveProgress(object sender, Util.Command.ProgressEventArgs args)
		{
			this._statusBar.Text = args.StatusDescription;
			this._statusBar.Update();
		}
		/// <summary>
		/// Saves the active presentation.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("&File|&Save", Shortcut.CtrlS, true, 9, true, MenuActivationRequirement.ActiveDocument)]
		private void FileSave(System.Object sender, System.EventArgs e)
		{
			Presentation presentation = ContextHandler.Instance.ActiveContext.Presentation;
			
			System.IO.FileAttributes fa = System.IO.File.GetAttributes(presentation.Filename);
			// A read-only file is never written. The user is offered Save As instead, or nothing.
			if((fa & System.IO.FileAttributes.ReadOnly)==System.IO.FileAttributes.ReadOnly)
			{
				DialogResult result = MessageBox.Show(
					"Unable to save to opf, since it is readonly.\nClick 'OK' to To save to another opf.\nClick 'Cancel' to cancel saving.",
					"Save Presentation"
					,MessageBoxButtons.OKCancel
					,MessageBoxIcon.Warning
					);

				if (result == DialogResult.Cancel)
				{
					return;
				}
				this.FileSaveAs(sender, e);
			}
			else
			{
				try
				{	Cursor.Current = Cursors.WaitCursor;
					Util.Progress.ProgressEventHandler progressDelegate = new Util.Progress.ProgressEventHandler(this._saveProgress);
					presentation.Save(progressDelegate);
				}
				finally
				{
					Cursor.Current = Cursors.Default;
					this._statusBar.Text = "" ;		// empty it, now when users type in a text field, system not confused  - no status
				}
			}
		}	

		/// <summary>
		/// Saves the active presentation in another opf file.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("&File|S&ave as", Shortcut.F12, false, -1, false, MenuActivationRequirement.ActiveDocument)]
		private void FileSaveAs(System.Object sender, System.EventArgs e)
		{
			Presentation presentation = ContextHandler.Instance.ActiveContext.Presentation;

			bool loopForEverUntilUserCancels = true;
			string fullFilename = string.Empty;
			Presentation newPresentation = null;

			// Lower-cased so the StartsWith test below, which is case-sensitive, compares like
			// with like. Both paths use the same fixed culture.
			string initialDir = presentation.AppPath.ToLower(TabbedEditor.UsaCultureInfo);
			this._saveAsDialog.InitialDirectory = presentation.AppPath;

			while (loopForEverUntilUserCancels)
			{
				DialogResult result = this._saveAsDialog.ShowDialog(this);
				if (result != DialogResult.OK)
				{
					break;
				}

				fullFilename = this._saveAsDialog.FileName;
				string filename = System.IO.Path.GetFileName(fullFilename);
                string saveAsDir = System.IO.Path.GetDirectoryName(fullFilename).ToLower(TabbedEditor.UsaCultureInfo);
                // The trailing separator makes the folder-name tests match whole folder names.
                // GetDirectoryName returns no trailing separator except at a drive root.
                if (!saveAsDir.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                    saveAsDir = saveAsDir + System.IO.Path.DirectorySeparatorChar;
				// This is the first test, and it must stay first. The folder test below uses
				// StartsWith, which is also true when the two folders are the same. With the order
				// swapped, a same-folder save would be rejected instead of being offered the
				// shared-assets choice. Both sides are lower-cased and end in a backslash: for
				// example, "c:\pres\" against "c:\pres\".
				if (String.Compare(initialDir, saveAsDir, true, TabbedEditor.UsaCultureInfo) == 0)
				{
                    DialogResult res = MessageBox.Show("You are saving the new presentation in the same folder as an existing presentation.\n" +
                        "Media assets will be shared between all the presentations in this folder and changes to assets in one presentation will affect the others in the same folder!  If you wish to create a new copy of media assets, save this presentation to a different folder.",
						"SaveAs Warning:01"
						,MessageBoxButtons.OKCancel
						,MessageBoxIcon.Warning);
					if (res == DialogResult.Cancel) 
					{
						break;
					}
					newPresentation = presentation.SaveAsInSamePath(sender, filename);
					break;
				}

                // A folder below the presentation's own folder is refused. For example,
                // "c:\pres\copy\" starts with "c:\pres\". Choosing OK goes back to the dialog;
                // Cancel leaves newPresentation null, so nothing opens.
                if (saveAsDir.StartsWith(initialDir))
                {
                    DialogResult res = MessageBox.Show("Unable to Save Presentation to the chosen directory\n" +
                        "since it is in a directory off the parent directory.\n" +
                        "Choose OK to pick another directory, Cancel to cancel SaveAs",
                        "SaveAs Warning:02"
                        , MessageBoxButtons.OKCancel
                        , MessageBoxIcon.Warning);
                    if (res == DialogResult.Cancel)
                    {
                        newPresentation = null;
                        break;
                    }
                    continue;
                }

				DirectoryInfo di = new DirectoryInfo(System.IO.Path.GetDirectoryName(fullFilename));
				if (di.Exists)
				{
					StringBuilder files = new StringBuilder("There are existing opf in the directory you have chosen:\n");
					bool foundOneOrMore = false;
					// Any existing .opf in the target folder blocks the save. OK picks again and
					// Cancel stops; the target is never overwritten.
					foreach (FileInfo fi in di.GetFiles("*.opf"))
					{
						foundOneOrMore = true;
						files.Append(fi.Name);
						files.Append("\n");
					}
					
					if (foundOneOrMore)
					{
						files.Append("\nChoose OK to pick another directory, Cancel to cancel SaveAs");
						DialogResult res = MessageBox.Show(files.ToString(),
							"SaveAs Warning:03"
							,MessageBoxButtons.OKCancel
							,MessageBoxIcon.Warning);
						if (res == DialogResult.Cancel) 
						{
							break;
						}
						
						continue;
					}
				}

				if (this._saveAsDialog != null)
				{
					this._saveAsDialog.Dispose(); 
				}
				
				// The folder as chosen: saveAsDir is lower-cased for the tests above.
				newPresentation = presentation.SaveAsDifferentPath(sender, System.IO.Path.GetDirectoryName(fullFilename), filename);
				// A null result from SaveAsDifferentPath leaves the loop running, so the dialog
				// opens again. Only a non-null presentation, or a Cancel, ends the loop.
				if (newPresentation != null)
				{
					break;
				}
			}

			if (newPresentation != null)
			{
				this.OpenPresentation(newPresentation);
			}
		}

		/// <summary>
		/// Uploads files to a project folder on a server.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("&File|Synchronize|Upload", Shortcut.None, false, -1, false, MenuActivationRequirement.ActiveDocument)]
		private void FileSynchronizeUpload(object sender, System.EventArgs e)
		{
			DialogResult result = MessageBox.Show(this, "This will check for files on the server that are older than those on your local machine. This may result in older files on the server being modified, and unused files being removed.",
				"Confirm Upload", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
			if(result != DialogResult.Cancel)
				this._postToServer(sender);
		}
		
		/// <summary>
		/// Downloads files from a project folder on a server.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("&File|Synchronize|Download", Shortcut.None, false, -1, false, MenuActivationRequirement.ActiveDocument)]
		private void FileSynchronizeDownload(object sender, System.EventArgs e)
		{
			DialogResult result = MessageBox.Show(this, "This will check for files on the server that are newer than those on your local machine. This may result in some of your local project files being modified.",
				"Confirm Download", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
			if(result != DialogResult.Cancel)
				this._updateFromServer(sender);
		}

		/// <summary>
		/// Displays the dialog to supply the repository information.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("&File|Synchronize|Settings", Shortcut.None, false, -1, false, MenuActivationRequirement.ActiveDocument)]
		private void FileSynchronizeSettings(object sender, System.EventArgs e)
		{
			this._queryForRepositoryInfo(true);
		}
        
		/// <summary>
		/// Displays the properties form for the active context
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		[BarItem("&File|Properties", Shortcut.None, false, -1, false, MenuActivationRequirement.ActiveDocument)]
		private void FileProperties(System.Object sender, System.EventArgs e)
		{
			PropertiesForm dlg = new PropertiesForm(ContextHandler.Instance.ActiveContext);
			dlg.ShowDialog(this);
		}

		/// <summary>
		/// Imports a presentation from PowerPoint
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("&File|&Import|Import From &PowerPoint", Shortcut.None, false, -1, false, MenuActivationRequirement.None)]
		private void FileImport(System.Object sender, System.EventArgs e)
		{
			Valbetro.Importer.PPT.PowerPointImporter importer = new Valbetro.Importer.PPT.PowerPointImporter(ContextHandler.Instance.Contexts);
			try 
			{
				importer.ShowDialog(this);
			}
			catch (Exception ex)
			{
				Util.EventLog.Logging.Failed( string.Format("PowerPointImporter Failure {0}", ex.ToString()), EventLogEntryType.FailureAudit);
				Util.Command.DefaultCatch dc = new Util.Command.DefaultCatch();
				dc.ErrorMsg = ex.Message;
				dc.StackTraceMsg = ex.StackTrace;
				dc.Title = "EditorCommand Execute";
				dc.ShowDialog();
				dc.Dispose();
			}
			// A presentation is opened only when the importer asks for both running the editor and
			// a new window.
			if (importer.RunEditor && importer.OpenNewEditorWindow)
			{
				this.OpenPresentation(importer.PresentationToRunAtClose);
			}
            importer.Dispose();
		}
		
		/// <summary>
		/// Display the recent files list
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("&File|&Recent Files", Shortcut.None, true, -1, false, MenuActivationRequirement.None, true)]
		private void FileRecentFiles(System.Object sender, System.EventArgs e)
		{
		}
		
		/// <summary>
		/// Exit the application.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("&File|E&xit", Shortcut.AltF4, true)]
		private void FileExit(System.Object sender, System.EventArgs e)
		{
			this.ClosePresentation();
			this.Close(); 
		}
		#endregion

		#region editting / undo / redo / find / replace
		/// <summary>
		/// Undoes the last command.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("&Edit|&Undo", Shortcut.CtrlZ, true, 25, true, MenuActivationRequirement.ActiveDocument)]
		private void EditUndo(System.Object sender, System.EventArgs e)
		{
			if (ContextHandler.Instance.ActiveContext.CommandManager.CanUndo)
			{
				ContextHandler.Instance.ActiveContext.CommandManager.Undo(sender);
				// Undo can change any panel, so the whole form and its children are repainted.
				this.Invalidate(true); //need to paint ALL windows
			}
		}
		
		/// <summary>
		/// Redoes the last command.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("&Edit|&Redo", Shortcut.CtrlY, false, 26, true, MenuActivationRequirement.ActiveDocument)]
		private void EditRedo(System.Object sender, System.EventArgs e)
		{
			if (ContextHandler.Instance.ActiveContext.CommandManager.CanRedo)
			{
				ContextHandler.Instance.ActiveContext.CommandManager.Redo(sender);
			}
		}

		/// <summary>
		/// Uses the find and replace dialog to search the presentation.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The event arguments.</param>
		[BarItem("&Edit|&Find and Replace", Shortcut.CtrlF, true, -1, false, MenuActivationRequirement.ActiveDocument)]
		private void EditFind(System.Object sender, System.EventArgs e)
		{
			// commands that reference dialogs run within the context of the command execute		
			ContextHandler.Instance.ActiveContext.CommandManager.Do(sender, typeof(Valbetro.Editor.Command.FindReplaceCommand));
		}
		
		/// <summary>
		/// Deletes the selected slide from the presentation.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("&Edit|&Delete slide", Shortcut.CtrlDel, true, -1, false, MenuActivationRequirement.ActiveDocument)]
		private void EditDeleteSlide(System.Object sender, System.EventArgs e)
		{
			ContextHandler.Instance.ActiveContext.CommandManager.Do(sender, typeof(Valbetro.Editor.Command.DeleteSlideCommand), null, false);
		}

		/// <summary>
		/// Deletes the selected layer.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("&Edit|&Delete layer", Shortcut.None, false, -1, false, MenuActivationRequirement.ActiveDocument)]
		private void EditDeleteLayer(System.Object sender, System.EventArgs e)
		{
			ContextHandler.Instance.ActiveContext.CommandManager.Do(sender, typeof(Valbetro.Editor.Command.DeleteLayerCommand), null, false);
		}

		#endregion

		#region View commands
		#region Widget view commands
		/// <summary>
		/// Displays the library view of named slides
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("&View|&Window|&Slide Library|&Slide Names", Shortcut.None)]
		private void ViewPage(System.Object sender, System.EventArgs e)
		{
			//Show the Widget
			this.FocusWidget(this._slideLibraryWidget);
			this._slideLibraryWidget.ViewStyle = SlideLibraryViewStyle.SlideNames;
		}

		/// <summary>
		/// Displays the library view of thumbails slides
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("&View|&Window|&Slide Library|&Thumbnails")]
		private void ViewThumbnails(System.Object sender, System.EventArgs e)
		{
			//Show the Widget
			this.FocusWidget(this._slideLibraryWidget);
			this._slideLibraryWidget.ViewStyle = SlideLibraryViewStyle.Thumbnails;
		}

		/// <summary>
		/// Displays the project view.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("&View|&Window|Project view", Shortcut.None, false, -1)]
		private void ViewWindowProjectView(System.Object sender, System.EventArgs e)
		{
			Debug.Listeners.Add(new TextWriterTraceListener(System.Console.Out));
			Debug.AutoFlush = true;
			//Show the Widget
			this.FocusWidget(this._slideHierarchyWidget);
		}

		/// <summary>
		/// Displays the property view.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("&View|&Window|Properties", Shortcut.F4, false, 10)]
		private void ViewWindowProperties(System.Object sender, System.EventArgs e)
		{
			//Show the Widget
			this.FocusWidget(this._propertyGridWidget);
		}


		/// <summary>
		/// Displays the layers view.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("&View|&Window|Layers", 2)]
		private void ViewWindowLayers(System.Object sender, System.EventArgs e)
		{
			//Show the Widget
			this.FocusWidget(this._layersWidget);
		}

		/// <summary>
		/// Displays the speaker notes view.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("&View|&Window|Speaker notes", Shortcut.None, false, -1, false, MenuActivationRequirement.ActiveDocument)]
		private void ViewWindowSpeakerNotes(System.Object sender, System.EventArgs e)
		{
			// Show the Widget
			this.FocusWidget(this._speakerNotesWidget);
		}

		/// <summary>
		/// Displays the slide assets grid view.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("&View|&Window|Database", Shortcut.None, false, -1, false, MenuActivationRequirement.ActiveDocument)]
		internal void ViewWindowSlideAssets(System.Object sender, System.EventArgs e)
		{
			Context ctx = ContextHandler.Instance.ActiveContext;
			if ((ctx == null) || (ctx.Presentation == null))
			{
				MessageBox.Show("No active presentation - you must have a presentation open in order to use this feature.");
				return;
			}
			if (ctx.Presentation.ShouldSave)
			{
				DialogResult res = MessageBox.Show(
					"Your presentation needs to be saved before using this feature.  Save now?",
					"Save Presentation"
					,MessageBoxButtons.OKCancel,
					MessageBoxIcon.Warning);
				if (res == DialogResult.Cancel)
				{
					return;
				}
				// The save runs before the grid opens, because the grid works on saved data. This
				// call bypasses the menu's enabled check; an active context was checked just
				// above.
				this.FileSave(this, new EventArgs()); 

			}
			this._showAssetsGrid();
		}
		#endregion

		/// <summary>
		/// Toggles the display of the build order.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("&View|Show build order", Shortcut.CtrlShiftB, true, -1, false, MenuActivationRequirement.ActiveDocument)]
		private void ViewShowBuildOrder(System.Object sender, System.EventArgs e)
		{
			Valbetro.Editor.Widget.SlideViewWidget slideView = ((PresentationForm)this.ActiveMdiChild).SlideViewWidget;
			slideView.ShowBuildOrder = !slideView.ShowBuildOrder;
			slideView.Refresh();
		}

		/// <summary>
		/// Toggles the display of the mouse location.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("&View|Show Mouse Location", Shortcut.None, true, -1, false, MenuActivationRequirement.ActiveDocument)]
		private void ViewMouseLocation(System.Object sender, System.EventArgs e)
		{
			this.ToggleShowPixelInfo();
		}
		private void ToggleShowPixelInfo()
		{
			Valbetro.Editor.Widget.SlideViewWidget slideView = ((PresentationForm)this.ActiveMdiChild).SlideViewWidget;
			slideView.StatusBar = _statusBar;
			slideView.ShowPixelInfoToggle();
			slideView.Refresh();
		}
		/// <summary>
		/// Change the zoom factor.
		/// </summary>
		/// <param name="zoom_">The new zoom factor.</param>
		private void _setZoom(float zoom_)
		{
			Valbetro.Editor.Widget.SlideViewWidget slideView = ((PresentationForm)this.ActiveMdiChild).SlideViewWidget;
			slideView.Zoom = zoom_;
		}

		/// <summary>
		/// Sets the zoom factor to 33%.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("&View|&Zoom|&33%", Shortcut.None, false, 31, false, MenuActivationRequirement.ActiveDocument)]
		private void ViewZoom33Percent(System.Object sender, System.EventArgs e)
		{
			this._setZoom(0.33f);
		}

		/// <summary>
		/// Sets the zoom factor to 50%.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("&View|&Zoom|&50%", Shortcut.None, false, 31, false, MenuActivationRequirement.ActiveDocument)]
		private void ViewZoom50Percent(System.Object sender, System.EventArgs e)
		{
			this._setZoom(0.50f);
		}

		/// <summary>
		/// Sets the zoom factor to 66%.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("&View|&Zoom|&66%", Shortcut.None, false, 31, false, MenuActivationRequirement.ActiveDocument)]
		private void ViewZoom66Percent(System.Object sender, System.EventArgs e)
		{
			this._setZoom(0.66f);
		}

		/// <summary>
		/// Sets the zoom factor to 100%.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("&View|&Zoom|&100%", Shortcut.None, false, 31, false, MenuActivationRequirement.ActiveDocument)]
		private void ViewZoom100Percent(System.Object sender, System.EventArgs e)
		{
			this._setZoom(1.0f);
		}

		/// <summary>
		/// Sets the zoom factor to 200%.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("&View|&Zoom|&200%", Shortcut.None, false, 31, false, MenuActivationRequirement.ActiveDocument)]
		private void ViewZoom200Percent(System.Object sender, System.EventArgs e)
		{
			this._setZoom(2.00f);
		}

		/// <summary>
		/// Sets the zoom factor to 400%.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("&View|&Zoom|&400%", Shortcut.None, false, 31, false, MenuActivationRequirement.ActiveDocument)]
		private void ViewZoom400Percent(System.Object sender, System.EventArgs e)
		{
			this._setZoom(4.00f);
		}
		
		/// <summary>
		/// View the zoom dialog to allow the user to choose the zoom factor.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("&View|&Zoom|&Zoom", Shortcut.None, true, 31, true, MenuActivationRequirement.ActiveDocument)]
		private void ViewZoomOther(System.Object sender, System.EventArgs e)
		{
			Valbetro.Editor.Widget.SlideViewWidget slideView = ((PresentationForm)this.ActiveMdiChild).SlideViewWidget;
			ZoomDialog zoomDialog = new ZoomDialog();
			// Zoom is a factor while the dialog works in percent. For example, 0.66 shows as 66,
			// and 66 comes back as 0.66f. The cast to int truncates.
			zoomDialog.Value = (int)(slideView.Zoom*100);
			if (zoomDialog.ShowDialog(this) == DialogResult.OK)
			{
				slideView.Zoom = zoomDialog.Value / 100.0f;
			}
			zoomDialog.Dispose();
		}
		#endregion

		#region insert commands
		/// <summary>
		/// Inserts a new slide into the presentation.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("&Insert|&New Slide", Shortcut.CtrlM, false, 23, true, MenuActivationRequirement.ActiveDocument)]
		private void InsertNewPage(System.Object sender, System.EventArgs e)
		{
			ContextHandler.Instance.ActiveContext.CommandManager.Do(sender, typeof(Valbetro.Editor.Command.InsertSlideCommand), null);
		}
		
		/// <summary>
		/// Creates a duplicate of the selected slide and inserts it into the presentation.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("&Insert|&Duplicate Slide", Shortcut.CtrlShiftM, false, -1, false, MenuActivationRequirement.ActiveDocument)]
		private void InsertDuplicatePage(System.Object sender, System.EventArgs e)
		{
			ContextHandler.Instance.ActiveContext.CommandManager.Do(sender, typeof(Valbetro.Editor.Command.InsertDuplicateSlideCommand), null);
		}
		
		/// <summary>
		/// Inserts a new layer in the layering stack.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("&Insert|New layer", Shortcut.CtrlL, true, -1, false, MenuActivationRequirement.ActiveDocument)]
		private void InsertNewLayer(System.Object sender, System.EventArgs e)
		{
			ContextHandler.Instance.ActiveContext.CommandManager.Do(sender, typeof(Valbetro.Editor.Command.InsertLayerCommand), null);
		}

		/// <summary>
		/// Creates a duplicate of the selected layer and inserts it into the layers stack.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("&Insert|Duplicate layer", Shortcut.CtrlShiftL, false, -1, false, MenuActivationRequirement.ActiveDocument)]
		private void InsertDuplicateLayer(System.Object sender, System.EventArgs e)
		{
			ContextHandler.Instance.ActiveContext.CommandManager.Do(sender, typeof(Valbetro.Editor.Command.DuplicateLayerCommand), null);
		}
		
		/// <summary>
		/// Displays the image insert dialog.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("&Insert|Image|Normal", Shortcut.CtrlShiftN, false, -1, false, MenuActivationRequirement.ActiveDocument)]
		private void InsertImage(System.Object sender, System.EventArgs e)
		{
			ContextHandler.Instance.ActiveContext.CommandManager.Do(sender, typeof(Valbetro.Editor.Command.InsertImageNormalCommand), null);
		}
		
		/// <summary>
		/// Inserts a backlit (highlighted) image.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("&Insert|Image|Highlight", Shortcut.CtrlH, false, -1, false, MenuActivationRequirement.ActiveDocument)]
		private void ImageHighlight(System.Object sender, System.EventArgs e)
		{
			ContextHandler.Instance.ActiveContext.CommandManager.Do(sender, typeof(Valbetro.Editor.Command.InsertImageHighlightCommand), null);
		}

		/// <summary>
		/// Pastes an image from the clipboard.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("&Insert|Image|Clipboard", Shortcut.ShiftIns, false, -1, false, MenuActivationRequirement.ActiveDocument)]
		private void InsertClipboard(System.Object sender, System.EventArgs e)
		{
			ContextHandler.Instance.ActiveContext.CommandManager.Do(sender, typeof(Valbetro.Editor.Command.InsertClipboardCommand), null);
		}
		
		/// <summary>
		/// Inserts text.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("&Insert|Text", Shortcut.CtrlT, true, 29, true, MenuActivationRequirement.ActiveDocument)]
		private void InsertText(System.Object sender, System.EventArgs e)
		{
			ContextHandler.Instance.ActiveContext.CommandManager.Do(sender, typeof(Valbetro.Editor.Command.InsertTextCommand), null);
		}
		
		/// <summary>
		/// Inserts formated (bullet) rich text.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("&Insert|Rich Text", Shortcut.None, false, -1, false, MenuActivationRequirement.ActiveDocument)]
		private void InsertRichText(System.Object sender, System.EventArgs e)
		{
			ContextHandler.Instance.ActiveContext.CommandManager.Do(sender, typeof(Valbetro.Editor.Command.InsertRichTextCommand), null);
		}

		/// <summary>
		/// Inserts a linked sound file.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("&Insert|Sound", Shortcut.None, false, -1, false, MenuActivationRequirement.ActiveDocument)]
		private void InsertSound(System.Object sender, System.EventArgs e)
		{
			ContextHandler.Instance.ActiveContext.CommandManager.Do(sender, typeof(Valbetro.Editor.Command.InsertSoundCommand), null);
		}
		
		/// <summary>
		/// Inserts the Windows Media video.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("&Insert|Video|Windows Media Player", Shortcut.None, false, 28, true, MenuActivationRequirement.ActiveDocument)]
		private void InsertWmp_Video(System.Object sender, System.EventArgs e)
		{
			ContextHandler.Instance.ActiveContext.CommandManager.Do(sender, typeof(Valbetro.Editor.Command.InsertWmpVideoCommand), null);
		}

		/// <summary>
		/// Inserts a Quick Time video file.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("&Insert|Video|QuickTime", Shortcut.None, false, 28, true, MenuActivationRequirement.ActiveDocument)]
		private void InsertQTVideo(System.Object sender, System.EventArgs e)
		{
			ContextHandler.Instance.ActiveContext.CommandManager.Do(sender, typeof(Valbetro.Editor.Command.InsertQTVideoCommand), null);
		}
		
		/// <summary>
		/// Inserts a Flash (swf) file.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("&Insert|Flash .swf file", Shortcut.None, false, -1, false, MenuActivationRequirement.ActiveDocument)]
		private void InsertFlash(System.Object sender, System.EventArgs e)
		{
			ContextHandler.Instance.ActiveContext.CommandManager.Do(sender, typeof(Valbetro.Editor.Command.InsertFlashCommand));
		}
		
		/// <summary>
		/// Inserts an (animated) gif file.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("&Insert|Animated .gif file", Shortcut.None, false, -1, false, MenuActivationRequirement.ActiveDocument)]
		private void InsertAnimation(System.Object sender, System.EventArgs e)
		{
			ContextHandler.Instance.ActiveContext.CommandManager.Do(sender, typeof(Valbetro.Editor.Command.InsertAnimationCommand), null);
		}

		/// <summary>
		/// Inserts a Powerpoint slide as an object.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("&Insert|MS Office &Object|&Powerpoint  slide", Shortcut.None, false, -1, false, MenuActivationRequirement.ActiveDocument)]
		private void InsertPowerpointSlide(System.Object sender, System.EventArgs e)
		{
			ContextHandler.Instance.ActiveContext.CommandManager.Do(sender, typeof(Valbetro.Editor.Command.InsertPowerPointCommand), null);
		}

		/// <summary>
		/// Inserts a Word document as an object.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("&Insert|MS Office &Object|&Word document", Shortcut.None, false, -1, false, MenuActivationRequirement.ActiveDocument)]
		private void InsertWordDocument(System.Object sender, System.EventArgs e)
		{
			ContextHandler.Instance.ActiveContext.CommandManager.Do(sender, typeof(Valbetro.Editor.Command.InsertMSWordCommand), null);
		}

		/// <summary>
		/// Inserts an Excel spreadsheet object.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("&Insert|MS Office &Object|Excel &spreadsheet", Shortcut.None, false, -1, false, MenuActivationRequirement.ActiveDocument)]
		private void InsertExcelSpreadsheet(System.Object sender, System.EventArgs e)
		{
			ContextHandler.Instance.ActiveContext.CommandManager.Do(sender, typeof(Valbetro.Editor.Command.InsertExcelSpreadsheetCommand), null);
		}

		/// <summary>
		/// Inserts an Excel chart object.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("&Insert|MS Office &Object|Excel &chart", Shortcut.None, false, -1, false, MenuActivationRequirement.ActiveDocument)]
		private void InsertExcelChart(System.Object sender, System.EventArgs e)
		{
			ContextHandler.Instance.ActiveContext.CommandManager.Do(sender, typeof(Valbetro.Editor.Command.InsertExcelChartCommand), null);
		}

		/// <summary>
		/// Inserts a check box drawn from an image file.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("&Insert|Check box", Shortcut.None, true, -1, false, MenuActivationRequirement.ActiveDocument)]
		private void InsertCheckBox(System.Object sender, System.EventArgs e)
		{
			ContextHandler.Instance.ActiveContext.CommandManager.Do(sender, typeof(Valbetro.Editor.Command.InsertCheckBoxCommand), null);
		}

		/// <summary>
		/// Inserts a combo box.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("&Insert|Combo box", Shortcut.None, false, -1, false, MenuActivationRequirement.ActiveDocument)]
		private void InsertComboBox(System.Object sender, System.EventArgs e)
		{
			ContextHandler.Instance.ActiveContext.CommandManager.Do(sender, typeof(Valbetro.Editor.Command.InsertComboBoxCommand), null);
		}

		/// <summary>
		/// Inserts a list box.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("&Insert|List box", Shortcut.None, false, -1, false, MenuActivationRequirement.ActiveDocument)]
		private void InsertListBox(System.Object sender, System.EventArgs e)
		{
			ContextHandler.Instance.ActiveContext.CommandManager.Do(sender, typeof(Valbetro.Editor.Command.InsertListBoxCommand), null);
		}

		/// <summary>
		/// Inserts a scroll bar.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("&Insert|Scroll bar", Shortcut.None, false, -1, false, MenuActivationRequirement.ActiveDocument)]
		private void InsertScrollBar(System.Object sender, System.EventArgs e)
		{
			ContextHandler.Instance.ActiveContext.CommandManager.Do(sender, typeof(Valbetro.Editor.Command.InsertScrollBarCommand), null);
		}

		/// <summary>
		/// Inserts a timer.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("&Insert|Timer", Shortcut.None, false, -1, false, MenuActivationRequirement.ActiveDocument)]
		private void InsertTimer(System.Object sender, System.EventArgs e)
		{
			ContextHandler.Instance.ActiveContext.CommandManager.Do(sender, typeof(Valbetro.Editor.Command.InsertTimerCommand), null);
		}

		/// <summary>
		/// Inserts a navigation button drawn from an image file.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("&Insert|Nav button", Shortcut.None, false, -1, false, MenuActivationRequirement.ActiveDocument)]
		private void InsertNavButton(System.Object sender, System.EventArgs e)
		{
			ContextHandler.Instance.ActiveContext.CommandManager.Do(sender, typeof(Valbetro.Editor.Command.InsertNavButtonCommand), null);
		}

		/// <summary>
		/// Inserts bulleted lines of text, from the bullet wizard.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("&Insert|Bullets", Shortcut.None, true, -1, false, MenuActivationRequirement.ActiveDocument)]
		private void InsertBullets(System.Object sender, System.EventArgs e)
		{
			ContextHandler.Instance.ActiveContext.CommandManager.Do(sender, typeof(Valbetro.Editor.Command.AddBulletsCommand), null);
		}

		/// <summary>
		/// Inserts an entry for each child slide of the selected slide, from the table of contents wizard.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("&Insert|Table of contents", Shortcut.None, false, -1, false, MenuActivationRequirement.ActiveDocument)]
		private void InsertTableOfContents(System.Object sender, System.EventArgs e)
		{
			ContextHandler.Instance.ActiveContext.CommandManager.Do(sender, typeof(Valbetro.Editor.Command.TocWizardCommand), null);
		}

		[BarItem("&Insert|Drop shadow", Shortcut.None, true, -1, false, MenuActivationRequirement.MultipleSelectedTextAsset)]
		private void InsertDropShadow(System.Object sender, System.EventArgs e)
		{
			ContextHandler.Instance.ActiveContext.CommandManager.Do(sender, typeof(InsertShadowCommand), null, false);
		}
		#endregion

		#region format commands
		/// <summary>
		/// Sets the assets into the active layfer.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("F&ormat|&Set asset layers", Shortcut.F7, false, -1, false, MenuActivationRequirement.SelectedAsset)]
		private void SendToLayer(System.Object sender, System.EventArgs e)
		{
			// Do the command
			ContextHandler.Instance.ActiveContext.CommandManager.Do(sender, typeof(Valbetro.Editor.Command.SetAssetLayersCommand), null, false);
		}

		private static void FrontBack(object sender, FrontBackCommand.Operation op) 
		{
			Hashtable parameters = new Hashtable();
			// Command parameters travel under fixed key names such as "Operation". The command
			// reads them by that name.
			parameters.Add("Operation", op); 
			ContextHandler.Instance.ActiveContext.CommandManager.Do(sender, typeof(Valbetro.Editor.Command.FrontBackCommand), parameters); 
		}
		/// <summary>
		/// Send the selected asset to the front (of the z-order).
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("F&ormat|Bring to &front", Shortcut.CtrlShift1, true, -1, false, MenuActivationRequirement.SingleSelectedAsset)]
		private void FormatBringToFront(System.Object sender, System.EventArgs e)
		{
			FrontBack(sender, FrontBackCommand.Operation.Front);
		}

		/// <summary>
		/// Send the selected asset to the back (of the z-order).
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("F&ormat|Send to &back", Shortcut.CtrlShift4, false, -1, false, MenuActivationRequirement.SingleSelectedAsset)]
		private void FormatSendToBack(System.Object sender, System.EventArgs e)
		{
			FrontBack(sender, FrontBackCommand.Operation.Back);
		}

		private static void ForwardBackward(object sender, ForwardBackwardCommand.Operation op) 
		{
			Hashtable parameters = new Hashtable();
			parameters.Add("Operation", op); 
			ContextHandler.Instance.ActiveContext.CommandManager.Do(sender, typeof(Valbetro.Editor.Command.ForwardBackwardCommand), parameters); 
		}
		/// <summary>
		/// Moves the selected asset forward one slot in the z-order.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("F&ormat|Bring f&orward", Shortcut.CtrlShift2, false, -1, false, MenuActivationRequirement.SingleSelectedAsset)]
		private void BringForward(System.Object sender, System.EventArgs e)
		{
			ForwardBackward(sender, Valbetro.Editor.Command.ForwardBackwardCommand.Operation.BringForward);
		}

		/// <summary>
		/// Send the selected asset back one slot in the z-order.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("F&ormat|Send b&ackward", Shortcut.CtrlShift3, false, -1, false, MenuActivationRequirement.SingleSelectedAsset)]
		private void SendBackward(System.Object sender, System.EventArgs e)
		{
			ForwardBackward(sender, Valbetro.Editor.Command.ForwardBackwardCommand.Operation.SendBackward);
		}

		[BarItem("F&ormat|S&et build order", Shortcut.None, true, -1, false, MenuActivationRequirement.None, true)]
		private void FormatSetBuildOrder(System.Object sender, System.EventArgs e)
		{
		}

		private void SetBuildOrder(object sender, SetBuildOrderCommand.BuildOrderDirection direction)
		{
			Hashtable parameters = new Hashtable();
			parameters.Add("BuildOrderDirection", direction);
			// The slide view is refreshed after the command, so new build order numbers show at
			// once.
			ContextHandler.Instance.ActiveContext.CommandManager.Do(sender, typeof(Valbetro.Editor.Command.SetBuildOrderCommand), parameters, false); 
			((PresentationForm)this.ActiveMdiChild).SlideViewWidget.Refresh();
		}

		/// <summary>
		/// Assign build orders top to bottom.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("F&ormat|S&et build order|&Top to bottom", Shortcut.None, false, -1, false, MenuActivationRequirement.ActiveDocument)]
		private void FormatSetBuildOrderTopToBottom(System.Object sender, System.EventArgs e)
		{
			SetBuildOrder(sender, SetBuildOrderCommand.BuildOrderDirection.TopToBottom);
		}

		/// <summary>
		/// Assign build orders bottom to top.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("F&ormat|S&et build order|&Bottom to top", Shortcut.None, false, -1, false, MenuActivationRequirement.ActiveDocument)]
		private void FormatSetBuildOrderBottomToTop(System.Object sender, System.EventArgs e)
		{
			SetBuildOrder(sender, SetBuildOrderCommand.BuildOrderDirection.BottomToTop);
		}

		/// <summary>
		/// Assign build orders left to right.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("F&ormat|S&et build order|&Left to right", Shortcut.None, false, -1, false, MenuActivationRequirement.ActiveDocument)]
		private void FormatSetBuildOrderLeftToRight(System.Object sender, System.EventArgs e)
		{
			SetBuildOrder(sender, SetBuildOrderCommand.BuildOrderDirection.LeftToRight);
		}

		/// <summary>
		/// Assign build orders right to left.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("F&ormat|S&et build order|&Right to left", Shortcut.None, false, -1, false, MenuActivationRequirement.ActiveDocument)]
		private void FormatSetBuildOrderRightToLeft(System.Object sender, System.EventArgs e)
		{
			SetBuildOrder(sender, SetBuildOrderCommand.BuildOrderDirection.RightToLeft);
		}


		/// <summary>
		/// Groups objects into a single group.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("F&ormat|&Group assets", Shortcut.CtrlG, true, 32, true, MenuActivationRequirement.MultipleSelectedAssets)]
		private void FormatGroupAssets(System.Object sender, System.EventArgs e)
		{
			ContextHandler.Instance.ActiveContext.CommandManager.Do(sender, typeof(Valbetro.Editor.Command.GroupCommand), null);
		}
		
		/// <summary>
		/// Reverses the group command.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("F&ormat|&Ungroup assets", Shortcut.CtrlShiftG, false, 33, true, MenuActivationRequirement.SelectedGroup)]
		private void FormatUngroupAssets(System.Object sender, System.EventArgs e)
		{
			ContextHandler.Instance.ActiveContext.CommandManager.Do(sender, typeof(Valbetro.Editor.Command.UngroupCommand), null);
		}
		
		private static void AlignAssets(object sender, AlignAssetsCommand.AlignmentDirection direction)
		{
			Hashtable parameters = new Hashtable();
			parameters.Add("AlignmentDirection", direction);
			ContextHandler.Instance.ActiveContext.CommandManager.Do(sender, typeof(Valbetro.Editor.Command.AlignAssetsCommand), parameters); 
		}

		/// <summary>
		/// Aligns multiple assests against their left edge.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("F&ormat|A&lign assets|Align &left", Shortcut.None, false, 34, true, MenuActivationRequirement.MultipleSelectedAssets)]
		private void FormatAlignAssetsLeft(System.Object sender, System.EventArgs e)
		{
			AlignAssets(sender,Valbetro.Editor.Command.AlignAssetsCommand.AlignmentDirection.Left);
		}

		/// <summary>
		/// Aligns multiple assests against their right edge.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("F&ormat|A&lign assets|Align &right", Shortcut.None, false, 35, true, MenuActivationRequirement.MultipleSelectedAssets)]
		private void FormatAlignAssetsRight(System.Object sender, System.EventArgs e)
		{
			AlignAssets(sender,Valbetro.Editor.Command.AlignAssetsCommand.AlignmentDirection.Right);
		}
		
		/// <summary>
		/// Aligns multiple assests against their top edge.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("F&ormat|A&lign assets|Align &top", Shortcut.None, false, 36, true, MenuActivationRequirement.MultipleSelectedAssets)]
		private void FormatAlignAssetsTop(System.Object sender, System.EventArgs e)
		{
			AlignAssets(sender,Valbetro.Editor.Command.AlignAssetsCommand.AlignmentDirection.Top);
		}
		
		/// <summary>
		/// Aligns multiple assests against their bottom edge.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("F&ormat|A&lign assets|Align &bottom", Shortcut.None, false, 37, true, MenuActivationRequirement.MultipleSelectedAssets)]
		private void FormatAlignAssetsBottom(System.Object sender, System.EventArgs e)
		{
			AlignAssets(sender,Valbetro.Editor.Command.AlignAssetsCommand.AlignmentDirection.Bottom);
		}
		
		/// <summary>
		/// Applies a new template to the active presentation.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("F&ormat|Apply &template", Shortcut.None, false, -1, false, MenuActivationRequirement.ActiveDocument)]
		private void FormatApplyTemplate(System.Object sender, System.EventArgs e) 
		{
			// Get the template
			ApplyTemplateDialog td = new ApplyTemplateDialog();
			DialogResult dg = td.ShowDialog(this);
			if (dg == DialogResult.Cancel)
			{
				td.Dispose();
				return;
			}
			// Create a dialog
			Util.Command.ProgressDialog progDlg = new Util.Command.ProgressDialog("Progress", true, Util.Command.DisplayMode.FullProgress);
			
			// Do the command specifying dialog as arg
			Template template = td.SelectedTemplate;
			Hashtable parameters = new Hashtable();
			parameters["NewTemplate"] = template;
			// The progress dialog is given the running command so it can follow it. The
			// transaction is split into parts.
			progDlg.Command = ContextHandler.Instance.ActiveContext.CommandManager.Do(sender, typeof(ApplyTemplateCommand), parameters, true, Util.Command.TransactionOption.DecomposeTransaction);

			// Show the dialog
			progDlg.ShowDialog(this);
			progDlg.Dispose();

			td.Dispose();
		}
		
		/// <summary>
		/// Assigns the selected slide to be the slide master for the active presentation.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("F&ormat|Set as slide master", Shortcut.None, false, -1, false, MenuActivationRequirement.ActiveDocument)]
		private void FormatSetAsSlideMaster(System.Object sender, System.EventArgs e)
		{
			ContextHandler.Instance.ActiveContext.CommandManager.Do(sender, typeof(Valbetro.Editor.Command.SetAsSlideMasterCommand));
		}
		#endregion

		#region tools commands
		/// <summary>
		/// Deletes the slide master from the active presentation.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("&Tools|&Delete SlideMaster", Shortcut.None, false, -1, false, MenuActivationRequirement.ActiveDocument)]
		private void DeleteSlideMaster(System.Object sender, System.EventArgs e)
		{
			ContextHandler.Instance.ActiveContext.CommandManager.Do(sender, typeof(Valbetro.Editor.Command.DeleteSlideMaster),null,false);
		}

		/// <summary>
		/// Displays the link checker dialog.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("&Tools|&Link checker", Shortcut.None, false, -1, false, MenuActivationRequirement.ActiveDocument)]
		private void ToolsLinkChecker(System.Object sender, System.EventArgs e)
		{
			LinkCheckerDialog linkCheckerDialog = new LinkCheckerDialog();
			linkCheckerDialog.ShowDialog(this);
			linkCheckerDialog.Dispose();
		}

		/// <summary>
		/// Displays the options dialog.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("&Tools|&Options", Shortcut.None, true, -1, false, MenuActivationRequirement.ActiveDocument)]
		private void ToolsOptions(System.Object sender, System.EventArgs e)
		{
			OptionsDialog optionsDialog = new OptionsDialog(this._userSettings, this._gridInfo, this._guideInfo);
			optionsDialog.ShowDialog(this);
			optionsDialog.Dispose();
		}

		/// <summary>
		/// Message about how to use the color picker
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("&Tools|Color Picker Help", Shortcut.None, false, -1, false, MenuActivationRequirement.ActiveDocument)]
		private void ShowColorPicker(System.Object sender, System.EventArgs e)
		{
			GeneralMsg dlg = new GeneralMsg();
			dlg.Title = "Color Picker Help";
			dlg.Message = "Please use keyboard keys 'z' or '/' to pick a color from the slide";
			dlg.ShowDialog();
			dlg.Dispose();
		}

		[BarItem("&Tools|&Preview Slide in Presenter", Shortcut.None, true,-1, false, MenuActivationRequirement.ActiveDocument)]
		private void TestInPresenter(System.Object sender, System.EventArgs e)
		{
			ContextHandler.Instance.ActiveContext.CommandManager.Do(sender, typeof(Valbetro.Editor.Command.RunPresenter),null,false);
		}

		/// <summary>
		/// Diagnoses slide issues with the active presentation.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("&Tools|&Review Slide Issues", Shortcut.None, true,-1, false, MenuActivationRequirement.ActiveDocument)]
		private void FindSlideProblems(System.Object sender, System.EventArgs e)
		{
			ContextHandler.Instance.ActiveContext.CommandManager.Do(sender, typeof(Valbetro.Editor.Command.FindSlideProblems), null, false); 
			// Problems are found first, then displayed. The display command relies on the find
			// having run.
			ContextHandler.Instance.ActiveContext.CommandManager.Do(sender, typeof(Valbetro.Editor.Command.DisplaySlideErrors), null, false); 		}

		/// <summary>
		/// Lists the issues of every slide of the active presentation.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("&Tools|Review &Presentation Issues", Shortcut.None, false, -1, false, MenuActivationRequirement.ActiveDocument)]
		private void DisplayOpfErrors(System.Object sender, System.EventArgs e)
		{
			ContextHandler.Instance.ActiveContext.CommandManager.Do(sender, typeof(Valbetro.Editor.Command.DisplayOpfErrors), null, false);
		}

		/// <summary>
		/// Moves the files of the media folder that the presentation does not use into its Unused folder.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("&Tools|Move &Unused Files", Shortcut.None, true, -1, false, MenuActivationRequirement.ActiveDocument)]
		private void MoveUnusedFiles(System.Object sender, System.EventArgs e)
		{
			ContextHandler.Instance.ActiveContext.CommandManager.Do(sender, typeof(Valbetro.Editor.Command.MoveUnusedFilesCommand), null);
		}
		
		/// <summary>
		/// Resets window views.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("&Tools|Reset &Windows")]
		private void ResetWindows(System.Object sender, System.EventArgs e)
		{
			// Every panel except the database grid is turned back into a tabbed document window.
			this._dockingManager.SetAsMDIChild(this._layersWidget, true);
			this._dockingManager.SetAsMDIChild(this._propertyGridWidget, true);
			this._dockingManager.SetAsMDIChild(this._slideHierarchyWidget, true);
			this._dockingManager.SetAsMDIChild(this._slideLibraryWidget, true);
			this._dockingManager.SetAsMDIChild(this._speakerNotesWidget, true);
			this.Refresh();
		}

		private void windowBarItem_Popup(object sender, System.EventArgs e) 
		{
			ParentBarItem windowBarItem = (ParentBarItem) sender;

			ArrayList contexts = ContextHandler.Instance.Contexts;
			foreach (BarItem item in windowBarItem.Items) 
			{ 
				// Previous entries are unregistered from the bar manager before being rebuilt, as
				// with the recent files menu.
				this._mainFrameBarManager.Items.Remove(item);
			}
			windowBarItem.Items.Clear();
			//
			// Create one bar item per MDI child window in the editor.
			//
			if (contexts.Count > 0) 
			{
				int i = 0;
				foreach(Context mdiChild in contexts) 
				{
					// Window menu entries are numbered from 0, in ContextHandler order.
					BarItem win = new BarItem("&" + i + ": " +  mdiChild.Presentation.Filename); 
					win.Click += new EventHandler(this.SetActive);
					win.Tag = mdiChild;
					i++;
					if (mdiChild == ContextHandler.Instance.ActiveContext)
						win.Checked = true; 
					else
						win.Checked = false;
					this._mainFrameBarManager.Items.Add(win); 
					windowBarItem.Items.Add(win);
				}
			}
			else 
			{
				BarItem noWin = new BarItem("No windows");
				noWin.Enabled = false; 
				this._mainFrameBarManager.Items.Add(noWin); 
				windowBarItem.Items.Add(noWin);
			}
		}

		private void SetActive(object sender, System.EventArgs e) 
		{
			BarItem item = (BarItem) sender;
			Context mdiChild = (Context) item.Tag;
			ContextHandler.Instance.SetActive(this, mdiChild); 
		}
		#endregion

		#region Help
        /// <summary>
        /// Views the Valbetro Editor help.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The arguments.</param>
        [BarItem("&Help|Valbetro Editor help", Shortcut.F1, false, 18, true, MenuActivationRequirement.None)]
        private void ValbetroHelp(System.Object sender, System.EventArgs e)
        {
            System.Windows.Forms.Help.ShowHelp(this, this._helpProvider.HelpNamespace);
        }
		/// <summary>
		/// Queries the authentication status and gets a passcode for activation if needed.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("&Help|Activation", Shortcut.None,true)]
		private void Activation(System.Object sender, System.EventArgs e)
		{
			if (Valbetro.Licensing.LicenseValidation.PromptForActivation())
			{
				MessageBox.Show("Congratulations, you are successfully authenticated", "Authentication");
			}
		}

		/// <summary>
		/// Displays the about dialog.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The arguments.</param>
		[BarItem("&Help|About Valbetro Editor", Shortcut.None, true, 19)]
		private void HelpAbout(System.Object sender, System.EventArgs e)
		{
			AboutValbetro about = new AboutValbetro();
			about.ShowDialog();
			about.Dispose();
		}
		#endregion

		#region synchronization logic for up and download
		private void _updateFromServer(object sender)
		{
			Valbetro.Synchronization.RepositoryInfo repInfo = this._queryForRepositoryInfo(false);
			if(repInfo == null) 
				return;
			string filePath = ContextHandler.Instance.ActiveContext.Presentation.Filename;
			this.ClosePresentation();
			try 
			{
				// When no presentation remains open, ActiveContext is null here and the access
				// throws. The empty catch lets the sync go ahead. If the same presentation is still
				// active, the close did not happen and the sync is skipped without reopening.
				if 
					(ContextHandler.Instance.ActiveContext.Presentation.Filename == filePath)
						return;
			}
			catch {}
			try 
			{
				Valbetro.Synchronization.FileSynch synch = new Valbetro.Synchronization.FileSynch(this);
				synch.DoSynch(this, Valbetro.Synchronization.FileSynch.SynchType.Download, repInfo, new Valbetro.Synchronization.Credentials(repInfo.Username, repInfo.Password));
			}
			finally
			{
				// The file is reopened whether the sync succeeds or throws, so the user gets the
				// presentation back either way.
				this.OpenPresentation(sender, filePath); 
			}
		}
		private void _postToServer(object sender)
		{
			Valbetro.Synchronization.RepositoryInfo repInfo = this._queryForRepositoryInfo(false);
			if(repInfo == null) 
				return;
			string filePath = ContextHandler.Instance.ActiveContext.Presentation.Filename;
			this.ClosePresentation();
			try 
			{
				if 
					(ContextHandler.Instance.ActiveContext.Presentation.Filename == filePath)
						return;
			}
			catch {}
			try 
			{
				Valbetro.Synchronization.FileSynch synch = new Valbetro.Synchronization.FileSynch(this);
				synch.DoSynch(this, Valbetro.Synchronization.FileSynch.SynchType.Upload,  repInfo, new Valbetro.Synchronization.Credentials(repInfo.Username, repInfo.Password));
			}
			finally
			{
				// Same as the download path: the presentation is reopened even when the upload
				// fails.
				this.OpenPresentation(sender, filePath); 
			}
		}

		private Valbetro.Synchronization.RepositoryInfo _queryForRepositoryInfo(bool alwaysAsk)
		{
			Valbetro.Synchronization.RepositoryInfo repInfo = null;
			Valbetro.Model.Presentation pres = ContextHandler.Instance.ActiveContext.Presentation;
			string server = pres.SynchURL;
			string username = pres.SynchUsername;
			string password = pres.SynchPassword;
			string directory = pres.AppPath;
			// The dialog is shown when any stored setting is missing, or when asked for. Otherwise
			// stored values are used without asking.
			if(server == null || directory == null || username == null || alwaysAsk)
			{
				Valbetro.Synchronization.RepositoryInfoDlg dlg = new Valbetro.Synchronization.RepositoryInfoDlg(server, username, password);
				if(dlg.ShowDialog(this) == DialogResult.Cancel)
				{
					dlg.Dispose();
					return null;
				}
				repInfo = new Valbetro.Synchronization.RepositoryInfo(dlg.Server,dlg.Username,dlg.Password,directory);
				// Only non-empty entries overwrite what the presentation stores. Blanking a field
				// in the dialog keeps the old value.
				if(repInfo.Server.Length > 0)
					ContextHandler.Instance.ActiveContext.Presentation.SynchURL = repInfo.Server;
				if(repInfo.Username.Length > 0)
					ContextHandler.Instance.ActiveContext.Presentation.SynchUsername = repInfo.Username;
				if(repInfo.Password.Length > 0)
					ContextHandler.Instance.ActiveContext.Presentation.SynchPassword = repInfo.Password;
				dlg.Dispose();
			}
			else 
				repInfo = new Valbetro.Synchronization.RepositoryInfo(server, username, password,directory);
			return repInfo;
		}
		#endregion

		#region toolbar events
		private void _toolBar_ButtonClick(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Toolbar clicks use the same dispatch as menu items, through the member stored in
			// each button's Tag.
			this.ExecuteCommand(sender, e);
		}
		#endregion

		#region user interface logic
		private void TabbedEditor_Layout(object sender, LayoutEventArgs e)
		{
			this._toolBar.PerformLayout();
			if (this._assetsGridWidget.Visible)
			{
				this._assetsGridWidget.RedoLayout();
			}
		}
		private void _dockingManager_DockVisibilityChanged(object sender, Syncfusion.Windows.Forms.Tools.DockVisibilityChangedEventArgs arg)
		{
			// When the user closes the grid through its dock frame, the rest of the interface is
			// re-enabled as well.
			if (arg.Control == this._assetsGridWidget && !_assetsGridWidget.Visible)
			{
				HideAssetsGrid();
			}
		}
		private void _showAssetsGrid()
		{
			this._dockingManager.SetDockVisibility(this._assetsGridWidget, true);
			this._assetsGridWidget.Enabled = true;
			this._assetsGridWidget.Visible = true;
			FocusWidget(this._assetsGridWidget);
			EnableUIElements(false);
			if ((this.ActiveMdiChild != null) && (((PresentationForm)this.ActiveMdiChild).SlideViewWidget != null))
			{
				((PresentationForm)this.ActiveMdiChild).SlideViewWidget.Enabled = false;
			}
			// The slide library is re-enabled after EnableUIElements(false), so it stays usable
			// beside the database grid.
			this._slideLibraryWidget.Enabled = true; 
			this._slideLibraryWidget.Refresh();
			// The database grid can only float; it cannot be docked.
			_dockingManager.SetFloatOnly(this._assetsGridWidget,true);
			this._assetsGridWidget.BindData();
			this._assetsGridWidget.RedoLayout();
		}
		internal void HideAssetsGrid()
		{
			this._assetsGridWidget.Enabled = false;
			this._assetsGridWidget.Visible = false;
			this._dockingManager.SetDockVisibility(this._assetsGridWidget, false); 
			if (this.ActiveMdiChild != null)
			{
				PresentationForm form = this.ActiveMdiChild as PresentationForm;
				if (form != null)
				{
					form.SlideViewWidget.Enabled = true;
				}
			}
			EnableUIElements(true);
		}
		private void TabbedEditor_MdiChildActivate(object sender, System.EventArgs e) 
		{
			if (this.ActiveMdiChild != null) 
			{
				if ((this.ActiveMdiChild as PresentationForm) != null)
				{
					ContextHandler.Instance.SetActive(this, ((PresentationForm)this.ActiveMdiChild).Context);
				}
			}
		}
		private void ActiveContextChanged(object sender, ActiveChangedEventArgs e) 
		{
			if (e.Context != null) 
			{
				this.Text = "Valbetro Editor: " + e.Context.Presentation.Filename;
				foreach(object mdiChild in this._tabbedMdiManager.MdiChildren) 
				{
					PresentationForm form = mdiChild as PresentationForm;
					// Only a form that is not already active is activated. This avoids another
					// MdiChildActivate, and so another SetActive, for the current form.
					if((form != null) && (form.Context == e.Context) && form != this.ActiveMdiChild)
					{
						this.ActivateMdiChild(form); 
					}
				}
				this.EnableUIElements(true);
			}
			else 
			{ 
				this.Text = "Valbetro Editor"; 
				this.EnableUIElements(false); 
			}
		}
		public void RefreshPresentation(string name) 
		{
			// The slide position is captured before closing and applied after reopening. This
			// assumes the reopened presentation still has at least that many slides.
			int index = ContextHandler.Instance.ActiveContext.Presentation.Slides.IndexOf(ContextHandler.Instance.ActiveContext.Selection.Slide);
			ClosePresentation();
			OpenPresentation(this, name);
			ContextHandler.Instance.ActiveContext.Selection.Select(this, ContextHandler.Instance.ActiveContext.Presentation.Slides[index]); 
		}
		#endregion

		#region statics
		/// <summary>
		/// A statically available const to use for those compares which must use the USA
		/// </summary>
		protected static CultureInfo UsaCultureInfo = new CultureInfo("en-US", false);
		#endregion
	}
}
