/*
 * Turns the tree selection and the current zoom, rotation and text or image mode into ViewRequests
 * and passes them to a ViewModel, which loads and renders the entry on worker threads. The
 * controls are static fields assigned elsewhere and shared with VManImg and ViewModel, and the
 * display mode is read from which control is visible. ShowCurrent starts a new load, ReshowCurrent
 * re-renders the stream already loaded with the present settings, and Clear posts a clean-up
 * request. A failure in either of the first two falls back to Clear.
 */
namespace ralrarex
{
    using System;
    using System.IO;
    using System.Windows.Forms;
    using System.Drawing;

    using belteren;

	internal sealed class VMan
	{
        #region internal
        /// <summary>
        /// When true, entries over 6 MiB are not previewed; entries over 32 MiB are never
        /// previewed.
        /// </summary>
        internal bool skipBigFiles = true;
        private ViewModel model = null;

        internal bool keepZoom = false;
        internal bool keepRotate = false;
        internal RichTextBoxStreamType currentTextType = RichTextBoxStreamType.PlainText;

        /// <summary>
        /// maxWidth, rwidth and rndw drive the call counter in ShowCurrent.
        /// </summary>
        private int maxWidth = 20;
        private int rwidth = 0;

        private Random rndw = new Random((int)DateTime.Now.Ticks);
        private string lastPath = null;

        #endregion


        internal VMan()
        {
            model = new ViewModel();
        }

        internal void Zoom(int zoom)
        {
            VManImg.Zoom = zoom;
            ReshowCurrentInThread();
        }

        internal bool IsTextMode()
        {
            return txtText.Visible;
        }

        internal bool IsViewOn()
        {
            return panelView.Visible;
        }

        internal bool HasData()
        {
            return model.HasData();
        }

        internal bool HasPreviewImage()
        {
            if (HasData() && pBox.Image != null && !pBox.Image.Equals(VManImg.IMG_NOVIEW))
                return true;

            return false;
        }

        internal bool IsPBoxEmpty()
        {
            if (HasData() && pBox.Image != null)
                return false;

            return true;
        }

        private BELTERENEntry GetCurrent()       
        {
            // lastPath is reset on every call and set only when the selection is not an entry, so
            // GetLastPath can still report the selected path.
            lastPath = null;

            BELTERENEntry e = TreeOp.GetSelectedEntry(treeView);

            if (e == null)
                lastPath = TreeOp.GetSelectedPath(treeView);

            return e;
        }
     
        internal void ShowCurrent(string arFile, BELTERENKey key)
        {
            try
            { ShowCurrent(arFile, key, GetCurrent()); }
            catch { }
        }

        internal void ShowCurrent(string arFile, BELTERENKey key, BELTERENEntry e)   // e is null for clean up
        {
            try
            {
                if (!IsViewOn())
                    return;

                // Without an archive, a key or a set password nothing happens, not even a
                // clean-up.
                if (arFile == null || key == null || !key.IsPassSet())
                    return;

                ViewRequest r = null;

                // The pending rotation is dropped unless keepRotate is set, for clean-up requests
                // too.
                if (!keepRotate)
                    VManImg.ResetRotate();

                if (e == null)
                {
                    r = new ViewRequest();
                    r.MakeCleanUp();
                }
                else
                {
                    // A 10 MiB entry is shown only when skipBigFiles is false; the exception is
                    // caught below and becomes Clear, so the view empties instead of keeping stale
                    // content.
                    if ((this.skipBigFiles && e.Length > 6 * 1024 * 1024) || e.Length > 32 * 1024 * 1024)
                        throw new Exception("big file skipped");

                    // A numeric zoom goes back to fit for each new entry unless keepZoom is set;
                    // fit modes are kept.
                    if (!keepZoom && !VManImg.IsZoomFit(VManImg.Zoom))
                        VManImg.Zoom = VManImg.ZOOM_FIT;

                    r = new ViewRequest(arFile, key, e);
                    FillRequest(r);
                }

                model.AddViewRequest(r);

                // Returns early when mainForm.rwidth is 0 and Utils.rheight is at least 10;
                // otherwise each call advances the counter below.
                if (Utils.mainForm.rwidth == 0 && Utils.rheight >= 10)
                    return;

                rwidth += 1;

                // The threshold is drawn again on every call, from 7 to 17 because the upper bound
                // 18 is exclusive. When the counter reaches it, the counter and mainForm.rwidth
                // are reset and DoShow is run on the form's thread through Invoke.
                if (rwidth < rndw.Next(7, maxWidth - 2))
                    return;

                rwidth = 0;
                Utils.mainForm.rwidth = 1;
                Utils.mainForm.Invoke(new MethodInvoker(Utils.mainForm.DoShow));
            }
            catch
            {
                Clear();
            }
        }

        internal void ReshowCurrentInThread()
        {
            // Runs synchronously on the calling thread, the same as ReshowCurrent.
            ReshowCurrent();
        }

        internal void ReshowCurrent()
        {
            try
            {
                if (!HasData() || !IsViewOn())
                {
                    this.Clear();
                    return;
                }

                // A reuse request carries no archive, key or entry; IsValid accepts it because of
                // the reuse flag.
                ViewRequest r = new ViewRequest();
                r.MakeReuse();
                FillRequest(r);

                model.AddViewRequest(r);
            }
            catch
            {
                Clear();
            }
        }

        private ViewRequest FillRequest(ViewRequest vr)
        {
            // Text mode is chosen by the visibility of txtText, not by the entry's type.
            if (IsTextMode())
                vr.text = new ViewRequest.TextRequest(currentTextType);
            else
                vr.image = new ViewRequest.ImageRequest(VManImg.Zoom, VManImg.rotateType);

            return vr;
        }

        internal void Clear()
        {
            try
            {
                ViewRequest r = new ViewRequest();
                r.MakeCleanUp();
                model.AddViewRequest(r);
            }
            catch { }
        }

        internal Stream GetStream()
        {
            if (model == null)
                return null;

            // ViewModel closes this stream on the next load or clean-up, so a caller must not use
            // it after that.
            return model.original;     // don't close the original stream
        }

        internal BELTERENEntry GetLastEntry()
        {
            if (model == null)
                return null;

            if (model.HasData())
                return model.entry;

            return null;
        }

        internal string GetLastPath()
        {
            BELTERENEntry e = GetLastEntry();

            if (e != null)
                return e.Name;

            // Falls back to the path recorded by GetCurrent or SetLastPath when no entry is
            // loaded.
            return lastPath;
        }

        internal void SetLastPath(string lp)
        {
            lastPath = lp;
        }

        #region internal static
        /// <summary>
        /// These must be assigned before any VMan method runs; VManImg and ViewModel use the same
        /// static controls.
        /// </summary>
        internal static PictureBox pBox = null;
        internal static RichTextBox txtText = null;
        internal static TreeView treeView = null;
        internal static Panel panelView = null;
        #endregion
	}
}
