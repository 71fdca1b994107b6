// Example host: stands in for the host measurement application around the AFDX statistics monitor
// plug-in. It loads the input file (default: sample.txt next to the program), creates the monitor,
// shows its window and offers the host's actions in a menu.
using System;
using System.IO;
using System.Windows.Forms;
using HostStandIn;
using Vector.CANalyzer;
using StatisticsMonitor = Vector.CANalyzer.AFDX.StatisticsMonitor.StatisticsMonitor;

namespace ExampleHost
{
    /// <summary>The host window: the monitor's control and a menu with the host's actions.</summary>
    public class HostWindow : Form
    {
        #region Fields

        private readonly ToolStripMenuItem moStartItem = new ToolStripMenuItem("Start");
        private readonly ToolStripMenuItem moStopItem = new ToolStripMenuItem("Stop") { Enabled = false };
        private readonly ToolStripMenuItem moSymbolicItem = new ToolStripMenuItem("Symbolic display") { CheckOnClick = true };
        private readonly ToolStripMenuItem moHexadecimalItem = new ToolStripMenuItem("Hexadecimal display") { CheckOnClick = true };
        private readonly ToolStripMenuItem moDeactivateItem = new ToolStripMenuItem("Deactivate window") { CheckOnClick = true };
        private readonly ToolStripMenuItem moActiveItem = new ToolStripMenuItem("Function block active") { CheckOnClick = true };

        #endregion

        /// <summary>Creates the monitor for the application and shows it.</summary>
        public HostWindow(StandInApplication application)
        {
            App = application;
            Width = 1000;
            Height = 650;

            moStartItem.Click += (s, e) => StartMeasurement();
            moStopItem.Click += (s, e) => StopMeasurement();
            moSymbolicItem.Click += (s, e) => SetOptions(moSymbolicItem.Checked, moHexadecimalItem.Checked);
            moHexadecimalItem.Click += (s, e) => SetOptions(moSymbolicItem.Checked, moHexadecimalItem.Checked);
            moDeactivateItem.Click += (s, e) => SetDeactivated(moDeactivateItem.Checked);
            moActiveItem.Click += (s, e) => SetFunctionBlockActive(moActiveItem.Checked);
            KeyPreview = true;
            KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.F1)
                {
                    ((IMeasurementClient)Monitor).HelpRequested();
                }
            };
            ToolStripMenuItem saveItem = new ToolStripMenuItem("Save...", null, (s, e) => AskPath(new SaveFileDialog(), Save));
            ToolStripMenuItem openItem = new ToolStripMenuItem("Open...", null, (s, e) => AskPath(new OpenFileDialog(), Open));
            ToolStripMenuItem reloadItem = new ToolStripMenuItem("Reload channel names", null, (s, e) => App.ReloadChannelNames());

            MenuStrip menu = new MenuStrip();
            menu.Items.Add(new ToolStripMenuItem("Measurement", null, moStartItem, moStopItem));
            menu.Items.Add(new ToolStripMenuItem("Options", null, moSymbolicItem, moHexadecimalItem));
            menu.Items.Add(new ToolStripMenuItem("Configuration", null, saveItem, openItem));
            menu.Items.Add(new ToolStripMenuItem("Host", null, moDeactivateItem, moActiveItem, reloadItem));
            MainMenuStrip = menu;
            Controls.Add(menu);

            ShowMonitor(new StatisticsMonitor(App));
            App.Configuration.RaiseConfigurationOpened();
            FormClosed += (s, e) => Monitor.Dispose();
        }

        #region Properties

        public StandInApplication App { get; }

        public StatisticsMonitor Monitor { get; private set; }

        public bool MeasurementRunning { get; private set; }

        #endregion

        #region Host actions

        /// <summary>
        /// Global measurement Init (the monitor resets the statistics), InitMeasurement of the
        /// monitor, the measurement delivers the input's statistic values, StartMeasurement.
        /// </summary>
        public void StartMeasurement()
        {
            App.Measurement.RaiseInit();
            ((IMeasurementClient)Monitor).InitMeasurement();
            App.FillStatistics();
            ((IMeasurementClient)Monitor).StartMeasurement();
            SetRunning(true);
        }

        /// <summary>StopMeasurement, then EndMeasurement of the monitor.</summary>
        public void StopMeasurement()
        {
            ((IMeasurementClient)Monitor).StopMeasurement();
            ((IMeasurementClient)Monitor).EndMeasurement();
            SetRunning(false);
        }

        /// <summary>Sets the global display options and raises OptionsChanged.</summary>
        public void SetOptions(bool symbolic, bool hexadecimal)
        {
            moSymbolicItem.Checked = App.Options.SymbolicDisplay = symbolic;
            moHexadecimalItem.Checked = App.Options.HexadecimalNumberDisplay = hexadecimal;
            App.Options.RaiseOptionsChanged();
        }

        /// <summary>Saves the monitor to a configuration file.</summary>
        public void Save(string path)
        {
            App.Configuration.Save(Monitor, path);
        }

        /// <summary>Replaces the monitor by the one opened from a configuration file.</summary>
        public void Open(string path)
        {
            Controls.Remove(Monitor.Control);
            Monitor.Dispose();
            ShowMonitor((StatisticsMonitor)App.Configuration.Open(typeof(StatisticsMonitor), path));
        }

        /// <summary>Deactivates or reactivates the monitor window.</summary>
        public void SetDeactivated(bool deactivated)
        {
            moDeactivateItem.Checked = deactivated;
            ((IDeactivatableComponent)Monitor).Deactivated = deactivated;
        }

        /// <summary>Activates or deactivates the monitor's function block (its hook).</summary>
        public void SetFunctionBlockActive(bool active)
        {
            moActiveItem.Checked = active;
            ((StandInStatisticsHook)Monitor.Hook).SetActivated(active);
        }

        #endregion

        private void ShowMonitor(StatisticsMonitor monitor)
        {
            Monitor = monitor;
            Text = Monitor.Control.Text;
            Monitor.Control.Dock = DockStyle.Fill;
            Controls.Add(Monitor.Control);
            Monitor.Control.BringToFront();
            moDeactivateItem.Checked = false;
            moActiveItem.Checked = ((StandInStatisticsHook)Monitor.Hook).Activated;
        }

        private void SetRunning(bool running)
        {
            MeasurementRunning = running;
            moStartItem.Enabled = !running;
            moStopItem.Enabled = running;
        }

        private static void AskPath(FileDialog dialog, Action<string> action)
        {
            dialog.Filter = "Configuration (*.cfg)|*.cfg|All files (*.*)|*.*";
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                action(dialog.FileName);
            }
        }
    }

    /// <summary>Starts the example host.</summary>
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            string inputPath = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample.txt");
            System.Windows.Forms.Application.EnableVisualStyles();
            System.Windows.Forms.Application.Run(new HostWindow(StandInApplication.Load(inputPath)));
        }
    }
}
