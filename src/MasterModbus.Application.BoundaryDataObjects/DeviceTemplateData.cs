namespace MasterModbus.Application.BoundaryDataObjects
{
    /// <summary>
    /// A device with its variables, as saved to or loaded from a template file.
    /// </summary>
    public sealed class DeviceTemplateData
    {
        public DeviceTemplateData(SlaveDeviceData deviceData, IReadOnlyCollection<VariableModelData> variables)
        {
            DeviceData = deviceData;
            Variables = variables;
        }

        public SlaveDeviceData DeviceData { get; }

        public IReadOnlyCollection<VariableModelData> Variables { get; }
    }
}
