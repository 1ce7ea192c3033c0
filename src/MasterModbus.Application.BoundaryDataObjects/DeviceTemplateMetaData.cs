namespace MasterModbus.Application.BoundaryDataObjects
{
    /// <summary>
    /// The template a device was made from: its id and creation time.
    /// </summary>
    public sealed class DeviceTemplateMetaData
    {
        public DeviceTemplateMetaData(Guid deviceTemplateId, DateTime creationDateTime)
        {
            DeviceTemplateId = deviceTemplateId;
            CreationDateTime = creationDateTime;
        }

        public Guid DeviceTemplateId { get; }

        /// <summary>
        /// default(DateTime) when the creation time is not known.
        /// </summary>
        public DateTime CreationDateTime { get; }

        /// <summary>
        /// A new id for each instance, so each template saved from it is marked as a new
        /// modification.
        /// </summary>
        public Guid ModificationId { get; } = Guid.NewGuid();
    }
}
