using System;
using System.IO;
using HostStandIn;
using Vector.CANalyzer.AFDX.StatisticsMonitor;
using Xunit;
using AttributeType = Vector.CANalyzer.AFDX.StatisticsMonitor.StatisticAttribute.AttributeType;
using Clipboard = System.Windows.Forms.Clipboard;
using CounterType = Vector.CANalyzer.AFDX.StatisticsMonitor.StatisticAttribute.CounterType;

namespace AFDXStatisticsMonitor.Tests
{
    public class RuleTests
    {
        /// <summary>
        /// kVL10 and kVL11 share the AFDX1::ES_1_2 prefix, while kCh2 lies under AFDX2, so removing
        /// that prefix must take the first two and keep kCh2.
        /// </summary>
        private const string kVL10 = "_Statistics::AFDX1::ES_1_2::VL_10::Total";
        private const string kVL11 = "_Statistics::AFDX1::ES_1_2::VL_11::Rate";
        private const string kCh2 = "_Statistics::AFDX2::ES_1_2::VL_10::MinBAG";

        /// <summary>The stand-in application loaded from the fixture's input.</summary>
        private static StandInApplication LoadApp()
        {
            // A GUID in the name gives every call its own file, so no two calls share one.
            string path = Path.Combine(Path.GetTempPath(), "afdx-rule-" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(path, HostSession.Input);
            try
            {
                return StandInApplication.Load(path);
            }
            finally
            {
                // This runs whether Load returns or throws, so the temporary file never outlives
                // the call.
                File.Delete(path);
            }
        }

        /// <summary>
        /// Each row pairs a path with the attribute type and unit expected from its last segment.
        /// Paths that end at channel or end-system level are parsed as well as VL paths.
        /// </summary>
        [Theory]
        [InlineData("_Statistics::AFDX1::ES_1_2::VL_10::Total", AttributeType.KAFDXVLTotal, "fr")]
        [InlineData("_Statistics::AFDX1::ThroughputTotal", AttributeType.KAFDXVLThroughputTotal, "byte")]
        [InlineData("_Statistics::AFDX2::ES_1_2::Rate", AttributeType.KAFDXVLRate, "fr/s")]
        [InlineData("_Statistics::AFDX1::ES_1_2::VL_10::ThroughputRate", AttributeType.KAFDXVLThroughputRate, "byte/s")]
        [InlineData("_Statistics::AFDX1::ES_1_2::VL_10::MinBAG", AttributeType.kAFDXVLMinBag, "ms")]
        [InlineData("_Statistics::AFDX1::RedundancyErrors", AttributeType.kAFDXVLRedundancyErrors, "fr")]
        [InlineData("_Statistics::AFDX1::RedundantFrames", AttributeType.KAFDXVLRedundantFrames, "fr")]
        public void Utils_StatisticAndUnitFromVariableName(string path, AttributeType type, string unit)
        {
            Assert.Equal(type, Utils.GetAttributeTypeFromSV(path));
            Assert.Equal(unit, Utils.GetVLStatisticUnit(path));
        }

        [Fact]
        public void Utils_NamesKeysAndObsoleteParts()
        {
            // Load matches no statistic and must raise the base Exception type itself, because
            // Assert.Throws requires the exact type.
            Assert.Throws<Exception>(() => Utils.GetAttributeTypeFromSV("_Statistics::AFDX1::ES_1_2::Load"));
            // Display names drop spaces, dots and the bracketed unit to form the variable segment,
            // so 'Min. BAG [ms]' becomes 'MinBAG'.
            Assert.Equal("ThroughputTotal", Utils.GetStatisticTypeStringAsSV("Throughput Total [byte]"));
            Assert.Equal("MinBAG", Utils.GetStatisticTypeStringAsSV("Min. BAG [ms]"));
            Assert.Equal("Total", Utils.GetStatisticTypeStringAsSV("Total"));
            // Both a Load segment and a backslash-separated path count as obsolete, while a
            // current VL path does not.
            Assert.True(Utils.IsObsolete("_Statistics::AFDX1::Load::peak_rate"));
            Assert.True(Utils.IsObsolete(@"Statistics::Bus\byte\total"));
            Assert.False(Utils.IsObsolete(kVL10));
        }

        /// <summary>
        /// Rates round to one decimal (12.34 gives 12.3) and totals to whole frames (7.4 gives 7).
        /// A value of -1 shows as a dash, Max for MinBAG shows n/a, and the count marker type shows
        /// a dash.
        /// </summary>
        [Theory]
        [InlineData(AttributeType.KAFDXVLRate, (int)CounterType.kMin, 12.34, "12.3")]
        [InlineData(AttributeType.KAFDXVLThroughputRate, (int)CounterType.kCurrent, -1, "-")]
        [InlineData(AttributeType.KAFDXVLTotal, (int)CounterType.kCurrent, 7.4, "7")]
        [InlineData(AttributeType.KAFDXVLTotal, (int)CounterType.kCurrent, -1, "-")]
        [InlineData(AttributeType.kAFDXVLMinBag, (int)CounterType.kMax, 8, "n/a")]
        [InlineData(AttributeType.kAFDXCountStatistics, (int)CounterType.kCurrent, 5, "-")]
        public void StatisticAttribute_Value2Text(AttributeType type, int counter, double value, string text)
        {
            // The same value fills all five slots, so the formatted text depends only on the
            // counter and type chosen.
            StandInStatisticValues values = new StandInStatisticValues("VL_10", kVL10, null, false);
            values.SetValues(new[] { value, value, value, value, value });
            Assert.Equal(text, StatisticAttribute.Value2Text(values, (CounterType)counter, type));
        }

        [Fact]
        public void StatisticAttribute_Type2NameThrowsForCountMarker()
        {
            // The count marker has no display name, so Type2Name must throw the base Exception.
            Assert.Throws<Exception>(() => StatisticAttribute.Type2Name(AttributeType.kAFDXCountStatistics));
        }

        [Fact]
        public void SystemVariableManager_DefiningExistingReportsInWriteWindow()
        {
            StandInApplication app = LoadApp();
            VSystemVariableManager manager = new VSystemVariableManager(app);
            Assert.True(manager.DefineSysVar(kVL10));
            Assert.False(manager.DefineSysVar(kVL10));
            // Only the second, refused definition writes a line; the first succeeds without
            // output.
            Assert.Equal(new[] { "AFDX statistics : System variable '" + kVL10 + "' already exists." }, app.WriteWindow.Lines);
        }

        [Fact]
        public void SystemVariableManager_NamespaceRemovalAndClipboardList()
        {
            StandInApplication app = LoadApp();
            VSystemVariableManager manager = new VSystemVariableManager(app);
            manager.DefineSysVar(kVL10);
            manager.DefineSysVar(kVL11);
            manager.DefineSysVar(kCh2);
            // This path is defined with false as the second argument, and it is still listed after
            // the removal.
            manager.DefineSysVar("_Statistics::AFDX2::Total", false);

            // With true, every variable under AFDX1::ES_1_2 is removed, and the two AFDX2 paths
            // remain in the order shown.
            Assert.True(manager.UndefineSysVar("_Statistics::AFDX1::ES_1_2", true));
            Assert.Equal(new[] { "_Statistics::AFDX2::ES_1_2::VL_10::MinBAG", "_Statistics::AFDX2::Total" }, app.SystemVariableManagerWritable.Paths);

            // The copy writes only kCh2, so the Total path that was defined with false is left out
            // of the clipboard text.
            Clipboard.Clear();
            manager.CopyToClipboard();
            Assert.Equal(kCh2, Clipboard.GetText());
            // Once the clipboard holds other text, a second copy leaves it unchanged.
            Clipboard.SetText("before");
            manager.CopyToClipboard();
            Assert.Equal("before", Clipboard.GetText());
        }

        [Fact]
        public void StatisticsMonitor_TimerValueOutsideRangeIsRefused()
        {
            StatisticsMonitor monitor = new StatisticsMonitor(LoadApp());
            // The accepted range is 500 to 60000 inclusive. StartsWith is used because
            // ArgumentOutOfRangeException appends the parameter name to its message.
            string message = string.Format(StatMonResources.STR_INVALID_TIMER, 500, 60000);
            Assert.StartsWith(message, Assert.Throws<ArgumentOutOfRangeException>(() => monitor.TimerValue = 499).Message);
            Assert.StartsWith(message, Assert.Throws<ArgumentOutOfRangeException>(() => monitor.TimerValue = 60001).Message);
            monitor.TimerValue = 500;
            monitor.TimerValue = 60000;
            Assert.Equal(60000u, monitor.TimerValue);
        }

        [Fact]
        public void Control_ColumnWidthsFormatAndParsing()
        {
            using (HostSession session = new HostSession())
            {
                // There is one pipe-terminated width per column, six for a single channel.
                Assert.Equal("180|73|70|70|70|70|", session.Control.ColumnWidths);
                // Entries that are non-numeric or empty keep their old width, so 'x' and '' leave
                // 73 and 70, while 200 and 90 replace the first and fourth.
                session.Control.ColumnWidths = "200|x||90|";
                Assert.Equal("200|73|70|90|70|70|", session.Control.ColumnWidths);
                // Choosing AFDX All switches to five columns at 80, and only the first width of
                // 200 is carried over.
                session.ChannelBox.SelectedItem = "AFDX All";
                Assert.Equal("200|80|80|80|80|", session.Control.ColumnWidths);
            }
        }
    }
}
