/*
 * Sorts strings by padding their embedded numbers to equal width. Each string is split into
 * alternating text and digit runs, and for every digit-run position the longest run seen across
 * all strings is kept. Before sorting, shorter runs are left-padded with '/' to that width, and
 * the padding is stripped afterwards. GetSortedParts returns the sorted strings as their split
 * parts.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;
using System.Text;
using System.Windows.Forms;
using belteren;
using a2;

namespace ralrarex
{
	/// <summary>
	/// Used to sort Strings with numerical values in them alphanumerically.
	/// The sorted strings are returned as Parts sequence.
    /// This sorting uses standard String comparision for comparing strings.
	/// </summary>
	internal sealed class NumericSort
	{
		private ArrayList itemList;
		private ArrayList axisWidth;
		private static readonly string error = "Decorator char cannot be part of strings!";
		internal NumericSort() : this(100){}
		private char DECORATOR = '/';
		private Regex r = new Regex(@"(\d{1,})");

		internal NumericSort(int maxItems)
		{
			// maxItems only sets the starting capacity; zero or a negative value uses 100.
			itemList = new ArrayList((maxItems > 0 ? maxItems : 100));
			axisWidth = new ArrayList(50);
		}

		/// <summary>
		/// Convenient method.
		/// </summary>
		/// <param name="s">A String</param>
		internal void Add(string s)
		{
			if(s == null)
				return;
            // Forward slashes become backslashes, so stored and returned strings never contain the
            // '/' used as padding, and undecorate removes only padding.
            s = s.Replace('/', '\\');
			if(s.IndexOf(DECORATOR) != -1)
				throw new Exception(error + " ("+s+")");
			appendSplit(numericSplit(s));
		}

		/// <summary>
		/// Convenient method.
		/// </summary>
		/// <param name="f">An array of strings</param>
		internal void Add(string[] f)
		{
			if(f == null)
				return;
			for(int i=0;i<f.Length;i++)
				Add(f[i]);
		}

		internal string[] GetSorted()
		{
			string[] list = this.decorate();
			Array.Sort(list);
			// The array is undecorated in place and returned.
			return undecorate(list);
		}

		/// <summary>
		/// Clears the stored strings and releases the internal lists
		/// </summary>
		internal void Clear()
		{
			if(itemList != null)
				itemList.Clear();
			if(axisWidth != null)
				axisWidth.Clear();
			itemList = null;
			axisWidth = null;
		}

		internal ArrayList GetSortedParts()
		{
			return GetSortedParts(true);
		}
		/// <summary>
		/// Re-adds each sorted string into fresh lists to collect its parts, using only the file
		/// name when sameDir is true; names ending in a backslash are dropped. The original lists
		/// are then restored, so the stored set is unchanged.
		/// </summary>
		internal ArrayList GetSortedParts(bool sameDir)
		{
			string[] files = this.GetSorted();
			ArrayList oldItemList = this.itemList;
            ArrayList oldAxisWidth = this.axisWidth;

			this.itemList = new ArrayList(files.Length);
            this.axisWidth = new ArrayList(50);

			for(int i=0;i<files.Length;i++)
			{
                string f = files[i];
                if(sameDir)
                    f = GetFileName(files[i]);
                if(f == null)
                    continue;
                Add(f);
			}
            
			ArrayList ret = this.itemList;
			
            itemList = oldItemList;
            axisWidth = oldAxisWidth;

			return ret;
		}

        /// <summary>
        /// Returns the text after the last backslash: "dir\a1.txt" gives "a1.txt", "dir\" gives
        /// null, and a name without a backslash is returned whole.
        /// </summary>
        private string GetFileName(string s)
        {
            if(s == null)
                return null;
            int indx = s.LastIndexOf('\\');
            if(indx < 0)
                return s;
            if(indx == s.Length - 1) // last char=path sep
                return null;
            return s.Substring(indx + 1, s.Length - indx-1);
        }

		/// <summary>
		/// Separates the alphanumerics from the numerics.
		/// </summary>
		/// <param name="s">Input String</param>
		/// <returns>An ArrayList of Strings</returns>
		private ArrayList numericSplit(string s)
		{
			// The result always has an odd count, with text and digit runs alternating and
			// starting and ending with text that may be empty: "img12b3" gives "img", "12", "b",
			// "3", "".
			ArrayList list = new ArrayList();
			if(s == null) 
                return list;
			int pos = 0;
			MatchCollection mc = r.Matches(s);
			Group g;
			foreach(Match m in mc)
			{
				g = m.Groups[1];
				list.Add(s.Substring(pos,g.Index-pos));
				list.Add(s.Substring(g.Index, g.Length));
				pos = g.Index + g.Length;
			}
			list.Add(s.Substring(pos, s.Length - pos));

			return list;
		}

		private void appendSplit(ArrayList parts)
		{
			if(parts == null)
				return;
			itemList.Add(parts);
			populateAxis(parts);
		}

		/// <summary>
		/// Visits only the odd indexes, the digit runs, because i also advances inside the body; j
		/// counts the runs. For "img12b3" the widths become at least 2 and 1.
		/// </summary>
		private void populateAxis(ArrayList parts)
		{
			if(parts == null)
				return;
			for(int i=1, j=0; i<parts.Count; i++,j++)
			{
				if(axisWidth.Count == j)
					axisWidth.Add(0);
				axisWidth[j] = Math.Max((int)axisWidth[j], ((string)parts[i]).Length);
				i++;
			}
		}

		/// <summary>
		/// Decorates the list of numeric strings. Uses the pattern
		/// given by the axis width so that values with numerals
		/// will sort OK.
		/// </summary>
		/// <returns>Decorated list</returns>
		private string[] decorate()
		{
			string[] ret = new string[itemList.Count];
			int inx = 0;
			foreach(ArrayList parts in itemList)
			{
				ret[inx++] = decorate(parts);
			}
			return ret;
		}

		/// <summary>
		/// Pads each digit run on the left with '/' up to the width for its position; with widths 3
		/// and 1, "img12b3" becomes "img/12b3".
		/// </summary>
		private string decorate(ArrayList parts)
		{
			StringBuilder sb = new StringBuilder(300);
			for(int i=0; i<parts.Count; i++)
			{
				if(i%2==1)
				{
					int slack =(int)axisWidth[(i-1)/2]-((string)parts[i]).Length;
					if(slack > 0)
						sb.Append(DECORATOR, slack);
				}	
				sb.Append((string)parts[i]);
			}
			return sb.ToString();
		}

		private string[] undecorate(string[] list)
		{
			string dec = new string(DECORATOR, 1);
			for(int i=0;i<list.Length;i++)
				list[i] = undecorate(dec, list[i]);
			return list;
		}
		/// <summary>
		/// Removes every '/', which after Add can only be padding.
		/// </summary>
		private string undecorate(string dec, string s)
		{
			if(s==null) return null;
			StringBuilder _sb = new StringBuilder(s);
			_sb.Replace(dec, string.Empty);
			return _sb.ToString();			
		}
	}
}
