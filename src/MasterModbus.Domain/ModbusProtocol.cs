namespace MasterModbus.Domain
{
    /// <summary>
    /// The protocol of a slave device; the values are the ones stored in template files, where
    /// Unknown marks a template written without a protocol.
    /// </summary>
    public enum ModbusProtocol
    {
        Unknown = 0,
        Rtu = 1,
        Ascii = 2,
        RtuOverTcp = 3,
        TcpIp = RtuOverTcp
    }
}
