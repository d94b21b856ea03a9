using System;
using System.Windows.Forms;

namespace MasterOpc.Configurator.GUI
{
    /// <summary>
    /// Provides synchornization of the TreeView with SchemeElement tree
    /// </summary>
    public class SchemeTreeSynchronizer
    {
        /// <summary>
        /// Initializes the instance with a <see cref="TreeView"/> to syncronize.
        /// </summary>
        /// <param name="view">The <see cref="TreeView"/> that need to be syncronized </param>
        public SchemeTreeSynchronizer(TreeView view)
            : this(view, null, new TreeImagesManager(view.ImageList))
        {
        }

        /// <summary>
        /// Initializes the instance wit specified imageList. This makes
        /// it comatible whith the RtDataNode types
        /// </summary>
        /// <param name="view">The <see cref="TreeView"/> that need to be syncronized</param>
        /// <param name="treeImagesManager">Image manager</param>
        public SchemeTreeSynchronizer(TreeView view, IRootContainer rootContainer, TreeImagesManager treeImagesManager)
        {
            this.view = view;
            this.rootContainer = rootContainer;
            this.treeImagesManager = treeImagesManager;
        }

        public ISchemeElement ParentOfSelected
        {
            get
            {
                if (view.SelectedNode == null)
                    return null;

                if (view.SelectedNode.Parent == null)
                    return null;

                return (ISchemeElement)view.SelectedNode.Parent.Tag;
            }
        }

        /// <summary>
        /// Update entire tree, in the one way from bottom to 
        /// whole TreeView.Nodes synchocronisation
        /// </summary>
        public void UpdateTree()
        {
            // The view always keeps one top node that mirrors the root element.
            if (view.Nodes.Count == 0)
                view.Nodes.Add(new TreeNodeChangeTick(""));
            UpdateNode(view.Nodes[0], RootScheme);
        }


        protected virtual string CreateNodeName(ISchemeElement element)
        {
            if (element != null && element.TreeElement.NameInTree != null)
                return element.TreeElement.NameInTree;
            return "";
        }

        /// <summary>
        /// Syncronize desired node whith scheme. If scheme is null it's 
        /// a subitem of root node and we delete it  
        /// </summary>
        /// <param name="node"></param>
        private void UpdateNode(TreeNode node, ISchemeElement element)
        {
            string elementName = CreateNodeName(element);
            if (node.Text != elementName)
                node.Text = elementName;

            node.Tag = element;


            // Image indexes are set only when changed, to avoid redundant view updates.
            int newImageIndex = treeImagesManager.GetImageListIndex(element);
            if (node.ImageIndex != newImageIndex)
                node.ImageIndex = newImageIndex;
            if (node.SelectedImageIndex != newImageIndex)
                node.SelectedImageIndex = newImageIndex;

            TreeNodeChangeTick nodeTick = node as TreeNodeChangeTick;
            if (nodeTick != null)
            {
                long treeNodeChangeTick = ExtractChildsChangeTick(element);
                // Children are rebuilt only when the element's tick differs, so unchanged subtrees
                // are left as they are.
                if (nodeTick.LastChildsChangeTick != treeNodeChangeTick)
                {
                    // A null element clears all child nodes.
                    UpdateNodes(node.Nodes, element != null ? element.TreeElement.ChildElements : null);
                    nodeTick.LastChildsChangeTick = treeNodeChangeTick;
                }
            }
        }

        private long ExtractChildsChangeTick(ISchemeElement element)
        {
            // Elements without children or not tickable report 0, so their nodes are refreshed
            // only once.
            if (element == null || element.TreeElement.ChildElements == null)
                return 0;

            IChangeTickable changeTickable = element as IChangeTickable;
            if (changeTickable == null)
                return 0;
            return changeTickable.TickKeeper.ChangeTick;
        }

        private void UpdateNodes(TreeNodeCollection nodes, IElementCollection elements)
        {
            int eCount = elements != null ? elements.Count : 0;

            // Nodes are matched to elements by position; existing nodes are reused and retitled
            // rather than replaced.
            for (int i = 0; i < eCount; ++i)
            {
                ISchemeElement element = elements[i];
                if (nodes.Count < i + 1)
                {
                    nodes.Insert(i, new TreeNodeChangeTick(element.TreeElement.NameInTree));
                }
                UpdateNode(nodes[i], element);
            }

            // Surplus nodes are removed from the end.
            while (nodes.Count > eCount)
            {
                nodes.RemoveAt(nodes.Count - 1);
            }
        }

        private string GetElementName(ISchemeElement schemeElement)
        {
            return schemeElement.TreeElement.NameInTree;
        }

        /// <summary>
        /// Add node and all its subnodes in a scheme tree
        /// Nesesary only on init
        /// </summary>
        /// <param name="element"></param>
        /// <param name="nodes"></param>
        private TreeNode AddNode(TreeNodeCollection nodes, ISchemeElement schemeElement)
        {
            TreeNode response = new TreeNode(GetElementName(schemeElement));
            response.Tag = schemeElement;

            nodes.Add(response);

            foreach (ISchemeElement child in schemeElement.TreeElement.ChildElements)
                AddNode(response.Nodes, child);
            return response;
        }

        public ISchemeElement RootScheme
        {
            get
            {
                // Without a root container the view keeps one empty top node.
                return rootContainer != null ? rootContainer.Root : null;
            }
        }

        public ISchemeElement SelectedElement
        {
            get
            {
                if (view.SelectedNode == null)
                    return null;
                return (ISchemeElement)view.SelectedNode.Tag;
            }
        }

        public ISchemeElement GetSelectedElement()
        {
            return SelectedElement;
        }

        private TreeImagesManager treeImagesManager;
        private IRootContainer rootContainer;
        private TreeView view;
    }
}
