using Jalmenex.ExternalInterfaces.Interfaces;
using MasterModbus.Application.BoundaryDataObjects;
using MasterModbus.Domain;

namespace MasterModbus.Application
{
    /// <summary>
    /// Keeps the slave devices and sends each change of them to the logic context.
    /// </summary>
    public interface ISlaveDevicesComponent
    {
        void SetElderByteForward(bool isElderByteForward, Guid deviceUniqueId);

        void SetUseGroupRequests(bool useGroupRequests, Guid deviceUniqueId);

        void SetRegistersPerRequestCount(ushort registersPerRequestCount, Guid deviceUniqueId);

        void SetElderRegisterForward(bool isElderRegisterForward, Guid deviceUniqueId);

        void SetComment(string comment, Guid deviceUniqueId);

        void SetResponseTimeout(int responseTimeout, Guid deviceUniqueId);

        void SetAttemptCount(int attemptCount, Guid deviceUniqueId);

        void SetDeviceName(string name, Guid deviceUniqueId);

        /// <summary>
        /// Address, IP address, port and interface are checked together; each failure is thrown as
        /// the device exception of the field it refers to.
        /// </summary>
        void SetIpAddress(string ipAddress, string interfaceName, InterfaceType interfaceType, string address,
            string port, Guid deviceUniqueId);

        void SetPort(string port, string interfaceName, InterfaceType interfaceType, string address, string ipAddress,
            Guid deviceUniqueId);

        /// <summary>
        /// Throws InterfaceBusyException when the interface cannot take another device.
        /// </summary>
        void SetInterfaceName(string interfaceName, string interfaceDisplayName, InterfaceType interfaceType,
            string address, string ipAddress, string port, Guid deviceUniqueId);

        void SetProtocol(ModbusProtocol protocol, Guid deviceUniqueId);

        void SetAddress(string address, InterfaceType interfaceType, string interfaceName, string ipAddress, string port,
            Guid deviceUniqueId);

        /// <summary>
        /// Null when there is no such device.
        /// </summary>
        SlaveDeviceData? GetSlaveDeviceDataByGuid(Guid deviceUniqueId);

        /// <summary>
        /// Null when the logic context has no variable with this id.
        /// </summary>
        BindingVariableData? GetBindingVariable(Guid variableUniqueId);

        IModelInfo GetModelInfoByUniqueId(Guid deviceUniqueId);

        /// <summary>
        /// Takes in a device that the logic context already has.
        /// </summary>
        void AddDeviceFromData(SlaveDeviceData slaveDeviceData);

        /// <summary>
        /// Raises SlaveDeviceAddedEvent; throws MaximumDeviceCountException when the interface is
        /// full.
        /// </summary>
        void AddNewSlaveDevice(string interfaceName, InterfaceType interfaceType, string interfaceDisplayName);

        /// <summary>
        /// Raises SlaveDeviceRemovedEvent; throws DeviceCanNotRemoveException when the logic context
        /// refuses.
        /// </summary>
        void RemoveDeviceByUniqueId(Guid deviceUniqueId);

        /// <summary>
        /// The name of the chosen variable, null when none; OperationCanceledException on cancel.
        /// </summary>
        string? SelectStatusVariable(Guid deviceUniqueId);

        string? SelectPollVariable(Guid deviceUniqueId);
    }
}
