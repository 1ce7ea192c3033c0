/*
 * These tests open the Boiler device in a PluginHost and drive its VariableTableView as a user
 * would: they find details-panel controls by designer name, commit edits with Enter or by leaving
 * a field, and click toolbar items by text. Each test then compares three things: the grid rows
 * joined with "|", the error the view's private ErrorProvider shows beside a field, and the logic
 * context's copy of the variables as flattened by Logic. RenameVariableNamesWindow.Answer and
 * MessageBoxEx.Answer are static hooks shared by every test. The assembly setting in PluginHost.cs
 * runs tests one at a time, and each test that sets these hooks puts them back to null in a
 * finally block.
 */
using System.Reflection;
using System.Windows.Forms;
using Jalmenex.DeviceTemplates.InfrastructureLayer.Adapters;
using Jalmenex.DeviceTemplates.InfrastructureLayer.Details.Views;
using Jalmenex.ExternalInterfaces;
using MasterModbus.Presentation.Adapters;
using MasterModbus.Presentation.Views;
using Nevron.UI.WinForm.Controls;
using ProgramRelayFbd.Messages;
using ProgramRelayFbd.Messages.CommandResults.Master;
using ProgramRelayFbd.Messages.Commands;
using ProgramRelayFbd.Messages.Commands.Master;
using ProgramRelayFbd.Messages.Events;
using ProgramRelayFbd.Messages.Events.Master;
using Xunit;
using Texts = MasterModbus.Properties.Resources;
using ViewTexts = MasterModbus.Presentation.Properties.Resources;

namespace MasterModbus.Tests
{
    /// <summary>
    /// The variable table and its details panel of the Boiler sample device (Pump: Boolean, register 0 bit 0,
    /// 01; Temperature: Float point, register 10, 03; Setpoint: 32-bits, register 20, 06), driven through its
    /// controls as a user would.
    /// </summary>
    public class VariableTests
    {
        // Details panel fields, by their designer names.
        private const string NameBox = "nTextBox8", TypeBox = "nComboBox4", RegisterBox = "nTextBox6", BitBox = "nTextBox5",
            CountBox = "nComboBox1", FunctionBox = "nComboBox3", PeriodBox = "nComboBox2", CommandBox = "nTextBox9",
            CommentBox = "nTextBox10", ByChangingBox = "nCheckBox2", PeriodLabel = "label11";

        [Fact]
        public void TableShowsOneRowPerVariableAndTheSelectedRowFillsTheDetails()
        {
            using var host = new PluginHost();
            var view = Open(host);

            // Each row is the formatted cells joined by "|". The bit cell is empty for types other
            // than Boolean, and the last cell is the comment, which is empty for every sample
            // variable.
            Assert.Equal(new[]
            {
                "Pump|Boolean|0|0|01 - Reading coils|100|",
                "Temperature|Float point|10||03 - Reading holding registers|100|",
                "Setpoint|32-bits|20||06 - Writing single register|100|",
            }, Rows(view));

            // Index 2 is Setpoint, a 32-bits variable written with function 06, so the panel
            // switches to its non-Boolean, writing layout.
            Select(view, 2);
            Assert.Equal("Setpoint", Field(view, NameBox).Text);
            Assert.Equal("32-bits", Field(view, TypeBox).Text);
            Assert.Equal("20", Field(view, RegisterBox).Text);
            Assert.Equal("06 - Writing single register", Field(view, FunctionBox).Text);
            Assert.False(Field(view, BitBox).Visible);
            Assert.True(Field(view, CountBox).Visible);
            Assert.True(Field(view, ByChangingBox).Visible);
            Assert.Equal(ViewTexts.WritingFunctionPeriodLabelText, Field(view, PeriodLabel).Text);

            // A name used twice is accepted with a warning beside it, and the other variable warns too when shown.
            Enter(view, NameBox, "Pump");
            // A duplicate name is only a warning: it appears beside the field, yet the view
            // model's Error stays empty, so the edit counts as valid.
            Assert.Equal(Texts.NameVariableIsAlreadyUsed, Shown(view, NameBox));
            Assert.Equal("", view.SelectedVariableViewModel.Error);
            // Pump, the other holder of the name, shows the same warning once selected.
            // Temperature's name is unique, so nothing is shown beside its field.
            Select(view, 0);
            Assert.Equal(Texts.NameVariableIsAlreadyUsed, Shown(view, NameBox));
            Select(view, 1);
            Assert.Equal("", Shown(view, NameBox));
        }

