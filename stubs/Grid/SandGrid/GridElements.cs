// Stand-in for the third-party tree-grid library's element model (elements, rows, cells and
// their collections): a small working replacement written from its callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;

namespace Divelements.SandGrid
{
    /// <summary>Something a grid can show and select: a row or a cell.</summary>
    public abstract class GridElement
    {
        internal GridElement()
        {
        }

        /// <summary>Free user data.</summary>
        public object Tag { get; set; }

        /// <summary>Position in the owning collection (a cell's column), -1 when detached.</summary>
        public abstract int Index { get; }

        /// <summary>A cell's row, a nested row's parent row; null for a top-level row.</summary>
        public abstract GridElement ParentElement { get; }

        /// <summary>The grid surface showing this element; null while it is not in a grid.</summary>
        public abstract InnerGrid Grid { get; }
    }

    /// <summary>A row with cells and nested rows.</summary>
    public class GridRow : GridElement
    {
        #region Fields

        private readonly GridCellCollection mCells;
        private readonly GridRowCollection mNestedRows;
        private bool mbExpanded;
        internal GridRowCollection moOwner;
        internal int mnFlatIndex = -1;
        internal int mnDisplayIndex = -1;

        #endregion

        /// <summary>Creates a collapsed row holding the given cells in that order.</summary>
        public GridRow(GridCell[] cells)
        {
            mCells = new GridCellCollection(this);
            mNestedRows = new GridRowCollection(this, null);
            foreach (GridCell oCell in cells)
            {
                mCells.Insert(mCells.Count, oCell);
            }
        }

        #region Properties

        /// <summary>The cells; cell i is shown in column i, cells beyond the columns are data only.</summary>
        public GridCellCollection Cells => mCells;

        /// <summary>The child rows, shown while this row is expanded.</summary>
        public GridRowCollection NestedRows => mNestedRows;

        /// <summary>
        /// Whether the children are shown. In a grid, collapsing raises BeforeCollapse first and
        /// expanding raises AfterExpand afterwards.
        /// </summary>
        public bool Expanded
        {
            get => mbExpanded;
            set
            {
                InnerGrid oGrid = Grid;
                if (mbExpanded == value)
                {
                    return;
                }
                if (!value)
                {
                    oGrid?.RaiseExpandCollapse(this, false);
                }
                mbExpanded = value;
                oGrid?.MarkDirty();
                if (value)
                {
                    oGrid?.RaiseExpandCollapse(this, true);
                }
            }
        }

        /// <summary>The parent row, null at the top level.</summary>
        public GridRow ParentRow => moOwner?.moParentRow;

        /// <summary>0 at the top level, +1 per nesting level.</summary>
        public int IndentationLevel => ParentRow == null ? 0 : ParentRow.IndentationLevel + 1;

        /// <summary>
        /// Position among all rows of the grid (depth first, collapsed ones included): unique per
        /// row, -1 outside a grid.
        /// </summary>
        public int IndexInGrid => Grid == null ? -1 : Grid.GetFlatIndex(this);

        /// <summary>The painted area in grid coordinates; empty while the row is not displayed.</summary>
        public Rectangle Bounds => Grid == null ? Rectangle.Empty : Grid.GetRowBounds(this);

        /// <inheritdoc/>
        public override int Index => moOwner == null ? -1 : moOwner.IndexOf(this);

        /// <inheritdoc/>
        public override GridElement ParentElement => ParentRow;

        /// <inheritdoc/>
        public override InnerGrid Grid => moOwner?.Grid;

        #endregion

        #region Methods

        /// <summary>All rows below this one at any depth, depth first.</summary>
        public GridRow[] GetDescendants()
        {
            List<GridRow> oRows = new List<GridRow>();
            AddDescendants(oRows);
            return oRows.ToArray();
        }

        /// <summary>Takes the row out of its collection (and out of the selection).</summary>
        public void Remove() => moOwner?.Remove(this);

        private void AddDescendants(List<GridRow> oRows)
        {
            foreach (GridRow oRow in mNestedRows)
            {
                oRows.Add(oRow);
                oRow.AddDescendants(oRows);
            }
        }

        #endregion
    }

    /// <summary>A text cell with an optional image.</summary>
    public class GridCell : GridElement
    {
        private string msText;
        private Image moImage;
        internal GridRow moRow;

