using DomainTemplates;
using MasterModbus.Application.Variables;
using MasterModbus.Domain;
using MasterModbus.Domain.Events;

namespace MasterModbus.Application
{
    /// <summary>
    /// Stores a device's variable-name prefix and postfix, sends the device update, and renames each variable of the device
    /// to prefix + the name built from its mapping + postfix, cut to the maximum length and kept
    /// unique.
    /// </summary>
    public sealed class RenameDeviceVariablesService
    {
        private readonly ISlaveDeviceRepository _slaveDeviceRepository;
        private readonly IVariableModelRepository _variableModelRepository;
        private readonly IOutputAdapter _outputAdapter;
        private readonly ITruncateNameToMaxLengthService _truncateNameToMaxLengthService;

        public RenameDeviceVariablesService(ISlaveDeviceRepository slaveDeviceRepository, IVariableModelRepository variableModelRepository,
            IOutputAdapter outputAdapter, ITruncateNameToMaxLengthService truncateNameToMaxLengthService)
        {
            _slaveDeviceRepository = slaveDeviceRepository ?? throw new ArgumentNullException(nameof(slaveDeviceRepository));
            _variableModelRepository = variableModelRepository ?? throw new ArgumentNullException(nameof(variableModelRepository));
            _outputAdapter = outputAdapter ?? throw new ArgumentNullException(nameof(outputAdapter));
            _truncateNameToMaxLengthService = truncateNameToMaxLengthService ?? throw new ArgumentNullException(nameof(truncateNameToMaxLengthService));
        }

        /// <summary>
        /// A prefix or postfix that would break the name rule throws InvalidOperationException
        /// before anything changes.
        /// </summary>
        public void RenameVariables(Guid deviceId, string prefix, string postfix)
        {
            var device = _slaveDeviceRepository.LoadByUniqueId(deviceId) ?? throw new InvalidOperationException();
            var variables = _variableModelRepository.GetByDeviceUniqueId(deviceId).ToList();
            // The names of the device's variables are all replaced, so only the other devices'
            // names and the names given so far count as used.
            var usedNames = _variableModelRepository.GetAll().Where(item => item.DeviceUniqueId != deviceId).Select(item => item.Name).ToList();
            var names = new List<string>();

            foreach (var variable in variables)
            {
                var name = prefix + VariableNames.FromMapping(variable.Type, variable.Function, variable.Register, variable.Bit) + postfix;

                if (!ValidateVariableNameProcessor.IsValidName(name))
                {
                    throw new InvalidOperationException(MasterModbus.Presentation.Properties.Resources.VariableNameInvalid);
                }

                name = VariableNames.MakeUnique(name, candidate => usedNames.Contains(candidate, StringComparer.CurrentCulture), _truncateNameToMaxLengthService);
                usedNames.Add(name);
                names.Add(name);
            }

            device.VariableNamesPrefix = prefix;
            device.VariableNamesPostfix = postfix;
            _outputAdapter.UpdateSlaveDevice(device.ToData());

            for (var i = 0; i < variables.Count; i++)
            {
                var variable = variables[i];

                if (variable.Name != names[i])
                {
                    variable.Name = names[i];
                    _outputAdapter.NotifyOnVariableNameChanging(variable.Name, variable.UniqueId, deviceId);
                    DomainEvents.Raise(new VariableNameChangedEvent(variable.UniqueId, variable.Name));
                }
            }
        }
    }
}
