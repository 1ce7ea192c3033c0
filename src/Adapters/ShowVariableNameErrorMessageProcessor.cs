/*
 * Wraps the variable-name validation processor and reports its outcome through the slave device
 * presenter and an informational message service. On success the validated name goes to the
 * presenter together with a description built from the result's validation messages, and any
 * informational messages are shown to the user afterwards; on any exception the presenter gets the
 * raw name and the exception message and an empty result is returned.
 */
using MasterModbus.Application.Variables;

namespace MasterModbus.Presentation.Adapters;

internal sealed class ShowVariableNameErrorMessageProcessor : IValidateValueProcessor
{
    private readonly IValidateValueProcessor _next;
    private readonly VariableViewModel _variableViewModel;
    private readonly SlaveDevicePresenter _presenter;
    private readonly IShowInformationalMessageService _showInformationalMessageService;

    public ShowVariableNameErrorMessageProcessor(
        VariableViewModel variableViewModel, 
        SlaveDevicePresenter presenter,
        IShowInformationalMessageService showInformationalMessageService,
        IValidateValueProcessor next)
    {
        _next = next ?? throw new ArgumentNullException(nameof(next));
        _variableViewModel = variableViewModel ?? throw new ArgumentNullException(nameof(variableViewModel));
        _presenter = presenter ?? throw new ArgumentNullException(nameof(presenter));
        _showInformationalMessageService = showInformationalMessageService ??
                                           throw new ArgumentNullException(nameof(showInformationalMessageService));
    }

    public ChangeValueCommandResult Handle(ChangeValueCommandWithVariableModel command)
    {
        try
        {
            var result = _next.Handle(command);

            var messageTexts = GetValidationMessageTexts(result);
            // Validation texts are joined with newlines, so two messages give a two-line
            // description; when Messages is null or holds no ValidationMessage, the description is
            // null.
            var description = messageTexts is { Length: > 0 } 
                ? string.Join(Environment.NewLine, messageTexts) 
                : null;

            _presenter.UpdateVariableViewModelByName(result.Name ?? throw new InvalidOperationException(),
                _variableViewModel, null, description);

            var informationalMessageTexts = GetInformationalMessageTexts(result);
            // Duplicates were removed in GetInformationalMessageTexts, so identical texts appear
            // once; an exception from the service falls into the catch, which overwrites the
            // already updated view model with the raw name.
            if (informationalMessageTexts is {Length: > 0})
            {
                _showInformationalMessageService.Show(string.Join(Environment.NewLine, informationalMessageTexts));
            }
            
            return result;
        }
        catch (Exception e)
        {
            _presenter.UpdateVariableViewModelByName(command.Name, _variableViewModel, e.Message, null);

            return new ChangeValueCommandResult();
        }
    }

    private static string[]? GetValidationMessageTexts(ChangeValueCommandResult result)
    {
        return result.Messages?.OfType<ValidationMessage>().Select(message => message.Text).ToArray();
    }

    private static string[]? GetInformationalMessageTexts(ChangeValueCommandResult result)
    {
        return result.Messages?.OfType<InformationalMessage>().Select(message => message.Text).Distinct().ToArray();
    }
}
