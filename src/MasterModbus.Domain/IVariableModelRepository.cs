using MasterModbus.Application.Variables;

namespace MasterModbus.Domain
{
    public interface IVariableModelRepository
    {
        /// <summary>
        /// The variable with this id, or null when there is none.
        /// </summary>
        VariableModel? LoadByUniqueId(Guid uniqueId);

        IEnumerable<VariableModel> GetAll();

        IEnumerable<VariableModel> GetByDeviceUniqueId(Guid deviceUniqueId);

        void Add(VariableModel variable);

        void Remove(Guid uniqueId);
    }
}
