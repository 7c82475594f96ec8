/*
 * Sorts a set of file names into families. NumericSort first breaks each name into parts. The
 * parts are padded so that text sits at even indexes and numbers at odd ones. The list is then cut
 * wherever the part count or a text part changes, and also wherever a number part changes when
 * SortNumericGroups is set. The runs become groups, matching groups are merged even when they are
 * not next to each other, and each file's parts are joined back into one string. StringCompare
 * reads the case flag, which each GetGroups call stores first.
 */
using System;
using System.Text;
using System.Collections;

namespace ralrarex{

	internal sealed class BucketSort{

		private bool caseSensitive = false;
		private bool orderNumericGroups = false;
		private bool sameDir = true;

		internal bool SortNumericGroups{
			set{orderNumericGroups = value;}
		}

		internal bool SameDir{
 			set{sameDir = value;}
		}

		/// <summary>
		/// Returns a list of groups, each a list of rebuilt file-name strings. Returns null when
		/// the input is null or empty, or when it yields no parts.
		/// </summary>
		internal ArrayList GetGroups(string[] files, bool caseSensitive){

			this.caseSensitive = caseSensitive;

			ArrayList groups = _GetGroups(files);
			return FlatParts(groups);
		}

		/// <summary>
		/// Replaces each file's part list in place with its parts joined together, so ["", "01",
		/// ".jpg"] becomes "01.jpg". A null or empty part list becomes an empty string.
		/// </summary>
		private ArrayList FlatParts(ArrayList groups){

			if(groups == null){
				return null;
			}

			for(int i=0;i<groups.Count;i++){

				ArrayList groupParts = (ArrayList)groups[i];
				if(groupParts == null || groupParts.Count == 0){
					continue;
				}

				for(int j=0;j<groupParts.Count;j++){

					ArrayList group = (ArrayList)groupParts[j];
					if(group == null || group.Count==0){
						groupParts[j] = string.Empty;
					} else {
						StringBuilder sb = new StringBuilder();
						for(int o=0;o<group.Count;o++){
							sb.Append((string)group[o]);
						}
						groupParts[j] = sb.ToString();
					}
				}
				groups[i] = groupParts;
			}

			return groups;
		}
	
		private ArrayList _GetGroups(string[] files){

			if(files == null){
				return null;
			}

			if(files.Length==0){
				return null;
			}

			NumericSort ns = new NumericSort(files.Length);
			ns.Add(files);
			ArrayList parts = ns.GetSortedParts(sameDir);
			ns.Clear();

			if(parts == null || parts.Count==0){
				return null;
			}

			// add an empty string before parts that
			// begin with numbers
			parts = AddEmptyStart(parts);

			// maxParts ends as the longest part list seen, and it bounds the index loops in
			// SplitAlpha and SplitNums.
			int maxParts = 0;
			parts = SplitPartsNumber(parts, ref maxParts);

			parts = SplitAlpha(parts, maxParts);

			if(this.orderNumericGroups){
				parts = SplitNums(parts, maxParts);
			}

			return MergeGroups(MakeGroups(parts));
		}


		/// <summary>
		/// Keeps text at even indexes: ["12", "b"] becomes ["", "12", "b"], so it lines up by index
		/// with ["a", "12", "b"].
		/// </summary>
		private ArrayList AddEmptyStart(ArrayList items){

			for(int i=0;i<items.Count;i++){

				ArrayList parts = (ArrayList)items[i];
				if(parts != null){
					string p0 = (string)parts[0];
					if(p0.Length > 0 && Char.IsNumber(p0[0])){
						parts.Insert(0,string.Empty);
						items[i] = parts;
					}
				}
			}
			return items;
		}

		/// <summary>
		/// Adds a null break between neighbours whose part counts differ. Each item is compared
		/// only with the one before it, so counts 3, 5, 3 give three runs.
		/// </summary>
		private ArrayList SplitPartsNumber(ArrayList items, ref int maxParts){

			int parts = 0;
			ArrayList p = new ArrayList(items.Count+16);

			for(int i=0;i<items.Count;i++){

				ArrayList aParts = (ArrayList)items[i];
				if(aParts == null){
					p.Add(null);
					continue;
				}
				if(i==0){
					parts = aParts.Count;
				} else if(aParts.Count != parts){
					parts = aParts.Count;
					p.Add(null);  // new group
				}
				p.Add(aParts);
				if(aParts.Count > maxParts){
					maxParts = aParts.Count;
				}
			}

			return p;
		}

