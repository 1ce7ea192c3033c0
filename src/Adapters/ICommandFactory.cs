/*
 * Contract for building the toolbar commands that save a slave device as a template, remove it
 * from the master node, or add one.
 */
using Nevron.UI.WinForm.Controls;

namespace MasterModbus.Presentation.Adapters
{
    internal interface ICommandFactory
    {
        NCommandEx CreateSaveDeviceAsTemplateCommand(SlaveDeviceNodeContainer slaveDeviceNodeContainer);

        NCommandEx CreateRemoveSlaveDeviceCommand(SlaveDeviceNodeContainer slaveDeviceNodeContainer, MasterModbusNodeContainer masterModbusNodeContainer);

        NCommand CreateAddSlaveDeviceCommand(MasterModbusNodeContainer rootNodeContainer);
        
    }
}
