using MasterModbus.Domain;

namespace MasterModbus.Application.BoundaryDataObjects
{
    /// <summary>
    /// A variable's Modbus mapping as it crosses the application boundary. A negative period means
    /// polling is disabled, and Guid.Empty as VariableAsCommand means no command variable.
    /// </summary>
    public sealed class VariableModelData
    {
        public VariableModelData(Guid uniqueId, string name, VariableType type, uint register, ModbusFunction function,
            int period, string comment, uint bit, Guid variableAsCommand, bool byChanging, int registerCount)
        {
            UniqueId = uniqueId;
            Name = name;
            Type = type;
            Register = register;
            Function = function;
            Period = period;
            Comment = comment;
            Bit = bit;
            VariableAsCommand = variableAsCommand;
            ByChanging = byChanging;
            RegisterCount = registerCount;
        }

        public Guid UniqueId { get; }

        public string Name { get; }

        public VariableType Type { get; }

        public uint Register { get; }

        public ModbusFunction Function { get; }

        public int Period { get; }

        public string Comment { get; }

        public uint Bit { get; }

        public Guid VariableAsCommand { get; }

        public bool ByChanging { get; }

        public int RegisterCount { get; }
    }
}
