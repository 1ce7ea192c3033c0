using MasterModbus.Application.BoundaryDataObjects;
using MasterModbus.Application.Variables;

namespace MasterModbus.Application
{
    /// <summary>
    /// Keeps the variables of the devices and sends each change of them to the logic context.
    /// </summary>
    public interface IVariableComponent
    {
        IEnumerable<VariableModelData> GetDeviceVariables(Guid deviceUniqueId);

        VariableModelData GetVariable(Guid variableUniqueId);

        VariableModelData AddNewVariableToDevice(Guid deviceUniqueId);

        /// <summary>
        /// Takes in a variable that the logic context already has.
        /// </summary>
        void AddVariableToDevice(VariableModelData variableData, Guid deviceUniqueId);

        void RemoveVariableFromDeviceByUniqueId(Guid variableUniqueId, Guid deviceUniqueId);

        /// <summary>
        /// The name of the chosen variable, null when none; OperationCanceledException on cancel.
        /// </summary>
        string? SelectVariableAsCommand(Guid variableUniqueId, Guid deviceUniqueId);

        string GetVariableNameAsCommand(Guid variableUniqueId);

        /// <summary>
        /// Each Set method runs the chain before it returns and stores what it produced.
        /// </summary>
        void SetVariableType(ChangeValueCommand command, IValidateValueProcessor processor);

        void SetVariableRegister(ChangeValueCommand command, IValidateValueProcessor processor);

        void SetVariableRegisterCount(ChangeValueCommand command, IValidateValueProcessor processor);

        void SetVariableBit(ChangeValueCommand command, IValidateValueProcessor processor);

        void SetModbusFunction(ChangeValueCommand command, IValidateValueProcessor processor);

        void SetVariableName(ChangeValueCommand command, IValidateValueProcessor processor);

        void DisablePollingPeriod(Guid variableUniqueId, Guid deviceUniqueId);

        /// <summary>
        /// Throws InvalidOperationException, with a message for the user, when the value is not a
        /// period.
        /// </summary>
        int ParsePeriod(object period);

        void ChangePollingPeriod(int period, Guid variableUniqueId, Guid deviceUniqueId);

        void SetWritingByChanging(bool byChanging, Guid variableUniqueId, Guid deviceUniqueId);

        void SetVariableComment(string comment, Guid variableUniqueId, Guid deviceUniqueId);
    }
}
