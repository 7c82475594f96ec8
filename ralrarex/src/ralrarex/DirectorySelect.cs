/*
 * Wraps the folder browser of the design-time folder editor, restricted to file-system folders
 * with a text box and rooted at the Desktop. The path chosen on OK is kept in ReturnPath, which is
 * an empty string after a cancel.
 */
using System.Windows.Forms;
namespace ralrarex {
internal class DirectorySelect : System.Windows.Forms.Design.FolderNameEditor {
 private FolderBrowser m_fb = null;
 private string m_description = "Select Folder";
 private string m_returnPath = string.Empty;
 internal DirectorySelect() {
 }
 internal string Description {
  get { return m_description; }
  set { m_description = value; }
 }
 internal string ReturnPath {
  get { return m_returnPath; }
 }
 internal DialogResult RunDialog() {
  // The browser is built once; Description is copied only at that first run, so later changes to
  // it don't reach the dialog.
  if (m_fb == null) {
   m_fb = new FolderBrowser();
   m_fb.Style = FolderBrowserStyles.RestrictToFilesystem
    | FolderBrowserStyles.ShowTextBox;
   m_fb.Description = null;
   if (m_description != null)
    m_fb.Description = m_description;
   m_fb.StartLocation = FolderBrowserFolder.Desktop;
  }
  return m_fb.ShowDialog();
 }
 internal DialogResult ShowDialog() {
  DialogResult rc = DialogResult.None;
  rc = RunDialog();
  if (rc == DialogResult.OK) {
   m_returnPath = m_fb.DirectoryPath;
  } else { m_returnPath = string.Empty; }
  return rc;
 }
}
}
