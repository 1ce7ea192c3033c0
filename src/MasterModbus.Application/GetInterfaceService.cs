using MasterModbus.Application.BoundaryDataObjects;
using MasterModbus.Domain;

namespace MasterModbus.Application
{
    /// <summary>
    /// Reads the interfaces from the logic context; an interface is available while it holds fewer
    /// devices than its MaxDeviceCount, and always when that is -1.
    /// </summary>
    public sealed class GetInterfaceService : IGetInterfaceService
    {
        private readonly IOutputAdapter _outputAdapter;
        private readonly ISlaveDeviceRepository _slaveDeviceRepository;

        public GetInterfaceService(IOutputAdapter outputAdapter, ISlaveDeviceRepository slaveDeviceRepository)
        {
            _outputAdapter = outputAdapter;
            _slaveDeviceRepository = slaveDeviceRepository;
        }

        public IEnumerable<InterfaceDescriptionData> GetAllInterfaces() => _outputAdapter.GetInterfaceDescriptions();

        public IEnumerable<InterfaceDescriptionData> GetAllAvailableInterfaces()
        {
            var devices = _slaveDeviceRepository.GetAll().ToList();

            return GetAllInterfaces()
                .Where(item => item.MaxDeviceCount == -1 ||
                               devices.Count(device => device.InterfaceName == item.Name) < item.MaxDeviceCount)
                .ToList();
        }
    }
}
