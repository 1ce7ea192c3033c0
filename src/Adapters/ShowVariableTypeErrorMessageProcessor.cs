/*
 * Wraps another value-validation processor so that the variable's view model is always refreshed
 * by variable type, and any failure becomes an error message on that view model instead of an
 * exception for the caller.
 */
namespace MasterModbus.Presentation.Adapters;

using MasterModbus.Application.Variables;

internal sealed class ShowVariableTypeErrorMessageProcessor : IValidateValueProcessor
{
    private readonly IValidateValueProcessor _next;

    private readonly VariableViewModel _variableViewModel;

    private readonly SlaveDevicePresenter _presenter;

    public ShowVariableTypeErrorMessageProcessor(VariableViewModel variableViewModel, SlaveDevicePresenter presenter, IValidateValueProcessor changeTypeProcessor)
    {
        _next = changeTypeProcessor ?? throw new ArgumentNullException(nameof(changeTypeProcessor));
        _variableViewModel = variableViewModel ?? throw new ArgumentNullException(nameof(variableViewModel));
        _presenter = presenter;
    }

    public ChangeValueCommandResult Handle(ChangeValueCommandWithVariableModel command)
    {
        try
        {
            var result = _next.Handle(command);

            // A null VariableType throws here, and the catch below treats it like a failure from
            // _next. The view model then falls back to the type named in the command.
            _presenter.UpdateVariableViewModelByType(result.VariableType ?? throw new InvalidOperationException(), _variableViewModel);

            return result;
        }
        catch (Exception e)
        {
            // Exceptions from _next or from the update above end here. The caller gets a
            // default-constructed result instead of the exception, and the message is shown
            // through the presenter.
            _presenter.UpdateVariableViewModelByType(command.Type, _variableViewModel, e.Message);

            return new();
        }
    }
}
