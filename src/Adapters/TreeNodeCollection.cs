/*
 * Indexes the Nevron tree nodes of slave devices by device id, and keeps the single root node
 * apart from that index.
 */
using System;
using System.Collections.Generic;
using Nevron.UI.WinForm.Controls;

namespace MasterModbus.Presentation.Adapters
{
    internal sealed class TreeNodeCollection
    {
        private readonly Dictionary<Guid, NTreeNode> _treeNodes;
        private NTreeNode? _rootNode;

        public TreeNodeCollection()
        {
            _treeNodes = new Dictionary<Guid, NTreeNode>();
        }
        
        public void AddSlaveDeviceNode(Guid deviceUniqueId, NTreeNode treeNode)
        {
            // Uses indexer assignment, so adding the same id twice replaces the earlier node
            // instead of throwing.
            _treeNodes[deviceUniqueId] = treeNode;
        }

        public void AddRootNode(NTreeNode rootNode)
        {
            _rootNode = rootNode;
        }
        
        public NTreeNode? GetBySlaveDeviceUniqueId(Guid deviceUniqueId)
        {
            // An unknown id returns null instead of throwing.
            if (!_treeNodes.TryGetValue(deviceUniqueId, out NTreeNode? value))
            {
                return null;
            }
            
            return value;
        }

        public NTreeNode? GetRootNode()
        {
            return _rootNode;
        }

        /// <summary>
        /// Guid.Empty throws ArgumentNullException, and an id that was never added or was already
        /// removed throws InvalidOperationException. Only the index entry is dropped; the node
        /// itself stays in the tree.
        /// </summary>
        public void RemoveSlaveDeviceByUniqueId(Guid slaveDeviceUniqueId)
        {
            if (slaveDeviceUniqueId == Guid.Empty)
            {
                throw new ArgumentNullException(nameof(slaveDeviceUniqueId));
            }
            
            if(!_treeNodes.Remove(slaveDeviceUniqueId))
            {
                throw new InvalidOperationException();
            }
        }
    }
}
