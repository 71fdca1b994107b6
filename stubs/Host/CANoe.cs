// Stand-in for the host measurement application's simulation and system variable API
// (Vector.CANoe namespaces): plain declarations with exactly the members the plug-in uses.
using System;
using System.Collections.Generic;
using Vector.CANalyzer;

namespace Vector.CANoe
{
    /// <summary>The host variant with a simulation setup.</summary>
    public interface IApplication : Vector.CANalyzer.IApplication
    {
        Vector.CANoe.Simulation.ISetup SimulationSetup { get; }
        IChannelNameObserver ChannelNameObserver { get; }
    }

    /// <summary>Reports changed channel names.</summary>
    public interface IChannelNameObserver
    {
        event Action ChannelNameChanged;
    }
}

namespace Vector.CANoe.Simulation
{
    /// <summary>The simulation setup.</summary>
    public interface ISetup
    {
        /// <summary>The bus of a channel, or null.</summary>
        IBus GetBus(BusType bus, ushort channel);
    }

    /// <summary>A bus of the simulation setup.</summary>
    public interface IBus
    {
        string Name { get; }
    }
}

namespace Vector.CANoe.SystemVariables
{
    /// <summary>Data types of system variables.</summary>
    public enum SVDataType
    {
        SVDataTypeInteger = 0,
        SVDataTypeDouble = 1,
        D_DOUBLE = SVDataTypeDouble
    }

    /// <summary>Where a variable is local to.</summary>
    public enum AnlyzLocalType
    {
        Network
    }

    /// <summary>Everything needed to define one system variable.</summary>
    public class SVDefinitionParameter
    {
        public SVDefinitionParameter(string fullPath, AnlyzLocalType localType, bool readOnly, ulong handle, double min, double max, double? initialValue)
        {
            FullPath = fullPath;
            LocalType = localType;
            ReadOnly = readOnly;
            Handle = handle;
            DataType = SVDataType.SVDataTypeDouble;
            Min = min;
            Max = max;
            InitialValue = initialValue;
        }

        public SVDefinitionParameter(string fullPath, AnlyzLocalType localType, bool readOnly, ulong handle, int min, int max, int? initialValue)
            : this(fullPath, localType, readOnly, handle, (double)min, max, initialValue)
        {
            DataType = SVDataType.SVDataTypeInteger;
        }

        public string FullPath { get; }
        public AnlyzLocalType LocalType { get; }
        public bool ReadOnly { get; }
        public ulong Handle { get; }
        public SVDataType DataType { get; }
        public double Min { get; }
        public double Max { get; }
        public double? InitialValue { get; }
        public string Comment { get; set; }
        public string Unit { get; set; }
    }

    /// <summary>Gives the defined system variables.</summary>
    public interface ISystemVariablesManager
    {
        ISystemVariables GetSystemVariables();
    }

    /// <summary>The tree of the defined system variables.</summary>
    public interface ISystemVariables
    {
        INamespace RootNamespace { get; }
    }

    /// <summary>A namespace of system variables.</summary>
    public interface INamespace
    {
        string Name { get; }
        IEnumerable<INamespace> Subnamespaces { get; }
        IEnumerable<ISystemVariable> Variables { get; }
    }

    /// <summary>A system variable.</summary>
    public interface ISystemVariable
    {
        string Name { get; }
    }
}
