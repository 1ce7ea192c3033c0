// Stand-in for the relay program's message library (ProgramRelayFbd.Messages): its answers to the plug-in's commands.
using CommandProcessor;

namespace ProgramRelayFbd.Messages.CommandResults
{
    public class SuccessfulResult : CommandResult
    {
    }

    public class GetVariableDescriptorResult : CommandResult
    {
        public GetVariableDescriptorResult(VariableData variableDescriptor)
        {
            VariableDescriptor = variableDescriptor;
        }

        public VariableData VariableDescriptor { get; }
    }

    /// <summary>
    /// DeviceDescription is JSON: {"DeviceFamily":{"DeviceInterfaces":[{"Name","DisplayName",
    /// "InterfaceType","MaxDeviceCount"}]}}.
    /// </summary>
    public class GetProjectSettingsResult : CommandResult
    {
        public GetProjectSettingsResult(string deviceDescription)
        {
            DeviceDescription = deviceDescription;
        }

        public string DeviceDescription { get; }
    }

    public class SelectVariableResult : CommandResult
    {
        public SelectVariableResult(VariableData selectedVariable)
        {
            SelectedVariable = selectedVariable;
        }

        public VariableData SelectedVariable { get; }
    }

    /// <summary>
    /// Refused because other variables refer to the variable.
    /// </summary>
    public class VariableHasReferencesResult : CommandResult
    {
        public VariableHasReferencesResult(string message)
        {
            Message = message;
        }

        public string Message { get; }
    }

    public class VariableCanNotBeAddedResult : CommandResult
    {
        public VariableCanNotBeAddedResult(string message)
        {
            Message = message;
        }

        public string Message { get; }
    }
}

namespace ProgramRelayFbd.Messages.CommandResults.Master
{
    public class GetSlaveDevicesResult : CommandResult
    {
        public GetSlaveDevicesResult(SlaveDeviceData[] slaveDevices)
        {
            SlaveDevices = slaveDevices;
        }

        public SlaveDeviceData[] SlaveDevices { get; }
    }

    public class GetSlaveDeviceVariablesResult : CommandResult
    {
        public GetSlaveDeviceVariablesResult(RemoteNetworkVariableData[] variables)
        {
            Variables = variables;
        }

        public RemoteNetworkVariableData[] Variables { get; }
    }

    /// <summary>
    /// The type and function the variable has after the change.
    /// </summary>
    public class ChangeVariableTypeResult : CommandResult
    {
        public ChangeVariableTypeResult(VariableType type, ModbusFunction function)
        {
            Type = type;
            Function = function;
        }

        public VariableType Type { get; }

        public ModbusFunction Function { get; }
    }

    /// <summary>
    /// Refused because the variable's registers overlap those of the listed variables.
    /// </summary>
    public class VariableAddressesIntersectedResult : CommandResult
    {
        public VariableAddressesIntersectedResult(string message, Guid[] intersectedVariableGuids)
        {
            Message = message;
            IntersectedVariableGuids = intersectedVariableGuids;
        }

        public string Message { get; }

        public Guid[] IntersectedVariableGuids { get; }
    }
}
