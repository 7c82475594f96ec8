/*
 * Encrypts or decrypts files and folders into an output folder with a2.FDE. The key's codeFiles
 * flag picks the direction; in recode mode each file is first decoded with the old key into
 * memory. Folders keep their layout under the output folder, named from the parent of the listed
 * folder. Zip entries can be processed one by one, under a folder named after the zip. Sources
 * can be wiped after a successful pass (zip files never are). Errors are logged and collected in
 * errs as "path -> message".
 */
using System;
using System.IO;
using System.Collections;

using belteren;

namespace ralrarex
{
	internal sealed class FileEncrypt
	{
		internal bool wipeFiles = false;
		internal bool wipeFilesFast = false;
		internal bool processZipFiles = false;
		internal ArrayList errs = null;

		private BELTERENKey key = null;
		private BELTERENKey oldKey = null;
		private LogMan.Logger logger = null;
		private string outDir = null;
		private bool stopOnError = false;
		private int total = 0;
		private int count = 0;
		private BELTERENWriter.DelSetProgressValue progress = null;
		private DeleteFile df = null;
		// set when the wiper asks to end the run
		private bool stop = false;
		// parent of the listed path; output names are relative to it
		private string baseDir = null;

		internal FileEncrypt(BELTERENKey key, LogMan.Logger logger, string outDir, ArrayList errors, bool stopOnError)
		{
			this.key = key;
			this.logger = logger;
			this.outDir = outDir;
			this.errs = (errors != null) ? errors : new ArrayList();
			this.stopOnError = stopOnError;
		}

		internal void PrepareRecode(BELTERENKey oldKey)
		{
			this.oldKey = oldKey;
		}

		/// <summary>
		/// The callback gets the running count of files and zip entries, up to total.
		/// </summary>
		internal void SetProgress(int total, BELTERENWriter.DelSetProgressValue cb)
		{
			this.total = total;
			this.progress = cb;
		}

		/// <summary>
		/// ".a2" is added when encoding (if missing) and removed when decoding (if present).
		/// </summary>
		internal static string GetOutFileName(string file, bool encode)
		{
			return Utils.A2Suff(file, encode);
		}

		/// <summary>
		/// Takes a file or a folder (recursive). Returns true when an error happened.
		/// </summary>
		internal bool ProcessInputDirFile(string path)
		{
			if (stop)
				return true;
			int n = errs.Count;
			try
			{
				string p = path.TrimEnd('\\', '/');
				baseDir = Path.GetDirectoryName(p);
				if (baseDir == null)
					baseDir = p;
				if (Directory.Exists(path))
					ProcessDir(path);
				else if (File.Exists(path))
					ProcessFile(path);
				else
					throw new Exception("not found");
			}
			catch (Exception ex)
			{
				AddError(path, ex);
			}
			return stop || errs.Count > n;
		}

		// true = end the walk
		private bool ProcessDir(string dir)
		{
			Log("DIR: " + dir, false);
			string[] l = Directory.GetFiles(dir);
			for (int i = 0; i < l.Length; i++)
				if (ProcessFile(l[i]) && (stopOnError || stop))
					return true;
			l = Directory.GetDirectories(dir);
			for (int i = 0; i < l.Length; i++)
				if (ProcessDir(l[i]))
					return true;
			return false;
		}

		// true = an error happened
		private bool ProcessFile(string file)
		{
			if (stop)
				return true;
			if (processZipFiles && ZipOp.IsZipFile(file))
			{
				ArrayList entries = null;
				try
				{
					entries = ZipOp.GetFileEntryList(file);
				}
				catch (Exception e)
				{
					Log("Not a valid zip file! " + Utils.ParserException(e.Message) + " -> " + file, true);
					Log("!!! File will be processed as a normal file!", false);
				}
				if (entries != null)
				{
					Log("Zip File: " + file, false);
					bool err = false;
					for (int i = 0; i < entries.Count; i++)
					{
						string entry = (string) entries[i];
						string name = GetName(file) + Path.DirectorySeparatorChar + entry.Replace('/', Path.DirectorySeparatorChar);
						if (Code(file, entry, name))
						{
							err = true;
							if (stopOnError)
								break;
						}
					}
					return err;
				}
				// a zip is never wiped
				return Code(file, null, GetName(file));
			}
			if (Code(file, null, GetName(file)))
				return true;
			return wipeFiles && Wipe(file);
		}

		private string GetName(string file)
		{
			return file.Substring(baseDir.Length).TrimStart('\\', '/');
		}

		/// <summary>
		/// Codes one file, or one zip entry when entry is set, into outDir under name. Returns
		/// true on error.
		/// </summary>
		private bool Code(string file, string entry, string name)
		{
			string src = (entry == null) ? file : ZipOp.EncodeEntryName(file, entry);
			Stream ins = null;
			Stream outs = null;
			try
			{
				count++;
				if (progress != null)
					progress(count);
				string o = Path.Combine(outDir, GetOutFileName(name, key.codeFiles));
				o = DirUtils.GetNewFileName(o, DirUtils.renameAction);
				Log("[ " + count + " of " + total + " ] " + src + " -> " + o, false);
				Directory.CreateDirectory(Path.GetDirectoryName(o));

				ins = BELTERENFileResolver.Resolve(src);
				if (oldKey != null)
				{
					// recode: decode with the old key first
					MemoryStream ms = new MemoryStream();
					a2.FDE.EnCode(ins, ms, oldKey.dtype, oldKey.pass, false, oldKey.icount, oldKey.useZip, null);
					ins.Close();
					ins = ms;
					ms.Seek(0, SeekOrigin.Begin);
				}
				outs = new FileStream(o, FileMode.Create, FileAccess.Write, FileShare.None, BELTERENUtil.BuffSize);
				a2.FDE.EnCode(ins, outs, key.dtype, key.pass, key.codeFiles, key.icount, key.useZip, null);
				outs.Close();
				outs = null;
				DirUtils.SetFileTime(o);
				return false;
			}
			catch (Exception ex)
			{
				AddError(src, ex);
				return true;
			}
			finally
			{
				if (ins != null)
					ins.Close();
				if (outs != null)
					outs.Close();
			}
		}

		/// <summary>
		/// Wipes a source after it was coded; the wiper logs and collects its own errors.
		/// </summary>
		private bool Wipe(string file)
		{
			if (df == null)
			{
				df = new DeleteFile();
				df.SetProgress(total, 0L, null);
				if (wipeFilesFast)
					df.OverwriteTimes = 1;
			}
			int n = errs.Count;
			if (df.DeleteDirFile(file, ref errs, logger))
				stop = true;
			return stop || errs.Count > n;
		}

		private void AddError(string path, Exception ex)
		{
			if (Utils.IsAbortMsg(ex.Message))
				return;
			Log(ex.Message, true);
			errs.Add(path + " -> " + Utils.ParserException(ex.Message));
		}

		private void Log(string s, bool isError)
		{
			if (logger != null)
				logger(s, isError);
		}
	}
}
