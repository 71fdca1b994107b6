namespace Vector.CANalyzer.AFDX.StatisticsMonitor
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class StatMonResources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal StatMonResources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Vector.CANalyzer.AFDX.StatisticsMonitor.StatMonResources", typeof(StatMonResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static global::System.Drawing.Bitmap IconCollapse
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("IconCollapse", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap IconColumn
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("IconColumn", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap IconConfiguration
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("IconConfiguration", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap IconEndSystem
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("IconEndSystem", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap IconExpand
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("IconExpand", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap IconFreeze
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("IconFreeze", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap IconMenu
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("IconMenu", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap IconNode
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("IconNode", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap IconPlus
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("IconPlus", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap IconReset
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("IconReset", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap StatisticsManagerSystemVariable
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("StatisticsManagerSystemVariable", resourceCulture); }
        }

        internal static string STR_BUS_TYPE
        {
            get { return ResourceManager.GetString("STR_BUS_TYPE", resourceCulture); }
        }

        internal static string STR_CANALYZER
        {
            get { return ResourceManager.GetString("STR_CANALYZER", resourceCulture); }
        }

        internal static string STR_CANOE
        {
            get { return ResourceManager.GetString("STR_CANOE", resourceCulture); }
        }

        internal static string STR_Configuration
        {
            get { return ResourceManager.GetString("STR_Configuration", resourceCulture); }
        }

        internal static string STR_INVALID_FlexRay_CHANNEL
        {
            get { return ResourceManager.GetString("STR_INVALID_FlexRay_CHANNEL", resourceCulture); }
        }

        internal static string STR_INVALID_INPUT
        {
            get { return ResourceManager.GetString("STR_INVALID_INPUT", resourceCulture); }
        }

        internal static string STR_INVALID_TIMER
        {
            get { return ResourceManager.GetString("STR_INVALID_TIMER", resourceCulture); }
        }

        internal static string STR_NO_FlexRay_CHANNEL
        {
            get { return ResourceManager.GetString("STR_NO_FlexRay_CHANNEL", resourceCulture); }
        }

        internal static string STR_NO_NETWORKNAME_CANALYZER
        {
            get { return ResourceManager.GetString("STR_NO_NETWORKNAME_CANALYZER", resourceCulture); }
        }

        internal static string STR_NO_NETWORKNAME_CANOE
        {
            get { return ResourceManager.GetString("STR_NO_NETWORKNAME_CANOE", resourceCulture); }
        }

        internal static string STR_SEE_ERROR_SYMBOL
        {
            get { return ResourceManager.GetString("STR_SEE_ERROR_SYMBOL", resourceCulture); }
        }

        internal static string STR_STAT_BUSLOAD_DYNAMIC
        {
            get { return ResourceManager.GetString("STR_STAT_BUSLOAD_DYNAMIC", resourceCulture); }
        }

        internal static string STR_STAT_BUSLOAD_STATIC
        {
            get { return ResourceManager.GetString("STR_STAT_BUSLOAD_STATIC", resourceCulture); }
        }

        internal static string STR_STAT_BUSLOAD_STATIC_NF
        {
            get { return ResourceManager.GetString("STR_STAT_BUSLOAD_STATIC_NF", resourceCulture); }
        }

        internal static string STR_STAT_BVIOLATIONS
        {
            get { return ResourceManager.GetString("STR_STAT_BVIOLATIONS", resourceCulture); }
        }

        internal static string STR_STAT_BVIOLATIONS_TOTAL
        {
            get { return ResourceManager.GetString("STR_STAT_BVIOLATIONS_TOTAL", resourceCulture); }
        }

        internal static string STR_STAT_CONTENTERRORS
        {
            get { return ResourceManager.GetString("STR_STAT_CONTENTERRORS", resourceCulture); }
        }

        internal static string STR_STAT_CONTENTERRORS_TOTAL
        {
            get { return ResourceManager.GetString("STR_STAT_CONTENTERRORS_TOTAL", resourceCulture); }
        }

        internal static string STR_STAT_FRAMEERRORS
        {
            get { return ResourceManager.GetString("STR_STAT_FRAMEERRORS", resourceCulture); }
        }

        internal static string STR_STAT_FRAMEERRORS_TOTAL
        {
            get { return ResourceManager.GetString("STR_STAT_FRAMEERRORS_TOTAL", resourceCulture); }
        }

        internal static string STR_STAT_FRAMES
        {
            get { return ResourceManager.GetString("STR_STAT_FRAMES", resourceCulture); }
        }

        internal static string STR_STAT_FRAMES_TOTAL
        {
            get { return ResourceManager.GetString("STR_STAT_FRAMES_TOTAL", resourceCulture); }
        }

        internal static string STR_STAT_KEYSLOT
        {
            get { return ResourceManager.GetString("STR_STAT_KEYSLOT", resourceCulture); }
        }

        internal static string STR_STAT_NOT_APPLICABLE
        {
            get { return ResourceManager.GetString("STR_STAT_NOT_APPLICABLE", resourceCulture); }
        }

        internal static string STR_STAT_NULLFRAMES
        {
            get { return ResourceManager.GetString("STR_STAT_NULLFRAMES", resourceCulture); }
        }

        internal static string STR_STAT_NULLFRAMES_TOTAL
        {
            get { return ResourceManager.GetString("STR_STAT_NULLFRAMES_TOTAL", resourceCulture); }
        }

        internal static string STR_STAT_OFF_CORR
        {
            get { return ResourceManager.GetString("STR_STAT_OFF_CORR", resourceCulture); }
        }

        internal static string STR_STAT_PDUS
        {
            get { return ResourceManager.GetString("STR_STAT_PDUS", resourceCulture); }
        }

        internal static string STR_STAT_PDUS_TOTAL
        {
            get { return ResourceManager.GetString("STR_STAT_PDUS_TOTAL", resourceCulture); }
        }

        internal static string STR_STAT_POC_STATE
        {
            get { return ResourceManager.GetString("STR_STAT_POC_STATE", resourceCulture); }
        }

        internal static string STR_STAT_RATE_CORR
        {
            get { return ResourceManager.GetString("STR_STAT_RATE_CORR", resourceCulture); }
        }

        internal static string STR_STAT_SYNTAXERRORS
        {
            get { return ResourceManager.GetString("STR_STAT_SYNTAXERRORS", resourceCulture); }
        }

        internal static string STR_STAT_SYNTAXERRORS_TOTAL
        {
            get { return ResourceManager.GetString("STR_STAT_SYNTAXERRORS_TOTAL", resourceCulture); }
        }

        internal static string STR_WINDOW_TITLE
        {
            get { return ResourceManager.GetString("STR_WINDOW_TITLE", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap SystemVariableOverlayHighlight
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("SystemVariableOverlayHighlight", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap VirtualLink
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("VirtualLink", resourceCulture); }
        }
    }
}
