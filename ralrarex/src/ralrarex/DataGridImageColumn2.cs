/*
 * Draws a fixed 60-pixel-square, read-only grid cell that first paints a grey "NO PREVIEW" label
 * centred on a window-coloured background, then, if the bound data set holds an image for that
 * row, covers the label and draws the image centred instead. The image comes from the "Thumbnail"
 * column of the row with the same index in the FavForm.DSET_TABLE_NAME table of dataSet, so that
 * field must be set and the table's row order must match the grid's.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Windows;
using System.Data;

namespace ralrarex
{
    /// <summary>
    /// DataGridImageThumbColumn
    /// </summary>
	public sealed class DataGridImageColumn2 : DataGridColumnStyle
	{
		public static readonly int thumbWidth = 60;
		private static readonly string NO_PREVIEW = "NO PREVIEW";
		private static readonly Font NP_FONT = new Font("Arial", 6);

		public DataGridImageColumn2() : base()
		{
		}
		/// <summary>
		/// The edit hooks do nothing, and Commit always reports success without storing anything,
		/// so the cell cannot be changed.
		/// </summary>
		protected override void Abort(int rowNum)
		{
		}
		protected override bool Commit(CurrencyManager dataSource, int rowNum)
		{
			return true;
		}
		protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
		{
		}
		protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText)
		{
			base.Edit(source, rowNum, bounds, readOnly, instantText);
		}
		protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly)
		{
			base.Edit(source, rowNum, bounds, readOnly);
		}
		/// <summary>
		/// Minimum height, preferred height and preferred size all use thumbWidth, giving each row
		/// a 60 by 60 cell.
		/// </summary>
		protected override int GetMinimumHeight()
		{
			return thumbWidth;
		}
		protected override int GetPreferredHeight(Graphics g, object value)
		{
			return thumbWidth;
		}
		protected override Size GetPreferredSize(Graphics g, object value)
		{
			return new Size(thumbWidth, thumbWidth);
		}
		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, bool alignToRight)
		{
		}
		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum)
		{
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
		{
			base.Paint(g, bounds, source, rowNum, backBrush, foreBrush, alignToRight);
			DrawThumb(g, bounds, source, rowNum);
		}
		/// <summary>
		/// Any failure, such as a null dataSet, a missing table or a non-image value in the cell,
		/// is swallowed, so the cell keeps whatever was drawn before the failure.
		/// </summary>
		private void DrawThumb(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum)
		{
			try
			{
				this.BeginUpdate();
				Brush b = new SolidBrush(SystemColors.Window);
				g.FillRectangle(b, bounds);
				SizeF size = g.MeasureString(NO_PREVIEW, NP_FONT);
				b.Dispose();
				b = new SolidBrush(SystemColors.GrayText);
				Point pt = GetDrawPoint(bounds, (int)size.Width, (int)size.Height);
				g.DrawString(NO_PREVIEW, NP_FONT, b, pt.X, pt.Y);
				b.Dispose();
				Image image = null;
				try
				{
					image = (Image)dataSet.Tables[FavForm.DSET_TABLE_NAME].Rows[rowNum]["Thumbnail"];
				}
				catch
				{
				}
				// With no image the "NO PREVIEW" label stays; otherwise the background is filled
				// again to hide the label before the image is drawn at its own size, unscaled.
				if(null == image)
					return;
				b = new SolidBrush(SystemColors.Window);
				g.FillRectangle(b, bounds);
				b.Dispose();
				pt = GetDrawPoint(bounds, image.Width, image.Height);
				g.DrawImage(image, pt.X, pt.Y);
			}
			catch
			{
			}
			finally
			{
				this.EndUpdate();
			}
		}
		/// <summary>
		/// Centres a w by h box in bounds, moving it back to the left or top edge when it is larger
		/// than the cell, e.g. X=10, Width=60, w=40 gives 20, while w=80 gives 0 and is clamped to
		/// 10.
		/// </summary>
		private Point GetDrawPoint(Rectangle bounds, int w, int h)
		{
			Point pt = new Point();
			pt.X = bounds.X + (bounds.Width-w)/2;
			if(pt.X < bounds.X)
				pt.X = bounds.X;
			if(pt.X > bounds.X + bounds.Width)
				pt.X = bounds.X;
			pt.Y = bounds.Y + (bounds.Height-h)/2;
			if(pt.Y < bounds.Y)
				pt.Y = bounds.Y;
			if(pt.Y > bounds.Y + bounds.Height)
				pt.Y = bounds.Y;
			return pt;
		}
		internal System.Data.DataSet dataSet = null;
	}
}
