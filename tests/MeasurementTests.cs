using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Divelements.SandGrid;
using HostStandIn;
using Vector.CANalyzer.AFDX.StatisticsMonitor;
using Xunit;

namespace AFDXStatisticsMonitor.Tests
{
    public class MeasurementTests
    {
        /// <summary>
        /// Statistic row captions, used as the first element of At paths.
        /// </summary>
        private const string Total = "Total [fr]";
        private const string Rate = "Rate [fr/s]";
        private const string MinBag = "Min. BAG [ms]";

        [Fact]
        public void MeasurementRefreshesEverySecondAndStopRefreshesAllOnce()
        {
            using (HostSession session = new HostSession())
            {
                session.ChannelBox.SelectedIndex = 0;
                session.Window.StartMeasurement();
                // FlatRows lists nested rows too. VL_20 appears under both ES_1_7 and ES_2_3
                // because two end systems send it.
                Assert.Equal(new[] { "Invalid Frames [fr]", " ES_1_2", "  VL_10", "  VL_11", " ES_1_7", "  VL_20", " ES_2_3", "  VL_20" },
                    session.RowNames().Take(8));
                // Icons are compared by reference with the control's static bitmaps: empty for
                // statistic rows, then one for ES rows and one for VL rows.
                Assert.Same(Icon("moEmptyBitmap"), At(session, MinBag).Cells[0].Image);
                Assert.Same(Icon("moESBitmap"), At(session, MinBag, "ES_1_2").Cells[0].Image);
                Assert.Same(Icon("moVLBitmap"), At(session, MinBag, "ES_1_2", "VL_11").Cells[0].Image);
                // Aggregate Min. BAG rows show n/a in every column, while the VL_11 row shows the
                // texts built from its MinBAG line in Input.
                Assert.Equal(new[] { "n/a", "n/a", "n/a", "n/a", "n/a" }, Values(At(session, MinBag)));
                Assert.Equal(new[] { "n/a", "n/a", "n/a", "n/a", "n/a" }, Values(At(session, MinBag, "ES_1_2")));
                Assert.Equal(new[] { "> 4", "15.8", "-", "n/a", "n/a" }, Values(At(session, MinBag, "ES_1_2", "VL_11")));
                // 10800 is 1200 + 600 + 9000, and the deviation 346.4 + 173.2 + 2598 = 3117.6 is
                // shown as 3118.
                Assert.Equal(new[] { "10800", "0", "10800", "5400", "3118" }, Values(At(session, Total)));
                // The average 125.3 is shown as 125, while the deviation 2.45 keeps its decimals.
                Assert.Equal(new[] { "125", "120", "130", "125", "2.45" }, Values(At(session, Rate, "ES_1_2", "VL_10")));

                // The host delivers new values and drops the end system CabinDisplay from Total.
                SetVL(session, 1, 5, 0, 0, 12.6, 0, 1200, 600, 346.4);
                // Statistic index 5 is Total and 8 is Rate, as the expand test's statistics[5] and
                // statistics[8] show. Both get 12.6 as VL_10's current value.
                SetVL(session, 1, 8, 0, 0, 12.6, 12.6, 130, 125.3, 2.45);
                // The second node of channel 1's Total network is CabinDisplay (ES_1_7). Removing
                // it leaves Total current at 12.6 + 600 = 612.6, shown as 613.
                session.App.Channels[0].Networks[5].Nodes.RemoveAt(1);
                // Pump waits up to three refresh periods for the timer to show the new total.
                Pump(3000, () => At(session, Total).Cells[1].Text == "613");
                Assert.Equal("613", At(session, Total).Cells[1].Text);
                // Only VL_10 has a Rate value, so the Rate row's current is 12.6.
                Assert.Equal("12.6", At(session, Rate).Cells[1].Text);
                Assert.Equal(new[] { "ES_1_2", "ES_2_3" }, Names(At(session, Total).NestedRows));
                // Rows hidden in a collapsed parent wait for the last full refresh at Stop.
                Assert.Equal("1200", At(session, Total, "ES_1_2", "VL_10").Cells[1].Text);
                // While measuring, Reset and Pause are enabled and the system variable dialog
                // button is disabled. Stop reverses all three.
                Assert.True(session.Field<ToolStripItem>("resetToolStripButton").Enabled);
                Assert.True(session.Field<ToolStripItem>("pauseToolStripButton").Enabled);
                Assert.False(session.Field<ToolStripItem>("sysVarMgrDlgToolStripButton").Enabled);

                session.Window.StopMeasurement();
                // Stop's full refresh reaches the hidden row too, where 12.6 is shown as 13.
                Assert.Equal("13", At(session, Total, "ES_1_2", "VL_10").Cells[1].Text);
                Assert.False(session.Field<ToolStripItem>("resetToolStripButton").Enabled);
                Assert.False(session.Field<ToolStripItem>("resetToolStripMenuItem").Enabled);
                Assert.False(session.Field<ToolStripItem>("pauseToolStripButton").Enabled);
                Assert.False(session.Field<ToolStripItem>("pauseToolStripMenuItem").Enabled);
                Assert.True(session.Field<ToolStripItem>("sysVarMgrDlgToolStripButton").Enabled);
            }
        }

