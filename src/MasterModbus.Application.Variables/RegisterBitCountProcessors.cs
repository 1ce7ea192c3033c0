using System.Globalization;
using MasterModbus.Domain;
using MasterModbus.Properties;

namespace MasterModbus.Application.Variables
{
    /// <summary>
    /// Parses the entered register as a whole number; the result carries it normalized.
    /// </summary>
    public sealed class ParseRegisterCommandProcessor : IValidateValueProcessor
    {
        public ChangeValueCommandResult Handle(ChangeValueCommandWithVariableModel command)
        {
            return new ChangeValueCommandResult { Register = ParseNumber.ToUInt32(command.Register, Resources.RegisterRange) };
        }
    }

    /// <summary>
    /// Accepts the parsed register when it is within 0...65535.
    /// </summary>
    public sealed class ValidateRegisterRangeProcessor : IValidateValueProcessor
    {
        private const uint MaxRegister = ushort.MaxValue;
        private readonly IValidateValueProcessor _parseProcessor;

        public ValidateRegisterRangeProcessor(IValidateValueProcessor parseProcessor)
        {
            _parseProcessor = parseProcessor ?? throw new ArgumentNullException(nameof(parseProcessor));
        }

        public ChangeValueCommandResult Handle(ChangeValueCommandWithVariableModel command)
        {
            var result = _parseProcessor.Handle(command);

            return result.Register > MaxRegister ? throw new InvalidOperationException(Resources.RegisterRange) : result;
        }
    }

    /// <summary>
    /// Parses the entered bit when the command's type takes a bit; any other type gets bit 0, its
    /// bit box being hidden.
    /// </summary>
    public sealed class ParseBitCommandProcessor : IValidateValueProcessor
    {
        public ChangeValueCommandResult Handle(ChangeValueCommandWithVariableModel command)
        {
            return new ChangeValueCommandResult { Bit = command.Command.ValidateBit ? ParseNumber.ToUInt32(command.Bit, Resources.BitRange) : 0 };
        }
    }

    /// <summary>
    /// Accepts the parsed bit when it is within 0...15.
    /// </summary>
    public sealed class ValidateBitRangeProcessor : IValidateValueProcessor
    {
        private const uint MaxBit = 15;
        private readonly IValidateValueProcessor _parseProcessor;

        public ValidateBitRangeProcessor(IValidateValueProcessor parseProcessor)
        {
            _parseProcessor = parseProcessor ?? throw new ArgumentNullException(nameof(parseProcessor));
        }

        public ChangeValueCommandResult Handle(ChangeValueCommandWithVariableModel command)
        {
            var result = _parseProcessor.Handle(command);

            return result.Bit > MaxBit ? throw new InvalidOperationException(Resources.BitRange) : result;
        }
    }

    /// <summary>
    /// The float (InputReg) always takes two registers and the bit variable (DiscretInput) one;
    /// any other type keeps the entered count, which must be 1 or 2.
    /// </summary>
    public sealed class ValidateRegisterCountProcessor : IValidateValueProcessor
    {
        public ChangeValueCommandResult Handle(ChangeValueCommandWithVariableModel command)
        {
            var registerCount = command.Type switch
            {
                VariableType.InputReg => 2,
                VariableType.DiscretInput => 1,
                _ => command.RegisterCount
            };

            if (registerCount < 1 || registerCount > 2)
            {
                throw new InvalidOperationException(Resources.RegisterCountRange);
            }

            return new ChangeValueCommandResult { RegisterCount = registerCount };
        }
    }

    internal static class ParseNumber
    {
        /// <summary>
        /// The text as an unsigned whole number; anything else throws with the field's range text.
        /// </summary>
        internal static uint ToUInt32(string text, string rangeMessage)
        {
            return uint.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out var value)
                ? value
                : throw new InvalidOperationException(rangeMessage);
        }
    }
}
