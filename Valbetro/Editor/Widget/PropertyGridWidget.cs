/*
 * Shows the active context's selection in a property grid: selected assets are each wrapped in an
 * AssetEditorAdapter and shown together, and with no assets the selected slide is wrapped in a
 * SlideEditorAdapter. Each wrapper's PropertyValueSet event feeds edits into a
 * ModifyObjectPropertyCommand run through the context's command manager. That command is started
 * as a transaction, which is later committed by the grid's own PropertyValueChanged event or by a
 * call posted to the message queue. A label above the grid names the type and name of what is
 * shown, and slide changes refresh the grid so the values it reads stay current.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using Valbetro.Model;
using Valbetro.Editor.Command;
using Valbetro.Editor.Widget;

namespace Valbetro.Editor.Widget
{
   /// <summary>
   /// wrapper around the PropertyGrid control.
   /// handles synchronization and providing
   /// of objects for editing
   /// 
   /// in addition to the properties already exposed by its
   /// underlying asset object, each asset (and layer) has
   /// a Name property and a checkbox for turning its rendering
   /// on or off.
   /// </summary>
   public sealed class PropertyGridWidget : BaseWidget
   {
      /// <summary>
      /// Docked to Fill under the caption label, which is docked to Top.
      /// </summary>
      private PropertyGrid _propertyGrid;
      private Label _captionLabel;

      /// <summary>
      /// default ctor
      /// </summary>
      public PropertyGridWidget()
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
      /// <summary>
      /// The grid is added to Controls before the label, so the Top-docked label claims its
      /// 16-pixel strip first and the Fill-docked grid takes the remaining space.
      /// </summary>
      private void InitializeComponent()
      {
			this._propertyGrid = new System.Windows.Forms.PropertyGrid();
			this._captionLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// _propertyGrid
			// 
			this._propertyGrid.CommandsVisibleIfAvailable = true;
			this._propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this._propertyGrid.LargeButtons = false;
			this._propertyGrid.LineColor = System.Drawing.SystemColors.ScrollBar;
			this._propertyGrid.Location = new System.Drawing.Point(0, 16);
			this._propertyGrid.Name = "_propertyGrid";
			this._propertyGrid.Size = new System.Drawing.Size(280, 268);
			this._propertyGrid.TabIndex = 0;
			this._propertyGrid.Text = "PropertyGrid";
			this._propertyGrid.ViewBackColor = System.Drawing.SystemColors.Window;
			this._propertyGrid.ViewForeColor = System.Drawing.SystemColors.WindowText;
		  this._propertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this._propertyGrid_PropertyValueChanged);
			//
			// _captionLabel
			//
			this._captionLabel.Dock = DockStyle.Top;
			this._captionLabel.Name = "_captionLabel";
			this._captionLabel.Size = new System.Drawing.Size(280, 16);
			this._captionLabel.TabIndex = 3;
			// 
			// PropertyGridWidget
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																			 _propertyGrid,
																			 _captionLabel
																		 });
			this.Name = "PropertyGridWidget";
			this.Size = new System.Drawing.Size(280, 284);
			this.ResumeLayout(false);
		}
      #endregion

      #endregion

      #region nonpublic

      #region overrides
      /// <summary>
      /// called when the widget's context has become the active context
      /// performs various synchronization activities
      /// </summary>
      protected override void OnContextSelected()
      {
			// A null or empty asset list falls back to showing the slide. With several wrappers in
			// SelectedObjects, the grid shows only the properties they share. This override sets
			// no caption.
			if(ActiveContext.Selection.Assets != null && ActiveContext.Selection.Assets.Count > 0)
			{
				ArrayList objs = new ArrayList();
				foreach(Asset asset in ActiveContext.Selection.Assets)
				{
					// A new wrapper is built on every call, so the handler is attached to the
					// fresh wrappers that the grid now holds.
					AssetEditorAdapter wrapper = AssetEditorAdapter.Create( asset );
					wrapper.PropertyValueSet += new PropertyValueSetEventHandler(this.OnPropertyValueSet);
					objs.Add( wrapper );
				}

				_propertyGrid.SelectedObjects = objs.ToArray();
			}
			else
			{
				SlideEditorAdapter ed = new SlideEditorAdapter( ActiveContext.Selection.Slide );
				_propertyGrid.SelectedObject = ed;
				ed.PropertyValueSet += new PropertyValueSetEventHandler(this.OnPropertyValueSet);
			}
      }



      protected override void OnContextDeselected()
      {
         _propertyGrid.SelectedObject = null;
         _captionLabel.Text = "[Nothing selected]";
      }

      /// <summary>
      /// The two flags are tested separately. When both Slide and Asset are set, the asset branch
      /// runs second and its grid objects and caption replace the slide's; for example, Slide|Asset
      /// with two assets selected ends with the caption "[Multiple assets]: ".
      /// </summary>
      protected override void OnSelectionChanged( SelectionChangeTypes type_ )
      {
         // The caption is written only if a branch sets captionLeft, so a change with neither flag
         // leaves both the grid and the label as they were.
         string captionLeft = String.Empty;
         string captionRight = String.Empty;

			// If anything pertaning to the slide is selected...
         if((type_ & SelectionChangeTypes.Slide) == SelectionChangeTypes.Slide)
         {
            SlideEditorAdapter wrapper = new SlideEditorAdapter( ActiveContext.Selection.Slide );
            _propertyGrid.SelectedObject = wrapper;
            wrapper.PropertyValueSet += new PropertyValueSetEventHandler(this.OnPropertyValueSet);

            captionLeft = "Slide";
            captionRight = ActiveContext.Selection.Slide.Name;
         }

			// If the selected asset(s) changed...
         if((type_ & SelectionChangeTypes.Asset) == SelectionChangeTypes.Asset)
         {
            if(ActiveContext.Selection.Assets != null && ActiveContext.Selection.Assets.Count > 0)
            {
               ArrayList objs = new ArrayList();
               foreach(Asset asset in ActiveContext.Selection.Assets)
               {
               AssetEditorAdapter wrapper = AssetEditorAdapter.Create( asset );
               wrapper.PropertyValueSet += new PropertyValueSetEventHandler(this.OnPropertyValueSet);
               objs.Add( wrapper );
               }

               _propertyGrid.SelectedObjects = objs.ToArray();

               if(ActiveContext.Selection.Assets.Count > 1)
               {
                  captionLeft = "[Multiple assets]";
                  captionRight = string.Empty;
               }
               else
               {
                  // Index 0 exists because Count > 0 was checked above; a single asset gives a
                  // caption such as "<type display name>: <asset name>".
                  captionLeft = AssetType.GetDisplayName( ActiveContext.Selection.Assets[0].AssetType );
                  captionRight = ActiveContext.Selection.Assets[0].Name;
               }
            }
            else
            {
               SlideEditorAdapter wrapper = new SlideEditorAdapter( ActiveContext.Selection.Slide );
               _propertyGrid.SelectedObject = wrapper;
               wrapper.PropertyValueSet += new PropertyValueSetEventHandler(this.OnPropertyValueSet);

               captionLeft = "Slide";
               captionRight = wrapper.Name;
            }
         }

         if(captionLeft.Length > 0)
            _captionLabel.Text = String.Format( null, "{0}: {1}", captionLeft, captionRight );
      }

      /// <summary>
      /// Packs the edit into the Target, PropertyName and PropertyValue entries that go to
      /// ModifyObjectPropertyCommand, and passes the wrapper as the sender.
      /// </summary>
      private void OnPropertyValueSet(object sender, PropertyValueSetEventArgs e)
      {
         Hashtable h = new Hashtable();
         h.Add("Target", e.target);
         h.Add("PropertyName", e.propertyName);
         h.Add("PropertyValue", e.value);
         // TransactionBegin leaves the transaction for a later CommitTransaction, which comes from
         // _propertyGrid_PropertyValueChanged or from the call posted below.
         ContextHandler.Instance.ActiveContext.CommandManager.Do( sender, typeof(ModifyObjectPropertyCommand), h,
            Util.Command.TransactionOption.TransactionBegin);
         // Mono's grid reports no change of a property that reads back other than it was set,
         // as a file name copied into the media folder does; the transaction is then committed
         // once the grid is done.
         BeginInvoke(new MethodInvoker(ContextHandler.Instance.ActiveContext.CommandManager.CommitTransaction));
      }

      /// <summary>
      /// whenever a slide changes, force a refresh
      /// </summary>
      /// <param name="slide_">slide being modified</param>
      /// <param name="assets_"></param>
      /// <param name="layers_"></param>
      /// <param name="type_"></param>
      /// <param name="invalidArea_"></param>
      protected override void OnSlideChanged( Slide slide_, AssetCollection assets_, LayerCollection layers_, SlideChangeType type_, Rectangle invalidArea_ )
      {
            // Refresh makes the grid read every value again from its wrappers, so a change made
            // elsewhere, such as by another widget or a command, shows up here.
            _propertyGrid.Refresh();
      }

      #endregion

      #endregion
      #region public

      /// <summary>
      /// Lets callers outside the context events force the grid to read its values again.
      /// </summary>
      public void RefreshValues()
      {
         _propertyGrid.Refresh();
      }

      #endregion

      /// <summary>
      /// Commits the transaction that OnPropertyValueSet began once the grid reports that it has
      /// applied the value.
      /// </summary>
      private void _propertyGrid_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
      {
		  ContextHandler.Instance.ActiveContext.CommandManager.CommitTransaction();
      }

   }
}
