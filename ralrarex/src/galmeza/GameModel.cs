/*
 * Holds the image's original width and height and derives from them the zoom, the tile size in
 * pixels, and the rows and columns of the puzzle grid. The property setters clamp each value to a
 * range computed from the others, and they cascade. Setting Zoom re-applies PuzzleSize, and
 * setting PuzzleSize resets Rows and Cols to the most that fit, so the grid starts as large as the
 * current tile size allows. The Get methods expose these limits and the zoomed and margin-trimmed
 * sizes used for splitting. State packs zoom, tile size, rows and cols into a four-element array.
 */
using System;

namespace galmeza
{
    public sealed class GameModel
    {
        // we don't want zoomed puzzles to have pieces smaller than this
        private static readonly int MIN_PUZZ_SIZE = 50; // in pixels
        /// <summary>
        /// This is the lowest rows and cols count. It also divides the shorter zoomed side in
        /// GetMaxPuzzleSize, so a tile can be at most half of that side.
        /// </summary>
        private static readonly int MIN_ROWCOLS = 2;    // in pieces number

        /// <summary>
        /// Image widht and wight before zooming
        /// </summary>
        int bw = 0;
        int bh = 0;

        /// <summary>
        /// Read by GetMaxRows, GetMaxCols and the zoomed-size getters. It stays at 100 unless Zoom
        /// or State changes it.
        /// </summary>
        private int zoom = 100; // regular 100 only for the present

        private int puzzleSize = MIN_PUZZ_SIZE;

        public int[] State
        {
            get
            {
                // A new array is returned on each call, in the order zoom, puzzleSize, rows, cols.
                // Changing it does not affect the model.
                return new int[4] { zoom, puzzleSize, rows, cols };
            }
            set
            {
                if (value == null || value.Length != 4)
                {
                    throw new Exception("state");
                }

                // Unlike the property setters, these values are stored as given, with no clamping
                // and no cascade. A saved state therefore restores the exact grid, even one below
                // the current maxima.
                zoom = value[0];
                puzzleSize = value[1];
                rows = value[2];
                cols = value[3];
            }
        }

        /// <param name="bw"></param>
        /// <param name="bh"></param>
        public GameModel(int bw, int bh)
        {
            this.bw = bw;
            this.bh = bh;

            // setting the puzzle size to grab the full zoom auto rows and cols available
            PuzzleSize = 80;
            Rows = GetMaxRows();
            Cols = GetMaxCols();
        }

        internal void CheckSize()
        {
            // Rejects images that cannot hold a 2 x 2 grid at the current tile size. The
            // constructor does not throw for these, because the Rows and Cols setters raise values
            // below 2 back to 2. For example, with 90 x 90, the tile size ends at 50 and max rows
            // is 90 / 50 = 1 < 2, so this throws and reports 100 x 100 as the minimum.
            if (bw <= 0 || bh <= 0 || GetMaxRows() < GetMinRows() || GetMaxCols() < GetMinCols())
            {
                int x = MIN_ROWCOLS * GetMinPuzzleSize();
                throw new Exception(
                    "Image is too small for a puzzle!" + "\r\n\r\n" +
                    "Image size is " + bw + " x " + bh + " pixels." + "\r\n\r\n" +
                    "Minimum required image size is " + x + " x " + x + " pixels!"
                    );
            }
        }

        /// <summary>
        /// Gets set the zoom percentage 0 - 100%
        /// </summary>
        /// <remarks>Zoom of 25% means 25%*4=100% the original image size</remarks>
        public int Zoom
        {
            set
            {
                if (value > GetMaxZoom())
                {
                    value = GetMaxZoom();
                }
                if (value < GetMinZoom())
                {
                    value = GetMinZoom();
                }
                zoom = value;
                // Changing zoom changes the tile limits, so OnZoomChange re-applies the tile size
                // and regrows Rows and Cols. Any rows or cols set before are replaced.
                OnZoomChange();
            }
            get { return zoom; }
        }

        /// <summary>
        /// Gets set the puzzle piece size in pixels
        /// </summary>
        public int PuzzleSize
        {
            set
            {
                // check max

                // zoomed to 100%
                // but user sets puzzle size to i.e 10000 (pixels) cross check this here shifting it to maximum allowed value
                if (value > GetMaxPuzzleSize()) { value = GetMaxPuzzleSize(); }

                // check min
                if (value < GetMinPuzzleSize()) { value = GetMinPuzzleSize(); }

                // The minimum is applied after the maximum. When the zoomed image's short side is
                // under 100 pixels, the tile size still ends at 50, even though that exceeds
                // GetMaxPuzzleSize.
                puzzleSize = value;

                // notify
                OnPuzzleSizeChange();
            }
            get { return puzzleSize; }
        }


        private int rows = MIN_ROWCOLS;

        public int Rows
        {
            get
            {
                return rows;
            }
            // Rows is clamped to 2..GetMaxRows, and the minimum wins. When fewer than two tiles
            // fit, rows stays 2 and it is CheckSize that reports the problem.
            set
            {
                // check max rows
                if (value > GetMaxRows())
                {
                    value = GetMaxRows();
                }

                // check min rows
                if (value < GetMinRows())
                {
                    value = GetMinRows();
                }
                rows = value;
                OnRowColChange();
            }
        }

        private int cols = MIN_ROWCOLS;

        public int Cols
        {
            get
            {
                return cols;
            }
            // Cols uses the same clamping as Rows, against GetMaxCols.
            set
            {
                // check max cols
                if (value > GetMaxCols())
                {
                    value = GetMaxCols();
                }

                // check min cols
                if (value < GetMinCols())
                {
                    value = GetMinCols();
                }
                cols = value;
                OnRowColChange();
            }
        }


