namespace MasterModbus.Domain
{
    /// <summary>
    /// The type of a variable. DiscretInput (Coil) is the bit variable, InputReg (InputRegister) the
    /// float that always takes two registers, Container (HoldingRegister) the integer of one or two
    /// registers.
    /// </summary>
    public enum VariableType
    {
        Coil = 0,
        DiscretInput = Coil,
        Discrete = 1,
        InputRegister = 2,
        InputReg = InputRegister,
        FloatUInt16WOrder = InputRegister,
        HoldingRegister = 3,
        Container = HoldingRegister
    }
}