        [Fact]
        public void AddVariableAndRemoveVariableChangeTheTableAndTheLogicContext()
        {
            using var host = new PluginHost();
            var view = Open(host);

            // The added variable becomes row 3: Boolean, register 1, bit 0, function 01, period
            // 100.
            Tool(view, ViewTexts.AddVariableCommandText);
            Assert.Equal("C1Bit0|Boolean|1|0|01 - Reading coils|100|", Rows(view)[3]);
            // Read the logic string as name, type, register, bit, count, function, period, quoted
            // comment, write-on-change. This one is a Coil with one register.
            Assert.Contains("C1Bit0 Coil r1 b0 c1 ReadCoils p100 '' False", Logic(host));

            // Removing acts on the selected row, so the new row is selected first.
            Select(view, 3);
            Tool(view, ViewTexts.RemoveVariableCommandText);
            Assert.Equal(new[] { "Pump", "Temperature", "Setpoint" }, host.TableNames(host.Device("Boiler")));
            Assert.DoesNotContain(Logic(host), item => item.StartsWith("C1Bit0"));
        }

        [Fact]
        public void RefusedAddWarnsAndABoundVariableIsNotRemoved()
        {
            using var host = new PluginHost();
            var view = Open(host);

            // The logic context holds a variable on register 1 that the plug-in does not know, so it refuses the new one.
            host.Logic.Handle(new AddNewVariableToSlaveDeviceCommand(new RemoteNetworkVariableData(Guid.NewGuid(), "Hidden", VariableType.Coil,
                1, 0, "", ModbusFunction.ReadCoils, 100, 1, Guid.Empty, false), DeviceId(host)));
            Tool(view, ViewTexts.AddVariableCommandText);
            Assert.Single(host.Logic.Warnings, warning => warning.Contains("Hidden"));
            // The table keeps its three rows, but the logic context holds four variables: the
            // three samples plus Hidden.
            Assert.Equal(3, Rows(view).Length);
            Assert.Equal(4, Logic(host).Length);

            // Pump becomes Temperature's command variable, and so stays.
            Select(view, 1);
            ((Button)Field(view, "nButton1")).PerformClick();
            // Pump is now referenced as Temperature's command variable, so removing it is refused
            // in both the table and the logic context.
            Select(view, 0);
            Tool(view, ViewTexts.RemoveVariableCommandText);
            Assert.Equal(new[] { "Pump", "Temperature", "Setpoint" }, host.TableNames(host.Device("Boiler")));
            Assert.Contains(Logic(host), item => item.StartsWith("Pump "));
        }

        [Fact]
        public void AValidEditIsStoredShownInTheRowAndSentToTheLogicContext()
        {
            using var host = new PluginHost();
            var view = Open(host);

            // Temperature is a Float point variable that the logic context holds with a count of
            // 2.
            Select(view, 1);
            Enter(view, RegisterBox, "12");

            // The committed register shows both in the grid row and in the logic context's copy.
            Assert.Equal("Temperature|Float point|12||03 - Reading holding registers|100|", Rows(view)[1]);
            Assert.Contains("Temperature HoldingRegister r12 b0 c2 ReadHoldingRegisters p100 '' False", Logic(host));
            // Leaving the row and coming back reads the value back from the model rather than from
            // the text box.
            Select(view, 0);
            Select(view, 1);
            Assert.Equal("12", Field(view, RegisterBox).Text);

            // With a function its type does not offer, an edit is still stored and the function is marked.
            host.Logic.Publish(new ModbusFunctionChangedEvent(ModbusFunction.WriteCoil, LogicVariables(host)[1].UniqueId, DeviceId(host)));
            // The stored function 05 is not among the ones a Float point variable offers, but the
            // register edit still reaches the logic context.
            Enter(view, RegisterBox, "14");
            Assert.Equal(ViewTexts.ModbusFunctionNotDefined, Shown(view, FunctionBox));
            Assert.Contains(Logic(host), item => item.StartsWith("Temperature HoldingRegister r14 "));
        }

