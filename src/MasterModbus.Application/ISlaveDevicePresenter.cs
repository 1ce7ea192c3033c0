/*
 * Declares one call, ResetDeviceViewModel, which takes no arguments and returns nothing.
 */
namespace MasterModbus.Application
{
    public interface ISlaveDevicePresenter
    {
        void ResetDeviceViewModel();
    }
}
