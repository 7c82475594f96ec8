/*
 * Shows the process working set in a text box from a background thread that Start creates only
 * once and Stop aborts.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using belteren;
using a2;

namespace ralrarex
{
	internal sealed class MemoryView
	{
		private TextBox observer = null;
		private long last = 0;
		private Thread th = null;

		internal MemoryView(TextBox observer)
		{
			this.observer = observer;
		}

		internal void Start()
		{
			if(th != null)
				return;
			th = new Thread(new ThreadStart(Update));
			th.IsBackground = true;
			th.Start();
		}

		internal bool Started()
		{
			return th != null;
		}

		internal void Stop()
		{
			try
			{
				th.Abort();
			}
			catch{}
			th = null;
		}

		private void Update()
		{
			while(true)
			{
				// Integer division gives whole megabytes, e.g. 52,428,800 bytes is 50; the box is
				// rewritten only when that number changes, checked every two seconds.
				long current = Environment.WorkingSet/(1048576);
				if(current != last)
				{
					last = current;
					UpdateView(current);
				}
				Thread.Sleep(2000);
			}
		}

		private void UpdateView(long current)
		{
			if(this.observer == null)
				return;
			// the box belongs to the window's thread (a write from this thread races X11 on Mono)
			try {
				observer.BeginInvoke(new MethodInvoker(delegate { observer.Text = current + "MB"; }));
			} catch {}
		}
	}
}
