// Stand-in for the host measurement application itself (its application object, options,
// measurement, write window, simulation setup and channel names): a plain replacement that lets
// the plug-in run. Everything comes from one input file (format: see HostInput).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using NAFDX.AFDXDataModel.NET;
using Vector.CANalyzer;
using Vector.CANoe;
using Vector.CANoe.Simulation;

namespace HostStandIn
{
    /// <summary>
    /// The host application: configuration, options, measurement, write window, help, system
    /// variables, statistics hooks and the simulation setup with the channels' bus names.
    /// </summary>
    public class StandInApplication : Vector.CANoe.IApplication, IAFDXApplication
    {
        /// <summary>The handle of the AFDX statistics system variables.</summary>
        public const ulong AFDXStatisticsHandle = 0xAFD0;

        private readonly HostInput moInput;
        private readonly List<StandInChannelStatistics> moChannels;

        private StandInApplication(string inputPath, HostInput input)
        {
            InputPath = inputPath;
            moInput = input;
            Configuration = new StandInConfiguration(this, input.ChannelCount);
            SimulationSetup = new StandInSetup(input.BusNames);
            moChannels = Enumerable.Range(1, input.ChannelCount).Select(c => StandInChannelStatistics.Build(input, (ushort)c)).ToList();
            FillStatistics();
        }

        /// <summary>Reads the input file, fills the AFDX data model and gives the application.</summary>
        public static StandInApplication Load(string inputPath)
        {
            HostInput input = HostInput.Parse(inputPath);
            CSystem system = CSystemFactory.Instance.ActualSystem;
            system.Equipments.Clear();
            system.VirtualLinks.Clear();
            foreach (InputEndSystem es in input.EndSystems)
            {
                CEquipment equipment = new CEquipment();
                equipment.Applications.Add(es.Name + "_App", new CApplication { SourceIPAddress = es.IPAddress });
                system.Equipments[es.Name] = equipment;
            }
            foreach (KeyValuePair<uint, string> vl in input.VirtualLinks)
            {
                system.VirtualLinks[vl.Key] = new CVirtualLink { Name = vl.Value };
            }
            return new StandInApplication(inputPath, input);
        }

        #region Properties

        public string InputPath { get; }
        public StandInConfiguration Configuration { get; }
        public StandInOptions Options { get; } = new StandInOptions();
        public StandInMeasurement Measurement { get; } = new StandInMeasurement();
        public StandInWriteWindow WriteWindow { get; } = new StandInWriteWindow();
        public SystemVariableStore SystemVariableManagerWritable { get; } = new SystemVariableStore();
        public StandInSetup SimulationSetup { get; }
        public StandInChannelNameObserver ChannelNameObserver { get; } = new StandInChannelNameObserver();

        /// <summary>The statistics of all channels, shared by all hooks.</summary>
        public IReadOnlyList<StandInChannelStatistics> Channels => moChannels;

        /// <summary>The help pages asked for.</summary>
        public List<uint> HelpPages { get; } = new List<uint>();

        #endregion

        #region Host actions

        /// <summary>
        /// Sets all statistic values from the input file: the data a running measurement delivers
        /// (again after a reset, e.g. the one of the global measurement Init).
        /// </summary>
        public void FillStatistics()
        {
            moChannels.ForEach(c => c.Fill(moInput));
        }

        /// <summary>Reads the bus names from the input file again and raises ChannelNameChanged.</summary>
        public void ReloadChannelNames()
        {
            SimulationSetup.BusNames = HostInput.Parse(InputPath).BusNames;
            ChannelNameObserver.RaiseChannelNameChanged();
        }

        #endregion

        #region IApplication

        public IStatisticsMonitorHook CreateStatisticsMonitorHook(object component, BusType bus)
        {
            return new StandInStatisticsHook(moChannels);
        }

        public object GetSystemVariablesManager()
        {
            return SystemVariableManagerWritable;
        }

        public void ShowHelp(uint id)
        {
            Console.WriteLine("Help page " + id);
            HelpPages.Add(id);
        }

        public void KeyDown(object sender, KeyEventArgs e)
        {
            Console.WriteLine("KeyDown " + e.KeyData);
        }

        public void KeyUp(object sender, KeyEventArgs e)
        {
            Console.WriteLine("KeyUp " + e.KeyData);
        }

        IConfiguration Vector.CANalyzer.IApplication.Configuration => Configuration;
        IOptions Vector.CANalyzer.IApplication.Options => Options;
        IMeasurement Vector.CANalyzer.IApplication.Measurement => Measurement;
        IWriteWindow Vector.CANalyzer.IApplication.WriteWindow => WriteWindow;
        ISystemVariableManagerWritable Vector.CANalyzer.IApplication.SystemVariableManagerWritable => SystemVariableManagerWritable;
        ISetup Vector.CANoe.IApplication.SimulationSetup => SimulationSetup;
        IChannelNameObserver Vector.CANoe.IApplication.ChannelNameObserver => ChannelNameObserver;

        #endregion

        #region IAFDXApplication

        public ulong GetAFDXStatisticsSystemVariableHandle()
        {
            return AFDXStatisticsHandle;
        }

        public void VLNamespaceRemoved(string path)
        {
            Console.WriteLine("Namespace removed: " + path);
        }

        public void VLSysVarRemoved(string path)
        {
            Console.WriteLine("Variable removed: " + path);
        }

        public void VLSysVarAdded(string fullPath)
        {
            Console.WriteLine("Variable added: " + fullPath);
        }

        #endregion
    }

    /// <summary>The global options; the host sets them and calls RaiseOptionsChanged.</summary>
    public class StandInOptions : IOptions
    {
        public event EventHandler OptionsChanged;

        public bool HexadecimalNumberDisplay { get; set; }
        public bool SymbolicDisplay { get; set; }

        public void RaiseOptionsChanged()
        {
            OptionsChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>The global measurement events.</summary>
    public class StandInMeasurement : IMeasurement
    {
        public event EventHandler Init;

        public void RaiseInit()
        {
            Init?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>The write window: prints its lines and keeps them.</summary>
    public class StandInWriteWindow : IWriteWindow
    {
        public List<string> Lines { get; } = new List<string>();

        public void Write(uint source, uint severity, string[] lines)
        {
            foreach (string line in lines)
            {
                Console.WriteLine("Write window: " + line);
                Lines.Add(line);
            }
        }
    }

    /// <summary>Reports changed channel names.</summary>
    public class StandInChannelNameObserver : IChannelNameObserver
    {
        public event Action ChannelNameChanged;

        public void RaiseChannelNameChanged()
        {
            ChannelNameChanged?.Invoke();
        }
    }

    /// <summary>The simulation setup: one bus per AFDX channel that the input names.</summary>
    public class StandInSetup : ISetup
    {
        public StandInSetup(Dictionary<ushort, string> busNames)
        {
            BusNames = busNames;
        }

        /// <summary>Bus names by channel.</summary>
        public Dictionary<ushort, string> BusNames { get; set; }

        public IBus GetBus(BusType bus, ushort channel)
        {
            string name;
            return bus == BusType.afdx && BusNames.TryGetValue(channel, out name) ? new StandInBus(name) : null;
        }
    }

    /// <summary>A bus of the simulation setup.</summary>
    public class StandInBus : IBus
    {
        public StandInBus(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
