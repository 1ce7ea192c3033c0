namespace MasterModbus.Domain.Exceptions
{
    /// <summary>
    /// The device address is not a number in the allowed range.
    /// </summary>
    public sealed class DeviceAddressException : Exception
    {
        public DeviceAddressException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// The port of an Ethernet device is not a number in the allowed range.
    /// </summary>
    public sealed class DevicePortException : Exception
    {
        public DevicePortException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// The IP address of an Ethernet device is not a valid address.
    /// </summary>
    public sealed class DeviceIpAddressException : Exception
    {
        public DeviceIpAddressException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Another device on the same interface already has this address.
    /// </summary>
    public sealed class DeviceWithThisAddressExistAlreadyException : Exception
    {
        public DeviceWithThisAddressExistAlreadyException(string message) : base(message)
        {
        }
    }
}
