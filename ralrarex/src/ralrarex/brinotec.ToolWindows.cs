/*
 * Event handlers and helpers for the main archive form. They scroll and centre the preview image,
 * open the suffix-map, settings, folder-preview, directory-tool and image-preview windows, and
 * drive the exit-timer prompts. They also sort the list view by column and export the selected
 * archive entry as Base64 text. Several objects are created on first use and then kept on the form
 * for reuse: the column sorter state, runFileKey2, base64code and the mouse timer. Many handlers
 * catch every exception, so a failing UI event either shows an error box or is silently ignored.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Drawing;
using System.Collections;
using System.IO;

using belteren;
using galmeza;
using quaronix;
using quaronix.dirutils;

namespace ralrarex
{
	public sealed partial class brinotec : System.Windows.Forms.Form, IFindText
	{
		/// <summary>
		/// Used as the title prefix of the exit-timer message boxes.
		/// </summary>
		public static string APP_NAME = "Mira's Archiver";

		private static int MenuOpenArchiveFilterIndex = 1;
		private static int GetRunOpenFileFilterIndex = 1;
        /// <summary>
        /// Created once when the class is initialised and shared by all instances.
        /// </summary>
        internal static readonly System.Drawing.Font pFont = new System.Drawing.Font("Comic Sans MS", 8);
		private static int mnuFileStatsFI = 1;

		/// <summary>
		/// Scrolls so that the middle of the image shows when the image exceeds the panel in either
		/// dimension. For example, a 1000x600 image in a 400x500 panel gives x = 300 and y = 50.
		/// Math.Abs keeps an axis non-negative when that axis fits. Any error is ignored.
		/// </summary>
		private void CenterImage()
		{
			try 
			{
				if (viewer.HasPreviewImage())
				{
					if (pictureBox.Image.Width > panelView.Width || pictureBox.Image.Height > panelView.Height)
					{
						int x = Math.Abs(pictureBox.Image.Width - panelView.Width)/2;
						int y = Math.Abs(pictureBox.Image.Height - panelView.Height)/2;
						panelView.AutoScrollPosition = new Point(x, y);
					}
				}
			}
			catch
			{
			}
		}

		#region zzz

		/// <summary>
		// BOTTOM MENU CLICKED ...
		/// </summary>
		private void mnuScrollTL_Click(object sender, System.EventArgs e)
		{
			// Each corner handler returns early without a preview image, because it reads
			// pictureBox.Image.
			if (viewer.HasPreviewImage() == false) return;
			this.panelView.AutoScrollPosition = new System.Drawing.Point(0, 0);
		}

		private void mnuScrollTR_Click(object sender, System.EventArgs e)
		{
			if (viewer.HasPreviewImage() == false) return;
			// The full image width is used as the target, and the panel's scroll range limits
			// where it actually lands.
			this.panelView.AutoScrollPosition = new System.Drawing.Point(pictureBox.Image.Width, 0);
		}

		private void mnuScrollBL_Click(object sender, System.EventArgs e)
		{
			if (viewer.HasPreviewImage() == false) return;
			this.panelView.AutoScrollPosition = new System.Drawing.Point(0, pictureBox.Image.Height);
		}

		private void mnuScrollBR_Click(object sender, System.EventArgs e)
		{
			if (viewer.HasPreviewImage() == false) return;
			this.panelView.AutoScrollPosition = new System.Drawing.Point(pictureBox.Image.Width, pictureBox.Image.Height);
		}
		
		private void mnuViewManMin_Click(object sender, System.EventArgs e)
		{
			MaximizeMinimizeView();
		}

		private void mnuPuzzleGame_Click(object sender, System.EventArgs e)
		{
			PuzzleForm pf = new PuzzleForm();
			pf.Show();
		}

		#endregion

		internal Stream GetStream()
		{
			return viewer.GetStream();
		}

		private void mnuSuffMap_Click(object sender, System.EventArgs e)
		{
			// The slide show is stopped before the modal dialog opens.
			StopSlideShow();
			try
			{
				SMap form = new SMap();

				// The dialog is seeded from the static SMap settings, and Cancel leaves them
				// untouched.
				form.txtRMapFile.Text = SMap.Data;
				form.chkReverse.Checked = SMap.Reverse;
				
				DialogResult dr = form.ShowDialog(this);
				if (dr == DialogResult.Cancel) return;

				SMap.Data = form.txtRMapFile.Text;
				SMap.Reverse = form.chkReverse.Checked;

				// The static values are already updated before the map is rebuilt, so if
				// InitMapSuffix throws, they keep the new text while ShellRun.map keeps the old
				// map.
				ShellRun.map = SMap.InitMapSuffix(SMap.Data, SMap.Reverse);
			}
			catch(Exception exp)
			{
				Utils.ShowError(exp.Message);
			}
		}
		
		private void mnuZCenter_Click(object sender, System.EventArgs e)
		{
			CenterImage();
		}
		
		private void mnuSettings_Click(object sender, System.EventArgs e)
		{
			StopSlideShow();
			// Read before the dialog so that ApplyTimeConfig receives the setting that was in
			// effect before any change.
			bool timeActive = Utils.config.GetBool(Config.TIME_ACTIVE, false);
			CForm cform = new CForm();
			DialogResult dr = cform.ShowDialog(this);
			if (dr == DialogResult.OK)
			{
				ApplyConfig();
				ApplyTimeConfig(timeActive);
			}
		}
		
		private void mnuFolderPreview_Click(object sender, System.EventArgs e)
		{
			// Only one window is created; later clicks activate it until FolderPreviewDone clears
			// the reference.
			if (fv == null)
			{
				fv = new FavForm();
				fv.ShowFav(treeView, lastFile, keyMan.key);
			}
			else
			{
				fv.Activate();
			}
		}

		private void CloseFolderPreview()
		{
			try
			{
				// Close errors are ignored, but the finally block always clears the reference so
				// that the next click can create a fresh window.
				if (fv != null) fv.Close(); 
			}
			catch{}
			finally
			{
				FolderPreviewDone();
			}
		}

		internal void FolderPreviewDone()
		{
			fv = null;
		}

		private void panelThumbs_Click(object sender, System.EventArgs e)
		{
			try
			{
				thumbs.FocusSelected();
			}
			catch
			{
			}
		}
		
		private void pictureBox_MouseLeave(object sender, System.EventArgs e)
		{
			StopMouseHide();
		}

		private void StopMouseHide()
		{
			try
			{
				if (mousetimer != null)
				{
					mousetimer.HandleMouseLeave();
				}
			}
			catch
			{
			}
		}

		private void pictureBox_MouseMove(object sender, MouseEventArgs e)
		{
			// Hiding the mouse is on unless the setting says otherwise. Movement is tracked only
			// while panelView has focus; otherwise any pending hide is cancelled.
			if (Utils.config.GetBool(Config.HIDE_MOUSE, true))
			{
				if (!this.panelView.Focused)
				{
					StopMouseHide();
				}
				else
				{
					try
					{
						if (mousetimer == null)
						{
							// The timer is created on the first tracked move and reused
							// afterwards.
							mousetimer = new MouseTimer(pictureBox);
						}
						mousetimer.HandleMouseMove();
					}
					catch
					{
						StopMouseHide();
					}
				}
			}
		}
		
		private void brinotec_MouseLeave(object sender, System.EventArgs e)
		{
            StopMouseHide();
		}
		
		private void listView_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
		{
            try 
            {
                // Clicking the same column again flips the direction, while a new column always
                // starts ascending.
                if (lastColClicked == e.Column)
                {
                    lastColDesc = !lastColDesc;
                }
                else
                {
                    lastColDesc = false;
                }
                FavListComparator flc = new FavListComparator(e.Column, lastColDesc);
                // Assigning ListViewItemSorter makes the list view re-sort at once.
                listView.ListViewItemSorter = flc;
                lastColClicked = e.Column;
            }
            catch
            {
            }
		}

		private void mnuSWExplore_Click(object sender, System.EventArgs e)
		{
			try
			{
				String currdir = DirMan.GetCD();
				// When there is no current directory, nothing happens.
				if (currdir != null)
				{
					// The /e switch opens Explorer with its folder pane, and the path is quoted so
					// that spaces survive. The process handle is released straight away.
					System.Diagnostics.Process p = System.Diagnostics.Process.Start("explorer.exe", "/e,\"" + currdir + "\"");
					if (p != null) p.Close();
				}
			}
			catch(Exception exp)
			{
				Utils.ShowError("Cannot open folder!\n" + exp.Message);
			}

		}
		
		private void mnuSCCmd_Click(object sender, System.EventArgs e)
		{
			Utils.OnOpenCMD(this, null);
		}
		
		private void mnuDirUtils_Click(object sender, System.EventArgs e)
		{
			try
			{
				DirTools dirform = new DirTools();
				dirform.Show();
			}
			catch(Exception exp)
			{
				Utils.ShowError(exp.Message);
			}
		}
		
		private void mnuViewEncImages_Click(object sender, System.EventArgs e)
		{
			try
			{
				PreviewImgFiles(null, false);
			}
			catch(Exception exp)
			{
				Utils.ShowError(exp.Message);
			}
		}
		
		internal void PreviewImgFiles(string[] files, bool processDirs)
		{
			// The key is made once per form: a copy of keyMan's key if one is loaded, otherwise a
			// new KeyMan. Later calls reuse it even if keyMan changes.
			if (this.runFileKey2 == null)
			{
				if (keyMan != null && keyMan.key != null)
				{
					runFileKey2 = keyMan.GetCopy();
				}
				else
				{
					runFileKey2 = new KeyMan();
				}
			}			
			ImagePreView form = new ImagePreView();
			form.runFileKey2 = runFileKey2;
			// A null list, as passed from the menu, opens the viewer without files.
			if (files != null)
			{
				form.SetFilesWithCode(files, processDirs);
			}
			form.Show();
		}

		private void btnTime_Click(object sender, System.EventArgs e)
		{
			try
			{
				string msg = string.Empty;
				// No timer, an inactive timer and a negative remaining time all lead to the offer
				// to start one.
				if (exitTimer == null) 
				{
					AskToStartTimer();
					return;
				}
				if (!exitTimer.IsActive()) 
				{
					AskToStartTimer();
					return;
				}
				int remained = Utils.mainForm.exitTimer.GetMinutesLeft();
				if (remained < 0)
				{
					AskToStartTimer();
					return;
				}
				// Zero is shown as 1, so the message never reads "0 minute(s)".
				if (remained == 0) remained = 1;
				msg = "Time remaining until automatic exit about " + remained + " minute(s)";

				// Once stopping has been disallowed, only an informational box is shown for the
				// rest of the process.
				if (ExitTimer.doNotAllowStop)
				{
					MessageBox.Show(this, msg, APP_NAME + " - Exit Timer", MessageBoxButtons.OK,
						MessageBoxIcon.Exclamation);
					return;
				}

				msg += "\r\n\r\nSelect choice:\r\n";
				msg += "\r\n    Yes - stop timer"; 
				msg += "\r\n    No - disallow timer stop for this program instance"; 
				msg += "\r\n    Cancel - do nothing"; 

				// Cancel is the default button; Yes stops the timer and No sets doNotAllowStop.
				DialogResult dr = MessageBox.Show(this, msg, APP_NAME + " - Exit Timer", MessageBoxButtons.YesNoCancel, 
					MessageBoxIcon.Question, MessageBoxDefaultButton.Button3);
				if (dr.Equals(DialogResult.Cancel)) return;
				if (dr.Equals(DialogResult.Yes))
				{
					StopTimer();
					return;
				}

				ExitTimer.doNotAllowStop = true;
			}
			catch(Exception exp)
			{
				Utils.ShowError(this, exp.Message);
			}
		}

		private void AskToStartTimer()
		{
			string msg = string.Empty;
			msg = "Exit timer is not active or is stopped!";
			msg += "\r\n\r\nDo you want to start the timer?";
			// The interval defaults to 60 minutes, and No is the default answer.
			msg += "\r\nInterval: " + Utils.config.GetInt(Config.TIME_TIME, ExitTimer.MIN_DEF) +  " minutes";
			DialogResult dr = MessageBox.Show(this, msg, APP_NAME + " - Exit Timer", MessageBoxButtons.YesNo, 
				MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
			if (dr.Equals(DialogResult.No)) return;
			StartTimer();
		}
		
		private void mnuFullScreen_Click(object sender, System.EventArgs e)
		{
			FullScreen(!fullScreenOn);
		}
		
		private void mnuExit2_Click(object sender, System.EventArgs e)
		{
			ExitApp();
		}

		private void mnuToolbar_Click(object sender, System.EventArgs e)
		{
			ShowToolbar(!panelBottom.Visible);
		}

		private void ShowToolbar(bool on)
		{
			try
			{
				if (on)
				{
					panelBottom.Visible = true;
				}
				else
				{
					panelBottom.Visible = false;
				}
				// After the toolbar's visibility changes, the viewer is asked to reshow the
				// current item in a thread; errors are ignored.
				viewer.ReshowCurrentInThread();
			}
			catch{}
		}
		
		private void mnuExtractTextCurrent_Click(object sender, System.EventArgs e)
		{
			// Called outside the try, so exceptions from it are not turned into an error box here.
			CheckArchive();

			try
			{
				BELTERENEntry en = TreeOp.GetSelectedEntry(treeView);
			
				if (en == null)
				{
					throw new Exception("no entry");
				}

				if (this.base64code == null)
				{
					// The encoder is created on first use with entriesKeyMan and reused.
					base64code = new Base64Enc(this, entriesKeyMan);
				}

				string data = EncodeBase64(lastFile, en, entriesKeyMan.key);
				// A null result ends the action without any message.
				if (data == null) return;
				
				// The title shows data.Length, the length of the Base64 string.
				FText.ShowData(this, data, "Base64: " + en.Name + " - " + data.Length + " byte(s)");
			}
			catch(Exception exp)
			{
				Utils.ShowError(exp.Message);
			}
		}

		/// <summary>
		/// Requires an archive path, an entry and a key whose password is set. It opens a reader
		/// context with that key, reads the entry into a MemoryStream and encodes it. The finally
		/// block closes the context whether encoding succeeds or throws.
		/// </summary>
		private string EncodeBase64(string arFile, BELTERENEntry en, BELTERENKey oldKey)
		{
			BELTERENReaderCtx arc = null;
			MemoryStream aos = null;
			try 
			{
				if (arFile == null || en == null)
				{
					throw new Exception("no file entry");
				}
				if (oldKey == null || !oldKey.IsPassSet()) 
				{
					throw new Exception("no key");
				}

				arc = new BELTERENReaderCtx(arFile, oldKey);
				aos = BELTERENReader.GetMemoryStream(arc, en, null);
                return base64code.EncodeStream(aos);
			}
			finally
			{
				if (arc != null)
				{
					arc.Close();
				}
			}
		}

		/// <summary>
		/// Orders list items by one column, with fixed tie-breakers. A null item sorts first. In
		/// column 0, items whose ImageIndex is 0 come before all others (after them when
		/// descending). Column 0 ties fall back to column 1 as a base-10 number. Column 8 falls
		/// back to column 0 text and then to column 1. Other columns compare as numbers and fall
		/// back to column 0 text.
		/// </summary>
		private class FavListComparator : IComparer
		{
			private int colNum = 0;
			private bool desc = false;

			internal FavListComparator(int colNum, bool desc)
			{
				this.colNum = colNum;
				this.desc = desc;
			}

			public int Compare(object x, object y)
			{
				if (x == null) return -1;
				if (y == null) return 1;
				try
				{
					ListViewItem itemX = (ListViewItem)x;
					ListViewItem itemY = (ListViewItem)y;
					if (colNum == 0)
					{
						if (itemX.ImageIndex == 0 && itemY.ImageIndex != 0)
						{
							return desc ? 1 : -1;
						}
						if (itemY.ImageIndex == 0 && itemX.ImageIndex != 0)
						{
							return desc ? -1 : 1;
						}
					}

					string textX = itemX.SubItems[colNum].Text;
					string textY = itemY.SubItems[colNum].Text;
					if (desc)
					{
						// DoDesc is applied only to the primary texts; the tie-breakers read the
						// subitems fresh.
						SelectFiles.ListComparer.DoDesc(ref textX, ref textY);
					}

					if (colNum == 0)
					{
						int res = SelectFiles.ListComparer.StrCmp(textX, textY);
						if (res == 0)
						{
							textX = itemX.SubItems[1].Text;
							textY = itemY.SubItems[1].Text;
							return SelectFiles.ListComparer.LongCmp(textX, textY, 10);
						}
						return res;
					}

					if (colNum == 8)
					{
						int res = SelectFiles.ListComparer.StrCmp(textX, textY);
						if (res == 0)
						{
							textX = itemX.SubItems[0].Text;
							textY = itemY.SubItems[0].Text;
							res = SelectFiles.ListComparer.StrCmp(textX, textY);
							if (res == 0)
							{
								textX = itemX.SubItems[1].Text;
								textY = itemY.SubItems[1].Text;
								return SelectFiles.ListComparer.LongCmp(textX, textY, 10);
							}
						}
						return res;
					}

					int radix = 10;
					// Columns 2 and 3 are passed radix 16 and all others radix 10.
					if (colNum == 2 || colNum == 3)
					{
						radix = 16;
					}
					int cmp = SelectFiles.ListComparer.LongCmp(textX, textY, radix);
					if (cmp == 0)
					{
						textX = itemX.SubItems[0].Text;
						textY = itemY.SubItems[0].Text;
						return SelectFiles.ListComparer.StrCmp(textX, textY);
					}
					return cmp;
				}
				catch
				{
					// Any failure, such as a missing subitem, makes the two items compare as
					// equal.
					return 0;
				}
			}
		}
	}

	/// <summary>
	/// (MY) In order to Refresh asynchronously and avoid a .NET exception
	/// </summary>
	internal class MPictureBox : PictureBox
	{
		/// <summary>
		/// Exceptions thrown by the base painting are swallowed, so the failed paint is skipped
		/// instead of propagating.
		/// </summary>
		protected override void OnPaint(PaintEventArgs pe)
		{
			try
			{
				base.OnPaint (pe);
			}
			catch
			{
			}
		}
	}
}
