/*
 * Tests the device settings panel from the control all the way to the stored device. A test shows
 * a device's panel through PluginHost, changes its controls or its view model, and then reads back
 * the device from GetSlaveDevicesCommand, the tree label and the error the panel's ErrorProvider
 * holds beside each control. Controls are found by their designer names through a recursive
 * search. Text is committed by sending Enter to the view's non-public ProcessCmdKey, so each edit
 * is taken as if it were typed and confirmed. Reflection also reads the private errorProvider1
 * field and sets view-model properties by name. The last test checks BindableTextNComboBox on its
 * own form.
 */
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Jalmenex.ExternalInterfaces;
using Jalmenex.ExternalInterfaces.Interfaces;
using MasterModbus.Presentation.Adapters;
using MasterModbus.Presentation.Details;
using MasterModbus.Presentation.Details.Views;
using ProgramRelayFbd.Messages;
using ProgramRelayFbd.Messages.CommandResults.Master;
using ProgramRelayFbd.Messages.Commands.Master;
using Xunit;
using OwnTexts = MasterModbus.Properties.Resources;
using Texts = MasterModbus.Presentation.Properties.Resources;

namespace MasterModbus.Tests
{
    /// <summary>
    /// The device settings panel (SlaveDeviceTopView over SlaveDeviceTopViewModel) as the start joins it, down to
    /// the device the logic context keeps.
    /// </summary>
    public class DeviceSettingsTests
    {
        [Fact]
        public void EditedSettingsReachTheLogicContextAndTheTreeWhileInvalidTextStaysWithItsError()
        {
            using var host = new PluginHost();
            // Show selects the node and returns the panel it displays.
            var view = Show(host, "Boiler");

            // Renames the device, types an attempt count of 5, which the rules below refuse, and
            // sets address 2. The interface combo is then switched to its third item, Ethernet.
            Commit(Box(view, "nTextBox1"), "Kettle");
            Commit(Box(view, "nTextBox6"), "5");
            Commit(Box(view, "nTextBox4"), "2");
            // The height is measured on RS-485, before the switch adds the Ethernet-only boxes.
            var heightOnRs485 = view.Height;
            Combo(view, "nComboBox1").SelectedIndex = 2;

            // The new name is stored and the address 2 moves along with the interface switch. The
            // attempt count stays 3 because 5 was refused.
            var device = Stored(host, "Kettle");
            Assert.Equal(new object[] { "Ethernet", InterfaceType.Network, ModbusProtocol.RtuOverTcp, 2, 3 },
                new object[] { device.InterfaceName, device.InterfaceType, device.Protocol, device.Address, device.AttemptCount });
            Assert.Equal("Kettle (Ethernet, address 2)", host.DeviceNodes[0].Text);
            // The refused text stays in its box, with the range error shown beside it.
            Assert.Equal("5", Box(view, "nTextBox6").Text);
            Assert.Equal(Texts.AttemptCountRange, ErrorBeside(view, Box(view, "nTextBox6")));
            // On Ethernet the protocol combo offers only TCP/IP.
            Assert.Equal(new[] { Texts.TcpIp }, Combo(view, "nComboBox2").Items.Cast<string>());
            // Two extra boxes become visible on Ethernet and the panel grows by 25 pixels;
            // switching back hides them and restores the height.
            Assert.True(Box(view, "nTextBox3").Visible && Box(view, "nTextBox2").Visible);
            Assert.Equal(heightOnRs485 + 25, view.Height);

            Combo(view, "nComboBox1").SelectedIndex = 0;
            Assert.False(Box(view, "nTextBox3").Visible || Box(view, "nTextBox2").Visible);
            Assert.Equal(heightOnRs485, view.Height);
            // Going back to RS-485 stores the RTU protocol again.
            Assert.Equal(ModbusProtocol.Rtu, Stored(host, "Kettle").Protocol);
        }

