using MasterModbus.Domain;

namespace MasterModbus.Application.BoundaryDataObjects
{
    /// <summary>
    /// The type and function of a variable as the logic context adjusted them after a type change.
    /// </summary>
    public sealed class TypeDependentVariableParameters
    {
        public TypeDependentVariableParameters(VariableType type, ModbusFunction function)
        {
            Type = type;
            Function = function;
        }

        public VariableType Type { get; }

        public ModbusFunction Function { get; }
    }
}
