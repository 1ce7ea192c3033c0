/*
 * Starts the plug-in in a PluginHost and checks the tree it builds from the logic context's sample
 * devices: the root's text, view and menu, the device nodes, and the top view and variable table
 * of the selected Boiler.
 */
using MasterModbus.Presentation.Adapters;
using MasterModbus.Presentation.Views;
using Xunit;

namespace MasterModbus.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartShowsTheDevicesOfTheLogicContextWithTheirVariables()
        {
            using var host = new PluginHost();

            Assert.Equal("MasterModbus", host.RootNode.Text);
            Assert.IsType<RootView>(host.Root.Content);
            Assert.Equal(new[] { "Add device", "Add from templates...", "Sort by" }, host.RootNode.ContextCommands.Select(c => c.Properties.Text));
            Assert.Equal(new[] { "Boiler (RS-485 (1), address 1)", "Meter (Ethernet, address 1)" }, host.DeviceNodes.Select(n => n.Text));

            // Select puts the node's content and top control on the form and activates them, so
            // the top view and the table are read as the configurator would show them.
            host.Select(host.Device("Boiler"));
            var topView = (MasterModbus.Presentation.Details.Views.SlaveDeviceTopView)host.Device("Boiler").Container.TopControl;
            Assert.Equal("Boiler", topView.DeviceViewModel.DeviceName);
            Assert.Equal(new[] { "Pump", "Temperature", "Setpoint" }, host.TableNames(host.Device("Boiler")));
        }
    }
}
