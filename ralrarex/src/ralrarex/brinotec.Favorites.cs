/*
 * Reacts to the main archive window's menus, mouse and window events. It builds a new archive from
 * chosen entries and keeps the favourites list view. It opens the split, join, unzip, compare and
 * raw-preview tools, drives the slideshow and full-screen mode, maintains the recent-files menu
 * and runs the thumbnail tab, image panning and zoom. Selections from the tree view or the
 * favourites list go to the viewer through ShowEntry, or to extract, delete and create operations
 * as an ArrayList of entries plus their summed size. The tree view is shared by the favourites
 * code (which locks it), the slideshow, the CRC thread and the thumbnail filler, so thumbnails are
 * not filled while the slideshow or CRC check runs.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using belteren;
using ralrarex.vbmenu;

namespace ralrarex{
/// <summary>
/// Handles the archive
/// </summary>
public sealed partial class brinotec : Form, IFindText
{
	// -----------------------------------
	// Extract
		
	/// <summary>
	/// Creates a new archive using the entryes given
	/// </summary>	
	/// <param name="entries">checked entries, null to create a new archive using all files</param>	
	void CreateFromEntries(ArrayList entries, long size){
		// Every step below can cancel by returning early: no confirmed entries, a No answer, or no
		// key from the key manager. Any exception from opening, confirming or writing ends up in a
		// single error box.
		try{			
			entries = ConfirmEntries(entries, size, "Checked entries will be stored as a new archive!");
			if(entries == null || entries.Count <= 0) return; // cancel				
			// The result is discarded and only the side effects matter; it runs before the Yes/No
			// prompt so a bad password fails before the user is asked anything.
			GetEntries(true, out size); // just to check pwd, etc				
			string items = (entries.Count == 1) ? "entry" : "entries";
			DialogResult dlgres = MessageBox.Show(this,
				"Do you want to create a new archive with " + entries.Count + " " + items + " from this archive?\r\n\r\nDepending on the number of entries this operation may take a long time!", 
				APP_NAME, 
				MessageBoxButtons.YesNo, 
				MessageBoxIcon.Warning);
			if(dlgres == DialogResult.No) return; // cancel
			// The key manager for the new archive is copied once from the open archive's manager
			// and then reused, so later copies default to the key chosen the first time.
			if(newCreateKeyMan == null) newCreateKeyMan = entriesKeyMan.GetCopy();
			if(newCreateKeyMan.GetKey(this) == null) return; // cancel
			
			string initDir = string.Empty;
			string arFile = Utils.GetFileSave(Utils.BELTEREN_FILTER, ref initDir);
			if(arFile == null) return; // cancel
			// Reads the entries from lastFile with the open archive's key and writes them to
			// arFile with the possibly different new key.
			PartialCreator.Create(lastFile, entriesKeyMan.key, entries, arFile, newCreateKeyMan.key);
		}catch(Exception er){
			Utils.ShowError(er.Message);
		}
	}

	// -----------------------------------
	// menu popup options

	void mnuCOpen_Click(object sender, EventArgs e) {
		RunSelected();
	}

	void mnuRefreshAr_Click(object sender, EventArgs e) {
		System.GC.Collect();
		ReopenArchive();
	}

	void mnuNext_Click(object sender, EventArgs e) {
		TreeOp.GoToNext(treeView);
	}

	void mnuPrev_Click(object sender, EventArgs e) {
		TreeOp.GoToPrev(treeView);		
	}
	
	// -----------------------------------
	// Window events
	
	void brinotec_Resize(object sender, EventArgs e) {
		OnFormResize();
	}

	void splitter_SplitterMoved(object sender, SplitterEventArgs e) {
		OnPanelViewResize();
	}

	void OnFormResize() {
		// The splitter and image only need adjusting while the preview panel is shown; the
		// favourites splitter is checked every time.
		if(viewer.IsViewOn()){
			ArrangeSplitPosition();
			viewer.ReshowCurrentInThread();
		}
		ArrangeFavSplitPosition();
	}

	void ArrangeSplitPosition() {
		// If the view splitter has been pushed within 10 px of the right edge, it is pulled back
		// to 25 px from the edge so the panel stays reachable; e.g. width 800 and splitter X 795
		// gives SplitPosition 775. Minimized windows are skipped because their client area is
		// collapsed.
		if (splitter.Location.X >= (this.ClientRectangle.Width - 10) && WindowState != FormWindowState.Minimized) {
			// renew splitter position
			splitter.SplitPosition = this.ClientRectangle.Width - 25;
		}
	}

	void ArrangeFavSplitPosition() {
		// Same rule vertically: a favourites splitter within 10 px of the top is reset to 25 px
		// above the bottom of the client area.
		if (splitterFav.Location.Y <= 10 && WindowState != FormWindowState.Minimized) {
			// renew splitter position
			splitterFav.SplitPosition = this.ClientRectangle.Height - 25;
		}
	}

	// -----------------------------------
	// Favories
	
	void mnuAddToFavorites_Click(object sender, EventArgs e) {
		AddToFavorites();
	}

	void mnuFavAddAll_Click(object sender, EventArgs e) {
		try{
			// Replaces the whole favourites list rather than merging, so no duplicate check is
			// needed per entry.
			if(MessageBox.Show(this, "Add all entries to the favorites list?", APP_NAME, 
				MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) return;
			ArrayList entries; 
			// Holding the tree view lock keeps other code that locks treeView from changing the
			// nodes while they are read.
			lock(treeView){
				entries = TreeOp.GetSelectedEntries(treeView.Nodes);
				if(entries == null || entries.Count <= 0) return;
				FavListOp.Clear();
				for(int i=0; i < entries.Count; i++){
					BELTERENEntry en = (BELTERENEntry)entries[i];
					// Each entry's own Name is used as its favourites path.
					AddToFavorites(en, en.Name);
				}
			}
			// Sorting happens once after all items are added, outside the lock.
			FavListOp.Sort(true);
		}catch(Exception er){
			Utils.ShowError(er.Message);
		}
	}

	void AddToFavorites() {
		try{
			string path = null;
			BELTERENEntry e;
			lock(treeView){
				// A null path means nothing is selected; a selected folder gives a path but a null
				// entry, which is stored as a directory row.
				path = TreeOp.GetSelectedPath(treeView);
				if(path == null) return;		
				e = TreeOp.GetSelectedEntry(treeView);
				// Stops the same entry or path from being listed twice.
				if(FavListOp.HasEntryOrPath(e, path)) return; // check if already added
				AddToFavorites(e, path);
			}
		}catch(Exception er){
			Utils.ShowError(er.Message);
		}	
	}
		
	void AddToFavorites(BELTERENEntry e, string path) {
		if(path == null) return;
		// Column order is: path, size in KB, offset (hex), CRC (hex), length, path length, path
		// depth, insertion number, extension; folders get "-" for the entry columns and "<DIR>" as
		// extension.
		ListViewItem i = new ListViewItem(path);
		if(e == null){
			i.SubItems.Add("-");		
			i.SubItems.Add("-");		
			i.SubItems.Add("-");		
			i.SubItems.Add("-");		
			i.ImageIndex = 0; // <DIR> icon
		}else{
			// Tag holds the entry so later favourites actions can get back to it; directory rows
			// keep a null Tag, which GetFavClickEntry and the menus treat as "not a file".
			i.Tag = e;
			i.SubItems.Add(CompareGroups.GetLengthKb(e.Length)); // size
			i.SubItems.Add(e.GetOffset().ToString("X"));
			i.SubItems.Add(e.Crc.ToString("X"));
			i.SubItems.Add(e.Length.ToString());
			i.ImageIndex = ListImage.GetIconIndex(e.Name);
		}
		i.SubItems.Add(path.Length.ToString());
		// Path depth counts '/'-separated parts, e.g. "a/b/c.jpg" gives path length 9 and depth 3.
		string[] tmp = path.Split(new char[] {'/'});
		int pathCount = 1;
		if(tmp != null) pathCount = tmp.Length;
		i.SubItems.Add(pathCount.ToString());
		// The number is the item count before this item is added, plus one, so it only follows
		// insertion order while items are added one at a time.
		i.SubItems.Add((listView.Items.Count + 1).ToString()); // don't use AddRange(item[])
		if(e == null){
			i.SubItems.Add("<DIR>");
		}else{ // add extension information
			string ext = "-";
			// The extension is uppercased without its dot, e.g. "c.jpg" gives "JPG"; a name with
			// no extension gives an empty string, and if GetExtension throws the column keeps "-".
			try{
				ext = Path.GetExtension(e.Name);
				if(ext.StartsWith(".")) ext = ext.Substring(1, ext.Length - 1);			
				ext = ext.ToUpper();
			}catch{}
			i.SubItems.Add(ext);
		}
		listView.Items.Add(i);
		// The list and its splitter are shown only while there is at least one favourite.
		ShowFavorites(listView.Items.Count > 0);
	}

	void ShowFavorites(bool on){
		listView.Visible = on;
		splitterFav.Visible = on;
	}

	void contextMenuFav_Popup(object sender, EventArgs e) {
		// Item-level actions need at least one selected row, while View needs exactly one.
		bool detach = listView.SelectedItems.Count > 0; // dettach need a selected entry
		mnuFavOpen.Enabled = detach;
		mnuFavView.Enabled = (listView.SelectedItems.Count == 1);
		mnuFavView.Text = GetContextViewMenuText();
		mnuFavGoTo.Enabled = detach;
		mnuFavRemove.Enabled = detach;
		mnuFavRemoveAll.Enabled = (listView.Items.Count > 0);
		mnuFavRem.Enabled = (listView.Items.Count > 0);
		mnuFavDelete.Enabled = detach;
		mnuFavExtract.Enabled = detach;
		mnuFavExtractND.Enabled = detach;
		mnuFavExtractCreateNewSel.Enabled = detach;
		mnuFavSelAll.Enabled = !(listView.SelectedItems.Count == listView.Items.Count);

		mnuFavGoTo.Text = "Go To";
		string path = FavListOp.GetSelectedPath();
		// The Go To caption is given the selected file name, shortened to at most 16 characters by
		// GetBoundedString.
		if(path != null) mnuFavGoTo.Text += " " + GetBoundedString(Path.GetFileName(path), 16);
		
		// Items that open or change archive contents are hidden unless Utils.modifyOn is set.
		mnuFavOpen.Visible = Utils.modifyOn;
		mnuFavExtract.Visible = Utils.modifyOn;
		mnuFavExtractND.Visible = Utils.modifyOn;
		mnuFavDelete.Visible = Utils.modifyOn;
		mnuFavExtractCreateNewSel.Visible = Utils.modifyOn;
		mnuFSep1.Visible = mnuFavSep1.Visible = Utils.modifyOn;
		
		// Open also needs the selection to be a file; a directory row has no entry.
		if(mnuFavOpen.Visible && mnuFavOpen.Enabled) {
			BELTERENEntry en = FavListOp.GetSelectedEntry();
			if(en == null) mnuFavOpen.Enabled = false;
		}	
	}

	void listView_SelectedIndexChanged(object sender, EventArgs e) {
		BELTERENEntry en = FavListOp.GetSelectedEntry(); // en is null if not a file		
		// For a folder row the viewer is given the path so it can find the next file from there.
		if(en == null){ // if no entry, it's just a path, remember to get next file
			viewer.SetLastPath(FavListOp.GetSelectedPath());
		}
		ShowEntry(en);
		pictureBox.Refresh();
	}

	void ShowEntry(BELTERENEntry en){		
		txtStatus2.Clear();
		// The folder file count is cleared so the status bar no longer shows folder information.
		currentFileCount = null; // clear folder status
		if(en != null) txtStatus2.Text = en.Length + " byte(s)";		
		viewer.ShowCurrent(lastFile, entriesKeyMan.key, en);
	}

	void mnuFavSelAll_Click(object sender, EventArgs e) {
		FavListOp.SelectAll();
	}

	void listView_MouseUp(object sender, MouseEventArgs e) {
		// The position of the last mouse-up is kept; GetFavClickEntry uses it to find the item
		// under the cursor.
		favListLast.X = e.X;
		favListLast.Y = e.Y;
	}

	void listView_DoubleClick(object sender, EventArgs e) {
		try{
			// Double-click reuses the Go To menu handler; any exception is swallowed.
			mnuFavGoTo.PerformClick();
		}catch{}
	}
	
	void FavRunSelected() {
		BELTERENEntry en = GetFavClickEntry();
		if(en == null) return;
		ShellRunEntry(en);
	}

	BELTERENEntry GetFavClickEntry() {
		// Returns the row under the last mouse-up point, not the current selection; rows without a
		// Tag (folders) give null.
		ListViewItem item = listView.GetItemAt(favListLast.X, favListLast.Y);
		if(item == null || item.Tag == null) return null;
		return (BELTERENEntry)item.Tag;
	}

	void mnuFavOpen_Click(object sender, EventArgs e) {
		FavRunSelected();
	}

	void mnuFavRemove_Click(object sender, EventArgs e) {
		try{
			// The list is hidden again once the last favourite is removed.
			FavListOp.RemoveSelected();
			ShowFavorites(listView.Items.Count > 0);
		}catch{}
	}

	void mnuFavGoTo_Click(object sender, EventArgs e) {
		try{
			string path = FavListOp.GetSelectedPath();
			if(path == null) return;		

			// The path is kept in lastGoto before jumping so other handlers can read it.
			lastGoto = path;
			// Switches to the tree tab and stops any thumbnail filling before the tree selection
			// changes.
			ShowTreeView(false); // hide thumbs
			TreeOp.GoToPath(treeView, lastGoto);
			if(tabControl.SelectedIndex == 0){
				treeView.Focus();
			}else{
				panelThumbs.Focus();
				thumbs.FocusSelected();
			}
		}catch{}
	}

	/// <summary>
	/// decrypt chooses between extracting decrypted content (true) and raw stored data (false); the
	/// size passed on is the sum FindSize computes for the entries.
	/// </summary>
	void FavExtract(bool decrypt){
		try{
			CheckArchive();
			// All three favourites actions (extract, delete, create) collect their entries the
			// same way, then hand them to the matching tree-view operation.
			ArrayList entries = FavListOp.GetEntries(true);
			if(entries == null || entries.Count < 0) throw new Exception("no entries");
			ExtractFiles(decrypt, entries, FindSize(entries));
		}catch(Exception er){
			Utils.ShowError(er.Message);
		}
	}

	void mnuFavExtract_Click(object sender, EventArgs e) {
		FavExtract(true);
	}

	void mnuFavExtractND_Click(object sender, EventArgs e) {
		FavExtract(false);
	}

	void mnuFavDelete_Click(object sender, EventArgs e) {
		try{
			CheckArchive();
			ArrayList entries = FavListOp.GetEntries(true);
			if(entries == null || entries.Count < 0) throw new Exception("no entries");
			DeleteEntries(entries, FindSize(entries));
		}catch(Exception er){
			Utils.ShowError(er.Message);
		}
	}

	void mnuFavExtractCreateNewSel_Click(object sender, EventArgs e) {
		try{
			CheckArchive();
			ArrayList entries = FavListOp.GetEntries(true);
			if(entries == null || entries.Count < 0) throw new Exception("no entries");
			CreateFromEntries(entries, FindSize(entries));
		}catch(Exception er){
			Utils.ShowError(er.Message);
		}
	}

	void mnuAddFav_Click(object sender, EventArgs e) {
		AddToFavorites();
	}
	
	void mnuViewAddFav_Click(object sender, EventArgs e) {
		AddToFavorites();
	}	

	void mnuViewText_Click(object sender, EventArgs e) {
		// Toggles between image and text preview according to whether the picture box is currently
		// visible.
		SwitchView(!pictureBox.Visible);
	}

	// -----------------------------------
	// Favories: context menu
	
	void mnuFavRemoveAll_Click(object sender, EventArgs e) {
		try{
			FavListOp.Clear();
			ShowFavorites(listView.Items.Count > 0);
		}catch{}
	}

	// =================================
	// Tools events

	void mnuSplitFile_Click(object sender, EventArgs e) {
		try{
			SplitFile sf = new  SplitFile();
			sf.Show();
		}catch(Exception er){
			// The exception message goes through Utils.ParserException before it is shown.
			Utils.ShowError(Utils.ParserException(er.Message));
		}
	}

	void mnuJoinFiles_Click(object sender, EventArgs e) {
		// One form serves both join and unzip; PrepareJoin or PrepareUnzip must run before Show to
		// pick the mode.
		JoinUnzip f = new JoinUnzip();
		f.PrepareJoin();
		f.Show();
	}

	void mnuUnzip_Click(object sender, EventArgs e) {
		JoinUnzip f = new JoinUnzip();
		f.PrepareUnzip();
		f.Show();
	}
	
	void mnuGroupFiles_Click(object sender, EventArgs e) {
		BSortDir f = new BSortDir();
		f.Show();
	}

	void mnuFileStats_Click(object sender, EventArgs e) {
		try{
			// The chosen folder and the last file are passed by reference so the dialog state
			// carries over to the next call.
			// A copy of lastFile: the pick is written back, and the open archive must stay open.
			string statsFile = lastFile;
			string file = Utils.GetFileOpen(Utils.BELTEREN_FILTER, ref mnuFileStatsFI, ref statsFile);
			if(file == null) return;
			// The head is coded with the archive's key: the open archive's, otherwise one asked for.
			BELTERENKey key = (file == lastFile && keyMan.key != null) ? keyMan.key.GetCopy()
				: new KeyMan().GetKey(this, false);
			FText ft = new FText();
			ft.ShowFileInfo(file, key);
		}catch(Exception er){
			Utils.ShowError(er.Message);
		}
	}

	void mnuCompareFiles_Click(object sender, EventArgs e) {
		FileCompare f = new FileCompare();
		f.Show();		
	}
	
	void mnuViewFileHead_Click(object sender, EventArgs e) {
		RawPreview(this);
	}
	
	/// <summary>
	/// Static and given an owner window, so other forms can use it too; the file's header is shown
	/// in a fixed-width Courier New font so raw bytes line up.
	/// </summary>
	internal static void RawPreview(IWin32Window w) {
		try{
			string initDir = string.Empty;
			string file = Utils.GetFileOpen("All files (*.*)|*.*", ref initDir);
			if(file == null) return;
			
			FText.ShowData(w, Utils.GetRawFileHead(file), "Raw File Preview - " + file, 
				new Font("Courier New", 8f), true);
		}catch(Exception er){
			Utils.ShowError(w, er.Message);
		}	
	}
	
	void mnuCloseAr_Click(object sender, EventArgs e) {
		CloseOpenAr();
	}
		
	void CloseOpenAr() {
		try{
			// Data is cleared before lastFile is reset, so no open-archive state is left pointing
			// at the old file.
			ClearData();
			lastFile=null;
		}catch(Exception er){
			Utils.ShowError(er.Message);
		}
	}
	
	/// <summary>
	/// Starts/stops the slideshow depending on the check state of the menu
	/// </summary>
	void mnuSlideShow_Click(object sender, EventArgs e) {
		try{
			ShowTreeView(false); // show selected img
			// The slideshow object is created once and reused; its interval is stored in
			// milliseconds, so the configured default of 2 seconds becomes 2000.
			if(slideshow == null){
				slideshow = new SlideShow(treeView, viewer, new MethodInvoker(OnSlideStop));
				slideshow.Interval = Utils.config.GetInt(Config.SLIDE_DEFTIME, 2) * 1000;
			}
			// The menu check mark records the on/off state, and it is flipped before the
			// confirmation dialog is shown.
			mnuSlideShow.Checked = !mnuSlideShow.Checked;
			if(mnuSlideShow.Checked){				
				// When confirmation is enabled, the dialog starts with the current interval in
				// seconds and its value replaces the interval.
				if(Utils.config.GetBool(Config.CFM_SLIDE, true)){
					AskSlideShow f = new AskSlideShow();
					f.numTime.Value = slideshow.Interval / 1000;
					if(f.ShowDialog(this) == DialogResult.Cancel){ mnuSlideShow.Checked = false; return; } // cancel: nothing runs
					slideshow.Interval = ((int)f.numTime.Value) * 1000;
				}				
				EnableSlideShow(true);
				// In full-screen mode the list panel is also hidden so the image fills the screen.
				if(Utils.config.GetBool(Config.SLIDE_FULLSCREEN, true)){
					FullScreen(true);
					if(panelList.Visible) MaximizeMinimizeView();
				}
				slideshow.Start();
			}else{
				StopSlideShow();
			}
		}catch(Exception er){
			// Any failure while starting falls back to the full stop path so the window is not
			// left in full-screen or slideshow state.
			StopSlideShow();
			Utils.ShowError(er.Message);
		}
	}
	
	void StopSlideShow() {
		try{
			if(slideshow != null) slideshow.Stop();
		}catch{
		}finally{
			// Placed in finally so full-screen is left and the menus come back even if Stop
			// throws; the list panel is shown again if it was hidden.
			if(Utils.config.GetBool(Config.SLIDE_FULLSCREEN, true)){
				FullScreen(false);		
				if(!panelList.Visible) MaximizeMinimizeView();
			}			
			EnableSlideShow(false);
		}
	}

	void OnSlideStop() {
		// Passed to SlideShow as its stop callback; it only restores the menus and leaves
		// full-screen handling to StopSlideShow.
		try{
			EnableSlideShow(false);
		}catch{}
	}

	void EnableSlideShow(bool on) {
		// During a slideshow, edit, open and both context menus are disabled; turning it off
		// restores the original context menus.
		mnuEdit.Enabled = !on;
		mnuOpenAr.Enabled = !on;	
		if(on){ // assign context menu to null
			listView.ContextMenu = null;
			treeView.ContextMenu = null;
		}else{
			listView.ContextMenu = contextMenuFav;
			treeView.ContextMenu = contextMenuList;
			pictureBox.Refresh();
		}
		return;
	}
	
	internal void FullScreen(bool on){
		if(on){
			// A maximized window is restored first so fullScreenSize stores the normal size rather
			// than the maximized one.
			if(WindowState.Equals(FormWindowState.Maximized)) WindowState = FormWindowState.Normal;
			fullScreenSize = this.Size;
			FormBorderStyle = FormBorderStyle.None;
			WindowState = FormWindowState.Maximized;
			Menu = null;
			fullScreenOn = true;
		}else{
			// The size and menu are restored only when the form is actually borderless, so a
			// second call is harmless; the border comes back as the designer's resizable one.
			if(FormBorderStyle.Equals(FormBorderStyle.None)){
				FormBorderStyle = FormBorderStyle.Sizable;
				WindowState = FormWindowState.Normal;
				Size = fullScreenSize;
				Menu = mainMenu1;
			}
			fullScreenOn = false;
		}
	}

	void treeView_Click(object sender, EventArgs e) {
		// While a CRC check is running, a click on the tree stops it and does nothing else.
		if(verifyCRCThread != null){
			StopCRC(true);
			return;
		}
		try{
			// When configured, a right-click selects the node under the stored mouse position, so
			// the context menu acts on that node.
			if(HasArchive() && Utils.config.GetBool(Config.TREE_RCLICK, true) && isMouseButtonRight){ // add support to right click menu
				TreeNode tn = treeView.GetNodeAt(lastX, lastY);
				if(tn != null) treeView.SelectedNode = tn;
			}
		}catch{}
	}
	
	void AddFileToRecentMenu(string file) {
		if(file == null || !File.Exists(file)) return;
		// The full path is stored so relative and absolute forms of the same file match.
		file = Path.GetFullPath(file);
		string text = GetBoundedString(file, 64);// reduce menu text lenght
		
		// find existing menu to avoid duplicates
		MenuItem.MenuItemCollection mc = mnuRecent.MenuItems;
		if(mc != null && mc.Count > 0){
			// Entries are compared in lower case, so "C:\A.belteren" and "c:\a.belteren" count as the same
			// file and only the first is kept.
			string ciFile = file.ToLower(); // case insensitive file (depends on file system)
			for(int i=0; i < mc.Count; i++){
				IconMenuItem im = (IconMenuItem)mc[i];
				if(im.Tag.ToLower().Equals(ciFile)) return;
			}
		}
		
		IconMenuItem item = new IconMenuItem(); // add one that doesnt exist
		// Tag keeps the full name used to reopen the file, while Text may be shortened for
		// display.
		item.Tag = file; // store the real file name we got from GetFullPath
		item.Text = text;
		item.IconIndex = 0;
		item.Click += new EventHandler(RecentFileEventHandler);	
		mnuRecent.MenuItems.Add(item);
	}

	static string GetBoundedString(string s, int maxLen) {
		if(s == null) return null;
		// A non-positive limit falls back to 64 characters.
		if(maxLen <= 0) maxLen = 64;
		string path = s;
		try{
			// Keeps the head and tail with "..." between; e.g. maxLen 16 on a 30-character string
			// keeps 5 leading characters, "..." and the last 8, for 16 in total. If Substring
			// throws, the original string is returned.
			if(s.Length > maxLen) path = s.Substring(0, (maxLen/2) - 3) + "..." + s.Substring(s.Length - (maxLen/2), s.Length - (s.Length - (maxLen/2)));			
		}catch{path = s;}			
		return path;
	}
	
	void RecentFileEventHandler(object sender, EventArgs e) {
		try{
			IconMenuItem im = (IconMenuItem)sender;
			// OpenArchive reads newArFile, so it must be set before the call.
			newArFile = im.Tag;
			OpenArchive();
		}catch(Exception er){
			Utils.ShowError(er.Message);
		}
	}
	
	internal void ShowTreeView(bool clearLastDir) {
		// Tab 0 is the tree view; any thumbnail fill in progress is stopped when switching to it.
		tabControl.SelectedIndex = 0;
		thumbs.Stop();
		if(clearLastDir) thumbs.dir = null; // clear last dir
	}	
		
	void tabControl_SelectedIndexChanged(object sender, EventArgs e) {
		// Tabs are told apart by their Tag string, not by index.
		switch((string)tabControl.SelectedTab.Tag){
			case "thumbs":
				if(verifyCRCThread != null || // dont fill it while the crc are being  created
					(slideshow != null && slideshow.IsRunning()) || // dont fill it if slide show is running, because this function uses the TreeView and that deadlocks the app
					!HasArchive()){ // if no archive thumbs will crash viewer
						ShowTreeView(false);
						break;
				}
				FillThumbs(false);
				break;
		}
	}

	void FillThumbs(bool force){
		try{
			// Only fills while the thumbnail tab (index 1) is active; force is passed on to
			// thumbs.SetEntries.
			if(tabControl.SelectedIndex != 1) return;
			TreeOp.SelectFirstIfNoneSelected(treeView);
			TreeNode tn = treeView.SelectedNode;
			ArrayList entries = null;
			string path = null;
			TreeNodeCollection tnc = null;
			if(tn != null){ // it does have a selected node
				// A node with no Tag is a folder and its own children are shown; a file node with
				// no parent sits at the top level and shows the tree's root nodes under "/"; any
				// other file node shows its parent folder.
				if(tn.Tag == null){ // selected node is a directory
					tnc = tn.Nodes;
					path = tn.FullPath;
				}else if(tn.Parent == null){ // root directory				
					tnc = treeView.Nodes;  
					path = "/";
				}else{ // selected node is file (get parent node folder)
					tnc = tn.Parent.Nodes;
					path = tn.Parent.FullPath;
				}
			}
			if(tnc != null){
				entries = new ArrayList();			
				foreach(TreeNode t in tnc){
					// Only nodes with a Tag (files) are collected, and the TreeNodes themselves
					// are passed rather than their entries.
					if(t != null && t.Tag != null) entries.Add(t);
				}
			}		
			thumbs.SetEntries(path, entries, lastFile, entriesKeyMan.key, force);
		}catch{
			// Any failure empties the thumbnail panel instead of showing a partial set.
			thumbs.Clear();
		}		
	}

	void mnuThumbsRefresh_Click(object sender, EventArgs e) {
		FillThumbs(true);
	}

	void mnuThumbsRefreshWithoutRefill_Click(object sender, EventArgs e) {
		thumbs.Refresh();
	}

	void contextMenuThumbs_Popup(object sender, EventArgs e) {
		try{
			// Stop is offered only while thumbnails are being filled.
			mnuThumbsStop.Visible = thumbs.IsFilling();
		}catch{}
		mnuThumbsNext.Enabled = HasArchive();
		mnuThumbsPrev.Enabled = HasArchive();
	}

	void mnuThumbsStop_Click(object sender, EventArgs e) {
		thumbs.Stop();
		bool has = HasArchive();
		mnuThumbsRefreshWithoutRefill.Enabled = has;
		mnuThumbsRefresh.Enabled = has;
	}	

	void pictureBox_DoubleClick(object sender, EventArgs e) {
		MaximizeMinimizeView();
	}
	
	void MaximizeMinimizeView() {
		try{
			if(!viewer.IsViewOn()) return;
			// Toggles between the preview filling the window (list panel and splitter hidden) and
			// the split layout; the current image is redrawn afterwards for the new panel size.
			if(panelList.Visible){
				panelList.Visible = false;
				splitter.Visible = false;
				        panelView.Focus();
			}else{
				panelList.Visible = true;
				splitter.Visible = true;
				ArrangeSplitPosition();
			}
			viewer.ReshowCurrentInThread();
		}catch{}
	}
	
	void ShowExplorer() {
		if(!panelList.Visible) panelList.Visible = true;		
	}

	void treeView_KeyUp(object sender, KeyEventArgs e) {
		try{
			if(treeView.SelectedNode == null) return;
			// Arrow-key moves reuse the AfterSelect handler so the preview follows the keyboard
			// selection.
			treeView_AfterSelect(treeView, new TreeViewEventArgs(treeView.SelectedNode));			
		}catch{}
	}

	void mnuVMRefresh_Click(object sender, EventArgs e) {
		try{
			// Rotation is reset before the last entry is shown again.
			VManImg.rotateType = RotateFlipType.RotateNoneFlipNone;
			viewer.ShowCurrent(lastFile, keyMan.key, viewer.GetLastEntry());
		}catch{}
	}

	void mnuTView_Click(object sender, EventArgs e) {
		bool hasNode = treeView.SelectedNode != null;
		if(!hasNode) return;
		// The clicked item's text picks the view mode in HandleContextViewMenu.
		if(!mnuTView.Enabled) return;
		
		MenuItem m = (MenuItem)sender;
		HandleContextViewMenu(m.Text);		
		ShowTreeSelected(true); // show the selected node
		return;
	}
		
	void mnuFavView_Click(object sender, EventArgs e) {
		if(!HasArchive()) return;
		MenuItem m = (MenuItem)sender;
		HandleContextViewMenu(m.Text);		
		BELTERENEntry en = FavListOp.GetSelectedEntry();
		if(en == null){ // if no entry, it's just a path
			viewer.SetLastPath(FavListOp.GetSelectedPath());
		}
		ShowEntry(en);
		pictureBox.Refresh();
	}

	/// <summary>
	/// The text offers the opposite of the current mode; HandleContextViewMenu matches these exact
	/// strings, so both must change together.
	/// </summary>
	string GetContextViewMenuText() {
		// prepare text of menu we want to display: View -> View as Image|View as Text
		string text = "View";
		if(viewer.IsViewOn()){
			if(viewer.IsTextMode()){
				text += " As Image";
			}else{
				text += " As Text";
			}
		}		
		return text;
	}
	
	void HandleContextViewMenu(string text) {
		// The view panel is opened first if needed; plain "View" only opens it and keeps the
		// current mode.
		if(!viewer.IsViewOn()) ShowView(true);
		switch(text){
			case "View":
				break;
			case "View As Image":
				SwitchView(true);
				return;
			case "View As Text":			
				SwitchView(false);
				return;
		}	
	}

	void mnuRotateKeep_Click(object sender, EventArgs e) {	
		try{
			mnuRotateKeep.Checked = !mnuRotateKeep.Checked;
			// When set, the viewer keeps the current rotation for the next images.
			viewer.keepRotate = mnuRotateKeep.Checked;
			pictureBox.Refresh();
		}catch{}
	}

	void ScrollView(int dx, int dy) {
		if(viewer.IsTextMode() || !viewer.HasPreviewImage()) return; // only scroll if in imgmode and there's an img
		// AutoScrollPosition reads back negative offsets but is set with positive ones, hence
		// Math.Abs before adding the deltas. The result is clamped between 0 and
		// AutoScrollMinSize.
		Point p = panelView.AutoScrollPosition;		
		p.X = Math.Abs(p.X);
		p.Y = Math.Abs(p.Y);
		p.X += dx;
		p.Y += dy;
		if(p.X < 0) p.X = 0;
		if(p.Y < 0) p.Y = 0;
		if(p.X > panelView.AutoScrollMinSize.Width) p.X = panelView.AutoScrollMinSize.Width;
		if(p.Y > panelView.AutoScrollMinSize.Height) p.Y = panelView.AutoScrollMinSize.Height;
		panelView.AutoScrollPosition = p;
	}

	void pictureBox_MouseDown(object sender, MouseEventArgs e) {
		// MouseUp scrolls by the distance from this point.
		lastMMPoint = new Point(e.X, e.Y);
		pictureBox.Cursor = Cursors.Hand;
	}

	void pictureBox_MouseUp(object sender, MouseEventArgs e) {
		pictureBox.Cursor = Cursors.Default;
		int s = 20;
		// also check diagonal movement, only allow certain amount of movement to handle img
		if(lastMMPoint.X > 0){
			// Dragging moves the image the opposite way to the mouse, plus 20 px in each
			// direction; e.g. from (100,100) to (70,90) gives dx 30, dy 10, distance 31, so it
			// scrolls by 50 and 30. Moves of 5 px or less are ignored.
			int dx = lastMMPoint.X - e.X;
			int dy = lastMMPoint.Y - e.Y;
			int h = (int)Math.Sqrt(dx * dx + dy * dy);
			if(h > 5){ // only scroll if it moved some pixels
				dx = (dx > 0) ? dx+s : dx-s;
				dy = (dy > 0) ? dy+s : dy-s;
				ScrollView(dx, dy);
			}
		}
	}

	void ZoomPM(bool up) {
		try{
			if(!viewer.HasPreviewImage()) return;
			ResetZoomMenus();
			// At the zoom limit GetNextZoom gives back the current zoom and nothing is redrawn.
			int zoom = VManImg.GetNextZoom(up);
			if(zoom == VManImg.Zoom) return;
			viewer.Zoom(zoom);
		}catch{}
	}

	void btnZoomPlus_Click(object sender, EventArgs e) {
		ZoomPM(true);
	}

	void btnZoomMinus_Click(object sender, EventArgs e) {
		ZoomPM(false);
	}
	
	void mnuEVRun_Click(object sender, EventArgs e) {
		RunSelected();
	}

	void mnuEVImg_Click(object sender, EventArgs e) {
		HandleContextViewMenu("View As Image");
		ShowTreeSelected(true); // show the selected node
	}
	
	void mnuEVText_Click(object sender, EventArgs e) {	
		HandleContextViewMenu("View As Text");
		ShowTreeSelected(true); // show the selected node
	}

	void mnuCheckUpdate_Click(object sender, EventArgs e) {
		try{
			if(MessageBox.Show(this, "Do you want to check PriviVia.com for a new version?" +
				"\r\nNo information of any nature is sent to the web site!" +
				"\r\n\r\n(You will be notified when the check process ends.)", APP_NAME, 
				MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK){  
				// Runs only after the user confirms with OK.
				Version.CheckVersion();
			}
		}catch(Exception er){
			Utils.ShowError(er.Message);
		}
	}

	void contextMenuZoom_Popup(object sender, EventArgs e) {
		// Every zoom menu item is disabled unless a preview image is loaded.
		EnableViewMenu();
		PopZoom();
		bool hasPreview = viewer.HasPreviewImage();
		foreach (MenuItem mi in contextMenuZoom.MenuItems){
			mi.Enabled = hasPreview;
		}
	}

	void mnuThumbsNext_Click(object sender, EventArgs e) {
		TreeOp.GoToNext(treeView);
	}

	void mnuThumbsPrev_Click(object sender, EventArgs e) {
		TreeOp.GoToPrev(treeView);		
	}

	void mnuThumbsViewImg_Click(object sender, EventArgs e) {
		HandleContextViewMenu("View As Image");
		ShowTreeSelected(true); // show the selected node
	}

	void mnuViewCenter_Click(object sender, EventArgs e) {
		CenterImage();
	}
}
}
