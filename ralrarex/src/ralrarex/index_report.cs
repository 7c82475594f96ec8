/*
 * Turns a table that maps each content hash to a list of file paths into a text report of
 * duplicate groups. GetRepeated keeps the groups with more than one path and sorts them by the
 * first path's folder and then its file name. GetRepeatedReport prints each group, then two
 * deletion lists that leave out the first or the last copy of each group.
 */
using System;
using System.Text;
using System.Collections;

namespace ralrarex
{
	internal sealed class IndexReport
	{
		// constructor
		internal IndexReport()
		{
		}

		// repeated entries
		internal static ArrayList GetRepeated( Hashtable h )
		{
			// Returns null rather than an empty list for a missing or empty table, so the report
			// can tell "No index!" apart from "All files are different!".
			if (h==null || h.Count==0)
				return null;

			// calculate all repeated hash entries
			ArrayList repeated=new ArrayList();
			foreach (String hashKey in h.Keys)
			{
				ArrayList files=(ArrayList)h[hashKey];
				if (files!=null && files.Count>1)
				{
					IndexEntry ie=new IndexEntry();
					ie.key=hashKey;
					ie.files=files;
					repeated.Add(ie);
				}
			}
			repeated.Sort(new IndexEntry());
			return repeated;
		}

		internal string GetRepeatedReport( Hashtable h )
		{
			ArrayList repeated=GetRepeated(h);
			if (repeated==null)
				return "No index!\r\n";
			if (repeated.Count==0)
				return "All files are different! ("+h.Count+")\r\n";

			// report repeated entries
			int rcount=0;
			StringBuilder sb=new StringBuilder();
			StringBuilder subfirst=new StringBuilder();
			StringBuilder sublast=new StringBuilder();
			for (int k=0; k<repeated.Count; k++)
			{
				IndexEntry ie=(IndexEntry)repeated[k];
				ArrayList files=ie.files;
				sb.Append("?=["+files.Count+"] [Hash: "+ie.key+"]"+Environment.NewLine);
				for (int r=0; r<files.Count; r++)
				{
					String filename=(String)files[r];
					sb.Append("  "+filename);
					sb.Append(Environment.NewLine);
					// For a group A, B, C, list 1 gets B and C, list 2 gets A and B, and rcount
					// grows by 2; NO_FILE entries stay out of both lists but are still counted.
					if (r!=0) // not first
					{
						if (!filename.Equals(FileCompare.NO_FILE))
							subfirst.Append(filename).Append(Environment.NewLine);
						rcount++; // NOT THE FIRST
					}
					if (r!=files.Count-1) // not last
					{
						if (!filename.Equals(FileCompare.NO_FILE))
							sublast.Append(filename).Append(Environment.NewLine);
					}
				}
				sb.Append("\r\n");
			}
			if (subfirst.Length>0)
			{
				sb.Append(Environment.NewLine).Append(Environment.NewLine);
				sb.Append("--- REPEATED FILES LIST [1] (without the FIRST file; these files can be deleted) ---");
				sb.Append(Environment.NewLine).Append(Environment.NewLine);
				sb.Append(subfirst);
			}
			if (sublast.Length>0)
			{
				sb.Append(Environment.NewLine).Append(Environment.NewLine);
				sb.Append("--- REPEATED FILES LIST [2] (without the LAST file; these files can be deleted) ---");
				sb.Append(Environment.NewLine).Append(Environment.NewLine);
				sb.Append(sublast);
			}

			// report total repeated (not first)
			sb.Append(Environment.NewLine+"["+rcount+" repeated]"+Environment.NewLine);
			return sb.ToString();
		}
	}
	
	public sealed class IndexEntry : IComparer
	{
		internal string key=null;
		internal ArrayList files=null;
	
		public int Compare( object x, object y )
		{
			IndexEntry iex=(IndexEntry)x;
			IndexEntry iey=(IndexEntry)y;
			// Groups are ordered by their first path only, which always exists because GetRepeated
			// keeps only groups with at least two entries.
			String[] xa=GetDirFile((String)iex.files[0]);
			String[] ya=GetDirFile((String)iey.files[0]);
			int xy=xa[0].CompareTo(ya[0]);
			if (xy==0)
				xy=xa[1].CompareTo(ya[1]);
			return xy;
		}
	
		private static String[] GetDirFile( String s )
		{
			String[] x=new String[2];
			int i=s.LastIndexOf("\\");
			if (i<0)
			{
				x[0]=s;
				x[1]=String.Empty;
			}
			else
			{
				x[0]=s.Substring(0,i);
				// The file part keeps its leading backslash, so "C:\a\b.jpg" splits into "C:\a"
				// and "\b.jpg"; a path with no backslash is all folder, with an empty file part.
				x[1]=s.Substring(i,s.Length-i);
			}
			return x;
		}
	}
}
