/*
 * Immutable message with a variable's id and its new Modbus function, raised by
 * VariableComponent.Change only when the function differs.
 */
namespace MasterModbus.Domain.Events
{
    public sealed class ModbusFunctionChangedEvent
    {
        public ModbusFunctionChangedEvent(Guid variableUniqueId, ModbusFunction function)
        {
            VariableUniqueId = variableUniqueId;
            Function = function;
        }

        public Guid VariableUniqueId { get; }

        public ModbusFunction Function { get; }
    }
}
