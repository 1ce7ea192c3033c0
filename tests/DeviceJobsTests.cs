/*
 * Drives the plug-in's device-tree commands through a PluginHost and checks their results: adding
 * devices one by one or from template files, saving a device as a template, removing devices and
 * sorting the tree. Each test checks the node labels, the selected node, the warnings the logic
 * context collects, and the devices and variables the context returns for GetSlaveDevicesCommand
 * and GetSlaveDeviceVariablesCommand. The label expectations show that every test starts from two
 * devices, Boiler on RS-485 (1) address 1 and Meter on Ethernet address 1. Template files are
 * temporary files, deleted in finally blocks, and work on them is awaited with WaitFor.
 */
using System.IO;
using System.Threading;
using CommandProcessor;
using Jalmenex.DeviceTemplates.InfrastructureLayer.Adapters.Serialization;
using Jalmenex.DeviceTemplates.InfrastructureLayer.Adapters.StoreModels;
using Jalmenex.ExternalInterfaces;
using MasterModbus.Presentation.Details.Views;
using Nevron.UI.WinForm.Controls;
using ProgramRelayFbd.Messages;
using ProgramRelayFbd.Messages.CommandResults.Master;
using ProgramRelayFbd.Messages.Commands.Master;
using Xunit;
using RelayVariableType = Jalmenex.ProgrammableRelay.VariableType;

namespace MasterModbus.Tests
{
    public class DeviceJobsTests
    {
        [Fact]
        public void AddDeviceAddsANamedDeviceOnTheFirstFreeInterfaceAndSelectsItsNode()
        {
            // Each test builds its own host and disposes it when the method ends.
            using var host = new PluginHost();

            // Click runs the named context-menu item of the given node; each click here adds one
            // device.
            host.Click(host.RootNode, "Add device");

            // RS-485 (1) already holds Boiler at address 1, so the new device gets address 2
            // there. It is appended after the existing devices, and the number in its default name
            // matches that address.
            Assert.Equal(new[] { "Boiler (RS-485 (1), address 1)", "Meter (Ethernet, address 1)", "Device 2 (RS-485 (1), address 2)" },
                Labels(host));
            Assert.Same(host.Device("Device 2"), host.Tree.SelectedNode);
            var device = Devices(host).Single(item => item.Name == "Device 2");
            // The stored interface name is RS485_1 while the label shows RS-485 (1); a device
            // added on RS-485 gets the RTU protocol.
            Assert.Equal(("RS485_1", 2, ModbusProtocol.Rtu), (device.InterfaceName, device.Address, device.Protocol));
            Assert.Empty(host.Logic.Warnings);
        }

        [Fact]
        public void AddDeviceFillsEachInterfaceInTurnThenWarnsThatAllAreBusy()
        {
            using var host = new PluginHost();

            // From the labels checked below, RS-485 (1) takes one more device and is then full,
            // RS-485 (2) takes three, and Ethernet takes a second one. That gives capacities of 2,
            // 3 and 2, so seven devices in all.
            for (var i = 0; i < 5; i++)
            {
                host.Click(host.RootNode, "Add device");
            }

            // Skip(2) drops Boiler and Meter. Each default name number follows the address given
            // on that interface, so "Device 2" appears three times.
            Assert.Equal(new[] { "Device 2 (RS-485 (1), address 2)", "Device 1 (RS-485 (2), address 1)", "Device 2 (RS-485 (2), address 2)",
                "Device 3 (RS-485 (2), address 3)", "Device 2 (Ethernet, address 2)" }, Labels(host).Skip(2));
            Assert.Empty(host.Logic.Warnings);

            // A seventh device has no free place on any interface.
            host.Click(host.RootNode, "Add device");

            Assert.Equal(new[] { "All interfaces are busy" }, host.Logic.Warnings);
            // Both the tree and the stored list stay at seven, so the refused add leaves nothing
            // behind.
            Assert.Equal(7, host.DeviceNodes.Length);
            Assert.Equal(7, Devices(host).Length);
        }

