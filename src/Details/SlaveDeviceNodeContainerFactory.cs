/*
 * Creates the tree node container for a slave device from its unique id. Each container is wired
 * to the shared tree node collection, slave-device component and presenter. Every container it
 * returns gets the same top view and the same variable table view. The table view is created on
 * the first call through Lazy, and later calls reuse that instance.
 */
using System;
using MasterModbus.Application;
using MasterModbus.Presentation.Adapters;
using MasterModbus.Presentation.Details.Views;
using MasterModbus.Presentation.Views;

namespace MasterModbus.Presentation.Details
{
    internal sealed class SlaveDeviceNodeContainerFactory : ISlaveDeviceNodeContainerFactory
    {
        private readonly ISlaveDevicesComponent _slaveDevicesComponent;
        private readonly TreeNodeCollection _treeNodeRepository;
        private readonly SlaveDeviceTopView _topView;
        /// <summary>
        /// Creation of the table view is deferred until the first container is built, rather than
        /// done when the factory is constructed.
        /// </summary>
        private readonly Lazy<VariableTableView> _lazyContent;
        private readonly SlaveDevicePresenter _slaveDevicePresenter;

        public SlaveDeviceNodeContainerFactory(
            ISlaveDevicesComponent slaveDevicesComponent, 
            TreeNodeCollection treeNodeRepository,
            SlaveDeviceTopView topView, 
            Lazy<VariableTableView> lazyContent,
            SlaveDevicePresenter slaveDevicePresenter)
        {
            _slaveDevicesComponent = slaveDevicesComponent;
            _treeNodeRepository = treeNodeRepository;
            _topView = topView;
            _lazyContent = lazyContent;
            _slaveDevicePresenter = slaveDevicePresenter;
        }

        //--------------------------------------------------
        public SlaveDeviceNodeContainer ByDeviceUniqueId(Guid deviceUniqueId)
        {
            return new SlaveDeviceNodeContainer(
                deviceUniqueId, 
                _treeNodeRepository,
                _slaveDevicesComponent,
                _slaveDevicePresenter
            ) { Content = _lazyContent.Value, TopControl = _topView };
        }


    }
}
