/*
 * Extracts a chosen list of archive entries into a folder named after the archive, on a worker
 * thread that reports to a progress window. Extract builds the window and an Extractor, then
 * starts DoExtractWork. DoExtract opens one reader context for all entries, and ExtractEntry
 * writes each entry either decrypted or as its stored bytes. An error in one entry is logged and
 * collected while the loop goes on, and the list is handed to the window when the thread ends.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Collections;
using System.IO;

using belteren;

namespace ralrarex {

	sealed class Extractor {
		LogMan.Logger Log = null;
		FText ft = null;

		string arFile = null;
		BELTERENKey key = null;
		ArrayList entries = null;
		string outDir = null;
		bool decodeEntries = true;

		internal Extractor(LogMan.Logger log) {
			this.Log = log;
		}

		/// <summary>
		/// Every field must be assigned before StartWorkThread, because DoExtractWork reads them on
		/// the new thread.
		/// </summary>
		internal static void Extract(string arFile, BELTERENKey key, ArrayList entries, string outDir, bool decodeEntries) {
			string ttl = "Extract - ";
			if (!decodeEntries)
				ttl += "[NO DECRYPT] - ";
			FText ft = FText.ShowThread(ttl + arFile, true);

			Extractor ext = new Extractor(new LogMan.Logger(ft.LogData));
			ext.ft = ft;
			ext.outDir = outDir;
			ext.key = key;
			ext.arFile = arFile;
			ext.entries = entries;
			ext.decodeEntries = decodeEntries;
			ft.ShowProgressBar();

			ft.StartWorkThread(new ThreadStart(ext.DoExtractWork));
		}

		internal void DoExtractWork() {
			ArrayList errs = null;
			try {
				errs = DoExtract();
				this.ft.LogData("Done!", false);
			} catch {
			} finally {
				// Runs even when DoExtract throws, so the window always gets its end call, with
				// errs still null in that case.
				this.ft.OnEndThread("File: " + this.arFile + "\r\nOutput dir: " + this.outDir, errs);
			}
		}

		internal ArrayList DoExtract() {


			BELTERENReaderCtx ctx = null;
			ArrayList errs = new ArrayList();
			try {
				string baseDir = MakeExtractBaseDir(arFile);

				ctx = new BELTERENReaderCtx(arFile, this.key);
				int n = 0; 
				string username;
				BELTERENEntry entry;
				string username2;
				int perc;
				for (; n < entries.Count; n++) {
					entry = (BELTERENEntry)entries[n];
 
					username = "[ " + (n + 1) + " of " + entries.Count + " ] ";
					// Integer percentage of entries started: with 3 entries the bar shows 33, 66,
					// then 100.
					perc = (n + 1) * 100 / entries.Count;
					this.ft.SetProgressValue(perc);

					try {
						username2 = "Extracting: " + username + entry.Name + 
							" -> [" + Utils.FormatLength(entry.Length) + "]";
						ExtractEntry(username2, ctx, entry, baseDir);
					} catch (Exception ex) {
						string s = ex.Message;
						if (!Utils.IsAbortMsg(s)) {
							Log.Invoke(s, true);
							s = Utils.ParserException(ex.Message);
							errs.Add(username + entry.Name + " -> " + s);
						}
					}
				}
				this.ft.SetProgressValue(100);

			} catch (Exception ex) {
				string s = ex.Message;
				if (!Utils.IsAbortMsg(s)) {
					Log.Invoke(s, true);
					s = Utils.ParserException(ex.Message);
					errs.Add(arFile + " -> " + s);
				}
			} finally {
				if (ctx != null)
					ctx.Close();
			}

			return errs;
		}

		void ExtractEntry(string msg, BELTERENReaderCtx ctx, BELTERENEntry e, string baseDir) {
			FileStream ofs = null;

			try {
				string o = baseDir + Path.DirectorySeparatorChar + e.Name.Replace('/', Path.DirectorySeparatorChar);
				// The trailing separator stops a sibling such as "D:\out\photos2" from passing the
				// prefix test against "D:\out\photos". An entry such as "a/b.jpg" maps to
				// "D:\out\photos\a\b.jpg"; a name resolving outside the base raises IOException,
				// recorded as that entry's error.
				string root = DirUtils.AddDirEndSep(Path.GetFullPath(baseDir));
				if (!Path.GetFullPath(o).StartsWith(root, StringComparison.OrdinalIgnoreCase))
					throw new IOException("Invalid entry path: " + e.Name);
				if (!decodeEntries)
					o = Utils.A2Suff(o, true);
				else
					o = Utils.A2Suff(o, false);
				o = DirUtils.GetNewFileName(o, DirUtils.renameAction);

				this.Log.Invoke(msg + " -> " + o, false);

				Directory.CreateDirectory(Path.GetDirectoryName(o)); 
				ofs = File.Create(o, BELTERENUtil.BuffSize);
				if (this.decodeEntries)
					BELTERENReader.WriteToStream(ctx, e, ofs, null);
				else {
					Stream fs = null;
					try {
						fs = BELTERENReader.GetRawStream(ctx.Source, e, true);
						BELTERENUtil.WriteStream(fs, ofs);
					} finally {
						if (fs != null)
							fs.Close();
					}
				}

				// Closed and cleared first so the finally block does not close it again; the file
				// time is set only after a complete write.
				ofs.Close();
				ofs = null;
				DirUtils.SetFileTime(o);
			} finally {
				if (ofs != null)
					ofs.Close();
			}
		}

		/// <summary>
		/// Takes the archive's name without extension, under outDir when set, else relative to the
		/// current directory. It also rewrites outDir to a full path ending in a separator, which
		/// the end summary shows; e.g. "D:\out" and "C:\in\photos.arc" give "D:\out\photos".
		/// </summary>
		string MakeExtractBaseDir(string arFile) {
			string baseDir = Path.GetFileNameWithoutExtension(arFile);
			if (this.outDir != null) {
				this.outDir = DirUtils.AddDirEndSep(Path.GetFullPath(this.outDir));
				baseDir = this.outDir + baseDir;
			}
			return baseDir;
		}
	}

}//Ns
