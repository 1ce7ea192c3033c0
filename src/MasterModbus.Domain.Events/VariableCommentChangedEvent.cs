/*
 * Immutable message with a variable's id and new comment, raised by SetVariableComment after the
 * model and the logic context are updated.
 */
namespace MasterModbus.Domain.Events
{
    public sealed class VariableCommentChangedEvent
    {
        public VariableCommentChangedEvent(Guid variableUniqueId, string comment)
        {
            VariableUniqueId = variableUniqueId;
            Comment = comment;
        }

        public Guid VariableUniqueId { get; }

        public string Comment { get; }
    }
}
