// Stand-in for the configurator's logic context (the relay program): keeps slave devices and their variables in memory and answers the plug-in's commands and events.
using System.IO;
using System.Net;
using CommandProcessor;
using CommandProcessor.Contracts;
using ProgramRelayFbd.Messages;
using ProgramRelayFbd.Messages.CommandResults;
using ProgramRelayFbd.Messages.CommandResults.Master;
using ProgramRelayFbd.Messages.Commands;
using ProgramRelayFbd.Messages.Commands.Master;
using ProgramRelayFbd.Messages.Criteria;
using ProgramRelayFbd.Messages.Events;
using ProgramRelayFbd.Messages.Events.Master;

namespace LogicContext
{
    public sealed class LogicContextStandIn : ICommandProcessor, IEventAggregator
    {
        private readonly string _deviceDescriptionPath;
        private readonly List<SlaveDeviceData> _devices = new();
        private readonly List<StoredVariable> _variables = new();
        private readonly List<IEventHandler> _handlers = new();

        /// <summary>
        /// Without a path the device description is DeviceDescription.json in the program's folder.
        /// </summary>
        public LogicContextStandIn(string? deviceDescriptionPath = null)
        {
            _deviceDescriptionPath = deviceDescriptionPath ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DeviceDescription.json");
        }

        /// <summary>
        /// Picks the variable a SelectVariableCommand answers with, from the variables meeting every criterion other
        /// than the current one; null cancels. By default the first one.
        /// </summary>
        public Func<IReadOnlyList<VariableData>, VariableData?> ChooseVariable { get; set; } = candidates => candidates.FirstOrDefault();

        public List<string> Warnings { get; } = new();

        public event Action<string>? WarningDisplayed;

        /// <summary>
        /// Fills the program with two devices and their variables, as a project opened in the configurator has.
        /// </summary>
        public void AddSampleDevices()
        {
            AddDevice(SampleDevice("Boiler", InterfaceType.SerialPort, ModbusProtocol.Rtu, "RS485_1"), new[]
            {
                SampleVariable("Pump", VariableType.Coil, 0, 1, 0, ModbusFunction.ReadCoils),
                SampleVariable("Temperature", VariableType.HoldingRegister, 10, 2, 0, ModbusFunction.ReadHoldingRegisters),
                SampleVariable("Setpoint", VariableType.InputRegister, 20, 1, 0, ModbusFunction.WriteHoldingRegister),
            });
            AddDevice(SampleDevice("Meter", InterfaceType.Network, ModbusProtocol.RtuOverTcp, "Ethernet"), new[]
            {
                SampleVariable("Energy", VariableType.InputRegister, 0, 2, 0, ModbusFunction.ReadInputRegisters),
                SampleVariable("Alarm", VariableType.Coil, 5, 1, 3, ModbusFunction.ReadDiscreteData),
            });
        }

        private static SlaveDeviceData SampleDevice(string name, InterfaceType interfaceType, ModbusProtocol protocol, string interfaceName) =>
            new(Guid.NewGuid(), name, interfaceType, protocol, 1, interfaceName, 3, 1000, IPAddress.Loopback, 502, string.Empty,
                Guid.Empty, Guid.Empty, false, false, false, 16, Array.Empty<Guid>(), new SlaveDeviceMetaData(Guid.NewGuid(), DateTime.Now),
                string.Empty, string.Empty);

        private static RemoteNetworkVariableData SampleVariable(string name, VariableType type, uint register, int registerCount, uint bit,
            ModbusFunction function) =>
            new(Guid.NewGuid(), name, type, register, bit, string.Empty, function, 100, registerCount, Guid.Empty, false);

