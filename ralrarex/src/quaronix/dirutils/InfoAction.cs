/*
 * Collects statistics about a folder tree through the DAction callbacks. OnFiles and OnSubDirs add
 * up counts and remember the busiest folders, and OnNoFileDir counts empty folders. ProcessFile
 * updates the per-file totals, extremes, suffix counts and size classes, plus time buckets when
 * reportTime is set. All results live in instance fields, so one instance serves one run and its
 * report reflects every callback made so far. When reportTime is set, ValidateData must run first
 * to turn the resolution name in res into a date format. GetReport then formats the collected
 * values as text, and OpenFileWiper can pass the empty files and folders to a delete-mode form.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using ralrarex;

namespace quaronix.dirutils
{
	/// <summary>
	/// Used to gather info about dirs and files
	/// </summary>
	internal sealed class InfoAction : DAction
	{
		internal bool reportTime;
		/// <summary>
		/// Holds a resolution name (Minute, Hour, Day, Month or Year) until SetRes replaces it with
		/// the matching date format string.
		/// </summary>
		internal string res;				// resolution for creation time
		internal bool listEmptyDirs;		//  OpenFileWiper: include empty dirs in the " empty file and folder finder"
		internal bool openFileWiper;		//  OpenFileWiper: whether to open the empty file and folder finder
		
		private long totalSize;				// size of all files
		private long fileCount;				// count of all files
		private long dirCount;				// count of all directories
		private Hashtable times;			// creation time hashtable for sorted report
		private Hashtable mTimes;			// modified time hashtable for sorted report
		private DateTime mOldest;			// oldest modified time
		private DateTime mNewest;			// newest modified time

		private int badDateFiles;			// files with creation or write date after last access
		private long bSize;					// biggest file size
		/// <summary>
		/// Starts at long.MaxValue so that the first non-empty file always becomes the smallest;
		/// empty files never update it.
		/// </summary>
		private long sSize=long.MaxValue;	// smallest file size
		private string bName;				// biggest file name
		private string sName;				// smallest file name
		
		private int maxName;				// longest file name
		private string maxNamePath;			// longest file name path
		private int maxPath;				// longest file path
		private string maxPathPath;			// longest file path
		
		/// <summary>
		/// Both creation extremes start at the opposite end of the DateTime range, so the first
		/// file processed sets both of them.
		/// </summary>
		private DateTime oldest=DateTime.MaxValue;	// creation time old
		private DateTime newest=DateTime.MinValue;	// creation time new
		private string oldestName;			// oldest file name with path
		private string newestName;			// newest file name with path
		
		private int emptyDirs;				// number of empty dirs
		private ArrayList emptyDirsNames;	// list of empty dirs for opening in empty file and folder finder
		
		private Hashtable map;				// suffix hashtable
		private Hashtable lmap;				// long suffix hashtable
		/// <summary>
		/// Index 0 counts empty files, indexes 1 to 7 split non-empty files up to 5 MB by KB
		/// ranges, index 8 totals those same files, and indexes 9 to 11 count files above 5, 25 and
		/// 50 MB.
		/// </summary>
		private int[] sclass;				// file size classes array
		private int mostFilesDir;			// dir with most files
		private string mostFilesDirPath;	// dir with most files
		private int mostSubDir;				// dir with most subdirs
		private string mostSubDirPath;		// dir with most subdirs
		private int filesSmallerThan5Kb;	// number of files in the class "small"
		private int encFiles;				// number of encrypted files
		private int zeroFiles;				// number of 0 size files
		private ArrayList zeroFilesPath;	// 0 size file paths for opening in file wiper
		private static readonly string NEXT = "   ";	// identation for sorted report
		private static readonly int padd = 7;			// number padding for reports

		public InfoAction()
		{
			times = new Hashtable();
			mTimes = new Hashtable();
			map = new Hashtable();
			lmap = new Hashtable();
			sclass = new int[12];
			zeroFilesPath = new ArrayList();
			emptyDirsNames = new ArrayList();
			mOldest = DateTime.MaxValue;
		}

		public override void ValidateData()
		{
			if (reportTime) SetRes();
		}

		/// <summary>
		/// Replaces the resolution name in res with a date format, so ProcessFile can bucket times
		/// by formatting them. With Hour, files created at 14:05 and 14:35 on the same day share
		/// one key and are counted together.
		/// </summary>
		private void SetRes()
		{
			if (res == null) throw new Exception("set time resolution");
			string f = null;
			switch(res)
			{
				case "Minute":
					f="yyyy-MM-dd HH:mm";
					break;

				case "Hour":
					f="yyyy-MM-dd HH";
					break;

				case "Day":
					f="yyyy-MM-dd";
					break;

				case "Month":
					f="yyyy-MM";
					break;

				case "Year":
					f="yyyy";
					break;
			}
			res = f;
		}

		/// <summary>
		/// Adds this directory's file count to the total. The strict comparison keeps the first
		/// directory met when several share the highest count, which the report labels as first.
		/// </summary>
		public override void OnFiles(DirectoryInfo dir, FileInfo[] files)
		{
			if (files == null || files.Length == 0) return;
			fileCount+=files.Length;
			if (files.Length > mostFilesDir)
			{
				mostFilesDir = files.Length;
				mostFilesDirPath = dir.FullName;
			}
		}

		/// <summary>
		/// Counts subdirectories as they are listed, so the start directory itself is not included
		/// in dirCount; ties again keep the first directory.
		/// </summary>
		public override void OnSubDirs(DirectoryInfo d, DirectoryInfo[] f)
		{
			if (f == null || f.Length == 0) return;
			dirCount+=f.Length;
			if (f.Length > mostSubDir)
			{
				mostSubDir = f.Length;
				mostSubDirPath = d.FullName;
			}
		}

		public override void OnNoFileDir(DirectoryInfo dir)
		{
			emptyDirs++;
			if (listEmptyDirs) emptyDirsNames.Add(dir.FullName);
		}

		/// <summary>
		/// Reports the running byte total, so it gives a current value at any point in the run.
		/// </summary>
		public override string GetStatus()
		{
			return "[Size: "+SizeMb(totalSize)+"]";
		}

		public override string GetReport(string dir)
		{
			return Report(dir);
		}

		/// <summary>
		/// Returns false only for a null file; every other file is counted.
		/// </summary>
		public override bool ProcessFile(DirectoryInfo dir, FileInfo file)
		{
			// process by action
			if (file == null) return false;
			ProcessFile(file);
			return true;
		}

		private void ProcessFile(FileInfo f)
		{
			totalSize+=f.Length;
			// The OR-compare tests whether the Encrypted bit is set, because OR-ing a flag that is
			// already present leaves the value unchanged.
			if ((f.Attributes|FileAttributes.Encrypted) == f.Attributes) encFiles++;
			// Uses strict less-than 5120, so empty files count here and a file of exactly 5120
			// bytes does not. Size class 1 differs: it takes non-empty files up to and including
			// 5120 bytes.
			if (f.Length < 5120) filesSmallerThan5Kb++;
			if (f.Length > bSize)
			{
				bSize = f.Length;
				bName = f.FullName;
			}
			if (f.Length != 0 && f.Length < sSize)
			{
				sSize = f.Length;
				sName = f.FullName;
			}
			if (f.Name.Length > maxName)
			{
				maxName = f.Name.Length;
				maxNamePath = f.FullName;
			}
			if (f.FullName.Length > maxPath)
			{
				maxPath = f.FullName.Length;
				maxPathPath = f.FullName;
			}
			if (f.CreationTime < oldest)
			{
				oldest = f.CreationTime;
				oldestName = f.FullName;
			}
			if (f.CreationTime > newest)
			{
				newest = f.CreationTime;
				newestName = f.FullName;
			}
			if (f.LastWriteTime < mOldest)
			{
				mOldest = f.LastWriteTime;
			}
			if (f.LastWriteTime > mNewest)
			{
				mNewest = f.LastWriteTime;
			}
			// Counts files per formatted time key; with Month resolution, every file created in
			// the same month adds to one entry.
			if (reportTime)
			{
				string rt = f.CreationTime.ToString(res);
				if (times[rt] == null) times[rt] = 0;
				int i = (int)times[rt];
				i++;
				times[rt] = i;

				rt = f.LastWriteTime.ToString(res);
				if (mTimes[rt] == null) mTimes[rt] = 0;
				i = (int)mTimes[rt];
				i++;
				mTimes[rt] = i;
			}
			// A file counts as bad-dated when its creation time or last write time is later than
			// its last access time.
			if (f.CreationTime.Ticks > f.LastAccessTime.Ticks ||
				f.LastWriteTime.Ticks > f.LastAccessTime.Ticks) badDateFiles++;

			// Counts the suffix twice: once in the extension table and once in the long-suffix
			// table. FileInfo.Extension includes the dot and is empty for names without one.
			ProcessSuffix(f.Extension, false);
			ProcessSuffix(DirUtils.GetFileSuffix(f.Name), true);

			// size classes
			if (f.Length == 0)
			{
				// Empty files go only to class 0 and are also remembered for the wiper.
				sclass[0] = sclass[0]+1;
				zeroFiles++;
				zeroFilesPath.Add(f.FullName);
			}
			else if (f.Length > 52428800)
			{
				// The tests run from the largest bound (52428800 bytes, 50 MB) downwards, so each
				// non-empty file lands in exactly one of classes 9 to 11 or in the class 8 group.
				sclass[11] = sclass[11]+1;
			}
			else if (f.Length > 26214400)
			{
				sclass[10] = sclass[10]+1;
			}
			else if (f.Length > 5242880)
			{
				sclass[9] = sclass[9]+1;
			}
			else if (f.Length > 512000)
			{
				// Class 8 keeps the running total of non-empty files up to 5 MB, and one of
				// classes 1 to 7 takes the KB range. A 300000-byte file fails the 512000 test,
				// passes 204800, and is counted in classes 8 and 6.
				sclass[8] = sclass[8]+1;
				sclass[7] = sclass[7]+1;
			}
			else if (f.Length > 204800)
			{
				sclass[8] = sclass[8]+1;
				sclass[6] = sclass[6]+1;
			}
			else if (f.Length > 102400)
			{
				sclass[8] = sclass[8]+1;
				sclass[5] = sclass[5]+1;
			}
			else if (f.Length > 51200)
			{
				sclass[8] = sclass[8]+1;
				sclass[4] = sclass[4]+1;
			}
			else if (f.Length > 10240)
			{
				sclass[8] = sclass[8]+1;
				sclass[3] = sclass[3]+1;
			}
			else if (f.Length > 5120)
			{
				sclass[8] = sclass[8]+1;
				sclass[2] = sclass[2]+1;
			}
			else
			{
				sclass[8] = sclass[8]+1;
				sclass[1] = sclass[1]+1;
			}
		}

		/// <summary>
		/// Counts one occurrence of a suffix in the chosen table, starting a new key at 1. The
		/// empty suffix is a valid key and is printed as a question mark.
		/// </summary>
		private void ProcessSuffix(string suf, bool longs)
		{
			Hashtable h = longs ? lmap : map; 
			if (h[suf] == null) 
				h[suf] = 1;
			else
			{
				int v = (int)h[suf];
				v++;
				h[suf] = v;
			}
		}

		/// <summary>
		/// Builds a space-separated list of the set attribute flags in a fixed order, for example
		/// "Directory Hidden " for a hidden folder. The result ends with a space and is empty when
		/// none of the listed flags are set.
		/// </summary>
		internal static string GetAttributes(FileSystemInfo d)
		{
			string s = string.Empty;
			if ((d.Attributes|FileAttributes.Directory) == d.Attributes) s+="Directory ";
			if ((d.Attributes|FileAttributes.Encrypted) == d.Attributes) s+="Encrypted ";
			if ((d.Attributes|FileAttributes.Compressed) == d.Attributes) s+="Compressed ";
			if ((d.Attributes|FileAttributes.Hidden) == d.Attributes) s+="Hidden ";
			if ((d.Attributes|FileAttributes.Normal) == d.Attributes) s+="Normal ";
			if ((d.Attributes|FileAttributes.System) == d.Attributes) s+="System ";
			if ((d.Attributes|FileAttributes.ReadOnly) == d.Attributes) s+="ReadOnly ";
			return s;
		}

		/// <summary>
		/// Always writes the summary block, then returns right after it when no files were seen. So
		/// the extremes, suffix, size-class and time sections appear only when fileCount is
		/// positive. Labels are padded to 35 characters so the values line up.
		/// </summary>
		private string Report(string dir)
		{
			DirectoryInfo inf = new DirectoryInfo(dir);
			StringBuilder sb = new StringBuilder();
			sb = AddR(sb, PaddR("Directory information"), inf.FullName);
			sb = AddN(sb, string.Empty);
			sb = AddR(sb, PaddR("| Size"), FileSize(totalSize));
			sb = AddR(sb, PaddR("| Created"), inf.CreationTime.ToString());
			string at = GetAttributes(inf);
			if (at.Length > 0) sb = AddR(sb, PaddR("| Attributes"), at);	// attributes
			sb = AddR(sb, PaddR("| Files"), Padd(fileCount));
			sb = AddR(sb, PaddR("| EFS files"), Padd(encFiles));
			sb = AddR(sb, PaddR("| Files smaller than 5 Kb"), Padd(filesSmallerThan5Kb));
			sb = AddR(sb, PaddR("| Sub directories"), Padd(dirCount));
			if (badDateFiles > 0) sb = AddR(sb, PaddR("| Bad date files"), Padd(badDateFiles));
			if (emptyDirs > 0) sb = AddR(sb, PaddR("| Empty directories"), Padd(emptyDirs));
			if (zeroFiles > 0) sb = AddR(sb, PaddR("| Empty files"), Padd(zeroFiles));
			if (fileCount <= 0) return sb.ToString();

			sb = AddN(sb, string.Empty);
			sb = AddR(sb, PaddR("| Biggest file (first)"), FileSize(bSize));
			sb = AddN(sb, "  "+bName);
			if (sSize != long.MaxValue)
			{
				sb = AddR(sb, PaddR("| Smallest non-empty file (first)"), FileSize(sSize));
				sb = AddN(sb, "  "+sName);
			}
			sb = AddR(sb, PaddR("| Oldest file (first)"), oldest.ToString());
			sb = AddN(sb, "  "+oldestName);
			sb = AddR(sb, PaddR("| Newest file (first)"), newest.ToString());
			sb = AddN(sb, "  "+newestName);
			sb = AddR(sb, PaddR("| Longest file path (first)"), Padd(maxPath));
			sb = AddN(sb, "  "+maxPathPath);
			sb = AddR(sb, PaddR("| Longest file name (first)"), Padd(maxName));
			sb = AddN(sb, "  "+maxNamePath);
			sb = AddR(sb, PaddR("| Dir with most files (first)"), Padd(mostFilesDir));
			sb = AddN(sb, "  "+mostFilesDirPath);
			sb = AddR(sb, PaddR("| Dir with most subdirs (first)"), Padd(mostSubDir));
			sb = AddN(sb, "  "+mostSubDirPath);
			
			// suffixes
			sb = PrintSuffixes(sb, false);

			// long suffixes
			sb = PrintSuffixes(sb, true);

			sb = PrintSizeClasses(sb);

			// creation times
			PrintTimes(ref sb, times, "Creation", oldest, newest);

			// modified times
			PrintTimes(ref sb, mTimes, "Modified", mOldest, mNewest);

			sb = AddN(sb, string.Empty);
			sb = AddN(sb, "END");
			
			return sb.ToString();
		}
		
		private void PrintTimes(ref StringBuilder sb, Hashtable t, string title, DateTime o, DateTime n)
		{
			// Writes nothing when reportTime is off or no time was counted.
			if (!reportTime || t == null || t.Count <= 0) return;
			sb = AddN(sb, string.Empty);
			sb = AddR(sb, PaddR(title + " time ("+res+")"), "["+o.ToString("yyyy-MM-dd HH:mm:ss") + ", " + n.ToString("yyyy-MM-dd HH:mm:ss")+"]");
			// SortedList orders the keys as strings. Because every format runs from year down to
			// minute with fixed-width parts, that order is also chronological.
			SortedList l = new SortedList(t);
			foreach (DictionaryEntry de in l)
			{
				int i = (int)de.Value;
				sb = AddN(sb, NEXT + de.Key + "\t" + Padd(i) + DirInfo.Percent(i, fileCount));
			}
		}
		
		private void PrintArray(ref StringBuilder sb, ArrayList a)
		{
			foreach (string s in a)
			{
				sb = AddN(sb, "  "+s);
			}
		}

		/// <summary>
		/// The header shows how many distinct suffixes were seen. Each suffix then follows in
		/// sorted order with its count and its share of all files.
		/// </summary>
		private StringBuilder PrintSuffixes(StringBuilder sb, bool longs)
		{
			Hashtable hash = longs ? lmap : map;
			string txt = longs ? "Long f" : "F";
			txt+="ile suffixes";
			if (hash.Keys.Count > 0)
			{
				sb = AddN(sb, string.Empty);
				SortedList l = new SortedList(hash);
				sb = AddR(sb, PaddR(txt), Padd(hash.Keys.Count));
				foreach (string s in l.Keys)
				{
					sb = AddN(sb, NEXT + PaddR((s.Equals(string.Empty) ? "?" : s)) + " = "
						+ Padd((int)l[s]) + DirInfo.Percent((int)l[s], fileCount));
				}
			}
			return sb;
		}
		
		/// <summary>
		/// Prints class 0 and classes 8 to 11 as the MB overview, whose counts add up to fileCount,
		/// then class 0 and classes 1 to 7 as the KB breakdown of files up to 5 MB. Ranges are
		/// written as ]low, high], open below and closed above, matching the strict greater-than
		/// tests in ProcessFile.
		/// </summary>
		private StringBuilder PrintSizeClasses(StringBuilder sb)
		{
			// size classes
			sb = AddN(sb, string.Empty);
			sb = AddR(sb, PaddR("Files in size classes (total files)"), Padd(fileCount));
			
			// totals
			sb.Append(NEXT + "# All files\r\n");
			sb = AddN(sb, NEXT + PaddR("]  *,   0] MB") +" = "
				+ Padd(sclass[0]) + DirInfo.Percent(sclass[0], fileCount));
			sb = AddN(sb, NEXT + PaddR("]  0,   5] MB") +" = "
				+ Padd(sclass[8]) + DirInfo.Percent(sclass[8], fileCount));
			sb = AddN(sb, NEXT + PaddR("]  5,  25] MB") +" = "
				+ Padd(sclass[9]) + DirInfo.Percent(sclass[9], fileCount));
			sb = AddN(sb, NEXT + PaddR("] 25,  50] MB") +" = "
				+ Padd(sclass[10]) + DirInfo.Percent(sclass[10], fileCount));
			sb = AddN(sb, NEXT + PaddR("] 50,   *] MB") +" = "
				+ Padd(sclass[11]) + DirInfo.Percent(sclass[11], fileCount));
			
			// sub-classes
			sb.Append("\r\n");
			sb.Append(NEXT + "# Small files\r\n");
			sb = AddN(sb, NEXT + PaddR("]  *,   0] KB") +" = "
				+ Padd(sclass[0]) + DirInfo.Percent(sclass[0], fileCount));
			sb = AddN(sb, NEXT + PaddR("]  0,   5] KB") +" = "
				+ Padd(sclass[1]) + DirInfo.Percent(sclass[1], fileCount));
			sb = AddN(sb, NEXT + PaddR("]  5,  10] KB") +" = "
				+ Padd(sclass[2]) + DirInfo.Percent(sclass[2], fileCount));
			sb = AddN(sb, NEXT + PaddR("] 10,  50] KB") +" = "
				+ Padd(sclass[3]) + DirInfo.Percent(sclass[3], fileCount));
			sb = AddN(sb, NEXT + PaddR("] 50, 100] KB") +" = "
				+ Padd(sclass[4]) + DirInfo.Percent(sclass[4], fileCount));
			sb = AddN(sb, NEXT + PaddR("]100, 200] KB") +" = "
				+ Padd(sclass[5]) + DirInfo.Percent(sclass[5], fileCount));
			sb = AddN(sb, NEXT + PaddR("]200, 500] KB") +" = "
				+ Padd(sclass[6]) + DirInfo.Percent(sclass[6], fileCount));
			sb = AddN(sb, NEXT + PaddR("]500,   *] KB") +" = "
				+ Padd(sclass[7]) + DirInfo.Percent(sclass[7], fileCount));
			return sb;
		}
			
		/// <summary>
		/// Does nothing unless openFileWiper is set and at least one empty file or folder was
		/// found. shouldStop is checked before each step, so a stop request leaves the form
		/// unshown. Empty files are added before empty folders.
		/// </summary>
		internal void OpenFileWiper()
		{
			// open file and folder wiper
			if (!openFileWiper) return;
			if (emptyDirs <= 0 && zeroFiles <= 0) return;
			if (shouldStop) return;
			Log("Opening empty files and folders in the file wiper ...");
			ralrarex.Create frm = new ralrarex.Create();
			frm.PrepareDeleteMode();
			if (zeroFiles > 0)
			{
				for (int i=0; i<zeroFilesPath.Count; i++)
				{
					if (shouldStop) return;
					frm.Add((string)zeroFilesPath[i]);
				}
			}
			if (emptyDirs > 0)
			{
				for (int i=0; i<emptyDirsNames.Count; i++)
				{
					if (shouldStop) return;
					frm.Add((string)emptyDirsNames[i]);
				}
			}
			if (shouldStop) return;
			frm.Show();
		}

		private StringBuilder AddR(StringBuilder sb, string n, string d)
		{
			sb.Append(n).Append(" :    ").Append(d).Append(Environment.NewLine);
			return sb;
		}

		private StringBuilder AddN(StringBuilder sb, string s)
		{
			sb.Append(s).Append(Environment.NewLine);
			return sb;
		}

		/// <summary>
		/// Shows the exact byte count next to the MB value.
		/// </summary>
		private string FileSize(long s)
		{
			return ""+s+" bytes = "+(SizeMb(s));
		}

		/// <summary>
		/// Divides by 1048576 bytes per MB and passes the result to DirInfo.Round with 4, so
		/// 1572864 bytes give 1.5 MB.
		/// </summary>
		private string SizeMb(long s)
		{
			return ""+DirInfo.Round(s/1048576.0, 4)+" MB";
		}

		private string PaddR(string s) { return DirInfo.PaddR(s, 35); }
		private string Padd(long i) {return DirInfo.Padd(i,padd).ToString();}
	}
}
