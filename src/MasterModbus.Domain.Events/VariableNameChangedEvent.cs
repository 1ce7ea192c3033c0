/*
 * Immutable message with a variable's id and new name, raised by VariableComponent.Change only
 * when the name differs.
 */
namespace MasterModbus.Domain.Events
{
    public sealed class VariableNameChangedEvent
    {
        public VariableNameChangedEvent(Guid variableUniqueId, string name)
        {
            VariableUniqueId = variableUniqueId;
            Name = name;
        }

        public Guid VariableUniqueId { get; }

        public string Name { get; }
    }
}
