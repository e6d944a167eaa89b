/*
 * Orders TreeNode objects by Text using string.Compare, which is case- and culture-sensitive by
 * default.
 */
using System.Collections;
using System.Windows.Forms;

namespace Gartarel.ContactComponents
{
	/// <summary>
	/// Summary description for NodeSorter.
	/// </summary>
	public class NodeSorter : IComparer
	{

		public int Compare(object x, object y)
		{
			TreeNode tx = x as TreeNode;
			TreeNode ty = y as TreeNode;

			return string.Compare(tx.Text, ty.Text);
		}
	}
}
