/*
 * Asks the user for a folder. GetDir uses the shell folder browser, starting at the given folder
 * or the current one. On OK it records the choice as the current folder. If the browser throws for
 * any reason, GetDirOld shows the older folder dialog instead.
 */
using System;
using System.Windows.Forms;
using vbAccelerator.Components.Shell;
using System.IO;
namespace ralrarex {
internal sealed class DirSelect {
 internal static string GetDir(string description, string startDir, IWin32Window w) {
  try {
   using(FolderBrowser fb = new FolderBrowser()) {
    // startDir is used only when it exists; otherwise the current folder is tried, and a failure
    // there is ignored.
    if (startDir != null && Directory.Exists(startDir))
     fb.InitialPath = Path.GetFullPath(startDir);
    else
     try { fb.InitialPath = DirMan.GetCD(); } catch { }
    if (description != null) fb.Title = description;
    fb.ShowEditBox = true;
    fb.ValidateEditBox = true;
    DialogResult rc = DialogResult.Cancel;
    if (w != null) rc = fb.ShowDialog(w);
    else
    rc = fb.ShowDialog();
    if (DialogResult.OK == rc) {
     try {
      DirMan.SetCD(fb.SelectedPath);
     } catch {}
     return fb.SelectedPath;
    }
   }
   return null;
  } catch { return GetDirOld(description); }
 }
 internal static string GetDirOld(string description) {
  string s = null;
  DirectorySelect ds = new DirectorySelect();
  ds.Description = description;
  ds.ShowDialog();
  s = ds.ReturnPath;
  // The dialog gives an empty string on cancel, which becomes null here.
  if (s == null || s.Equals(string.Empty)) { s = null; };
  if (s == null) return null;
  try {
   DirMan.SetCD(s);
  } catch {}
  return s;
 }
}
}
