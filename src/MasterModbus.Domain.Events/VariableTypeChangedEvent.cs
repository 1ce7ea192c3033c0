namespace MasterModbus.Domain.Events
{
    /// <summary>
    /// A variable's type changed; the bit comes with it because the bit is shown for one type only.
    /// </summary>
    public sealed class VariableTypeChangedEvent
    {
        public VariableTypeChangedEvent(Guid variableUniqueId, VariableType variableType, uint bit)
        {
            VariableUniqueId = variableUniqueId;
            VariableType = variableType;
            Bit = bit;
        }

        public Guid VariableUniqueId { get; }

        public VariableType VariableType { get; }

        public uint Bit { get; }
    }
}
