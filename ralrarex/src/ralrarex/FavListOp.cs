/*
 * Manages the favourites ListView held in the shared static listView field, which must be assigned
 * before any method runs, because SelectAll, Clear and Sort use it without checking for null. Each
 * item is either tagged with a BELTERENEntry or untagged, in which case its text is a path looked
 * up in the main form's tree. The lookup and collection methods turn both kinds of item into
 * archive entries. Most methods return null or false on an empty list or a missing selection, and
 * some also do so when they catch an exception.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Management;
using System.Resources;
using belteren;

namespace ralrarex
{
	internal sealed class FavListOp
	{
		private FavListOp()
		{
		}
		/// <summary>
		/// Returns the Tag of the first selected item, which is null for an untagged path item; it
		/// also returns null on an empty list, no selection, or any exception, such as a Tag of
		/// another type.
		/// </summary>
		internal static BELTERENEntry GetSelectedEntry()
		{
			try
			{
				if(null == listView.Items || listView.Items.Count <= 0)
					return null;
				ListView.SelectedIndexCollection selIdxCol = listView.SelectedIndices;
				if(null == selIdxCol || selIdxCol.Count <= 0)
					return null;
				return (BELTERENEntry)listView.Items[selIdxCol[0]].Tag;
			}
			catch
			{
			}
			return null;
		}
		internal static string GetSelectedPath()
		{
			try
			{
				if(null == listView.Items || listView.Items.Count <= 0)
					return null;
				ListView.SelectedIndexCollection selIdxCol = listView.SelectedIndices;
				if(null == selIdxCol || selIdxCol.Count <= 0)
					return null;
				return listView.Items[selIdxCol[0]].Text;
			}
			catch
			{
			}
			return null;
		}
		internal static void SelectAll()
		{
			for(int i = 0; i < listView.Items.Count; i++)
				listView.Items[i].Selected = true;
		}
		internal static void Clear()
		{
			listView.Items.Clear();
		}
		/// <summary>
		/// SelectedItems shrinks as each item is removed, so taking element 0 repeatedly ends once
		/// nothing is selected, without enumerating a collection while it changes.
		/// </summary>
		internal static void RemoveSelected()
		{
			try
			{
				if(null == listView.Items || listView.Items.Count <= 0)
					return;
				ListView.SelectedListViewItemCollection selectedItems = listView.SelectedItems;
				while(null != selectedItems && selectedItems.Count > 0)
					listView.Items.Remove(selectedItems[0]);
			}
			catch
			{
			}
		}
		/// <summary>
		/// Returns null rather than an empty list when the list is empty, or when selected is true
		/// and nothing is selected. Otherwise it returns a list that may be empty and that keeps
		/// duplicates coming from several items.
		/// </summary>
		internal static ArrayList GetEntries(bool selected)
		{
			ArrayList entries = new ArrayList();
			if(null == listView.Items || listView.Items.Count <= 0)
				return null;
			if(selected)
			{
				ListView.SelectedIndexCollection selIdxCol = listView.SelectedIndices;
				if(null == selIdxCol || selIdxCol.Count <= 0)
					return null;
				for(int i = 0; i < selIdxCol.Count; i++)
				{
					ArrayList _entries = GetEntries(listView.Items[selIdxCol[i]]);
					if(null != _entries && _entries.Count > 0)
						entries.AddRange(_entries);
				}//for
			}
			else
			{
				for(int i = 0; i < listView.Items.Count; i++)
				{
					ArrayList _entries = GetEntries(listView.Items[i]);
					if(null != _entries && _entries.Count > 0)
						entries.AddRange(_entries);
				}//for
			}
			return entries;
		}
		/// <summary>
		/// A tagged item gives its own entry. An untagged item gives the entries that
		/// TreeOp.GetSelectedEntries collects under the tree node whose path matches the item text,
		/// or nothing if no node is found.
		/// </summary>
		private static ArrayList GetEntries(ListViewItem item)
		{
			if(null == item)
				return null;
			ArrayList entries = new ArrayList();
			if(null != item.Tag)
				entries.Add((BELTERENEntry)item.Tag);
			else
			{
				TreeNode node = TreeOp.FindPath(Utils.mainForm.treeView, item.Text, false);				
				if(null != node)
				{
					ArrayList _entries = TreeOp.GetSelectedEntries(node);
					if(null != _entries && _entries.Count > 0)
						entries.AddRange(_entries);
				}				
			}
			return entries;
		}
		/// <summary>
		/// When e is non-null, the path is ignored and the result tells whether any tagged entry
		/// IsEqualTo e. Every match is also selected and scrolled into view, and other selections
		/// are left in place. When e is null, it checks for an item whose text equals path,
		/// case-sensitively.
		/// </summary>
		internal static bool HasEntryOrPath(BELTERENEntry e, string path)
		{
			if(null == listView.Items || listView.Items.Count <= 0)
				return false;
			bool hasPath = false;
			bool hasEntry = false;
			for(int i = 0; i < listView.Items.Count; i++)
			{
				if(listView.Items[i].Text.Equals(path))
					hasPath = true;
				if(null != e)
				{
					BELTERENEntry entry = (BELTERENEntry)listView.Items[i].Tag;
					if(null != entry && entry.IsEqualTo(e))
					{
						hasEntry = true;
						listView.Items[i].Selected = true;
						listView.Items[i].EnsureVisible();
					}
				}
			}
			if(null != e)
				return hasEntry;
			return hasPath;
		}
		internal static ListView listView = null;
		/// <summary>
		/// True sorts items ascending by their text; false sets no sort order.
		/// </summary>
		internal static void Sort(bool ok)
		{
			if(ok)
				listView.Sorting = SortOrder.Ascending;
			else
				listView.Sorting = SortOrder.None;
		}
	}
}
