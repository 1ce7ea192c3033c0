/*
 * Builds the top view model for a slave device from its unique id, the slave-device component and
 * the tree node collection. It also passes two projections of every known interface: name with
 * display name, and name with interface type.
 */
using System;
using System.Linq;
using MasterModbus.Application;
using MasterModbus.Presentation.Adapters;

namespace MasterModbus.Presentation.Details
{
    internal class SlaveDeviceViewModelFactory : IViewModelFactory<SlaveDeviceTopViewModel>
    {
        private readonly ISlaveDevicesComponent _slaveDevicesComponent;
        private readonly TreeNodeCollection _treeNodeRepository;
        private readonly IGetInterfaceService _getInterfaceService;

        public SlaveDeviceViewModelFactory(
            ISlaveDevicesComponent slaveDevicesComponent,
            TreeNodeCollection treeNodeRepository,
            IGetInterfaceService getInterfaceService)
        {
            _slaveDevicesComponent = slaveDevicesComponent;
            _treeNodeRepository = treeNodeRepository;
            _getInterfaceService = getInterfaceService;
        }

        public SlaveDeviceTopViewModel ByDeviceUniqueId(Guid deviceUniqueId)
        {
            // ToList queries all interfaces, not just available ones, once per call. Both
            // projections below are then read from the same snapshot instead of querying the
            // service again.
            var interfaces = _getInterfaceService.GetAllInterfaces().ToList();
            return new SlaveDeviceTopViewModel(
                deviceUniqueId,
                _slaveDevicesComponent,
                _treeNodeRepository,
                interfaces.Select(item => (item.Name, item.DisplayName)),
                interfaces.Select(item => (item.Name, item.InterfaceType))
            );
        }
    }
}
