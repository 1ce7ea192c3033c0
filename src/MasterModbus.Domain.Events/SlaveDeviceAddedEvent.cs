namespace MasterModbus.Domain.Events
{
    /// <summary>
    /// A device was added; the tree node text is built from its name, the interface's display name
    /// and its address.
    /// </summary>
    public sealed class SlaveDeviceAddedEvent
    {
        public SlaveDeviceAddedEvent(Guid deviceUniqueId, string textTreeNode, string interfaceDisplayName, int address)
        {
            DeviceUniqueId = deviceUniqueId;
            TextTreeNode = textTreeNode;
            InterfaceDisplayName = interfaceDisplayName;
            Address = address;
        }

        public Guid DeviceUniqueId { get; }

        /// <summary>
        /// The device name.
        /// </summary>
        public string TextTreeNode { get; }

        public string InterfaceDisplayName { get; }

        public int Address { get; }
    }
}
