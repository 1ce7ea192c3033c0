using DomainTemplates;
using MasterModbus.Application.Variables;
using MasterModbus.Domain;
using MasterModbus.Domain.Events;

namespace MasterModbus.Application
{
    /// <summary>
    /// Stores what the logic context changed and raises the domain events that keep the table
    /// rows current; nothing is sent back. A type change updates only the model. A variable the
    /// plug-in does not hold is left alone.
    /// </summary>
    public sealed class UpdateVariableByRemoteService : IUpdateVariableByRemoteService
    {
        private readonly IVariableModelRepository _variableModelRepository;

        public UpdateVariableByRemoteService(IVariableModelRepository variableModelRepository)
        {
            _variableModelRepository = variableModelRepository ?? throw new ArgumentNullException(nameof(variableModelRepository));
        }

        public void UpdateVariableRegister(uint register, int registerCount, Guid variableUniqueId, Guid deviceUniqueId) =>
            Update(variableUniqueId, variable =>
            {
                variable.Register = register;
                variable.RegisterCount = registerCount;
                DomainEvents.Raise(new RegisterChangedEvent(variable.UniqueId, variable.Register, variable.Bit, variable.Type));
            });

        public void UpdateVariableBit(uint bit, Guid variableUniqueId, Guid deviceUniqueId) =>
            Update(variableUniqueId, variable =>
            {
                variable.Bit = bit;
                DomainEvents.Raise(new RegisterChangedEvent(variable.UniqueId, variable.Register, variable.Bit, variable.Type));
            });

        public void UpdateVariableFunction(ModbusFunction function, Guid variableUniqueId, Guid deviceUniqueId) =>
            Update(variableUniqueId, variable =>
            {
                variable.Function = function;
                DomainEvents.Raise(new ModbusFunctionChangedEvent(variable.UniqueId, function));
            });

        public void UpdateVariableName(string name, Guid variableUniqueId, Guid deviceUniqueId) =>
            Update(variableUniqueId, variable =>
            {
                variable.Name = name;
                DomainEvents.Raise(new VariableNameChangedEvent(variable.UniqueId, name));
            });

        public void UpdateVariableType(VariableType type, Guid variableUniqueId, Guid deviceUniqueId) =>
            Update(variableUniqueId, variable => variable.Type = type);

        private void Update(Guid variableUniqueId, Action<VariableModel> update)
        {
            var variable = _variableModelRepository.LoadByUniqueId(variableUniqueId);

            if (variable != null)
            {
                update(variable);
            }
        }
    }
}
