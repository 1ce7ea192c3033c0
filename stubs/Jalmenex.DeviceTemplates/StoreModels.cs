// Stand-in for the configurator's device template library (Jalmenex.DeviceTemplates): what a template file stores.
namespace Jalmenex.DeviceTemplates.InfrastructureLayer.Adapters.StoreModels
{
    /// <summary>
    /// One device of a template file: its settings and variables, and its metadata.
    /// </summary>
    public class DeviceStoreModel
    {
        public DeviceStoreModel(DeviceTemplateStoreModel template, DeviceMetaDataStoreModel metaData)
        {
            Template = template;
            MetaData = metaData;
        }

        public DeviceTemplateStoreModel Template { get; }

        public DeviceMetaDataStoreModel MetaData { get; }
    }

    public class DeviceTemplateStoreModel
    {
        public int Version { get; set; }

        public Guid UniqueId { get; set; }

        public uint Address { get; set; }

        public uint Attempts { get; set; }

        public string Comment { get; set; }

        public int InterfaceType { get; set; }

        public int Protocol { get; set; }

        public int Rs485Mode { get; set; }

        public byte[] IpAddress { get; set; }

        public uint Port { get; set; }

        public uint Polling { get; set; }

        public uint TimeOut { get; set; }

        public bool IsElderByteForward { get; set; }

        public bool IsElderRegForward { get; set; }

        public bool UseGroupRequests { get; set; }

        public ushort RegistersPerRequestCount { get; set; }

        public string? VariableNamesPrefix { get; set; }

        public string? VariableNamesPostfix { get; set; }

        public VariableStoreModel[] VariableModels { get; set; }
    }

    public class VariableStoreModel
    {
        public Guid UniqueId { get; set; }

        public Guid OwnerDeviceId { get; set; }

        public string Name { get; set; }

        public string Comment { get; set; }

        public int DataType { get; set; }

        public uint Register { get; set; }

        public int RegisterCount { get; set; }

        public uint BitNumber { get; set; }

        public int ReadFunction { get; set; }

        public int WriteFunction { get; set; }

        public uint PollingPeriod { get; set; }

        public bool? WritedVariableToChanged { get; set; }
    }

    public class DeviceMetaDataStoreModel
    {
        public Guid UniqueId { get; set; }

        public string Name { get; set; }

        public string[] Tags { get; set; }

        /// <summary>
        /// DateTime.ToBinary form; null when unknown.
        /// </summary>
        public long? CreationDateTime { get; set; }

        public Guid ModificationId { get; set; }

        public long ModificationDateTime { get; set; }

        public VariableMetaDataStoreModel[] VariableMetaDataModels { get; set; }
    }

    public class VariableMetaDataStoreModel
    {
        public string Name { get; set; }

        public string Comment { get; set; }

        public int DataType { get; set; }

        public uint Register { get; set; }
    }
}