        [Fact]
        public void TheStoredInterfaceIsSelectedWhenItsNameBeginsAnotherOneAndAnEditKeepsIt()
        {
            // A copy of the output folder's DeviceDescription.json with an extra interface
            // RS485_10 added at the front, whose name begins with RS485_1, the interface Boiler
            // uses.
            var description = Path.GetTempFileName();
            File.WriteAllText(description, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DeviceDescription.json"))
                .Replace("[", "[ { \"Name\": \"RS485_10\", \"DisplayName\": \"RS-485 (10)\", \"InterfaceType\": 0, \"MaxDeviceCount\": 2 },"));
            using var host = new PluginHost(deviceDescriptionPath: description);
            var view = Show(host, "Boiler");

            // After any edit the combo must still show RS-485 (1), and the stored interface must
            // stay RS485_1, not move to RS485_10.
            Commit(Box(view, "nTextBox4"), "3");
            Assert.Equal(("RS-485 (1)", "RS485_1", 3), (Combo(view, "nComboBox1").Text, Stored(host, "Boiler").InterfaceName, Stored(host, "Boiler").Address));
            File.Delete(description);
        }

        [Fact]
        public void EachSettingRefusesValuesOutsideItsRuleAndStoresItsLimits()
        {
            using var host = new PluginHost();
            var viewModel = Show(host, "Meter").DeviceViewModel;
            // Each row gives a property, a refused text, the error expected for it, an accepted
            // limit value and a reader of the stored value as text. Read together, the rows give
            // these ranges: a name of 1 to 25 characters, attempts up to 3, timeout 10 to 10000,
            // registers per request 2 to 16, port 0 to 65535 with non-numbers refused, and address
            // 1 to 247.
            var rules = new (string Property, string Invalid, string Error, string Limit, Func<SlaveDeviceData, object> Stored)[]
            {
                ("DeviceName", "", Texts.DeviceNameEmptyOrWhitespace, new string('n', 25), d => d.Name),
                ("DeviceName", new string('n', 26), Texts.DeviceNameLength, "N", d => d.Name),
                ("AttemptCount", "4", Texts.AttemptCountRange, "0", d => d.AttemptCount.ToString()),
                ("ResponseTimeout", "9", Texts.ResponseTimeoutRange, "10", d => d.ResponseTimeout.ToString()),
                ("ResponseTimeout", "10001", Texts.ResponseTimeoutRange, "10000", d => d.ResponseTimeout.ToString()),
                ("RegistersPerRequestCount", "1", Texts.RegistersPerRequestOutOfRange, "2", d => d.RegistersPerRequestCount.ToString()),
                ("RegistersPerRequestCount", "17", Texts.RegistersPerRequestOutOfRange, "16", d => d.RegistersPerRequestCount.ToString()),
                ("Port", "65536", Texts.PortRange, "65535", d => d.Port.ToString()),
                ("Port", "x", Texts.PortRange, "0", d => d.Port.ToString()),
                ("IpAddress", "10.0.0.256", Texts.IpAddressRange, "10.0.0.255", d => d.IpAddress.ToString()),
                ("Address", "248", OwnTexts.DeviceAddressRange, "247", d => d.Address.ToString()),
                ("Address", "0", OwnTexts.DeviceAddressRange, "1", d => d.Address.ToString()),
            };

            // The rows run in order on one view model, so each accepted limit also clears the
            // invalid value the row before it left behind.
            foreach (var rule in rules)
            {
                var property = typeof(SlaveDeviceTopViewModel).GetProperty(rule.Property)!;
                // The stored value before the refused text, which must still be there afterwards.
                var before = rule.Stored(Stored(host, viewModel.DeviceUniqueId));

                // A refused text stays in the property and its error comes from the view model's
                // indexer, while the stored device keeps its old value.
                property.SetValue(viewModel, rule.Invalid);
                Assert.Equal((rule.Property, rule.Invalid, rule.Error, before),
                    (rule.Property, (string)property.GetValue(viewModel), viewModel[rule.Property], rule.Stored(Stored(host, viewModel.DeviceUniqueId))));

                // The limit value clears the error and is stored exactly as typed, for example
                // 10000 for ResponseTimeout.
                property.SetValue(viewModel, rule.Limit);
                Assert.Equal((rule.Property, "", (object)rule.Limit), (rule.Property, viewModel[rule.Property], rule.Stored(Stored(host, viewModel.DeviceUniqueId))));
            }
        }

