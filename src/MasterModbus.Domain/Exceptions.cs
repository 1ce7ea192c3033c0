namespace MasterModbus.Domain
{
    /// <summary>
    /// Adding a device to an interface that already holds its maximum number of devices.
    /// </summary>
    public sealed class MaximumDeviceCountException : Exception
    {
        public MaximumDeviceCountException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// The logic context refused to remove a device, for example because its variables are still
    /// referenced.
    /// </summary>
    public sealed class DeviceCanNotRemoveException : Exception
    {
        public DeviceCanNotRemoveException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// A change refused because other parts of the program still refer to the variable.
    /// </summary>
    public sealed class VariableHasReferencesException : Exception
    {
        public VariableHasReferencesException(string message) : base(message)
        {
        }
    }
}
