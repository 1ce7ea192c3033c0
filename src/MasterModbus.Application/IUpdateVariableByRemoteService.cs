using MasterModbus.Domain;

namespace MasterModbus.Application
{
    /// <summary>
    /// Applies to the plug-in's model the variable changes the logic context reports.
    /// </summary>
    public interface IUpdateVariableByRemoteService
    {
        void UpdateVariableRegister(uint register, int registerCount, Guid variableUniqueId, Guid deviceUniqueId);

        void UpdateVariableBit(uint bit, Guid variableUniqueId, Guid deviceUniqueId);

        void UpdateVariableFunction(ModbusFunction function, Guid variableUniqueId, Guid deviceUniqueId);

        void UpdateVariableName(string name, Guid variableUniqueId, Guid deviceUniqueId);

        void UpdateVariableType(VariableType type, Guid variableUniqueId, Guid deviceUniqueId);
    }
}
