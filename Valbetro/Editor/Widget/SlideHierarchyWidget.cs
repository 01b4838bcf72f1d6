/*
 * Mirrors the presentation's slide hierarchy in a tree view whose nodes each hold their Slide in
 * Tag, and keeps the tree's selection and the context's selected slide in step in both directions.
 * Context events build, insert, rename and remove nodes. Toolbar buttons, drag and drop, and the
 * edit menu's cut, copy, paste and delete become commands run through the context's command
 * manager, mostly ReorderHierarchyCommand with a NewParent and optionally a NewChildNumber. After
 * each selection change, _resynchToolbarButtons works out which moves apply to the selected
 * slide's position among its siblings. Node lookups walk the whole tree recursively, so finding a
 * node takes time in proportion to the number of nodes.
 */
using System;
using System.Drawing;
using System.Data;
using System.Collections;
using System.Windows.Forms;
using Valbetro.Model;
using Valbetro.Editor.Command;

namespace Valbetro.Editor.Widget
{
   /// <summary>
   /// a tree view showing the hierarchical structure of the open slide solution
   /// </summary>
   public sealed class SlideHierarchyWidget : BaseWidget
   {
      /// <summary>
      /// Each node's Tag holds its Slide, and every lookup and selection handler depends on that.
      /// </summary>
      private TreeView _treeView;
      private ToolBar _toolBar;
      /// <summary>
      /// All five buttons start disabled and are enabled only by _resynchToolbarButtons.
      /// </summary>
      private ToolBarButton _promoteButton;
      private ToolBarButton _demoteButton;
      private ToolBarButton _moveUpButton;
      private ToolBarButton _moveDownButton;
      private ToolBarButton _removeButton;
      /// <summary>
      /// Images 0 to 4 belong to promote, demote, move up, move down and remove, in that order.
      /// </summary>
      private ImageList imageList1;

      /// <summary>
      /// default ctor
      /// </summary>
      public SlideHierarchyWidget()
      {
         InitializeComponent();
      }

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose( bool disposing )
      {
         if( disposing && ( components != null ) )
         {
            components.Dispose();
         }

         base.Dispose( disposing );
      }

      private System.ComponentModel.IContainer components = null;

      #region Designer generated code

