/*
 * Exports one slave device and its variables as a template file. Export loads the device first, so
 * an unknown id throws InvalidOperationException before any dialog opens. It then asks for a
 * target file, collects the device's variables as boundary data, and blocks until the asynchronous
 * save has finished.
 */
using MasterModbus.Application.BoundaryDataObjects;
using MasterModbus.Domain;
using OwnResources = MasterModbus.Properties.Resources;

namespace MasterModbus.Application
{
    /// <summary>
    /// Saves a device with its variables to the template file the user chooses.
    /// </summary>
    public sealed class ExportDeviceTemplateService
    {
        private readonly IOpenFileDialogPresenter _openFileDialogPresenter;
        private readonly ISaveDeviceTemplateService _saveDeviceTemplateService;
        private readonly ISlaveDeviceRepository _slaveDeviceRepository;
        private readonly IVariableModelRepository _variableModelRepository;

        public ExportDeviceTemplateService(IOpenFileDialogPresenter openFileDialogPresenter,
            ISaveDeviceTemplateService saveDeviceTemplateService, ISlaveDeviceRepository slaveDeviceRepository,
            IVariableModelRepository variableModelRepository)
        {
            _openFileDialogPresenter = openFileDialogPresenter;
            _saveDeviceTemplateService = saveDeviceTemplateService;
            _slaveDeviceRepository = slaveDeviceRepository;
            _variableModelRepository = variableModelRepository;
        }

        /// <summary>
        /// Throws OperationCanceledException when no file is chosen; otherwise writes the file and
        /// throws what the writing throws.
        /// </summary>
        public void Export(Guid deviceUniqueId)
        {
            var device = _slaveDeviceRepository.LoadByUniqueId(deviceUniqueId) ?? throw new InvalidOperationException();
            var fileName = _openFileDialogPresenter.ShowSaveFileDialog(OwnResources.DeviceTemplateFileFilter,
                OwnResources.SaveDeviceTemplateTitle);
            if (fileName == null)
                throw new OperationCanceledException();

            // Variables are read only after a file is chosen, so a cancel reads nothing more.
            // ToArray fixes the set before the save starts.
            var variables = _variableModelRepository.GetByDeviceUniqueId(deviceUniqueId)
                .Select(variable => variable.ToData())
                .ToArray();

            // GetAwaiter().GetResult() waits synchronously and rethrows the save's own exception
            // rather than wrapping it in an AggregateException.
            _saveDeviceTemplateService.SaveToFile(new DeviceTemplateData(device.ToData(), variables), fileName)
                .GetAwaiter().GetResult();
        }
    }
}
