/*
 * Main archive window, handling its menu, toolbar, tree and paint events. Startup loads the
 * configuration, applies it and starts the timer, then loads data either on the UI thread or, when
 * launched with file arguments, on a background thread. Tree selection drives the status text, the
 * viewer and the thumbnails, and DrawPath paints the current path over the preview. Single
 * encrypted files are opened by handing lastFileRun, lastRunApp, shellOpenVerb and runFileKey to
 * DoFileRunWork on a background thread. Shutdown runs in a fixed order: close the archive, wipe
 * the temp folder modally, clean the registry, save the configuration, run exit tasks and kill the
 * process.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Resources;
using System.Threading;
using belteren;
namespace ralrarex {
  /// <summary>
  /// Summary description for brinotec.
  /// </summary>
  public sealed partial class brinotec : System.Windows.Forms.Form, IFindText{
/// <summary>
/// Stops the slide show before the wipe dialog opens. A missing temp folder is raised as an
/// exception so it is reported through the shared error box instead of being ignored.
/// </summary>
private void mnuWipeTemp_Click(object sender, System.EventArgs e) {      
  StopSlideShow();
  try {
    if(!ShellRun.ExistTempFolder())
    	throw new Exception("cannot find temp folder");
    DeleteTempFiles();
  }catch(Exception ex) {
	  Utils.ShowError(ex.Message);
  }
}

/// <summary>
/// Opens the Create form in delete mode with the temp folder as its only item. It is shown
/// modelessly, so this returns before the wipe ends, unlike the modal wipe in ExitApp.
/// DeleteCloseOnNoError lets the form close itself after a wipe without errors.
/// </summary>
private void DeleteTempFiles() {
  Create c = new Create();
  c.PrepareDeleteMode();  
  c.DeleteCloseOnNoError = true;
  c.Add(ShellRun.GetTempFolderName());
  c.Show();
}

/// <summary>
/// Called from mnuFile_Popup, so the Temp Files item tracks whether the folder exists each time the
/// menu opens. Errors from SetListContextSize are swallowed so opening the menu never fails.
/// </summary>
private void TEnabled() {	
	mnuTempFiles.Enabled = ShellRun.ExistTempFolder();
	try{	
		new Create().SetListContextSize();
	}catch{}
}

private void mnuTools_Popup(object sender, System.EventArgs e) {  
  // The inner encode item needs text already held by InterClip, and the system item follows
  // FText.CanEnablePaste.
  mnuEnClipInner.Enabled = InterClip.HasText();
  mnuEnClipSys.Enabled = FText.CanEnablePaste();
  try{	
	  new Create().SetListContextSize();
  }catch{}
}

private void mnuExploreTemp_Click(object sender, System.EventArgs e) {
	try{	  
		if(!ShellRun.ExistTempFolder())
			throw new Exception("cannot find temp folder");		
   // Process.Start may return null when no new process is started. Closing the handle only
   // releases it and leaves explorer running.
   Process p = Process.Start("explorer.exe", ShellRun.GetTempFolderName());
	 if(p != null) p.Close();
	}catch(Exception ex) {
	  Utils.ShowError(ex.Message);
	}
}
  
/// <summary>
/// Returns true to cancel the close when the user answers No, and false once shutdown has run;
/// brinotec_Closing copies the result into e.Cancel.
/// </summary>
private bool exiting = false;
internal bool ExitApp(){
  // Under Mono, Application.Exit in CloseApp raises Closing again; the exit sequence runs once.
  if(exiting) return false;
  // A list width below 185 takes the branch that calls DoShow and sleeps before closing the
  // archive. Otherwise the view is hidden first.
  bool doColspan = Create.listWidth < 185; 
  if(!doColspan) ShowView(false);	
  // The exit question is asked only when CFM_EXIT is set and ExitTimer.doNotAllowStop is false, so
  // with doNotAllowStop the app exits without asking.
  if(Utils.config.GetBool(Config.CFM_EXIT,false) && ! ExitTimer.doNotAllowStop) {
    if(System.Windows.Forms.MessageBox.Show(this, "Do you really want to exit?", APP_NAME,
  	  MessageBoxButtons.YesNo,MessageBoxIcon.Exclamation) == DialogResult.No)
      return true;
  }	
  exiting = true;
  try{
  	try{ new Create().SetListContextSize(); }catch{}
    // Disables every top menu so no command can start while shutdown runs.
    this.mnuFile.Enabled = mnuEdit.Enabled = mnuView.Enabled = mnuTools.Enabled = mnuHelp.Enabled = false;	  
    if(doColspan) { 
      Utils.mainForm.rwidth = 1; /* close fast */
      Utils.mainForm.DoShow(); 
      // Blocks the UI thread for 2.5 seconds before the archive is closed.
      Thread.Sleep(2500);
    }
    // The archive is closed before the temp folder is wiped.
    CloseOpenAr();
	  // temp files
	  if(ShellRun.ExistTempFolder()) {
      Create c = new Create();
      c.MinimizeBox = false;
      c.StartPosition = FormStartPosition.CenterParent;
      c.DeleteCloseOnNoError = true;
      c.PrepareDeleteMode();
      c.ShowInTaskbar = false;
      c.Add(ShellRun.GetTempFolderName());
      // ShowDialog is modal, so the wipe ends before the registry clean and the configuration save
      // run.
      c.ShowDialog(this);
	  }
  }catch(Exception ex) {
	  Utils.ShowError(ex.Message);
	}
  try{
    // The registry clean runs when the option is missing (default true). Its failures are ignored
    // so shutdown continues.
    if(Utils.config.GetBool(Config.CFM_CREG,true))
		   RegClean.CleanNow();	  
  }catch{}
  SaveConfig(); // needed here before running AtExit
  try{ Utils.RunAtExit(); }catch{ }
  // Once CloseApp kills the process, nothing after this line runs. The return below is reached
  // only if those calls throw.
  CloseApp();
	return false;
}

