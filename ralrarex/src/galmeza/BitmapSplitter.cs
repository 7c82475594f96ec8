/*
 * Cuts a bitmap into a rows-by-cols grid of equally sized tile bitmaps and builds a matching
 * whole-image preview. Split and MakeThumbBitmap both first pass the held source bitmap to
 * ralrarex.ResizeBMP.Fit with the requested width and height. From then on they work only on the
 * bitmap that call returns. Split copies each grid cell through GetPartAt into a new bitmap that
 * the caller receives, then disposes its working bitmap and Graphics before returning.
 * MakeThumbBitmap instead returns its working bitmap, after drawing red lines where the grid's
 * leftover pixels begin.
 */
using System;

using System.Windows.Forms;
using System.Drawing;


namespace galmeza
{
    /// <summary>
    /// Splits a bitmap (zoomed or not) into miniature bitmaps (parts).
    /// This will not modify the original bitmap.
    /// It should works with images having any pixel format.
    /// </summary>
    public class BitmapSplitter : IDisposable
    {
        /// <summary>
        /// The original bitmap to split
        /// </summary>
        private Bitmap bitmap = null; // original bitmap is never modified

        /// <summary>
        /// Initializes a new instance of the BitmapSplitter class
        /// </summary>
        /// <param name="b">A valid bitmap object</param>
        public BitmapSplitter(Bitmap b)
        {
            // cannot operate if null
            if (b == null)
            {
                // A null source is rejected here so every later member can read bitmap.Width and
                // bitmap.Height without a check. A plain Exception is thrown, not
                // ArgumentNullException.
                throw new Exception("null bitmap");
            }

            // grab the original source bitmap to be splitted
            this.bitmap = b;
        }

        /// <summary>
        /// Wrapper
        /// </summary>
        public void Dispose()
        {
            // Dispose and Close release nothing: the source bitmap stays with the caller, and the
            // tiles returned by Split go to whoever received them.
            Close();
        }

        /// <summary>
        /// Closes the BitmapSplitter; the source bitmap is not owned here and is not disposed
        /// </summary>
        public void Close()
        {
        }

        /// <summary>
        /// Split the source bitmap no resize into several miniature "bitmaps"
        /// </summary>
        /// <param name="rows">Rows number</param>
        /// <param name="cols">Columns number</param>
        /// <returns>Returns the array of splitted bitmaps parts, it could be null or empty</returns>
        public Bitmap[,] Split(int rows, int cols)
        {
            // Passing the source's own width and height means both size bounds in the main
            // overload pass for any source at least one pixel in size.
            return Split(rows, cols, bitmap.Width, bitmap.Height);
        }

        /// <summary>
        /// Split the source bitmap zoomed into several miniature "bitmaps"
        /// </summary>
        /// <param name="rows">Rows number</param>
        /// <param name="cols">Columns number</param>
        /// <param name="zWidth">The zoom-width</param>
        /// <param name="zHeight">The zoom-height</param>
        /// <returns>Returns the array of splitted bitmaps parts</returns>
        public Bitmap[,] Split(int rows, int cols, int zWidth, int zHeight)
        {
            if (rows <= 0 || cols <= 0)
            {
                throw new Exception("row / col must be > 0");
            }
            // The requested size may only shrink the image. zWidth and zHeight must lie in
            // 1..source size, so for a 400 x 300 source, 400 x 300 is the largest accepted pair
            // and 401 x 300 throws.
            if (zWidth <= 0 || zWidth > bitmap.Width || zHeight <= 0 || zHeight > bitmap.Height)
            {
                throw new Exception("wrong zoom");
            }

            // make a zoomed copy of the source bitmap - we must not modify the source bitmap!
            // work with a copy of master bitmap to leave the client master bitmap untouched
            Bitmap zBitmap = null;

            // new array of parts i.e. bitmaps to split the source bitmap in
            Bitmap[,] btmps = new Bitmap[rows, cols];

            // graphic object for splitted bitmaps
            Graphics gSrc = null;

            // The finally block below runs whether the loop finishes or throws, so the working
            // bitmap and its Graphics are disposed on every path.
            try
            {
                // zoom
                zBitmap = ralrarex.ResizeBMP.Fit(bitmap, zWidth, zHeight);

                // get the size of a single part
                int partWidth = zBitmap.Width / cols;
                // Integer division drops the remainder. A 805 x 603 result with 8 cols and 6 rows
                // gives 100 x 100 parts, and the rightmost 5 and bottom 3 pixels are copied into
                // no part.
                int partHeight = zBitmap.Height / rows;


                // check
                if (partWidth <= 0 || partHeight <= 0)
                {
                    // This catches grids with more rows or columns than pixels. For example, 3
                    // cols on a 2-pixel-wide result would give partWidth 0, which new Bitmap
                    // cannot accept.
                    throw new Exception("wrong part size");
                }


                // we are using the src bitmap (zoomed) graphics here to grab the part portions out
                gSrc = Graphics.FromImage(zBitmap);


                // split the zoomed source bitmap into parts of partWidth by partHeight
                for (int r = 0; r < rows; r++)
                {
                    // on rows
                    int ySrc = r * partHeight;

                    // loop on columns
                    for (int c = 0; c < cols; c++)
                    {
                        // on columns
                        int xSrc = c * partWidth;


                        // go for it
                        btmps[r, c] = GetPartAt(
                            zBitmap,
                            gSrc,
                            xSrc,
                            ySrc,
                            partWidth,
                            partHeight);
                    }
                }
            }
            finally
            {
                // make sure of releasinmg this resource
                if (gSrc != null) { gSrc.Dispose(); }
                gSrc = null;

                // Disposing the working bitmap here does not affect the result, because each
                // part's pixels were already drawn into its own new bitmap.
                if (zBitmap != null) { zBitmap.Dispose(); }
                zBitmap = null;
            }

            // done
            return btmps;
        }

