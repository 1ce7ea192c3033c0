using MasterModbus.Domain;

namespace MasterModbus.Application.BoundaryDataObjects
{
    /// <summary>
    /// An interface of the device family. A MaxDeviceCount of -1 means no limit.
    /// </summary>
    public sealed class InterfaceDescriptionData
    {
        public InterfaceDescriptionData(string? name, string? displayName, InterfaceType interfaceType, int maxDeviceCount)
        {
            Name = name;
            DisplayName = displayName;
            InterfaceType = interfaceType;
            MaxDeviceCount = maxDeviceCount;
        }

        public string Name { get; }

        public string DisplayName { get; }

        public InterfaceType InterfaceType { get; }

        public int MaxDeviceCount { get; }
    }
}
