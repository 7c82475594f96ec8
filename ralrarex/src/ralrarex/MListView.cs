/*
 * A list view that always selects whole rows and silently drops any exception thrown while it
 * handles a window message.
 */
using System.Windows.Forms;
namespace ralrarex {
public class MListView : ListView {
 public MListView() {
  base.FullRowSelect = true;
 }
 protected override void WndProc(ref Message m) {
  try {
   base.WndProc(ref m);
  } catch {
  }
 }
}
}
