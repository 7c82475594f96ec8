/*
 * Shows total CPU use in a label, sampled once a second on a below-normal-priority background
 * thread. Start creates that thread only once; Stop aborts it, clears the thread field and closes
 * the counter through Dispose.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Diagnostics;
using belteren;
using a2;

namespace ralrarex
{
    internal sealed class ProcessorView : IDisposable
    {
        private Label observer = null;
        private Thread th = null;
        private PerformanceCounter pc = null;

        internal ProcessorView(Label observer)
        {
            this.observer = observer;
        }

        internal void Start()
        {
            if (th != null)
                return;
            th = new Thread(new ThreadStart(Update));
            th.IsBackground = true;
            th.Priority = ThreadPriority.BelowNormal;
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
            catch { }
            finally
            {
                th = null;
            }
            Dispose();
        }

        /// <summary>
        /// The counter is opened read-only on the worker thread. Any exception, such as a missing
        /// counter, ends the loop silently while th stays set, so Started stays true and Start will
        /// not restart the thread.
        /// </summary>
        private void Update()
        {
            try
            {
                if (pc == null)
                    pc = new PerformanceCounter("Processor", "% Processor Time", "_Total", true);

                while (true)
                {
                    // The cast truncates, e.g. 37.8 becomes 37; as with any rate counter, the
                    // first NextValue returns 0.
                    long current = (long)pc.NextValue();
                    UpdateView(current);
                    Thread.Sleep(1000);
                }
            }
            catch
            {
            }
        }

        private void UpdateView(long current)
        {
            if (this.observer == null)
                return;
            // the label belongs to the window's thread (a write from this thread races X11 on Mono)
            try
            {
                observer.BeginInvoke(new System.Windows.Forms.MethodInvoker(delegate { observer.Text = "CPU " + current + "%"; }));
            }
            catch { }
        }

        #region IDisposable Members

        public void Dispose()
        {
            try
            {
                if (pc != null)
                    pc.Close();
                pc = null;
            }
            catch
            {
            }
        }

        #endregion
    }
}
