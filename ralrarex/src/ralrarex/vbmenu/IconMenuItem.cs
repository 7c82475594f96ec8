/*
 * An owner-drawn menu item: an icon column (icon from the top menu's IconImageList, or the
 * check mark), the text in Font, the shortcut right-aligned, grey text when disabled and a
 * highlight bar when selected. A "-" item draws as a separator line. Items in a main menu's
 * bar draw their text only.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace ralrarex.vbmenu
{
	public class IconMenuItem : MenuItem
	{
		private const int ICON = 16;		// icon size
		private const int COLUMN = 24;		// width of the icon column
		private const int GAP = 16;			// space between text and shortcut

		// Windows adds the submenu arrow to owner-drawn items itself, Mono does not
		private static readonly bool DRAW_ARROW = System.Type.GetType("Mono.Runtime") != null;

		private int iconIndex = -1;
		private Font font = SystemInformation.MenuFont;

		public IconMenuItem()
		{
			OwnerDraw = true;
			// measured in a handler rather than an OnMeasureItem override: Mono asks an
			// owner-drawn item for its size only when the MeasureItem event has a handler
			MeasureItem += new MeasureItemEventHandler(Measure);
		}

		/// <summary>
		/// Index into the top menu's IconImageList; -1 draws no icon.
		/// </summary>
		public int IconIndex
		{
			get { return iconIndex; }
			set { iconIndex = value; }
		}

		public Font Font
		{
			get { return font; }
			set { font = value; }
		}

		/// <summary>
		/// A string tag (the recent-files menu keeps the full file name here).
		/// </summary>
		public new string Tag
		{
			get { return (string)base.Tag; }
			set { base.Tag = value; }
		}

		private bool IsSeparator
		{
			get { return Text == "-"; }
		}

		// True for items shown in a main menu's bar.
		private bool IsTopLevel
		{
			get { return Parent is MainMenu; }
		}

		private ImageList GetImageList()
		{
			Menu m = Parent;
			while(m is MenuItem) m = ((MenuItem)m).Parent;
			if(m is IconMainMenu) return ((IconMainMenu)m).IconImageList;
			if(m is IconContextMenu) return ((IconContextMenu)m).IconImageList;
			return null;
		}

		private string ShortcutText()
		{
			if(!ShowShortcut || Shortcut == Shortcut.None) return "";
			return TypeDescriptor.GetConverter(typeof(Keys)).ConvertToString((Keys)Shortcut);
		}

		private static readonly StringFormat NEAR = Format(StringAlignment.Near);
		private static readonly StringFormat FAR = Format(StringAlignment.Far);
		private static readonly StringFormat CENTER = Format(StringAlignment.Center);

		private static StringFormat Format(StringAlignment align)
		{
			StringFormat sf = new StringFormat();
			sf.HotkeyPrefix = HotkeyPrefix.Show;
			sf.FormatFlags = StringFormatFlags.NoWrap;
			sf.LineAlignment = StringAlignment.Center;
			sf.Alignment = align;
			return sf;
		}

		private void Measure(object sender, MeasureItemEventArgs e)
		{
			// Mono measures and draws hidden items too: they take no room
			if(!Visible){
				e.ItemWidth = e.ItemHeight = 0;
				return;
			}
			if(IsSeparator){
				e.ItemWidth = COLUMN;
				e.ItemHeight = 8;
				return;
			}
			SizeF size = e.Graphics.MeasureString(Text, font, 1000, NEAR);
			int h = (int)size.Height + 6;
			if(IsTopLevel){
				e.ItemWidth = (int)size.Width + 10;
				e.ItemHeight = h;
				return;
			}
			string sc = ShortcutText();
			int w = COLUMN + (int)size.Width + 12;
			if(sc.Length > 0) w += GAP + (int)e.Graphics.MeasureString(sc, font, 1000, NEAR).Width;
			if(IsParent) w += 12;
			e.ItemWidth = w;
			e.ItemHeight = h < ICON + 6 ? ICON + 6 : h;
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			if(!Visible) return;
			Graphics g = e.Graphics;
			Rectangle r = e.Bounds;
			bool selected = (e.State & DrawItemState.Selected) != 0 || (e.State & DrawItemState.HotLight) != 0;
			bool highlight = selected && Enabled && !IsSeparator;
			g.FillRectangle(highlight ? SystemBrushes.Highlight : SystemBrushes.Menu, r);
			if(IsSeparator){
				int y = r.Top + r.Height / 2;
				g.DrawLine(SystemPens.ControlDark, r.Left + COLUMN, y, r.Right - 2, y);
				g.DrawLine(SystemPens.ControlLightLight, r.Left + COLUMN, y + 1, r.Right - 2, y + 1);
				return;
			}
			Color color = !Enabled ? SystemColors.GrayText : (highlight ? SystemColors.HighlightText : SystemColors.MenuText);
			using(Brush brush = new SolidBrush(color)){
				if(IsTopLevel){
					g.DrawString(Text, font, brush, r, CENTER);
					return;
				}
				// icon column: the icon, framed when checked; without an icon the check mark
				Rectangle icon = new Rectangle(r.Left + (COLUMN - ICON) / 2, r.Top + (r.Height - ICON) / 2, ICON, ICON);
				ImageList il = GetImageList();
				if(il != null && iconIndex >= 0 && iconIndex < il.Images.Count){
					if(Enabled) il.Draw(g, icon.Location, iconIndex);
					else ControlPaint.DrawImageDisabled(g, il.Images[iconIndex], icon.Left, icon.Top, SystemColors.Menu);
					if(Checked) g.DrawRectangle(SystemPens.Highlight, icon.Left - 2, icon.Top - 2, ICON + 3, ICON + 3);
				}else if(Checked){
					using(Pen pen = new Pen(color, 2)){
						if(RadioCheck) g.FillEllipse(brush, icon.Left + 5, icon.Top + 5, 6, 6);
						else g.DrawLines(pen, new Point[]{ new Point(icon.Left + 3, icon.Top + 8),
							new Point(icon.Left + 6, icon.Top + 11), new Point(icon.Left + 12, icon.Top + 4) });
					}
				}
				Rectangle text = new Rectangle(r.Left + COLUMN + 4, r.Top, r.Width - COLUMN - 8, r.Height);
				g.DrawString(Text, font, brush, text, NEAR);
				string sc = ShortcutText();
				if(sc.Length > 0) g.DrawString(sc, font, brush, text, FAR);
				if(IsParent && DRAW_ARROW){
					int y = r.Top + r.Height / 2;
					g.FillPolygon(brush, new Point[]{ new Point(r.Right - 10, y - 4), new Point(r.Right - 10, y + 4), new Point(r.Right - 6, y) });
				}
			}
		}
	}
}
