/*
 * Shows a message box with the application title, a single OK button and an exclamation image,
 * owned by the currently active form.
 */
using System.Windows.Forms;
using MasterModbus.Presentation.Adapters;
using MasterModbus.Presentation.Properties;
using Jalmenex.ExternalInterfaces;
namespace MasterModbus.Presentation.Details
{
    internal sealed class ShowInformationalMessageService : IShowInformationalMessageService
    {
        public void Show(string messageText)
        {
            // Form.ActiveForm is read at call time and is null when no form of the application is
            // active.
            MessageBoxEx.Show(
                messageText,
                Resources.AppTitle,
                MessageBoxButtons.OK,
                JalmenexSystemImages.Exclamation,
                Form.ActiveForm);
        }
    }
}
