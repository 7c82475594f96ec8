/*
 * Scales the preview image for the current zoom mode. Fit (-1) fills the panel keeping the
 * ratio, Scale (-2) only shrinks images larger than the panel, FitX (-3) fills the panel's width,
 * and any other value is a percentage (20-400). CanZoom is false while a Zoom call is running,
 * so resize events do not queue more redraws meanwhile.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ralrarex
{
	internal sealed class ZoomOp
	{
		private static volatile bool busy = false;

		private ZoomOp()
		{
		}

		internal static bool CanZoom
		{
			get { return !busy; }
		}

		/// <summary>
		/// Returns the scaled image; clone is returned itself when no scaling is needed and is
		/// disposed otherwise.
		/// </summary>
		internal static Image Zoom(Panel panel, Bitmap clone, int zoom)
		{
			if(clone == null) return null;
			busy = true;
			try{
				Size s = panel.ClientSize;
				Bitmap b;
				if(zoom == VManImg.ZOOM_FIT){
					b = ResizeBMP.Scale(clone, s.Width, s.Height);
				}else if(zoom == VManImg.ZOOM_SCALE){
					b = (clone.Width > s.Width || clone.Height > s.Height) ? ResizeBMP.Scale(clone, s.Width, s.Height) : clone;
				}else if(zoom == VManImg.ZOOM_FITX){
					int w = s.Width;
					// a picture taller than the panel gets a vertical scroll bar, which takes width
					if(clone.Height * w / clone.Width > s.Height) w -= SystemInformation.VerticalScrollBarWidth;
					b = ResizeBMP.Resize(clone, w, clone.Height * w / clone.Width);
				}else if(zoom == 100){
					b = clone;
				}else{
					b = ResizeBMP.Resize(clone, clone.Width * zoom / 100, clone.Height * zoom / 100);
				}
				// sizes that round to zero (a collapsed panel) keep the original
				if(b == null) return clone;
				if(b != clone) clone.Dispose();
				return b;
			}finally{
				busy = false;
			}
		}
	}
}
