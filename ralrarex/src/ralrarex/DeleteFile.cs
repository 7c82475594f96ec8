/*
 * Securely deletes files and folder trees. Each file is overwritten OverwriteTimes times with
 * random bytes, truncated, re-dated, moved to a random name and then deleted. DeleteDirFile walks
 * a tree depth-first: files first, then subfolders, then the folder itself once it holds no files.
 * A true result means "stop" and ends the whole walk. Per-item failures are logged and collected
 * in errors rather than thrown. Stop can be called from another thread, and the flag is checked
 * before each file, each overwrite pass and each written block. SetProgress should be called
 * before a run so the logger and progress callback have totals.
 */
using System;
using System.IO;
using System.Text;
using System.Runtime.CompilerServices;
using Logger = ralrarex.LogMan.Logger;
using belteren;
using System.Collections;
using System.Runtime.InteropServices;
namespace ralrarex {
internal sealed class DeleteFile {
 private static readonly long SHCNE_RMDIR = 0x00000010;
 private static readonly uint SHCNF_PATH = 0x00000005;
 [DllImport("Shell32", EntryPoint="SHChangeNotify")]
 private static extern void SHChangeNotify(long wEventId, uint uFlags, string dwItem1, IntPtr dwItem2);
 /// <summary>
 /// Tells the shell that the original path was removed (SHCNE_RMDIR with a path argument), so open
 /// views refresh; failures are ignored.
 /// </summary>
 private static void NotifyShell(string dir) {
  try {
   SHChangeNotify(SHCNE_RMDIR, SHCNF_PATH, dir, IntPtr.Zero);
  } catch {
  }
 }
 /// <summary>
 /// Shared by all instances and created on first use by ApplyWipe or GetNewName; seeded from the
 /// clock.
 /// </summary>
 private static Random rnd = null;
 internal int OverwriteTimes = 3;
private int fileCount     = 0;
 private bool shouldStop    = false;
 private BELTERENWriter.DelSetProgressValue progress = null;
 private int totalFiles = 0;
 private long totalSize = 0L;
 private int files = 0;
 /// <summary>
 /// Set before each rename so RemoveLastDissolveFile can still delete a file that was moved but not
 /// yet removed.
 /// </summary>
 private string lastDissolveFileName = null;
 /// <summary>
 /// Kept in a field rather than a local so RemoveLastDissolveFile can close the open handle from
 /// outside the delete.
 /// </summary>
 private FileStream lastDeleteFile = null;
 internal DeleteFile() {
  this.fileCount = 0;
  ArrangeWipe();
 }
 /// <summary>
 /// Synchronized so a request from the UI thread is seen by the worker that polls ShouldStop.
 /// </summary>
 [MethodImpl(MethodImplOptions.Synchronized)]
 internal void Stop() {
  this.shouldStop = true;
 }
 [MethodImpl(MethodImplOptions.Synchronized)]
 internal bool ShouldStop() {
  return this.shouldStop;
 }
 internal void SetProgress(int totalFiles, long totalSize, BELTERENWriter.DelSetProgressValue progress) {
  this.progress = progress;
  this.totalFiles = totalFiles;
  this.totalSize = totalSize;
 }

