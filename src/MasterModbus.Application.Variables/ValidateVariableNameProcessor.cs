using System.Text.RegularExpressions;
using MasterModbus.Domain;

namespace MasterModbus.Application.Variables
{
    /// <summary>
    /// Accepts a name of Latin letters and digits that starts with a letter and fits the maximum
    /// length. A name another variable already uses is accepted with a validation message, the
    /// same check and comparison the editor makes when it shows a variable.
    /// </summary>
    public sealed class ValidateVariableNameProcessor : IValidateValueProcessor
    {
        private static readonly Regex NameRule = new Regex(@"^[A-Za-z][A-Za-z0-9]*\z", RegexOptions.CultureInvariant);

        private readonly IVariableModelRepository _variableModelRepository;
        private readonly ITruncateNameToMaxLengthService _truncateNameToMaxLengthService;

        /// <summary>
        /// The name is checked as a whole, the device's prefix and postfix being part of it, so
        /// neither the device repository nor the output adapter is needed for the check.
        /// </summary>
        public ValidateVariableNameProcessor(ISlaveDeviceRepository slaveDeviceRepository, IVariableModelRepository variableModelRepository,
            IOutputAdapter outputAdapter, ITruncateNameToMaxLengthService truncateNameToMaxLengthService)
        {
            _variableModelRepository = variableModelRepository ?? throw new ArgumentNullException(nameof(variableModelRepository));
            _truncateNameToMaxLengthService = truncateNameToMaxLengthService ?? throw new ArgumentNullException(nameof(truncateNameToMaxLengthService));
        }

        public ChangeValueCommandResult Handle(ChangeValueCommandWithVariableModel command)
        {
            var name = command.Name ?? string.Empty;

            if (!IsValidName(name))
            {
                throw new InvalidOperationException(MasterModbus.Presentation.Properties.Resources.VariableNameInvalid);
            }

            if (_truncateNameToMaxLengthService.Truncate(name).Length < name.Length)
            {
                throw new InvalidOperationException(MasterModbus.Presentation.Properties.Resources.VariableNameLength);
            }

            var isUsed = _variableModelRepository.GetAll()
                .Where(variable => !variable.UniqueId.Equals(command.Command.VariableUniqueId))
                .Any(variable => string.Equals(variable.Name, name, StringComparison.CurrentCulture));

            return new ChangeValueCommandResult
            {
                Name = name,
                Messages = isUsed
                    ? new ResultMessage[] { new ValidationMessage(MasterModbus.Properties.Resources.NameVariableIsAlreadyUsed) }
                    : Array.Empty<ResultMessage>()
            };
        }

        /// <summary>
        /// Latin letters and digits only, the first a letter; the length is not checked here.
        /// </summary>
        internal static bool IsValidName(string name) => NameRule.IsMatch(name);
    }
}