        [Fact]
        public void ViewsRegroupCollapsedWithStatisticsInIdOrderAndNamesSorted()
        {
            // Zeta is declared before Alpha, and VL 4 before 30, so the sorting checks below
            // cannot pass by declaration order.
            const string input = @"
channel 1
es Zeta 10.1.9.33
es Alpha 10.1.2.33
vl 4
vl 30
send 1 Zeta 4 30
send 1 Alpha 4
";
            using (HostSession session = new HostSession(input))
            {
                string first = StatisticTable.Texts[0];
                Assert.Equal(StatisticTable.Texts, Names(session.Grid.Rows));
                Assert.Equal(new[] { "ES_1_2", "ES_1_9" }, Names(At(session, first).NestedRows));
                // Names compare as text, so VL_30 precedes VL_4 because "3" sorts before "4".
                Assert.Equal(new[] { "VL_30", "VL_4" }, Names(At(session, first, "ES_1_9").NestedRows));

                // Expanding first makes the check that a view switch leaves every row collapsed
                // meaningful.
                session.Click("expandToolStripButton");
                session.Click("viewGrpAtESToolStripMenuItem");
                // The drop-down button's text names the active view.
                Assert.Equal("ES", session.Field<ToolStripItem>("selectViewDropDownButton").Text);
                Assert.All(session.Grid.FlatRows, r => Assert.False(r.Expanded));
                Assert.Equal(new[] { "ES_1_2", "ES_1_9" }, Names(session.Grid.Rows));
                // The ES view nests statistics under each ES and VLs under each statistic.
                Assert.Equal(StatisticTable.Texts, Names(At(session, "ES_1_9").NestedRows));
                Assert.Equal(new[] { "VL_30", "VL_4" }, Names(At(session, "ES_1_9", first).NestedRows));

                session.Click("expandToolStripButton");
                session.Click("viewGrpAtVLToolStripMenuItem");
                Assert.Equal("VL", session.Field<ToolStripItem>("selectViewDropDownButton").Text);
                Assert.All(session.Grid.FlatRows, r => Assert.False(r.Expanded));
                Assert.Equal(new[] { "ES_1_2", "ES_1_9" }, Names(session.Grid.Rows));
                // The VL view nests ES, then VL, then the statistics.
                Assert.Equal(new[] { "VL_30", "VL_4" }, Names(At(session, "ES_1_9").NestedRows));
                Assert.Equal(StatisticTable.Texts, Names(At(session, "ES_1_9", "VL_30").NestedRows));

                session.Click("viewGrpByStatVarToolStripMenuItem");
                Assert.Equal("SV", session.Field<ToolStripItem>("selectViewDropDownButton").Text);
                Assert.Equal(StatisticTable.Texts, Names(session.Grid.Rows));
            }
        }

        [Fact]
        public void AllChannelsShowsOneColumnPerChannelAndSingleChannelRestoresFive()
        {
            using (HostSession session = new HostSession())
            {
                // Index 2 is the all-channels entry. It shows one value column per channel instead
                // of five statistic columns.
                session.ChannelBox.SelectedIndex = 2;
                Application.DoEvents();
                Assert.Equal(new[] { "Statistic", "AFDX 1", "AFDX 2" }, session.Grid.Columns.Select(c => c.HeaderText));
                // Channel 2 has only FlightControl's VL 10, so its total is 1180.
                Assert.Equal(new[] { "10800", "1180" }, HostSession.Texts(At(session, Total)).Skip(1).Take(2));
                Assert.Equal(new[] { "1200", "1180" }, HostSession.Texts(At(session, Total, "ES_1_2", "VL_10")).Skip(1).Take(2));

                session.ChannelBox.SelectedIndex = 1;
                Application.DoEvents();
                Assert.Equal(new[] { "Statistic", "Current", "Min", "Max", "Average", "Deviation" },
                    session.Grid.Columns.Select(c => c.HeaderText));
                // Index 1 is channel 2 alone, with its deviation 340.6 shown as 341.
                Assert.Equal(new[] { "1180", "0", "1180", "590", "341" }, Values(At(session, Total)));
            }
        }