internal void CloseApp() {
  try{
	  Application.Exit();
	  // Closes the FORM way too slow, the following is way faster.
    System.Diagnostics.Process pr = System.Diagnostics.Process.GetCurrentProcess();
    // Kill ends the process without running the remaining closing handlers, so anything that must
    // persist has to be done before CloseApp is called, as ExitApp does with SaveConfig.
    pr.Kill();
    if(pr != null) pr.Close();
  }catch{ }
}

private void brinotec_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
  e.Cancel = ExitApp();
}

private void mnuRData_Click(object sender, System.EventArgs e) {
	DoShow();
}

//-------------------------------------------------
// Purpose:	show the registration dialog
// Where:	called by menu item <Show Serial Number>
// Args:	-
// Returns:	-
//-------------------------------------------------
internal void DoShow() {
  // register is created only in DoLoad when Utils.user.Value is non-null, so without a user value
  // this does nothing.
  if(register == null) return;
  StopSlideShow();
  // Titles the dialog with the current DateTime tick count, so the caption changes on every call.
  register.Text = DateTime.Now.Ticks.ToString();
  register.SetButtons();
  register.ShowDialog(this);
}

/// <summary>
/// Runs only when no file arguments were passed. It builds the RData dialog with the user value in
/// txtPID, then loads Utils.GetFile into data, which is set to null on any load failure.
/// </summary>
private void DoLoad() {
  try{ 
    string u = Utils.user.Value;
	  if(u != null) {
		  register = new RData();
		  register.txtPID.Text = u; 
	  }
  }catch{}	
  try{ 
		data = Utils.LoadFile(Utils.GetFile());
	}catch{ 
    data = null;
  }finally{
    try{	
      new Create().SetListContextSize();
    }catch{}
  }
}

/// <summary>
/// Start with a file (Open with, Send To): DoLoad's work runs first on the UI thread, then the
/// file is opened, as an encrypted file when it has the .a2 suffix, else as an archive.
/// </summary>
private void OnLoadAction() {
  try{ Invoke(new MethodInvoker(DoLoad)); }catch{}
  newArFile = Path.GetFullPath(arguments[0]);
  // Started from the window's thread, as the menus start them.
  if(Utils.A2Suff(newArFile, false) != newArFile) Invoke(new MethodInvoker(ViewEncryptedFileThread));
  else Invoke(new MethodInvoker(OpenArchive));
}

/// <summary>
/// Stores the value in rwidth. ExitApp also sets rwidth to 1 directly on its fast-close branch.
/// </summary>
internal void SetUser(int u) {
  rwidth = u;
}

private void brinotec_Load(object sender, System.EventArgs e) {
  // The configuration must be loaded first so the load paths below see the saved settings and the
  // background colour.
  InitConfig();
  // The memory box is updated through the window's handle, which exists from here on.
  new MemoryView(txtMemory).Start();
	// With arguments, OnLoadAction runs on a background thread so the form can finish loading, and
	// IsBackground keeps that thread from holding the process open. DoLoad is skipped in that
	// case.
	if(arguments != null && arguments.Length > 0) { // begin from open with [file]
	  Thread t = new Thread(new ThreadStart(OnLoadAction));
	  t.IsBackground = true;
	  t.Start();
	}else{ try{ DoLoad(); }catch{} }
	// The update check runs on both branches.
	CheckUpdate();
}

//-------------------------------------------------
// Purpose:	check for update
// Where:	called at startup if user allows
// Args:	-
// Returns:	-
//-------------------------------------------------
private void CheckUpdate() {
  try{
    // Defaults to checking when the option is missing. Errors are swallowed so startup never fails
    // here.
    if(Utils.config.GetBool(Config.CHK_UPD,true))
      Version.CheckVersionAtStart();
  }catch(Exception){}
}

private void SetBGColor() {
	// colors
	try{
	// The colour is stored as an ARGB integer with black as the default. An unreadable value falls
	// back to black in the catch.
	Int32 rgb = Utils.config.GetInt(Config.VIEW_BGCOLOR,Color.Black.ToArgb());
		pictureBox.BackColor = Color.FromArgb(rgb);
	}catch(Exception) {
	  pictureBox.BackColor = Color.Black;
	}
}

//-------------------------------------------------
// Purpose:	init  configuration data
// Where:	Called at startup
// Args:	-
// Returns:	-
//-------------------------------------------------
private void InitConfig() {
	// The outer catch swallows everything, so a failing Load also skips ApplyConfig, RunAtStartUp
	// and the timer start. A failing icon is isolated by the inner try.
	try{
	  Utils.config.Load();
	  try{
	    Icon icon = Config.GetIcon();
	    if(icon != null) this.Icon = icon;
  	}catch{}
  	ApplyConfig();
	  Utils.RunAtStartUp();
	  // doNotAllowStop is read before the timer starts, so ApplyTimeConfig and ExitApp both honour
	  // it from then on.
	  ExitTimer.doNotAllowStop = Utils.config.GetBool(Config.TIME_NOSTOP,false);
    // The timer is started here whatever TIME_ACTIVE holds.
    StartTimer();
  }catch {}
}

