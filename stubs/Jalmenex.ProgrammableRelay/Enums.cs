// Stand-in for the configurator's relay library (Jalmenex.ProgrammableRelay): variable types and RS-485 Modbus functions.
namespace Jalmenex.ProgrammableRelay
{
    public enum VariableType
    {
        Discrete,
        Coil,
        HoldingRegister,
        InputRegister,
    }

    /// <summary>
    /// None, or the Modbus function code.
    /// </summary>
    public enum Rs485ReadFunction
    {
        None = 0,
        ReadCoils = 1,
        ReadDiscreteData = 2,
        ReadHoldingRegisters = 3,
        ReadInputRegisters = 4,
    }

    /// <summary>
    /// None, or the Modbus function code.
    /// </summary>
    public enum Rs485WriteFunction
    {
        None = 0,
        WriteCoil = 5,
        WriteHoldingRegister = 6,
        WriteMultipleCoils = 15,
        WriteMultipleHoldingRegisters = 16,
    }
}
