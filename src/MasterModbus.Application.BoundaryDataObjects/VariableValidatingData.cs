using MasterModbus.Domain;

namespace MasterModbus.Application.BoundaryDataObjects
{
    /// <summary>
    /// A variable's address as it is to be checked by the logic context. Register and bit are kept
    /// wide, as entered, so a value out of the unsigned range fails where it is converted.
    /// </summary>
    public sealed class VariableValidatingData
    {
        public VariableValidatingData(long register, int registerCount, long bit, ModbusFunction function, VariableType variableType)
        {
            Register = register;
            RegisterCount = registerCount;
            Bit = bit;
            Function = function;
            VariableType = variableType;
        }

        public long Register { get; }

        public int RegisterCount { get; }

        public long Bit { get; }

        public ModbusFunction Function { get; }

        public VariableType VariableType { get; }
    }
}