//-------------------------------------------------
// Purpose:	apply the configuration data
// Where:	called from InitConfig and ConfigDialog 
// Args:	-
// Returns:	-
//-------------------------------------------------
private void ApplyConfig() {
  SetBGColor();

}

//-------------------------------------------------
// Purpose:	start or stop the timer if option changed
// Where:	called from ConfigDialog
// Args:	old timer active option
// Returns:	-
//-------------------------------------------------
private void ApplyTimeConfig(bool oldActive) {
	// Compares the new setting with the value it had before the dialog. For example, false to true
	// starts the timer if it is not already running and enables btnTime. True to false stops it,
	// unless doNotAllowStop is set, in which case the timer and btnTime stay as they are.
	bool b = Utils.config.GetBool(Config.TIME_ACTIVE,false);
	if(b == oldActive) // nothing changed
	  return;
	if(b) {
	  if(exitTimer == null || !exitTimer.IsActive())
		 StartTimer();
	  btnTime.Enabled = true;
	}else{
	  if(ExitTimer.doNotAllowStop) return;
	  StopTimer();
	  btnTime.Enabled = false;
	}
}

//-------------------------------------------------
// Purpose:	save the configuration data
// Where:	Called while shutting down
// Args:	-
// Returns:	-
//-------------------------------------------------
private void SaveConfig() {
  try{
	  // Save errors are shown but not rethrown, so ExitApp still goes on to RunAtExit and
	  // CloseApp.
	  Utils.config.Save();
   }catch(Exception ex) {
	  Utils.ShowError(ex.Message);
	}
}

/// <summary>
/// The ExitTimer is created once, bound to btnTime, and reused by later calls. Any error is swallowed.
/// </summary>
internal void StartTimer() {
	try{
	  if(exitTimer == null) exitTimer = new ExitTimer(btnTime);
    exitTimer.Start();
	}catch {}
 }
 
internal void StopTimer() {
	try{
	  if(exitTimer != null) exitTimer.Stop();
	}catch {}
}

private void mnuFingerPrint_Click(object sender, System.EventArgs e) {
	//-------------------------------------------------
	// Purpose:	Create a finger print for files
	// Where:	called by the <FingerPrint> menu item
	// Args:	-
	// Returns:	-
	//-------------------------------------------------
	using(OpenFileDialog ofd = new OpenFileDialog()) {
    try{
      ofd.InitialDirectory = DirMan.GetCD();
      ofd.Filter = "All files (*.*)|*.*" ;
      ofd.Multiselect = true;
      // Only the first selected file's location is remembered as the current directory, while all
      // of the files are fingerprinted.
      if(ofd.ShowDialog() == DialogResult.OK && ofd.FileNames != null && ofd.FileNames.Length > 0) {
        DirMan.SetCD(ofd.FileNames[0]);
        ProcessFingerPrint(ofd.FileNames);
      }
    }catch(Exception ex) {
	    Utils.ShowError(ex.Message);
    }
	}
}

private void ProcessFingerPrint(String[] files) {
  FPrint f = new FPrint(files);
  f.Calculate();
}

private void btnComment_Click(object sender, System.EventArgs e) {
  try{
    // An exception from CheckArchive falls into the catch below and is shown as an error. A null
    // lastComment means the archive has no comment, which gets an information box.
    CheckArchive();
    if(lastComment != null) {
      FText ft = new FText();
	    ft.Text = "Archive's Comment - " + APP_NAME;
  	  ft.txtText.Text = lastComment;
      ft.txtText.WordWrap = true;
      ft.ShowInTaskbar = false;
  	  ft.StartPosition = FormStartPosition.CenterParent;
      ft.FormBorderStyle = FormBorderStyle.Sizable;
  	  ft.ShowDialog(this);
    }else{
      MessageBox.Show(this, "The archive has no comment!",APP_NAME,MessageBoxButtons.OK,MessageBoxIcon.Information);
    }
  }catch(Exception ex) {
    Utils.ShowError(ex.Message);
  }
}

private void mnuCopyText_Click(object sender, System.EventArgs e) {
  // can't use e.isKey or Ctrl-C couldn't close the window in file viewer
  try{
    // Copies only in text mode; with an image preview this does nothing.
    if(viewer.IsTextMode()) txtText.Copy();
  }catch(Exception ex) {
    Utils.ShowError(ex.Message);
  }
}

//---------------------------------------------
// Purpose:	Rotate the view areas
// Where:	called on mouse click/mnu/toolbar
// Args:	rotation to do
// Returns:	-
//---------------------------------------------
private void RotateImage(RotateFlipType r) {
  // Does nothing without an archive or a preview image. The rotation is stored in the static
  // VManImg.rotateType and takes effect when the current entry is redrawn on another thread.
  if(!HasArchive() || !viewer.HasPreviewImage()) return;
  VManImg.rotateType = r;
  viewer.ReshowCurrentInThread();
  return;
}

