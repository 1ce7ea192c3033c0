using CommandProcessor;

namespace MasterModbus.Messages.Events
{
    /// <summary>
    /// Tells the logic context that a variable was renamed.
    /// </summary>
    public sealed class VariableNameChangedEvent : Event
    {
        public VariableNameChangedEvent(string name, Guid variableUniqueId, Guid deviceUniqueId)
        {
            Name = name;
            VariableUniqueId = variableUniqueId;
            DeviceUniqueId = deviceUniqueId;
        }

        public string Name { get; }

        public Guid VariableUniqueId { get; }

        public Guid DeviceUniqueId { get; }
    }
}
