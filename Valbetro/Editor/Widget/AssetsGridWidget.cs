namespace Valbetro.Editor.Widget
{
	using System;
	using System.Drawing;
	using System.Collections;	
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Data;
	using System.Data.OleDb;

	using Syncfusion.Windows.Forms;
	using Syncfusion.Windows.Forms.Grid;

	using Valbetro.Model;
	using Valbetro.Controls;
	using Valbetro.Synchronization; 

	using Util;
	using Util.IO;
	using Util.Windows.Forms;
	using Util.Data;
	
	/// <summary>
	/// Side panel that shows the selected slide's asset rows in an editable grid and, on Update,
	/// replaces that slide's rows in the Assets table of the presentation database.
	/// </summary>
	public class AssetsGridWidget : BaseWidget
	{
		private GridDataBoundGrid _dataGrid;
		private System.Windows.Forms.Button _updateButton;
		private System.ComponentModel.IContainer components = null;

		#region Construction
		public AssetsGridWidget() : base()
		{
			InitializeComponent();

			// Change to make sure the Name and PageName bound columns are read only and 
			// by default are 100 points wide. Keep the structure of the grid in sync with
			// what's defined in the Presentation Database and SlideMaster object.
			ArrayList columns = Valbetro.Model.SlideMaster.ColumnList;

			// Columns come from SlideMaster.ColumnList so the grid matches the database and
			// SlideMaster layout; the designer's columns are dropped first.
			_dataGrid.GridBoundColumns.Clear();
			for( int i=0; i<columns.Count; i++ )
			{
				GridBoundColumn column = new GridBoundColumn();
				column.HeaderText = (string)columns[i];
				column.MappingName = (string)columns[i];
				_dataGrid.GridBoundColumns.Add(column);
				column.Dispose();
			}
			// These indexers throw if ColumnList lacks "PageName" or "Name"; PageName is also the
			// key the Update delete runs on, so it must not be edited.
			_dataGrid.GridBoundColumns["PageName"].ReadOnly = true;
			_dataGrid.GridBoundColumns["Name"].ReadOnly = true;
			// Sets a 100-point width on every column from index 0 through the bound column count.
			_dataGrid.SetColWidth(0, _dataGrid.GridBoundColumns.Count, 100);
		
		}//end AssetsGridWidget constructor

		public void BindData()
		{
			// The using disposes the table once binding is done, even though the grid keeps it as
			// its DataSource.
			using(DataTable table = CollectSlideAssetsTable())
			{
				// With no active context or selection there is no table, and the grid and Enabled
				// state are left as they were.
				if(table != null)
				{
					_dataGrid.DataSource = table;
					this.Enabled = true;
				
					_dataGrid.Model.ColWidths.ResizeToFit(GridRangeInfo.Table(), GridResizeToFitOptions.IncludeHeaders);	
					RedoLayout();
				}
			}
		}

		protected DataTable CollectSlideAssetsTable()
		{
			if(ActiveContext != null && ActiveContext.Selection != null)
			{
				// The false and empty-string arguments are passed through to CollectSlideDataTable
				// as they stand.
				return ActiveContext.Selection.Slide.CollectSlideDataTable(false, string.Empty);
			}
			else
			{
				return null;
			}
		}//end CollectSlideAssetsTable

		#endregion Construction

		#region TabbedEditor Events Handling

		/// <summary>
		/// Hook up all of the menu actions
		/// </summary>
		public override void HookEvents(TabbedEditor parent_)
		{
			// Cut, Copy, Paste, Delete, Select All
			parent_.CanEditCut += new CanEventHandler(this.CanCut);
			parent_.EditCut += new EventHandler(this.Cut);		
			parent_.CanEditCopy += new CanEventHandler(this.CanCopy);
			parent_.EditCopy += new EventHandler(this.Copy);		
			parent_.CanEditPaste += new CanEventHandler(this.CanPaste);
			parent_.EditPaste += new EventHandler(this.Paste);
			parent_.CanEditSelectAll += new CanEventHandler(this.CanSelectAll);
			parent_.EditSelectAll += new EventHandler(this.SelectAll);
			parent_.CanEditDelete += new CanEventHandler(this.CanDelete);
			parent_.EditDelete += new EventHandler(this.Delete);
		}

		//Copy To Clipboard
		private bool CanCopy(object sender, EventArgs args)
		{
			return _dataGrid.Model.CutPaste.CanCopy();
		}

		private void Copy(object sender, System.EventArgs args)
		{
			_dataGrid.Model.CutPaste.Copy();
		}


		//Delete Records
		private bool CanDelete(object sender, EventArgs args)
		{
			// Delete and Select All always report false, so the editor never routes those actions
			// to this grid.
			return false;
		}

		private void Delete(object sender, System.EventArgs args)
		{
		}

		//Cut Records
		private bool CanCut(object sender, EventArgs args)
		{
			return _dataGrid.Model.CutPaste.CanCut();
		}

		private void Cut(object sender, EventArgs args)
		{
			_dataGrid.Model.CutPaste.Cut();		
		}

		//Paste Records
		private bool CanPaste(object sender, EventArgs args)
		{
			return _dataGrid.Model.CutPaste.CanPaste();
		}

		private void Paste(object sender, EventArgs args)
		{
			_dataGrid.Model.CutPaste.Paste();
		}

		//Select All Records
		private bool CanSelectAll(object sender, EventArgs args)
		{
			return false;
		}

		private void SelectAll(object sender, EventArgs args)
		{
		}

		#endregion TabbedEditor Events Handling

		#region Util
		public void RedoLayout()
		{
			_redoLayout();
		}
		#endregion Util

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

		private void InitializeComponent()
		{
			this._dataGrid = new Syncfusion.Windows.Forms.Grid.GridDataBoundGrid();
			this._updateButton = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this._dataGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// _dataGrid
			// 
			this._dataGrid.AllowDragSelectedCols = true;
			this._dataGrid.AllowSelection = Syncfusion.Windows.Forms.Grid.GridSelectionFlags.Row 
				| Syncfusion.Windows.Forms.Grid.GridSelectionFlags.Cell;
			this._dataGrid.ControllerOptions = Syncfusion.Windows.Forms.Grid.GridControllerOptions.ClickCells 
				| Syncfusion.Windows.Forms.Grid.GridControllerOptions.DragSelectRowOrColumn 
				| Syncfusion.Windows.Forms.Grid.GridControllerOptions.SelectCells 
				| Syncfusion.Windows.Forms.Grid.GridControllerOptions.DragColumnHeader;
			this._dataGrid.DataMember = "";
			this._dataGrid.EnableAddNew = false;
			this._dataGrid.EnableIntelliMouse = true;
			this._dataGrid.ExcelLikeCurrentCell = true;
			this._dataGrid.ExcelLikeSelectionFrame = true;
			this._dataGrid.HighlightCurrentColumnHeader = true;
			this._dataGrid.HScrollBehavior = Syncfusion.Windows.Forms.Grid.GridScrollbarMode.Enabled;
			this._dataGrid.Location = new System.Drawing.Point(0, 32);
			this._dataGrid.Name = "_dataGrid";
			this._dataGrid.ShowCurrentCellBorderBehavior = Syncfusion.Windows.Forms.Grid.GridShowCurrentCellBorder.GrayWhenLostFocus;
			this._dataGrid.Size = new System.Drawing.Size(272, 160);
			this._dataGrid.SortBehavior = Syncfusion.Windows.Forms.Grid.GridSortBehavior.SingleClick;
			this._dataGrid.TabIndex = 0;
			this._dataGrid.VScrollBehavior = Syncfusion.Windows.Forms.Grid.GridScrollbarMode.Enabled;
			// 
			// _updateButton
			// 
			this._updateButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this._updateButton.Location = new System.Drawing.Point(0, 0);
			this._updateButton.Name = "_updateButton";
			this._updateButton.Size = new System.Drawing.Size(272, 23);
			this._updateButton.TabIndex = 1;
			this._updateButton.Text = "Update";
			this._updateButton.Click += new System.EventHandler(this._updateButton_Click);
			// 
			// AssetsGridWidget
			// 
			this.Controls.Add(this._updateButton);
			this.Controls.Add(this._dataGrid);
			this.Name = "AssetsGridWidget";
			this.Size = new System.Drawing.Size(272, 192);
			this.Resize += new System.EventHandler(this.AssetsGridWidget_Resize);
			this.LocationChanged += new System.EventHandler(this.AssetsGridWidget_LocationChanged);
			((System.ComponentModel.ISupportInitialize)(this._dataGrid)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion Component Designer generated code

		#region BaseWidget
		/// <summary>
		/// Event fired when a context is selected.
		/// </summary>
		protected override void OnContextSelected()
		{
			ActiveContext.Selection.SelectionChanged += new SelectionChangeEventHandler(this.Selection_SelectionChanged);
		}//end OnContextSelected
		
		/// <summary>
		/// Event fired when a context is deselected.
		/// </summary>
		protected override void OnContextDeselected()
		{
		}//end OnContextDeselected
	
		/// <summary> OnSlideChanged</summary>
		/// <param name="slide">The Slide in which the change occured.</param>
		/// <param name="type">The type of change that occured.</param>
		/// <param name="invalidArea">The area of the slide that changed and needs to be repainted.</param>
		protected override void OnSlideChanged(Slide slide_, AssetCollection assets_, LayerCollection layers_, SlideChangeType type_, Rectangle invalidArea_)
		{

		}//end OnSlideChanged

		#endregion BaseWidget

		#region Event Handlers
		private void Selection_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
		}//end Selection_SelectionChanged

		//OnClick..
		private void _updateButton_Click(object sender, System.EventArgs e)
		{
		
			// Give the users a chance to cancel
			DialogResult result = MessageBox.Show("This action will save all the information entered to the database and you will not be able to undo it!  Are you sure?", "Update Database", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning );

			if( result == DialogResult.Cancel)
			{
				return;
			}

			//Do Updates...
			string strConnect = null;
			// With no active context or selection the connection string stays null, so the
			// connection cannot open and no write happens.
			if(ActiveContext != null && ActiveContext.Selection != null)
			{
				strConnect = ActiveContext.Presentation.ConnectionString;
			}
			using (IDbConnection conn = new OleDbConnection(strConnect))
			{
				SqlHelper helper = new SqlHelper(Util.Data.DataProviderName.OleDb);
				DataTable sourceTable = (DataTable)_dataGrid.DataSource;
				int i, j;
				conn.Open();

				//Create the Hashtable
				Hashtable map = new Hashtable();
				//Create ArrayList for OleDbCommands
				ArrayList oleInsertCommands = new ArrayList();

				// Insert commands are built from every grid row before the delete runs, and
				// everything shares one transaction, so either the slide's rows are fully replaced
				// or, after a rollback, left as they were.
				using ( IDbTransaction transaction = conn.BeginTransaction() )
				{
					try
					{
						//Won't work unless we first create an Insert Command for each row!!!! 
						for( i=0; i < sourceTable.Rows.Count; i++)
						{
							//Clear the Hashtable
							map.Clear();

                            for (j = 0; j < sourceTable.Columns.Count; j++)
                            {
                                // Each row maps column name to value; map is cleared per row so a
                                // duplicate key cannot throw on the next row.
                                map.Add(sourceTable.Columns[j].ColumnName, sourceTable.Rows[i][j]);
                            }//end for

							//Create the command.
							IDbCommand command = helper.CreateInsertCommand("Assets", map, false);
							command.Connection = conn;
							command.Transaction = transaction;

							oleInsertCommands.Add(command);
						}//end for

						//DELETE all of our current records (BE CAREFUL)
						IDbCommand oleDeleteCommand = helper.CreateDeleteCommand("Assets", "PageName", ActiveContext.Selection.Slide.Name);
						oleDeleteCommand.Connection = conn;
						oleDeleteCommand.Transaction = transaction;
						oleDeleteCommand.ExecuteNonQuery();
						oleDeleteCommand.Dispose();

						//INSERT our new records
						foreach(IDbCommand command in oleInsertCommands)
						{
							command.ExecuteNonQuery();
						}
						
						transaction.Commit();
					}
					//If OleDB has an issue,
					catch(System.Data.OleDb.OleDbException oleEx)
					{
						MessageBox.Show("Editor is unable to save your changes to the database. \n" + oleEx.Message , "Database Error", MessageBoxButtons.OK, MessageBoxIcon.Warning );
						return;
					}
					//If general exception has occured then rollback and throw it back up.
					catch(Exception ex)
					{
						// Any other exception rolls back the delete and inserts, then propagates
						// to the caller.
						transaction.Rollback();
						throw ex;
					}
				}// end using
				// Disposes the table still bound to the grid; the grid is hidden and the
				// presentation reloaded next.
				sourceTable.Dispose();
			}//end using

			(((TabbedEditor)ActiveContext.Form.ParentForm)).HideAssetsGrid();
			(((TabbedEditor)ActiveContext.Form.ParentForm)).RefreshPresentation(ActiveContext.Presentation.Filename);
			
		}//end _updateButton_Click

		//If the parent moves (covering Expand and Collapse) we need to redo our layout.
		private void AssetsGridWidget_LocationChanged(object sender, System.EventArgs e)
		{
			_redoLayout();
		
		}//end AssetsGridWidget_LocationChanged

		//If the parent is resized we need to redo our layout
		private void AssetsGridWidget_Resize(object sender, System.EventArgs e)
		{
			_redoLayout();
		}//end AssetsGridWidget_Resize
		#endregion Event Handlers

		#region MISC
		private void _redoLayout()
		{
			if(Parent != null)
			{
				_updateButton.Enabled = true;
				_dataGrid.Enabled = true;

				_updateButton.Left = 0;
				_updateButton.Top = 0;
				_updateButton.Width = Parent.Width;
				_updateButton.Height = 23;

				// Explicitely set the Left, Top, Width, and Height of the grid and
				// make sure that the grid is taking up all available space and keeping space open for the save button.
				_dataGrid.Left = 0;
				_dataGrid.Top = _updateButton.Height;
				// The grid sits below the 23-pixel button and fills the rest of the parent, 3
				// pixels short, e.g. 192 - 23 - 3 = 166.
				_dataGrid.Height = Parent.Height - _updateButton.Height - 3;
				_dataGrid.Width = Parent.Width;

				// Enable and set both scrolling bars
				_dataGrid.HScroll = true;
				_dataGrid.VScroll = true;
				_dataGrid.HScrollBehavior = GridScrollbarMode.Enabled;
				_dataGrid.VScrollBehavior = GridScrollbarMode.Enabled;
			}//end if statement
		}//end _redoLayout
		#endregion MISC
	}//end class
}//end namespace
