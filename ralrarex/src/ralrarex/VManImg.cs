/*
 * Holds the shared image-view state (zoom mode, pending rotation, and the size and percentage last
 * shown) and turns a loaded entry stream into the picture box image. PrepareData decodes the
 * stream once into the caller's cached bitmap, applies any pending rotation to that cache, scales
 * a clone through ZoomOp and records lastZoom and lastWidth for GetZoomString. SetImage then swaps
 * the shown image and disposes the one it replaced. Negative zoom values select fit modes;
 * non-negative ones are percentages clamped to 20–400.
 */
namespace ralrarex
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using System.IO;
    using belteren;


	internal sealed class VManImg
	{
        /// <summary>
        /// The fit modes are negative so the Zoom setter's clamp leaves them unchanged.
        /// </summary>
        internal static readonly int ZOOM_FIT = -1;
        internal static readonly int ZOOM_SCALE = -2;
        internal static readonly int ZOOM_FITX = -3;

        private static int zoom = ZOOM_FIT;
        internal static Image IMG_NOVIEW = null;
        internal static RotateFlipType rotateType = RotateFlipType.RotateNoneFlipNone;

        internal static int lastZoom = 0;
        internal static string lastWidth = null;
        internal static string lastDate = null;

        /// <summary>
        /// RT goes through Utils.GetMessage before it is drawn.
        /// </summary>
        private static readonly string RT = "Vosfhjtufsfe";
		
        private VManImg()
		{
		}

        internal static string GetZoomString()
        {
            // Fit modes append the computed percentage: a 1000x800 image shown 500 wide gives "Fit
            // 50% of 1000x800".
            if (zoom == ZOOM_FIT)
                return "Fit" + GetLastFitZoom();

            if (zoom == ZOOM_SCALE)
                return "Scale" + GetLastFitZoom();

            if (zoom == ZOOM_FITX)
                return "FitX" + GetLastFitZoom();
               
            return zoom.ToString() + "%" + GetLastSize();
        }

        private static string GetLastFitZoom()
        {
            // lastZoom is -9999 until a scaled image is known, and any negative value adds no
            // percentage.
            string z = lastZoom < 0 ? string.Empty : " " + lastZoom.ToString() + "%";

            z += GetLastSize();

            return z;
        }

        private static string GetLastSize()
        {
            if (lastWidth != null)
                return " of " + lastWidth;

            return string.Empty;
        }

        internal static bool IsNoPreview(Image m)
        {
            // Compares against the shared placeholder image; m must not be null.
            return m.Equals(IMG_NOVIEW);
        }

        internal static void ResetRotate()
        {
            rotateType = RotateFlipType.RotateNoneFlipNone;
        }

        internal static int Zoom
        {
            get { return zoom; }
            set 
            {
                // Percentages are clamped, so 10 becomes 20 and 500 becomes 400; negative fit
                // modes are stored unchanged.
                if (value >= 0)
                {
                    if (value < 20)
                        value = 20;

                    if (value > 400)
                        value = 400;
                }
                zoom = value; 
            }
        }

        internal static bool IsZoomFit(int z)
        {
            if (z == ZOOM_FIT || z == ZOOM_SCALE || z == ZOOM_FITX)
                return true;

            return false;
        }

        /// <summary>
        /// Steps through fit (-1), 100, 200, 300 and 400 and returns the value without storing it.
        /// Any other value, such as 150 or ZOOM_SCALE, jumps to fit going up and to 400 going down;
        /// 400 going up and -1 going down stay put.
        /// </summary>
        internal static int GetNextZoom(bool up)
        {
            int z = Zoom;

            if (up)
            {
                switch (z)
                { 
                    case 100: z = 200; break;
                    case 200: z = 300; break;
                    case 300: z = 400; break;
                    case 400: break;
                    case -1: z = 100; break;
                    default: z = -1; break;
                }
            }
            else
            {
                switch (z)
                {
                    case 200: z = 100; break;
                    case 300: z = 200; break;
                    case 400: z = 300; break;
                    case 100: z = -1; break;
                    case -1: break;
                    default: z = 400; break;
                }
            }

            return z;
        }

        /// <summary>
        /// Toggles between fit and 100%; any other value, such as 250, goes to fit.
        /// </summary>
        internal static void ResetZoom()
        {
            if (Zoom == ZOOM_FIT)
                Zoom = 100;
            else
                Zoom = ZOOM_FIT;
        }

        internal static Image PrepareData(MemoryStream data, ref Bitmap originalBMP, int imgZoom, RotateFlipType rType)
        {
            if (data == null)
                return IMG_NOVIEW;

            // Rewinds because the same stream is decoded again on later re-renders.
            data.Seek(0, SeekOrigin.Begin);

            Image newImg = null;

            try
            {
                // The stream is decoded once per load and kept through the ref parameter, so reuse
                // requests rotate and rescale the cached bitmap without decoding again.
                if (originalBMP == null)
                {
                    originalBMP = new Bitmap(data);

                    // DrawData paints onto the cached bitmap, so what it draws stays through every
                    // re-render of this load.
                    if (Create.listWidth < 200)
                        DrawData(originalBMP);
                }

                // The rotated copy replaces the cache and therefore adds up: two 90-degree
                // requests leave it at 180. A copy is rotated, not the cache in place: libgdiplus
                // crashes rotating a bitmap that has been drawn on and leaves a drawn-on one
                // unflipped; Clone drops the property items, so they are copied for the date.
                // ResetRotate clears the shared setting so the next reuse does not rotate again.
                if (rType != RotateFlipType.RotateNoneFlipNone)
                {
                    if (originalBMP != null)
                    {
                        Bitmap rotated = originalBMP.Clone(new Rectangle(0, 0, originalBMP.Width, originalBMP.Height), originalBMP.PixelFormat);
                        foreach (System.Drawing.Imaging.PropertyItem p in originalBMP.PropertyItems)
                            rotated.SetPropertyItem(p);
                        originalBMP.Dispose();
                        originalBMP = rotated;
                        originalBMP.RotateFlip(rType);
                    }

                    ResetRotate();
                }

                // Scaling works on a clone, so the cached bitmap itself is never passed to ZoomOp.
                Bitmap clonedBMP = (Bitmap)originalBMP.Clone();

                int originalWidth = -1;
                int originalHeight = -1;

                lastDate = null;

                if (clonedBMP != null)
                {
                    originalWidth = clonedBMP.Width;
                    originalHeight = clonedBMP.Height;
                    lastDate = ImgData.GetImgDate(clonedBMP, false);
                }

                newImg = ZoomOp.Zoom(VMan.panelView, clonedBMP, imgZoom);

                // -9999 and null mark the size and percentage as unknown until the step below
                // succeeds.
                lastZoom = -9999;
                lastWidth = null;

                try
                {
                    if (originalWidth > 0 && newImg != null)
                    {
                        lastWidth = originalWidth.ToString() + "x" + originalHeight.ToString();

                        // In fit modes the percentage comes from the widths: a 1600-wide original
                        // shown 400 wide gives 25.
                        if (imgZoom < 0)
                            lastZoom = (newImg.Width * 100) / originalWidth;
                        else
                            lastZoom = imgZoom;
                    }
                }
                catch { }
            }
            catch 
            {
                // Any decode or scaling failure, for example an entry that is not an image, yields
                // the placeholder image.
                newImg = IMG_NOVIEW;
                lastZoom = -9999;
                lastWidth = null;
            }

            return newImg;
        }

        internal static void SetImage(PictureBox pBox, Image m)
        {
            Image last = null;

            try
            {
                // The previous image is kept for disposal unless it is the shared placeholder,
                // which must stay usable.
                if (pBox.Image != null && !IsNoPreview(VMan.pBox.Image))
                    last = pBox.Image;
            }
            catch { }

            try
            {
                VMan.pBox.Image = null;

                if (m == null)
                    pBox.Image = IMG_NOVIEW;
                else
                    pBox.Image = m;

                // The scroll area is sized to the new image so the panel can scroll it; a null
                // image leaves it at zero.
                VMan.panelView.AutoScroll = true;
                VMan.panelView.AutoScrollMinSize = new System.Drawing.Size(0, 0);

                if (m != null)
                    VMan.panelView.AutoScrollMinSize = m.Size;
            }
            catch { }

            // Disposed only after the picture box no longer refers to it.
            if (last != null)
            {
                try
                { last.Dispose(); }
                catch { }
            }
        }

        internal static Bitmap DrawData(Bitmap b)
        {
            if (b == null)
                return b;

            // Images of 80 px or less on either side are returned unchanged.
            if (b.Width <= 80 || b.Height <= 80)
                return b;

            int minSize = Math.Min(b.Width, b.Height);

            if (minSize <= 70)
                return b;

            int scale = 5;
            // A square half the shorter side is centred: 400x300 gives size 150 at x 125, y 75.
            int size = scale * minSize / 10;
            int x = (b.Width - size) / 2;
            int y = (b.Height - size) / 2;

            if (x < 0 || y < 0)
                return b;

            Graphics g = null;
            Brush br = null;

            try
            {
                g = Graphics.FromImage(b);

                // Menu image 2 is drawn scaled into the square, then the text is drawn in yellow
                // at the square's top-left corner.
                g.DrawImage(Utils.GetMenuImage(2), x, y, size, size);

                br = new SolidBrush(Color.Yellow);

                string s = Utils.GetMessage(RT);

                SizeF sz = g.MeasureString(s, brinotec.pFont);

                g.DrawString(s, brinotec.pFont, br, new RectangleF(x, y, sz.Width, sz.Height), new StringFormat());
            }
            catch { }
            finally
            {
                // The Graphics and brush are disposed here; the bitmap is changed in place and
                // returned.
                if (g != null)
                    g.Dispose();

                g = null;

                if (br != null)
                    br.Dispose();
            }

            return b;
        }
	}
}
