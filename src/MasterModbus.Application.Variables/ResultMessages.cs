namespace MasterModbus.Application.Variables
{
    /// <summary>
    /// A text a validation step hands back with its result.
    /// </summary>
    public abstract class ResultMessage
    {
        protected ResultMessage(string text)
        {
            Text = text;
        }

        public string Text { get; }
    }

    /// <summary>
    /// A note about the accepted value, shown beside it.
    /// </summary>
    public sealed class ValidationMessage : ResultMessage
    {
        public ValidationMessage(string text) : base(text)
        {
        }
    }

    /// <summary>
    /// A notice shown to the user in a message.
    /// </summary>
    public sealed class InformationalMessage : ResultMessage
    {
        public InformationalMessage(string text) : base(text)
        {
        }
    }
}