        public CommandResult Handle(Command command)
        {
            try
            {
                return command switch
                {
                    GetSlaveDevicesCommand => new GetSlaveDevicesResult(_devices.Select(WithCurrentVariables).ToArray()),
                    GetSlaveDeviceVariablesCommand c => new GetSlaveDeviceVariablesResult(VariablesOf(Device(c.DeviceUniqueId).UniqueId).ToArray()),
                    GetVariableDescriptorCommand c => new GetVariableDescriptorResult(Variable(c.VariableUniqueId).Data),
                    ChangeVariableRegisterCommand c => ChangeAddress(c.VariableUniqueId, c.Request.Type, c.Request.Register,
                        c.Request.RegisterCount, c.Request.Bit, c.Request.Function) ?? new SuccessfulResult(),
                    ChangeVariableTypeCommand c => ChangeAddress(c.VariableUniqueId, c.Type, c.Register, c.RegisterCount, c.Bit, c.Function)
                        ?? new ChangeVariableTypeResult(c.Type, c.Function),
                    AddNewVariableToSlaveDeviceCommand c => AddVariable(c.Variable, Device(c.DeviceUniqueId).UniqueId),
                    RemoveVariableFromSlaveDeviceCommand c => Remove(new[] { Variable(c.VariableUniqueId).Data.UniqueId }, Guid.Empty),
                    UpdateSlaveDeviceCommand c => UpdateDevice(c.SlaveDevice),
                    GetProjectSettingsCommand => new GetProjectSettingsResult(File.ReadAllText(_deviceDescriptionPath)),
                    SelectVariableCommand c => SelectVariable(c),
                    AddNewSlaveDeviceCommand c => AddDevice(c.SlaveDevice, Array.Empty<RemoteNetworkVariableData>()),
                    AddNewSlaveDeviceFromTemplateCommand c => AddDevice(c.SlaveDevice, c.Variables),
                    RemoveSlaveDeviceCommand c => Remove(VariablesOf(Device(c.DeviceUniqueId).UniqueId).Select(item => item.UniqueId).ToArray(),
                        c.DeviceUniqueId),
                    DisplayWarningCommand c => DisplayWarning(c.Message),
                    _ => throw new NotSupportedException(command.GetType().FullName)
                };
            }
            catch (Exception exception)
            {
                return new FailedResult(exception);
            }
        }

        public void Subscribe(IEventHandler handler)
        {
            _handlers.Add(handler);
        }

        /// <summary>
        /// Applies the event to the variable it is about, then delivers it to every subscriber.
        /// </summary>
        public void Publish(Event @event)
        {
            Apply(@event);
            foreach (var handler in _handlers)
            {
                handler.Handle(@event);
            }
        }

        private void Apply(Event @event)
        {
            switch (@event)
            {
                case RemoteVariableRegisterChangedEvent e:
                    Change(e.VariableUniqueId, v => With(v, register: e.NewRegisterValue, registerCount: e.NewRegisterCountValue));
                    return;
                case RemoteVariableBitChangedEvent e:
                    Change(e.VariableUniqueId, v => With(v, bit: e.Bit));
                    return;
                case ModbusFunctionChangedEvent e:
                    Change(e.VariableUniqueId, v => With(v, function: e.Function));
                    return;
                case RemoteVariableNameChangedEvent e:
                    Change(e.VariableModelUId, v => With(v, name: e.Name));
                    return;
                case RemoteVariableTypeChangedEvent e:
                    Change(e.VariableModelUniqueId, v => With(v, type: e.NewType));
                    return;
            }

            // The plug-in's own events (MasterModbus.Messages.Events) are known here by name only.
            dynamic plugInEvent = @event;
            switch (@event.GetType().Name)
            {
                case "VariableNameChangedEvent":
                    Change((Guid)plugInEvent.VariableUniqueId, v => With(v, name: (string)plugInEvent.Name));
                    break;
                case "VariableCommentChangedEvent":
                    Change((Guid)plugInEvent.VariableUniqueId, v => With(v, comment: (string)plugInEvent.Comment));
                    break;
                case "VariablePollingPeriodChangedEvent":
                    Change((Guid)plugInEvent.VariableUniqueId,
                        v => With(v, period: (bool)plugInEvent.IsDisabled ? -1 : (int)plugInEvent.Period));
                    break;
                case "VariableAsCommandChangedEvent":
                    Change((Guid)plugInEvent.VariableUniqueId, v => With(v, variableAsCommand: (Guid)plugInEvent.NewValue));
                    break;
                case "VariableByChangingChangedEvent":
                    Change((Guid)plugInEvent.VariableUniqueId, v => With(v, byChanging: (bool)plugInEvent.ByChanging));
                    break;
            }
        }

