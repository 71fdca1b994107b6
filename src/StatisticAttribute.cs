/*
 * Describes one AFDX statistic column by its AttributeType and maps that type to a display name, a
 * formatting style, a system-variable data type and the text shown in a grid cell. Instances hold
 * only per-column view state (Show, Expanded, Position), while Name and Category are computed from
 * the type on each read. Frame and byte totals map to integers, and Min. BAG and the two rates map
 * to doubles. kAFDXCountStatistics is an internal tag with no name, so Type2Name and
 * Type2SVDataType throw for it.
 */
using System;

using Vector.CANalyzer;
using System.Globalization;
using Vector.CANoe.SystemVariables;
using System.Drawing;

namespace Vector.CANalyzer.AFDX.StatisticsMonitor
{
    public class StatisticAttribute 
    {
        #region Declarations
        /// <summary>
        /// Except kAFDXCountStatistics, each member has a display name, style and system-variable
        /// type, and Utils enumerates all the other members to build its name list and to match
        /// variable paths.
        /// </summary>
        public enum AttributeType
        {   
            KAFDXVLInvalidFrames, KAFDXVLFaultyFrames, KAFDXVLIntegrityErrors, kAFDXVLRedundancyErrors, KAFDXVLRedundantFrames, KAFDXVLTotal, KAFDXVLThroughputTotal,
            kAFDXVLMinBag, KAFDXVLRate, KAFDXVLThroughputRate,
            kAFDXCountStatistics // statistic used internally
        }

        public enum AttributeCategory
        {
            kNetwork,
            kNode,
            kUnknown
        }

        public enum AttributeStyle
        {
            kDefault,
            kInteger,
            kDualCounter,
            kText,
            kUInteger16,
            kFloat,
            kUnknown
        }
        internal enum CounterType
        {
            kCurrent,
            kMin,
            kMax,
            kAvg,
            kUnknown
        }

        #endregion

        #region Class variables
        String moText;
        Boolean mShow;
        Boolean mExpanded;
        UInt16 mPosition;
        /// <summary>
        /// Backs Type; Name, Category and the static lookups all depend on this value.
        /// </summary>
        AttributeType mAttributeType;
        /// <summary>
        /// With useUserOverride set to false, local user settings cannot change the format, and the
        /// F formats used with it add no group separators, so 1234.6 with F0 gives "1235".
        /// </summary>
        private static NumberFormatInfo mNfi = new CultureInfo("en-US", false).NumberFormat; // US Format guarantees a string with "." as separator */
        #endregion

        #region Properties
        /// <summary>
        /// Only stores the text; Type keeps its default, the first enum member
        /// KAFDXVLInvalidFrames, and Position stays 0, unlike in the parameterless constructor.
        /// </summary>
        public StatisticAttribute(String oText) {
            moText = oText;
        }

        public Boolean Show {
            get {
                return mShow;
            }
            set {
                mShow = value;
            }
        }

        public Boolean Expanded {
            get {
                return mExpanded;
            }
            set {
                mExpanded = value;
            }
        }

        public UInt16 Position {
            get {
                return mPosition;
            }
            set {
                mPosition = value ;
            }
        }
        /// <summary>
        /// Computed from Type on each read, so it throws for kAFDXCountStatistics, the type set by
        /// the parameterless constructor.
        /// </summary>
        public String Name {
            get {
                return StatisticAttribute.Type2Name(mAttributeType); ;
            }
        }

        public AttributeCategory Category {
            get {
                return StatisticAttribute.Type2Category(mAttributeType);
            }
        }

        internal AttributeType Type {
            get
            {
                return mAttributeType;
            }
            set
            {
                mAttributeType = value;
            }
        }

        #endregion Properties

        #region Constructors

 
        /// <summary>
        /// Defaults to the internal kAFDXCountStatistics type, hidden and collapsed, with Position
        /// at UInt16.MaxValue (65535), the largest value the field can hold.
        /// </summary>
        public StatisticAttribute() {
            Show = false;
            Expanded = false;
            Position = UInt16.MaxValue;
            Type = AttributeType.kAFDXCountStatistics;
        }
        public StatisticAttribute(AttributeType type, Boolean show, Boolean expanded, UInt16 position) {
            this.Type = type;
            this.Show = show;
            this.Expanded = expanded;
            this.Position = position;
        }
        #endregion
           
        /// <summary>
        /// Mapping between statistic value type and the to display formatting style
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        internal static AttributeStyle Type2Style(AttributeType type) {
            // kAFDXCountStatistics and any unlisted value keep kDefault.
            AttributeStyle style = AttributeStyle.kDefault ; // default
            switch (type) {
                case AttributeType.KAFDXVLInvalidFrames:
                case AttributeType.KAFDXVLFaultyFrames:
                case AttributeType.KAFDXVLIntegrityErrors: 
                case AttributeType.kAFDXVLRedundancyErrors:
                case AttributeType.KAFDXVLRedundantFrames:
                case AttributeType.KAFDXVLTotal:
                case AttributeType.KAFDXVLThroughputTotal:
                     style = AttributeStyle.kUInteger16;
                     break;
                case AttributeType.kAFDXVLMinBag :
                case AttributeType.KAFDXVLRate:
                case AttributeType.KAFDXVLThroughputRate:
                     style = AttributeStyle.kFloat;
                     break;
            }

            return style;
        }


        /// <summary>
        /// Ignores type and rounds to a whole number, e.g. 7.6 gives "8".
        /// </summary>
        internal static string RoundValueType(AttributeType type, double value)
        {
            return value.ToString("F0", mNfi); 
        }

        /// <summary>
        /// Returns the system window text color whatever the type or value.
        /// </summary>
        internal static Color ValueType2Color(AttributeType type, double value)
        {
            return SystemColors.WindowText; 
        }

