/*
 * Holds the loaded entry's in-memory bytes, its decoded bitmap and the entry itself, and runs each
 * view request through a RequestProcessor. Start drops reuse requests that come too fast, stops
 * and joins the previous worker threads, and clears the controls. It then either cleans up,
 * re-renders from the stored stream, or starts a fill thread that reads the entry into memory and
 * then starts a show thread to render image or text. The fill thread writes original, entry and
 * hasData on the model and the show thread reads them, so a new request waits for the old threads
 * before touching that state.
 */
namespace ralrarex
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    using System.IO;
    using System.Text;
    using System.Threading;

    using belteren;

    internal sealed class ViewModel
    {
        #region RequestProcessor

        private class RequestProcessor
        {
            private ViewModel model = null;
            private ViewRequest request = null;

            private Thread fillStreamThread = null;
            private Thread showDataThread = null;

            /// <summary>
            /// now holds the ticks of the last reuse or null request, used to throttle them.
            /// </summary>
            private long now = 0;
            private int lastZW = -1;
            private int lastZH = -1;

            private bool shouldStop = false;

            private BELTERENReaderCtx ctx = null;
            private MemoryStream ms = null;

            private Image m = null;
            private string text = string.Empty;
            private bool setText = false;

            internal RequestProcessor(ViewModel model)
            {
                this.model = model;
            }

            /// <summary>
            /// The last reuse request dropped as too fast, started by lateTimer once a burst is
            /// over, so the view ends on the latest zoom, rotation or size.
            /// </summary>
            private ViewRequest lateRequest = null;
            private System.Windows.Forms.Timer lateTimer = null;

            /// <summary>
            /// Only reuse and null requests are throttled: 300000 ticks of 100 ns each is 30 ms.
            /// Because now is updated even when a request is dropped, a steady burst is dropped
            /// until a 30 ms gap occurs; the last one dropped is started after it.
            /// </summary>
            internal bool IgnoreIsFastReuse(ViewRequest vr)
            {
                if (vr == null || vr.IsReuse())
                {
                    long oldTicks = this.now;

                    this.now = DateTime.Now.Ticks;
                    
                    oldTicks = now - oldTicks;

                    if (oldTicks < 300000) // 0.03 s
                        return true;
                }

                return false;
            }

            internal void Start(ViewRequest vr)
            {
                if (IgnoreIsFastReuse(vr))
                {
                    StartLate(vr);
                    return;
                }
                lateRequest = null;

                this.Stop();

                this.shouldStop = false;
                this.request = vr;

                // The previous image size is recorded only for reuse, so ShowDataWork can keep the
                // scroll position proportional after rescaling.
                lastZH = lastZW = -1;
                if (request.IsReuse())
                {
                    if (VMan.pBox.Image != null && !VManImg.IsNoPreview(VMan.pBox.Image))
                    {
                        lastZW = VMan.pBox.Image.Width;
                        lastZH = VMan.pBox.Image.Height;
                    }
                }

                // The controls are cleared before work starts, so stale content is not shown
                // during a load.
                VMan.pBox.Image = null;
                VMan.txtText.Clear();

                if (request.IsCleanUp())
                {
                    this.CleanView();
                    return;
                }

                if (request.IsReuse())
                {
                    this.StartShowDataThread();
                    return;
                }

                fillStreamThread = new Thread(new ThreadStart(this.FillStreamWork));
                fillStreamThread.IsBackground = true;
                fillStreamThread.Start();
            }

            internal bool ShouldStop()
            {
                return this.shouldStop;
            }

            /// <summary>
            /// Each dropped request restarts the 30 ms wait, and the tick starts the last one
            /// unthrottled.
            /// </summary>
            private void StartLate(ViewRequest vr)
            {
                lateRequest = vr;
                if (lateTimer == null)
                {
                    lateTimer = new System.Windows.Forms.Timer();
                    lateTimer.Interval = 30;
                    lateTimer.Tick += delegate
                    {
                        lateTimer.Stop();
                        this.now = 0;
                        if (lateRequest != null)
                            Start(lateRequest);
                    };
                }
                lateTimer.Stop();
                lateTimer.Start();
            }

            /// <summary>
            /// shouldStop is polled by GetMemoryStream through the ShouldStop delegate, and the
            /// join waits until it returns; the flag is reset afterwards for the next request. The
            /// show thread has no stop flag and is simply joined until it finishes.
            /// </summary>
            private void Stop()
            {
                try
                {
                    if (this.fillStreamThread != null)
                    {
                        this.shouldStop = true;
                        this.fillStreamThread.Join();
                    }
                }
                catch { }
                finally
                {
                    this.fillStreamThread = null;
                    this.shouldStop = false;
                }

                try
                {
                    if (this.showDataThread != null)
                        this.showDataThread.Join();
                }
                catch { }
                finally
                {
                    this.showDataThread = null;
                }
            }

            private void FillStreamWork()
            {
                try
                {
                    // The previous stream and bitmap are released before the new entry is read.
                    this.ClearStream();

                    try
                    {
                        try
                        {
                            this.ms = null;
                            this.ctx = new BELTERENReaderCtx(request.arFile, request.key);
                            this.ms = BELTERENReader.GetMemoryStream(this.ctx, 
                                request.entry, new MemStreamThread.StopDelegate(this.ShouldStop));

                            // The context is closed as soon as the bytes are in memory; ms now
                            // holds the whole entry.
                            if (this.ctx != null)
                                ctx.Close();

                            this.ctx = null;
                        }
                        catch (Exception ex)
                        {
                            if (this.ctx != null)
                                ctx.Close();

                            this.ctx = null;

                            // A read failure becomes a text stream starting with "# Error: ",
                            // shown in text mode and as the placeholder in image mode; on an abort
                            // ms stays null.
                            if (!Utils.IsAbortMsg(ex.Message))
                                this.ms = new MemoryStream(Encoding.ASCII.GetBytes("# Error: " + Utils.ParserException(ex.Message))); 
                        }

                        // hasData becomes true only when a stream exists; after an abort it stays
                        // false from ClearStream.
                        if (ms != null)
                            this.model.hasData = true;

                        // Assigned even when ms is null, so an aborted load leaves the model
                        // empty.
                        this.model.original = this.ms;

                        if (this.request.entry != null)
                            this.model.entry = this.request.entry;

                        this.StartShowDataThread();
                    }
                    catch 
                    {
                        this.FillStreamCleanUp();
                    }
                }
                catch { }
                finally
                {
                    this.fillStreamThread = null;
                }
            }

            /// <summary>
            /// Closing the model's stream here is why callers of VMan.GetStream must not hold it
            /// across requests.
            /// </summary>
            private void ClearStream()
            {
                try
                {
                    if (model.original != null)
                        model.original.Close();

                    if (model.originalBMP != null)
                        model.originalBMP.Dispose();
                }
                catch { }
                finally
                {
                    model.hasData = false;
                    model.original = null;
                    model.entry = null;
                    model.originalBMP = null;
                }
            }

            private void FillStreamCleanUp()
            {
                // A reuse request keeps the model's stream and bitmap, because it only re-renders
                // them.
                if (!request.IsReuse())
                {
                    try
                    {
                        if (model.original != null)
                            model.original.Close();

                        if (model.originalBMP != null)
                            model.originalBMP.Dispose();
                    }
                    catch { }
                    finally
                    {
                        model.original = null;
                        model.originalBMP = null;
                    }
                }

                try
                {
                    if (this.ms != null)
                        ms.Close();
                }
                catch { }
                finally
                {
                    this.ms = null;
                }

                try
                {
                    if (this.ctx != null)
                        ctx.Close();
                }
                catch { }
                finally
                {
                    this.ctx = null;
                }
            }
            private void StartShowDataThread()
            {
                this.showDataThread = new Thread(new ThreadStart(this.ShowDataWork));
                this.showDataThread.IsBackground = true;
                this.showDataThread.Start();
            }

            private void ShowDataWork()
            {
                try
                {
                    Exception err = null;
                    try
                    {
                        this.PrepareShowData();
                    }
                    catch (Exception ex)
                    {
                        err = ex;
                    }

                    // The controls are set on the window's thread: a scroll change made from this
                    // thread can hang Mono's X11 driver. Start joins this thread, so it posts
                    // rather than waits.
                    VMan.panelView.BeginInvoke(new ShowDataDelegate(this.ShowData),
                        new object[] { this.request, m, text, setText, err });
                    m = null;
                }
                catch { }
                finally
                {
                    this.showDataThread = null;
                }
            }

            private delegate void ShowDataDelegate(ViewRequest request, Image m, string text, bool setText, Exception err);

            private void ShowData(ViewRequest request, Image m, string text, bool setText, Exception err)
            {
                // A newer request has taken over the controls since this one was posted.
                if (request != this.request)
                {
                    if (m != null && m != VManImg.IMG_NOVIEW)
                        m.Dispose();
                    return;
                }

                try
                {
                    try
                    {
                        if (err != null)
                            throw err;

                        if (request.image != null)
                        {
                            // The scroll position is read before SetImage, which resets
                            // AutoScrollMinSize.
                            Point aPoint = VMan.panelView.AutoScrollPosition;

                            VManImg.SetImage(VMan.pBox, m);
                            m = null;

                            if (request.IsReuse())
                            {
                                try
                                {
                                    if (VMan.pBox.Image != null && !VManImg.IsNoPreview(VMan.pBox.Image) 
                                        && lastZW > 0 && lastZH > 0)
                                    {
                                        // AutoScrollPosition reads back negative, hence Abs. It is
                                        // then scaled by the new size over the old: 300 px into an
                                        // image 1000 wide becomes 600 after zooming to 2000.
                                        aPoint = new Point(Math.Abs(aPoint.X), Math.Abs(aPoint.Y));

                                        aPoint.X = (aPoint.X * VMan.pBox.Image.Width) / lastZW;
                                        aPoint.Y = (aPoint.Y * VMan.pBox.Image.Height) / lastZH;

                                        VMan.panelView.AutoScrollPosition = aPoint;  // AFTER pBox.Image = tmp; !
                                    }
                                }
                                catch { }
                            }

                        }
                        else if (setText)
                            VManText.SetText(VMan.txtText, model.original, request.text.type, text);
                        else
                        {
                            // With neither an image nor a text request, both controls are emptied.
                            VMan.panelView.AutoScroll = true;
                            VMan.panelView.AutoScrollMinSize = new Size(0, 0);
                            VManImg.SetImage(VMan.pBox, null);
                            VManText.SetText(VMan.txtText, null, RichTextBoxStreamType.PlainText, string.Empty);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A rendering error shows the placeholder and, unless it is an abort, the
                        // message in the text box.
                        VMan.pBox.Image = VManImg.IMG_NOVIEW;

                        if (!Utils.IsAbortMsg(ex.Message))
                            VMan.txtText.Text = "# Error: " + ex.Message;
                    }
                }
                catch { }
            }

            private void PrepareShowData()
            {
                if (request.image != null)
                {
                    // Passing model.originalBMP by ref lets PrepareData store the decoded bitmap
                    // on the model for later reuse requests.
                    m = VManImg.PrepareData(model.original, ref model.originalBMP, 
                        request.image.zoom, request.image.rotateType);
                }
                else if (request.text != null)
                {
                    // setText stays true until a request with neither part arrives; the image
                    // branch is tested first, so a leftover true cannot affect image requests.
                    setText = true;
                    VManText.PrepareData(model.original, request.text.type, ref text);
                }
                else
                {
                    m = null;
                    text = null;
                    setText = false;
                }
            }

            /// <summary>
            /// Used for clean-up requests: empties both controls and the scroll area, then releases
            /// the model's data.
            /// </summary>
            private void CleanView()
            {
                VMan.pBox.Image = null;
                VMan.txtText.Clear();
                
                VMan.panelView.AutoScroll = true;
                VMan.panelView.AutoScrollMinSize = new Size(0, 0);
                ClearStream();
            }
        }

        #endregion

        private RequestProcessor reqProc = null;

        internal MemoryStream original = null;
        internal Bitmap originalBMP = null;
        /// <summary>
        /// Written only by the nested RequestProcessor, which can reach this private field.
        /// </summary>
        private bool hasData = false;
        internal BELTERENEntry entry = null;

        internal ViewModel()
        {
            this.reqProc = new RequestProcessor(this);
        }

        internal bool HasData()
        {
            return hasData;
        }

        /// <summary>
        /// Null and invalid requests are dropped. Start runs on the caller's thread and blocks
        /// while the previous worker threads are joined.
        /// </summary>
        internal void AddViewRequest(ViewRequest request)
        {
            if (request == null || !request.IsValid())
                return;

            reqProc.Start(request);
        }
    }
}
