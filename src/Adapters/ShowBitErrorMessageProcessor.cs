/*
 * Wraps the bit-validation processor and reflects its outcome in the variable view model: on
 * success it clears the Bit error and shows the validated bit, or an empty string when the result
 * has none; on any exception it records the message as the Bit error, puts the raw input back and
 * returns an empty result.
 */
using MasterModbus.Application;
using MasterModbus.Application.Variables;

namespace MasterModbus.Presentation.Adapters
{
    public sealed class ShowBitErrorMessageProcessor : IValidateValueProcessor
    {
        private readonly IValidateValueProcessor _changeBitProcessor;
        private readonly VariableViewModel _variableViewModel;

        public ShowBitErrorMessageProcessor(VariableViewModel variableViewModel, IValidateValueProcessor changeBitProcessor)
        {
            _changeBitProcessor = changeBitProcessor ?? throw new ArgumentNullException(nameof(changeBitProcessor));
            _variableViewModel = variableViewModel ?? throw new ArgumentNullException(nameof(variableViewModel));
        }

        public ChangeValueCommandResult Handle(ChangeValueCommandWithVariableModel command)
        {
            try
            {
                var result = _changeBitProcessor.Handle(command);

                _variableViewModel.RemoveErrorMessage(nameof(VariableModel.Bit));
                _variableViewModel.Bit = result.Bit?.ToString() ?? string.Empty;

                return result;
            }
            catch (Exception e)
            {
                _variableViewModel.SetErrorMessage(nameof(VariableModel.Bit), e.Message);
                // Restoring the entered text keeps the user's input visible next to its error.
                _variableViewModel.Bit = command.Bit;

                return new ChangeValueCommandResult();
            }
        }
    }
}
