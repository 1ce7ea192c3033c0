using CommandProcessor;

namespace MasterModbus.Messages.Events
{
    /// <summary>
    /// Tells the logic context that a variable's command variable changed; Guid.Empty means none.
    /// </summary>
    public sealed class VariableAsCommandChangedEvent : Event
    {
        public VariableAsCommandChangedEvent(Guid oldValue, Guid newValue, Guid variableUniqueId, Guid deviceUniqueId)
        {
            OldValue = oldValue;
            NewValue = newValue;
            VariableUniqueId = variableUniqueId;
            DeviceUniqueId = deviceUniqueId;
        }

        public Guid OldValue { get; }

        public Guid NewValue { get; }

        public Guid VariableUniqueId { get; }

        public Guid DeviceUniqueId { get; }
    }
}
