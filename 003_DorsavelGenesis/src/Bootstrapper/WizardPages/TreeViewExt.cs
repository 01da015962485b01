namespace DORSAVEL.GENESIS.Bootstrapper.WizardPages
{
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// The component tree of the wizard; a node shows checked, unchecked or partly checked (greyed).
    /// </summary>
    public class TreeViewExt : TreeView
    {
        public static void CheckNode(TreeNode node)
        {
            SetState(node, true, SystemColors.ControlText);
        }

        public static void UnCheckNode(TreeNode node)
        {
            SetState(node, false, SystemColors.ControlText);
        }

        public static void PartialCheckNode(TreeNode node)
        {
            SetState(node, true, SystemColors.GrayText);
        }

        /// <summary>A node that is not enabled (e.g. a mandatory package) keeps its box as the user finds it.</summary>
        protected override void OnBeforeCheck(TreeViewCancelEventArgs e)
        {
            if (e.Action != TreeViewAction.Unknown && e.Node is TreeNodeExt node && !node.Enabled)
            {
                e.Cancel = true;
            }

            base.OnBeforeCheck(e);
        }

        private static void SetState(TreeNode node, bool isChecked, Color color)
        {
            if (node.Checked != isChecked)
            {
                node.Checked = isChecked;
            }

            node.ForeColor = color;
        }
    }
}
