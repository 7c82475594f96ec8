/*
 * Extracts ZIP archives entry by entry into an output folder, keeping running counts that feed a
 * status line and progress bar. ProcessZipFile lists a zip's entries and hands each to Extract,
 * which asks ProcessPath for a target file and then unpacks there. ProcessPath splits the entry
 * path, creates folders, refreshes the status and picks a free file name, or null to skip.
 * Counters and the error list persist across calls, so one instance serves a whole batch.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Windows.Forms;

namespace ralrarex
{
	/// <summary>
	/// Util for extracting ZIP files.
	/// </summary>
	internal sealed class Unzipper
	{
		private TextBox	txtStatus = null;
		private ArrayList errors = null;
		private string	odir = ".";
		private string  currentODir = string.Empty;
		private bool	makeOutDirs = true;
		private int		zipTotal = 0;
		private ProgressBar	pBar = null;
		private LogMan.Logger logger = null;
		/// <summary>
		/// zcount counts zip files started and ecount entries attempted, both across every call;
		/// ecount over zipTotal drives the progress bar.
		/// </summary>
		private int		zcount = 0;
		private int		ecount = 0;
		private int		renamed = 0;

		internal ArrayList GetErrors()
		{
			return errors;
		}
		internal Unzipper(TextBox ts, LogMan.Logger logger, string odir, bool makeOutDirs, ProgressBar pBar, int zipTotal)
		{
			txtStatus = ts;
			this.logger = logger;
			this.odir = odir;
			// The trailing separator lets ProcessPath append the zip's base name directly.
			if (!this.odir.EndsWith(Path.DirectorySeparatorChar.ToString()))
				this.odir+=Path.DirectorySeparatorChar;
			this.makeOutDirs = makeOutDirs;
			this.pBar = pBar;
			this.zipTotal = zipTotal;
			this.errors = new ArrayList();
		}
		private void Log(string s)
		{
			if (logger != null)
				logger(s,false);
		}
		private void LogErr(string s)
		{
			if (logger != null)
				logger(s,true);
		}
		
		private void UpdateStatus()
		{
			txtStatus.Text = 
				"[Processed: " + zcount +
				"] [Entries: " + ecount + " of " + zipTotal +
				"] [Errors: " + (errors==null?"0":errors.Count.ToString()) +
				"] [Renamed: " + renamed +
				"] [Output: "+currentODir+"]";
			if (zipTotal==0)
			{
				pBar.Value=0;
			}
			else
			{
				// Percentage of entries attempted, e.g. 37 of 200 gives 3700/200 = 18 in integer
				// division.
				pBar.Value = (ecount*100) / zipTotal;
			}
		}

		internal void ProcessZipFile(string zipFile, bool skip)
		{
			try
			{
				zcount++;
				ArrayList entries = ZipOp.GetFileEntryList(zipFile);
				int total = entries==null?0:entries.Count;
				this.Log("-> " + total + " entries");
				this.Log(string.Empty);
				if (total==0)
					return;
				int i=0;
				for (; i<entries.Count; i++)
				{
					this.ecount++;
					
					// Each entry has its own handler, so a failing entry is recorded and the rest
					// still run; messages Utils.IsAbortMsg accepts are neither logged nor counted.
					try
					{
						this.Log("    ["+(i+1)+" of "+entries.Count+"] "+(string)entries[i]);
						this.Extract(zipFile, (string)entries[i],skip);
					}
					catch (Exception e)
					{
						if (!Utils.IsAbortMsg(e.Message))
						{
							this.errors.Add(zipFile+"/"+(string)entries[i] +" # "+e.Message);
							this.LogErr("("+errors.Count+"): "+e.Message);
						}
					}
				}
				this.Log(string.Empty);
				this.Log("    Processed "+i+" entries");
				this.Log(string.Empty);
				// the status is updated before each entry, so the last entry's counts come in here
				UpdateStatus();
			}
			catch(Exception e)
			{
				if (!Utils.IsAbortMsg(e.Message))
				{
					errors.Add(zipFile+" # "+e.Message);
					this.LogErr("("+errors.Count+"): "+e.Message);
				}
			}
		}
		private void Extract(string zipFile, string zipPath, bool skip)
		{
			string f = this.ProcessPath(zipFile, zipPath, skip);
			if (f==null)
				return;
			ZipOp.UnZip(zipFile, zipPath, f, logger);
		}
		private void LogSize(long size)
		{
			this.Log("   "+Utils.FormatLength(size));
		}
		/// <summary>
		/// With makeOutDirs the output goes to a folder named after the zip, e.g. "C:\out\" plus
		/// "photos" for photos.zip. Both the entry folder and the final file must resolve inside
		/// that folder, or the IOException marks the entry as an error.
		/// </summary>
		private string ProcessPath(string zipFile, string zipPath, bool skip)
		{
			string[] parts = GetPathParts(zipPath);
			string oodir = this.odir;
			if (this.makeOutDirs)
			{
				oodir += Path.GetFileNameWithoutExtension(zipFile);
				if (!Directory.Exists(oodir))
					Directory.CreateDirectory(oodir);
			}
			string dir = CreateDir(oodir, parts[0]);
			currentODir = dir;
			UpdateStatus();
			string fp = GetFileOutPath(dir,parts[1], skip);
			if (fp != null && !IsInsideDir(oodir, fp))
				throw new IOException("Entry path is outside the output folder: " + zipPath);
			return fp;
		}

		/// <summary>
		/// Compares full paths case-insensitively; requiring the trailing separator stops "C:\out2"
		/// matching base "C:\out".
		/// </summary>
		private static bool IsInsideDir(string baseDir, string path)
		{
			string b = Path.GetFullPath(baseDir).TrimEnd('\\', '/');
			string p = Path.GetFullPath(path).TrimEnd('\\', '/');
			if (p.Equals(b, StringComparison.OrdinalIgnoreCase))
				return true;
			return p.StartsWith(b + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Splits at the last '/', e.g. "a/b/c.txt" gives {"a/b", "c.txt"}; with no slash the
		/// folder part stays null and CreateDir then uses the output folder itself.
		/// </summary>
		private static string[] GetPathParts(string zipPath)
		{
			string[] parts;
			string[] data = new string[2]; // {path,file}
			parts = data;
			try
			{
				int lastSlash = zipPath.LastIndexOf('/');
				if (lastSlash >= 0)
				{
					parts[0] = zipPath.Substring(0,lastSlash);
					parts[1] = zipPath.Substring(lastSlash+1,zipPath.Length-lastSlash-1);
				}
				else
				{
					parts[1] = zipPath;
				}
			}
			catch {;}
			return parts;
		}
		private static string CreateDir(string oodir, string d)
		{
			if (d==null || d.Length==0)
				return oodir;
			d = d.Replace('/',Path.DirectorySeparatorChar);
			string dir = Path.Combine(oodir, d);
			if (!IsInsideDir(oodir, dir))
				throw new IOException("Entry folder is outside the output folder: " + d);
			Directory.CreateDirectory(dir);
			return dir;
		}
		private string GetFileOutPath(string dir, string f, bool skip)
		{
			string fodir = dir;
			if (fodir == null)
				fodir = odir;
			if (f==null)
				return null;
			// reuse the var
			f = RemoveUnicode(f);
			
			string fn = GetFileName(f);
			string sfx = DirUtils.GetFileSuffix(f);

			string fp = null;
			int ticker=0;
			// Skip if exists, only process new files, default = false
			if (skip && File.Exists(Path.Combine(fodir, f)))
			{
				// The skip test checks only the plain name, so renamed copies made earlier do not
				// count as existing.
				this.Log("   # Exists skipped!");
				// Skip this file
				return null;
			}
			// Tries the plain name, then fn-uz-1, fn-uz-2 and so on before the suffix until no
			// file exists; ticker past 1 means a rename happened.
			do
			{
				fp = Path.Combine(
					fodir,
					fn+((ticker>0)?("-uz-"+ticker):string.Empty)+
					sfx);
				ticker++;
			}
			while(File.Exists(fp));
			if (ticker>1)
				renamed++;
			return fp;
		}
		/// <summary>
		/// Returns the text before the last dot: "report.txt" gives "report", a name whose only dot
		/// is first gives empty, and no dot gives the whole name.
		/// </summary>
		private static string GetFileName(string file)
		{
			int x = file.LastIndexOf('.');
			if (x>=0)
			{
				if (x==0)
					return string.Empty;
				return file.Substring(0,x);
			}
			return file;
		}
		private static string RemoveUnicode(string file)
		{
			StringBuilder s = new StringBuilder(file.Length);
			for (int i=0; i<file.Length; i++)
			{
				if (file[i] < 0x20 || file[i] > 0x7f)
				{
					s.Append('_');
				}
				else
				{
					s.Append(file[i]);
				}
			}
			return s.ToString();
		}
	} // class
} // namespace
