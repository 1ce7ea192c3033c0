using MasterModbus.Domain;

namespace MasterModbus.Application
{
    /// <summary>
    /// Names built from a variable's mapping: the register table's letters (C coils, DI discrete
    /// inputs, HR holding registers, IR input registers), the register and, for the bit variable,
    /// "Bit" and the bit, e.g. HR100 or C12Bit3. They start with a letter and hold only Latin
    /// letters and digits, as the name rule asks.
    /// </summary>
    internal static class VariableNames
    {
        internal static string FromMapping(VariableType type, ModbusFunction function, uint register, uint bit)
        {
            return GetTableLetters(function) + register + (type == VariableType.DiscretInput ? "Bit" + bit : string.Empty);
        }

        /// <summary>
        /// The name cut to the maximum length; while it is used, a number 1, 2, ... replaces its
        /// end.
        /// </summary>
        internal static string MakeUnique(string name, Func<string, bool> isUsed, ITruncateNameToMaxLengthService truncateNameToMaxLengthService)
        {
            var baseName = truncateNameToMaxLengthService.Truncate(name);
            var uniqueName = baseName;

            for (var number = 1; isUsed(uniqueName); number++)
            {
                var suffix = number.ToString();
                // Truncating the name with the number appended tells how much of the name fits
                // beside the number.
                var keptLength = truncateNameToMaxLengthService.Truncate(baseName + suffix).Length - suffix.Length;
                uniqueName = baseName.Substring(0, keptLength) + suffix;
            }

            return uniqueName;
        }

        private static string GetTableLetters(ModbusFunction function)
        {
            switch (function)
            {
                case ModbusFunction.ReadCoils:
                case ModbusFunction.WriteCoil:
                case ModbusFunction.WriteMultipleCoils:
                    return "C";

                case ModbusFunction.ReadDiscreteData:
                    return "DI";

                case ModbusFunction.ReadInputRegisters:
                    return "IR";

                default:
                    return "HR";
            }
        }
    }
}
