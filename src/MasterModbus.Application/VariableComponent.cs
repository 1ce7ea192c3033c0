using System.Globalization;
using DomainTemplates;
using MasterModbus.Application.BoundaryDataObjects;
using MasterModbus.Application.Variables;
using MasterModbus.Domain;
using MasterModbus.Domain.Events;

namespace MasterModbus.Application
{
    /// <summary>
    /// Keeps the variables in the repository, sends each change to the logic context and raises
    /// the domain events that keep the table rows current.
    /// </summary>
    public sealed class VariableComponent : IVariableComponent
    {
        /// <summary>
        /// The period a new variable is polled with, the one template variables without a period
        /// get.
        /// </summary>
        private const int DefaultPeriod = 100;

        private readonly IVariableModelRepository _variableModelRepository;
        private readonly ISlaveDeviceRepository _slaveDeviceRepository;
        private readonly IOutputAdapter _outputAdapter;
        private readonly ITruncateNameToMaxLengthService _truncateNameToMaxLengthService;

        public VariableComponent(IVariableModelRepository variableModelRepository, ISlaveDeviceRepository slaveDeviceRepository,
            IOutputAdapter outputAdapter, ITruncateNameToMaxLengthService truncateNameToMaxLengthService)
        {
            _variableModelRepository = variableModelRepository ?? throw new ArgumentNullException(nameof(variableModelRepository));
            _slaveDeviceRepository = slaveDeviceRepository ?? throw new ArgumentNullException(nameof(slaveDeviceRepository));
            _outputAdapter = outputAdapter ?? throw new ArgumentNullException(nameof(outputAdapter));
            _truncateNameToMaxLengthService = truncateNameToMaxLengthService ?? throw new ArgumentNullException(nameof(truncateNameToMaxLengthService));
        }

        public IEnumerable<VariableModelData> GetDeviceVariables(Guid deviceUniqueId) =>
            _variableModelRepository.GetByDeviceUniqueId(deviceUniqueId).Select(variable => variable.ToData()).ToList();

        /// <summary>
        /// An unknown id, such as the empty row of a device without variables, gets an empty
        /// variable.
        /// </summary>
        public VariableModelData GetVariable(Guid variableUniqueId) =>
            (_variableModelRepository.LoadByUniqueId(variableUniqueId) ?? new VariableModel { UniqueId = variableUniqueId, Name = string.Empty, Comment = string.Empty }).ToData();

        /// <summary>
        /// A bit variable read with ReadCoils, the first type and function the editor offers, on
        /// the first register no variable of the device takes, named from that mapping between the
        /// device's prefix and postfix (the mapping alone when they break the name rule). It is
        /// stored only after the logic context took it; a refusal throws VariableCannotAddException.
        /// </summary>
        public VariableModelData AddNewVariableToDevice(Guid deviceUniqueId)
        {
            var device = LoadDevice(deviceUniqueId);
            var deviceVariables = _variableModelRepository.GetByDeviceUniqueId(deviceUniqueId).ToList();
            var register = 0u;

            while (deviceVariables.Any(item => item.Register <= register && register < item.Register + (uint)item.RegisterCount))
            {
                register++;
            }

            var variable = new VariableModel
            {
                UniqueId = Guid.NewGuid(),
                DeviceUniqueId = deviceUniqueId,
                Type = VariableType.DiscretInput,
                Function = ModbusFunction.ReadCoils,
                Register = register,
                RegisterCount = 1,
                Period = DefaultPeriod,
                Comment = string.Empty
            };

            var mappingName = VariableNames.FromMapping(variable.Type, variable.Function, variable.Register, variable.Bit);
            var name = device.VariableNamesPrefix + mappingName + device.VariableNamesPostfix;
            variable.Name = VariableNames.MakeUnique(ValidateVariableNameProcessor.IsValidName(name) ? name : mappingName,
                candidate => _variableModelRepository.GetAll().Any(item => string.Equals(item.Name, candidate, StringComparison.CurrentCulture)),
                _truncateNameToMaxLengthService);

            _outputAdapter.AddVariable(variable.ToData(), deviceUniqueId);
            _variableModelRepository.Add(variable);
            device.VariableIds.Add(variable.UniqueId);

            return variable.ToData();
        }

        public void AddVariableToDevice(VariableModelData variableData, Guid deviceUniqueId)
        {
            _variableModelRepository.Add(VariableModel.FromData(variableData, deviceUniqueId));

            var device = LoadDevice(deviceUniqueId);
            if (!device.VariableIds.Contains(variableData.UniqueId))
            {
                device.VariableIds.Add(variableData.UniqueId);
            }
        }

        /// <summary>
        /// The logic context removes it first; a refusal throws VariableCannotRemoveException and
        /// changes nothing.
        /// </summary>
        public void RemoveVariableFromDeviceByUniqueId(Guid variableUniqueId, Guid deviceUniqueId)
        {
            _outputAdapter.RemoveVariableByUniqueId(variableUniqueId, deviceUniqueId);
            _variableModelRepository.Remove(variableUniqueId);
            LoadDevice(deviceUniqueId).VariableIds.Remove(variableUniqueId);
        }

