// Stand-in for the relay program's message library (ProgramRelayFbd.Messages): the variable changes it tells the plug-in about.
using CommandProcessor;

namespace ProgramRelayFbd.Messages.Events
{
    public class RemoteVariableNameChangedEvent : Event
    {
        public RemoteVariableNameChangedEvent(string name, Guid variableModelUId, Guid variableUniqueId, Guid deviceUniqueId)
        {
            Name = name;
            VariableModelUId = variableModelUId;
            VariableUniqueId = variableUniqueId;
            DeviceUniqueId = deviceUniqueId;
        }

        public string Name { get; }

        public Guid VariableModelUId { get; }

        public Guid VariableUniqueId { get; }

        public Guid DeviceUniqueId { get; }
    }

    public class RemoteVariableTypeChangedEvent : Event
    {
        public RemoteVariableTypeChangedEvent(VariableType newType, Guid variableModelUniqueId, Guid deviceUniqueId)
        {
            NewType = newType;
            VariableModelUniqueId = variableModelUniqueId;
            DeviceUniqueId = deviceUniqueId;
        }

        public VariableType NewType { get; }

        public Guid VariableModelUniqueId { get; }

        public Guid DeviceUniqueId { get; }
    }
}

namespace ProgramRelayFbd.Messages.Events.Master
{
    public class RemoteVariableRegisterChangedEvent : Event
    {
        public RemoteVariableRegisterChangedEvent(uint newRegisterValue, int newRegisterCountValue, Guid variableUniqueId, Guid deviceUniqueId)
        {
            NewRegisterValue = newRegisterValue;
            NewRegisterCountValue = newRegisterCountValue;
            VariableUniqueId = variableUniqueId;
            DeviceUniqueId = deviceUniqueId;
        }

        public uint NewRegisterValue { get; }

        public int NewRegisterCountValue { get; }

        public Guid VariableUniqueId { get; }

        public Guid DeviceUniqueId { get; }
    }

    public class RemoteVariableBitChangedEvent : Event
    {
        public RemoteVariableBitChangedEvent(uint bit, Guid variableUniqueId, Guid deviceUniqueId)
        {
            Bit = bit;
            VariableUniqueId = variableUniqueId;
            DeviceUniqueId = deviceUniqueId;
        }

        public uint Bit { get; }

        public Guid VariableUniqueId { get; }

        public Guid DeviceUniqueId { get; }
    }

    public class ModbusFunctionChangedEvent : Event
    {
        public ModbusFunctionChangedEvent(ModbusFunction function, Guid variableUniqueId, Guid deviceUniqueId)
        {
            Function = function;
            VariableUniqueId = variableUniqueId;
            DeviceUniqueId = deviceUniqueId;
        }

        public ModbusFunction Function { get; }

        public Guid VariableUniqueId { get; }

        public Guid DeviceUniqueId { get; }
    }
}
