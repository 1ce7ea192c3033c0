using System.Windows.Forms;
using Jalmenex.DeviceTemplates.InfrastructureLayer.Adapters;
using Jalmenex.DeviceTemplates.InfrastructureLayer.Details;
using Jalmenex.ExternalInterfaces;
using Jalmenex.ExternalInterfaces.Interfaces;
using Jalmenex.General.Interfaces;
using LogicContext;
using MasterModbus.Presentation;
using Nevron.UI.WinForm.Controls;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace MasterModbus.Tests
{
    /// <summary>
    /// Does the configurator's part for a test: the logic-context stand-in, the plug-in started
    /// through its start class, its tree in a TreeView, and file dialogs answered by the test.
    /// </summary>
    internal sealed class PluginHost : IShowOpenFileDialog, IShowSaveFileDialog, IDisposable
    {
        private readonly HashSet<IDisposable> _views = new();
        private INodeContainer? _shown;

        public PluginHost(bool sampleDevices = true, string? deviceDescriptionPath = null)
        {
            Logic = new LogicContextStandIn(deviceDescriptionPath);
            if (sampleDevices)
            {
                Logic.AddSampleDevices();
            }

            Root = MasterModbusPlugin.CreateRootNodeContainer(Logic, Logic, ModelInfo, new ReadDeviceTemplateFromFileService(),
                new WriteDataToFileService(), this, this);
            Tree.Nodes.Add(Root.GetTreeNode());
            Form.Controls.Add(Tree);
            Form.Show();
            RememberViews();
        }

        public LogicContextStandIn Logic { get; }

        public ModelInfo ModelInfo { get; } = new();

        public INodeContainer Root { get; }

        public Form Form { get; } = new();

        public TreeView Tree { get; } = new() { Dock = DockStyle.Left };

        public TreeNodeEx RootNode => (TreeNodeEx)Root.GetTreeNode();

        public TreeNodeEx[] DeviceNodes => RootNode.Nodes.Cast<TreeNodeEx>().ToArray();

        /// <summary>The files the next open dialog answers with; empty cancels.</summary>
        public string[] OpenAnswer { get; set; } = Array.Empty<string>();

        /// <summary>The file the next save dialog answers with; null cancels.</summary>
        public string? SaveAnswer { get; set; }

        public TreeNodeEx Device(string name) => DeviceNodes.Single(node => node.Text.StartsWith(name + " "));

        public void Click(TreeNodeEx node, params string[] menuPath)
        {
            IEnumerable<NCommand> commands = node.ContextCommands;
            NCommand command = null!;
            foreach (string text in menuPath)
            {
                command = commands.Single(item => item.Properties.Text == text);
                commands = command.Commands;
            }

            command.PerformClick();
            RememberViews();
        }

        /// <summary>
        /// Shows the node's panels as the configurator does, leaving the one shown before.
        /// </summary>
        public void Select(TreeNodeEx node)
        {
            (_shown as IActivatedView)?.OnDeactivatedView();
            Form.Controls.Clear();
            Form.Controls.Add(Tree);
            _shown = node.Container;
            Form.Controls.AddRange(new[] { _shown.Content, _shown.TopControl }.Where(control => control != null).ToArray());
            (_shown as IActivatedView)?.OnActivatedView();
            RememberViews();
        }

        public static IEnumerable<T> Find<T>(Control control) where T : Control =>
            control.Controls.Cast<Control>().SelectMany(child => child is T found ? new[] { found } : Find<T>(child));

        /// <summary>The names in the selected device's variable table, row by row.</summary>
        public string[] TableNames(TreeNodeEx node) =>
            Find<DataGridView>(node.Container.Content).Single().Rows.Cast<DataGridViewRow>()
                .Select(row => ((MasterModbus.Presentation.Adapters.VariableViewModelOfTable)row.DataBoundItem).Name).ToArray();

        /// <summary>
        /// Disposes the device views, shared by every device node, even when no device is left: a
        /// view left alive keeps its domain-event handlers and would answer the next test's events.
        /// </summary>
        public void Dispose()
        {
            RememberViews();
            foreach (var view in _views)
            {
                view.Dispose();
            }

            Root.Dispose();
            Form.Dispose();
        }

        private void RememberViews()
        {
            foreach (var node in DeviceNodes.Take(1))
            {
                _views.UnionWith(new IDisposable[] { node.Container.Content, node.Container.TopControl });
            }
        }

        IReadOnlyCollection<string> IShowOpenFileDialog.Show(string initialDirectoryPath, string filter, string dialogBoxTitle) => OpenAnswer;

        string? IShowSaveFileDialog.Show(string filter, string dialogBoxTitle) => SaveAnswer;
    }
}
