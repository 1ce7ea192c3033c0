// Stand-in for the configurator's command processor library: commands, results and events between the plug-in and the relay program.
using CommandProcessor.Contracts;

namespace CommandProcessor
{
    public abstract class Command
    {
    }

    public abstract class CommandResult
    {
    }

    public abstract class Event
    {
    }

    /// <summary>
    /// Thrown for a command that failed; its inner exception is the failure.
    /// </summary>
    public class ContractException : Exception
    {
        public ContractException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// Runs a command and answers with its result; a failure comes back as a FailedResult.
    /// </summary>
    public interface ICommandProcessor
    {
        CommandResult Handle(Command command);
    }

    public interface IEventHandler
    {
        void Handle(Event @event);
    }

    /// <summary>
    /// Passes each published event to every subscribed handler.
    /// </summary>
    public interface IEventAggregator
    {
        void Publish(Event @event);

        void Subscribe(IEventHandler handler);
    }

    public static class CommandResultExtensions
    {
        /// <summary>
        /// Throws a ContractException wrapping the failure when the result is a FailedResult;
        /// otherwise returns the result.
        /// </summary>
        public static CommandResult ThrowIfCommandExecutedWithException(this CommandResult result)
        {
            if (result is FailedResult failed)
            {
                throw new ContractException(failed.Exception.Message, failed.Exception);
            }

            return result;
        }

        public static T As<T>(this CommandResult result)
            where T : CommandResult
        {
            return (T)result;
        }
    }
}

namespace CommandProcessor.Contracts
{
    /// <summary>
    /// The result of a command that threw.
    /// </summary>
    public sealed class FailedResult : CommandResult
    {
        public FailedResult(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; }
    }
}
