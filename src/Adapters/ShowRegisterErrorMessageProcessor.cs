/*
 * Wraps the register-validation processor and mirrors its outcome in the variable view model's
 * Register field and its error message, clearing the error on success and, on any exception,
 * setting the message and restoring the text the user entered before returning an empty result.
 */
using MasterModbus.Application;
using MasterModbus.Application.Variables;

namespace MasterModbus.Presentation.Adapters
{
    public sealed class ShowRegisterErrorMessageProcessor : IValidateValueProcessor
    {
        private readonly IValidateValueProcessor _changeRegisterProcessor;
        private readonly VariableViewModel _variableViewModel;

        public ShowRegisterErrorMessageProcessor(VariableViewModel variableViewModel, IValidateValueProcessor changeRegisterProcessor)
        {
            _changeRegisterProcessor = changeRegisterProcessor ?? throw new ArgumentNullException(nameof(changeRegisterProcessor));
            _variableViewModel = variableViewModel ?? throw new ArgumentNullException(nameof(variableViewModel));
        }

        public ChangeValueCommandResult Handle(ChangeValueCommandWithVariableModel command)
        {
            try
            {
                var result = _changeRegisterProcessor.Handle(command);

                _variableViewModel.RemoveErrorMessage(nameof(VariableModel.Register));
                // A result without a register throws InvalidOperationException, which the catch
                // below reports like a validation error with the original command.Register text.
                _variableViewModel.Register = result.Register?.ToString() ?? throw new InvalidOperationException();

                return result;
            }
            catch (Exception e)
            {
                _variableViewModel.SetErrorMessage(nameof(VariableModel.Register), e.Message);
                _variableViewModel.Register = command.Register;

                return new ChangeValueCommandResult();
            }
        }
    }
}