//--------------------------------------------
// Purpose:	Rotate the image 90 deg clockwise, called by the Rotate menu item
// Where:	called by the menu item 'Rotate 90'
// Args:	-
// Returns: -
//--------------------------------------------
private void mnuRotate90_Click(object sender, System.EventArgs e) {
	RotateImage(RotateFlipType.Rotate90FlipNone);
}

private void mnuRotate270_Click(object sender, System.EventArgs e) {
	RotateImage(RotateFlipType.Rotate270FlipNone);
}

private void mnuRotate180_Click(object sender, System.EventArgs e) {
	RotateImage(RotateFlipType.Rotate180FlipNone);
}

private void mnuRotateHorizontal_Click(object sender, System.EventArgs e) {
	RotateImage(RotateFlipType.RotateNoneFlipX);
}

private void mnuGoTo_Click(object sender, System.EventArgs e) {
  try{
    // The dialog is prefilled with the last path. Only OK updates lastGoto, and the tree is shown
    // before GoToPath searches it.
    GoTo g = new GoTo();
    if(lastGoto != null)
      g.cmbHistory.Text = lastGoto;
    if(g.ShowDialog(this) != System.Windows.Forms.DialogResult.OK)
      return;
    lastGoto = g.cmbHistory.Text;
    ShowTreeView(false);
    TreeOp.GoToPath(treeView, lastGoto);
  }catch(Exception ex) {
    Utils.ShowError(ex.Message);
  }    	
}

private void pictureBox_Click(object sender, System.EventArgs e) {
	panelView.Focus();	
}

private void mnuSkipBigFiles_Click(object sender, System.EventArgs e) {
	// Toggles the menu check and copies it into viewer.skipBigFiles, so the two always match after
	// a click.
	mnuSkipBigFiles.Checked = !mnuSkipBigFiles.Checked;	
	viewer.skipBigFiles = mnuSkipBigFiles.Checked;
}

private void mnuEncryptFiles_Click(object sender, System.EventArgs e) {
  Create c = new Create();
  c.PrepareEncryptMode();
  c.Show();
}

#region Encrypted files
private void mnuViewEncryptedFile_Click(object sender, System.EventArgs e) {
  // a file added from outside the app
  // I want to remember the last opened file, but I don't need it to survive the app.
  try{
    // The dialog starts at the last opened file. GetRunOpenFile does not assign lastFileRun;
    // ViewEncryptedFile resets it and sets it again on success.
    string f = GetRunOpenFile(ref lastFileRun,null);
    if(f == null) return;
    ViewEncryptedFile(f);
  }catch(Exception ex) {
	  Utils.ShowError(ex.Message);
  }  
}

/// <summary>
/// ThreadStart takes no arguments, so the path is read from the newArFile field, which must be set
/// before the thread starts.
/// </summary>
private void ViewEncryptedFileThread() {
  ViewEncryptedFile(newArFile);
}

private void ViewEncryptedFile(string file) {
  ViewEncryptedFile(this, file);
}

/// <summary>
/// Opens and runs an encrypted file with a entry selected
/// We don't use BELTERENEntry here since it can't be serialized out as information
/// </summary>
/// <param name="file">the file to open and cast</param>
internal void ViewEncryptedFile(IWin32Window w, string file) {
  try{ 
    lastFileRun = null;
    FileInfo fi = new FileInfo(file);
    if(fi == null) throw new Exception("cannot access file");
    string runApp = String.Empty;
    // we use the global verb name since we didn't use separate menu for this
    shellOpenVerb = null;
    // With confirmation disabled, the verb stays null and runApp stays empty.
    if(Utils.config.GetBool(Config.CFM_RUN,true)) {
      ConfirmRun cf = new ConfirmRun();
      cf.chkRename.Checked = Utils.config.GetBool(Config.REN_TMP,true);
      cf.btnImgPrev.Visible = true;
      if(!cf.Ask(w, file, fi.Length, out runApp))
        return;
      shellOpenVerb = cf.cmbVerbs.Text;
      // The rename choice is written to the configuration because DoFileRunWork reads REN_TMP from
      // there rather than from the dialog.
      Utils.config.SetBool(Config.REN_TMP, cf.chkRename.Checked);
    }
    fi = null;
    // Just in case in case the file is encrypted with default
    // password, but the archive itself has a key file and the file
    // can only be viewed with the key file, say by calling the
    // Create dialog because the archive is created with the key file...
    if(runFileKey == null) {
      if(keyMan != null && keyMan.key != null) {
        runFileKey = keyMan.GetCopy();
      }else{
        runFileKey = new KeyMan();
      }
    }    
    // Check the key file for preview
    if(runFileKey.GetKey(w, false) == null) 
      return;
    // These fields are the only hand-off to DoFileRunWork, which reads them on the background
    // thread.
    lastFileRun = file;
    lastRunApp = runApp;
    Thread t = new Thread(new ThreadStart(DoFileRunWork));
    t.IsBackground = true;
    t.Start();
  }catch(Exception ex) {
	  Utils.ShowError(Utils.ParserException(ex.Message));
  }
}

