// Stand-in for the Nevron UI library: a toolbar that shows its commands as buttons.
using System.Windows.Forms;

namespace Nevron.UI.WinForm.Controls
{
    /// <summary>
    /// A ToolStrip with one button per command: the button clicks the command and follows its
    /// Enabled. Changing Commands rebuilds the buttons.
    /// </summary>
    public class NToolbar : ToolStrip
    {
        public NToolbar()
        {
            Commands.Changed += (sender, e) => RebuildButtons();
        }

        public NCommandCollection Commands { get; } = new NCommandCollection();

        public BackgroundType BackgroundType { get; set; }

        public bool HasGripper
        {
            get => GripStyle == ToolStripGripStyle.Visible;
            set => GripStyle = value ? ToolStripGripStyle.Visible : ToolStripGripStyle.Hidden;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                ClearButtons();
            }

            base.Dispose(disposing);
        }

        private void RebuildButtons()
        {
            ClearButtons();
            foreach (var command in Commands)
            {
                var button = new ToolStripButton(command.Properties.Text, command.Properties.ImageInfo.Image)
                {
                    Tag = command,
                    Enabled = command.Enabled,
                };
                button.Click += (sender, e) => command.PerformClick();
                command.EnabledChanged += OnCommandEnabledChanged;
                Items.Add(button);
            }
        }

        private void ClearButtons()
        {
            foreach (ToolStripItem item in Items)
            {
                ((NCommand)item.Tag).EnabledChanged -= OnCommandEnabledChanged;
            }

            Items.Clear();
        }

        private void OnCommandEnabledChanged(object sender, EventArgs e)
        {
            foreach (ToolStripItem item in Items)
            {
                if (item.Tag == sender)
                {
                    item.Enabled = ((NCommand)sender).Enabled;
                }
            }
        }
    }
}
