/*
 * Shrinks bitmaps to fit a box while keeping the aspect ratio, and draws with GDI+ quality
 * settings held in static fields. SetQuality changes those fields for all later Resize calls.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Drawing2D=System.Drawing.Drawing2D;

namespace ralrarex
{
	/// <summary>
	/// Summary description for ResizeBMP.
	/// </summary>
	internal sealed class ResizeBMP {
		private ResizeBMP() {
		}

		static Drawing2D.CompositingQuality QUALITY = Drawing2D.CompositingQuality.Default;
		static Drawing2D.InterpolationMode IMODE = Drawing2D.InterpolationMode.Default;
		static Drawing2D.SmoothingMode SMODE = Drawing2D.SmoothingMode.Default;

		/// <summary>
		/// Only images larger than the box are scaled; smaller ones are copied, so the caller
		/// always receives a new bitmap to dispose.
		/// </summary>
		internal static Bitmap Fit(Bitmap b, int pw, int ph) {
			if (b.Size.Width > pw || b.Size.Height > ph) {
				return Scale(b, pw, ph);
			} else {
				return new Bitmap(b);
			}
		}

		/// <summary>
		/// Scale image using target width
		/// </summary>
		/// <param name="pw">target width</param>
		internal static Bitmap ScaleX(Bitmap b, int pw) {
			// Uses the original height as the height limit, so in practice only the width
			// constrains the result.
			return Scale(b, pw, b.Height);
		}

		internal static Bitmap Scale(Bitmap b, int pw, int ph) {
			int bw = b.Size.Width;
			int bh = b.Size.Height;
			int nbw = 0;
			int nbh = 0;
			ScaleSize(bw, bh, pw, ph, ref nbw, ref nbh);
			return Resize(b, nbw, nbh);
		}

		/// <summary>
		/// Fills the limiting side first: portrait images take height ph, landscape or square
		/// images take width pw. If the other side then overflows, it is clamped and the first side
		/// recomputed. With integer division, 800x200 in a 100x100 box gives 100x25, and 300x600
		/// gives 100x200.
		/// </summary>
		internal static void ScaleSize(int bw, int bh, int pw, int ph, ref int nbw, ref int nbh) {
			nbw = 0;
			nbh = 0;
			bool h = false;
			if (bh > bw) {
				h = true;
			}
			if (h) {
				nbh = ph;
				nbw = nbh*bw/bh;
				if (nbw > pw) {
					nbw = pw;
					nbh = nbw*bh/bw;
				}
			} else {
				nbw = pw;
				nbh = nbw*bh/bw;
				if (nbh > ph) {
					nbh = ph;
					nbw = nbh*bw/bh;
				}
			}
		}

		/// <summary>
		/// Any positive value selects speed-oriented modes; zero or negative restores the defaults.
		/// </summary>
		internal static void SetQuality(int i) {
			if (i > 0) {
				QUALITY = Drawing2D.CompositingQuality.HighSpeed;
				IMODE	= Drawing2D.InterpolationMode.Low;
				SMODE   = Drawing2D.SmoothingMode.HighSpeed;
			} else {
				QUALITY = Drawing2D.CompositingQuality.Default;
				IMODE	= Drawing2D.InterpolationMode.Default;
				SMODE   = Drawing2D.SmoothingMode.Default;
			}
		}

		internal static Bitmap Resize(Bitmap b, int nw, int nh) {
			// Sizes can truncate to zero in ScaleSize; this returns null rather than creating an
			// empty bitmap.
			if (nw <= 0 || nh <= 0) {
				return null;
			}
			Bitmap resize = new Bitmap(nw, nh);
			Graphics gr = null;
			try {
				gr = Graphics.FromImage(resize);
				gr.CompositingQuality = QUALITY;
				gr.InterpolationMode = IMODE;
				gr.SmoothingMode	 = SMODE;
				gr.DrawImage(b, 0, 0, nw, nh);
			} finally {
				if (gr!=null) {
					gr.Dispose();
				}
			}
			return resize;
		}
	}
}
