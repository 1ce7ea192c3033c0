/*
 * Builds the toolbar commands of the slave device view: adding a variable, removing the selected
 * variable, and renaming all variables with a prefix and postfix. Each click handler calls the
 * presenter or the rename service. An expected refusal is either sent to the logic command
 * processor as a warning or ignored. Any other exception is shown in an error box owned by the
 * bound view, or without an owner when the view is not a window.
 */
using System;
using CommandProcessor;
using ProgramRelayFbd.Messages.Commands;
using MasterModbus.Application;
using MasterModbus.Presentation.Adapters;
using MasterModbus.Presentation.Properties;
using MVP;
using Nevron.UI.WinForm.Controls;
using Jalmenex.DeviceTemplates.InfrastructureLayer.Adapters;
using Jalmenex.DeviceTemplates.InfrastructureLayer.Details.Views;
using Jalmenex.ExternalInterfaces;

namespace MasterModbus.Presentation.Details
{
    internal sealed class ToolbarCommandFactory
    {
        private readonly ICommandProcessor _logicCommandProcessor;
        private readonly RenameDeviceVariablesService _renameDeviceVariablesService;

        public ToolbarCommandFactory(
            ICommandProcessor logicCommandProcessor, 
            RenameDeviceVariablesService renameDeviceVariablesService)
        {
            _logicCommandProcessor = logicCommandProcessor;
            _renameDeviceVariablesService = renameDeviceVariablesService;
        }

        internal NCommand CreateAddVariableCommand(SlaveDevicePresenter presenter, IBindableView<SlaveDeviceViewModel> bindableView)
        {
            var command = new NCommand(new NCommandProperties() { Text = Resources.AddVariableCommandText })
            { Properties = { ImageInfo = { Image = Jalmenex.ExternalInterfaces.Properties.Resources.AddVar_16 } } };
            command.Click += (object sender, CommandEventArgs args) =>
            {
                try
                {
                    // The new variable goes to the device in the view's bound DeviceViewModel.
                    presenter.AddNewVariableToDevice(bindableView.DeviceViewModel);
                }
                catch (VariableCannotAddException exception)
                {
                    _logicCommandProcessor.Handle(DisplayWarningCommand.FromException(exception));
                }
                catch (Exception ex)
                {
                    // The as cast yields a null owner when the bound view is not an IWin32Window.
                    MessageBoxEx.ShowBaseErrorWithDetails(ex, Resources.MasterContextTitle, windowOwner: bindableView as System.Windows.Forms.IWin32Window);
                }
            };
            return command;
        }

        internal NCommand CreateRemoveVariableCommand(SlaveDevicePresenter presenter, IBindableView<SlaveDeviceViewModel> bindableView)
        {
            var command = new NCommand(new NCommandProperties() { Text = Resources.RemoveVariableCommandText })
            { Properties = { ImageInfo = { Image = Jalmenex.ExternalInterfaces.Properties.Resources.Delete_16 } } };
            command.Click += (object sender, CommandEventArgs args) =>
            {
                try
                {
                    // Acts on whichever variable the presenter currently has selected.
                    presenter.RemoveSelectedVariableFromDevice();
                }
                catch (VariableCannotRemoveException)
                {
                    //Don't log the exception if the variable cannot be removed
                }
                catch (Exception ex)
                {
                    MessageBoxEx.ShowBaseErrorWithDetails(ex, Resources.MasterContextTitle, windowOwner: bindableView as System.Windows.Forms.IWin32Window);
                }
            };
            return command;
        }

        internal NCommand CreateRenameAllVariablesCommand(
            SlaveDevicePresenter presenter, 
            IBindableView<SlaveDeviceViewModel> bindableView)
        {
            var command = new NCommand(new NCommandProperties() { Text = Resources.RenameVariables })
            { Properties = { ImageInfo = { Image = Jalmenex.ExternalInterfaces.Properties.Resources.replace } } };
            command.Click += (object sender, CommandEventArgs args) =>
            {
                try
                {
                    // The dialog's view model starts from the presenter's current prefix and
                    // postfix.
                    var viewModel = new RenameVariableNamesPresenter
                    {
                        Prefix = presenter.VariableNamesPrefix,
                        Postfix = presenter.VariableNamesPostfix
                    };
                    var renameVariablesWindow = new RenameVariableNamesWindow { DataContext = viewModel };
                    // ShowDialog returns a nullable bool. Only an explicit true applies the
                    // rename; false or null leaves the variables unchanged.
                    var dialogResult = renameVariablesWindow.ShowDialog();
                    if (dialogResult == true)
                    {
                        // Renames the variables of the device selected in the presenter, using the
                        // prefix and postfix as edited in the dialog.
                        _renameDeviceVariablesService.RenameVariables(
                            presenter.SelectedDeviceViewModel.DeviceUniqueId,
                            viewModel.Prefix,
                            viewModel.Postfix);
                    }
                }
                catch (VariableCannotAddException exception)
                {
                    // A VariableCannotAddException raised during the rename is shown as a warning
                    // with its own message.
                    _logicCommandProcessor.Handle(DisplayWarningCommand.FromException(exception));
                }
                catch (Exception ex)
                {
                    MessageBoxEx.ShowBaseErrorWithDetails(ex, Resources.MasterContextTitle, windowOwner: bindableView as System.Windows.Forms.IWin32Window);
                }
            };
            return command;
        }
    }
}
