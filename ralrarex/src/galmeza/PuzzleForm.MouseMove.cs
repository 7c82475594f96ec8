/*
 * Mouse tracking for panelPZ: the last pointer position over the panel, which panelPZ_Click uses
 * to find the disabled (selected) tile under a click.
 */
using System.Drawing;
using System.Windows.Forms;

namespace galmeza
{
	public partial class PuzzleForm
	{
		private void panelPZ_MouseMove(object sender, MouseEventArgs e)
		{
			lastPanelMovePoint = new Point(e.X, e.Y);
		}
	}
}
