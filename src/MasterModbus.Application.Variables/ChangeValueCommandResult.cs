using MasterModbus.Domain;

namespace MasterModbus.Application.Variables
{
    /// <summary>
    /// What a step of the validation chain produced: each field it validated or converted, null
    /// for the others.
    /// </summary>
    public sealed class ChangeValueCommandResult
    {
        public string? Name { get; set; }

        public VariableType? VariableType { get; set; }

        public uint? Register { get; set; }

        public uint? Bit { get; set; }

        public int? RegisterCount { get; set; }

        public ModbusFunction? Function { get; set; }

        public IEnumerable<ResultMessage>? Messages { get; set; }
    }
}
