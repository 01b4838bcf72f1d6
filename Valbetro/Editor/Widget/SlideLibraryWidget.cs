/*
 * Shows the active presentation's slides in a list that switches between a name view and a
 * thumbnail view, and keeps that list in step with the model. When a context is selected, each
 * slide gets a ListViewItem tagged with the slide. The item is recorded in a slide-to-item table
 * and registered with a thumbnail updater that calls back into _generateThumbnail. Later added,
 * removed and changed notifications find items through that table. Selection runs both ways:
 * picking an item selects its slide in the context, and a selection change in the context
 * reselects the matching item.
 */
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Collections;
using System;
using System.Collections.Generic;

using Valbetro.Controls;

using global::Util;
using global::Util.Windows.Forms;
using global::Veldetix.Util.Windows.Forms;

using global::Valbetro.Model;
using global::Valbetro.Editor;
using global::Valbetro.Editor.Command;

using global::Syncfusion.Windows.Forms.Grid;

namespace Valbetro.Editor.Widget
{
	public sealed class SlideLibraryWidget : BaseWidget
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
        private ListView _listView;
        private System.Windows.Forms.ColumnHeader NameColumn;
        private ComboBox _viewsComboBox;

        /// <summary>
        /// Set while an item label is being edited; every Can* handler returns false while it is
        /// set, so the editor's cut, copy, paste and delete are disabled during a rename.
        /// </summary>
        bool _isEditingLabel = false;

        // Maps data sources to ListViewItems
        private System.Collections.Hashtable _slidesToListViewItems;

        /// <summary>
        /// Created anew in OnContextSelected and disposed in OnContextDeselected and Dispose; it is
        /// null when no context is selected, which the combo box handler checks for.
        /// </summary>
        private ListViewThumbnailUpdater _thumbnailUpdater;
        /// <summary>
        /// Lets _updateItemColor marshal the ForeColor change through Control.Invoke onto the
        /// control's thread.
        /// </summary>
        private delegate void _updateItemColorDelegate(ListViewItem lvi, Color foreColor);

        private ContextMenu _contextMenu;

        /// <summary>
        /// Changed only by the ViewStyle setter, after it has moved the combo box.
        /// </summary>
        private SlideLibraryViewStyle _viewStyle = SlideLibraryViewStyle.List;
        
        public SlideLibraryWidget()
        {

            this.InitializeComponent();
        }

