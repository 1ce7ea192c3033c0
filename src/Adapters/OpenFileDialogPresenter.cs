/*
 * Routes open-file and save-file dialog requests from the application layer to two injected dialog
 * services, passing every argument through and returning their results unchanged.
 */
using Jalmenex.DeviceTemplates.InfrastructureLayer.Adapters;

namespace MasterModbus.Presentation.Adapters;

internal sealed class OpenFileDialogPresenter : MasterModbus.Application.IOpenFileDialogPresenter
{
    private readonly IShowOpenFileDialog _showOpenFileDialogService;
    private readonly IShowSaveFileDialog _showSaveFileDialogService;

    public OpenFileDialogPresenter(IShowOpenFileDialog showOpenFileDialogService, IShowSaveFileDialog showSaveFileDialogService)
    {
        _showOpenFileDialogService = showOpenFileDialogService;
        _showSaveFileDialogService = showSaveFileDialogService;
    }

    /// <summary>
    /// Returns whatever collection the open-dialog service yields; no filtering or path checks
    /// happen here.
    /// </summary>
    public IReadOnlyCollection<string> ShowOpenFileDialog(string initialDirectoryPath, string filter, string dialogBoxTitle)
    {
        return _showOpenFileDialogService.Show(initialDirectoryPath, filter, dialogBoxTitle);
    }

    /// <summary>
    /// A null return from the save-dialog service is passed on as is.
    /// </summary>
    public string? ShowSaveFileDialog(string filter, string dialogBoxTitle)
    {
        return _showSaveFileDialogService.Show(filter, dialogBoxTitle);
    }
}
