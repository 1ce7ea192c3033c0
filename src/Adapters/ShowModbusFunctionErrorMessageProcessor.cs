/*
 * Two decorators that wrap the Modbus-function and register-count validation processors and let
 * the slave device presenter refresh the variable view model with the outcome. Each runs the inner
 * processor and on success passes the validated value with a null error to the presenter; on any
 * exception it passes the raw input from the command and the exception message instead, then
 * returns an empty ChangeValueCommandResult. A result missing the expected value counts as a
 * failure, because the InvalidOperationException it raises is caught by the same handler.
 */
using MasterModbus.Application;
using MasterModbus.Application.Variables;

namespace MasterModbus.Presentation.Adapters
{
    public class ShowModbusFunctionErrorMessageProcessor : IValidateValueProcessor
    {
        private readonly IValidateValueProcessor _next;
        private readonly VariableViewModel _variableViewModel;
        private readonly SlaveDevicePresenter _presenter;

        internal ShowModbusFunctionErrorMessageProcessor(VariableViewModel variableViewModel, 
            SlaveDevicePresenter presenter,
            IValidateValueProcessor changeModbusFunctionProcessor)
        {
            _next = changeModbusFunctionProcessor ?? throw new ArgumentNullException(nameof(changeModbusFunctionProcessor));
            _presenter = presenter;
            _variableViewModel = variableViewModel ?? throw new ArgumentNullException(nameof(variableViewModel));
        }

        public ChangeValueCommandResult Handle(ChangeValueCommandWithVariableModel command)
        {
            try
            {
                var result = _next.Handle(command);
                // The presenter runs inside the try, so an exception it throws is also routed to
                // the catch and reported through the presenter a second time with the raw function
                // value.
                _presenter.UpdateVariableViewModelByFunction(result.Function ?? throw new InvalidOperationException(), _variableViewModel, null);

                return result;
            }
            catch (Exception e)
            {
                _presenter.UpdateVariableViewModelByFunction(command.FunctionValue, _variableViewModel, e.Message);

                return new ChangeValueCommandResult();
            }
        }
    }

    public class ShowRegisterCountErrorMessageProcessor : IValidateValueProcessor
    {
        private readonly IValidateValueProcessor _next;
        private readonly VariableViewModel _variableViewModel;
        private readonly SlaveDevicePresenter _presenter;

        internal ShowRegisterCountErrorMessageProcessor(VariableViewModel variableViewModel,
            SlaveDevicePresenter presenter,
            IValidateValueProcessor changeRegisterCountProcessor)
        {
            _next = changeRegisterCountProcessor ?? throw new ArgumentNullException(nameof(changeRegisterCountProcessor));
            _presenter = presenter;
            _variableViewModel = variableViewModel ?? throw new ArgumentNullException(nameof(variableViewModel));
        }

        public ChangeValueCommandResult Handle(ChangeValueCommandWithVariableModel command)
        {
            try
            {
                var result = _next.Handle(command);
                // Example: a result with RegisterCount null throws here, and the catch then shows
                // command.RegisterCount with that exception's message.
                _presenter.UpdateVariableViewModelByRegisterCount(result.RegisterCount ?? throw new InvalidOperationException(), _variableViewModel, null);

                return result;
            }
            catch (Exception e)
            {
                _presenter.UpdateVariableViewModelByRegisterCount(command.RegisterCount, _variableViewModel, e.Message);

                return new ChangeValueCommandResult();
            }
        }
    }
}