/// <summary>
/// Static, so it can be called without this form. Cancel returns null. The chosen FilterIndex is
/// kept in the static GetRunOpenFileFilterIndex, so the next dialog reopens on the same filter.
/// </summary>
static internal string GetRunOpenFile(ref string lastFileRun, string title) {
	using(OpenFileDialog ofd = new OpenFileDialog()) {
    if(lastFileRun != null && lastFileRun.Length > 0)
      ofd.FileName = lastFileRun;
    ofd.InitialDirectory = DirMan.GetCD();
    ofd.Filter = Utils.A2_FILTER;
    ofd.FilterIndex = GetRunOpenFileFilterIndex;
    if(lastFileRun != null && lastFileRun.Length > 0)
      ofd.FileName = lastFileRun;
    if(title != null)
      ofd.Title = "Open " + title;
    ofd.Multiselect = false;
    if(ofd.ShowDialog() == DialogResult.OK) {
      GetRunOpenFileFilterIndex = ofd.FilterIndex;
      if(ofd.FileName != null) {
        DirMan.SetCD(ofd.FileName);
        return ofd.FileName;
      }
    }
  }
  return null;
}

/// <summary>
/// Cast the file without entry selected. The simple one
/// as in the file viewer
/// </summary>
private void DoFileRunWork() {
  // Runs on the background thread and swallows every exception, since it shows no UI. It uses the
  // key, verb and app that ViewEncryptedFile stored just before starting it.
  try {
    if(lastFileRun == null || runFileKey == null) return;
    ShellRun sr = new ShellRun(null,runFileKey.key,null);
    // maybe logically this is better, but still we are now using the global verb, runVerb simply isn't used now.
    sr.verb = shellOpenVerb;
    sr.RunFile(lastFileRun,Utils.config.GetBool(Config.REN_TMP,true),lastRunApp);
  }catch{}
}
#endregion

#region text editor menu
private void mnuTextEditor_Click(object sender, System.EventArgs e) {
  FText f = new FText();
  f.PrepareEditor();
  f.Show();
}

private void mnuFind_Click(object sender, System.EventArgs e) {
  OpenFindText();
}

/// <summary>
/// Keeps a single FindText window: an existing one is only activated. findText becomes null again
/// through the FindTextDone callback, so the next call builds a new window.
/// </summary>
private void OpenFindText() {
  //---------------------------------
  // Purpose:	Open the FindText dialog
  // Where:	
  // Args:	-
  // Returns:	-  
  //---------------------------------
  if(findText == null) {
    findText = new FindText();
    findText.ShowFind(this, txtText);
    return;
  }
  findText.Activate();
}

public void FindTextDone() {
  // callback for FindText class to get the control out of the way
  findText = null;
}

/// <summary>
/// Copies the selection into InterClip, the store that mnuTools_Popup checks with HasText to enable
/// inner encoding.
/// </summary>
private void mnuTEICopy_Click(object sender, System.EventArgs e) {
  try{
	InterClip.SetText(txtText.SelectedText); // keyboard Ctrl-C can't work everywhere
  }catch(Exception ex) {
    Utils.ShowError(this, ex.Message);
  }
}
#endregion

#region zoom keep
private void mnuZoomKeep_Click(object sender, System.EventArgs e) {
  try{
    // The refresh repaints the picture box, so DrawPath adds or drops the [KeepZoom] tag at once.
    viewer.keepZoom = !viewer.keepZoom;
    pictureBox.Refresh();
  }catch{}
}
#endregion

#region clipboard code
private void mnuEnClipInner_Click(object sender, System.EventArgs e) {
  // One ClipCode is created lazily and reused; the argument is false for the inner item and true
  // for the system item.
  if(clipCode == null) clipCode = new ClipCode();
  clipCode.Encode(false);
}

private void mnuEnClipSys_Click(object sender, System.EventArgs e) {
  if(clipCode == null) clipCode = new ClipCode();
  clipCode.Encode(true);
}
#endregion

#region help
//-------------------------------
// Purpose:	help menu
// Where:	
// Args:	
// Returns:	
//-------------------------------
private void mnuHelp_Popup(object sender, System.EventArgs e) {
  // Help Contents appears only when the help file exists beside the executable. The separator
  // shows if either help item is visible.
  try{
    bool b = File.Exists(this.GetFilePath());
    mnuHelpContents.Visible = b;
    mnuHelpContents.Enabled = b;
    mnuRData.Visible = !(register == null);
    mnuRData.Enabled = !(register == null);
    mnuHelpSep.Visible = b || mnuRData.Visible;
  }catch{}
}

private string GetFilePath() {
  // check for help file in the same dir
  String s = Path.GetDirectoryName(Application.ExecutablePath);
  // Combined with the system's separator: the path is also handed to the opener.
  return Path.Combine(s, "a2rhelp.chm");
}

private void mnuHelpContents_Click(object sender, System.EventArgs e) {
  // call HTML Help
  try{
    Process p = Utils.ShellOpen(this.GetFilePath());
    if(p != null) p.Close();
  }catch(Exception ex) {
    Utils.ShowError(ex.Message);
  }
}
#endregion

private void txtText_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
  // Marks every key as handled while modifyOn is false, and leaves keys alone when it is true.
  if(!Utils.modifyOn)
    e.Handled = true; // no editing
}

internal void SetModifyOn(bool on) {
  // Utils.modifyOn is global: mnuFile_Popup and txtText_KeyDown read it, so switching it changes
  // both menus and editing. Turning it off also forces the viewer back to plain text.
  if(on) {
  Utils.modifyOn = true;
    mnuTools.Visible = true;
  }else{
    viewer.currentTextType = RichTextBoxStreamType.PlainText; // forcing plain text
    Utils.modifyOn = false;
    mnuTools.Visible = false;
  }
}