        /// <summary>
        /// The command variable triggers the write, so, as for a device's poll variable, only
        /// discrete bindings are offered. A cancel throws OperationCanceledException and changes
        /// nothing; a result without a variable clears the link.
        /// </summary>
        public string? SelectVariableAsCommand(Guid variableUniqueId, Guid deviceUniqueId)
        {
            var variable = LoadVariable(variableUniqueId);
            var selected = _outputAdapter.SelectVariable(variable.VariableAsCommand, new BaseCriteriaData[] { new BindingTypeCriteriaData(BindingType.DiscreteInput) });
            var oldValue = variable.VariableAsCommand;

            variable.VariableAsCommand = selected.UniqueId;
            _outputAdapter.NotifyOnVariableAsCommandChanging(oldValue, selected.UniqueId, variableUniqueId, deviceUniqueId);

            return selected.UniqueId == Guid.Empty ? null : selected.VariableName;
        }

        public string GetVariableNameAsCommand(Guid variableUniqueId) => _outputAdapter.GetVariableByUniqueId(variableUniqueId).VariableName;

        public void SetVariableType(ChangeValueCommand command, IValidateValueProcessor processor) => Change(command, processor);

        public void SetVariableRegister(ChangeValueCommand command, IValidateValueProcessor processor) => Change(command, processor);

        public void SetVariableRegisterCount(ChangeValueCommand command, IValidateValueProcessor processor) => Change(command, processor);

        public void SetVariableBit(ChangeValueCommand command, IValidateValueProcessor processor) => Change(command, processor);

        public void SetModbusFunction(ChangeValueCommand command, IValidateValueProcessor processor) => Change(command, processor);

        public void SetVariableName(ChangeValueCommand command, IValidateValueProcessor processor) => Change(command, processor);

        public void DisablePollingPeriod(Guid variableUniqueId, Guid deviceUniqueId) => ChangePollingPeriod(-1, variableUniqueId, deviceUniqueId);

        public int ParsePeriod(object period)
        {
            return int.TryParse(Convert.ToString(period, CultureInfo.CurrentCulture), NumberStyles.Integer, CultureInfo.CurrentCulture, out var value) && value >= 0
                ? value
                : throw new InvalidOperationException(MasterModbus.Properties.Resources.PeriodRange);
        }

        public void ChangePollingPeriod(int period, Guid variableUniqueId, Guid deviceUniqueId)
        {
            LoadVariable(variableUniqueId).Period = period;
            _outputAdapter.NotifyOnVariablePeriodChanging(period, variableUniqueId, deviceUniqueId);
            DomainEvents.Raise(new PeriodChangedEvent(variableUniqueId, period));
        }

        public void SetWritingByChanging(bool byChanging, Guid variableUniqueId, Guid deviceUniqueId)
        {
            LoadVariable(variableUniqueId).ByChanging = byChanging;
            _outputAdapter.NotifyOnVariableByChanging(byChanging, variableUniqueId, deviceUniqueId);
        }

        public void SetVariableComment(string comment, Guid variableUniqueId, Guid deviceUniqueId)
        {
            LoadVariable(variableUniqueId).Comment = comment;
            _outputAdapter.NotifyOnVariableCommentChanging(comment, variableUniqueId, deviceUniqueId);
            DomainEvents.Raise(new VariableCommentChangedEvent(variableUniqueId, comment));
        }

        /// <summary>
        /// Runs the chain and stores every field its result carries. The chain's address processor
        /// has already given the address (register, bit, count, function, type) to the logic
        /// context, so only a new name is sent from here. A field missing from the result (its
        /// check failed) keeps its stored value; an exception stores nothing.
        /// </summary>
        private void Change(ChangeValueCommand command, IValidateValueProcessor processor)
        {
            var variable = LoadVariable(command.VariableUniqueId);
            var result = processor.Handle(new ChangeValueCommandWithVariableModel(command, variable));

            var nameChanged = result.Name != null && result.Name != variable.Name;
            var typeChanged = result.VariableType != null && result.VariableType != variable.Type;
            var addressChanged = (result.Register != null && result.Register != variable.Register) || (result.Bit != null && result.Bit != variable.Bit);
            var functionChanged = result.Function != null && result.Function != variable.Function;

            variable.Name = result.Name ?? variable.Name;
            variable.Type = result.VariableType ?? variable.Type;
            variable.Register = result.Register ?? variable.Register;
            variable.Bit = result.Bit ?? variable.Bit;
            variable.RegisterCount = result.RegisterCount ?? variable.RegisterCount;
            variable.Function = result.Function ?? variable.Function;

            if (nameChanged)
            {
                _outputAdapter.NotifyOnVariableNameChanging(variable.Name, variable.UniqueId, command.DeviceUniqueId);
                DomainEvents.Raise(new VariableNameChangedEvent(variable.UniqueId, variable.Name));
            }

            if (typeChanged)
            {
                DomainEvents.Raise(new VariableTypeChangedEvent(variable.UniqueId, variable.Type, variable.Bit));
            }

            if (addressChanged)
            {
                DomainEvents.Raise(new RegisterChangedEvent(variable.UniqueId, variable.Register, variable.Bit, variable.Type));
            }

            if (functionChanged)
            {
                DomainEvents.Raise(new ModbusFunctionChangedEvent(variable.UniqueId, variable.Function));
            }
        }

        private VariableModel LoadVariable(Guid variableUniqueId) =>
            _variableModelRepository.LoadByUniqueId(variableUniqueId) ?? throw new InvalidOperationException();

        private SlaveDevice LoadDevice(Guid deviceUniqueId) =>
            _slaveDeviceRepository.LoadByUniqueId(deviceUniqueId) ?? throw new InvalidOperationException();
    }
}
