namespace MasterModbus.Application.Exceptions
{
    /// <summary>
    /// The chosen interface cannot take another device.
    /// </summary>
    public sealed class InterfaceBusyException : Exception
    {
        public InterfaceBusyException(string message) : base(message)
        {
        }
    }
}