        [Fact]
        public void AddFromTemplatesAddsEachDeviceOfAnOlderLayoutFileWithItsVariables()
        {
            using var host = new PluginHost();
            // GetTempFileName creates an empty file, which is then overwritten with the template
            // bytes.
            var file = Path.GetTempFileName();
            try
            {
                File.WriteAllBytes(file, OlderLayoutTemplate("Pumps", "Tank"));
                // OpenAnswer is set before the click as the answer to the file dialog: here, the
                // one template file.
                host.OpenAnswer = new[] { file };

                host.Click(host.RootNode, "Add from templates...");
                // Two existing nodes plus the two devices in the file.
                WaitFor(() => host.DeviceNodes.Length == 4);

                // Pumps takes the last free place on RS-485 (1). Tank then goes to RS-485 (2) at
                // address 1, so the interfaces fill in the same order as with Add device, and the
                // last added device ends up selected.
                Assert.Equal(new[] { "Pumps (RS-485 (1), address 2)", "Tank (RS-485 (2), address 1)" }, Labels(host).Skip(2));
                Assert.Same(host.Device("Tank"), host.Tree.SelectedNode);
                var pumps = Devices(host).Single(item => item.Name == "Pumps");
                // The older layout keeps no interface, protocol or per-variable period: RS-485, RTU, the template's polling.
                Assert.Equal((InterfaceType.SerialPort, ModbusProtocol.Rtu, 2, 700, "old", (ushort)16),
                    (pumps.InterfaceType, pumps.Protocol, pumps.AttemptCount, pumps.ResponseTimeout, pumps.Comment, pumps.RegistersPerRequestCount));
                // The stored variable Level has read function 3 and write function 16, and becomes
                // two variables suffixed _read and _write. The coil with read function 1 becomes a
                // single ReadCoils variable.
                Assert.Equal(new[]
                {
                    ("Level_read", 30u, ModbusFunction.ReadHoldingRegisters, 500),
                    ("Level_write", 30u, ModbusFunction.WriteMultipleHoldingRegisters, 500),
                    ("Run", 4u, ModbusFunction.ReadCoils, 500),
                }, Variables(host, pumps.UniqueId).Select(item => (item.NameVariable, item.Register, item.Function, item.Period)));
                // The _read and _write variables come from one stored variable yet must get
                // different unique ids.
                Assert.Distinct(Variables(host, pumps.UniqueId).Select(item => item.UniqueId));

                // Select shows the device's panel; TableNames reads the variable names in its
                // table.
                host.Select(host.Device("Pumps"));
                Assert.Equal(new[] { "Level_read", "Level_write", "Run" }, host.TableNames(host.Device("Pumps")));
                Assert.Empty(host.Logic.Warnings);
            }
            finally
            {
                // Runs even when an assertion fails, so the temporary file does not stay behind.
                File.Delete(file);
            }
        }

