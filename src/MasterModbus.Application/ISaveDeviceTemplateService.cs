/*
 * Writes one device template to the named file asynchronously.
 */
using MasterModbus.Application.BoundaryDataObjects;

namespace MasterModbus.Application
{
    public interface ISaveDeviceTemplateService
    {
        Task SaveToFile(DeviceTemplateData deviceData, string fileName);
    }
}
