/*
 * Exercises the statistics monitor's grid inside the example host window. Each test builds a
 * HostSession and drives toolbar buttons, menu items, dialogs and synthetic mouse events through
 * private fields found by reflection. It then checks grid rows, clipboard text, defined system
 * variables and the configuration's modified count. OpenChannel1 and Path find the starting view
 * and rows by first-cell text, so every expectation rests on HostSession.Input. The tests share
 * the process-wide clipboard, and the assembly turns off parallel test runs.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Divelements.SandGrid;
using Vector.CANalyzer.AFDX.StatisticsMonitor;
using Clipboard = System.Windows.Forms.Clipboard;
using DragAndDrop = Vector.CANalyzer.DataExchange.DragAndDrop;
using Vector.CANoe.SystemVariables;
using HostStandIn;
using Xunit;

namespace AFDXStatisticsMonitor.Tests
{
    public class GridActionTests
    {
        /// <summary>The window with channel 1 chosen in the channel box (the SV view, collapsed).</summary>
        private static HostSession OpenChannel1()
        {
            HostSession session = new HostSession();
            // Index 0 picks the first entry of the channel box. DoEvents lets queued handling of
            // the selection run before callers search the grid.
            session.ChannelBox.SelectedIndex = 0;
            Application.DoEvents();
            return session;
        }

        /// <summary>The row reached by names from the top level down.</summary>
        private static GridRow Path(HostSession session, params string[] names)
        {
            // Path starts at the top-level rows and steps one nesting level down for each name.
            IEnumerable<GridRow> rows = session.Grid.Rows;
            GridRow row = null;
            foreach (string name in names)
            {
                // First throws when no row has the name, so a wrong path fails the test here. An
                // empty names list returns null.
                row = rows.First(r => r.Cells[0].Text == name);
                rows = row.NestedRows;
            }
            return row;
        }

        /// <summary>
        /// The item's state reflects the selected row only after OpenContextMenu has shown the
        /// menu.
        /// </summary>
        private static bool Enabled(HostSession session, string item)
        {
            return session.Field<ToolStripItem>(item).Enabled;
        }

        [Fact]
        public void StatisticsDialogHidesAndShowsRowsAndMarksModified()
        {
            using (HostSession session = new HostSession())
            {
                // This baseline means the later assertions count only the modifications made in
                // this test.
                int nModified = session.App.Configuration.SetModifiedCount;
                List<string> boxes = null;
                // The Idle handler must be registered before the click that opens the modal
                // ConfigForm. It then runs inside the dialog's modal loop; registered afterwards,
                // it would only run once the dialog had closed.
                HostSession.OnDialog<ConfigForm>(dialog =>
                {
                    // The list texts are captured before any change so they can be compared with
                    // StatisticTable.Texts.
                    List<ListViewItem> items = session.Field<ListView>("listView1", dialog).Items.Cast<ListViewItem>().ToList();
                    boxes = items.Select(i => i.Text).ToList();
                    // Together with checking exactly Total and Rate, this leaves the grid with
                    // only those two rows, in that order.
                    session.Field<ToolStripItem>("toolStripMenuItem2", dialog).PerformClick();
                    items.Where(i => i.Text == "Total [fr]" || i.Text == "Rate [fr/s]").ToList().ForEach(i => i.Checked = true);
                    HostSession.Press(dialog, "okButton");
                });
                session.Click("configToolStripButton");
                Assert.Equal(StatisticTable.Texts, boxes);
                Assert.Equal(new[] { "Total [fr]", "Rate [fr/s]" }, session.Grid.Rows.Select(r => r.Cells[0].Text));
                // Confirming with OK marks the configuration modified once.
                Assert.Equal(nModified + 1, session.App.Configuration.SetModifiedCount);

                // Cancel must discard the dialog's changes: the grid keeps its two rows and the
                // count stays the same.
                HostSession.OnDialog<ConfigForm>(dialog =>
                {
                    session.Field<ToolStripItem>("toolStripMenuItem1", dialog).PerformClick();
                    HostSession.Press(dialog, "cancelButton");
                });
                // The menu item opens the same dialog as the toolbar button.
                session.Click("configToolStripMenuItem");
                Assert.Equal(2, session.Grid.Rows.Count);
                Assert.Equal(nModified + 1, session.App.Configuration.SetModifiedCount);

                HostSession.OnDialog<ConfigForm>(dialog =>
                {
                    session.Field<ToolStripItem>("toolStripMenuItem1", dialog).PerformClick();
                    HostSession.Press(dialog, "okButton");
                });
                // With OK, all statistic rows come back and a second modification is counted.
                session.Click("configToolStripMenuItem");
                Assert.Equal(StatisticTable.Texts, session.Grid.Rows.Select(r => r.Cells[0].Text));
                Assert.Equal(nModified + 2, session.App.Configuration.SetModifiedCount);
            }
        }

        [Fact]
        public void CopyPutsSelectedRowWithParentsAndHeadersOnClipboard()
        {
            using (HostSession session = OpenChannel1())
            {
                // Row values trace back to channel 1 in Input. Total is 1200 + 600 + 9000 = 10800.
                // ES_1_2 (FlightControl) is 1200 + 600 = 1800. Its deviation is 346.4 + 173.2 =
                // 519.6, shown as 520.
                session.ClickRow(Path(session, "Total [fr]", "ES_1_2", "VL_10"));
                Clipboard.Clear();
                // The copy holds a header line, then the selected row and each of its parents.
                // Markers are indented by depth: "[-]" for expanded parents and "|" for the leaf.
                session.Click("copyToClipboardToolStripMenuItem");
                Assert.Equal(
                    "\tStatistic\tES\tVL\tCurrent\tMin\tMax\tAverage\tDeviation\r\n" +
                    "[-]\tTotal [fr]\t\t\t10800\t0\t10800\t5400\t3118\r\n" +
                    " [-]\tTotal [fr]\tES_1_2\t\t1800\t0\t1800\t900\t520\r\n" +
                    "  |\tTotal [fr]\tES_1_2\tVL_10\t1200\t0\t1200\t600\t346\r\n",
                    Clipboard.GetText());
            }
        }

        [Fact]
        public void ColumnSizeFitsWidestDisplayedCellNotBelowMinimum()
        {
            using (HostSession session = OpenChannel1())
            {
                GridColumn name = session.Grid.Columns[0];
                // Expanding all rows first matters because widths are measured over
                // RowScope.DisplayedRow only.
                session.Click("expandToolStripButton");
                session.Click("colSizeToolStripMenuItem");
                List<GridColumn> columns = session.Grid.Columns.ToList();
                // Each column's width must equal the larger of its widest displayed cell and its
                // MinimumWidth.
                Assert.Equal(columns.Select(c => System.Math.Max(c.GetMaximumCellWidth(RowScope.DisplayedRow, true), c.MinimumWidth)),
                    columns.Select(c => c.Width));
                Assert.True(name.Width > name.MinimumWidth);
                // At least one column is held at its minimum although its content is narrower,
                // which checks the floor.
                Assert.Contains(columns, c => c.Width == c.MinimumWidth && c.GetMaximumCellWidth(RowScope.DisplayedRow, true) < c.MinimumWidth);
            }
        }

        [Fact]
        public void SystemVariablesFromGridCreateCopyDragDestroy()
        {
            using (HostSession session = OpenChannel1())
            {
                // The path uses the channel, ES and VL row names and the short statistic name
                // "Total", not the row caption.
                const string vlPath = "_Statistics::AFDX1::ES_1_2::VL_10::Total";
                SystemVariableStore store = session.App.SystemVariableManagerWritable;
                GridRow vl = Path(session, "Total [fr]", "ES_1_2", "VL_10");
                // The original icon is kept so the test can see it swapped on create and restored
                // on destroy.
                Image plain = vl.Cells[0].Image;
                session.ClickRow(vl);
                session.OpenContextMenu();
                // Before a variable exists, only Create is enabled.
                Assert.Equal(new[] { true, false, false }, new[] { Enabled(session, "createSystemVariableToolStripMenuItem"),
                    Enabled(session, "destroySystemVariableToolStripMenuItem"), Enabled(session, "copyAsSystemVariableToClipboardToolStripMenuItem") });
                Clipboard.Clear();
                // Create both defines the variable in the store and puts its path on the
                // clipboard.
                session.Click("createSystemVariableToolStripMenuItem");
                Assert.Equal(new[] { vlPath }, store.Paths);
                Assert.Equal(vlPath, Clipboard.GetText());
                Assert.NotSame(plain, vl.Cells[0].Image);

                session.OpenContextMenu();
                // Once the variable exists, Create is disabled and Destroy and Copy are enabled.
                Assert.Equal(new[] { false, true, true }, new[] { Enabled(session, "createSystemVariableToolStripMenuItem"),
                    Enabled(session, "destroySystemVariableToolStripMenuItem"), Enabled(session, "copyAsSystemVariableToClipboardToolStripMenuItem") });
                Clipboard.Clear();
                session.Click("copyAsSystemVariableToClipboardToolStripMenuItem");
                Assert.Equal(vlPath, Clipboard.GetText());

                // The drag presses near the row's right edge, moves 40 px left and 20 px down with
                // the button held, and releases. The drag data then carries the variable path.
                Point point = session.Grid.PointFromGrid(vl.Bounds.Location);
                point.Offset(vl.Bounds.Width - 5, vl.Bounds.Height / 2);
                HostSession.Invoke(session.Grid, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0));
                HostSession.Invoke(session.Grid, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, point.X - 40, point.Y + 20, 0));
                HostSession.Invoke(session.Grid, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, point.X - 40, point.Y + 20, 0));
                Assert.Equal(vlPath, DragAndDrop.CurrentDragData.GetText());

                // The top-level Min. BAG row offers no variable creation.
                session.ClickRow(Path(session, "Min. BAG [ms]"));
                session.OpenContextMenu();
                Assert.False(Enabled(session, "createSystemVariableToolStripMenuItem"));
                // An ES-level row can also get a variable, whose path ends at the ES with the name
                // "Rate".
                session.ClickRow(Path(session, "Rate [fr/s]", "ES_1_2"));
                session.OpenContextMenu();
                session.Click("createSystemVariableToolStripMenuItem");
                Assert.Equal("_Statistics::AFDX1::ES_1_2::Rate", Clipboard.GetText());

                session.ClickRow(vl);
                session.OpenContextMenu();
                // Destroy removes only the VL variable, leaves the Rate one, and restores the very
                // same icon object.
                session.Click("destroySystemVariableToolStripMenuItem");
                Assert.Equal(new[] { "_Statistics::AFDX1::ES_1_2::Rate" }, store.Paths);
                Assert.Same(plain, vl.Cells[0].Image);
            }
        }

        [Fact]
        public void ShowOnlyConnectedKeepsDefinedVLRowsWithParents()
        {
            using (HostSession session = OpenChannel1())
            {
                List<string> all = session.RowNames();
                // The variable is defined directly in the store, not through the grid. ES_1_7 is
                // CabinDisplay, which sends VL 20 on channel 1.
                session.App.SystemVariableManagerWritable.DefineVariable(new SVDefinitionParameter("_Statistics::AFDX1::ES_1_7::VL_20::Total",
                    AnlyzLocalType.Network, true, StandInApplication.AFDXStatisticsHandle, 0, 0, (int?)null));
                // The same menu item serves both directions; its text tells which one a click
                // takes.
                ToolStripItem menuItem = session.Field<ToolStripItem>("showOnlyConnectedContextMenuStrip");

                session.Click("showOnlyConnectedToolStripButton");
                // Only the row with a defined variable and its parents remain. RowNames adds one
                // space per nesting level.
                Assert.Equal(new[] { "Total [fr]", " ES_1_7", "  VL_20" }, session.RowNames());
                session.OpenContextMenu();
                Assert.Equal(SpecialText.ShowAllStatistics, menuItem.Text);

                session.Click("showOnlyConnectedContextMenuStrip");
                // Clicking again brings back exactly the row list from before filtering.
                Assert.Equal(all, session.RowNames());
                session.OpenContextMenu();
                Assert.Equal(SpecialText.ShowOnlyConnectedSysVar, menuItem.Text);
            }
        }
    }
}