        [Fact]
        public void AnInvalidValueShowsItsErrorBesideTheFieldAndIsNotStored()
        {
            using var host = new PluginHost();
            var view = Open(host);
            // This snapshot shows that none of the rejected values below reach the logic context.
            var before = Logic(host);

            // These names start with a digit, contain an underscore, contain a space, and are 36
            // characters long. The test expects each one to be refused.
            foreach (var name in new[] { "1Pump", "Pump_read", "Pump Two", new string('P', 36) })
            {
                Enter(view, NameBox, name);
                Assert.NotEqual("", Shown(view, NameBox));
            }

            // 65536 is one past the highest register accepted below, and a non-number such as "x"
            // gets the same range message.
            Enter(view, RegisterBox, "65536");
            Assert.Equal(Texts.RegisterRange, Shown(view, RegisterBox));
            Enter(view, RegisterBox, "x");
            Assert.Equal(Texts.RegisterRange, Shown(view, RegisterBox));
            // Bit 16 is one past the highest accepted bit (15), and period -1 is below the lowest
            // (0).
            Enter(view, BitBox, "16");
            Assert.Equal(Texts.BitRange, Shown(view, BitBox));
            Enter(view, PeriodBox, "-1");
            Assert.Equal(Texts.PeriodRange, Shown(view, PeriodBox));

            // The row still shows Pump's sample values, so a rejected edit is kept out of the
            // model as well as out of the logic context.
            Assert.Equal("Pump|Boolean|0|0|01 - Reading coils|100|", Rows(view)[0]);
            Assert.Equal(before, Logic(host));

            // The longest name and the highest values are accepted, and each clears its error.
            Enter(view, NameBox, "P" + new string('1', 34));
            Enter(view, RegisterBox, "65535");
            Enter(view, BitBox, "15");
            Enter(view, PeriodBox, "0");
            Assert.Equal("P" + new string('1', 34) + "|Boolean|65535|15|01 - Reading coils|0|", Rows(view)[0]);
            // Each accepted value clears the message that its earlier rejected value left beside
            // the field.
            Assert.Equal("", view.SelectedVariableViewModel.Error);
            Assert.Equal(new[] { "", "", "", "" }, new[] { NameBox, RegisterBox, BitBox, PeriodBox }.Select(field => Shown(view, field)));
        }

