// Stand-in for the Nevron UI library: a menu or toolbar command with its look and sub-commands.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;

namespace Nevron.UI.WinForm.Controls
{
    public class CommandEventArgs : EventArgs
    {
    }

    public class NCommandImageInfo
    {
        public Image Image { get; set; }
    }

    public class NMenuOptions
    {
        public bool ColumnOnLeft { get; set; } = true;

        public bool ImageSpace { get; set; } = true;
    }

    public class NCommandProperties
    {
        public string Text { get; set; }

        public NCommandImageInfo ImageInfo { get; } = new NCommandImageInfo();

        public NMenuOptions MenuOptions { get; } = new NMenuOptions();

        internal void CopyTo(NCommandProperties target)
        {
            target.Text = Text;
            target.ImageInfo.Image = ImageInfo.Image;
            target.MenuOptions.ColumnOnLeft = MenuOptions.ColumnOnLeft;
            target.MenuOptions.ImageSpace = MenuOptions.ImageSpace;
        }
    }

    /// <summary>
    /// A list of commands that tells its owner when it changes.
    /// </summary>
    public class NCommandCollection : Collection<NCommand>
    {
        internal event EventHandler Changed;

        public void AddRange(IEnumerable<NCommand> commands)
        {
            foreach (var command in commands)
            {
                Add(command);
            }
        }

        protected override void InsertItem(int index, NCommand item)
        {
            base.InsertItem(index, item);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        protected override void SetItem(int index, NCommand item)
        {
            base.SetItem(index, item);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Click is kept in Component.Events under a static key, so a derived class can copy the
    /// handlers from one command's list to another's.
    /// </summary>
    public class NCommand : Component
    {
        private static readonly object ClickKey = new object();
        private bool _enabled = true;

        public NCommand()
            : this(new NCommandProperties())
        {
        }

        public NCommand(NCommandProperties properties)
        {
            Properties = properties;
        }

        public event EventHandler<CommandEventArgs> Click
        {
            add => Events.AddHandler(ClickKey, value);
            remove => Events.RemoveHandler(ClickKey, value);
        }

        internal event EventHandler EnabledChanged;

        public NCommandProperties Properties { get; }

        public NCommandCollection Commands { get; } = new NCommandCollection();

        public bool Enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value)
                {
                    return;
                }

                _enabled = value;
                EnabledChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raises Click, as a toolbar button or menu item does; a disabled command does nothing.
        /// </summary>
        public void PerformClick()
        {
            if (!Enabled)
            {
                return;
            }

            ((EventHandler<CommandEventArgs>)Events[ClickKey])?.Invoke(this, new CommandEventArgs());
        }

        /// <summary>
        /// A new command of the same runtime type with the same properties, state and cloned
        /// sub-commands, but without the Click handlers.
        /// </summary>
        public virtual object Clone()
        {
            var clone = (NCommand)Activator.CreateInstance(GetType());
            Properties.CopyTo(clone.Properties);
            clone.Enabled = Enabled;
            clone.Commands.AddRange(Commands.Select(command => (NCommand)command.Clone()));
            return clone;
        }
    }
}
