/*
 * Each public update method packs its field assignments into a delegate and hands that delegate,
 * with the variable id, to one private helper. The helper looks the variable up in the repository
 * and runs the delegate on the model object it gets back.
 */
using MasterModbus.Application.Variables;
using MasterModbus.Domain;

namespace MasterModbus.Application
{
    /// <summary>
    /// Stores what the logic context changed; nothing is sent back. Only the model changes: the
    /// event handler refreshes the selected variable's panel itself. A variable the plug-in does
    /// not hold is left alone.
    /// </summary>
    public sealed class UpdateVariableByRemoteService : IUpdateVariableByRemoteService
    {
        private readonly IVariableModelRepository _variableModelRepository;

        public UpdateVariableByRemoteService(IVariableModelRepository variableModelRepository)
        {
            // A null repository fails at construction instead of on the first update.
            _variableModelRepository = variableModelRepository ?? throw new ArgumentNullException(nameof(variableModelRepository));
        }

        /// <summary>
        /// Register and count are set in one delegate, so for a known id both are written to the
        /// same loaded instance, and for an unknown id neither is.
        /// </summary>
        public void UpdateVariableRegister(uint register, int registerCount, Guid variableUniqueId, Guid deviceUniqueId) =>
            Update(variableUniqueId, variable =>
            {
                variable.Register = register;
                variable.RegisterCount = registerCount;
            });

        public void UpdateVariableBit(uint bit, Guid variableUniqueId, Guid deviceUniqueId) =>
            Update(variableUniqueId, variable => variable.Bit = bit);

        public void UpdateVariableFunction(ModbusFunction function, Guid variableUniqueId, Guid deviceUniqueId) =>
            Update(variableUniqueId, variable => variable.Function = function);

        public void UpdateVariableName(string name, Guid variableUniqueId, Guid deviceUniqueId) =>
            Update(variableUniqueId, variable => variable.Name = name);

        public void UpdateVariableType(VariableType type, Guid variableUniqueId, Guid deviceUniqueId) =>
            Update(variableUniqueId, variable => variable.Type = type);

        /// <summary>
        /// Every update takes this path: one lookup by id, then the caller's assignments.
        /// </summary>
        private void Update(Guid variableUniqueId, Action<VariableModel> update)
        {
            var variable = _variableModelRepository.LoadByUniqueId(variableUniqueId);

            // A null lookup result means the id is unknown, so the delegate is skipped and no
            // exception is raised.
            if (variable != null)
            {
                update(variable);
            }
        }
    }
}
