using System.Globalization;
using System.Net;
using DomainTemplates;
using Jalmenex.ExternalInterfaces.Interfaces;
using MasterModbus.Application.BoundaryDataObjects;
using MasterModbus.Application.Exceptions;
using MasterModbus.Domain;
using MasterModbus.Domain.Events;
using MasterModbus.Domain.Exceptions;
using OwnResources = MasterModbus.Properties.Resources;
using PresentationResources = MasterModbus.Presentation.Properties.Resources;

namespace MasterModbus.Application
{
    /// <summary>
    /// Keeps the slave devices in the repository and sends each change of a device to the logic
    /// context as the whole device.
    /// </summary>
    public sealed class SlaveDevicesComponent : ISlaveDevicesComponent
    {
        private const int MinAddress = 1;
        private const int MaxAddress = 247;
        private const int MaxPort = 65535;
        private const int DefaultAttemptCount = 3;
        private const int DefaultResponseTimeout = 1000;
        private const ushort DefaultRegistersPerRequestCount = 16;
        private const uint DefaultPort = 502;

        private readonly ISlaveDeviceRepository _slaveDeviceRepository;
        private readonly IVariableModelRepository _variableModelRepository;
        private readonly IOutputAdapter _outputAdapter;
        private readonly IGetInterfaceService _getInterfaceService;
        private readonly IModelInfo _modelInfo;

        public SlaveDevicesComponent(ISlaveDeviceRepository slaveDeviceRepository,
            IVariableModelRepository variableModelRepository, IOutputAdapter outputAdapter,
            IGetInterfaceService getInterfaceService, IModelInfo modelInfo)
        {
            _slaveDeviceRepository = slaveDeviceRepository;
            _variableModelRepository = variableModelRepository;
            _outputAdapter = outputAdapter;
            _getInterfaceService = getInterfaceService;
            _modelInfo = modelInfo;
        }

        public void SetElderByteForward(bool isElderByteForward, Guid deviceUniqueId) =>
            Change(deviceUniqueId, device => device.IsElderByteForward = isElderByteForward);

        public void SetUseGroupRequests(bool useGroupRequests, Guid deviceUniqueId) =>
            Change(deviceUniqueId, device => device.UseGroupRequests = useGroupRequests);

        public void SetRegistersPerRequestCount(ushort registersPerRequestCount, Guid deviceUniqueId) =>
            Change(deviceUniqueId, device => device.RegistersPerRequestCount = registersPerRequestCount);

        public void SetElderRegisterForward(bool isElderRegisterForward, Guid deviceUniqueId) =>
            Change(deviceUniqueId, device => device.IsElderRegisterForward = isElderRegisterForward);

        public void SetComment(string comment, Guid deviceUniqueId) =>
            Change(deviceUniqueId, device => device.Comment = comment);

        public void SetResponseTimeout(int responseTimeout, Guid deviceUniqueId) =>
            Change(deviceUniqueId, device => device.ResponseTimeout = responseTimeout);

        public void SetAttemptCount(int attemptCount, Guid deviceUniqueId) =>
            Change(deviceUniqueId, device => device.AttemptCount = attemptCount);

        public void SetDeviceName(string name, Guid deviceUniqueId) =>
            Change(deviceUniqueId, device => device.Name = name);

        /// <summary>
        /// A protocol the device's interface does not offer is not stored: the panel sends the first
        /// protocol of a new interface before the interface, which may still be refused.
        /// </summary>
        public void SetProtocol(ModbusProtocol protocol, Guid deviceUniqueId) =>
            Change(deviceUniqueId, device => device.Protocol =
                FitProtocol(device.InterfaceType, protocol) == protocol ? protocol : device.Protocol);

        public void SetIpAddress(string ipAddress, string interfaceName, InterfaceType interfaceType, string address,
            string port, Guid deviceUniqueId) =>
            ChangeConnection(deviceUniqueId, interfaceName, interfaceType, address, ipAddress, port);

        public void SetPort(string port, string interfaceName, InterfaceType interfaceType, string address,
            string ipAddress, Guid deviceUniqueId) =>
            ChangeConnection(deviceUniqueId, interfaceName, interfaceType, address, ipAddress, port);

        public void SetInterfaceName(string interfaceName, string interfaceDisplayName, InterfaceType interfaceType,
            string address, string ipAddress, string port, Guid deviceUniqueId) =>
            ChangeConnection(deviceUniqueId, interfaceName, interfaceType, address, ipAddress, port);

