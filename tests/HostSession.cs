using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Divelements.SandGrid;
using ExampleHost;
using HostStandIn;
using Vector.CANalyzer.AFDX.StatisticsMonitor;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AFDXStatisticsMonitor.Tests
{
    /// <summary>
    /// The example host's window with the stand-in application, the monitor and its control, as
    /// the example host joins them, plus the few steps a user takes in it.
    /// </summary>
    internal sealed class HostSession : IDisposable
    {
        internal const string Input = @"
channel 1 Cabin Network
channel 2
es FlightControl 10.1.2.33
es CabinDisplay 10.1.7.33
es <unknown> 10.2.3.33
vl 10 FCtrl_Status
vl 11 FCtrl_Commands
vl 20
send 1 FlightControl 10 11
send 1 CabinDisplay 20
send 1 <unknown> 20
send 2 FlightControl 10
value 1 FlightControl 10 Total 1200 0 1200 600 346.4
value 1 FlightControl 10 Rate 125 120 130 125.3 2.45
value 1 FlightControl 10 MinBAG 7.9 7.9 8.1 8 0.1
value 1 FlightControl 11 Total 600 0 600 300 173.2
value 1 FlightControl 11 MinBAG - 15.8 - 4000000 -
value 1 CabinDisplay 20 Total 9000 0 9000 4500 2598
value 2 FlightControl 10 Total 1180 0 1180 590 340.6
";

        private readonly string mInputPath;

        internal HostSession(string input = Input)
        {
            mInputPath = Path.Combine(Path.GetTempPath(), "afdx-test-" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(mInputPath, input);
            App = StandInApplication.Load(mInputPath);
            Window = new HostWindow(App);
            Window.Show();
            Application.DoEvents();
        }

        internal StandInApplication App { get; }
        internal HostWindow Window { get; }
        internal StatisticsMonitor Monitor => Window.Monitor;
        internal StatisticsMonitorControl Control => (StatisticsMonitorControl)Monitor.Control;
        internal Vector.CANalyzer.ExtendedSandGrid.ExtendedSandGrid Grid => Field<Vector.CANalyzer.ExtendedSandGrid.ExtendedSandGrid>("mExtendedSandGrid");
        internal ToolStripComboBox ChannelBox => Field<ToolStripComboBox>("mAFDXChannelComboBox");
        internal string InputPath => mInputPath;

        /// <summary>A private field of the monitor's control, such as a toolbar button or menu item.</summary>
        internal T Field<T>(string name, object owner = null)
        {
            owner = owner ?? Control;
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }

        /// <summary>Clicks a toolbar button or menu item of the monitor's control.</summary>
        internal void Click(string name)
        {
            Field<ToolStripItem>(name).PerformClick();
            Application.DoEvents();
        }

        /// <summary>Opens the grid's context menu the way a right click does, so its items get enabled.</summary>
        internal void OpenContextMenu()
        {
            ContextMenuStrip menu = Field<ContextMenuStrip>("gridContextMenuStrip");
            menu.Show(Grid, 10, 10);
            Application.DoEvents();
            menu.Close();
        }

        /// <summary>The rows in display order, nested ones included, as "indentation + name".</summary>
        internal List<string> RowNames()
        {
            return Grid.FlatRows.Select(r => new string(' ', r.IndentationLevel) + r.Cells[0].Text).ToList();
        }

        /// <summary>The cell texts of a row.</summary>
        internal static List<string> Texts(GridRow row)
        {
            List<string> texts = new List<string>();
            foreach (GridCell cell in row.Cells)
            {
                texts.Add(cell.Text);
            }
            return texts;
        }

        /// <summary>Clicks a row with the left mouse button, as a user does.</summary>
        internal void ClickRow(GridRow row, MouseButtons button = MouseButtons.Left)
        {
            EnsureShown(row);
            System.Drawing.Point point = Grid.PointFromGrid(row.Bounds.Location);
            point.Offset(row.Bounds.Width - 5, row.Bounds.Height / 2);
            MouseEventArgs args = new MouseEventArgs(button, 1, point.X, point.Y, 0);
            Invoke(Grid, "OnMouseDown", args);
            Invoke(Grid, "OnMouseUp", args);
            Application.DoEvents();
        }

        /// <summary>Expands the parents of a row so that it is displayed.</summary>
        internal static void EnsureShown(GridRow row)
        {
            for (GridRow parent = row.ParentRow; parent != null; parent = parent.ParentRow)
            {
                parent.Expanded = true;
            }
        }

        internal static void Invoke(object target, string method, params object[] args)
        {
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null,
                args.Select(a => a.GetType()).ToArray(), null).Invoke(target, args);
        }

        /// <summary>
        /// Runs the action on the next dialog of type T that opens, while its modal loop runs, then
        /// lets the caller open it.
        /// </summary>
        internal static void OnDialog<T>(Action<T> action) where T : Form
        {
            EventHandler idle = null;
            idle = (s, e) =>
            {
                T dialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (dialog != null)
                {
                    Application.Idle -= idle;
                    action(dialog);
                }
            };
            Application.Idle += idle;
        }

        /// <summary>Clicks a button of a dialog.</summary>
        internal static void Press(Form dialog, string buttonField)
        {
            ((Button)dialog.GetType().GetField(buttonField, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog)).PerformClick();
        }

        public void Dispose()
        {
            Window.Close();
            Window.Dispose();
            Application.DoEvents();
            File.Delete(mInputPath);
        }
    }
}
