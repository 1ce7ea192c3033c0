using Jalmenex.ExternalInterfaces.Interfaces;

namespace MasterModbus.Application
{
    /// <summary>
    /// A failed validation that names the variable it concerns.
    /// </summary>
    public sealed class VariableValidatingResult : ValidationResult
    {
        public VariableValidatingResult(string message, Guid variableUniqueId, Guid deviceUniqueId) : base(message)
        {
            VariableUniqueId = variableUniqueId;
            DeviceUniqueId = deviceUniqueId;
        }

        public Guid VariableUniqueId { get; }

        public Guid DeviceUniqueId { get; }
    }
}