        [Fact]
        public void TypeFunctionCountPeriodCommentAndWriteOnChangeFollowEachOther()
        {
            using var host = new PluginHost();
            var view = Open(host);

            // Boolean to 32-bits: the function is reset to the first one offered, the count box replaces the bit box.
            Choose(view, TypeBox, 1);
            Assert.Equal("03 - Reading holding registers", Field(view, FunctionBox).Text);
            Assert.Equal(new[] { "03 - Reading holding registers", "04 - Reading input registers", "06 - Writing single register",
                "16 - Writing multiple registers" }, ((ComboBox)Field(view, FunctionBox)).Items.Cast<object>().Select(item => item.ToString()));
            Assert.False(Field(view, BitBox).Visible);
            Assert.True(Field(view, CountBox).Visible);
            // Count index 1 gives a count of 2 in the logic string below.
            Choose(view, CountBox, 1);

            // A writing function switches the period label and shows the write-on-change box.
            Assert.False(Field(view, ByChangingBox).Visible);
            // Index 2 is "06 - Writing single register".
            Choose(view, FunctionBox, 2);
            Assert.Equal(ViewTexts.WritingFunctionPeriodLabelText, Field(view, PeriodLabel).Text);
            Assert.True(Field(view, ByChangingBox).Visible);
            ((CheckBox)Field(view, ByChangingBox)).Checked = true;

            // The disabled period shows as its text in the grid and goes to the logic context as
            // -1.
            Enter(view, PeriodBox, ViewTexts.PeriodDisabled);
            // The comment box commits on leaving, not on Enter.
            Leave(view, CommentBox, "Main pump");

            Assert.Equal("Pump|32-bits|0||06 - Writing single register|Disabled|Main pump", Rows(view)[0]);
            // A 32-bits variable is held in the logic context as InputRegister with count 2,
            // written with WriteHoldingRegister.
            Assert.Contains("Pump InputRegister r0 b0 c2 WriteHoldingRegister p-1 'Main pump' True", Logic(host));

            // Back to Boolean: one register, the bit box again, a reading function.
            Choose(view, TypeBox, 0);
            Assert.True(Field(view, BitBox).Visible);
            Assert.Equal(ViewTexts.ReadingFunctionPeriodLabelText, Field(view, PeriodLabel).Text);
            // Going back to Boolean resets the type, count and function. The period, comment and
            // write-on-change flag are kept.
            Assert.Contains("Pump Coil r0 b0 c1 ReadCoils p-1 'Main pump' True", Logic(host));
        }

        [Fact]
        public void OverlappingRegistersGiveAnErrorAndMarkBothRowsUntilMended()
        {
            using var host = new PluginHost();
            var view = Open(host);

            // Setpoint gets type index 2, which the logic context holds as HoldingRegister. It is
            // then moved to register 11, inside the registers 10 and 11 that Temperature's count
            // of 2 covers.
            Select(view, 2);
            Choose(view, TypeBox, 2);
            Enter(view, RegisterBox, "11");

            // The error names the variable that is overlapped, and both rows are marked in Khaki.
            Assert.Contains("Temperature", Shown(view, RegisterBox));
            Assert.Equal(new[] { false, true, true }, Grid(view).Rows.Cast<DataGridViewRow>().Select(row => row.Cells[0].Style.BackColor == System.Drawing.Color.Khaki));
            // The type change is stored, but the overlapping register is not, so the logic context
            // keeps register 20.
            Assert.Contains("Setpoint HoldingRegister r20 b0 c2 ReadHoldingRegisters p100 '' False", Logic(host));

            // Register 12 overlaps nothing, so the error and both marks go away and the register
            // is stored.
            Enter(view, RegisterBox, "12");
            Assert.Equal("", Shown(view, RegisterBox));
            Assert.All(Grid(view).Rows.Cast<DataGridViewRow>(), row => Assert.NotEqual(System.Drawing.Color.Khaki, row.Cells[0].Style.BackColor));
            Assert.Contains("Setpoint HoldingRegister r12 b0 c2 ReadHoldingRegisters p100 '' False", Logic(host));
        }

        [Fact]
        public void CommandVariableIsTheOneTheLogicContextSelectsAndCancelKeepsIt()
        {
            using var host = new PluginHost();
            var view = Open(host);
            // Temperature starts with no command variable, so the box shows the "not selected"
            // text.
            Select(view, 1);
            Assert.Equal(Texts.NotSelected, Field(view, CommandBox).Text);

            ((Button)Field(view, "nButton1")).PerformClick();
            Assert.Equal("Pump", Field(view, CommandBox).Text);
            var pump = LogicVariables(host).Single(item => item.NameVariable == "Pump").UniqueId;
            // The logic context stores the pick as Pump's UniqueId in Temperature's
            // VariableAsCommand.
            Assert.Equal(pump, LogicVariables(host).Single(item => item.NameVariable == "Temperature").VariableAsCommand);

            // A chooser that returns null acts as a cancel. The earlier pick stays, and it
            // survives reselecting the row.
            host.Logic.ChooseVariable = _ => null;
            ((Button)Field(view, "nButton1")).PerformClick();
            Assert.Equal("Pump", Field(view, CommandBox).Text);
            Select(view, 0);
            Select(view, 1);
            Assert.Equal("Pump", Field(view, CommandBox).Text);
        }

