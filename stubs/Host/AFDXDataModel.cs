// Stand-in for the host measurement application's AFDX data model: a plain replacement that lets
// the plug-in run. StandInApplication.Load fills it from the input file.
using System.Collections.Generic;

namespace NAFDX.AFDXDataModel.NET
{
    /// <summary>Gives the AFDX system of the loaded configuration.</summary>
    public class CSystemFactory
    {
        public static CSystemFactory Instance { get; } = new CSystemFactory();

        public CSystem ActualSystem { get; } = new CSystem();
    }

    /// <summary>An AFDX system: end systems and virtual links.</summary>
    public class CSystem
    {
        /// <summary>End systems by name.</summary>
        public Dictionary<string, CEquipment> Equipments { get; } = new Dictionary<string, CEquipment>();

        /// <summary>Virtual links by id.</summary>
        public Dictionary<uint, CVirtualLink> VirtualLinks { get; } = new Dictionary<uint, CVirtualLink>();
    }

    /// <summary>An end system.</summary>
    public class CEquipment
    {
        /// <summary>Applications by name.</summary>
        public Dictionary<string, CApplication> Applications { get; } = new Dictionary<string, CApplication>();
    }

    /// <summary>An application of an end system.</summary>
    public class CApplication
    {
        public uint SourceIPAddress { get; set; }
    }

    /// <summary>A virtual link.</summary>
    public class CVirtualLink
    {
        public string Name { get; set; }
    }
}