        // methods

        private void OnZoomChange()
        {
            // regenerate puzzle size
            PuzzleSize = puzzleSize;

            Rows = GetMaxRows();
            Cols = GetMaxCols();
        }

        private void OnPuzzleSizeChange()
        {
            Rows = GetMaxRows();
            Cols = GetMaxCols();
        }

        /// <summary>
        /// Rows and cols changes trigger nothing further here.
        /// </summary>
        private void OnRowColChange()
        {

        }


        // these methods are useful to automatize the game set-up

        public int GetMaxZoom()
        {
            return 100;
        }

        public int GetMinZoom()
        {
            if (bw <= 0 || bh <= 0)
            {
                throw new Exception("wrong size");
            }

            // dinamic calculation
            int z1 = 2 * PuzzleSize * 100 / bw + 1;
            // This is the smallest zoom that still leaves two tiles on each side. For 640 x 480
            // with tile 80, z1 = 16000 / 640 + 1 = 26 and z2 = 16000 / 480 + 1 = 34, so 34 is
            // returned. At 34%, the height becomes 163, which gives 163 / 80 = 2 rows.
            int z2 = 2 * PuzzleSize * 100 / bh + 1;
            if (z1 > 100) { z1 = 100; } // check
            if (z2 > 100) { z2 = 100; } // check
            if (z1 < 1) { z1 = 1; } // check
            if (z2 < 1) { z2 = 1; } // check

            return Math.Max(z1, z2); // each minimum
        }

        /// <summary>
        /// Zoom fit a rectangle with pw x ph
        /// </summary>
        /// <param name="pw"></param>
        /// <param name="ph"></param>
        /// <returns>Returns the percentage if downscaling is needed, else returns MAX</returns>
        public int GetZoomFit(int pw, int ph)
        {
            // only downsizing considered!
            if (bw > pw || bh > ph)
            {
                int w = 0;
                int h = 0;

                // ScaleSize receives the original size and the target box and writes its results
                // into w and h. The zoom is then taken from the width ratio alone. For example, if
                // w comes back as 800 for a 1280-wide image, z is 80000 / 1280 = 62.
                ralrarex.ResizeBMP.ScaleSize(bw, bh, pw, ph, ref w, ref h);

                int z = w * 100 / bw;
                if (z < GetMinZoom()) { z = GetMinZoom(); } // check
                return z;
            }
            else
            {
                // An image that already fits in both directions is never enlarged, so 100 is
                // returned.
                return GetMaxZoom();
            }
        }

        /// <summary>
        /// Gets the maximum puzzle size according to zoom and MIN_ROWCOLS
        /// </summary>
        /// <returns></returns>
        public int GetMaxPuzzleSize()
        {
            // calc based on zoom and MIN_ROWCOLS
            int smallestSide = Math.Min(GetZHeight(), GetZWidth());
            // For 640 x 480 at 100%, this is 480 / 2 = 240 pixels, the largest tile that still
            // leaves two rows and two columns.
            return smallestSide / GetMinRows();
        }

        /// <summary>
        /// Gets the minimun puzzle size, it's a constant
        /// </summary>
        /// <returns></returns>
        public int GetMinPuzzleSize()
        {
            return MIN_PUZZ_SIZE;
        }


        /// <summary>
        /// Gets the maximum count of rows based on zoom, puzzle size and bmp data
        /// </summary>
        /// <returns></returns>
        public int GetMaxRows()
        {
            int h = bh * Zoom / 100;
            // The tile size sets only how many rows fit, not the exact part height. For 480 high
            // at 100% with tile 70, this gives 6 rows, and BitmapSplitter then makes each part 480
            // / 6 = 80 pixels tall.
            return h / PuzzleSize;
        }

        /// <summary>
        /// Gets the maximun count of cols based on zoom, puzzle size and bmp data
        /// </summary>
        /// <returns></returns>
        public int GetMaxCols()
        {
            int w = bw * zoom / 100;
            return w / PuzzleSize;
        }

        /// <summary>
        /// Gets the minimun count of rows, it's a constant
        /// </summary>
        /// <returns></returns>
        public int GetMinRows()
        {
            return MIN_ROWCOLS;
        }

        /// <summary>
        /// Gets the minimun count of cols it's a constant
        /// </summary>
        /// <returns></returns>
        public int GetMinCols()
        {
            return MIN_ROWCOLS;
        }

        /// <summary>
        /// Gets the pieces count in the (zoomed or not) bitmap
        /// </summary>
        public int GetPiecesCount()
        {
            // n = rows * cols;
            return Rows * Cols;
        }


        public int GetHeight()
        {
            return bh;
        }

        public int GetWidth()
        {
            return bw;
        }

        public int GetZHeight()
        {
            // Below 100%, the result is truncated. For example, 481 high at 50% gives 240.
            return (Zoom == 100) ? bh : bh * Zoom / 100;
        }

        public int GetZWidth()
        {
            return (Zoom == 100) ? bw : bw * Zoom / 100;
        }


        public int GetPuzzleHeight()
        {
            return GetZHeight() - GetMarginBottom();
        }

        public int GetPuzzleWidth()
        {
            return GetZWidth() - GetMarginRight();
        }

        public int GetMarginBottom()
        {
            // These are the pixels left below the last full row, the same remainder BitmapSplitter
            // drops. For 603 high with 6 rows, this gives 3, so GetPuzzleHeight is 600.
            return GetZHeight() % Rows;
        }

        public int GetMarginRight()
        {
            return GetZWidth() % Cols;
        }

    }  // GameModel
}
