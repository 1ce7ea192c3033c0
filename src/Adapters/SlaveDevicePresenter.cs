/*
 * Connects a WinForms editor for slave devices and their variables to the application components.
 * It keeps the table rows of the selected device in TableVariableViewModels, builds the detail
 * VariableViewModel for the chosen row, and turns each field edit into a ChangeValueCommand. Each
 * Convert or Change method copies the current view model values, swaps in the one edited value,
 * wraps a chain of validation and display processors around the edit, and hands both to the
 * variable component. Combo-box indexes map to enum values through two display-text dictionaries
 * whose enumeration order defines the index order. Table rows are updated by domain-event handlers
 * that RegisterVariableDomainEvents routes to the VariableTablePresenter.
 */
using DomainTemplates;
using MasterModbus.Application;
using MasterModbus.Application.BoundaryDataObjects;
using MasterModbus.Application.Variables;
using MasterModbus.Domain;
using MasterModbus.Presentation.Properties;
using Nevron.UI.WinForm.Controls;
using Jalmenex.ExternalInterfaces;
using Jalmenex.General;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace MasterModbus.Presentation.Adapters
{
    internal sealed class SlaveDevicePresenter : ISlaveDevicePresenter
    {
        /// <summary>
        /// Every dependency except the two display-text dictionaries is null-checked here. The
        /// dictionaries are also passed to the VariableTablePresenter, so table rows and the detail
        /// view use the same texts.
        /// </summary>
        public SlaveDevicePresenter(IVariableComponent variableComponent, ISlaveDevicesComponent slaveDevicesComponent, IViewModelFactory<SlaveDeviceTopViewModel> viewModelFactory,
            IDictionary<VariableType, string> typeValues, IDictionary<ModbusFunction, string> modbusFunctionValues, Domain.ISlaveDeviceRepository slaveDeviceRepository,
            Domain.IVariableModelRepository variableModelRepository, IOutputAdapter outputAdapter, ITruncateNameToMaxLengthService truncateNameToMaxLengthService,
            IShowInformationalMessageService showInformationalMessageService)
        {
            _variableComponent = variableComponent ?? throw new ArgumentNullException(nameof(variableComponent));
            _slaveDevicesComponent = slaveDevicesComponent ?? throw new ArgumentNullException(nameof(slaveDevicesComponent));
            _typeValues = typeValues;
            _modbusFunctionValues = modbusFunctionValues;
            _slaveDeviceRepository = slaveDeviceRepository ?? throw new ArgumentNullException(nameof(slaveDeviceRepository));
            _variableModelRepository = variableModelRepository ?? throw new ArgumentNullException(nameof(variableModelRepository));
            _outputAdapter = outputAdapter ?? throw new ArgumentNullException(nameof(outputAdapter));
            _truncateNameToMaxLengthService = truncateNameToMaxLengthService ?? throw new ArgumentNullException(nameof(truncateNameToMaxLengthService));
            _showInformationalMessageService = showInformationalMessageService ?? throw new ArgumentNullException(nameof(showInformationalMessageService));
            _viewModelFactory = viewModelFactory ?? throw new ArgumentNullException(nameof(viewModelFactory));
            TableVariableViewModels = new SourceList<VariableViewModelOfTable>();
            // Starting with an empty-id device view model means SelectedDeviceViewModel and the
            // name prefix and postfix properties have an object to read before any device is
            // chosen.
            _deviceViewModel = new SlaveDeviceViewModel(Guid.Empty);

            // Built last because it receives this presenter and the two dictionaries, and both
            // must already be assigned.
            _variableTablePresenter = new VariableTablePresenter(this, _modbusFunctionValues, _typeValues);
        }

        /// <summary>
        /// Replaces both selections with empty placeholders rather than null, so bindings on the
        /// selected variable always have an object to read.
        /// </summary>
        public void ResetDeviceViewModel()
        {
            _deviceViewModel.SelectedVariable = VariableViewModel.AsEmpty();
            _deviceViewModel.SelectedVariableOfTable = VariableViewModelOfTable.AsEmpty();
        }

        private readonly IVariableComponent _variableComponent;
        private readonly ISlaveDevicesComponent _slaveDevicesComponent;
        private readonly IViewModelFactory<SlaveDeviceTopViewModel> _viewModelFactory;
        /// <summary>
        /// Maps each variable type to its display text. The enumeration order of this dictionary is
        /// the combo-box index order: ConvertVariableTypeFromIndex picks the entry at a given
        /// position, and TypeValues is built from the Values in the same order.
        /// </summary>
        private readonly IDictionary<VariableType, string> _typeValues;
        /// <summary>
        /// Maps each Modbus function to its display text. The texts must be distinct, because a
        /// selected text is turned back into a function by searching for it in this dictionary.
        /// </summary>
        private readonly IDictionary<ModbusFunction, string> _modbusFunctionValues;
        private readonly Domain.ISlaveDeviceRepository _slaveDeviceRepository;
        private readonly Domain.IVariableModelRepository _variableModelRepository;
        private readonly IOutputAdapter _outputAdapter;
        private readonly ITruncateNameToMaxLengthService _truncateNameToMaxLengthService;
        private readonly IShowInformationalMessageService _showInformationalMessageService;
        /// <summary>
        /// The device whose variables fill TableVariableViewModels. It is replaced through the
        /// SelectedDeviceViewModel setter so that the table is reloaded with it.
        /// </summary>
        private SlaveDeviceViewModel _deviceViewModel;
        private readonly VariableTablePresenter _variableTablePresenter;

        /// <summary>
        /// Rows of the variable table for the selected device. They are reloaded on device
        /// selection and patched by Add and Remove here, and by the domain-event handlers.
        /// </summary>
        public SourceList<VariableViewModelOfTable> TableVariableViewModels { get; }
        /// <summary>
        /// Stays null until CreateSlaveDeviceTopViewModel runs. SelectStatusVariable and
        /// SelectPollVariable read its DeviceUniqueId, so they need that call first.
        /// </summary>
        public SlaveDeviceTopViewModel SlaveDeviceTopViewModel { get; private set; }

        public SlaveDeviceViewModel SelectedDeviceViewModel
        {
            get
            {
                return _deviceViewModel;
            }
            // The value must not be null, since its DeviceUniqueId is read right after it is
            // stored. The steps run in order: rows are rebuilt, the first row is selected, and the
            // detail view model is built for that row.
            set
            {
                _deviceViewModel = value;
                TableVariableViewModels.Clear();
                // The old rows are cleared first, so the list never mixes variables from two
                // devices.
                TableVariableViewModels.AddRange(_variableComponent.GetDeviceVariables(value.DeviceUniqueId).Select(_variableTablePresenter.CreateVariableViewModelOfTable), false);
                // With no variables, the selection becomes an empty placeholder instead of null.
                value.SelectedVariableOfTable = TableVariableViewModels.ElementAtOrDefault(0) ?? VariableViewModelOfTable.AsEmpty();
                // For an empty placeholder row, the detail view model is built from whatever the
                // component returns for that row's VariableUId.
                value.SelectedVariable = CreateVariableViewModel(value.SelectedVariableOfTable.VariableUId, value.DeviceUniqueId);
            }
        }

        /// <summary>
        /// The two items stand for one and two registers. Their positions match
        /// ConvertRegisterCountFromIndex: index 0 gives 1 register and index 1 gives 2.
        /// </summary>
        internal static object[] CreateRegisterCountValues() => new object[] { new NListBoxItem("1", -1, false, 0, new Size(0, 0)), new NListBoxItem("2", -1, false, 0, new Size(0, 0)) };

        /// <summary>
        /// Builds the detail view model through the private overload, then adds a duplicate-name
        /// warning on top. A warning is not an error, so the clash is shown without blocking the
        /// edit.
        /// </summary>
        internal VariableViewModel CreateVariableViewModel(Guid variableUniqueId, Guid deviceUniqueId)
        {
            var variableData = _variableComponent.GetVariable(variableUniqueId);
            var viewModel = CreateVariableViewModel(variableData, deviceUniqueId);

            // Compares against every variable model the repository returns, skipping only the
            // variable itself. The comparison uses the current culture and is case-sensitive, so
            // "Temp" and "temp" do not clash.
            if (_variableModelRepository.GetAll().Where(variableModel => !variableModel.UniqueId.Equals(viewModel.VariableUniqueId)).Any(variableModel => string.Equals(variableModel.Name, viewModel.Name, StringComparison.CurrentCulture)))
            {
                viewModel.SetWarningMessage(nameof(viewModel.Name), MasterModbus.Properties.Resources.NameVariableIsAlreadyUsed);
            }

            return viewModel;
        }

        /// <summary>
        /// Only appends a row for the new variable. The current selection and the detail view model
        /// are left as they are.
        /// </summary>
        internal void AddNewVariableToDevice(SlaveDeviceViewModel deviceViewModel)
        {
            var variableData = _variableComponent.AddNewVariableToDevice(deviceViewModel.DeviceUniqueId);
            var variableViewModel = _variableTablePresenter.CreateVariableViewModelOfTable(variableData);
            TableVariableViewModels.Add(variableViewModel);
        }

        /// <summary>
        /// Acts on the currently selected row of SelectedDeviceViewModel, not on a row passed in.
        /// </summary>
        internal void RemoveSelectedVariableFromDevice()
        {
            var deviceViewModel = SelectedDeviceViewModel;
            var tableVariableViewModel = deviceViewModel.SelectedVariableOfTable;
            // The variable is removed in the component before the view is touched. If this call
            // throws, the table and the selection stay unchanged.
            _variableComponent.RemoveVariableFromDeviceByUniqueId(tableVariableViewModel.VariableUId, deviceViewModel.DeviceUniqueId);
            // Both selections are reset before the row leaves the list, so no selection points at
            // a row that is gone.
            deviceViewModel.SelectedVariableOfTable = VariableViewModelOfTable.AsEmpty();
            deviceViewModel.SelectedVariable = VariableViewModel.AsEmpty();
            TableVariableViewModels.Remove(tableVariableViewModel);
            // The intersection list is replaced with an empty one, because it could still refer to
            // the removed variable.
            deviceViewModel.IntersectedVariables = new List<VariableViewModelOfTable>();
        }

        /// <summary>
        /// An OperationCanceledException from the component ends the call with the view model
        /// untouched. A completed selection also clears any earlier error on the field, because no
        /// error message is passed.
        /// </summary>
        internal void SelectVariableAsCommand(VariableViewModel variableViewModel)
        {
            try
            {
                var selectedVariableName = _variableComponent.SelectVariableAsCommand(variableViewModel.VariableUniqueId, variableViewModel.DeviceUniqueId);
                // A null name means nothing was selected, and the NotSelected resource text is
                // shown instead.
                UpdateVariableViewModelByVariableAsCommand(variableViewModel, selectedVariableName ?? MasterModbus.Properties.Resources.NotSelected);
            }
            catch (OperationCanceledException)
            {
            }
        }

        /// <summary>
        /// An OperationCanceledException leaves the status name as it was. A null result shows the
        /// NotSelected text.
        /// </summary>
        internal void SelectStatusVariable()
        {
            try
            {
                var statusVariableName = _slaveDevicesComponent.SelectStatusVariable(SlaveDeviceTopViewModel.DeviceUniqueId);

                SlaveDeviceTopViewModel.StatusVariableName = statusVariableName ?? MasterModbus.Properties.Resources.NotSelected;
            }
            catch (OperationCanceledException)
            {
            }
        }

        /// <summary>
        /// Works the same way as SelectStatusVariable, but for the poll variable of the same top
        /// view model.
        /// </summary>
        internal void SelectPollVariable()
        {
            try
            {
                var pollVariableName = _slaveDevicesComponent.SelectPollVariable(SlaveDeviceTopViewModel.DeviceUniqueId);

                SlaveDeviceTopViewModel.PollVariableName = pollVariableName ?? MasterModbus.Properties.Resources.NotSelected;
            }
            catch (OperationCanceledException)
            {
            }
        }

        /// <summary>
        /// A null errorMessage clears the error on the field, and any other value sets it. Every
        /// UpdateVariableViewModelBy method here follows the same rule for its own field.
        /// </summary>
        private static void UpdateVariableViewModelByVariableAsCommand(VariableViewModel viewModel, string variableNameAsCommand, string errorMessage = null)
        {
            viewModel.VariableNameAsCommand = variableNameAsCommand;

            if (errorMessage == null)
            {
                viewModel.RemoveErrorMessage(nameof(viewModel.VariableNameAsCommand));
            }
            else
            {
                viewModel.SetErrorMessage(nameof(viewModel.VariableNameAsCommand), errorMessage);
            }
        }

        /// <summary>
        /// newValue is the selected index in TypeValues. The method returns TypeSelectedIndex as it
        /// reads after the component ran, so the result reflects whatever the chain wrote back into
        /// the view model.
        /// </summary>
        public object ConvertVariableTypeToIndex(object newValue, VariableViewModel viewModel, SlaveDeviceViewModel deviceViewModel)
        {
            if (deviceViewModel == null)
            {
                throw new ArgumentNullException(nameof(deviceViewModel));
            }

            var variableType = ConvertVariableTypeFromIndex(newValue);
            // A type change resets the register count: 2 for InputReg and 1 for every other type.
            // The count currently selected in the view is ignored.
            var registerCount = variableType == VariableType.InputReg ? 2 : 1;

            // The type error display is the outermost step. Inside it, address overlap is checked
            // by type, and the AndValidateProcessor revalidates every other field with its own
            // error display, so changing the type can set or clear errors on register, bit, count,
            // function and name.
            var chain = new ShowVariableTypeErrorMessageProcessor(viewModel, this, new UpdateTableByAddressIntersectingProcessor(deviceViewModel, this,
                new ValidateAddressIntersectingByTypeProcessor(_outputAdapter, new AndValidateProcessor(
                    new ShowRegisterErrorMessageProcessor(viewModel, new ValidateRegisterRangeProcessor(new ParseRegisterCommandProcessor())),
                    new ShowBitErrorMessageProcessor(viewModel, new ValidateBitRangeProcessor(new ParseBitCommandProcessor())),
                    new ShowRegisterCountErrorMessageProcessor(viewModel, this, new ValidateRegisterCountProcessor()),
                    new ShowModbusFunctionErrorMessageProcessor(viewModel, this, new ChangeModbusFunctionProcessor()),
                    new ShowVariableNameErrorMessageProcessor(viewModel, this, _showInformationalMessageService, new ValidateVariableNameProcessor(_slaveDeviceRepository, _variableModelRepository, _outputAdapter, _truncateNameToMaxLengthService)),
                    new ChangeVariableTypeProcessor()))));

            // The function list is rebuilt for the new type before the command is made, so index 0
            // below refers to the new list. For DiscretInput it holds, in dictionary order, the
            // texts of ReadDiscreteInput, ReadCoil, WriteSingleCoil and WriteMultipleCoils that
            // are present in the dictionary.
            viewModel.FunctionValues = GetModbusFunctionsByVariableType(variableType).ToList();

            // The command takes the first allowed function of the new type. If the new list is
            // empty, that becomes default(ModbusFunction).
            var command = new ChangeValueCommand(variableType, viewModel.Name, viewModel.Register, registerCount, viewModel.Bit, ConvertModbusFunctionFromIndex(0, viewModel.FunctionValues), viewModel.VariableUniqueId,
                viewModel.DeviceUniqueId, GetBitTextBoxVisible(variableType));

            _variableComponent.SetVariableType(command, chain);

            return viewModel.TypeSelectedIndex;
        }

        /// <summary>
        /// Sets how the bit and count controls look for the type, then selects the type's text in
        /// TypeValues. The index is -1 when the type has no text in the dictionary or the text is
        /// not in TypeValues.
        /// </summary>
        public void UpdateVariableViewModelByType(VariableType type, VariableViewModel viewModel, string errorMessage = null)
        {
            viewModel.BitLabelVisible = GetBitLabelVisible(type);
            viewModel.BitLabelText = GetBitLabelText(type);
            viewModel.BitTextBoxVisible = GetBitTextBoxVisible(type);
            viewModel.RegisterCountTextBoxVisible = GetRegisterCountTextBoxVisible(type);

            viewModel.TypeSelectedIndex = _typeValues.TryGetValue(type, out var typeText) ? viewModel.TypeValues.IndexOf(typeText) : -1;

            if (errorMessage == null)
            {
                viewModel.RemoveErrorMessage(nameof(viewModel.TypeSelectedIndex));
            }
            else
            {
                viewModel.SetErrorMessage(nameof(viewModel.TypeSelectedIndex), errorMessage);
            }
        }

        /// <summary>
        /// The raw register input is passed on as text, and parsing is left to
        /// ParseRegisterCommandProcessor in the chain. All other command fields come from the view
        /// model's current selections.
        /// </summary>
        public object ConvertToRegister(object register, VariableViewModel viewModel, SlaveDeviceViewModel deviceViewModel)
        {
            var variableType = ConvertVariableTypeFromIndex(viewModel.TypeSelectedIndex);
            var command = new ChangeValueCommand(variableType, viewModel.Name, register.ToString(), ConvertRegisterCountFromIndex(viewModel.RegisterCountSelectedIndex), viewModel.Bit,
                ConvertModbusFunctionFromIndex(viewModel.FunctionSelectedIndex, viewModel.FunctionValues), viewModel.VariableUniqueId, viewModel.DeviceUniqueId, GetBitTextBoxVisible(variableType));

            // Register errors are shown by the outermost step, so the inner register range check
            // has no display step of its own. Address overlap is checked against the device
            // repository, and the other fields are revalidated, each with its own error display.
            var chain = new ShowRegisterErrorMessageProcessor(viewModel, new UpdateTableByAddressIntersectingProcessor(deviceViewModel, this,
                new ValidateVariableAddressIntersectingProcessor(_slaveDeviceRepository, _outputAdapter,
                new AndValidateProcessor(
                    new ValidateRegisterRangeProcessor(new ParseRegisterCommandProcessor()),
                    new ShowBitErrorMessageProcessor(viewModel, new ValidateBitRangeProcessor(new ParseBitCommandProcessor())),
                    new ShowRegisterCountErrorMessageProcessor(viewModel, this, new ValidateRegisterCountProcessor()),
                    new ShowModbusFunctionErrorMessageProcessor(viewModel, this, new ChangeModbusFunctionProcessor()),
                    new ShowVariableTypeErrorMessageProcessor(viewModel, this, new ChangeVariableTypeProcessor()),
                    new ShowVariableNameErrorMessageProcessor(viewModel, this, _showInformationalMessageService, new ValidateVariableNameProcessor(_slaveDeviceRepository, _variableModelRepository, _outputAdapter, _truncateNameToMaxLengthService))))));

            _variableComponent.SetVariableRegister(command, chain);

            // Returns the Register text as it reads after the component ran, not the raw input.
            return viewModel.Register;
        }

        /// <summary>
        /// The view always receives the register as decimal text. For example, 40 becomes "40".
        /// </summary>
        public void UpdateVariableViewModelByRegister(uint register, VariableViewModel viewModel, string errorMessage = null)
        {
            viewModel.Register = register.ToString();

            if (errorMessage == null)
            {
                viewModel.RemoveErrorMessage(nameof(viewModel.Register));
            }
            else
            {
                viewModel.SetErrorMessage(nameof(viewModel.Register), errorMessage);
            }
        }

        /// <summary>
        /// selectedIndex is a position in the count list, so index 1 becomes 2 registers in the
        /// command.
        /// </summary>
        public object ConvertToRegisterCount(object selectedIndex, VariableViewModel viewModel, SlaveDeviceViewModel deviceViewModel)
        {
            var variableType = ConvertVariableTypeFromIndex(viewModel.TypeSelectedIndex);
            var command = new ChangeValueCommand(variableType, viewModel.Name, viewModel.Register,
                ConvertRegisterCountFromIndex(Convert.ToInt32(selectedIndex)), viewModel.Bit,
                ConvertModbusFunctionFromIndex(viewModel.FunctionSelectedIndex, viewModel.FunctionValues),
                viewModel.VariableUniqueId, viewModel.DeviceUniqueId, GetBitTextBoxVisible(variableType));

            // Built like the register chain, but with the count error display outermost and the
            // count check unwrapped inside.
            var chain = new ShowRegisterCountErrorMessageProcessor(viewModel, this, new UpdateTableByAddressIntersectingProcessor(deviceViewModel, this,
                new ValidateVariableAddressIntersectingProcessor(_slaveDeviceRepository, _outputAdapter, new AndValidateProcessor(
                    new ValidateRegisterCountProcessor(),
                    new ShowRegisterErrorMessageProcessor(viewModel, new ValidateRegisterRangeProcessor(new ParseRegisterCommandProcessor())),
                    new ShowBitErrorMessageProcessor(viewModel, new ValidateBitRangeProcessor(new ParseBitCommandProcessor())),
                    new ShowModbusFunctionErrorMessageProcessor(viewModel, this, new ChangeModbusFunctionProcessor()),
                    new ShowVariableTypeErrorMessageProcessor(viewModel, this, new ChangeVariableTypeProcessor()),
                    new ShowVariableNameErrorMessageProcessor(viewModel, this, _showInformationalMessageService, new ValidateVariableNameProcessor(_slaveDeviceRepository, _variableModelRepository, _outputAdapter, _truncateNameToMaxLengthService))))));

            _variableComponent.SetVariableRegisterCount(command, chain);

            return viewModel.RegisterCountSelectedIndex;
        }

        /// <summary>
        /// Turns a count back into a list position, so 2 registers selects index 1. A count of 0
        /// would give -1.
        /// </summary>
        internal void UpdateVariableViewModelByRegisterCount(int registerCount, VariableViewModel viewModel, string errorMessage = null)
        {
            viewModel.RegisterCountSelectedIndex = ConvertRegisterCountToIndex(registerCount);

            if (errorMessage == null)
            {
                viewModel.RemoveErrorMessage(nameof(viewModel.RegisterCountSelectedIndex));
            }
            else
            {
                viewModel.SetErrorMessage(nameof(viewModel.RegisterCountSelectedIndex), errorMessage);
            }
        }

        /// <summary>
        /// The raw bit input goes on as text, parsed inside the chain by ParseBitCommandProcessor.
        /// </summary>
        public object ConvertToBit(object bit, VariableViewModel viewModel, SlaveDeviceViewModel deviceViewModel)
        {
            var variableType = ConvertVariableTypeFromIndex(viewModel.TypeSelectedIndex);
            var command = new ChangeValueCommand(variableType, viewModel.Name, viewModel.Register, ConvertRegisterCountFromIndex(viewModel.RegisterCountSelectedIndex), bit.ToString(),
                ConvertModbusFunctionFromIndex(viewModel.FunctionSelectedIndex, viewModel.FunctionValues), viewModel.VariableUniqueId, viewModel.DeviceUniqueId, GetBitTextBoxVisible(variableType));

            // The bit error display is outermost, and the bit range check inside is left
            // unwrapped. The address overlap check and the revalidation of the other fields match
            // the register chain.
            var chain = new ShowBitErrorMessageProcessor(viewModel, new UpdateTableByAddressIntersectingProcessor(deviceViewModel, this,
                new ValidateVariableAddressIntersectingProcessor(_slaveDeviceRepository, _outputAdapter, new AndValidateProcessor(
                    new ValidateBitRangeProcessor(new ParseBitCommandProcessor()),
                    new ShowRegisterErrorMessageProcessor(viewModel, new ValidateRegisterRangeProcessor(new ParseRegisterCommandProcessor())),
                    new ShowRegisterCountErrorMessageProcessor(viewModel, this, new ValidateRegisterCountProcessor()),
                    new ShowModbusFunctionErrorMessageProcessor(viewModel, this, new ChangeModbusFunctionProcessor()),
                    new ShowVariableTypeErrorMessageProcessor(viewModel, this, new ChangeVariableTypeProcessor()),
                    new ShowVariableNameErrorMessageProcessor(viewModel, this, _showInformationalMessageService, new ValidateVariableNameProcessor(_slaveDeviceRepository, _variableModelRepository, _outputAdapter, _truncateNameToMaxLengthService))))));

            _variableComponent.SetVariableBit(command, chain);

            return viewModel.Bit;
        }

        internal void UpdateVariableViewModelByBit(uint bit, VariableViewModel viewModel, string errorMessage = null)
        {
            viewModel.Bit = bit.ToString();

            if (errorMessage == null)
            {
                viewModel.RemoveErrorMessage(nameof(viewModel.Bit));
            }
            else
            {
                viewModel.SetErrorMessage(nameof(viewModel.Bit), errorMessage);
            }
        }

        /// <summary>
        /// listItemIndex is a position in the current FunctionValues, turned into a function
        /// through its display text.
        /// </summary>
        public object ConvertToFunctionIndex(object listItemIndex, VariableViewModel viewModel, SlaveDeviceViewModel deviceViewModel)
        {
            var variableType = ConvertVariableTypeFromIndex(viewModel.TypeSelectedIndex);
            var command = new ChangeValueCommand(variableType, viewModel.Name, viewModel.Register, ConvertRegisterCountFromIndex(viewModel.RegisterCountSelectedIndex), viewModel.Bit,
                ConvertModbusFunctionFromIndex(Convert.ToInt32(listItemIndex), viewModel.FunctionValues), viewModel.VariableUniqueId, viewModel.DeviceUniqueId, GetBitTextBoxVisible(variableType));

            // The function error display is outermost. The function step in the
            // AndValidateProcessor has no display of its own, and the other fields are revalidated
            // as in the register chain.
            var chain = new ShowModbusFunctionErrorMessageProcessor(viewModel, this, new UpdateTableByAddressIntersectingProcessor(deviceViewModel, this,
                new ValidateVariableAddressIntersectingProcessor(_slaveDeviceRepository, _outputAdapter, new AndValidateProcessor(
                    new ChangeModbusFunctionProcessor(),
                    new ShowBitErrorMessageProcessor(viewModel, new ValidateBitRangeProcessor(new ParseBitCommandProcessor())),
                    new ShowRegisterErrorMessageProcessor(viewModel, new ValidateRegisterRangeProcessor(new ParseRegisterCommandProcessor())),
                    new ShowRegisterCountErrorMessageProcessor(viewModel, this, new ValidateRegisterCountProcessor()),
                    new ShowVariableTypeErrorMessageProcessor(viewModel, this, new ChangeVariableTypeProcessor()),
                    new ShowVariableNameErrorMessageProcessor(viewModel, this, _showInformationalMessageService, new ValidateVariableNameProcessor(_slaveDeviceRepository, _variableModelRepository, _outputAdapter, _truncateNameToMaxLengthService))))));

            _variableComponent.SetModbusFunction(command, chain);

            return viewModel.FunctionSelectedIndex;
        }

        /// <summary>
        /// The function decides three things at once: the selected index, the period label text,
        /// and whether the by-changing option is visible.
        /// </summary>
        public void UpdateVariableViewModelByFunction(ModbusFunction function, VariableViewModel viewModel, string errorMessage = null)
        {
            // The index is -1 when the function has no text, or when its text is not in the list
            // allowed for the current type.
            viewModel.FunctionSelectedIndex = _modbusFunctionValues.TryGetValue(function, out var functionText) ? viewModel.FunctionValues.IndexOf(functionText) : -1;
            viewModel.PeriodLabelText = GetPeriodLabelTextByFunction(function);
            viewModel.ByChangingVisible = IsWritingFunction(function);

            if (errorMessage == null)
            {
                viewModel.RemoveErrorMessage(nameof(viewModel.FunctionSelectedIndex));
            }
            else
            {
                viewModel.SetErrorMessage(nameof(viewModel.FunctionSelectedIndex), errorMessage);
            }
        }

        /// <summary>
        /// Returns the value the editor should show: the disabled text, the parsed period, or the
        /// original input when parsing failed, so the user's text stays in place next to the error.
        /// </summary>
        public object ChangePeriod(object period, VariableViewModel viewModel)
        {
            // Only an input exactly equal to the disabled resource text turns polling off. Any
            // other text goes to ParsePeriod.
            if (Equals(period, Properties.Resources.PeriodDisabled))
            {
                _variableComponent.DisablePollingPeriod(viewModel.VariableUniqueId, viewModel.DeviceUniqueId);
                viewModel.RemoveErrorMessage(nameof(viewModel.Period));
                return Properties.Resources.PeriodDisabled;
            }

            try
            {
                // Only an InvalidOperationException becomes a field error. Other exceptions from
                // parsing or from the period change pass through to the caller.
                var periodValue = _variableComponent.ParsePeriod(period);

                _variableComponent.ChangePollingPeriod(periodValue, viewModel.VariableUniqueId, viewModel.DeviceUniqueId);

                viewModel.RemoveErrorMessage(nameof(viewModel.Period));

                return periodValue;
            }
            catch (InvalidOperationException e)
            {
                viewModel.SetErrorMessage(nameof(viewModel.Period), e.Message);
            }

            // Reached only after a parse or change failure.
            return period;
        }

        /// <summary>
        /// The input must convert with Convert.ToBoolean. It is returned unchanged, and no error
        /// handling is done here.
        /// </summary>
        public object ChangeByChanging(object byChanging, VariableViewModel viewModel)
        {
            _variableComponent.SetWritingByChanging(Convert.ToBoolean(byChanging), viewModel.VariableUniqueId, viewModel.DeviceUniqueId);

            return byChanging;
        }

        /// <summary>
        /// The new name is passed as text, and the result is the Name read back from the view model
        /// after the chain ran.
        /// </summary>
        public object ChangeVariableName(object name, VariableViewModel viewModel, SlaveDeviceViewModel deviceViewModel)
        {
            var variableType = ConvertVariableTypeFromIndex(viewModel.TypeSelectedIndex);
            var command = new ChangeValueCommand(variableType, name.ToString(), viewModel.Register, ConvertRegisterCountFromIndex(viewModel.RegisterCountSelectedIndex), viewModel.Bit,
                ConvertModbusFunctionFromIndex(viewModel.FunctionSelectedIndex, viewModel.FunctionValues), viewModel.VariableUniqueId, viewModel.DeviceUniqueId, GetBitTextBoxVisible(variableType));

            // Built in a different shape from the other chains. The name check and an address
            // overlap check both run under the name error display. Overlap results are shown as
            // register errors, and all other fields are revalidated inside that overlap branch.
            var chain = new ShowVariableNameErrorMessageProcessor(viewModel, this, _showInformationalMessageService, new AndValidateProcessor(
                new ValidateVariableNameProcessor(_slaveDeviceRepository, _variableModelRepository, _outputAdapter, _truncateNameToMaxLengthService),
                new ShowRegisterErrorMessageProcessor(viewModel, new UpdateTableByAddressIntersectingProcessor(deviceViewModel, this,
                    new ValidateVariableAddressIntersectingProcessor(_slaveDeviceRepository, _outputAdapter, new AndValidateProcessor(
                        new ShowBitErrorMessageProcessor(viewModel, new ValidateBitRangeProcessor(new ParseBitCommandProcessor())),
                        new ShowRegisterErrorMessageProcessor(viewModel, new ValidateRegisterRangeProcessor(new ParseRegisterCommandProcessor())),
                        new ShowRegisterCountErrorMessageProcessor(viewModel, this, new ValidateRegisterCountProcessor()),
                        new ShowModbusFunctionErrorMessageProcessor(viewModel, this, new ChangeModbusFunctionProcessor()),
                        new ShowVariableTypeErrorMessageProcessor(viewModel, this, new ChangeVariableTypeProcessor())))))));

            _variableComponent.SetVariableName(command, chain);

            return viewModel.Name;
        }

        /// <summary>
        /// The error and the warning are handled separately. A null value clears its own message,
        /// so a name can carry a warning with no error, or the other way round.
        /// </summary>
        internal void UpdateVariableViewModelByName(string name, VariableViewModel viewModel, string errorMessage = null, string warningMessage = null)
        {
            viewModel.Name = name;

            if (errorMessage == null)
            {
                viewModel.RemoveErrorMessage(nameof(viewModel.Name));
            }
            else
            {
                viewModel.SetErrorMessage(nameof(viewModel.Name), errorMessage);
            }

            if (warningMessage == null)
            {
                viewModel.RemoveWarningMessage(nameof(viewModel.Name));
            }
            else
            {
                viewModel.SetWarningMessage(nameof(viewModel.Name), warningMessage);
            }
        }

        /// <summary>
        /// Any exception from the component becomes a comment error, and the input is returned as
        /// it came either way.
        /// </summary>
        internal object ChangeComment(object value, VariableViewModel viewModel)
        {
            try
            {
                _variableComponent.SetVariableComment(value.ToString(), viewModel.VariableUniqueId, viewModel.DeviceUniqueId);
                // Reached only after the comment was stored, so a later valid comment clears an
                // earlier error.
                viewModel.RemoveErrorMessage(nameof(viewModel.Comment));
            }
            catch (Exception e)
            {
                viewModel.SetErrorMessage(nameof(viewModel.Comment), e.Message);
            }

            return value;
        }

        /// <summary>
        /// Only wraps the id. Variables are loaded when the result is assigned to
        /// SelectedDeviceViewModel.
        /// </summary>
        internal SlaveDeviceViewModel CreateSlaveDeviceViewModel(Guid deviceUId) => new SlaveDeviceViewModel(deviceUId);

        /// <summary>
        /// The factory result is also stored in SlaveDeviceTopViewModel, which the status and poll
        /// selection methods act on.
        /// </summary>
        internal SlaveDeviceTopViewModel CreateSlaveDeviceTopViewModel(Guid deviceUId)
        {
            SlaveDeviceTopViewModel = _viewModelFactory.ByDeviceUniqueId(deviceUId);
            return SlaveDeviceTopViewModel;
        }

        /// <summary>
        /// Yields seven text columns lazily, so each enumeration creates new column objects.
        /// DataPropertyName binds each column by property name to the bound row objects, so the row
        /// type must expose properties with these names.
        /// </summary>
        internal IEnumerable<DataGridViewColumn> CreateDataGridColumns()
        {
            yield return new DataGridViewTextBoxColumn
            {
                HeaderText = Resources.VariableColumnName,
                Width = 100,
                DataPropertyName = nameof(VariableModelData.Name)
            };

            // This binding name is a literal rather than a nameof, so renaming the row property
            // would not be caught when compiling.
            yield return new DataGridViewTextBoxColumn
            {
                HeaderText = Resources.VariableTypeColumnName,
                Width = 100,
                DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter },
                DataPropertyName = "VariableType"
            };

            yield return new DataGridViewTextBoxColumn
            {
                HeaderText = Resources.RegisterColumnName,
                Width = 80,
                DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter },
                DataPropertyName = nameof(VariableModelData.Register)
            };

            yield return new DataGridViewTextBoxColumn
            {
                HeaderText = Resources.BitColumnName,
                Width = 80,
                DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter },
                DataPropertyName = nameof(VariableModelData.Bit)
            };

            yield return new DataGridViewTextBoxColumn
            {
                HeaderText = Resources.FunctionColumnName,
                Width = 80,
                DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter },
                DataPropertyName = nameof(VariableModelData.Function)
            };

            yield return new DataGridViewTextBoxColumn
            {
                HeaderText = Resources.PeriodColumnName,
                Width = 80,
                DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter },
                DataPropertyName = nameof(VariableModelData.Period)
            };

            yield return new DataGridViewTextBoxColumn
            {
                HeaderText = Jalmenex.ExternalInterfaces.Properties.Resources.String10,
                Width = 150,
                DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter },
                DataPropertyName = nameof(VariableModelData.Comment)
            };
        }

        /// <summary>
        /// Each handler routes one kind of variable change to the VariableTablePresenter for the
        /// table rows. The registrations are joined with Union into one IDisposable that the caller
        /// holds for as long as they should stay active.
        /// </summary>
        internal IDisposable RegisterVariableDomainEvents()
        {
            return
                DomainEvents.RegisterHandler<Domain.Events.RegisterChangedEvent>(_variableTablePresenter.UpdateRegister)
                    .Union(DomainEvents.RegisterHandler<Domain.Events.ModbusFunctionChangedEvent>(_variableTablePresenter.UpdateFunction))
                    .Union(DomainEvents.RegisterHandler<Domain.Events.PeriodChangedEvent>(_variableTablePresenter.UpdatePeriod))
                    .Union(DomainEvents.RegisterHandler<Domain.Events.VariableTypeChangedEvent>(_variableTablePresenter.UpdateVariableType))
                    .Union(DomainEvents.RegisterHandler<Domain.Events.VariableCommentChangedEvent>(_variableTablePresenter.UpdateComment))
                    .Union(DomainEvents.RegisterHandler<Domain.Events.VariableNameChangedEvent>(_variableTablePresenter.UpdateName));
        }

        /// <summary>
        /// Reloads the selected device from the repository on every read. Nothing is cached, so the
        /// value always matches the repository.
        /// </summary>
        internal string VariableNamesPrefix => _slaveDeviceRepository.LoadByUniqueId(_deviceViewModel.DeviceUniqueId).VariableNamesPrefix;

        internal string VariableNamesPostfix => _slaveDeviceRepository.LoadByUniqueId(_deviceViewModel.DeviceUniqueId).VariableNamesPostfix;

        /// <summary>
        /// Lazy filter over the function dictionary that keeps its order and yields display texts.
        /// InputReg allows the two register reads and WriteMultipleRegisters. Container also allows
        /// WriteSingleRegister. Any type without a case here gets an empty list.
        /// </summary>
        private IEnumerable<string> GetModbusFunctionsByVariableType(VariableType variableType) =>
            _modbusFunctionValues.Where(item =>
            {
                switch (item.Key)
                {
                    case ModbusFunction.ReadDiscreteInput:
                        return variableType == VariableType.DiscretInput;

                    case ModbusFunction.ReadCoil:
                        return variableType == VariableType.DiscretInput;

                    case ModbusFunction.ReadHoldingRegisters:
                        return variableType == VariableType.InputReg || variableType == VariableType.Container;

                    case ModbusFunction.ReadInputRegisters:
                        return variableType == VariableType.InputReg || variableType == VariableType.Container;

                    case ModbusFunction.WriteSingleCoil:
                        return variableType == VariableType.DiscretInput;

                    case ModbusFunction.WriteSingleRegister:
                        return variableType == VariableType.Container;

                    case ModbusFunction.WriteMultipleCoils:
                        return variableType == VariableType.DiscretInput;

                    case ModbusFunction.WriteMultipleRegisters:
                        return variableType == VariableType.InputReg || variableType == VariableType.Container;

                    case ModbusFunction.None:
                        return false;

                    // A function with no case here throws when the sequence is enumerated, such as
                    // at ToList, not when this method is called.
                    default:
                        throw new NotSupportedException();
                }
            }).Select(item => item.Value);

        /// <summary>
        /// DiscretInput and Container share one label slot. It shows the bit label for DiscretInput
        /// and the register count label for Container.
        /// </summary>
        private static bool GetBitLabelVisible(VariableType variableType)
        {
            switch (variableType)
            {
                case VariableType.DiscretInput:
                    return true;

                case VariableType.Container:
                    return true;

                default:
                    return false;
            }
        }

        private static string GetBitLabelText(VariableType variableType)
        {
            switch (variableType)
            {
                case VariableType.DiscretInput:
                    return Resources.BitLabelText;

                // For Container, the same label stands above the register count control, since
                // that type has no bit text box.
                case VariableType.Container:
                    return Resources.RegisterCountLabelText;

                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Also sent as the last argument of every ChangeValueCommand, so the bit is only
        /// meaningful for DiscretInput.
        /// </summary>
        private static bool GetBitTextBoxVisible(VariableType variableType) => variableType == VariableType.DiscretInput;

        private static string GetPeriodLabelTextByFunction(ModbusFunction function)
        {
            if (IsWritingFunction(function))
            {
                return Resources.WritingFunctionPeriodLabelText;
            }

            return Resources.ReadingFunctionPeriodLabelText;
        }

        /// <summary>
        /// Exactly the four write functions count as writing. Every read function, and None, gets
        /// the reading period label and a hidden by-changing option.
        /// </summary>
        private static bool IsWritingFunction(ModbusFunction function)
            => function == ModbusFunction.WriteSingleCoil || function == ModbusFunction.WriteSingleRegister ||
                function == ModbusFunction.WriteMultipleCoils || function == ModbusFunction.WriteMultipleRegisters;

        /// <summary>
        /// Only Container shows the register count control. InputReg has its count fixed at 2 when
        /// the type changes.
        /// </summary>
        private static bool GetRegisterCountTextBoxVisible(VariableType variableType) => variableType == VariableType.Container;

        /// <summary>
        /// A negative period shows as the disabled text. For example, -1 shows that text, while 0
        /// shows "0".
        /// </summary>
        private static string ConvertVariablePeriodTo(int period) => period >= 0 ? period.ToString() : Resources.PeriodDisabled;

        /// <summary>
        /// Inverse of ConvertRegisterCountToIndex: index 0 gives 1 register and index 1 gives 2.
        /// </summary>
        private static int ConvertRegisterCountFromIndex(int listItemIndex) => listItemIndex + 1;

        private static int ConvertRegisterCountToIndex(int registerCount) => registerCount - 1;

        /// <summary>
        /// The index is a position in the dictionary's enumeration order. An out-of-range index,
        /// such as -1 from an unselected combo box, gives the default entry and so
        /// default(VariableType).
        /// </summary>
        private VariableType ConvertVariableTypeFromIndex(object index) => _typeValues.ElementAtOrDefault(Convert.ToInt32(index)).Key;

        /// <summary>
        /// The function is resolved by matching the display text from the filtered list back to its
        /// key in _modbusFunctionValues. Display texts must therefore be unique. An index outside
        /// the list gives a null text, which matches no key and yields default(ModbusFunction).
        /// </summary>
        private ModbusFunction ConvertModbusFunctionFromIndex(int index, IEnumerable<string> functionValues)
        {
            var functionValue = functionValues.ElementAtOrDefault(index);
            return _modbusFunctionValues.FirstOrDefault(item => string.Equals(functionValue, item.Value, StringComparison.CurrentCulture)).Key;
        }

        /// <summary>
        /// Fills every field and visibility flag of a fresh view model in one step. Each list index
        /// is found by display text, so a value with no text ends up at index -1.
        /// </summary>
        private VariableViewModel CreateVariableViewModel(VariableModelData variableData, Guid deviceUniqueId)
        {
            var variableTypeValues = _typeValues.Values.ToList();
            // An unknown type falls back to an empty text, which matches no entry in the list
            // unless one of the texts is empty.
            var selectedType = _typeValues.TryGetValue(variableData.Type, out var typeText) ? typeText : string.Empty;

            var modbusFunctionValues = GetModbusFunctionsByVariableType(variableData.Type).ToList();
            var selectedFunction = _modbusFunctionValues.TryGetValue(variableData.Function, out var functionText) ? functionText : string.Empty;

            // An empty id skips the lookup and shows NotSelected. Any other id is resolved to a
            // name by the component.
            var variableNameAsCommand = object.Equals(variableData.VariableAsCommand, Guid.Empty) ? MasterModbus.Properties.Resources.NotSelected : _variableComponent.GetVariableNameAsCommand(variableData.VariableAsCommand);

            var viewModel = new VariableViewModel(variableData.UniqueId, deviceUniqueId)
            {
                TypeValues = variableTypeValues,
                TypeSelectedIndex = variableTypeValues.FindIndex(item => string.Equals(selectedType, item, StringComparison.CurrentCulture)),
                FunctionValues = modbusFunctionValues,
                FunctionSelectedIndex = modbusFunctionValues.FindIndex(item => string.Equals(selectedFunction, item, StringComparison.CurrentCulture)),
                Register = variableData.Register.ToString(),
                Bit = variableData.Bit.ToString(),
                Name = variableData.Name,
                Period = ConvertVariablePeriodTo(variableData.Period),
                VariableNameAsCommand = variableNameAsCommand,
                Comment = variableData.Comment,
                ByChanging = variableData.ByChanging,
                RegisterCountSelectedIndex = variableData.RegisterCount - 1,
                BitLabelVisible = GetBitLabelVisible(variableData.Type),
                BitLabelText = GetBitLabelText(variableData.Type),
                BitTextBoxVisible = GetBitTextBoxVisible(variableData.Type),
                PeriodLabelText = GetPeriodLabelTextByFunction(variableData.Function),
                ByChangingVisible = IsWritingFunction(variableData.Function),
                RegisterCountTextBoxVisible = GetRegisterCountTextBoxVisible(variableData.Type)
            };

            return viewModel;
        }
    }
}
