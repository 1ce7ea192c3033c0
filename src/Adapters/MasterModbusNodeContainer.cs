/*
 * Root tree container for master Modbus devices. It loads slave devices and their variables from
 * the logic command processor into the application components and creates one tree node per
 * device, with remove and save-as-template commands. When a device is removed, it selects a
 * neighbouring node. It also sorts the root's children by text and can restore a remembered order.
 * _defaultTreeNodesState links the two sort methods: the name sort fills it and the default sort
 * consumes and clears it.
 */
using CommandProcessor;
using MasterModbus.Application;
using MasterModbus.Application.BoundaryDataObjects;
using MasterModbus.Presentation.Properties;
using Nevron.UI.WinForm.Controls;
using Jalmenex.ExternalInterfaces;
using Jalmenex.ExternalInterfaces.Interfaces;
using ProgramRelayFbd.Messages.Commands.Master;
using ProgramRelayFbd.Messages.CommandResults;
using ProgramRelayFbd.Messages.CommandResults.Master;
using System.Windows.Forms;

namespace MasterModbus.Presentation.Adapters
{
	internal sealed class MasterModbusNodeContainer : INodeContainer
	{
		private readonly TreeNodeCollection _treeNodeRepository;
		private readonly ISlaveDevicesComponent _slaveDevicesComponent;
		private readonly ICommandProcessor _logicCommandProcessor;
		private readonly ISlaveDeviceNodeContainerFactory _slaveDeviceNodeContainerFactory;
		private readonly ICommandFactory _commandFactory;
		/// <summary>
		/// Order of the root's children captured by the first name sort; null when no name sort is
		/// pending restoration.
		/// </summary>
		private List<NTreeNode>? _defaultTreeNodesState;
		private readonly IVariableComponent _variableComponent;
		private readonly IModelInfo _modelInfo;

		public event EventHandler? Disposed;

		public MasterModbusNodeContainer(
			TreeNodeCollection treeNodeRepository,
			ISlaveDevicesComponent slaveDevicesComponent,
			ICommandProcessor logicCommandProcessor,
			 ISlaveDeviceNodeContainerFactory slaveDeviceNodeContainerFactory,
			 ICommandFactory commandFactory,
			IVariableComponent variableComponent
			, IModelInfo modelInfo)
		{
			_treeNodeRepository = treeNodeRepository;
			_slaveDevicesComponent = slaveDevicesComponent;			
			_logicCommandProcessor = logicCommandProcessor;
			_slaveDeviceNodeContainerFactory = slaveDeviceNodeContainerFactory;
			_commandFactory = commandFactory;
			_variableComponent = variableComponent;
			_modelInfo = modelInfo;
		}

		/// <summary>
		/// Keeps the current order in the saved state unless an earlier sort saved one, then rebuilds
		/// the children ordered by node text. Suspend and Resume wrap the Clear and AddRange so the
		/// tree is not redrawn for each change.
		/// </summary>
		internal void SortTreeNodesByDeviceName()
		{
			var treeNodeCollection = GetTreeNode().Nodes;
			var currentTreeNodes = treeNodeCollection.Cast<NTreeNode>().ToList();
			_defaultTreeNodesState ??= currentTreeNodes;
			treeNodeCollection.Suspend();
			// OrderBy is stable, so nodes with equal text keep their current relative order.
			var sortedTreeNodes = currentTreeNodes.OrderBy(item => item.Text).ToArray();
			treeNodeCollection.Clear();
			treeNodeCollection.AddRange(sortedTreeNodes);
			treeNodeCollection.Resume(true);
		}

		internal void SortTreeNodesByDefault()
		{
			var treeNodeCollection = GetTreeNode().Nodes;
			// The saved order without the nodes removed since, then the nodes added since; with no
			// saved order, the current one.
			var currentTreeNodes = treeNodeCollection.Cast<NTreeNode>().ToList();
			treeNodeCollection.Suspend();
			treeNodeCollection.Clear();
			// Example: saved [A, B, C], with B removed and D added since, gives current [A, C, D];
			// Intersect yields [A, C] and Union appends D, giving [A, C, D].
			treeNodeCollection.AddRange((_defaultTreeNodesState ?? currentTreeNodes).Intersect(currentTreeNodes).Union(currentTreeNodes).ToArray());
			// Clearing the saved order lets the next name sort capture a fresh one.
			_defaultTreeNodesState = null;
			treeNodeCollection.Resume(true);
		}

