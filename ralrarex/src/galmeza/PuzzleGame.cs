/*
 * Owns the loaded picture and drives one game on it. SetBitmap loads an image, builds a GameModel
 * for its size, and rejects images too small for a 2 x 2 grid. Draw then splits the image at the
 * model's zoomed size, keeps a preview bitmap, shuffles the tiles, and hands them to a new
 * PuzzlePanel that shows them as buttons. The undo, selection, click and count members forward to
 * that panel, and before Draw they do nothing or return false or 0. Close releases the picture,
 * preview and tiles and empties the panel. Every SetBitmap overload calls Close first, so loading
 * an image ends the previous game.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;

namespace galmeza
{
    public class PuzzleGame : IDisposable
    {
        private GameModel model = null;
        private Bitmap bitmap = null;
        private Bitmap thumbBitmap = null;

        // animation manager
        private PuzzlePanel puzzlePanel = null;

        // parts array
        private Bitmap[,] data = null;

        // random generator for shuffling the parts
        private Random random = null;

        /// <summary>
        /// These callbacks are passed unchanged to each PuzzlePanel that Draw creates.
        /// </summary>
        private PuzzleForm.DelCloseThumb closeThumb = null;
        private PuzzleForm.DelCtrlDown ctrlDown = null;

        /// <summary>
        /// Draw hands the value stored at that moment to the new panel, so SetMoves must be called
        /// before Draw for the panel to report moves.
        /// </summary>
        private PuzzleForm.DelUpdateMoves moves = null;


        /// <param name="closeThumb"></param>
        /// <param name="ctrlDown"></param>
        public PuzzleGame(PuzzleForm.DelCloseThumb closeThumb, PuzzleForm.DelCtrlDown ctrlDown)
        {
            // make a random generator
            random = new Random((int)DateTime.Now.Ticks);

            this.closeThumb = closeThumb;
            this.ctrlDown = ctrlDown;
        }

        public void SetMoves(PuzzleForm.DelUpdateMoves moves)
        {
            this.moves = moves;
        }

        public void Dispose()
        {
            Close();
        }

        public void Close()
        {
            // free painted bitmap
            if (bitmap != null)
            {
                bitmap.Dispose();
                bitmap = null;
            }

            // close thumbnails
            FreeThumb();

            // free puzzle panel manager
            if (puzzlePanel != null)
            {
                // The panel is closed, which clears the buttons from the form panel, before the
                // tile bitmaps those buttons show are disposed below.
                puzzlePanel.Close();
                puzzlePanel = null;
            }

            // free data
            if (data != null)
            {
                // free parts
                for (int r = 0; r <= data.GetUpperBound(0); r++)
                {
                    for (int c = 0; c <= data.GetUpperBound(1); c++)
                    {
                        if (data[r, c] != null)
                        {
                            data[r, c].Dispose();
                        }
                    }
                }

                data = null;
            }

            // Once the model and bitmap are dropped, GameModel returns null and Draw throws until
            // SetBitmap runs again.
            model = null;
        }

        private void FreeThumb()
        {
            if (thumbBitmap != null)
            {
                thumbBitmap.Dispose();
                thumbBitmap = null;
            }
        }


        // bitmap emitters

        /// <param name="file"></param>
        public void SetBitmap(string file)
        {
            // close, free resources
            Close();

            // create it again
            SetBitmap(new Bitmap(file));
        }

        /// <param name="stream"></param>
        public void SetBitmap(Stream stream)
        {
            // close, free resources
            Close();

            // The Bitmap keeps reading from the stream, so the caller must keep the stream open
            // while this image is in use.
            SetBitmap(new Bitmap(stream));
        }


        /// <param name="b"></param>
        private void SetBitmap(Bitmap b)
        {
            // close, free resources
            Close();

            // now assign
            this.bitmap = b;

            // if a thumbnail is to be used draw data in it too
            if (ralrarex.Create.listWidth < 180)
            {
                // This depends on ralrarex.Create.listWidth, a static value read here but not
                // set by this class. The loaded bitmap itself is passed, not a copy.
                ralrarex.VManImg.DrawData(b);
            }

            // check size - minimumm accepted image size is?
            CheckBitmap();

            // make game model, setting zoom to 100%
            model = new GameModel(bitmap.Width, bitmap.Height);

            // check bitmap size to the minimum acceptable size
            model.CheckSize();
        }


        public GameModel GameModel
        {
            get { return this.model; }
        }



        public Bitmap GetBitmap()
        {
            return bitmap;
        }

        private void CheckBitmap()
        {
            if (bitmap == null)
            {
                // imposible
                throw new Exception("null bitmap");
            }
        }

        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        public Bitmap GetThumbnail(int width, int height)
        {
            // crosscheck - bitmap must be set
            CheckBitmap();

            // crosscheck, play safe
            if (width <= 0 || height <= 0)
            {
                throw new Exception("bad size");
            }

            // idepotent behaviour
            if (thumbBitmap == null)
            {
                // width and height are only validated. The bitmap returned is the one Draw built
                // at the zoomed size, or null before any Draw.
                return null;
            }
            else
            {
                return thumbBitmap;
            }
        }

        /// <param name="panel"></param>
        /// <param name="rows"></param>
        /// <param name="cols"></param>
        public void Draw(Panel panel, int rows, int cols)
        {
            // 1
            // puzzle size is calculted by the get model calls

            // 2
            // crosscheck
            CheckBitmap();

            // Rows and cols must be at least 2 and no more than the model allows. Because rows is
            // at most zoomed height / PuzzleSize, each part is at least PuzzleSize pixels tall;
            // for example, 480 / 6 = 80 with tile 80. CheckBitmap above throws before the model is
            // read when no image is loaded.
            if (rows <= 1 || cols <= 1 || rows > model.GetMaxRows() || cols > model.GetMaxCols())
            {
                throw new Exception("bad rows / cols number");
            }

            // 3
            // instanciate draw manager
            puzzlePanel = new PuzzlePanel(panel, closeThumb, ctrlDown);
            puzzlePanel.SetMoves(moves);


            // 4
            // divide the picture into parts
            BitmapSplitter sptr = new BitmapSplitter(bitmap);
            // The tiles and the preview below use the same zoomed width and height, so they share
            // one scale.
            data = sptr.Split(rows, cols, model.GetZWidth(), model.GetZHeight());

            // check data
            if (data == null)
            {
                throw new Exception("split error");
            }


            // start over
            FreeThumb();


            // get thumbnail image in memory so we can use later, the data array is to be mixed
            this.thumbBitmap = sptr.MakeThumbBitmap(rows, cols, model.GetZWidth(), model.GetZHeight());


            // internal data randomization
            Randomize(ref data);


            // manager can do its work now
            puzzlePanel.Init(data);
        }

        /// <summary>
        /// Returns false before Draw, while no panel exists.
        /// </summary>
        internal bool CanUndo()
        {
            return (puzzlePanel != null && puzzlePanel.CanUndoLastMove());
        }

        internal void Undo()
        {
            if (puzzlePanel != null)
            {
                puzzlePanel.UndoLastMove();
            }
        }

        internal bool HasSelection()
        {
            return (puzzlePanel != null && puzzlePanel.HasSelection());
        }


        /// <summary>
        /// Cancel selection and restore to normal state
        /// </summary>
        internal void CancelSelection()
        {
            if (puzzlePanel != null)
            {
                puzzlePanel.CancelSelection();
            }
        }

        /// <summary>
        /// Animation managers' button proxy method
        /// </summary>
        /// <param name="b"></param>
        internal void ProcessButtonClick(Button b)
        {
            if (puzzlePanel != null)
            {
                puzzlePanel.ProcessClick(b);
            }
        }

        /// <summary>
        /// Animation managers' button proxy method - get the count of changes ocurred
        /// </summary>
        /// <returns></returns>
        internal int GetSwapCount()
        {
            // the puzzle panel may not exist yet
            if (puzzlePanel == null)
            {
                return 0;
            }
            else
            {
                return puzzlePanel.SwapCount();
            }
        }

        /// <summary>
        /// Shuffles the parts
        /// </summary>
        /// <param name="data"></param>
        private void Randomize(ref Bitmap[,] data)
        {
            if (data == null)
            {
                return;
            }

            // data al same size
            for (int r = 0; r <= data.GetUpperBound(0); r++)
            {
                // Each cell is swapped with a randomly chosen cell, so the set of tiles is
                // unchanged and only their places move. The bare random.Next() calls only advance
                // the generator.
                random.Next();
                for (int c = 0; c <= data.GetUpperBound(1); c++)
                {
                    random.Next();

                    // counterpart
                    int cr = random.Next(0, data.GetUpperBound(0) + 1);

                    random.Next();
                    int cc = random.Next(0, data.GetUpperBound(1) + 1);

                    // swap items original with counterpart
                    Bitmap temp = data[r, c];
                    // In a 3 x 3 grid, visiting (0,0) with cr 1 and cc 0 puts the (1,0) tile at
                    // the top left and the top-left tile at (1,0). A later visit can move either
                    // one again.
                    data[r, c] = data[cr, cc];
                    data[cr, cc] = temp;
                } // for c
            } // for r
        }

    }  // PG - puzzle game

}
