/*
 * Builds the Nevron menu commands for the Modbus master tree: adding a slave device, adding
 * devices from templates, removing a device, saving a device as a template, and a sort submenu.
 * Click handlers call the slave-device component or a template service. Where the tree must
 * change, a handler registers a domain-event handler around that call, and that handler adds or
 * removes the device's node in the container that was passed in. Each handler catches every
 * exception. A full master or a refused removal becomes a warning through the logic command
 * processor, cancellation is ignored, and any other exception is reported as an
 * unhandled-exception warning.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DomainTemplates;
using MasterModbus.Application;
using MasterModbus.Application.BoundaryDataObjects;
using MasterModbus.Domain;
using MasterModbus.Domain.Events;
using MasterModbus.Presentation.Adapters;
using MasterModbus.Presentation.Properties;
using Nevron.UI.WinForm.Controls;
using Jalmenex.ExternalInterfaces;
using ProgramRelayFbd.Messages.Commands;
using CommandProcessor;

namespace MasterModbus.Presentation.Details
{
    /// <summary>
    /// Each public method returns a new command whose click handler captures the node containers
    /// passed to that method.
    /// </summary>
    internal sealed class MasterModbusNodeCommandFactory : ICommandFactory
    {
        private readonly ISlaveDevicesComponent _slaveDevicesComponent;
        private readonly ICommandProcessor _logicCommandProcessor;
        private readonly IGetInterfaceService _getInterfaceService;
        private readonly ImportDeviceFromTemplateService _importDeviceFromTemplateService;
        private readonly ExportDeviceTemplateService _exportDeviceTemplateService;
        /// <summary>
        /// Dependencies are stored as given; none are checked here.
        /// </summary>
        public MasterModbusNodeCommandFactory(
            ISlaveDevicesComponent slaveDevicesComponent,
            ICommandProcessor logicCommandProcessor,
            IGetInterfaceService getInterfaceService,
            ImportDeviceFromTemplateService importDeviceFromTemplateService,
            ExportDeviceTemplateService exportDeviceTemplateService)
        {
            _slaveDevicesComponent = slaveDevicesComponent;
            _logicCommandProcessor = logicCommandProcessor;
            _importDeviceFromTemplateService = importDeviceFromTemplateService;
            _exportDeviceTemplateService = exportDeviceTemplateService;
            _getInterfaceService = getInterfaceService;
        }

        //----------------------------------------------
        public NCommand CreateAddSlaveDeviceCommand(MasterModbusNodeContainer rootNodeContainer)
        {
            var command = new NCommand(new NCommandProperties() { Text = Resources.AddDevice })
            { Properties = { ImageInfo = { Image = Jalmenex.ExternalInterfaces.Properties.Resources.AddVar_16 } } };
            command.Click += (object sender, CommandEventArgs args) =>
            {
                try
                {
                    // Only the first interface the service reports as available is used. When none
                    // is left, the thrown InvalidOperationException is caught by the catch-all
                    // below, which reports it as an unhandled-exception warning with the
                    // AllInterfacesAreBusy text.
                    var interfaceObj = _getInterfaceService.GetAllAvailableInterfaces().FirstOrDefault();
                    if (interfaceObj == null)
                    {
                        throw new InvalidOperationException(Resources.AllInterfacesAreBusy);
                    }

                    // For the duration of the using block, each SlaveDeviceAddedEvent becomes a
                    // node in this root container. Its text is TreeNodeDeviceName formatted with
                    // the event's node text, interface display name and address, in that order.
                    using (DomainEvents.RegisterHandler<SlaveDeviceAddedEvent>(ev => rootNodeContainer.AddSlaveDeviceNodeContainer(
                        ev.DeviceUniqueId,
                        string.Format(Resources.TreeNodeDeviceName, ev.TextTreeNode, ev.InterfaceDisplayName, ev.Address))))
                    {
                        // The arguments are passed in the order name, interface type, display
                        // name, all taken from the chosen interface.
                        _slaveDevicesComponent.AddNewSlaveDevice(interfaceObj.Name, interfaceObj.InterfaceType,interfaceObj.DisplayName);
                    }

                }
                catch (MaximumDeviceCountException)
                {
                    // A full master is shown with the MasterIsFull text instead of the original
                    // exception's message.
                    _logicCommandProcessor.Handle(DisplayWarningCommand.FromException(new InvalidOperationException(Resources.MasterIsFull)));
                }
                catch (Exception ex)
                {
                    // Any other failure, including the no-free-interface case above, goes to the
                    // processor as an unhandled-exception warning.
                    _logicCommandProcessor.Handle(DisplayWarningCommand.FromUnhandledException(ex));
                }
            };
            return command;
        }

        //----------------------------------------------
        public NCommand CreateAddDeviceFromTemplateCommand(MasterModbusNodeContainer rootNodeContainer)
        {
            var command = new NCommand(new NCommandProperties() { Text = Resources.AddFromTemplates });
            command.Click += (object sender, CommandEventArgs args) =>
            {
                // The handler only starts the import; ImportDeviceFromTemplate catches and reports
                // its own exceptions.
                ImportDeviceFromTemplate(rootNodeContainer);
            };
            return command;
        }

        //----------------------------------------------
        private async Task ImportDeviceFromTemplate(MasterModbusNodeContainer rootNodeContainer)
        {
            try
            {
                // The registration encloses the awaited import, so it stays in force until the
                // import completes. Every device the import adds while it runs gets a node.
                using (DomainEvents.RegisterHandler<SlaveDeviceAddedEvent>(ev => rootNodeContainer.AddSlaveDeviceNodeContainer(
                    ev.DeviceUniqueId,
                    string.Format(Resources.TreeNodeDeviceName, ev.TextTreeNode, ev.InterfaceDisplayName, ev.Address))))
                {
                    // A TaskCanceledException or OperationCanceledException from the import ends
                    // the method silently, with no warning.
                    await _importDeviceFromTemplateService.ImportFromFiles();
                }
            }
            catch (Exception ex) when (ex is TaskCanceledException || ex is OperationCanceledException)
            {
            }
            catch (MaximumDeviceCountException)
            {
                // Same MasterIsFull warning as for a manual add.
                _logicCommandProcessor.Handle(DisplayWarningCommand.FromException(new InvalidOperationException(Resources.MasterIsFull)));
            }
            catch (Exception ex)
            {
                _logicCommandProcessor.Handle(DisplayWarningCommand.FromUnhandledException(ex));
            }
        }

        //----------------------------------------------
        public NCommandEx CreateRemoveSlaveDeviceCommand(
            SlaveDeviceNodeContainer slaveDeviceNodeContainer,
            MasterModbusNodeContainer masterModbusNodeContainer)
        {
            var command = new NCommandEx(new NCommandProperties() { Text = Resources.RemoveDevice })
            { Properties = { ImageInfo = { Image = Jalmenex.ExternalInterfaces.Properties.Resources.Delete_16 } } };
            command.Click += (object sender, CommandEventArgs args) =>
            {
                try
                {
                    // While the removal runs, each SlaveDeviceRemovedEvent removes the matching
                    // node from the master container by its DeviceUniqueId.
                    using (DomainEvents.RegisterHandler<SlaveDeviceRemovedEvent>(
                        ev => masterModbusNodeContainer.RemoveSlaveDeviceNodeContainer(ev.DeviceUniqueId)))
                    {
                        // The device is identified only by the unique id stored in the clicked
                        // node's container.
                        _slaveDevicesComponent.RemoveDeviceByUniqueId(slaveDeviceNodeContainer.DeviceUniqueId);
                    }
                }
                catch (DeviceCanNotRemoveException exception)
                {
                    // A refused removal is shown with the exception's own message, not as an
                    // unhandled error.
                    _logicCommandProcessor.Handle(DisplayWarningCommand.FromException(exception));
                }
                catch (Exception ex)
                {
                    _logicCommandProcessor.Handle(DisplayWarningCommand.FromUnhandledException(ex));
                }
            };
            return command;
        }

        //----------------------------------------------
        public NCommandEx CreateSaveDeviceAsTemplateCommand(SlaveDeviceNodeContainer slaveDeviceNodeContainer)
        {
            var command = new NCommandEx(new NCommandProperties() { Text = Resources.SaveAsTemplate })
            { Properties = { ImageInfo = { Image = Jalmenex.ExternalInterfaces.Properties.Resources.Save_16 } } };
            command.Click += (object sender, CommandEventArgs args) =>
            {
                try
                {
                    // Export is called synchronously. A TaskCanceledException or
                    // OperationCanceledException from it is swallowed; anything else becomes an
                    // unhandled-exception warning.
                    _exportDeviceTemplateService.Export(slaveDeviceNodeContainer.DeviceUniqueId);
                }
                catch (Exception ex) when (ex is TaskCanceledException || ex is OperationCanceledException)
                {
                }
                catch (Exception ex)
                {
                    _logicCommandProcessor.Handle(DisplayWarningCommand.FromUnhandledException(ex));
                }                
            };
            return command;
        }

        //----------------------------------------------
        public NCommand CreateSortCommand(MasterModbusNodeContainer rootNodeContainer)
        {
            var sortCommands = new NCommand(new NCommandProperties() { Text = Resources.MasterModbus_SortBy });
            // ToArray enumerates GetSortCommands once, so the child commands are created here and
            // added to the submenu together.
            sortCommands.Commands.AddRange(GetSortCommands(rootNodeContainer).ToArray());
            return sortCommands;
        }

        //----------------------------------------------
        private static System.Collections.Generic.IEnumerable<NCommand> GetSortCommands(MasterModbusNodeContainer rootNodeContainer)
        {
            // The left column and image space are turned off in the menu for both sort options;
            // neither option sets an image.
            var sortByDeviceNameCommand = new NCommand()
            {
                Properties =
                {
                    Text = Resources.MasterModbus_SortByDeviceName,
                    MenuOptions = { ColumnOnLeft = false, ImageSpace = false }
                }
            };
            sortByDeviceNameCommand.Click += (object sender, CommandEventArgs args) => { rootNodeContainer.SortTreeNodesByDeviceName(); };
            // GetSortCommands is an iterator, so each command is built only as it is enumerated.
            // Sort by device name comes first in the submenu, sort by default second.
            yield return sortByDeviceNameCommand;

            var sortByDefaultCommand = new NCommand()
            {
                Properties =
                {
                    Text = Resources.MasterModbus_SortByDefault,
                    MenuOptions = { ColumnOnLeft = false, ImageSpace = false }
                }
            };
            sortByDefaultCommand.Click += (object sender, CommandEventArgs args) => { rootNodeContainer.SortTreeNodesByDefault(); };
            yield return sortByDefaultCommand;
        }
    }
}
