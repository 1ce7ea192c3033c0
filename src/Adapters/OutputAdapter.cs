/*
 * Translates application-layer variable and slave-device requests into logic-layer commands, runs
 * them through an injected command processor, and turns the typed results back into boundary data
 * or into specific exceptions. Edits to a variable's name, polling period, command link, comment
 * and by-changing flag are not sent as commands but published as events through the event
 * aggregator. Most command paths go through HandleCommand, which converts contract failures into
 * OperationCanceledException or InvalidOperationException; results are then matched by type, with
 * SuccessfulResult returning normally, known failure results mapped to domain exceptions, and
 * anything else raising NotSupportedException.
 */
using CommandProcessor;
using CommandProcessor.Contracts;
using MasterModbus.Application;
using MasterModbus.Application.BoundaryDataObjects;
using MasterModbus.Domain;
using MasterModbus.Messages.Events;
using ProgramRelayFbd.Messages.Commands;
using ProgramRelayFbd.Messages.Commands.Master;
using ProgramRelayFbd.Messages.CommandResults;
using ProgramRelayFbd.Messages.CommandResults.Master;
using ProgramRelayFbd.Messages.Criteria;

namespace MasterModbus.Presentation.Adapters;

internal sealed class OutputAdapter : IOutputAdapter
{
    private readonly ICommandProcessor _logicCommandProcessor;
    private readonly IEventAggregator _eventAggregator;

    public OutputAdapter(ICommandProcessor logicCommandProcessor, IEventAggregator eventAggregator)
    {
        _logicCommandProcessor = logicCommandProcessor;
        _eventAggregator = eventAggregator;
    }

    /// <summary>
    /// Reads the command result as GetVariableDescriptorResult and converts its descriptor back to
    /// boundary data.
    /// </summary>
    public BindingVariableData GetVariableByUniqueId(Guid variableUniqueId)
    {
        var result = HandleCommand(new GetVariableDescriptorCommand(variableUniqueId));
        var resultData = result.As<GetVariableDescriptorResult>();

        return VariableTranslator.FromLogicContext(resultData.VariableDescriptor);
    }

    /// <summary>
    /// Only SuccessfulResult or an address-intersection result is expected back; see
    /// HandleChangeRelatedRequestParametersCommand.
    /// </summary>
    public void ChangeVariableRegister(VariableValidatingData variableData, Guid variableUniqueId, Guid deviceUniqueId)
    {
        HandleChangeRelatedRequestParametersCommand(new ChangeVariableRegisterCommand(
            VariableTranslator.ToLogicContext(variableData), variableUniqueId, deviceUniqueId));
    }

    /// <summary>
    /// Returns the type and function the logic layer settled on, which can differ from the
    /// requested ones; a variable still referenced elsewhere, or one whose new addresses overlap
    /// others, ends in an exception instead, the latter carrying the ids of the overlapping
    /// variables.
    /// </summary>
    public TypeDependentVariableParameters ChangeVariableType(VariableType type, uint register, int registerCount,
        uint bit, ModbusFunction function, Guid variableUniqueId, Guid deviceUniqueId)
    {
        var result = HandleCommand(new ChangeVariableTypeCommand(VariableTranslator.ToLogicContext(type),
            register, registerCount, bit, VariableTranslator.ToLogicContext(function), variableUniqueId, deviceUniqueId));

        return result switch
        {
            ChangeVariableTypeResult changeVariableTypeResult => new TypeDependentVariableParameters(
                VariableTranslator.FromLogicContext(changeVariableTypeResult.Type),
                VariableTranslator.FromLogicContext(changeVariableTypeResult.Function)),
            VariableHasReferencesResult variableHasReferencesResult => throw new VariableHasReferencesException(
                variableHasReferencesResult.Message),
            VariableAddressesIntersectedResult variableAddressesIntersectedResult =>
                throw new VariableAddressesIntersectedException(variableAddressesIntersectedResult.Message,
                    variableAddressesIntersectedResult.IntersectedVariableGuids),
            _ => throw new NotSupportedException()
        };
    }

