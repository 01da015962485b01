/*
 * Tree view that selects the node under the pointer whenever any mouse button is pressed. A press
 * on empty space leaves the selection unchanged.
 */
using System.Windows.Forms;
using System.Drawing;
using Syncfusion.Windows.Forms.Tools;


namespace Solrolin.Framework.Base
{
	public class SfTreeViewRightClickSetFocus : SfTreeView
	{
		public SfTreeViewRightClickSetFocus()
		{
			MouseDown += new MouseEventHandler(MouseDownHandler);
		}

		void MouseDownHandler(object sender, MouseEventArgs e)
		{
			Syncfusion.Windows.Forms.Tools.TreeNodeAdv node = GetNodeAtPoint(new Point(e.X, e.Y));
			if ( node != null )
			{
				SelectedNode = node;
			}
		}
	}
}
