/*
 * A main menu whose owner-drawn IconMenuItems take their icons from IconImageList.
 */
using System.Windows.Forms;

namespace ralrarex.vbmenu
{
	public class IconMainMenu : MainMenu
	{
		private ImageList iconImageList;

		/// <summary>
		/// Icons for the items; IconMenuItem.IconIndex indexes this list. Null draws no icons.
		/// </summary>
		public ImageList IconImageList
		{
			get { return iconImageList; }
			set { iconImageList = value; }
		}
	}
}
