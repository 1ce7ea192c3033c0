/*
 * Reads device templates from the given files asynchronously into one read-only collection.
 */
using MasterModbus.Application.BoundaryDataObjects;

namespace MasterModbus.Application
{
    public interface ILoadDeviceTemplateDataService
    {
        Task<IReadOnlyCollection<DeviceTemplateData>> LoadFromFiles(IEnumerable<string> fileNames);
    }
}
