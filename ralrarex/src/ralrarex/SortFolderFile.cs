/*
 * The tree view's node sorter: keeps the order TreeOp builds, so nodes added later land in the
 * same place. Folders (Tag null) come before files, then names (TreeOp.GetNodeText, without the
 * size suffix) are ordered by NumericSort, as TreeOp orders them.
 */
using System.Collections;
using System.Windows.Forms;

namespace ralrarex
{
	internal sealed class SortFolderFile : IComparer
	{
		public int Compare(object x, object y)
		{
			TreeNode a = (TreeNode)x;
			TreeNode b = (TreeNode)y;
			if((a.Tag == null) != (b.Tag == null))
				return a.Tag == null ? -1 : 1;
			// NumericSort gives its strings back with '/' turned into '\'
			string sa = TreeOp.GetNodeText(a).Replace('/', '\\');
			string sb = TreeOp.GetNodeText(b).Replace('/', '\\');
			if(sa == sb)
				return 0;
			return TreeOp.NumericSort(new string[] { sa, sb })[0] == sa ? -1 : 1;
		}
	}
}
