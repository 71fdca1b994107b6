// Stand-in for the vendor's extended tree-grid control (built on the third-party tree-grid
// library): a small working replacement written from its callers.

namespace Vector.CANalyzer.ExtendedSandGrid
{
    // Usings inside the namespace so that no type of an enclosing Vector namespace captures them.
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using Divelements.SandGrid;
    using Divelements.SandGrid.Rendering;

    /// <summary>
    /// A double-buffered tree grid: column headers, indented rows with expand buttons, cell
    /// images and texts, row or cell selection, a vertical scroll bar and item dragging.
    /// </summary>
    public class ExtendedSandGrid : Control
    {
        #region Fields

        private readonly InnerGrid moGrid;
        private readonly VScrollBar moScrollBar = new VScrollBar();
        private bool mbScrollBarShown;
        private ISandGridRenderer moRenderer = new GridExtendedRenderer();
        private GridElement moAnchor;
        private GridElement moDragElement;
        private GridElement moPendingSelect;
        private Point mDragOrigin;

        #endregion

        /// <summary>Creates an empty grid.</summary>
        public ExtendedSandGrid()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            BackColor = SystemColors.Window;
            moGrid = new InnerGrid(this);
            moGrid.ExpandCollapse += OnGridExpandCollapse;
            moGrid.LayoutRebuilt += UpdateScrollBar;
            moScrollBar.Visible = false;
            moScrollBar.ValueChanged += delegate { moGrid.mnScrollOffset = moScrollBar.Value; Invalidate(); };
            Controls.Add(moScrollBar);
        }

        #region Events

        /// <summary>Raised before a row in this grid collapses (also when code clears Expanded).</summary>
        public event GridRowExpandCollapseEventHandler BeforeCollapse;

        /// <summary>Raised after a row in this grid expanded (also when code sets Expanded).</summary>
        public event GridRowExpandCollapseEventHandler AfterExpand;

        /// <summary>Raised when the selection is dragged; Item is SelectedElements.</summary>
        public event ItemDragEventHandler ItemDrag;

        #endregion

        #region Properties

        /// <summary>The columns, left to right.</summary>
        public GridColumnCollection Columns => moGrid.Columns;

        /// <summary>The top-level rows.</summary>
        public GridRowCollection Rows => moGrid.Rows;

        /// <summary>Every row at every level (collapsed ones included) in display order, as a snapshot.</summary>
        public GridRow[] FlatRows => moGrid.FlatRows.ToArray();

        /// <summary>The selected rows or cells.</summary>
        public SelectedElementCollection SelectedElements => moGrid.Selection;

        /// <summary>Whether clicks select rows or cells; a change clears the selection.</summary>
        public SelectionGranularity SelectionGranularity
        {
            get => moGrid.meGranularity;
            set
            {
                if (moGrid.meGranularity != value)
                {
                    moGrid.meGranularity = value;
                    moGrid.ClearSelection();
                    moAnchor = null;
                }
            }
        }

        /// <summary>The client area where rows are shown: below the header, left of the scroll bar.</summary>
        public Rectangle ScrollableViewportBounds
        {
            get
            {
                moGrid.EnsureLayout();
                int nHeader = moGrid.HeaderHeight;
                int nWidth = ClientSize.Width - (mbScrollBarShown ? moScrollBar.Width : 0);
                return new Rectangle(0, nHeader, Math.Max(0, nWidth), Math.Max(0, ClientSize.Height - nHeader));
            }
        }

        /// <summary>Supplies colours and the grid line pen (used when it is a GridExtendedRenderer).</summary>
        public ISandGridRenderer Renderer
        {
            get => moRenderer;
            set { moRenderer = value; Invalidate(); }
        }

        /// <summary>Text shown for cells with empty text.</summary>
        public string NullRepresentation
        {
            get => moGrid.msNullRepresentation;
            set { moGrid.msNullRepresentation = value ?? string.Empty; Invalidate(); }
        }

        /// <summary>Pixels between a cell image and its text.</summary>
        public int ImageTextSeparation
        {
            get => moGrid.mnImageTextSeparation;
            set { moGrid.mnImageTextSeparation = value; Invalidate(); }
        }

        /// <summary>Whether rows with nested rows show an expand button.</summary>
        public bool ShowTreeButtons
        {
            get => moGrid.mbShowTreeButtons;
            set { moGrid.mbShowTreeButtons = value; Invalidate(); }
        }

        /// <summary>Whether every second displayed row gets the renderer's alternate background.</summary>
        public bool ShadeAlternateRows { get; set; } = true;

        /// <summary>Designer setting; not used by this grid.</summary>
        public CellDragBehavior CellDragBehavior { get; set; }

        /// <summary>Designer setting; grid lines are always drawn.</summary>
        public GridLinesDisplayType GridLines { get; set; }

