// Stand-in for the configurator's plug-in interfaces (Jalmenex.ExternalInterfaces): a panel with a toolbar above its content.
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Nevron.UI.WinForm.Controls;

namespace Jalmenex.ExternalInterfaces
{
    /// <summary>
    /// The toolbar is docked on top and the content fills the rest.
    /// </summary>
    public class PanelCommands : UserControl
    {
        private NToolbar _toolbar;
        private Control _content;

        public Color BorderColor { get; set; }

        public NToolbar Toolbar
        {
            get => _toolbar;
            set
            {
                Replace(_toolbar, value, DockStyle.Top);
                _toolbar = value;
                // Docking runs from the back of the z-order, so the toolbar goes to the back to
                // take the top strip before the content fills what is left.
                _toolbar?.SendToBack();
            }
        }

        public Control Content
        {
            get => _content;
            set
            {
                Replace(_content, value, DockStyle.Fill);
                _content = value;
                _content?.BringToFront();
            }
        }

        private void Replace(Control oldControl, Control newControl, DockStyle dock)
        {
            if (oldControl != null)
            {
                Controls.Remove(oldControl);
            }

            if (newControl != null)
            {
                newControl.Dock = dock;
                Controls.Add(newControl);
            }
        }
    }

    public static class ControlExtensions
    {
        /// <summary>
        /// Sets the control's protected DoubleBuffered, which cuts flicker when it repaints.
        /// </summary>
        public static void SetDoubleBuffered(this Control control, bool value)
        {
            typeof(Control)
                .GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(control, value, null);
        }
    }
}
