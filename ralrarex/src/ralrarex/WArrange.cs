/*
 * Auto-arranges a side window next to the main window: the side window is docked, width pixels
 * wide and as tall as the working area, at the left or right edge of the main window's screen, and
 * the main window fills the rest of the working area.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ralrarex
{
	internal sealed class WArrange
	{
		private WArrange(){}

		internal static void AutoArrange(Form form, Form mainForm, int width, bool left)
		{
			Rectangle r = Screen.FromControl(mainForm).WorkingArea;
			// Bounds are ignored while a window is maximized or minimized.
			form.WindowState = FormWindowState.Normal;
			mainForm.WindowState = FormWindowState.Normal;
			if(left)
			{
				form.Bounds = new Rectangle(r.Left, r.Top, width, r.Height);
				mainForm.Bounds = new Rectangle(r.Left + width, r.Top, r.Width - width, r.Height);
			}
			else
			{
				form.Bounds = new Rectangle(r.Right - width, r.Top, width, r.Height);
				mainForm.Bounds = new Rectangle(r.Left, r.Top, r.Width - width, r.Height);
			}
		}
	}
}