        [Fact]
        public void AnAddressUsedOnTheSameInterfaceIsRefusedAndUsableElsewhere()
        {
            using var host = new PluginHost();
            // Adds Device 2 on RS-485 (1) at address 2.
            host.Click(host.RootNode, "Add device");
            var viewModel = Show(host, "Device 2").DeviceViewModel;

            // Address 1 is Boiler's on the same interface, so it is refused and neither the stored
            // address nor the label changes.
            viewModel.Address = "1";
            Assert.Equal((OwnTexts.DeviceAddressIsUsed, 2), (viewModel[nameof(viewModel.Address)], Stored(host, "Device 2").Address));
            Assert.Equal("Device 2 (RS-485 (1), address 2)", host.Device("Device 2").Text);

            // Index 1 is RS-485 (2), where address 1 is free; an empty Error means no property
            // holds an error.
            viewModel.InterfacesSelectedIndex = 1;
            viewModel.Address = "1";
            Assert.Equal(("", "RS485_2", 1), (viewModel.Error, Stored(host, "Device 2").InterfaceName, Stored(host, "Device 2").Address));

            // On Ethernet an address is taken only at the same IP address and port.
            viewModel.InterfacesSelectedIndex = 2;
            viewModel.IpAddress = "127.0.0.1";
            Assert.Equal((OwnTexts.DeviceAddressIsUsed, "0.0.0.0"), (viewModel[nameof(viewModel.IpAddress)], Stored(host, "Device 2").IpAddress.ToString()));
            viewModel.Port = "503";
            Assert.Equal(("", "127.0.0.1", 503u), (viewModel.Error, Stored(host, "Device 2").IpAddress.ToString(), Stored(host, "Device 2").Port));
        }

        [Fact]
        public void ARefusedInterfaceSwitchChangesNothingStoredAndKeepsItsErrorOnTheInterface()
        {
            using var host = new PluginHost();
            // The added Device 2 fills RS-485 (1).
            host.Click(host.RootNode, "Add device");
            var view = Show(host, "Meter");
            var viewModel = view.DeviceViewModel;

            // Moving Meter onto the full RS-485 (1) is refused, with the error shown beside the
            // interface combo, and Meter stays on Ethernet.
            Combo(view, "nComboBox1").SelectedIndex = 0;
            Assert.Equal(Texts.InterfaceBusy, ErrorBeside(view, Combo(view, "nComboBox1")));
            Assert.Equal(("Ethernet", ModbusProtocol.RtuOverTcp), (Stored(host, "Meter").InterfaceName, Stored(host, "Meter").Protocol));

            // Settings checked together with the interface name the busy interface, not themselves.
            foreach (var (property, value) in new[] { ("Address", "7"), ("IpAddress", "10.0.0.1"), ("Port", "600") })
            {
                // Concatenating the interface error and the property error checks that
                // InterfaceBusy appears exactly once, while the stored address 1 and port 502 stay
                // as they were.
                typeof(SlaveDeviceTopViewModel).GetProperty(property)!.SetValue(viewModel, value);
                Assert.Equal((property, Texts.InterfaceBusy, 1, 502u),
                    (property, viewModel[nameof(viewModel.InterfacesSelectedIndex)] + viewModel[property], Stored(host, "Meter").Address, Stored(host, "Meter").Port));
            }

            // A switch refused for the address keeps the protocol chosen before.
            viewModel = Show(host, "Boiler").DeviceViewModel;
            // Index 1 of the RS-485 protocol list is ASCII.
            viewModel.ProtocolSelectedIndex = 1;
            // Moving Boiler to Ethernet would put its address where Meter's is, so the switch is
            // refused and the error is shown on the interface.
            viewModel.InterfacesSelectedIndex = 2;
            Assert.Equal(OwnTexts.DeviceAddressIsUsed, viewModel[nameof(viewModel.InterfacesSelectedIndex)]);
            Assert.Equal(("RS485_1", ModbusProtocol.Ascii), (Stored(host, "Boiler").InterfaceName, Stored(host, "Boiler").Protocol));
        }

