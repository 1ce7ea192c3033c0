namespace MasterModbus.Application.BoundaryDataObjects
{
    /// <summary>
    /// A variable of the logic context that a device or variable can be bound to.
    /// </summary>
    public sealed class BindingVariableData
    {
        public BindingVariableData(Guid uniqueId, string variableName)
        {
            UniqueId = uniqueId;
            VariableName = variableName;
        }

        public Guid UniqueId { get; }

        public string VariableName { get; }
    }
}
