/*
 * Removes chosen entries from an archive file while a progress dialog is shown. Delete checks that
 * the archive is writable and that its volume has room for roughly its size, then opens an FText
 * dialog. It starts DoWork on the dialog's worker thread and blocks in ShowDialog until the dialog
 * closes. DoWork runs BELTERENDelete, routing its log and progress into the dialog, and hands
 * every error to OnEndThread. Cleanup of the BELTERENDelete runs after the dialog has closed.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using belteren;
using Logger = ralrarex.LogMan.Logger;
using vbAccelerator.Components.Shell;
namespace ralrarex {
internal sealed class Deleter {
 private Logger Log = null;
 private FText ft = null;  
 private string arFile = null;
 private BELTERENKey key = null;
 private ArrayList entries = null;
 private BELTERENDelete ad = null;
 internal Deleter(Logger log) {
  this.Log = log;
 }
 private void Log2(string s) { Log.Invoke(s,false); }
 internal static void Delete(string arFile, BELTERENKey key, ArrayList entries) {
 Deleter d = null;
  try {
   FileInfo fi = new FileInfo(arFile);
   if ( (fi.Attributes | FileAttributes.ReadOnly) == fi.Attributes) { //check if we can write
    fi = null;
    throw new Exception("archive file is read only");
   }
   // Free space is reduced by a 16 MB margin when it is larger than that. Example: 100 MB free
   // becomes 84 MB, so a 90 MB archive is refused.
   ulong freeDisk = SysMemoryInfo.FreeDiskSpace(Path.GetDirectoryName(arFile));
   //arbitrarily say we have only 16 MB less free disk space
   if (freeDisk > (1024 * 1024 * 16)) freeDisk -= (1024 * 1024 * 16);
   if ((ulong)fi.Length >= freeDisk) {
    fi = null;
    throw new Exception("Not enough free space on the archive file's disk volume");
   }
   fi = null;
   string title = "Delete Entries - ";
   FText ft = FText.ShowThread(title + arFile, true, true);
   d = new Deleter(new Logger(ft.LogData));
   d.ft     = ft;
   d.key    = key;
   d.arFile = arFile;
   d.entries= entries;
   ft.ShowInTaskbar = false;
   ft.StartPosition = FormStartPosition.CenterParent;
   ft.MaximizeBox   = false;
   ft.ShowProgressBar();
   // The worker must be started before ShowDialog, which blocks this thread until the dialog is
   // closed.
   ft.StartWorkThread(new System.Threading.ThreadStart(d.DoWork));
   ft.ShowDialog(Utils.mainForm);
  } catch(Exception ex) {
   Utils.ShowError(ex.Message);
  } finally {
   // Runs whether or not the work succeeded; ad is null if the dialog failed before DoWork created
   // it.
   if (d != null && d.ad != null) d.ad.CleanUp();
  }
 }
 private void DoWork() {
  System.Threading.Thread.Sleep(100); //I give some time for the FText to show itself
  ArrayList errors = new ArrayList();
  try {
   ad = new BELTERENDelete();
   ad.logger    = new BELTERENWriter.Logger(Log2);
   ad.progress  = new BELTERENWriter.DelSetProgressValue(ft.SetProgressValue);
   ad.Delete(arFile, key, entries);
   if (ad.errors.Count > 0)
    errors.AddRange(ad.errors);
  } catch(Exception ex) {
   errors.Add(ex.Message);
  } finally {
   // In finally so the dialog is always told the work ended, even after an exception, and receives
   // the collected errors.
   ft.OnEndThread("File: " + arFile, errors);
  }
 }
}
}
