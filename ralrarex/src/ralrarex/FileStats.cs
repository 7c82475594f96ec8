/*
 * Writes a short report on an archive file into txtLog: its size and dates, where the head
 * starts, and from the head the comment, the number of entries and folders and the stored
 * bytes. The head is read with the archive's key; with a wrong or no key the report stops at the
 * head offset with the error. FText runs Stats on a background thread.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using belteren;

namespace ralrarex
{
	internal sealed class FileStats
	{
		internal RichTextBox txtLog = null;

		internal void Stats(string path, BELTERENKey key)
		{
			FileInfo fi = new FileInfo(path);
			Log("File:      " + fi.FullName);
			Log("Size:      " + Length(fi.Length));
			Log("Created:   " + fi.CreationTime.ToString("yyyy-MM-dd HH:mm:ss"));
			Log("Modified:  " + fi.LastWriteTime.ToString("yyyy-MM-dd HH:mm:ss"));

			BELTERENReaderCtx ctx = new BELTERENReaderCtx(path, key);
			try{
				long head = BELTERENReader.GetHeadEntry(ctx).GetOffset();
				Log("Head:      at " + head + ", " + Length(fi.Length - head));

				ArrayList entries = null;
				string comment = BELTERENReader.GetEntries(ctx, ref entries);
				long stored = 0;
				BELTERENEntry largest = null;
				Hashtable dirs = new Hashtable();
				foreach(BELTERENEntry e in entries){
					stored += e.Length;
					if(largest == null || e.Length > largest.Length) largest = e;
					string name = e.Name.Replace('\\', '/');
					for(int i = name.IndexOf('/'); i > 0; i = name.IndexOf('/', i + 1))
						dirs[name.Substring(0, i)] = null;
				}
				Log("Entries:   " + entries.Count);
				Log("Folders:   " + dirs.Count);
				Log("Stored:    " + Length(stored));
				if(largest != null)
					Log("Largest:   " + largest.Name + " (" + Utils.FormatLength(largest.Length) + ")");
				Log("Comment:   " + (comment == null ? "none" : comment.Length + " characters"));
			}catch(Exception e){
				LogMan.LogText(txtLog, "# Error: " + e.Message, true);
			}finally{
				ctx.Close();
			}
		}

		private static string Length(long n)
		{
			return n < 1024 ? Utils.FormatLength(n) : Utils.FormatLength(n) + " (" + n + " bytes)";
		}

		private void Log(string s)
		{
			LogMan.LogText(txtLog, s);
		}
	}
}
