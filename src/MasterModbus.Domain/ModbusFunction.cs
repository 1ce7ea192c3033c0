namespace MasterModbus.Domain
{
    /// <summary>
    /// A Modbus function; each value is its Modbus function code, and the names of both naming
    /// generations are kept as aliases.
    /// </summary>
    public enum ModbusFunction
    {
        None = 0,
        ReadCoils = 1,
        ReadCoil = ReadCoils,
        ReadDiscreteData = 2,
        ReadDiscreteInput = ReadDiscreteData,
        ReadHoldingRegisters = 3,
        ReadInputRegisters = 4,
        WriteCoil = 5,
        WriteSingleCoil = WriteCoil,
        WriteHoldingRegister = 6,
        WriteSingleRegister = WriteHoldingRegister,
        WriteMultipleCoils = 15,
        WriteMultipleHoldingRegisters = 16,
        WriteMultipleRegisters = WriteMultipleHoldingRegisters
    }
}
