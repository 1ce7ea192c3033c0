using MasterModbus.Application.BoundaryDataObjects;
using MasterModbus.Domain;

namespace MasterModbus.Application.Variables
{
    /// <summary>
    /// Runs the inner processor, then gives the resulting address to the logic context, which
    /// stores it or refuses it with VariableAddressesIntersectedException. A field the inner result
    /// lacks (its own check failed and was shown) keeps the stored value, and the returned result
    /// carries the whole address the logic context accepted.
    /// </summary>
    public sealed class ValidateVariableAddressIntersectingProcessor : IValidateValueProcessor
    {
        private readonly IOutputAdapter _outputAdapter;
        private readonly IValidateValueProcessor _next;

        /// <summary>
        /// The device is the command's, so the device repository is not read.
        /// </summary>
        public ValidateVariableAddressIntersectingProcessor(ISlaveDeviceRepository slaveDeviceRepository, IOutputAdapter outputAdapter, IValidateValueProcessor next)
        {
            _outputAdapter = outputAdapter ?? throw new ArgumentNullException(nameof(outputAdapter));
            _next = next ?? throw new ArgumentNullException(nameof(next));
        }

        public ChangeValueCommandResult Handle(ChangeValueCommandWithVariableModel command)
        {
            var result = AcceptedAddress.Complete(_next.Handle(command), command.Variable);

            _outputAdapter.ChangeVariableRegister(
                new VariableValidatingData(result.Register!.Value, result.RegisterCount!.Value, result.Bit!.Value, result.Function!.Value, result.VariableType!.Value),
                command.Command.VariableUniqueId, command.Command.DeviceUniqueId);

            return result;
        }
    }

    /// <summary>
    /// Runs the inner processor, then gives the new type with the resulting address to the logic
    /// context; the type and function it answers with are the result's. An overlap escapes as
    /// VariableAddressesIntersectedException.
    /// </summary>
    public sealed class ValidateAddressIntersectingByTypeProcessor : IValidateValueProcessor
    {
        private readonly IOutputAdapter _outputAdapter;
        private readonly IValidateValueProcessor _next;

        public ValidateAddressIntersectingByTypeProcessor(IOutputAdapter outputAdapter, IValidateValueProcessor next)
        {
            _outputAdapter = outputAdapter ?? throw new ArgumentNullException(nameof(outputAdapter));
            _next = next ?? throw new ArgumentNullException(nameof(next));
        }

        public ChangeValueCommandResult Handle(ChangeValueCommandWithVariableModel command)
        {
            var result = AcceptedAddress.Complete(_next.Handle(command), command.Variable);

            var parameters = _outputAdapter.ChangeVariableType(result.VariableType!.Value, result.Register!.Value, result.RegisterCount!.Value,
                result.Bit!.Value, result.Function!.Value, command.Command.VariableUniqueId, command.Command.DeviceUniqueId);

            result.VariableType = parameters.Type;
            result.Function = parameters.Function;

            return result;
        }
    }

    internal static class AcceptedAddress
    {
        /// <summary>
        /// Fills each address field the result lacks with the variable's stored value.
        /// </summary>
        internal static ChangeValueCommandResult Complete(ChangeValueCommandResult result, VariableModel variable)
        {
            result.VariableType ??= variable.Type;
            result.Register ??= variable.Register;
            result.Bit ??= variable.Bit;
            result.RegisterCount ??= variable.RegisterCount;
            result.Function ??= variable.Function;

            return result;
        }
    }
}
