/*
 * Converts variable records between the ProgramRelayFbd message types and the application's
 * boundary objects and domain enums. The FromLogicContext overloads go from messages to the
 * application side, and the ToLogicContext overloads go the other way. The record conversions call
 * the enum overloads for Type and Function and pass the other fields by position. The last method
 * packs validating data into a ModbusRequest, narrowing the register and the bit to uint.
 */
using System;
using Jalmenex.ProgrammableRelay;
using ProgramRelayFbd.Messages;
using Convert = System.Convert;

namespace MasterModbus.Presentation.Adapters
{
    /// <summary>
    /// Has no state; every member is static.
    /// </summary>
    internal sealed class VariableTranslator
    {
        /// <summary>
        /// Keeps only the variable's id and name; no other field of VariableData is read.
        /// </summary>
        internal static MasterModbus.Application.BoundaryDataObjects.BindingVariableData FromLogicContext(
            VariableData data)
        {
            return new MasterModbus.Application.BoundaryDataObjects.BindingVariableData(
                data.UniqueId, data.NameVariable);
        }
        
        /// <summary>
        /// The constructor order here differs from the one used in ToLogicContext: Comment and Bit
        /// come after Period, and RegisterCount is last. Positional arguments of the same type can
        /// be swapped without a compile error, so match each one to its parameter.
        /// </summary>
        internal static MasterModbus.Application.BoundaryDataObjects.VariableModelData 
            FromLogicContext(RemoteNetworkVariableData data)
        {
            return 
                new MasterModbus.Application.BoundaryDataObjects.VariableModelData(
                    data.UniqueId,
                    data.NameVariable,
                    FromLogicContext(data.Type),
                    data.Register,
                    FromLogicContext(data.Function),
                    data.Period,
                    data.Comment,
                    data.Bit,
                    data.VariableAsCommand,
                    data.ByChanging,
                    data.RegisterCount);
        }

        /// <summary>
        /// Reverse of the record conversion above, with Bit and Comment placed before Function, and
        /// RegisterCount before VariableAsCommand and ByChanging.
        /// </summary>
        internal static RemoteNetworkVariableData ToLogicContext(
            MasterModbus.Application.BoundaryDataObjects.VariableModelData modelData)
        {
            return new RemoteNetworkVariableData(
                modelData.UniqueId, 
                modelData.Name, 
                ToLogicContext(modelData.Type), 
                modelData.Register,
                modelData.Bit,
                modelData.Comment,
                ToLogicContext(modelData.Function),
                modelData.Period,
                modelData.RegisterCount,
                modelData.VariableAsCommand,
                modelData.ByChanging);
        }

        /// <summary>
        /// Handles only Coil and the two register kinds, with HoldingRegister and InputRegister
        /// crossed as in SlaveDeviceTranslator. Any other value throws NotSupportedException.
        /// </summary>
        internal static MasterModbus.Domain.VariableType 
            FromLogicContext(ProgramRelayFbd.Messages.VariableType type)
        {
            return type switch
            {
                ProgramRelayFbd.Messages.VariableType.HoldingRegister =>
                    MasterModbus.Domain.VariableType.InputRegister,
                ProgramRelayFbd.Messages.VariableType.InputRegister =>
                    MasterModbus.Domain.VariableType.HoldingRegister,
                ProgramRelayFbd.Messages.VariableType.Coil =>
                    MasterModbus.Domain.VariableType.Coil,
                _ => 
                    throw new NotSupportedException()
            };
        }

        /// <summary>
        /// Maps all nine functions by name, None included; anything else throws
        /// NotSupportedException.
        /// </summary>
        internal static MasterModbus.Domain.ModbusFunction FromLogicContext(
            ProgramRelayFbd.Messages.ModbusFunction function)
        {
            return function switch
            {
                ProgramRelayFbd.Messages.ModbusFunction.ReadCoils =>
                    MasterModbus.Domain.ModbusFunction.ReadCoils,
                ProgramRelayFbd.Messages.ModbusFunction.ReadDiscreteData =>
                    MasterModbus.Domain.ModbusFunction.ReadDiscreteData,
                ProgramRelayFbd.Messages.ModbusFunction.ReadHoldingRegisters =>
                    MasterModbus.Domain.ModbusFunction.ReadHoldingRegisters,
                ProgramRelayFbd.Messages.ModbusFunction.ReadInputRegisters =>
                    MasterModbus.Domain.ModbusFunction.ReadInputRegisters,
                ProgramRelayFbd.Messages.ModbusFunction.WriteCoil => 
                    MasterModbus.Domain.ModbusFunction.WriteCoil,
                ProgramRelayFbd.Messages.ModbusFunction.WriteHoldingRegister =>
                    MasterModbus.Domain.ModbusFunction.WriteHoldingRegister,
                ProgramRelayFbd.Messages.ModbusFunction.WriteMultipleCoils =>
                    MasterModbus.Domain.ModbusFunction.WriteMultipleCoils,
                ProgramRelayFbd.Messages.ModbusFunction.WriteMultipleHoldingRegisters =>
                    MasterModbus.Domain.ModbusFunction.WriteMultipleHoldingRegisters,
                ProgramRelayFbd.Messages.ModbusFunction.None =>
                    MasterModbus.Domain.ModbusFunction.None,
                _ => 
                    throw new NotSupportedException()
            };
        }

