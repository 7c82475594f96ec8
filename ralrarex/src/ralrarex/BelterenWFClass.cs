/*
 * Collects helpers that sit beside the archiver's forms. SysMemoryInfo calls kernel32 for memory
 * and disk figures and formats a memory report. TextEncoder encodes text, or decodes it back, with
 * the key its KeyMan supplies. ThumbsPanel builds a grid of buttons on a panel and fills their
 * images from archive entries on a background thread, using ThumbData to link each button to its
 * tree node, index and image. ExitTimer runs a background loop that exits the application once the
 * configured number of minutes has passed. ThumbsPanel needs treeView set before any selection or focus
 * work, and SetEntries always stops a running fill before it starts a new one.
 */
using System;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.Threading;

namespace ralrarex
{
	internal sealed class SysMemoryInfo
	{
		[System.Runtime.InteropServices.DllImport ("kernel32")]
		private static extern int GlobalMemoryStatusEx (ref MEMORYSTATUSEX lpBuffer);

		/// <summary>
		/// The layout is two 32-bit ints followed by seven 64-bit fields, 4 + 4 + 7 × 8 = 64 bytes,
		/// which is the size GetMemoryInfo writes into dwLength.
		/// </summary>
		internal struct MEMORYSTATUSEX 
		{
			public int dwLength;
			public int dwMemoryLoad;
			public long ullTotalPhys;
			public long ullAvailPhys;
			public long ullTotalPageFile;
			public long ullAvailPageFile;
			public long ullTotalVirtual;
			public long ullAvailVirtual;
			public long ullAvailExtendedVirtual;
		}

		private SysMemoryInfo () {}

		internal static MEMORYSTATUSEX GetMemoryInfo ()
		{
			MEMORYSTATUSEX mi = new MEMORYSTATUSEX ();
			// The native call reads dwLength as the size of the structure, so it must be set
			// before the call.
			mi.dwLength = 64;
			if (GlobalMemoryStatusEx (ref mi) != 0) return mi;
			// A zero return means the call failed; dwLength set to 0 then marks the failure, and
			// MakeReport checks for it.
			mi.dwLength = 0;
			return mi;
		}

		[System.Runtime.InteropServices.DllImport ("kernel32")]
		internal static extern int GetDiskFreeSpaceEx (
			string lpDirectoryName,
			ref ulong lpFreeBytesAvailable,
			ref ulong lpTotalNumberOfBytes,
			ref ulong lpTotalNumberOfFreeBytes);

		[System.Runtime.InteropServices.DllImport ("kernel32")]
		internal static extern int GetVolumeInformation (
			string lpRootPathName,
			IntPtr lpVolumeNameBuffer,
			int nVolumeNameSize,
			ref long lpVolumeSerialNumber,
			ref Int32 lpMaximumComponentLength,
			ref Int32 lpFileSystemFlags,
			System.Text.StringBuilder lpFileSystemNameBuffer,
			int nFileSystemNameSize);

		/// <summary>
		/// Returns one line per memory figure, each formatted by Utils.FormatLength and ending in
		/// CRLF, or null when GetMemoryInfo reported failure.
		/// </summary>
		internal static string MakeReport ()
		{
			MEMORYSTATUSEX mi = GetMemoryInfo ();
			if (mi.dwLength == 0) return null;

			var sb = new System.Text.StringBuilder ();
			sb.AppendFormat ("Total physical memory   : {0}\r\n", Utils.FormatLength (mi.ullTotalPhys));
			sb.AppendFormat ("Free physical memory    : {0}\r\n", Utils.FormatLength (mi.ullAvailPhys));
			sb.AppendFormat ("Total paging file       : {0}\r\n", Utils.FormatLength (mi.ullTotalPageFile));
			sb.AppendFormat ("Free paging file        : {0}\r\n", Utils.FormatLength (mi.ullAvailPageFile));
			sb.AppendFormat ("Total virtual memory    : {0}\r\n", Utils.FormatLength (mi.ullTotalVirtual));
			sb.AppendFormat ("Free virtual memory     : {0}\r\n", Utils.FormatLength (mi.ullAvailVirtual));
			sb.AppendFormat ("Extended virtual memory : {0}\r\n", Utils.FormatLength (mi.ullAvailExtendedVirtual));
			return sb.ToString ();
		}

