using CommandProcessor;

namespace MasterModbus.Messages.Events
{
    /// <summary>
    /// Tells the logic context whether a variable is now written only when it changes.
    /// </summary>
    public sealed class VariableByChangingChangedEvent : Event
    {
        public VariableByChangingChangedEvent(bool byChanging, Guid variableUniqueId, Guid deviceUniqueId)
        {
            ByChanging = byChanging;
            VariableUniqueId = variableUniqueId;
            DeviceUniqueId = deviceUniqueId;
        }

        public bool ByChanging { get; }

        public Guid VariableUniqueId { get; }

        public Guid DeviceUniqueId { get; }
    }
}
