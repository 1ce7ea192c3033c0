using MasterModbus.Application.BoundaryDataObjects;

namespace MasterModbus.Application
{
    public interface IGetInterfaceService
    {
        IEnumerable<InterfaceDescriptionData> GetAllInterfaces();

        /// <summary>
        /// The interfaces that can take another device.
        /// </summary>
        IEnumerable<InterfaceDescriptionData> GetAllAvailableInterfaces();
    }
}
