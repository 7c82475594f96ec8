/*
 * Runs the main window of the archive tool. Main starts the form, and the menu and button handlers
 * switch the preview panel and view modes. Archive opening, CRC checking and entry running each
 * start a background thread that reads and writes shared form fields. Opening gets a key from
 * keyMan, reads the entry list, builds a tree and passes it to the UI thread through Invoke, then
 * records lastFile, which HasArchive and every later action depend on. Extraction collects entries
 * from the tree, sums their lengths, lets the user confirm them and chooses an output folder
 * before calling Extractor.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Threading;
using System.IO;


using belteren;



namespace ralrarex
{
	public sealed partial class brinotec : Form,
		IFindText

	{
		/// <summary>
		/// The clipboard and the common dialogs used below need the thread running the message loop
		/// to be in a single-threaded apartment.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			// Application.Run blocks until the main form closes; an exception escaping it or the
			// constructor is shown in a message box titled with APP_NAME.
			try
			{
				// Subscribes before the form is built, so the handler covers exceptions left
				// uncaught on any thread from then on, including the worker threads started later.
				SetExceptionHandler();

				Application.Run(new brinotec(args));
			}
			catch(Exception e)
			{
				MessageBox.Show(null, e.Message, "Error - " + APP_NAME,
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			catch
			{
				MessageBox.Show(null, "Failed to start!", "Error - " + APP_NAME,
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Hooks the AppDomain-wide event, which fires for exceptions left uncaught on any thread;
		/// the event only notifies and does not keep the process running.
		/// </summary>
		static void SetExceptionHandler()
		{
			AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(UnhandledException);
		}

		static void UnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
		}

		//----------------------------------

		private void mnuAbout_Click(object sender, EventArgs e)
		{
			About ab = new About();
			ab.ShowDialog(this);
		}

		private void btnShowView_Click(object sender, EventArgs e)
		{
			ShowView(!panelView.Visible);
		}


		/// <summary>
		/// Passing the negation of pictureBox.Visible flips whichever of picture box and text box
		/// is showing now.
		/// </summary>
		private void btnSwitchView_Click(object sender, EventArgs e)
		{
			SwitchView(!pictureBox.Visible);
		}


		/// <summary>
		/// Keeps the list panel, splitter, buttons and menu in step with the preview panel. With
		/// the panel on, the list docks left beside it and the current entry of lastFile is shown
		/// with keyMan's key. With it off, the list fills the form and the viewer is cleared. Zoom
		/// and rotate buttons are enabled only when the panel is on and the viewer is not in text
		/// mode.
		/// </summary>
		private void ShowView(bool on)
		{
			// The slide show is stopped first so it does not keep running across the change of
			// layout.
			StopSlideShow();

			panelView.Visible = on;
			if(on)
			{
				panelList.Dock = DockStyle.Left;
			}
			else
			{
				panelList.Dock = DockStyle.Fill;
			}

			splitter.Visible = on;

			// Leaving the preview also leaves full screen and brings the toolbar back, so the list
			// is never left full screen without a toolbar.
			if(!on)
			{
				ShowExplorer();
				FullScreen(false);
				ShowToolbar(true);
			}

			btnSwitchView.Enabled = on;
			bSwitchZoom.Enabled = on && !viewer.IsTextMode();
			btnZoomMinus.Enabled = on && !viewer.IsTextMode();
			btnZoomPlus.Enabled = on && !viewer.IsTextMode();
			btnRotateR.Enabled = btnRotateL.Enabled = on && !viewer.IsTextMode();

			mnuView.Visible = on;

			if(on)
			{
				viewer.ShowCurrent(lastFile, keyMan.key);
			}
			else
			{
				viewer.Clear();
			}

			// splitter.Visible was just set to on, so the split position is arranged only when the
			// panel is being shown.
			if(splitter.Visible)
			{
				ArrangeSplitPosition();
			}
		}


		/// <summary>
		/// Chooses image mode (picture box) or text mode (text box) and redraws the current entry
		/// on a worker thread in the new mode.
		/// </summary>
		private void SwitchView(bool image)
		{
			StopSlideShow();

			pictureBox.Visible = image;

			// The text box is docked to fill only when it is about to be shown; in image mode its
			// dock is left as it was.
			if(!image)
			{
				txtText.Dock = DockStyle.Fill;
			}

			txtText.Visible = !image;

			viewer.ReshowCurrentInThread();

			// Zoom and rotate work only on pictures and also need a loaded archive, e.g. switching
			// to image mode with no archive open leaves all five buttons disabled.
			bSwitchZoom.Enabled = (image && HasArchive());
			btnZoomMinus.Enabled = (image && HasArchive());
			btnZoomPlus.Enabled = (image && HasArchive());
			btnRotateR.Enabled = btnRotateL.Enabled = (image && HasArchive());
		}

		//---- archive open ----

		private void mnuOpenAr_Click(object sender, EventArgs e)
		{
			MenuOpenArchive(Utils.BELTEREN_FILTER);
		}

		/// <summary>
		/// The dialog opens in the directory DirMan remembers, and both the chosen filter and the
		/// file's directory are stored for the next dialog. The chosen path goes to newArFile, the
		/// field the opening thread reads.
		/// </summary>
		private void MenuOpenArchive(string filter)
		{
			using ( OpenFileDialog ofd = new OpenFileDialog() )
			{
				try
				{
					ofd.Filter = filter;
					ofd.FilterIndex = MenuOpenArchiveFilterIndex;
					ofd.Multiselect = false;

					ofd.InitialDirectory = DirMan.GetCD();
					if(ofd.ShowDialog() == DialogResult.OK)
					{
						MenuOpenArchiveFilterIndex = ofd.FilterIndex;

						if(ofd.FileName != null)
						{
							DirMan.SetCD(ofd.FileName);

							newArFile = ofd.FileName;
							OpenArchive();
						}
					}
				}
				catch(Exception err)
				{
					Utils.ShowError(err.Message);
				}
			}
		}

		/// <summary>
		/// Starts _OpenArchive from a background thread, which hands the key prompt and the entry
		/// reading to the window's thread. openThread is the guard:
		/// a request made while a load is running is ignored, not queued, until the finally block
		/// in _OpenArchive clears it.
		/// </summary>
		private void OpenArchive()
		{
			if(openThread != null)
			{
				return;
			}

			openThread = new Thread(new ThreadStart(_OpenArchive));
			openThread.IsBackground = true;
			openThread.Start();
		}

		/// <summary>
		/// Same as OpenArchive, but keyMan's current key is reused instead of prompting, and the
		/// same openThread guard applies, so a reopen is ignored while an open runs.
		/// </summary>
		private void ReopenArchive()
		{
			if(openThread != null)
			{
				return;
			}

			openThread = new Thread(new ThreadStart(_ReopenArchive));
			openThread.IsBackground = true;
			openThread.Start();
		}

		// The key dialog and the form's controls belong to the window's thread: on Mono a worker
		// touching them races X11 and can end the process.
		private void _OpenArchive()
		{
			Invoke(new MethodInvoker(delegate { _OpenArchive(false); }));
		}

		private void _ReopenArchive()
		{
			Invoke(new MethodInvoker(delegate { _OpenArchive(true); }));
		}

		/// <summary>
		/// With useLastKey false the user is asked for a key; with true the key keyMan already
		/// holds is used. Any failure, including an archive with no entries, clears the form and
		/// shows the message after Utils.ParserException has processed it.
		/// </summary>
		private void _OpenArchive(bool useLastKey)
		{
			try
			{
				string archFile = newArFile;
				BELTERENKey mk = null;

				if(!useLastKey)
				{
					keyMan.processKeyFile = true;
					mk = keyMan.GetKey(this);
					// Returning before ClearData means that cancelling the key prompt leaves the
					// archive that is currently open untouched.
					if(mk == null)
					{
						return;
					}
				}
				else
				{
					mk = keyMan.key;
				}

				// Old state is cleared only once a key is in hand and before the entries are read,
				// so a failed read leaves an empty form rather than the previous tree.
				ClearData();

				// Modify mode is switched on here only for keys that did not come from an archive
				// key file; otherwise it is left as it was.
				if(!keyMan.isKeyFromArKeyFile)
				{
					SetModifyOn(true);
					Utils.useGrid = false;
				}

				ArrayList entries = Archive.GetEntries(mk, archFile, out lastComment);
				// A null list and an empty list are both thrown as errors, so the catch block
				// resets the form and reports them.
				if(entries == null ||
					entries.Count < 1)
				{
					throw new Exception("no entries");
				}

				txtStatus.Text = "[" + entries.Count.ToString() + " entries]";
				lastEntriesCount = entries.Count;

				if(lastComment != null)
				{
					btnComment.Enabled = true;
				}

				// A separate key manager from keyMan.GetCopy serves entry decryption: extraction,
				// running and the password menu use it, while CRC checking and the preview use
				// keyMan.
				entriesKeyMan = keyMan.GetCopy();
				entriesKeyMan.encryptText = "Decrypt entries";

				FillData(entries);

				// keep these values here!!!
				lastFile = newArFile;
				// lastFile is set only after FillData has succeeded, so HasArchive stays false
				// throughout a failed load; the recent menu gets the same path.
				AddFileToRecentMenu(lastFile);

				btnShowView.Enabled = (treeView.Nodes != null && treeView.Nodes.Count > 0);

				this.Text = archFile;

				DirUtils.SetFileTime(lastFile);
			}
			catch(Exception e)
			{
				// ClearData also sets lastFile to null, so later actions cannot use a half-loaded
				// archive.
				ClearData();
				Utils.ShowError(Utils.ParserException(e.Message));
			}
			finally
			{
				// openThread is released on every outcome, including the early return after a
				// cancelled key, so the next open can start.
				openThread = null;
			}
		}

		/// <summary>
		/// Stops CRC checking without asking, the slide show, mouse hiding and the folder preview
		/// before it resets fields, hides the preview and empties the tree and viewer. lastFile
		/// becomes null, so HasArchive is false afterwards.
		/// </summary>
		private void ClearData()
		{
			StopCRC(false);
			StopSlideShow();
			StopMouseHide();
			CloseFolderPreview();

			lastEntriesCount = 0;

			txtStatus.Text = string.Empty;

			lastComment = null;

			lastFile = null;

			ShowView(false);
			ShowFavorites(false);
			FavListOp.Clear();

			this.Text = APP_NAME;

			btnShowView.Enabled = false;
			btnComment.Enabled = false;

			ShowTreeView(true);

			thumbs.ClearState();
			ClearTree();
			viewer.Clear();

			txtStatus2.Text = string.Empty;
		}

		private void FillData(ArrayList entries)
		{
			// The tree is built on the calling worker thread into root; Invoke then runs SetTree
			// on the UI thread that owns treeView and waits for it to finish, so the code after
			// FillData sees the nodes in place.
			root = TreeOp.CreateTree(entries);

			this.Invoke(new MethodInvoker(SetTree));
		}

		private void ClearTree()
		{
			TreeOp.CleanTree(ref treeView);
		}

		/// <summary>
		/// root is not added itself: its children are copied into an array for AddRange and become
		/// the top-level nodes.
		/// </summary>
		private void SetTree()
		{
			try
			{
				// The tree and the list share one image list, so icon indexes mean the same in
				// both.
				treeView.ImageList = ListImage.images;
				listView.SmallImageList = ListImage.images;

				if(root != null)
				{
					TreeNode [] nodes = new TreeNode[root.Nodes.Count];
					root.Nodes.CopyTo(nodes, 0);

					treeView.Nodes.AddRange(nodes);
				}

				treeView.Invalidate();
				treeView.Refresh();
			}
			catch
			{
			}
		}

		/// <summary>
		/// Asks entriesKeyMan for a new entry key; a cancelled prompt returns null and changes
		/// nothing, otherwise the current entry is shown again with the new key.
		/// </summary>
		private void mnuPassword_Click(object sender, EventArgs e)
		{
			if(!HasArchive()) { return; }
			if(entriesKeyMan.GetKey(this) != null)
			{
				ShowTreeView(true);
				viewer.ShowCurrent(lastFile, entriesKeyMan.key);
			}
		}

		//----------- VIEW MENU  --------
		private void contextMenuPBox_Popup(object sender, EventArgs e)
		{
			// Menu states are worked out each time a menu opens, not kept in step on every change.
			EnableViewMenu();
			PopZoom();
			PopEncoding();
		}

		private void mnuView_Popup(object sender, System.EventArgs e)
		{
			EnableViewMenu();
		}

		/// <summary>
		/// Text mode shows only the text items and image mode only the zoom, scroll, rotate,
		/// centering, refresh and slide show items. Enabled flags are then set again from what the
		/// viewer holds, and these later assignments win, e.g. mnuZoom is visible in image mode but
		/// stays disabled until a preview image exists.
		/// </summary>
		private void EnableViewMenu()
		{
			// for ASCII view
			bool mTxt = viewer.IsTextMode();

			mnuWrapText.Enabled = mnuWrapText.Visible = mTxt;
			mnuCopyText.Enabled = mnuCopyText.Visible = mTxt;
			mnuFont.Enabled = mnuFont.Visible = mTxt;

			mnuTEICopy.Enabled = mnuTEICopy.Visible = mTxt;
			mnuTVCopy.Enabled = mnuTVCopy.Visible = mTxt;
			mnuFind.Enabled = mnuFind.Visible = mTxt;

			mnuEncoding.Enabled = mnuEncoding.Visible = mTxt;

			mnuZoom.Enabled = mnuZoom.Visible = !mTxt;
			mnuImageScroll.Enabled = mnuImageScroll.Visible = !mTxt;
			mnuRotate.Enabled = mnuRotate.Visible = !mTxt;
			mnuZoomKeep.Enabled = mnuZoomKeep.Visible = !mTxt;

			mnuViewCenter.Enabled = mnuViewCenter.Visible = !mTxt;
			mnuVMRefresh.Enabled = mnuVMRefresh.Visible = !mTxt;

			mnuSlideShow.Enabled = mnuSlideShow.Visible = !mTxt;

			// The tick shows unchecked when slideshow is null as well as when it is not running.
			if(mnuSlideShow.Visible && mnuSlideShow.Enabled)
			{
				if(slideshow != null && slideshow.IsRunning())
				{
					mnuSlideShow.Checked = true;
				}
				else
				{
					mnuSlideShow.Checked = false;
				}
			}

			mnuViewText.Checked = mTxt;

			bool en = (treeView.SelectedNode != null);
			mnuNext.Enabled = en;
			mnuPrev.Enabled = en;

			mnuRotateKeep.Checked = viewer.keepRotate;
			mnuSkipBigFiles.Checked = viewer.skipBigFiles;

			mnuWrapText.Checked = txtText.WordWrap;

			mnuZoom.Enabled = viewer.HasPreviewImage();
			mnuViewCenter.Enabled = viewer.HasPreviewImage();

			mnuVMRefresh.Enabled = viewer.HasData();
			mnuWrapText.Enabled = viewer.HasData();
			mnuEncoding.Enabled = viewer.HasData();
			mnuImageScroll.Enabled = viewer.HasData();
			mnuRotate.Enabled = viewer.HasPreviewImage();
			mnuSkipBigFiles.Enabled = viewer.HasData();
			mnuFind.Enabled = viewer.HasData();
			mnuZoomKeep.Enabled = viewer.HasData();
			mnuZoomKeep.Checked = viewer.keepZoom;

			// Copying is offered only when some text is selected in the text box.
			if(mnuCopyText.Visible)
			{
				bool r = (txtText.SelectedText.Length > 0);
				mnuCopyText.Enabled = r;
				mnuTEICopy.Enabled = r;
			}

			// mnuTVCopy is hidden whenever modify mode is off, overriding the text-mode visibility
			// set above.
			if(mnuTVCopy.Visible && !(Utils.modifyOn))
			{
				mnuTVCopy.Visible = false;
			}

			mnuTextRaw.Enabled = Utils.modifyOn;

			if(mnuZoom.Enabled)
			{
				bool pen = viewer.HasPreviewImage();
				foreach(MenuItem mi in mnuZoom.MenuItems)
				{
					mi.Enabled = pen;
				}
			}

			mnuFullScreen.Checked = fullScreenOn;
			mnuToolbar.Checked = panelBottom.Visible;
		}

		private void mnuWrapText_Click(object sender, EventArgs e)
		{
			mnuWrapText.Checked = !mnuWrapText.Checked;
			txtText.WordWrap = mnuWrapText.Checked;
		}

		//----------- VIEW ZOOM MENU  --------
		private void mnuZoomFit_Click(object sender, EventArgs e)
		{
			// Each zoom handler clears every zoom tick and passes its mode to the viewer; PopZoom
			// sets the right tick again from VManImg.Zoom the next time a menu opens.
			ResetZoomMenus();
			viewer.Zoom(VManImg.ZOOM_FIT);
		}

		private void mnuZoomScale_Click(object sender, EventArgs e)
		{
			ResetZoomMenus();
			viewer.Zoom(VManImg.ZOOM_SCALE);
		}

		private void mnuZoomScaleX_Click(object sender, EventArgs e)
		{
			ResetZoomMenus();
			viewer.Zoom(VManImg.ZOOM_FITX);
		}

		private void mmnuZoom100_Click(object sender, EventArgs e)
		{
			ResetZoomMenus();
			// Fixed levels pass their number directly; it is the same value PopZoom matches to
			// tick the menu item.
			viewer.Zoom(100);
		}

		private void mmnuZoom200_Click(object sender, EventArgs e)
		{
			ResetZoomMenus();
			viewer.Zoom(200);
		}

		private void mmnuZoom300_Click(object sender, EventArgs e)
		{
			ResetZoomMenus();
			viewer.Zoom(300);
		}

		private void mmnuZoom400_Click(object sender, EventArgs e)
		{
			ResetZoomMenus();
			viewer.Zoom(400);
		}

		private void ResetZoomMenus()
		{
			mnuZoomFit.Checked = false;
			mnuZoomScale.Checked = false;
			mmnuZoom100.Checked	= false;
			mmnuZoom200.Checked	= false;
			mmnuZoom300.Checked	= false;
			mmnuZoom400.Checked	= false;
			mnuZoomScaleX.Checked = false;
		}

		/// <summary>
		/// Ticks the item matching the viewer's zoom: -1 is fit, -2 scale, -3 ScaleX and 100 to 400
		/// the fixed levels. Any other value, e.g. 150, falls to default and ticks Fit, so exactly
		/// one item is always checked.
		/// </summary>
		private void PopZoom()
		{
			int i = VManImg.Zoom;
			ResetZoomMenus();

			switch(i)
			{
				case -1:
					mnuZoomFit.Checked = true;
					break;

				case -2:
					mnuZoomScale.Checked = true;
					break;

				case -3:
					mnuZoomScaleX.Checked = true;
					break;

				case 100:
					mmnuZoom100.Checked = true;
					break;

				case 200:
					mmnuZoom200.Checked = true;
					break;

				case 300:
					mmnuZoom300.Checked = true;
					break;

				case 400:
					mmnuZoom400.Checked = true;
					break;

				default:
					mnuZoomFit.Checked = true;
					break;
			}
		}

		private void mnuZoom_Popup(object sender, EventArgs e)
		{
			PopZoom();
		}

		private void panelView_Resize(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Redraws only when a picture is shown, zooming is possible and the zoom is a fit mode,
		/// because only fit modes depend on the panel's size.
		/// </summary>
		private void OnPanelViewResize()
		{
			if(IsPictureOn())
			{
				if(ZoomOp.CanZoom)
				{
					if(VManImg.IsZoomFit(VManImg.Zoom))
					{
						viewer.ReshowCurrentInThread();
					}
				}
			}
		}

		//-----------------------------------

		private void mnuExit_Click(object sender, EventArgs e)
		{
			ExitApp();
		}

		private void mnuCopy_Click(object sender, EventArgs e)
		{
			CopyPaths(false);
		}

		private void mnuCopyInnerClip_Click(object sender, EventArgs e)
		{
			CopyPaths(true);
		}

		/// <summary>
		/// The true argument keeps the path on the system clipboard after the program exits;
		/// otherwise the path goes to InterClip. Nothing is copied when GetSelectedPath returns
		/// null.
		/// </summary>
		private void CopyPaths(bool innerClip)
		{
			try
			{
				string s = TreeOp.GetSelectedPath(treeView);
				if(s != null)
				{
					if(innerClip)
					{
						InterClip.SetText(s);
					}
					else
					{
						Clipboard.SetDataObject(s, true);
					}
				}
			}
			catch(Exception e)
			{
				Utils.ShowError(e.Message);
			}
		}

		/// <summary>
		/// Throws rather than returning, so callers stop and their catch handlers show the message.
		/// </summary>
		private void CheckArchive()
		{
			if(!HasArchive())
			{
				throw new Exception("no archive or empty archive");
			}
		}

		/// <summary>
		/// An archive counts as loaded only when lastFile is set and the tree has at least one
		/// top-level node.
		/// </summary>
		private bool HasArchive()
		{
			if(lastFile == null) { return false; }
			if(treeView.Nodes == null ||
				treeView.Nodes.Count < 1) { return false; }
			return true;
		}

		private void mnuVerifyAr_Click(object sender, EventArgs e)
		{
			StopSlideShow();

			if(MessageBox.Show(this,"Verify CRC for all archive entries?\r\n\r\n(Press ESC to stop!)", APP_NAME, 
				MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
			{
				return;
			}

			ShowTreeView(false);

			// verifyCRCThread is the guard, so a second request while a check is running is
			// ignored after the confirmation.
			if(verifyCRCThread != null)
			{
				return;
			}

			verifyCRCThread = new Thread(new ThreadStart(VerifyEntries));
			verifyCRCThread.IsBackground = true;
			verifyCRCThread.Start();
		}

		/// <summary>
		/// Stops a running CRC check. With ask true the thread is paused while the user decides,
		/// and answering No resumes it and returns. Otherwise the thread is resumed before Abort,
		/// because aborting a suspended thread raises an error. The finally block restores the
		/// menus and the entry-count status whether or not Abort succeeded.
		/// </summary>
		private void StopCRC(bool ask)
		{
			if(insideCRCVerify)
			{
				if(verifyCRCThread != null)
				{
					if(ask)
					{
						verifyCRCThread.Suspend();
						if(MessageBox.Show(this, "Do you want to stop verifying entries CRC?", APP_NAME, 
							MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
						{
							verifyCRCThread.Resume();
							return;
						}
					}

					if(verifyCRCThread != null)
					{
						try
						{
							if((verifyCRCThread.ThreadState & (ThreadState.Suspended | ThreadState.SuspendRequested)) != 0)
							{
								verifyCRCThread.Resume();
							}
							verifyCRCThread.Abort();
							verifyCRCThread = null;
						}
						catch
						{
						}
						finally
						{
							CRCEnable(false);
							txtStatus.Text = "[" + lastEntriesCount.ToString() + " entries]";
						}
					}
				}
			}
		}

		/// <summary>
		/// Runs on the CRC thread. It checks that an archive is loaded, hides the preview and locks
		/// the menus, then verifies the top-level nodes with keyMan's key and reports progress
		/// through StatusLog. Errors counts the failures, e.g. 3 gives "CRC failed for 3 entries!".
		/// </summary>
		private void VerifyEntries()
		{
			try
			{
				CheckArchive();

				ShowView(false);
	
				CRCEnable(true);

				crc = new VerifyCRC(lastFile, keyMan.key, new VerifyCRC.Logger(StatusLog));
				crc.Verify(treeView.Nodes);

				int e = crc.Errors;

				if(e == 0)
				{
					MessageBox.Show(this, "CRC verification succeeded for all entries!", APP_NAME,
						MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				else
				{
					MessageBox.Show(this, "CRC failed for " + e.ToString() + " entries!" 
						+ "\r\n\r\nThe entries marked in red cannot be extracted!", 
						APP_NAME, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
			catch(Exception e)
			{
				// Aborting the thread raises an exception that arrives here; messages that
				// Utils.IsAbortMsg recognises as an abort are not shown, so a stop asked for by
				// the user stays silent.
				if(!Utils.IsAbortMsg(e.Message))
				{
					Utils.ShowError(e.Message);
				}
			}
			finally
			{
				// Runs on every outcome, so the menus are unlocked, verifyCRCThread is cleared and
				// crc is closed.
				CRCEnable(false);
			}
		}

		/// <summary>
		/// While on, the open, close, view and edit menus and both context menus are withdrawn so
		/// nothing can change the tree during the check. Turning it off restores them and releases
		/// the thread reference and the VerifyCRC object. insideCRCVerify carries the state that
		/// StopCRC and ShellRunEntry read.
		/// </summary>
		private void CRCEnable(bool on)
		{
			mnuOpenAr.Enabled = !on;
			mnuCloseAr.Enabled = !on;
			btnShowView.Enabled = !on;

			mnuEdit.Enabled = !on;
			mnuTView.Enabled = !on;
			mnuFavView.Enabled = !on;

			if(on)
			{
				listView.ContextMenu = null;
				treeView.ContextMenu = null;
			}
			else
			{
				listView.ContextMenu = contextMenuFav;
				treeView.ContextMenu = contextMenuList;
			}

			insideCRCVerify = on;

			if(!on)
			{
				verifyCRCThread = null;
				if(crc != null)
				{
					crc.Close();
				}
				crc = null;
			}
		}

		/// <summary>
		/// Callback handed to VerifyCRC; a null message leaves the status text as it was.
		/// </summary>
		private void StatusLog(string s)
		{
			if(s != null)
			{
				txtStatus.Text = s;
			}
		}

		//-----------------------------------
		
		private void contextMenuList_Popup(object sender, System.EventArgs e)
		{
			PopEdit();
		}

		private void mnuEdit_Popup(object sender, System.EventArgs e)
		{
			PopEdit();
		}

		/// <summary>
		/// en requires a loaded archive and encb a selected node; treeIsSelected further requires
		/// the selected node to carry a Tag. Extract, run, delete and password items are visible
		/// only in modify mode.
		/// </summary>
		private void PopEdit()
		{
			bool en = (HasArchive());
			bool encb = (treeView.SelectedNode != null);

			mnuFolderPreview.Enabled = HasArchive();

			mnuCOpen.Enabled = encb; 
			mnuAddFav.Enabled = encb;
			mnuFavAddAll.Enabled = en;

			bool treeIsSelected = false;

			if(treeView.SelectedNode != null)
			{
				if(treeView.SelectedNode.Tag != null)
				{
					treeIsSelected = true;
				}
			}

			mnuEView.Enabled = en && treeIsSelected && btnShowView.Enabled;
			mnuExtractTextCurrent.Enabled = treeIsSelected;
			mnuExtractAsBase64Text2.Enabled = treeIsSelected;

			mnuVerifyAr.Enabled = en;
			mnuExtractAll.Enabled = en;
			mnuPassword.Enabled = en;
			mnuGoTo.Enabled = en;
			mnuExtractND.Enabled = en;
			mnuNormalExtract.Enabled = en;
			mnuExtractCreateNew.Enabled = en;
			mnuExtractCreateNewAll.Enabled = en;
			mnuExtractCreateNewSel.Enabled = encb;
			mnuCExtractCreateNew.Enabled = encb;
			mnuFav.Enabled = en;
			mnuExtractNDAll.Enabled = en;
			mnuExtractNDSel.Enabled = en;
			mnuVPaths.Enabled = en;
			mnuViewPathsAll.Enabled = en;
			mnuRefreshAr.Enabled = en;
			mnuTView.Enabled = encb;

			mnuTView.Text = GetContextViewMenuText();

			mnuCViewPath.Enabled = mnuViewPaths.Enabled = encb;
			mnuCExtractNoDecrypt.Enabled = mnuExtractNDSel.Enabled = encb;
			mnuCExtract.Enabled = mnuExtractSelected.Enabled = encb;
			mnuCopy.Enabled = encb;
			mnuCopyInnerClip.Enabled = encb;
			mnuCopyPaths.Enabled = encb;
			mnuCDelete.Enabled = mnuDeleteSel.Enabled = encb;

			mnuAddToFavorites.Enabled = encb;

			mnuCExtract.Visible = mnuNormalExtract.Visible = Utils.modifyOn;
			mnuExtractCreateNew.Visible = Utils.modifyOn;
			mnuCExtractCreateNew.Visible = Utils.modifyOn;
			mnuExtractAll.Visible = Utils.modifyOn;
			mnuExtractSelected.Visible = Utils.modifyOn;
			mnuExtractSelected.Visible = Utils.modifyOn;
			mnuCExtractNoDecrypt.Visible = mnuExtractND.Visible = Utils.modifyOn;
			mnuExtractSep.Visible = Utils.modifyOn;
			mnuRunSep.Visible = Utils.modifyOn;
			mnuPassword.Visible = Utils.modifyOn;

			mnuEVSep.Visible = Utils.modifyOn;
			mnuEVRun.Visible = Utils.modifyOn;

			mnuCDelete.Visible = mnuDeleteSel.Visible = Utils.modifyOn;
			mnuCSep.Visible = mnuCOpen.Visible = Utils.modifyOn;

			mnuTDelSep.Visible = mnuTSep2.Visible = Utils.modifyOn;

			mnuExtractTextCurrent.Visible = Utils.modifyOn;
			mnuExtractAsBase64Text2.Visible = Utils.modifyOn;

			// The Run label is rebuilt on every popup so an earlier entry's name does not linger.
			// A node without a Tag disables Run and returns; otherwise the node's text is appended
			// after GetBoundedString with a bound of 16.
			mnuCOpen.Text = "Run";
			if(mnuCOpen.Visible && mnuCOpen.Enabled)
			{
				if(treeView.SelectedNode.Tag == null)
				{
					mnuCOpen.Enabled = false; 
					return;
				}
				
				string sp = TreeOp.GetNodeText(treeView.SelectedNode);
				mnuCOpen.Text += " " + GetBoundedString(sp, 16);
			}
		}



		//------------

		private void SetTextEncMode(RichTextBoxStreamType type)
		{
			try
			{
				// The entry is reread only when the type actually changes, so picking the ticked
				// item again does nothing. Errors are written into the text box rather than shown
				// in a dialog.
				if(!(viewer.currentTextType).Equals(type))
				{
					viewer.currentTextType = type;
					viewer.ReshowCurrentInThread();
				}
			}
			catch(Exception err)
			{
				txtText.Text = "# Error: " + err.Message;
			}
		}

		private void mnuTextEncodeASCII_Click(object sender, System.EventArgs e)
		{
			SetTextEncMode(RichTextBoxStreamType.PlainText);
		}

		private void mnuTextRaw_Click(object sender, System.EventArgs e)
		{
			SetTextEncMode(RichTextBoxStreamType.TextTextOleObjs);
		}

		private void mnuTextUnicode_Click(object sender, System.EventArgs e)
		{
			SetTextEncMode(RichTextBoxStreamType.UnicodePlainText);
		}

		private void mnuTextRich_Click(object sender, System.EventArgs e)
		{
			SetTextEncMode(RichTextBoxStreamType.RichText);
		}


		/// <summary>
		/// Ticks the item equal to viewer.currentTextType; a stream type other than these four
		/// leaves none ticked.
		/// </summary>
		private void PopEncoding()
		{
			mnuTextRaw.Checked = ((viewer.currentTextType).Equals(RichTextBoxStreamType.TextTextOleObjs));
			mnuTextUnicode.Checked = ((viewer.currentTextType).Equals(RichTextBoxStreamType.UnicodePlainText));
			mnuTextRich.Checked = ((viewer.currentTextType).Equals(RichTextBoxStreamType.RichText));
			mnuTextEncodeASCII.Checked = ((viewer.currentTextType).Equals(RichTextBoxStreamType.PlainText));
		}

		private void mnuEncoding_Popup(object sender, System.EventArgs e)
		{
			PopEncoding();
		}

		private void mnuCreateAr_Click(object sender, EventArgs e)
		{
			StopSlideShow();

			Create cForm = new Create();
			cForm.PrepareCreateMode();

			cForm.Text = cForm.Text + " - " + APP_NAME;
			// The form is shown modeless, so the main window stays usable while it is open.
			cForm.Show();
		}

		private void mnuDeleteFiles_Click(object sender, EventArgs e)
		{
			Create cForm = new Create();
			cForm.PrepareDeleteMode();

			cForm.Show();
		}

		/// <summary>
		/// A null or empty list throws, so extracting with nothing selected reports an error.
		/// SelectFiles shows the entries with their total size and returns those the user keeps,
		/// which may be none.
		/// </summary>
		private ArrayList ConfirmEntries(ArrayList entries, long size, string msg)
		{
			if(entries == null || entries.Count < 1)
			{
				throw new Exception("no entries");
			}

			SelectFiles sf = new SelectFiles();
			return sf.Confirm(lastFile, keyMan.key, entries, size, msg);
		}

		private void ExtractFiles(bool all, bool decryptEntries)
		{
			long size = 0;
			ArrayList entries = GetEntries(all, out size);
			ExtractFiles(decryptEntries, entries, size);
		}

		/// <summary>
		/// Cancel, an empty confirmation or a cancelled folder dialog end here before Extractor is
		/// called. Yes extracts next to the archive and No into a folder chosen through dirMan.
		/// Entries are decrypted with a copy of entriesKeyMan's key only when decryptEntries is
		/// true.
		/// </summary>
		private void ExtractFiles(bool decryptEntries, ArrayList entries, long size)
		{
			CheckArchive();

			entries = ConfirmEntries(entries, size, "Checked entries will be extracted!");
			if(entries == null || entries.Count < 1)
			{
				return;
			}

			string cnt = (entries.Count == 1 ? "entry" : "entries");

			string outDir = Path.GetDirectoryName(lastFile);

			// With decryptEntries true an empty string takes the place of NOT, so the message
			// reads that the entries will be decrypted.
			DialogResult dResult = MessageBox.Show(this, "Do you want to extract " 
				+ entries.Count + " " + cnt + "?" + "\r\n\r\nExtracted entries will " 
				+ (decryptEntries ? string.Empty : "NOT") + " be decrypted!"
				+ "\r\n\r\nSelect option:"
				+ "\r\n\r\n  Yes - Extract to the archive file's directory"
				+ "\r\n  No - Extract to a new directory"
				+ "\r\n  Cancel - Cancel this action"
				, APP_NAME, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

			if(dResult == DialogResult.Cancel)
			{
				return;
			}

			if(dResult == DialogResult.No)
			{
				string dir = dirMan.AskForNewDir("Select output directory for the extracted files");
				if(dir == null)
				{
					return;
				}

				// The folder is read from dirMan.Dir; the returned string is used only to detect a
				// cancel, which it signals by being null.
				outDir = dirMan.Dir;
			}

			Extractor.Extract(lastFile, entriesKeyMan.key.GetCopy(), entries, outDir, decryptEntries);
		}

		/// <summary>
		/// all takes the entries under every top-level node, otherwise only those under the
		/// selected node; the summed length is returned for the confirm dialog.
		/// </summary>
		private ArrayList GetEntries(bool all, out long size)
		{
			ArrayList entries = null;

			if(all)
			{
				entries = TreeOp.GetSelectedEntries(treeView.Nodes);
			}
			else
			{
				entries = TreeOp.GetSelectedEntries(treeView.SelectedNode);
			}

			size = FindSize(entries);
			return entries;
		}

		/// <summary>
		/// Sums the Length of each entry, e.g. entries of 100 and 250 give 350. A null or empty
		/// list gives 0, and every item must be an BELTERENEntry or the cast throws.
		/// </summary>
		private long FindSize(ArrayList entries)
		{
			if(entries == null ||
				entries.Count < 1)
			{
				return 0;
			}

			long ret = 0;
			for(int i = 0; i < entries.Count; i++)
			{
				BELTERENEntry en = (BELTERENEntry) entries[i];
				ret += en.Length;
			}

			return ret;
		}

		/// <summary>
		/// The four extract handlers differ only in scope (all or selected) and in whether entries
		/// are decrypted.
		/// </summary>
		private void mnuExtractAll_Click(object sender, System.EventArgs e)
		{
			ExtractFiles(true, true);
		}

		private void mnuExtractSelected_Click(object sender, System.EventArgs e)
		{
			ExtractFiles(false, true);
		}

		private void mnuExtractNDAll_Click(object sender, System.EventArgs e)
		{
			ExtractFiles(true, false);
		}

		private void mnuExtractNDSel_Click(object sender, System.EventArgs e)
		{
			ExtractFiles(false, false);
		}

		private void txtText_LinkClicked(object sender, System.Windows.Forms.LinkClickedEventArgs e)
		{
			Utils.ShowLink(this, e.LinkText);
		}


		/// <summary>
		/// Does nothing outside modify mode or while a CRC check runs. When the Config.CFM_RUN
		/// setting is on (default true), ConfirmRun asks the user, returns the app path and verb,
		/// and saves the rename choice under Config.REN_TMP; a refusal ends here. The entry and app
		/// path go into fields, and ProcessEntryOpen does the run on a background thread.
		/// </summary>
		private void ShellRunEntry(BELTERENEntry en)
		{
			try
			{
				StopSlideShow();

				if(!Utils.modifyOn)
				{
					return;
				}

				if(insideCRCVerify)
				{
					return;
				}

				string appPath = string.Empty;
				// The verb is cleared first so an earlier run's verb is not reused when the
				// confirm dialog is turned off, which also leaves appPath empty.
				this.shellOpenVerb = null;

				if(Utils.config.GetBool(Config.CFM_RUN, true))
				{
					ConfirmRun cr = new ConfirmRun();
					cr.chkRename.Checked = Utils.config.GetBool(Config.REN_TMP, true);
					if(!cr.Ask(this, en.Name, en.Length, out appPath))
					{
						return;
					}

					this.shellOpenVerb = cr.cmbVerbs.Text;
					Utils.config.SetBool(Config.REN_TMP, cr.chkRename.Checked);
				}

				this.lastListRunEntry = en;
				this.lastRunApp = appPath;

				Thread thr = new Thread(new ThreadStart(ProcessEntryOpen));
				thr.IsBackground = true;
				thr.Start();
			}
			catch(Exception e)
			{
				Utils.ShowError(e.Message);
			}
		}

		/// <summary>
		/// Reads the entry, app path and verb stored by ShellRunEntry and runs the entry through
		/// ShellRun with entriesKeyMan's key, passing the Config.REN_TMP setting. Exceptions end
		/// the thread without a message.
		/// </summary>
		private void ProcessEntryOpen()
		{
			try
			{
				BELTERENEntry en = this.lastListRunEntry;
				if(en == null)
				{
					return;
				}

				ShellRun r = new ShellRun(this.lastFile, this.entriesKeyMan.key, en);
				r.verb = this.shellOpenVerb;
				r.Run(Utils.config.GetBool(Config.REN_TMP, true), this.lastRunApp);
			}
			catch
			{
			}
		}
	}
}