		internal static ulong FreeDiskSpace (string dir)
		{
			ulong f = 0, t = 0, tf = 0;
			// Paths that start with two backslashes (UNC shares) get a trailing backslash before
			// the call; local paths and null are passed unchanged.
			if (dir != null && dir.StartsWith (@"\\") && !dir.EndsWith (@"\"))
				dir += @"\";
			int ok = GetDiskFreeSpaceEx (dir, ref f, ref t, ref tf);
			// Returns the first out value, the bytes available to the caller. A failed call also
			// returns 0, so callers cannot tell a failure from a full disk.
			if (ok == 0) return 0;
			return f;
		}
	}

	internal sealed class TextEncoder
	{
		internal KeyMan keyMan = new KeyMan ();

		internal TextEncoder () {}

		/// <summary>
		/// The encode path converts to UTF-8 bytes, runs EncodeData with the key's type, pass,
		/// count and zip flag, then applies FilterEncodeBytes. The decode path applies the same two
		/// steps in reverse order and reads the bytes back as UTF-8. The result is null for null or
		/// empty text and when no key with a pass set is available.
		/// </summary>
		internal string Encode (IWin32Window w, string text, bool encode)
		{
			if (text == null) return null;
			if (text.Length <= 0) return null;
			if (keyMan.GetKey (w, false) == null) return null;
			if (keyMan.key == null || !keyMan.key.IsPassSet()) return null;
			System.Text.Encoding e = System.Text.Encoding.UTF8;
			// When encoding and Create.listWidth is below 180, a line built from tdata by
			// Utils.GetMessage is added to the text before it is encoded.
			if (encode && Create.listWidth < 180) text += "\r\n" + Utils.GetMessage (tdata);
			byte [] ba = e.GetBytes (text);
			if (!encode) ba = a2.TEncoder.FilterDecodeBytes (ba);
			ba = a2.CEncode.EncodeData (ba, keyMan.key.dtype, keyMan.key.pass, encode, keyMan.key.icount, keyMan.key.useZip);
			string result = null;
			if (encode) result = a2.TEncoder.FilterEncodeBytes (ba);
			else result = e.GetString (ba);
			return result;
		}

		internal static readonly string tdata = "Fodszqufe!xjui!bo!vosfhjtufse!wfstjpo!pg!Bob(t!Bsdijwfs/!iuuq;00nzqmbofutpgu/dpn";
	}

	/// <summary>
	/// Holds two arrays, both indexed by entry position: thumbs, the buttons currently on the
	/// panel, and bthumbs, the ThumbData records that outlive redraws. Thumbnails are tw by th
	/// pixels.
	/// </summary>
	internal sealed class ThumbsPanel
	{
		const int SPACE = 4;

		System.Windows.Forms.Panel panel = null;
		internal System.Windows.Forms.TreeView treeView = null;
		System.Windows.Forms.Button [] thumbs = null;
		internal string dir = null;
		ThumbData [] bthumbs = null;
		int tw = 90, th = 90;
		int dimX = 0, dimY = 0;

		System.Collections.ArrayList entries = null;
		string arFile = null;
		belteren.BELTERENKey key = null;

		/// <summary>
		/// This is true when SetEntries gets the same dir again and the existing buttons already
		/// show images. The worker then keeps those images and fills only the buttons that lack
		/// one.
		/// </summary>
		bool sameDirAsBefore = false;
		MemStreamThread.StopDelegate stop = null;
		/// <summary>
		/// Stop sets this on the calling thread. The worker reads it through the stop delegate,
		/// which is also passed into BELTERENReader.GetMemoryStream.
		/// </summary>
		bool shouldStop = false;
		Thread workThread = null;
		System.Windows.Forms.Button [] fillButtons = null;

		internal ThumbsPanel (System.Windows.Forms.Panel panel)
		{
			this.panel = panel;
			stop = new MemStreamThread.StopDelegate (ShouldStop);
		}

		internal void SetEntries (
			string dir,
			ArrayList entries,
			string arFile,
			belteren.BELTERENKey key,
			bool forceRefresh)
		{
			try {
				Stop ();
				shouldStop = false;
				sameDirAsBefore = false;
				if (this.dir != null && dir != null && this.dir.Equals (dir)) {
					sameDirAsBefore = true;
					// If there are no buttons, or the first button has no image, the grid counts
					// as unfilled and is rebuilt as for a new directory.
					if (thumbs == null || (thumbs.Length > 0 && (thumbs [0] == null || thumbs [0].Image == null)))
						sameDirAsBefore = false;
				}
				// For the same directory without forceRefresh, only the selected node's thumbnail
				// is refocused, and no worker starts.
				if (sameDirAsBefore && !forceRefresh) {
					FocusSelected ();
					return;
				}
				this.dir = dir;
				this.entries = entries;
				this.arFile = arFile;
				this.key = key;
				// With forceRefresh on the same directory, the buttons are kept. SetButtonImage
				// then skips every button that already has an image.
				if (!sameDirAsBefore) {
					Clear ();
					ReDraw ();
				}
				if (thumbs != null) SetThumbDataForAllButtons ();
				fillButtons = thumbs;
				workThread = new Thread (new ThreadStart (FillThumbs));
				// As a background thread, the worker does not keep the process alive on exit.
				workThread.IsBackground = true;
				workThread.Start ();
			} catch {}
		}

		/// <summary>
		/// Finds the button whose ThumbData node equals the tree's selected node and focuses it. It
		/// is called from the UI side and again by FillThumbs when the fill ends.
		/// </summary>
		internal void FocusSelected ()
		{
			try {
				if (thumbs == null) return;
				System.Windows.Forms.TreeNode selected = treeView.SelectedNode;
				if (selected == null) return;
				panel.Focus ();
				for (int i = 0; i < thumbs.Length; ++i) {
					if (thumbs [i] != null) {
						if (thumbs [i].Tag != null) {
							ThumbData td = (ThumbData) thumbs [i].Tag;
							if (td.n != null && td.n.Equals (selected)) {
								try {
									// Focusing fires b_Click through GotFocus. With Tag null,
									// GetData returns null and b_Click returns early, so the tree
									// selection is not set again; the finally block puts the Tag
									// back.
									thumbs [i].Tag = null;
									thumbs [i].Focus ();
									break;
								} finally {
									thumbs [i].Tag = td;
								}
							}
						}
					}
				}
			} catch {}
		}

		/// <summary>
		/// Opens one reader context on the archive, then loads
		/// images in button order, checking stop before each button. A failure on one button gives
		/// that button the no-view image and the loop goes on. The finally block closes the context
		/// and clears workThread, so IsFilling returns false once the fill ends.
		/// </summary>
		private void FillThumbs ()
		{
			belteren.BELTERENReaderCtx ctx = null;
			System.Windows.Forms.Button [] tb = fillButtons;
			try {
				if (tb == null) return;
				if (entries == null || entries.Count <= 0) return;
				if (arFile == null || key == null) return;
				ctx = new belteren.BELTERENReaderCtx (arFile, key);
				for (int i = 0; i < tb.Length; ++i) {
					try {
						if (stop ()) break;
						SetButtonImage (tb [i], ctx);
					} catch {
						SetImageOnUI (i, tb [i].Tag, VManImg.IMG_NOVIEW);
					}
				}
				panel.BeginInvoke (new MethodInvoker (FocusSelected));
			} catch {
			} finally {
				if (ctx != null) ctx.Close ();
				this.workThread = null; // done
			}
		}

		void SetThumbDataForAllButtons ()
		{
			if (entries == null) return;
			if (entries.Count <= 0) return;
			// A new array is made only for a new directory; on the same directory, the earlier
			// records and their images stay.
			if (!this.sameDirAsBefore)
				bthumbs = new ThumbData [(uint) entries.Count];
			for (int i = 0; i < entries.Count; ++i) {
				// Entries beyond the number of buttons get no ThumbData.
				if (i >= thumbs.Length) return;
				if (thumbs [i] != null) {
					// ReDraw stores an int index in Tag, not null, so on the same directory only
					// buttons with a null Tag get a new record.
					if (!sameDirAsBefore || thumbs [i].Tag == null) {
						ThumbData td = new ThumbData ();
						System.Windows.Forms.TreeNode tn = (System.Windows.Forms.TreeNode) entries [i];
						td.n = tn;
						td.index = i;
						thumbs [i].Tag = td;
						thumbs [i].Image = null;
						bthumbs [i] = td;
					}
				}
			}
		}

		/// <summary>
		/// Stores the thumbnail in the ThumbData first and then on the button, so Refresh can put
		/// it back after ReDraw.
		/// </summary>
		void SetButtonImage (System.Windows.Forms.Button b, belteren.BELTERENReaderCtx ctx)
		{
			if (b == null) return;
			if (b.Tag == null) return;
			if (sameDirAsBefore && b.Image != null) return;
			ThumbData o = (ThumbData) b.Tag;
			if (o == null) return;
			if (o.n == null) return;
			if (o.n.Tag == null) return;
			belteren.BELTERENEntry e = (belteren.BELTERENEntry) o.n.Tag;
			// Entries over 5,242,880 bytes (5 × 1024 × 1024) get the no-view image without being
			// read.
			if (e.Length > FavForm.THUMB_MAX_FILE_SIZE) {
				o.b = VManImg.IMG_NOVIEW;
			} else {
				MemoryStream ms = null;
				try {
					ms = belteren.BELTERENReader.GetMemoryStream (ctx, e, stop);
					if (ms == null) {
						o.b = VManImg.IMG_NOVIEW;
					} else {
						// Once stopped after the read, the method returns and leaves both the
						// button and o.b unchanged.
						if (stop ()) return;
						System.Drawing.Bitmap bm = null;
						try {
							bm = new System.Drawing.Bitmap (ms);
							if (bm != null) {
								o.b = MakeThumbImage (bm, tw, th);
							}
						} finally {
							// The full-size bitmap is disposed; only what MakeThumbImage returns
							// is kept.
							if (bm != null) bm.Dispose ();
						}
					}
				} catch {
					o.b = VManImg.IMG_NOVIEW;
				} finally {
					if (ms != null) ms.Close ();
					ms = null;
				}
			}
			SetImageOnUI (o.index, o, o.b);
		}

		private void SetImageOnUI (int i, object tag, System.Drawing.Image img)
		{
			panel.BeginInvoke (new MethodInvoker (delegate {
				if (thumbs != null && i >= 0 && i < thumbs.Length && thumbs [i] != null && thumbs [i].Tag == tag)
					thumbs [i].Image = img;
			}));
		}

		internal static System.Drawing.Bitmap MakeThumbImage (System.Drawing.Bitmap b, int tw, int th)
		{
			if (b == null)
				return null;
			try {
				// The finally block always sets the quality back to -1, even if Fit throws.
				ResizeBMP.SetQuality (1);
				return ResizeBMP.Fit (b, tw, th);
			} finally {
				ResizeBMP.SetQuality (-1);
			}
		}

		internal bool IsFilling ()
		{
			return (workThread != null);
		}

		/// <summary>
		/// Join blocks the caller until the worker returns. The worker checks the flag only between
		/// buttons and inside GetMemoryStream, so Stop can wait for the current image to finish.
		/// </summary>
		internal void Stop ()
		{
			try {
				if (workThread != null) {
					shouldStop = true;
					workThread.Join ();
				}
			} catch {
			} finally {
				workThread = null;
			}
		}

		private bool ShouldStop ()
		{
			return shouldStop;
		}

		/// <summary>
		/// ReDraw rebuilds the buttons for the panel's current width, then the saved records and
		/// images are put back by index. If bthumbs is null, the loop throws, the catch absorbs it,
		/// and plain numbered buttons remain.
		/// </summary>
		public void Refresh ()
		{
			try {
				ReDraw ();
				for (int i = 0; i < bthumbs.Length; ++i) {
					if (bthumbs [i] != null) {
						thumbs [i].Tag = bthumbs [i];
						if (bthumbs [i].b != null) {
							thumbs [i].Image = bthumbs [i].b;
						}
					}
				}
			} catch {}
		}

		internal void Clear ()
		{
			try {
				ClearView ();
				FreeBitmaps ();
			} catch {}
		}

		/// <summary>
		/// Leaves bthumbs untouched, which is what lets Refresh restore the images after a redraw.
		/// </summary>
		private void ClearView ()
		{
			System.Windows.Forms.Button [] old = thumbs;
			panel.Controls.Clear ();
			panel.AutoScrollMinSize = new Size (0, 0);
			thumbs = null;
			if (old != null) {
				for (int i = 0; i < old.Length; ++i) {
					if (old [i] != null) {
						System.Drawing.Font f = old [i].Font;
						old [i].Dispose ();
						if (f != null) f.Dispose ();
					}
				}
			}
		}
		
		/// <summary>
		/// With dir null, the next SetEntries always counts as a new directory.
		/// </summary>
		internal void ClearState ()
		{
			try {
				dir = null;
				entries = null;
				key = null;
				arFile = null;
				shouldStop = false;
				FreeBitmaps ();
			} catch {}
		}

		/// <summary>
		/// First detaches Tag and Image from each button, then disposes every record that holds an
		/// image. Records without an image are dropped with the array.
		/// </summary>
		private void FreeBitmaps ()
		{
			if (bthumbs == null) return;
			for (int i = 0; i < bthumbs.Length; ++i) {
				if (thumbs != null && i < thumbs.Length && thumbs [i] != null) {
					thumbs [i].Tag = null;
					thumbs [i].Image = null; // free memory filestream
				}
				if (bthumbs [i] != null) {
					if (bthumbs [i].b != null) {
						bthumbs [i].Dispose ();
						bthumbs [i] = null;
					}
				}
			}
			bthumbs = null;
		}

		/// <summary>
		/// With tw = th = 90 and SPACE = 4, bw = bh = 94. For a 500-pixel panel, nc = 500 / 98 = 5.
		/// Twelve entries give nr = 2, and the remainder of 2 raises it to 3. The scroll height is
		/// 3 × 94 + 8 = 290.
		/// </summary>
		internal void ReDraw ()
		{
			int count = 0;
			ClearView ();
			if (entries != null) count = entries.Count;
			if (count == 0) {
				return;
			}

			int bw = tw + SPACE, bh = th + SPACE;
			int w = panel.Width;
			// Raising the width to at least 98 gives nc at least 1, so the division and modulo
			// below never divide by zero.
			if (w < bw + SPACE) w = bw + SPACE; // ONE COL FOR EACH THUMB
			// find nr of columns
			int nc = w / (bw + SPACE);
			// find nr of rows
			int nr = count / nc;
			if (count % nc != 0) nr ++;

			int h = nr * bh + SPACE*2;
			panel.AutoScrollMinSize = new Size (w, h);
			thumbs = new System.Windows.Forms.Button [(uint) count];

			int ni = 0;
			for (int r = 0; r < nr; ++r) {
				if (ni > count-1) break;
				for (int c = 0; c < nc; ++c) {
					if (ni > count-1) break;
					int batX = bw * c + SPACE;
					int batY = bh * r + SPACE;
					thumbs [ni] = CreateButtonAtPoint (batX, batY);
					// This int index is replaced by a ThumbData in SetThumbDataForAllButtons.
					// Until then, the ThumbData casts in the hover and click handlers fail and
					// their catch blocks absorb the error.
					thumbs [ni].Tag = ni;
					thumbs [ni].Text = (ni + 1).ToString ();
					ni ++;
				}
			}

			dimX = nc;
			dimY = nr;
			if (ni > 0)
				panel.Controls.AddRange (thumbs);
		}

		private Button CreateButtonAtPoint (int bx, int by)
		{
			Button b = new Button ();
			b.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			b.Font = new System.Drawing.Font ("Times New Roman", 7);
			b.ForeColor = SystemColors.GrayText;
			b.Size = new System.Drawing.Size (tw, th);
			b.Location = new System.Drawing.Point (bx, by);
			b.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			b.BackColor = SystemColors.Window;
			b.Click += new System.EventHandler (this.b_Click);
			// GotFocus is wired to both b_Click and b_GotFocus, so moving focus by keyboard
			// selects the tree node and highlights the button.
			b.GotFocus += new System.EventHandler (this.b_Click);
			b.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
			b.MouseEnter += new System.EventHandler (this.b_MEnter);
			b.MouseLeave += new System.EventHandler (this.b_MLeave);
			b.GotFocus += new System.EventHandler (this.b_GotFocus);
			b.LostFocus += new System.EventHandler (this.b_LostFocus);
			b.MouseDown += new MouseEventHandler(this.b_MouseDown);
			return b;
		}

		private void b_MouseDown (object sender, MouseEventArgs e)
		{
			try {
				// The config value defaults to true. While it is on, a press of any mouse button
				// on an unfocused thumbnail performs a click, so a right-click also selects the
				// node.
				if (!Utils.config.GetBool (Config.TREE_RCLICK, true)) return;
				Button b = (Button) sender;
				if (b != null) if (!b.Focused) b.PerformClick ();
			} catch {}
		}

		private void b_GotFocus (object sender, EventArgs e)
		{
			try {
				Button b = (Button) sender;
				if (b != null) b.BackColor = SystemColors.Highlight;
			} catch {}
		}

		private void b_LostFocus (object sender, EventArgs e)
		{
			try {
				Button b = (Button) sender;
				if (b != null) b.BackColor = SystemColors.Window;
			} catch {}
		}

		private void b_MEnter (object sender, EventArgs e)
		{
			if (sender == null) return;
			Button b = (Button) sender;
			if (b == null) return;
			if (b.Tag == null) return;
			try {
				ThumbData td = (ThumbData) b.Tag;
				belteren.BELTERENEntry ae = td.Entry;
				if (ae == null) return;
				string fileName = Utils.GetFileName (ae.Name);
				if (fileName == null) return;
				// Long names are cut to 30 characters plus "...". A 40-character name shows its
				// first 30 characters and three dots, 33 in all.
				if (fileName.Length > 33)
					fileName = fileName.Substring (0, 30) + "...";
				b.ForeColor = Color.Red;
				// While the pointer is over the button, it shows the 1-based number and the file
				// name in red; b_MLeave restores the gray number only.
				b.Text = (td.index+1).ToString () + Environment.NewLine + fileName;
			} catch {}
		}

		private void b_MLeave (object sender, EventArgs e)
		{
			if (sender == null) return;
			Button b = (Button) sender;
			if (b == null) return;
			if (b.Tag == null) return;
			b.ForeColor = SystemColors.GrayText;
			try {
				ThumbData td = (ThumbData) b.Tag;
				b.Text = (td.index+1).ToString ();
			} catch {}
		}

		private ThumbData GetData (Button b)
		{
			if (b == null) return null;
			if (b.Tag == null) return null;
			return (ThumbData) b.Tag;
		}

		private void b_Click (object sender, EventArgs e)
		{
			try {
				if (sender == null) return;
				Button b = (Button) sender;
				ThumbData data = GetData (b);
				if (data == null) return;
				if (data.n == null) return;
				treeView.SelectedNode = data.n;
			} catch {}
		}
	}

	/// <summary>
	/// Records one thumbnail: its image b, the tree node n whose Tag holds the BELTERENEntry, and its
	/// index in the entries list.
	/// </summary>
	internal class ThumbData : IDisposable
	{
		internal System.Drawing.Image b = null;
		internal System.Windows.Forms.TreeNode n = null;
		internal int index = -1;

		internal bool HasEntry () {
			return (n != null && n.Tag != null);
		}

		internal belteren.BELTERENEntry Entry {
			get {
				if (!HasEntry ()) return null;
				return (belteren.BELTERENEntry) n.Tag; // may throw
			}
		}

		/// <summary>
		/// The image is disposed only if VManImg does not mark it as the no-preview image, which
		/// many buttons can share. A no-preview image stays referenced.
		/// </summary>
		public void Dispose ()
		{
			n = null;
			if (b != null) {
				if (!VManImg.IsNoPreview (b)) {
					b.Dispose ();
					b = null;
				}
			}
		}
	}

	/// <summary>
	/// Start reads config for whether the timer is active and for its minutes, clamped to 5 to 240
	/// with 60 as the default, and converts the limit to ticks.
	/// </summary>
	internal sealed class ExitTimer
	{
		private bool active = false;
		private long limitMilli = 5 * 1000;
		private long startTime = 0;
		private System.Threading.Thread thread = null;
		private long limitTicks = -1;
		internal System.Windows.Forms.Button btn = null;

		internal ExitTimer (System.Windows.Forms.Button btn)
		{
			this.btn = btn;
		}

		internal void InitTimer ()
		{
			active = Utils.config.GetBool (Config.TIME_ACTIVE, false);
			
			int min = GetTimeMin (Utils.config.GetInt (Config.TIME_TIME, MIN_DEF));
			limitMilli = min*60*1000;
			// At 10,000 ticks per millisecond, 60 minutes gives 3,600,000 ms, or 36,000,000,000
			// ticks.
			limitTicks = limitMilli*10000;
		}

		internal static readonly int MIN_MIN = 5;
		internal static readonly int MIN_DEF = 60;
		internal static readonly int MIN_MAX = 240;
		/// <summary>
		/// While this is set, Stop returns early, leaving a running thread and the button color as
		/// they are.
		/// </summary>
		internal static bool doNotAllowStop = false;

		internal static int GetTimeMin (int time)
		{
			if (time < MIN_MIN) return MIN_MIN;
			if (time > MIN_MAX) return MIN_MAX;
			return time;
		}

		private long GetDelta ()
		{
			if (!active) return -1;
			if (thread == null) return -1;
			return DateTime.Now.Ticks - startTime;
		}

		/// <summary>
		/// Returns whole minutes left, truncated, so 2.5 minutes left gives 2. Returns -1 when the
		/// timer is inactive or the limit has passed.
		/// </summary>
		internal int GetMinutesLeft ()
		{
			long r = GetDelta ();
			if (r < 0) return -1;
			r = limitTicks - r;
			if (r < 0) return -1;
			TimeSpan ts = new TimeSpan (r);
			return (int) (ts.TotalMinutes);
		}

		internal void Start ()
		{
			// Stopping first means a restart rereads config and counts from a fresh startTime.
			Stop ();
			InitTimer ();
			if (active) {
				this.startTime = DateTime.Now.Ticks;
				thread = new System.Threading.Thread (new System.Threading.ThreadStart (this.DoWork));
				thread.IsBackground = true;
				thread.Start ();
				btn.BackColor = SystemColors.ControlLightLight;
				btn.Enabled = true;
			}
		}

		internal void Stop ()
		{
			if (thread != null) {
				if (doNotAllowStop) return;
				try {
					// Aborting raises ThreadAbortException inside DoWork, whose finally block
					// resets the button color.
					thread.Abort ();
				} catch {} finally {
					thread = null;
				}
			}
			btn.BackColor = SystemColors.Control;
		}

		internal bool IsActive ()
		{
			return (thread != null);
		}

		/// <summary>
		/// Checks elapsed time every 10 seconds. At the limit it calls ExitApp, falls back to
		/// CloseApp if that throws, and then resets startTime so the countdown starts again if the
		/// process is still running. With 0 to 3 minutes left, the button turns red and checks come
		/// every 2 seconds.
		/// </summary>
		private void DoWork ()
		{
			try {
				while (true) {
					if (GetDelta () >= limitTicks) {
						try {
							// The exit path shows dialogs, so it runs on the window's thread.
							Utils.mainForm.Invoke (new System.Windows.Forms.MethodInvoker (delegate { Utils.mainForm.ExitApp (); }));
						} catch {
							Utils.mainForm.CloseApp ();
						}
						this.startTime = DateTime.Now.Ticks; // reset
					}
					int interval = 10000;
					int rem = GetMinutesLeft ();
					if (rem >= 0 && rem <= 3) {
						btn.BackColor = Color.Red;
						interval = 2000;
					} else {
						btn.BackColor = SystemColors.ControlLightLight;
					}
					System.Threading.Thread.Sleep (interval);
				}
			} catch {
			} finally {
				btn.BackColor = SystemColors.Control;
				if (thread == System.Threading.Thread.CurrentThread) thread = null;
			}
		}
	}
}
