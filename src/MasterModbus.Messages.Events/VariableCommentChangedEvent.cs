/*
 * An immutable message whose constructor sets, once, a variable's new comment text and the ids of
 * that variable and of the device that owns it.
 */
using CommandProcessor;

namespace MasterModbus.Messages.Events
{
    /// <summary>
    /// Tells the logic context that a variable's comment changed.
    /// </summary>
    public sealed class VariableCommentChangedEvent : Event
    {
        public VariableCommentChangedEvent(string comment, Guid variableUniqueId, Guid deviceUniqueId)
        {
            Comment = comment;
            VariableUniqueId = variableUniqueId;
            DeviceUniqueId = deviceUniqueId;
        }

        public string Comment { get; }

        public Guid VariableUniqueId { get; }

        public Guid DeviceUniqueId { get; }
    }
}