        private CommandResult AddDevice(SlaveDeviceData device, IEnumerable<RemoteNetworkVariableData> variables)
        {
            _devices.Add(device);
            _variables.AddRange(variables.Select(variable => new StoredVariable(device.UniqueId, variable)));
            return new SuccessfulResult();
        }

        private CommandResult UpdateDevice(SlaveDeviceData device)
        {
            _devices[_devices.IndexOf(Device(device.UniqueId))] = device;
            return new SuccessfulResult();
        }

        private CommandResult AddVariable(RemoteNetworkVariableData variable, Guid deviceUniqueId)
        {
            var intersected = Intersected(deviceUniqueId, variable.UniqueId, variable.Type, variable.Register, variable.RegisterCount, variable.Bit);
            if (intersected.Count > 0)
            {
                return new VariableCanNotBeAddedResult(IntersectionMessage(variable.NameVariable, intersected));
            }

            _variables.Add(new StoredVariable(deviceUniqueId, variable));
            return new SuccessfulResult();
        }

        /// <summary>
        /// Stores the new address, or answers with the overlapping variables (the changed one among them) and keeps the old one.
        /// </summary>
        private CommandResult? ChangeAddress(Guid variableUniqueId, VariableType type, uint register, int registerCount, uint bit,
            ModbusFunction function)
        {
            var stored = Variable(variableUniqueId);
            var intersected = Intersected(stored.DeviceUniqueId, variableUniqueId, type, register, registerCount, bit);
            if (intersected.Count > 0)
            {
                return new VariableAddressesIntersectedResult(IntersectionMessage(stored.Data.NameVariable, intersected),
                    intersected.Select(item => item.UniqueId).Append(variableUniqueId).ToArray());
            }

            stored.Data = With(stored.Data, type: type, register: register, registerCount: registerCount, bit: bit, function: function);
            return null;
        }

        /// <summary>
        /// The device's other variables in the same register table whose registers overlap; bit variables overlap on the
        /// same register and bit.
        /// </summary>
        private List<RemoteNetworkVariableData> Intersected(Guid deviceUniqueId, Guid variableUniqueId, VariableType type, uint register,
            int registerCount, uint bit)
        {
            return VariablesOf(deviceUniqueId)
                .Where(item => item.UniqueId != variableUniqueId && item.Type == type && (type == VariableType.Coil
                    ? item.Register == register && item.Bit == bit
                    : item.Register < (long)register + registerCount && register < (long)item.Register + item.RegisterCount))
                .ToList();
        }

        private static string IntersectionMessage(string name, IEnumerable<RemoteNetworkVariableData> intersected)
        {
            return $"The registers of {name} intersect those of {string.Join(", ", intersected.Select(item => item.NameVariable))}.";
        }

        /// <summary>
        /// Removes the variables (and the device, when one is given) unless a device or variable that stays is bound to
        /// one of them.
        /// </summary>
        private CommandResult Remove(Guid[] variableUniqueIds, Guid deviceUniqueId)
        {
            var bindings = _devices.Where(device => device.UniqueId != deviceUniqueId)
                .SelectMany(device => new (string Owner, Guid Bound)[] { (device.Name, device.StatusVariableUId), (device.Name, device.PollVariableUId) })
                .Concat(_variables.Where(item => !variableUniqueIds.Contains(item.Data.UniqueId))
                    .Select(item => (Owner: item.Data.NameVariable, Bound: item.Data.VariableAsCommand)));
            foreach (var binding in bindings.Where(binding => variableUniqueIds.Contains(binding.Bound)))
            {
                return new VariableHasReferencesResult($"The variable {Variable(binding.Bound).Data.NameVariable} is bound to {binding.Owner}.");
            }

            _variables.RemoveAll(item => variableUniqueIds.Contains(item.Data.UniqueId));
            _devices.RemoveAll(device => device.UniqueId == deviceUniqueId);
            return new SuccessfulResult();
        }

