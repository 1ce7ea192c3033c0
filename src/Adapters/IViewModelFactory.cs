/*
 * Generic contract that builds a view model for a device identifier.
 */
using MVP;
using System;

namespace MasterModbus.Presentation.Adapters
{

    public interface IViewModelFactory<out T> where T : BaseViewModel
    {
        T ByDeviceUniqueId(Guid deviceUniqueId);
    }
}