        /// <summary>Designer setting; empty cells always show NullRepresentation.</summary>
        public NullBehavior NullBehavior { get; set; }

        /// <summary>Designer setting; not used by this grid.</summary>
        public RowDragBehavior RowDragBehavior { get; set; }

        /// <summary>Designer setting; not used by this grid.</summary>
        public RowHighlightType RowHighlightType { get; set; }

        /// <summary>Designer setting; a click on white space always clears the selection.</summary>
        public WhitespaceClickBehavior WhitespaceClickBehavior { get; set; }

        /// <summary>Designer setting; not used by this grid.</summary>
        public ExtendedMouseEditMode ExtendedMouseEditMode { get; set; }

        /// <summary>Designer setting; not used by this grid.</summary>
        public bool EnableBands { get; set; }

        /// <summary>Designer setting; not used by this grid.</summary>
        public bool EnableSpanningHeader { get; set; }

        /// <summary>Designer setting; not used by this grid.</summary>
        public bool StretchPrimaryGrid { get; set; }

        #endregion

        #region Coordinates and hit testing

        /// <summary>Converts a grid point (unscrolled content) to client coordinates.</summary>
        public Point PointFromGrid(Point point) => new Point(point.X, point.Y - moGrid.mnScrollOffset);

        /// <summary>Converts a client point to grid coordinates.</summary>
        public Point PointToGrid(Point point) => new Point(point.X, point.Y + moGrid.mnScrollOffset);

        /// <summary>The row (or in Cell granularity the cell) shown at a grid point; null elsewhere.</summary>
        public GridElement GetElementAt(Point point)
        {
            if (!ScrollableViewportBounds.Contains(PointFromGrid(point)))
            {
                return null;
            }
            return moGrid.GetElementAt(point);
        }

        private GridRow GetDisplayedRowAt(Point oClientPoint)
            => ScrollableViewportBounds.Contains(oClientPoint) ? moGrid.GetRowAt(PointToGrid(oClientPoint)) : null;

        #endregion

        #region Mouse

