/*
 * The tree view's node sorter: keeps the order TreeOp builds, so nodes added later land in the
 * same place. Folders (Tag null) come before files, then names (TreeOp.GetNodeText, without the
 * size suffix) are compared the way NumericSort orders them: digit runs left-padded with '/' to
 * equal width, then a standard string comparison.
 */
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace ralrarex
{
	internal sealed class SortFolderFile : IComparer
	{
		private static readonly Regex DIGITS = new Regex(@"\d+");

		public int Compare(object x, object y)
		{
			TreeNode a = (TreeNode)x;
			TreeNode b = (TreeNode)y;
			if((a.Tag == null) != (b.Tag == null))
				return a.Tag == null ? -1 : 1;
			// NumericSort turns '/' into '\' before it decorates
			string sa = TreeOp.GetNodeText(a).Replace('/', '\\');
			string sb = TreeOp.GetNodeText(b).Replace('/', '\\');
			MatchCollection ma = DIGITS.Matches(sa);
			MatchCollection mb = DIGITS.Matches(sb);
			return string.Compare(Decorate(sa, ma, mb), Decorate(sb, mb, ma));
		}

		/// <summary>
		/// Pads each digit run of s to the width of the longer of it and the other name's run at
		/// the same position: "a5" against "a10" gives "a/5".
		/// </summary>
		private static string Decorate(string s, MatchCollection own, MatchCollection other)
		{
			StringBuilder sb = new StringBuilder(s.Length + 8);
			int pos = 0;
			for(int j = 0; j < own.Count; j++){
				Match m = own[j];
				sb.Append(s, pos, m.Index - pos);
				if(j < other.Count && other[j].Length > m.Length)
					sb.Append('/', other[j].Length - m.Length);
				sb.Append(m.Value);
				pos = m.Index + m.Length;
			}
			sb.Append(s, pos, s.Length - pos);
			return sb.ToString();
		}
	}
}
