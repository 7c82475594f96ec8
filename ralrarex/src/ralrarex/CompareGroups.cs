/*
 * Shows repeated files in two linked lists, grouped by the folder or zip archive that holds them.
 * On load, the repeated paths come either from a list passed to ShowFromFileList or from the index
 * passed to ShowRepDirs, minus one kept copy per group. The paths are sorted, grouped by
 * GetDirName and merged so each folder gets one row in lstDirs, whose Tag holds its FileEntry
 * list. Selecting one row fills lstFiles from that list, and selecting one file shows an image
 * preview. File check states are written back into the shared FileEntry objects, so the delete
 * commands later send only still-checked files to a Create window.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using ralrarex.vbmenu;

namespace ralrarex {
	public sealed class CompareGroups : System.Windows.Forms.Form {
		private System.Windows.Forms.Panel panelGroups;
		private System.Windows.Forms.Panel panelFiles;
		private System.Windows.Forms.Splitter splitter;
		private System.Windows.Forms.ListView lstDirs;
		private System.Windows.Forms.ColumnHeader columnPath;
		private System.Windows.Forms.ColumnHeader columnRep;
		private System.Windows.Forms.ColumnHeader columnFiles;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.TextBox txtDir;
		private IconContextMenu contextMenuDir;
		private IconMenuItem mnuExplore;
		private IconMenuItem menuItem4;
		private IconMenuItem mnuInvSel;
		private IconMenuItem menuItem6;
		private IconMenuItem mnuCheckSel;
		private IconMenuItem mnuUncheckSel;
		private IconContextMenu contextMenuFiles;
		private IconMenuItem iconMenuItem3;
		private IconMenuItem mnuFExplore;
		private IconMenuItem mnuFInvSel;
		private IconMenuItem mnuFListChecked;
		private IconMenuItem mnuFCount;
		private IconMenuItem mnuFDelete;
		private IconMenuItem menuItem5;
		private IconMenuItem menuItem1;
		private IconMenuItem mnuList;
		private IconMenuItem mnuDel;
		private IconMenuItem menuItem9;
		private IconMenuItem mnuFCheckSel;
		private IconMenuItem mnuFUnCheckSel;
		private IconMenuItem mnuFChecked;
		private IconMenuItem menuItem7;
		private IconMenuItem mnuDCount;
		private IconMenuItem mnuDCheck;
		private IconMenuItem mnuFRawView;
		private IconContextMenu contextMenuExit;
		private IconMenuItem mnuExit;
		internal System.Windows.Forms.Panel panelMargin;
		private IconMenuItem mnuDCopy;
		private IconMenuItem mnuFCopy;
		private System.Windows.Forms.ColumnHeader columnSubDirs;
		private System.Windows.Forms.ColumnHeader columnDCreate;
		private System.Windows.Forms.ColumnHeader columnDMod;
		private System.Windows.Forms.Panel panelFilesAll;
		private System.Windows.Forms.Panel panelImage;
		private System.Windows.Forms.PictureBox pictureBox;
		private System.Windows.Forms.Panel panelFilesList;
		private System.Windows.Forms.ListView lstFiles;
		private System.Windows.Forms.ColumnHeader columnFilePath;
		private System.Windows.Forms.ColumnHeader columnFileSize;
		private System.Windows.Forms.ColumnHeader columnFileSizeBytes;
		private System.Windows.Forms.ColumnHeader columnFPathLen;
		private System.Windows.Forms.ColumnHeader columnFCreate;
		private System.Windows.Forms.ColumnHeader columnFMod;
		private System.Windows.Forms.Splitter splitterImg;
		private System.Windows.Forms.CheckBox chkPreview;
		private IconMenuItem mnuDSelAll;
		private IconMenuItem mnuFSelAll;
		private System.Windows.Forms.PictureBox pictureBoxCA;
		private System.Windows.Forms.Button btnExit;
		private System.Windows.Forms.Button btnCA2;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.TextBox txtImgSize;
		private System.Windows.Forms.Label label3;
		private IconMenuItem mnuUncheckRepFiles;
		private IconMenuItem mnuCheckRepFiles;
		private IconMenuItem menuItem8;
		private IconMenuItem mnuCopySel;
		private IconMenuItem menuItem2;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Index handed in by ShowRepDirs; IndexReport.GetRepeated reads the repeated groups from
		/// it.
		/// </summary>
		private Hashtable h;
		/// <summary>
		/// When true the first path of each repeated group is kept and the rest are listed; when
		/// false the last path is kept.
		/// </summary>
		private bool keepFirst = false;
		/// <summary>
		/// Icon list shared by both list views; FillDirs creates it and closing disposes it.
		/// </summary>
		private ImageListMan imgMan;
		/// <summary>
		/// Chooses the source CompareGroups_Load reads: initFileList when true, otherwise the index
		/// in h.
		/// </summary>
		private bool initFromFileList = false;
		private ArrayList initFileList;

		/// <summary>
		/// Client coordinates of the last mouse press or release on lstDirs, so context menu
		/// commands act on the row under the cursor rather than on the selection.
		/// </summary>
		private System.Drawing.Point listLast = new Point();
		/// <summary>
		/// Same as listLast, but for lstFiles.
		/// </summary>
		private System.Drawing.Point lastFiles = new Point();
		/// <summary>
		/// Last sorted column of lstDirs and its direction; -1 means none yet, so the first click
		/// on any column sorts ascending.
		/// </summary>
		private int lastColClicked = -1;
		private bool lastColDesc;
		/// <summary>
		/// Column and direction state for lstFiles, used the same way.
		/// </summary>
		private int flastColClicked = -1;
		private bool flastColDesc;

		public CompareGroups() {
			InitializeComponent();
			this.Icon = Utils.mainForm.Icon;
			contextMenuDir.IconImageList = Utils.mainForm.imageListMenu;
			contextMenuFiles.IconImageList = Utils.mainForm.imageListMenu;
			contextMenuExit.IconImageList = Utils.mainForm.imageListMenu;
			pictureBoxCA.Image = Utils.GetMenuImage(50);
			btnCA2.Image = Utils.GetMenuImage((int)Utils.MenuItems.delete);
			btnExit.Image = Utils.GetMenuImage((int)Utils.MenuItems.exit_);
		}

		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.panelGroups = new System.Windows.Forms.Panel();
			this.lstDirs = new System.Windows.Forms.ListView();
			this.columnPath = new System.Windows.Forms.ColumnHeader();
			this.columnRep = new System.Windows.Forms.ColumnHeader();
			this.columnFiles = new System.Windows.Forms.ColumnHeader();
			this.columnSubDirs = new System.Windows.Forms.ColumnHeader();
			this.columnDCreate = new System.Windows.Forms.ColumnHeader();
			this.columnDMod = new System.Windows.Forms.ColumnHeader();
			this.contextMenuDir = new ralrarex.vbmenu.IconContextMenu();
			this.mnuExplore = new ralrarex.vbmenu.IconMenuItem();
			this.mnuDCopy = new ralrarex.vbmenu.IconMenuItem();
			this.menuItem4 = new ralrarex.vbmenu.IconMenuItem();
			this.mnuDSelAll = new ralrarex.vbmenu.IconMenuItem();
			this.mnuInvSel = new ralrarex.vbmenu.IconMenuItem();
			this.menuItem6 = new ralrarex.vbmenu.IconMenuItem();
			this.mnuCheckSel = new ralrarex.vbmenu.IconMenuItem();
			this.mnuUncheckSel = new ralrarex.vbmenu.IconMenuItem();
			this.menuItem8 = new ralrarex.vbmenu.IconMenuItem();
			this.mnuCheckRepFiles = new ralrarex.vbmenu.IconMenuItem();
			this.mnuUncheckRepFiles = new ralrarex.vbmenu.IconMenuItem();
			this.menuItem1 = new ralrarex.vbmenu.IconMenuItem();
			this.mnuDCheck = new ralrarex.vbmenu.IconMenuItem();
			this.mnuList = new ralrarex.vbmenu.IconMenuItem();
			this.mnuDel = new ralrarex.vbmenu.IconMenuItem();
			this.menuItem7 = new ralrarex.vbmenu.IconMenuItem();
			this.mnuDCount = new ralrarex.vbmenu.IconMenuItem();
			this.panelFiles = new System.Windows.Forms.Panel();
			this.txtImgSize = new System.Windows.Forms.TextBox();
			this.chkPreview = new System.Windows.Forms.CheckBox();
			this.panelFilesAll = new System.Windows.Forms.Panel();
			this.panelFilesList = new System.Windows.Forms.Panel();
			this.lstFiles = new System.Windows.Forms.ListView();
			this.columnFilePath = new System.Windows.Forms.ColumnHeader();
			this.columnFileSize = new System.Windows.Forms.ColumnHeader();
			this.columnFileSizeBytes = new System.Windows.Forms.ColumnHeader();
			this.columnFPathLen = new System.Windows.Forms.ColumnHeader();
			this.columnFCreate = new System.Windows.Forms.ColumnHeader();
			this.columnFMod = new System.Windows.Forms.ColumnHeader();
			this.contextMenuFiles = new ralrarex.vbmenu.IconContextMenu();
			this.mnuFExplore = new ralrarex.vbmenu.IconMenuItem();
			this.mnuFRawView = new ralrarex.vbmenu.IconMenuItem();
			this.menuItem2 = new ralrarex.vbmenu.IconMenuItem();
			this.mnuFCopy = new ralrarex.vbmenu.IconMenuItem();
			this.mnuCopySel = new ralrarex.vbmenu.IconMenuItem();
			this.iconMenuItem3 = new ralrarex.vbmenu.IconMenuItem();
			this.mnuFSelAll = new ralrarex.vbmenu.IconMenuItem();
			this.mnuFInvSel = new ralrarex.vbmenu.IconMenuItem();
			this.menuItem5 = new ralrarex.vbmenu.IconMenuItem();
			this.mnuFCheckSel = new ralrarex.vbmenu.IconMenuItem();
			this.mnuFUnCheckSel = new ralrarex.vbmenu.IconMenuItem();
			this.menuItem9 = new ralrarex.vbmenu.IconMenuItem();
			this.mnuFChecked = new ralrarex.vbmenu.IconMenuItem();
			this.mnuFListChecked = new ralrarex.vbmenu.IconMenuItem();
			this.mnuFDelete = new ralrarex.vbmenu.IconMenuItem();
			this.mnuFCount = new ralrarex.vbmenu.IconMenuItem();
			this.splitterImg = new System.Windows.Forms.Splitter();
			this.panelImage = new System.Windows.Forms.Panel();
			this.pictureBox = new System.Windows.Forms.PictureBox();
			this.contextMenuExit = new ralrarex.vbmenu.IconContextMenu();
			this.mnuExit = new ralrarex.vbmenu.IconMenuItem();
			this.label3 = new System.Windows.Forms.Label();
			this.txtDir = new System.Windows.Forms.TextBox();
			this.btnCancel = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.splitter = new System.Windows.Forms.Splitter();
			this.panelMargin = new System.Windows.Forms.Panel();
			this.pictureBoxCA = new System.Windows.Forms.PictureBox();
			this.btnExit = new System.Windows.Forms.Button();
			this.btnCA2 = new System.Windows.Forms.Button();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.panelGroups.SuspendLayout();
			this.panelFiles.SuspendLayout();
			this.panelFilesAll.SuspendLayout();
			this.panelFilesList.SuspendLayout();
			this.panelImage.SuspendLayout();
			this.panelMargin.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelGroups
			// 
			this.panelGroups.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.lstDirs});
			this.panelGroups.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelGroups.Location = new System.Drawing.Point(50, 0);
			this.panelGroups.Name = "panelGroups";
			this.panelGroups.Size = new System.Drawing.Size(467, 129);
			this.panelGroups.TabIndex = 0;
			// 
			// lstDirs
			// 
			this.lstDirs.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.lstDirs.CheckBoxes = true;
			this.lstDirs.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					   this.columnPath,
																					   this.columnRep,
																					   this.columnFiles,
																					   this.columnSubDirs,
																					   this.columnDCreate,
																					   this.columnDMod});
			this.lstDirs.ContextMenu = this.contextMenuDir;
			this.lstDirs.FullRowSelect = true;
			this.lstDirs.HideSelection = false;
			this.lstDirs.Name = "lstDirs";
			this.lstDirs.Size = new System.Drawing.Size(467, 128);
			this.lstDirs.TabIndex = 0;
			this.lstDirs.View = System.Windows.Forms.View.Details;
			this.lstDirs.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lstDirs_ColumnClick);
			this.lstDirs.SelectedIndexChanged += new System.EventHandler(this.lstDirs_SelectedIndexChanged);
			this.lstDirs.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lstDirs_MouseDown);
			this.lstDirs.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lstDirs_MouseUp);
			// 
			// columnPath
			// 
			this.columnPath.Text = "Directory Path";
			this.columnPath.Width = 290;
			// 
			// columnRep
			// 
			this.columnRep.Text = "Repeated Files";
			this.columnRep.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.columnRep.Width = 85;
			// 
			// columnFiles
			// 
			this.columnFiles.Text = "Files in Folder";
			this.columnFiles.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.columnFiles.Width = 80;
			// 
			// columnSubDirs
			// 
			this.columnSubDirs.Text = "Sub Folders";
			this.columnSubDirs.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.columnSubDirs.Width = 80;
			// 
			// columnDCreate
			// 
			this.columnDCreate.Text = "Created";
			this.columnDCreate.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.columnDCreate.Width = 80;
			// 
			// columnDMod
			// 
			this.columnDMod.Text = "Modified";
			this.columnDMod.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.columnDMod.Width = 80;
			// 
			// contextMenuDir
			// 
			this.contextMenuDir.IconImageList = null;
			this.contextMenuDir.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							this.mnuExplore,
																							this.mnuDCopy,
																							this.menuItem4,
																							this.mnuDSelAll,
																							this.mnuInvSel,
																							this.menuItem6,
																							this.mnuCheckSel,
																							this.mnuUncheckSel,
																							this.menuItem8,
																							this.mnuCheckRepFiles,
																							this.mnuUncheckRepFiles,
																							this.menuItem1,
																							this.mnuDCheck,
																							this.menuItem7,
																							this.mnuDCount});
			this.contextMenuDir.Popup += new System.EventHandler(this.contextMenuDir_Popup);
			// 
			// mnuExplore
			// 
			this.mnuExplore.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuExplore.IconIndex = 33;
			this.mnuExplore.Index = 0;
			this.mnuExplore.OwnerDraw = true;
			this.mnuExplore.Tag = "";
			this.mnuExplore.Text = "Explore";
			this.mnuExplore.Click += new System.EventHandler(this.mnuExplore_Click);
			// 
			// mnuDCopy
			// 
			this.mnuDCopy.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuDCopy.IconIndex = 9;
			this.mnuDCopy.Index = 1;
			this.mnuDCopy.OwnerDraw = true;
			this.mnuDCopy.Tag = "";
			this.mnuDCopy.Text = "Copy Path";
			this.mnuDCopy.Click += new System.EventHandler(this.mnuDCopy_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.menuItem4.IconIndex = -1;
			this.menuItem4.Index = 2;
			this.menuItem4.OwnerDraw = true;
			this.menuItem4.Tag = "";
			this.menuItem4.Text = "-";
			// 
			// mnuDSelAll
			// 
			this.mnuDSelAll.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuDSelAll.IconIndex = 34;
			this.mnuDSelAll.Index = 3;
			this.mnuDSelAll.OwnerDraw = true;
			this.mnuDSelAll.Tag = "";
			this.mnuDSelAll.Text = "Select All";
			this.mnuDSelAll.Click += new System.EventHandler(this.mnuDSelAll_Click);
			// 
			// mnuInvSel
			// 
			this.mnuInvSel.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuInvSel.IconIndex = -1;
			this.mnuInvSel.Index = 4;
			this.mnuInvSel.OwnerDraw = true;
			this.mnuInvSel.Tag = "";
			this.mnuInvSel.Text = "Invert Selection";
			this.mnuInvSel.Click += new System.EventHandler(this.mnuInvSel_Click);
			// 
			// menuItem6
			// 
			this.menuItem6.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.menuItem6.IconIndex = -1;
			this.menuItem6.Index = 5;
			this.menuItem6.OwnerDraw = true;
			this.menuItem6.Tag = "";
			this.menuItem6.Text = "-";
			// 
			// mnuCheckSel
			// 
			this.mnuCheckSel.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuCheckSel.IconIndex = -1;
			this.mnuCheckSel.Index = 6;
			this.mnuCheckSel.OwnerDraw = true;
			this.mnuCheckSel.Tag = "";
			this.mnuCheckSel.Text = "Check Selected";
			this.mnuCheckSel.Click += new System.EventHandler(this.mnuCheckSel_Click);
			// 
			// mnuUncheckSel
			// 
			this.mnuUncheckSel.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuUncheckSel.IconIndex = -1;
			this.mnuUncheckSel.Index = 7;
			this.mnuUncheckSel.OwnerDraw = true;
			this.mnuUncheckSel.Tag = "";
			this.mnuUncheckSel.Text = "Uncheck Selected";
			this.mnuUncheckSel.Click += new System.EventHandler(this.mnuUncheckSel_Click);
			// 
			// menuItem8
			// 
			this.menuItem8.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.menuItem8.IconIndex = -1;
			this.menuItem8.Index = 8;
			this.menuItem8.OwnerDraw = true;
			this.menuItem8.Tag = "";
			this.menuItem8.Text = "-";
			// 
			// mnuCheckRepFiles
			// 
			this.mnuCheckRepFiles.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuCheckRepFiles.IconIndex = -1;
			this.mnuCheckRepFiles.Index = 9;
			this.mnuCheckRepFiles.OwnerDraw = true;
			this.mnuCheckRepFiles.Tag = "";
			this.mnuCheckRepFiles.Text = "Check Repeated = Files Count";
			this.mnuCheckRepFiles.Click += new System.EventHandler(this.mnuCheckRepFiles_Click);
			// 
			// mnuUncheckRepFiles
			// 
			this.mnuUncheckRepFiles.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuUncheckRepFiles.IconIndex = -1;
			this.mnuUncheckRepFiles.Index = 10;
			this.mnuUncheckRepFiles.OwnerDraw = true;
			this.mnuUncheckRepFiles.Tag = "";
			this.mnuUncheckRepFiles.Text = "Uncheck Repeated < Files Count";
			this.mnuUncheckRepFiles.Click += new System.EventHandler(this.mnuUncheckRepFiles_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.menuItem1.IconIndex = -1;
			this.menuItem1.Index = 11;
			this.menuItem1.OwnerDraw = true;
			this.menuItem1.Tag = "";
			this.menuItem1.Text = "-";
			// 
			// mnuDCheck
			// 
			this.mnuDCheck.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuDCheck.IconIndex = -1;
			this.mnuDCheck.Index = 12;
			this.mnuDCheck.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.mnuList,
																					   this.mnuDel});
			this.mnuDCheck.OwnerDraw = true;
			this.mnuDCheck.Tag = "";
			this.mnuDCheck.Text = "Checked Folders";
			// 
			// mnuList
			// 
			this.mnuList.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuList.IconIndex = -1;
			this.mnuList.Index = 0;
			this.mnuList.OwnerDraw = true;
			this.mnuList.Tag = "";
			this.mnuList.Text = "List Checked Files";
			this.mnuList.Click += new System.EventHandler(this.mnuList_Click);
			// 
			// mnuDel
			// 
			this.mnuDel.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuDel.IconIndex = 59;
			this.mnuDel.Index = 1;
			this.mnuDel.OwnerDraw = true;
			this.mnuDel.Tag = "";
			this.mnuDel.Text = "Delete Checked Files";
			this.mnuDel.Click += new System.EventHandler(this.mnuDel_Click);
			// 
			// menuItem7
			// 
			this.menuItem7.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.menuItem7.IconIndex = -1;
			this.menuItem7.Index = 13;
			this.menuItem7.OwnerDraw = true;
			this.menuItem7.Tag = "";
			this.menuItem7.Text = "-";
			// 
			// mnuDCount
			// 
			this.mnuDCount.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuDCount.IconIndex = -1;
			this.mnuDCount.Index = 14;
			this.mnuDCount.OwnerDraw = true;
			this.mnuDCount.Tag = "";
			this.mnuDCount.Text = "Count Items";
			this.mnuDCount.Click += new System.EventHandler(this.mnuDCount_Click);
			// 
			// panelFiles
			// 
			this.panelFiles.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.txtImgSize,
																					  this.chkPreview,
																					  this.panelFilesAll,
																					  this.label3,
																					  this.txtDir,
																					  this.btnCancel,
																					  this.label2});
			this.panelFiles.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelFiles.Location = new System.Drawing.Point(50, 133);
			this.panelFiles.Name = "panelFiles";
			this.panelFiles.Size = new System.Drawing.Size(467, 170);
			this.panelFiles.TabIndex = 1;
			// 
			// txtImgSize
			// 
			this.txtImgSize.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.txtImgSize.BackColor = System.Drawing.SystemColors.Control;
			this.txtImgSize.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtImgSize.Location = new System.Drawing.Point(400, 136);
			this.txtImgSize.Name = "txtImgSize";
			this.txtImgSize.ReadOnly = true;
			this.txtImgSize.Size = new System.Drawing.Size(64, 20);
			this.txtImgSize.TabIndex = 12;
			this.txtImgSize.TabStop = false;
			this.txtImgSize.Text = "";
			this.txtImgSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// chkPreview
			// 
			this.chkPreview.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.chkPreview.Checked = true;
			this.chkPreview.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkPreview.ForeColor = System.Drawing.Color.Black;
			this.chkPreview.Location = new System.Drawing.Point(304, 144);
			this.chkPreview.Name = "chkPreview";
			this.chkPreview.Size = new System.Drawing.Size(104, 16);
			this.chkPreview.TabIndex = 3;
			this.chkPreview.Text = "Preview images";
			this.chkPreview.CheckedChanged += new System.EventHandler(this.chkPreview_CheckedChanged);
			// 
			// panelFilesAll
			// 
			this.panelFilesAll.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.panelFilesAll.Controls.AddRange(new System.Windows.Forms.Control[] {
																						 this.panelFilesList,
																						 this.splitterImg,
																						 this.panelImage});
			this.panelFilesAll.Location = new System.Drawing.Point(0, 24);
			this.panelFilesAll.Name = "panelFilesAll";
			this.panelFilesAll.Size = new System.Drawing.Size(465, 110);
			this.panelFilesAll.TabIndex = 7;
			// 
			// panelFilesList
			// 
			this.panelFilesList.Controls.AddRange(new System.Windows.Forms.Control[] {
																						  this.lstFiles});
			this.panelFilesList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelFilesList.Name = "panelFilesList";
			this.panelFilesList.Size = new System.Drawing.Size(316, 110);
			this.panelFilesList.TabIndex = 1;
			// 
			// lstFiles
			// 
			this.lstFiles.CheckBoxes = true;
			this.lstFiles.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						this.columnFilePath,
																						this.columnFileSize,
																						this.columnFileSizeBytes,
																						this.columnFPathLen,
																						this.columnFCreate,
																						this.columnFMod});
			this.lstFiles.ContextMenu = this.contextMenuFiles;
			this.lstFiles.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lstFiles.FullRowSelect = true;
			this.lstFiles.HideSelection = false;
			this.lstFiles.Name = "lstFiles";
			this.lstFiles.Size = new System.Drawing.Size(316, 110);
			this.lstFiles.TabIndex = 0;
			this.lstFiles.View = System.Windows.Forms.View.Details;
			this.lstFiles.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lstFiles_ColumnClick);
			this.lstFiles.SelectedIndexChanged += new System.EventHandler(this.lstFiles_SelectedIndexChanged);
			this.lstFiles.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.lstFiles_ItemCheck);
			this.lstFiles.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lstFiles_MouseDown);
			this.lstFiles.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lstFiles_MouseUp);
			// 
			// columnFilePath
			// 
			this.columnFilePath.Text = "File Path";
			this.columnFilePath.Width = 170;
			// 
			// columnFileSize
			// 
			this.columnFileSize.Text = "Size (KB)";
			this.columnFileSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.columnFileSize.Width = 70;
			// 
			// columnFileSizeBytes
			// 
			this.columnFileSizeBytes.Text = "Size (bytes)";
			this.columnFileSizeBytes.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.columnFileSizeBytes.Width = 70;
			// 
			// columnFPathLen
			// 
			this.columnFPathLen.Text = "Type";
			this.columnFPathLen.Width = 80;
			// 
			// columnFCreate
			// 
			this.columnFCreate.Text = "Created";
			this.columnFCreate.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.columnFCreate.Width = 80;
			// 
			// columnFMod
			// 
			this.columnFMod.Text = "Modified";
			this.columnFMod.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.columnFMod.Width = 80;
			// 
			// contextMenuFiles
			// 
			this.contextMenuFiles.IconImageList = null;
			this.contextMenuFiles.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							  this.mnuFExplore,
																							  this.mnuFRawView,
																							  this.menuItem2,
																							  this.mnuFCopy,
																							  this.mnuCopySel,
																							  this.iconMenuItem3,
																							  this.mnuFSelAll,
																							  this.mnuFInvSel,
																							  this.menuItem5,
																							  this.mnuFCheckSel,
																							  this.mnuFUnCheckSel,
																							  this.menuItem9,
																							  this.mnuFChecked,
																							  this.mnuFCount});
			this.contextMenuFiles.Popup += new System.EventHandler(this.contextMenuFiles_Popup);
			// 
			// mnuFExplore
			// 
			this.mnuFExplore.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuFExplore.IconIndex = 33;
			this.mnuFExplore.Index = 0;
			this.mnuFExplore.OwnerDraw = true;
			this.mnuFExplore.Tag = "";
			this.mnuFExplore.Text = "Explore";
			this.mnuFExplore.Click += new System.EventHandler(this.mnuFExplore_Click);
			// 
			// mnuFRawView
			// 
			this.mnuFRawView.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuFRawView.IconIndex = 56;
			this.mnuFRawView.Index = 1;
			this.mnuFRawView.OwnerDraw = true;
			this.mnuFRawView.Tag = "";
			this.mnuFRawView.Text = "Raw Preview";
			this.mnuFRawView.Click += new System.EventHandler(this.mnuFRawView_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.menuItem2.IconIndex = -1;
			this.menuItem2.Index = 2;
			this.menuItem2.OwnerDraw = true;
			this.menuItem2.Tag = "";
			this.menuItem2.Text = "-";
			// 
			// mnuFCopy
			// 
			this.mnuFCopy.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuFCopy.IconIndex = 9;
			this.mnuFCopy.Index = 3;
			this.mnuFCopy.OwnerDraw = true;
			this.mnuFCopy.Tag = "";
			this.mnuFCopy.Text = "Copy Path";
			this.mnuFCopy.Click += new System.EventHandler(this.mnuFCopy_Click);
			// 
			// mnuCopySel
			// 
			this.mnuCopySel.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuCopySel.IconIndex = 9;
			this.mnuCopySel.Index = 4;
			this.mnuCopySel.OwnerDraw = true;
			this.mnuCopySel.Tag = "";
			this.mnuCopySel.Text = "Copy Selected";
			this.mnuCopySel.Click += new System.EventHandler(this.mnuCopySel_Click);
			// 
			// iconMenuItem3
			// 
			this.iconMenuItem3.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.iconMenuItem3.IconIndex = -1;
			this.iconMenuItem3.Index = 5;
			this.iconMenuItem3.OwnerDraw = true;
			this.iconMenuItem3.Tag = "";
			this.iconMenuItem3.Text = "-";
			// 
			// mnuFSelAll
			// 
			this.mnuFSelAll.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuFSelAll.IconIndex = 34;
			this.mnuFSelAll.Index = 6;
			this.mnuFSelAll.OwnerDraw = true;
			this.mnuFSelAll.Tag = "";
			this.mnuFSelAll.Text = "Select All";
			this.mnuFSelAll.Click += new System.EventHandler(this.mnuFSelAll_Click);
			// 
			// mnuFInvSel
			// 
			this.mnuFInvSel.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuFInvSel.IconIndex = -1;
			this.mnuFInvSel.Index = 7;
			this.mnuFInvSel.OwnerDraw = true;
			this.mnuFInvSel.Tag = "";
			this.mnuFInvSel.Text = "Invert Selection";
			this.mnuFInvSel.Click += new System.EventHandler(this.mnuFInvSel_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.menuItem5.IconIndex = -1;
			this.menuItem5.Index = 8;
			this.menuItem5.OwnerDraw = true;
			this.menuItem5.Tag = "";
			this.menuItem5.Text = "-";
			// 
			// mnuFCheckSel
			// 
			this.mnuFCheckSel.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuFCheckSel.IconIndex = -1;
			this.mnuFCheckSel.Index = 9;
			this.mnuFCheckSel.OwnerDraw = true;
			this.mnuFCheckSel.Tag = "";
			this.mnuFCheckSel.Text = "Check Selected";
			this.mnuFCheckSel.Click += new System.EventHandler(this.mnuFCheckSel_Click);
			// 
			// mnuFUnCheckSel
			// 
			this.mnuFUnCheckSel.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuFUnCheckSel.IconIndex = -1;
			this.mnuFUnCheckSel.Index = 10;
			this.mnuFUnCheckSel.OwnerDraw = true;
			this.mnuFUnCheckSel.Tag = "";
			this.mnuFUnCheckSel.Text = "Uncheck Selected";
			this.mnuFUnCheckSel.Click += new System.EventHandler(this.mnuFUnCheckSel_Click);
			// 
			// menuItem9
			// 
			this.menuItem9.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.menuItem9.IconIndex = -1;
			this.menuItem9.Index = 11;
			this.menuItem9.OwnerDraw = true;
			this.menuItem9.Tag = "";
			this.menuItem9.Text = "-";
			// 
			// mnuFChecked
			// 
			this.mnuFChecked.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuFChecked.IconIndex = -1;
			this.mnuFChecked.Index = 12;
			this.mnuFChecked.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.mnuFListChecked,
																						 this.mnuFDelete});
			this.mnuFChecked.OwnerDraw = true;
			this.mnuFChecked.Tag = "";
			this.mnuFChecked.Text = "Checked Files";
			// 
			// mnuFListChecked
			// 
			this.mnuFListChecked.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuFListChecked.IconIndex = -1;
			this.mnuFListChecked.Index = 0;
			this.mnuFListChecked.OwnerDraw = true;
			this.mnuFListChecked.Tag = "";
			this.mnuFListChecked.Text = "List";
			this.mnuFListChecked.Click += new System.EventHandler(this.mnuFListChecked_Click);
			// 
			// mnuFDelete
			// 
			this.mnuFDelete.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuFDelete.IconIndex = 59;
			this.mnuFDelete.Index = 1;
			this.mnuFDelete.OwnerDraw = true;
			this.mnuFDelete.Tag = "";
			this.mnuFDelete.Text = "Delete";
			this.mnuFDelete.Click += new System.EventHandler(this.mnuFDelete_Click);
			// 
			// mnuFCount
			// 
			this.mnuFCount.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuFCount.IconIndex = -1;
			this.mnuFCount.Index = 13;
			this.mnuFCount.OwnerDraw = true;
			this.mnuFCount.Tag = "";
			this.mnuFCount.Text = "Count Items";
			this.mnuFCount.Click += new System.EventHandler(this.mnuFCount_Click);
			// 
			// splitterImg
			// 
			this.splitterImg.Dock = System.Windows.Forms.DockStyle.Right;
			this.splitterImg.Location = new System.Drawing.Point(316, 0);
			this.splitterImg.MinExtra = 150;
			this.splitterImg.MinSize = 145;
			this.splitterImg.Name = "splitterImg";
			this.splitterImg.Size = new System.Drawing.Size(4, 110);
			this.splitterImg.TabIndex = 0;
			this.splitterImg.TabStop = false;
			this.splitterImg.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitterImg_SplitterMoved);
			// 
			// panelImage
			// 
			this.panelImage.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.pictureBox});
			this.panelImage.Dock = System.Windows.Forms.DockStyle.Right;
			this.panelImage.Location = new System.Drawing.Point(320, 0);
			this.panelImage.Name = "panelImage";
			this.panelImage.Size = new System.Drawing.Size(145, 110);
			this.panelImage.TabIndex = 0;
			// 
			// pictureBox
			// 
			this.pictureBox.BackColor = System.Drawing.SystemColors.ControlDark;
			this.pictureBox.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pictureBox.ContextMenu = this.contextMenuExit;
			this.pictureBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pictureBox.Name = "pictureBox";
			this.pictureBox.Size = new System.Drawing.Size(145, 110);
			this.pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.pictureBox.TabIndex = 6;
			this.pictureBox.TabStop = false;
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
			this.mnuExit.Text = "Exit Nora\'s Archiver";
			this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
			// 
			// label3
			// 
			this.label3.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.label3.ForeColor = System.Drawing.Color.Gray;
			this.label3.Location = new System.Drawing.Point(72, 144);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(240, 16);
			this.label3.TabIndex = 2;
			this.label3.Text = "Only the checked non-ZIP files can be deleted!";
			// 
			// txtDir
			// 
			this.txtDir.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.txtDir.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtDir.Location = new System.Drawing.Point(120, 2);
			this.txtDir.Name = "txtDir";
			this.txtDir.ReadOnly = true;
			this.txtDir.Size = new System.Drawing.Size(345, 20);
			this.txtDir.TabIndex = 0;
			this.txtDir.Text = "";
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnCancel.ForeColor = System.Drawing.Color.Black;
			this.btnCancel.Location = new System.Drawing.Point(8, 144);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(64, 20);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "Close";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// label2
			// 
			this.label2.ForeColor = System.Drawing.Color.Black;
			this.label2.Location = new System.Drawing.Point(0, 8);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(144, 16);
			this.label2.TabIndex = 0;
			this.label2.Text = "Repeated files in folder";
			// 
			// splitter
			// 
			this.splitter.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.splitter.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.splitter.Location = new System.Drawing.Point(50, 129);
			this.splitter.MinSize = 170;
			this.splitter.Name = "splitter";
			this.splitter.Size = new System.Drawing.Size(467, 4);
			this.splitter.TabIndex = 0;
			this.splitter.TabStop = false;
			this.splitter.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitter_SplitterMoved);
			// 
			// panelMargin
			// 
			this.panelMargin.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.pictureBoxCA,
																					  this.btnExit,
																					  this.btnCA2});
			this.panelMargin.Dock = System.Windows.Forms.DockStyle.Left;
			this.panelMargin.Name = "panelMargin";
			this.panelMargin.Size = new System.Drawing.Size(50, 303);
			this.panelMargin.TabIndex = 2;
			// 
			// pictureBoxCA
			// 
			this.pictureBoxCA.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.pictureBoxCA.Location = new System.Drawing.Point(8, 8);
			this.pictureBoxCA.Name = "pictureBoxCA";
			this.pictureBoxCA.Size = new System.Drawing.Size(24, 24);
			this.pictureBoxCA.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.pictureBoxCA.TabIndex = 17;
			this.pictureBoxCA.TabStop = false;
			// 
			// btnExit
			// 
			this.btnExit.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.btnExit.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnExit.Location = new System.Drawing.Point(8, 72);
			this.btnExit.Name = "btnExit";
			this.btnExit.Size = new System.Drawing.Size(24, 24);
			this.btnExit.TabIndex = 16;
			this.toolTip1.SetToolTip(this.btnExit, "Exit Nora\'s Archiver");
			this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
			// 
			// btnCA2
			// 
			this.btnCA2.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.btnCA2.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnCA2.Location = new System.Drawing.Point(8, 40);
			this.btnCA2.Name = "btnCA2";
			this.btnCA2.Size = new System.Drawing.Size(24, 24);
			this.btnCA2.TabIndex = 15;
			this.toolTip1.SetToolTip(this.btnCA2, "Delete checked folder files");
			this.btnCA2.Click += new System.EventHandler(this.btnCA2_Click);
			// 
			// CompareGroups
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(255)));
			this.ClientSize = new System.Drawing.Size(517, 303);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.panelGroups,
																		  this.splitter,
																		  this.panelFiles,
																		  this.panelMargin});
			this.MinimumSize = new System.Drawing.Size(520, 330);
			this.Name = "CompareGroups";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Repeated Files Grouped in Folders";
			this.Resize += new System.EventHandler(this.CompareGroups_Resize);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.CompareGroups_Closing);
			this.Load += new System.EventHandler(this.CompareGroups_Load);
			this.panelGroups.ResumeLayout(false);
			this.panelFiles.ResumeLayout(false);
			this.panelFilesAll.ResumeLayout(false);
			this.panelFilesList.ResumeLayout(false);
			this.panelImage.ResumeLayout(false);
			this.panelMargin.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Must run before the form loads, because CompareGroups_Load decides from these fields
		/// what to show.
		/// </summary>
		internal void ShowFromFileList(System.Windows.Forms.IWin32Window w, ArrayList f) {
			initFileList = f;
			initFromFileList = true;
			this.Show();
		}
	
		/// <summary>
		/// Stores the index and keep mode for CompareGroups_Load to read when the form appears.
		/// </summary>
		internal void ShowRepDirs(System.Windows.Forms.IWin32Window w, Hashtable h, bool keepFirst) {
			this.h = h;
			this.keepFirst = keepFirst;
			this.Show();
		}

		/// <summary>
		/// Empties both lists and the preview and releases the icon list; imgMan is left null, so
		/// FillDirs must build a new one before rows can get icons again.
		/// </summary>
		private void CleanUp() {
			lstDirs.Items.Clear();
			CleanFileList();
			CleanPBox();
			imgMan.Dispose();
			imgMan = null;
		}
		/// <summary>
		/// Throws on empty input, which CompareGroups_Load turns into an error box and a closed
		/// window. Adds one row per group and skips the slots MergeDirs nulled. The columns are
		/// path, repeated count, files (or zip entries), subfolders, created and modified, with "?"
		/// wherever a value could not be read.
		/// </summary>
		private void FillDirs(ArrayList allRepFiles)	{
			if (allRepFiles == null || allRepFiles.Count <= 0) {
				throw new Exception("No repeated files!");
			}
			Text += ": "+ allRepFiles.Count +" repeated file(s) - "+ brinotec.APP_NAME;
			ArrayList allRepDirs = ProcessRepeatedDirs(allRepFiles);
			if (allRepDirs == null) {
				return;
			}
			if (imgMan == null) imgMan = new ImageListMan();	
			lstDirs.SmallImageList = imgMan.images;
			try {
				lstDirs.BeginUpdate();
				for (int i=0; i < allRepDirs.Count; i++) {
					ArrayList l = (ArrayList) allRepDirs[i];
					// Null slots are groups that MergeDirs folded into an earlier one.
					if (l != null && l.Count > 0) {
						string dir = GetDirName(((FileEntry)l[0]).file);
						// add dir item
						ListViewItem lv = new ListViewItem(dir);
						lv.Tag = l;
						lv.SubItems.Add(l.Count.ToString());
						string dc = "?";
						string dm = "?";
						// add stats if dir	
						if (!ZipOp.IsZipEntry(dir)) {
							string[] files = null;
							string[] sdirs = null;
							try {
								if (Directory.Exists(dir)) {
									files = Directory.GetFiles(dir);
									sdirs = Directory.GetDirectories(dir);
								}
							} catch {}
							lv.SubItems.Add(files!=null ? files.Length.ToString() : "?");
							lv.SubItems.Add(sdirs!=null ? sdirs.Length.ToString() : "?");
							try {
								DirectoryInfo di = new DirectoryInfo(dir);
								if (di != null) {
									dc = di.CreationTime.ToString("yyyy:MM:dd");
									dm = di.LastWriteTime.ToString("yyyy:MM:dd");
								}
							} catch {}
							lv.ImageIndex = imgMan.GetFolderIconIndex(false);
							lv.Checked = true;
						} else {
							lv.ImageIndex = imgMan.GetIconIndex(dir);
							string entries = "?";
							try {
								string[] zipfiles = ZipOp.DecodeEntryName(((FileEntry)l[0]).file);
								if (File.Exists(zipfiles[0])) {
									try {
										int nEntries = ZipOp.ScanZipFile(zipfiles[0]);
										entries = nEntries.ToString();
									} catch {}
									try {
										FileInfo fi = new FileInfo(zipfiles[0]);
										if (fi != null) {
											dc = fi.CreationTime.ToString("yyyy:MM:dd");
											dm = fi.LastWriteTime.ToString("yyyy:MM:dd");
										}
									} catch {}
								}
							} catch {}
							lv.SubItems.Add(entries);
							lv.SubItems.Add("?");
							lv.Checked = false;
						}
						lv.SubItems.Add(dc);
						lv.SubItems.Add(dm);
						lstDirs.Items.Add(lv);	
					}
				}	
			} finally {
				lstDirs.EndUpdate();
			}	
		}
		/// <summary>
		/// For a plain path this returns the parent folder. For a zip entry it returns the archive
		/// re-encoded with an empty entry name and the trailing '?' trimmed, so all entries of one
		/// archive share one group key. If decoding fails, the full entry path is used and becomes
		/// its own group.
		/// </summary>
		internal static string GetDirName(string file) {
			string dir;
			if (ZipOp.IsZipEntry(file)) {
				try {
					string[] s = ZipOp.DecodeEntryName(file);
					dir = ZipOp.EncodeEntryName(s[0], string.Empty).Trim(new char[] {'?'});
				} catch {
					dir = file;
				}
			} else {
				return Path.GetDirectoryName(file);
			}
			return dir;
		}

		/// <summary>
		/// For each repeated group this copies the path list, drops the kept copy (first or last,
		/// per keepFirst), then removes one "-" placeholder. Example: [a, b, c] yields b and c with
		/// keepFirst, and a and b without it. Returns null when the index is empty or nothing
		/// repeats.
		/// </summary>
		private ArrayList GetRepeatedFilesFromIndex() {
			if (h == null || h.Count <= 0) {
				return null;
			}
			ArrayList repFilesAll = IndexReport.GetRepeated(h);
			if (repFilesAll == null || repFilesAll.Count <= 0) {
				return null;
			}
			ArrayList allFiles = new ArrayList();
			for(int i=0; i < repFilesAll.Count; i++) {
				IndexEntry ie = (IndexEntry) repFilesAll[i];
				ArrayList repeated = ie.files;
				if (repeated != null && repeated.Count > 0) {
					// Works on a copy because removing from ie.files directly would alter the
					// index entry itself.
					ArrayList repFiles = new ArrayList(repeated.Count);
					repFiles.AddRange(repeated);
					repeated = repFiles;
					if (keepFirst) {
						repeated.RemoveAt(0);
					} else {
						repeated.RemoveAt(repeated.Count -1);
					}
					if (repeated != null && repeated.Count > 0) {
						// ArrayList.Remove drops only the first matching placeholder.
						repeated.Remove("-");
						if (repeated != null && repeated.Count > 0) {
							allFiles.AddRange(repeated);
						}
					}
				}
			}
			return allFiles;
		}

		/// <summary>
		/// Sorts the paths with NumericSort, then groups them; the caller's list is cleared, so it
		/// is empty afterwards.
		/// </summary>
		private ArrayList ProcessRepeatedDirs(ArrayList allFiles) {
			// sort repeated files
			if (allFiles == null || allFiles.Count <= 0) {
				return null;
			}
			NumericSort nSort =  new NumericSort(allFiles.Count);
			for (int i=0; i < allFiles.Count; i++) {
				nSort.Add((string)allFiles[i]);
			}
			string[] sortedList = nSort.GetSorted();
			// NumericSort gives '/' back as '\'
			for (int i=0; i < sortedList.Length; i++) {
				sortedList[i] = sortedList[i].Replace('\\', Path.DirectorySeparatorChar);
			}
			allFiles.Clear(); allFiles = null;
			return GetDirs(sortedList);
		}
		/// <summary>
		/// Walks the sorted paths and starts a new group whenever the lower-cased folder differs
		/// from the previous one, wrapping each path in a FileEntry. Example: a\1, a\2, b\1 gives
		/// [a\1, a\2] and [b\1]. Only adjacent paths are joined; MergeDirs handles a folder that
		/// shows up again later.
		/// </summary>
		private ArrayList GetDirs(string[] files) {
			string lastDir = string.Empty;
			ArrayList all = new ArrayList();
			ArrayList l = null;
			for (int i=0; i < files.Length; i++) {	
				string thisDir = GetDirName(files[i]);
				// lastDir is stored lower-cased, so the comparison ignores case.
				if (!thisDir.ToLower().Equals(lastDir)) {
					lastDir = thisDir.ToLower();
					if (l != null && l.Count > 0)  {
						all.Add(l);
					}
					l = new ArrayList();
				}
				FileEntry fe = new FileEntry();
				fe.file = files[i];
				l.Add(fe);
			}
			if (l != null && l.Count > 0)  {
				all.Add(l);
			}
			return MergeDirs(all);
		}

		/// <summary>
		/// For each group this searches earlier groups for the same folder, ignoring case. On a
		/// match it appends its entries there and nulls its own slot, keeping the list's length and
		/// order. Example: [a], [b], [a2] become [a+a2], [b], null. The cost grows with the square
		/// of the group count.
		/// </summary>
		private ArrayList MergeDirs(ArrayList dirs) {
			if (dirs == null) {
				return null;
			}
			for (int i=0; i < dirs.Count; i++) {
				ArrayList l = (ArrayList) dirs[i];
				if (l != null && l.Count > 0) {
					FileEntry fe = (FileEntry) l[0];
					if (fe.file != null) {
						string thisDir = GetDirName(fe.file);
						for (int j=0; j < i; j++) {
							ArrayList a = (ArrayList) dirs[j];
							if (a != null && a.Count > 0) {
								FileEntry fe2 = (FileEntry) a[0];
								if (fe2.file != null) {
									string aDir = GetDirName(fe2.file);
									if (thisDir.ToLower().Equals(aDir.ToLower())) {
										a.AddRange(l);
										dirs[i] = null;
										break;
									}
								}
							}
						}
					}
				}
			}
			return dirs;
		}

		/// <summary>
		/// Rebuilds lstFiles from one group's FileEntry list. For a zip row it drops the first four
		/// characters of the name and fetches all entry sizes from ZipOp in one call. Selecting the
		/// first item at the end triggers its preview.
		/// </summary>
		private void FillFiles(string dir, ArrayList files) {
			CleanFileList();
			lstFiles.SmallImageList = imgMan.images;
			if (files == null || files.Count <= 0) {
				return;
			}
			if (dir == null) {
				return;
			}
			Hashtable zipSizes = null;
			if (ZipOp.IsZipFile(dir)) {
				try {
					dir = dir.Substring(4, dir.Length -4);
				} catch {}
				try {
					zipSizes = ZipOp.GetFESizes(dir, files);
				} catch {
					zipSizes = null;
				}
			}
			txtDir.Text = dir;
			try {
				lstFiles.BeginUpdate();
				for (int i=0; i < files.Count; i++) {
					FileEntry fe = (FileEntry) files[i];
					AddFilesListItem(fe, zipSizes);
				}
			} finally {
				lstFiles.EndUpdate();
				if (lstFiles.Items.Count > 0) lstFiles.Items[0].Selected = true;
			}
		}
		
		/// <summary>
		/// For zip entries, size and created date come from zipSizes as a long and DateTime pair,
		/// and modified stays "?". For disk files, all four values come from FileInfo. The checkbox
		/// mirrors fe.selected, so a file unchecked earlier stays unchecked when its folder is
		/// shown again.
		/// </summary>
		private void AddFilesListItem(FileEntry fe, Hashtable zipSizes) {
			if (fe == null || fe.file == null) {
				return;
			}
			string file = fe.file;
			ListViewItem lv = new ListViewItem(file);
			lv.Tag = fe;
			lv.ImageIndex = imgMan.GetIconIndex(file);
			string sizeBytes = "?";
			string sizeKb = "?";
			string cdate = "?";
			string mdate = "?";
			string ext = "?";
			try {
				// Extension upper-cased without the dot, e.g. "photo.jpg" gives "JPG", shown in
				// the Type column.
				ext = Path.GetExtension(file).Trim(new char[] {'.'}).ToUpper();
			} catch {}
			if (ZipOp.IsZipEntry(file)) {
				try {
					ZipOp.DecodeEntryName(file);
				} catch {}
				try {
					if (zipSizes != null && zipSizes[file] != null) {
						object[] sd = (object[]) zipSizes[file];
						long size = (long) sd[0];
						try {
							DateTime d = (DateTime) sd[1];
							cdate = d.ToString("yyyy:MM:dd");
						} catch {}
						sizeBytes = size.ToString();
						sizeKb = GetLengthKb(size);
					}
				} catch {}

			} else {
				if (File.Exists(file)) {
					try {
						FileInfo fi = new FileInfo(file);
						if (fi != null) {
							sizeBytes = fi.Length.ToString();
							sizeKb = GetLengthKb(fi.Length);
							cdate = fi.CreationTime.ToString("yyyy:MM:dd");
							mdate = fi.LastWriteTime.ToString("yyyy:MM:dd");
						}
						fi = null;
					} catch {}
				}
			}
			lv.SubItems.Add(sizeKb);
			lv.SubItems.Add(sizeBytes);
			lv.SubItems.Add(ext);
			lv.SubItems.Add(cdate);
			lv.SubItems.Add(mdate);
			lv.Checked = fe.selected;
			lstFiles.Items.Add(lv);
		}

		/// <summary>
		/// Rounds bytes to the nearest kilobyte, half up: 1536 is 1 remainder 512, giving 2; 1535
		/// gives 1; 0 gives 0.
		/// </summary>
		internal static string GetLengthKb(long size) {
			long s = size/1024;
			if (size != 0 && size%1024 >= 512) {
				s++;
			}
			return s.ToString();
		}

		/// <summary>
		/// Any exception, including the empty-input one from FillDirs, is shown and the form
		/// closes.
		/// </summary>
		private void CompareGroups_Load(object sender, System.EventArgs e) {
			try {
				if (initFromFileList) {
				FillDirs(initFileList);
				} else {
					FillDirs(GetRepeatedFilesFromIndex());
				}
			} catch (Exception ex) {
				Utils.ShowError(this, ex.Message);
				this.Close();
			}
		}

		/// <summary>
		/// Releases the icon list and the preview image when the window closes; errors here are
		/// ignored.
		/// </summary>
		private void CompareGroups_Closing(object sender, CancelEventArgs e) {
			try {
				if (imgMan != null) imgMan.Dispose();
				CleanPBox();
				GC.Collect();
			} catch {}
		}

		private void lstDirs_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
			listLast.X = e.X;
			listLast.Y = e.Y;
		}
		private void lstDirs_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
			listLast.X = e.X;
			listLast.Y = e.Y;
		}

		/// <summary>
		/// Row under the last recorded mouse point, or null when the click was on empty space.
		/// </summary>
		private ListViewItem GetClickedItem() {
			return lstDirs.GetItemAt(listLast.X, listLast.Y);
		}

		private void mnuExplore_Click(object sender, System.EventArgs e) {
			try {
				ExploreItem(GetClickedItem(), true);
			} catch (Exception ex) {
				Utils.ShowError(this, ex.Message);
			}
		}

		/// <summary>
		/// As in FillFiles, the first four characters of a zip row are dropped before the path goes
		/// to the clipboard.
		/// </summary>
		private void mnuDCopy_Click(object sender, System.EventArgs e) {
			try {
				ListViewItem lv = GetClickedItem();
				if (lv == null) {
					return;
				}
				string dir = lv.Text;
				if (ZipOp.IsZipEntry(dir)) {
					try {
						dir = dir.Substring(4, dir.Length -4);
					} catch {}
				}
				Clipboard.SetDataObject(dir, true);
			} catch (Exception ex) {
				Utils.ShowError(this, ex.Message);
			}
		}
		/// <summary>
		/// Opens Explorer. For a zip entry it selects the archive file itself, for a folder row it
		/// opens the folder, and for a file row it selects the file. Missing paths raise errors
		/// that are reported here.
		/// </summary>
		private void ExploreItem(ListViewItem item, bool isDir) {
			try {
				if (item == null) {
					throw new Exception("nothing selected");
				}
				string path = item.SubItems[0].Text;
				if (ZipOp.IsZipEntry(path)) {
					// Adds back the '?' that GetDirName trims so the name decodes; part 0 is the
					// archive path.
					string[] zparts = ZipOp.DecodeEntryName(path+"?");
					path = zparts[0];
					if (!File.Exists(path)) {
						throw new Exception("File not found: "+ path);
					}
					System.Diagnostics.Process.Start("explorer.exe", "/e,/select,\""+path+"\"");
				} else if (isDir) {
					if (!Directory.Exists(path)) {
						throw new Exception("Directory not found: "+ path);
					}
					System.Diagnostics.Process.Start("explorer.exe", "/e,\""+path+"\"");
				} else {
					if (!File.Exists(path)) {
						throw new Exception("File not found: "+ path);
					}
					System.Diagnostics.Process.Start("explorer.exe", "/e,/select,\""+path+"\"");
				}
			} catch (Exception ex) {
				Utils.ShowError(this, ex.Message);
			}
		}

		/// <summary>
		/// Runs each time the menu opens, so command states always reflect the current items, the
		/// clicked row and the checked rows.
		/// </summary>
		private void contextMenuDir_Popup(object sender, System.EventArgs e) {
			try {
				bool anyItems = lstDirs.Items != null && lstDirs.Items.Count > 0;
				mnuDCount.Enabled = mnuInvSel.Enabled = mnuDSelAll.Enabled = anyItems;
				ListViewItem li = GetClickedItem();
				mnuDCopy.Enabled = mnuExplore.Enabled = (anyItems && li != null);
				bool enabled = anyItems && lstDirs.SelectedItems != null && lstDirs.SelectedItems.Count > 0;
				mnuCheckSel.Enabled = enabled;
				mnuUncheckSel.Enabled = enabled;
				bool enable = (anyItems && lstDirs.CheckedItems != null && lstDirs.CheckedItems.Count > 0);
				mnuList.Enabled = mnuDel.Enabled = enable;
				mnuDCheck.Enabled = enable;
			} catch {}
		}
		private void mnuInvSel_Click(object sender, System.EventArgs e) {
			InvertSel(lstDirs);
		}
		/// <summary>
		/// Flips the selection of every row; both lists use it.
		/// </summary>
		private void InvertSel(ListView l) {
			if (l.Items == null) {
				return;
			}
			try {
				for (int i=0; i < l.Items.Count; i++) {
					l.Items[i].Selected = !l.Items[i].Selected;
				}
			} catch {}
		}
		private void mnuCheckSel_Click(object sender, System.EventArgs e) {
			CheckSelected(lstDirs, true);
		}
		/// <summary>
		/// Sets the checkbox of each selected row; on lstFiles each change also passes through
		/// lstFiles_ItemCheck into the FileEntry.
		/// </summary>
		private void CheckSelected(ListView l, bool on) {
			try {
				if(l.SelectedItems == null || l.SelectedItems.Count <= 0) {
					return;
				}
				for (int i=0; i < l.SelectedItems.Count; i++) {
					l.SelectedItems[i].Checked = on;
				}
			} catch(Exception ex) {
				Utils.ShowError(this, ex.Message);
			}
		}
		private void mnuUncheckSel_Click(object sender, System.EventArgs e) {
			CheckSelected(lstDirs, false);
		}
		private void mnuCountSel_Click(object sender, System.EventArgs e) {
			CountSel(lstDirs);
		}
		/// <summary>
		/// Shows checked, selected and total row counts; the unchecked and unselected counts are
		/// the total minus those.
		/// </summary>
		private void CountSel(ListView l) {
			try {
				int selCount = 0;
				int checkedCount = 0;
				int allCount = 0;
				if(l.SelectedItems != null) {
					selCount = l.SelectedItems.Count;
				}
				if (l.CheckedItems != null) {
					checkedCount = l.CheckedItems.Count;
				}
				if (l.Items != null) {
					allCount = l.Items.Count;
				}
				string tot = string.Empty;
				tot += "Checked: "+ checkedCount +" item(s)\r\nUnchecked: "+ (allCount - checkedCount).ToString() +" item(s)\r\n\r\n";
				tot += "Selected: "+ selCount +" item(s)\r\nUnselected: "+ (allCount - selCount).ToString() +" item(s)\r\n\r\n";
				tot +=  "Total number of items: "+ allCount;
				MessageBox.Show(this, tot, brinotec.APP_NAME, MessageBoxButtons.OK, MessageBoxIcon.Information);
			} catch(Exception ex) {
				Utils.ShowError(this, ex.Message);
			}
		}

		/// <summary>
		/// Shows the head of the file under the cursor as raw text in a fixed-width font.
		/// </summary>
		private void mnuFRawView_Click(object sender, System.EventArgs e) {
			try {
				ListViewItem lv = lstFiles.GetItemAt(lastFiles.X, lastFiles.Y);
				if (lv == null) {
					throw new Exception("nothing selected");
				}
				string file = lv.Text;
				FText.ShowData(this, Utils.GetRawFileHead(file), "Raw File Preview - "+ file, new Font("Courier New", 8), true);
			} catch(Exception ex) {
				Utils.ShowError(this, ex.Message);
			}
		}

		/// <summary>
		/// Copies each selected path on its own line. A zip entry becomes the archive path, then
		/// "//", then the entry path with forward slashes and no leading slash: parts "C:\x.zip"
		/// and "\d\f.txt" give "C:\x.zip//d/f.txt". If decoding fails, the stored name is copied
		/// unchanged.
		/// </summary>
		private void mnuCopySel_Click(object sender, System.EventArgs e) {
			try {
				if (lstFiles.SelectedItems == null || lstFiles.SelectedItems.Count <= 0) {
					return;
				}
				string all = string.Empty;
				for (int i=0; i < lstFiles.SelectedItems.Count; i++) {
					string file = lstFiles.SelectedItems[i].Text;
					if (ZipOp.IsZipEntry(file)) {
						try {
							string[] s = ZipOp.DecodeEntryName(file);
							file = s[0];
							s[1] = s[1].Replace('\\', '/');
							if (!file.EndsWith("\\")) file += "//";
							if (s[1].StartsWith("/")) s[1] = s[1].Substring(1, s[1].Length-1);
							file += s[1];
						} catch {}
					}
					all += file +"\r\n";
				}
				Clipboard.SetDataObject(all, true);
			} catch (Exception ex) {
				Utils.ShowError(this, ex.Message);
			}
		}
		/// <summary>
		/// Same rewriting as mnuCopySel_Click, but for the single row under the cursor.
		/// </summary>
		private void mnuFCopy_Click(object sender, System.EventArgs e) {
			try {
				ListViewItem lv = lstFiles.GetItemAt(lastFiles.X, lastFiles.Y);
				if (lv == null) {
					return;
				}
				string file = lv.Text;
				if (ZipOp.IsZipEntry(file)) {
					try {
						string[] s = ZipOp.DecodeEntryName(file);
						file = s[0];
						s[1] = s[1].Replace('\\', '/');
						if (!file.EndsWith("\\")) file += "//";
						if (s[1].StartsWith("/")) s[1] = s[1].Substring(1, s[1].Length-1);
						file += s[1];
					} catch {}
				}
				Clipboard.SetDataObject(file, true);
			} catch (Exception ex) {
				Utils.ShowError(this, ex.Message);
			}
		}
		private void mnuFExplore_Click(object sender, System.EventArgs e) {
			try {
				ExploreItem(lstFiles.GetItemAt(lastFiles.X, lastFiles.Y), false);
			} catch (Exception ex) {
				Utils.ShowError(this, ex.Message);
			}
		}

		private void mnuFInvSel_Click(object sender, System.EventArgs e) {
			InvertSel(lstFiles);
		}
		private void mnuFCheckSel_Click(object sender, System.EventArgs e) {
			CheckSelected(lstFiles, true);
		}
		private void mnuFUnCheckSel_Click(object sender, System.EventArgs e) {
			CheckSelected(lstFiles, false);
		}
		/// <summary>
		/// All rows in lstFiles come from one group, so the first checked row shows whether they
		/// are zip entries, which cannot be deleted. The paths go to a Create window, which is put
		/// in delete mode before any path is added.
		/// </summary>
		private void mnuFDelete_Click(object sender, System.EventArgs e) {
			try {
				if (lstFiles.CheckedItems == null || lstFiles.CheckedItems.Count <= 0) {
					throw new Exception("No checked files!");
				}
				string file = lstFiles.CheckedItems[0].Text;
				if (ZipOp.IsZipEntry(file)) {
					throw new Exception("Cannot delete zip file entries!\r\nOnly files can be deleted!");
				} 
				Create cax = new Create();
				cax.PrepareDeleteMode();
				for (int i=0; i < lstFiles.CheckedItems.Count; i++) {
					cax.Add(lstFiles.CheckedItems[i].Text);
				}
				cax.Show();
			} catch (Exception ex) {
				Utils.ShowError(this, ex.Message);
			}
		}
		/// <summary>
		/// For a zip group the archive is named once in the header, and each line shows only the
		/// entry path with forward slashes.
		/// </summary>
		private void mnuFListChecked_Click(object sender, System.EventArgs e) {
			try {
				if (lstFiles.CheckedItems == null || lstFiles.CheckedItems.Count <= 0) {
					throw new Exception("No checked files!");
				}
				System.Text.StringBuilder str = new System.Text.StringBuilder();
				str.Append(string.Empty + lstFiles.CheckedItems.Count.ToString() + " checked files\r\n\r\n");
				string file = lstFiles.CheckedItems[0].Text;
				if (ZipOp.IsZipEntry(file)) {
					try {
						string[] ss =  ZipOp.DecodeEntryName(file);
						str.Append("Zip file: "+ ss[0] +"\r\n\r\n");
					} catch {}
				}
				for (int i=0; i < lstFiles.CheckedItems.Count; i++) {
					file = lstFiles.CheckedItems[i].Text;
					if (ZipOp.IsZipEntry(file)) {
						try {
							string[] ss =  ZipOp.DecodeEntryName(file);
							file = ss[1].Replace('\\', '/');
						} catch {}
					}
					str.Append(file).Append("\r\n");
				}
				str.Append("\r\nUse Ctrl+C to copy selected text!");
				FText.ShowData(this, str.ToString(), "Checked Repeated Files List");
			} catch (Exception ex) {
				Utils.ShowError(this, ex.Message);
			}
		}

		private void lstFiles_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
			lastFiles.X = e.X;
			lastFiles.Y = e.Y;
		}

		private void lstFiles_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
			lastFiles.X = e.X;
			lastFiles.Y = e.Y;
		}

		private void mnuFCount_Click(object sender, System.EventArgs e) {
			CountSel(lstFiles);
		}

		/// <summary>
		/// Clicking the same column again flips the direction; a new column starts ascending.
		/// </summary>
		private void lstDirs_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e) {
			try {
				if(lastColClicked == e.Column) {
					lastColDesc = !lastColDesc;
				} else {
					lastColDesc = false;
				}
				SelectFiles.ListComparer lc = new SelectFiles.ListComparer(e.Column, lastColDesc);
				lstDirs.ListViewItemSorter = lc;
				lastColClicked = e.Column;
			} catch {}
		}

		private void lstFiles_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e) {
			try {
				if(flastColClicked == e.Column) {
					flastColDesc = !flastColDesc;
				} else {
					flastColDesc = false;
				}
				SelectFiles.ListComparer lc = new SelectFiles.ListComparer(e.Column, flastColDesc);
				lc.suffColIdx1 =3; // sort file type too
				lstFiles.ListViewItemSorter = lc;
				flastColClicked = e.Column;
			} catch {}
		}
		/// <summary>
		/// Collects the paths of selected FileEntry objects in checked lstDirs rows, skipping zip
		/// rows unless getZip is set. With deleteFolders, a folder whose direct file count equals
		/// its selected count (or is zero) and that has no subfolders is returned as the folder
		/// path instead. Example: 3 files, 3 selected and no subfolders gives the folder itself.
		/// Returns null when nothing is collected.
		/// </summary>
		private ArrayList GetCheckedFiles(bool getZip, bool deleteFolders) {
			if(lstDirs.Items == null || lstDirs.Items.Count <= 0) {
				return null;
			}
			if(lstDirs.CheckedItems == null || lstDirs.CheckedItems.Count <= 0) {
				return null;
			}
			ArrayList checkedList = new ArrayList();
			for (int i=0; i < lstDirs.CheckedItems.Count; i++) {
				ListViewItem lv = lstDirs.CheckedItems[i];
				if (!getZip && ZipOp.IsZipEntry(lv.Text)) {
					continue;
				}
				ArrayList l = (ArrayList) lv.Tag;
				if (l != null) {
					ArrayList items = new ArrayList();
					items = new ArrayList();
					for (int j=0; j < l.Count; j++) {
						FileEntry fe = (FileEntry) l[j];
						if (fe.selected) {
							items.Add(fe.file);
						}
					}
					if (items.Count > 0) {
						bool deleted = false;
						if(deleteFolders && !ZipOp.IsZipEntry(lv.Text) && Directory.Exists(lv.Text)) {
							try {
								string[] files = Directory.GetFiles(lv.Text);
								string[] dirs = Directory.GetDirectories(lv.Text);
								if(files != null) {
									if (files.Length == items.Count || files.Length == 0) {
										if (dirs != null && dirs.Length == 0) {
											checkedList.Add(lv.Text);
											deleted = true;
										}
									}
								}
							} catch {}
						}
						if(!deleted) {
							checkedList.AddRange(items);
						}
					}
				}
			}
			if (checkedList.Count <= 0) {
				return null;
			}
			return checkedList;
		}
		/// <summary>
		/// Includes zip rows, since this only lists the paths.
		/// </summary>
		private void mnuList_Click(object sender, System.EventArgs e) {
			try {
				ArrayList fileList = GetCheckedFiles(true, false);
				if (fileList == null) {
					throw new Exception("No files in checked directories");
				}
				System.Text.StringBuilder str = new System.Text.StringBuilder();
				str.Append(string.Empty + fileList.Count.ToString() +" repeated files in checked directories\r\n\r\n");
				for (int i=0; i < fileList.Count; i++) {
					str.Append((string)fileList[i]).Append("\r\n");
				}
				str.Append("\r\nUse Ctrl+C to copy selected text!");
				FText.ShowData(this, str.ToString(), "Repeated Files in Checked Directories");
			} catch (Exception ex) {
				Utils.ShowError(this, ex.Message);
			}
		}

		private void mnuDel_Click(object sender, System.EventArgs e) {
			DeleteCheckedFolderFiles();
		}

		/// <summary>
		/// Passes deleteFolders false, so only file paths are sent, never whole folders, and zip
		/// rows are left out.
		/// </summary>
		private void DeleteCheckedFolderFiles() {
			try {
				bool deleteFolders = false;
				ArrayList cl = GetCheckedFiles(false, deleteFolders);
				if (cl == null) {
					throw new Exception("No files in checked directories!\r\n(Or ZIP entries only - ZIP entries cannot be deleted!)");
				}
				Create cax = new Create();
				cax.PrepareDeleteMode();
				for (int i=0; i < cl.Count; i++) {
					cax.Add((string)cl[i]);
				}
				cax.Show();
			} catch (Exception ex) {
				Utils.ShowError(this, ex.Message);
			}
		}

		/// <summary>
		/// Same enabling rules as the folder menu, applied to lstFiles and the row under the
		/// cursor.
		/// </summary>
		private void contextMenuFiles_Popup(object sender, System.EventArgs e) {
			try {
				bool anyItems = lstFiles.Items != null && lstFiles.Items.Count > 0;
				ListViewItem li = lstFiles.GetItemAt(lastFiles.X, lastFiles.Y);
				mnuFCount.Enabled = mnuFInvSel.Enabled = mnuFSelAll.Enabled = anyItems;
				mnuFCopy.Enabled = mnuFRawView.Enabled = mnuFExplore.Enabled = (anyItems && li != null);
				bool enabled = anyItems && lstFiles.SelectedItems != null && lstFiles.SelectedItems.Count > 0;
				mnuFCheckSel.Enabled = enabled;
				mnuFUnCheckSel.Enabled = enabled;
				mnuCopySel.Enabled = enabled;
				bool enable = (anyItems && lstFiles.CheckedItems != null && lstFiles.CheckedItems.Count > 0);
				mnuFChecked.Enabled = mnuFListChecked.Enabled = mnuFDelete.Enabled = enable;
			} catch {}
		}
		/// <summary>
		/// Writes the new check state into the row's FileEntry. That object also sits in the folder
		/// row's Tag list, so unchecking a file here keeps it out of later list and delete commands
		/// for checked folders.
		/// </summary>
		private void lstFiles_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e) {
			try {
				ListViewItem li = lstFiles.Items[e.Index];
				((FileEntry)li.Tag).selected = e.NewValue.Equals(CheckState.Checked);
			} catch {}
		}

		private void mnuDCount_Click(object sender, System.EventArgs e) {
			CountSel(lstDirs);	
		}

		/// <summary>
		/// Clears the file pane on any selection change and refills it only when exactly one folder
		/// row is selected.
		/// </summary>
		private void lstDirs_SelectedIndexChanged(object sender, System.EventArgs e) {
			try {
				CleanFileList();
				if(lstDirs.SelectedItems == null || lstDirs.SelectedItems.Count <= 0) {
					return;
				}
				if (lstDirs.SelectedItems != null && lstDirs.SelectedItems.Count > 1) {
					// only one
					return;
				}
				ListViewItem li = lstDirs.SelectedItems[0];
				FillFiles(li.Text, (ArrayList) li.Tag);
			} catch {}
		}

		private void lstFiles_SelectedIndexChanged(object sender, System.EventArgs e) {
			PreviewCurrentFile();
		}

		/// <summary>
		/// Clears the old preview first, then shows one only if preview is on and exactly one file
		/// is selected. txtImgSize gets the original size, e.g. "1024x768", while the picture box
		/// gets a copy fitted to its current size; splitter moves call this again to refit.
		/// </summary>
		private void PreviewCurrentFile() {
			try {
				CleanPBox();
				if(!chkPreview.Checked) {
					return;
				}
				if(lstFiles.SelectedItems == null || lstFiles.SelectedItems.Count <= 0) {
					return;
				}
				if (lstFiles.SelectedItems != null && lstFiles.SelectedItems.Count > 1) {
					// only one
					return;
				}
				ListViewItem file = lstFiles.SelectedItems[0];
				Bitmap b = GetFileZipBmp(file.Text);
				if(b != null) {
					txtImgSize.Text = b.Width.ToString() +"x"+ b.Height.ToString();
					pictureBox.Image = ResizeBMP.Fit(b, pictureBox.Width, pictureBox.Height);
					b.Dispose();
				}
			} catch {}
		}
		/// <summary>
		/// Loads disk files or zip entries of up to 5242880 bytes (5 MB) as bitmaps; anything
		/// larger, missing or unreadable as an image gives null. Zip entries are first copied into
		/// a MemoryStream, which is rewound before Bitmap reads it and then left open for it, as a
		/// bitmap reads its stream for as long as it lives.
		/// </summary>
		internal static Bitmap GetFileZipBmp(string file) {
			Bitmap b = null;
			try {
				if (!ZipOp.IsZipEntry(file) && File.Exists(file)) {
					FileInfo fi = new FileInfo(file);
					if(fi == null) {
						return null;
					}
					if(fi.Length > 5242880L) {
						return null;
					}
					fi = null;
					b = new Bitmap(file);
				} else {
					string[] s = ZipOp.DecodeEntryName(file);
					if(File.Exists(s[0])) {
						Stream stIn = null;
						MemoryStream stOut = null;
						try {
							stIn = ZipOp.GetEntryStream(s[0], s[1]);
							// Larger entries are not copied, so stOut stays null and b ends up
							// null.
							if (stIn.Length <= 5242880L) {
								stOut = new MemoryStream();
								belteren.BELTERENUtil.WriteStream(stIn, stOut);
								stOut.Seek(0, 0);
							}
							stIn.Close();
							stIn = null;
							b = new Bitmap(stOut);
							stOut = null;
						} catch {
						} finally {
							if (stIn != null) { try { stIn.Close(); } catch {} }
							if (stOut != null) { try { stOut.Close(); } catch {} }
						}
					}
				}
			} catch {
				b = null;
			}
			return b;
		}

		/// <summary>
		/// Leaves the file pane empty: no path text, no rows and no preview.
		/// </summary>
		private void CleanFileList() {
			txtDir.Clear();
			if (lstFiles.Items != null) {
				lstFiles.Items.Clear();
			}
			CleanPBox();
		}
		/// <summary>
		/// Disposes the shown image before dropping it, so its memory is released at once rather
		/// than later.
		/// </summary>
		private void CleanPBox() {
			if (pictureBox.Image != null) {
				try {
					pictureBox.Image.Dispose();
				} catch {}
			}
			txtImgSize.Clear();
			pictureBox.Image = null;				
		}

		private void chkPreview_CheckedChanged(object sender, System.EventArgs e) {
			PreviewCurrentFile();
		}

		private void btnCancel_Click(object sender, System.EventArgs e) {
			this.Close();
		}

		/// <summary>
		/// While the window is not minimized, this resets the lower panel to 180 px whenever the
		/// splitter sits more than 50 px above the bottom, and the image panel to 150 px whenever
		/// its splitter sits more than 150 px from the right edge.
		/// </summary>
		private void CompareGroups_Resize(object sender, System.EventArgs e) {
			if(splitter.Location.Y < this.ClientRectangle.Height - 50 && this.WindowState != FormWindowState.Minimized) {
				splitter.SplitPosition = 180;
			}
			if(splitterImg.Location.X < this.ClientRectangle.Width - 150 && this.WindowState != FormWindowState.Minimized) {
				splitterImg.SplitPosition = 150;
			}
		}

		private void mnuExit_Click(object sender, System.EventArgs e) {
			Utils.mainForm.ExitApp();
		}

		private void splitterImg_SplitterMoved(object sender, System.Windows.Forms.SplitterEventArgs e) {
			PreviewCurrentFile();
		}

		private void splitter_SplitterMoved(object sender, System.Windows.Forms.SplitterEventArgs e) {
			PreviewCurrentFile();
		}

		private void mnuDSelAll_Click(object sender, System.EventArgs e) {
			if (lstDirs.Items == null) {
				return;
			}
			for (int i=0; i < lstDirs.Items.Count; i++) {
				lstDirs.Items[i].Selected = true;
			}
		}
		private void mnuFSelAll_Click(object sender, System.EventArgs e) {
			if (lstFiles.Items == null) {
				return;
			}
			for (int i=0; i < lstFiles.Items.Count; i++) {
				lstFiles.Items[i].Selected = true;
			}
		}

		private void btnExit_Click(object sender, System.EventArgs e) {
			Utils.mainForm.ExitApp();
		}

		/// <summary>
		/// Same action as the Delete Checked Files menu command.
		/// </summary>
		private void btnCA2_Click(object sender, System.EventArgs e) {
			DeleteCheckedFolderFiles();
		}

		private void mnuUncheckRepFiles_Click(object sender, System.EventArgs e) {
			CheckRepEqFiles(false);
		}

		private void mnuCheckRepFiles_Click(object sender, System.EventArgs e) {
			CheckRepEqFiles(true);
		}
		/// <summary>
		/// Compares column texts: the repeated count with the files-in-folder count. With
		/// checkEqual, rows where they match, e.g. "3" and "3", get checked; otherwise rows where
		/// they differ get unchecked. All other rows are left as they are, and "?" never equals a
		/// number.
		/// </summary>
		private void CheckRepEqFiles(bool checkEqual) {
			try {
				if (lstDirs.Items == null || lstDirs.Items.Count <= 0) {
					return;
				}
				for (int i=0; i < lstDirs.Items.Count; i++) {
					string total = lstDirs.Items[i].SubItems[1].Text;
					string cnt = lstDirs.Items[i].SubItems[2].Text;
					if(checkEqual) {
						if(total.Equals(cnt)) {
							lstDirs.Items[i].Checked = true;
						}
					} else {
						if(!total.Equals(cnt)) {
							lstDirs.Items[i].Checked = false;
						}
					}
				}
			} catch (Exception ex) {
				Utils.ShowError(this, ex.Message);
			}
		}

		/// <summary>
		/// One path in a group plus its check state. It starts selected, so every file counts as
		/// checked until unchecked in lstFiles; the same instance is held by the group list and by
		/// the file row's Tag.
		/// </summary>
		internal class FileEntry {
			internal string file = null;
			internal bool selected = true;
			internal FileEntry() {
			}
		}
	}
}
