/*
 * Shows the shuffled tiles as a grid of buttons on a given Panel and turns clicks into swaps. Init
 * creates one button per tile, tagged with its column and row, and builds sm from the same button
 * array. ProcessClick either passes the clicked button to sm.Add or calls sm.Swap with its tagged
 * position; each swap reported as successful is counted and sent to the moves callback. The
 * mouse-enter handler only sets the cursor. After a random 10 to 15 clicks, the closeThumb
 * callback runs and the main form's DoShow is invoked. Close removes the buttons and resets the
 * swap count, and Init calls it first.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace galmeza
{
    /// <summary>
    /// Animation manager
    /// </summary>
    public sealed class PuzzlePanel : IDisposable
    {

        // information pseudo container
        private Panel panel = null;

        // for thumbnail closing
        private Random r = null;

        // for move notification
        private int scount = 0; // successful counter

        /// <param name="p"></param>
        /// <param name="closeThumb"></param>
        /// <param name="ctrlDown"></param>
        public PuzzlePanel(Panel p, PuzzleForm.DelCloseThumb closeThumb, PuzzleForm.DelCtrlDown ctrlDown)
        {
            panel = p;
            this.closeThumb = closeThumb;
            this.ctrlDown = ctrlDown;
            // Data sets mcount, the first click target for the preview, before any click can
            // arrive.
            Data();
        }

        private PuzzleForm.DelCloseThumb closeThumb = null;
        private PuzzleForm.DelCtrlDown ctrlDown = null;

        private PuzzleForm.DelUpdateMoves moves = null;
        public void SetMoves(PuzzleForm.DelUpdateMoves moves)
        {
            this.moves = moves;
        }


        public void Dispose()
        {
            Close();
        }

        /// <summary>
        /// This clears every control on the panel, not only the buttons Init made. count and mcount
        /// are left as they are, so the preview timing carries on into the next game.
        /// </summary>
        public void Close()
        {
            // touch the parent control
            panel.Controls.Clear(); // buttons

            // release buttons: disposed, so no paint or mouse message still queued for them runs
            // against the tile bitmaps the game frees next
            if (buttons != null)
            {
                foreach (Button b in buttons)
                {
                    if (b != null)
                    {
                        b.Dispose();
                    }
                }
            }
            buttons = null;

            // clear swap manager
            sm = null;

            // reset the move counter
            scount = 0;
        }


        private void Data()
        {
            try
            {
                r = new Random((int)DateTime.Now.Ticks);
                // Next(9, 15) yields 9 to 14. Since ProcessClick fires when count exceeds mcount,
                // the preview returns after 10 to 15 clicks.
                mcount = r.Next(9, 15);
                ralrarex.Create thumbSize = new ralrarex.Create();
                thumbSize.SetListContextSize();
            }
            catch { }
        }

        // game buttons manager
        Button[,] buttons = null;

        /// <param name="data"></param>
        public void Init(Bitmap[,] data)
        {
            // call to init always between different objects
            Close();


            // get all space allo, cell space is calculated here
            if (data == null)
            {
                // With null data, the panel is left empty and no buttons are made.
                return;
            }


            // Initial button container array
            buttons = new Button[data.GetUpperBound(1) + 1, data.GetUpperBound(0) + 1];


            // palying initialization
            sm = new SwapMan(buttons);


            // loop over parts
            for (int r = 0; r <= data.GetUpperBound(0); r++)
            {
                for (int c = 0; c <= data.GetUpperBound(1); c++)
                {
                    // make it all parts again as a button
                    Button b = new Button();

                    // default settings - some of these are here used to facilitate some events setups
                    b.TabStop = false;
                    // buttons is indexed [column, row], the transpose of data's [row, column],
                    // which matches this Point(c, r) tag. For a 4-row, 6-column grid, data is
                    // [4,6] and buttons is [6,4], and data[2,5] sits in buttons[5,2].
                    b.Tag = new Point(c, r);  //!!!! i'll use it to find out the position of a given button in the button array

                    // events
                    b.Click += new EventHandler(button_Click);
                    b.MouseUp += new MouseEventHandler(button_MouseUp);
                    b.MouseEnter += new EventHandler(button_MouseEnter);
                    b.MouseLeave += new EventHandler(button_MouseLeave);

                    // display style
                    b.FlatStyle = FlatStyle.Popup;

                    // text alignment
                    b.TextAlign = ContentAlignment.TopLeft;

                    // to allow user check it easily + indicates the content, from image
                    b.Text = " " + (r + 1).ToString() + " x " + (c + 1).ToString();
                    // The label gives, 1-based, the row and column where the button was placed at
                    // creation, not where its tile belongs in the picture.
                    b.ForeColor = SystemColors.GrayText;

                    // set button props
                    b.Size = data[r, c].Size;
                    // Positions use the size of data[0,0], which works because Split makes all
                    // parts the same size. For example, column 3 of 80-pixel parts starts at x
                    // 240.
                    int xpos = c * data[0, 0].Width;
                    int ypos = r * data[0, 0].Height;
                    b.Location = new Point(xpos, ypos);
                    // The button shows the tile bitmap directly. PuzzleGame still holds that
                    // bitmap and disposes it in its Close.
                    b.Image = data[r, c];

                    // add in the buttons container
                    buttons[c, r] = b;

                    // add to panel
                    panel.Controls.Add(b);
                }
            }
        }

        // buttons events - works in a generic way thanks to deleagats and Button.Tag property

        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Click(object sender, EventArgs e)
        {
            // the control
            Button btn = (Button)sender;

            // process click
            ProcessClick(btn);
        }

        internal void ProcessClick(Button thisButton)
        {
            // just one random move count
            count++;

            // count above grows on every click, whether it selects or swaps. The click goes to
            // sm.Add when nothing is selected, when ctrlDown returns true, or when the button is
            // already selected; otherwise it is the swap target.
            bool selectionEmpty = !sm.HasSelected();

            // point 2: no select: select as source, point to destination on the mouse move
            if (selectionEmpty == true || ctrlDown.Invoke() == true || sm.IsButtonSelected(thisButton) == true)
            {
                // add to selection
                sm.Add(thisButton);

                // for FUN
                panel.Cursor = Cursors.Hand;
            }
            else
            {
                // proces the swap, the user chose the destination
                try
                {
                    // The move is counted and reported only when sm.Swap returns true. Any
                    // exception from the swap is caught and ignored, leaving scount and the cursor
                    // unchanged.
                    if (sm.Swap((Point)thisButton.Tag) == true)
                    {
                        // swaps counter
                        scount++;

                        // notify movements
                        if (moves != null)
                        {
                            moves.Invoke(scount);
                        }

                        // for FUN
                        panel.Cursor = Cursors.Default;
                    }
                }
                catch
                {
                }
            }

            // (re)show again the thumbnail form
            if (ralrarex.Create.listWidth < 200)
            {
                // is it time to show the image?
                if (count > mcount)
                {
                    // reset
                    count = 0;

                    // next time for showup the thumb
                    mcount = r.Next(9, 15);

                    // close the thumb
                    if (closeThumb != null)
                    {
                        // closeThumb runs before DoShow. Control.Invoke runs DoShow on the main
                        // form's UI thread and waits for it to finish.
                        closeThumb();
                    }

                    // show thumb
                    ralrarex.Utils.mainForm.Invoke(new MethodInvoker(ralrarex.Utils.mainForm.DoShow));
                }
            }
        }


        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_MouseUp(object sender, MouseEventArgs e)
        {
            // Releasing the right button cancels the selection. Button raises Click only for the
            // left button, so right clicks never reach ProcessClick.
            if (e.Button.Equals(MouseButtons.Right) == true)
            {
                // cancel selction
                CancelSelection();
            }
        }


        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_MouseEnter(object sender, EventArgs e)
        {
            // the button in the mouse
            Button btn = (Button)sender;

            // process the mouse enter event
            ProcessMouseEnter(btn);
        }


        /// <param name="b"></param>
        private void ProcessMouseEnter(Button b)
        {
            // check
            if (b == null)
            {
                return;
            }

            // check unearthed
            if (b.Enabled == false)
            {
                // A disabled button gets the default cursor and no further handling.
                panel.Cursor = Cursors.Default;
                return;
            }


            // point 2: if one is selected already, this will act as a destination to swap parts
            if (sm.HasSelected())
            {
                // check if the user can swap with this click
                // the game logic here is tiny. normaly, I encapsulate this in an isolated and specific logic manager

                // still checking ...
                if (sm.CanSwapWith((Point)b.Tag) == false && ctrlDown.Invoke() == false)
                {
                    // With a selection and Ctrl not held, sm.CanSwapWith picks between the No and
                    // Hand cursors. Holding Ctrl shows Default, matching ProcessClick, where a
                    // Ctrl click adds to the selection instead of swapping.
                    panel.Cursor = Cursors.No;
                }
                else
                {
                    // for FUN
                    if (ctrlDown.Invoke() == true)
                    {
                        panel.Cursor = Cursors.Default;
                    }
                    else
                    {
                        panel.Cursor = Cursors.Hand;
                    }
                }
            }
            else
            {
                panel.Cursor = Cursors.Default;
            }
        }

        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_MouseLeave(object sender, EventArgs e)
        {
            panel.Cursor = Cursors.Default;
        }

        internal void CancelSelection()
        {
            // test first the purpose of the muser
            if (sm != null)
            {
                sm.FreeSelection();
            }

            // for FUN
            panel.Cursor = Cursors.Default;
        }

        internal bool HasSelection()
        {
            return sm.HasSelected();
        }



        internal int SwapCount()
        {
            return scount;
        }

        internal void UndoLastMove()
        {
            sm.UndoLast();

            // sm.UndoLast is called in every case, but the counter drops only while above 0, so it
            // never goes negative.
            if (scount > 0) { scount--; }


            // fix moves counter
            if (moves != null)
            {
                moves.Invoke(scount);
            }
        }

        internal bool CanUndoLastMove()
        {
            return sm.CanUndoLast();
        }



        // semi random thumb counters
        int count = 0;
        /// <summary>
        /// count is compared with mcount in ProcessClick, and mcount is redrawn each time the
        /// preview shows.
        /// </summary>
        int mcount = 0;


        // buttons manager
        SwapMan sm = null;

    }
}
