/*
 * Writes a device template to a file: the boundary template data is converted into a device store
 * model holding both the template settings and a metadata record, serialized to bytes by a new
 * DeviceTemplateSerializer on every call, and handed to an injected file-writing service. The
 * conversion helpers are static mappings, except that the metadata stamps the current local time
 * as its modification time. Variables are mapped twice, fully into the template and as a reduced
 * name, type, register and comment record into the metadata.
 */
using MasterModbus.Application;
using MasterModbus.Application.BoundaryDataObjects;
using Jalmenex.DeviceTemplates.InfrastructureLayer.Adapters;
using Jalmenex.DeviceTemplates.InfrastructureLayer.Adapters.Serialization;
using Jalmenex.DeviceTemplates.InfrastructureLayer.Adapters.StoreModels;

namespace MasterModbus.Presentation.Adapters;

public sealed class SaveDeviceTemplateService : ISaveDeviceTemplateService
{
    /// <summary>
    /// Written as the device polling value in every saved template; the device data's own settings
    /// do not supply it.
    /// </summary>
    private const int DefaultPolling = 100;
    private readonly IWriteDataToFileService _writeDataToFileService;

    public SaveDeviceTemplateService(IWriteDataToFileService writeDataToFileService)
    {
        _writeDataToFileService = writeDataToFileService;
    }

    /// <summary>
    /// Returns the write service's task without awaiting it; conversion and serialization run
    /// synchronously before the write starts.
    /// </summary>
    public Task SaveToFile(DeviceTemplateData deviceData, string fileName)
    {
        var serializer = new DeviceTemplateSerializer();
        var deviceStoreModel = ToStoreModel(deviceData);

        serializer.Add(deviceStoreModel);

        var bytes = serializer.Serialize();

        return _writeDataToFileService.Write(bytes, fileName);
    }

    private static DeviceStoreModel ToStoreModel(DeviceTemplateData deviceData)
    {
        var templateStoreModel = CreateTemplateStoreModel(deviceData);
        var dataStoreModel = CreateMetaDataStoreModel(deviceData);

        return new DeviceStoreModel(templateStoreModel, dataStoreModel);
    }

    /// <summary>
    /// Maps the device settings field by field, converting enums and counts to the store's int and
    /// uint fields, with the IP address kept as its raw address bytes. The same DeviceTemplateId
    /// becomes the template's UniqueId, each variable's OwnerDeviceId and the metadata's UniqueId,
    /// which ties the two records together.
    /// </summary>
    private static DeviceTemplateStoreModel CreateTemplateStoreModel(DeviceTemplateData templateData) =>
        new()
        {
            Address = (uint)templateData.DeviceData.Address,
            Attempts = (uint)templateData.DeviceData.AttemptCount,
            Comment = templateData.DeviceData.Comment,
            InterfaceType = (int)templateData.DeviceData.InterfaceType,
            IpAddress = templateData.DeviceData.IpAddress.GetAddressBytes(),
            IsElderByteForward = templateData.DeviceData.IsElderByteForward,
            IsElderRegForward = templateData.DeviceData.IsElderRegisterForward,
            Port = templateData.DeviceData.Port,
            Polling = DefaultPolling,
            Protocol = (int)templateData.DeviceData.Protocol,
            Rs485Mode = 0,
            RegistersPerRequestCount = templateData.DeviceData.RegistersPerRequestCount,
            TimeOut = (uint)templateData.DeviceData.ResponseTimeout,
            UniqueId = templateData.DeviceData.MetaData.DeviceTemplateId,
            UseGroupRequests = templateData.DeviceData.UseGroupRequests,
            VariableModels = templateData.Variables
                .Select(variable => CreateVariableStoreModel(variable, templateData.DeviceData.MetaData.DeviceTemplateId))
                .ToArray(),
            Version = 2,
            VariableNamesPrefix = templateData.DeviceData.VariableNamesPrefix,
            VariableNamesPostfix = templateData.DeviceData.VariableNamesPostfix,
        };

    /// <summary>
    /// Read and write function codes are both derived from the variable's single Function value,
    /// and DataType from its Type, through SlaveDeviceTranslator.
    /// </summary>
    private static VariableStoreModel CreateVariableStoreModel(VariableModelData variableData, Guid ownerDeviceId) =>
        new()
        {
            BitNumber = variableData.Bit,
            Comment = variableData.Comment,
            DataType = (int)SlaveDeviceTranslator.ToVariableType(variableData.Type),
            Name = variableData.Name,
            OwnerDeviceId = ownerDeviceId,
            PollingPeriod = (uint)variableData.Period,
            ReadFunction = (int)SlaveDeviceTranslator.ToReadFunction(variableData.Function),
            Register = variableData.Register,
            RegisterCount = variableData.RegisterCount,
            UniqueId = variableData.UniqueId,
            WriteFunction = (int)SlaveDeviceTranslator.ToWriteFunction(variableData.Function),
            WritedVariableToChanged = variableData.ByChanging
        };

    /// <summary>
    /// An unset creation time (the DateTime default) is stored as null, otherwise in ToBinary form;
    /// the modification time is always the moment of saving, while the modification id is copied
    /// unchanged. Tags are always saved empty.
    /// </summary>
    private static DeviceMetaDataStoreModel CreateMetaDataStoreModel(DeviceTemplateData templateData) =>
        new()
        {
            CreationDateTime = templateData.DeviceData.MetaData.CreationDateTime == default
                ? default(long?)
                : templateData.DeviceData.MetaData.CreationDateTime.ToBinary(),
            ModificationId = templateData.DeviceData.MetaData.ModificationId,
            ModificationDateTime = DateTime.Now.ToBinary(),
            Name = templateData.DeviceData.Name,
            Tags = Array.Empty<string>(),
            VariableMetaDataModels = templateData.Variables
                .Select(CreateVariableMetaDataStoreModel)
                .ToArray(),
            UniqueId = templateData.DeviceData.MetaData.DeviceTemplateId,
        };

    private static VariableMetaDataStoreModel CreateVariableMetaDataStoreModel(VariableModelData variableData) =>
        new()
        {
            Comment = variableData.Comment,
            DataType = (int)SlaveDeviceTranslator.ToVariableType(variableData.Type),
            Name = variableData.Name,
            Register = variableData.Register,
        };
}
