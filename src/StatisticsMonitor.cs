/*
 * Hosts an AFDX statistics monitor inside the CANalyzer/CANoe application: it creates a statistics
 * hook, keeps a list of statistic entries, builds its WinForms control lazily and passes
 * measurement lifecycle calls and option changes to that control. Persisted settings (timer
 * interval, per-statistic Show/Expanded flags, selected channel and column widths) are written by
 * GetObjectData and read by the deserialization constructor into holding fields.
 * OnConfigurationOpened applies those holding fields once the live statistics list exists, then
 * clears them. Event subscriptions made in InitializeEventHandlers are removed again in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Vector.CANalyzer;
using Vector.CANalyzer.BasicTypes;
using Vector.CANalyzer.Serialization;
using Vector.CANoe;
using Vector.CANoe.Simulation;
using Vector.CANoe.SystemVariables;

namespace Vector.CANalyzer.AFDX.StatisticsMonitor
{
  /// <summary>
  /// The deserialization constructor checks the stored version against 1.0.0 and 1.0.2, so
  /// ColumnWidths is read only from data written at version 1.0.2 or later.
  /// </summary>
  [RequiredApplicationVersion(80)]
  [Versionable(1, 0, 2)]
  [Serializable]
  public class StatisticsMonitor : IControlProvider, IRuntimeComponent, IMeasurementClient, ISerializable, IMeasurementSetupButtonClient, IDeactivatableComponent, IScreenshotProvider
  {
    private IApplication mApplication;
    private IStatisticsMonitorHook mHook;
    private StatisticsMonitorControl mStatisticMonitorControl;

    /// <summary>
    /// Live statistics list; UpdateStatistics only adds entries whose ID is missing, so existing
    /// entries keep their Show/Expanded state and nothing is removed.
    /// </summary>
    private Statistics moStatistics = new Statistics();
    /// <summary>
    /// Holds deserialized entries until OnConfigurationOpened copies their Show/Expanded flags onto
    /// live entries with the same ID; it is null outside that window.
    /// </summary>
    private Statistics moPersistentStatistics;

    /// <summary>
    /// Deserialized column widths, applied once to the control in OnConfigurationOpened and then
    /// set to null.
    /// </summary>
    private string moColumnWidths;

    private MeasurementSetupButtonInfo moMeasurementButtonInfo = new MeasurementSetupButtonInfo();

    /// <summary>
    /// The default of 1000 is assigned directly to the field, not through the TimerValue setter,
    /// and lies inside the 500..60000 range that the setter enforces.
    /// </summary>
    private uint mTimerValue = 1000;
    /// <summary>
    /// Channel restored from serialized data; null means OnConfigurationOpened selects the channel
    /// whose number equals the channel count.
    /// </summary>
    private ushort? mnAFDXChannelToSelect = null;
    /// <summary>
    /// Set to true in StartMeasurement and to false in StopMeasurement.
    /// </summary>
    private bool mMeasurementRunning = false;

    /// <summary>
    /// Konstruktor für die Statistics Monitor Complete Version
    /// </summary>
    /// <param name="oApplication">Interface auf CANalyzer-Instanz</param>
    public StatisticsMonitor(IApplication oApplication)
    {
      // Any exception is shown in a message box and swallowed, so the object is still created,
      // with only the fields set before the failure.
      try
      {
        if (oApplication == null)
          throw new ArgumentNullException("oApplication");

        mApplication = oApplication;

        // The hook is created before the event handlers are wired. The activation-change
        // subscription below keeps the control's system variable button in step with the hook.
        mHook = mApplication.CreateStatisticsMonitorHook(this, BusType.afdx);
        InitializeComponents();
        InitializeEventHandlers();
        mSystemVariableManager = new VSystemVariableManager(mApplication);

        mHook.ActivatedChanged += OnHookActivationChanged;
      }
      catch (Exception exp)
      {
        MessageBox.Show("Exception: " + exp.ToString());
      }
    }

    /// <summary>
    /// Passes the hook's new activation state on to the control's system variable button.
    /// </summary>
    void OnHookActivationChanged(object sender, IRuntimeHook.FunctionBlockActivatedChangedEventArgs args)
    {
      mStatisticMonitorControl.SetSysVarButtonActivation(args.Activated);
    }

    /// <summary>Deserialisierungskonstruktor</summary>
    /// <param name="oSerializationInfo">Deserialisierungsinformationen</param>
    /// <param name="oStreamingContext">Streaminginformationen</param>
    protected StatisticsMonitor(SerializationInfo oSerializationInfo, StreamingContext oStreamingContext)
    {
      try
      {
        // Later fields are read only when the stored version is high enough, which keeps older
        // saved configurations loadable.
        SerializationVersion serVer = (SerializationVersion)oSerializationInfo.GetValue("SerializationVersion", typeof(SerializationVersion));
        if (serVer.IsGreaterOrEqualTo(1, 0, 0))
        {
          mApplication = (IApplication)oSerializationInfo.GetValue("App", typeof(IApplication));
          mSystemVariableManager = new VSystemVariableManager(mApplication);

          mHook = mApplication.CreateStatisticsMonitorHook(this, BusType.afdx);

          mHook.ActivatedChanged += OnHookActivationChanged;
          mnAFDXChannelToSelect = (ushort)oSerializationInfo.GetValue("AFDXChannel", typeof(ushort));
          // Goes through the setter, so a stored value outside 500..60000 throws. The catch block
          // then skips every field read after this one, including the statistics and column
          // widths.
          TimerValue = (uint)oSerializationInfo.GetValue("TimerInterval", typeof(uint));
          moPersistentStatistics = new Statistics();
          // Keys run from "Statistic0" to "Statistic{count-1}", matching the order in which
          // GetObjectData writes them.
          int nStatisticsCount = (int)oSerializationInfo.GetValue("NumberOfStatistics", typeof(int));
          for (int i = 0; i < nStatisticsCount; i++)
          {
            moPersistentStatistics.Add((Statistic)oSerializationInfo.GetValue("Statistic" + i.ToString(), typeof(Statistic)));
          }
        }
        // Data older than 1.0.2 leaves moColumnWidths null, so the control keeps its own widths.
        if (serVer.IsGreaterOrEqualTo(1, 0, 2))
        {
          moColumnWidths = (string)oSerializationInfo.GetValue("ColumnWidths", typeof(string));
        }
        
        InitializeComponents();
        InitializeEventHandlers();

      }
      catch (Exception exp)
      {
        MessageBox.Show("Exception: " + exp.ToString());
      }
    }

    /// <summary>
    /// ISerializable-Implementierung
    /// </summary>
    /// <param name="oSerializationInfo">Serialisierungsinformationen</param>
    /// <param name="oStreamingContext">Streaminginformationen</param>
    public void GetObjectData(SerializationInfo oSerializationInfo, StreamingContext oStreamingContext)
    {
      // The application reference is stored so the deserialization constructor can recreate the
      // hook and system variable manager from it.
      oSerializationInfo.AddValue("App", mApplication);
      oSerializationInfo.AddValue("TimerInterval", TimerValue);

      // The count is written first, and the loop uses its own counter so the Statistic keys are
      // consecutive from 0.
      oSerializationInfo.AddValue("NumberOfStatistics", Statistics.Count);
      UInt32 i = 0;
      foreach (Statistic statistic in Statistics)
      {
        oSerializationInfo.AddValue("Statistic" + i.ToString(), statistic, typeof(Statistic));
        i++;
      }
      // Reading Control builds the control, and runs UpdateStatistics first, if it does not exist
      // yet, so saving can create the window control.
      oSerializationInfo.AddValue("AFDXChannel", ((StatisticsMonitorControl)Control).SelectedAFDXChannel);
      oSerializationInfo.AddValue("ColumnWidths", ((StatisticsMonitorControl)Control).ColumnWidths);      
    }

    #region Public methods  

    public Statistics Statistics
    {
      get
      {
        return moStatistics;
      }
    }

    /// <summary>
    /// Erzeuge Liste der Bus-Channels für GUI
    /// </summary>
    public List<string> GetChannelTextList()
    {
      List<string> comboboxItems = new List<string>();

      // Channels are numbered from 1 through AFDXChannelCount inclusive; for example, with two
      // channels the list holds "AFDX 1" and "AFDX 2", plus " - <bus name>" where a CANoe bus name
      // exists.
      for (ushort i = 1; i <= AFDXChannelCount; i++)
      {
        string name = GetDisplayNameForChannel(i);
        if ((name != null) && (name.Length > 0))
        {
          comboboxItems.Add(name);
        }
      }

      return comboboxItems;
    }

    #endregion

    /// <summary>
    /// Update non persistent Statistics-List
    /// </summary>
    /// <returns>Statistics</returns>
    private Statistics UpdateStatistics()
    {
      // Only the first element of the returned data is examined (see the break below). Empty data
      // leaves the list unchanged.
      var allStatistics = Hook.GetStatisticsData(0);
      foreach (var i in allStatistics)
      {
        foreach (INetworkStatistic statistic in i.NetworkStatistics)
        {
          if (!moStatistics.Contains(statistic.Id))
          {
            moStatistics.Add(new Statistic(statistic.Id, statistic.Statistics.Text));
          }
        }
        break;
      }

      return moStatistics;
    }

    /// <summary>
    /// initialize components of Statistics-Monitor
    /// </summary>
    private void InitializeComponents()
    {
      // Image files shown on the measurement setup button in its enabled, disabled and selected
      // states.
      moMeasurementButtonInfo.EnabledImagePath = @"view_AFDXStatisticsMonitor_on.wmf";
      moMeasurementButtonInfo.DisabledImagePath = @"view_AFDXStatisticsMonitor_off.wmf";
      moMeasurementButtonInfo.SelectedImagePath = @"view_AFDXStatisticsMonitor_sel.wmf";
    }

    /// <summary>
    /// initialize subscriptions for events
    /// </summary>
    private void InitializeEventHandlers()
    {
      // These four subscriptions are removed one for one in Dispose.
      mApplication.Configuration.ConfigurationOpened += OnConfigurationOpened;
      mApplication.Options.OptionsChanged += OnGlobalOptionsChanged;
      mApplication.Measurement.Init += OnGlobalInitMeasurement;
      // The channel name observer exists only on the CANoe application interface.
      if (IsCanoe)
      {
        ((Vector.CANoe.IApplication)mApplication).ChannelNameObserver.ChannelNameChanged += ChannelNameObserver_ChannelNameChanged;
      }
    }

    /// <summary>
    /// Rebuilds the channel combo box so it shows the renamed channels.
    /// </summary>
    private void ChannelNameObserver_ChannelNameChanged()
    {
      ((StatisticsMonitorControl)Control).UpdateChannelComboBox();
    }

    /// returns name: AFDX <channel number> - <channel description> 
    private string GetDisplayNameForChannel(ushort nChannelNumber)
    {
      // Example: channel 2 whose CANoe bus is named "Net A" gives "AFDX 2 - Net A"; under
      // CANalyzer, or when no bus is found, the result is just "AFDX 2".
      string strDisplayName = "AFDX " + nChannelNumber;
      string busDescription = "";

      if (IsCanoe)
      {
        Vector.CANoe.IApplication canoeApplication = mApplication as Vector.CANoe.IApplication;
        // The null-conditional chain turns a missing application cast, simulation setup or bus
        // into an empty description instead of an exception.
        ISetup canoeSim = canoeApplication?.SimulationSetup;
        IBus bus = canoeSim?.GetBus(BusType.afdx, nChannelNumber);
        busDescription = (bus != null) ? bus.Name : "";
      }

      if (busDescription != null && busDescription.Length > 0)
      {
        strDisplayName = strDisplayName + " - " + busDescription;
      }
      return strDisplayName;
    }

    /// <summary>
    /// Returns false when no application or configuration is available to mark as modified.
    /// </summary>
    public bool SetModified()
    {
      if (mApplication != null)
      {
        IConfiguration config = mApplication.Configuration;
        if (config != null)
        {
          config.SetModified();
          return true;
        }
      }

      return false;
    }

    public void ShowHelpPage()
    {
      if (mApplication != null)
      {
        mApplication.ShowHelp(3060u);
      }
    }

    public void ShowSysVarHelpPage()
    {
      if (mApplication != null)
      {
        mApplication.ShowHelp(3062u);
      }
    }

    #region Properties

    public bool MeasurementRunning
    {
      get
      {
        return mMeasurementRunning;
      }

      private set
      {
        mMeasurementRunning = value;
      }
    }

    /// <summary>
    /// Newlines are replaced by spaces so the error prints as one line in the write window. A null
    /// error throws ArgumentNullException.
    /// </summary>
    public void PushError(string error)
    {
      if (error == null)
      {
        throw new ArgumentNullException("error");
      }
      mApplication.WriteWindow.Write(Utils.kWriteWindowCodeAFDX, Utils.kWriteWindowCodeError, new string[] { error.Replace("\n", " ") });
    }

    /// <summary>
    /// Zugriff auf CANalyzer/CANoe-Application
    /// </summary>
    public IApplication Application
    {
      get
      {
        return mApplication;
      }
    }

    /// <summary>
    /// Zugriff auf CANalyzer-StatisticsMonitor-Hook
    /// </summary>
    public IStatisticsMonitorHook Hook
    {
      get
      {
        return mHook;
      }
    }

    public bool IsCanoe
    {
      get
      {
        // CANoe is detected by whether the application also implements the CANoe IApplication
        // interface.
        return ((mApplication as Vector.CANoe.IApplication) != null);
      }
    }

    /// <summary>
    /// Timer-Wert
    /// </summary>
    public uint TimerValue
    {
      get
      {
        return mTimerValue;
      }
      set
      {
        // The bounds are inclusive: 500 and 60000 are accepted, while 499 throws with a message
        // that contains both limits.
        if ((TimerValueMin <= value) && (value <= TimerValueMax))
        {
          mTimerValue = value;
        }
        else
        {
          throw new ArgumentOutOfRangeException("TimerValue",
            string.Format(StatMonResources.STR_INVALID_TIMER, TimerValueMin, TimerValueMax));
        }
      }
    }

    public static ulong TimerValueMax
    {
      get
      {
        return 60000;
      }
    }

    public static ulong TimerValueMin
    {
      get
      {
        return 500;
      }
    }

    public ushort AFDXChannelCount
    {
      get
      {
        // Queried from the configuration on every access rather than cached, so it follows
        // configuration changes.
        return mApplication.Configuration.GetChannels(BusType.afdx);
      }
    }

    /// <summary>
    /// SysVar-Interface des Statistic-Monitors
    /// </summary>
    public VSystemVariableManager mSystemVariableManager { get; set; }

    /// <summary>
    /// Returns null when the application's manager does not implement ISystemVariablesManager.
    /// </summary>
    public ISystemVariablesManager SysVarManager
    {
      get
      {
        return mApplication.GetSystemVariablesManager() as ISystemVariablesManager;
      }
    }
    #endregion

    #region IDisposable Members

    /// <summary>
    /// Unsubscribes the handlers added in InitializeEventHandlers and then disposes the control and
    /// the hook if they exist.
    /// </summary>
    public void Dispose()
    {
      if (mApplication != null)
      {
        mApplication.Configuration.ConfigurationOpened -= OnConfigurationOpened;
        mApplication.Options.OptionsChanged -= OnGlobalOptionsChanged;
        mApplication.Measurement.Init -= OnGlobalInitMeasurement;
        if (IsCanoe)
        {
          ((Vector.CANoe.IApplication)mApplication).ChannelNameObserver.ChannelNameChanged -= ChannelNameObserver_ChannelNameChanged;
        }
      }
      if (mStatisticMonitorControl != null)
      {
        mStatisticMonitorControl.Dispose();
      }
      if (mHook != null)
      {
        mHook.Dispose();
      }
    }

    #endregion

    #region IControlProvider Members

    public Control Control
    {
      get
      {
        // Built on first access. UpdateStatistics runs first so the new control starts with a
        // populated statistics list. Every member that reads Control, including the measurement
        // callbacks and event handlers, can trigger this.
        if (mStatisticMonitorControl == null)
        {
          UpdateStatistics();
          mStatisticMonitorControl = new StatisticsMonitorControl(this);
        }

        return mStatisticMonitorControl;
      }
    }

    #endregion

    #region IRuntimeComponent Members

    /// <summary>
    /// RuntimeHook des Statistics-Monitors
    /// </summary>
    public IRuntimeHook RuntimeHook
    {
      get
      {
        // Creates the hook on demand when the field is null.
        if (mHook == null)
        {
          mHook = mApplication.CreateStatisticsMonitorHook(this, BusType.afdx);
        }

        return mHook as IRuntimeHook;
      }
    }

    public bool Activate
    {
      set
      {
        // do nothing, RuntimeHook will handle this
      }
    }

    /// <summary>
    /// The component cannot be switched on or off while a measurement is running.
    /// </summary>
    public bool IsActivateAllowedWhileRunning
    {
      get
      {
        return false;
      }
    }

    #endregion

    #region IMeasurementClient Members

    /// <summary>
    /// Copies the current hexadecimal and symbolic display options into the control before the
    /// measurement starts.
    /// </summary>
    void IMeasurementClient.InitMeasurement()
    {
      ((StatisticsMonitorControl)Control).IsHex = Application.Options.HexadecimalNumberDisplay;
      ((StatisticsMonitorControl)Control).IsSym = Application.Options.SymbolicDisplay;

      StatisticsMonitorControl.InitMeasurement();
    }

    void IMeasurementClient.StartMeasurement()
    {
      // The flag is set before the control is told, so the control sees the measurement as
      // running.
      MeasurementRunning = true;

      ((StatisticsMonitorControl)Control).StartMeasurement();
    }

    void IMeasurementClient.StopMeasurement()
    {
      // The flag is cleared before the control is told to stop.
      MeasurementRunning = false;

      ((StatisticsMonitorControl)Control).StopMeasurement();
    }

    void IMeasurementClient.EndMeasurement()
    {
      ((StatisticsMonitorControl)Control).EndMeasurement();
    }

    /// <summary>
    /// Opens the main help page and reports the request as handled.
    /// </summary>
    bool IMeasurementClient.HelpRequested()
    {
      ShowHelpPage();
      return true;
    }

    #endregion

    #region IMeasurementSetupButtonClient Members

    void IMeasurementSetupButtonClient.AdditionalButtonClicked(int buttonIndex)
    {
      // no additional buttons used
    }

    /// <summary>
    /// No extra buttons are offered, so get_AdditionalButton returns an info object with empty
    /// image paths for any index.
    /// </summary>
    UInt16 IMeasurementSetupButtonClient.NumberOfAdditionalButtons
    {
      get { return 0; }
    }

    MeasurementSetupButtonInfo IMeasurementSetupButtonClient.OpenWindowButton
    {
      get { return moMeasurementButtonInfo; }
    }

    MeasurementSetupButtonInfo IMeasurementSetupButtonClient.get_AdditionalButton(int buttonIndex)
    {
      MeasurementSetupButtonInfo buttonInfo = new MeasurementSetupButtonInfo();
      buttonInfo.SelectedImagePath = "";
      buttonInfo.EnabledImagePath = "";
      buttonInfo.DisabledImagePath = "";

      return buttonInfo;
    }

    #endregion

    #region IDeactivatableComponent Members

    /// <summary>
    /// Write-only; the value goes straight to the control, which is created first if needed.
    /// </summary>
    public bool Deactivated
    {
      set
      {
        ((StatisticsMonitorControl)Control).Deactivated = value;
      }
    }

    #endregion

    #region IScreenshotProvider Members

    /// <summary>
    /// Returning true allows the capture without any preparation; PostCaptureControl has nothing to
    /// undo.
    /// </summary>
    bool IScreenshotProvider.PreCaptureControl()
    {
      return true;
    }

    void IScreenshotProvider.PostCaptureControl()
    {

    }
    #endregion

    #region eventhandlers

    /// <summary>
    /// Configuration was opened
    /// </summary>
    /// <param name="sender">Sender of the event</param>
    /// <param name="e">EventArgs</param>
    internal void OnConfigurationOpened(object sender, EventArgs e)
    {
      // The live list must be filled before the persisted flags can be matched to it by ID.
      UpdateStatistics();

      if (moPersistentStatistics != null)
      {
        // Persisted entries whose ID is not in the live list are dropped without error.
        foreach (Statistic statistic in moPersistentStatistics)
        {
          if (this.Statistics.Contains(statistic.ID))
          {
            this.Statistics[statistic.ID].Show = statistic.Show;
            this.Statistics[statistic.ID].Expanded = statistic.Expanded;
          }
        }
      }
      // Cleared so that a later configuration open does not apply the stale flags again.
      moPersistentStatistics = null;

      // Reading Control here also creates the control if it does not exist yet.
      if (!(Control is StatisticsMonitorControl)) return;

      var control = (StatisticsMonitorControl)Control;
      control.UpdateChannelComboBox();
      // A null value makes the lifted comparison false and falls through to the else branch. The
      // bound is count+1: with 2 channels, a saved 3 is kept, while a saved 4 falls back to 2.
      if (mnAFDXChannelToSelect <= AFDXChannelCount + 1 && mnAFDXChannelToSelect.HasValue)
      {
        control.SelectedAFDXChannel = mnAFDXChannelToSelect.Value;
      }
      else
      {
        // Falls back to the highest channel number.
        control.SelectedAFDXChannel = AFDXChannelCount;
      }
      // Cleared so the saved channel is applied only once.
      mnAFDXChannelToSelect = null;
      
      if (moColumnWidths != null)
      {
        control.ColumnWidths = moColumnWidths;
      }
      moColumnWidths = null;

    }

    /// <summary>
    /// When Global options changed 
    /// </summary>
    /// <param name="sender">Sender of the event</param>
    /// <param name="e">EventArgs</param>
    internal void OnGlobalOptionsChanged(object sender, EventArgs e)
    {
      // A re-sort is needed only when the symbolic display setting flips, so the old IsSym value
      // is compared before it is overwritten.
      Boolean needSort = false;

      if (!(Control is StatisticsMonitorControl)) return;

      var control = (StatisticsMonitorControl)Control;

      control.IsHex = Application.Options.HexadecimalNumberDisplay;
      if (control.IsSym != Application.Options.SymbolicDisplay)
      {
        needSort = true;
      }
      control.IsSym = Application.Options.SymbolicDisplay;
      // Channel names and statistic values are refreshed so they use the new display options.
      control.UpdateChannelComboBox();
      control.UpdateStatistics(false);
      if (needSort)
      {
        control.SortGrid();
      }
    }

    /// <summary>
    /// When measurement will be initialized
    /// </summary>
    /// <param name="sender">Sender of the event</param>
    /// <param name="e">EventArgs</param>
    internal void OnGlobalInitMeasurement(object sender, EventArgs e)
    {
      if (!(Control is StatisticsMonitorControl)) return;

      var control = (StatisticsMonitorControl)Control;
      // Empties the control's view when the application announces measurement initialization.
      control.ClearView();
    }

    #endregion

  }
}
