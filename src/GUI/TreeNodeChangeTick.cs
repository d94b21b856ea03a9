/*
 * Tree node that remembers the child change tick it was last synchronized against.
 */
using System.Windows.Forms;

namespace MasterOpc.Configurator.GUI
{
    public class TreeNodeChangeTick : TreeNode
    {
        public long LastChildsChangeTick;

        public TreeNodeChangeTick(string name)
            : base(name)
        {
        }
    }
}
