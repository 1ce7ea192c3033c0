// Stand-in for the configurator's plug-in interfaces (Jalmenex.ExternalInterfaces): a tree node with its container and context commands.
using Jalmenex.ExternalInterfaces.Interfaces;
using Nevron.UI.WinForm.Controls;

namespace Jalmenex.ExternalInterfaces
{
    public class TreeNodeEx : NTreeNode
    {
        public TreeNodeEx(INodeContainer container, IEnumerable<NCommand> commands)
        {
            Container = container;
            ContextCommands = commands.ToArray();
        }

        public INodeContainer Container { get; }

        /// <summary>
        /// The commands of the node's context menu.
        /// </summary>
        public IEnumerable<NCommand> ContextCommands { get; }
    }
}

namespace Jalmenex.ExternalInterfaces.Controls.TreeView
{
    /// <summary>
    /// Builds a tree node's context menu from its commands: each item clicks its command and
    /// takes its Enabled as the menu is built; sub-commands become a submenu.
    /// </summary>
    public static class CommandContextMenu
    {
        public static System.Windows.Forms.ContextMenuStrip Create(IEnumerable<NCommand> commands)
        {
            var menu = new System.Windows.Forms.ContextMenuStrip();
            menu.Items.AddRange(commands.Select(CreateItem).ToArray());
            return menu;
        }

        private static System.Windows.Forms.ToolStripItem CreateItem(NCommand command)
        {
            var item = new System.Windows.Forms.ToolStripMenuItem(command.Properties.Text, command.Properties.ImageInfo.Image)
            {
                Enabled = command.Enabled,
            };
            if (command.Commands.Count > 0)
            {
                item.DropDownItems.AddRange(command.Commands.Select(CreateItem).ToArray());
            }
            else
            {
                item.Click += (sender, e) => command.PerformClick();
            }

            return item;
        }
    }
}