        [Fact]
        public void GenerateNamesRenamesEveryVariableFromItsMappingAndKeepsThePrefixAndPostfix()
        {
            using var host = new PluginHost();
            var view = Open(host);
            // This list collects the prefix and postfix the dialog offered each time it opened,
            // before the answer overwrites them.
            var offered = new List<string>();
            try
            {
                // The new names are prefix, mapping and postfix. For example, Pump (Boolean,
                // register 0, bit 0) becomes "Boiler" + "C0Bit0" + "X", and the two holding
                // registers become HR10 and HR20.
                RenameVariableNamesWindow.Answer = context => Rename(context, "Boiler", "X", offered, true);
                Tool(view, ViewTexts.RenameVariables);
                Assert.Equal(new[] { "BoilerC0Bit0X", "BoilerHR10X", "BoilerHR20X" }, host.TableNames(host.Device("Boiler")));
                Assert.Equal(new[] { "BoilerC0Bit0X", "BoilerHR10X", "BoilerHR20X" }, LogicVariables(host).Select(item => item.NameVariable));
                // The details panel of the selected variable shows the new name as well.
                Assert.Equal("BoilerC0Bit0X", Field(view, NameBox).Text);

                // The dialog offers the device's prefix and postfix; a cancel changes nothing, nor does a prefix that breaks the name rule.
                RenameVariableNamesWindow.Answer = context => Rename(context, "A", "B", offered, false);
                Tool(view, ViewTexts.RenameVariables);
                var errors = new List<string>();
                // Message boxes are answered by this hook, which records their text so the
                // rejection can be checked.
                MessageBoxEx.Answer = text => { errors.Add(text); return DialogResult.OK; };
                // Prefix "1" makes every name start with a digit, which breaks the name rule shown
                // in the validation test.
                RenameVariableNamesWindow.Answer = context => Rename(context, "1", "", offered, true);
                Tool(view, ViewTexts.RenameVariables);

                // The first dialog offered empty values. Both later dialogs offered Boiler/X, so
                // the cancelled A/B was never stored and the failed rename kept Boiler/X.
                Assert.Equal(new[] { "/", "Boiler/X", "Boiler/X" }, offered);
                Assert.Single(errors, text => text.StartsWith(ViewTexts.VariableNameInvalid));
                Assert.Equal(new[] { "BoilerC0Bit0X", "BoilerHR10X", "BoilerHR20X" }, host.TableNames(host.Device("Boiler")));
            }
            finally
            {
                // The hooks are static, so they are cleared even when an assertion fails and later
                // tests get the default dialogs.
                RenameVariableNamesWindow.Answer = null;
                MessageBoxEx.Answer = null;
            }
        }

