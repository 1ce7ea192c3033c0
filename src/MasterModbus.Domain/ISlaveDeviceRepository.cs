namespace MasterModbus.Domain
{
    public interface ISlaveDeviceRepository
    {
        /// <summary>
        /// The device with this id, or null when there is none.
        /// </summary>
        SlaveDevice? LoadByUniqueId(Guid uniqueId);

        IEnumerable<SlaveDevice> GetAll();

        void Add(SlaveDevice device);

        void Remove(Guid uniqueId);
    }
}