#region Pup menus
//-------------------------------
// Purpose:	file menu
// Where:	
// Args:	
// Returns:	
//-------------------------------
private void mnuFile_Popup(object sender, System.EventArgs e) {
  // Visibility is recomputed from modifyOn every time the menu opens.
  mnuCreateAr.Visible = Utils.modifyOn;
  mnuTempFiles.Visible = Utils.modifyOn;
  mnuSepTemp.Visible = Utils.modifyOn;
  mnuKeyFile.Visible = Utils.modifyOn;
  mnuArSep2.Visible = Utils.modifyOn;  
  mnuHeadBackup.Visible = Utils.modifyOn;
  mnuCloseAr.Enabled = HasArchive();
  mnuRecent.Enabled = (mnuRecent.MenuItems != null && mnuRecent.MenuItems.Count > 0);
  TEnabled();
  mnuArSep.Visible = Utils.modifyOn;
}
#endregion

#region draw path
private void pictureBox_Paint(object sender, System.Windows.Forms.PaintEventArgs e) {
  // Nothing is drawn without an archive. The path text is painted first, and the grid, when
  // enabled, is drawn over it.
  if(!HasArchive()) return;
  DrawPath(e.Graphics);
  // draw grid to locate the image
  try{
    if(Utils.useGrid)
    DrawGrid(e.Graphics, pictureBox.Width, pictureBox.Height);
  }catch{}
}

//-------------------------------
// Purpose:	draw the full path
// Where:	called on onPaint
// Args:	Graphics
// Returns:	-
//-------------------------------
private void DrawPath(Graphics g) {
  // draw the full path and zoom settings
  SolidBrush b = null;
  try{
    // Builds a line such as "[12] dir/a.jpg [Slideshow]", where the count comes from
    // LogObjectsCount.
    string str = viewer.GetLastPath();
	  if(str == null) str = string.Empty;
	  if(currentFileCount != null)
	    str = "["+currentFileCount+"] " + str;
	  if(slideshow != null && slideshow.IsRunning()) {
	    str += " [Slideshow]";
	  }
    b = new SolidBrush(Color.Red);
    SizeF sf = new SizeF(0,0);
    sf = g.MeasureString(str, pFont);
    g.DrawString(str, pFont, b, new RectangleF((float)(0), 0, sf.Width, sf.Height), new StringFormat());
    // ht is the y offset of each extra line, placed 2 pixels below the previous one. With a
    // 14-pixel font height, the lines start at 0, 16 and 32. Any drawing error is swallowed, and
    // the brush is disposed in finally.
    float ht = 0;
    if(viewer.HasPreviewImage()) {
      string sc = "["+VManImg.GetZoomString()+"]";
      if(viewer.keepZoom)
        sc += " [KeepZoom]";
      if(viewer.keepRotate)
        sc += " [KeepRotate]";     
      ht = sf.Height + 2;      
      sf = g.MeasureString(sc, pFont);
      g.DrawString(sc, pFont, b, new RectangleF((float)(0), ht, sf.Width, sf.Height), new StringFormat());
      if(VManImg.lastDate != null) {
        string sd = VManImg.lastDate;
        ht += sf.Height + 2;        
        sf = g.MeasureString(sd, pFont);
        g.DrawString(sd, pFont, b, new RectangleF((float)(0), ht, sf.Width, sf.Height), new StringFormat());
      }
    }
  }catch{
  }finally{
    if(b != null) b.Dispose();
    b = null;
  }
}

//-------------------------------
// Purpose:	Draw the Grid
// Where:	
// Args:	Graphics, Image Width and Height
// Returns:	-
//-------------------------------
static private void DrawGrid(Graphics g, int Width, int Height) {
  // Draws lines every 50 pixels starting at 0. A width of 120 gives hc 3 and lines at x 0, 50 and
  // 100; a width of exactly 100 also gives hc 3, but x 100 is skipped by the bounds check.
  int gap = 50;
  int hc = (Width/gap)+1;
  Pen p = Pens.Gray;
  int x;
  for(int i = 0; i < hc; i++) {
    x = (i*gap);
    if(x >= Width) break;
    g.DrawLine(p, x,0, x,Height);
  }
  hc = (Height/gap) + 1;
  int y;
  for(int i = 0; i < hc; i++) {
    y = (i*gap);
    if(y >= Height) return;
    g.DrawLine(p, 0,y, Width,y);
  } 
}

#endregion

#region make key
private void mnuKeyFile_Click(object sender, System.EventArgs e) {
	StopSlideShow();
	MakeKeyFile m = new MakeKeyFile();
	m.Show();
}
#endregion

#region tree events
private void treeView_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e) {
  try{
    if(e == null) return;
    // Expands a collapsed parent node when it is selected, except by a collapse or an unknown
    // action. Keyboard selection passes false, so it updates counts and thumbnails without loading
    // the entry into the viewer.
    if(e.Node.Nodes != null && e.Node.Nodes.Count > 0 && 
      !e.Action.Equals(TreeViewAction.Collapse) &&
      !e.Action.Equals(TreeViewAction.Unknown) &&
      !e.Node.IsExpanded)
      e.Node.Expand();    
    ShowTreeSelected(!e.Action.Equals(TreeViewAction.ByKeyboard));
  }catch{}
}

