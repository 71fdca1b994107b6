/*
 * Shows AFDX statistics for one channel, or for all channels at once, in a grid whose rows nest up
 * to three levels deep. A one-second timer refreshes the grid while a measurement runs. Each
 * refresh asks the monitor's Hook for channel statistics and walks network, node and frame
 * statistics in an order set by the chosen view. It reuses or inserts rows keyed by the ID of the
 * Statistic in each row's Tag, collects every row it touched and then removes all other rows.
 * Single-channel rows carry five value columns, while all-channel rows carry one current-value
 * column per channel, and switching between the two rebuilds the columns. The control also defines
 * or undefines system variables for selected rows, copies rows or variable paths to the clipboard,
 * pauses updates and expands or collapses the tree.
 */
namespace Vector.CANalyzer.AFDX.StatisticsMonitor
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Globalization;
    using System.Linq;
    using Vector.CANalyzer;
    using Vector.CANalyzer.ExtendedSandGrid;
    using Divelements.SandGrid;
    using Divelements.SandGrid.Specialized;

    /// <summary>
    /// Owns the grid, toolbar and context menu. Four pieces of state steer every update path and
    /// every selection handler, so they must be kept consistent when changing code: the current
    /// view, the all-channel flag, the selected channel and the refresh mode.
    /// </summary>
    internal class StatisticsMonitorControl : System.Windows.Forms.UserControl
    {
        #region definitions

        /// <summary>
        /// Appended after the header line and after every row when clipboard text is built.
        /// </summary>
        private const string LINE_END = "\r\n";
        /// <summary>
        /// Shown for NaN values, and used as placeholder text in the value cells that are inserted
        /// when the grid switches between single-channel and all-channel layout.
        /// </summary>
        private const string kNullValueString = "-";
        /// <summary>
        /// Shown in value columns where a row carries no value at its tree level, for example
        /// min-bag totals and end-system rows, and in the average and deviation cells of min-bag
        /// rows.
        /// </summary>
        private const string kNotApplicableString = "n/a";

        // context menu items
        private const string resetToolStripItem = "resetToolStripMenuItem";
        /// <summary>
        /// These names are assigned as the Name of the matching context menu items in
        /// InitializeComponent, so MenuStripEnabled can find those items by name.
        /// </summary>
        private const string collapseToolStripItem = "collapseToolStripMenuItem";
        private const string expandToolStripItem = "expandToolStripMenuItem";


        /// <summary>
        /// Per tree level, says whether rows are sorted by name or left in the order of their
        /// statistic ID. GetGridRow uses the same choice to pick an insertion position, and
        /// SortGridRowCollection uses it to decide whether to sort at all.
        /// </summary>
        internal enum SortType
        {
            kStatistics = 0,
            kAlphabetic = 1
        };

        /// <summary>
        /// Cell layout of a single-channel row as GetNewGridRow builds it: name, the five values,
        /// an empty cell and an integer cell holding the attribute type. kColCount, eight, is both
        /// the cell count and the stride used when reading cells of selected rows.
        /// </summary>
        internal enum gridColumn
        {
            kColName = 0,
            kColCurrent = 1,
            kColMin = 2,
            kColMax = 3,
            kColAvg = 4,
            kColDeviation = 5,
            kColPos = 6,
            kColType = 7,
            kColCount = 8
        };

        /// <summary>
        /// The first three values are also row indices into sortOrder, and each names the kind of
        /// row placed at the top tree level: statistic, end system or virtual link.
        /// </summary>
        internal enum statViews
        {
            kGroupByStatVar = 0,
            kGroupAtES = 1,
            kGroupAtVL = 2,
            kLastView = 255
        };

        /// <summary>
        /// Ticks every 1000 ms once StartMeasurement starts it or the pause is lifted. A tick
        /// refreshes the grid only while a channel is selected.
        /// </summary>
        private System.Windows.Forms.Timer mTimer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Static images shared by all instances of the control. The blank 16x16 bitmap is the
        /// image passed for statistic rows, which get no icon.
        /// </summary>
        private static Bitmap moVLBitmap = StatMonResources.VirtualLink;
        private static Bitmap moESBitmap = StatMonResources.IconEndSystem;
        private static Bitmap moSVOverlay = StatMonResources.SystemVariableOverlayHighlight;
        private static Bitmap moEmptyBitmap = new Bitmap(16, 16);
        /// <summary>
        /// Backing field of currentView. Reading it directly, as GetSVOverlayedImage, the sort code
        /// and the context menu handler do, has no side effect, whereas assigning the property
        /// rebuilds the rows.
        /// </summary>
        private statViews mCurrentView;
        /// <summary>
        /// Text of the last combo box entry; selecting that entry turns on all-channel mode.
        /// </summary>
        private string mChannelAll = StatMonResources.STR_BUS_TYPE + " All";
        /// <summary>
        /// Keeps the five value columns of the single-channel layout, so
        /// ConfigureGridForAFDXChannelsMode can put them back after all-channel mode has removed
        /// them from the grid.
        /// </summary>
        private GridColumn[] mChannelGridCols = new GridColumn[5];
        /// <summary>
        /// Per-channel columns kept between mode switches. Entry k is the column for channel k+1,
        /// and entries beyond the current channel count are dropped when the count shrinks.
        /// </summary>
        private List<GridColumn> mAllChannelGridCols = new List<GridColumn>();
        /// <summary>
        /// One row per view and one entry per tree level. For example, the end-system view sorts
        /// end systems by name, keeps its statistic rows in ID order and sorts VL rows by name
        /// again.
        /// </summary>
        private SortType[][] sortOrder = new SortType[][]
        {
            new SortType[] { SortType.kStatistics, SortType.kAlphabetic, SortType.kAlphabetic },
            new SortType[] { SortType.kAlphabetic, SortType.kStatistics, SortType.kAlphabetic },
            new SortType[] { SortType.kAlphabetic, SortType.kAlphabetic, SortType.kStatistics }
        };
        /// <summary>
        /// Set by the show-only-connected toggle. Only the statistic-grouped single-channel update
        /// applies it.
        /// </summary>
        private bool mShowOnlySysVarConnectedRows = false;
        /// <summary>
        /// True while the All entry is selected. It decides the row layout and the selection
        /// granularity, and whether selected elements are read as rows or as cells.
        /// </summary>
        private bool mIsAllChannelsMode;
        /// <summary>
        /// Mirrors the checked state of both pause controls; SetPausedStatistics is the only place
        /// that writes it apart from StartMeasurement.
        /// </summary>
        private bool mStatisticsPaused;
        /// <summary>
        /// Set when a drag starts from the grid and cleared when that drag is dropped or cancelled.
        /// </summary>
        private bool mOwnDragStillInProgress = false;
        private StatisticsMonitor moStatisticsMonitor;
        /// <summary>
        /// Passed as the viewport check of every parameterless refresh. It is true while measuring,
        /// so existing rows scrolled out of view keep their old text until they become visible.
        /// </summary>
        private bool mOptimizeRefresh;
        /// <summary>
        /// While set, UpdateStatistics returns at once without touching the grid.
        /// </summary>
        private bool mbDeactivated = false;
        /// <summary>
        /// One-based channel number, where 0 means no channel. The All entry is AFDXChannelCount +
        /// 1; with two channels it is 3.
        /// </summary>
        private ushort _selectedAFDXChannel = 0;

        #endregion

        #region constructors

        /// <summary>
        /// Sets up the columns, timer and toolbar, fills the channel list and, if a measurement is
        /// already running, starts updating at once. The two static dialog events are subscribed so
        /// that defining or undefining a system variable refreshes this grid; Dispose removes both
        /// handlers again.
        /// </summary>
        internal StatisticsMonitorControl(StatisticsMonitor oStatisticsMonitor)
        {
            InitializeComponent();
            this.mStatisticsMonitor = oStatisticsMonitor;
            // align all columns with CurrentValues to right, also decimal format
            foreach (GridColumn col in mExtendedSandGrid.Columns)
            {
                // Only double-valued columns are right-aligned and given a one-decimal format, so
                // a value of 3.14159 formatted through this column shows as 3.1.
                Vector.CANalyzer.ExtendedSandGrid.GridExtendedDoubleColumn extColumn = col as Vector.CANalyzer.ExtendedSandGrid.GridExtendedDoubleColumn;
                if (extColumn != null)
                {
                    extColumn.CellHorizontalAlignment = System.Drawing.StringAlignment.Far;
                    extColumn.DataFormatString = "{0:f1}";
                }
            }
            // to save references to the single AFDX channel grid columns
            if ((mExtendedSandGrid != null) && (mExtendedSandGrid.Columns != null))
            {
                // Indices 1 to 5 are the Current, Min, Max, Average and Deviation columns. A null
                // entry is replaced by a blank column, so later restoring never inserts null.
                for (int i = 1; i <= 5; i++)
                {
                    mChannelGridCols[i - 1] = mExtendedSandGrid.Columns[i];
                    if (mChannelGridCols[i - 1] == null)
                    {
                        mChannelGridCols[i - 1] = new GridColumn("");
                    }
                    mChannelGridCols[i - 1].ForeColorSource = CellForeColorSource.ControlText;
                }
            }
            // The timer must be configured before StartMeasurement starts it. Filling the combo
            // box can raise SelectedChannelChanged, which already relies on the monitor assigned
            // above.
            InitializeTimer();
            // Reset stays disabled until a measurement starts.
            ResetButtonsEnabled = false;
            showOnlyConnectedToolStripButton.Checked = mShowOnlySysVarConnectedRows;
            UpdateChannelComboBox();
            SetWindowText(StatMonResources.STR_WINDOW_TITLE);
            // A control created in the middle of a measurement would otherwise stay empty until
            // the next start.
            if (mStatisticsMonitor.MeasurementRunning)
            {
                InitMeasurement();
                StartMeasurement();
            }
            AFDXVLSysVarManagerDlg.UndefineSVEventHandler += UpdateStatistics;
            AFDXVLCreateSysVarDlg.DefineSVEventHandler += UpdateStatistics;
        }
        
        #endregion

        #region initialization
        /// <summary>
        /// Only configures the interval and the handler; the timer is started elsewhere.
        /// </summary>
        private void InitializeTimer()
        {
            mTimer.Interval = 1000;
            mTimer.Tick += TimerElapsed;
        }

        /// <summary>
        /// Uses the parameterless UpdateStatistics, so the viewport check chosen by
        /// StartMeasurement or StopMeasurement applies to every tick.
        /// </summary>
        private void TimerElapsed(object sender, System.EventArgs e)
        {
            if (this.SelectedAFDXChannel > 0)
            {
                UpdateStatistics();
            }
        }
        #endregion

        #region properties

        /// <summary>
        /// Switching views clears all rows first. GetGridRow reuses any sibling whose Tag ID
        /// matches, and the three views put different kinds of IDs at the same level, so old rows
        /// would otherwise be taken over by unrelated data. The grid is then refilled and
        /// collapsed.
        /// </summary>
        private statViews currentView
        {
            get { return mCurrentView; }
            set
            {
                DeleteAllRows();
                mCurrentView = value;
                UpdateStatistics();
                CollapseAll(mExtendedSandGrid.Rows);
            }
        }

        /// <summary>
        /// The monitor supplies channel count, statistic definitions, the data hook and the system
        /// variable manager used throughout the control.
        /// </summary>
        internal StatisticsMonitor mStatisticsMonitor
        {
            get { return moStatisticsMonitor; }
            private set
            {
                moStatisticsMonitor = value;
            }
        }

        internal bool Deactivated
        {
            set { mbDeactivated = value; }
            get { return mbDeactivated; }
        }

        #endregion

        #region Properties public

        /// <summary>
        /// IsSym makes ParseStatisticLabel show the second line of a two-line statistic text, and
        /// it turns on the name tooltip in ExtendedSandGrid_MouseMove.
        /// </summary>
        internal bool IsHex { get; set; }
        internal bool IsSym { get; set; }

        public ushort SelectedAFDXChannel
        {
            get
            {
                return _selectedAFDXChannel;
            }
            set
            {
                _selectedAFDXChannel = value;
                // Channel n maps to combo index n-1, so 0 gives -1, which clears the selection.
                // When the index really changes, the combo box raises SelectedIndexChanged and
                // SelectedChannelChanged runs; since the field is stored first, that handler sees
                // no channel change.
                this.mAFDXChannelComboBox.SelectedIndex = value - 1;
            }
        }

        /// <summary>
        /// Serialises column widths as a pipe-separated list with a trailing pipe. With six columns
        /// of widths 180, 73 and four times 70, the result is 180|73|70|70|70|70|.
        /// </summary>
        public string ColumnWidths
        {
            get
            {
                string widths = "";
                foreach (GridColumn colDef in this.mExtendedSandGrid.Columns)
                {
                    widths += colDef.Width.ToString() + '|';
                }
                // Pads to at least five entries with 80. Two columns, as in all-channel mode with
                // one channel, get three extra 80| entries.
                for (int i=0; i<(5-this.mExtendedSandGrid.Columns.Count); i++)
                {
                    widths += "80|";
                }
                return widths;
            }

            set
            {
                // Widths are applied by position, and entries that do not parse are skipped. For
                // example, 200|x|90 sets column 0 to 200, leaves column 1 alone and sets column 2
                // to 90; the empty piece after a trailing pipe is ignored.
                string[] widths = value.Split('|');
                int i = 0;
                foreach (GridColumn colDef in this.mExtendedSandGrid.Columns)
                {
                    int width = 0;
                    if ((i < widths.Length) && (i < this.mExtendedSandGrid.Columns.Count) && Int32.TryParse(widths[i], out width))
                    {
                        colDef.Width = width;
                    }
                    i++;
                }
            }
        }

        #endregion

        #region Properties private

        /// <summary>
        /// Each of these setters keeps a toolbar button and the context menu item of the same
        /// purpose enabled or disabled together.
        /// </summary>
        private bool CollapseButtonsEnabled
        {
            get { return collapseToolStripButton.Enabled; }
            set
            {
                collapseToolStripButton.Enabled = value;
                MenuStripEnabled(collapseToolStripItem, value);
            }
        }

        private bool ExpandButtonsEnabled
        {
            get { return expandToolStripButton.Enabled; }
            set
            {
                expandToolStripButton.Enabled = value;
                MenuStripEnabled(expandToolStripItem, value);
            }
        }

        private bool ResetButtonsEnabled
        {
            get { return resetToolStripButton.Enabled; }
            set
            {
                resetToolStripButton.Enabled = value;
                MenuStripEnabled(resetToolStripItem, value);
            }
        }

        /// <summary>
        /// Write-only shortcut that sets the expand and collapse pairs to the same state.
        /// </summary>
        private bool ExpandCollapseButtonsEnabled
        {
            set
            {
                ExpandButtonsEnabled = value;
                CollapseButtonsEnabled = value;
            }
        }

        #endregion

        #region internal methods

        internal void SetWindowText(string sCaption)
        {
            this.Text = sCaption;
        }

        internal static void InitMeasurement()
        {
        }

        /// <summary>
        /// Starts the timer and enables reset. It clears and refills the grid, blocks the system
        /// variable manager dialog and enables the pause controls in their unpaused state.
        /// </summary>
        internal void StartMeasurement()
        {
            mTimer.Start();
            this.ResetButtonsEnabled = true;
            // Clearing first keeps GetGridRow from reusing rows left from a previous measurement.
            DeleteAllRows();
            UpdateStatistics();
            this.sysVarMgrDlgToolStripButton.Enabled = false;

            // From here on, parameterless refreshes only rewrite rows that lie inside the visible
            // viewport.
            mOptimizeRefresh = true;
            if (this.pauseToolStripButton != null)
            {
                this.pauseToolStripButton.Enabled = true;
                this.pauseToolStripButton.Checked = false;
            }
            this.mStatisticsPaused = false;
            this.MenuStripEnabled(this.pauseToolStripMenuItem.Name, true);
        }

        /// <summary>
        /// Stops the timer, then forces one refresh with the viewport check off, so every row,
        /// including those scrolled away, shows the final values.
        /// </summary>
        internal void StopMeasurement()
        {
            mTimer.Stop();
            this.ResetButtonsEnabled = false;
            UpdateStatistics(false);
            this.sysVarMgrDlgToolStripButton.Enabled = true;

            mOptimizeRefresh = false;
            DisablePauseButtons();
        }

        /// <summary>
        /// Only disables the pause controls; the timer and the rows are left as StopMeasurement
        /// left them.
        /// </summary>
        internal void EndMeasurement()
        {
            DisablePauseButtons();
        }

        public void SetSysVarButtonActivation(bool isEnable)
        {
            this.sysVarMgrDlgToolStripButton.Enabled = isEnable;
        }

        /// <summary>
        /// Rebuilds the channel list from the monitor, appends the All entry and then chooses a
        /// selection. Selecting an entry can raise SelectedChannelChanged, which may rebuild the
        /// grid layout before the final refresh here.
        /// </summary>
        internal void UpdateChannelComboBox()
        {
            ushort lastChannel = SelectedAFDXChannel;
            this.mAFDXChannelComboBox.Items.Clear();
            // Combo index i stands for channel i+1, so the list order must match the channel
            // numbering used by the Hook.
            this.mAFDXChannelComboBox.Items.AddRange(this.mStatisticsMonitor.GetChannelTextList().ToArray());
            
            this.mAFDXChannelComboBox.Items.Add(mChannelAll);
            if (mIsAllChannelsMode)
            {
                this.mIsAllChannelsMode = false; // just because the mChannelAll for mAFDXChannelComboBox.SelectedIndex is only available from mAFDXChannelComboBox.SelectedItem 
                // The All entry is last, so its one-based number equals the item count. Because
                // the flag was just cleared, SelectedChannelChanged sees a mode change and
                // rebuilds the per-channel columns for the current channel count.
                SelectedAFDXChannel = (ushort)this.mAFDXChannelComboBox.Items.Count;
            }
            else if (lastChannel == 0 && (this.mStatisticsMonitor.AFDXChannelCount > 0))
            {
                // First fill with channels present: select channel 1.
                SelectedAFDXChannel = 1;
            }
            else if (lastChannel <= (this.mStatisticsMonitor.AFDXChannelCount))
            {
                // Keeps the previous channel while it still exists. With no channels and no
                // previous channel, this selects 0, which clears the combo box selection.
                SelectedAFDXChannel = lastChannel;
            }
            else
            {
                // The old channel no longer exists. For example, if channel 3 was shown and the
                // count drops to 2, the item count is 3, which selects the All entry and switches
                // to all-channel mode.
                SelectedAFDXChannel = (ushort)this.mAFDXChannelComboBox.Items.Count;
            }
            UpdateStatistics();
        }

        /// <summary>
        /// Resets the statistic values kept by the Hook and redraws. In all-channel mode it passes
        /// 0 instead of a channel number.
        /// </summary>
        internal void ClearView()
        {
            
            int nChannel = (!this.mIsAllChannelsMode)? this.SelectedAFDXChannel : 0;
            this.mStatisticsMonitor.Hook.ResetStatisticValues((uint)nChannel);
            UpdateStatistics();
        }

        /// <summary>
        /// Removes the top-level rows, taking their nested rows with them; the next update then
        /// creates every row anew.
        /// </summary>
        internal void DeleteAllRows()
        {
            this.mExtendedSandGrid.Rows.Clear();
        }

        #endregion

        #region Sortierung

        /// <summary>
        /// Starts the recursive sort at the top level, using the current view's row of sortOrder.
        /// </summary>
        internal void SortGrid()
        {
            SortGridRowCollection(this.mExtendedSandGrid.Rows, 0);
        }

        /// <summary>
        /// Swaps two rows by removing and reinserting them. For example, swapping indices 0 and 2
        /// in A,B,C: remove A gives B,C, inserting A at 2 gives B,C,A, removing C gives B,A, and
        /// inserting C at 0 gives C,B,A. Equal indices leave the order unchanged.
        /// </summary>
        private static void SwapRows(GridRowCollection rowCollection, int index1, int index2)
        {
            GridRow a = rowCollection[index1];
            GridRow b = rowCollection[index2];

            rowCollection.Remove(a);
            rowCollection.Insert(index2, a);

            rowCollection.Remove(b);
            rowCollection.Insert(index1, b);
        }

        /// <summary>
        /// Compares the name cells with culture-aware String.CompareTo.
        /// </summary>
        private static bool Smaller(GridRowCollection rowCollection, int index1, int index2)
        {
            return rowCollection[index1].Cells[0].Text.CompareTo(rowCollection[index2].Cells[0].Text) < 0;
        }

        /// <summary>
        /// Uses the row at hi as the pivot. Every row with a smaller name is moved to the front,
        /// then the pivot is swapped into position i, which is returned as its final index.
        /// </summary>
        private int Partition(GridRowCollection rowCollection, int lo, int hi)
        {
            int i = lo;
            for (int j = lo; j < hi; j++)
            {
                if (Smaller(rowCollection, j, hi))
                {
                    SwapRows(rowCollection, i, j);
                    i++;
                }
            }
            SwapRows(rowCollection, i, hi);
            return i;
        }

        /// <summary>
        /// Sorts the inclusive range lo..hi in place. An empty collection gives hi = -1 and does
        /// nothing.
        /// </summary>
        private void QuickSort(GridRowCollection rowCollection, int lo, int hi)
        {
            if (lo < hi)
            {
                int p = Partition(rowCollection, lo, hi);

                QuickSort(rowCollection, lo, p - 1);
                QuickSort(rowCollection, p + 1, hi);
            }
        }

        /// <summary>
        /// Sorts one level by name unless its sortOrder entry keeps ID order, then recurses into
        /// each row's nested rows with the next level.
        /// </summary>
        private void SortGridRowCollection(GridRowCollection rowCollection, int level)
        {
            if (sortOrder[(int)mCurrentView][level] != SortType.kStatistics)
            {
                QuickSort(rowCollection, 0, rowCollection.Count - 1);
            }
            foreach (GridRow row in rowCollection)
            {
                if (row.NestedRows.Count > 0 && level < 3)
                {
                    SortGridRowCollection(row.NestedRows, level + 1);
                }
            }
        }

        #endregion

        #region Data Update

        /// <summary>
        /// Uses the viewport check chosen by the current measurement state.
        /// </summary>
        internal void UpdateStatistics()
        {
            UpdateStatistics(this.mOptimizeRefresh);
        }

        /// <summary>
        /// One refresh pass. It asks the Hook for data, lets the view-specific builder create or
        /// update rows and list every row it used, then removes every row that was not listed.
        /// Passing false rewrites all found rows instead of only the visible ones.
        /// </summary>
        internal void UpdateStatistics(bool bDoViewPortCheck)
        {

            // Hidden or deactivated controls do no work. StatisticsMonitorControl_VisibleChanged
            // refreshes once the control is shown again.
            if (!this.Visible || this.Deactivated)
            {
                return;
            }

			// With no channel selected, the grid is emptied.
			if (SelectedAFDXChannel == 0)
			{
				DeleteAllRows();
				return;
			}

            // Filled by the builders with every row that should stay after this pass; the sweep at
            // the end of this method removes any row missing from it.
            List<GridRow> aActiveRows = new List<GridRow>();
            
			this.mStatisticsMonitor.Hook.GetStatisticsData(0);
            if (!mIsAllChannelsMode)
            {
                List<IChannelStatistics> allChannelStatistic = this.mStatisticsMonitor.Hook.GetStatisticsData((uint)this.SelectedAFDXChannel); ///allChannelStatistic: Collection over all channels and their statistical values
                // Exactly one channel entry is expected. Any other result leaves aActiveRows
                // empty, so the sweep below removes every row.
                if (allChannelStatistic != null && (allChannelStatistic.Count == 1) && (allChannelStatistic[0] != null))
                {
                    switch (currentView)
                    {
                        case statViews.kGroupByStatVar:
                            // The show-only-connected toggle only works in the statistic-grouped
                            // view, so it is enabled here and disabled for the other two views.
                            showOnlyConnectedToolStripButton.Enabled = true;
                            UpdateStatisticRowsStatVarView(allChannelStatistic[0], ref aActiveRows, bDoViewPortCheck);
                            break;
                        case statViews.kGroupAtES:
                            showOnlyConnectedToolStripButton.Enabled = false;
                            UpdateStatisticRowsESView(allChannelStatistic[0], ref aActiveRows, bDoViewPortCheck);
                            break;
                        case statViews.kGroupAtVL:
                            showOnlyConnectedToolStripButton.Enabled = false;
                            UpdateStatisticRowsVLView(allChannelStatistic[0], ref aActiveRows, bDoViewPortCheck);
                            break;
                    }
                }
            }
            else
            {
                // All-channel mode gathers the entries of channels 1 to AFDXChannelCount into one
                // list, which the builders walk channel by channel.
                List<IChannelStatistics> allChannelStatistic = new List<IChannelStatistics>();
                for (uint i = 1; i <= this.mStatisticsMonitor.AFDXChannelCount; i++)
                {
                    allChannelStatistic.AddRange(this.mStatisticsMonitor.Hook.GetStatisticsData(i));   ///allChannelStatistic: Collection over all channels and their statistical values
                }
                if (allChannelStatistic != null && allChannelStatistic.Count > 0)
                {
                    UpdateRowContentAllChannelsMode(allChannelStatistic, ref aActiveRows, bDoViewPortCheck);
                }
            }

            List<GridRow> markedRowsToRemove = new List<GridRow>();  ///Rows from aActiveRows are collected to remove them from all Rows (against multiple entries)
            // Any row not listed by this pass is removed, for example a VL that no longer reports
            // data or a row hidden by show-only-connected. Removal happens in a second loop so
            // FlatRows is not changed while it is being enumerated.
            foreach (GridRow row in this.mExtendedSandGrid.FlatRows)
            {
                if (!aActiveRows.Contains(row))
                {
                    markedRowsToRemove.Add(row);
                }
            }
            foreach (GridRow row in markedRowsToRemove)
            {
                row.Remove();
            }
        }
        
        #region Methods for UpdateStatistics()

        /// <summary>
        /// Builds the statistic-grouped tree: statistic total, then end system, then VL. With
        /// show-only-connected on, a VL row is kept only if its system variable is defined, and an
        /// end system or total row is kept if its own variable is defined or any kept row lies
        /// beneath it.
        /// </summary>
        internal void UpdateStatisticRowsStatVarView(IChannelStatistics oChannelStatistic, ref List<GridRow> oActiveRows, bool bDoViewPortCheck)
        {
            bool bShowValues = false;

            // sum up all vl
            foreach (INetworkStatistic oNetworkStatistic in oChannelStatistic.NetworkStatistics) 
            {  
                // Only statistics the monitor knows and whose Show flag is set get rows. Others
                // are never listed, so the sweep removes them.
                if (mStatisticsMonitor.Statistics.Contains(oNetworkStatistic.Id))
                {
                    Statistic oCurrStatistic = mStatisticsMonitor.Statistics[oNetworkStatistic.Id];
                    StatisticAttribute.AttributeType bType = (StatisticAttribute.AttributeType)oCurrStatistic.ID;

                    if (oCurrStatistic.Show)
                    {
                        // Min-bag values are hidden on total and end-system rows; the VL rows
                        // below still show them because their GetGridRow call passes true.
                        bShowValues = oCurrStatistic.ID != (uint)StatisticAttribute.AttributeType.kAFDXVLMinBag;

                        ///get back the existing marker-row of "Total" or the newly created one
                        GridRow oCurrentRow = GetGridRow(mExtendedSandGrid.Rows, oCurrStatistic.ID, (IAFDXStatisticValues)oNetworkStatistic.Statistics, moEmptyBitmap, bDoViewPortCheck, bShowValues, bType, SortType.kStatistics);
                        // The monitor's shared Statistic takes this channel's totals and becomes
                        // the row's Tag. Its ID is what GetGridRow matches on the next pass.
                        oCurrStatistic.StatisticValues = (IAFDXStatisticValues)oNetworkStatistic.Statistics; ///set the total statistical values

                        ///for updating the highlighting of strings with "IsSysVarDefine"
                        bool hasSymbVarsUnder_Total_Path = IsSysVarDefine(((ISVStatisticValues)oCurrStatistic.StatisticValues).GetSVFullPath());

                        ///connect the row-statistic structure physically
                        oCurrentRow.Tag = oCurrStatistic;

                        ///Go through all ES on first tier (NodeStatistics: ES-on-first-tier-grid, children (2.y)) and update their rows
                        foreach (INodeStatistic nodeStatistic in oNetworkStatistic.NodeStatistics)
                        {
                            ///get back the existing marker-rows of "ES on first tier" or the newly created ones
                            GridRow oESRow = GetGridRow(oCurrentRow.NestedRows, nodeStatistic.NodeIndex, (IAFDXStatisticValues)nodeStatistic.Statistics, moESBitmap, bDoViewPortCheck, bShowValues, bType, SortType.kAlphabetic);
                            // A new Statistic is built on every pass from the node index and the
                            // row's current name. Only its ID matters for reuse, and its values
                            // feed the system variable checks and handlers.
                            Statistic oESStatistic = new Statistic(nodeStatistic.NodeIndex, oESRow.Cells[0].Text);
                            oESStatistic.StatisticValues = (IAFDXStatisticValues)nodeStatistic.Statistics; ///set the statistical values for ES

                            ///connect the row-statistic structure physically
                            oESRow.Tag = oESStatistic;

                            ///for updating the highlighting of strings with "IsSysVarDefine"
                            bool hasSymbVarsUnder_ES_Path = IsSysVarDefine(((ISVStatisticValues)oESStatistic.StatisticValues).GetSVFullPath());

                            ///Go through all VL (child 2.1 and higher) and update their rows
                            foreach (IFrameStatistic oFrameStatistic in nodeStatistic.FrameStatistics)
                            {
                                ISVStatisticValues oStatisticValues = (ISVStatisticValues)oFrameStatistic.Statistics;
                                // Rows that fail the filter are never created on this pass. If
                                // they already existed, the sweep removes them.
                                if (this.mShowOnlySysVarConnectedRows ? IsSysVarDefine(oStatisticValues.GetSVFullPath()) : true)
                                {
                                    ///get back the existing marker-rows of "ES on first tier" or the newly created ones
                                    GridRow oVLRow = GetGridRow(oESRow.NestedRows, oFrameStatistic.FrameId, (IAFDXStatisticValues)oFrameStatistic.Statistics, moVLBitmap, bDoViewPortCheck, true, bType, SortType.kAlphabetic);
                                    Statistic oVLStatistic = new Statistic(oFrameStatistic.FrameId, oFrameStatistic.Statistics.Text);
                                    oVLStatistic.StatisticValues = (IAFDXStatisticValues)oStatisticValues; ///set the statistical values for VL, VL on first tier are also children (3.x)

                                    ///connect the row-statistic structure physically
                                    oVLRow.Tag = oVLStatistic;

                                    oActiveRows.Add(oVLRow);
                                    // A kept VL marks its end system as having a connected
                                    // descendant.
                                    hasSymbVarsUnder_ES_Path = true;
                                }
                            }
                            // The end-system row is kept when show-only-connected is off, or when
                            // its own variable is defined or any VL row beneath it was kept.
                            // Keeping it also keeps the total row above it.
                            if (hasSymbVarsUnder_ES_Path || !this.mShowOnlySysVarConnectedRows)
                            {
                                oActiveRows.Add(oESRow);
                                hasSymbVarsUnder_Total_Path = true;
                            }
                        }
                        // The total row is kept when show-only-connected is off, or when its own
                        // variable is defined or any end-system row beneath it was kept.
                        if (hasSymbVarsUnder_Total_Path || !this.mShowOnlySysVarConnectedRows)
                        {
                            oActiveRows.Add(oCurrentRow);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the end-system view: end system, then statistic, then VL. Show-only-connected is
        /// not applied here.
        /// </summary>
        internal void UpdateStatisticRowsESView(IChannelStatistics oChannelStatistic, ref List<GridRow> oActiveRows, bool bDoViewPortCheck)
        {
            bool bShowValues = false;

            // Maps node index to its top-level row for this pass, so each end system gets exactly
            // one row no matter how many statistics mention it.
            Dictionary<uint, GridRow> nodeIndexDictionary = new Dictionary<uint, GridRow>();

            // iterate over all nodes to sum up the statistics of each VL
            foreach (INetworkStatistic oNetworkStatistic in oChannelStatistic.NetworkStatistics)
            { 
                if (mStatisticsMonitor.Statistics.Contains(oNetworkStatistic.Id))
                {
                    Statistic oCurrStatistic = mStatisticsMonitor.Statistics[oNetworkStatistic.Id];
                    StatisticAttribute.AttributeType bType = (StatisticAttribute.AttributeType)oCurrStatistic.ID;
                    if (oCurrStatistic.Show)
                    {
                        GridRow ESRow = null;
                        foreach (INodeStatistic nodeStatistic in oNetworkStatistic.NodeStatistics)
                        {
                            // The first statistic that reaches a node finds or creates its row and
                            // sets its Tag. Later statistics only add child rows beneath that row.
                            if (!nodeIndexDictionary.TryGetValue(nodeStatistic.NodeIndex, out ESRow))  ///Fill dictionary, which contains the node index of all ES
                            {
                                // End-system rows show n/a in every value column in this view.
                                ESRow = GetGridRow(mExtendedSandGrid.Rows, nodeStatistic.NodeIndex, (IAFDXStatisticValues)nodeStatistic.Statistics, moESBitmap, bDoViewPortCheck, false, bType, SortType.kAlphabetic);
                                Statistic oESStatistic = new Statistic(nodeStatistic.NodeIndex, ESRow.Cells[0].Text);

                                oESStatistic.StatisticValues = (IAFDXStatisticValues)nodeStatistic.Statistics;
                                ESRow.Tag = oESStatistic;
                                nodeIndexDictionary.Add(nodeStatistic.NodeIndex, ESRow);
                            }
                            bShowValues = oCurrStatistic.ID != (uint)StatisticAttribute.AttributeType.kAFDXVLMinBag;
                            // The statistic child shows the node's values under that statistic.
                            // Its name is overwritten right after, because GetGridRow named it
                            // from the node's text.
                            GridRow oStatisticRow = GetGridRow(ESRow.NestedRows, oNetworkStatistic.Id, (IAFDXStatisticValues)nodeStatistic.Statistics, moEmptyBitmap, bDoViewPortCheck, bShowValues, bType, SortType.kStatistics);
                            oStatisticRow.Cells[0].Text = oNetworkStatistic.Statistics.Text;
                            oStatisticRow.Tag = oCurrStatistic;
                            foreach (IFrameStatistic frameStatistic in nodeStatistic.FrameStatistics)
                            {
                                IAFDXStatisticValues oStatisticValues = (IAFDXStatisticValues)frameStatistic.Statistics;

                                // VL rows always show values here, including min-bag values.
                                GridRow oVLRow = GetGridRow(oStatisticRow.NestedRows, frameStatistic.FrameId, (IAFDXStatisticValues)frameStatistic.Statistics, moVLBitmap, bDoViewPortCheck, true, bType, SortType.kAlphabetic);
                                oActiveRows.Add(oVLRow);  ///innermost rows: VL (children 3.x)
                                Statistic oVLStatistic = new Statistic(frameStatistic.FrameId, frameStatistic.Statistics.Text);
                                oVLStatistic.StatisticValues = oStatisticValues;
                                oVLRow.Tag = oVLStatistic;
                            }
                            oActiveRows.Add(oStatisticRow);  ///inner rows (children 2.x)
                            oActiveRows.Add(ESRow);      ///marker-rows (children 1.x)
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the VL view: end system, then VL, then statistic. The value-carrying rows are the
        /// innermost statistic rows; end-system and VL rows show n/a.
        /// </summary>
        internal void UpdateStatisticRowsVLView(IChannelStatistics oChannelStatistic, ref List<GridRow> oActiveRows, bool bDoViewPortCheck)
        {
            Dictionary<uint, GridRow> networkIndexDictionary = new Dictionary<uint, GridRow>();

            // iterate over all nodes to sum up the statistics of each VL
            foreach (INetworkStatistic networkStatistic in oChannelStatistic.NetworkStatistics)
            {
                if (mStatisticsMonitor.Statistics.Contains(networkStatistic.Id))
                {
                    Statistic oCurrStatistic = mStatisticsMonitor.Statistics[networkStatistic.Id];
                    StatisticAttribute.AttributeType bType = (StatisticAttribute.AttributeType)oCurrStatistic.ID;

                    if (oCurrStatistic.Show)
                    {
                        foreach (INodeStatistic nodeStatistic in networkStatistic.NodeStatistics)
                        {
                            GridRow ESRow = null;
                            // End-system rows are shared across all statistics of this pass, keyed
                            // by node index.
                            if (!networkIndexDictionary.TryGetValue(nodeStatistic.NodeIndex, out ESRow))
                            {
                                ESRow = GetGridRow(mExtendedSandGrid.Rows, nodeStatistic.NodeIndex, (IAFDXStatisticValues)nodeStatistic.Statistics, moESBitmap, bDoViewPortCheck, false, bType, SortType.kAlphabetic);
                                oActiveRows.Add(ESRow);  ///outer index rows (network index, children 1.x)
                                Statistic statistic = new Statistic(nodeStatistic.NodeIndex, ESRow.Cells[0].Text);
                                statistic.StatisticValues = (IAFDXStatisticValues)nodeStatistic.Statistics;
                                ESRow.Tag = statistic;
                                networkIndexDictionary.Add(nodeStatistic.NodeIndex, ESRow);
                            }

                            // Created anew for each node of each statistic, so it only merges
                            // repeated frame IDs within one node's frame list. Across statistics,
                            // GetGridRow's ID lookup finds the existing VL row instead.
                            Dictionary<uint, GridRow> ESDictionary = new Dictionary<uint, GridRow>();
                            foreach (IFrameStatistic frameStatistic in nodeStatistic.FrameStatistics)
                            {
                                GridRow oVLRow = null;
                                if (!ESDictionary.TryGetValue(frameStatistic.FrameId, out oVLRow))
                                {
                                    ISVStatisticValues oStatisticValues = (IAFDXStatisticValues)frameStatistic.Statistics;

                                    oVLRow = GetGridRow(ESRow.NestedRows, frameStatistic.FrameId, (IAFDXStatisticValues)frameStatistic.Statistics, moVLBitmap, bDoViewPortCheck, false, bType, SortType.kAlphabetic);
                                    oActiveRows.Add(oVLRow);   ///inner rows (children 2.x)
                                    Statistic oVLStatistic = new Statistic(frameStatistic.FrameId, frameStatistic.Statistics.Text);
                                    oVLStatistic.StatisticValues = (IAFDXStatisticValues)oStatisticValues;
                                    oVLRow.Tag = oVLStatistic;
                                    ESDictionary.Add(frameStatistic.FrameId, oVLRow);
                                }

                                // One statistic row per VL, named after the statistic. It reuses
                                // the shared monitor Statistic as its Tag, so its ID matches on
                                // the next pass.
                                GridRow destinationRow = GetGridRow(oVLRow.NestedRows, networkStatistic.Id, (IAFDXStatisticValues)frameStatistic.Statistics, moEmptyBitmap, bDoViewPortCheck, true, bType, SortType.kStatistics);
                                oActiveRows.Add(destinationRow);  ///innermost rows: statistics (children 3.x)
                                destinationRow.Cells[0].Text = networkStatistic.Statistics.Text;
                                // This shared object is overwritten for every frame, so after the
                                // loops it holds the values of the last frame visited. Cell text
                                // comes from GetGridRow and does not depend on it.
                                oCurrStatistic.StatisticValues = (IAFDXStatisticValues)frameStatistic.Statistics;
                                destinationRow.Tag = oCurrStatistic;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Chooses the decimals by magnitude: NaN gives -, negatives get three decimals, zero none,
        /// values below 10 two, below 100 one, and larger values none. For example, -0.5 gives
        /// -0.500, 3.14159 gives 3.14, 42.37 gives 42.4 and 123.6 gives 124. The decimal separator
        /// follows the current culture.
        /// </summary>
        private string ConvertDoubleToString(double value)
        {
            string format = "0";

            if (double.IsNaN(value))
            {
                return kNullValueString;
            }
            else if (value < 0)
            {
                format = "0.000";
            }
            else if (value == 0)
            {
                format = "0";
            }
            else if (value < 10)
            {
                format = "0.00";
            }
            else if (value < 100)
            {
                format = "0.0";
            }

            return value.ToString(format);
        }

        /// <summary>
        /// Rounds to a whole number, so 1234.6 gives 1235 and NaN gives -. It takes a double
        /// because the statistic values are doubles.
        /// </summary>
        private string ConvertLongToString(double value)
        {
            string format = "0";

            if (double.IsNaN(value))
            {
                return kNullValueString;
            }

            return value.ToString(format);
        }

        /// <summary>
        /// Finds the child of oRows whose Tag ID equals nStatisticID and refreshes its text, or
        /// creates a row and inserts it in sorted position. Each caller sets the returned row's Tag
        /// right away; the lookup relies on this because it casts and reads the Tag of every
        /// sibling.
        /// </summary>
        private GridRow GetGridRow(GridRowCollection oRows, uint nStatisticID, IAFDXStatisticValues oStatisticValues, Image oImage, bool bDoViewPortCheck, bool bShowValues, StatisticAttribute.AttributeType bType, SortType sortType)
        {
            ///for optimizing refresh
            foreach (GridRow oRow in oRows)
            {
                if (((Statistic)oRow.Tag).ID == nStatisticID)
                {
                    // With the viewport check on, a found row outside the scrollable viewport
                    // keeps its old text. The row's bounds are converted to control coordinates
                    // before the intersection test.
                    if (!bDoViewPortCheck || mExtendedSandGrid.ScrollableViewportBounds.IntersectsWith(new Rectangle(mExtendedSandGrid.PointFromGrid(oRow.Bounds.Location), oRow.Bounds.Size)))
                    {
                        // Both the image and the name are refreshed, so a system variable defined
                        // since the last pass gets its overlay, and the symbolic-name setting
                        // takes effect.
                        oRow.Cells[(int)gridColumn.kColName].Image = GetSVOverlayedImage(oStatisticValues, oImage);
                        oRow.Cells[(int)gridColumn.kColName].SetValue(ParseStatisticLabel(oStatisticValues.Text));
                        if (bShowValues)
                        {
                            if (bType == StatisticAttribute.AttributeType.kAFDXVLMinBag)
                            {
                                // With no current value but a known minimum, the average divided
                                // by one million is shown as a lower bound. For example, an
                                // average of 2000000 shows as > 2.
                                if (double.IsNaN(oStatisticValues.Current) && !double.IsNaN(oStatisticValues.Min))
                                {
                                    oRow.Cells[(int)gridColumn.kColCurrent].Text = ((oStatisticValues.Average) / 1.0e6).ToString("> 0");
                                }
                                else
                                {
                                    oRow.Cells[(int)gridColumn.kColCurrent].Text = ConvertDoubleToString(oStatisticValues.Current);
                                }
                                oRow.Cells[(int)gridColumn.kColMin].Text = ConvertDoubleToString(oStatisticValues.Min);
                                oRow.Cells[(int)gridColumn.kColMax].Text = ConvertDoubleToString(oStatisticValues.Max);
                                // For min-bag rows, average and deviation are always shown as n/a.
                                oRow.Cells[(int)gridColumn.kColAvg].Text = kNotApplicableString;
                                oRow.Cells[(int)gridColumn.kColDeviation].Text = kNotApplicableString;
                            }
                            else if(bType == StatisticAttribute.AttributeType.KAFDXVLRate  || bType == StatisticAttribute.AttributeType.KAFDXVLThroughputRate)  //AFDX: Different calculation of average value required
                            {
                                // Rate and throughput-rate rows format all five values with the
                                // magnitude-based decimals.
                                oRow.Cells[(int)gridColumn.kColCurrent].Text = ConvertDoubleToString(oStatisticValues.Current);
                                oRow.Cells[(int)gridColumn.kColMin].Text = ConvertDoubleToString(oStatisticValues.Min);
                                oRow.Cells[(int)gridColumn.kColMax].Text = ConvertDoubleToString(oStatisticValues.Max);
                                oRow.Cells[(int)gridColumn.kColAvg].Text = ConvertDoubleToString(oStatisticValues.Average);
                                oRow.Cells[(int)gridColumn.kColDeviation].Text = ConvertDoubleToString(oStatisticValues.Deviation);
                            }
                            else
                            {
                                // Other types round current, min and max to whole numbers but keep
                                // decimals for average and deviation. For example, a minimum of
                                // 12.6 shows as 13, while an average of 12.6 shows as 12.6.
                                oRow.Cells[(int)gridColumn.kColCurrent].Text = ConvertLongToString(oStatisticValues.Current);
                                oRow.Cells[(int)gridColumn.kColMin].Text = ConvertLongToString(oStatisticValues.Min);
                                oRow.Cells[(int)gridColumn.kColMax].Text = ConvertLongToString(oStatisticValues.Max);
                                oRow.Cells[(int)gridColumn.kColAvg].Text = ConvertDoubleToString(oStatisticValues.Average);
                                oRow.Cells[(int)gridColumn.kColDeviation].Text = ConvertDoubleToString(oStatisticValues.Deviation);
                            }
                        }
                        else
                        {
                            // Rows built without values show n/a in all five value columns.
                            oRow.Cells[(int)gridColumn.kColCurrent].Text = kNotApplicableString;
                            oRow.Cells[(int)gridColumn.kColMin].Text = kNotApplicableString;
                            oRow.Cells[(int)gridColumn.kColMax].Text = kNotApplicableString;
                            oRow.Cells[(int)gridColumn.kColAvg].Text = kNotApplicableString;
                            oRow.Cells[(int)gridColumn.kColDeviation].Text = kNotApplicableString;
                        }
                    }

                    // The row is returned even when it was off-screen and left unchanged, so
                    // callers still list it as active and the sweep keeps it.
                    return (oRow);
                }
            }
            ///It is not in the dictionary; therefore create new entry
            GridRow newGridRow = GetNewGridRow(oStatisticValues, oImage, bShowValues, bType);
            int index = 0;
            // ID order: the new row goes before the first sibling whose last cell, the integer
            // type cell, holds a value not below the ID. For example, siblings with types 1, 3 and
            // 5 and a new ID of 4 give index 2.
            if (sortType == SortType.kStatistics)
            {  // for statistics sort, where the order is the order of data creation, order via ID
                while ((index < oRows.Count) && (((GridIntegerCell)oRows[index].Cells[oRows[index].Cells.Count - 1]).Value < (long)nStatisticID))
                {
                    index++;
                }
            }
            else
            {
                // Name order: the new row goes before the first sibling whose name compares
                // greater. For example, ES_B among ES_A and ES_C gets index 1, and a name equal to
                // an existing one goes after it.
                bool found = false;
                while ((index < oRows.Count) && (!found))
                {
                    if (oRows[index].Cells[0].Text.CompareTo(newGridRow.Cells[0].Text) > 0)
                    {
                        found = true;
                    }
                    else
                    {
                        index++;
                    }
                }
            }
            oRows.Insert(index, newGridRow);  ///in oRows is GridRowCollection

            return newGridRow;
        }

        /// <summary>
        /// Builds an eight-cell single-channel row: name with image, five value texts, an empty
        /// cell and the integer type cell. The value texts follow the same rules GetGridRow uses
        /// when it refreshes a row.
        /// </summary>
        private GridRow GetNewGridRow(IAFDXStatisticValues oStatisticValues, Image oImage, bool bShowValues, StatisticAttribute.AttributeType bType)
        {
            String name = ParseStatisticLabel(oStatisticValues.Text);
            // The cells array size must stay equal to kColCount, because the clipboard and
            // context-menu code use a stride of kColCount per row.
            GridCell[] cells = new GridCell[(int)gridColumn.kColCount];  
            cells[(int)gridColumn.kColName] = new GridCell(name, GetSVOverlayedImage(oStatisticValues, oImage));
            // Stored as the last cell. GetGridRow's ID ordering, GetColTypeIndex and the selection
            // handlers read the attribute type from this position.
            cells[(int)gridColumn.kColType] = new GridIntegerCell((int)bType); 
            cells[(int)gridColumn.kColPos] = new GridCell();  //added because there is an exception index out of range for doubleCell later
            if (bShowValues)
            {
                if (bType == StatisticAttribute.AttributeType.kAFDXVLMinBag)
                {
                    if (double.IsNaN(oStatisticValues.Current) && !double.IsNaN(oStatisticValues.Min))
                    {
                        // Same lower-bound display as in GetGridRow: no current value but a known
                        // minimum shows the average divided by one million, for example > 2.
                        cells[(int)gridColumn.kColCurrent] = new GridCell( ((oStatisticValues.Average) / 1.0e6).ToString("> 0"));
                    }
                    else
                    {
                        cells[(int)gridColumn.kColCurrent] = new GridCell(ConvertDoubleToString(oStatisticValues.Current));
                    }
                    cells[(int)gridColumn.kColMin] = new GridCell(ConvertDoubleToString(oStatisticValues.Min));
                    cells[(int)gridColumn.kColMax] = new GridCell(ConvertDoubleToString(oStatisticValues.Max));
                    cells[(int)gridColumn.kColAvg] = new GridCell(kNotApplicableString);
                    cells[(int)gridColumn.kColDeviation] = new GridCell(kNotApplicableString);

                }
                else if(bType == StatisticAttribute.AttributeType.KAFDXVLRate  || bType == StatisticAttribute.AttributeType.KAFDXVLThroughputRate)  //Different calculation of average value required
                {
                    cells[(int)gridColumn.kColCurrent] = new GridCell( ConvertDoubleToString(oStatisticValues.Current));
                    cells[(int)gridColumn.kColMin] = new GridCell(ConvertDoubleToString(oStatisticValues.Min));
                    cells[(int)gridColumn.kColMax] = new GridCell(ConvertDoubleToString(oStatisticValues.Max));
                    cells[(int)gridColumn.kColAvg] = new GridCell(ConvertDoubleToString(oStatisticValues.Average));
                    cells[(int)gridColumn.kColDeviation] = new GridCell(ConvertDoubleToString(oStatisticValues.Deviation));
                }
                else
                {
                    cells[(int)gridColumn.kColCurrent] = new GridCell(ConvertLongToString(oStatisticValues.Current));
                    cells[(int)gridColumn.kColMin] = new GridCell(ConvertLongToString(oStatisticValues.Min));
                    cells[(int)gridColumn.kColMax] = new GridCell(ConvertLongToString(oStatisticValues.Max));
                    cells[(int)gridColumn.kColAvg] = new GridCell(ConvertDoubleToString(oStatisticValues.Average));
                    cells[(int)gridColumn.kColDeviation] = new GridCell(ConvertDoubleToString(oStatisticValues.Deviation));
                }

                return new GridRow(cells);
            }
            else
            {
                cells[(int)gridColumn.kColCurrent] = new GridCell(kNotApplicableString);
                cells[(int)gridColumn.kColMin] = new GridCell(kNotApplicableString);
                cells[(int)gridColumn.kColMax] = new GridCell(kNotApplicableString);
                cells[(int)gridColumn.kColAvg] = new GridCell(kNotApplicableString);
                cells[(int)gridColumn.kColDeviation] = new GridCell(kNotApplicableString);
                return new GridRow(cells);
            }

        }

        /// <summary>
        /// In the statistic-grouped view, a row whose system variable is defined gets a copy of its
        /// image with the overlay drawn on top. The shared static bitmap itself is never changed.
        /// </summary>
        private Image GetSVOverlayedImage(IStatisticValues oStatisticValues, Image oImage)
        {
            if (mCurrentView == statViews.kGroupByStatVar && IsSysVarDefine(((ISVStatisticValues)oStatisticValues).GetSVFullPath()))
            {
                // A new bitmap is created on every call for such rows, which includes every
                // refresh of a visible row.
                Image image = new Bitmap(oImage);
                using (Graphics dc = Graphics.FromImage(image))
                {
                    // Drawn at (-1,-1), one pixel up and to the left of the image origin.
                    dc.DrawImage(moSVOverlay, new Point(-1, -1));
                }
                return image;
            }
            else
            {
                return oImage;
            }
        }

        /// <summary>
        /// Picks the all-channel builder for the current view. Each builder walks every channel's
        /// entry and writes only the cell of that channel in shared rows.
        /// </summary>
        internal void UpdateRowContentAllChannelsMode(List<IChannelStatistics> allChannelStatistic, ref List<GridRow> aActiveRows, bool bDoViewPortCheck)
        {
            if ((allChannelStatistic == null) || (this.mExtendedSandGrid.Rows == null))
            {
                return;
            }

            switch (currentView)
            {
                case statViews.kGroupByStatVar:
                    UpdateRowContentAllChannelsModeSV(allChannelStatistic, ref aActiveRows, bDoViewPortCheck);
                    break;
                case statViews.kGroupAtES:
                    UpdateRowContentAllChannelsModeES(allChannelStatistic, ref aActiveRows, bDoViewPortCheck);
                    break;
                case statViews.kGroupAtVL:
                    UpdateRowContentAllChannelsModeVL(allChannelStatistic, ref aActiveRows, bDoViewPortCheck);
                    break;
            }
        }

        /// <summary>
        /// All-channel version of the statistic-grouped tree: total, then end system, then VL. Rows
        /// are shared across channels by ID, each channel fills its own column, and system variable
        /// overlays are set per channel cell rather than on the name image. Show-only-connected is
        /// not applied.
        /// </summary>
        internal void UpdateRowContentAllChannelsModeSV(List<IChannelStatistics> allChannelStatistic, ref List<GridRow> aActiveRows, bool bDoViewPortCheck)
        {
            bool bShowValues = false;

            ///Go through all channels' statistics
            foreach (IChannelStatistics channelStatistic in allChannelStatistic)
            {
                foreach (INetworkStatistic networkStatistic in channelStatistic.NetworkStatistics)
                {
                    if (mStatisticsMonitor.Statistics.Contains(networkStatistic.Id))
                    {
                        Statistic oCurrentStatistic = mStatisticsMonitor.Statistics[networkStatistic.Id];
                        StatisticAttribute.AttributeType bType = (StatisticAttribute.AttributeType)oCurrentStatistic.ID;
                        if (oCurrentStatistic.Show)
                        {
                            // Min-bag values stay hidden on total and end-system rows; VL rows
                            // pass true.
                            bShowValues = oCurrentStatistic.ID != (uint)StatisticAttribute.AttributeType.kAFDXVLMinBag;

                            ///get back the existing marker-row of "Total" or the newly created one
                            GridRow oCurrentRow = GetGridRowAllChannels(this.mExtendedSandGrid.Rows, channelStatistic.Channel, oCurrentStatistic.ID, networkStatistic.Statistics, moEmptyBitmap, bDoViewPortCheck, bShowValues, bType, SortType.kStatistics);
                            oCurrentStatistic.StatisticValues = (IAFDXStatisticValues)networkStatistic.Statistics; ///set the total statistical values, not necessary for the hierarchy structure

                            ///Gets cleared in the meantime, connect the row-statistic structure physically
                            oCurrentRow.Tag = oCurrentStatistic;
                            // The channel's own cell keeps that channel's statistic values in its
                            // Tag. The drag, copy-as-variable and define/undefine handlers read
                            // system variable paths from these cell Tags in all-channel mode.
                            oCurrentRow.Cells[(int)(channelStatistic.Channel)].Tag = networkStatistic.Statistics;

                            ///Set ISV-Overlay
                            if (IsSysVarDefine(((ISVStatisticValues)oCurrentStatistic.StatisticValues).GetSVFullPath()))
                            {
                                // The overlay marks a defined variable for this channel only; a
                                // cell without one has its image cleared, so an undefined variable
                                // loses its mark on the next pass.
                                oCurrentRow.Cells[(int)(channelStatistic.Channel)].Image = moSVOverlay;
                            }
                            else
                            {
                                oCurrentRow.Cells[(int)(channelStatistic.Channel)].Image = null;
                            }

                            ///Go through all ES on first tier (NodeStatistics: ES-on-first-tier-grid, children (2.y)) and update their rows
                            foreach (INodeStatistic nodeStatistic in networkStatistic.NodeStatistics)
                            {
                                ///get back the existing marker-rows of "ES on first tier" or the newly created ones
                                GridRow oESRow = GetGridRowAllChannels(oCurrentRow.NestedRows, channelStatistic.Channel, nodeStatistic.NodeIndex, nodeStatistic.Statistics, moESBitmap, bDoViewPortCheck, bShowValues, bType, SortType.kAlphabetic);
                                Statistic oESStatistic = new Statistic(nodeStatistic.NodeIndex, oESRow.Cells[0].Text);
                                oESStatistic.StatisticValues = (IAFDXStatisticValues)nodeStatistic.Statistics; ///not necessary for the hierarchy structure

                                oESRow.Tag = oESStatistic;
                                oESRow.Cells[(int)(channelStatistic.Channel)].Tag = nodeStatistic.Statistics;

                                ///Set ISV-Overlay
                                if (IsSysVarDefine(((ISVStatisticValues)oESStatistic.StatisticValues).GetSVFullPath()))
                                {
                                    oESRow.Cells[(int)(channelStatistic.Channel)].Image = moSVOverlay;
                                }
                                else
                                {
                                    oESRow.Cells[(int)(channelStatistic.Channel)].Image = null;
                                }

                                ///Go through all VL (child 2.1 and higher) and update their rows
                                foreach (IFrameStatistic frameStatistic in nodeStatistic.FrameStatistics)
                                {
                                    ISVStatisticValues oStatisticValues = (IAFDXStatisticValues)frameStatistic.Statistics;
                                    ///get back the existing marker-rows of "ES on first tier" or the newly created ones
                                    GridRow oVLRow = GetGridRowAllChannels(oESRow.NestedRows, channelStatistic.Channel, frameStatistic.FrameId, frameStatistic.Statistics, moVLBitmap, bDoViewPortCheck, true, bType, SortType.kAlphabetic);

                                    ///Set ISV-Overlay
                                    if (mStatisticsMonitor.mSystemVariableManager.IsSysVarDefine(oStatisticValues.GetSVFullPath()))
                                    {
                                        oVLRow.Cells[(int)(channelStatistic.Channel)].Image = moSVOverlay;
                                    }
                                    else
                                    {
                                        oVLRow.Cells[(int)(channelStatistic.Channel)].Image = null;
                                    }

                                    Statistic oVLStatistic = new Statistic(frameStatistic.FrameId, frameStatistic.Statistics.Text);
                                    oVLStatistic.StatisticValues = (IAFDXStatisticValues)oStatisticValues;
                                    oVLRow.Tag = oVLStatistic;

                                    // The name cell's Tag keeps the first Statistic seen, unless a
                                    // later channel offers a two-line symbolic text, which then
                                    // replaces it. This gives ExtendedSandGrid_MouseMove the
                                    // tooltip text.
                                    if (oVLRow.Cells[0].Tag == null || HasSymbolicName(oVLStatistic.Text))
                                    {
                                        oVLRow.Cells[0].Tag = oVLStatistic;
                                    }
                                    // The channel cell holds the values that carry this channel's
                                    // system variable path.
                                    oVLRow.Cells[(int)(channelStatistic.Channel)].Tag = oVLStatistic.StatisticValues;

                                    aActiveRows.Add(oVLRow);
                                }
                                aActiveRows.Add(oESRow);  ///marker-rows (children 1.x)
                            }
                            aActiveRows.Add(oCurrentRow);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// All-channel version of the end-system view. The node dictionary spans all channels, so
        /// an end system that appears on several channels shares one top-level row, whose Tag comes
        /// from the first channel that reached it.
        /// </summary>
        internal void UpdateRowContentAllChannelsModeES(List<IChannelStatistics> allChannelStatistic, ref List<GridRow> aActiveRows, bool bDoViewPortCheck)
        {
            bool bShowValues = false;

            Dictionary<uint, GridRow> nodeIndexDictionary = new Dictionary<uint, GridRow>();

            foreach (IChannelStatistics channelStatistic in allChannelStatistic)
            {
                // iterate over all nodes to sum up the statistics of each VL
                foreach (INetworkStatistic networkStatistic in channelStatistic.NetworkStatistics)
                {
                    if (mStatisticsMonitor.Statistics.Contains(networkStatistic.Id))
                    {
                        Statistic oCurrentStatistic = mStatisticsMonitor.Statistics[networkStatistic.Id];
                        StatisticAttribute.AttributeType bType = (StatisticAttribute.AttributeType)oCurrentStatistic.ID;
                        if (oCurrentStatistic.Show)
                        {
                            GridRow ESRow = null;
                            foreach (INodeStatistic nodeStatistic in networkStatistic.NodeStatistics)
                            {
                                if (!nodeIndexDictionary.TryGetValue(nodeStatistic.NodeIndex, out ESRow))
                                {
                                    ESRow = GetGridRowAllChannels(this.mExtendedSandGrid.Rows, channelStatistic.Channel, nodeStatistic.NodeIndex, nodeStatistic.Statistics, moESBitmap, bDoViewPortCheck, false, bType, SortType.kAlphabetic);
                                    Statistic oESStatistic = new Statistic(nodeStatistic.NodeIndex, ESRow.Cells[0].Text);
                                    
                                    oESStatistic.StatisticValues = (IAFDXStatisticValues)nodeStatistic.Statistics;
                                    ESRow.Tag = oESStatistic;
                                    nodeIndexDictionary.Add(nodeStatistic.NodeIndex, ESRow);
                                }
                                // Min-bag values are hidden on the statistic rows under an end
                                // system.
                                bShowValues = oCurrentStatistic.ID != (uint)StatisticAttribute.AttributeType.kAFDXVLMinBag;
                                GridRow oStatisticRow = GetGridRowAllChannels(ESRow.NestedRows, channelStatistic.Channel, networkStatistic.Id, nodeStatistic.Statistics, moEmptyBitmap, bDoViewPortCheck, bShowValues, bType, SortType.kStatistics);
                                
                                // The statistic row is renamed after the statistic, because
                                // GetGridRowAllChannels named it from the node's text.
                                oStatisticRow.Cells[0].Text = networkStatistic.Statistics.Text;
                                oStatisticRow.Tag = oCurrentStatistic;
                                foreach (IFrameStatistic frameStatistic in nodeStatistic.FrameStatistics)
                                {
                                    ISVStatisticValues oStatisticValues = (ISVStatisticValues)frameStatistic.Statistics;
                                    GridRow oVLRow = GetGridRowAllChannels(oStatisticRow.NestedRows, channelStatistic.Channel, frameStatistic.FrameId, frameStatistic.Statistics, moVLBitmap, bDoViewPortCheck, true, bType, SortType.kAlphabetic);
                                    
                                    aActiveRows.Add(oVLRow);  ///innermost rows: VL (children 3.x)
                                    Statistic oVLStatistic = new Statistic(frameStatistic.FrameId, frameStatistic.Statistics.Text);
                                    oVLStatistic.StatisticValues = (IAFDXStatisticValues)oStatisticValues;
                                    oVLRow.Tag = oVLStatistic;

                                    // Same name-cell rule as in the statistic-grouped builder:
                                    // first Statistic seen, unless a symbolic two-line text
                                    // arrives later.
                                    if (oVLRow.Cells[0].Tag == null || HasSymbolicName(oVLStatistic.Text))
                                    {
                                        oVLRow.Cells[0].Tag = oVLStatistic;
                                    }
                                }
                                aActiveRows.Add(oStatisticRow);  ///inner rows (children 2.x)
                                aActiveRows.Add(ESRow);      ///marker-rows (children 1.x)
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// All-channel version of the VL view: end system, then VL, then statistic. Only the
        /// innermost statistic rows show values, each in the column of the channel being walked.
        /// </summary>
        internal void UpdateRowContentAllChannelsModeVL(List<IChannelStatistics> allChannelStatistic, ref List<GridRow> aActiveRows, bool bDoViewPortCheck)
        {
            Dictionary<uint, GridRow> networkIndexDictionary = new Dictionary<uint, GridRow>();

            // iterate over all nodes to sum up the statistics of each VL
            foreach (IChannelStatistics channelStatistic in allChannelStatistic)
            {
                foreach (INetworkStatistic networkStatistic in channelStatistic.NetworkStatistics)
                {
                    if (mStatisticsMonitor.Statistics.Contains(networkStatistic.Id))
                    {
                        Statistic oCurrentStatistic = mStatisticsMonitor.Statistics[networkStatistic.Id];
                        StatisticAttribute.AttributeType bType = (StatisticAttribute.AttributeType)oCurrentStatistic.ID;
                        if (oCurrentStatistic.Show)
                        {
                            foreach (INodeStatistic nodeStatistic in networkStatistic.NodeStatistics)
                            {
                                GridRow ESRow = null;
                                if (!networkIndexDictionary.TryGetValue(nodeStatistic.NodeIndex, out ESRow))
                                {
                                    ESRow = GetGridRowAllChannels(this.mExtendedSandGrid.Rows, channelStatistic.Channel, nodeStatistic.NodeIndex, nodeStatistic.Statistics, moESBitmap, bDoViewPortCheck, false, bType, SortType.kAlphabetic);
                                    aActiveRows.Add(ESRow);  ///outer index rows (network index, children 1.x)
                                    Statistic statistic = new Statistic(nodeStatistic.NodeIndex, ESRow.Cells[0].Text);
                                    statistic.StatisticValues = (IAFDXStatisticValues)nodeStatistic.Statistics;
                                    ESRow.Tag = statistic;
                                    networkIndexDictionary.Add(nodeStatistic.NodeIndex, ESRow);
                                }

                                // Merges repeated frame IDs within one node's frame list only.
                                // Rows from other channels or statistics are found by
                                // GetGridRowAllChannels through their Tag ID.
                                Dictionary<uint, GridRow> ESDictionary = new Dictionary<uint, GridRow>();
                                foreach (IFrameStatistic frameStatistic in nodeStatistic.FrameStatistics)
                                {
                                    GridRow oVLRow = null;
                                    if (!ESDictionary.TryGetValue(frameStatistic.FrameId, out oVLRow))
                                    {
                                        IAFDXStatisticValues oStatisticValues = (IAFDXStatisticValues)frameStatistic.Statistics;

                                        oVLRow = GetGridRowAllChannels(ESRow.NestedRows, channelStatistic.Channel, frameStatistic.FrameId, frameStatistic.Statistics, moVLBitmap, bDoViewPortCheck, false, bType, SortType.kAlphabetic);
                                        aActiveRows.Add(oVLRow);  ///inner rows (children 2.x)
                                        Statistic oVLStatistic = new Statistic(frameStatistic.FrameId, frameStatistic.Statistics.Text);
                                        oVLStatistic.StatisticValues = oStatisticValues;
                                        oVLRow.Tag = oVLStatistic;


                                        if (oVLRow.Cells[0].Tag == null || HasSymbolicName(oVLStatistic.Text))
                                        {
                                            oVLRow.Cells[0].Tag = oVLStatistic;
                                        }
                                        ESDictionary.Add(frameStatistic.FrameId, oVLRow);
                                    }

                                    // The innermost statistic row for this VL. Each channel writes
                                    // its own current value into it.
                                    GridRow destinationRow = GetGridRowAllChannels(oVLRow.NestedRows, channelStatistic.Channel, networkStatistic.Id, frameStatistic.Statistics, moEmptyBitmap, bDoViewPortCheck, true, bType, SortType.kStatistics);
                                    aActiveRows.Add(destinationRow);  ///innermost rows: statistics (children 3.x)
                                    destinationRow.Cells[0].Text = networkStatistic.Statistics.Text;

                                    // The shared Statistic ends up holding the values of the last
                                    // frame visited; it serves as the row Tag for ID matching.
                                    oCurrentStatistic.StatisticValues = (IAFDXStatisticValues)frameStatistic.Statistics;
                                    destinationRow.Tag = oCurrentStatistic;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Like GetGridRow, but a found row only gets its name and the current value of currChannel
        /// updated. Cells of other channels keep what earlier channels of the same pass wrote. New
        /// rows are inserted with the same ordering rules.
        /// </summary>
        private GridRow GetGridRowAllChannels(GridRowCollection aRows, uint currChannel, uint nStatisticID, IStatisticValues aStatisticValues, Image aImage, bool bDoViewPortCheck, bool bShowValues, StatisticAttribute.AttributeType bType, SortType sortType)
        {
            foreach (GridRow aRow in aRows)
            {
                if (((Statistic)aRow.Tag).ID == nStatisticID)
                { // grid row for id found
                    bool rowIsVisible = this.mExtendedSandGrid.ScrollableViewportBounds.IntersectsWith(new Rectangle(this.mExtendedSandGrid.PointFromGrid(aRow.Bounds.Location), aRow.Bounds.Size));
                    if (!bDoViewPortCheck || rowIsVisible)
                    { /// row visible
                        // A two-line symbolic text wins. Otherwise the name comes from the
                        // Statistic already in the row's Tag, so a symbolic name set from one
                        // channel is not replaced by the plain text of another.
                        if (HasSymbolicName(aStatisticValues.Text))
                        {
                            aRow.Cells[(int)gridColumn.kColName].SetValue(ParseStatisticLabel(aStatisticValues.Text));
                        }
                        else
                        {
                            if (aRow.Tag != null)
                            {
                                aRow.Cells[(int)gridColumn.kColName].SetValue(ParseStatisticLabel((aRow.Tag as Statistic).Text));
                            }
                            else
                            {
                                aRow.Cells[(int)gridColumn.kColName].SetValue(ParseStatisticLabel(aStatisticValues.Text));
                            }
                        }

                        // Only the current value is shown per channel; the min-bag lower bound and
                        // the number formats follow the single-channel rules.
                        if (bShowValues)
                        {
                            if (bType == StatisticAttribute.AttributeType.kAFDXVLMinBag)
                            {
                                if (double.IsNaN(aStatisticValues.Current) && !double.IsNaN(aStatisticValues.Min))
                                {
                                    aRow.Cells[(int)currChannel].Text = ((aStatisticValues.Average) / 1.0e6).ToString("> 0");
                                }
                                else
                                {
                                    aRow.Cells[(int)currChannel].Text = ConvertDoubleToString(aStatisticValues.Current);
                                }
                            }
                            else if(bType == StatisticAttribute.AttributeType.KAFDXVLRate  || bType == StatisticAttribute.AttributeType.KAFDXVLThroughputRate)  //AFDX: Different calculation of average value required
                            {
                                aRow.Cells[(int)currChannel].Text = ConvertDoubleToString(aStatisticValues.Current);
                            }
                            else
                            {
                                aRow.Cells[(int)currChannel].Text = ConvertLongToString(aStatisticValues.Current);
                            }
                        }
                        else
                        {
                            aRow.Cells[(int)currChannel].Text = kNotApplicableString;
                        }
                    }
                    return (aRow);
                }
            }
            // add a new grid row for id which does not exist
            GridRow newGridRow = GetNewGridRowAllChannels(aStatisticValues, currChannel, aImage, bShowValues, bType);
            // Ordering works as in GetGridRow. The type cell is last here too, at index
            // AFDXChannelCount + 2.
            int index = 0;
            if (sortType == SortType.kStatistics)
            {
                // for statistics sort, where the order is the order of data creation, order via ID
                while ((index < aRows.Count) && (((GridIntegerCell)aRows[index].Cells[aRows[index].Cells.Count-1]).Value < (long)nStatisticID))
                {
                    index++;
                }
            } 
            else
            {
                bool found = false;
                while ((index < aRows.Count) && (!found))
                {
                    if (aRows[index].Cells[0].Text.CompareTo(newGridRow.Cells[0].Text) > 0)
                    {
                        found = true;
                    }
                    else
                    {
                        index++;
                    }
                }
            }
            aRows.Insert(index, newGridRow);
            return (newGridRow);
        }

        /// <summary>
        /// Builds a row with one cell per channel between the name and the two trailing cells. With
        /// two channels there are five cells: name, channel 1, channel 2, an empty cell and the
        /// type. Only currChannel gets a value, and the other channels show - until their own pass
        /// writes them.
        /// </summary>
        private GridRow GetNewGridRowAllChannels(IStatisticValues aStatisticValues, uint currChannel, Image aImage, bool bShowValues, StatisticAttribute.AttributeType bType)
        {
            string name = ParseStatisticLabel(aStatisticValues.Text);
            GridCell[] cells = new GridCell[3 + this.mStatisticsMonitor.AFDXChannelCount];  // [0]: name, [1]-[x]: Channel 1..x, [x+2]: type
            cells[0] = new GridCell(name, aImage);
            cells[cells.Length-2] = new GridCell();  //added because there is an exception index out of range for doubleCell later
            cells[cells.Length-1] = new GridIntegerCell((int)bType); 
            if (bShowValues)
            {
                // Channel numbers equal cell indices, so channel i writes to cells[i].
                for (int i = 1; i <= this.mStatisticsMonitor.AFDXChannelCount; i++)
                {
                    if(bType == StatisticAttribute.AttributeType.kAFDXVLMinBag)
                    {
                        if (double.IsNaN(aStatisticValues.Current) && !double.IsNaN(aStatisticValues.Min))
                        {
                            cells[i] = new GridCell(i == currChannel ? ((aStatisticValues.Average) / 1.0e6).ToString("> 0") : "-");
                        }
                        else
                        {
                            cells[i] = new GridCell(i == currChannel ? ConvertDoubleToString(aStatisticValues.Current) : "-");
                        }
                    }
                    else if(bType == StatisticAttribute.AttributeType.KAFDXVLRate  || bType == StatisticAttribute.AttributeType.KAFDXVLThroughputRate)   //AFDX: Different calculation of average value required
                    {
                        cells[i] = new GridCell(i == currChannel ? ConvertDoubleToString(aStatisticValues.Current) : "-");
                    }
                    else
                    {
                        cells[i] = new GridCell(i == currChannel ? ConvertLongToString(aStatisticValues.Current) : "-");
                    }
                }
            }
            else
            {
                // Rows built without values show n/a for every channel.
                for (int i = 1; i <= this.mStatisticsMonitor.AFDXChannelCount; i++)
                {
                    cells[i] = new GridCell(kNotApplicableString);
                }
            }
            return new GridRow(cells);
        }
        #endregion //methods for UpdateStatistics()

        /// <summary>
        /// Removes note symbol from statistics varible name.
        /// </summary>
        private string ParseStatisticLabel(string fullName)
        {
            // Picks which line of a statistic text to show. For example, A followed by a newline
            // and B gives B when IsSym is set and A otherwise; if the second line is empty, A is
            // shown even with IsSym set.
            string[] labelContent = fullName.Split('\n');

            if (labelContent.Length >= 1)
            {
                if ((labelContent.Length == 2) && (IsSym) && (labelContent[1].Length > 0))
                {
                    return labelContent[1];
                }
                return labelContent[0];
            }
            return fullName;
        }

        private static bool HasSymbolicName(string fullName)
        {
            // Exactly two parts count as symbolic: A with a newline and B is symbolic, while plain
            // A and text with three lines are not.
            string[] labelContent = fullName.Split('\n');
            // there is a symbolic variable name if splitted text has two lines
            return (labelContent.Length == 2);
        }

        /// <summary>
        /// Finds a context menu item by its Name among the top-level items only and sets its
        /// Enabled state. A missing item is ignored.
        /// </summary>
        private void MenuStripEnabled(string itemName, bool enable)
        {
            ToolStripItem tItem = null;
            if (this.gridContextMenuStrip != null && this.gridContextMenuStrip.Items != null)
            {
                tItem = this.gridContextMenuStrip.Items.Find(itemName, false).FirstOrDefault();
                if (tItem != null)
                {
                    tItem.Enabled = enable;
                }
            }
        }
        #endregion // Data Update

        /// <summary>
        /// Index of the integer type cell. In all-channel mode it is the last cell, found from the
        /// first top-level row on the assumption that all rows share that layout; otherwise it is
        /// fixed at 7.
        /// </summary>
        private int GetColTypeIndex()
        {
            if (this.mIsAllChannelsMode)
            {
                return this.mExtendedSandGrid.Rows[0].Cells.Count - 1;
            }
            return (int)gridColumn.kColType;
        }

        /// <summary>
        /// Asks the monitor's system variable manager whether a variable exists for the given path.
        /// </summary>
        private bool IsSysVarDefine(string path)
        {
            return mStatisticsMonitor.mSystemVariableManager.IsSysVarDefine(path);
        }

        /// <summary>
        /// Restores the single-channel layout: only the name column is kept, the five saved value
        /// columns are inserted again, and any remaining rows are reshaped to the eight-cell
        /// layout. Row selection is turned back on, which the row-based handlers depend on.
        /// </summary>
        private void ConfigureGridForAFDXChannelsMode()
        {
            if ((this.mExtendedSandGrid == null) || (this.mExtendedSandGrid.Columns == null))
            {
                return;
            }
            // Removes every column except the name column, including all per-channel columns.
            while (this.mExtendedSandGrid.Columns.Count > 1)
            {
                this.mExtendedSandGrid.Columns.RemoveAt(1);
            }
            for (int i = 1; i <= 5; i++)
            {
                this.mExtendedSandGrid.Columns.Insert(i, mChannelGridCols[i - 1]);
            }
            // modify already present rows
            if (this.mExtendedSandGrid.Rows != null)
            {
                for (int k = 0; k < this.mExtendedSandGrid.Rows.Count; k++)
                {
                    GridRow row = this.mExtendedSandGrid.Rows[k];
                    if(row != null && row.Cells != null)
                    {
                        // Keeps the name and the two trailing cells, then inserts five - cells.
                        // For example, a two-channel row of five cells becomes name, -, -, -, -,
                        // -, empty, type.
                        while (row.Cells.Count > 3)
                        {
                            row.Cells.RemoveAt(1);
                        }
                        for (int i = 1; i <= 5; i++)
                        {
                            row.Cells.Insert(i, new GridCell(kNullValueString));
                        }
                        foreach (GridRow nestedrow in row.NestedRows)
                        {
                            while (nestedrow.Cells.Count > 3)
                            {
                                nestedrow.Cells.RemoveAt(1);
                            }
                            // Nested rows get one - cell per value column, which is five after the
                            // columns above are restored.
                            for (int j = 1; j < this.mExtendedSandGrid.Columns.Count; j++)
                            {
                                nestedrow.Cells.Insert(j, new GridCell(kNullValueString));
                            }
                        }
                    }
                }
            }
            for (int i = 0; i < this.mExtendedSandGrid.Columns.Count; i++)
            {
                this.mExtendedSandGrid.Columns[i].SetSortIndicator(SortOrder.None);
            }
            // Single-channel handlers cast selected elements to rows, so row selection must be
            // active in this mode.
            this.mExtendedSandGrid.SelectionGranularity = SelectionGranularity.Row;
        }

        /// <summary>
        /// Builds the all-channel layout: one column per channel after the name column, reusing
        /// cached columns and creating any missing ones. Existing single-channel rows are reshaped
        /// and their nested rows dropped. Cell selection is turned on so a single channel's value
        /// can be selected.
        /// </summary>
        private void ConfigureGridForAllChannelsMode()
        {
            if ((this.mExtendedSandGrid == null) || (this.mExtendedSandGrid.Columns == null))
            {
                return;
            }
            ushort numberOfChannels = this.mStatisticsMonitor.AFDXChannelCount;
            // remove standard AFDX channel grid columns
            while (this.mExtendedSandGrid.Columns.Count > 1)
            {
                this.mExtendedSandGrid.Columns.RemoveAt(1);
            }
            // remove surplus AFDX channel columns
            if (this.mAllChannelGridCols.Count > numberOfChannels)
            {
                // Drops cached columns beyond the current channel count. For example, four cached
                // columns with two channels keep only channels 1 and 2.
                this.mAllChannelGridCols.RemoveRange(numberOfChannels, this.mAllChannelGridCols.Count - numberOfChannels);
            }
            // add existing AFDX channel columns
            for (int j = 1; j < (1 + this.mAllChannelGridCols.Count); j++)
            {
                // Cached columns keep their width and header from earlier use.
                this.mExtendedSandGrid.Columns.Insert(j, this.mAllChannelGridCols.ElementAt(j - 1));
            }
            // create new AFDX channel columns if necessary
            for (int j = 1 + this.mAllChannelGridCols.Count; j < (1 + numberOfChannels); j++)
            {
                // The column index j is also the channel number.
                GridColumn column = new GridColumn(StatMonResources.STR_BUS_TYPE + " " + j);
                // New channel columns are fixed: no editing, reordering or sorting, header
                // included in auto-size, right-aligned and at least 80 wide.
                column.AllowEditing = false;
                column.AllowReorder = false;
                column.AutoSizeIncludeHeader = true;
                column.AutoSortType = ColumnAutoSortType.None;
                column.Clickable = false;
                column.HeaderHorizontalAlignment = StringAlignment.Far;
                column.MinimumWidth = 80;
                column.Width = column.MinimumWidth;
                column.CellHorizontalAlignment = StringAlignment.Far;
                this.mExtendedSandGrid.Columns.Insert(j, column);
                this.mAllChannelGridCols.Add(column);
            }
            // modify already present rows
            if (this.mExtendedSandGrid.Rows != null)
            {
                for (int k = 0; k < this.mExtendedSandGrid.Rows.Count; k++)
                {
                    GridRow row = this.mExtendedSandGrid.Rows[k];
                    if (row != null)
                    {
                        if ((row.NestedRows != null) && (row.NestedRows.Count > 0))
                        {
                            // Nested rows are dropped instead of reshaped, so the next refresh
                            // builds them again with the per-channel layout.
                            row.NestedRows.Clear();
                        }
                        // Only rows with more than six cells, such as the eight-cell
                        // single-channel layout, are reshaped. With three channels, an eight-cell
                        // row becomes name, three - cells, empty, type.
                        if ((row.Cells != null) && (row.Cells.Count > 6))
                        {
                            while (row.Cells.Count > 3)
                            {
                                row.Cells.RemoveAt(1);
                            }
                            for (int j = 1; j < this.mExtendedSandGrid.Columns.Count; j++)
                            {
                                row.Cells.Insert(j, new GridCell(kNullValueString));
                            }
                        }
                    }
                }
            }
            for (int i = 0; i < this.mExtendedSandGrid.Columns.Count; i++)
            {
                this.mExtendedSandGrid.Columns[i].SetSortIndicator(SortOrder.None);
            }
            // Cell selection lets handlers read the per-channel Tag of a chosen cell. They then
            // reach the row through the cell's parent element.
            this.mExtendedSandGrid.SelectionGranularity = SelectionGranularity.Cell;
        }

        /// <summary>
        /// Handles a new combo box selection. It stores the channel, detects a switch into or out
        /// of the All entry and rebuilds the columns when that happens, then refreshes; the tree is
        /// collapsed when the channel number changed.
        /// </summary>
        private void SelectedChannelChanged(object sender, System.EventArgs e)
        {
            bool convergingChannelMode = (this.SelectedAFDXChannel != (this.mAFDXChannelComboBox.SelectedIndex + 1)); ///if current and selcted IO are different then true
            // Storing the channel number also sets the combo index to the same value, so no second
            // selection event follows.
            this.SelectedAFDXChannel = (ushort)(this.mAFDXChannelComboBox.SelectedIndex + 1);
            // query if all channel mode change
            bool allChannelModeChange = (mIsAllChannelsMode != (this.mAFDXChannelComboBox.SelectedIndex == this.mStatisticsMonitor.AFDXChannelCount));
            
            ///IO has changed to 'All' (highest selected element in the ComboBox
            this.mIsAllChannelsMode = (this.mAFDXChannelComboBox.SelectedIndex == this.mStatisticsMonitor.AFDXChannelCount);
            // Rows are deleted before the columns change, so no row keeps a cell layout that does
            // not fit the new columns.
            if (allChannelModeChange)
            {
                DeleteAllRows();
                if (this.mIsAllChannelsMode)
                {
                    // The show-only-connected filter only applies to single-channel data, so its
                    // button is disabled in all-channel mode.
                    this.showOnlyConnectedToolStripButton.Enabled = false;
                    ConfigureGridForAllChannelsMode();
                }
                else
                {
                    ConfigureGridForAFDXChannelsMode();
                }
            }
            UpdateStatistics();
            // A channel change collapses the tree. Selecting the same channel again, or a
            // selection made through the SelectedAFDXChannel setter, leaves the expansion alone.
            if (convergingChannelMode)
            {
                CollapseAll(this.mExtendedSandGrid.Rows);
            }
        }

        /// <summary>
        /// On drag start, collects the paths of defined system variables from the selection and
        /// hands them to the system variable manager's CopyToClipboard. In all-channel mode the
        /// paths come from channel cell Tags, otherwise from the Statistic in each row's Tag. The
        /// drag itself is started with no allowed effects.
        /// </summary>
        private void mExtendedSandGrid_ItemDrag(object sender, ItemDragEventArgs e)
        {
            mOwnDragStillInProgress = true;
            if (mOwnDragStillInProgress)
            {
                List<string> pathList = new List<string>();
                // In all-channel mode the selection holds cells; name cells are skipped because
                // their Tag holds a Statistic, not statistic values.
                if (mIsAllChannelsMode)
                {
                    foreach (GridElement element in this.mExtendedSandGrid.SelectedElements)
                    {
                        if ((element.Tag != null) && (element.Index != (int)gridColumn.kColName) && IsSysVarDefine((element.Tag as ISVStatisticValues).GetSVFullPath()))
                        {
                            pathList.Add((element.Tag as ISVStatisticValues).GetSVFullPath());
                        }
                    }
                }
                else
                {
                    foreach (GridRow row in this.mExtendedSandGrid.SelectedElements)
                    {
                        if (IsSysVarDefine(((row.Tag as Statistic).StatisticValues as ISVStatisticValues).GetSVFullPath()))
                        {
                            pathList.Add(((row.Tag as Statistic).StatisticValues as ISVStatisticValues).GetSVFullPath());
                        }
                    }
                }
                mStatisticsMonitor.mSystemVariableManager.CopyToClipboard(pathList, true);
            }
            ///Possible drop effects include copying, moving, linking, none, and all, where all is the combination of copy, link, and move using a bitwise OR operation.
            this.mExtendedSandGrid.DoDragDrop(e.Item, DragDropEffects.None);
        }

        /// <summary>
        /// Clears the drag flag once the drag ends by a drop or a cancel.
        /// </summary>
        private void mExtendedSandGrid_QueryContinueDrag(object sender, QueryContinueDragEventArgs args)
        {
            if (DragAction.Cancel == args.Action || DragAction.Drop == args.Action)
            {
                mOwnDragStillInProgress = false;
            }
        }
        
        /// <summary>
        /// Stores the collapsed state on the Statistic held in the row's Tag.
        /// </summary>
        internal void Collapsing(object sender, GridRowExpandCollapseEventArgs e)
        {
            ((Statistic) e.Row.Tag).Expanded = false;
        }

        /// <summary>
        /// Stores the expanded state on the Statistic held in the row's Tag.
        /// </summary>
        internal void Expanded(object sender, GridRowExpandCollapseEventArgs e)
        {
            ((Statistic) e.Row.Tag).Expanded = true;
        }

        /// <summary>
        /// Opens the help page through the monitor when F1 help is requested on the control.
        /// </summary>
        internal void StatisticsMonitorControl_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            
            if (this.mStatisticsMonitor != null)
            {
                this.mStatisticsMonitor.ShowHelpPage();
            }
        }

        /// <summary>
        /// Collapses the whole tree, down to three levels.
        /// </summary>
        internal void CollapseButtonClicked(object sender, System.EventArgs e)
        {
            CollapseAll(this.mExtendedSandGrid.Rows);
        }

        /// <summary>
        /// Expands the whole tree, down to three levels.
        /// </summary>
        internal void ExpandButtonClicked(object sender, System.EventArgs e)
        {
            ExpandAll(this.mExtendedSandGrid.Rows);
        }

        private void expandSelectedToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            expandSelected();
        }

        /// <summary>
        /// Expands selected grid rows including their descendants.
        /// Works only correctly in AFDX channel mode.
        /// </summary>
        private void expandSelected()
        {
            GridRow element;
            foreach (GridElement element2 in this.mExtendedSandGrid.SelectedElements)
            {
                // In all-channel mode the selection holds cells, so the owning row is taken from
                // the cell's parent element.
                if (this.mIsAllChannelsMode)
                {
                    element = element2.ParentElement as GridRow;
                }
                else
                {
                    element = element2 as GridRow;
                }
                if (element != null)
                {
                    element.Expanded = true;
                    // Expands every descendant, not only the direct children.
                    foreach (GridRow descendant in element.GetDescendants())
                    {
                        if (descendant != null)
                        {
                            descendant.Expanded = true;
                        }
                    }
                }
            }
        }

        private void collapseAllSelectedToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            collapseSelected();
        }

        /// <summary>
        /// Collapses selected grid rows including their descendants.
        /// Works only correctly in AFDX channel mode.
        /// </summary>
        private void collapseSelected()
        {
            GridRow element;
            // Same row lookup as expandSelected: the parent row of each selected cell in
            // all-channel mode, otherwise the selected row itself.
            for (int count = 0; count < this.mExtendedSandGrid.SelectedElements.Count; count++)
            {
                if (this.mIsAllChannelsMode)
                {
                    element = (GridRow)this.mExtendedSandGrid.SelectedElements[count].ParentElement;
                }
                else
                {
                    element = (GridRow)this.mExtendedSandGrid.SelectedElements[count];
                }
                element.Expanded = false;
                if (element != null)
                {
                    // Collapses every descendant of the selected row, not only the direct
                    // children.
                    for (int i = 0; i < element.GetDescendants().Length; i++)
                    {
                        GridRow descendant = element.GetDescendants()[i];
                        if (descendant != null)
                        {
                            descendant.Expanded = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks exactly three levels, matching the depth of the trees the builders create.
        /// Innermost rows are collapsed first, then their parents.
        /// </summary>
        internal void CollapseAll(GridRowCollection rows)
        {
            foreach (GridRow row in rows)
            {
                foreach (GridRow nestedrow in row.NestedRows)
                {
                    foreach (GridRow deepnestedrow in nestedrow.NestedRows)
                    {
                        deepnestedrow.Expanded = false;
                    }
                    nestedrow.Expanded = false;
                }
                row.Expanded = false;
            }
        }

        /// <summary>
        /// Expands the same three levels as CollapseAll.
        /// </summary>
        internal void ExpandAll(GridRowCollection rows)
        {
            foreach (GridRow row in rows)
            {
                foreach (GridRow nestedrow in row.NestedRows)
                {
                    foreach (GridRow deepnestedrow in nestedrow.NestedRows)
                    {
                        deepnestedrow.Expanded = true;
                    }
                    nestedrow.Expanded = true;
                }
                row.Expanded = true;
            }        
        }

        /// <summary>
        /// Opens the configuration dialog modally. Only a Yes result marks the configuration as
        /// modified and refreshes the grid, so Show flags changed there take effect at once.
        /// </summary>
        internal void ConfigButtonClicked(object sender, System.EventArgs e)
        {
            using (ConfigForm configForm = new ConfigForm(this))
            {
                DialogResult result = configForm.ShowDialog();
                if (DialogResult.Yes == result)
                {
                    mStatisticsMonitor.SetModified();
                    UpdateStatistics();
                }
            }
        }

        /// <summary>
        /// Reset from the toolbar or the context menu clears the statistic values kept by the Hook
        /// for the shown channel, or all channels.
        /// </summary>
        internal void ResetButtonClicked(object sender, EventArgs e)
        {
            ClearView();
        }

        /// <summary>
        /// This Method pre-processes Windows messages.
        /// Overrides the ContainerControl.ProcessKeyPreview method. 
        /// </summary>
        /// <param name="m">A Windows Message object.</param>
        /// <returns>If the Windows Message m was processed.</returns>
        protected override bool ProcessKeyPreview(ref Message m)
        {
            // Shortcuts fire on key-down only, with exactly that modifier: Ctrl+C copies, and Shift
            // with numpad * or - expands or collapses the selection. Other keys go to the base
            // handling.
            Keys key = (Keys)(int)m.WParam;
            if (m.Msg != 0x100) // WM_KEYDOWN
            {
                return base.ProcessKeyPreview(ref m);
            }
            // ModifierKeys reflects the current keyboard state, and the comparison is exact, so
            // Ctrl+Shift+C does not copy.
            if (ModifierKeys == Keys.Control && key == Keys.C)
            {
                copyToClipboard();
                return true;
            }
            if (ModifierKeys == Keys.Shift && key == Keys.Multiply)
            {
                expandSelected();
                return true;
            }
            if (ModifierKeys == Keys.Shift && key == Keys.Subtract)
            {
                collapseSelected();
                return true;
            }
            return base.ProcessKeyPreview(ref m);
        }

        /// <summary>
        /// Context menu entry for the same copy that Ctrl+C triggers.
        /// </summary>
        private void copyToClipboardToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            copyToClipboard();
        }

        /// <summary>
        /// Appends the clipboard headers to the given text.
        /// </summary>
        /// <param name="cbText">Modified text.</param>
        private void ClipboardCopyHeaders(ref string cbText)
        {
            // The first three header fields name the tree levels in the order of the current view.
            // In the statistic-grouped view, for example, they are the name column's header, ES
            // and VL. Then the header of every other column follows, each after a tab.
            string colHeaderText = this.ColAttributeName.HeaderText;
            switch (currentView)
            {
                case statViews.kGroupByStatVar:
                    cbText += colHeaderText + "\t";
                    cbText += "ES" + "\t";
                    cbText += "VL" ;
                    break;

                case statViews.kGroupAtES:
                    cbText += "ES" + "\t";
                    cbText += colHeaderText + "\t";
                    cbText += "VL";
                    break;

                case statViews.kGroupAtVL:
                    cbText += "ES" + "\t";
                    cbText += "VL" + "\t";
                    cbText += colHeaderText;
                    break;
                default:
                    // An unknown view still writes three tab-separated fields, so the value
                    // headers stay aligned.
                    cbText += new string('\t', 3);
                    break;
            }
            foreach (GridColumn column in this.mExtendedSandGrid.Columns)
            {
                if (column.Index != 0)
                {
                    cbText += '\t';
                    cbText += column.HeaderText;
                }
            }
            cbText += LINE_END;
        }

        /// <summary>
        /// Appends the data of a row to the given text.
        /// </summary>
        /// <param name="cbText">Modified text.</param>
        /// <param name="row">Selected GridRow from which the data will be collected.</param>
        private static void ClipboardCopyRowData(GridRow row, ref string cbText)
        {
            // Writes one tab-separated row. The name cell expands to the names of all ancestors
            // followed by the row's own name, padded with tabs to three tree fields, and then the
            // five value cells follow.
            cbText = cbText + "\t"; // Row is ES or Name. It will be updated in nested call.
            string currRowName = row.Cells[0].Text;
            foreach (GridCell cell in row.Cells)
            {
                if (cell.Index == (int)gridColumn.kColName)
                {
                    // Walks up to the root and prepends each ancestor's name, so the path reads
                    // from the top level down.
                    GridRow parentRow = row.ParentRow;
                    string parentString = string.Empty;
                    while (parentRow != null)
                    {
                        if (parentRow.Cells.IsValidIndex((int)gridColumn.kColName))
                        {
                            parentString = parentRow.Cells[(int)gridColumn.kColName].Text + "\t" + parentString;
                        }
                        parentRow = parentRow.ParentRow;
                    }
                    cbText += parentString;
                    cbText += currRowName;
                    // Pads to three tree fields. A top-level row adds two tabs after its name and
                    // a third-level row adds none. For example, a VL under end system E1 under
                    // total Rate gives Rate, E1 and the VL name.
                    if (2 - row.IndentationLevel >= 0)
                    {
                        cbText += new string('\t', 2 - row.IndentationLevel);
                    }
                }
                else if (cell.Index < (int)gridColumn.kColPos)
                {
                    // Only indices 1 to 5 are written, so the empty cell and the type cell never
                    // reach the clipboard.
                    cbText += "\t";
                    Vector.CANalyzer.ExtendedSandGrid.GridExtendedDoubleCell extDoubleCell = cell as Vector.CANalyzer.ExtendedSandGrid.GridExtendedDoubleCell;
                    if (extDoubleCell != null)
                    {
                        // Double cells use one decimal and the installed UI culture, independent
                        // of the cell's display text.
                        cbText += extDoubleCell.Value.ToString("F1", CultureInfo.InstalledUICulture);
                    }
                    else
                    {
                        // Empty text is written as -, so every value field holds something.
                        cbText += cell.Text.Length == 0 ? "-" : cell.Text;
                    }
                }
            }
            cbText += LINE_END;
        }

        /// <summary>
        /// Same output as ClipboardCopyRowData, but every cell whose index lies inside the current
        /// column count is written. With the per-channel layout, that is one value per channel.
        /// </summary>
        private void ClipboardCopyRowDataAllChannels(GridRow row, ref string cbText)
        {
            cbText = cbText + "\t"; // Row is ES or Name. It will be updated in nested call.
            string currRowName = row.Cells[0].Text;
            foreach (GridCell cell in row.Cells)
            {
                if (cell.Index == (int)gridColumn.kColName)
                {
                    GridRow parentRow = row.ParentRow;
                    string parentString = string.Empty;
                    while (parentRow != null)
                    {
                        if (parentRow.Cells.IsValidIndex((int)gridColumn.kColName))
                        {
                            parentString = parentRow.Cells[(int)gridColumn.kColName].Text + "\t" + parentString;
                        }
                        parentRow = parentRow.ParentRow;
                    }
                    cbText += parentString;
                    cbText += currRowName;
                    if (2 - row.IndentationLevel >= 0)
                    {
                        cbText += new string('\t', 2 - row.IndentationLevel);
                    }
                }
                else if (cell.Index < this.mExtendedSandGrid.Columns.Count)
                {
                    cbText += "\t";
                    Vector.CANalyzer.ExtendedSandGrid.GridExtendedDoubleCell extDoubleCell = cell as Vector.CANalyzer.ExtendedSandGrid.GridExtendedDoubleCell;
                    if (extDoubleCell != null)
                    {
                        cbText += extDoubleCell.Value.ToString("F1", CultureInfo.InstalledUICulture);
                    }
                    else
                    {
                        cbText += cell.Text.Length == 0 ? "-" : cell.Text;
                    }
                }
            }
            cbText += LINE_END;
        }

        /// <summary>
        /// Writes a row once, first writing any ancestors not yet written, and then its expanded
        /// children. For example, selecting only a VL row writes its total row, its end-system row
        /// and then the VL row. Ancestors are written with allowparsingDown false, so their other
        /// children are not pulled in.
        /// </summary>
        private void ParseRow(ref List<int> done, GridRow row, ref string text, bool allowparsingDown = true)
        {
            if (!done.Contains(row.IndexInGrid))
            {
                done.Add(row.IndexInGrid);
                // Recursing into the parent before writing this row puts ancestors first, and the
                // recursion repeats up to the root.
                if (row.IndentationLevel != 0 && !done.Contains(row.ParentRow.IndexInGrid))
                {
                    ParseRow(ref done, row.ParentRow, ref text, false);
                }
            }
            else
            {
                return;  ///Returns to the calling context
            }
            // The first field starts with one space per tree level, followed by a marker.
            for (int i = 0; i < row.IndentationLevel; i++)
            {
                text += " ";
            }
            // The marker is [-] for an expanded row with children, [+] for a collapsed one and |
            // for a leaf.
            if (row.NestedRows.Count != 0)
            {
                if (row.Expanded)
                {
                    text += "[-]";
                }
                else
                {
                    text += "[+]";
                }
            }
            else
            {
                text += "|";
            }
            
            if (this.mIsAllChannelsMode)
            {
                ClipboardCopyRowDataAllChannels(row, ref text);
            }
            else
            {
                ClipboardCopyRowData(row, ref text);
            }

            // Only expanded children are written, and each only once, because done records their
            // grid indices.
            if (row.NestedRows.Count != 0 && row.Expanded)
            {
                foreach (GridRow subrow in row.NestedRows)
                {
                    if (!done.Contains(subrow.IndexInGrid))
                    {
                        if (allowparsingDown) ParseRow(ref done, subrow, ref text);
                    }
                }
            }

        }
        /// <summary>
        /// Collects the text for all selected rows. In all-channel mode the selection holds cells,
        /// so each cell's row is passed; several cells of one row produce a single line because
        /// done remembers it.
        /// </summary>
        private void ClipboardCopyRows(ref string text)
        {
            List<int> done = new List<int>();
            if (mIsAllChannelsMode)
            {
                foreach (GridElement element in this.mExtendedSandGrid.SelectedElements)
                {
                    ParseRow(ref done, (GridRow)element.ParentElement, ref text);
                }
            }
            else
            {
                foreach (GridRow row in this.mExtendedSandGrid.SelectedElements)
                {
                    ParseRow(ref done, row, ref text);
                }
            }        
        }

        /// <summary>
        /// Builds the header line and the selected rows as tab-separated text and puts it on the
        /// clipboard.
        /// </summary>
        private void copyToClipboard()
        {
            string cbText = string.Empty;
            
            // The leading tab fills the first column, which in the row lines holds the indentation
            // and the tree marker.
            cbText += "\t";
            ClipboardCopyHeaders(ref cbText);
            ClipboardCopyRows(ref cbText);

            try
            {
                Clipboard.Clear();
                // The text is not kept after the application exits, and up to five attempts 200 ms
                // apart are made while the clipboard is busy.
                Clipboard.SetDataObject(cbText, false, 5, 200);
            }
            catch (Exception exception) 
            {
                // On failure, the exception message is shown, followed by a second message that
                // adds the title of the window currently holding the clipboard open.
                MessageBox.Show(exception.Message);
                string message = exception.Message;
                message += System.Environment.NewLine;
                message += System.Environment.NewLine;
                message += "The problem:";
                message += System.Environment.NewLine;
                message += getOpenClipboardWindowText();
                MessageBox.Show(message);
            }
        }

        /// <summary>
        /// Returns the title of the window that has the clipboard open, read into a buffer of up to
        /// 500 characters.
        /// </summary>
        private static string getOpenClipboardWindowText()
        {
            IntPtr hwnd = GetOpenClipboardWindow();
            StringBuilder sb = new StringBuilder(501);
            GetWindowText(hwnd.ToInt32(), sb, 500);
            return sb.ToString();
        }

        /// <summary>
        /// Win32 call returning the handle of the window that currently has the clipboard open, or
        /// zero when none has.
        /// </summary>
        [DllImport("user32.dll")]
        static extern IntPtr GetOpenClipboardWindow();

        /// <summary>
        /// Win32 call copying a window's title into the buffer. The count includes the terminating
        /// null.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        static extern int GetWindowText(int hwnd, StringBuilder text, int count);
            
        /// <summary>
        /// Copies the paths of defined system variables in the selection to the clipboard. Min-bag
        /// entries are skipped unless they sit two levels deep, the only depth where min-bag rows
        /// are built with values.
        /// </summary>
        private void copyAsSystemVariableToClipboardToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            List<string> pathList = new List<string>();
            if (this.mIsAllChannelsMode)
            {
                foreach (GridElement element in this.mExtendedSandGrid.SelectedElements)
                {
                    if ((element.Tag != null) && (element.Index != (int)gridColumn.kColName))
                    {
                        // The type is read from the cell's row, because cells themselves carry no
                        // type.
                        GridRow row = (GridRow)element.ParentElement;
                        GridIntegerCell colTypeCell = row.Cells[GetColTypeIndex()] as GridIntegerCell;
                        StatisticAttribute.AttributeType bType = (StatisticAttribute.AttributeType)colTypeCell.Value;

                        ///Don't add Max. value of "Min. Bag" to statistic
                        if (bType != StatisticAttribute.AttributeType.kAFDXVLMinBag || (element.ParentElement.ParentElement != null && element.ParentElement.ParentElement.ParentElement != null))
                        {
                            // Only paths of variables that exist are copied; undefined ones are
                            // skipped silently.
                            if (IsSysVarDefine((element.Tag as ISVStatisticValues).GetSVFullPath()))
                            {
                                pathList.Add((element.Tag as ISVStatisticValues).GetSVFullPath());
                            }
                        }
                    }
                }
            }
            else
            {
                GridCell[] cells = (this.mExtendedSandGrid.SelectedElements.GetCells());
                int cellIndex = -1;
                foreach (GridRow row in this.mExtendedSandGrid.SelectedElements)
                {
                    cellIndex++;

                    // A stride of kColCount matches the single-channel row layout from
                    // GetNewGridRow, so GetCells must return every selected row's cells in
                    // selection order.
                    GridIntegerCell colTypeCell = cells[((cellIndex * (int)gridColumn.kColCount) + (int)gridColumn.kColType)] as GridIntegerCell;
                    // The type cell is read through the flat cell array, at the row's position
                    // times eight plus seven.
                    StatisticAttribute.AttributeType bType = (StatisticAttribute.AttributeType) colTypeCell.GetValue();
                    
                    ///Don't add Max. value of "Min. Bag" to the list of statistic 
                    if (bType != StatisticAttribute.AttributeType.kAFDXVLMinBag || (row.ParentElement != null && row.ParentElement.ParentElement != null))
                    {
                        if (IsSysVarDefine(((row.Tag as Statistic).StatisticValues as ISVStatisticValues).GetSVFullPath()))
                        {
                            pathList.Add(((row.Tag as Statistic).StatisticValues as ISVStatisticValues).GetSVFullPath());
                        }
                    }
                }
            }
            // Passes false where the drag handler passes true.
            mStatisticsMonitor.mSystemVariableManager.CopyToClipboard(pathList, false);
        }

        /// <summary>
        /// Fits every column to the widest displayed cell, header included, but never below the
        /// column's minimum width.
        /// </summary>
        private void colSizeToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if ((this.mExtendedSandGrid == null) || (this.mExtendedSandGrid.Columns == null) || (this.mExtendedSandGrid.Columns.Count <= 0))
            {
                // nothing to do
                return;
            }
            for (int i = 0; i < this.mExtendedSandGrid.Columns.Count; i++)
            {
                AdjustColumnSize(i);
            }
        }

        /// <summary>
        /// Ignores an index outside the column list. A measured width below the minimum falls back
        /// to the minimum, and otherwise the measured width is used when it is positive.
        /// </summary>
        private void AdjustColumnSize(int columnIndex)
        {
            if ((columnIndex < 0) || (this.mExtendedSandGrid.Columns.Count <= columnIndex) || (this.mExtendedSandGrid.Columns[columnIndex] == null))
            {
                return;
            }
            GridColumn column = this.mExtendedSandGrid.Columns[columnIndex];

            if (column != null)
            {
                int maximumWidthOfColumns = (column != null) ? column.GetMaximumCellWidth(RowScope.DisplayedRow, true) : 0;
                if (maximumWidthOfColumns < column.MinimumWidth)
                {
                    column.Width = column.MinimumWidth;
                }
                else if (maximumWidthOfColumns > 0)
                {
                    column.Width = maximumWidthOfColumns;
                }
            }
        }

        /// <summary>
        /// Forwards key events to the monitor's application object when one exists; KeyUp is
        /// handled the same way.
        /// </summary>
        internal void StatisticsMonitorControl_KeyDown(object sender, KeyEventArgs e)
        {
            IApplication app = this.mStatisticsMonitor.Application;
            if (app != null)
            {
                app.KeyDown(sender, e);
            }
        }

        internal void StatisticsMonitorControl_KeyUp(object sender, KeyEventArgs e)
        {
            IApplication app = this.mStatisticsMonitor.Application;
            if (app != null)
            {
                app.KeyUp(sender, e);
            }
        }

        #region ISV-specific Items

        /// <summary>
        /// Defines a system variable for each eligible selected entry that has none yet, following
        /// the same min-bag rule as copy-as-variable. After that, the manager's clipboard copy runs
        /// and the grid is refreshed so overlays appear.
        /// </summary>
        private void AddSystemVariableClick(object sender, EventArgs e)
        {
            if (this.mIsAllChannelsMode)
            {
                foreach (GridElement element in this.mExtendedSandGrid.SelectedElements)
                {
                    if ((element.Tag != null) && (element.Index != (int)gridColumn.kColName))
                    {
                        string path = (element.Tag as ISVStatisticValues).GetSVFullPath();
                        GridRow row = (GridRow)element.ParentElement;
                        GridIntegerCell colTypeCell = row.Cells[GetColTypeIndex()] as GridIntegerCell;
                        StatisticAttribute.AttributeType bType = (StatisticAttribute.AttributeType)colTypeCell.Value;

                        ///Don't add Max. value of "Min. Bag" to statistic
                        if (bType != StatisticAttribute.AttributeType.kAFDXVLMinBag || (element.ParentElement.ParentElement != null && element.ParentElement.ParentElement.ParentElement != null))
                        {
                            if (!IsSysVarDefine(path))
                            {
                                // The manager's DefineSysVar result decides the outcome. On
                                // success, the statistic values are marked as defined; on failure,
                                // an already-exists error is pushed to the monitor.
                                if (mStatisticsMonitor.mSystemVariableManager.DefineSysVar(path, true))
                                {
                                    (element.Tag as ISVStatisticValues).DefineSV();
                                }
                                else
                                {
                                    string errorMsg = Utils.GetSpecialText("SystemVariable") + " '" + path + "' " + Utils.GetSpecialText("AlreadyExist");
                                    this.moStatisticsMonitor.PushError(Utils.GetSpecialText("AFDXVLStatistics") + " : " + errorMsg);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                foreach (GridElement element in this.mExtendedSandGrid.SelectedElements)
                {
                    // In single-channel mode the path comes from the statistic values behind the
                    // Statistic in the row's Tag.
                    string path = ((element.Tag as Statistic).StatisticValues as ISVStatisticValues).GetSVFullPath();
                    ///Don't add Max. value of "Min. Bag" to statistic
                    if (Utils.GetGridElementAttributeType(element) != StatisticAttribute.AttributeType.kAFDXVLMinBag || (element.ParentElement != null && element.ParentElement.ParentElement != null))
                    {
                        if (!IsSysVarDefine(path))
                        {
                            if (mStatisticsMonitor.mSystemVariableManager.DefineSysVar(path, true))
                            {
                                ((element.Tag as Statistic).StatisticValues as ISVStatisticValues).DefineSV();
                            }
                            else
                            {
                                string errorMsg = Utils.GetSpecialText("SystemVariable") + " '" + path + "' " + Utils.GetSpecialText("AlreadyExist");
                                this.moStatisticsMonitor.PushError(Utils.GetSpecialText("AFDXVLStatistics") + " : " + errorMsg);

                            }
                        }
                    }
                }
            }
            // Runs even when nothing new was defined.
            mStatisticsMonitor.mSystemVariableManager.CopyToClipboard();
            UpdateStatistics();
        }

        /// <summary>
        /// Removes the system variable of each selected entry that has one. A failed undefine
        /// pushes a cannot-delete error; a successful one marks the statistic values as undefined.
        /// The grid is refreshed at the end.
        /// </summary>
        private void RemoveSystemVariableClick(object sender, EventArgs e)
        {
            if (mIsAllChannelsMode)
            {
                foreach (GridElement element in this.mExtendedSandGrid.SelectedElements)
                {
                    if ((element.Tag != null) && (element.Index != (int)gridColumn.kColName))
                    {
                        string path = (element.Tag as ISVStatisticValues).GetSVFullPath();
                        if (IsSysVarDefine(path))
                        {
                            if (!this.mStatisticsMonitor.mSystemVariableManager.UndefineSysVar(path, false))
                            {
                                string errorMsg = Utils.GetSpecialText("SystemVariable") + "  '" + path + "' " + Utils.GetSpecialText("CannotDelete");
                                moStatisticsMonitor.PushError(Utils.GetSpecialText("AFDXVLStatistics") + " : " + errorMsg);
                            }
                            else
                            {
                                ((element.Tag as ISVStatisticValues)).UndefineSV();
                            }
                        }
                    }
                }
            }
            else
            {
                foreach (GridRow row in this.mExtendedSandGrid.SelectedElements)
                {
                    string path = ((row.Tag as Statistic).StatisticValues as ISVStatisticValues).GetSVFullPath();
                    if (IsSysVarDefine(path))
                    {
                        if (!this.mStatisticsMonitor.mSystemVariableManager.UndefineSysVar(path, false))
                        {
                            string errorMsg = Utils.GetSpecialText("SystemVariable") + "  '" + path + "' " + Utils.GetSpecialText("CannotDelete");
                            moStatisticsMonitor.PushError(Utils.GetSpecialText("AFDXVLStatistics") + " : " + errorMsg);
                        }
                        else
                        {
                            ((row.Tag as Statistic).StatisticValues as ISVStatisticValues).UndefineSV();
                        }
                    }
                }
            }
            this.UpdateStatistics();
        }

        /// <summary>
        /// Before the context menu opens, enables create, destroy and copy-as-variable according to
        /// the selection. In any view other than the statistic-grouped one, all three are disabled.
        /// </summary>
        private void gridContextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            bool allSVNotDefined = true;
            bool allSVDefined = true;
            bool atLeastOneColumnReached = false;
            int numberOfSelectedColumns = 0;
            if (mIsAllChannelsMode)
            {
                if (mCurrentView != statViews.kGroupByStatVar)
                {
                    createSystemVariableToolStripMenuItem.Enabled = false;
                    destroySystemVariableToolStripMenuItem.Enabled = false;
                    copyAsSystemVariableToClipboardToolStripMenuItem.Enabled = false;
                    showOnlyConnectedContextMenuStrip.Enabled = false;
                    SetShowOnlyConnectedContextMenuStripStatusAndText();
                    return;
                }
                foreach (GridElement element in this.mExtendedSandGrid.SelectedElements)
                {
                    if ((element.Tag != null) && (element.Index != (int)gridColumn.kColName))
                    {
                        GridRow row = (GridRow)element.ParentElement;
                        // The type comes from the row that owns the selected cell, at the position
                        // GetColTypeIndex gives for this layout.
                        GridIntegerCell colTypeCell = row.Cells[GetColTypeIndex()] as GridIntegerCell;
                        StatisticAttribute.AttributeType bType = (StatisticAttribute.AttributeType)colTypeCell.Value;

                        ///Don't add Max. value of "Min. Bag" to statistic
                        if (bType != StatisticAttribute.AttributeType.kAFDXVLMinBag || (element.ParentElement.ParentElement != null && element.ParentElement.ParentElement.ParentElement != null))
                        {
                            // Counts only entries that can carry a system variable under the
                            // min-bag rule.
                            numberOfSelectedColumns++;
                            if (IsSysVarDefine((element.Tag as ISVStatisticValues).GetSVFullPath()))
                            {
                                allSVNotDefined = false;
                                atLeastOneColumnReached = true;
                            }
                            else
                            {
                                allSVDefined = false;
                            }
                        }
                    }
                }
            }
            else
            {
                if (mCurrentView != statViews.kGroupByStatVar)
                {
                    createSystemVariableToolStripMenuItem.Enabled = false;
                    destroySystemVariableToolStripMenuItem.Enabled = false;
                    copyAsSystemVariableToClipboardToolStripMenuItem.Enabled = false;
                    SetShowOnlyConnectedContextMenuStripStatusAndText();
                    return;
                }
                // Reads the type of the k-th selected row at cell k times eight plus seven, which
                // matches the eight-cell single-channel layout.
                GridCell[] cells = (this.mExtendedSandGrid.SelectedElements.GetCells());
                int cellIndex = -1;
                foreach (GridRow row in this.mExtendedSandGrid.SelectedElements)
                {
                    cellIndex++;
                    GridIntegerCell colTypeCell = cells[((cellIndex * (int)gridColumn.kColCount) + (int)gridColumn.kColType)] as GridIntegerCell;
                    StatisticAttribute.AttributeType bType = (StatisticAttribute.AttributeType)colTypeCell.GetValue();

                    ///Don't add Max. value of "Min. Bag" to statistic
                    if (bType == StatisticAttribute.AttributeType.kAFDXVLMinBag)
                    {
                        // A min-bag row less than two levels deep shows no values and is ignored,
                        // just as the define and copy handlers ignore it.
                        if (row.ParentElement == null || row.ParentElement.ParentElement == null)
                        {
                            // Min. Bag VL row found
                            continue;
                        }
                    }
                    numberOfSelectedColumns++;

                    if (IsSysVarDefine(((row.Tag as Statistic).StatisticValues as ISVStatisticValues).GetSVFullPath()))
                    {
                        allSVNotDefined = false;
                        atLeastOneColumnReached = true;
                    }
                    else
                    {
                        allSVDefined = false;
                    }
                }
            }
            // With three eligible entries of which one is defined, mixed is true and both create
            // and destroy are enabled. With no eligible entry, both stay disabled. Copy is enabled
            // once any defined variable is seen.
            bool mixed = !allSVNotDefined && !allSVDefined;
            createSystemVariableToolStripMenuItem.Enabled = ((numberOfSelectedColumns > 0) && (allSVNotDefined || mixed));
            destroySystemVariableToolStripMenuItem.Enabled = ((numberOfSelectedColumns > 0) && (allSVDefined || mixed));
            copyAsSystemVariableToClipboardToolStripMenuItem.Enabled = atLeastOneColumnReached;
            SetShowOnlyConnectedContextMenuStripStatusAndText();
        }

        #endregion ISV-specific Items

        #region misc event handler

        /// <summary>
        /// The context menu toggle copies the Enabled state of the toolbar button, and its text
        /// switches to show-all while the filter is on.
        /// </summary>
        private void SetShowOnlyConnectedContextMenuStripStatusAndText()
        {
            showOnlyConnectedContextMenuStrip.Enabled = showOnlyConnectedToolStripButton.Enabled;
            if (showOnlyConnectedToolStripButton.Checked)
            {
                showOnlyConnectedContextMenuStrip.Text = SpecialText.ShowAllStatistics;
            }
            else
            {
                showOnlyConnectedContextMenuStrip.Text = SpecialText.ShowOnlyConnectedSysVar;
            }
        }

        /// <summary>
        /// Catches up on refreshes skipped while hidden. It is attached to both the control and the
        /// grid.
        /// </summary>
        private void StatisticsMonitorControl_VisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible)
            {
                UpdateStatistics();
            }
        }
        #endregion

        #region toolstrip

        /// <summary>
        /// Assigning the view rebuilds the grid through the currentView setter; the button text
        /// then shows the short name of the view.
        /// </summary>
        private void viewGrpByStatVarToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            this.currentView = statViews.kGroupByStatVar;
            this.selectViewDropDownButton.Text = "SV";
        }

        private void viewGrpAtESToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            this.currentView = statViews.kGroupAtES;
            this.selectViewDropDownButton.Text = "ES";
        }

        private void viewGrpAtVLToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            this.currentView = statViews.kGroupAtVL;
            this.selectViewDropDownButton.Text = "VL";
        }

        /// <summary>
        /// The button is not check-on-click, so the state is toggled here, stored as the filter
        /// flag and applied at once by a refresh.
        /// </summary>
        private void showOnlyConnectedToolStripButton_Click(object sender, EventArgs e)
        {
            this.showOnlyConnectedToolStripButton.Checked = !this.showOnlyConnectedToolStripButton.Checked;
            this.mShowOnlySysVarConnectedRows = showOnlyConnectedToolStripButton.Checked;
            UpdateStatistics();
        }

        /// <summary>
        /// The context menu entry reuses the toolbar handler, so both stay in step.
        /// </summary>
        private void showOnlyConnectedContextMenuStrip_Click(object sender, EventArgs e)
        {
            showOnlyConnectedToolStripButton_Click(sender, e);
        }

        private void sysVarMgrDlgToolStripButton_Click(object sender, EventArgs e)
        {
            // Opens the system variable manager for the shown channel as a modal dialog and
            // disposes it afterwards. The static events of this dialog class, subscribed in the
            // constructor, call UpdateStatistics.
            using (AFDXVLSysVarManagerDlg dlg = new AFDXVLSysVarManagerDlg(mStatisticsMonitor, SelectedAFDXChannel))
            {
                dlg.LoadESAndVL(); // need to read the already registered ESand VLs
                dlg.ShowDialog();
            }
        }

        #endregion

        #region mouse handler

        /// <summary>
        /// When symbolic names are shown, hovering over the first column shows the first line of
        /// the row's Statistic text as a tooltip. Any other position clears it.
        /// </summary>
        private void ExtendedSandGrid_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.IsSym)
            {
                GridElement element = this.mExtendedSandGrid.GetElementAt(this.mExtendedSandGrid.PointToGrid(e.Location));
                if (element != null && element.Tag != null)
                {
                    ///process left column only
                    InnerGrid grid = element.Grid;
                    Divelements.SandGrid.GridColumn col = grid.GetColumnAt(e.Location);
                    System.Int32 pos = col.DisplayIndex;
                    // Only the column displayed first gets the tooltip.
                    if (pos != 0)
                    {
                        this.toolTip1.SetToolTip(this.mExtendedSandGrid, "");
                        return;  // wrong column
                    }

                    Statistic value = element.Tag as Statistic;
                    if (value == null) return; //test cell Tag data exist

                    // The tooltip shows the first line, which the name cell hides when IsSym is
                    // set; a single-line text clears the tooltip.
                    string[] labelContent = ((element.Tag as Statistic).Text.Split('\n'));
                    if (labelContent.Length > 1)
                    {
                        // tooltip shows just the extended symbolic name because the other (already shown) information is not shown in the second line
                        if (labelContent[0] != this.toolTip1.GetToolTip(this.mExtendedSandGrid))
                        {
                            // only update for new tooltip, otherwise it flashes
                            this.toolTip1.Show(labelContent[0], this.mExtendedSandGrid, e.X+15, e.Y-15);
                        }
                    }
                    else
                    {
                        this.toolTip1.SetToolTip(this.mExtendedSandGrid, "");
                    }
                }
                else
                {
                    this.toolTip1.SetToolTip(this.mExtendedSandGrid, "");
                }
            }
        }

        /// <summary>
        /// Clears the tooltip when the mouse leaves the grid.
        /// </summary>
        private void ExtendedSandGrid_MouseLeave(object sender, EventArgs e)
        {
            this.toolTip1.SetToolTip(this.mExtendedSandGrid, "");
        }
        #endregion

        #region pause
        /// <summary>
        /// Both pause controls toggle the same state. Because they are check-on-click, the clicked
        /// control is already checked when the handler runs.
        /// </summary>
        private void pauseToolStripButton_Click(object sender, EventArgs e)
        {
            SetPausedStatistics(!this.mStatisticsPaused);
        }

        private void pauseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetPausedStatistics(!this.mStatisticsPaused);
        }

        /// <summary>
        /// Enables or disables statistics update. In case of an active
        /// measurement, updates of the grid are temporarily disabled.
        /// </summary>
        /// <param name="setting">New pause status.</param>
        private void SetPausedStatistics(bool setting)
        {
            // Pausing stops the timer and resuming starts it again. Rows keep their last values
            // while paused.
            this.mStatisticsPaused = setting;
            if (this.mTimer != null)
            {
                if (this.mStatisticsPaused)
                {
                    this.mTimer.Stop();
                }
                else
                {
                    this.mTimer.Start();
                }
            }
            // Only a control whose checked state differs is changed. For example, clicking the
            // button leaves it as it is and checks only the menu item.
            if (this.pauseToolStripButton != null && this.pauseToolStripButton.Checked != this.mStatisticsPaused)
            {
                this.pauseToolStripButton.Checked = this.mStatisticsPaused;
            }
            if (this.pauseToolStripMenuItem != null && this.pauseToolStripMenuItem.Checked != this.mStatisticsPaused)
            {
                this.pauseToolStripMenuItem.Checked = this.mStatisticsPaused;
            }
        }

        /// <summary>
        /// Used at stop and end of measurement. It disables and unchecks both pause controls.
        /// </summary>
        private void DisablePauseButtons()
        { // not allowed when no measurement active
            if (this.pauseToolStripButton != null)
            {
                this.pauseToolStripButton.Enabled = false;
                this.pauseToolStripButton.Checked = false;
            }
            this.MenuStripEnabled(this.pauseToolStripMenuItem.Name, false);
            this.pauseToolStripMenuItem.Checked = false;
        }

        #endregion

        #region Dispose

	    /// <summary>
	    /// Disposes the components only on explicit disposal, but removes the handlers from the two
	    /// static dialog events on every call. While subscribed, those static events keep a
	    /// reference to this control.
	    /// </summary>
	    protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			AFDXVLSysVarManagerDlg.UndefineSVEventHandler -= UpdateStatistics;
			AFDXVLCreateSysVarDlg.DefineSVEventHandler -= UpdateStatistics;
			base.Dispose( disposing );
		}

		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StatisticsMonitorControl));
            this.components = new System.ComponentModel.Container();
            Vector.CANalyzer.CAN.StatisticsMonitor.VectorColorsRenderer vectorColorsRenderer1 = new Vector.CANalyzer.CAN.StatisticsMonitor.VectorColorsRenderer();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.chanToolStripLabel = new System.Windows.Forms.ToolStripLabel();
            this.mAFDXChannelComboBox = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.configToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.collapseToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.expandToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.showOnlyConnectedToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.sysVarMgrDlgToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.viewToolStripLabel = new System.Windows.Forms.ToolStripLabel();
            this.selectViewDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.viewGrpByStatVarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewGrpAtESToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewGrpAtVLToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.resetToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.pauseToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.gridContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.configToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.createSystemVariableToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.destroySystemVariableToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.colSizeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.copyToClipboardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyAsSystemVariableToClipboardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.expandToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.expandSelectedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.collapseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.collapseAllSelectedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.showOnlyConnectedContextMenuStrip = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.resetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pauseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.mExtendedSandGrid = new Vector.CANalyzer.ExtendedSandGrid.ExtendedSandGrid();
            this.ColAttributeName = new Vector.CANalyzer.ExtendedSandGrid.GridExtendedColumn();
            this.ColCurrent = new Vector.CANalyzer.ExtendedSandGrid.GridExtendedDoubleColumn();
            this.ColMin = new Vector.CANalyzer.ExtendedSandGrid.GridExtendedDoubleColumn();
            this.ColMax = new Vector.CANalyzer.ExtendedSandGrid.GridExtendedDoubleColumn();
            this.ColAverage = new Vector.CANalyzer.ExtendedSandGrid.GridExtendedDoubleColumn();
            this.ColDeviation = new Vector.CANalyzer.ExtendedSandGrid.GridExtendedDoubleColumn();
            this.toolStrip1.SuspendLayout();
            this.gridContextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.chanToolStripLabel,
            this.mAFDXChannelComboBox,
            this.toolStripSeparator1,
            this.configToolStripButton,
            this.toolStripSeparator4,
            this.collapseToolStripButton,
            this.expandToolStripButton,
            this.toolStripSeparator8,
            this.showOnlyConnectedToolStripButton,
            this.sysVarMgrDlgToolStripButton,
            this.toolStripSeparator9,
            this.viewToolStripLabel,
            this.selectViewDropDownButton,
            this.toolStripSeparator5,
            this.resetToolStripButton,
            this.pauseToolStripButton});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            // 
            // chanToolStripLabel
            // 
            this.chanToolStripLabel.Name = "chanToolStripLabel";
            resources.ApplyResources(this.chanToolStripLabel, "chanToolStripLabel");
            // 
            // mAFDXChannelComboBox
            // 
            this.mAFDXChannelComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mAFDXChannelComboBox.Name = "mAFDXChannelComboBox";
            resources.ApplyResources(this.mAFDXChannelComboBox, "mAFDXChannelComboBox");
            this.mAFDXChannelComboBox.SelectedIndexChanged += new System.EventHandler(this.SelectedChannelChanged);
            this.mAFDXChannelComboBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.StatisticsMonitorControl_KeyDown);
            this.mAFDXChannelComboBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.StatisticsMonitorControl_KeyUp);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // configToolStripButton
            // 
            this.configToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.configToolStripButton.Image = StatMonResources.IconConfiguration;
            resources.ApplyResources(this.configToolStripButton, "configToolStripButton");
            this.configToolStripButton.Name = "configToolStripButton";
            this.configToolStripButton.Click += new System.EventHandler(this.ConfigButtonClicked);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // collapseToolStripButton
            // 
            this.collapseToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.collapseToolStripButton.Image = StatMonResources.IconCollapse;
            resources.ApplyResources(this.collapseToolStripButton, "collapseToolStripButton");
            this.collapseToolStripButton.Name = "collapseToolStripButton";
            this.collapseToolStripButton.Click += new System.EventHandler(this.CollapseButtonClicked);
            // 
            // expandToolStripButton
            // 
            this.expandToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.expandToolStripButton.Image = StatMonResources.IconExpand;
            resources.ApplyResources(this.expandToolStripButton, "expandToolStripButton");
            this.expandToolStripButton.Name = "expandToolStripButton";
            this.expandToolStripButton.Click += new System.EventHandler(this.ExpandButtonClicked);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            resources.ApplyResources(this.toolStripSeparator8, "toolStripSeparator8");
            // 
            // showOnlyConnectedToolStripButton
            // 
            this.showOnlyConnectedToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.showOnlyConnectedToolStripButton.Image = StatMonResources.SystemVariableOverlayHighlight;
            resources.ApplyResources(this.showOnlyConnectedToolStripButton, "showOnlyConnectedToolStripButton");
            this.showOnlyConnectedToolStripButton.Name = "showOnlyConnectedToolStripButton";
            this.showOnlyConnectedToolStripButton.Click += new System.EventHandler(this.showOnlyConnectedToolStripButton_Click);
            // 
            // sysVarMgrDlgToolStripButton
            // 
            this.sysVarMgrDlgToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.sysVarMgrDlgToolStripButton.Image = StatMonResources.StatisticsManagerSystemVariable;
            resources.ApplyResources(this.sysVarMgrDlgToolStripButton, "sysVarMgrDlgToolStripButton");
            this.sysVarMgrDlgToolStripButton.Name = "sysVarMgrDlgToolStripButton";
            this.sysVarMgrDlgToolStripButton.Click += new System.EventHandler(this.sysVarMgrDlgToolStripButton_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            resources.ApplyResources(this.toolStripSeparator9, "toolStripSeparator9");
            // 
            // viewToolStripLabel
            // 
            this.viewToolStripLabel.Name = "viewToolStripLabel";
            resources.ApplyResources(this.viewToolStripLabel, "viewToolStripLabel");
            // 
            // selectViewDropDownButton
            // 
            this.selectViewDropDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.selectViewDropDownButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewGrpByStatVarToolStripMenuItem,
            this.viewGrpAtESToolStripMenuItem,
            this.viewGrpAtVLToolStripMenuItem});
            resources.ApplyResources(this.selectViewDropDownButton, "selectViewDropDownButton");
            this.selectViewDropDownButton.Name = "selectViewDropDownButton";
            // 
            // viewGrpByStatVarToolStripMenuItem
            // 
            this.viewGrpByStatVarToolStripMenuItem.Name = "viewGrpByStatVarToolStripMenuItem";
            resources.ApplyResources(this.viewGrpByStatVarToolStripMenuItem, "viewGrpByStatVarToolStripMenuItem");
            this.viewGrpByStatVarToolStripMenuItem.Click += new System.EventHandler(this.viewGrpByStatVarToolStripMenuItem_Click);
            // 
            // viewGrpAtESToolStripMenuItem
            // 
            this.viewGrpAtESToolStripMenuItem.Image = StatMonResources.IconEndSystem;
            this.viewGrpAtESToolStripMenuItem.Name = "viewGrpAtESToolStripMenuItem";
            resources.ApplyResources(this.viewGrpAtESToolStripMenuItem, "viewGrpAtESToolStripMenuItem");
            this.viewGrpAtESToolStripMenuItem.Click += new System.EventHandler(this.viewGrpAtESToolStripMenuItem_Click);
            // 
            // viewGrpAtVLToolStripMenuItem
            // 
            this.viewGrpAtVLToolStripMenuItem.Image = StatMonResources.VirtualLink;
            this.viewGrpAtVLToolStripMenuItem.Name = "viewGrpAtVLToolStripMenuItem";
            resources.ApplyResources(this.viewGrpAtVLToolStripMenuItem, "viewGrpAtVLToolStripMenuItem");
            this.viewGrpAtVLToolStripMenuItem.Click += new System.EventHandler(this.viewGrpAtVLToolStripMenuItem_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // resetToolStripButton
            // 
            this.resetToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.resetToolStripButton.Image = StatMonResources.IconReset;
            resources.ApplyResources(this.resetToolStripButton, "resetToolStripButton");
            this.resetToolStripButton.Name = "resetToolStripButton";
            this.resetToolStripButton.Click += new System.EventHandler(this.ResetButtonClicked);
            // 
            // pauseToolStripButton
            // 
            this.pauseToolStripButton.CheckOnClick = true;
            this.pauseToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.pauseToolStripButton, "pauseToolStripButton");
            this.pauseToolStripButton.Image = StatMonResources.IconFreeze;
            this.pauseToolStripButton.Name = "pauseToolStripButton";
            this.pauseToolStripButton.Click += new System.EventHandler(this.pauseToolStripButton_Click);
            // 
            // gridContextMenuStrip
            // 
            this.gridContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.configToolStripMenuItem,
            this.toolStripSeparator2,
            this.createSystemVariableToolStripMenuItem,
            this.destroySystemVariableToolStripMenuItem,
            this.toolStripSeparator7,
            this.colSizeToolStripMenuItem,
            this.toolStripSeparator6,
            this.copyToClipboardToolStripMenuItem,
            this.copyAsSystemVariableToClipboardToolStripMenuItem,
            this.toolStripMenuItem1,
            this.expandToolStripMenuItem,
            this.expandSelectedToolStripMenuItem,
            this.collapseToolStripMenuItem,
            this.collapseAllSelectedToolStripMenuItem,
            this.toolStripSeparator10,
            this.showOnlyConnectedContextMenuStrip,
            this.toolStripSeparator3,
            this.resetToolStripMenuItem,
            this.pauseToolStripMenuItem});
            this.gridContextMenuStrip.Name = "contextMenuStrip1";
            resources.ApplyResources(this.gridContextMenuStrip, "gridContextMenuStrip");
            this.gridContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.gridContextMenuStrip_Opening);
            // 
            // configToolStripMenuItem
            // 
            this.configToolStripMenuItem.Image = StatMonResources.IconConfiguration;
            this.configToolStripMenuItem.Name = "configToolStripMenuItem";
            resources.ApplyResources(this.configToolStripMenuItem, "configToolStripMenuItem");
            this.configToolStripMenuItem.Click += new System.EventHandler(this.ConfigButtonClicked);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // createSystemVariableToolStripMenuItem
            // 
            this.createSystemVariableToolStripMenuItem.Name = "createSystemVariableToolStripMenuItem";
            resources.ApplyResources(this.createSystemVariableToolStripMenuItem, "createSystemVariableToolStripMenuItem");
            this.createSystemVariableToolStripMenuItem.Click += new System.EventHandler(this.AddSystemVariableClick);
            // 
            // destroySystemVariableToolStripMenuItem
            // 
            this.destroySystemVariableToolStripMenuItem.Name = "destroySystemVariableToolStripMenuItem";
            resources.ApplyResources(this.destroySystemVariableToolStripMenuItem, "destroySystemVariableToolStripMenuItem");
            this.destroySystemVariableToolStripMenuItem.Click += new System.EventHandler(this.RemoveSystemVariableClick);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
            // 
            // colSizeToolStripMenuItem
            // 
            this.colSizeToolStripMenuItem.Image = StatMonResources.IconColumn;
            this.colSizeToolStripMenuItem.Name = "colSizeToolStripMenuItem";
            resources.ApplyResources(this.colSizeToolStripMenuItem, "colSizeToolStripMenuItem");
            this.colSizeToolStripMenuItem.Click += new System.EventHandler(this.colSizeToolStripMenuItem_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
            // 
            // copyToClipboardToolStripMenuItem
            // 
            this.copyToClipboardToolStripMenuItem.Name = "copyToClipboardToolStripMenuItem";
            resources.ApplyResources(this.copyToClipboardToolStripMenuItem, "copyToClipboardToolStripMenuItem");
            this.copyToClipboardToolStripMenuItem.Click += new System.EventHandler(this.copyToClipboardToolStripMenuItem_Click);
            // 
            // copyAsSystemVariableToClipboardToolStripMenuItem
            // 
            this.copyAsSystemVariableToClipboardToolStripMenuItem.Name = "copyAsSystemVariableToClipboardToolStripMenuItem";
            resources.ApplyResources(this.copyAsSystemVariableToClipboardToolStripMenuItem, "copyAsSystemVariableToClipboardToolStripMenuItem");
            this.copyAsSystemVariableToClipboardToolStripMenuItem.Click += new System.EventHandler(this.copyAsSystemVariableToClipboardToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // expandToolStripMenuItem
            // 
            this.expandToolStripMenuItem.Image = StatMonResources.IconExpand;
            this.expandToolStripMenuItem.Name = expandToolStripItem;
            resources.ApplyResources(this.expandToolStripMenuItem, expandToolStripItem);
            this.expandToolStripMenuItem.Click += new System.EventHandler(this.ExpandButtonClicked);
            // 
            // expandSelectedToolStripMenuItem
            // 
            this.expandSelectedToolStripMenuItem.Name = "expandSelectedToolStripMenuItem";
            resources.ApplyResources(this.expandSelectedToolStripMenuItem, "expandSelectedToolStripMenuItem");
            this.expandSelectedToolStripMenuItem.Click += new System.EventHandler(this.expandSelectedToolStripMenuItem_Click);
            // 
            // collapseToolStripMenuItem
            // 
            this.collapseToolStripMenuItem.Image = StatMonResources.IconCollapse;
            this.collapseToolStripMenuItem.Name = collapseToolStripItem;
            resources.ApplyResources(this.collapseToolStripMenuItem, collapseToolStripItem);
            this.collapseToolStripMenuItem.Click += new System.EventHandler(this.CollapseButtonClicked);
            // 
            // collapseAllSelectedToolStripMenuItem
            // 
            this.collapseAllSelectedToolStripMenuItem.Name = "collapseAllSelectedToolStripMenuItem";
            resources.ApplyResources(this.collapseAllSelectedToolStripMenuItem, "collapseAllSelectedToolStripMenuItem");
            this.collapseAllSelectedToolStripMenuItem.Click += new System.EventHandler(this.collapseAllSelectedToolStripMenuItem_Click);
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            resources.ApplyResources(this.toolStripSeparator10, "toolStripSeparator10");
            // 
            // showOnlyConnectedContextMenuStrip
            // 
            this.showOnlyConnectedContextMenuStrip.Image = StatMonResources.SystemVariableOverlayHighlight;
            this.showOnlyConnectedContextMenuStrip.Name = "showOnlyConnectedContextMenuStrip";
            resources.ApplyResources(this.showOnlyConnectedContextMenuStrip, "showOnlyConnectedContextMenuStrip");
            this.showOnlyConnectedContextMenuStrip.Click += new System.EventHandler(this.showOnlyConnectedContextMenuStrip_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // resetToolStripMenuItem
            // 
            this.resetToolStripMenuItem.Image = StatMonResources.IconReset;
            this.resetToolStripMenuItem.Name = resetToolStripItem;
            resources.ApplyResources(this.resetToolStripMenuItem, resetToolStripItem);
            this.resetToolStripMenuItem.Click += new System.EventHandler(this.ResetButtonClicked);
            // 
            // pauseToolStripMenuItem
            // 
            this.pauseToolStripMenuItem.CheckOnClick = true;
            resources.ApplyResources(this.pauseToolStripMenuItem, "pauseToolStripMenuItem");
            this.pauseToolStripMenuItem.Image = StatMonResources.IconFreeze;
            this.pauseToolStripMenuItem.Name = "pauseToolStripMenuItem";
            this.pauseToolStripMenuItem.Click += new System.EventHandler(this.pauseToolStripMenuItem_Click);
            // 
            // mExtendedSandGrid
            // 
            this.mExtendedSandGrid.AllowDrop = true;
            this.mExtendedSandGrid.CellDragBehavior = Divelements.SandGrid.CellDragBehavior.Move;
            this.mExtendedSandGrid.Columns.AddRange(new Divelements.SandGrid.GridColumn[] {
            this.ColAttributeName,
            this.ColCurrent,
            this.ColMin,
            this.ColMax,
            this.ColAverage,
            this.ColDeviation});
            this.mExtendedSandGrid.ContextMenuStrip = this.gridContextMenuStrip;
            resources.ApplyResources(this.mExtendedSandGrid, "mExtendedSandGrid");
            this.mExtendedSandGrid.EnableBands = false;
            this.mExtendedSandGrid.EnableSpanningHeader = false;
            this.mExtendedSandGrid.ExtendedMouseEditMode = Vector.CANalyzer.ExtendedSandGrid.ExtendedMouseEditMode.None;
            this.mExtendedSandGrid.GridLines = Divelements.SandGrid.GridLinesDisplayType.Both;
            this.mExtendedSandGrid.ImageTextSeparation = 1;
            this.mExtendedSandGrid.Name = "mExtendedSandGrid";
            this.mExtendedSandGrid.NullBehavior = Divelements.SandGrid.NullBehavior.DisplayNullRepresentation;
            this.mExtendedSandGrid.NullRepresentation = "-";
            vectorColorsRenderer1.AlternateRowBackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            vectorColorsRenderer1.AlternateRowOpacity = ((byte)(255));
            this.mExtendedSandGrid.Renderer = vectorColorsRenderer1;
            this.mExtendedSandGrid.RowDragBehavior = Divelements.SandGrid.RowDragBehavior.Move;
            this.mExtendedSandGrid.RowHighlightType = Divelements.SandGrid.RowHighlightType.Cell;
            this.mExtendedSandGrid.ShadeAlternateRows = true;
            this.mExtendedSandGrid.ShowTreeButtons = true;
            this.mExtendedSandGrid.StretchPrimaryGrid = false;
            this.mExtendedSandGrid.WhitespaceClickBehavior = Divelements.SandGrid.WhitespaceClickBehavior.ClearSelection;
            this.mExtendedSandGrid.BeforeCollapse += new Divelements.SandGrid.GridRowExpandCollapseEventHandler(this.Collapsing);
            this.mExtendedSandGrid.AfterExpand += new Divelements.SandGrid.GridRowExpandCollapseEventHandler(this.Expanded);
            this.mExtendedSandGrid.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.mExtendedSandGrid_ItemDrag);
            this.mExtendedSandGrid.VisibleChanged += new System.EventHandler(this.StatisticsMonitorControl_VisibleChanged);
            this.mExtendedSandGrid.QueryContinueDrag += new System.Windows.Forms.QueryContinueDragEventHandler(this.mExtendedSandGrid_QueryContinueDrag);
            this.mExtendedSandGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.StatisticsMonitorControl_KeyDown);
            this.mExtendedSandGrid.KeyUp += new System.Windows.Forms.KeyEventHandler(this.StatisticsMonitorControl_KeyUp);
            this.mExtendedSandGrid.MouseLeave += new System.EventHandler(this.ExtendedSandGrid_MouseLeave);
            this.mExtendedSandGrid.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ExtendedSandGrid_MouseMove);
            // 
            // ColAttributeName
            // 
            this.ColAttributeName.AllowEditing = false;
            this.ColAttributeName.AllowReorder = false;
            this.ColAttributeName.AutoSizeIncludeHeader = true;
            this.ColAttributeName.AutoSortType = Divelements.SandGrid.ColumnAutoSortType.None;
            this.ColAttributeName.Clickable = false;
            resources.ApplyResources(this.ColAttributeName, "ColAttributeName");
            this.ColAttributeName.MinimumWidth = 180;
            this.ColAttributeName.SpanningWidth = 1;
            this.ColAttributeName.Width = 180;
            // 
            // ColCurrent
            // 
            this.ColCurrent.AllowEditing = false;
            this.ColCurrent.AllowReorder = false;
            this.ColCurrent.AutoSizeIncludeHeader = true;
            this.ColCurrent.AutoSortType = Divelements.SandGrid.ColumnAutoSortType.None;
            this.ColCurrent.Clickable = false;
            this.ColCurrent.HeaderHorizontalAlignment = System.Drawing.StringAlignment.Far;
            resources.ApplyResources(this.ColCurrent, "ColCurrent");
            this.ColCurrent.MinimumWidth = 73;
            this.ColCurrent.SpanningWidth = 1;
            this.ColCurrent.Width = 73;
            // 
            // ColMin
            // 
            this.ColMin.AllowEditing = false;
            this.ColMin.AllowReorder = false;
            this.ColMin.AutoSizeIncludeHeader = true;
            this.ColMin.AutoSortType = Divelements.SandGrid.ColumnAutoSortType.None;
            this.ColMin.Clickable = false;
            this.ColMin.HeaderHorizontalAlignment = System.Drawing.StringAlignment.Far;
            resources.ApplyResources(this.ColMin, "ColMin");
            this.ColMin.MinimumWidth = 40;
            this.ColMin.SpanningWidth = 1;
            this.ColMin.Width = 70;
            // 
            // ColMax
            // 
            this.ColMax.AllowEditing = false;
            this.ColMax.AllowReorder = false;
            this.ColMax.AutoSizeIncludeHeader = true;
            this.ColMax.AutoSortType = Divelements.SandGrid.ColumnAutoSortType.None;
            this.ColMax.Clickable = false;
            this.ColMax.HeaderHorizontalAlignment = System.Drawing.StringAlignment.Far;
            resources.ApplyResources(this.ColMax, "ColMax");
            this.ColMax.MinimumWidth = 40;
            this.ColMax.SpanningWidth = 1;
            this.ColMax.Width = 70;
            // 
            // ColAverage
            // 
            this.ColAverage.AllowEditing = false;
            this.ColAverage.AllowReorder = false;
            this.ColAverage.AutoSizeIncludeHeader = true;
            this.ColAverage.AutoSortType = Divelements.SandGrid.ColumnAutoSortType.None;
            this.ColAverage.Clickable = false;
            this.ColAverage.HeaderHorizontalAlignment = System.Drawing.StringAlignment.Far;
            resources.ApplyResources(this.ColAverage, "ColAverage");
            this.ColAverage.MinimumWidth = 40;
            this.ColAverage.SpanningWidth = 1;
            this.ColAverage.Width = 70;
            // 
            // ColDeviation
            // 
            this.ColDeviation.AllowEditing = false;
            this.ColDeviation.AllowReorder = false;
            this.ColDeviation.AutoSizeIncludeHeader = true;
            this.ColDeviation.AutoSortType = Divelements.SandGrid.ColumnAutoSortType.None;
            this.ColDeviation.Clickable = false;
            this.ColDeviation.HeaderHorizontalAlignment = System.Drawing.StringAlignment.Far;
            resources.ApplyResources(this.ColDeviation, "ColDeviation");
            this.ColDeviation.MinimumWidth = 40;
            this.ColDeviation.SpanningWidth = 1;
            this.ColDeviation.Width = 70;
            // 
            // StatisticsMonitorControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mExtendedSandGrid);
            this.Controls.Add(this.toolStrip1);
            this.DoubleBuffered = true;
            this.Name = "StatisticsMonitorControl";
            this.VisibleChanged += new System.EventHandler(this.StatisticsMonitorControl_VisibleChanged);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.StatisticsMonitorControl_HelpRequested);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.StatisticsMonitorControl_KeyDown);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.StatisticsMonitorControl_KeyUp);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.gridContextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private Vector.CANalyzer.ExtendedSandGrid.GridExtendedDoubleColumn ColCurrent;
        private Vector.CANalyzer.ExtendedSandGrid.GridExtendedDoubleColumn ColMin;
        private Vector.CANalyzer.ExtendedSandGrid.GridExtendedDoubleColumn ColMax;
        private Vector.CANalyzer.ExtendedSandGrid.GridExtendedDoubleColumn ColAverage;
        private Vector.CANalyzer.ExtendedSandGrid.GridExtendedDoubleColumn ColDeviation;
        /// <summary>
        /// The grid whose top-level rows, nested rows and columns all update methods rebuild. Its
        /// Columns collection changes when the control switches between single-channel and
        /// all-channel layout.
        /// </summary>
        private Vector.CANalyzer.ExtendedSandGrid.ExtendedSandGrid mExtendedSandGrid;
        private System.Windows.Forms.ContextMenuStrip gridContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem configToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem resetToolStripMenuItem;
        private System.Windows.Forms.ToolStripLabel chanToolStripLabel;
        /// <summary>
        /// Lists the channels plus the All entry. Index i stands for channel i+1, and the last
        /// index for all channels.
        /// </summary>
        private System.Windows.Forms.ToolStripComboBox mAFDXChannelComboBox;
        private System.Windows.Forms.ToolStripMenuItem collapseToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem expandToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton configToolStripButton;
        private System.Windows.Forms.ToolStripButton expandToolStripButton;
        private System.Windows.Forms.ToolStripButton collapseToolStripButton;
        private System.Windows.Forms.ToolStripButton resetToolStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem colSizeToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripMenuItem copyToClipboardToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        /// <summary>
        /// Name column, kept in both layouts. Its header text is also written into the clipboard
        /// header.
        /// </summary>
        private Vector.CANalyzer.ExtendedSandGrid.GridExtendedColumn ColAttributeName;
        private System.Windows.Forms.ToolStripMenuItem createSystemVariableToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem destroySystemVariableToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripDropDownButton selectViewDropDownButton;
        private System.Windows.Forms.ToolStripMenuItem viewGrpByStatVarToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewGrpAtESToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewGrpAtVLToolStripMenuItem;
        private System.Windows.Forms.ToolStripLabel viewToolStripLabel;
        /// <summary>
        /// The show-only-connected toggle. It is enabled only in the statistic-grouped
        /// single-channel view, and its Checked state feeds the filter flag.
        /// </summary>
        private System.Windows.Forms.ToolStripButton showOnlyConnectedToolStripButton;
        private System.Windows.Forms.ToolStripMenuItem expandSelectedToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem collapseAllSelectedToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton sysVarMgrDlgToolStripButton;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        /// <summary>
        /// Checked state is kept in step with the pause menu item by SetPausedStatistics.
        /// </summary>
        private System.Windows.Forms.ToolStripButton pauseToolStripButton;
        private System.Windows.Forms.ToolStripMenuItem pauseToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyAsSystemVariableToClipboardToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
        /// <summary>
        /// Context menu twin of the show-only-connected button. Its Enabled state and text are
        /// copied from that button each time the menu opens.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem showOnlyConnectedContextMenuStrip;
	}
}
