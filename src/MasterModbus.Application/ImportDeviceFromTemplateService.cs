/*
 * Imports slave devices from template files chosen in an open-file dialog. ImportFromFiles loads
 * all chosen files at once, then places each template in turn. For each one it registers the
 * device with the logic context, stores the device and its variables in the repositories, and
 * raises an added event. Placement is worked out again for every template, so devices added
 * earlier in the same import count against interface capacity and addresses. Devices placed before
 * a MaximumDeviceCountException stay added.
 */
using DomainTemplates;
using MasterModbus.Application.Variables;
using MasterModbus.Domain;
using MasterModbus.Domain.Events;
using OwnResources = MasterModbus.Properties.Resources;
using PresentationResources = MasterModbus.Presentation.Properties.Resources;

namespace MasterModbus.Application
{
    /// <summary>
    /// Adds devices, with their variables, from the template files the user chooses.
    /// </summary>
    public sealed class ImportDeviceFromTemplateService
    {
        private readonly IOpenFileDialogPresenter _openFileDialogPresenter;
        private readonly ILoadDeviceTemplateDataService _loadDeviceTemplateDataService;
        private readonly ISlaveDeviceRepository _slaveDeviceRepository;
        private readonly IVariableModelRepository _variableModelRepository;
        private readonly IOutputAdapter _outputAdapter;
        private readonly IGetInterfaceService _getInterfaceService;

        public ImportDeviceFromTemplateService(IOpenFileDialogPresenter openFileDialogPresenter,
            ILoadDeviceTemplateDataService loadDeviceTemplateDataService, ISlaveDeviceRepository slaveDeviceRepository,
            IVariableModelRepository variableModelRepository, IOutputAdapter outputAdapter,
            IGetInterfaceService getInterfaceService)
        {
            _openFileDialogPresenter = openFileDialogPresenter;
            _loadDeviceTemplateDataService = loadDeviceTemplateDataService;
            _slaveDeviceRepository = slaveDeviceRepository;
            _variableModelRepository = variableModelRepository;
            _outputAdapter = outputAdapter;
            _getInterfaceService = getInterfaceService;
        }

        /// <summary>
        /// Throws OperationCanceledException when no file is chosen. Each device goes to the first
        /// free interface of its interface type, at the lowest free address there, and raises
        /// SlaveDeviceAddedEvent; MaximumDeviceCountException stops the import at the first device
        /// that finds no place.
        /// </summary>
        public async Task ImportFromFiles()
        {
            var fileNames = _openFileDialogPresenter.ShowOpenFileDialog(string.Empty, OwnResources.DeviceTemplateFileFilter,
                OwnResources.OpenDeviceTemplatesTitle);
            // The property pattern fails both for null and for an empty collection, so either one
            // ends as a cancel.
            if (fileNames is not { Count: > 0 })
                throw new OperationCanceledException();

            foreach (var template in await _loadDeviceTemplateDataService.LoadFromFiles(fileNames))
            {
                // Only interfaces that can still take a device are listed, and the first one of
                // the template's interface type wins. The template's own interface name is
                // replaced below.
                var freeInterface = _getInterfaceService.GetAllAvailableInterfaces()
                    .FirstOrDefault(item => item.InterfaceType == template.DeviceData.InterfaceType);
                // With no matching interface the address stays null, so "no interface" and "no
                // free address" throw the same exception. For example, when addresses 1 to 247 are
                // all used on the chosen interface, FindFreeAddress returns null.
                var address = freeInterface == null
                    ? null
                    : SlaveDevicesComponent.FindFreeAddress(_slaveDeviceRepository, freeInterface.Name);
                if (address == null)
                    throw new MaximumDeviceCountException(PresentationResources.MasterIsFull);

                // The entity keeps the template's unique id and other settings. Only the interface
                // name and the address are overwritten.
                var device = template.DeviceData.ToEntity();
                device.InterfaceName = freeInterface!.Name;
                device.Address = address.Value;

                // The logic context gets the device and the template variables first. The
                // repositories are filled only after this call returns, so if it throws, this
                // device is not stored locally.
                _outputAdapter.AddNewSlaveDeviceFromTemplate(device.ToData(), template.Variables);
                _slaveDeviceRepository.Add(device);
                // Each variable is bound to the device's unique id, which comes from the template
                // data.
                foreach (var variable in template.Variables)
                    _variableModelRepository.Add(VariableModel.FromData(variable, device.UniqueId));

                // The event carries the interface's display name, not its internal name.
                DomainEvents.Raise(new SlaveDeviceAddedEvent(device.UniqueId, device.Name, freeInterface.DisplayName,
                    device.Address));
            }
        }
    }
}