        /// <summary>
        /// Builds the preview at the source's full size, the same default as the two-argument
        /// Split.
        /// </summary>
        internal Bitmap MakeThumbBitmap(int rows, int cols)
        {
            return MakeThumbBitmap(rows, cols, bitmap.Width, bitmap.Height);
        }

        /// <summary>
        /// Returns the working bitmap itself, so the caller owns it and must dispose it. Unlike
        /// Split, no arguments are validated here: rows or cols of 0 make the modulo below throw
        /// DivideByZeroException.
        /// </summary>
        internal Bitmap MakeThumbBitmap(int rows, int cols, int zWidth, int zHeight)
        {
            // make a zoomed copy of the source thumbnails bitmap
            // work with a copy of master bitmap to leave the client master bitmap untouched
            Bitmap zBitmap = null; // zoomed thumbnails bitmap

            Graphics gSrc = null;
            Pen p = null;

            try
            {
                // zoom
                zBitmap = ralrarex.ResizeBMP.Fit(bitmap, zWidth, zHeight);


                // test right margin
                int rm = zBitmap.Width % cols;
                // rm and bm are the pixels left over after the grid, the same remainders Split
                // discards. For example, 805 wide with 8 cols gives rm 5.
                int bm = zBitmap.Height % rows;


                // draw shadow on right margin and bottom margin
                if (rm > 0 || bm > 0)
                {
                    // get right margin line positions
                    int rmpos = zBitmap.Width - rm;
                    // For 805 wide and rm 5, the vertical line is drawn at x 800, where Split's
                    // leftover margin begins. When only one remainder is nonzero, the other
                    // position is width or height, outside the bitmap, so that line shows
                    // nothing.
                    int bmpos = zBitmap.Height - bm;


                    // make the graphics object to operate inside this bitmap
                    gSrc = Graphics.FromImage(zBitmap);


                    // red pen to draw pseudo shadows
                    p = new Pen(Color.Red);


                    // draw vertical shadow line
                    if (rmpos > 0)
                    {
                        // draw right shadow
                        gSrc.DrawLine(p, rmpos, 0, rmpos, zBitmap.Height);
                    }

                    if (bmpos > 0)
                    {
                        // draw bottom shadow
                        gSrc.DrawLine(p, 0, bmpos, zBitmap.Width, bmpos);
                    }
                }
            }
            finally
            {
                // make sure of releasing this resource
                if (gSrc != null) { gSrc.Dispose(); }

                // make sure of releasing this resource
                if (p != null) { p.Dispose(); }
            }

            // A bitmap is returned even when no lines were drawn, so the caller always has one to
            // dispose.
            return zBitmap;
        }


        /// <summary>
        /// Copies a part of the given bitmap into a new bitmap
        /// </summary>
        /// <param name="b"></param>
        /// <param name="gSrc"></param>
        /// <param name="partWidth"></param>
        /// <param name="partHeight"></param>
        /// <returns></returns>
        private Bitmap GetPartAt(
            Bitmap b, Graphics gSrc, int xSrc, int ySrc, int partWidth, int partHeight)
        {
            // make the bitmap object b architecture for the new target part
            Bitmap dstPart = new Bitmap(partWidth, partHeight, b.PixelFormat);

            // and the part graphics object that will be painted with the srcBtmap from point sPOINT
            Graphics dstPartG = null;

            // Each part is a fresh bitmap with the source's pixel format. DrawImage copies the
            // partWidth x partHeight block at (xSrc, ySrc) to the part's origin. For row 1, col 2
            // with 100 x 100 parts, that is the block starting at (200, 100).
            try
            {
                // make the graphics object to operate inside this bitmap
                dstPartG = Graphics.FromImage(dstPart);

                // destination rectangle on the part (paint it all)
                Rectangle dstR = new Rectangle(0, 0, partWidth, partHeight);

                // grab an area from the src image
                dstPartG.DrawImage(b, dstR, xSrc, ySrc, partWidth, partHeight, GraphicsUnit.Pixel);

                // make drawing
                dstPartG.Flush();
            }
            finally
            {
                // Only the Graphics is released here. dstPart goes back to Split and ends up in
                // the result array.
                if (dstPartG != null) { dstPartG.Dispose(); }
            }

            // done
            return dstPart;
        }
    }
}