      #region InitializeComponent
      private void InitializeComponent()
      {
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SlideHierarchyWidget));
			this._treeView = new System.Windows.Forms.TreeView();
			this._toolBar = new System.Windows.Forms.ToolBar();
			this._promoteButton = new System.Windows.Forms.ToolBarButton();
			this._demoteButton = new System.Windows.Forms.ToolBarButton();
			this._moveUpButton = new System.Windows.Forms.ToolBarButton();
			this._moveDownButton = new System.Windows.Forms.ToolBarButton();
			this._removeButton = new System.Windows.Forms.ToolBarButton();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.SuspendLayout();
			// 
			// _treeView
			// 
			this._treeView.AllowDrop = true;
			this._treeView.Dock = System.Windows.Forms.DockStyle.Fill;
			this._treeView.HideSelection = false;
			this._treeView.HotTracking = true;
			this._treeView.ImageIndex = -1;
			this._treeView.Location = new System.Drawing.Point(0, 28);
			this._treeView.Name = "_treeView";
			this._treeView.SelectedImageIndex = -1;
			this._treeView.Size = new System.Drawing.Size(150, 122);
			this._treeView.TabIndex = 0;
			this._treeView.DragOver += new System.Windows.Forms.DragEventHandler(this._treeView_DragOver);
			this._treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this._treeView_AfterSelect);
			this._treeView.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this._treeView_ItemDrag);
			this._treeView.DragDrop += new System.Windows.Forms.DragEventHandler(this._treeView_DragDrop);
			// 
			// _toolBar
			// 
			this._toolBar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this._toolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						this._promoteButton,
																						this._demoteButton,
																						this._moveUpButton,
																						this._moveDownButton,
																						this._removeButton});
			this._toolBar.DropDownArrows = true;
			this._toolBar.ImageList = this.imageList1;
			this._toolBar.Location = new System.Drawing.Point(0, 0);
			this._toolBar.Name = "_toolBar";
			this._toolBar.ShowToolTips = true;
			this._toolBar.Size = new System.Drawing.Size(150, 28);
			this._toolBar.TabIndex = 1;
			this._toolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this._toolBar_ButtonClick);
			// 
			// _promoteButton
			// 
			this._promoteButton.Enabled = false;
			this._promoteButton.ImageIndex = 0;
			this._promoteButton.ToolTipText = "Promote Slide";
			// 
			// _demoteButton
			// 
			this._demoteButton.Enabled = false;
			this._demoteButton.ImageIndex = 1;
			this._demoteButton.ToolTipText = "Demote Slide";
			// 
			// _moveUpButton
			// 
			this._moveUpButton.Enabled = false;
			this._moveUpButton.ImageIndex = 2;
			this._moveUpButton.ToolTipText = "Move Slide Up";
			// 
			// _moveDownButton
			// 
			this._moveDownButton.Enabled = false;
			this._moveDownButton.ImageIndex = 3;
			this._moveDownButton.ToolTipText = "Move Slide Down";
			// 
			// _removeButton
			// 
			this._removeButton.Enabled = false;
			this._removeButton.ImageIndex = 4;
			this._removeButton.ToolTipText = "Remove Slide From Hierarchy";
			// 
			// imageList1
			// 
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Fuchsia;
			// 
			// SlideHierarchyWidget
			// 
			this.Controls.Add(this._treeView);
			this.Controls.Add(this._toolBar);
			this.Name = "SlideHierarchyWidget";
			this.ResumeLayout(false);
		}

		#endregion



		#endregion

      #region nonpublic

      /// <summary>
      /// Adds the nodes depth first in TreeChildren order, so a node's index among its siblings
      /// equals the slide's index in its parent's TreeChildren, which OnSlideAdded relies on when
      /// it inserts.
      /// </summary>
      private void _addChildren( TreeNode parentNode, Slide parentSlide )
      {
         foreach(Slide s in parentSlide.TreeChildren)
         {
            TreeNode tn = new TreeNode( s.Name );
            tn.Tag = s;

            parentNode.Nodes.Add( tn );

            _addChildren( tn, s );
         }
      }

      /// <summary>
      /// Searches each root's subtree in turn and returns the first match, or null if no node holds
      /// the slide.
      /// </summary>
      private TreeNode _findNode( Slide s )
      {
         foreach(TreeNode tn in _treeView.Nodes)
         {
            TreeNode found = _findNode( tn, s );

            if(found != null) return found;
         }

         return null;
      }

      /// <summary>
      /// Nodes match by reference to the slide in their Tag. A null slide matches no node.
      /// </summary>
      private TreeNode _findNode( TreeNode node, Slide s )
      {
         if(node.Tag == s)
         {
            return node;
         }
         else
         {
            foreach(TreeNode tn2 in node.Nodes)
            {
               TreeNode found = _findNode( tn2, s );

               if(found != null) return found;
            }
         }

         return null;
      }

      private void _selectNode( Slide s )
      {
         _selectNode( _findNode( s ) );
      }

      /// <summary>
      /// Setting SelectedNode raises AfterSelect, which pushes the slide into the context only if
      /// it differs. Every ancestor is expanded so the node is visible. A null node clears the
      /// selection and still updates the buttons.
      /// </summary>
      private void _selectNode( TreeNode node )
      {
         _treeView.SelectedNode = node;
         if(_treeView.SelectedNode != null)
         {
            for(TreeNode n = _treeView.SelectedNode; n != null; n = n.Parent)
            {
               n.Expand();
            }
         }

         _resynchToolbarButtons();
      }

      #region overrides
      /// <summary>
      /// fills the tree with the slide hierarchy of the active presentation
      /// </summary>
      protected override void OnContextSelected()
      {
         // Nodes are appended without clearing first, so the tree must already be empty, as
         // OnContextDeselected leaves it.
         Presentation presentation = ActiveContext.Presentation;

         foreach(Slide root in presentation.RootNodes)
         {
            TreeNode tn = new TreeNode( root.Name );
            tn.Tag = root;

            _treeView.Nodes.Add( tn );

            _addChildren( tn, root );
         }

         _selectNode( ActiveContext.Selection.Slide );
      }

      protected override void OnContextDeselected()
      {
         // Mono's Clear hands the selection on from each node that it removes, and with it the
         // presentation's slide: no node is selected first.
         _treeView.SelectedNode = null;
         _treeView.Nodes.Clear();

         _resynchToolbarButtons();
      }

      /// <summary>
      /// Puts the node at the slide's index in the model; for example, a slide that is its parent's
      /// third child goes in at index 2. This needs the model already updated and the sibling nodes
      /// in model order. If the parent has no node, or the slide is neither a child nor a root, the
      /// node is built but not attached.
      /// </summary>
      protected override void OnSlideAdded( Slide slide_, bool onlyFromHierarchy_ )
      {
         TreeNode tn = new TreeNode( slide_.Name );
         tn.Tag = slide_;

         if(slide_.TreeParent != null)
         {
            TreeNode p = _findNode( slide_.TreeParent );
            if(p != null)
               p.Nodes.Insert( slide_.TreeParent.TreeChildren.IndexOf(slide_), tn );
         }
         else if(slide_.Presentation.RootNodes.Contains( slide_ ))
         {
            _treeView.Nodes.Insert( slide_.Presentation.RootNodes.IndexOf( slide_ ), tn );
         }

         _addChildren( tn, slide_ );
      }

      /// <summary>
      /// refresh any changed property information
      /// </summary>
      /// <param name="slide_"></param>
      /// <param name="assets_"></param>
      /// <param name="layers_"></param>
      /// <param name="type_"></param>
      /// <param name="invalidArea_"></param>
      protected override void OnSlideChanged( Slide slide_, AssetCollection assets_, LayerCollection layers_, SlideChangeType type_, Rectangle invalidArea_ )
      {
         // Only PropertiesChanged renames the node; every other change type is ignored.
         if(type_.Equals(SlideChangeType.PropertiesChanged))
         {
            TreeNode tn = _findNode( slide_ );
            if(tn != null)
            {
               tn.Text = slide_.Name;
            }
         }
      }

      protected override void OnSlideRemoved( Slide slide_, bool onlyFromHierarchy_ )
      {
         TreeNode tn = _findNode( slide_ );

         if(tn != null)
         {
            // Remove detaches the node together with its whole subtree.
            tn.Remove();
         }
      }

      protected override void OnSelectionChanged( SelectionChangeTypes type_ )
      {
         if((type_ & SelectionChangeTypes.Slide) == SelectionChangeTypes.Slide)
         {
            Slide s = ActiveContext.Selection.Slide;

            // A stale selection is cleared first, so that if the new slide has no node, the tree
            // shows nothing selected rather than the old slide.
            TreeNode tn = _treeView.SelectedNode;
            if(tn != null && s != (Slide)tn.Tag)
            {
               _treeView.SelectedNode = null;
            }

            tn = _findNode( s );
            // Skipping a node that is already selected avoids setting SelectedNode again and
            // raising another AfterSelect.
            if(tn != null && !tn.IsSelected)
            {
               _selectNode( s );
            }

            _resynchToolbarButtons();
         }
      }

      /// <summary>
      /// Runs for both user clicks and programmatic selection. Writing the context only when the
      /// slide differs keeps a selection that came from the context from being sent back to it.
      /// </summary>
      private void _treeView_AfterSelect( object sender, TreeViewEventArgs e )
      {
         if(_treeView.SelectedNode == null)
            return;

         Slide s = (Slide)_treeView.SelectedNode.Tag;
         if(ActiveContext.Selection.Slide != s)
         {
            ActiveContext.Selection.Select( sender, s );
         }

         _resynchToolbarButtons();
      }

      /// <summary>
      /// Makes the dragged node's slide the selected one and then drags the context's selected
      /// slide, so the payload and the selection match.
      /// </summary>
      private void _treeView_ItemDrag( object sender, ItemDragEventArgs e )
      {
         if(ActiveContext.Selection.Slide != (Slide)((TreeNode)e.Item).Tag)
         {
            ActiveContext.Selection.Select( sender, (Slide)((TreeNode)e.Item).Tag );
         }

         DoDragDrop( ActiveContext.Selection.Slide, DragDropEffects.Move );
      }

      /// <summary>
      /// The cases are: a Slide with no node in this tree gives Copy; dropping on empty space, to
      /// root level, gives Move; dropping on another node gives Move; dropping on its own node
      /// leaves None.
      /// </summary>
      private void _treeView_DragOver( object sender, DragEventArgs e )
      {
         e.Effect = DragDropEffects.None;

         if(e.Data.GetDataPresent(typeof(Slide)))
         {
            TreeView tv = (TreeView)sender;
            // DragEventArgs gives the pointer position in screen coordinates, so it is converted
            // before hit-testing.
            TreeNode node = tv.GetNodeAt( tv.PointToClient(new Point(e.X, e.Y)) );
            TreeNode itemNode = _findNode( (Slide)e.Data.GetData(typeof(Slide)) );
            if(itemNode == null)
            {
               e.Effect = DragDropEffects.Copy;
            }
            else if(node == null)
            {
               e.Effect = DragDropEffects.Move;
            }
            else if(itemNode != node)
            {
               e.Effect = DragDropEffects.Move;
            }
         }
      }

      /// <summary>
      /// Dropping on a node makes that slide the new parent, and dropping on empty space makes the
      /// presentation the parent. No NewChildNumber is given, so the command chooses the position.
      /// </summary>
      private void _treeView_DragDrop( object sender, DragEventArgs e )
      {
         TreeView tv = (TreeView)sender;
         TreeNode node = tv.GetNodeAt( tv.PointToClient(new Point(e.X, e.Y)) );

         Hashtable h = new Hashtable();
         if(node != null)
         {
            h["NewParent"] = (Slide)node.Tag;
         }
         else
         {
            h["NewParent"] = ActiveContext.Presentation;
         }

         ActiveContext.CommandManager.Do( sender, typeof(ReorderHierarchyCommand), h );

         // The dragged slide is selected again by looking it up, rather than through any node
         // reference held from before the move.
         _selectNode( (Slide)e.Data.GetData(typeof(Slide)) );
      }

      #endregion

      /// <summary>
      /// Promote moves the slide to its grandparent, or to root level, just after its old parent; a
      /// parent at root index 2 gives NewChildNumber 3. Demote makes the previous sibling the new
      /// parent. Move up and move down keep the parent and shift the index by one. Remove passes a
      /// null NewParent.
      /// </summary>
      private void _toolBar_ButtonClick( object sender, ToolBarButtonClickEventArgs e )
      {
         Slide s = ActiveContext.Selection.Slide;

         bool isRoot = s.Presentation.RootNodes.Contains( s );
         bool hasParent = s.TreeParent != null;

         int treeIndex = -1;

         if(isRoot)
         {
            treeIndex = s.Presentation.RootNodes.IndexOf( s );
         }
         else if(hasParent)
         {
            treeIndex = s.TreeParent.TreeChildren.IndexOf( s );
         }

         Hashtable h = new Hashtable();
         if(e.Button == _promoteButton)
         {
            if(s.TreeParent.TreeParent == null)
            {
               h["NewParent"] = s.Presentation;
               h["NewChildNumber"] = s.Presentation.RootNodes.IndexOf( s.TreeParent ) + 1;
            }
            else
            {
               h["NewParent"] = s.TreeParent.TreeParent;
               h["NewChildNumber"] = s.TreeParent.TreeParent.TreeChildren.IndexOf( s.TreeParent ) + 1;
            }
         }
         else if(e.Button == _demoteButton)
         {
            if(s.TreeParent == null)
            {
               // With treeIndex 2, the sibling at index 1 becomes the parent; the demote button is
               // enabled only when treeIndex > 0.
               h["NewParent"] = s.Presentation.RootNodes[treeIndex-1];
            }
            else
            {
               h["NewParent"] = s.TreeParent.TreeChildren[treeIndex-1];
            }
         }
         else if(e.Button == _moveUpButton)
         {
            if(s.TreeParent == null)
            {
               h["NewParent"] = s.Presentation;
            }
            else
            {
               h["NewParent"] = s.TreeParent;
            }
            h["NewChildNumber"] = treeIndex-1;
         }
         else if(e.Button == _moveDownButton)
         {
            if(s.TreeParent == null)
            {
               h["NewParent"] = s.Presentation;
            }
            else
            {
               h["NewParent"] = s.TreeParent;
            }
            h["NewChildNumber"] = treeIndex+1;
         }
         else if(e.Button == _removeButton)
         {
            // The slide is protected by its name, so renaming it would lift this check.
            if(s.Name == "Main Menu")
            {
               MessageBox.Show("You may not remove the Main Menu slide.");
               return;
            }
            h["NewParent"] = null;
         }

         ActiveContext.CommandManager.Do( sender, typeof(ReorderHierarchyCommand), h );

         // Selected again after the move so that the tree and the buttons reflect the slide's new
         // position.
         _selectNode( s );
      }

      /// <summary>
      /// Promote needs a slide below root level, demote and move up need a previous sibling, move
      /// down needs a following sibling, and remove needs the slide to be a root or a child.
      /// </summary>
      private void _resynchToolbarButtons()
      {
         Slide s = ActiveContext.Selection.Slide;
         TreeNode tn = _findNode( s );


         if(s == null || tn == null)
         {
            _promoteButton.Enabled = false;
            _demoteButton.Enabled = false;
            _moveUpButton.Enabled = false;
            _moveDownButton.Enabled = false;
            _removeButton.Enabled = false;
            return;
         }

         bool isRoot = s.Presentation.RootNodes.Contains( s );
         bool hasParent = s.TreeParent != null;

         int treeIndex = -1;
         int lastTreeIndex = -1;

         if(isRoot)
         {
            treeIndex = s.Presentation.RootNodes.IndexOf( s );
            // With 4 siblings lastTreeIndex is 3, so move down is allowed for indexes 0 to 2. A
            // slide neither root nor child keeps both at -1, which disables demote, move and
            // remove.
            lastTreeIndex = s.Presentation.RootNodes.Count - 1;
         }
         else if(hasParent)
         {
            treeIndex = s.TreeParent.TreeChildren.IndexOf( s );
            lastTreeIndex = s.TreeParent.TreeChildren.Count - 1;
         }

         _promoteButton.Enabled = (tn != null && !isRoot);
         _demoteButton.Enabled = (tn != null && treeIndex > 0);
         _moveUpButton.Enabled = (tn != null && treeIndex > 0);
         _moveDownButton.Enabled = (tn != null && treeIndex < lastTreeIndex);
         _removeButton.Enabled = (tn != null && (isRoot || hasParent));
      }
      #endregion

      #region Editor Control Support

      /// <summary>
      /// Hooks our cut, copy, paste and delete handlers into the provided editor.
      /// </summary>
      /// <param name="parent_">The editor to hook into.</param>
      public override void HookEvents(TabbedEditor parent_)
      {
         // Each Can handler lets the editor decide whether the matching action applies to this
         // widget.
         parent_.CanEditCut += new Valbetro.Editor.CanEventHandler(CanCut);
         parent_.EditCut += new System.EventHandler(Cut);
         parent_.CanEditCopy += new Valbetro.Editor.CanEventHandler(CanCopy);
         parent_.EditCopy += new System.EventHandler(Copy);
         parent_.CanEditPaste += new Valbetro.Editor.CanEventHandler(CanPaste);
         parent_.EditPaste += new System.EventHandler(Paste);
         parent_.CanEditDelete += new Valbetro.Editor.CanEventHandler(CanDelete);
         parent_.EditDelete += new System.EventHandler(Delete);
      }

      private bool CanCopy(object sender, System.EventArgs args)
      {
         return (_treeView.SelectedNode != null);
      }

      private void Copy(object sender, System.EventArgs args)
      {
         // Puts the selected Slide object itself on the clipboard, where CanPaste and Paste look
         // for a Slide.
         Clipboard.SetDataObject(ActiveContext.Selection.Slide);
      }


      private bool CanDelete(object sender, System.EventArgs args)
      {
         return (_treeView.SelectedNode != null);
      }

      private void Delete(object sender, System.EventArgs args)
      {
         // No arguments are passed; the command receives only the sender.
         ActiveContext.CommandManager.Do(sender, typeof(DeleteSlideCommand), null);
      }

      private bool CanCut(object sender, System.EventArgs args)
      {
         return CanCopy(sender, args) && CanDelete(sender, args);
      }

      private void Cut(object sender, System.EventArgs args)
      {
         // Copy runs before Delete so that the clipboard holds the slide before it is removed.
         Copy(sender, args);
         Delete(sender, args);
      }

      private bool CanPaste(object sender, System.EventArgs args)
      {
         // Pasting needs a selected node as the target and a Slide on the clipboard.
         return (_treeView.SelectedNode != null && Clipboard.GetDataPresent(typeof(Slide)));
      }

      private void Paste(object sender, System.EventArgs args)
      {
         Slide newParent;
         if (_treeView.SelectedNode != null && _treeView.SelectedNode.Tag is Slide)
         {
            newParent = (_treeView.SelectedNode.Tag as Slide);
         }
         else
         {
            // Used when no node holds a Slide; it falls back to the first root node's slide and
            // needs at least one root.
            newParent = (_treeView.Nodes[0].Tag as Slide);
         }

         // The duplicate, of the slide on the clipboard, and the move run in one transaction, so
         // they undo as one step. newParent is read before the duplicate is inserted.
         ActiveContext.Selection.Select(sender, (Slide)Clipboard.GetData());
         ActiveContext.CommandManager.BeginTransaction();

         ActiveContext.CommandManager.Do(sender, typeof(InsertDuplicateSlideCommand), null);

         Hashtable moveTransaction = new Hashtable();
         moveTransaction["NewParent"] = newParent;
         ActiveContext.CommandManager.Do(sender, typeof(ReorderHierarchyCommand), moveTransaction);

         ActiveContext.CommandManager.CommitTransaction();

      }
      #endregion

   }
}