		internal void LoadStoreModels(IGetInterfaceService getInterfaceService)
		{
			ProgramRelayFbd.Messages.SlaveDeviceData[] slaveDevices = _logicCommandProcessor.Handle(new GetSlaveDevicesCommand())
																	 .ThrowIfCommandExecutedWithException()
																	 .As<GetSlaveDevicesResult>()
																	 .SlaveDevices;

			for (int i = 0; i < slaveDevices.Length; i++)
			{
				ProgramRelayFbd.Messages.SlaveDeviceData slaveDevice = slaveDevices[i];
				// The device is registered in the component before its variables, which are
				// attached by the device's unique id.
				_slaveDevicesComponent.AddDeviceFromData(SlaveDeviceTranslator.From(slaveDevice));

				foreach (var variable in _logicCommandProcessor.Handle(new GetSlaveDeviceVariablesCommand(slaveDevice.UniqueId))
																.ThrowIfCommandExecutedWithException()
																.As<GetSlaveDeviceVariablesResult>().Variables)
				{
					_variableComponent.AddVariableToDevice(VariableTranslator.FromLogicContext(variable), slaveDevice.UniqueId);
				}

				// Single throws unless exactly one interface has a name equal, by current culture,
				// to the device's interface name.
				string interfaceName = getInterfaceService.GetAllInterfaces().Single(i => string.Equals(i.Name, slaveDevice.InterfaceName, StringComparison.CurrentCulture)).DisplayName;
				// The node text is built from the TreeNodeDeviceName resource format, using the
				// device name, the interface display name and the address.
				string treeNodeName = string.Format(Resources.TreeNodeDeviceName, slaveDevice.Name, interfaceName, slaveDevice.Address);
				AddSlaveDeviceNodeContainer(slaveDevice.UniqueId, treeNodeName);
			}
		}		

		internal void AddSlaveDeviceNodeContainer(Guid deviceUniqueId, string textTreeNode)
		{
			SlaveDeviceNodeContainer nodeContainer = _slaveDeviceNodeContainerFactory.ByDeviceUniqueId(deviceUniqueId);
			// Each device node gets its own node container from the factory, plus context commands
			// to remove the device and to save it as a template.
			TreeNodeEx slaveDeviceTreeNode = new(nodeContainer, new NCommandEx[] { _commandFactory.CreateRemoveSlaveDeviceCommand(nodeContainer, this), _commandFactory.CreateSaveDeviceAsTemplateCommand(nodeContainer) });
			slaveDeviceTreeNode.Text = textTreeNode;
			// Registering the node by device id lets RemoveSlaveDeviceNodeContainer find it later.
			_treeNodeRepository.AddSlaveDeviceNode(deviceUniqueId, slaveDeviceTreeNode);
			AddSlaveDeviceTreeNode(slaveDeviceTreeNode);
		}

		internal void RemoveSlaveDeviceNodeContainer(Guid slaveDeviceUniqueId) 
		{
			NTreeNode node = _treeNodeRepository.GetBySlaveDeviceUniqueId(slaveDeviceUniqueId);
			NTreeNode parentNode = (NTreeNode)node.Parent;
			parentNode.Nodes.Remove(node);
			(parentNode.Nodes.Cast<NTreeNode>()
						   .ElementAtOrDefault(Math.Min(node.VisibleIndex, parentNode.Nodes.Count - 1)) ?? parentNode)
						   .Selected = true;
			_treeNodeRepository.RemoveSlaveDeviceByUniqueId(slaveDeviceUniqueId);
			// Removing a device marks the model as modified.
			_modelInfo.IsModified = true;
		}

		public Control TopControl { get; }

		public Control Content { get; set; }

		public void UpdateTreeNodeText()
		{
		}		

		public void UpdateModelFromParameters(out string error)
		{
			error = string.Empty;
		}

		public NTreeNode GetTreeNode()
		{
			return _treeNodeRepository.GetRootNode();
		}

		public IModelInfo GetModelInfo()
		{
			return _modelInfo;
		}

		/// <summary>
		/// The root container performs no checks and always reports success.
		/// </summary>
		public ValidationResult ValidateData()
		{
			return ValidationResult.Success;
		}

		/// <summary>
		/// Disposes the controls, if present, before raising Disposed.
		/// </summary>
		public void Dispose()
		{
			TopControl?.Dispose();
			Content?.Dispose();
			Disposed?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Appends the node under the root, expands the root so the node is visible, and selects
		/// it.
		/// </summary>
		private void AddSlaveDeviceTreeNode(NTreeNode slaveDeviceNode)
		{
			var root = GetTreeNode();
			root.Nodes.Add(slaveDeviceNode);
			root.Expand();
			slaveDeviceNode.Selected = true;
		}
	}
}
