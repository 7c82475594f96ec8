/*
 * Hides the cursor three seconds after the last mouse move over an MPictureBox, and shows it again
 * on the next move or when the mouse leaves.
 */
using System.Windows.Forms;
using System.Threading;
using belteren;
using a2;

namespace ralrarex
{
	/// <summary>
	/// Hides the mouse cursor over a picture box after a while without mouse movement
	/// </summary>
	internal class MouseTimer
	{
		private bool hidden = false;
		private bool Hidden
		{
			get{return hidden;}
			set{hidden = value;}
		}
		private System.Timers.Timer mouseTimer = null;
		private MPictureBox p = null;

		internal MouseTimer(MPictureBox parent)
		{
			p = parent;
		}

		internal void HandleMouseMove()
		{
			Hide(false);

			if(this.mouseTimer == null)
			{
				this.mouseTimer = new System.Timers.Timer(3*1000);
				this.mouseTimer.AutoReset = false;
				this.mouseTimer.Elapsed += new System.Timers.ElapsedEventHandler(OnTimedEvent);
			}
			// Disabling and then enabling restarts the countdown, so each move pushes the one-shot
			// hide (AutoReset is false) back by three seconds.
			this.mouseTimer.Enabled = false;
			this.mouseTimer.Enabled = true;
		}

		private void OnTimedEvent(object source, System.Timers.ElapsedEventArgs e)
		{
			Hide(true);
		}

		internal void HandleMouseLeave()
		{
			if(this.mouseTimer != null)
			{
				this.mouseTimer.Enabled = false;
				this.mouseTimer.Close();
				this.mouseTimer = null;
				Hide(false);
			}
		}

		/// <summary>
		/// The Hidden flag pairs each Cursor.Hide with exactly one Cursor.Show. The calls go through
		/// p.Invoke because the timer event arrives on a thread-pool thread, not the UI thread.
		/// </summary>
		private void Hide(bool on)
		{
			if(on && this.Hidden)
				return;
			if(on && !this.Hidden)
			{
				// hide cursor
				p.Invoke(new MethodInvoker(Cursor.Hide));
				this.Hidden = true;
				return;
			}
			if(!on && !this.Hidden)
				return;
			if(!on && this.Hidden)
			{
				// show cursor
				p.Invoke(new MethodInvoker(Cursor.Show));
				this.Hidden = false;
				return;
			}
		}
	}
}
