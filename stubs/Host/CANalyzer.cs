// Stand-in for the host measurement application's plug-in API (Vector.CANalyzer namespaces):
// plain declarations with exactly the members the plug-in uses.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Vector.CANoe.SystemVariables;

namespace Vector.CANalyzer
{
    #region Application

    /// <summary>The host application as seen by a plug-in.</summary>
    public interface IApplication
    {
        IStatisticsMonitorHook CreateStatisticsMonitorHook(object component, BusType bus);
        IConfiguration Configuration { get; }
        IOptions Options { get; }
        IMeasurement Measurement { get; }
        IWriteWindow WriteWindow { get; }
        ISystemVariableManagerWritable SystemVariableManagerWritable { get; }
        object GetSystemVariablesManager();
        void ShowHelp(uint id);
        void KeyDown(object sender, KeyEventArgs e);
        void KeyUp(object sender, KeyEventArgs e);
    }

    /// <summary>AFDX-specific services of the host application.</summary>
    public interface IAFDXApplication
    {
        ulong GetAFDXStatisticsSystemVariableHandle();
        void VLNamespaceRemoved(string path);
        void VLSysVarRemoved(string path);
        void VLSysVarAdded(string fullPath);
    }

    /// <summary>The loaded configuration.</summary>
    public interface IConfiguration
    {
        event EventHandler ConfigurationOpened;
        void SetModified();
        ushort GetChannels(BusType bus);
    }

    /// <summary>Global display options.</summary>
    public interface IOptions
    {
        event EventHandler OptionsChanged;
        bool HexadecimalNumberDisplay { get; }
        bool SymbolicDisplay { get; }
    }

    /// <summary>Global measurement events.</summary>
    public interface IMeasurement
    {
        event EventHandler Init;
    }

    /// <summary>The host's write window.</summary>
    public interface IWriteWindow
    {
        void Write(uint source, uint severity, string[] lines);
    }

    /// <summary>Defines and removes system variables.</summary>
    public interface ISystemVariableManagerWritable
    {
        bool DefineVariable(SVDefinitionParameter parameter);
        bool UndefineVariable(string path, ulong handle);
        bool UndefineNamespace(string path, ulong handle);
        ISystemVariable GetSystemVariable(string path);
    }

    /// <summary>Bus systems.</summary>
    public enum BusType
    {
        Any,
        afdx
    }

    #endregion

    #region Statistics hook

    /// <summary>A function block of the measurement setup.</summary>
    public interface IRuntimeHook
    {
        event EventHandler<IRuntimeHook.FunctionBlockActivatedChangedEventArgs> ActivatedChanged;

        /// <summary>Tells whether the function block is now active.</summary>
        public class FunctionBlockActivatedChangedEventArgs : EventArgs
        {
            public FunctionBlockActivatedChangedEventArgs(bool activated)
            {
                Activated = activated;
            }

            public bool Activated { get; }
        }
    }

    /// <summary>Gives the statistics of the bus channels.</summary>
    public interface IStatisticsMonitorHook : IRuntimeHook, IDisposable
    {
        List<IChannelStatistics> GetStatisticsData(uint channel);
        void ResetStatisticValues(uint channel);
    }

    /// <summary>The statistics of one channel.</summary>
    public interface IChannelStatistics
    {
        uint Channel { get; }
        IEnumerable<INetworkStatistic> NetworkStatistics { get; }
    }

    /// <summary>One statistic of a whole channel.</summary>
    public interface INetworkStatistic
    {
        uint Id { get; }
        IStatisticValues Statistics { get; }
        IEnumerable<INodeStatistic> NodeStatistics { get; }
    }

    /// <summary>One statistic of an end system.</summary>
    public interface INodeStatistic
    {
        uint NodeIndex { get; }
        IStatisticValues Statistics { get; }
        IEnumerable<IFrameStatistic> FrameStatistics { get; }
    }

    /// <summary>One statistic of a virtual link.</summary>
    public interface IFrameStatistic
    {
        uint FrameId { get; }
        IStatisticValues Statistics { get; }
    }

    /// <summary>Values of a statistic; NaN means no value.</summary>
    public interface IStatisticValues
    {
        string Text { get; }
        double Current { get; }
        double Min { get; }
        double Max { get; }
        double Average { get; }
        double Deviation { get; }
    }

    /// <summary>The system variable of a statistic.</summary>
    public interface ISVStatisticValues
    {
        string GetSVFullPath();
        void DefineSV();
        void UndefineSV();
    }

    /// <summary>AFDX statistic values.</summary>
    public interface IAFDXStatisticValues : IStatisticValues, ISVStatisticValues
    {
    }

    #endregion

    #region Plug-in component interfaces

    /// <summary>A component with a window.</summary>
    public interface IControlProvider
    {
        Control Control { get; }
    }

    /// <summary>A component with a function block.</summary>
    public interface IRuntimeComponent
    {
        IRuntimeHook RuntimeHook { get; }
        bool Activate { set; }
        bool IsActivateAllowedWhileRunning { get; }
    }

    /// <summary>A component that follows the measurement.</summary>
    public interface IMeasurementClient
    {
        void InitMeasurement();
        void StartMeasurement();
        void StopMeasurement();
        void EndMeasurement();
        bool HelpRequested();
    }

    /// <summary>A component with buttons in the measurement setup.</summary>
    public interface IMeasurementSetupButtonClient
    {
        void AdditionalButtonClicked(int buttonIndex);
        ushort NumberOfAdditionalButtons { get; }
        MeasurementSetupButtonInfo OpenWindowButton { get; }
        MeasurementSetupButtonInfo get_AdditionalButton(int buttonIndex);
    }

    /// <summary>A component the host can deactivate.</summary>
    public interface IDeactivatableComponent
    {
        bool Deactivated { set; }
    }

    /// <summary>A component the host can take screenshots of.</summary>
    public interface IScreenshotProvider
    {
        bool PreCaptureControl();
        void PostCaptureControl();
    }

    /// <summary>Images of a measurement setup button.</summary>
    public class MeasurementSetupButtonInfo
    {
        public string EnabledImagePath { get; set; }
        public string DisabledImagePath { get; set; }
        public string SelectedImagePath { get; set; }
    }

    /// <summary>The lowest host version the component needs.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class RequiredApplicationVersionAttribute : Attribute
    {
        public RequiredApplicationVersionAttribute(int version)
        {
            Version = version;
        }

        public int Version { get; }
    }

    #endregion
}

namespace Vector.CANalyzer.BasicTypes
{
    /// <summary>Placeholder: the plug-in imports this namespace but uses none of its types.</summary>
    public static class BasicTypesPlaceholder
    {
    }
}

namespace Vector.CANalyzer.Serialization
{
    /// <summary>Version of a saved component.</summary>
    [Serializable]
    public class SerializationVersion
    {
        public SerializationVersion(int major, int minor, int build)
        {
            Major = major;
            Minor = minor;
            Build = build;
        }

        public int Major { get; }
        public int Minor { get; }
        public int Build { get; }

        /// <summary>Compares major, minor and build in that order.</summary>
        public bool IsGreaterOrEqualTo(int major, int minor, int build)
        {
            if (Major != major)
            {
                return Major > major;
            }
            if (Minor != minor)
            {
                return Minor > minor;
            }
            return Build >= build;
        }
    }

    /// <summary>The serialization version of a component class.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class VersionableAttribute : Attribute
    {
        public VersionableAttribute(int major, int minor, int build)
        {
            Version = new SerializationVersion(major, minor, build);
        }

        public SerializationVersion Version { get; }
    }
}
