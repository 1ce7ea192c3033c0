/*
 * Converts slave-device records and their enums between the application's boundary objects, the
 * ProgramRelayFbd message types and the Jalmenex relay enums, in both directions. The public To
 * and From build a new device object field by field. They call private overloads of the same names
 * to convert the nested interface type, protocol and template metadata. The remaining pairs map
 * variable types and read or write functions one value at a time. The class holds no fields, so
 * every call depends only on its argument and returns a newly built object or an enum value.
 */
using System;
using Jalmenex.ProgrammableRelay;

namespace MasterModbus.Presentation.Adapters
{
    /// <summary>
    /// Has no state and only static members, so callers use it without creating an instance.
    /// </summary>
    internal sealed class SlaveDeviceTranslator
    {
        /// <summary>
        /// Builds a message object from the boundary object. Only InterfaceType, Protocol and
        /// MetaData are converted; every other field, including Variables, goes to the constructor
        /// unchanged. Arguments are positional, so their order must follow the message constructor,
        /// which is not the order the boundary constructor in From uses.
        /// </summary>
        internal static 
            ProgramRelayFbd.Messages.SlaveDeviceData To(MasterModbus.Application.BoundaryDataObjects.SlaveDeviceData data)
        {
            return new 
                ProgramRelayFbd.Messages.SlaveDeviceData(
                    data.UniqueId,
                    data.Name,
                    To(data.InterfaceType),
                    To(data.Protocol),
                    data.Address,
                    data.InterfaceName,
                    data.AttemptCount,
                    data.ResponseTimeout,
                    data.IpAddress,
                    data.Port,
                    data.Comment,
                    data.StatusVariableUId,
                    data.PollVariableUId,
                    data.IsElderRegisterForward,
                    data.IsElderByteForward,
                    data.UseGroupRequests,
                    data.RegistersPerRequestCount,
                    data.Variables,
                    To(data.MetaData),
                    data.VariableNamesPrefix,
                    data.VariableNamesPostfix);
        }

        /// <summary>
        /// Reverse of To: builds a boundary object from a message. Here Comment, AttemptCount and
        /// Protocol come earlier and ResponseTimeout later than in To, and IsElderByteForward
        /// precedes IsElderRegisterForward. Swapping two arguments of the same type still compiles,
        /// so check the constructor's parameter list before reordering anything.
        /// </summary>
        internal static MasterModbus.Application.BoundaryDataObjects.SlaveDeviceData 
            From(ProgramRelayFbd.Messages.SlaveDeviceData data)
        {
            return new 
                MasterModbus.Application.BoundaryDataObjects.SlaveDeviceData(
                    data.UniqueId,
                    data.Name,
                    From(data.InterfaceType),
                    data.InterfaceName,
                    data.Address,
                    data.Comment,
                    data.AttemptCount,
                    From(data.Protocol),
                    data.IpAddress, 
                    data.Port,
                    data.StatusVariableUId,
                    data.PollVariableUId,
                    data.IsElderByteForward,
                    data.IsElderRegisterForward,
                    data.UseGroupRequests,
                    data.RegistersPerRequestCount,
                    data.ResponseTimeout,
                    data.Variables,
                    From(data.MetaData),
                    data.VariableNamesPrefix,
                    data.VariableNamesPostfix);
        }

        /// <summary>
        /// Carries only the template id and creation time across; a new metadata object is built on
        /// each call.
        /// </summary>
        private static ProgramRelayFbd.Messages.SlaveDeviceMetaData To(
            MasterModbus.Application.BoundaryDataObjects.DeviceTemplateMetaData metaData)
        {
            return 
                new ProgramRelayFbd.Messages.SlaveDeviceMetaData(
                    metaData.DeviceTemplateId, metaData.CreationDateTime);
        }

        /// <summary>
        /// Inverse of the metadata conversion above, taking the same two members.
        /// </summary>
        private static MasterModbus.Application.BoundaryDataObjects.DeviceTemplateMetaData 
            From(ProgramRelayFbd.Messages.SlaveDeviceMetaData metaData)
        {
            return new 
                MasterModbus.Application.BoundaryDataObjects.DeviceTemplateMetaData(
                    metaData.DeviceTemplateId, metaData.CreationDateTime);
        }