private void ShowTreeSelected(bool show) {
  // The status and count are always updated. The viewer reloads only when show is true, using the
  // entries key, and the thumbnails are refreshed last.
  LogObjectsCount();
  if(show)
    viewer.ShowCurrent(lastFile,entriesKeyMan.key);
  CallFillThumbs();
}

//-------------------------------
// Purpose:	An exeption wrapper
// Where:	called by several methods
// Args:	-
// Returns:	-
//-------------------------------
private void CallFillThumbs() {
  // A node without a Tag is treated as a folder and uses its own path. An entry node uses its
  // parent's path, and a top-level entry uses "/". If the thumbnails already show that folder,
  // only the focus moves; otherwise FillThumbs reloads them.
  TreeNode tn = treeView.SelectedNode;
  if(tn == null) return;
  string s  = null;
  if(tn.Tag == null) {
    s = tn.FullPath; // this path
  }else if(tn.Parent == null) {
    s = "/"; // root, bad
  }else {
    s = tn.Parent.FullPath;
  }  
  if(thumbs.dir != null && s != null && s.Equals(thumbs.dir)) {
	  thumbs.FocusSelected();
    return;
  }
  FillThumbs(false);
}

private void LogObjectsCount() {
  //-------------------------------
  // Purpose:	count objects
  // Where:	Called by onSelect
  // Args:	-
  // Returns:	-
  //-------------------------------  
  try{
    // Folder nodes show their child count and entry leaves their byte length; anything else,
    // including an error, clears the status. currentFileCount then feeds the prefix DrawPath
    // paints.
    TreeNode tn = treeView.SelectedNode;
    int c = 0;
    if(tn != null && tn.Nodes != null) {
      c = tn.Nodes.Count;
    }
    if(c > 0) {
      txtStatus2.Text = c + " object(s)";
    }else if(tn.Tag != null) {
      BELTERENEntry e = (BELTERENEntry)tn.Tag;
      txtStatus2.Text = e.Length + " byte(s)";
    }else{
      txtStatus2.Clear();
    }
    currentFileCount = TreeOp.GetFileCount(treeView);
  }catch{
    txtStatus2.Clear();
  }
}

//-------------------------------
// Purpose:	mid-class version of GetSelectedPath
// Where:	called from top class
// Args:	-
// Returns:	selected path string
//-------------------------------
internal string GetSelectedPath() {
	return TreeOp.GetSelectedPath(treeView);
}

internal TreeNode GetSelected() {
  return treeView.SelectedNode;
}

private void treeView_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
  // MouseDown records whether the right button was used and MouseUp clears it. The last point is
  // kept for RunSelected's GetNodeAt.
  lastX = e.X;
  lastY = e.Y;
  isMouseButtonRight = false;
}

private void treeView_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
  lastX = e.X;
  lastY = e.Y;
  isMouseButtonRight = e.Button.Equals(MouseButtons.Right);
}

private void treeView_DoubleClick(object sender, System.EventArgs e) {
	// the system double clicking may conflict
	try{	  
    // Opens the viewer only with an archive loaded, the viewer not already on, the file viewer
    // menu enabled and no CRC check thread running.
    if(!HasArchive()) return;
    if(viewer.IsViewOn()) return;
    if(viewer.IsViewOn() && !viewer.IsTextMode()) return;
    if(!mnuTView.Enabled) return; // no file viewer
    if(verifyCRCThread != null) return;
    ShowView(true);
    SwitchView(true);
    ShowTreeSelected(true);
  }catch{ }
}

private void RunSelected() {
	//-------------------------------
	// Purpose:	Shell Execute the selected item
	// Where:	
	// Args:	-
	// Returns:	-
	//-------------------------------
	try{
    // Uses the last mouse position rather than the selected node, so it acts on the node under the
    // cursor.
    TreeNode tn = treeView.GetNodeAt(lastX, lastY);
    if(tn != null && tn.Tag != null) {
		  BELTERENEntry e = (BELTERENEntry)tn.Tag;
      ShellRunEntry(e);
	  }
	}catch{ }
}
#endregion

#region extra menu
private void mnuViewPaths_Click(object sender, System.EventArgs e) {
  ViewPaths(false);
}

private void mnuViewPathsAll_Click(object sender, System.EventArgs e) {
  ViewPaths(true);
}

