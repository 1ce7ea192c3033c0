/*
 * Extension methods that map between the SlaveDevice entity and SlaveDeviceData, field by field.
 * ToData packs the template id and creation time into one DeviceTemplateMetaData. ToEntity unpacks
 * them again, so a round trip keeps every field that is listed.
 */
using MasterModbus.Application.BoundaryDataObjects;
using MasterModbus.Domain;

namespace MasterModbus.Application
{
    /// <summary>
    /// Translates the device entity to and from its boundary data; the template metadata travels as
    /// the entity's template id and creation time.
    /// </summary>
    internal static class SlaveDeviceDataTranslator
    {
        /// <summary>
        /// ToArray copies VariableIds into a new array, so later changes to the entity's list do
        /// not reach the returned data.
        /// </summary>
        internal static SlaveDeviceData ToData(this SlaveDevice device) =>
            new SlaveDeviceData(device.UniqueId, device.Name, device.InterfaceType, device.InterfaceName, device.Address,
                device.Comment, device.AttemptCount, device.Protocol, device.IpAddress, device.Port,
                device.StatusVariableUId, device.PollVariableUId, device.IsElderByteForward,
                device.IsElderRegisterForward, device.UseGroupRequests, device.RegistersPerRequestCount,
                device.ResponseTimeout, device.VariableIds.ToArray(),
                new DeviceTemplateMetaData(device.TemplateId, device.TemplateCreationDateTime),
                device.VariableNamesPrefix, device.VariableNamesPostfix);

        /// <summary>
        /// Variables becomes a new list through ToList, so the entity does not share a collection
        /// with the data. A null MetaData or Variables in the data would throw here.
        /// </summary>
        internal static SlaveDevice ToEntity(this SlaveDeviceData data) =>
            new SlaveDevice
            {
                UniqueId = data.UniqueId,
                Name = data.Name,
                InterfaceType = data.InterfaceType,
                InterfaceName = data.InterfaceName,
                Address = data.Address,
                Comment = data.Comment,
                AttemptCount = data.AttemptCount,
                Protocol = data.Protocol,
                IpAddress = data.IpAddress,
                Port = data.Port,
                StatusVariableUId = data.StatusVariableUId,
                PollVariableUId = data.PollVariableUId,
                IsElderByteForward = data.IsElderByteForward,
                IsElderRegisterForward = data.IsElderRegisterForward,
                UseGroupRequests = data.UseGroupRequests,
                RegistersPerRequestCount = data.RegistersPerRequestCount,
                ResponseTimeout = data.ResponseTimeout,
                VariableIds = data.Variables.ToList(),
                TemplateId = data.MetaData.DeviceTemplateId,
                TemplateCreationDateTime = data.MetaData.CreationDateTime,
                VariableNamesPrefix = data.VariableNamesPrefix,
                VariableNamesPostfix = data.VariableNamesPostfix
            };
    }
}