        private CommandResult SelectVariable(SelectVariableCommand command)
        {
            var candidates = _variables.Select(item => item.Data)
                .Where(item => item.UniqueId != command.CurrentVariableId && command.Criteria.All(criteria => Meets(item, criteria)))
                .ToList<VariableData>();
            var chosen = candidates.Count == 0 ? null : ChooseVariable(candidates);

            return chosen == null ? new FailedResult(new OperationCanceledException()) : new SelectVariableResult(chosen);
        }

        /// <summary>
        /// A discrete-input binding takes bit variables, a holding-register binding the holding-register table's variables.
        /// </summary>
        private static bool Meets(RemoteNetworkVariableData variable, BaseCriteria criteria) => criteria switch
        {
            VariableTypeCriteria c => variable.Type == c.VariableType,
            ReferenceTypeCriteria { ReferenceType: ReferenceType.DiscreteInput } => variable.Type == VariableType.Coil,
            ReferenceTypeCriteria { ReferenceType: ReferenceType.HoldingRegister } => variable.Type == VariableType.HoldingRegister,
            ReferenceTypeCriteria { ReferenceType: ReferenceType.NoBinding } => true,
            _ => throw new NotSupportedException(criteria.GetType().FullName)
        };

        private CommandResult DisplayWarning(string message)
        {
            Warnings.Add(message);
            WarningDisplayed?.Invoke(message);
            return new SuccessfulResult();
        }

        private SlaveDeviceData Device(Guid deviceUniqueId) =>
            _devices.FirstOrDefault(device => device.UniqueId == deviceUniqueId)
            ?? throw new KeyNotFoundException($"No slave device {deviceUniqueId}.");

        private StoredVariable Variable(Guid variableUniqueId) =>
            _variables.FirstOrDefault(item => item.Data.UniqueId == variableUniqueId)
            ?? throw new KeyNotFoundException($"No variable {variableUniqueId}.");

        private IEnumerable<RemoteNetworkVariableData> VariablesOf(Guid deviceUniqueId) =>
            _variables.Where(item => item.DeviceUniqueId == deviceUniqueId).Select(item => item.Data);

        private void Change(Guid variableUniqueId, Func<RemoteNetworkVariableData, RemoteNetworkVariableData> change)
        {
            var stored = Variable(variableUniqueId);
            stored.Data = change(stored.Data);
        }

        private SlaveDeviceData WithCurrentVariables(SlaveDeviceData d) =>
            new(d.UniqueId, d.Name, d.InterfaceType, d.Protocol, d.Address, d.InterfaceName, d.AttemptCount, d.ResponseTimeout,
                d.IpAddress, d.Port, d.Comment, d.StatusVariableUId, d.PollVariableUId, d.IsElderRegisterForward, d.IsElderByteForward,
                d.UseGroupRequests, d.RegistersPerRequestCount, VariablesOf(d.UniqueId).Select(item => item.UniqueId), d.MetaData,
                d.VariableNamesPrefix, d.VariableNamesPostfix);

        private static RemoteNetworkVariableData With(RemoteNetworkVariableData v, string? name = null, VariableType? type = null,
            uint? register = null, uint? bit = null, string? comment = null, ModbusFunction? function = null, int? period = null,
            int? registerCount = null, Guid? variableAsCommand = null, bool? byChanging = null) =>
            new(v.UniqueId, name ?? v.NameVariable, type ?? v.Type, register ?? v.Register, bit ?? v.Bit, comment ?? v.Comment,
                function ?? v.Function, period ?? v.Period, registerCount ?? v.RegisterCount, variableAsCommand ?? v.VariableAsCommand,
                byChanging ?? v.ByChanging);

        private sealed class StoredVariable
        {
            public StoredVariable(Guid deviceUniqueId, RemoteNetworkVariableData data)
            {
                DeviceUniqueId = deviceUniqueId;
                Data = data;
            }

            public Guid DeviceUniqueId { get; }

            public RemoteNetworkVariableData Data { get; set; }
        }
    }
}
