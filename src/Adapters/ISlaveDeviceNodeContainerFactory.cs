/*
 * Contract that looks up a slave device node container by its device identifier.
 */
using Nevron.UI.WinForm.Controls;
using System;

namespace MasterModbus.Presentation.Adapters
{
    internal interface ISlaveDeviceNodeContainerFactory
    {
        public SlaveDeviceNodeContainer ByDeviceUniqueId(Guid deviceUniqueId);
    }
}
