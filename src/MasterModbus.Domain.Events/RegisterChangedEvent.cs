namespace MasterModbus.Domain.Events
{
    /// <summary>
    /// A variable's address changed; the bit comes with the register because its display depends
    /// on the type.
    /// </summary>
    public sealed class RegisterChangedEvent
    {
        public RegisterChangedEvent(Guid variableUniqueId, uint register, uint bit, VariableType type)
        {
            VariableUniqueId = variableUniqueId;
            Register = register;
            Bit = bit;
            Type = type;
        }

        public Guid VariableUniqueId { get; }

        public uint Register { get; }

        public uint Bit { get; }

        public VariableType Type { get; }
    }
}
