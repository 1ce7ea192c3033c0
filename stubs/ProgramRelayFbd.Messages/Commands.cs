// Stand-in for the relay program's message library (ProgramRelayFbd.Messages): the commands the plug-in sends it.
using CommandProcessor;
using ProgramRelayFbd.Messages.Criteria;

namespace ProgramRelayFbd.Messages.Commands
{
    public class GetVariableDescriptorCommand : Command
    {
        public GetVariableDescriptorCommand(Guid variableUniqueId)
        {
            VariableUniqueId = variableUniqueId;
        }

        public Guid VariableUniqueId { get; }
    }

    public class GetProjectSettingsCommand : Command
    {
    }

    /// <summary>
    /// Asks the user to choose a variable meeting every criterion, starting from the current one.
    /// </summary>
    public class SelectVariableCommand : Command
    {
        public SelectVariableCommand(Guid currentVariableId, IEnumerable<BaseCriteria> criteria)
        {
            CurrentVariableId = currentVariableId;
            Criteria = criteria.ToArray();
        }

        public Guid CurrentVariableId { get; }

        public BaseCriteria[] Criteria { get; }
    }

    /// <summary>
    /// Shows a warning to the user; an unhandled one is reported as an error of the program.
    /// </summary>
    public class DisplayWarningCommand : Command
    {
        private DisplayWarningCommand(string message, bool isUnhandled)
        {
            Message = message;
            IsUnhandled = isUnhandled;
        }

        public string Message { get; }

        public bool IsUnhandled { get; }

        public static DisplayWarningCommand FromException(Exception exception)
        {
            return new DisplayWarningCommand(exception.Message, false);
        }

        public static DisplayWarningCommand FromUnhandledException(Exception exception)
        {
            return new DisplayWarningCommand(exception.Message, true);
        }
    }
}

namespace ProgramRelayFbd.Messages.Commands.Master
{
    public class GetSlaveDevicesCommand : Command
    {
    }

    public class GetSlaveDeviceVariablesCommand : Command
    {
        public GetSlaveDeviceVariablesCommand(Guid deviceUniqueId)
        {
            DeviceUniqueId = deviceUniqueId;
        }

        public Guid DeviceUniqueId { get; }
    }

    public class AddNewSlaveDeviceCommand : Command
    {
        public AddNewSlaveDeviceCommand(SlaveDeviceData slaveDevice)
        {
            SlaveDevice = slaveDevice;
        }

        public SlaveDeviceData SlaveDevice { get; }
    }

    public class AddNewSlaveDeviceFromTemplateCommand : Command
    {
        public AddNewSlaveDeviceFromTemplateCommand(SlaveDeviceData slaveDevice, RemoteNetworkVariableData[] variables)
        {
            SlaveDevice = slaveDevice;
            Variables = variables;
        }

        public SlaveDeviceData SlaveDevice { get; }

        public RemoteNetworkVariableData[] Variables { get; }
    }

    public class UpdateSlaveDeviceCommand : Command
    {
        public UpdateSlaveDeviceCommand(SlaveDeviceData slaveDevice)
        {
            SlaveDevice = slaveDevice;
        }

        public SlaveDeviceData SlaveDevice { get; }
    }

    public class RemoveSlaveDeviceCommand : Command
    {
        public RemoveSlaveDeviceCommand(Guid deviceUniqueId)
        {
            DeviceUniqueId = deviceUniqueId;
        }

        public Guid DeviceUniqueId { get; }
    }

    public class AddNewVariableToSlaveDeviceCommand : Command
    {
        public AddNewVariableToSlaveDeviceCommand(RemoteNetworkVariableData variable, Guid deviceUniqueId)
        {
            Variable = variable;
            DeviceUniqueId = deviceUniqueId;
        }

        public RemoteNetworkVariableData Variable { get; }

        public Guid DeviceUniqueId { get; }
    }

    public class RemoveVariableFromSlaveDeviceCommand : Command
    {
        public RemoveVariableFromSlaveDeviceCommand(Guid variableUniqueId, Guid deviceUniqueId)
        {
            VariableUniqueId = variableUniqueId;
            DeviceUniqueId = deviceUniqueId;
        }

        public Guid VariableUniqueId { get; }

        public Guid DeviceUniqueId { get; }
    }

    public class ChangeVariableRegisterCommand : Command
    {
        public ChangeVariableRegisterCommand(ModbusRequest request, Guid variableUniqueId, Guid deviceUniqueId)
        {
            Request = request;
            VariableUniqueId = variableUniqueId;
            DeviceUniqueId = deviceUniqueId;
        }

        public ModbusRequest Request { get; }

        public Guid VariableUniqueId { get; }

        public Guid DeviceUniqueId { get; }
    }

    public class ChangeVariableTypeCommand : Command
    {
        public ChangeVariableTypeCommand(VariableType type, uint register, int registerCount, uint bit,
            ModbusFunction function, Guid variableUniqueId, Guid deviceUniqueId)
        {
            Type = type;
            Register = register;
            RegisterCount = registerCount;
            Bit = bit;
            Function = function;
            VariableUniqueId = variableUniqueId;
            DeviceUniqueId = deviceUniqueId;
        }

        public VariableType Type { get; }

        public uint Register { get; }

        public int RegisterCount { get; }

        public uint Bit { get; }

        public ModbusFunction Function { get; }

        public Guid VariableUniqueId { get; }

        public Guid DeviceUniqueId { get; }
    }
}
