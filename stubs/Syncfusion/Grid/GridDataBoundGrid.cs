// Stand-in for Syncfusion's GridDataBoundGrid with its bound columns, model (column widths, cut and
// paste), GridRangeInfo and option enums: a Windows Forms DataGridView that shows and edits its data
// source through the bound columns, and cuts, copies and pastes cells as tab-separated text
// through the clipboard.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Grid
{
	[Flags]
	public enum GridSelectionFlags
	{
		Row = 1,
		Cell = 2
	}

	[Flags]
	public enum GridControllerOptions
	{
		ClickCells = 1,
		DragSelectRowOrColumn = 2,
		SelectCells = 4,
		DragColumnHeader = 8
	}

	public enum GridScrollbarMode
	{
		Enabled
	}

	public enum GridShowCurrentCellBorder
	{
		GrayWhenLostFocus
	}

	public enum GridSortBehavior
	{
		SingleClick
	}

	[Flags]
	public enum GridResizeToFitOptions
	{
		IncludeHeaders = 1
	}

	/// <summary>
	/// A range of cells; the callers only name the whole table.
	/// </summary>
	public class GridRangeInfo
	{
		public static GridRangeInfo Table()
		{
			return new GridRangeInfo();
		}
	}

	/// <summary>
	/// A column of the grid showing one column of the data source.
	/// </summary>
	public class GridBoundColumn : Component
	{
		internal readonly DataGridViewTextBoxColumn Column = new DataGridViewTextBoxColumn();

		public string HeaderText
		{
			get { return Column.HeaderText; }
			set { Column.HeaderText = value; }
		}

		/// <summary>
		/// The name of the data source's column.
		/// </summary>
		public string MappingName
		{
			get { return Column.DataPropertyName; }
			set
			{
				Column.DataPropertyName = value;
				Column.Name = value;
			}
		}

		public bool ReadOnly
		{
			get { return Column.ReadOnly; }
			set { Column.ReadOnly = value; }
		}
	}

	/// <summary>
	/// The grid's columns, in order.
	/// </summary>
	public class GridBoundColumnsCollection
	{
		private readonly List<GridBoundColumn> _columns = new List<GridBoundColumn>();
		private readonly DataGridView _grid;

		internal GridBoundColumnsCollection(DataGridView grid)
		{
			_grid = grid;
		}

		public int Count
		{
			get { return _columns.Count; }
		}

		/// <summary>
		/// The column mapped to the named data source column, or null.
		/// </summary>
		public GridBoundColumn this[string mappingName]
		{
			get { return _columns.Find(delegate(GridBoundColumn column) { return column.MappingName == mappingName; }); }
		}

		public void Add(GridBoundColumn column)
		{
			_columns.Add(column);
			_grid.Columns.Add(column.Column);
		}

		public void Clear()
		{
			_columns.Clear();
			_grid.Columns.Clear();
		}
	}

	public class GridModel
	{
		private readonly GridColWidths _colWidths;
		private readonly GridCutPaste _cutPaste;

		internal GridModel(DataGridView grid)
		{
			_colWidths = new GridColWidths(grid);
			_cutPaste = new GridCutPaste(grid);
		}

		public GridColWidths ColWidths
		{
			get { return _colWidths; }
		}

		public GridCutPaste CutPaste
		{
			get { return _cutPaste; }
		}
	}

	public class GridColWidths
	{
		private readonly DataGridView _grid;

		internal GridColWidths(DataGridView grid)
		{
			_grid = grid;
		}

		/// <summary>
		/// Sizes every column to its widest cell, and its header too if asked.
		/// </summary>
		public void ResizeToFit(GridRangeInfo range, GridResizeToFitOptions options)
		{
			_grid.AutoResizeColumns((options & GridResizeToFitOptions.IncludeHeaders) != 0 ? DataGridViewAutoSizeColumnsMode.AllCells : DataGridViewAutoSizeColumnsMode.AllCellsExceptHeader);
		}
	}

	/// <summary>
	/// Cut, copy and paste of the selected cells as tab-separated rows of text.
	/// </summary>
	public class GridCutPaste
	{
		private readonly DataGridView _grid;

		internal GridCutPaste(DataGridView grid)
		{
			_grid = grid;
		}

		public bool CanCopy()
		{
			return _grid.GetCellCount(DataGridViewElementStates.Selected) > 0;
		}

		public void Copy()
		{
			DataObject data = _grid.GetClipboardContent();
			if (data != null)
			{
				Clipboard.SetDataObject(data, true);
			}
		}

		public bool CanCut()
		{
			foreach (DataGridViewCell cell in _grid.SelectedCells)
			{
				if (!cell.ReadOnly)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Copies the selected cells, then empties those that may be edited.
		/// </summary>
		public void Cut()
		{
			Copy();
			foreach (DataGridViewCell cell in _grid.SelectedCells)
			{
				if (!cell.ReadOnly)
				{
					cell.Value = DBNull.Value;
				}
			}
		}

		public bool CanPaste()
		{
			return _grid.CurrentCell != null && Clipboard.ContainsText();
		}

		/// <summary>
		/// Writes the clipboard's rows of tab-separated text into the cells from the current cell
		/// right and down, skipping read-only cells and what falls outside the grid.
		/// </summary>
		public void Paste()
		{
			string[] lines = Clipboard.GetText().TrimEnd('\r', '\n').Split('\n');
			DataGridViewCell start = _grid.CurrentCell;
			for (int i = 0; i < lines.Length && start.RowIndex + i < _grid.RowCount; i++)
			{
				string[] values = lines[i].TrimEnd('\r').Split('\t');
				for (int j = 0; j < values.Length && start.ColumnIndex + j < _grid.ColumnCount; j++)
				{
					DataGridViewCell cell = _grid[start.ColumnIndex + j, start.RowIndex + i];
					if (!cell.ReadOnly)
					{
						cell.Value = values[j];
					}
				}
			}
		}
	}

	/// <summary>
	/// A grid showing the rows of its DataSource (a DataTable) in the GridBoundColumns, editable but
	/// for the read-only columns.
	/// </summary>
	public class GridDataBoundGrid : DataGridView
	{
		private readonly GridBoundColumnsCollection _gridBoundColumns;
		private readonly GridModel _model;
		private GridSelectionFlags _allowSelection;

		public GridDataBoundGrid()
		{
			AutoGenerateColumns = false;
			_gridBoundColumns = new GridBoundColumnsCollection(this);
			_model = new GridModel(this);
		}

		public GridBoundColumnsCollection GridBoundColumns
		{
			get { return _gridBoundColumns; }
		}

		public GridModel Model
		{
			get { return _model; }
		}

		public bool AllowDragSelectedCols
		{
			get { return AllowUserToOrderColumns; }
			set { AllowUserToOrderColumns = value; }
		}

		/// <summary>
		/// With Row, a click on a row header selects the row; cells can always be selected.
		/// </summary>
		public GridSelectionFlags AllowSelection
		{
			get { return _allowSelection; }
			set
			{
				_allowSelection = value;
				SelectionMode = (value & GridSelectionFlags.Row) != 0 ? DataGridViewSelectionMode.RowHeaderSelect : DataGridViewSelectionMode.CellSelect;
			}
		}

		public bool EnableAddNew
		{
			get { return AllowUserToAddRows; }
			set { AllowUserToAddRows = value; }
		}

		public bool HScroll
		{
			get { return (ScrollBars & ScrollBars.Horizontal) != 0; }
			set { ScrollBars = value ? ScrollBars | ScrollBars.Horizontal : ScrollBars & ~ScrollBars.Horizontal; }
		}

		public bool VScroll
		{
			get { return (ScrollBars & ScrollBars.Vertical) != 0; }
			set { ScrollBars = value ? ScrollBars | ScrollBars.Vertical : ScrollBars & ~ScrollBars.Vertical; }
		}

		// Kept as set; the DataGridView's own behaviour stands for them.
		public GridControllerOptions ControllerOptions { get; set; }

		public bool EnableIntelliMouse { get; set; }

		public bool ExcelLikeCurrentCell { get; set; }

		public bool ExcelLikeSelectionFrame { get; set; }

		public bool HighlightCurrentColumnHeader { get; set; }

		public GridScrollbarMode HScrollBehavior { get; set; }

		public GridScrollbarMode VScrollBehavior { get; set; }

		public GridShowCurrentCellBorder ShowCurrentCellBorderBehavior { get; set; }

		public GridSortBehavior SortBehavior { get; set; }

		/// <summary>
		/// Sets the width of the columns from one index to another, both included; column 0 is
		/// the row headers, 1 the first bound column.
		/// </summary>
		public void SetColWidth(int from, int to, int width)
		{
			for (int i = from; i <= to; i++)
			{
				if (i == 0)
				{
					RowHeadersWidth = width;
				}
				else if (i <= ColumnCount)
				{
					Columns[i - 1].Width = width;
				}
			}
		}
	}
}
