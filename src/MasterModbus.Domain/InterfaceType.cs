namespace MasterModbus.Domain
{
    /// <summary>
    /// The kind of interface a slave device is reached through. Older names are aliases of the same
    /// value, so devices from the logic side and from old templates map onto the two kinds.
    /// </summary>
    public enum InterfaceType
    {
        Rs485 = 0,
        SerialPort = Rs485,
        CommunicationRS485 = Rs485,
        Ethernet = 1,
        Network = Ethernet
    }
}
