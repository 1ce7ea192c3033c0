/*
 * Carries every setting of one slave device across the application boundary as read-only
 * properties set once by the constructor. These cover identity and name, interface, bus address,
 * Modbus protocol with IP address and port, polling and byte-order flags, request grouping,
 * timeout, the ids of its variables and its template metadata.
 */
using System.Net;
using MasterModbus.Domain;

namespace MasterModbus.Application.BoundaryDataObjects
{
    /// <summary>
    /// A slave device's settings as they cross the application boundary.
    /// </summary>
    public sealed class SlaveDeviceData
    {
        /// <summary>
        /// Each argument is stored as given, without checks, so a null or out-of-range value
        /// reaches its property unchanged.
        /// </summary>
        public SlaveDeviceData(Guid uniqueId, string name, InterfaceType interfaceType, string? interfaceName, int address,
            string comment, int attemptCount, ModbusProtocol protocol, IPAddress ipAddress, uint port,
            Guid statusVariableUId, Guid pollVariableUId, bool isElderByteForward, bool isElderRegisterForward,
            bool useGroupRequests, ushort registersPerRequestCount, int responseTimeout, Guid[] variables,
            DeviceTemplateMetaData metaData, string variableNamesPrefix, string variableNamesPostfix)
        {
            UniqueId = uniqueId;
            Name = name;
            InterfaceType = interfaceType;
            InterfaceName = interfaceName;
            Address = address;
            Comment = comment;
            AttemptCount = attemptCount;
            Protocol = protocol;
            IpAddress = ipAddress;
            Port = port;
            StatusVariableUId = statusVariableUId;
            PollVariableUId = pollVariableUId;
            IsElderByteForward = isElderByteForward;
            IsElderRegisterForward = isElderRegisterForward;
            UseGroupRequests = useGroupRequests;
            RegistersPerRequestCount = registersPerRequestCount;
            ResponseTimeout = responseTimeout;
            Variables = variables;
            MetaData = metaData;
            VariableNamesPrefix = variableNamesPrefix;
            VariableNamesPostfix = variableNamesPostfix;
        }

        public Guid UniqueId { get; }

        public string Name { get; }

        public InterfaceType InterfaceType { get; }

        /// <summary>
        /// The only property declared nullable.
        /// </summary>
        public string? InterfaceName { get; }

        public int Address { get; }

        public string Comment { get; }

        public int AttemptCount { get; }

        public ModbusProtocol Protocol { get; }

        public IPAddress IpAddress { get; }

        /// <summary>
        /// Unsigned, so no negative port can be held.
        /// </summary>
        public uint Port { get; }

        public Guid StatusVariableUId { get; }

        public Guid PollVariableUId { get; }

        public bool IsElderByteForward { get; }

        public bool IsElderRegisterForward { get; }

        public bool UseGroupRequests { get; }

        /// <summary>
        /// A ushort, so at most 65535 registers per request can be stored here.
        /// </summary>
        public ushort RegistersPerRequestCount { get; }

        public int ResponseTimeout { get; }

        /// <summary>
        /// The same array instance given to the constructor, so its elements stay writable through
        /// this property.
        /// </summary>
        public Guid[] Variables { get; }

        /// <summary>
        /// Each DeviceTemplateMetaData instance draws its own ModificationId when created, so that
        /// id comes from whichever instance is passed here.
        /// </summary>
        public DeviceTemplateMetaData MetaData { get; }

        public string VariableNamesPrefix { get; }

        public string VariableNamesPostfix { get; }
    }
}