        /// <summary>
        /// Domain Discrete has no case here and throws NotSupportedException, although
        /// SlaveDeviceTranslator.ToVariableType maps it. InputRegister and HoldingRegister are
        /// crossed, and FromLogicContext crosses them back, so a round trip returns the starting
        /// value.
        /// </summary>
        internal static ProgramRelayFbd.Messages.VariableType ToLogicContext(
            MasterModbus.Domain.VariableType variableType)
        {
            return variableType switch
            {
                MasterModbus.Domain.VariableType.Coil =>
                    ProgramRelayFbd.Messages.VariableType.Coil,
                MasterModbus.Domain.VariableType.InputRegister =>
                    ProgramRelayFbd.Messages.VariableType.HoldingRegister,
                MasterModbus.Domain.VariableType.HoldingRegister =>
                    ProgramRelayFbd.Messages.VariableType.InputRegister,
                _ => 
                    throw new NotSupportedException()
            };
        }

        /// <summary>
        /// Mirror of the message-to-domain function map. Both switches must list the same members
        /// for round trips to succeed.
        /// </summary>
        internal static ProgramRelayFbd.Messages.ModbusFunction ToLogicContext(
            MasterModbus.Domain.ModbusFunction function)
        {
            return function switch
            {
                MasterModbus.Domain.ModbusFunction.ReadCoils =>
                    ProgramRelayFbd.Messages.ModbusFunction.ReadCoils,
                MasterModbus.Domain.ModbusFunction.ReadDiscreteData =>
                    ProgramRelayFbd.Messages.ModbusFunction.ReadDiscreteData,
                MasterModbus.Domain.ModbusFunction.ReadHoldingRegisters =>
                    ProgramRelayFbd.Messages.ModbusFunction.ReadHoldingRegisters,
                MasterModbus.Domain.ModbusFunction.ReadInputRegisters =>
                    ProgramRelayFbd.Messages.ModbusFunction.ReadInputRegisters,
                MasterModbus.Domain.ModbusFunction.WriteCoil =>
                    ProgramRelayFbd.Messages.ModbusFunction.WriteCoil,
                MasterModbus.Domain.ModbusFunction.WriteHoldingRegister =>
                    ProgramRelayFbd.Messages.ModbusFunction.WriteHoldingRegister,
                MasterModbus.Domain.ModbusFunction.WriteMultipleHoldingRegisters =>
                    ProgramRelayFbd.Messages.ModbusFunction.WriteMultipleHoldingRegisters,
                MasterModbus.Domain.ModbusFunction.WriteMultipleCoils =>
                    ProgramRelayFbd.Messages.ModbusFunction.WriteMultipleCoils,
                MasterModbus.Domain.ModbusFunction.None =>
                    ProgramRelayFbd.Messages.ModbusFunction.None,
                _ => 
                    throw new NotSupportedException()
            };
        }

        /// <summary>
        /// Packs validating data into a ModbusRequest. Register and bit go through
        /// Convert.ToUInt32, which throws OverflowException for a value outside the uint range,
        /// such as a register of -1. Function and type use the enum maps above, so a Discrete
        /// variable type throws NotSupportedException before the request is built.
        /// </summary>
        internal static ProgramRelayFbd.Messages.ModbusRequest ToLogicContext(
            MasterModbus.Application.BoundaryDataObjects.VariableValidatingData variableData)
        {
            return new ProgramRelayFbd.Messages.ModbusRequest(
                Convert.ToUInt32(variableData.Register),
                variableData.RegisterCount,
                Convert.ToUInt32(variableData.Bit),
                ToLogicContext(variableData.Function),
                ToLogicContext(variableData.VariableType)
            );
        }
    }
}
