/*
 * Lets the user pick which statistics are shown. The constructor fills the checkbox list from the
 * monitor control's statistics collection, and the OK handler writes the checked states back into
 * those same Statistic objects. The dialog result tells the caller whether anything changed. The
 * context menu checks or clears every box without touching the statistics until OK is pressed, and
 * both the Help button and F1 open the monitor's help page.
 */
using System;
using System.Windows.Forms;

namespace Vector.CANalyzer.AFDX.StatisticsMonitor {
    internal partial class ConfigForm : Form {
        private ErrorProvider mErrProvider = new ErrorProvider();
        private StatisticsMonitorControl moStatisticsMonitorControl;

        public ConfigForm(StatisticsMonitorControl oStatisticsMonitorControl) {
            InitializeComponent();
            moStatisticsMonitorControl = oStatisticsMonitorControl;
            mErrProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;

            // Items follow the collection order, and each item keeps its Statistic in Tag because
            // okButton_Click casts Tag back to Statistic.
            foreach (Statistic oStatistic in moStatisticsMonitorControl.mStatisticsMonitor.Statistics) {
                ListViewItem oItem = new ListViewItem(oStatistic.Text);
                oItem.Checked = oStatistic.Show;
                oItem.Tag = oStatistic;
                listView1.Items.Add(oItem);
            }
            listView1.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
        }


        private void okButton_Click(object sender, EventArgs e) {
            try {
                DialogResult = DialogResult.OK;
                foreach (ListViewItem oItem in listView1.Items) {
                    // Only flags that differ are written, so Yes means a real change; toggling a
                    // box and then toggling it back leaves the result at OK.
                    if (((Statistic)oItem.Tag).Show != oItem.Checked) {
                        ((Statistic)oItem.Tag).Show = oItem.Checked;
                        DialogResult = DialogResult.Yes;
                    }
                }
            }
            catch (Exception ex) {
                if (ex is ArgumentNullException ||
                    ex is FormatException ||
                    ex is OverflowException ||
                    ex is ArgumentOutOfRangeException) {
                    // None keeps the modal dialog open, but any Show flags written before the
                    // exception keep their new values.
                    DialogResult = DialogResult.None;
                }
                else {
                    throw;
                }
            }
        }

        private void toolStripMenuItem1_Click(object sender, EventArgs e) {
            SelectAll();
        }

        private void SelectAll() {
            foreach (ListViewItem oItem in listView1.Items) {
                oItem.Checked = true;
            }
        }

        private void toolStripMenuItem2_Click(object sender, EventArgs e) {
            DeselectAll();
        }

        private void DeselectAll() {
            foreach (ListViewItem oItem in listView1.Items) {
                oItem.Checked = false;
            }
        }

        private void helpButton_Click(object sender, EventArgs e) {
            moStatisticsMonitorControl.mStatisticsMonitor.ShowHelpPage();
        }

        private void ConfigForm_HelpRequested(object sender, HelpEventArgs hlpevent) {
            moStatisticsMonitorControl.mStatisticsMonitor.ShowHelpPage();
        }
    }
}
