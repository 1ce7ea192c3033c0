/*
 * Builds a logic context with sample devices, turns its warnings into message boxes, asks the
 * plug-in for its root node container and runs a form that shows that container's tree. Selecting
 * a node calls Show. Show deactivates the previously shown container and empties the right panel.
 * It then fills the panel with the new container's content and top control and activates it. A
 * node that is not a TreeNodeEx leaves the right panel empty.
 */
using System.Windows.Forms;
using Jalmenex.DeviceTemplates.InfrastructureLayer.Details;
using Jalmenex.ExternalInterfaces;
using Jalmenex.ExternalInterfaces.Controls.TreeView;
using Jalmenex.ExternalInterfaces.Interfaces;
using Jalmenex.General.Interfaces;
using LogicContext;
using MasterModbus.Presentation;

namespace MasterModbus.Example
{
    /// <summary>
    /// A short host that does the configurator's part: the plug-in's tree on the left and, for the
    /// selected node, its top panel above its content on the right.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Windows Forms needs its UI thread in a single-threaded apartment.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            System.Windows.Forms.Application.EnableVisualStyles();
            var logicContext = new LogicContextStandIn();
            logicContext.AddSampleDevices();
            logicContext.WarningDisplayed += message => MessageBox.Show(message, "MasterModbus", MessageBoxButtons.OK, MessageBoxIcon.Warning);

            // The same logic context object is passed for both of the first two parameters.
            INodeContainer root = MasterModbusPlugin.CreateRootNodeContainer(logicContext, logicContext, new ModelInfo(),
                new ReadDeviceTemplateFromFileService(), new WriteDataToFileService(), new ShowOpenFileDialogService(), new ShowSaveFileDialogService());
            System.Windows.Forms.Application.Run(new HostForm(root));
        }
    }

    internal sealed class HostForm : Form
    {
        /// <summary>
        /// With HideSelection off, the selected node stays highlighted while focus is in the right
        /// panel.
        /// </summary>
        private readonly TreeView _tree = new() { Dock = DockStyle.Left, Width = 260, HideSelection = false };
        private readonly Panel _right = new() { Dock = DockStyle.Fill };
        private INodeContainer? _shown;

        public HostForm(INodeContainer root)
        {
            Text = "MasterModbus";
            Size = new System.Drawing.Size(1200, 760);
            // The fill panel is added before the left-docked tree because docking lays out the
            // last-added control first, so the tree takes its 260 pixels and the panel fills the
            // rest.
            Controls.Add(_right);
            Controls.Add(_tree);
            _tree.Nodes.Add(root.GetTreeNode());
            _tree.AfterSelect += (sender, e) => Show((e.Node as TreeNodeEx)?.Container);
            _tree.NodeMouseClick += (sender, e) =>
            {
                if (e.Button == MouseButtons.Right && e.Node is TreeNodeEx node)
                {
                    // Selecting first moves the right panel to the clicked node before its command
                    // menu opens.
                    _tree.SelectedNode = node;
                    CommandContextMenu.Create(node.ContextCommands).Show(_tree, e.Location);
                }
            };
            _tree.SelectedNode = root.GetTreeNode();
        }

        private void Show(INodeContainer? container)
        {
            (_shown as IActivatedView)?.OnDeactivatedView();
            _right.Controls.Clear();
            _shown = container;
            if (container == null)
            {
                return;
            }

            if (container.Content != null)
            {
                container.Content.Dock = DockStyle.Fill;
                _right.Controls.Add(container.Content);
            }

            // Added after the content, so it is docked first along the top and the content fills
            // what is left below it.
            if (container.TopControl != null)
            {
                container.TopControl.Dock = DockStyle.Top;
                _right.Controls.Add(container.TopControl);
            }

            (container as IActivatedView)?.OnActivatedView();
        }
    }
}
