namespace MasterModbus.Domain
{
    /// <summary>
    /// Keeps the devices in memory in the order they were added.
    /// </summary>
    public sealed class InMemorySlaveDeviceRepository : ISlaveDeviceRepository
    {
        private readonly List<SlaveDevice> _devices = new List<SlaveDevice>();

        public SlaveDevice? LoadByUniqueId(Guid uniqueId) => _devices.FirstOrDefault(device => device.UniqueId == uniqueId);

        /// <summary>
        /// A snapshot, so the caller may add or remove devices while going through it.
        /// </summary>
        public IEnumerable<SlaveDevice> GetAll() => _devices.ToArray();

        public void Add(SlaveDevice device) => _devices.Add(device);

        public void Remove(Guid uniqueId) => _devices.RemoveAll(device => device.UniqueId == uniqueId);
    }
}