    public void NotifyOnVariableNameChanging(string name, Guid variableUniqueId, Guid deviceUniqueId)
    {
        _eventAggregator.Publish(new VariableNameChangedEvent(name, variableUniqueId, deviceUniqueId));
    }

    /// <summary>
    /// A negative period publishes a disabled-polling event, while zero and positive values publish
    /// the period itself, so -1 disables polling but 0 is sent as WithPeriod(0).
    /// </summary>
    public void NotifyOnVariablePeriodChanging(int period, Guid variableUniqueId, Guid deviceUniqueId)
    {
        var e = period < 0
            ? VariablePollingPeriodChangedEvent.AsDisabled(variableUniqueId, deviceUniqueId)
            : VariablePollingPeriodChangedEvent.WithPeriod(period, variableUniqueId, deviceUniqueId);

        _eventAggregator.Publish(e);
    }

    public void NotifyOnVariableAsCommandChanging(Guid oldValue, Guid newValue, Guid variableUniqueId, Guid deviceUniqueId)
    {
        _eventAggregator.Publish(new VariableAsCommandChangedEvent(oldValue, newValue, variableUniqueId, deviceUniqueId));
    }

    public void NotifyOnVariableCommentChanging(string comment, Guid variableUniqueId, Guid deviceUniqueId)
    {
        _eventAggregator.Publish(new VariableCommentChangedEvent(comment, variableUniqueId, deviceUniqueId));
    }

    public void NotifyOnVariableByChanging(bool byChanging, Guid variableUniqueId, Guid deviceUniqueId)
    {
        _eventAggregator.Publish(new VariableByChangingChangedEvent(byChanging, variableUniqueId, deviceUniqueId));
    }

    /// <summary>
    /// Adding succeeds silently; a VariableCanNotBeAddedResult becomes VariableCannotAddException
    /// with the logic layer's message.
    /// </summary>
    public void AddVariable(VariableModelData variable, Guid deviceUniqueId)
    {
        var result = HandleCommand(new AddNewVariableToSlaveDeviceCommand(
            VariableTranslator.ToLogicContext(variable), deviceUniqueId));

        switch (result)
        {
            case SuccessfulResult:                
                return;
            case VariableCanNotBeAddedResult variableCanNotBeAddedResult:
                throw new VariableCannotAddException(variableCanNotBeAddedResult.Message);
            default:
                throw new NotSupportedException();
        }
    }

    /// <summary>
    /// A variable that is still referenced cannot be removed: the logic layer answers with
    /// VariableHasReferencesResult, rethrown as VariableCannotRemoveException.
    /// </summary>
    public void RemoveVariableByUniqueId(Guid variableUniqueId, Guid deviceUniqueId)
    {
        var result = HandleCommand(new RemoveVariableFromSlaveDeviceCommand(variableUniqueId, deviceUniqueId));

        switch (result)
        {
            case SuccessfulResult:
                return;
            case VariableHasReferencesResult variableHasReferencesResult:
                throw new VariableCannotRemoveException(variableHasReferencesResult.Message);
            default:
                throw new NotSupportedException();
        }
    }

    /// <summary>
    /// The result is discarded, so only exceptions from HandleCommand signal failure.
    /// </summary>
    public void UpdateSlaveDevice(SlaveDeviceData slaveDevice)
    {
        HandleCommand(new UpdateSlaveDeviceCommand(SlaveDeviceTranslator.To(slaveDevice)));
    }

    /// <summary>
    /// Interface descriptions are taken from the device description inside the project settings
    /// result.
    /// </summary>
    public IEnumerable<InterfaceDescriptionData> GetInterfaceDescriptions()
    {
        var result = HandleCommand(new GetProjectSettingsCommand());

        var resultData = result.As<GetProjectSettingsResult>();

        return DeviceDescriptionTranslator.ConvertInterfaceDescriptionsFrom(resultData.DeviceDescription);
    }