        [Fact]
        public void TheStatusByteLabelsFollowTheByteAndRegisterOrder()
        {
            using var host = new PluginHost();
            var view = Show(host, "Boiler");
            // The four labels are read in this order and their texts are joined into a four-digit
            // string.
            var labels = new[] { "eldRegEldLabel", "eldRegJrLabel", "jrRegEldLabel", "jrRegJrLabel" }.Select(name => Named<Label>(view, name)).ToArray();

            // Each row sets register-first on nCheckBox2 and byte-first on nCheckBox1. Swapping
            // only the bytes gives 2143, only the registers 3412, and both 4321; 1234 is the plain
            // order.
            foreach (var (registerFirst, byteFirst, texts) in new[]
                     {
                         (false, true, "2143"), (true, false, "3412"), (true, true, "4321"), (false, false, "1234")
                     })
            {
                Named<CheckBox>(view, "nCheckBox2").Checked = registerFirst;
                Named<CheckBox>(view, "nCheckBox1").Checked = byteFirst;

                var device = Stored(host, "Boiler");
                Assert.Equal((texts, registerFirst, byteFirst), (string.Concat(labels.Select(label => label.Text)), device.IsElderRegisterForward, device.IsElderByteForward));
                // The first label is shaded InactiveCaption when registers come first and
                // ActiveCaption otherwise.
                Assert.Equal(registerFirst ? SystemColors.InactiveCaption : SystemColors.ActiveCaption, labels[0].BackColor);
            }
        }

        [Fact]
        public void RegistersPerRequestAreEditableOnlyWithGroupRequests()
        {
            using var host = new PluginHost();
            var view = Show(host, "Boiler");
            var groupRequests = Combo(view, "useGroupRequestsComboBox");

            // The group-requests combo starts on No, and the registers box is disabled while No is
            // chosen.
            Assert.Equal(new[] { Texts.No, Texts.Yes }, groupRequests.Items.Cast<string>());
            Assert.Equal((0, false), (groupRequests.SelectedIndex, Box(view, "registersPerRequestCountTextBox").Enabled));
            groupRequests.SelectedIndex = 1;
            Commit(Box(view, "registersPerRequestCountTextBox"), "8");
            Assert.Equal((true, true, (ushort)8), (Box(view, "registersPerRequestCountTextBox").Enabled, Stored(host, "Boiler").UseGroupRequests, Stored(host, "Boiler").RegistersPerRequestCount));
            // Turning group requests off again disables the box and stores false; the count of 8
            // is not checked after that.
            groupRequests.SelectedIndex = 0;
            Assert.Equal((false, false), (Box(view, "registersPerRequestCountTextBox").Enabled, Stored(host, "Boiler").UseGroupRequests));
        }

        [Fact]
        public void TheVariableButtonsBindTheChosenVariableAndShowItsName()
        {
            using var host = new PluginHost();
            var view = Show(host, "Boiler");
            Assert.Equal((OwnTexts.NotSelected, OwnTexts.NotSelected), (Named<TextBox>(view, "nTextBox8").Text, Named<TextBox>(view, "nTextBox9").Text));

            // With the host's default chooser, nButton1 binds Temperature and nButton2 binds Pump.
            Named<Button>(view, "nButton1").PerformClick();
            Named<Button>(view, "nButton2").PerformClick();

            Assert.Equal(("...", "..."), (Named<Button>(view, "nButton1").Text, Named<Button>(view, "nButton2").Text));
            Assert.Equal(("Temperature", "Pump"), (Named<TextBox>(view, "nTextBox8").Text, Named<TextBox>(view, "nTextBox9").Text));
            var device = Stored(host, "Boiler");
            // nButton1 sets the status variable and nButton2 the poll variable. The ids are looked
            // up by name across every device's variables.
            Assert.Equal((VariableId(host, "Temperature"), VariableId(host, "Pump")), (device.StatusVariableUId, device.PollVariableUId));
        }

