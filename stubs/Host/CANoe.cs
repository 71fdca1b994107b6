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
        SVDataTypeDouble = 1
    }

    /// <summary>Where a variable is local to.</summary>
    public enum AnlyzLocalType
    {
        Network
    }

    /// <summary>Everything needed to define one system variable.</summary>
    public class SVDefinitionParameter
    {
        /// <remarks>The store keeps only the path; nothing here reads the other settings.</remarks>
        public SVDefinitionParameter(string fullPath, AnlyzLocalType localType, bool readOnly, ulong handle, double min, double max, double? initialValue)
        {
            FullPath = fullPath;
        }

        public SVDefinitionParameter(string fullPath, AnlyzLocalType localType, bool readOnly, ulong handle, int min, int max, int? initialValue)
        {
            FullPath = fullPath;
        }

        public string FullPath { get; }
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