        [Fact]
        public void ExpandAndCollapseAllAndSelectedFollowedByStatisticExpanded()
        {
            using (HostSession session = new HostSession())
            {
                Statistics statistics = session.Monitor.Statistics;
                session.Click("expandToolStripButton");
                Assert.All(session.Grid.FlatRows, r => Assert.True(r.Expanded));
                // The Expanded flag of the Total statistic object follows its row's expansion.
                Assert.True(statistics[5].Expanded);
                session.Click("collapseToolStripMenuItem");
                Assert.All(session.Grid.FlatRows, r => Assert.False(r.Expanded));
                Assert.False(statistics[5].Expanded);
                session.Click("expandToolStripMenuItem");
                Assert.All(session.Grid.FlatRows, r => Assert.True(r.Expanded));
                session.Click("collapseToolStripButton");
                Assert.All(session.Grid.FlatRows, r => Assert.False(r.Expanded));

                GridRow total = At(session, Total);
                session.ClickRow(total);
                // Expand Selected expands only the selected row and its descendants. Rate and its
                // statistic stay collapsed.
                session.Click("expandSelectedToolStripMenuItem");
                Assert.All(total.GetDescendants().Concat(new[] { total }), r => Assert.True(r.Expanded));
                Assert.True(statistics[5].Expanded);
                Assert.False(At(session, Rate).Expanded);
                Assert.False(statistics[8].Expanded);
                // Total's subtree was the only expanded one, so afterwards no row is expanded.
                session.Click("collapseAllSelectedToolStripMenuItem");
                Assert.All(session.Grid.FlatRows, r => Assert.False(r.Expanded));
                Assert.False(statistics[5].Expanded);
            }
        }

        [Fact]
        public void ResetClearsSelectedChannelOrAllAndGlobalInitClearsView()
        {
            using (HostSession session = new HostSession())
            {
                session.ChannelBox.SelectedIndex = 0;
                // An init event before any start leaves "-" in the value cells.
                session.App.Measurement.RaiseInit();
                Assert.Equal("-", At(session, Total).Cells[1].Text);

                session.Window.StartMeasurement();
                Assert.Equal("10800", At(session, Total).Cells[1].Text);
                // Reset clears only the selected channel 1. Switching to channel 2 still shows its
                // 1180.
                session.Click("resetToolStripButton");
                Assert.Equal(new[] { "-", "-", "-", "-", "-" }, Values(At(session, Total)));
                session.ChannelBox.SelectedIndex = 1;
                Application.DoEvents();
                Assert.Equal("1180", At(session, Total).Cells[1].Text);

                session.ChannelBox.SelectedIndex = 2;
                session.App.FillStatistics();
                // In the all-channels view, the reset menu item clears both channel columns after
                // App.FillStatistics.
                session.Click("resetToolStripMenuItem");
                Assert.Equal(new[] { "-", "-" }, HostSession.Texts(At(session, Total)).Skip(1).Take(2));
            }
        }

        [Fact]
        public void PauseStopsRefreshAndAgainResumes()
        {
            using (HostSession session = new HostSession())
            {
                session.ChannelBox.SelectedIndex = 0;
                session.Window.StartMeasurement();
                session.Click("pauseToolStripButton");
                // While paused, new host values are not shown. 1500 ms covers more than one
                // refresh period.
                SetVL(session, 1, 5, 0, 0, 12.6, 0, 1200, 600, 346.4);
                Pump(1500);
                Assert.Equal("10800", At(session, Total).Cells[1].Text);

                // The menu item resumes the refresh. The total becomes 12.6 + 600 + 9000 = 9612.6,
                // shown as 9613.
                session.Click("pauseToolStripMenuItem");
                Pump(3000, () => At(session, Total).Cells[1].Text == "9613");
                Assert.Equal("9613", At(session, Total).Cells[1].Text);
            }
        }