        [Fact]
        public void ACancelledSelectionKeepsTheVariableAndAnEmptyOneUnbindsIt()
        {
            using var host = new PluginHost();
            var view = Show(host, "Boiler");
            Named<Button>(view, "nButton2").PerformClick();

            // A null choice stands for a cancelled selection: Pump stays shown and stored.
            host.Logic.ChooseVariable = _ => null;
            Named<Button>(view, "nButton2").PerformClick();
            Assert.Equal(("Pump", VariableId(host, "Pump")), (Named<TextBox>(view, "nTextBox9").Text, Stored(host, "Boiler").PollVariableUId));

            // Showing another device and then Boiler again reloads the panel, and Pump is still
            // there.
            Show(host, "Meter");
            Show(host, "Boiler");
            Assert.Equal("Pump", Named<TextBox>(view, "nTextBox9").Text);

            // A choice with an empty id unbinds the variable: the box shows NotSelected and
            // Guid.Empty is stored.
            host.Logic.ChooseVariable = _ => new VariableData(Guid.Empty, string.Empty);
            Named<Button>(view, "nButton2").PerformClick();
            Assert.Equal((OwnTexts.NotSelected, Guid.Empty), (Named<TextBox>(view, "nTextBox9").Text, Stored(host, "Boiler").PollVariableUId));
        }

        [Fact]
        public void LeavingTheDeviceDropsTextThatFailedValidation()
        {
            using var host = new PluginHost();
            var view = Show(host, "Boiler");
            // Three refused edits: attempts 9, an empty name, and a move to Ethernet, which is
            // refused because the address is taken there by Meter.
            Commit(Box(view, "nTextBox6"), "9");
            Commit(Box(view, "nTextBox1"), "");
            Combo(view, "nComboBox1").SelectedIndex = 2;

            // Leaving the device drops every text that failed, so the panel shows the stored
            // values again, including the two RS-485 protocols, and no control keeps an error.
            host.Select(host.RootNode);

            Assert.Equal(("3", "Boiler", "RS-485 (1)", 2), (Box(view, "nTextBox6").Text, Box(view, "nTextBox1").Text, Combo(view, "nComboBox1").Text, Combo(view, "nComboBox2").Items.Count));
            Assert.Equal("", view.DeviceViewModel.Error);
            Assert.All(new Control[] { Box(view, "nTextBox6"), Box(view, "nTextBox1"), Combo(view, "nComboBox1") }, box => Assert.Equal("", ErrorBeside(view, box)));
        }

        [Fact]
        public void ValidationBeforeSavingNamesADeviceWithAnInvalidSetting()
        {
            using var host = new PluginHost();
            var node = host.Device("Boiler");
            var view = Show(host, "Boiler");

            // The box refuses 5 and accepts 50; while the refused value is in it, ValidateData
            // names the device in its message.
            Commit(Box(view, "nTextBox5"), "5");
            Assert.Equal("Cannot save configuration, device Boiler has invalid parameters.", node.Container.ValidateData()?.ErrorMessage);

            Commit(Box(view, "nTextBox5"), "50");
            // When the data is valid, ValidateData returns the ValidationResult.Success instance
            // itself.
            Assert.Same(ValidationResult.Success, node.Container.ValidateData());
        }

        [Fact]
        public void TheProtocolComboTakesItsItemsFromTheBoundList()
        {
            using var host = new PluginHost();
            var view = Show(host, "Meter");
            Assert.Equal(new[] { Texts.TcpIp }, Combo(view, "nComboBox2").Items.Cast<string>());

            // On RS-485 (2) the combo is refilled with RTU and ASCII and its first item is
            // selected.
            Combo(view, "nComboBox1").SelectedIndex = 1;
            Assert.Equal(new[] { Texts.Rtu, Texts.Ascii }, Combo(view, "nComboBox2").Items.Cast<string>());
            Assert.Equal(0, Combo(view, "nComboBox2").SelectedIndex);
            Combo(view, "nComboBox2").SelectedIndex = 1;
            Assert.Equal(ModbusProtocol.Ascii, Stored(host, "Meter").Protocol);

            // Returning to Ethernet refills the combo with TCP/IP and stores RtuOverTcp again.
            Combo(view, "nComboBox1").SelectedIndex = 2;
            Assert.Equal(new[] { Texts.TcpIp }, Combo(view, "nComboBox2").Items.Cast<string>());
            Assert.Equal(("Ethernet", ModbusProtocol.RtuOverTcp), (Stored(host, "Meter").InterfaceName, Stored(host, "Meter").Protocol));
        }