    /// <summary>
    /// Each criterion is translated to a logic-layer criterion with Select, and the selected
    /// variable is converted back to boundary data.
    /// </summary>
    public BindingVariableData SelectVariable(Guid currentVariableId, IEnumerable<BaseCriteriaData> baseCriteriaData)
    {
        var result = HandleCommand(new SelectVariableCommand(currentVariableId, 
            baseCriteriaData.Select(CriteriaTranslator.To)));

        var resultData = result.As<SelectVariableResult>();

        return VariableTranslator.FromLogicContext(resultData.SelectedVariable);
    }

    /// <summary>
    /// Calls the command processor directly instead of HandleCommand, so a ContractException here
    /// reaches the caller untranslated.
    /// </summary>
    public void AddNewSlaveDevice(SlaveDeviceData slaveDeviceData)
    {
        _logicCommandProcessor.Handle(new AddNewSlaveDeviceCommand(SlaveDeviceTranslator.To(slaveDeviceData)))
            .ThrowIfCommandExecutedWithException();
    }

    /// <summary>
    /// The variables are materialized into an array before the command is built, and like
    /// AddNewSlaveDevice this path skips HandleCommand's exception translation.
    /// </summary>
    public void AddNewSlaveDeviceFromTemplate(SlaveDeviceData slaveDeviceData, IEnumerable<VariableModelData> variables)
    {
        var command = new AddNewSlaveDeviceFromTemplateCommand(SlaveDeviceTranslator.To(slaveDeviceData), 
            variables.Select(VariableTranslator.ToLogicContext).ToArray());

        _logicCommandProcessor.Handle(command)
            .ThrowIfCommandExecutedWithException();
    }

    /// <summary>
    /// A device whose variables are still referenced is refused with DeviceCanNotRemoveException
    /// carrying the logic layer's message.
    /// </summary>
    public void RemoveSlaveDeviceByUniqueId(Guid slaveDeviceUniqueId)
    {
        var result = HandleCommand(new RemoveSlaveDeviceCommand(slaveDeviceUniqueId))
            .ThrowIfCommandExecutedWithException();

        switch (result)
        {
            case SuccessfulResult:
                return;
            case VariableHasReferencesResult variableHasReferencesResult:
                throw new DeviceCanNotRemoveException(variableHasReferencesResult.Message);
            default:
                throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Shared outcome mapping for commands whose only expected failure is overlapping register
    /// addresses; the exception keeps the ids of the intersecting variables.
    /// </summary>
    private void HandleChangeRelatedRequestParametersCommand(Command command)
    {
        var result = HandleCommand(command);

        switch (result)
        {
            case SuccessfulResult:
                return;
            case VariableAddressesIntersectedResult resultData:
                throw new VariableAddressesIntersectedException(resultData.Message,
                    resultData.IntersectedVariableGuids);
            default:
                throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Central gate for commands: the result is returned only after
    /// ThrowIfCommandExecutedWithException has run on it.
    /// </summary>
    private CommandResult HandleCommand(Command command)
    {
        try
        {
            return _logicCommandProcessor.Handle(command).ThrowIfCommandExecutedWithException();
        }
        catch (ContractException e) when (e.GetBaseException() is OperationCanceledException)
        {
            // A ContractException whose innermost exception is a cancellation becomes a fresh
            // OperationCanceledException, so callers can treat it as a cancel rather than an
            // error; the original exception is not attached.
            throw new OperationCanceledException();
        }

        catch (ContractException e)
        {
            // Any other ContractException becomes InvalidOperationException with the innermost
            // exception's message and the original as inner exception; exceptions of other types
            // pass through unchanged.
            throw new InvalidOperationException(e.GetBaseException().Message, e);
        }
    }
}