        [Fact]
        public void RemoteChangesUpdateTheModelAndTheSelectedVariablesPanel()
        {
            using var host = new PluginHost();
            var view = Open(host);
            var device = DeviceId(host);
            var pump = LogicVariables(host)[0].UniqueId;
            var temperature = LogicVariables(host)[1].UniqueId;

            // Events published by the logic context for the selected Pump update its open details
            // panel directly.
            host.Logic.Publish(new RemoteVariableRegisterChangedEvent(7, 1, pump, device));
            host.Logic.Publish(new RemoteVariableBitChangedEvent(9, pump, device));
            host.Logic.Publish(new ModbusFunctionChangedEvent(ModbusFunction.WriteCoil, pump, device));
            host.Logic.Publish(new RemoteVariableNameChangedEvent("Valve", pump, pump, device));
            Assert.Equal(new[] { "Valve", "7", "9", "05 - Writing single coil" },
                new[] { NameBox, RegisterBox, BitBox, FunctionBox }.Select(field => Field(view, field).Text));

            // A variable not shown changes in the model only, and shows it when selected.
            host.Logic.Publish(new RemoteVariableTypeChangedEvent(VariableType.InputRegister, temperature, device));
            host.Logic.Publish(new RemoteVariableRegisterChangedEvent(30, 1, temperature, device));
            Assert.Equal("Valve", Field(view, NameBox).Text);
            Select(view, 1);
            // InputRegister shows as 32-bits once Temperature is selected, along with the new
            // register 30.
            Assert.Equal(new[] { "Temperature", "32-bits", "30" }, new[] { NameBox, TypeBox, RegisterBox }.Select(field => Field(view, field).Text));
            Select(view, 0);
            Assert.Equal(new[] { "Valve", "7", "9" }, new[] { NameBox, RegisterBox, BitBox }.Select(field => Field(view, field).Text));
        }

        [Fact]
        public void AVariableWithAnErrorFailsValidationAndLeavingItAsksFirst()
        {
            using var host = new PluginHost();
            var view = Open(host);
            var container = host.Device("Boiler").Container;
            var grid = Grid(view);
            // ValidateData returns null when every variable is valid.
            Assert.Null(container.ValidateData());

            // The invalid register stays in the panel, so the variable carries an error that
            // ValidateData reports by name.
            Enter(view, RegisterBox, "x");
            Assert.Equal("Cannot save configuration, variable Pump has invalid parameters.", container.ValidateData().ErrorMessage);
            Assert.Contains("Pump", container.ValidateData().ErrorMessage);

            var asked = new List<string>();
            try
            {
                // Answering Cancel to the leave prompt keeps the grid on row 0 with the invalid
                // text still in place.
                MessageBoxEx.Answer = text => { asked.Add(text); return DialogResult.Cancel; };
                Select(view, 1);
                Assert.Equal(0, grid.CurrentRow.Index);
                Assert.Equal("x", Field(view, RegisterBox).Text);
                Assert.NotNull(container.ValidateData());

                // OK leaves the invalid edit behind.
                MessageBoxEx.Answer = text => { asked.Add(text); return DialogResult.OK; };
                // Answering OK moves to Temperature and drops Pump's invalid edit, so validation
                // passes again and Pump shows its stored register 0.
                Select(view, 1);
                Assert.Equal("Temperature", Field(view, NameBox).Text);
                Assert.Null(container.ValidateData());
                Select(view, 0);
                Assert.Equal("0", Field(view, RegisterBox).Text);
                // The prompt appeared once for each attempt to leave Pump.
                Assert.Equal(2, asked.Count(text => text == string.Format(ViewTexts.VariableHasInvalidParameters, "Pump")));
            }
            finally
            {
                MessageBoxEx.Answer = null;
            }
        }

        /// <summary>
        /// This opens the Boiler device as the configurator would, so its content is on the form
        /// and activated before the table is used.
        /// </summary>
        private static VariableTableView Open(PluginHost host)
        {
            host.Select(host.Device("Boiler"));
            return (VariableTableView)host.Device("Boiler").Container.Content;
        }

        /// <summary>
        /// The search is recursive, and Single fails if a designer name is missing or duplicated.
        /// </summary>
        private static Control Field(Control view, string name) => view.Controls.Find(name, true).Single();

        private static DataGridView Grid(Control view) => PluginHost.Find<DataGridView>(view).Single();

