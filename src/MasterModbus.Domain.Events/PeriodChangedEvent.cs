namespace MasterModbus.Domain.Events
{
    /// <summary>
    /// A variable's polling period changed; a negative period means polling is disabled.
    /// </summary>
    public sealed class PeriodChangedEvent
    {
        public PeriodChangedEvent(Guid variableUniqueId, int period)
        {
            VariableUniqueId = variableUniqueId;
            Period = period;
        }

        public Guid VariableUniqueId { get; }

        public int Period { get; }
    }
}
