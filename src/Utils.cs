using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections.ObjectModel;

using Divelements.SandGrid;

using Vector.CANalyzer;
using Vector.CANoe.SystemVariables;

using SpecialText = Vector.CANalyzer.AFDX.StatisticsMonitor.SpecialText;

namespace Vector.CANalyzer.AFDX.StatisticsMonitor
{
    /// <summary>
    /// Helpers that build and parse statistic system variable names and map them to units,
    /// statistic types and texts.
    /// </summary>
    internal static class Utils 
    {
        // Calibration System Variables
        internal const String kSysVarSeparator = "::"; // do not change this string
        /// <summary>
        /// Both strings are part of system variable paths; changing them stops existing names from
        /// matching GetAttributeTypeFromSV.
        /// </summary>
        internal const String kSysVarNamespaceStatistic = "_Statistics"; // do not change this string
        internal const String kSysVarKeyWordChannel = "AFDX"; // Set Channel Id
        internal const String kSysVarKeyWordVL_ = "VL_";
        internal const String kSysVarKeyWordES_ = "ES_";
        internal const String kSysVarKeyWordUnderLine = "_";
        internal static readonly ReadOnlyCollection<String> kObsoleteNamespace = new ReadOnlyCollection<String>(
                                                                                    new String[] {@"\fr",@"\Load",@"\byte"
                                                                                                 ,"::fr","::Load","::byte" });
        // Statistic System Variables
        internal const String kUnknown = "<unknown>";
        internal const String kSysVarKeyWordMinBag = "Min";  // statistic MinBag

        // Write Window
        internal const int kWriteWindowCodeAFDX = 56;    //  see SGAMIINFO_AFDX;
        internal const int kWriteWindowCodeError = 29;   //  see SGAMIINFO_ERROR;
        internal const int kWriteWindowCodeWarning = 28; //  see SGAMIINFO_ERROR;

        /// <summary>
        ///  Provide a List of Strings for each TypeEnum defined in StatisticAttribute class
        /// except kAFDXCountStatistics used as internal tag!
        /// </summary>
        /// <returns></returns>
        internal static List<String> GetStatisticTypeAsStringList()
        {
            List<String> statisticList = new List<string>();
            // kAFDXCountStatistics is skipped because Type2Name throws for it; the list follows
            // the declaration order of AttributeType.
            IEnumerable<StatisticAttribute.AttributeType> keys = Enum.GetValues(typeof(StatisticAttribute.AttributeType)).Cast<StatisticAttribute.AttributeType>()
                                                                 .Except((new StatisticAttribute.AttributeType[] { StatisticAttribute.AttributeType.kAFDXCountStatistics }));
            foreach (StatisticAttribute.AttributeType eType in keys)
            {
                statisticList.Add(StatisticAttribute.Type2Name(eType));
            }
            return statisticList;
        }
        /// <summary>
        /// Return the String part in the description attribute statistic name without following braces
        /// </summary>
        /// <param name="stat"></param>
        /// <returns></returns>
        internal static String GetStatisticTypeStringAsSV(String stat)
        {
            // Example: "Throughput Total [byte]" becomes "Throughput Total " after the split, then
            // "ThroughputTotal". A name with no '[' is kept whole; an empty string stays empty.
            String typeAsStr = stat.Split(new char[] { '[' })[0];
            typeAsStr = typeAsStr.Replace('.', ' ');
            typeAsStr = typeAsStr.Replace(" ", "");
            return typeAsStr;
        }
        /// <summary>
        /// get AttributeType out of the system variable name
        /// </summary>
        /// <param name="fullPath"></param>
        /// <returns></returns>
        /// <exception cref="Exception">Thrown when the attribute type specified is not supported</exception>
        internal static StatisticAttribute.AttributeType GetAttributeTypeFromSV(String fullPath)
        {
            // kAFDXCountStatistics is the not-found marker here, because it is excluded from the
            // search below and can never be matched.
            StatisticAttribute.AttributeType attrType = StatisticAttribute.AttributeType.kAFDXCountStatistics;
            IEnumerable<StatisticAttribute.AttributeType> keys = Enum.GetValues(typeof(StatisticAttribute.AttributeType)).Cast<StatisticAttribute.AttributeType>()
                                                                 .Except((new StatisticAttribute.AttributeType[] { StatisticAttribute.AttributeType.kAFDXCountStatistics }));
            foreach (StatisticAttribute.AttributeType eType in keys)
            {
                // The match is a substring test on "::" plus the display name with its unit
                // suffix, dots and spaces removed, so "Min. BAG [ms]" is searched as "::MinBAG".
                // The first enum value whose key occurs anywhere in the path wins, so a name that
                // is a prefix of another (Total versus ThroughputTotal is safe only because of the
                // "::") would be taken by enum order.
                if (fullPath.Contains(kSysVarSeparator + GetStatisticTypeStringAsSV(StatisticAttribute.Type2Name(eType))))
                {
                    attrType = eType;
                    break;
                }
            }
            if (attrType == StatisticAttribute.AttributeType.kAFDXCountStatistics)
            {
                throw new Exception("GetAttributeTypeFromSV: attribute type not found for '" + fullPath + "'");
            }
            return attrType;
        }

