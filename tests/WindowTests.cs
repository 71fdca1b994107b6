/*
 * Opens the monitor window through HostSession and checks the channel list, the grid headers and
 * that the window title matches the control text. It also checks that both hook members are the
 * same object and the images of the measurement setup button.
 */
using System.Linq;
using Vector.CANalyzer;
using Xunit;

namespace AFDXStatisticsMonitor.Tests
{
    public class WindowTests
    {
        [Fact]
        public void WindowOpensWithChannelsColumnsTitleAndHostMembers()
        {
            using (HostSession session = new HostSession())
            {
                Assert.Equal(new[] { "AFDX 1 - Cabin Network", "AFDX 2", "AFDX All" }, session.ChannelBox.Items.Cast<string>());
                Assert.Equal(new[] { "Statistic", "Current", "Min", "Max", "Average", "Deviation" },
                    session.Grid.Columns.Select(c => c.HeaderText));
                Assert.False(string.IsNullOrEmpty(session.Control.Text));
                Assert.Equal(session.Control.Text, session.Window.Text);
                Assert.Same(session.Monitor.Hook, session.Monitor.RuntimeHook);
                // The monitor acts as its own button client, with no buttons besides the
                // open-window one.
                IMeasurementSetupButtonClient buttons = session.Monitor;
                Assert.Equal(0, buttons.NumberOfAdditionalButtons);
                Assert.Equal("view_AFDXStatisticsMonitor_on.wmf", buttons.OpenWindowButton.EnabledImagePath);
                Assert.Equal("view_AFDXStatisticsMonitor_off.wmf", buttons.OpenWindowButton.DisabledImagePath);
                Assert.Equal("view_AFDXStatisticsMonitor_sel.wmf", buttons.OpenWindowButton.SelectedImagePath);
            }
        }
    }
}