        [Fact]
        public void AddFromTemplatesAddsNothingWhenCancelledAndStopsWithAWarningWhenTheInterfacesAreFull()
        {
            using var host = new PluginHost();
            var file = Path.GetTempFileName();
            try
            {
                // An empty answer stands for a cancelled dialog. One DoEvents lets any queued work
                // run before the test checks that nothing was added.
                host.OpenAnswer = Array.Empty<string>();
                host.Click(host.RootNode, "Add from templates...");
                System.Windows.Forms.Application.DoEvents();

                Assert.Equal(2, host.DeviceNodes.Length);
                Assert.Empty(host.Logic.Warnings);

                // The two RS-485 interfaces have four places left for the five RS-485 devices; Ethernet's free place does not count.
                File.WriteAllBytes(file, OlderLayoutTemplate("A", "B", "C", "D", "E"));
                host.OpenAnswer = new[] { file };
                host.Click(host.RootNode, "Add from templates...");
                // The test waits for the warning, not for a node count, because the import stops
                // part way.
                WaitFor(() => host.Logic.Warnings.Count > 0);

                // The message is compared exactly, with its trailing space.
                Assert.Equal(new[] { "Maximum number of devices is reached. " }, host.Logic.Warnings);
                // Devices are added in file order until the places run out, so E is the one left
                // out; names are taken from the label text before the first space.
                Assert.Equal(new[] { "A", "B", "C", "D" }, host.DeviceNodes.Skip(2).Select(node => node.Text.Split(' ')[0]));
                // Two existing devices plus the four added.
                Assert.Equal(6, Devices(host).Length);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void SaveAsTemplateWritesTheDeviceSoThatAddingTheFileBackGivesTheSameDevice()
        {
            using var host = new PluginHost();
            var file = Path.GetTempFileName();
            try
            {
                // Select shows Boiler's panel, so its view model exists for the edits below. Those
                // edits give the saved template non-default settings that the round trip must
                // keep.
                host.Select(host.Device("Boiler"));
                var panel = ((SlaveDeviceTopView)host.Device("Boiler").Container.TopControl).DeviceViewModel;
                panel.Comment = "Hall";
                panel.AttemptCount = "2";
                panel.ResponseTimeout = "750";
                panel.IsElderByteForward = true;

                // A null answer stands for a cancelled save: the temporary file must stay at zero
                // bytes.
                host.SaveAnswer = null;
                host.Click(host.Device("Boiler"), "Save as template...");
                System.Windows.Forms.Application.DoEvents();
                Assert.Equal(0, new FileInfo(file).Length);
                // The path lies inside a directory that does not exist. The test expects one
                // warning right after the click, without waiting, and no file written.
                var missing = Path.Combine(file + ".missing", "boiler.template");
                host.SaveAnswer = missing;
                host.Click(host.Device("Boiler"), "Save as template...");
                Assert.Single(host.Logic.Warnings);
                Assert.False(File.Exists(missing));
                // Cleared so that the final Assert.Empty sees only warnings from the successful
                // round trip.
                host.Logic.Warnings.Clear();

                host.SaveAnswer = file;
                host.Click(host.Device("Boiler"), "Save as template...");
                // Waits until the saved template has reached the file.
                WaitFor(() => new FileInfo(file).Length > 0);
                host.OpenAnswer = new[] { file };
                host.Click(host.RootNode, "Add from templates...");
                WaitFor(() => host.DeviceNodes.Length == 3);

                // The copy keeps the name Boiler and takes the next free address on RS-485 (1),
                // because address 1 is the original's.
                Assert.Equal("Boiler (RS-485 (1), address 2)", host.DeviceNodes[2].Text);
                var devices = Devices(host);
                // Settings leaves out the interface name, the address and the unique id, which
                // differ for the copy; everything else must match the original.
                Assert.Equal(Settings(devices[0]), Settings(devices[2]));
                // Variables are compared in order by their mapping, without their unique ids.
                Assert.Equal(Variables(host, devices[0].UniqueId).Select(Mapping), Variables(host, devices[2].UniqueId).Select(Mapping));
                Assert.Empty(host.Logic.Warnings);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void RemoveDeviceRemovesItsNodeSelectsTheNeighbourAndMarksTheModelModified()
        {
            using var host = new PluginHost();
            // After this hook, every selection in the tree, including one the plug-in makes after
            // a removal, also runs host.Select. That way the neighbour's panel is shown for the
            // assertions below.
            host.Tree.AfterSelect += (sender, e) => host.Select((TreeNodeEx)e.Node);
            host.Tree.SelectedNode = host.Device("Boiler");

            // Boiler is the selected node, so its removal moves the selection to Meter, and the
            // panel then shows Meter's settings.
            host.Click(host.Device("Boiler"), "Remove device");

            Assert.Equal(new[] { "Meter (Ethernet, address 1)" }, Labels(host));
            Assert.Same(host.Device("Meter"), host.Tree.SelectedNode);
            Assert.Equal("Meter", ((SlaveDeviceTopView)host.Device("Meter").Container.TopControl).DeviceViewModel.DeviceName);
            Assert.Equal(new[] { "Meter" }, Devices(host).Select(item => item.Name));
            Assert.True(host.ModelInfo.IsModified);
            Assert.Empty(host.Logic.Warnings);

            // Removing the last device leaves the root node selected.
            host.Click(host.Device("Meter"), "Remove device");

            Assert.Empty(host.DeviceNodes);
            Assert.Same(host.RootNode, host.Tree.SelectedNode);
            Assert.Empty(Devices(host));
        }

        [Fact]
        public void RemoveDeviceIsRefusedWithAWarningWhileAnotherDeviceIsBoundToItsVariable()
        {
            using var host = new PluginHost();
            host.Tree.AfterSelect += (sender, e) => host.Select((TreeNodeEx)e.Node);
            // The chooser the bind button uses picks Boiler's Temperature among the offered
            // variables.
            host.Logic.ChooseVariable = candidates => candidates.Single(item => item.NameVariable == "Temperature");
            host.Tree.SelectedNode = host.Device("Meter");
            // Binds Temperature to Meter through the button on Meter's panel, so that Boiler now
            // has a variable another device depends on.
            PluginHost.Find<NButton>(host.Device("Meter").Container.TopControl).Single(button => button.Name == "nButton1").PerformClick();
            host.Tree.SelectedNode = host.Device("Boiler");

            // The removal is refused: the warning names both the variable and the bound device,
            // Boiler stays in the tree and stays selected, and IsModified is still false
            // afterwards.
            host.Click(host.Device("Boiler"), "Remove device");

            Assert.Equal(new[] { "The variable Temperature is bound to Meter." }, host.Logic.Warnings);
            Assert.Equal(2, host.DeviceNodes.Length);
            Assert.Same(host.Device("Boiler"), host.Tree.SelectedNode);
            Assert.Equal(2, Devices(host).Length);
            Assert.False(host.ModelInfo.IsModified);
        }

        [Fact]
        public void SortByDeviceNameOrdersTheNodesAndByDefaultPutsBackTheOrderBefore()
        {
            using var host = new PluginHost();
            // The tree now holds Boiler, Meter, Device 2.
            host.Click(host.RootNode, "Add device");

            // Ordered by name, "Device 2" falls between Boiler and Meter.
            host.Click(host.RootNode, "Sort by", "Device name");
            Assert.Equal(new[] { "Boiler", "Device 2", "Meter" }, Names(host));

            // Sorting again keeps the order saved by the first sort.
            host.Click(host.RootNode, "Sort by", "Device name");
            // By default restores the order from before the first sort.
            host.Click(host.RootNode, "Sort by", "By default");
            Assert.Equal(new[] { "Boiler", "Meter", "Device 2" }, Names(host));
        }

        [Fact]
        public void SortByDefaultKeepsTheDevicesAddedSinceTheSortDropsTheRemovedOnesAndWithoutASortChangesNothing()
        {
            using var host = new PluginHost();
            // With no sort done yet, By default keeps the tree as it is.
            host.Click(host.RootNode, "Sort by", "By default");
            Assert.Equal(new[] { "Boiler", "Meter" }, Names(host));

            // Trace: after the add and the sort the tree is Boiler, Device 2, Meter, and the order
            // saved is Boiler, Meter, Device 2. Device 1 is then appended on RS-485 (2), since
            // RS-485 (1) is full, and Boiler is removed.
            host.Click(host.RootNode, "Add device");
            host.Click(host.RootNode, "Sort by", "Device name");
            host.Click(host.RootNode, "Add device");
            host.Click(host.Device("Boiler"), "Remove device");
            Assert.Equal(new[] { "Device 2", "Meter", "Device 1" }, Names(host));

            // The saved order without Boiler gives Meter, Device 2; Device 1, added after the
            // sort, follows at the end.
            host.Click(host.RootNode, "Sort by", "By default");
            Assert.Equal(new[] { "Meter", "Device 2", "Device 1" }, Names(host));

            // Running By default a second time gives the same order.
            host.Click(host.RootNode, "Sort by", "By default");
            Assert.Equal(new[] { "Meter", "Device 2", "Device 1" }, Names(host));
        }

        /// <summary>
        /// A file of the older template layout (no protocol stored), one RS-485 device per name: a variable with both a
        /// read and a write function, and a coil; the polling and the registers per request are template-wide.
        /// </summary>
        private static byte[] OlderLayoutTemplate(params string[] names)
        {
            // One serializer collects every device, and Serialize writes them all as a single
            // file.
            var serializer = new DeviceTemplateSerializer();
            foreach (var name in names)
            {
                // The same id ties the template, its metadata and each variable's OwnerDeviceId to
                // one device.
                var id = Guid.NewGuid();
                // The name that ends up on the node comes from the metadata model; the settings
                // and variables come from the template model.
                serializer.Add(new DeviceStoreModel(
                    new DeviceTemplateStoreModel
                    {
                        Version = 1, UniqueId = id, Attempts = 2, Comment = "old", InterfaceType = 1, Protocol = 0, Polling = 500, TimeOut = 700,
                        RegistersPerRequestCount = 40, IpAddress = new byte[] { 10, 0, 0, 9 }, Port = 600,
                        VariableModels = new[]
                        {
                            new VariableStoreModel { UniqueId = Guid.NewGuid(), OwnerDeviceId = id, Name = "Level", Comment = string.Empty,
                                DataType = (int)RelayVariableType.InputRegister, Register = 30, RegisterCount = 1, ReadFunction = 3, WriteFunction = 16,
                                PollingPeriod = 50 },
                            new VariableStoreModel { UniqueId = Guid.NewGuid(), OwnerDeviceId = id, Name = "Run", Comment = string.Empty,
                                DataType = (int)RelayVariableType.Coil, Register = 4, RegisterCount = 1, BitNumber = 2, ReadFunction = 1 },
                        },
                    },
                    new DeviceMetaDataStoreModel { UniqueId = id, Name = name, Tags = Array.Empty<string>(),
                        VariableMetaDataModels = Array.Empty<VariableMetaDataStoreModel>() }));
            }

            return serializer.Serialize();
        }

        private static string[] Labels(PluginHost host) => host.DeviceNodes.Select(node => node.Text).ToArray();

        /// <summary>
        /// Takes the label text before " (", which every device label contains.
        /// </summary>
        private static string[] Names(PluginHost host) => host.DeviceNodes.Select(node => node.Text.Substring(0, node.Text.IndexOf(" ("))).ToArray();

        /// <summary>
        /// ThrowIfCommandExecutedWithException turns a failed command into a test failure before
        /// the result is cast.
        /// </summary>
        private static SlaveDeviceData[] Devices(PluginHost host) =>
            host.Logic.Handle(new GetSlaveDevicesCommand()).ThrowIfCommandExecutedWithException().As<GetSlaveDevicesResult>().SlaveDevices;

        private static RemoteNetworkVariableData[] Variables(PluginHost host, Guid deviceUniqueId) =>
            host.Logic.Handle(new GetSlaveDeviceVariablesCommand(deviceUniqueId)).ThrowIfCommandExecutedWithException()
                .As<GetSlaveDeviceVariablesResult>().Variables;

        /// <summary>
        /// Assert.Equal compares these boxed tuples field by field. The nested tuple keeps the last
        /// four flags and the count together; the interface name, address and unique id are left
        /// out on purpose.
        /// </summary>
        private static object Settings(SlaveDeviceData d) =>
            (d.Name, d.InterfaceType, d.Protocol, d.Comment, d.AttemptCount, d.ResponseTimeout, d.IpAddress, d.Port,
                (d.IsElderByteForward, d.IsElderRegisterForward, d.UseGroupRequests, d.RegistersPerRequestCount));

        /// <summary>
        /// Compares everything a variable maps except its unique id and owner.
        /// </summary>
        private static object Mapping(RemoteNetworkVariableData v) =>
            (v.NameVariable, v.Type, v.Register, v.RegisterCount, v.Bit, v.Function, v.Period, v.Comment, (v.ByChanging, v.VariableAsCommand));

        /// <summary>
        /// Lets the window's messages run, as the configurator's would, until the file work done in the background has
        /// come back.
        /// </summary>
        private static void WaitFor(Func<bool> condition)
        {
            // Polls every 10 ms for up to 10000 ms, about ten seconds; the final Assert fails the
            // test if the condition is still false then.
            for (var waited = 0; !condition() && waited < 10000; waited += 10)
            {
                System.Windows.Forms.Application.DoEvents();
                Thread.Sleep(10);
            }

            Assert.True(condition());
        }
    }
}