        public void SetAddress(string address, InterfaceType interfaceType, string interfaceName, string ipAddress,
            string port, Guid deviceUniqueId) =>
            ChangeConnection(deviceUniqueId, interfaceName, interfaceType, address, ipAddress, port);

        public SlaveDeviceData? GetSlaveDeviceDataByGuid(Guid deviceUniqueId) =>
            _slaveDeviceRepository.LoadByUniqueId(deviceUniqueId)?.ToData();

        /// <summary>
        /// The output adapter reports a variable the logic context does not know as an
        /// InvalidOperationException.
        /// </summary>
        public BindingVariableData? GetBindingVariable(Guid variableUniqueId)
        {
            try
            {
                return _outputAdapter.GetVariableByUniqueId(variableUniqueId);
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }

        public IModelInfo GetModelInfoByUniqueId(Guid deviceUniqueId) => _modelInfo;

        public void AddDeviceFromData(SlaveDeviceData slaveDeviceData) =>
            _slaveDeviceRepository.Add(slaveDeviceData.ToEntity());

        /// <summary>
        /// The new device takes the lowest address free on the interface and is named after it.
        /// </summary>
        public void AddNewSlaveDevice(string interfaceName, InterfaceType interfaceType, string interfaceDisplayName)
        {
            var address = _getInterfaceService.GetAllAvailableInterfaces().Any(item => item.Name == interfaceName)
                ? FindFreeAddress(_slaveDeviceRepository, interfaceName)
                : null;
            if (address == null)
                throw new MaximumDeviceCountException(PresentationResources.MasterIsFull);

            var device = new SlaveDevice
            {
                UniqueId = Guid.NewGuid(),
                Name = string.Format(OwnResources.NewDeviceName, address),
                InterfaceType = interfaceType,
                InterfaceName = interfaceName,
                Address = address.Value,
                Comment = string.Empty,
                AttemptCount = DefaultAttemptCount,
                Protocol = FitProtocol(interfaceType, ModbusProtocol.Unknown),
                IpAddress = IPAddress.Any,
                Port = DefaultPort,
                RegistersPerRequestCount = DefaultRegistersPerRequestCount,
                ResponseTimeout = DefaultResponseTimeout,
                TemplateId = Guid.NewGuid(),
                TemplateCreationDateTime = DateTime.Now,
                VariableNamesPrefix = string.Empty,
                VariableNamesPostfix = string.Empty
            };

            _outputAdapter.AddNewSlaveDevice(device.ToData());
            _slaveDeviceRepository.Add(device);
            DomainEvents.Raise(new SlaveDeviceAddedEvent(device.UniqueId, device.Name, interfaceDisplayName, device.Address));
        }

        /// <summary>
        /// The logic context is asked first, so a refused removal changes nothing. The event comes
        /// before the repositories let the device go: removing its node changes the selection,
        /// and leaving its panel reads the device once more.
        /// </summary>
        public void RemoveDeviceByUniqueId(Guid deviceUniqueId)
        {
            _outputAdapter.RemoveSlaveDeviceByUniqueId(deviceUniqueId);
            DomainEvents.Raise(new SlaveDeviceRemovedEvent(deviceUniqueId));

            foreach (var variable in _variableModelRepository.GetByDeviceUniqueId(deviceUniqueId))
                _variableModelRepository.Remove(variable.UniqueId);

            _slaveDeviceRepository.Remove(deviceUniqueId);
        }

        /// <summary>
        /// The status variable takes the device status, so only holding-register bindings are
        /// offered.
        /// </summary>
        public string? SelectStatusVariable(Guid deviceUniqueId) =>
            SelectBinding(deviceUniqueId, BindingType.HoldingRegister, device => device.StatusVariableUId,
                (device, variableUniqueId) => device.StatusVariableUId = variableUniqueId);

        /// <summary>
        /// The poll variable switches polling on and off, so only discrete bindings are offered.
        /// </summary>
        public string? SelectPollVariable(Guid deviceUniqueId) =>
            SelectBinding(deviceUniqueId, BindingType.DiscreteInput, device => device.PollVariableUId,
                (device, variableUniqueId) => device.PollVariableUId = variableUniqueId);

        /// <summary>
        /// The lowest address no device on the interface uses, null when all are used.
        /// </summary>
        internal static int? FindFreeAddress(ISlaveDeviceRepository slaveDeviceRepository, string interfaceName)
        {
            var usedAddresses = slaveDeviceRepository.GetAll()
                .Where(device => device.InterfaceName == interfaceName)
                .Select(device => device.Address)
                .ToList();

            return Enumerable.Range(MinAddress, MaxAddress - MinAddress + 1)
                .Where(address => !usedAddresses.Contains(address))
                .Select(address => (int?)address)
                .FirstOrDefault();
        }

        /// <summary>
        /// RS-485 offers RTU and ASCII, Ethernet only TCP/IP.
        /// </summary>
        private static ModbusProtocol FitProtocol(InterfaceType interfaceType, ModbusProtocol protocol)
        {
            if (interfaceType == InterfaceType.Ethernet)
                return ModbusProtocol.TcpIp;

            return protocol == ModbusProtocol.Ascii ? ModbusProtocol.Ascii : ModbusProtocol.Rtu;
        }

        private SlaveDevice Load(Guid deviceUniqueId) =>
            _slaveDeviceRepository.LoadByUniqueId(deviceUniqueId) ?? throw new InvalidOperationException();

        private void Change(Guid deviceUniqueId, Action<SlaveDevice> change)
        {
            var device = Load(deviceUniqueId);
            change(device);
            _outputAdapter.UpdateSlaveDevice(device.ToData());
        }

        /// <summary>
        /// Checks the address, the IP address and port (Ethernet only), whether the interface can
        /// take the device and whether the address is free there; stores and sends them all only
        /// when every check passes. On Ethernet an address is taken only by a device with the same
        /// IP address and port.
        /// </summary>
        private void ChangeConnection(Guid deviceUniqueId, string? interfaceName, InterfaceType interfaceType,
            string address, string ipAddress, string port)
        {
            var device = Load(deviceUniqueId);

            if (!int.TryParse(address, out var newAddress) || newAddress < MinAddress || newAddress > MaxAddress)
                throw new DeviceAddressException(OwnResources.DeviceAddressRange);

            var newIpAddress = device.IpAddress;
            var newPort = device.Port;
            if (interfaceType == InterfaceType.Ethernet)
            {
                newIpAddress = ParseIpAddress(ipAddress);
                if (!uint.TryParse(port, NumberStyles.None, CultureInfo.InvariantCulture, out newPort) || newPort > MaxPort)
                    throw new DevicePortException(OwnResources.PortRange);
            }

            if (interfaceName != device.InterfaceName &&
                _getInterfaceService.GetAllAvailableInterfaces().All(item => item.Name != interfaceName))
                throw new InterfaceBusyException(PresentationResources.InterfaceBusy);

            if (_slaveDeviceRepository.GetAll().Any(other => other.UniqueId != deviceUniqueId &&
                                                             other.InterfaceName == interfaceName &&
                                                             other.Address == newAddress &&
                                                             (interfaceType != InterfaceType.Ethernet ||
                                                              other.IpAddress.Equals(newIpAddress) && other.Port == newPort)))
                throw new DeviceWithThisAddressExistAlreadyException(OwnResources.DeviceAddressIsUsed);

            device.InterfaceName = interfaceName;
            device.InterfaceType = interfaceType;
            device.Protocol = FitProtocol(interfaceType, device.Protocol);
            device.Address = newAddress;
            device.IpAddress = newIpAddress;
            device.Port = newPort;
            _outputAdapter.UpdateSlaveDevice(device.ToData());
        }

        /// <summary>
        /// Four dot-separated decimal numbers of 0...255; leading zeros are decimal.
        /// </summary>
        private static IPAddress ParseIpAddress(string ipAddress)
        {
            var parts = ipAddress.Split('.');
            var bytes = new byte[4];
            if (parts.Length != bytes.Length)
                throw new DeviceIpAddressException(OwnResources.IpAddressRange);

            for (var index = 0; index < bytes.Length; index++)
            {
                if (!byte.TryParse(parts[index], NumberStyles.None, CultureInfo.InvariantCulture, out bytes[index]))
                    throw new DeviceIpAddressException(OwnResources.IpAddressRange);
            }

            return new IPAddress(bytes);
        }

        /// <summary>
        /// A cancelled selection throws OperationCanceledException and changes nothing; a result
        /// without a variable clears the binding.
        /// </summary>
        private string? SelectBinding(Guid deviceUniqueId, BindingType bindingType, Func<SlaveDevice, Guid> getBinding,
            Action<SlaveDevice, Guid> setBinding)
        {
            var device = Load(deviceUniqueId);
            var selected = _outputAdapter.SelectVariable(getBinding(device),
                new BaseCriteriaData[] { new BindingTypeCriteriaData(bindingType) });

            setBinding(device, selected.UniqueId);
            _outputAdapter.UpdateSlaveDevice(device.ToData());

            return selected.UniqueId == Guid.Empty ? null : selected.VariableName;
        }
    }
}