        /// <summary>
        /// Left: tree button toggles, otherwise selects (Ctrl toggles, Shift extends, white space
        /// clears). Right: selects the element under the mouse unless it is selected.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (CanFocus)
            {
                Focus();
            }
            moDragElement = null;
            moPendingSelect = null;
            Point oGridPoint = PointToGrid(e.Location);
            GridRow oRow = GetDisplayedRowAt(e.Location);
            if (e.Button == MouseButtons.Left && oRow != null && moGrid.GetTreeButtonBounds(oRow).Contains(oGridPoint))
            {
                oRow.Expanded = !oRow.Expanded;
                return;
            }
            GridElement oElement = GetElementAt(oGridPoint);
            if (e.Button == MouseButtons.Right)
            {
                if (oElement != null && !moGrid.Selection.Contains(oElement))
                {
                    moGrid.SelectOnly(oElement);
                    moAnchor = oElement;
                }
                return;
            }
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            if (oElement == null)
            {
                moGrid.ClearSelection();
                moAnchor = null;
                return;
            }
            Keys eModifiers = ModifierKeys;
            if ((eModifiers & Keys.Shift) != 0 && moAnchor != null && moGrid.IsAttached(moAnchor))
            {
                moGrid.SelectRange(moAnchor, oElement, (eModifiers & Keys.Control) != 0);
            }
            else if ((eModifiers & Keys.Control) != 0)
            {
                moGrid.ToggleSelection(oElement);
                moAnchor = oElement;
            }
            else
            {
                if (moGrid.Selection.Contains(oElement))
                {
                    // Keep a multiple selection for a drag; mouse up narrows it to this element.
                    moPendingSelect = oElement;
                }
                else
                {
                    moGrid.SelectOnly(oElement);
                }
                moAnchor = oElement;
            }
            if (moGrid.Selection.Contains(oElement))
            {
                moDragElement = oElement;
                mDragOrigin = e.Location;
            }
        }

        /// <summary>With the left button down on a selected element, leaving the drag box raises ItemDrag.</summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (moDragElement == null || (e.Button & MouseButtons.Left) == 0)
            {
                return;
            }
            Size oDragSize = SystemInformation.DragSize;
            Rectangle oDragBox = new Rectangle(mDragOrigin, oDragSize);
            oDragBox.Offset(-oDragSize.Width / 2, -oDragSize.Height / 2);
            if (oDragBox.Contains(e.Location))
            {
                return;
            }
            moDragElement = null;
            moPendingSelect = null;
            ItemDrag?.Invoke(this, new ItemDragEventArgs(MouseButtons.Left, moGrid.Selection));
        }

        /// <summary>A click on a selected element that did not become a drag selects only that element.</summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button == MouseButtons.Left && moPendingSelect != null && moGrid.IsAttached(moPendingSelect))
            {
                moGrid.SelectOnly(moPendingSelect);
            }
            moPendingSelect = null;
            moDragElement = null;
        }

        /// <summary>A double click on a row with nested rows (not on its button) toggles it.</summary>
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            GridRow oRow = GetDisplayedRowAt(e.Location);
            if (e.Button == MouseButtons.Left && oRow != null && oRow.NestedRows.Count > 0
                && !moGrid.GetTreeButtonBounds(oRow).Contains(PointToGrid(e.Location)))
            {
                oRow.Expanded = !oRow.Expanded;
            }
        }

        /// <summary>Scrolls three rows per wheel notch.</summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if (mbScrollBarShown)
            {
                int nMax = moScrollBar.Maximum - moScrollBar.LargeChange + 1;
                int nValue = moScrollBar.Value - e.Delta / 120 * 3 * moGrid.RowHeight;
                moScrollBar.Value = Math.Max(0, Math.Min(nMax, nValue));
            }
        }

        /// <summary>
        /// Drags the data while a mouse button is held. With no button held there is nothing to
        /// drag with, so it returns at once instead of waiting for the next click.
        /// </summary>
        public new DragDropEffects DoDragDrop(object data, DragDropEffects allowedEffects)
        {
            return MouseButtons == MouseButtons.None ? DragDropEffects.None : base.DoDragDrop(data, allowedEffects);
        }

        #endregion

        #region Layout

        /// <summary>Relayouts the scroll bar after a size change.</summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            UpdateScrollBar();
        }

        /// <summary>Relayouts rows and scroll bar after a font change.</summary>
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            UpdateScrollBar();
            Invalidate();
        }

        private void UpdateScrollBar()
        {
            if (moGrid == null)
            {
                return; // called by the base constructor
            }
            int nHeader = moGrid.HeaderHeight;
            int nView = ClientSize.Height - nHeader;
            int nContent = moGrid.DisplayedRows.Count * moGrid.RowHeight;
            mbScrollBarShown = nView > 0 && nContent > nView;
            if (mbScrollBarShown)
            {
                int nOffset = Math.Max(0, Math.Min(moGrid.mnScrollOffset, nContent - nView));
                moScrollBar.SetBounds(ClientSize.Width - moScrollBar.Width, nHeader, moScrollBar.Width, nView);
                moScrollBar.Maximum = nContent - 1;
                moScrollBar.LargeChange = nView;
                moScrollBar.SmallChange = moGrid.RowHeight;
                moScrollBar.Value = nOffset;
                moGrid.mnScrollOffset = nOffset;
            }
            else
            {
                moGrid.mnScrollOffset = 0;
            }
            moScrollBar.Visible = mbScrollBarShown;
        }

        private void OnGridExpandCollapse(GridRow oRow, bool bExpanded)
        {
            (bExpanded ? AfterExpand : BeforeCollapse)?.Invoke(this, new GridRowExpandCollapseEventArgs(oRow));
        }

        #endregion

        #region Painting

        /// <summary>Paints the displayed rows inside the viewport, then the header.</summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle oViewport = ScrollableViewportBounds;
            GridExtendedRenderer oRenderer = moRenderer as GridExtendedRenderer ?? new GridExtendedRenderer();
            List<GridRow> oRows = moGrid.DisplayedRows;
            int nRowHeight = moGrid.RowHeight;
            using (Pen oLinePen = oRenderer.CreateGridLinePen())
            {
                g.SetClip(oViewport);
                int nFirst = moGrid.mnScrollOffset / nRowHeight;
                int nLast = Math.Min(oRows.Count - 1, (moGrid.mnScrollOffset + oViewport.Height) / nRowHeight);
                for (int i = nFirst; i <= nLast; i++)
                {
                    PaintRow(g, oRows[i], i, oRenderer, oLinePen);
                }
                g.ResetClip();
                PaintHeader(g);
            }
            base.OnPaint(e);
        }

        private void PaintRow(Graphics g, GridRow oRow, int nDisplayIndex, GridExtendedRenderer oRenderer, Pen oLinePen)
        {
            Rectangle oBounds = oRow.Bounds;
            oBounds.Location = PointFromGrid(oBounds.Location);
            if (ShadeAlternateRows && nDisplayIndex % 2 == 1)
            {
                Color oShade = Color.FromArgb(oRenderer.AlternateRowOpacity, oRenderer.AlternateRowBackgroundColor);
                using (Brush oBrush = new SolidBrush(oShade))
                {
                    g.FillRectangle(oBrush, oBounds);
                }
            }
            bool bRowSelected = moGrid.Selection.Contains(oRow);
            int nLeft = 0;
            for (int c = 0; c < moGrid.Columns.Count; c++)
            {
                GridColumn oColumn = moGrid.Columns[c];
                Rectangle oCellBounds = new Rectangle(nLeft, oBounds.Y, oColumn.Width, oBounds.Height);
                GridCell oCell = c < oRow.Cells.Count ? oRow.Cells[c] : null;
                bool bSelected = bRowSelected || moGrid.Selection.Contains(oCell);
                if (bSelected)
                {
                    g.FillRectangle(SystemBrushes.Highlight, oCellBounds);
                }
                Rectangle oContent = oCellBounds;
                oContent.Inflate(-InnerGrid.kCellPadding, 0);
                if (c == 0)
                {
                    PaintTreeButton(g, oRow, oBounds);
                    oContent.X += moGrid.GetIndent(oRow);
                    oContent.Width -= moGrid.GetIndent(oRow);
                }
                if (oCell != null)
                {
                    PaintCellContent(g, oCell, oColumn, oContent, bSelected);
                }
                g.DrawLine(oLinePen, oCellBounds.Right - 1, oCellBounds.Top,
                    oCellBounds.Right - 1, oCellBounds.Bottom - 1);
                nLeft += oColumn.Width;
            }
            g.DrawLine(oLinePen, oBounds.Left, oBounds.Bottom - 1, oBounds.Right - 1, oBounds.Bottom - 1);
        }

        private void PaintCellContent(Graphics g, GridCell oCell, GridColumn oColumn, Rectangle oContent,
            bool bSelected)
        {
            if (oCell.Image != null && oContent.Width > 0)
            {
                int nSize = Math.Min(oCell.Image.Height, oContent.Height - 2);
                int nWidth = Math.Min(oCell.Image.Width, oContent.Width);
                int nTop = oContent.Y + (oContent.Height - nSize) / 2;
                g.DrawImage(oCell.Image, new Rectangle(oContent.X, nTop, nWidth, nSize));
                oContent.X += nWidth + moGrid.mnImageTextSeparation;
                oContent.Width -= nWidth + moGrid.mnImageTextSeparation;
            }
            TextRenderer.DrawText(g, moGrid.GetDisplayText(oCell), Font, oContent,
                bSelected ? SystemColors.HighlightText : ForeColor, GetTextFlags(oColumn.CellHorizontalAlignment));
        }

        private void PaintTreeButton(Graphics g, GridRow oRow, Rectangle oRowBounds)
        {
            Rectangle oButton = moGrid.GetTreeButtonBounds(oRow);
            if (oButton.IsEmpty)
            {
                return;
            }
            Rectangle oBox = new Rectangle(oButton.X + (oButton.Width - 9) / 2,
                oRowBounds.Y + (oRowBounds.Height - 9) / 2, 8, 8);
            g.FillRectangle(SystemBrushes.Window, oBox);
            g.DrawRectangle(SystemPens.ControlDark, oBox);
            g.DrawLine(SystemPens.ControlText, oBox.X + 2, oBox.Y + 4, oBox.Right - 2, oBox.Y + 4);
            if (!oRow.Expanded)
            {
                g.DrawLine(SystemPens.ControlText, oBox.X + 4, oBox.Y + 2, oBox.X + 4, oBox.Bottom - 2);
            }
        }

        private void PaintHeader(Graphics g)
        {
            int nHeight = moGrid.HeaderHeight;
            g.FillRectangle(SystemBrushes.Control, 0, 0, ClientSize.Width, nHeight);
            int nLeft = 0;
            foreach (GridColumn oColumn in moGrid.Columns)
            {
                Rectangle oText = new Rectangle(nLeft, 0, oColumn.Width, nHeight);
                oText.Inflate(-InnerGrid.kCellPadding, 0);
                TextRenderer.DrawText(g, oColumn.HeaderText, Font, oText, SystemColors.ControlText,
                    GetTextFlags(oColumn.HeaderHorizontalAlignment));
                nLeft += oColumn.Width;
                g.DrawLine(SystemPens.ControlDark, nLeft - 1, 2, nLeft - 1, nHeight - 3);
            }
            g.DrawLine(SystemPens.ControlDark, 0, nHeight - 1, ClientSize.Width, nHeight - 1);
        }

        private static TextFormatFlags GetTextFlags(StringAlignment eAlignment)
        {
            TextFormatFlags eFlags = TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine
                | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix;
            switch (eAlignment)
            {
                case StringAlignment.Center:
                    return eFlags | TextFormatFlags.HorizontalCenter;
                case StringAlignment.Far:
                    return eFlags | TextFormatFlags.Right;
                default:
                    return eFlags | TextFormatFlags.Left;
            }
        }

        #endregion
    }
}
