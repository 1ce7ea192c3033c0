using MasterModbus.Domain;

namespace MasterModbus.Application.Variables
{
    /// <summary>
    /// A change of a variable as entered: every field of the mapping, the changed one among them.
    /// Register and bit are the raw texts.
    /// </summary>
    public sealed class ChangeValueCommand
    {
        public ChangeValueCommand(VariableType type, string name, string register, int registerCount, string bit,
            ModbusFunction function, Guid variableUniqueId, Guid deviceUniqueId, bool validateBit)
        {
            Type = type;
            Name = name;
            Register = register;
            RegisterCount = registerCount;
            Bit = bit;
            Function = function;
            VariableUniqueId = variableUniqueId;
            DeviceUniqueId = deviceUniqueId;
            ValidateBit = validateBit;
        }

        public VariableType Type { get; }

        public string Name { get; }

        public string Register { get; }

        public int RegisterCount { get; }

        public string Bit { get; }

        public ModbusFunction Function { get; }

        public Guid VariableUniqueId { get; }

        public Guid DeviceUniqueId { get; }

        /// <summary>
        /// Whether the type takes a bit number, so the bit is to be validated.
        /// </summary>
        public bool ValidateBit { get; }
    }
}
