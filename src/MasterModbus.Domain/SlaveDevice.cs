using System.Net;

namespace MasterModbus.Domain
{
    /// <summary>
    /// A Modbus slave device as the plug-in keeps it: its settings, the ids of its variables, the
    /// template it came from, and the prefix and postfix used to build its variable names.
    /// </summary>
    public sealed class SlaveDevice
    {
        public Guid UniqueId { get; set; }

        public string Name { get; set; }

        public InterfaceType InterfaceType { get; set; }

        public string? InterfaceName { get; set; }

        public int Address { get; set; }

        public string Comment { get; set; }

        public int AttemptCount { get; set; }

        public ModbusProtocol Protocol { get; set; }

        public IPAddress IpAddress { get; set; }

        public uint Port { get; set; }

        public Guid StatusVariableUId { get; set; }

        public Guid PollVariableUId { get; set; }

        public bool IsElderByteForward { get; set; }

        public bool IsElderRegisterForward { get; set; }

        public bool UseGroupRequests { get; set; }

        public ushort RegistersPerRequestCount { get; set; }

        public int ResponseTimeout { get; set; }

        public List<Guid> VariableIds { get; set; } = new List<Guid>();

        public Guid TemplateId { get; set; }

        public DateTime TemplateCreationDateTime { get; set; }

        public string VariableNamesPrefix { get; set; }

        public string VariableNamesPostfix { get; set; }
    }
}