        /// <summary>An empty cell.</summary>
        public GridCell() : this(string.Empty, null)
        {
        }

        /// <summary>A cell showing text.</summary>
        public GridCell(string text) : this(text, null)
        {
        }

        /// <summary>A cell showing an image followed by text.</summary>
        public GridCell(string text, Image image)
        {
            msText = text ?? string.Empty;
            moImage = image;
        }

        /// <summary>The shown text; never null.</summary>
        public string Text
        {
            get => msText;
            set { msText = value ?? string.Empty; Grid?.Invalidate(); }
        }

        /// <summary>The image drawn before the text, or null.</summary>
        public Image Image
        {
            get => moImage;
            set { moImage = value; Grid?.Invalidate(); }
        }

        /// <inheritdoc/>
        public override int Index => moRow == null ? -1 : moRow.Cells.IndexOf(this);

        /// <inheritdoc/>
        public override GridElement ParentElement => moRow;

        /// <inheritdoc/>
        public override InnerGrid Grid => moRow?.Grid;

        /// <summary>Sets the value; the text becomes its string form.</summary>
        public virtual void SetValue(object value)
        {
            Text = Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        /// <summary>The value; for a plain cell its text.</summary>
        public virtual object GetValue() => msText;
    }

    /// <summary>The cells of a row.</summary>
    public class GridCellCollection : IEnumerable<GridCell>
    {
        private readonly List<GridCell> mCells = new List<GridCell>();
        private readonly GridRow moRow;

        internal GridCellCollection(GridRow oRow)
        {
            moRow = oRow;
        }

        /// <summary>The cell at a position.</summary>
        public GridCell this[int index] => mCells[index];

        /// <summary>Number of cells.</summary>
        public int Count => mCells.Count;

        /// <summary>Whether index addresses a cell.</summary>
        public bool IsValidIndex(int index) => index >= 0 && index < mCells.Count;

        /// <summary>Puts a cell at index.</summary>
        public void Insert(int index, GridCell cell)
        {
            cell.moRow = moRow;
            mCells.Insert(index, cell);
            moRow.Grid?.Invalidate();
        }

        /// <summary>Removes the cell at index (and drops it from the selection).</summary>
        public void RemoveAt(int index)
        {
            mCells[index].moRow = null;
            mCells.RemoveAt(index);
            moRow.Grid?.OnElementsRemoved();
        }

        /// <summary>Enumerates the cells in order.</summary>
        public IEnumerator<GridCell> GetEnumerator() => mCells.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        internal int IndexOf(GridCell oCell) => mCells.IndexOf(oCell);
    }

    /// <summary>The top-level rows of a grid, or the nested rows of a row.</summary>
    public class GridRowCollection : IEnumerable<GridRow>
    {
        private readonly List<GridRow> mRows = new List<GridRow>();
        private readonly InnerGrid moRootGrid;
        internal readonly GridRow moParentRow;

        internal GridRowCollection(GridRow oParentRow, InnerGrid oRootGrid)
        {
            moParentRow = oParentRow;
            moRootGrid = oRootGrid;
        }

        /// <summary>The row at a position.</summary>
        public GridRow this[int index] => mRows[index];

        /// <summary>Number of rows (not counting nested ones).</summary>
        public int Count => mRows.Count;

        internal InnerGrid Grid => moParentRow != null ? moParentRow.Grid : moRootGrid;

        /// <summary>Puts the row at index; a row that sits in another collection is moved.</summary>
        public void Insert(int index, GridRow row)
        {
            row.moOwner?.Remove(row);
            mRows.Insert(index, row);
            row.moOwner = this;
            Grid?.MarkDirty();
        }

        /// <summary>Takes the row out; it and its descendants leave the selection.</summary>
        public void Remove(GridRow row)
        {
            if (row.moOwner == this)
            {
                mRows.Remove(row);
                row.moOwner = null;
                Grid?.OnElementsRemoved();
            }
        }

        /// <summary>Removes all rows; they and their descendants leave the selection.</summary>
        public void Clear()
        {
            foreach (GridRow oRow in mRows)
            {
                oRow.moOwner = null;
            }
            mRows.Clear();
            Grid?.OnElementsRemoved();
        }

        /// <summary>Enumerates the rows in order.</summary>
        public IEnumerator<GridRow> GetEnumerator() => mRows.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        internal int IndexOf(GridRow oRow) => mRows.IndexOf(oRow);
    }
}
