/*
 * Contract for showing a user an informational text message.
 */
namespace MasterModbus.Presentation.Adapters
{
    public interface IShowInformationalMessageService
    {
        void Show(string messageText);
    }
}
