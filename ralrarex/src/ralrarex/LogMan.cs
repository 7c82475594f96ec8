using System;
using System.Windows.Forms;
using System.Drawing;






namespace ralrarex
{
	/// <summary>
	/// convenient way to called a ListView
	///  because it's on another thread
	/// </summary>
	internal sealed class LogMan
	{
		internal static int refreshCount = 0;

		private LogMan()
		{
		}



		// --- log to list
		internal static void LogErr(ListView listView, string s)
		{
			Log(listView, s, true);
		}
		internal static void Log(ListView listView, string s)
		{
			Log(listView, s, false);
		}
		internal static void Log(ListView listView, string s, bool isError)
		{
			try {
				if (listView == null || listView.Items == null) return;
				// a worker thread hands the line to the list's own thread
				if (listView.InvokeRequired) {
					listView.Invoke(new MethodInvoker(delegate { Log(listView, s, isError); }));
					return;
				}
				if (s == null) s = "?";
				if (isError) s = "# Error: " + s;
				if (s.StartsWith("# Error: ")) isError = true;
				ListViewItem l = new ListViewItem(s);
				if (isError) l.BackColor = Utils.RedColor;				
				if (listView.Items.Count >= 500) listView.Items.RemoveAt(0);
				listView.Items.Add(l);
				listView.Focus();
				listView.EnsureVisible(listView.Items.Count-1);
				if (isError) {
					listView.Refresh();
				}
				else {
					refreshCount++;
					if (refreshCount > 25) {
						refreshCount = 0;
						listView.Refresh();
					}
				}
			}
			catch {
			}
		}

		internal static void LogText(RichTextBox txtLog, string s)
		{
			LogText(txtLog, s, false);
		}
		internal static void LogText(RichTextBox txtLog, string s, bool useColor)
		{
			// delete some info
			try {
				// a worker thread posts the line to the box's own thread; posting, not waiting,
				// so a Stop that joins the worker from that thread cannot deadlock
				if (txtLog.InvokeRequired) {
					txtLog.BeginInvoke(new MethodInvoker(delegate { LogText(txtLog, s, useColor); }));
					return;
				}
				lock(txtLog) {
					if (txtLog.Text.Length + s.Length + 4 > 50000) {
						string p = "..." + Environment.NewLine;
						if (txtLog.Lines.Length > 3) {
							p = p 
								+ txtLog.Lines[txtLog.Lines.Length-3] + Environment.NewLine
								+ txtLog.Lines[txtLog.Lines.Length-2] + Environment.NewLine
								+ txtLog.Lines[txtLog.Lines.Length-1] + Environment.NewLine;
						}
						txtLog.Text = p;
					}
					int i = txtLog.Text.Length;
					txtLog.AppendText(s + Environment.NewLine);
					if (useColor) {
						txtLog.SelectionStart = i;
						txtLog.SelectionLength = s.Length;
						txtLog.SelectionColor = System.Drawing.Color.Red;
					}
					txtLog.SelectionStart = txtLog.Text.Length - 1;
					txtLog.SelectionLength = 0;
					txtLog.ScrollToCaret();
				}
			}
			catch {
			}
		}



		public delegate void Logger(string s, bool isError);
	}
}
