namespace MasterModbus.Application
{
    public interface IOpenFileDialogPresenter
    {
        /// <summary>
        /// The chosen files.
        /// </summary>
        IReadOnlyCollection<string> ShowOpenFileDialog(string initialDirectoryPath, string filter, string dialogBoxTitle);

        /// <summary>
        /// The chosen file, null when none.
        /// </summary>
        string? ShowSaveFileDialog(string filter, string dialogBoxTitle);
    }
}
