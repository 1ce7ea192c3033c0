using System.Runtime.ExceptionServices;

namespace MasterModbus.Application.Variables
{
    /// <summary>
    /// Runs every child, even after one failed, and merges the fields of their results (the first
    /// child that sets a field wins; messages are joined). The first failure is rethrown after all
    /// children ran.
    /// </summary>
    public sealed class AndValidateProcessor : IValidateValueProcessor
    {
        private readonly IValidateValueProcessor[] _processors;

        public AndValidateProcessor(params IValidateValueProcessor[] processors)
        {
            _processors = processors ?? throw new ArgumentNullException(nameof(processors));
        }

        public ChangeValueCommandResult Handle(ChangeValueCommandWithVariableModel command)
        {
            var merged = new ChangeValueCommandResult();
            ExceptionDispatchInfo? failure = null;

            foreach (var processor in _processors)
            {
                try
                {
                    var result = processor.Handle(command);

                    merged.Name ??= result.Name;
                    merged.VariableType ??= result.VariableType;
                    merged.Register ??= result.Register;
                    merged.Bit ??= result.Bit;
                    merged.RegisterCount ??= result.RegisterCount;
                    merged.Function ??= result.Function;

                    if (result.Messages != null)
                    {
                        merged.Messages = (merged.Messages ?? Enumerable.Empty<ResultMessage>()).Concat(result.Messages).ToList();
                    }
                }
                catch (Exception e)
                {
                    failure ??= ExceptionDispatchInfo.Capture(e);
                }
            }

            failure?.Throw();

            return merged;
        }
    }
}
