/*
 * Holds the top and content controls for one slave device, keyed by DeviceUniqueId, and binds them
 * to view models built by the presenter. OnActivatedView binds fresh view models for this device.
 * OnDeactivatedView resets the presenter and rebinds the top view to its last valid state.
 * ValidateData checks the top view model first, then the device and selected-variable errors, and
 * returns the first failure it finds. The tree node and the model info are both looked up by the
 * same device id.
 */
namespace MasterModbus.Presentation.Adapters;

using System.Windows.Forms;
using MasterModbus.Application;
using MVP;
using Nevron.UI.WinForm.Controls;
using Jalmenex.ExternalInterfaces;
using Jalmenex.ExternalInterfaces.Interfaces;
using Jalmenex.General.Interfaces;

internal sealed class SlaveDeviceNodeContainer : INodeContainer, IActivatedView
{
    private readonly TreeNodeCollection _treeNodeRepository;

    private readonly ISlaveDevicesComponent _slaveDevicesComponent;

    private readonly SlaveDevicePresenter _slaveDevicePresenter;

    public Guid DeviceUniqueId { get; }

    public SlaveDeviceNodeContainer(
        Guid deviceUniqueId,
        TreeNodeCollection treeNodeRepository,
        ISlaveDevicesComponent slaveDevicesComponent,
        SlaveDevicePresenter slaveDevicePresenter)
    {
        DeviceUniqueId = deviceUniqueId;
        _treeNodeRepository = treeNodeRepository;
        _slaveDevicesComponent = slaveDevicesComponent;
        _slaveDevicePresenter = slaveDevicePresenter;
    }

    public Control? TopControl { get; set; }

    public Control? Content { get; set; }

    public NTreeNode GetTreeNode()
        => _treeNodeRepository.GetBySlaveDeviceUniqueId(DeviceUniqueId);

    public IModelInfo GetModelInfo()
        => _slaveDevicesComponent.GetModelInfoByUniqueId(DeviceUniqueId);

    public ValidationResult ValidateData()
    {
        // The top view is checked first, so a device-parameter error is reported even when a
        // variable error also exists. An Error that is empty or whitespace counts as no error.
        if (TopControl is IBindableView<SlaveDeviceTopViewModel> { DeviceViewModel: SlaveDeviceTopViewModel slaveDeviceTopViewModel } && 
            !string.IsNullOrWhiteSpace(slaveDeviceTopViewModel.Error))
        {
            return new ValidationResult(string.Format(Properties.Resources.DeviceHasInvalidParameters, slaveDeviceTopViewModel.DeviceName));
        }

        if (Content is IBindableView<SlaveDeviceViewModel> { DeviceViewModel: SlaveDeviceViewModel slaveDeviceViewModel } &&
            (!string.IsNullOrWhiteSpace(slaveDeviceViewModel.Error) || !string.IsNullOrWhiteSpace(slaveDeviceViewModel.SelectedVariable.Error)))
        {
            // Either a device-level error or an error on the selected variable leads here. In both
            // cases the message names the selected variable, and the selected variable's ids are
            // passed along with it.
            return new VariableValidatingResult(
                string.Format(Properties.Resources.VariableHasInvalidParameters, slaveDeviceViewModel.SelectedVariable.Name),
                slaveDeviceViewModel.SelectedVariable.VariableUniqueId,
                slaveDeviceViewModel.SelectedVariable.DeviceUniqueId);
        }

        return ValidationResult.Success;
    }

    /// <summary>
    /// Disposing the container disposes both controls, and either one is skipped if it was never
    /// set.
    /// </summary>
    public void Dispose()
    {
        TopControl?.Dispose();
        Content?.Dispose();
    }

    public void OnActivatedView()
    {
        if (TopControl is IBindableView<SlaveDeviceTopViewModel> topView)
        {            
            topView.SetDeviceViewModel(_slaveDevicePresenter.CreateSlaveDeviceTopViewModel(DeviceUniqueId));
        }

        if (Content is IBindableView<SlaveDeviceViewModel> contentView)
        {
            contentView.SetDeviceViewModel(_slaveDevicePresenter.CreateSlaveDeviceViewModel(DeviceUniqueId));
        }        
    }

    public void OnDeactivatedView()
    {
        // The presenter is reset before the top view is rebound. Only the top view is reverted to
        // its last valid view model, and the content view keeps whatever it currently holds.
        _slaveDevicePresenter.ResetDeviceViewModel();

        if (TopControl is IBindableView<SlaveDeviceTopViewModel> topView)
        {
            topView.SetDeviceViewModel(topView.DeviceViewModel.AsLastValid());
        }            
    }
}
