using MasterModbus.Application.Variables;

namespace MasterModbus.Domain
{
    /// <summary>
    /// Keeps the variables of every device in memory in the order they were added.
    /// </summary>
    public sealed class InMemoryVariableModelRepository : IVariableModelRepository
    {
        private readonly List<VariableModel> _variables = new List<VariableModel>();

        public VariableModel? LoadByUniqueId(Guid uniqueId) => _variables.FirstOrDefault(variable => variable.UniqueId == uniqueId);

        /// <summary>
        /// A snapshot, so the caller may add or remove variables while going through it.
        /// </summary>
        public IEnumerable<VariableModel> GetAll() => _variables.ToArray();

        public IEnumerable<VariableModel> GetByDeviceUniqueId(Guid deviceUniqueId) =>
            _variables.Where(variable => variable.DeviceUniqueId == deviceUniqueId).ToArray();

        public void Add(VariableModel variable) => _variables.Add(variable);

        public void Remove(Guid uniqueId) => _variables.RemoveAll(variable => variable.UniqueId == uniqueId);
    }
}
