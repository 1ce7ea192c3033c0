// Stand-in for the Nevron UI library: a tree node with its own node collection.
using System.Collections;
using System.Windows.Forms;

namespace Nevron.UI.WinForm.Controls
{
    /// <summary>
    /// The child nodes of an NTreeNode. Suspend and Resume hold the tree's redrawing around a
    /// batch of changes.
    /// </summary>
    public sealed class NTreeNodeCollection : IEnumerable
    {
        private readonly NTreeNode _owner;
        private TreeView _suspendedTreeView;

        internal NTreeNodeCollection(NTreeNode owner)
        {
            _owner = owner;
        }

        private TreeNodeCollection Nodes => ((TreeNode)_owner).Nodes;

        public int Count => Nodes.Count;

        public void Add(NTreeNode node)
        {
            Nodes.Add(node);
        }

        public void AddRange(NTreeNode[] nodes)
        {
            Nodes.AddRange(nodes);
        }

        /// <summary>
        /// The node keeps the index it had, as its VisibleIndex.
        /// </summary>
        public void Remove(NTreeNode node)
        {
            node.RemovedIndex = node.Index;
            Nodes.Remove(node);
        }

        public void Clear()
        {
            Nodes.Clear();
        }

        public void Suspend()
        {
            _suspendedTreeView = _owner.TreeView;
            _suspendedTreeView?.BeginUpdate();
        }

        /// <summary>
        /// Redraws the tree again; with refresh, it is also repainted at once.
        /// </summary>
        public void Resume(bool refresh)
        {
            var treeView = _suspendedTreeView;
            _suspendedTreeView = null;
            if (treeView == null)
            {
                return;
            }

            treeView.EndUpdate();
            if (refresh)
            {
                treeView.Refresh();
            }
        }

        public IEnumerator GetEnumerator()
        {
            return Nodes.GetEnumerator();
        }
    }

    public class NTreeNode : TreeNode
    {
        public NTreeNode()
        {
            Nodes = new NTreeNodeCollection(this);
        }

        public new NTreeNodeCollection Nodes { get; }

        /// <summary>
        /// The node's position among its parent's nodes; after removal, the position it had.
        /// </summary>
        public int VisibleIndex => Parent != null ? Index : RemovedIndex;

        internal int RemovedIndex { get; set; }

        public bool Selected
        {
            get => TreeView != null && TreeView.SelectedNode == this;
            set
            {
                if (TreeView == null)
                {
                    return;
                }

                if (value)
                {
                    TreeView.SelectedNode = this;
                }
                else if (TreeView.SelectedNode == this)
                {
                    TreeView.SelectedNode = null;
                }
            }
        }
    }
}
