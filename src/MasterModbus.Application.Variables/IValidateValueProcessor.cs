namespace MasterModbus.Application.Variables
{
    /// <summary>
    /// One step of the chain that validates or converts a change of a variable; a failure is thrown.
    /// </summary>
    public interface IValidateValueProcessor
    {
        ChangeValueCommandResult Handle(ChangeValueCommandWithVariableModel command);
    }
}