        /// <summary>
        /// Maps the three protocols by name. Any other value, such as an undefined value cast from
        /// a number, throws NotSupportedException rather than falling back to a default.
        /// </summary>
        private static ProgramRelayFbd.Messages.ModbusProtocol To(MasterModbus.Domain.ModbusProtocol protocol)
        {
            return protocol switch
            {
                MasterModbus.Domain.ModbusProtocol.RtuOverTcp =>
                    ProgramRelayFbd.Messages.ModbusProtocol.RtuOverTcp,
                MasterModbus.Domain.ModbusProtocol.Rtu =>
                    ProgramRelayFbd.Messages.ModbusProtocol.Rtu,
                MasterModbus.Domain.ModbusProtocol.Ascii =>
                    ProgramRelayFbd.Messages.ModbusProtocol.Ascii,
                _ => 
                    throw new NotSupportedException()
            };
        }
        
        /// <summary>
        /// Mirror of the domain-to-message protocol map. Both switches must list the same
        /// protocols, or a round trip through To and From throws for the missing one.
        /// </summary>
        private static MasterModbus.Domain.ModbusProtocol From(ProgramRelayFbd.Messages.ModbusProtocol protocol)
        {
            return protocol switch
            {
                ProgramRelayFbd.Messages.ModbusProtocol.Rtu =>
                    MasterModbus.Domain.ModbusProtocol.Rtu,
                ProgramRelayFbd.Messages.ModbusProtocol.RtuOverTcp =>
                    MasterModbus.Domain.ModbusProtocol.RtuOverTcp,
                ProgramRelayFbd.Messages.ModbusProtocol.Ascii =>
                    MasterModbus.Domain.ModbusProtocol.Ascii,
                _ => 
                    throw new NotSupportedException()
            };
        }
        
        /// <summary>
        /// Only Network and SerialPort are handled; any other value throws NotSupportedException.
        /// </summary>
        private static MasterModbus.Domain.InterfaceType From(ProgramRelayFbd.Messages.InterfaceType interfaceType)
        {
            return interfaceType switch
            {
                ProgramRelayFbd.Messages.InterfaceType.Network =>
                    MasterModbus.Domain.InterfaceType.Network,
                ProgramRelayFbd.Messages.InterfaceType.SerialPort =>
                    MasterModbus.Domain.InterfaceType.SerialPort,
                _ => 
                    throw new NotSupportedException()
            };
        }
        
        /// <summary>
        /// Reverse of the interface-type map above, with the same two cases and the same exception
        /// for anything else.
        /// </summary>
        private static ProgramRelayFbd.Messages.InterfaceType To(MasterModbus.Domain.InterfaceType interfaceType)
        {
            return interfaceType switch
            {
                MasterModbus.Domain.InterfaceType.Network =>
                    ProgramRelayFbd.Messages.InterfaceType.Network,
                MasterModbus.Domain.InterfaceType.SerialPort =>
                    ProgramRelayFbd.Messages.InterfaceType.SerialPort,
                _ => 
                    throw new NotSupportedException()
            };
        }

        /// <summary>
        /// Discrete and Coil keep their names, but HoldingRegister becomes domain InputRegister and
        /// InputRegister becomes domain HoldingRegister. ToVariableType crosses them back, so a
        /// round trip returns the starting value: relay HoldingRegister gives domain InputRegister,
        /// which gives relay HoldingRegister again. Unknown values throw
        /// ArgumentOutOfRangeException carrying the offending value.
        /// </summary>
        internal static MasterModbus.Domain.VariableType FromVariableType(Jalmenex.ProgrammableRelay.VariableType type)
        {
            return type switch
            {
                Jalmenex.ProgrammableRelay.VariableType.Discrete =>
                    MasterModbus.Domain.VariableType.Discrete,
                Jalmenex.ProgrammableRelay.VariableType.Coil =>
                    MasterModbus.Domain.VariableType.Coil,
                Jalmenex.ProgrammableRelay.VariableType.HoldingRegister =>
                    MasterModbus.Domain.VariableType.InputRegister,
                Jalmenex.ProgrammableRelay.VariableType.InputRegister =>
                    MasterModbus.Domain.VariableType.HoldingRegister,
                _ => 
                    throw new ArgumentOutOfRangeException(nameof(type), type, null)
            };
        }

        /// <summary>
        /// Inverse of FromVariableType with the same crossed register names. Changing one switch
        /// without the other breaks round trips.
        /// </summary>
        internal static Jalmenex.ProgrammableRelay.VariableType ToVariableType(MasterModbus.Domain.VariableType type)
        {
            return type switch
            {
                MasterModbus.Domain.VariableType.Coil =>
                    Jalmenex.ProgrammableRelay.VariableType.Coil,
                MasterModbus.Domain.VariableType.Discrete =>
                    Jalmenex.ProgrammableRelay.VariableType.Discrete,
                MasterModbus.Domain.VariableType.HoldingRegister =>
                    Jalmenex.ProgrammableRelay.VariableType.InputRegister,
                MasterModbus.Domain.VariableType.InputRegister =>
                    Jalmenex.ProgrammableRelay.VariableType.HoldingRegister,
                _ => 
                    throw new ArgumentOutOfRangeException(nameof(type), type, null)
            };
        }