        /// <summary>
        /// Goes to a field, types into it and presses Enter, which commits it.
        /// </summary>
        private static void Enter(ContainerControl view, string field, string text)
        {
            // The field is made active first, because the Enter handling commits whichever field
            // is active.
            var control = Field(view, field);
            view.ActiveControl = control;
            control.Text = text;
            // ProcessCmdKey is protected, so it is called through reflection with an empty Message
            // and the Enter key.
            typeof(Control).GetMethod("ProcessCmdKey", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(view, new object[] { new Message(), Keys.Enter });
        }

        /// <summary>
        /// Types into the comment and leaves it, which commits it (Enter starts a new line there).
        /// </summary>
        private static void Leave(ContainerControl view, string field, string text)
        {
            // Moving focus to the name box is what makes the comment field commit.
            var control = Field(view, field);
            view.ActiveControl = control;
            control.Text = text;
            view.ActiveControl = Field(view, NameBox);
        }

        /// <summary>
        /// Setting SelectedIndex raises the combo box's selection change, just as a user's choice
        /// would.
        /// </summary>
        private static void Choose(Control view, string field, int index) => ((ComboBox)Field(view, field)).SelectedIndex = index;

        /// <summary>
        /// Moves to a row, then runs what the row change posted.
        /// </summary>
        private static void Select(Control view, int row)
        {
            // Setting CurrentCell triggers the row change, and DoEvents runs the work it posted.
            // Without DoEvents, the panel would still show the previous row.
            var grid = Grid(view);
            grid.CurrentCell = grid.Rows[row].Cells[0];
            System.Windows.Forms.Application.DoEvents();
        }

        /// <summary>
        /// Exactly one toolbar is expected in the view, and exactly one item with the given text.
        /// </summary>
        private static void Tool(Control view, string text) =>
            PluginHost.Find<NToolbar>(view).Single().Items.Cast<ToolStripItem>().Single(item => item.Text == text).PerformClick();

        /// <summary>
        /// The error or warning shown beside a field.
        /// </summary>
        private static string Shown(Control view, string field) =>
            ((ErrorProvider)typeof(VariableTableView).GetField("errorProvider1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view))
                .GetError(Field(view, field));

        /// <summary>
        /// FormattedValue gives the text the grid displays, such as "Disabled" or an empty bit
        /// cell, rather than the bound values.
        /// </summary>
        private static string[] Rows(Control view) =>
            Grid(view).Rows.Cast<DataGridViewRow>().Select(row => string.Join("|", row.Cells.Cast<DataGridViewCell>().Select(cell => cell.FormattedValue))).ToArray();

        /// <summary>
        /// The Boiler node's container carries the device id that logic-context commands and events
        /// need.
        /// </summary>
        private static Guid DeviceId(PluginHost host) => ((SlaveDeviceNodeContainer)host.Device("Boiler").Container).DeviceUniqueId;

        private static RemoteNetworkVariableData[] LogicVariables(PluginHost host) =>
            ((GetSlaveDeviceVariablesResult)host.Logic.Handle(new GetSlaveDeviceVariablesCommand(DeviceId(host)))).Variables;

        /// <summary>
        /// The Boiler's variables as the logic context holds them.
        /// </summary>
        private static string[] Logic(PluginHost host) => LogicVariables(host)
            .Select(v => $"{v.NameVariable} {v.Type} r{v.Register} b{v.Bit} c{v.RegisterCount} {v.Function} p{v.Period} '{v.Comment}' {v.ByChanging}").ToArray();

        /// <summary>
        /// The context passed in is the rename presenter. Its current values are recorded before
        /// they are overwritten, and the returned bool is the dialog result: true confirms, false
        /// cancels.
        /// </summary>
        private static bool? Rename(object context, string prefix, string postfix, List<string> offered, bool ok)
        {
            var presenter = (RenameVariableNamesPresenter)context;
            offered.Add(presenter.Prefix + "/" + presenter.Postfix);
            presenter.Prefix = prefix;
            presenter.Postfix = postfix;
            return ok;
        }
    }
}
