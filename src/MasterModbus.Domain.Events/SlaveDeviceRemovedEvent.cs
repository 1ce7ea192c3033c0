/*
 * Immutable message carrying only a device id, which is fixed at construction.
 */
namespace MasterModbus.Domain.Events
{
    public sealed class SlaveDeviceRemovedEvent
    {
        public SlaveDeviceRemovedEvent(Guid deviceUniqueId)
        {
            DeviceUniqueId = deviceUniqueId;
        }

        public Guid DeviceUniqueId { get; }
    }
}
