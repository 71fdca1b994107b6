// Stand-in for the third-party tree-grid library's grid surface (row layout, hit testing,
// selection): a small working replacement written from its callers.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Divelements.SandGrid
{
    /// <summary>
    /// The grid surface behind a grid control: rows, columns, selection and their layout. Grid
    /// coordinates are the unscrolled content: the header on top, then displayed row i at
    /// HeaderHeight + i * RowHeight.
    /// </summary>
    public class InnerGrid
    {
        #region Fields

        internal const int kIndent = 16;
        internal const int kTreeButtonWidth = 16;
        internal const int kCellPadding = 3;

        private readonly Control moOwner;
        private readonly List<GridRow> mFlatRows = new List<GridRow>();
        private readonly List<GridRow> mDisplayedRows = new List<GridRow>();
        private bool mbLayoutDirty = true;
        internal int mnScrollOffset;
        internal SelectionGranularity meGranularity = SelectionGranularity.Row;
        internal string msNullRepresentation = string.Empty;
        internal int mnImageTextSeparation = 2;
        internal bool mbShowTreeButtons = true;

        /// <summary>Raised with (row, true) after a row expanded, (row, false) before it collapses.</summary>
        internal event Action<GridRow, bool> ExpandCollapse;

        /// <summary>Raised after the displayed rows were laid out anew.</summary>
        internal event Action LayoutRebuilt;

        #endregion

        internal InnerGrid(Control oOwner)
        {
            moOwner = oOwner;
            Rows = new GridRowCollection(null, this);
            Columns = new GridColumnCollection(this);
        }

        #region Model

        internal GridRowCollection Rows { get; }

        internal GridColumnCollection Columns { get; }

        internal SelectedElementCollection Selection { get; } = new SelectedElementCollection();

        internal void Invalidate() => moOwner.Invalidate();

        internal void MarkDirty()
        {
            mbLayoutDirty = true;
            moOwner.Invalidate();
        }

        internal void RaiseExpandCollapse(GridRow oRow, bool bExpanded)
        {
            ExpandCollapse?.Invoke(oRow, bExpanded);
        }

        /// <summary>After rows or cells left the grid: drops them from the selection and relayouts.</summary>
        internal void OnElementsRemoved()
        {
            Selection.RemoveWhere(e => !IsAttached(e));
            MarkDirty();
        }

        /// <summary>Whether the element (a row, or a cell still in its row) is in this grid.</summary>
        internal bool IsAttached(GridElement oElement)
            => oElement != null && oElement.Index >= 0 && oElement.Grid == this;

        internal static GridRow RowOf(GridElement oElement) => oElement as GridRow ?? (GridRow)oElement.ParentElement;

        #endregion

        #region Layout

        internal int RowHeight => Math.Max(moOwner.Font.Height + 4, 18);

        internal int HeaderHeight => moOwner.Font.Height + 8;

        internal int TotalColumnWidth
        {
            get
            {
                int nWidth = 0;
                foreach (GridColumn oColumn in Columns)
                {
                    nWidth += oColumn.Width;
                }
                return nWidth;
            }
        }

        /// <summary>Every row, depth first, collapsed ones included.</summary>
        internal List<GridRow> FlatRows
        {
            get
            {
                EnsureLayout();
                return mFlatRows;
            }
        }

        /// <summary>The rows not hidden by a collapsed ancestor, top to bottom.</summary>
        internal List<GridRow> DisplayedRows
        {
            get
            {
                EnsureLayout();
                return mDisplayedRows;
            }
        }

        /// <summary>Rebuilds the flat and the displayed row lists if the tree changed.</summary>
        internal void EnsureLayout()
        {
            if (mbLayoutDirty)
            {
                mbLayoutDirty = false;
                mFlatRows.Clear();
                mDisplayedRows.Clear();
                AddRows(Rows, true);
                LayoutRebuilt?.Invoke();
            }
        }

        private void AddRows(GridRowCollection oRows, bool bDisplayed)
        {
            foreach (GridRow oRow in oRows)
            {
                oRow.mnFlatIndex = mFlatRows.Count;
                mFlatRows.Add(oRow);
                oRow.mnDisplayIndex = bDisplayed ? mDisplayedRows.Count : -1;
                if (bDisplayed)
                {
                    mDisplayedRows.Add(oRow);
                }
                AddRows(oRow.NestedRows, bDisplayed && oRow.Expanded);
            }
        }

        internal int GetFlatIndex(GridRow oRow)
        {
            EnsureLayout();
            return oRow.mnFlatIndex;
        }

        internal Rectangle GetRowBounds(GridRow oRow)
        {
            EnsureLayout();
            if (oRow.mnDisplayIndex < 0)
            {
                return Rectangle.Empty;
            }
            return new Rectangle(0, HeaderHeight + oRow.mnDisplayIndex * RowHeight, TotalColumnWidth, RowHeight);
        }

        /// <summary>Space before the content of a row's first cell: indentation plus the tree button.</summary>
        internal int GetIndent(GridRow oRow)
            => oRow.IndentationLevel * kIndent + (mbShowTreeButtons ? kTreeButtonWidth : 0);

        /// <summary>The expand button area of a row in grid coordinates; empty without nested rows.</summary>
        internal Rectangle GetTreeButtonBounds(GridRow oRow)
        {
            Rectangle oBounds = GetRowBounds(oRow);
            if (!mbShowTreeButtons || oRow.NestedRows.Count == 0 || oBounds.IsEmpty)
            {
                return Rectangle.Empty;
            }
            return new Rectangle(oRow.IndentationLevel * kIndent, oBounds.Y, kTreeButtonWidth, oBounds.Height);
        }

        /// <summary>The text a cell shows: its text, or NullRepresentation when that is empty.</summary>
        internal string GetDisplayText(GridCell oCell) => oCell.Text.Length == 0 ? msNullRepresentation : oCell.Text;

        internal int MeasureColumn(GridColumn oColumn, bool bIncludeHeader)
        {
            int nIndex = oColumn.Index;
            Font oFont = moOwner.Font;
            int nMax = 0;
            if (bIncludeHeader)
            {
                nMax = TextRenderer.MeasureText(oColumn.HeaderText, oFont).Width + 2 * kCellPadding;
            }
            foreach (GridRow oRow in DisplayedRows)
            {
                if (oRow.Cells.IsValidIndex(nIndex))
                {
                    GridCell oCell = oRow.Cells[nIndex];
                    int nWidth = TextRenderer.MeasureText(GetDisplayText(oCell), oFont).Width + 2 * kCellPadding;
                    nWidth += oCell.Image == null ? 0 : oCell.Image.Width + mnImageTextSeparation;
                    nWidth += nIndex == 0 ? GetIndent(oRow) : 0;
                    nMax = Math.Max(nMax, nWidth);
                }
            }
            return nMax;
        }

        #endregion

        #region Hit testing

        /// <summary>The column under a point (only its X counts), or null.</summary>
        public GridColumn GetColumnAt(Point point)
        {
            int nLeft = 0;
            foreach (GridColumn oColumn in Columns)
            {
                if (point.X >= nLeft && point.X < nLeft + oColumn.Width)
                {
                    return oColumn;
                }
                nLeft += oColumn.Width;
            }
            return null;
        }

        /// <summary>The displayed row under a grid point, or null.</summary>
        internal GridRow GetRowAt(Point oPoint)
        {
            int nOffset = oPoint.Y - HeaderHeight;
            if (nOffset < 0 || oPoint.X < 0 || oPoint.X >= TotalColumnWidth)
            {
                return null;
            }
            int nIndex = nOffset / RowHeight;
            return nIndex < DisplayedRows.Count ? mDisplayedRows[nIndex] : null;
        }

        /// <summary>The row under a grid point, or in Cell granularity its cell; null on white space.</summary>
        internal GridElement GetElementAt(Point oPoint)
        {
            GridRow oRow = GetRowAt(oPoint);
            if (oRow == null || meGranularity == SelectionGranularity.Row)
            {
                return oRow;
            }
            GridColumn oColumn = GetColumnAt(oPoint);
            int nIndex = oColumn == null ? -1 : oColumn.Index;
            return oRow.Cells.IsValidIndex(nIndex) ? oRow.Cells[nIndex] : null;
        }

        #endregion

        #region Selection

        internal void ClearSelection()
        {
            Selection.Clear();
            Invalidate();
        }

        internal void SelectOnly(GridElement oElement)
        {
            Selection.Clear();
            Selection.Add(oElement);
            Invalidate();
        }

        internal void ToggleSelection(GridElement oElement)
        {
            if (Selection.Contains(oElement))
            {
                Selection.Remove(oElement);
            }
            else
            {
                Selection.Add(oElement);
            }
            Invalidate();
        }

        /// <summary>
        /// Selects the displayed rows from the anchor's row to the element's row; in Cell
        /// granularity the cells of those rows between both columns.
        /// </summary>
        internal void SelectRange(GridElement oAnchor, GridElement oElement, bool bAdd)
        {
            EnsureLayout();
            int nFrom = RowOf(oAnchor).mnDisplayIndex;
            int nTo = RowOf(oElement).mnDisplayIndex;
            if (nFrom < 0)
            {
                SelectOnly(oElement);
                return;
            }
            if (!bAdd)
            {
                Selection.Clear();
            }
            int nFirstColumn = Math.Min(oAnchor.Index, oElement.Index);
            int nLastColumn = Math.Max(oAnchor.Index, oElement.Index);
            for (int i = Math.Min(nFrom, nTo); i <= Math.Max(nFrom, nTo); i++)
            {
                GridRow oRow = mDisplayedRows[i];
                if (meGranularity == SelectionGranularity.Row)
                {
                    Selection.Add(oRow);
                }
                for (int c = nFirstColumn; meGranularity == SelectionGranularity.Cell && c <= nLastColumn; c++)
                {
                    if (oRow.Cells.IsValidIndex(c))
                    {
                        Selection.Add(oRow.Cells[c]);
                    }
                }
            }
            Invalidate();
        }

        #endregion
    }
}