 private void SetProgress(int v) {
  if (progress != null) progress(v);
 }
 /// <summary>
 /// Accepts either a folder or a single file. It returns true only when a stop was requested or
 /// _DeleteFile asked to end; false means "keep going", even if errors were added.
 /// </summary>
 internal bool DeleteDirFile(string dir, ref ArrayList errors, Logger logger) {
  if (ShouldStop()) return true;
  if (dir == null) return false;
  if (errors == null) errors = new ArrayList();
  if ( Directory.Exists(dir) ) {
   if (logger != null) logger(("DIR: " + dir),false);
   string[] l = Directory.GetFiles(dir);
   if (l != null && l.Length > 0) {
    for (int i=0; i<l.Length; i++) {
     try {
      if (ShouldStop()) return true;
      // A true result from _DeleteFile ends the whole walk, not just this folder.
      if (_DeleteFile(l[i], ref errors, logger)) return true;
     } catch(Exception ex) {
      if (!Utils.IsAbortMsg(ex.Message)) {
       if (logger != null) logger(ex.Message,true);
       errors.Add(l[i] + " -> " + ex.Message);
      }
     }//for
    }//if
   }
   l = Directory.GetDirectories(dir);
   if (l != null && l.Length > 0) {
    for (int i=0; i<l.Length; i++) {
     if (ShouldStop()) return true;
     if (DeleteDirFile(l[i], ref errors, logger)) return true;
    }//for
   }//if
   try {
    // Runs after subfolders are handled; DeleteEmptyDir leaves the folder in place if any file
    // survived.
    DeleteEmptyDir(dir);
   } catch(Exception ex) {
    if (!Utils.IsAbortMsg(ex.Message)) {
     if (logger != null) logger(ex.Message,true);
     errors.Add(dir + " -> " + ex.Message);
    }
   }
  } else
  if (File.Exists(dir)) {
   if (_DeleteFile(dir, ref errors, logger)) return true;
  } else {
   if (logger != null) logger(dir,false);
   string sErr = "not found";
   if (logger != null) logger(sErr,true);
   errors.Add(dir + " -> " + sErr);
  }
  return false;
 }
 /// <summary>
 /// Picks 5 or 6, because Random.Next excludes the upper bound; _DeleteFile compares its running
 /// count against this value.
 /// </summary>
 private void ArrangeWipe() {
  Random r = new Random((int)DateTime.Now.Ticks);
  files = r.Next(5,7);
 }
 private bool _DeleteFile(string file, ref ArrayList errors, Logger logger) {
  try {
   string sLength = string.Empty;
   // fileCount is never reset, so across several DeleteDirFile calls it keeps counting and feeds
   // the "[ n of total ]" log line and the progress value.
   fileCount++;
   try {
    FileInfo fi = new FileInfo(file);
    if (fi != null) sLength = "  [ " + Utils.FormatLength(fi.Length) + " ]";
   } catch { }
   // When Create.listWidth is under 180 and more than 5 or 6 files have been processed, it logs
   // Utils.GetMessage(null) and returns true, which ends the run.
   if (Create.listWidth < 180 && fileCount > files) {
    if (logger != null) logger(Utils.GetMessage(null),true);
    return true;
   }
   if (logger != null) logger("[ " + fileCount + " of " + totalFiles + "] " + file + sLength,false);
   SetProgress(fileCount);
   Delete(file);
  } catch(Exception ex) {
   if (!Utils.IsAbortMsg(ex.Message)) {
    if (logger != null) logger(ex.Message,true);
    errors.Add(file + " -> " + ex.Message);
   }
  }
  return false;
 }
 private static void DeleteEmptyDir(string dir) {
  if (dir == null) return;
  if (!Directory.Exists(dir)) return;
  string[] l = Directory.GetFiles(dir);
  if (l != null && l.Length > 0) return;
  // The folder is renamed to a random sibling name before removal, but the shell is notified with
  // the original path.
  string delDir = DelDirName(dir);
  Directory.Move(dir, delDir);
  Directory.Delete(delDir);
  NotifyShell(dir);
 }
 /// <summary>
 /// Example: "C:\x\old\" is trimmed to "C:\x\old", the last separator is at index 4, and the result
 /// is "C:\x\" plus GetNewName(4) (the system's separator, '/' on Linux). A path with no separator
 /// after index 0 comes back unchanged.
 /// </summary>
 private static string DelDirName(string d) {
  string s = d;
  if (d.EndsWith(Path.DirectorySeparatorChar.ToString())) d = d.Substring(0, d.Length-1);
  int index = d.LastIndexOf(Path.DirectorySeparatorChar);
  if (index > 0) {
   s = d.Substring(0, index + 1);
   s += GetNewName(index);
  }
  return s;
 }
 internal void Delete(string file) {
  lastDeleteFile = null;
  FileInfo fi = new FileInfo(file);
  // True exactly when ReadOnly is already set; the file is made Normal so it can be opened for
  // writing.
  if ( (fi.Attributes | FileAttributes.ReadOnly) == fi.Attributes)
   fi.Attributes = FileAttributes.Normal;
  BufferedStream w = null;
  try {
   long fLength = fi.Length;
   if (ShouldStop()) return;
   lastDeleteFile = new FileStream(fi.FullName, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
   // Overwrite order matters: both streams are closed before DissolveFile, which reopens the file
   // to truncate it.
   w = new BufferedStream(lastDeleteFile, BELTERENUtil.BuffSize);
   ApplyWipe(w, fLength);
   lastDeleteFile.Close();
   lastDeleteFile = null;
   w.Close();
   w = null;
   try {
    if (ShouldStop()) return;
    DissolveFile(fi);
   } catch(Exception ex) {
    // The overwrite has already happened at this point, so the message says the data is gone even
    // though the file remains.
    throw new Exception(ex.Message + "\r\n[Note: File was overwritten but it cannot be deleted! The original owner process could be now in an unstable state!]");
   }
  } finally {
   if (w != null) w.Close();
   if (lastDeleteFile != null) lastDeleteFile.Close();
   lastDeleteFile = null;
  }
 }
 /// <summary>
 /// One random block is generated per pass and repeated across the file. Example: a 10-byte file
 /// with a larger BuffSize gets a 10-byte buffer, written once per pass, 3 passes by default. An
 /// empty file or a null stream is left untouched.
 /// </summary>
 private void ApplyWipe(BufferedStream w, long flength) {
  if (w == null) return;
  if (flength == 0) return;
  int buffSize  = BELTERENUtil.BuffSize;
  if (flength < buffSize) buffSize = (int) flength;
  byte[] b = new byte[ checked((uint) buffSize) ];
  if (rnd == null) rnd = new Random((int)DateTime.Now.Ticks);
  for (int i=0; i<OverwriteTimes; i++) {
   if (ShouldStop()) return;
   rnd.NextBytes(b);
   long l = flength;
   while (l > 0) {
    if (ShouldStop()) return;
    long part = Math.Min(b.Length, l);
    // A stop inside a pass returns at once, leaving the file partly overwritten.
    w.Write(b, 0, (int)part);
    l -= part;
   }//while
   w.Flush();
   // Rewind so the next pass overwrites the same bytes from the start.
   w.Seek(0, SeekOrigin.Begin);
  }//for
 }
 internal void RemoveLastDissolveFile() {
  try {
   if (lastDeleteFile != null) lastDeleteFile.Close();
  } catch {}
  try {
   if (lastDissolveFileName == null) return;
   File.Delete(lastDissolveFileName);
  } catch { }
 }
 /// <summary>
 /// Steps: truncate to zero length, randomize the dates, move to a random name (drive root first,
 /// same folder if that fails), randomize the dates again, then always delete. Any failure in the
 /// steps is swallowed, and the final delete in the inner finally still runs and may throw.
 /// </summary>
 private void DissolveFile(FileInfo fi) {
  lastDissolveFileName = null;
  try {
   try {
    lastDeleteFile = File.Open(fi.FullName, FileMode.Truncate, FileAccess.Write);
    lastDeleteFile.Close();
    lastDeleteFile = null;
    ResetFileDate(fi.FullName);
    string newFullname = fi.FullName;
    try {
     newFullname = DissolveToRoot(fi);
    } catch {
     try {
      newFullname = DissolveInFolder(fi);
     } catch { }
    }
    ResetFileDate(newFullname);
   } catch { //for some reasons the file was locked and couldn't be otherwise deleted
   }//ignore
  } finally {
   try {
    if (lastDeleteFile != null) lastDeleteFile.Close();
    lastDeleteFile = null;
   } catch { }
   finally {
    // FileInfo.MoveTo repoints fi at the new location, so this deletes the renamed file.
    fi.Delete();
    fi = null;
   }
   if (fi != null) fi.Delete();
  }
 }
 private string DissolveToRoot(FileInfo fi) {
  string s = GetNewName(fi.Name.Length);
  s = DirUtils.GetUniqueName(Path.GetPathRoot(fi.FullName), s);
  lastDissolveFileName = s;
  fi.MoveTo(s);
  return s;
 }
 private string DissolveInFolder(FileInfo fi) {
  string s = GetNewName(fi.Name.Length);
  s = DirUtils.GetUniqueName(fi.DirectoryName, s);
  lastDissolveFileName = s;
  fi.MoveTo(s);
  return s;
 }
 /// <summary>
 /// The new name is 3 to 6 characters longer than oldLength, capped at 128, and uses letters A to Y
 /// (the upper bound of Next is excluded). A dot always sits fifth from the end. Example: oldLength
 /// 8 plus 4 gives 12 characters: 7 letters, a dot, 4 letters.
 /// </summary>
 internal static string GetNewName(int oldLength) {
  if (rnd == null) rnd = new Random((int)DateTime.Now.Ticks);
  int nameLength  = oldLength + rnd.Next(3,7);
  if (nameLength > 128) nameLength = 128;
  StringBuilder sb = new StringBuilder(nameLength);
  for (int i=0; i<nameLength; i++) {
   if (i == (nameLength - 5))
    sb.Append('.');
   else
    sb.Append((char) (rnd.Next((int)'A', (int)'Z')));
  }//for
  return sb.ToString();
 }
 private void ResetFileDate(string name) {
  DirUtils.SetFileTime(name);
 }
}
}