		/// <summary>
		/// For each even index, adds a null break where the text differs from the last text seen at
		/// that index, and never adds a leading or doubled null. Items too short for the index pass
		/// through without a break.
		/// </summary>
		private ArrayList SplitAlpha(ArrayList items, int maxParts){

			for(int i=0;i<maxParts;i=i+2){

				string cur = String.Empty;
				ArrayList np = new ArrayList(items.Count+16);

				for(int j=0;j<items.Count;j++){

					ArrayList aParts = (ArrayList)items[j];
					if(aParts == null){
						np.Add(null);
						continue;
					}

					if(i >= aParts.Count ){
						np.Add(aParts);
						continue;
					}

					string s = (string)aParts[i];

					if(j==0){
						cur = s;
					} else if(!StringCompare(s, cur)){
						cur = s;
						if(np.Count > 0 && np[np.Count-1]!=null){
							np.Add(null);
						}
					}
					np.Add(aParts);
				}
				items = np;
			}
			return items;
		}

		private ArrayList SplitNums(ArrayList items, int maxParts){

			// The loop stops before index maxParts-1, so with maxParts of 4 only index 1 can split
			// and index 3 never does.
			for(int i=1;i<maxParts-1;i=i+2){

				string cur = String.Empty;
				ArrayList np = new ArrayList(items.Count+16);

				for(int j=0;j<items.Count;j++){

					ArrayList aParts = (ArrayList)items[j];
					if(aParts == null){
						np.Add(null);
						continue;
					}

					if(i >= aParts.Count ){
						np.Add(aParts);
						continue;
					}

					string s = (string)aParts[i];

					if(j==0){
						cur = s;
					} else if(!StringCompare(s, cur)){
						cur = s;
						if(np.Count > 0 && np[np.Count-1]!=null){
							np.Add(null);
						}
					}
					np.Add(aParts);
				}
				items = np;
			}
			return items;
		}

		/// <summary>
		/// Each null closes the current group, which is added even when empty. The final group is
		/// added only if it holds items.
		/// </summary>
		private ArrayList MakeGroups(ArrayList items){

			ArrayList groups = new ArrayList();
			ArrayList group = new ArrayList();

			for(int i=0;i<items.Count;i++){

				ArrayList item = (ArrayList)items[i];
				if(item == null){
					groups.Add(group);
					group = new ArrayList();
					continue;
				}
				group.Add(item);
			}

			if(group.Count > 0){
				groups.Add(group);
			}
			return groups;
		}

		/// <summary>
		/// Each group takes in every later group that matches it and is extended in place, while
		/// the unmatched groups keep their order. For example, A, B, A' with A matching A' become
		/// A+A', B.
		/// </summary>
		private ArrayList MergeGroups(ArrayList groups){

			if(groups.Count<2){
				return groups;
			}

			for(int i=0;i<groups.Count-1;i++){
				ArrayList current = (ArrayList)groups[i];
				ArrayList newGroups = new ArrayList(groups.Count);
				for(int j=0;j<i;j++){
					newGroups.Add(groups[j]);
				}
				for(int j=i+1;j<groups.Count;j++){
					ArrayList comp = (ArrayList)groups[j];
					if(SameGroup(comp, current)){
						current.AddRange(comp);
					} else {
						newGroups.Add(comp);
					}
				}
				newGroups.Insert(i, current);
				groups = newGroups;
			}
			return groups;
		}

		/// <summary>
		/// Only the first item of each group is compared. The part counts must be equal, and the
		/// text must match at every even index. With numeric ordering the odd indexes are compared
		/// too, except the last number: index 3 of 4 parts, or index 1 of 3.
		/// </summary>
		private bool SameGroup(ArrayList g, ArrayList cg){

			if(g==null || cg == null){
				return false;
			}

			if(g.Count==0 || cg.Count==0){
				if(g.Count == 0 && cg.Count==0){
					return true;
				}
				return false;
			}

			ArrayList g0 = (ArrayList)g[0];
			ArrayList cg0 = (ArrayList)cg[0];

			// groups with different element sizes are different
			if(g0.Count!=cg0.Count){
				return false;
			}

			int incr = orderNumericGroups ? 1 : 2;

			for(int i=0;i<g0.Count;i+=incr){

				if(this.orderNumericGroups && i % 2 ==1){
					if(i+1>=g0.Count-1){
						continue;
					}
				}

				if(!StringCompare((string)g0[i],(string)cg0[i])) {
					return false;
				}
			}

			return true;
		}


		/// <summary>
		/// Unless caseSensitive is set, both strings are lowered first, so "A" equals "a".
		/// </summary>
		private bool StringCompare(string s1, string s2){

			if(caseSensitive){
				return s1.Equals(s2);
			}
			return s1.ToLower().Equals(s2.ToLower());
		}
	}
}
