// Stand-in for the configurator's device template library (Jalmenex.DeviceTemplates): plain implementations a host hands in.
using System.IO;
using System.Windows.Forms;
using Jalmenex.DeviceTemplates.InfrastructureLayer.Adapters;

namespace Jalmenex.DeviceTemplates.InfrastructureLayer.Details
{
    public sealed class ShowOpenFileDialogService : IShowOpenFileDialog
    {
        public IReadOnlyCollection<string> Show(string initialDirectoryPath, string filter, string dialogBoxTitle)
        {
            using var dialog = new OpenFileDialog
            {
                InitialDirectory = initialDirectoryPath,
                Filter = filter,
                Title = dialogBoxTitle,
                Multiselect = true,
            };
            return dialog.ShowDialog() == DialogResult.OK ? dialog.FileNames : Array.Empty<string>();
        }
    }

    public sealed class ShowSaveFileDialogService : IShowSaveFileDialog
    {
        public string? Show(string filter, string dialogBoxTitle)
        {
            using var dialog = new SaveFileDialog
            {
                Filter = filter,
                Title = dialogBoxTitle,
            };
            return dialog.ShowDialog() == DialogResult.OK ? dialog.FileName : null;
        }
    }

    public sealed class ReadDeviceTemplateFromFileService : IReadDeviceTemplateFromFileService
    {
        public Task<IEnumerable<byte[]>> Read(string[] fileNames)
        {
            return Task.Run(() => (IEnumerable<byte[]>)fileNames.Select(File.ReadAllBytes).ToArray());
        }
    }

    public sealed class WriteDataToFileService : IWriteDataToFileService
    {
        public Task Write(byte[] data, string fileName)
        {
            return Task.Run(() => File.WriteAllBytes(fileName, data));
        }
    }
}
