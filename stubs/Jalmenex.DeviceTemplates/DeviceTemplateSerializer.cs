// Stand-in for the configurator's device template library (Jalmenex.DeviceTemplates): template files as plain JSON of the store models.
using System.Text.Json;
using Jalmenex.DeviceTemplates.InfrastructureLayer.Adapters.StoreModels;

namespace Jalmenex.DeviceTemplates.InfrastructureLayer.Adapters.Serialization
{
    /// <summary>
    /// Holds devices: Add and Deserialize put them in, LoadAll gives them back, Serialize writes
    /// them all as one file (a JSON array of devices).
    /// </summary>
    public class DeviceTemplateSerializer
    {
        private readonly List<DeviceStoreModel> _devices = new List<DeviceStoreModel>();

        public void Add(DeviceStoreModel device)
        {
            _devices.Add(device);
        }

        public byte[] Serialize()
        {
            return JsonSerializer.SerializeToUtf8Bytes(_devices);
        }

        /// <summary>
        /// Reads each file's devices, in file order.
        /// </summary>
        public void Deserialize(byte[][] files)
        {
            foreach (var file in files)
            {
                _devices.AddRange(JsonSerializer.Deserialize<List<DeviceStoreModel>>(file));
            }
        }

        public IEnumerable<DeviceStoreModel> LoadAll()
        {
            return _devices.ToArray();
        }
    }
}
