// Stand-in for the configurator's device template library (Jalmenex.DeviceTemplates): the services it asks the host for.
namespace Jalmenex.DeviceTemplates.InfrastructureLayer.Adapters
{
    /// <summary>
    /// Asks for files to open; an empty list when the user cancels.
    /// </summary>
    public interface IShowOpenFileDialog
    {
        IReadOnlyCollection<string> Show(string initialDirectoryPath, string filter, string dialogBoxTitle);
    }

    /// <summary>
    /// Asks for a file to save to; null when the user cancels.
    /// </summary>
    public interface IShowSaveFileDialog
    {
        string? Show(string filter, string dialogBoxTitle);
    }

    /// <summary>
    /// Reads template files, one byte array per file, in the order given.
    /// </summary>
    public interface IReadDeviceTemplateFromFileService
    {
        Task<IEnumerable<byte[]>> Read(string[] fileNames);
    }

    public interface IWriteDataToFileService
    {
        Task Write(byte[] data, string fileName);
    }

    /// <summary>
    /// The data the rename dialog edits: the prefix and postfix of the variable names.
    /// </summary>
    public class RenameVariableNamesPresenter
    {
        public string Prefix { get; set; }

        public string Postfix { get; set; }
    }
}