/// <summary>
/// With all false, lists the entries under the selected node. With all true, lists the whole tree
/// and adds the archive path and file size. Lengths are summed, so entries of 100 and 250 bytes
/// report a total of 350 bytes, formatted.
/// </summary>
private void ViewPaths(bool all) {
  try {
    ArrayList al = null;
    StringBuilder sb = new StringBuilder();
    if(!all) {
      TreeNode tn = treeView.SelectedNode;
      if(tn == null) throw new Exception("no node is selected");
      al = TreeOp.GetSelectedEntries(tn);
      sb.Append("Selected node: " + TreeOp.GetSelectedPath(treeView)).Append("\r\n");    
    }else{
      al = TreeOp.GetSelectedEntries(treeView.Nodes);
      sb.Append("Archive: " + lastFile).Append("\r\n");    
      FileInfo fi = new FileInfo(lastFile);              
      sb.Append("File size: " + Utils.FormatLength(fi.Length)).Append("\r\n");      
      fi = null;
    }
    if(al == null) throw new Exception("no entries");
    al.Sort();
    long size = 0;
    sb.Append("Entries: " + al.Count);
    sb.Append("\r\n\r\n");
    for(int i = 0; i < al.Count; i++) {
      BELTERENEntry e = (BELTERENEntry)al[i];
      size += e.Length;
      sb.Append(" " + e.Name + " -> " + Utils.FormatLength(e.Length));
      sb.Append("\r\n");
    }
    sb.Append("\r\nTotal entries size: " + Utils.FormatLength(size));
    FText.ShowData(this,sb.ToString(),"Entry Paths");
  }catch(Exception ex) {
    Utils.ShowError(ex.Message);
  }
}

private void bSwitchZoom_Click(object sender, System.EventArgs e) {
  ResetZoom();
}

private void btnRotateR_Click(object sender, System.EventArgs e) {
	RotateImage(RotateFlipType.Rotate270FlipNone);
}

private void btnRotateL_Click(object sender, System.EventArgs e) {
	RotateImage(RotateFlipType.Rotate90FlipNone);
}
#endregion

private void mnuHeadBackup_Click(object sender, System.EventArgs e) {
  try{
    HBackup h = new HBackup();
    h.ShowDialog(this);
  }catch(Exception ex) {
	  Utils.ShowError(ex.Message);
  }
}

private void mnuFont_Click(object sender, System.EventArgs e) {
  // The font and colour are applied to txtText only on OK.
  FontDialog fd = new FontDialog();
  fd.ShowColor = true;
  fd.Font = txtText.Font;
  fd.Color = txtText.ForeColor;
  if(fd.ShowDialog() == DialogResult.OK) {
    txtText.Font = fd.Font;
    txtText.ForeColor = fd.Color;
  }
}

#region delete entries
private void mnuDeleteSel_Click(object sender, System.EventArgs e) {
  try{
    CheckArchive();
    long size = 0;
    // Collects only the selected entries and returns their total size in size.
    ArrayList al = GetEntries(false, out size); // only extract selected
    DeleteEntries(al,size);
  }catch(Exception ex) {
    Utils.ShowError(ex.Message);
  }
}

//-------------------------------
// Purpose:	delete entries from archive
// Where:	called from delete
// Args:	entries to delete
// Returns:	-
//------------------------------- 
private void DeleteEntries(ArrayList entries, long size) {
  try{
    // ConfirmEntries lets the user uncheck entries, and a null or empty result stops here. size is
    // then reused for the full list, which is compared by count: checking all 5 of 5 entries is
    // refused with an error.
    entries = ConfirmEntries(entries, size, 
      "Checked entries will be permanently deleted from the archive!");
    if(entries == null || entries.Count <= 0) return;
    ArrayList other = GetEntries(true, out size);
    if(other.Count == entries.Count) 
      throw new Exception("You cannot delete all entries!\r\n"+
        "Use 'File Wipper' to completely delete an archive file.");
	  string s = "Do you want to permanently remove the following "
	   + entries.Count + " "
	   + (entries.Count == 1 ? "entry" : "entries")
	   + " from the archive?";
    long len = 0;
	  // An unreadable archive length is shown as 0 instead of aborting.
	  try {
		  FileInfo fi = new FileInfo(lastFile);
			len = fi.Length;
			fi = null;
	  }catch{}
	  s += "\r\n\r\nArchive file length: " + Utils.FormatLength(len);
    s += "\r\nThis operation may take some time depending on the archive length!";   
    s += "\r\n\r\n";
    // confirm with the user
    StringBuilder sb = new StringBuilder();
    sb.Append(s);
    for(int i = 0; i < entries.Count; i++) {
      BELTERENEntry e = (BELTERENEntry)entries[i];
      if(e != null)
        sb.Append("["+(i+1).ToString()+"]  " + e.Name).Append(Environment.NewLine);
    }
    DialogResult dr = FText.ShowYesNo(this, sb.ToString(), "Please Confirm Delete Entries");
    // Every dialog result other than Cancel goes on to the delete.
    if(dr == DialogResult.Cancel) return;
    // do it!
    ShowTreeView(true);
    // The archive is rewritten with the archive key, then reopened so the tree reflects the new
    // contents.
    Deleter.Delete(lastFile, keyMan.key, entries);
    ReopenArchive();      
  }catch(Exception ex) {
    Utils.ShowError(ex.Message);
  }
}

private void mnuExtractCreateNewAll_Click(object sender, System.EventArgs e) {
  try{
    CheckArchive();
    long size = 0;
    // Passes every entry and its total size on to CreateFromEntries.
    ArrayList al = GetEntries(true, out size);
    CreateFromEntries(al, size);
  }catch(Exception ex) {
    Utils.ShowError(ex.Message);
  }    
}

private void mnuExtractCreateNewSel_Click(object sender, System.EventArgs e) {
  try{
    CheckArchive();
    long size = 0;
    // Passes only the selected entries and their total size.
    ArrayList al = GetEntries(false, out size); // only extract selected
    CreateFromEntries(al,size);
  }catch(Exception ex) {
    Utils.ShowError(ex.Message);
  }        
}
#endregion
  }
}