        /// <summary>
        /// The field is cleared after disposal so that OnContextDeselected and the combo box
        /// handler see null.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_thumbnailUpdater != null)
                {
                    _thumbnailUpdater.Dispose();
                    _thumbnailUpdater = null;
                }
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
			this._listView = new System.Windows.Forms.ListView();
			this.NameColumn = new System.Windows.Forms.ColumnHeader();
			this._contextMenu = new System.Windows.Forms.ContextMenu();
			this._viewsComboBox = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// _listView
			// 
			this._listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						 this.NameColumn});
			this._listView.ContextMenu = this._contextMenu;
			this._listView.Dock = System.Windows.Forms.DockStyle.Fill;
			this._listView.FullRowSelect = true;
			this._listView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this._listView.HideSelection = false;
			this._listView.LabelEdit = true;
			this._listView.Location = new System.Drawing.Point(0, 21);
			this._listView.MultiSelect = false;
			this._listView.Name = "_listView";
			this._listView.Size = new System.Drawing.Size(248, 215);
			this._listView.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this._listView.TabIndex = 0;
			this._listView.View = System.Windows.Forms.View.Details;
			this._listView.SizeChanged += new System.EventHandler(this._listView_SizeChanged);
			this._listView.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this._listView_AfterLabelEdit);
			this._listView.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this._listView_ItemDrag);
			this._listView.BeforeLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this._listView_BeforeLabelEdit);
			this._listView.SelectedIndexChanged += new System.EventHandler(this._listView_SelectedIndexChanged);
			// 
			// NameColumn
			// 
			this.NameColumn.Text = "Name";
			this.NameColumn.Width = 100;
			// 
			// _contextMenu
			// 
			this._contextMenu.Popup += new System.EventHandler(this._contextMenu_Popup);
			// 
			// _viewsComboBox
			// 
			this._viewsComboBox.Dock = System.Windows.Forms.DockStyle.Top;
			this._viewsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._viewsComboBox.Items.AddRange(new object[] {
																"Slide Names",
																"Thumbnails"});
			this._viewsComboBox.Location = new System.Drawing.Point(0, 0);
			this._viewsComboBox.Name = "_viewsComboBox";
			this._viewsComboBox.Size = new System.Drawing.Size(248, 21);
			this._viewsComboBox.TabIndex = 1;
			this._viewsComboBox.SelectedIndexChanged += new System.EventHandler(this._viewsComboBox_SelectedIndexChanged);
			// 
			// SlideLibraryWidget
			// 
			this.Controls.Add(this._listView);
			this.Controls.Add(this._viewsComboBox);
			this.Name = "SlideLibraryWidget";
			this.Size = new System.Drawing.Size(248, 236);
			this.Load += new System.EventHandler(this.SlideLibraryWidget_Load);
			this.ResumeLayout(false);

		}

        override protected void OnContextSelected()
        {
            // Thumbnails are one sixth of the screen size in each direction; an 800 by 600 screen
            // gives 133 by 100, with integer division dropping the remainder.
            Presentation presentation = ActiveContext.Presentation;
            
            // Determine an appropriate image size for the 
            // ListViewThumbnailUpdater.
            Size thumbnailSize = new Size(
                presentation.ScreenWidth / 6,
                presentation.ScreenHeight / 6); 

            // The table is rebuilt for each context, so the slide handlers only find this
            // presentation's items.
            _slidesToListViewItems = new Hashtable();

            // Create and configure the ListViewThumbnailUpdater.
            _thumbnailUpdater = new ListViewThumbnailUpdater(
                _listView, thumbnailSize,
                new ListViewThumbnailUpdater.GenerateThumbnailDelegate(
                _generateThumbnail));

            // Add all the slides in the presentation to the ListView
            // control.
            foreach (Slide slide in presentation.Slides)
            {
                // Tag holds the slide itself, and the selection, drag and rename handlers cast it
                // back.
                ListViewItem lvi = new ListViewItem(slide.Name);
				lvi.UseItemStyleForSubItems = false;
                lvi.Tag = slide;
                _listView.Items.Add(lvi);
                // The item must be in the table before _updateItemColor runs, because that method
                // looks it up and does nothing if it is missing.
                _slidesToListViewItems[slide] = lvi;
                _updateItemColor(slide);
                // Add the slide to the ListViewThumbnailUpdater.
                _thumbnailUpdater.AddThumbnailSource(slide, lvi);
            }

            // Updating starts only after every slide has been registered.
            _thumbnailUpdater.StartUpdating();

            // Select the previously selected slide.
            if (ActiveContext.Selection.Slide != null)
            {
                // The previous selection is matched by name, not by reference. If no item has that
                // name, selectedIndex stays -1 and the indexer below throws.
                int selectedIndex = -1;
                // The loop doesn't stop at the first match, so when several items share the name
                // the last one wins.
                foreach (ListViewItem item in _listView.Items)
                {
                    if (item.Text == ActiveContext.Selection.Slide.Name)
                        selectedIndex = item.Index;
                }

                foreach (ListViewItem item in _listView.SelectedItems)
                {
                    item.Selected = false;
                }

                _listView.Items[selectedIndex].Selected = true;
            }
        }

        /// <summary>
        /// The slide-to-item table is left as is here; the next OnContextSelected replaces it.
        /// </summary>
        override protected void OnContextDeselected()
        {
            if (_thumbnailUpdater != null)
                _thumbnailUpdater.Dispose();
            _thumbnailUpdater = null;

            _listView.Items.Clear();
        }

        /// <summary>
        /// With onlyFromHierarchy_ the slide only changed its tree position and keeps its item, so
        /// just its colour is refreshed. Otherwise it gets an item, a table entry and thumbnail
        /// registration, as in OnContextSelected.
        /// </summary>
        override protected void OnSlideAdded(Slide slide_, bool onlyFromHierarchy_)
        {
            if (onlyFromHierarchy_)
            {
                _updateItemColor(slide_);
                return;
            }
            ListViewItem lvi = new ListViewItem(slide_.Name);
            lvi.UseItemStyleForSubItems = false;
            lvi.Tag = slide_;
            _listView.Items.Add(lvi);
            _slidesToListViewItems[slide_] = lvi;
            _updateItemColor(slide_);
            
            _thumbnailUpdater.AddThumbnailSource(slide_, lvi);
        }

        /// <summary>
        /// Hierarchy-only removals keep the item and just recolour it, since a slide that leaves
        /// the tree turns blue. Full removals unregister the thumbnail source, then drop the item
        /// and the table entry.
        /// </summary>
        override protected void OnSlideRemoved(Slide slide_, bool onlyFromHierarchy_)
        {
            if (onlyFromHierarchy_)
            {
                _updateItemColor(slide_);
                return;
            }
            _thumbnailUpdater.RemoveThumbnailSource(slide_);
            _listView.Items.Remove((ListViewItem)_slidesToListViewItems[slide_]);
            _slidesToListViewItems.Remove(slide_);
        }

        /// <summary>
        /// Only a rename touches the item text; every change type recolours the item and asks for a
        /// new thumbnail.
        /// </summary>
        override protected void OnSlideChanged(Slide slide_, AssetCollection assets_, 
            LayerCollection layers_, SlideChangeType type_, Rectangle invalidArea_)
        {
            if (type_.Equals(SlideChangeType.Renamed))
            {
                ListViewItem lvi = (ListViewItem)_slidesToListViewItems[slide_];
                if (lvi != null)
                    lvi.Text = slide_.Name;
            }
            _updateItemColor(slide_);
            _thumbnailUpdater.UpdateThumbnail(slide_);
        }

		/// <summary>
		/// Reapplies the selection highlight from the context's selected slide; the base Refresh is
		/// not called.
		/// </summary>
		public override void Refresh()
		{
			this.OnSelectionChanged(SelectionChangeTypes.Slide);
		}

		/// <summary>
		/// Items are matched by slide reference through Tag; if the selected slide has no item, the
		/// list ends with nothing selected.
		/// </summary>
		override protected void OnSelectionChanged(SelectionChangeTypes type_)
		{
			// type_ is a flag set, and only changes that include the Slide flag are handled.
			if ((SelectionChangeTypes.Slide & type_) == SelectionChangeTypes.Slide)
			{
				foreach (ListViewItem item in _listView.Items)
				{
					item.Selected = false;
				}
			
				foreach (ListViewItem item in _listView.Items)
				{
					if (ActiveContext.Selection.Slide == (Slide)item.Tag)
					{
						item.Selected = true;
						break;
					}
				}
			}
		}

        /// <summary>
        /// A slide shows in blue when it has no tree parent and isn't one of the presentation's
        /// root nodes, meaning it sits outside the hierarchy; all other slides show in black.
        /// </summary>
        private void _updateItemColor(Slide slide_)
        {
            Color newForeColor;
            if (slide_.TreeParent == null && !slide_.Presentation.RootNodes.Contains(slide_))
                newForeColor = Color.Blue;
            else
                newForeColor = Color.Black;

            // Slides without an item are skipped. Invoke blocks until the control's thread has
            // applied the colour.
            ListViewItem lvi = (ListViewItem)_slidesToListViewItems[slide_];
            if (lvi != null)
                Invoke(new _updateItemColorDelegate(_doUpdateItemColor), new object[] {lvi, newForeColor});
        }

        private void _doUpdateItemColor(ListViewItem lvi, Color foreColor)
        {
            lvi.ForeColor = foreColor;
        }

        /// <summary>
        /// Returns null while the combo box is on Slide Names, so nothing is drawn in name view.
        /// </summary>
        private Image _generateThumbnail(object thumbnailSource_, Size thumbnailSize_)
        {   
            if (_viewsComboBox.SelectedIndex == 0)
            {
                return null;
            }

            // Create a new Image object to hold the slide and all its 
            // assets.           
            Slide slide = (Slide)thumbnailSource_;
            // Renders at full screen size first and scales down to thumbnailSize_ at the end.
            Presentation presentation = ContextHandler.Instance.ActiveContext.Presentation;
            
            Bitmap bitmap = new Bitmap(
                presentation.ScreenWidth,
                presentation.ScreenHeight); 

            using(Graphics g = Graphics.FromImage(bitmap))
            {
                Rectangle drawArea = new Rectangle(
                    0, 0, 
                    presentation.ScreenWidth,
                    presentation.ScreenHeight);
                
				// The black fill shows wherever the background and assets leave gaps, including
				// when there is no background.
				SolidBrush brush = new SolidBrush(Color.Black);
				g.FillRectangle(brush, drawArea);
				brush.Dispose();

                // Draw the slide background. If the asset() to be drawn has
                // a null file system handle, it means that it was not yet 
                // saved. Just draw no background for the slide.
                try
                {
                    // Any failure while loading the background is written to standard error, and
                    // the thumbnail still gets its assets and border.
                    Asset background = slide.Background;
                    if (background != null && background.FileName != null && background.File.FullName != null)
                        using (Image backgroundImage = Image.FromFile(background.File.FullName))
                            g.DrawImage(backgroundImage, drawArea);
                }
                catch(Exception e)
                {
                    Console.Error.WriteLine("_generateThumbnail::{0}", e.Message);
                }
                
                // Draw the assets.
                foreach(Asset asset in slide.Assets.Sort())
                {
                    // Assets are painted in the order Sort returns, so later ones draw over
                    // earlier ones.
                    AssetDisplayAdapter.For(asset).Paint(g, false);
                }

                // Draw a border.
                using(Pen pen = new Pen(this.ForeColor))
                {
                    g.DrawRectangle(pen, drawArea);
                }
            }

            // Return a new Image object that is a resized version of the 
            // original, full size image.
            Bitmap thumbnail = new Bitmap(bitmap, thumbnailSize_);
            // The full-size bitmap is needed only as the source for scaling, and it is disposed
            // once the smaller copy exists.
            bitmap.Dispose();
            return thumbnail;
        }

        /// <summary>
        /// Keeps the single column as wide as the client area, in place of the designer's 100
        /// pixels.
        /// </summary>
        private void _listView_SizeChanged(object sender, System.EventArgs e)
        {
            // Resize the ListView's column to fill its client area.
            _listView.Columns[0].Width = _listView.ClientSize.Width;
        }

        private void SlideLibraryWidget_Load(object sender, System.EventArgs e)
        {
            // Starting on index 0 puts the list in Details view and makes _generateThumbnail
            // return null until Thumbnails is chosen.
            _viewsComboBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Each Can* handler decides whether the matching edit action is enabled for this widget.
        /// </summary>
        public override void HookEvents(TabbedEditor parent_)
        {
            parent_.CanEditCut += new CanEventHandler(this.CanCut);
            parent_.EditCut += new EventHandler(this.Cut);
            parent_.CanEditCopy += new CanEventHandler(this.CanCopy);
            parent_.EditCopy += new EventHandler(this.Copy);
            parent_.CanEditPaste += new CanEventHandler(this.CanPaste);
            parent_.EditPaste += new EventHandler(this.Paste);
            parent_.CanEditDelete += new CanEventHandler(this.CanDelete);
            parent_.EditDelete += new EventHandler(this.Delete);
        }

        private bool CanCopy(object sender, EventArgs args)
        {
            if (_isEditingLabel)
                return false;
            if (ActiveContext == null)
                return false;
            return (ActiveContext.Selection.Slide != null);
        }

        private void Copy(object sender, EventArgs args)
        {
            // The Slide object itself goes on the clipboard, and CanPaste looks for that type.
            Clipboard.SetDataObject(ActiveContext.Selection.Slide);
        }

        private bool CanDelete(object sender, EventArgs args)
        {
            if (_isEditingLabel)
                return false;

            if (ActiveContext == null)
                return false;
            return (ActiveContext.Selection.Slide != null);
        }

        private void Delete(object sender, EventArgs args)
        {
            ActiveContext.CommandManager.Do(sender, typeof(DeleteSlideCommand), null);
        }

        private bool CanCut(object sender, EventArgs args)
        {
            if (_isEditingLabel)
                return false;

            if (ActiveContext == null)
                return false;
            // Cut is allowed only when both copy and delete are allowed.
            return (CanCopy(sender, args) && CanDelete(sender, args));
        }

        private void Cut(object sender, EventArgs args)
        {
            // Copy runs before Delete, so the slide is on the clipboard before the command removes
            // it.
            Copy(sender, args);
            Delete(sender, args);
        }

        private bool CanPaste(object sender, EventArgs args)
        {
            if (_isEditingLabel)
                return false;
            if (ActiveContext == null)
                return false;
            // Paste is allowed whenever a Slide is on the clipboard and a context is active.
            return Clipboard.GetDataPresent(typeof(Slide));
        }

        private void Paste(object sender, EventArgs args)
        {
            // The slide duplicated is the one on the clipboard.
            ActiveContext.Selection.Select(sender, (Slide)Clipboard.GetData());
            // The clipboard slide is selected first, so the duplicate command runs with it as the
            // current selection.
            ActiveContext.CommandManager.Do(sender, typeof(InsertDuplicateSlideCommand), null);
        }

        private void _listView_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Returns early when the selection is empty, which also happens briefly while another
            // item is being selected.
            if (_listView.SelectedIndices.Count < 1)
                return;

            Slide selectedSlide = (Slide)_listView.SelectedItems[0].Tag;
            // Select is called only when the slide differs, so the OnSelectionChanged that comes
            // back from the context doesn't start another round.
            if (ActiveContext.Selection.Slide != selectedSlide)
                ActiveContext.Selection.Select(sender, selectedSlide);
        }

        private void _viewsComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Index 0 is Slide Names in Details view, and index 1 is Thumbnails in LargeIcon view.
            // StartUpdating is called again on switching to thumbnails, because _generateThumbnail
            // returned null while index 0 was selected.
            switch(_viewsComboBox.SelectedIndex)
            {
                case 0:
                    _listView.View = View.Details;
                    break;
                case 1:
                    _listView.View = View.LargeIcon;
                    if (_thumbnailUpdater != null)
                        _thumbnailUpdater.StartUpdating();
                    break;
            }
        }

        private void _listView_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
        {
            ListViewItem item = (ListViewItem)e.Item;
            // Dragging an unselected item selects its slide first, so the data dragged as Copy is
            // always the dragged item's slide.
            if (ActiveContext.Selection.Slide != (Slide)item.Tag)
                ActiveContext.Selection.Select(sender, (Slide)item.Tag);
            DoDragDrop(ActiveContext.Selection.Slide, DragDropEffects.Copy);
        }

        private void _listView_BeforeLabelEdit(object sender, LabelEditEventArgs e)
        {
            _isEditingLabel = true;
            // The name checked is the context's selected slide, not e.Item. The four fixed names
            // can't be renamed, and the flag is cleared on cancel because the edit never starts.
            string orgName = ActiveContext.Selection.Slide.Name;
            if (orgName == "Control Panel" || orgName == "Title Page" || 
                orgName == "Exit Page" || orgName == "Main Menu")
            {
                MessageBox.Show(this,
                                string.Format("Slide Name '{0}' is a require slide name", orgName),
                                "Renaming Slide Name");
                e.CancelEdit = true;
                _isEditingLabel = false;
                return;
            }


        }

        private void _listView_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            _isEditingLabel = false;

            // A null Label means the edit was cancelled or left unchanged; an empty one is
            // rejected too.
            if (e.Label != null && e.Label.Length > 0)
            {
                // The new name must not match any slide in the presentation. The rename goes
                // through ModifyObjectPropertyCommand with Target, PropertyName and PropertyValue
                // settings, not by setting Slide.Name directly.
                if (ActiveContext.Presentation.Slides.FindByName(e.Label) == null)
                {
                    // Create a new context on the stack that has 
                    // the change name.
                    string newName = e.Label;
                    Slide target = _listView.Items[e.Item].Tag as Slide;
                    // Save the state on the stack.
                    Hashtable settings = new Hashtable();

                    settings.Add("Target", target);
                    settings.Add("PropertyName", "Name");
                    settings.Add("PropertyValue", newName);
                    ContextHandler.Instance.ActiveContext.CommandManager.Do(sender, typeof(ModifyObjectPropertyCommand), settings);
                }
                else
                {
                    MessageBox.Show(this,
                                    string.Format("Slide Name '{0}' already exists in the presentation", e.Label),
                                    "Renaming Slide Name");
                    e.CancelEdit = true;
                    return;
                }
            }
            else
            {
                // cancel the edit since name is invalid.
                e.CancelEdit = true;
            }
            return;
        }

        private void _contextMenu_Popup(object sender, System.EventArgs e)
        {
            // The menu is rebuilt at every popup while an item is selected; with nothing selected,
            // the previous items are left in place.
            if (_listView.SelectedItems.Count > 0)
            {
                _contextMenu.MenuItems.Clear();
                System.Windows.Forms.MenuItem itemDelete = new MenuItem("Delete", new EventHandler(this._onContextDelete));
                _contextMenu.MenuItems.Add(0, itemDelete);
                System.Windows.Forms.MenuItem assetsAsGrid = new MenuItem("View Assets as Grid", new EventHandler(this._onContextViewAssetsAsGrid));
                // Both items are inserted at index 0, so View Assets as Grid ends up above Delete.
                _contextMenu.MenuItems.Add(0, assetsAsGrid);
            }
        }

        private void _onContextDelete(object sender, System.EventArgs e)
        {
            // Unlike Delete from the editor's events, this passes a fourth argument of false to
            // Do.
            ContextHandler.Instance.ActiveContext.CommandManager.Do(sender, typeof(DeleteSlideCommand), null, false);
        }

        private void _onContextViewAssetsAsGrid(object sender, System.EventArgs e)
        {
            ContextHandler.Instance.ActiveContext.CommandManager.Do(sender, typeof(ViewAssetsAsGridCommand), null, false);
        }

        public SlideLibraryViewStyle ViewStyle
        {
            get { return _viewStyle; }
            set
            {
                // Setting the current style does nothing. Otherwise the combo box is moved, and
                // its handler switches the list view. The field is updated only for a valid style.
                if (value == _viewStyle)
                    return;
                switch(value)
                {
                    case SlideLibraryViewStyle.List:
                        _viewsComboBox.SelectedIndex = 0;
                        break;
                    case SlideLibraryViewStyle.Thumbnails:
                        _viewsComboBox.SelectedIndex = 1;
                        break;
                    default:
                        throw new ArgumentException(value.ToString() + " is not a valid View Style for the Slide Library", "ViewStyle");
                }
                _viewStyle = value;
            }
        }
    }
}
