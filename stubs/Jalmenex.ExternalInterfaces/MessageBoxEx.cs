// Stand-in for the configurator's plug-in interfaces (Jalmenex.ExternalInterfaces): its message boxes.
using System.Windows.Forms;

namespace Jalmenex.ExternalInterfaces
{
    public enum JalmenexSystemImages
    {
        Exclamation,
    }

    /// <summary>
    /// Shows a message box, or, when a test has set Answer, gives Answer the text and returns its
    /// result without showing anything.
    /// </summary>
    public static class MessageBoxEx
    {
        public static Func<string, DialogResult>? Answer { get; set; }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, JalmenexSystemImages image, IWin32Window owner)
        {
            if (Answer != null)
            {
                return Answer(text);
            }

            return MessageBox.Show(owner, text, caption, buttons, ToIcon(image));
        }

        /// <summary>
        /// The innermost exception's message first, then the full exception as details.
        /// </summary>
        public static void ShowBaseErrorWithDetails(Exception exception, string caption, IWin32Window windowOwner = null)
        {
            string text = exception.GetBaseException().Message + Environment.NewLine + Environment.NewLine + exception;
            if (Answer != null)
            {
                Answer(text);
                return;
            }

            MessageBox.Show(windowOwner, text, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private static MessageBoxIcon ToIcon(JalmenexSystemImages image)
        {
            return image switch
            {
                JalmenexSystemImages.Exclamation => MessageBoxIcon.Exclamation,
                _ => throw new NotSupportedException(),
            };
        }
    }
}
