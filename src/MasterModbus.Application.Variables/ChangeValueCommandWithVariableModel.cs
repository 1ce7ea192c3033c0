using MasterModbus.Domain;

namespace MasterModbus.Application.Variables
{
    /// <summary>
    /// A change of a variable together with the variable as it is stored before the change.
    /// </summary>
    public sealed class ChangeValueCommandWithVariableModel
    {
        public ChangeValueCommandWithVariableModel(ChangeValueCommand command, VariableModel variable)
        {
            Command = command;
            Variable = variable;
        }

        public ChangeValueCommand Command { get; }

        public VariableModel Variable { get; }

        public string Name => Command.Name;

        public VariableType Type => Command.Type;

        public string Register => Command.Register;

        public string Bit => Command.Bit;

        public int RegisterCount => Command.RegisterCount;

        public ModbusFunction FunctionValue => Command.Function;
    }
}
