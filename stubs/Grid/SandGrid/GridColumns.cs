// Stand-in for the third-party tree-grid library's columns, selection collection, events and
// enums: a small working replacement written from its callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Divelements.SandGrid
{
    #region Columns

    /// <summary>A column; column i shows cell i of every row.</summary>
    public class GridColumn
    {
        private string msHeaderText;
        private int mnWidth = 100;
        private StringAlignment meHeaderAlignment = StringAlignment.Near;
        private StringAlignment meCellAlignment = StringAlignment.Near;
        internal InnerGrid moGrid;

        /// <summary>Creates a column with a header text.</summary>
        public GridColumn(string header)
        {
            msHeaderText = header ?? string.Empty;
        }

        #region Properties

        /// <summary>The header text.</summary>
        public string HeaderText
        {
            get => msHeaderText;
            set { msHeaderText = value ?? string.Empty; moGrid?.Invalidate(); }
        }

        /// <summary>Width in pixels.</summary>
        public int Width
        {
            get => mnWidth;
            set { mnWidth = value; moGrid?.Invalidate(); }
        }

        /// <summary>Horizontal alignment of the header text.</summary>
        public StringAlignment HeaderHorizontalAlignment
        {
            get => meHeaderAlignment;
            set { meHeaderAlignment = value; moGrid?.Invalidate(); }
        }

        /// <summary>Horizontal alignment of the cell texts.</summary>
        public StringAlignment CellHorizontalAlignment
        {
            get => meCellAlignment;
            set { meCellAlignment = value; moGrid?.Invalidate(); }
        }

        /// <summary>Smallest width the column should get (not enforced).</summary>
        public int MinimumWidth { get; set; }

        /// <summary>Designer setting; not used by this grid.</summary>
        public bool AllowEditing { get; set; }

        /// <summary>Designer setting; not used by this grid.</summary>
        public bool AllowReorder { get; set; }

        /// <summary>Designer setting; not used by this grid.</summary>
        public bool AutoSizeIncludeHeader { get; set; }

        /// <summary>Designer setting; not used by this grid.</summary>
        public bool Clickable { get; set; }

        /// <summary>Designer setting; not used by this grid.</summary>
        public ColumnAutoSortType AutoSortType { get; set; }

        /// <summary>Designer setting; not used by this grid.</summary>
        public CellForeColorSource ForeColorSource { get; set; }

        /// <summary>Designer setting; not used by this grid.</summary>
        public int SpanningWidth { get; set; }

        /// <summary>Position in the grid's columns, -1 when not in a grid.</summary>
        public int Index => moGrid == null ? -1 : moGrid.Columns.IndexOf(this);

        /// <summary>Position on screen; columns are never reordered, so equal to Index.</summary>
        public int DisplayIndex => Index;

        #endregion

        #region Methods

        /// <summary>Sort indicator of the header; this grid draws none.</summary>
        public void SetSortIndicator(SortOrder sortOrder)
        {
        }

        /// <summary>
        /// Width needed by the widest cell of the rows shown by the current expansion (scrolled
        /// out or not), optionally the header too; 0 outside a grid or without content.
        /// </summary>
        public int GetMaximumCellWidth(RowScope scope, bool includeHeader)
            => moGrid == null ? 0 : moGrid.MeasureColumn(this, includeHeader);

        #endregion
    }

    /// <summary>The columns of a grid, left to right.</summary>
    public class GridColumnCollection : IEnumerable<GridColumn>
    {
        private readonly List<GridColumn> mColumns = new List<GridColumn>();
        private readonly InnerGrid moGrid;

        internal GridColumnCollection(InnerGrid oGrid)
        {
            moGrid = oGrid;
        }

        /// <summary>The column at a position.</summary>
        public GridColumn this[int index] => mColumns[index];

        /// <summary>Number of columns.</summary>
        public int Count => mColumns.Count;

        /// <summary>Puts a column at index; a removed column may be inserted again.</summary>
        public void Insert(int index, GridColumn column)
        {
            mColumns.Insert(index, column);
            column.moGrid = moGrid;
            moGrid.Invalidate();
        }

        /// <summary>Appends columns in order.</summary>
        public void AddRange(GridColumn[] columns)
        {
            foreach (GridColumn oColumn in columns)
            {
                Insert(mColumns.Count, oColumn);
            }
        }

        /// <summary>Removes the column at index.</summary>
        public void RemoveAt(int index)
        {
            mColumns[index].moGrid = null;
            mColumns.RemoveAt(index);
            moGrid.Invalidate();
        }

        /// <summary>Enumerates the columns left to right.</summary>
        public IEnumerator<GridColumn> GetEnumerator() => mColumns.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        internal int IndexOf(GridColumn oColumn) => mColumns.IndexOf(oColumn);
    }

    #endregion

    #region Selection

    /// <summary>The selected rows (Row granularity) or cells (Cell granularity), in selection order.</summary>
    public class SelectedElementCollection : IEnumerable<GridElement>
    {
        private readonly List<GridElement> mElements = new List<GridElement>();
        private readonly HashSet<GridElement> mSet = new HashSet<GridElement>();

        internal SelectedElementCollection()
        {
        }

        /// <summary>Number of selected elements.</summary>
        public int Count => mElements.Count;

        /// <summary>The element at a position in selection order.</summary>
        public GridElement this[int index] => mElements[index];

        /// <summary>
        /// Every cell of every selected row (rows in selection order, cells in row order), or the
        /// selected cells.
        /// </summary>
        public GridCell[] GetCells()
        {
            List<GridCell> oCells = new List<GridCell>();
            foreach (GridElement oElement in mElements)
            {
                if (oElement is GridRow oRow)
                {
                    oCells.AddRange(oRow.Cells);
                }
                else
                {
                    oCells.Add((GridCell)oElement);
                }
            }
            return oCells.ToArray();
        }

        /// <summary>Enumerates the selection in selection order.</summary>
        public IEnumerator<GridElement> GetEnumerator() => mElements.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        internal bool Contains(GridElement oElement) => oElement != null && mSet.Contains(oElement);

        internal void Add(GridElement oElement)
        {
            if (mSet.Add(oElement))
            {
                mElements.Add(oElement);
            }
        }

        internal void Remove(GridElement oElement)
        {
            if (mSet.Remove(oElement))
            {
                mElements.Remove(oElement);
            }
        }

        internal void Clear()
        {
            mSet.Clear();
            mElements.Clear();
        }

        internal void RemoveWhere(Predicate<GridElement> oMatch)
        {
            mSet.RemoveWhere(oMatch);
            mElements.RemoveAll(oMatch);
        }
    }

    #endregion

    #region Events

    /// <summary>Data of BeforeCollapse and AfterExpand.</summary>
    public class GridRowExpandCollapseEventArgs : EventArgs
    {
        /// <summary>Creates the data for a row.</summary>
        public GridRowExpandCollapseEventArgs(GridRow row)
        {
            Row = row;
        }

        /// <summary>The row that collapses or expanded.</summary>
        public GridRow Row { get; }
    }

    /// <summary>Handler of BeforeCollapse and AfterExpand.</summary>
    public delegate void GridRowExpandCollapseEventHandler(object sender, GridRowExpandCollapseEventArgs e);

    #endregion

    #region Enums (only the members the callers use)

    /// <summary>Where a column takes its cell text colour from.</summary>
    public enum CellForeColorSource { ControlText }

    /// <summary>How a column sorts when its header is clicked.</summary>
    public enum ColumnAutoSortType { None }

    /// <summary>What a click selects: whole rows or single cells.</summary>
    public enum SelectionGranularity { Row, Cell }

    /// <summary>Which rows a measurement looks at.</summary>
    public enum RowScope { DisplayedRow }

    /// <summary>What dragging cells does.</summary>
    public enum CellDragBehavior { Move }

    /// <summary>Which grid lines are drawn.</summary>
    public enum GridLinesDisplayType { Both }

    /// <summary>How empty cells are shown.</summary>
    public enum NullBehavior { DisplayNullRepresentation }

    /// <summary>What dragging rows does.</summary>
    public enum RowDragBehavior { Move }

    /// <summary>How a selected row is highlighted.</summary>
    public enum RowHighlightType { Cell }

    /// <summary>What a click on white space does.</summary>
    public enum WhitespaceClickBehavior { ClearSelection }

    #endregion
}