        /// <summary>
        /// Each name ends with its unit in brackets. Utils cuts at the bracket, turns dots into
        /// spaces and removes the spaces to build name segments, e.g. "Min. BAG [ms]" becomes
        /// "MinBAG", so changing a name here changes which system variables are matched.
        /// </summary>
        internal static string Type2Name(AttributeType type)
        {
            switch (type)
            {
                case AttributeType.KAFDXVLFaultyFrames : 
                    return "Faulty Frames [fr]";
                case AttributeType.KAFDXVLIntegrityErrors :
                    return "Integrity Errors [fr]";
                case AttributeType.KAFDXVLInvalidFrames:
                    return "Invalid Frames [fr]";
                case AttributeType.kAFDXVLMinBag: 
                    return "Min. BAG [ms]";
                case AttributeType.KAFDXVLRate:
                    return "Rate [fr/s]";
                case AttributeType.KAFDXVLRedundantFrames :
                    return "Redundant Frames [fr]";
                case AttributeType.KAFDXVLThroughputRate:
                    return "Throughput Rate [byte/s]";
                case AttributeType.KAFDXVLThroughputTotal:
                    return "Throughput Total [byte]";
                case AttributeType.KAFDXVLTotal:
                    return "Total [fr]" ;
                case AttributeType.kAFDXVLRedundancyErrors:
                    return "Redundancy Errors [fr]" ;
                default:
                    throw new Exception(String.Format(@"Type2Name: attribute type specified '{0}' not supported ", type));                     
            }
        }

        /// <summary>
        /// Counts and byte totals become integer system variables, while Min. BAG and the rates
        /// become doubles; this is the same split as the kUInteger16 and kFloat groups in
        /// Type2Style.
        /// </summary>
        internal static SVDataType Type2SVDataType(AttributeType type)
        {
            switch (type)
            {
                case AttributeType.KAFDXVLInvalidFrames:
                case AttributeType.KAFDXVLFaultyFrames:
                case AttributeType.KAFDXVLIntegrityErrors: 
                case AttributeType.kAFDXVLRedundancyErrors:
                case AttributeType.KAFDXVLRedundantFrames:
                case AttributeType.KAFDXVLTotal: 
                case AttributeType.KAFDXVLThroughputTotal:
                    return SVDataType.SVDataTypeInteger;
                case AttributeType.kAFDXVLMinBag:
                case AttributeType.KAFDXVLRate:
                case AttributeType.KAFDXVLThroughputRate:
                    return SVDataType.SVDataTypeDouble;
                default:
                    throw new Exception(String.Format(@"Type2SVDataType: attribute type specified '{0}' not supported ", type));  
            }

        }

        /// <summary>
        /// Returns kUnknown for every type, so Category never yields kNetwork or kNode.
        /// </summary>
        internal static AttributeCategory Type2Category(AttributeType type) {
            return AttributeCategory.kUnknown;
        }

        /// <summary>
        /// provide the value for selected counter (current, avg, min, max) as double value
        /// </summary>
        /// <param name="stat">Vector.CANalyzer.IStatisticValues</param>
        /// <param name="counterType">type of counter (current, avg, min,...)</param>
        /// <returns>double value </returns>
        internal static double GetStatisticCounterValue(IStatisticValues stat, CounterType counterType)
        {
            // kUnknown and any other unlisted counter fall through to 0.
            switch (counterType) {
                case CounterType.kCurrent:
                    return stat.Current;
                case CounterType.kAvg:
                    return stat.Average;
                case CounterType.kMax:
                    return stat.Max;
                case CounterType.kMin:
                    return stat.Min;
                default :
                    break;
            }
            return 0;
        }

        /// <summary>
        /// helper function that provides the string to be displayed in GridElement
        /// </summary>
        /// <param name="stat"></param>
        /// <param name="counterType"></param>
        /// <param name="statType"></param>
        /// <returns></returns>
        internal static String Value2Text(IStatisticValues stat, CounterType counterType, AttributeType statType)
        {
            // Worked cases: a Rate whose current value is 12.34 gives "12.3"; a Total whose
            // current value is 42 gives "42"; the same Total asked for kMax gives "n/a"; a
            // negative value gives "-".
            String voidElement = "-";
            String unAvailableElement = "n/a";
            double dblVal = GetStatisticCounterValue(stat, counterType);
            String strVal = voidElement;
            switch (statType)
            {
                case AttributeType.KAFDXVLRate:
                case AttributeType.KAFDXVLThroughputRate:
                    // Rates are shown for every counter kind, and a negative value shows as the
                    // dash.
                    strVal = (dblVal >= 0) ? dblVal.ToString("F1", mNfi) :  voidElement; // 1 Stelle nach dem Komma
                    break;
                case AttributeType.KAFDXVLInvalidFrames:
                case AttributeType.KAFDXVLFaultyFrames:
                case AttributeType.KAFDXVLIntegrityErrors:
                case AttributeType.kAFDXVLRedundancyErrors:
                case AttributeType.KAFDXVLRedundantFrames:
                case AttributeType.KAFDXVLTotal:
                case AttributeType.KAFDXVLThroughputTotal:
                case AttributeType.kAFDXVLMinBag:
                    // Counts and Min. BAG are shown only for the current counter, while min, max
                    // and average give "n/a" whatever value was read.
                    switch (counterType) {
                        case StatisticAttribute.CounterType.kCurrent:
                            strVal = (dblVal >= 0) ? dblVal.ToString("F0", mNfi) : voidElement;
                            break;
                        default:
                            strVal =  unAvailableElement;
                            break;
                    }
                    break;
                // kAFDXCountStatistics keeps the dash.
                default:
                    break;
            }
            return strVal;
        }

    }
}
