using MasterModbus.Application.BoundaryDataObjects;
using MasterModbus.Domain;

namespace MasterModbus.Application.Variables
{
    /// <summary>
    /// A variable as the plug-in keeps it: the Modbus mapping of one variable of a device.
    /// </summary>
    public sealed class VariableModel
    {
        public Guid UniqueId { get; set; }

        public Guid DeviceUniqueId { get; set; }

        public string Name { get; set; }

        public VariableType Type { get; set; }

        public uint Register { get; set; }

        public uint Bit { get; set; }

        public int RegisterCount { get; set; }

        public ModbusFunction Function { get; set; }

        /// <summary>
        /// A negative period means polling is disabled.
        /// </summary>
        public int Period { get; set; }

        public string Comment { get; set; }

        /// <summary>
        /// Guid.Empty when no command variable is linked.
        /// </summary>
        public Guid VariableAsCommand { get; set; }

        public bool ByChanging { get; set; }

        public VariableModelData ToData() => new VariableModelData(UniqueId, Name, Type, Register, Function, Period,
            Comment, Bit, VariableAsCommand, ByChanging, RegisterCount);

        public static VariableModel FromData(VariableModelData data, Guid deviceUniqueId) => new VariableModel
        {
            UniqueId = data.UniqueId,
            DeviceUniqueId = deviceUniqueId,
            Name = data.Name,
            Type = data.Type,
            Register = data.Register,
            Bit = data.Bit,
            RegisterCount = data.RegisterCount,
            Function = data.Function,
            Period = data.Period,
            Comment = data.Comment,
            VariableAsCommand = data.VariableAsCommand,
            ByChanging = data.ByChanging
        };
    }
}