        /// <summary>
        /// Fetch a requested error text string from SpecialText in current language
        /// </summary>
        /// <param name="keyWord"></param>
        /// <returns></returns>
        internal static String GetSpecialText(String keyWord)
        {

            // Unlike the SpecialText properties, this lookup passes no culture, so a value set in
            // SpecialText.Culture is not applied and the current UI culture is used; an unknown
            // key gives null.
            return SpecialText.ResourceManager.GetString(keyWord);
        }

        /// <summary>
        /// Get a statistic type of a related grid element 
        /// <remarks>only for grid element of statistical values</remarks>
        /// </summary>
        /// <param name="elt"></param>
        /// <returns></returns>
        internal static StatisticAttribute.AttributeType GetGridElementAttributeType(GridElement elt)
        {
            
                GridRow row = (GridRow)elt;
                GridCellCollection gridCells = row.Cells;
                // The type cell of a statistic row must hold a boxed AttributeType; any other row
                // or value type throws InvalidCastException.
                return (StatisticAttribute.AttributeType)gridCells[(int)StatisticsMonitorControl.gridColumn.kColType].GetValue();
        }
        /// <summary>
        /// Check if the Bus System Variable contains a deprecated component:  
        /// e.g. Statistics::Bus\Load\peak_rate::current
        /// </summary>
        /// <param name="sysVar"></param>
        /// <returns>true if the system variable contains a deprecate component</returns>
        internal static bool IsObsolete(string sysVar)
        {
            // Plain substring test against both the backslash and the "::" forms, so any
            // occurrence of "fr", "Load" or "byte" after such a separator marks the name as
            // obsolete.
            return kObsoleteNamespace.Any(w => sysVar.Contains(w));
        }

        /// <summary>
        /// provide the physical unit of the VL statistic encoded within the System Variable
        /// </summary>
        /// <param name="fullpath"></param>
        /// <returns></returns>
        internal static String GetVLStatisticUnit(String fullpath)
        {
            // Throws when no statistic name is found in the path, so "?" is returned only for a
            // type that is found but not listed here.
            switch (GetAttributeTypeFromSV(fullpath))
            {
                case StatisticAttribute.AttributeType.KAFDXVLInvalidFrames:
                case StatisticAttribute.AttributeType.KAFDXVLFaultyFrames:
                case StatisticAttribute.AttributeType.KAFDXVLIntegrityErrors:
                case StatisticAttribute.AttributeType.kAFDXVLRedundancyErrors:
                case StatisticAttribute.AttributeType.KAFDXVLRedundantFrames:
                case StatisticAttribute.AttributeType.KAFDXVLTotal:
                    return "fr";
                case StatisticAttribute.AttributeType.KAFDXVLRate:
                    return "fr/s";
                case StatisticAttribute.AttributeType.KAFDXVLThroughputTotal:
                    return "byte";
                case StatisticAttribute.AttributeType.KAFDXVLThroughputRate:
                    return "byte/s";
                case StatisticAttribute.AttributeType.kAFDXVLMinBag:
                    return "ms";
                default:
                    return "?";
            }
            
        }

    } // End class Utils 
} // End namespace Vector.CANalyzer.AFDX.StatisticsMonitor
