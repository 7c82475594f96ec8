/*
 * Tracks folders for the application. A static current folder and a most-recent-first history are
 * shared by all instances, while each instance keeps its own selected folder, defaulting to the
 * user's documents folder. Every folder set through SetCD, Dir or the pickers updates both the
 * current folder and the history. GetHistoryDir shows the history in a list dialog and makes the
 * chosen entry current.
 */
using System;
using System.IO;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using vbAccelerator.Components.Shell;
namespace ralrarex {
internal sealed class DirMan {
 //keep track of current dir in application
 private static string currentDir = null;
 //History of directories
 private static ArrayList dirHistory = new ArrayList();
 /// <summary>
 /// Holds the open history dialog only while BrowseTo runs, so the static double-click handler can
 /// close it.
 /// </summary>
 private static FText browser = null;
 internal string dir = null; //dir selected for extract op
 private IWin32Window w = null;
 internal DirMan(IWin32Window w) {
  this.w = w;
  Init();
 }
 private void Init() {
  this.dir = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
  try {
   SetCD(dir);
  } catch { }
 }
 /// <summary>
 /// Only an existing file moves the selection, to that file's folder; errors are ignored.
 /// </summary>
 internal void SetFromFile(string f) {
  if (f == null) return;
  try {
   if (File.Exists(f)) Dir = Path.GetDirectoryName(f);
  } catch {}
 }
 internal string Dir {
  get {
   if (dir == null) Init();
   return dir; 
  }
  // The current folder and history are updated even when value is not an existing folder; the
  // instance folder changes only when it is.
  set {
   SetCD(value);
   if (value != null && Directory.Exists(value))
    dir = value;
  }
 }
 internal static string GetCD() {
  if (currentDir != null && Directory.Exists(currentDir)) return currentDir;
  return Environment.GetFolderPath(Environment.SpecialFolder.Personal);
 }
 /// <summary>
 /// A file path is also accepted and its folder is used. A path that is neither a folder nor a file
 /// is ignored.
 /// </summary>
 internal static void SetCD(string f) {
  if (f == null) return;
  if (Directory.Exists(f)) {
   currentDir = f;
   AddToHistory(f);
   return;
  }
  if (File.Exists(f)) {
   string dir = Path.GetDirectoryName(f);
   currentDir = dir;
   AddToHistory(dir);
  }
 }
 internal string AskForNewDir(string description) {
  string dir = DirSelect.GetDir(description, null, w);
  if (dir != null) Dir = dir;
  return dir;
 }
 /// <summary>
 /// A folder already in the list is moved to the front, so each path appears once.
 /// </summary>
 internal static void AddToHistory(string dir) {
  if (dir == null) return;
  if (!dirHistory.Contains(dir)) {
   dirHistory.Insert(0, dir); //latest first
   return;
  }
  dirHistory.Remove(dir);
  dirHistory.Insert(0, dir); //latest first
 }
 internal static bool HasHistory() {
  return dirHistory.Count > 0;
 }
 internal static string GetHistoryDir(IWin32Window w) {
  if (!HasHistory()) return null;
  string d = BrowseTo(w);
  if (d != null) SetCD(d);
  return d;
 }
 /// <summary>
 /// Returns the Directory column of the selected row, or null on Cancel, on OK with no selection,
 /// or after an error, which is shown to the user.
 /// </summary>
 private static string BrowseTo(IWin32Window w) {
  string b = null;
  ImageListMan imgList = null;
  try {
   if (dirHistory == null) return null;
   FText f = new FText();
   f.Text = "Directory History - " + brinotec.APP_NAME;
   f.SetListVisible();
   f.StartPosition = FormStartPosition.CenterParent;
   f.listView.Columns.Insert(0,"Nr.", 50, HorizontalAlignment.Right);
   f.listView.Columns[1].Text = "Directory";
   f.listView.MultiSelect = false;
   f.listView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
   f.listView.GridLines = true;
   f.listView.HideSelection = false;
   f.listView.FullRowSelect = true;
   f.btnClose.Text = "OK";
   f.btnNoComment.Visible = true;
   f.btnClose.DialogResult = DialogResult.OK;
   f.btnNoComment.DialogResult = DialogResult.Cancel;
   f.btnNoComment.Text = "Cancel";
   f.btnNoComment.Size = f.btnClose.Size;
   // The OK button is shifted 50 pixels left so the Cancel button, now the same size, fits beside
   // it.
   f.btnClose.Location = new Point(f.btnClose.Location.X - 50, f.btnClose.Location.Y);
   // A double-click on a row acts like pressing OK.
   f.listView.DoubleClick += new System.EventHandler(browse_DClick);
   imgList = new ImageListMan();
   f.listView.SmallImageList = imgList.images;
   try {
    f.listView.BeginUpdate();
    for (int i=0; i<dirHistory.Count; i++) {
     ListViewItem item = new ListViewItem((i+1).ToString());
     item.SubItems.Add((string)dirHistory[i]);
     item.ImageIndex = imgList.GetFolderIconIndex(false);
     f.listView.Items.Add(item);
    }
   } finally {
    f.listView.EndUpdate();
   }
   // Set just before ShowDialog and cleared in finally, so the handler only acts while this dialog
   // is open.
   browser = f;
   if (f.ShowDialog(w) == DialogResult.Cancel) return null;
   ListView.SelectedListViewItemCollection ss = f.listView.SelectedItems;
   if (ss != null && ss.Count > 0)
    b = ss[0].SubItems[1].Text;
  } catch (Exception ex) {
   Utils.ShowError(w,ex.Message);
  } finally {
   if (imgList != null) imgList.Dispose();
   browser = null;
  }
  return b;
 }
 private static void browse_DClick(Object sender, System.EventArgs args) {
  if (browser != null) {
   browser.DialogResult = DialogResult.OK;
   browser.Close();
  }
 }
}
}
