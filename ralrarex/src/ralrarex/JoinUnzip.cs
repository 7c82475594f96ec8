/*
 * Joins numbered file pieces into one file, or extracts zip archives, depending on a mode set
 * before the window is shown. The constructor starts in join mode and PrepareUnzip switches it, so
 * PrepareJoin or PrepareUnzip must run before Load reads the mode. AddFile fills the file list
 * from the browse dialog, from drag-and-drop and from paste. btnAction_Click checks the list,
 * resolves outDir, asks for confirmation and starts DoWork on a background thread. DoWork runs
 * DoJoinWork or DoUnzipWork, which read the list and report through Log into lstLog, and then it
 * clears workThread and re-enables the controls. The workThread field also serves as the busy flag
 * checked by the menus, the Stop button and closing.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using ralrarex.vbmenu;

namespace ralrarex
{
	/// <summary>
	/// Summary description for JoinUnzip.
	/// </summary>
	public sealed class JoinUnzip : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Splitter splitter1;
		private vbmenu.IconContextMenu contextMenu1;
		private vbmenu.IconMenuItem mnuInvSel;
		private vbmenu.IconMenuItem mnuRemoveAll;
		private vbmenu.IconContextMenu contextMenu2;
		private vbmenu.IconMenuItem mnuClearLog;
		private vbmenu.IconMenuItem mnuRemove;
		private vbmenu.IconMenuItem mnuRemSel;
		private System.Windows.Forms.ListView lstFiles;
		private System.Windows.Forms.ColumnHeader columnPath;
		private System.Windows.Forms.ColumnHeader columnSize;
		private System.Windows.Forms.ColumnHeader Data;
		private System.Windows.Forms.TextBox txtStatus;
		private MListView lstLog;
		private System.Windows.Forms.ToolTip toolTip1;
		private vbmenu.IconMenuItem menuItem1;
		private vbmenu.IconMenuItem mnuCopySel;
		private vbmenu.IconMenuItem mnuPaste;
		private vbmenu.IconMenuItem mnuSelectAll;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtDir;
		private System.Windows.Forms.Button btnOutDir;
		private System.Windows.Forms.Panel panelStatus;
		private System.Windows.Forms.Panel panelMargin;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Button btnAction;
		private System.Windows.Forms.Button btnAddFiles;
		private vbmenu.IconContextMenu contextMenuExit;
		private vbmenu.IconMenuItem mnuExit;
		private System.Windows.Forms.ProgressBar progressBar;
		private System.Windows.Forms.Button btnCA3;
		private System.Windows.Forms.PictureBox pictureBoxZip;
		private System.Windows.Forms.PictureBox pictureBoxCA;
		private System.Windows.Forms.Button btnExit;
		private System.Windows.Forms.Button btnCA2;
		private System.Windows.Forms.Button btnCA1;
		private System.Windows.Forms.CheckBox chkMakeDirs;
		private System.Windows.Forms.CheckBox chkSkip;
		private System.Windows.Forms.ColumnHeader columnCreated;
		private System.Windows.Forms.ColumnHeader columnModified;
		private vbmenu.IconContextMenu iconContextMenuDir;
		private vbmenu.IconMenuItem mnuOpenDirHistory;
		private vbmenu.IconMenuItem menuItem2;
		private vbmenu.IconMenuItem mnuCount;
		private vbmenu.IconMenuItem mnuMinLog; 
		private System.Windows.Forms.Label txtPView;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#region Contructor & Dispose

        /// <summary>
        /// Values for mode; DoWork does nothing for any value other than these two.
        /// </summary>
        private static readonly int MODE_JOIN = 0;
        private static readonly int MODE_UNZIP = 1;
        /// <summary>
        /// Set to join in the constructor and changed only by PrepareUnzip; read by SetText, the
        /// file dialog filter, Load, the checkbox handlers and DoWork.
        /// </summary>
        private int mode;

		public JoinUnzip() {

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// The icon and the menu image list come from the main form, so Utils.mainForm must be
			// set before this window is built; the owner-drawn menu items pick their icons by
			// index from this list.
			this.Icon = Utils.mainForm.Icon;
			contextMenu1.IconImageList = Utils.mainForm.imageListMenu;
			contextMenu2.IconImageList = Utils.mainForm.imageListMenu;
			contextMenuExit.IconImageList = Utils.mainForm.imageListMenu;
			iconContextMenuDir.IconImageList = Utils.mainForm.imageListMenu;
			mode = JoinUnzip.MODE_JOIN;
			btnAction.Image = Utils.GetMenuImage(55);
			// Hint for the join case; PrepareJoin hides txtStatus, so the hint shows only in unzip
			// mode, where it is overwritten by the run.
			txtStatus.Text = "Leave the output directory empty if it is the same as the first file's directory!";

			// Icon cache for the file list rows; it is disposed in JoinUnzip_Closing only when the
			// close goes ahead.
			imgMan = new ImageListMan();
			lstFiles.SmallImageList = imgMan.images;

			pictureBoxCA.Image = Utils.GetMenuImage(55);
			btnCA1.Image = Utils.GetMenuImage((int)Utils.MenuItems.add);
			btnCA2.Image = Utils.GetMenuImage((int)Utils.MenuItems.delete);
			btnCA3.Image = Utils.GetMenuImage((int)Utils.MenuItems.encrypt);
			btnExit.Image = Utils.GetMenuImage((int)Utils.MenuItems.exit_);
		} // end constructor

		/// <summary>
		/// Hides the status text and lets the progress bar fill the status strip; the text box is
		/// passed to the Unzipper only in unzip mode.
		/// </summary>
		public void PrepareJoin() {
			panelStatus.Height = 16;
			txtStatus.Visible = false;
			progressBar.Dock = DockStyle.Fill;
		} // end PrepareJoin

		/// <summary>
		/// Must be called before the form loads: JoinUnzip_Load reads the saved checkbox settings
		/// only when mode is already unzip, and the checkbox handlers save changes only in that
		/// mode.
		/// </summary>
		public void PrepareUnzip() {
			mode = JoinUnzip.MODE_UNZIP;
			chkMakeDirs.Visible = true;
			chkSkip.Visible = true;
			SetText();
			btnAction.Image = Utils.GetMenuImage(48);
			pictureBoxCA.Image = Utils.GetMenuImage(48);
			// The margin background switches to the image held by the hidden zip picture box.
			panelMargin.BackgroundImage = pictureBoxZip.Image;
		} // end PrepareUnzip

		/// <summary>
		/// Restores the window title and the action button caption for the current mode; EnableAll
		/// calls it to replace the Stop caption after a run.
		/// </summary>
		private void SetText() {
			if (mode == JoinUnzip.MODE_JOIN) {
				this.Text = "Join Files";
				btnAction.Text = "Join";
			} else {
				this.Text = "Unzip Files";
				btnAction.Text = "Unzip";
			} // end if / else
		} // end SetText

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				} // end if
			} // end if
			base.Dispose( disposing );
		} // end Dispose
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(JoinUnzip));
			this.panel1 = new System.Windows.Forms.Panel();
			this.chkSkip = new System.Windows.Forms.CheckBox();
			this.btnClose = new System.Windows.Forms.Button();
			this.contextMenuExit = new ralrarex.vbmenu.IconContextMenu();
			this.mnuExit = new ralrarex.vbmenu.IconMenuItem();
			this.btnAction = new System.Windows.Forms.Button();
			this.chkMakeDirs = new System.Windows.Forms.CheckBox();
			this.btnOutDir = new System.Windows.Forms.Button();
			this.iconContextMenuDir = new ralrarex.vbmenu.IconContextMenu();
			this.mnuOpenDirHistory = new ralrarex.vbmenu.IconMenuItem();
			this.txtDir = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.btnAddFiles = new System.Windows.Forms.Button();
			this.lstFiles = new System.Windows.Forms.ListView();
			this.columnPath = new System.Windows.Forms.ColumnHeader();
			this.columnSize = new System.Windows.Forms.ColumnHeader();
			this.columnCreated = new System.Windows.Forms.ColumnHeader();
			this.columnModified = new System.Windows.Forms.ColumnHeader();
			this.contextMenu1 = new ralrarex.vbmenu.IconContextMenu();
			this.mnuSelectAll = new ralrarex.vbmenu.IconMenuItem();
			this.mnuInvSel = new ralrarex.vbmenu.IconMenuItem();
			this.mnuRemove = new ralrarex.vbmenu.IconMenuItem();
			this.mnuRemoveAll = new ralrarex.vbmenu.IconMenuItem();
			this.mnuRemSel = new ralrarex.vbmenu.IconMenuItem();
			this.menuItem1 = new ralrarex.vbmenu.IconMenuItem();
			this.mnuCopySel = new ralrarex.vbmenu.IconMenuItem();
			this.mnuPaste = new ralrarex.vbmenu.IconMenuItem();
			this.menuItem2 = new ralrarex.vbmenu.IconMenuItem();
			this.mnuCount = new ralrarex.vbmenu.IconMenuItem();
			this.panel2 = new System.Windows.Forms.Panel();
			this.lstLog = new ralrarex.MListView();
			this.Data = new System.Windows.Forms.ColumnHeader();
			this.contextMenu2 = new ralrarex.vbmenu.IconContextMenu();
			this.mnuClearLog = new ralrarex.vbmenu.IconMenuItem();
			this.mnuMinLog = new ralrarex.vbmenu.IconMenuItem();
			this.panelStatus = new System.Windows.Forms.Panel();
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.txtStatus = new System.Windows.Forms.TextBox();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.btnCA3 = new System.Windows.Forms.Button();
			this.btnExit = new System.Windows.Forms.Button();
			this.btnCA2 = new System.Windows.Forms.Button();
			this.btnCA1 = new System.Windows.Forms.Button();
			this.txtPView = new System.Windows.Forms.Label();
			this.panelMargin = new System.Windows.Forms.Panel();
			this.pictureBoxCA = new System.Windows.Forms.PictureBox();
			this.pictureBoxZip = new System.Windows.Forms.PictureBox();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.panelStatus.SuspendLayout();
			this.panelMargin.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(255)));
			this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.chkSkip,
																				 this.btnClose,
																				 this.btnAction,
																				 this.chkMakeDirs,
																				 this.btnOutDir,
																				 this.txtDir,
																				 this.label1,
																				 this.btnAddFiles,
																				 this.lstFiles});
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(50, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(467, 160);
			this.panel1.TabIndex = 0;
			// 
			// chkSkip
			// 
			this.chkSkip.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.chkSkip.ForeColor = System.Drawing.Color.Black;
			this.chkSkip.Location = new System.Drawing.Point(128, 112);
			this.chkSkip.Name = "chkSkip";
			this.chkSkip.Size = new System.Drawing.Size(112, 16);
			this.chkSkip.TabIndex = 2;
			this.chkSkip.Text = "Skip existing files";
			this.toolTip1.SetToolTip(this.chkSkip, "Check to skip extracting files with the same name");
			this.chkSkip.Visible = false;
			this.chkSkip.CheckedChanged += new System.EventHandler(this.chkSkip_CheckedChanged);
			// 
			// btnClose
			// 
			this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnClose.ContextMenu = this.contextMenuExit;
			this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnClose.ForeColor = System.Drawing.Color.Black;
			this.btnClose.Location = new System.Drawing.Point(376, 88);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(80, 20);
			this.btnClose.TabIndex = 8;
			this.btnClose.Text = "Close";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// contextMenuExit
			// 
			this.contextMenuExit.IconImageList = null;
			this.contextMenuExit.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							this.mnuExit});
			// 
			// mnuExit
			// 
			this.mnuExit.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuExit.IconIndex = 31;
			this.mnuExit.Index = 0;
			this.mnuExit.OwnerDraw = true;
			this.mnuExit.Tag = "";
			this.mnuExit.Text = "Exit Kira's Archiver";
			this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
			// 
			// btnAction
			// 
			this.btnAction.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnAction.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnAction.ForeColor = System.Drawing.Color.Black;
			this.btnAction.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnAction.Location = new System.Drawing.Point(376, 64);
			this.btnAction.Name = "btnAction";
			this.btnAction.Size = new System.Drawing.Size(80, 20);
			this.btnAction.TabIndex = 7;
			this.btnAction.Text = "Join";
			this.btnAction.Click += new System.EventHandler(this.btnAction_Click);
			// 
			// chkMakeDirs
			// 
			this.chkMakeDirs.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.chkMakeDirs.Checked = true;
			this.chkMakeDirs.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkMakeDirs.ForeColor = System.Drawing.Color.Black;
			this.chkMakeDirs.Location = new System.Drawing.Point(8, 112);
			this.chkMakeDirs.Name = "chkMakeDirs";
			this.chkMakeDirs.Size = new System.Drawing.Size(120, 16);
			this.chkMakeDirs.TabIndex = 1;
			this.chkMakeDirs.Text = "Create output dirs";
			this.toolTip1.SetToolTip(this.chkMakeDirs, "Check to create internal zip directories");
			this.chkMakeDirs.Visible = false;
			this.chkMakeDirs.CheckedChanged += new System.EventHandler(this.chkMakeDirs_CheckedChanged);
			// 
			// btnOutDir
			// 
			this.btnOutDir.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOutDir.ContextMenu = this.iconContextMenuDir;
			this.btnOutDir.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnOutDir.Image = ((System.Drawing.Bitmap)(resources.GetObject("btnOutDir.Image")));
			this.btnOutDir.Location = new System.Drawing.Point(435, 136);
			this.btnOutDir.Name = "btnOutDir";
			this.btnOutDir.Size = new System.Drawing.Size(24, 20);
			this.btnOutDir.TabIndex = 5;
			this.toolTip1.SetToolTip(this.btnOutDir, "Leave empty if the same as first file's");
			this.btnOutDir.Click += new System.EventHandler(this.btnOutDir_Click);
			// 
			// iconContextMenuDir
			// 
			this.iconContextMenuDir.IconImageList = null;
			this.iconContextMenuDir.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							   this.mnuOpenDirHistory});
			// 
			// mnuOpenDirHistory
			// 
			this.mnuOpenDirHistory.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuOpenDirHistory.IconIndex = 85;
			this.mnuOpenDirHistory.Index = 0;
			this.mnuOpenDirHistory.OwnerDraw = true;
			this.mnuOpenDirHistory.Tag = "";
			this.mnuOpenDirHistory.Text = "Directory History";
			this.mnuOpenDirHistory.Click += new System.EventHandler(this.mnuOpenDirHistory_Click);
			// 
			// txtDir
			// 
			this.txtDir.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txtDir.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtDir.Location = new System.Drawing.Point(96, 136);
			this.txtDir.Name = "txtDir";
			this.txtDir.Size = new System.Drawing.Size(336, 20);
			this.txtDir.TabIndex = 4;
			this.txtDir.Text = "";
			this.toolTip1.SetToolTip(this.txtDir, "Leave empty if the same as first file's");
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.label1.ForeColor = System.Drawing.Color.Black;
			this.label1.Location = new System.Drawing.Point(8, 144);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(88, 16);
			this.label1.TabIndex = 3;
			this.label1.Text = "Output directory";
			this.toolTip1.SetToolTip(this.label1, "Leave empty if the same as first file's");
			// 
			// btnAddFiles
			// 
			this.btnAddFiles.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnAddFiles.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnAddFiles.ForeColor = System.Drawing.Color.Black;
			this.btnAddFiles.Image = ((System.Drawing.Bitmap)(resources.GetObject("btnAddFiles.Image")));
			this.btnAddFiles.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnAddFiles.Location = new System.Drawing.Point(376, 8);
			this.btnAddFiles.Name = "btnAddFiles";
			this.btnAddFiles.Size = new System.Drawing.Size(80, 20);
			this.btnAddFiles.TabIndex = 6;
			this.btnAddFiles.Text = "Add Files";
			this.btnAddFiles.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.btnAddFiles.Click += new System.EventHandler(this.btnAddFiles_Click);
			// 
			// lstFiles
			// 
			this.lstFiles.AllowDrop = true;
			this.lstFiles.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lstFiles.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					   this.columnPath,
																					   this.columnSize,
																					   this.columnCreated,
																					   this.columnModified});
			this.lstFiles.ContextMenu = this.contextMenu1;
			this.lstFiles.FullRowSelect = true;
			this.lstFiles.Name = "lstFiles";
			this.lstFiles.Size = new System.Drawing.Size(368, 108);
			this.lstFiles.TabIndex = 0;
			this.lstFiles.View = System.Windows.Forms.View.Details;
			this.lstFiles.DragDrop += new System.Windows.Forms.DragEventHandler(this.lstFiles_DragDrop);
			this.lstFiles.DragEnter += new System.Windows.Forms.DragEventHandler(this.lstFiles_DragEnter);
			this.lstFiles.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lstFiles_ColumnClick);
			// 
			// columnPath
			// 
			this.columnPath.Text = "Path";
			this.columnPath.Width = 300;
			// 
			// columnSize
			// 
			this.columnSize.Text = "Size (KB)";
			this.columnSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.columnSize.Width = 80;
			// 
			// columnCreated
			// 
			this.columnCreated.Text = "Created";
			this.columnCreated.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.columnCreated.Width = 80;
			// 
			// columnModified
			// 
			this.columnModified.Text = "Modified";
			this.columnModified.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.columnModified.Width = 80;
			// 
			// contextMenu1
			// 
			this.contextMenu1.IconImageList = null;
			this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.mnuSelectAll,
																						 this.mnuInvSel,
																						 this.mnuRemove,
																						 this.menuItem1,
																						 this.mnuCopySel,
																						 this.mnuPaste,
																						 this.menuItem2,
																						 this.mnuCount});
			this.contextMenu1.Popup += new System.EventHandler(this.contextMenu1_Popup);
			// 
			// mnuSelectAll
			// 
			this.mnuSelectAll.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuSelectAll.IconIndex = 34;
			this.mnuSelectAll.Index = 0;
			this.mnuSelectAll.OwnerDraw = true;
			this.mnuSelectAll.Tag = "";
			this.mnuSelectAll.Text = "Select All";
			this.mnuSelectAll.Click += new System.EventHandler(this.mnuSelectAll_Click);
			// 
			// mnuInvSel
			// 
			this.mnuInvSel.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuInvSel.IconIndex = -1;
			this.mnuInvSel.Index = 1;
			this.mnuInvSel.OwnerDraw = true;
			this.mnuInvSel.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftI;
			this.mnuInvSel.Tag = "";
			this.mnuInvSel.Text = "Invert Selection";
			this.mnuInvSel.Click += new System.EventHandler(this.mnuInvSel_Click);
			// 
			// mnuRemove
			// 
			this.mnuRemove.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuRemove.IconIndex = 32;
			this.mnuRemove.Index = 2;
			this.mnuRemove.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.mnuRemoveAll,
																					  this.mnuRemSel});
			this.mnuRemove.OwnerDraw = true;
			this.mnuRemove.Tag = "";
			this.mnuRemove.Text = "Remove";
			// 
			// mnuRemoveAll
			// 
			this.mnuRemoveAll.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuRemoveAll.IconIndex = 35;
			this.mnuRemoveAll.Index = 0;
			this.mnuRemoveAll.OwnerDraw = true;
			this.mnuRemoveAll.Tag = "";
			this.mnuRemoveAll.Text = "All";
			this.mnuRemoveAll.Click += new System.EventHandler(this.mnuRemoveAll_Click);
			// 
			// mnuRemSel
			// 
			this.mnuRemSel.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuRemSel.IconIndex = 34;
			this.mnuRemSel.Index = 1;
			this.mnuRemSel.OwnerDraw = true;
			this.mnuRemSel.Tag = "";
			this.mnuRemSel.Text = "Selected";
			this.mnuRemSel.Click += new System.EventHandler(this.mnuRemSel_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.menuItem1.IconIndex = -1;
			this.menuItem1.Index = 3;
			this.menuItem1.OwnerDraw = true;
			this.menuItem1.Tag = "";
			this.menuItem1.Text = "-";
			// 
			// mnuCopySel
			// 
			this.mnuCopySel.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuCopySel.IconIndex = 9;
			this.mnuCopySel.Index = 4;
			this.mnuCopySel.OwnerDraw = true;
			this.mnuCopySel.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftC;
			this.mnuCopySel.Tag = "";
			this.mnuCopySel.Text = "Copy Selected";
			this.mnuCopySel.Click += new System.EventHandler(this.mnuCopySel_Click);
			// 
			// mnuPaste
			// 
			this.mnuPaste.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuPaste.IconIndex = 6;
			this.mnuPaste.Index = 5;
			this.mnuPaste.OwnerDraw = true;
			this.mnuPaste.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftV;
			this.mnuPaste.Tag = "";
			this.mnuPaste.Text = "Paste";
			this.mnuPaste.Click += new System.EventHandler(this.mnuPaste_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.menuItem2.IconIndex = -1;
			this.menuItem2.Index = 6;
			this.menuItem2.OwnerDraw = true;
			this.menuItem2.Tag = "";
			this.menuItem2.Text = "-";
			// 
			// mnuCount
			// 
			this.mnuCount.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuCount.IconIndex = 34;
			this.mnuCount.Index = 7;
			this.mnuCount.OwnerDraw = true;
			this.mnuCount.Tag = "";
			this.mnuCount.Text = "Count Items";
			this.mnuCount.Click += new System.EventHandler(this.mnuCount_Click);
			// 
			// panel2
			// 
			this.panel2.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.lstLog,
																				 this.panelStatus});
			this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel2.Location = new System.Drawing.Point(50, 164);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(467, 139);
			this.panel2.TabIndex = 1;
			// 
			// lstLog
			// 
			this.lstLog.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					 this.Data});
			this.lstLog.ContextMenu = this.contextMenu2;
			this.lstLog.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lstLog.FullRowSelect = true;
			this.lstLog.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.lstLog.MultiSelect = false;
			this.lstLog.Name = "lstLog";
			this.lstLog.Size = new System.Drawing.Size(467, 119);
			this.lstLog.TabIndex = 0;
			this.lstLog.View = System.Windows.Forms.View.Details;
			// 
			// Data
			// 
			this.Data.Text = "Data";
			this.Data.Width = 3000;
			// 
			// contextMenu2
			// 
			this.contextMenu2.IconImageList = null;
			this.contextMenu2.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.mnuClearLog,
																						 this.mnuMinLog});
			this.contextMenu2.Popup += new System.EventHandler(this.contextMenu2_Popup);
			// 
			// mnuClearLog
			// 
			this.mnuClearLog.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuClearLog.IconIndex = 32;
			this.mnuClearLog.Index = 0;
			this.mnuClearLog.OwnerDraw = true;
			this.mnuClearLog.Tag = "";
			this.mnuClearLog.Text = "Clear Log";
			this.mnuClearLog.Click += new System.EventHandler(this.mnuClearLog_Click);
			// 
			// mnuMinLog
			// 
			this.mnuMinLog.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuMinLog.IconIndex = 91;
			this.mnuMinLog.Index = 1;
			this.mnuMinLog.OwnerDraw = true;
			this.mnuMinLog.Tag = "";
			this.mnuMinLog.Text = "Minimize Log View";
			this.mnuMinLog.Click += new System.EventHandler(this.mnuMinLog_Click);
			// 
			// panelStatus
			// 
			this.panelStatus.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.progressBar,
																					  this.txtStatus});
			this.panelStatus.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelStatus.Location = new System.Drawing.Point(0, 119);
			this.panelStatus.Name = "panelStatus";
			this.panelStatus.Size = new System.Drawing.Size(467, 20);
			this.panelStatus.TabIndex = 2;
			// 
			// progressBar
			// 
			this.progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.progressBar.Location = new System.Drawing.Point(304, 0);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(163, 20);
			this.progressBar.TabIndex = 3;
			// 
			// txtStatus
			// 
			this.txtStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.txtStatus.BackColor = System.Drawing.SystemColors.Control;
			this.txtStatus.Name = "txtStatus";
			this.txtStatus.ReadOnly = true;
			this.txtStatus.Size = new System.Drawing.Size(304, 20);
			this.txtStatus.TabIndex = 2;
			this.txtStatus.TabStop = false;
			this.txtStatus.Text = "";
			// 
			// splitter1
			// 
			this.splitter1.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Top;
			this.splitter1.Location = new System.Drawing.Point(50, 160);
			this.splitter1.MinSize = 140;
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(467, 4);
			this.splitter1.TabIndex = 0;
			this.splitter1.TabStop = false;
			// 
			// btnCA3
			// 
			this.btnCA3.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.btnCA3.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnCA3.Location = new System.Drawing.Point(8, 104);
			this.btnCA3.Name = "btnCA3";
			this.btnCA3.Size = new System.Drawing.Size(24, 24);
			this.btnCA3.TabIndex = 15;
			this.toolTip1.SetToolTip(this.btnCA3, "Change action to Encrypt Files");
			this.btnCA3.Click += new System.EventHandler(this.btnCA3_Click);
			// 
			// btnExit
			// 
			this.btnExit.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.btnExit.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnExit.Location = new System.Drawing.Point(8, 136);
			this.btnExit.Name = "btnExit";
			this.btnExit.Size = new System.Drawing.Size(24, 24);
			this.btnExit.TabIndex = 13;
			this.toolTip1.SetToolTip(this.btnExit, "Exit Kira's Archiver");
			this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
			// 
			// btnCA2
			// 
			this.btnCA2.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.btnCA2.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnCA2.Location = new System.Drawing.Point(8, 72);
			this.btnCA2.Name = "btnCA2";
			this.btnCA2.Size = new System.Drawing.Size(24, 24);
			this.btnCA2.TabIndex = 12;
			this.toolTip1.SetToolTip(this.btnCA2, "Change action to Secure Wipe");
			this.btnCA2.Click += new System.EventHandler(this.btnCA2_Click);
			// 
			// btnCA1
			// 
			this.btnCA1.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.btnCA1.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnCA1.Location = new System.Drawing.Point(8, 40);
			this.btnCA1.Name = "btnCA1";
			this.btnCA1.Size = new System.Drawing.Size(24, 24);
			this.btnCA1.TabIndex = 11;
			this.toolTip1.SetToolTip(this.btnCA1, "Change action to Create Archive");
			this.btnCA1.Click += new System.EventHandler(this.btnCA1_Click);
			// 
			// txtPView
			// 
			this.txtPView.BackColor = System.Drawing.SystemColors.Control;
			this.txtPView.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.txtPView.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtPView.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
			this.txtPView.Location = new System.Drawing.Point(0, 285);
			this.txtPView.Name = "txtPView";
			this.txtPView.Size = new System.Drawing.Size(50, 18);
			this.txtPView.TabIndex = 16;
			this.txtPView.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.toolTip1.SetToolTip(this.txtPView, "Processor usage in %");
			// 
			// panelMargin
			// 
			this.panelMargin.BackgroundImage = ((System.Drawing.Bitmap)(resources.GetObject("panelMargin.BackgroundImage")));
			this.panelMargin.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.txtPView,
																					  this.btnCA3,
																					  this.pictureBoxCA,
																					  this.btnExit,
																					  this.btnCA2,
																					  this.btnCA1,
																					  this.pictureBoxZip});
			this.panelMargin.Dock = System.Windows.Forms.DockStyle.Left;
			this.panelMargin.Name = "panelMargin";
			this.panelMargin.Size = new System.Drawing.Size(50, 303);
			this.panelMargin.TabIndex = 9;
			// 
			// pictureBoxCA
			// 
			this.pictureBoxCA.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.pictureBoxCA.Location = new System.Drawing.Point(8, 8);
			this.pictureBoxCA.Name = "pictureBoxCA";
			this.pictureBoxCA.Size = new System.Drawing.Size(24, 24);
			this.pictureBoxCA.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.pictureBoxCA.TabIndex = 14;
			this.pictureBoxCA.TabStop = false;
			// 
			// pictureBoxZip
			// 
			this.pictureBoxZip.Image = ((System.Drawing.Bitmap)(resources.GetObject("pictureBoxZip.Image")));
			this.pictureBoxZip.Location = new System.Drawing.Point(8, 256);
			this.pictureBoxZip.Name = "pictureBoxZip";
			this.pictureBoxZip.Size = new System.Drawing.Size(8, 8);
			this.pictureBoxZip.TabIndex = 0;
			this.pictureBoxZip.TabStop = false;
			this.pictureBoxZip.Visible = false;
			// 
			// JoinUnzip
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(255)));
			this.ClientSize = new System.Drawing.Size(517, 303);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.panel2,
																		  this.splitter1,
																		  this.panel1,
																		  this.panelMargin});
			this.MinimumSize = new System.Drawing.Size(515, 250);
			this.Name = "JoinUnzip";
			this.Text = "Join Files";
			this.Resize += new System.EventHandler(this.JoinUnzip_Resize);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.JoinUnzip_Closing);
			this.Load += new System.EventHandler(this.JoinUnzip_Load);
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.panelStatus.ResumeLayout(false);
			this.panelMargin.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Form UI Events

        private void btnClose_Click(object sender, System.EventArgs e) {
            Close();
        } // end btnClose_Click

		/// <summary>
		/// A null result leaves the current text unchanged.
		/// </summary>
		private void btnOutDir_Click(object sender, System.EventArgs e) {
			string dir = DirSelect.GetDir("Select output directory", null, this);
			if (dir != null) txtDir.Text = dir;
		} // end btnOutDir_Click

		/// <summary>
		/// Create.CanStop decides whether a running work thread lets the window close; a false
		/// result cancels the close and skips all cleanup. Exceptions from the check are swallowed,
		/// so the window still closes.
		/// </summary>
		private void JoinUnzip_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
			try {
				bool cancelled = false;
				if (!Create.CanStop(this, workThread, ref cancelled)) {
					e.Cancel = true;
					return;
				} // end if
			} catch {			
			} // end try / catch

			try {
				// The icon list is disposed only when the close is not cancelled, because the file
				// list keeps using it otherwise.
				if (!e.Cancel && imgMan != null) imgMan.Dispose();
			} catch {
			} // end try / catch

			// Stops the processor-usage sampler started in Load, which feeds txtPView.
			if (pView != null) {
				pView.Stop();
				pView = null;
			} // end if
		} // end JoinUnzip_Closing

		#endregion

		#region Work

		private ImageListMan imgMan = null;
		/// <summary>
		/// Non-null while a join or unzip runs; DoWork clears it on exit, and the menus, the action
		/// button and closing use it as the busy flag.
		/// </summary>
		private Thread workThread = null;
		/// <summary>
		/// Resolved once in btnAction_Click before the thread starts, then read by the worker.
		/// </summary>
		private string outDir = null;
		/// <summary>
		/// Ticks taken at the start of DoWork; LogEndTime measures the elapsed time from here.
		/// </summary>
		private long startTime = 0;

		/// <summary>
		/// The same button starts a run and, while a run is active and the caption reads Stop, asks
		/// Create.CanStop whether to stop it.
		/// </summary>
		private void btnAction_Click(object sender, System.EventArgs e) {

			try {
				bool cancelled = false;
				// A false result means the running job goes on, so the click does nothing more.
				if (!Create.CanStop(this, workThread, ref cancelled)) {
					lstLog.Focus();
					return;
				} // end if

				// After a cancelled job the controls are restored here and no new run starts, so
				// the click only stops.
				if (cancelled) {
					workThread = null;
					EnableAll(true);
					progressBar.Value = 0;
					return;
				} // end if

				// Validation failures are thrown so that the catch below writes them to lstLog as
				// errors.
				if (lstFiles.Items.Count <= 0) throw new Exception("no files");

				// Joining needs at least two pieces; unzip accepts a single archive.
				if (mode == MODE_JOIN && lstFiles.Items.Count < 2) throw new Exception("cannot join a single file");

				// The default output folder is that of the first listed file, so
				// C:\parts\a.bin.001 gives C:\parts. A non-blank txtDir overrides it and is
				// created when missing.
				outDir = System.IO.Path.GetDirectoryName(lstFiles.Items[0].Text);
				if (txtDir.Text.Trim().Length > 0) { 
					outDir = txtDir.Text.Trim();
					if (!System.IO.Directory.Exists(outDir)) System.IO.Directory.CreateDirectory(outDir);
				} // end if

				string confirm = "Start " + btnAction.Text + "?\r\nOuput directory: " + outDir;
				if (mode == MODE_UNZIP) {
					confirm += "\r\n\r\n| Create output directories: " + ((chkMakeDirs.Checked) ? "ON" : "OFF");
					confirm += "\r\n| Skip existing files: " + ((chkSkip.Checked) ? "ON" : "OFF");
				} // end if
				if (MessageBox.Show(this, confirm, 
					brinotec.APP_NAME, MessageBoxButtons.YesNo, MessageBoxIcon.Question) 
					== DialogResult.No) return;
				// Controls are disabled and the log cleared only after the user confirms, so
				// answering No leaves the window as it was.
				EnableAll(false);
				CleanListLog();

				// A background thread does not keep the process alive on exit, and below-normal
				// priority leaves the window responsive during long copies.
				workThread = new Thread(new ThreadStart(this.DoWork));			
				workThread.IsBackground = true;
				workThread.Priority = System.Threading.ThreadPriority.BelowNormal;
				workThread.Start();
				lstLog.Focus();

			} catch (Exception ex) {
				// Abort messages are filtered out rather than logged; EnableAll(true) undoes any
				// disabling that happened before the failure.
				if (!Utils.IsAbortMsg(ex.Message)) LogErr(ex.Message);
				EnableAll(true);
			} // end try / catch


		} // end btnAction_Click

		/// <summary>
		/// Errors are ignored so that clearing never stops a run from starting.
		/// </summary>
		private void CleanListLog() {
			try {
				lstLog.Items.Clear();
				txtStatus.Clear();
				progressBar.Value = 0;
			} catch {} // end try / catch
		} // end CleanListLog

		/// <summary>
		/// Toggles the input controls around a run. The splitter is disabled during the change and
		/// re-enabled in finally, and contextMenu2_Popup reads its Enabled state.
		/// </summary>
		private void EnableAll(bool on) {
			try {
				splitter1.Enabled = false;
				int i;
				// Every control in panel1 follows the flag, but the action and close buttons, the
				// file list and the log are then forced back on, so the user can press Stop, close
				// the window and scroll while busy.
				for (i = 0; i < panel1.Controls.Count; i++) panel1.Controls[i].Enabled = on;
				btnCA1.Enabled = btnCA2.Enabled = btnCA3.Enabled = on;

				btnAction.Enabled = true;
				btnClose.Enabled = true;
				lstFiles.Enabled = true;
				// ListHeadEnable receives the flag for lstFiles, which itself stays enabled.
				ListHeadEnable en = new ListHeadEnable();
				en.EnableList(this, lstFiles, on);
				txtStatus.Enabled = true;
				lstLog.Enabled = true;
				// While disabled the action button reads Stop; SetText restores the caption for
				// the mode.
				if (!on) {
					btnAction.Text = "Stop";
				} else {
					SetText();
				} // end if
			} catch {
			} finally {
				splitter1.Enabled = true;
			} // end try / catch / finally
		} // end EnableAll

		private void LogErr(string s) {
			LogData(s, true);
		} // end LogErr

		private void Log(string s) {
			LogData(s, false);
		} // end Log

		/// <summary>
		/// Logging failures are swallowed so that a log error never breaks off a running job.
		/// </summary>
		private void LogData(string s, bool isError) {
			try {
				LogMan.Log(lstLog, s, isError);
			} catch {} // end try / catch
		} // end Log

		/// <summary>
		/// Thread entry point. Exceptions are swallowed because each job logs its own, and finally
		/// always clears workThread and re-enables the controls, which ends the busy state.
		/// </summary>
		private void DoWork() {
			try {
				startTime = DateTime.Now.Ticks;
				if (mode == MODE_JOIN) {
					DoJoinWork();
				} else {
					if (mode == MODE_UNZIP) DoUnzipWork();
				} // end if / else
			} catch {
			} finally { 
				workThread = null;
				EnableAll(true);
			} // end try / finally
		} // end DoWork

		private void LogEndTime() {
			Log("Time: " + Create.GetEndTime(startTime));
		} // end DoEndTime

        /// <summary>
        /// Concatenates the listed files byte for byte, in list order, into one new file in outDir.
        /// </summary>
        private void DoJoinWork() {
            // Copy buffer size; both file streams use ten times this as their internal buffer,
            // which is 50 MB each.
            int tmpFileLength = 5 * 1024 * 1024; // 5 MB buffer
            System.IO.FileStream joinFile = null;
            try {
                if (lstFiles.Items.Count <= 0) return;
                string joinFileName = lstFiles.Items[0].Text;
                // A first piece ending in .001 loses that suffix, so data.zip.001 becomes
                // data.zip; any other name gets .tmp appended, so a.bin becomes a.bin.tmp. Only
                // the file name is kept and placed in outDir, and the result is passed through
                // DirUtils.GetNewFileName.
                if (joinFileName.EndsWith(".001")) {
                    joinFileName = joinFileName.Substring(0, joinFileName.Length - 4);
                } else {
                    joinFileName += ".tmp";
                } // end if / else
                joinFileName = System.IO.Path.Combine(outDir, System.IO.Path.GetFileName(joinFileName));
                joinFileName = DirUtils.GetNewFileName(joinFileName);
                Log("Binary merging files to: " + joinFileName + "\r\n");
                Log("");
                // FileMode.Create truncates an existing file of that name, and FileShare.None
                // locks the output while the join runs.
                joinFile = new System.IO.FileStream(joinFileName, System.IO.FileMode.Create,
                    System.IO.FileAccess.Write, System.IO.FileShare.None, 10 * tmpFileLength);
                byte[] buffer = new byte[tmpFileLength];
                for (int i = 0; i < lstFiles.Items.Count; i++) {
                    string tmpFileName = lstFiles.Items[i].Text;
                    Log("[" + (i + 1) + " of " + lstFiles.Items.Count + "] " + tmpFileName);
                    // Progress is set for each piece before it is copied, so with 4 pieces it
                    // reads 25, 50, 75 and then 100 percent.
                    progressBar.Value = (i + 1) * 100 / lstFiles.Items.Count;
                    System.IO.FileStream tmpFile = null;
                    try {
                        // Each piece is opened exclusively and closed in finally even when a read
                        // fails; a failing piece ends the whole join, and the catch below logs it.
                        tmpFile = new System.IO.FileStream(tmpFileName, System.IO.FileMode.Open,
                            System.IO.FileAccess.Read, System.IO.FileShare.None, 10 * tmpFileLength);
                        Log("   -> Length: " + Utils.FormatLength(tmpFile.Length) +
                            ", Total: " + Utils.FormatLength(joinFile.Length));
                        int readLen;
                        // Read can return fewer bytes than asked for, so only readLen bytes are
                        // written; 0 marks the end of the piece.
                        while ((readLen = tmpFile.Read(buffer, 0, buffer.Length)) > 0) {
                            joinFile.Write(buffer, 0, readLen);
                        } // end while
                    } finally {
                        if (tmpFile != null) tmpFile.Close();
                    } // end try / finally
                } // end for
                joinFile.Flush();
                Log("Total size: " + Utils.FormatLength(joinFile.Length));
                joinFile.Close();
                // Set to null after a normal close so the finally block does not close it again;
                // after a failure, finally closes the partial output, which stays on disk.
                joinFile = null;
                Log("");
                Log("Joined file: " + joinFileName);
                LogEndTime();
                Log("Done!");
            } catch (Exception ex) {
                if (!Utils.IsAbortMsg(ex.Message)) LogErr(Utils.ParserException(ex.Message));
            } finally {
                if (joinFile != null) joinFile.Close();
                progressBar.Value = 0;
            } // end try / catch / finally
        } // end DoJoinWork

		/// <summary>
		/// Runs two passes. The first counts the entries in every archive so that the progress can
		/// be scaled to the total, and the second extracts each archive in list order.
		/// </summary>
		private void DoUnzipWork() {
			try {
				int NumZipEntries = 0;
				Log("Scanning files please wait ...");
				int i;
				for (i = 0; i < lstFiles.Items.Count; i++) {
					string curFile = lstFiles.Items[i].Text;
					try {
						// A file that fails to scan adds nothing to the total but is still passed
						// to ProcessZipFile in the second pass.
						NumZipEntries += ZipOp.ScanZipFile(curFile);
					} catch {
					} // end try / catch 
				} // end for
				// When no archive yields a single entry, nothing is extracted and no elapsed time
				// is logged.
				if (NumZipEntries == 0) {
					LogErr("No zip entries to process!");
					return;
				} // end if

				Log("Total entries: " + NumZipEntries);
				Log("");

				// The Unzipper receives txtStatus, LogData as its logger, outDir, the directory
				// option, the progress bar and the total entry count. chkMakeDirs is read once
				// here, while chkSkip is read again for each archive.
				Unzipper un = new Unzipper(txtStatus, new LogMan.Logger(this.LogData), outDir,
					chkMakeDirs.Checked, progressBar, NumZipEntries);

				for (i = 0; i < lstFiles.Items.Count; i++) {
					string zipFile = lstFiles.Items[i].Text;

					Log("-> Unzipping: [" + (i + 1) + " of " + lstFiles.Items.Count + "] " + zipFile);
					this.Text = "UnZip [" + (i + 1) + " of " + lstFiles.Items.Count + "] " + zipFile;

					un.ProcessZipFile(zipFile, chkSkip.Checked);
				} // end for

				LogEndTime();
				Log("Done!");

				// Show Error(s)
				ArrayList errors = un.GetErrors();
				// Each collected error is trimmed of spaces, tabs and line breaks, a null one
				// becomes ?, and all of them are joined one per line under an Errors: count
				// header.
				if (errors != null && errors.Count > 0) {
					StringBuilder allErrorsB = new StringBuilder();
					allErrorsB.Append("Errors: " + errors.Count).Append("\r\n\r\n");
					for (i = 0; i < errors.Count; i++) {
						string tmp = (string)errors[i];
						if (tmp == null) tmp = "?";
						tmp = tmp.Trim(new char[]{' ','\t','\r','\n'});
						allErrorsB.Append(tmp).Append(Environment.NewLine);
					} // end for

					string allErrors = allErrorsB.ToString();
					if (!allErrors.Equals(string.Empty)) {
						// The text goes through a field and Invoke so that ShowAllErrors runs on
						// the UI thread; Invoke blocks this worker until that call returns.
						this.allErrors = allErrors;
						this.Invoke(new MethodInvoker(this.ShowAllErrors));
					} // end if
				} // end if 
			} catch (Exception ex) {
				if (!Utils.IsAbortMsg(ex.Message)) LogErr(Utils.ParserException(ex.Message));
			} finally {
				progressBar.Value = 0;
			} // end try / catch / finally
		} // end DoUnzipWork

		/// <summary>
		/// Error text handed from the unzip worker to ShowAllErrors.
		/// </summary>
		private string allErrors = null;

		private void ShowAllErrors() {
			try {
				if (allErrors == null) return;
				FText.ShowData(this, allErrors, "Errors");
			} catch {}
		} // end ShowAllErrors

		#endregion

		#region listWork

        private void mnuInvSel_Click(object sender, System.EventArgs e) {
            for (int i = 0; i < lstFiles.Items.Count; i++) {
                lstFiles.Items[i].Selected = !lstFiles.Items[i].Selected;
            } // end for
        } // end mnuInvSel_Click

        private void mnuRemoveAll_Click(object sender, System.EventArgs e) {
            lstFiles.Items.Clear();
        } // end mnuRemoveAll_Click

        private void mnuRemSel_Click(object sender, System.EventArgs e) {
            try {
                System.Windows.Forms.ListView.SelectedListViewItemCollection selItems = lstFiles.SelectedItems;
                if (selItems == null || selItems.Count <= 0) {
                    LogMan.LogErr(lstLog, "No files / dirs selected");
                    return;
                } // end if
                // The selected collection shrinks as items are removed, so its first entry is
                // removed again and again until none remain.
                while (selItems.Count > 0) {
                    lstFiles.Items.Remove(selItems[0]);
                } // end while
            } catch { } // end while
        } // end mnuRemSel_Click

        private void mnuSort_Click(object sender, System.EventArgs e) {
            lstFiles.Sort();
        } // end mnuSort_Click

        /// <summary>
        /// Every list action is disabled while a job runs. Paste is offered only when the clipboard
        /// holds text or a file drop, and any clipboard error disables it.
        /// </summary>
        private void contextMenu1_Popup(object sender, System.EventArgs e) {
            bool canDo = (workThread == null);
            mnuInvSel.Enabled = canDo && (lstFiles.Items.Count > 0);
            mnuSelectAll.Enabled = canDo && (lstFiles.Items.Count > 0);
            mnuRemove.Enabled = canDo && (lstFiles.Items.Count > 0);
            mnuCount.Enabled = canDo && (lstFiles.Items.Count > 0);
            mnuRemoveAll.Enabled = canDo && (lstFiles.Items.Count > 0);
            mnuRemSel.Enabled = canDo && (lstFiles.SelectedItems.Count > 0);

            bool canPaste = false;
            try {
                System.Windows.Forms.IDataObject data = System.Windows.Forms.Clipboard.GetDataObject();
                if (data.GetDataPresent(DataFormats.Text) ||
                    data.GetDataPresent(DataFormats.FileDrop)) {
                    canPaste = true;
                } // end if
            } catch {
                canPaste = false;
            } // end try / catch
            mnuPaste.Enabled = canDo && canPaste;

            bool canSelect = (lstFiles.SelectedIndices.Count > 0);
            mnuCopySel.Enabled = canDo && canSelect;
        } // end contextMenu1_Popup

        /// <summary>
        /// Remembered filter index, static so it carries over to later windows of this type; index
        /// 1 is All files in join mode and the zip filter in unzip mode.
        /// </summary>
        private static int btnAddFileFI = 1;

        private void btnAddFiles_Click(object sender, System.EventArgs e) {
            using (OpenFileDialog ofd = new OpenFileDialog()) {
                try {
                    ofd.InitialDirectory = DirMan.GetCD();
                    ofd.Filter = "All files (*.*)|*.*|Zip Files (*.zip;*.jar)|*.zip;*.jar|A2 Archive Files (*.belteren)|*.belteren";
                    if (mode == MODE_UNZIP) ofd.Filter = "Zip Files (*.zip;*.jar)|*.zip;*.jar|All files (*.*)|*.*";
                    ofd.FilterIndex = btnAddFileFI;
                    ofd.Multiselect = true;
                    if (ofd.ShowDialog() == DialogResult.OK) {
                        btnAddFileFI = ofd.FilterIndex;
                        string[] paths = ofd.FileNames;
                        int count = 0;
                        if (paths != null && paths.Length > 0) {
                            // The folder of the first picked file is handed to DirMan.SetCD, and
                            // the next browse starts from DirMan.GetCD.
                            DirMan.SetCD(paths[0]);
                            for (int i = 0; i < paths.Length; i++) {
                                // Dialog paths skip the existence check; count includes only paths
                                // AddFile accepted, so duplicates and rejected entries are left
                                // out.
                                if (AddFile(paths[i], false)) count++;
                            } // end for
                            Log("Added: " + count + " file(s)!");
                        } // end if
                    } // end if
                } catch (Exception ex) {
                    Utils.ShowError(this, ex.Message);
                } // end try / catch
            }
        } // end btnAddFiles_Click

        /// <summary>
        /// Entry point with the existence check on, used for drag-and-drop and paste.
        /// </summary>
        internal bool AddFile(string f) {
            return AddFile(f, true);
        } // end AddFile

        /// <summary>
        /// Adds one path with its size and dates. It returns false for null, for a path already
        /// listed and for any failure, and failures are logged as errors rather than thrown.
        /// </summary>
        internal bool AddFile(string f, bool checkF) {
            try {
                if (f == null) return false;
                if (checkF && !System.IO.File.Exists(f)) throw new Exception("Not found: " + f);
                if (!Create.ListHasEntry(lstFiles, f)) {
                    // Add the file
                    System.Windows.Forms.ListViewItem tmp = new ListViewItem(f);
                    string sLength = "-"; string sCreated = "?"; string sModified = "?";					

                    // Check for File
                    if (System.IO.Directory.Exists(f))
                        throw new Exception("Directory: " + f);
                    // Directories are rejected above, before an icon is looked up, so only files
                    // reach the list.
                    tmp.ImageIndex = imgMan.GetIconIndex(f);

                    System.IO.FileInfo fi = new System.IO.FileInfo(f);
                    if (fi != null) {
                        sLength = CompareGroups.GetLengthKb(fi.Length);
                        // Dates use the yyyy:MM:dd pattern; lstFiles_ColumnClick registers columns
                        // 2 and 3 as the date columns for sorting.
                        sCreated = fi.CreationTime.ToString("yyyy:MM:dd");
                        sModified = fi.LastWriteTime.ToString("yyyy:MM:dd");
                    } // end if
                    fi = null;

                    tmp.SubItems.Add(sLength);
                    tmp.SubItems.Add(sCreated);
                    tmp.SubItems.Add(sModified);
                    lstFiles.Items.Add(tmp);
                    return true;
                } // end if
            } catch (Exception ex) {
                LogErr(ex.Message);
            } // end try / catch
            return false;
        } // end AddFile

        private void mnuClearLog_Click(object sender, System.EventArgs e) {
            CleanListLog();
        } // end mnuClearLog_Click

        private void contextMenu2_Popup(object sender, System.EventArgs e) {
            mnuClearLog.Enabled = (workThread == null) && (lstLog.Items.Count > 0);
            // Minimizing the log is offered only while the splitter is enabled.
            mnuMinLog.Enabled = splitter1.Enabled;
        } // end contextMenu2_Popup

        private void lstFiles_DragEnter(object sender, System.Windows.Forms.DragEventArgs e) {
            // Copy is accepted for any dragged data, but DragDrop uses only file drops.
            e.Effect = System.Windows.Forms.DragDropEffects.Copy;
        } // end lstFiles_DragEnter

        private void lstFiles_DragDrop(object sender, System.Windows.Forms.DragEventArgs e) {
            System.Windows.Forms.IDataObject data = e.Data;
            if (data.GetDataPresent(DataFormats.FileDrop)) {
                // Dropped folders reach AddFile and are logged as rejected.
                string[] paths = (string[])data.GetData(DataFormats.FileDrop);
                if (paths != null && paths.Length > 0) {
                    for (int i = 0; i < paths.Length; i++) {
                        AddFile(paths[i]);
                    } // end for
                } // end if
            } // end if
        } // end lstFiles_DragDrop

        private void mnuCopySel_Click(object sender, System.EventArgs e) {
            try {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                for (int i = 0; i < lstFiles.SelectedItems.Count; i++) {
                    sb.Append(lstFiles.SelectedItems[i].Text).Append(Environment.NewLine);
                } // end for
                a2.Clip.SetData(sb.ToString());
            } catch (Exception ex) {
                Utils.ShowError(this, ex.Message);
            } // end try / catch
        } // end mnuCopySel_Click

        private void mnuPaste_Click(object sender, System.EventArgs e) {
            try {
                string[] paths = Create.GetFilesFromClip();
                if (paths == null) return;
                for (int i = 0; i < paths.Length; i++) {
                    if (paths[i] != null) {
                        // Each clipboard entry is trimmed of spaces, tabs and line breaks, and
                        // blank entries are skipped.
                        string path = paths[i].Trim(new char[]{' ','\r','\t','\n'});
                        if (path.Length > 0) AddFile(path);
                    } // end if
                } // end for
            } catch (Exception ex) {
                Utils.ShowError(this, ex.Message);
            } // end try / catch
        } // end mnuPaste_Click

        private void mnuSelectAll_Click(object sender, System.EventArgs e) {
            if (lstFiles.Items == null) return;
            for (int i = 0; i < lstFiles.Items.Count; i++) {
                lstFiles.Items[i].Selected = true;
            } // end for
        } // end mnuSelectAll_Click

        private void JoinUnzip_Resize(object sender, System.EventArgs e) {
            // Keeps the log visible: when the splitter sits less than 90 pixels above the bottom,
            // it moves to 100 pixels above. This is skipped while the window is minimized.
            if (splitter1.Location.Y > ClientRectangle.Height - 90 &&
                this.WindowState != FormWindowState.Minimized) {
                splitter1.SplitPosition = ClientRectangle.Height - 100;
            } // end if
        } // end JoinUnzip_Resize

		private void mnuExit_Click(object sender, System.EventArgs e) {
			Utils.mainForm.ExitApp();
		} // end mnuExit_Click

		private void btnExit_Click(object sender, System.EventArgs e) {
			Utils.mainForm.ExitApp();
		} // end btnExit_Click

		private void btnCA1_Click(object sender, System.EventArgs e) {
			// The current file list is passed to the other tool windows, and the same call pattern
			// serves all three action buttons.
			Create.ShowTool(this, lstFiles, null, Create.MODE_CREATE, false);
		} // end btnCA1_Click

		private void btnCA2_Click(object sender, System.EventArgs e) {
			Create.ShowTool(this, lstFiles, null, Create.MODE_DELETE, false);
		} // end btnCA2_Click

		private void btnCA3_Click(object sender, System.EventArgs e) {
			Create.ShowTool(this, lstFiles, null, Create.MODE_ENCRYPT, false);
		} // end btnCA3_Click
		#endregion

		#region lstFiles
		int lastColClicked = 0;
		bool lastColDesc = false;

		private void lstFiles_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e) {
			try {
				// Clicking the same column again toggles descending order, and a new column starts
				// ascending. Assigning ListViewItemSorter re-sorts the list at once.
				if (lastColClicked == e.Column) lastColDesc = !lastColDesc;
				else lastColDesc = false;
                SelectFiles.ListComparer lc = new SelectFiles.ListComparer(e.Column, lastColDesc);
                // These indices match the Created and Modified columns, whose text AddFile writes
                // as dates.
                lc.dateColIdx1 = 2;
                lc.dateColIdx2 = 3;
				lstFiles.ListViewItemSorter = lc;
				lastColClicked = e.Column;
			} catch {} // end while
		} // end lstFiles_ColumnClick
		#endregion

		#region Other
		private void mnuOpenDirHistory_Click(object sender, System.EventArgs e) {
			try {
				string d = DirMan.GetHistoryDir(this);
				if (d != null) txtDir.Text = d;
			} catch {} // end try / catch
		} // end mnuOpenDirHistory_Click
		#endregion

        ProcessorView pView = null;

        private void JoinUnzip_Load(object sender, System.EventArgs e) {
            if (mode == MODE_UNZIP) {
                // Saved unzip options are loaded only in unzip mode. Setting Checked fires the
                // handlers, which write the same values back.
                chkMakeDirs.Checked = Utils.config.GetBool(Config.UNZIP_CREATEDIRS, true);
                chkSkip.Checked = Utils.config.GetBool(Config.UNZIP_SKIPFILES, false);
            } // end if
            Refresh();

            // Starts the processor-usage display in txtPView; JoinUnzip_Closing stops it.
            pView = new ProcessorView(txtPView);
            pView.Start();
        } // end JoinUnzip_Load

        private void chkMakeDirs_CheckedChanged(object sender, System.EventArgs e) {
            // Saved only in unzip mode, so the join window never changes the unzip settings.
            if (mode == MODE_UNZIP) Utils.config.SetBool(Config.UNZIP_CREATEDIRS, chkMakeDirs.Checked);
        } // end chkMakeDirs_CheckedChanged

        private void chkSkip_CheckedChanged(object sender, System.EventArgs e) {
            if (mode == MODE_UNZIP) Utils.config.SetBool(Config.UNZIP_SKIPFILES, chkSkip.Checked);
        } // end chkSkip_CheckedChanged

        private void mnuCount_Click(object sender, System.EventArgs e) {
            Create.ShowCountItems(this, lstFiles);
        } // end mnuCount_Click

        private void mnuMinLog_Click(object sender, System.EventArgs e) {
            // Leaves about 60 pixels for the log. That lies within the 90-pixel zone
            // JoinUnzip_Resize watches, so the next resize lifts it back to 100 pixels.
            splitter1.SplitPosition = ClientRectangle.Height - 60;
        } // end mnuMinLog_Click
	} // end JoinUnzip
} // end namespace