        [Fact]
        public void DisplayOptionsRefreshShowSymbolicNamesSortedWithTooltip()
        {
            using (HostSession session = new HostSession())
            {
                session.ChannelBox.SelectedIndex = 0;
                SetVL(session, 1, 5, 0, 0, 12.6, 0, 1200, 600, 346.4);
                // SetOptions refreshes at once even without a running measurement, so no Pump is
                // needed.
                session.Window.SetOptions(false, true);
                Assert.Equal("9613", At(session, Total).Cells[1].Text);

                session.Window.SetOptions(true, true);
                // With symbolic names, the unnamed end system keeps ES_2_3, and all names sort as
                // text.
                Assert.Equal(new[] { "CabinDisplay", "ES_2_3", "FlightControl" }, Names(At(session, Total).NestedRows));
                Assert.Equal(new[] { "FCtrl_Commands", "FCtrl_Status" }, Names(At(session, Total, "FlightControl").NestedRows));

                GridRow vl = At(session, Total, "FlightControl", "FCtrl_Status");
                HostSession.EnsureShown(vl);
                Application.DoEvents();
                Point point = session.Grid.PointFromGrid(vl.Bounds.Location);
                // Hovering 30 px into the row puts the pointer over the first cell. The tooltip
                // then shows the generic name VL_10.
                point.Offset(30, vl.Bounds.Height / 2);
                HostSession.Invoke(session.Grid, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, point.X, point.Y, 0));
                // Mono shows ToolTip.Show's text in its tooltip window (GetToolTip keeps only SetToolTip's).
                Control tip = session.Field<Control>("tooltip_window", session.Field<ToolTip>("toolTip1"));
                Assert.True(tip.Visible);
                Assert.Equal("VL_10", tip.Text);

                // With both flags false, the generic ES names come back in the order ES_1_2,
                // ES_1_7, ES_2_3.
                session.Window.SetOptions(false, false);
                Assert.Equal(new[] { "ES_1_2", "ES_1_7", "ES_2_3" }, Names(At(session, Total).NestedRows));
            }
        }

        [Fact]
        public void DeactivatedWindowDoesNotRefreshUntilReactivated()
        {
            using (HostSession session = new HostSession())
            {
                session.ChannelBox.SelectedIndex = 0;
                session.Window.StartMeasurement();
                // Values set while deactivated stay hidden through a pump longer than one refresh
                // period, and appear after reactivation.
                session.Window.SetDeactivated(true);
                SetVL(session, 1, 5, 0, 0, 12.6, 0, 1200, 600, 346.4);
                Pump(1500);
                Assert.Equal("10800", At(session, Total).Cells[1].Text);

                session.Window.SetDeactivated(false);
                Pump(3000, () => At(session, Total).Cells[1].Text == "9613");
                Assert.Equal("9613", At(session, Total).Cells[1].Text);
            }
        }

        /// <summary>The row at this path of names from the top level.</summary>
        private static GridRow At(HostSession session, params string[] path)
        {
            GridRow row = null;
            foreach (string name in path)
            {
                // The first name searches the grid's top rows and each later name the previous
                // row's nested rows. First throws when a name is missing.
                row = (row == null ? session.Grid.Rows : row.NestedRows).First(r => r.Cells[0].Text == name);
            }
            return row;
        }

        private static List<string> Names(GridRowCollection rows)
        {
            return rows.Select(r => r.Cells[0].Text).ToList();
        }

        /// <summary>The five value cells of a single-channel row.</summary>
        private static List<string> Values(GridRow row)
        {
            // Skip(1) drops the name cell. Take(5) keeps Current, Min, Max, Average and Deviation.
            return HostSession.Texts(row).Skip(1).Take(5).ToList();
        }

        private static Image Icon(string field)
        {
            // The bitmaps are static non-public fields of the control, so Assert.Same can compare
            // them with cell images.
            return (Image)typeof(StatisticsMonitorControl).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        }

        /// <summary>The host delivers new values for a virtual link (by channel, statistic id, ES and VL position).</summary>
        private static void SetVL(HostSession session, int channel, int statistic, int node, int frame, params double[] values)
        {
            session.App.Channels[channel - 1].Networks[statistic].Nodes[node].Frames[frame].Values.SetValues(values);
        }

        /// <summary>Lets the message loop run (and the refresh timer tick) for a while or until done.</summary>
        private static void Pump(int milliseconds, Func<bool> done = null)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // done is checked before each pass, so Pump returns as soon as the condition holds. On
            // timeout it returns without failing, and the caller's assertion reports the outcome.
            while (watch.ElapsedMilliseconds < milliseconds && (done == null || !done()))
            {
                Application.DoEvents();
                // The short sleep lets wall-clock time pass so the refresh timer can tick between
                // DoEvents calls.
                System.Threading.Thread.Sleep(10);
            }
        }
    }
}
