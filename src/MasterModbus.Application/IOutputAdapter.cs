using MasterModbus.Application.BoundaryDataObjects;
using MasterModbus.Domain;

namespace MasterModbus.Application
{
    /// <summary>
    /// Sends the plug-in's changes to the logic context and asks it what the plug-in cannot know.
    /// </summary>
    public interface IOutputAdapter
    {
        BindingVariableData GetVariableByUniqueId(Guid variableUniqueId);

        /// <summary>
        /// Throws VariableAddressesIntersectedException when the new address overlaps others.
        /// </summary>
        void ChangeVariableRegister(VariableValidatingData variableData, Guid variableUniqueId, Guid deviceUniqueId);

        /// <summary>
        /// Returns the type and function as the logic context adjusted them; throws
        /// VariableHasReferencesException or VariableAddressesIntersectedException when refused.
        /// </summary>
        TypeDependentVariableParameters ChangeVariableType(VariableType type, uint register, int registerCount,
            uint bit, ModbusFunction function, Guid variableUniqueId, Guid deviceUniqueId);

        void NotifyOnVariableNameChanging(string name, Guid variableUniqueId, Guid deviceUniqueId);

        void NotifyOnVariablePeriodChanging(int period, Guid variableUniqueId, Guid deviceUniqueId);

        void NotifyOnVariableAsCommandChanging(Guid oldValue, Guid newValue, Guid variableUniqueId, Guid deviceUniqueId);

        void NotifyOnVariableCommentChanging(string comment, Guid variableUniqueId, Guid deviceUniqueId);

        void NotifyOnVariableByChanging(bool byChanging, Guid variableUniqueId, Guid deviceUniqueId);

        void AddVariable(VariableModelData variable, Guid deviceUniqueId);

        void RemoveVariableByUniqueId(Guid variableUniqueId, Guid deviceUniqueId);

        void UpdateSlaveDevice(SlaveDeviceData slaveDevice);

        IEnumerable<InterfaceDescriptionData> GetInterfaceDescriptions();

        BindingVariableData SelectVariable(Guid currentVariableId, IEnumerable<BaseCriteriaData> baseCriteriaData);

        void AddNewSlaveDevice(SlaveDeviceData slaveDeviceData);

        void AddNewSlaveDeviceFromTemplate(SlaveDeviceData slaveDeviceData, IEnumerable<VariableModelData> variables);

        /// <summary>
        /// Throws DeviceCanNotRemoveException when the logic context refuses.
        /// </summary>
        void RemoveSlaveDeviceByUniqueId(Guid slaveDeviceUniqueId);
    }
}
