/*
 * Turns a flat list of archive entries into a TreeView hierarchy and answers navigation and
 * selection queries on it. CreateTree splits each entry name on slashes and reuses or adds one
 * folder node per segment. It hangs a leaf tagged with the entry, then NumericSortTree reorders
 * every level with folders before files. A node's Tag tells the two kinds apart: null means
 * folder, otherwise it holds the entry. Leaf text carries a size suffix after '~', so lookups and
 * sorting compare names through GetNodeText, which strips it.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.IO;

namespace ralrarex
{
	/// <summary>
	/// Miscellaneous TreeView related methods
	/// </summary>
	internal sealed class TreeOp
	{
		private TreeOp() {}

		/// <summary>
		/// Returns an untitled root holding the whole hierarchy, or null for a null list. Example:
		/// "docs\a\b.txt" of length 5000 becomes folders "docs" and "a" and a leaf "b.txt ~4KB",
		/// since 5000/1024 = 4 in integer division.
		/// </summary>
		internal static TreeNode CreateTree(ArrayList entries)
		{
			if (entries == null)
				return null;
			TreeNode root = new TreeNode(); // The real root (hidden)
			TreeNode cn=null; // current node
			for (int i=0; i<entries.Count; i++)
			{
				// Every entry starts its walk from the hidden root, so shared leading folders are
				// found again rather than duplicated.
				cn = root;
				belteren.BELTERENEntry e = (belteren.BELTERENEntry)entries[i];
				string[] path = e.Name.Replace('\\','/').Split( '/' );
				if (path!=null)
				{
					for (int j=0; j<path.Length; j++)
					{
						if (j == path.Length-1)
						{
							TreeNode n = cn.Nodes.Add(path[j] + " ~" + (e.Length/1024)+"KB");
							n.Tag = entries[i];
							int ii = ListImage.GetIconIndex(e.Name);
							if (ii >= 0)
							{
								n.ImageIndex = ii;
								n.SelectedImageIndex = ii;
							}
							if (e.Length > 6*1024*1024) // 6MB
								n.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
						}
						else
						{
							TreeNodeCollection tn = cn.Nodes;
							if (tn == null)
							{
								cn = cn.Nodes.Add(path[j]);
								cn.ImageIndex = 0;
								cn.SelectedImageIndex = 1;
							}
							else
							{
								bool found = false;
								foreach(TreeNode t in tn)
								{
									if (t.Text.Equals(path[j]))
									{
										found = true;
										cn = t;
										break;
									}
								}
								if (!found)
								{
									cn = cn.Nodes.Add(path[j]);
									cn.ImageIndex = 0;
									cn.SelectedImageIndex = 1;
								}
							}
						}
					}
				}
			}
			return NumericSortTree(root);
		}

		/// <summary>
		/// Sorts one level, then recurses into every child. Children are split by Tag, the level is
		/// cleared, and folders are re-added before files, each group in NumericSort order. Any
		/// exception returns the node passed in.
		/// </summary>
		private static TreeNode NumericSortTree(TreeNode r)
		{
			TreeNode tn = r;
			try
			{
				if (tn == null)
					return null;
				TreeNodeCollection trnc = tn.Nodes;
				if (trnc == null)
					return tn;
				if (trnc.Count>1)
				{
					ArrayList dirNodes = new ArrayList();
					ArrayList fileNodes = new ArrayList();

					for (int i=0; i<trnc.Count; i++)
					{
						if (trnc[i].Tag == null)
							dirNodes.Add(trnc[i]);
						else
							fileNodes.Add(trnc[i]);
					}
					tn.Nodes.Clear();

					tn = AddSortedNodes(tn,dirNodes);
					tn = AddSortedNodes(tn,fileNodes);
				}

				trnc = tn.Nodes;
				if (trnc == null)
					return tn;

				// Process child nodes
				for (int i=0; i<trnc.Count; i++)
				{
					trnc[i] = NumericSortTree(trnc[i]);
				}
			}
			catch
			{
				tn = r;
			}
			return tn;
		}

		private static TreeNode AddSortedNodes(TreeNode root, ArrayList nodes)
		{
			// Zero or one node needs no ordering and is re-added directly.
			if (nodes.Count < 2)
			{
				for (int i=0; i<nodes.Count; i++)
				{
					root.Nodes.Add((TreeNode)nodes[i]);
				}
			}
			else
			{
				// Hash all the nodes so we can support duplicates
				Hashtable hash = new Hashtable(nodes.Count);
				// Nodes are grouped by display name without the size suffix; equal names share one
				// list in their original order, so duplicates survive a sort over unique keys.
				for (int i=0; i<nodes.Count; i++)
				{
					string key = GetNodeText((TreeNode)nodes[i]);
					ArrayList al = (ArrayList)hash[key];
					if (al == null)
					{
						al = new ArrayList();
					}
					al.Add(nodes[i]);
					hash[key] = al;
				}

				// Sort my hash keys
				string[] k = new string[hash.Keys.Count];
				hash.Keys.CopyTo(k,0);
				k = NumericSort(k);

				// Add nodes to the tree based on the sorted order
				for (int i=0; i<k.Length; i++)
				{
					ArrayList al = (ArrayList)hash[k[i]];
					for (int j=0; j<al.Count; j++)
					{
						root.Nodes.Add((TreeNode)al[j]);
					}
					al = null;
				}
				hash.Clear();
				hash = null;
			}
			return root;
		}

		/// <summary>
		/// Feeds every string to a NumericSort instance and returns its sorted array; a null array,
		/// or any exception while sorting, returns the input as given.
		/// </summary>
		internal static string[] NumericSort(string[] files)
		{
			if (files==null)
				return files;
			try
			{
				NumericSort ns = new NumericSort();
				for (int i=0; i<files.Length; i++)
				{
					ns.Add(files[i]);
				}
				files = ns.GetSorted();
				ns.Clear();
			} catch {}
			return files;
		}
		
		internal static void CleanTree(ref TreeView t)
		{
			t.Nodes.Clear();
			t.ImageList = null;
			ListImage.CleanIconStore();
		}
		/// <summary>
		/// Selects and expands the node at path, locking the view during the search; returns
		/// whether it was found.
		/// </summary>
		internal static bool GoToPath(TreeView t, string path)
		{
			lock(t)
			{
				if (FindPath(t, path, true) != null)
					return true;
				return false;
			}
		}
		/// <summary>
		/// Walks one path segment per level, comparing case-insensitively through GetNodeText and
		/// descending into the first match. Example: " /Docs/A/ " trims to "Docs/A" and matches
		/// "docs" then "a". Any unmatched segment returns null.
		/// </summary>
		internal static TreeNode FindPath(TreeView t, string path, bool expand)
		{
			path = path.Trim(new char[] { ' ', '/', '\t'}).Replace('\\','/');
			string[] parts = path.Split( '/' );
			if (parts==null || parts.Length<=0)
				return null;
			TreeNodeCollection nodes = t.Nodes;
			bool found = false;
			TreeNode current=null;
			for (int i=0; i<parts.Length; i++)
			{
				string matchMe = parts[i].ToLower().Trim();
				found = false;
				current = null;
				if (nodes==null)
					break;
				foreach(TreeNode n in nodes)
				{
					if (GetNodeText(n).ToLower().Equals(matchMe))
					{
						current = n;
						found = true;
						nodes = n.Nodes;
						break;
					}
				}
				if (!found) // not found, boom
					return null;
			}
			if (found && current != null)
			{
				if (expand)
				{
					t.SelectedNode = current;
					current.Expand();
				}
				return current;
			}
			return null;
		}
		internal static string GetNodeText(TreeNode n)
		{
			if (n==null)
				return string.Empty;
			// directory
			if (n.Tag == null)
				return n.Text;
			string text = n.Text;
			int i = text.LastIndexOf('~');
			if (i >= 0)
			{
				text = text.Substring(0,i);
			}
			return text.Trim();
		}
		internal static belteren.BELTERENEntry GetSelectedEntry(TreeView t)
		{
			TreeNode n = t.SelectedNode;
			if (n==null)
				return null;
			if (n.Tag == null)
				return null; // directory
			return (belteren.BELTERENEntry)n.Tag;
		}

		/// <summary>
		/// Collects entries depth-first in tree order, descending into folders; a null or empty
		/// collection returns null, which the recursion skips.
		/// </summary>
		internal static ArrayList GetSelectedEntries(TreeNodeCollection c)
		{
			if (c==null || c.Count <= 0)
				return null;
			ArrayList entries = new ArrayList();
			for (int i=0; i<c.Count; i++)
			{
				if (c[i].Tag != null)
					entries.Add((belteren.BELTERENEntry)c[i].Tag);
						// We have a directory, do recursive call:
				else
				{
					ArrayList temp = GetSelectedEntries(c[i]);
					if (temp != null)
						entries.AddRange(temp);
				}
			}
			return entries;
		}
		internal static ArrayList GetSelectedEntries(TreeNode n)
		{
			if (n==null)
				return null;
			ArrayList entries = new ArrayList();
			if (n.Tag != null)
				entries.Add((belteren.BELTERENEntry)n.Tag);
			else // We have a directory, do recursive call:
			{
				ArrayList temp = GetSelectedEntries(n.Nodes);
				if (temp != null)
					entries.AddRange(temp);
			}
			return entries;
		}
		/// <summary>
		/// Folders give the TreeView's FullPath built from node texts, while files give the entry's
		/// own stored name.
		/// </summary>
		internal static string GetSelectedPath(TreeView t)
		{
			TreeNode n = t.SelectedNode;
			if (n == null)
				return null;
			if (n.Tag == null)
				return n.FullPath; // directory
			return ((belteren.BELTERENEntry)n.Tag).Name;
		}

		internal delegate void EntryNodeVisitor(TreeNode n);
		/// <summary>
		/// Calls v on every leaf beneath c, depth-first; folder nodes themselves are never passed
		/// to v.
		/// </summary>
		internal static void ApplyEntryVisitor(TreeNodeCollection c, EntryNodeVisitor v)
		{
			if (c == null || v==null)
				return;
			for (int i=0; i<c.Count; i++)
			{
				if (c[i].Tag != null)
					v(c[i]);
				else // Directory
					ApplyEntryVisitor(c[i].Nodes,v);
			}
		}
		internal static bool GoToNext(TreeView treeView)
		{
			TreeNode n;
			try
			{
				lock(treeView)
				{
					n = treeView.SelectedNode;
					n = NextNode(n);
					if (n==null)
						return false;
					treeView.SelectedNode = n;
				}
			}
			catch {}
			return true;
		}
		internal static bool GoToPrev(TreeView treeView)
		{
			TreeNode n;
			try
			{
				lock(treeView)
				{
					n = treeView.SelectedNode;
					n = PrevNode(n);
					if (n==null)
						return false;
					treeView.SelectedNode = n;
				}
			}
			catch {}
			return true;
		}
		/// <summary>
		/// Pre-order successor: first child, else next sibling, else the next sibling of the
		/// nearest ancestor that has one, via CheckParent. The last node of the tree gives null.
		/// </summary>
		internal static TreeNode NextNode(TreeNode n)
		{
			try
			{
				if (n==null)
					return null;
				if (n.Nodes != null && n.Nodes.Count>0)
					return n.Nodes[0];
				if (n.NextNode != null)
					return n.NextNode;
				return CheckParent(n.Parent);
			}
			catch
			{
				return null;
			}
		}
		internal static void SelectFirstIfNoneSelected(TreeView t)
		{
			try
			{
				TreeNode n = t.SelectedNode;
				if (n!=null)
					return;
				if (t.Nodes != null && t.Nodes.Count>0)
					t.SelectedNode = t.Nodes[0];
			}
			catch {}
		}
		private static TreeNode CheckParent(TreeNode p)
		{
			if (p==null)
				return null;
			if (p.NextNode != null)
				return p.NextNode;
			return CheckParent(p.Parent);
		}

		/// <summary>
		/// Mirror of NextNode: the deepest last descendant of the previous sibling, else the
		/// parent. With folder A holding x and y and B after A, stepping back from B lands on y.
		/// </summary>
		internal static TreeNode PrevNode(TreeNode n)
		{
			try
			{
				if (n==null)
					return null;
				if (n.PrevNode != null)
					return PrevGoToDeepChild(n.PrevNode);
				return n.Parent;
			}
			catch
			{
				return null;
			}
		}
		private static TreeNode PrevGoToDeepChild(TreeNode n)
		{
			if (n == null)
				return null;
			if (n.Nodes == null || n.Nodes.Count<=0)
				return n;
			return PrevGoToDeepChild(n.Nodes[n.Nodes.Count-1]);
		}

		/// <summary>
		/// A selected folder counts its own children, e.g. "DIR 2 dirs, 5 files". A file counts the
		/// file siblings at its level and reports its position among them, so the third of five
		/// gives "3 of 5"; folders never count toward that position. Null means no selection,
		/// nothing to count or an exception.
		/// </summary>
		internal static string GetFileCount(TreeView t)
		{
			try
			{
				TreeNode n = t.SelectedNode;
				if (n == null)
					return null;
				TreeNodeCollection trnc  = null;
				if (n.Tag == null)
					trnc = n.Nodes;
				else
				{
					if (n.Parent == null)
						trnc = t.Nodes;
					else
						trnc = n.Parent.Nodes;
				}
				if (trnc == null || trnc.Count<=0)
					return null;
				int dirCount=0;
				int fileCount=0;
				int fileTicker=-1;
				for (int i=0; i<trnc.Count; i++)
				{
					if (trnc[i].Tag != null)
					{
						fileCount++;
						// test if index is same
						if (fileTicker<0 && trnc[i].Equals(n))
						{
							fileTicker = fileCount;
						}
					}
					else
						dirCount++;
				}
				if (n.Tag == null) // directory
				{
					string stat = "DIR ";
					if (dirCount>0)
						stat += dirCount + " dirs, ";
					stat += fileCount + " files";
					return stat;
				}
				else if (fileTicker<1 || fileCount<1)
					return null;
				else
					return fileTicker.ToString() + " of " + fileCount.ToString();
			}
			catch
			{
				return null;
			}
		}
	} // class
} // namespace