        [Fact]
        public void TheBindableTextComboRaisesTextChangedForEachKeystrokeInItsEditor()
        {
            using var form = new Form();
            var combo = new BindableTextNComboBox();
            form.Controls.Add(combo);
            // The form is shown so that the combo's handles, including those of its inner editor,
            // exist.
            form.Show();
            var texts = new List<string>();
            combo.TextChanged += (sender, e) => texts.Add(combo.Text);

            // The combo's own TextBox editor is expected to be its single TextBox child.
            var editor = combo.Controls.OfType<TextBox>().Single();
            foreach (var key in "250")
            {
                editor.AppendText(key.ToString());
            }

            // Each appended key raises TextChanged on the combo, with the text typed so far.
            Assert.Equal(new[] { "2", "25", "250" }, texts);
        }

        private static SlaveDeviceTopView Show(PluginHost host, string deviceName)
        {
            var node = host.Device(deviceName);
            host.Select(node);
            return (SlaveDeviceTopView)node.Container.TopControl;
        }

        /// <summary>
        /// Types the text into the box and presses Enter, which commits it.
        /// </summary>
        private static void Commit(TextBox box, string text)
        {
            // The box sits one container below the view, so its grandparent is the panel.
            var view = box.Parent!.Parent as SlaveDeviceTopView;
            // The panel processes the command key for its active control, so the box is made
            // active first.
            view!.ActiveControl = box;
            box.Text = text;
            // A message for Enter on the box's handle is passed to ProcessCmdKey, which is reached
            // through reflection because it is not public. It must return true, meaning the key
            // was handled.
            var message = Message.Create(box.Handle, 0x100, (IntPtr)Keys.Enter, IntPtr.Zero);
            Assert.True((bool)typeof(SlaveDeviceTopView).GetMethod("ProcessCmdKey", BindingFlags.NonPublic | BindingFlags.Instance)!
                .Invoke(view, new object[] { message, Keys.Enter }));
        }

        private static TextBox Box(Control view, string name) => Named<TextBox>(view, name);

        private static ComboBox Combo(Control view, string name) => Named<ComboBox>(view, name);

        /// <summary>
        /// Searches depth first in control order and returns the first match, or null if none is
        /// found. A control that has the name but is of another type counts as not found, and its
        /// children are not searched.
        /// </summary>
        private static T Named<T>(Control root, string name) where T : Control =>
            root.Controls.Cast<Control>().Select(child => child.Name == name ? child as T : Named<T>(child, name)).FirstOrDefault(found => found != null)!;

        /// <summary>
        /// ErrorProvider.GetError returns an empty string for a control that has no error.
        /// </summary>
        private static string ErrorBeside(SlaveDeviceTopView view, Control control) =>
            ((ErrorProvider)typeof(SlaveDeviceTopView).GetField("errorProvider1", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(view)).GetError(control);

        private static SlaveDeviceData[] StoredDevices(PluginHost host) =>
            ((GetSlaveDevicesResult)host.Logic.Handle(new GetSlaveDevicesCommand())).SlaveDevices;

        /// <summary>
        /// Single needs exactly one device with the current name, so tests use the new name after a
        /// rename, as with Kettle.
        /// </summary>
        private static SlaveDeviceData Stored(PluginHost host, string name) => StoredDevices(host).Single(device => device.Name == name);

        private static SlaveDeviceData Stored(PluginHost host, Guid deviceUniqueId) => StoredDevices(host).Single(device => device.UniqueId == deviceUniqueId);

        /// <summary>
        /// Searches the variables of every device, so the name must be unique across all of them.
        /// </summary>
        private static Guid VariableId(PluginHost host, string name) =>
            StoredDevices(host).SelectMany(device => ((GetSlaveDeviceVariablesResult)host.Logic.Handle(new GetSlaveDeviceVariablesCommand(device.UniqueId))).Variables)
                .Single(variable => variable.NameVariable == name).UniqueId;
    }
}
