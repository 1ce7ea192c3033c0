/*
 * Two steps of the variable validation chain, each setting only one field of its result and
 * leaving the rest null for merging. One checks the entered Modbus function against the variable's
 * type and throws InvalidOperationException when it is not offered. The other hands the entered
 * type on unchecked.
 */
using MasterModbus.Domain;

namespace MasterModbus.Application.Variables
{
    /// <summary>
    /// Accepts the function when it is one offered for the command's type.
    /// </summary>
    public sealed class ChangeModbusFunctionProcessor : IValidateValueProcessor
    {
        public ChangeValueCommandResult Handle(ChangeValueCommandWithVariableModel command)
        {
            // For example, WriteSingleRegister passes with Container but throws for InputReg, and
            // ReadCoil passes only with DiscretInput.
            return IsOffered(command.FunctionValue, command.Type)
                ? new ChangeValueCommandResult { Function = command.FunctionValue }
                : throw new InvalidOperationException(MasterModbus.Presentation.Properties.Resources.ModbusFunctionNotDefined);
        }

        /// <summary>
        /// The same functions the editor offers for each type.
        /// </summary>
        private static bool IsOffered(ModbusFunction function, VariableType type)
        {
            switch (function)
            {
                case ModbusFunction.ReadDiscreteInput:
                case ModbusFunction.ReadCoil:
                case ModbusFunction.WriteSingleCoil:
                case ModbusFunction.WriteMultipleCoils:
                    return type == VariableType.DiscretInput;

                case ModbusFunction.ReadHoldingRegisters:
                case ModbusFunction.ReadInputRegisters:
                case ModbusFunction.WriteMultipleRegisters:
                    return type == VariableType.InputReg || type == VariableType.Container;

                case ModbusFunction.WriteSingleRegister:
                    return type == VariableType.Container;

                // Any other function, including a value outside the named members, is refused for
                // every type.
                default:
                    return false;
            }
        }
    }

    /// <summary>
    /// Hands on the command's type.
    /// </summary>
    public sealed class ChangeVariableTypeProcessor : IValidateValueProcessor
    {
        public ChangeValueCommandResult Handle(ChangeValueCommandWithVariableModel command)
        {
            return new ChangeValueCommandResult { VariableType = command.Type };
        }
    }
}
