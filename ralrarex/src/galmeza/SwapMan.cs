/*
 * Tile selection and swapping for PuzzlePanel. Selected buttons are disabled, so they show
 * greyed and their clicks reach the panel instead. A swap moves the selection as one block: the
 * first selected tile goes to the destination and every other selected tile keeps its offset from
 * it, each trading picture and label with the tile it lands on. Only the last swap can be undone.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace galmeza
{
    public sealed class SwapMan
    {
        // indexed [col,row]; PuzzlePanel.Init fills it after this object is made
        private Button[,] buttons = null;

        // selected buttons in selection order, the first one is the anchor of a swap
        private ArrayList selected = new ArrayList();

        // position pairs swapped by the last move, null when there is nothing to undo
        private ArrayList last = null;

        public SwapMan(Button[,] buttons)
        {
            this.buttons = buttons;
        }

        public bool HasSelected()
        {
            return selected.Count > 0;
        }

        public bool IsButtonSelected(Button b)
        {
            return selected.Contains(b);
        }

        /// <summary>
        /// Toggles the button in or out of the selection.
        /// </summary>
        public void Add(Button b)
        {
            if (selected.Contains(b))
            {
                selected.Remove(b);
                b.Enabled = true;
            }
            else
            {
                selected.Add(b);
                b.Enabled = false;
            }
        }

        public void FreeSelection()
        {
            foreach (Button b in selected)
            {
                b.Enabled = true;
            }
            selected.Clear();
        }

        public bool CanSwapWith(Point dest)
        {
            return GetTargets(dest) != null;
        }

        /// <summary>
        /// Where each selected tile lands when the anchor goes to dest; null when nothing is
        /// selected or a tile would land outside the board or on a selected tile.
        /// </summary>
        private Point[] GetTargets(Point dest)
        {
            if (selected.Count == 0)
            {
                return null;
            }
            Point a = (Point)((Button)selected[0]).Tag;
            Point[] t = new Point[selected.Count];
            for (int i = 0; i < t.Length; i++)
            {
                Point p = (Point)((Button)selected[i]).Tag;
                t[i] = new Point(p.X + dest.X - a.X, p.Y + dest.Y - a.Y);
                if (t[i].X < 0 || t[i].Y < 0 || t[i].X > buttons.GetUpperBound(0) || t[i].Y > buttons.GetUpperBound(1)
                    || selected.Contains(buttons[t[i].X, t[i].Y]))
                {
                    return null;
                }
            }
            return t;
        }

        /// <summary>
        /// Returns true when the tiles were swapped; the selection is then freed.
        /// </summary>
        public bool Swap(Point dest)
        {
            Point[] t = GetTargets(dest);
            if (t == null)
            {
                return false;
            }
            last = new ArrayList();
            for (int i = 0; i < t.Length; i++)
            {
                Point p = (Point)((Button)selected[i]).Tag;
                SwapContent(p, t[i]);
                last.Add(new Point[] { p, t[i] });
            }
            FreeSelection();
            return true;
        }

        public void UndoLast()
        {
            if (last == null)
            {
                return;
            }
            for (int i = last.Count - 1; i >= 0; i--)
            {
                Point[] s = (Point[])last[i];
                SwapContent(s[0], s[1]);
            }
            last = null;
        }

        public bool CanUndoLast()
        {
            return last != null;
        }

        // the buttons stay in place (Tag is their position); picture and label change hands
        private void SwapContent(Point a, Point b)
        {
            Button x = buttons[a.X, a.Y];
            Button y = buttons[b.X, b.Y];
            Image img = x.Image;
            x.Image = y.Image;
            y.Image = img;
            string s = x.Text;
            x.Text = y.Text;
            y.Text = s;
        }
    }
}
