// Stand-in for the relay program's message library (ProgramRelayFbd.Messages): the data it exchanges with the plug-in.
using System.Net;

namespace ProgramRelayFbd.Messages
{
    public enum ModbusProtocol
    {
        Rtu,
        RtuOverTcp,
        Ascii,
    }

    public enum InterfaceType
    {
        Network,
        SerialPort,
    }

    public enum VariableType
    {
        HoldingRegister,
        InputRegister,
        Coil,
    }

    public enum ModbusFunction
    {
        None,
        ReadCoils,
        ReadDiscreteData,
        ReadHoldingRegisters,
        ReadInputRegisters,
        WriteCoil,
        WriteHoldingRegister,
        WriteMultipleCoils,
        WriteMultipleHoldingRegisters,
    }

    public enum ReferenceType
    {
        NoBinding,
        DiscreteInput,
        HoldingRegister,
    }

    public class SlaveDeviceMetaData
    {
        public SlaveDeviceMetaData(Guid deviceTemplateId, DateTime creationDateTime)
        {
            DeviceTemplateId = deviceTemplateId;
            CreationDateTime = creationDateTime;
        }

        public Guid DeviceTemplateId { get; }

        public DateTime CreationDateTime { get; }
    }

    public class SlaveDeviceData
    {
        public SlaveDeviceData(Guid uniqueId, string name, InterfaceType interfaceType, ModbusProtocol protocol,
            int address, string interfaceName, int attemptCount, int responseTimeout, IPAddress ipAddress, uint port,
            string comment, Guid statusVariableUId, Guid pollVariableUId, bool isElderRegisterForward,
            bool isElderByteForward, bool useGroupRequests, ushort registersPerRequestCount, IEnumerable<Guid> variables,
            SlaveDeviceMetaData metaData, string variableNamesPrefix, string variableNamesPostfix)
        {
            UniqueId = uniqueId;
            Name = name;
            InterfaceType = interfaceType;
            Protocol = protocol;
            Address = address;
            InterfaceName = interfaceName;
            AttemptCount = attemptCount;
            ResponseTimeout = responseTimeout;
            IpAddress = ipAddress;
            Port = port;
            Comment = comment;
            StatusVariableUId = statusVariableUId;
            PollVariableUId = pollVariableUId;
            IsElderRegisterForward = isElderRegisterForward;
            IsElderByteForward = isElderByteForward;
            UseGroupRequests = useGroupRequests;
            RegistersPerRequestCount = registersPerRequestCount;
            Variables = variables.ToArray();
            MetaData = metaData;
            VariableNamesPrefix = variableNamesPrefix;
            VariableNamesPostfix = variableNamesPostfix;
        }

        public Guid UniqueId { get; }

        public string Name { get; }

        public InterfaceType InterfaceType { get; }

        public ModbusProtocol Protocol { get; }

        public int Address { get; }

        public string InterfaceName { get; }

        public int AttemptCount { get; }

        public int ResponseTimeout { get; }

        public IPAddress IpAddress { get; }

        public uint Port { get; }

        public string Comment { get; }

        public Guid StatusVariableUId { get; }

        public Guid PollVariableUId { get; }

        public bool IsElderRegisterForward { get; }

        public bool IsElderByteForward { get; }

        public bool UseGroupRequests { get; }

        public ushort RegistersPerRequestCount { get; }

        /// <summary>
        /// The ids of the device's variables.
        /// </summary>
        public Guid[] Variables { get; }

        public SlaveDeviceMetaData MetaData { get; }

        public string VariableNamesPrefix { get; }

        public string VariableNamesPostfix { get; }
    }

    /// <summary>
    /// A variable of the relay program, as far as any variable goes: its id and name.
    /// </summary>
    public class VariableData
    {
        public VariableData(Guid uniqueId, string nameVariable)
        {
            UniqueId = uniqueId;
            NameVariable = nameVariable;
        }

        public Guid UniqueId { get; }

        public string NameVariable { get; }
    }

    /// <summary>
    /// A variable read from or written to a Modbus slave device.
    /// </summary>
    public class RemoteNetworkVariableData : VariableData
    {
        public RemoteNetworkVariableData(Guid uniqueId, string name, VariableType type, uint register, uint bit,
            string comment, ModbusFunction function, int period, int registerCount, Guid variableAsCommand,
            bool byChanging)
            : base(uniqueId, name)
        {
            Type = type;
            Register = register;
            Bit = bit;
            Comment = comment;
            Function = function;
            Period = period;
            RegisterCount = registerCount;
            VariableAsCommand = variableAsCommand;
            ByChanging = byChanging;
        }

        public VariableType Type { get; }

        public uint Register { get; }

        public uint Bit { get; }

        public string Comment { get; }

        public ModbusFunction Function { get; }

        /// <summary>
        /// The polling period; below 0 means polling is off.
        /// </summary>
        public int Period { get; }

        public int RegisterCount { get; }

        /// <summary>
        /// The variable that commands this one; Guid.Empty for none.
        /// </summary>
        public Guid VariableAsCommand { get; }

        public bool ByChanging { get; }
    }

    /// <summary>
    /// The registers a variable occupies, to be checked against the other variables.
    /// </summary>
    public class ModbusRequest
    {
        public ModbusRequest(uint register, int registerCount, uint bit, ModbusFunction function, VariableType type)
        {
            Register = register;
            RegisterCount = registerCount;
            Bit = bit;
            Function = function;
            Type = type;
        }

        public uint Register { get; }

        public int RegisterCount { get; }

        public uint Bit { get; }

        public ModbusFunction Function { get; }

        public VariableType Type { get; }
    }
}

namespace ProgramRelayFbd.Messages.Criteria
{
    /// <summary>
    /// A condition a selected variable must meet.
    /// </summary>
    public abstract class BaseCriteria
    {
    }

    public class VariableTypeCriteria : BaseCriteria
    {
        public VariableTypeCriteria(VariableType variableType)
        {
            VariableType = variableType;
        }

        public VariableType VariableType { get; }
    }

    public class ReferenceTypeCriteria : BaseCriteria
    {
        public ReferenceTypeCriteria(ReferenceType referenceType)
        {
            ReferenceType = referenceType;
        }

        public ReferenceType ReferenceType { get; }
    }
}
