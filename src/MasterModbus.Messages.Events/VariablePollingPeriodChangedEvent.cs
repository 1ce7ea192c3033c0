using CommandProcessor;

namespace MasterModbus.Messages.Events
{
    /// <summary>
    /// Tells the logic context that a variable's polling was disabled or got a new period.
    /// </summary>
    public sealed class VariablePollingPeriodChangedEvent : Event
    {
        private VariablePollingPeriodChangedEvent(bool isDisabled, int period, Guid variableUniqueId, Guid deviceUniqueId)
        {
            IsDisabled = isDisabled;
            Period = period;
            VariableUniqueId = variableUniqueId;
            DeviceUniqueId = deviceUniqueId;
        }

        public bool IsDisabled { get; }

        /// <summary>
        /// 0 when polling is disabled.
        /// </summary>
        public int Period { get; }

        public Guid VariableUniqueId { get; }

        public Guid DeviceUniqueId { get; }

        public static VariablePollingPeriodChangedEvent AsDisabled(Guid variableUniqueId, Guid deviceUniqueId) =>
            new VariablePollingPeriodChangedEvent(true, 0, variableUniqueId, deviceUniqueId);

        public static VariablePollingPeriodChangedEvent WithPeriod(int period, Guid variableUniqueId, Guid deviceUniqueId) =>
            new VariablePollingPeriodChangedEvent(false, period, variableUniqueId, deviceUniqueId);
    }
}