        /// <summary>
        /// Accepts None and the four read functions; any other value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        internal static MasterModbus.Domain.ModbusFunction FromReadFunction(
            Rs485ReadFunction readFunction)
        {
            return readFunction switch
            {
                Rs485ReadFunction.None =>
                    MasterModbus.Domain.ModbusFunction.None,
                Rs485ReadFunction.ReadDiscreteData =>
                    MasterModbus.Domain.ModbusFunction.ReadDiscreteData,
                Rs485ReadFunction.ReadInputRegisters =>
                    MasterModbus.Domain.ModbusFunction.ReadInputRegisters,
                Rs485ReadFunction.ReadHoldingRegisters =>
                    MasterModbus.Domain.ModbusFunction.ReadHoldingRegisters,
                Rs485ReadFunction.ReadCoils =>
                    MasterModbus.Domain.ModbusFunction.ReadCoils,
                _ => 
                    throw new ArgumentOutOfRangeException(nameof(readFunction), readFunction, null)
            };
        }

        /// <summary>
        /// Unlike FromReadFunction, this never throws. Every domain function that is not one of the
        /// four reads, including None and each write function, maps to Rs485ReadFunction.None. So
        /// when one function is passed to both ToReadFunction and ToWriteFunction, at most one
        /// result is not None.
        /// </summary>
        internal static Rs485ReadFunction ToReadFunction(
            MasterModbus.Domain.ModbusFunction readFunction)
        {
            return readFunction switch
            {
                MasterModbus.Domain.ModbusFunction.ReadCoils =>
                    Rs485ReadFunction.ReadCoils,
                MasterModbus.Domain.ModbusFunction.ReadDiscreteData =>
                    Rs485ReadFunction.ReadDiscreteData,
                MasterModbus.Domain.ModbusFunction.ReadInputRegisters =>
                    Rs485ReadFunction.ReadInputRegisters,
                MasterModbus.Domain.ModbusFunction.ReadHoldingRegisters =>
                    Rs485ReadFunction.ReadHoldingRegisters,
                _ => 
                    Rs485ReadFunction.None
            };
        }
        
        /// <summary>
        /// Accepts None and the four write functions; anything else throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        internal static MasterModbus.Domain.ModbusFunction FromWriteFunction(
            Rs485WriteFunction writeFunction)
        {
            return writeFunction switch
            {
                Rs485WriteFunction.None =>
                    MasterModbus.Domain.ModbusFunction.None,
                Rs485WriteFunction.WriteCoil =>
                    MasterModbus.Domain.ModbusFunction.WriteCoil,
                Rs485WriteFunction.WriteHoldingRegister =>
                    MasterModbus.Domain.ModbusFunction.WriteHoldingRegister,
                Rs485WriteFunction.WriteMultipleCoils =>
                    MasterModbus.Domain.ModbusFunction.WriteMultipleCoils,
                Rs485WriteFunction.WriteMultipleHoldingRegisters =>
                    MasterModbus.Domain.ModbusFunction.WriteMultipleHoldingRegisters,
                _ => 
                    throw new ArgumentOutOfRangeException(nameof(writeFunction), writeFunction, null)
            };
        }
        
        /// <summary>
        /// Falls back to Rs485WriteFunction.None for every function that is not a write, mirroring
        /// ToReadFunction. For example, ReadCoils gives None here and gives ReadCoils from
        /// ToReadFunction.
        /// </summary>
        internal static Rs485WriteFunction ToWriteFunction(
            MasterModbus.Domain.ModbusFunction writeFunction)
        {
            return writeFunction switch
            {
                MasterModbus.Domain.ModbusFunction.WriteCoil =>
                    Rs485WriteFunction.WriteCoil,
                MasterModbus.Domain.ModbusFunction.WriteHoldingRegister =>
                    Rs485WriteFunction.WriteHoldingRegister,
                MasterModbus.Domain.ModbusFunction.WriteMultipleHoldingRegisters =>
                    Rs485WriteFunction.WriteMultipleHoldingRegisters,
                MasterModbus.Domain.ModbusFunction.WriteMultipleCoils =>
                    Rs485WriteFunction.WriteMultipleCoils,
                _ => 
                    Rs485WriteFunction.None
            };
        }
    }
}
