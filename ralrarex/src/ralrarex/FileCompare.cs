/*
 * Finds files with identical content by hashing every chosen file or zip entry and grouping paths
 * that share a fingerprint. The user fills listFiles with folders, files and archives.
 * btnStart_Click then runs DoWork on a background thread, which scans the sources, fingerprints
 * each item through ProcessFile or ProcessZipEntry and records it in h. h is a Hashtable from
 * fingerprint string to the ArrayList of paths that produced it, and any key with two or more
 * paths is a duplicate group. Reports, selection, trimming, clipboard copy and export all read h,
 * and import rebuilds it from the text format MakeHead and MakeEntry write. Export, import and
 * copy also run on background threads; their arguments go through fields set just before the
 * thread starts, and controls stay disabled until the thread re-enables them.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using belteren;
using a2;

namespace ralrarex
{
	/// <summary>
	/// Tool window for finding equal files. All index state lives in instance fields, so every
	/// background thread started here shares h, the counters and errors with the UI thread.
	/// </summary>
	public sealed class FileCompare : System.Windows.Forms.Form
	{
		private ralrarex.vbmenu.IconMainMenu mainMenu1;
		private ralrarex.vbmenu.IconMenuItem mnuIdxView;
		private ralrarex.vbmenu.IconMenuItem mnuIdxExport;
		private ralrarex.vbmenu.IconMenuItem mnuIdxImport;
		private ralrarex.vbmenu.IconMenuItem mnuIdxRemoveRep;
		private ralrarex.vbmenu.IconMenuItem menuItem6;
		private ralrarex.vbmenu.IconMenuItem mnuIdx;
		private ralrarex.vbmenu.IconMenuItem menuItem1;
		private ralrarex.vbmenu.IconMenuItem mnuIdxReport;
		private ralrarex.vbmenu.IconMenuItem mnuIdxClear;
		private ralrarex.vbmenu.IconMenuItem mnuClose;
		private ralrarex.vbmenu.IconMenuItem menuItem2;
		private ralrarex.vbmenu.IconMenuItem mnuFileView;
		private ralrarex.vbmenu.IconMenuItem menuItem4;
		private ralrarex.vbmenu.IconMenuItem mnuIdxImpNoFile;
		private ralrarex.vbmenu.IconMenuItem mnuIdxExpNoFile;
		private ralrarex.vbmenu.IconMenuItem mnuIdxCopyRepPaths;
		private System.Windows.Forms.Panel panel1;
		private ralrarex.vbmenu.IconMenuItem mnuSelect;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Button btnAddFile;
		private ralrarex.vbmenu.IconContextMenu contextMenuList;
		private ralrarex.vbmenu.IconMenuItem mnuRemove;
		private ralrarex.vbmenu.IconMenuItem mnuLRAll;
		private ralrarex.vbmenu.IconMenuItem mnuLRSel;
		private ralrarex.vbmenu.IconMenuItem mnuLInvertSel;
		private System.Windows.Forms.Button btnExit;
		private System.Windows.Forms.CheckBox chkExpandZip;
		private System.Windows.Forms.Label lblMethod;
		private System.Windows.Forms.ComboBox cmbFingerPrint;
		private System.Windows.Forms.Button btnPattAll;
		private System.Windows.Forms.TextBox txtPattern;
		private System.Windows.Forms.Button btnDir;
		private System.Windows.Forms.CheckBox chkSkipIndexFiles;
		private System.Windows.Forms.Button btnStart;
		private System.Windows.Forms.Label lblProcess;
		private System.Windows.Forms.CheckBox chkRec;
		private System.Windows.Forms.Button btnCA3;
		private System.Windows.Forms.Button btnCA2;
		private System.Windows.Forms.Button btnCA1;
		private System.Windows.Forms.Button btnClose;
		private MListView lstLog;
		private System.Windows.Forms.ColumnHeader Data;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.Panel panelMargin;
		private ralrarex.vbmenu.IconMenuItem mnuCopySel;
		private ralrarex.vbmenu.IconMenuItem mnuPaste;
		private ralrarex.vbmenu.IconMenuItem menuItem9;
		private ralrarex.vbmenu.IconContextMenu contextMenu2;
		private ralrarex.vbmenu.IconMenuItem mnuClearLog;
		private ralrarex.vbmenu.IconMenuItem mnuSelectAll;
		private ralrarex.vbmenu.IconMenuItem mnuSelectGroups;
		private ralrarex.vbmenu.IconMenuItem menuItem7;
		private ralrarex.vbmenu.IconMenuItem mnuExit;
		private ralrarex.vbmenu.IconMenuItem menuItem5;
		private ralrarex.vbmenu.IconMenuItem mnuRawPreview;
		private ralrarex.vbmenu.IconMenuItem mnuView;
		private ralrarex.vbmenu.IconMenuItem menuItem8;
		private ralrarex.vbmenu.IconMenuItem mnuMaster;
		private System.Windows.Forms.Label txtPView;
		private ralrarex.vbmenu.IconMenuItem mnuFile;
		private ralrarex.vbmenu.IconMenuItem mnuEnableEnc;
		private ralrarex.vbmenu.IconMenuItem menuItem3;
		private System.Windows.Forms.PictureBox pictureBoxCA;
		private System.Windows.Forms.ColumnHeader columnPath;
		private MListView listFiles;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.Panel panelStatus;
		private System.Windows.Forms.TextBox txtStatus;
		private System.Windows.Forms.ProgressBar progressBar;
		private System.Windows.Forms.ColumnHeader columnSize;
		private System.Windows.Forms.ColumnHeader columnCreated;
		private System.Windows.Forms.ColumnHeader columnModified;
		private ralrarex.vbmenu.IconContextMenu iconContextMenuDir;
		private ralrarex.vbmenu.IconMenuItem mnuOpenDirHistory;
		private ralrarex.vbmenu.IconMenuItem menuItem10;
		private ralrarex.vbmenu.IconMenuItem mnuCount;
		private ralrarex.vbmenu.IconMenuItem mnuMinLog;
		//=== generated designer code ===
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Index of fingerprint to ArrayList of paths. Null until a comparison or import creates
		/// it, and ClearIndex sets it back to null. RemoveSelected can leave a key whose value is
		/// null, which MakeEntry and GetSkipFiles skip.
		/// </summary>
		Hashtable h = null;
		/// <summary>
		/// Path of the last entry added by ProcessId.
		/// </summary>
		string lastFile = null;
		/// <summary>
		/// Files and zip entries handed to hashing so far; together with skippedCount it drives the
		/// progress percentage in UpdateCounts.
		/// </summary>
		int fileCount = 0;
		int dirCount = 0;
		int skippedCount = 0;

		int zipCount = 0;
		/// <summary>
		/// Expected number of items for the run, taken from the Scanner pre-pass as files plus zip
		/// entries; it is the divisor of the progress percentage.
		/// </summary>
		int totalFiles = 0;
		/// <summary>
		/// List of object[] records, either {path, message} or {folder, empty string, message};
		/// Report prints both shapes. ResetCounts sets it to null, so btnStart_Click must recreate
		/// it before the worker locks its SyncRoot.
		/// </summary>
		ArrayList errors = null;
		/// <summary>
		/// Non-null only while a comparison runs; EndWork tests it to act just once per run, and
		/// popups test it to decide what to enable.
		/// </summary>
		Thread workThread = null;

		//=== user options ===
		HashAlgo hashType = HashAlgo.SHA1;
		/// <summary>
		/// Hash algorithm instance for the current run, created in btnStart_Click from hashType and
		/// released by ClearHA when controls are re-enabled.
		/// </summary>
		private System.Security.Cryptography.HashAlgorithm ha = null;
		/// <summary>
		/// Tick count at start; EndWork logs the elapsed time only while it is positive and then
		/// sets it to -1 so the summary is written once.
		/// </summary>
		long startTime = 0;
		long endTime = 0;
		/// <summary>
		/// Item limit compared against fileCount and skippedCount when Create.listWidth is below
		/// 200. UserData replaces the initial 3 with a random value from 9 to 11.
		/// </summary>
		int fc = 3;
		/// <summary>
		/// Set when an import stops at the 100-entry limit; mnuIdx_Popup then disables both import
		/// items until ClearIndex resets it.
		/// </summary>
		bool setUser = false;

		/// <summary>
		/// Text encoding for writing and reading index files, so an exported index imports with the
		/// same encoding.
		/// </summary>
		private Encoding tEncoding = Encoding.UTF8;
		/// <summary>
		/// Holds the key asked for by AskKey; its pass, dtype, icount and useZip settings feed
		/// FDE.EnCode on both export and import.
		/// </summary>
		KeyMan keyMan = new KeyMan();
		ImageListMan imgMan = null;
		ProcessorView pView = null;

		/// <summary>
		/// Builds the controls, then shares the main form's icon and menu image list so owner-drawn
		/// menus find their icons by index. It ends by setting fc through UserData.
		/// </summary>
		public FileCompare()
		{
			this.InitializeComponent();
			this.Icon								= Utils.mainForm.Icon;
			mainMenu1.IconImageList					= Utils.mainForm.imageListMenu;
			contextMenuList.IconImageList			= Utils.mainForm.imageListMenu;
			contextMenu2.IconImageList				= Utils.mainForm.imageListMenu;
			iconContextMenuDir.IconImageList		= Utils.mainForm.imageListMenu;
			
			this.pictureBoxCA.Image					= Utils.GetMenuImage(50);
			this.btnCA1.Image						= Utils.GetMenuImage((int)Utils.MenuItems.add);
			this.btnCA2.Image						= Utils.GetMenuImage((int)Utils.MenuItems.delete);
			this.btnCA3.Image						= Utils.GetMenuImage((int)Utils.MenuItems.encrypt);
			this.btnExit.Image						= Utils.GetMenuImage((int)Utils.MenuItems.exit_);
			
			// The image manager supplies the file and folder icons that Add assigns to list rows,
			// so it must exist before any item is added.
			imgMan									= new ImageListMan();
			listFiles.SmallImageList				= imgMan.images;
			this.UserData();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Designer-built layout. Menu Click, Popup, drag and resize events are wired here to the
		/// handlers below, and the fingerprint combo lists SHA1, MD5, SHA256 and SHA512 in the
		/// index order that COMP_METHOD stores.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FileCompare));
			this.mainMenu1 = new ralrarex.vbmenu.IconMainMenu();
			this.mnuFile = new ralrarex.vbmenu.IconMenuItem();
			this.mnuEnableEnc = new ralrarex.vbmenu.IconMenuItem();
			this.menuItem3 = new ralrarex.vbmenu.IconMenuItem();
			this.mnuClose = new ralrarex.vbmenu.IconMenuItem();
			this.menuItem5 = new ralrarex.vbmenu.IconMenuItem();
			this.mnuExit = new ralrarex.vbmenu.IconMenuItem();
			this.mnuIdx = new ralrarex.vbmenu.IconMenuItem();
			this.mnuSelect = new ralrarex.vbmenu.IconMenuItem();
			this.menuItem7 = new ralrarex.vbmenu.IconMenuItem();
			this.mnuMaster = new ralrarex.vbmenu.IconMenuItem();
			this.mnuSelectGroups = new ralrarex.vbmenu.IconMenuItem();
			this.mnuIdxCopyRepPaths = new ralrarex.vbmenu.IconMenuItem();
			this.mnuIdxRemoveRep = new ralrarex.vbmenu.IconMenuItem();
			this.menuItem1 = new ralrarex.vbmenu.IconMenuItem();
			this.mnuIdxExport = new ralrarex.vbmenu.IconMenuItem();
			this.mnuIdxImport = new ralrarex.vbmenu.IconMenuItem();
			this.menuItem6 = new ralrarex.vbmenu.IconMenuItem();
			this.mnuIdxExpNoFile = new ralrarex.vbmenu.IconMenuItem();
			this.mnuIdxImpNoFile = new ralrarex.vbmenu.IconMenuItem();
			this.menuItem4 = new ralrarex.vbmenu.IconMenuItem();
			this.mnuView = new ralrarex.vbmenu.IconMenuItem();
			this.mnuIdxReport = new ralrarex.vbmenu.IconMenuItem();
			this.menuItem8 = new ralrarex.vbmenu.IconMenuItem();
			this.mnuIdxView = new ralrarex.vbmenu.IconMenuItem();
			this.mnuFileView = new ralrarex.vbmenu.IconMenuItem();
			this.mnuRawPreview = new ralrarex.vbmenu.IconMenuItem();
			this.menuItem2 = new ralrarex.vbmenu.IconMenuItem();
			this.mnuIdxClear = new ralrarex.vbmenu.IconMenuItem();
			this.contextMenuList = new ralrarex.vbmenu.IconContextMenu();
			this.mnuSelectAll = new ralrarex.vbmenu.IconMenuItem();
			this.mnuLInvertSel = new ralrarex.vbmenu.IconMenuItem();
			this.mnuRemove = new ralrarex.vbmenu.IconMenuItem();
			this.mnuLRAll = new ralrarex.vbmenu.IconMenuItem();
			this.mnuLRSel = new ralrarex.vbmenu.IconMenuItem();
			this.menuItem9 = new ralrarex.vbmenu.IconMenuItem();
			this.mnuCopySel = new ralrarex.vbmenu.IconMenuItem();
			this.mnuPaste = new ralrarex.vbmenu.IconMenuItem();
			this.menuItem10 = new ralrarex.vbmenu.IconMenuItem();
			this.mnuCount = new ralrarex.vbmenu.IconMenuItem();
			this.panel1 = new System.Windows.Forms.Panel();
			this.btnClose = new System.Windows.Forms.Button();
			this.listFiles = new ralrarex.MListView();
			this.columnPath = new System.Windows.Forms.ColumnHeader();
			this.columnSize = new System.Windows.Forms.ColumnHeader();
			this.columnCreated = new System.Windows.Forms.ColumnHeader();
			this.columnModified = new System.Windows.Forms.ColumnHeader();
			this.btnAddFile = new System.Windows.Forms.Button();
			this.chkExpandZip = new System.Windows.Forms.CheckBox();
			this.lblMethod = new System.Windows.Forms.Label();
			this.cmbFingerPrint = new System.Windows.Forms.ComboBox();
			this.btnPattAll = new System.Windows.Forms.Button();
			this.txtPattern = new System.Windows.Forms.TextBox();
			this.btnDir = new System.Windows.Forms.Button();
			this.iconContextMenuDir = new ralrarex.vbmenu.IconContextMenu();
			this.mnuOpenDirHistory = new ralrarex.vbmenu.IconMenuItem();
			this.chkSkipIndexFiles = new System.Windows.Forms.CheckBox();
			this.btnStart = new System.Windows.Forms.Button();
			this.lblProcess = new System.Windows.Forms.Label();
			this.chkRec = new System.Windows.Forms.CheckBox();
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
			this.panelMargin = new System.Windows.Forms.Panel();
			this.txtPView = new System.Windows.Forms.Label();
			this.btnCA3 = new System.Windows.Forms.Button();
			this.pictureBoxCA = new System.Windows.Forms.PictureBox();
			this.btnExit = new System.Windows.Forms.Button();
			this.btnCA2 = new System.Windows.Forms.Button();
			this.btnCA1 = new System.Windows.Forms.Button();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.panelStatus.SuspendLayout();
			this.panelMargin.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.IconImageList = null;
			this.mainMenu1.MenuItems.AddRange(new ralrarex.vbmenu.IconMenuItem[] {
																					   this.mnuFile,
																					   this.mnuIdx});
			// 
			// mnuFile
			// 
			this.mnuFile.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuFile.IconIndex = -1;
			this.mnuFile.Index = 0;
			this.mnuFile.MenuItems.AddRange(new ralrarex.vbmenu.IconMenuItem[] {
																					 this.mnuEnableEnc,
																					 this.menuItem3,
																					 this.mnuClose,
																					 this.menuItem5,
																					 this.mnuExit});
			this.mnuFile.OwnerDraw = true;
			this.mnuFile.Tag = "";
			this.mnuFile.Text = "File";
			this.mnuFile.Popup += new System.EventHandler(this.mnuFile_Popup);
			// 
			// mnuEnableEnc
			// 
			this.mnuEnableEnc.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuEnableEnc.IconIndex = -1;
			this.mnuEnableEnc.Index = 0;
			this.mnuEnableEnc.OwnerDraw = true;
			this.mnuEnableEnc.Tag = "";
			this.mnuEnableEnc.Text = "Enable Index Encryption";
			this.mnuEnableEnc.Click += new System.EventHandler(this.mnuEnableEnc_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.menuItem3.IconIndex = -1;
			this.menuItem3.Index = 1;
			this.menuItem3.OwnerDraw = true;
			this.menuItem3.Tag = "";
			this.menuItem3.Text = "-";
			// 
			// mnuClose
			// 
			this.mnuClose.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuClose.IconIndex = -1;
			this.mnuClose.Index = 2;
			this.mnuClose.OwnerDraw = true;
			this.mnuClose.Tag = "";
			this.mnuClose.Text = "Close";
			this.mnuClose.Click += new System.EventHandler(this.mnuClose_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.menuItem5.IconIndex = -1;
			this.menuItem5.Index = 3;
			this.menuItem5.OwnerDraw = true;
			this.menuItem5.Tag = "";
			this.menuItem5.Text = "-";
			// 
			// mnuExit
			// 
			this.mnuExit.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuExit.IconIndex = 31;
			this.mnuExit.Index = 4;
			this.mnuExit.OwnerDraw = true;
			this.mnuExit.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftE;
			this.mnuExit.Tag = "";
			this.mnuExit.Text = "Exit Ana\'s Archiver";
			this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
			// 
			// mnuIdx
			// 
			this.mnuIdx.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuIdx.IconIndex = -1;
			this.mnuIdx.Index = 1;
			this.mnuIdx.MenuItems.AddRange(new ralrarex.vbmenu.IconMenuItem[] {
																					this.mnuSelect,
																					this.menuItem7,
																					this.mnuMaster,
																					this.menuItem1,
																					this.mnuIdxExport,
																					this.mnuIdxImport,
																					this.menuItem6,
																					this.mnuIdxExpNoFile,
																					this.mnuIdxImpNoFile,
																					this.menuItem4,
																					this.mnuView,
																					this.mnuRawPreview,
																					this.menuItem2,
																					this.mnuIdxClear});
			this.mnuIdx.OwnerDraw = true;
			this.mnuIdx.Tag = "";
			this.mnuIdx.Text = "Index";
			this.mnuIdx.Popup += new System.EventHandler(this.mnuIdx_Popup);
			// 
			// mnuSelect
			// 
			this.mnuSelect.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuSelect.IconIndex = 50;
			this.mnuSelect.Index = 0;
			this.mnuSelect.OwnerDraw = true;
			this.mnuSelect.Shortcut = System.Windows.Forms.Shortcut.CtrlL;
			this.mnuSelect.Tag = "";
			this.mnuSelect.Text = "Select Repeated Files";
			this.mnuSelect.Click += new System.EventHandler(this.mnuSelect_Click);
			// 
			// menuItem7
			// 
			this.menuItem7.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.menuItem7.IconIndex = -1;
			this.menuItem7.Index = 1;
			this.menuItem7.OwnerDraw = true;
			this.menuItem7.Tag = "";
			this.menuItem7.Text = "-";
			// 
			// mnuMaster
			// 
			this.mnuMaster.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuMaster.IconIndex = -1;
			this.mnuMaster.Index = 2;
			this.mnuMaster.MenuItems.AddRange(new ralrarex.vbmenu.IconMenuItem[] {
																					   this.mnuSelectGroups,
																					   this.mnuIdxCopyRepPaths,
																					   this.mnuIdxRemoveRep});
			this.mnuMaster.OwnerDraw = true;
			this.mnuMaster.Tag = "";
			this.mnuMaster.Text = "Master Index";
			// 
			// mnuSelectGroups
			// 
			this.mnuSelectGroups.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuSelectGroups.IconIndex = 52;
			this.mnuSelectGroups.Index = 0;
			this.mnuSelectGroups.OwnerDraw = true;
			this.mnuSelectGroups.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftS;
			this.mnuSelectGroups.Tag = "";
			this.mnuSelectGroups.Text = "Repeated File Name Groups";
			this.mnuSelectGroups.Click += new System.EventHandler(this.mnuSelectGroups_Click);
			// 
			// mnuIdxCopyRepPaths
			// 
			this.mnuIdxCopyRepPaths.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuIdxCopyRepPaths.IconIndex = 9;
			this.mnuIdxCopyRepPaths.Index = 1;
			this.mnuIdxCopyRepPaths.OwnerDraw = true;
			this.mnuIdxCopyRepPaths.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftP;
			this.mnuIdxCopyRepPaths.Tag = "";
			this.mnuIdxCopyRepPaths.Text = "Copy Repeated Entries Paths";
			this.mnuIdxCopyRepPaths.Click += new System.EventHandler(this.mnuIdxCopyRepPaths_Click);
			// 
			// mnuIdxRemoveRep
			// 
			this.mnuIdxRemoveRep.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuIdxRemoveRep.IconIndex = 32;
			this.mnuIdxRemoveRep.Index = 2;
			this.mnuIdxRemoveRep.OwnerDraw = true;
			this.mnuIdxRemoveRep.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftR;
			this.mnuIdxRemoveRep.Tag = "";
			this.mnuIdxRemoveRep.Text = "Remove Repeated Entries From Index";
			this.mnuIdxRemoveRep.Click += new System.EventHandler(this.mnuIdxRemoveRep_Click);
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
			// mnuIdxExport
			// 
			this.mnuIdxExport.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuIdxExport.IconIndex = 36;
			this.mnuIdxExport.Index = 4;
			this.mnuIdxExport.OwnerDraw = true;
			this.mnuIdxExport.Shortcut = System.Windows.Forms.Shortcut.CtrlE;
			this.mnuIdxExport.Tag = "";
			this.mnuIdxExport.Text = "Export Index";
			this.mnuIdxExport.Click += new System.EventHandler(this.mnuIdxExport_Click);
			// 
			// mnuIdxImport
			// 
			this.mnuIdxImport.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuIdxImport.IconIndex = 37;
			this.mnuIdxImport.Index = 5;
			this.mnuIdxImport.OwnerDraw = true;
			this.mnuIdxImport.Shortcut = System.Windows.Forms.Shortcut.CtrlM;
			this.mnuIdxImport.Tag = "";
			this.mnuIdxImport.Text = "Import Index";
			this.mnuIdxImport.Click += new System.EventHandler(this.mnuIdxImport_Click);
			// 
			// menuItem6
			// 
			this.menuItem6.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.menuItem6.IconIndex = -1;
			this.menuItem6.Index = 6;
			this.menuItem6.OwnerDraw = true;
			this.menuItem6.Tag = "";
			this.menuItem6.Text = "-";
			// 
			// mnuIdxExpNoFile
			// 
			this.mnuIdxExpNoFile.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuIdxExpNoFile.IconIndex = -1;
			this.mnuIdxExpNoFile.Index = 7;
			this.mnuIdxExpNoFile.OwnerDraw = true;
			this.mnuIdxExpNoFile.Tag = "";
			this.mnuIdxExpNoFile.Text = "Export Index without File Names";
			this.mnuIdxExpNoFile.Click += new System.EventHandler(this.mnuIdxExpNoFile_Click);
			// 
			// mnuIdxImpNoFile
			// 
			this.mnuIdxImpNoFile.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuIdxImpNoFile.IconIndex = -1;
			this.mnuIdxImpNoFile.Index = 8;
			this.mnuIdxImpNoFile.OwnerDraw = true;
			this.mnuIdxImpNoFile.Tag = "";
			this.mnuIdxImpNoFile.Text = "Import Index without File Names";
			this.mnuIdxImpNoFile.Click += new System.EventHandler(this.mnuIdxImpNoFile_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.menuItem4.IconIndex = -1;
			this.menuItem4.Index = 9;
			this.menuItem4.OwnerDraw = true;
			this.menuItem4.Tag = "";
			this.menuItem4.Text = "-";
			// 
			// mnuView
			// 
			this.mnuView.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuView.IconIndex = -1;
			this.mnuView.Index = 10;
			this.mnuView.MenuItems.AddRange(new ralrarex.vbmenu.IconMenuItem[] {
																					 this.mnuIdxReport,
																					 this.menuItem8,
																					 this.mnuIdxView,
																					 this.mnuFileView});
			this.mnuView.OwnerDraw = true;
			this.mnuView.Tag = "";
			this.mnuView.Text = "Raw Reports";
			// 
			// mnuIdxReport
			// 
			this.mnuIdxReport.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuIdxReport.IconIndex = 50;
			this.mnuIdxReport.Index = 0;
			this.mnuIdxReport.OwnerDraw = true;
			this.mnuIdxReport.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
			this.mnuIdxReport.Tag = "";
			this.mnuIdxReport.Text = "Compare Report";
			this.mnuIdxReport.Click += new System.EventHandler(this.mnuIdxReport_Click);
			// 
			// menuItem8
			// 
			this.menuItem8.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.menuItem8.IconIndex = -1;
			this.menuItem8.Index = 1;
			this.menuItem8.OwnerDraw = true;
			this.menuItem8.Tag = "";
			this.menuItem8.Text = "-";
			// 
			// mnuIdxView
			// 
			this.mnuIdxView.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuIdxView.IconIndex = -1;
			this.mnuIdxView.Index = 2;
			this.mnuIdxView.OwnerDraw = true;
			this.mnuIdxView.Tag = "";
			this.mnuIdxView.Text = "Index";
			this.mnuIdxView.Click += new System.EventHandler(this.mnuIdxView_Click);
			// 
			// mnuFileView
			// 
			this.mnuFileView.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuFileView.IconIndex = -1;
			this.mnuFileView.Index = 3;
			this.mnuFileView.OwnerDraw = true;
			this.mnuFileView.Tag = "";
			this.mnuFileView.Text = "Indexed Files";
			this.mnuFileView.Click += new System.EventHandler(this.mnuFileView_Click);
			// 
			// mnuRawPreview
			// 
			this.mnuRawPreview.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuRawPreview.IconIndex = 56;
			this.mnuRawPreview.Index = 11;
			this.mnuRawPreview.OwnerDraw = true;
			this.mnuRawPreview.Tag = "";
			this.mnuRawPreview.Text = "Raw File Preview";
			this.mnuRawPreview.Click += new System.EventHandler(this.mnuRawPreview_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.menuItem2.IconIndex = -1;
			this.menuItem2.Index = 12;
			this.menuItem2.OwnerDraw = true;
			this.menuItem2.Tag = "";
			this.menuItem2.Text = "-";
			// 
			// mnuIdxClear
			// 
			this.mnuIdxClear.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuIdxClear.IconIndex = 32;
			this.mnuIdxClear.Index = 13;
			this.mnuIdxClear.OwnerDraw = true;
			this.mnuIdxClear.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftD;
			this.mnuIdxClear.Tag = "";
			this.mnuIdxClear.Text = "Clear Index";
			this.mnuIdxClear.Click += new System.EventHandler(this.mnuIdxClear_Click);
			// 
			// contextMenuList
			// 
			this.contextMenuList.IconImageList = null;
			this.contextMenuList.MenuItems.AddRange(new ralrarex.vbmenu.IconMenuItem[] {
																							 this.mnuSelectAll,
																							 this.mnuLInvertSel,
																							 this.mnuRemove,
																							 this.menuItem9,
																							 this.mnuCopySel,
																							 this.mnuPaste,
																							 this.menuItem10,
																							 this.mnuCount});
			this.contextMenuList.Popup += new System.EventHandler(this.contextMenuList_Popup);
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
			// mnuLInvertSel
			// 
			this.mnuLInvertSel.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuLInvertSel.IconIndex = -1;
			this.mnuLInvertSel.Index = 1;
			this.mnuLInvertSel.OwnerDraw = true;
			this.mnuLInvertSel.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftI;
			this.mnuLInvertSel.Tag = "";
			this.mnuLInvertSel.Text = "Invert Selection";
			this.mnuLInvertSel.Click += new System.EventHandler(this.mnuLInvertSel_Click);
			// 
			// mnuRemove
			// 
			this.mnuRemove.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuRemove.IconIndex = 32;
			this.mnuRemove.Index = 2;
			this.mnuRemove.MenuItems.AddRange(new ralrarex.vbmenu.IconMenuItem[] {
																					   this.mnuLRAll,
																					   this.mnuLRSel});
			this.mnuRemove.OwnerDraw = true;
			this.mnuRemove.Tag = "";
			this.mnuRemove.Text = "Remove";
			// 
			// mnuLRAll
			// 
			this.mnuLRAll.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuLRAll.IconIndex = 35;
			this.mnuLRAll.Index = 0;
			this.mnuLRAll.OwnerDraw = true;
			this.mnuLRAll.Tag = "";
			this.mnuLRAll.Text = "All";
			this.mnuLRAll.Click += new System.EventHandler(this.mnuLRAll_Click);
			// 
			// mnuLRSel
			// 
			this.mnuLRSel.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuLRSel.IconIndex = 34;
			this.mnuLRSel.Index = 1;
			this.mnuLRSel.OwnerDraw = true;
			this.mnuLRSel.Tag = "";
			this.mnuLRSel.Text = "Selected";
			this.mnuLRSel.Click += new System.EventHandler(this.mnuLRSel_Click);
			// 
			// menuItem9
			// 
			this.menuItem9.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.menuItem9.IconIndex = -1;
			this.menuItem9.Index = 3;
			this.menuItem9.OwnerDraw = true;
			this.menuItem9.Tag = "";
			this.menuItem9.Text = "-";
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
			// menuItem10
			// 
			this.menuItem10.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.menuItem10.IconIndex = -1;
			this.menuItem10.Index = 6;
			this.menuItem10.OwnerDraw = true;
			this.menuItem10.Tag = "";
			this.menuItem10.Text = "-";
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
			// panel1
			// 
			this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.btnClose,
																				 this.listFiles,
																				 this.btnAddFile,
																				 this.chkExpandZip,
																				 this.lblMethod,
																				 this.cmbFingerPrint,
																				 this.btnPattAll,
																				 this.txtPattern,
																				 this.btnDir,
																				 this.chkSkipIndexFiles,
																				 this.btnStart,
																				 this.lblProcess,
																				 this.chkRec});
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(50, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(467, 160);
			this.panel1.TabIndex = 0;
			// 
			// btnClose
			// 
			this.btnClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnClose.ForeColor = System.Drawing.Color.Black;
			this.btnClose.Location = new System.Drawing.Point(376, 80);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(80, 20);
			this.btnClose.TabIndex = 12;
			this.btnClose.Text = "Close";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// listFiles
			// 
			this.listFiles.AllowDrop = true;
			this.listFiles.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.listFiles.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						this.columnPath,
																						this.columnSize,
																						this.columnCreated,
																						this.columnModified});
			this.listFiles.ContextMenu = this.contextMenuList;
			this.listFiles.FullRowSelect = true;
			this.listFiles.Name = "listFiles";
			this.listFiles.Size = new System.Drawing.Size(368, 108);
			this.listFiles.TabIndex = 0;
			this.listFiles.View = System.Windows.Forms.View.Details;
			this.listFiles.DragDrop += new System.Windows.Forms.DragEventHandler(this.listFiles_DragDrop);
			this.listFiles.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listFiles_ColumnClick);
			this.listFiles.DragEnter += new System.Windows.Forms.DragEventHandler(this.listFiles_DragEnter);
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
			// btnAddFile
			// 
			this.btnAddFile.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.btnAddFile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnAddFile.ForeColor = System.Drawing.Color.Black;
			this.btnAddFile.Image = ((System.Drawing.Bitmap)(resources.GetObject("btnAddFile.Image")));
			this.btnAddFile.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnAddFile.Location = new System.Drawing.Point(376, 8);
			this.btnAddFile.Name = "btnAddFile";
			this.btnAddFile.Size = new System.Drawing.Size(80, 20);
			this.btnAddFile.TabIndex = 9;
			this.btnAddFile.Text = "Add Files";
			this.btnAddFile.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.btnAddFile.Click += new System.EventHandler(this.btnAddFile_Click);
			// 
			// chkExpandZip
			// 
			this.chkExpandZip.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.chkExpandZip.ForeColor = System.Drawing.Color.Black;
			this.chkExpandZip.Location = new System.Drawing.Point(112, 112);
			this.chkExpandZip.Name = "chkExpandZip";
			this.chkExpandZip.Size = new System.Drawing.Size(136, 16);
			this.chkExpandZip.TabIndex = 2;
			this.chkExpandZip.Text = "Expand zip files (*.zip)";
			this.chkExpandZip.CheckedChanged += new System.EventHandler(this.chkExpandZip_CheckedChanged);
			// 
			// lblMethod
			// 
			this.lblMethod.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.lblMethod.ForeColor = System.Drawing.Color.Black;
			this.lblMethod.Location = new System.Drawing.Point(128, 144);
			this.lblMethod.Name = "lblMethod";
			this.lblMethod.Size = new System.Drawing.Size(48, 16);
			this.lblMethod.TabIndex = 7;
			this.lblMethod.Text = "Method";
			// 
			// cmbFingerPrint
			// 
			this.cmbFingerPrint.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.cmbFingerPrint.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbFingerPrint.Items.AddRange(new object[] {
																"SHA1",
																"MD5",
																"SHA256",
																"SHA512"});
			this.cmbFingerPrint.Location = new System.Drawing.Point(176, 136);
			this.cmbFingerPrint.Name = "cmbFingerPrint";
			this.cmbFingerPrint.Size = new System.Drawing.Size(56, 21);
			this.cmbFingerPrint.TabIndex = 8;
			this.cmbFingerPrint.SelectedIndexChanged += new System.EventHandler(this.cmbFingerPrint_SelectedIndexChanged);
			// 
			// btnPattAll
			// 
			this.btnPattAll.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.btnPattAll.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnPattAll.ForeColor = System.Drawing.Color.Black;
			this.btnPattAll.Location = new System.Drawing.Point(96, 136);
			this.btnPattAll.Name = "btnPattAll";
			this.btnPattAll.Size = new System.Drawing.Size(26, 20);
			this.btnPattAll.TabIndex = 6;
			this.btnPattAll.Text = "All";
			this.btnPattAll.Click += new System.EventHandler(this.btnPattAll_Click);
			// 
			// txtPattern
			// 
			this.txtPattern.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.txtPattern.Location = new System.Drawing.Point(40, 136);
			this.txtPattern.Name = "txtPattern";
			this.txtPattern.Size = new System.Drawing.Size(56, 20);
			this.txtPattern.TabIndex = 5;
			this.txtPattern.Text = "*.*";
			// 
			// btnDir
			// 
			this.btnDir.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.btnDir.ContextMenu = this.iconContextMenuDir;
			this.btnDir.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnDir.ForeColor = System.Drawing.Color.Black;
			this.btnDir.Image = ((System.Drawing.Bitmap)(resources.GetObject("btnDir.Image")));
			this.btnDir.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnDir.Location = new System.Drawing.Point(376, 32);
			this.btnDir.Name = "btnDir";
			this.btnDir.Size = new System.Drawing.Size(80, 20);
			this.btnDir.TabIndex = 10;
			this.btnDir.Text = "Add Folder";
			this.btnDir.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.btnDir.Click += new System.EventHandler(this.btnDir_Click);
			// 
			// iconContextMenuDir
			// 
			this.iconContextMenuDir.IconImageList = null;
			this.iconContextMenuDir.MenuItems.AddRange(new ralrarex.vbmenu.IconMenuItem[] {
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
			// chkSkipIndexFiles
			// 
			this.chkSkipIndexFiles.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.chkSkipIndexFiles.Checked = true;
			this.chkSkipIndexFiles.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkSkipIndexFiles.ForeColor = System.Drawing.Color.Black;
			this.chkSkipIndexFiles.Location = new System.Drawing.Point(248, 112);
			this.chkSkipIndexFiles.Name = "chkSkipIndexFiles";
			this.chkSkipIndexFiles.Size = new System.Drawing.Size(112, 16);
			this.chkSkipIndexFiles.TabIndex = 3;
			this.chkSkipIndexFiles.Text = "Skip indexed files";
			// 
			// btnStart
			// 
			this.btnStart.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnStart.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnStart.ForeColor = System.Drawing.Color.Black;
			this.btnStart.Image = ((System.Drawing.Bitmap)(resources.GetObject("btnStart.Image")));
			this.btnStart.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnStart.Location = new System.Drawing.Point(376, 56);
			this.btnStart.Name = "btnStart";
			this.btnStart.Size = new System.Drawing.Size(80, 20);
			this.btnStart.TabIndex = 11;
			this.btnStart.Tag = "start";
			this.btnStart.Text = "Compare";
			this.btnStart.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
			// 
			// lblProcess
			// 
			this.lblProcess.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.lblProcess.ForeColor = System.Drawing.Color.Black;
			this.lblProcess.Location = new System.Drawing.Point(8, 144);
			this.lblProcess.Name = "lblProcess";
			this.lblProcess.Size = new System.Drawing.Size(48, 16);
			this.lblProcess.TabIndex = 4;
			this.lblProcess.Text = "Filter";
			// 
			// chkRec
			// 
			this.chkRec.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.chkRec.Checked = true;
			this.chkRec.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkRec.ForeColor = System.Drawing.Color.Black;
			this.chkRec.Location = new System.Drawing.Point(8, 112);
			this.chkRec.Name = "chkRec";
			this.chkRec.Size = new System.Drawing.Size(104, 16);
			this.chkRec.TabIndex = 1;
			this.chkRec.Text = "Process subdirs";
			// 
			// panel2
			// 
			this.panel2.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.lstLog,
																				 this.panelStatus});
			this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel2.Location = new System.Drawing.Point(50, 164);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(467, 84);
			this.panel2.TabIndex = 15;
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
			this.lstLog.Size = new System.Drawing.Size(467, 64);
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
			this.contextMenu2.MenuItems.AddRange(new ralrarex.vbmenu.IconMenuItem[] {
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
			this.panelStatus.BackColor = System.Drawing.SystemColors.Control;
			this.panelStatus.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.progressBar,
																					  this.txtStatus});
			this.panelStatus.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelStatus.Location = new System.Drawing.Point(0, 64);
			this.panelStatus.Name = "panelStatus";
			this.panelStatus.Size = new System.Drawing.Size(467, 20);
			this.panelStatus.TabIndex = 2;
			// 
			// progressBar
			// 
			this.progressBar.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.progressBar.Location = new System.Drawing.Point(304, 0);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(163, 20);
			this.progressBar.TabIndex = 3;
			// 
			// txtStatus
			// 
			this.txtStatus.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.txtStatus.BackColor = System.Drawing.SystemColors.Control;
			this.txtStatus.Name = "txtStatus";
			this.txtStatus.ReadOnly = true;
			this.txtStatus.Size = new System.Drawing.Size(304, 20);
			this.txtStatus.TabIndex = 2;
			this.txtStatus.TabStop = false;
			this.txtStatus.Text = "Select some directories and / or files to compare!";
			// 
			// splitter1
			// 
			this.splitter1.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Top;
			this.splitter1.Location = new System.Drawing.Point(50, 160);
			this.splitter1.MinSize = 160;
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(467, 4);
			this.splitter1.TabIndex = 24;
			this.splitter1.TabStop = false;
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
																					  this.btnCA1});
			this.panelMargin.Dock = System.Windows.Forms.DockStyle.Left;
			this.panelMargin.Name = "panelMargin";
			this.panelMargin.Size = new System.Drawing.Size(50, 248);
			this.panelMargin.TabIndex = 12;
			// 
			// txtPView
			// 
			this.txtPView.BackColor = System.Drawing.SystemColors.Control;
			this.txtPView.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.txtPView.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtPView.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
			this.txtPView.Location = new System.Drawing.Point(0, 230);
			this.txtPView.Name = "txtPView";
			this.txtPView.Size = new System.Drawing.Size(50, 18);
			this.txtPView.TabIndex = 11;
			this.txtPView.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.toolTip1.SetToolTip(this.txtPView, "Processor usage in %");
			// 
			// btnCA3
			// 
			this.btnCA3.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.btnCA3.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnCA3.Location = new System.Drawing.Point(8, 104);
			this.btnCA3.Name = "btnCA3";
			this.btnCA3.Size = new System.Drawing.Size(24, 24);
			this.btnCA3.TabIndex = 10;
			this.toolTip1.SetToolTip(this.btnCA3, "Change action to Encrypt Files");
			this.btnCA3.Click += new System.EventHandler(this.btnCA3_Click);
			// 
			// pictureBoxCA
			// 
			this.pictureBoxCA.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.pictureBoxCA.Location = new System.Drawing.Point(8, 8);
			this.pictureBoxCA.Name = "pictureBoxCA";
			this.pictureBoxCA.Size = new System.Drawing.Size(24, 24);
			this.pictureBoxCA.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.pictureBoxCA.TabIndex = 9;
			this.pictureBoxCA.TabStop = false;
			// 
			// btnExit
			// 
			this.btnExit.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.btnExit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnExit.Location = new System.Drawing.Point(8, 136);
			this.btnExit.Name = "btnExit";
			this.btnExit.Size = new System.Drawing.Size(24, 24);
			this.btnExit.TabIndex = 8;
			this.toolTip1.SetToolTip(this.btnExit, "Exit Ana\'s Archiver");
			this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
			// 
			// btnCA2
			// 
			this.btnCA2.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.btnCA2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnCA2.Location = new System.Drawing.Point(8, 72);
			this.btnCA2.Name = "btnCA2";
			this.btnCA2.Size = new System.Drawing.Size(24, 24);
			this.btnCA2.TabIndex = 7;
			this.toolTip1.SetToolTip(this.btnCA2, "Change action to Secure Wipe");
			this.btnCA2.Click += new System.EventHandler(this.btnCA2_Click);
			// 
			// btnCA1
			// 
			this.btnCA1.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.btnCA1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnCA1.Location = new System.Drawing.Point(8, 40);
			this.btnCA1.Name = "btnCA1";
			this.btnCA1.Size = new System.Drawing.Size(24, 24);
			this.btnCA1.TabIndex = 6;
			this.toolTip1.SetToolTip(this.btnCA1, "Change action to Create Archive");
			this.btnCA1.Click += new System.EventHandler(this.btnCA1_Click);
			// 
			// FileCompare
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(255)));
			this.ClientSize = new System.Drawing.Size(517, 248);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.panel2,
																		  this.splitter1,
																		  this.panel1,
																		  this.panelMargin});
			this.KeyPreview = true;
			this.Menu = this.mainMenu1;
			this.MinimumSize = new System.Drawing.Size(498, 250);
			this.Name = "FileCompare";
			this.Text = "Find Equal Files";
			this.Resize += new System.EventHandler(this.FileCompare_Resize);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FileCompare_Closing);
			this.Load += new System.EventHandler(this.FileCompare_Load);
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.panelStatus.ResumeLayout(false);
			this.panelMargin.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Zeroes the run counters before a new comparison or after clearing the index. It also
		/// drops errors and workThread, so callers that go on working must create a new errors
		/// list.
		/// </summary>
		void ResetCounts()
		{
			this.fileCount=0;
			this.dirCount=0;
			this.skippedCount=0;
			this.zipCount=0;
			this.totalFiles=0;
			this.lastFile=null;
			if (errors!=null)
			{
				errors.Clear();
				errors=null;
			}
			this.workThread=null;
		}

		/// <summary>
		/// Decides which fingerprint method the next run or import uses. With an empty index the
		/// combo's choice is taken as is. With a non-empty index the method cannot change, because
		/// mixing algorithms would put incomparable keys into h. Example: the index was built with
		/// SHA1 and the combo shows MD5. The user is asked; Yes restores SHA1 in the combo and
		/// returns true, No also restores SHA1 but returns false so the caller aborts.
		/// </summary>
		bool SetHashType()
		{
			if (h==null || h.Count==0)
			{
				hashType=FPrint.String2HA(cmbFingerPrint.Text);
			}
			else
			{
				HashAlgo ho=FPrint.String2HA(cmbFingerPrint.Text);
				if (hashType==ho)
					return true;
				if (MessageBox.Show(this,"Cannot change finger print method because index is not empty!" 
					+"\r\n"+"Current index finger print method is: "+FPrint.HA2String(hashType)
					+"\r\n\r\n"+"Do you want to continue using the existing finger print method?","Warning - "+brinotec.APP_NAME,
					MessageBoxButtons.YesNo,MessageBoxIcon.Warning) == DialogResult.Yes)
				{
					cmbFingerPrint.Text=FPrint.HA2String(hashType);
					return true;
				}
				cmbFingerPrint.Text=FPrint.HA2String(hashType);
				return false;
			}
			return true;
		}

		//=== start/stop all ===
		void btnStart_Click(object sender, System.EventArgs e)
		{
			try 
			{
				bool match=false;
				// A false result means the running work was not stopped and the click is ignored.
				// A true result with match set means the click was used to stop a running
				// comparison, so the form is reset instead of a new run starting.
				if (!Create.CanStop(this,this.workThread,ref match))
				{
					lstLog.Focus();
					return;
				}
			
				if (match)
				{
					this.workThread=null;
					EnableAll(true);
					progressBar.Value=0;
					return;
				}
				if (listFiles.Items.Count <= 0)
					throw new Exception("select some folders and / or files");
				if (!SetHashType())
					return;
				// A non-empty index is kept and new fingerprints merge into it; only an empty or
				// null index gets a fresh table.
				if (h!=null && h.Count>0)
				{
					if (DialogResult.No==MessageBox.Show(this,"Index contains "
						+h.Count +" entries." + "\r\n" +"New entries will be added to current index!"
						+ "\r\n" +"\r\n"+"Do you want to continue?",brinotec.APP_NAME,
						MessageBoxButtons.YesNo,MessageBoxIcon.Question))
					{
						return;
					}
				}
				else
					h=new Hashtable();
				this.lstLog.Items.Clear();
				// ResetCounts nulls errors, so errors must be created again below before the
				// thread starts.
				ResetCounts();
				Log("# Index entries on start: "+h.Count);
			
				startTime=DateTime.Now.Ticks;
				Log("# Started at: "+DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
				Log(string.Empty);
			
				EnableAll(false);
				
				errors=new ArrayList();
				// Any previous algorithm instance is released before a new one is made for the
				// current hashType.
				ClearHA();
				this.ha=FPrint.GetAlgorithm(hashType);
				this.Text=baseText;
				progressBar.Value=0;
				workThread=new Thread(new ThreadStart(this.DoWork));
				// Background, below-normal priority: the process can exit while hashing continues
				// and the UI stays responsive.
				workThread.IsBackground=true;
				workThread.Priority=ThreadPriority.BelowNormal;
				workThread.Start();
				lstLog.Focus();
			} 
			catch (Exception ex)
			{
				Log("# Error: " + ex.Message);
				EnableAll(true);
			}
		}

		void ClearHA()
		{
			if (this.ha!=null)
			{
				ha.Clear();
				ha=null;
			}
		}
		void StopThread()
		{
			if (this.workThread!=null)
			{
				try
				{
					this.workThread.Abort();
				}
				catch{}
				btnStart.Tag="start";
			}
		}

		/// <summary>
		/// Worker body for a comparison. Scanner first counts files, folders and zip entries to get
		/// totalFiles for the progress bar. FillSkipArrayFiles then builds the skip list from the
		/// current index, and ProcessAll walks the sources again to hash them. A thread abort
		/// raises ThreadAbortException, which is rethrown after the empty catch, so the finally
		/// still reaches EndWork.
		/// </summary>
		void DoWork()
		{
			try 
			{			
				Log("! Scanning files and folders! Please wait ...");
				ArrayList src=new ArrayList();
				int cntrX;
				for (cntrX=0; cntrX < this.listFiles.Items.Count; cntrX++)
				{
					src.Add( this.listFiles.Items[cntrX].Text );
				}
				Scanner scanX=new Scanner();
				scanX.filePattern=txtPattern.Text.Trim();
				// An empty filter means no pattern for the scanner, and the text box is reset to
				// the all-files pattern so ProcessDiskDir later gets a usable pattern.
				if (scanX.filePattern.Equals(string.Empty))
				{
					scanX.filePattern=null;
					txtPattern.Text="*.*";
				}
				scanX.Scan(src,chkExpandZip.Checked);
				Log("! "+scanX.FileReport());
				if (chkExpandZip.Checked)
					Log("! "+scanX.ZipReport());
				Log("! "+scanX.SizeReport());
				Log(string.Empty);
			
				// Nothing found at all: the run stops here, and EndWork still runs from the
				// finally.
				if ((scanX.fileCount+scanX.dirCount+scanX.zipEntries)==0)
				{
					LogMan.LogErr(lstLog,"No data to process!");
					return;
				}
			
				totalFiles=scanX.fileCount+scanX.zipEntries;
				UpdateCounts();
				FillSkipArrayFiles();
				ProcessAll();
			} 
			catch 
			{
			}
			finally
			{
				EndWork();
			}
		}

		/// <summary>
		/// Switches the form between idle (on) and running (off) and turns the start button into a
		/// Stop button. The splitter is disabled while controls change and always re-enabled in the
		/// finally. Going idle also releases the hash algorithm.
		/// </summary>
		void EnableAll(bool on)
		{
			try 
			{
				splitter1.Enabled=false;
				EnableTop(on);
				btnStart.Text=on ? "Compare" : "Stop";
				if (on)
				{
					try {ClearHA();} catch {}
				}
			}
			catch
			{
			}
			finally
			{
				splitter1.Enabled=true;
			}
		}
		/// <summary>
		/// Enables or disables every input that could change the sources or the index during work.
		/// listFiles itself stays enabled, and ListHeadEnable takes over its on/off state so the
		/// list can still be seen.
		/// </summary>
		void EnableTop(bool on)
		{
			btnCA1.Enabled=btnCA2.Enabled=btnCA3.Enabled=on;
			chkRec.Enabled=on;
			mnuIdx.Enabled=on;
			chkSkipIndexFiles.Enabled=on;
			btnDir.Enabled=on;
			btnPattAll.Enabled=on;
			txtPattern.Enabled=on;
			cmbFingerPrint.Enabled=on;
			chkExpandZip.Enabled=on;
			btnAddFile.Enabled=on;
			listFiles.Enabled=true;
			ListHeadEnable lheX=new ListHeadEnable();
			lheX.EnableList(this,listFiles,on);
			lblMethod.Enabled=on;
			lblProcess.Enabled=on;
		}

		/// <summary>
		/// Runs once per comparison: the null check on workThread makes later calls return at once.
		/// Elapsed time comes from tick difference, e.g. 50,000,000 ticks gives a TimeSpan of
		/// 00:00:05.
		/// </summary>
		void EndWork()
		{
			if (this.workThread==null)
				return;
			
			this.workThread=null;			
			
			EnableAll(true);
	
			if (startTime > 0)
			{
				Log("");
				endTime=DateTime.Now.Ticks;
				Log("# Ended at: "+DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
				try 
				{
					TimeSpan ts=new TimeSpan(endTime-startTime);
					Log("Done! Comparison took " + ts.ToString() + " (hh:MM:ss.mls)");
				}
				catch{}
				this.progressBar.Value=0;
				startTime=-1;
				Log(string.Empty);
				this.Text=baseText;
			}
		}

		/// <summary>
		/// Visits each source row in order. Folders go to ProcessDiskDir and files go to
		/// ProcessFileItem. A true result from either means the item limit was hit: processing
		/// stops at once and true propagates up. Rows whose path no longer exists are passed over
		/// silently.
		/// </summary>
		bool ProcessAll()
		{
			for (int cntrX=0; cntrX < this.listFiles.Items.Count; cntrX++)
			{
				string fileX=this.listFiles.Items[cntrX].Text;
				if ( Directory.Exists(fileX) )
				{
					if (ProcessDiskDir(fileX))
						return true;
					continue;
				}
				if ( File.Exists(fileX) )
				{
					if (ProcessFileItem(fileX))
					{
						ShowMessage();
						return true;
					}
				}
			}
			return false; //done
		}

		/// <summary>
		/// Zip files are opened and their entries hashed one by one only when zip expansion is on.
		/// Otherwise a zip file is fingerprinted as a single ordinary file.
		/// </summary>
		bool ProcessFileItem(string item)
		{
			if (chkExpandZip.Checked && ZipOp.IsZipFile(item))
			{
				if (ProcessZipFile(item))
					return true;
			}
			else
			{
				if (ProcessFile(item))
					return true;
			}
			return false;
		}

		//=== zip ===
		bool ProcessZipFile(string file)
		{
			// Hashes each entry of one archive. Failure to read the entry list records a "not a
			// zip file" error and returns false, so the run continues with the next item. Each
			// entry raises fileCount before hashing, and the run stops with true when the limit
			// check passes.
			ArrayList zlist;
			try 
			{
				zlist=null;
				try
				{
					zlist=ZipOp.GetFileEntryList(file);
				}
				catch (Exception ex)
				{
					// Messages from a thread abort are not logged or recorded as errors.
					if (!Utils.IsAbortMsg(ex.Message))
					{
						Log("Not a zip file: "+file);
						Log("File will be skipped!");
						lock (errors.SyncRoot)
						{
							errors.Add(new object[]{file,"not a zip file skipped"});
						}
						return false;
					}
				}
				this.zipCount+=1;
				Log("Zip file: "+file);
				if (zlist!=null)
				{
					for (int cntrX=0; cntrX < zlist.Count; cntrX++)
					{
						string entry=(string)zlist[cntrX];
						this.fileCount+=1;
						if (Create.listWidth < 200 && this.skippedCount + this.fileCount > this.fc)
							return true;
						if (ProcessZipEntry(file,entry))
							return true;
						UpdateCounts();
					}
				}
			}
			catch (Exception ex)
			{
				if (!Utils.IsAbortMsg(ex.Message))
				{
					Log("Not a zip file: "+file);
					Log("File will be skipped!");
					lock (errors.SyncRoot)
					{
						errors.Add(new object[]{file,"not a zip file skipped"});
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Fingerprints one zip entry under a combined name built by ZipOp.EncodeEntryName. The
		/// same name is used for the skip check and as the path stored in the index. The entry
		/// stream is always closed in the finally. Errors other than aborts are recorded with the
		/// archive and entry name joined by a space.
		/// </summary>
		bool ProcessZipEntry(string zipFile, string zipEntry)
		{
			Stream ins=null;
			try 
			{
				string fullEntry=ZipOp.EncodeEntryName(zipFile,zipEntry);
				if (ShouldSkipFile(fullEntry))
				{
					// ProcessZipFile already counted this entry as compared; it moves to skipped.
					fileCount-=1;
					skippedCount+=1;
					Log("# Skipped: ZIP:" + fullEntry);
					try {UpdateCounts();} catch {}
					// A skip can end the run too: once more than fc items are skipped and
					// Create.listWidth is below 200, true stops all processing.
					if (Create.listWidth < 200 && skippedCount > fc)
						return true;
					return false;
				}
				Log(fullEntry);
				ins=ZipOp.GetEntryStream(zipFile,zipEntry);
				if (ins==null)
					throw new Exception("null zip entry");
				string id=string.Empty;
				id=FPrint.Compute(ins,ha);
				ProcessId(id,fullEntry);
			}
			catch (Exception ex)
			{
				if (!Utils.IsAbortMsg(ex.Message))
				{
					Log(Utils.ParserException(ex.Message));
					lock (errors.SyncRoot)
					{
						errors.Add(new object[]{zipFile+ " " + zipEntry,Utils.ParserException(ex.Message) });
					}
				}
			}
			finally
			{
				try
				{
					if (ins!=null)
						ins.Close();
				}
				catch{}
			}
			return false;
		}
		
		/// <summary>
		/// Hashes all files in one folder that match the filter, then recurses into subfolders only
		/// when Process subdirs is checked. Errors listing files or subfolders are recorded as
		/// three-element records, and processing continues. A true result from any file or nested
		/// folder ends the whole walk.
		/// </summary>
		bool ProcessDiskDir(string d)
		{
			if (d==null)
				return false;
			this.dirCount+=1;
			string[] fList=null;
			try
			{
				// Directory.GetFiles applies the text box pattern directly, so the filter limits
				// disk files but not zip entries.
				fList=Directory.GetFiles(d,txtPattern.Text.Trim());
				if (fList!=null && fList.Length > 0)
				{
					for (int cntrX=0; cntrX < fList.Length; cntrX++)
					{
						if (ProcessFileItem(fList[cntrX]))
						{
							ShowMessage();
							return true;
						}
					}
				}
			}
			catch (Exception exd)
			{
				if (!Utils.IsAbortMsg(exd.Message))
				{
					lock(errors.SyncRoot)
					{
						errors.Add(new object[]{d,string.Empty,exd.Message});
					}
				}
			}
			if (!chkRec.Checked)
				return false;
			try
			{
				fList=Directory.GetDirectories(d);
				if (fList!=null && fList.Length > 0)
				{
					for (int cntrX=0; cntrX < fList.Length; cntrX++)
					{
						if (ProcessDiskDir(fList[cntrX]))
							return true;
					}
				}
			}
			catch (Exception exd)
			{
				if (!Utils.IsAbortMsg(exd.Message))
				{
					lock(errors.SyncRoot)
					{
						errors.Add(new object[]{d,string.Empty,exd.Message});
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Logs the text from Utils.GetMessage; called whenever processing or import stops early at
		/// the item limit.
		/// </summary>
		void ShowMessage()
		{
			LogMan.Log(lstLog,Utils.GetMessage(null),true);
		}

		/// <summary>
		/// Seeds Random from the clock's low bits and sets fc; Next(9,12) excludes 12, so fc is 9,
		/// 10 or 11.
		/// </summary>
		void UserData()
		{
			Random r=new Random((int)DateTime.Now.Ticks);
			fc=r.Next(9,12);
		}

		/// <summary>
		/// Hashes one disk file unless it is already indexed. Example with fc 10 and
		/// Create.listWidth below 200: after 8 hashed and 2 skipped files, the next file makes
		/// 8+1+2 = 11 &gt; 10 and the run stops without hashing it. Hash errors other than aborts
		/// are recorded with the path, and counts are refreshed in the finally even on failure.
		/// </summary>
		bool ProcessFile(string f)
		{
			string s=f;
			if (ShouldSkipFile(s))
			{
				skippedCount+=1;
				Log("# Skipped: " + s);
				try {UpdateCounts();} catch {}
				if (Create.listWidth < 200 && skippedCount > fc)
					return true;
				return false;
			}
			fileCount+=1;
			if (Create.listWidth < 200 && skippedCount + this.fileCount > this.fc)
				return true;
			Log(s);
			try 
			{
				string id=string.Empty;
				id=FPrint.Compute(s,ha);
				ProcessId(id,s);
			}
			catch (Exception exd)
			{
				if (!Utils.IsAbortMsg(exd.Message))
				{
					lock(errors.SyncRoot)
					{
						errors.Add(new object[]{f,exd.Message});
					}
				}
			}
			finally
			{
				try {UpdateCounts();} catch {}
			}
			return false;
		}
		/// <summary>
		/// Adds one path under its fingerprint. Null becomes an empty key and whitespace is trimmed
		/// so keys match those read by ImportIndex. A path already listed under the same key is not
		/// added twice, so re-running over the same files does not create false duplicates. The
		/// lock on h.SyncRoot keeps the table consistent against other threads reading it.
		/// </summary>
		void ProcessId(string id,string file)
		{
			if (id==null)
				id="";
			id=id.Trim();
			string fileName=file;
			lock(h.SyncRoot)
			{
				ArrayList repeated=(ArrayList)h[id];
				if (repeated==null)
					repeated=new ArrayList(32);
				if (!repeated.Contains(fileName))
					repeated.Add(fileName);
				h[id]=repeated;
				this.lastFile=fileName;
				repeated=null;
			}
		}

		/// <summary>
		/// Builds the status line and progress. The percentage is processed items times 100 divided
		/// by totalFiles, in integer math. Example: 30 compared, 10 skipped, 80 total gives 4000/80
		/// = 50%. "Different" is the number of distinct fingerprints in h, not the number of
		/// duplicates.
		/// </summary>
		void UpdateCounts()
		{
			string x="[Compared: "+this.fileCount+"] ";
			int count=0;
			try 
			{
				count=h.Keys.Count;
			}
			catch{}
			x=x 	+ "[Different: "+ count 
					+ "] ";
			x=x 	+ "[Errors: "+ this.errors.Count + "] ";
			x=x 	+ "[Skipped: "+this.skippedCount+"] ";
			x=x 	+ "[Directories: " + this.dirCount + "] ";
			if (this.chkExpandZip.Checked)
				x=x 	+ "[Zip files: " + this.zipCount + "] ";
			int cp=((this.fileCount+this.skippedCount)*100) / this.totalFiles;
			progressBar.Value=cp;
			x= x	+ "[Processed: " + (this.fileCount+this.skippedCount) + " of " 
					+ this.totalFiles + " ~ " + cp + "%] ";
			lock (txtStatus)
			{
				txtStatus.Text =x;
			}
			this.Text = "" + cp + "% - " + this.fileCount + " file(s) compared";
		}

		/// <summary>
		/// Text report with the fingerprint method, the duplicate groups from IndexReport and a
		/// numbered error list. Two-element error records print as "path\message"; three-element
		/// ones print the path, a backslash, the empty second field and the message.
		/// </summary>
		string Report()
		{
			if (h==null)
				return "No index!";
			StringBuilder x=new StringBuilder();
			x.Append("! Fingerprint method: "+FPrint.HA2String(hashType)).Append(Environment.NewLine);
			x.Append(Environment.NewLine);
			IndexReport ir=new IndexReport();
			x.Append( ir.GetRepeatedReport(h) );

			if (this.errors!=null && this.errors.Count > 0)
			{
				x.Append("\r\n\r\n# Errors "+this.errors.Count + Environment.NewLine + Environment.NewLine);
				for (int cntrX=0; cntrX < this.errors.Count; cntrX++)
				{
					object[] o=(object[])this.errors[cntrX];
					if (o!=null)
					{
						x.Append("" + (cntrX+1) + ".\t" 
							+ ((string)o[0]) + "\\" 
							+ ((string)o[1]) + " "
							+ (o.Length > 2 ? (string)o[2] : string.Empty)
							+ Environment.NewLine );
					}
				}
			}
			return x.ToString();
		}

		/// <summary>
		/// Writes idx to file in the index text format. When encryption is enabled in the config
		/// and AskKey returns a key with a password, the whole text is built in a MemoryStream
		/// first. It is then encoded by FDE.EnCode into the target file, so plain index text is
		/// never written to disk. Otherwise the StreamWriter writes straight to the file. The
		/// finally closes any writer or stream left open after a failure.
		/// </summary>
		void ExportIndex(string file, Hashtable idx,bool ignoreFileNames)
		{
			System.IO.StreamWriter w=null;
			if (idx==null)
				throw new Exception("Empty index!");

			bool useMem=false;
			System.IO.MemoryStream mem=null;
			System.IO.FileStream exportOut=null;
			
			try
			{
                // AskKey is called only when the encryption setting is on; if the user gives no
                // key, the index is written unencrypted.
                if (Utils.config.GetBool(Config.COMPARE_ENCRYPT_IDX, false) && AskKey())
                {
					GC.Collect();
                    useMem = true;
                    mem = new MemoryStream();
                    w = new StreamWriter(mem, this.tEncoding, BELTERENUtil.BuffSize);
                }
                if (w == null)
                	w=new StreamWriter(file,false,this.tEncoding,BELTERENUtil.BuffSize);
				if (useMem)
					Log("! Preparing index in memory ...");
				w.Write(MakeHead(idx));
				int cntr=0;
				foreach(string k in idx.Keys)
				{
					cntr+=1;
					ArrayList repeated=(ArrayList)idx[k];
					w.Write(MakeEntry(k,repeated,ignoreFileNames));
					// Status updates every 100 entries keep UI work low during large exports.
					if (cntr%100==0)
						txtStatus.Text="Exported entries: "+cntr;
				}
				txtStatus.Text="Exported entries: "+cntr;
				w.WriteLine("# EOF");
				w.Flush();
				
				if (!useMem)
				{
					w.Close();
					w=null;
				}			
				else
				{
					Log("! Encrypting and writing index data! Please wait ...");
					// The memory stream is rewound so the encoder reads the index text from its
					// start.
					mem.Seek(0,SeekOrigin.Begin);
					exportOut=new FileStream(file,FileMode.Create,FileAccess.Write,FileShare.Read,BELTERENUtil.BuffSize);
					FDE.EnCode(mem,exportOut
						,keyMan.key.dtype
						,keyMan.key.pass
						,true
						,keyMan.key.icount
						,keyMan.key.useZip,null);
					mem.Flush();
					exportOut.Flush();
					exportOut.Close();
					mem.Close();
					exportOut=null;
					mem=null;
					Log("! Export done.");
				}
				// File time is set only after the file is fully written and closed.
				DirUtils.SetFileTime(file);
				GC.Collect();
				txtStatus.Text=string.Empty;
			}
			finally
            {
                if (w != null)
                {
                    try { w.Close(); }
                    catch
                    {
                    }
                }
				if (mem!=null)
				{
					try{mem.Close();} catch{}
				}
				if (exportOut!=null)
				{
					try{exportOut.Close();}catch{}
				}
            }
		}

		delegate bool DelAskKey();

		/// <summary>
		/// Export and import call this from background threads, so the key dialog is marshalled to
		/// the UI thread with Invoke, and the caller blocks until it returns a bool.
		/// </summary>
		bool AskKey()
		{
			listFiles.Enabled=true;
			return (bool)this.Invoke(new DelAskKey(_AskKey));
		}

		/// <summary>
		/// True only when a key was obtained, exists and has a password set.
		/// </summary>
		bool _AskKey()
		{
			if (keyMan.GetKey(this,false)!=null 
					&& keyMan.key!=null 
					&& keyMan.key.IsPassSet())
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Same format as an export but kept in memory for display. Once the text reaches
		/// 1024*1024*10 = 10,485,760 characters, a truncation note is appended and it returns
		/// early, without the "# EOF" line.
		/// </summary>
		string GetIndex(Hashtable idx,bool ignoreFileNames)
		{
			string r=null;
			if (idx==null)
				return "Index is empty!";
			StringBuilder x=new StringBuilder();
			x.Append(MakeHead(idx));
			foreach(string k in idx.Keys)
			{
				ArrayList repeated=(ArrayList)idx[k];
				x.Append(MakeEntry(k,repeated,ignoreFileNames));
				if (x.Length>=(1024*1024*10))
				{
					x.Append("\r\n... Index is too big and this output is truncated here! Use Export Index to save and view the entire index data as a file! ...\r\n");
					r=x.ToString();
					return r;
				}
			}
			x.Append("# EOF" + Environment.NewLine);
			return x.ToString();
		}

		/// <summary>
		/// Header lines of the index format: a timestamp line starting "# Index File", an
		/// application line, the entry count and HASHPREFIX plus the method name, e.g. "#
		/// $HASHMETHOD=SHA1". ImportIndex checks the first and last of these.
		/// </summary>
		string MakeHead(Hashtable idx)
		{
			StringBuilder x=new StringBuilder();
			x.Append("# Index File " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")).Append(Environment.NewLine);
			x.Append("# " + brinotec.APP_NAME + " File List\r\n");
			x.Append("# Index Entries "+ idx.Count).Append(Environment.NewLine);
			x.Append(HASHPREFIX+FPrint.HA2String(hashType)).Append(Environment.NewLine);
			x.Append(Environment.NewLine);
			return x.ToString();
		}

		/// <summary>
		/// One index entry: "?" plus the fingerprint, then one path per line, then a "*" line; keys
		/// with no paths produce nothing. With COMPARE_COMPATIBLE set, a space follows the
		/// fingerprint, which import trims away. With ignoreFileNames, the single NO_FILE line
		/// replaces all paths, so only fingerprints are exported.
		/// </summary>
		string MakeEntry(string id, ArrayList d, bool ignoreFileNames)
		{
			StringBuilder x=new StringBuilder();
			if (d!=null && d.Count>0)
			{
				string x2=id;
				if (Utils.config.GetBool(Config.COMPARE_COMPATIBLE,false))
					x2+=" ";
				x.Append("?"+x2).Append(Environment.NewLine);
				if (ignoreFileNames)
				{
					x.Append(NO_FILE).Append(Environment.NewLine);
				}
				else
				{
					// The joined list ends with a newline; trimming CR and LF and appending one
					// newline leaves exactly one line break before "*".
					x.Append(
						ArrayList2String(string.Empty,d)
						.Trim(new char[]{'\r','\n'})
						).Append(Environment.NewLine);
				}
				x.Append("*"+ Environment.NewLine);
			}
			return x.ToString();
		}

		/// <summary>
		/// Joins items one per line, each preceded by prefix; a null list yields an empty string.
		/// </summary>
		string ArrayList2String(string prefix, ArrayList d)
		{
			if (d==null)
				return string.Empty;
			StringBuilder x=new StringBuilder();
			for (int cntrX=0; cntrX < d.Count; cntrX++)
			{
				x.Append(prefix)
					.Append((string)d[cntrX])
					.Append(Environment.NewLine);
			}
			return x.ToString();
		}

		void ShowError(string s)
		{
			LogMan.LogErr(lstLog,s);
		}

		/// <summary>
		/// Closing is cancelled when Create.CanStop says the running work was not stopped.
		/// Otherwise the index and icon manager are released, and the processor viewer is stopped
		/// in every case that gets past the first check.
		/// </summary>
		private void FileCompare_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try 
			{
				bool match=false;
				if (!Create.CanStop(this,this.workThread,ref match))
				{
					e.Cancel=true;
					return;
				}
			} 
			catch {}
			if (!e.Cancel)
			{
				if (h!=null)
				{
					h.Clear();
					h=null;
				}
				try
				{
					if (imgMan!=null) 
						imgMan.Dispose();
				}
				catch {}
				try {System.GC.Collect();} catch {}
			}
			if (pView != null)
			{
				pView.Stop();
				pView = null;
			}
		}

		/// <summary>
		/// Turns off the index menu, the start button and the top inputs while export, import or
		/// clipboard copy runs on its own thread; each worker turns them back on in its finally.
		/// </summary>
		void ExportImportEnable(bool on)
		{
			try
			{
				mnuIdx.Enabled=on;
				btnStart.Enabled=on;
				EnableTop(on);
				btnCA1.Enabled=btnCA2.Enabled=btnCA3.Enabled=on;
			} 
			catch {}
		}

		void mnuIdxExport_Click(object sender, System.EventArgs e)
		{
			ExportIndex(false);
		}

		void mnuIdxExpNoFile_Click(object sender, System.EventArgs e)
		{
			ExportIndex(true);
		}

		/// <summary>
		/// Asks for the target file, suggesting "i" plus the current time as yyyyMMdd-HHmmss with
		/// the .vidx extension. The flag and path go into fields because ThreadStart passes no
		/// arguments, and DoExport reads them.
		/// </summary>
		void ExportIndex(bool ignoreFileNames)
		{
			SaveFileDialog saveX=null;
			try
			{
				saveX=new SaveFileDialog();
				saveX.InitialDirectory=DirMan.GetCD();
				saveX.Title="Export Index"+(ignoreFileNames ? " [Ignore File Names]":string.Empty);
				saveX.Filter="Index Files (*.vidx)|*.vidx|All files (*.*)|*.*";
				saveX.FileName="i"+DateTime.Now.ToString("yyyyMMdd-HHmmss")+ ".vidx";
				if (saveX.ShowDialog() == DialogResult.OK)
				{
					string s=saveX.FileName;
					if (s!=null)
					{
						DirMan.SetCD(s);
						lstLog.Focus();
						
						this.ignoreFileNames=ignoreFileNames;
						this.exportToFile=s;
						Log("! Exporting to file: "+s);
						ExportImportEnable(false);
						Thread trX=new Thread( new ThreadStart(this.DoExport));
						trX.IsBackground=true;
						trX.Start();
					}
				}
			}
			catch (Exception ex)
			{
				ExportImportEnable(true);
				ShowError(ex.Message);
			}
			catch
			{
				ExportImportEnable(true);
				ShowError("Cannot export files!");
			}
			finally
			{
				if (saveX!=null)
					saveX.Dispose();
			}
		}
		string exportToFile=null;

		/// <summary>
		/// Background export. exportToFile is cleared and the controls re-enabled in the finally,
		/// even when the export throws.
		/// </summary>
		void DoExport()
		{
			try 
			{
				if (this.exportToFile==null)
					return;
				if (h==null)
					return;
				this.ExportIndex(exportToFile,this.h,this.ignoreFileNames);
				if (h!=null)
					Log("! Exported "+h.Count+" "+ (this.ignoreFileNames? "unnamed" : "named") + " entries.");
			}
			catch (Exception ex)
			{
				LogMan.LogErr(lstLog,Utils.ParserException(ex.Message));
			}
			catch
			{
			}
			finally
			{
				this.exportToFile=null;
				ExportImportEnable(true);
			}
		}

		void mnuIdxImport_Click(object sender, System.EventArgs e)
		{
			ImportIndex(false);
		}

		void mnuIdxImpNoFile_Click(object sender, System.EventArgs e)
		{
			ImportIndex(true);
		}
		/// <summary>
		/// Static, so the chosen filter is remembered across windows for the life of the process.
		/// </summary>
		static int ImportIndexFI=1;

		/// <summary>
		/// Runs SetHashType first so the combo's method is the one imported files must match. With
		/// a non-empty index, No clears it, Cancel aborts and Yes merges. Selected files go into
		/// importFiles for DoImport on a background thread.
		/// </summary>
		void ImportIndex(bool ignoreFileNames)
		{
			OpenFileDialog openX=null;
			try
			{
				
				if (!SetHashType())
					return;
				openX=new OpenFileDialog();
				openX.InitialDirectory=DirMan.GetCD();
				openX.Title="Import Index File(s)"+(ignoreFileNames ? " [Ignore File Names]":string.Empty);
				openX.Filter="Index Files (*.vidx)|*.vidx|All files (*.*)|*.*";
				openX.FilterIndex=ImportIndexFI;
				openX.Multiselect=true;
				if (openX.ShowDialog() == DialogResult.OK)
				{
					ImportIndexFI=openX.FilterIndex;
					if (openX.FileNames!=null && openX.FileNames.Length > 0)
					{
						DirMan.SetCD(openX.FileNames[0]);
						if (h!=null && h.Count > 0)
						{
							DialogResult dr
								=MessageBox.Show(
									this,
									"Keep current index?"
									+"\r\n\r\n"+"Yes - new entries will be added to current index."
									+"\r\n"+"No - current index will be cleaned."
									+"\r\n"+"Cancel - cancel this action.",
									brinotec.APP_NAME,
									MessageBoxButtons.YesNoCancel,
									MessageBoxIcon.Warning);
							if (dr==DialogResult.No)
								ClearIndex();
							if (dr==DialogResult.Cancel)
								return;
						}
						this.importFiles=new ArrayList();
						for (int cntrX=0; cntrX < openX.FileNames.Length; cntrX++)
						{
							importFiles.Add(openX.FileNames[cntrX]);
						}
						lstLog.Focus();
						this.ignoreFileNames=ignoreFileNames;
						ExportImportEnable(false);
						Thread trX=new Thread( new ThreadStart(this.DoImport));
						trX.IsBackground=true;
						trX.Start();
					}	
				}
			}
			catch (Exception ex)
			{
				ShowError(ex.Message);
				ExportImportEnable(true);
			}
			finally
			{
				if (openX!=null)
					openX.Dispose();
			}
		}

		ArrayList importFiles=null;
		bool ignoreFileNames=false;

		/// <summary>
		/// Imports each chosen file in turn; one file's error is shown with its path and the loop
		/// goes on. When Create.listWidth is below 200 and the index reaches 100 entries, setUser
		/// is set and the rest of the files are not read.
		/// </summary>
		void DoImport()
		{
			try 
			{
				if (this.importFiles==null)
					return;
				for (int cntrX=0; cntrX < this.importFiles.Count; cntrX++)
				{
					string file=(string)this.importFiles[cntrX];
					if (file!=null)
					{
						try 
						{
							ImportIndex(file,ignoreFileNames);
							setUser=false;
							if (Create.listWidth < 200 && h.Count >= 100)
							{
								setUser=true;
								break;
							}
						}
						catch (Exception ex)
						{
							ShowError(Utils.ParserException(ex.Message)+ " @ File: " + file);
						}
					}
				}
			} 
			catch
			{
			}
			finally
			{
				this.importFiles=null;
				ExportImportEnable(true);
			}
		}
		/// <summary>
		/// Parses one index file into h. With encryption enabled and a key given, the whole file is
		/// first decoded by FDE.EnCode into a MemoryStream and read from there; otherwise the file
		/// is read directly. After "?" plus a fingerprint, every following line up to "*" is a
		/// path. A group is stored only if it ends with "*" and has at least one path. Example:
		/// "?AB12", "c:\a.txt", "c:\b.txt", "*" adds both paths under key AB12, merging with any
		/// paths already there.
		/// </summary>
		internal void ImportIndex(string file,bool ignoreFileNames)
		{
			System.IO.StreamReader r=null;
			System.IO.MemoryStream mem=null;
			System.IO.FileStream srcIn=null;
			
			try
			{
				Log("! Importing from "+file);
                if (Utils.config.GetBool(Config.COMPARE_ENCRYPT_IDX, false))
                {
					listFiles.Enabled=true;
					if (AskKey())
					{
						listFiles.Enabled=true;
						
                        GC.Collect();

                        Log("! Decrypting data ...");
                        // Decoding is done into memory only; codeFiles is turned off on the key
                        // before FDE.EnCode runs with its encode flag false.
                        keyMan.key.codeFiles = false;
                        mem = new MemoryStream();
                        srcIn = new System.IO.FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read, BELTERENUtil.BuffSize);
                        FDE.EnCode(srcIn, mem,
                            keyMan.key.dtype, keyMan.key.pass, false,
                            keyMan.key.icount,
                            keyMan.key.useZip,
                            null);
                        mem.Flush();
                        srcIn.Close();
                        srcIn = null;
                        if (mem != null)
                        {
                            mem.Seek(0, SeekOrigin.Begin);
                            r = new StreamReader(mem, this.tEncoding, false, BELTERENUtil.BuffSize);
                        }
						Log("! Done decrypting.");
					}
				}
				Log("! Please wait ...");
				if (h==null)
				{
					h=new Hashtable();
				}
				Log("! Index before import "+h.Count);
				if (r == null) 
					r=new StreamReader(file,this.tEncoding,false,BELTERENUtil.BuffSize);
				string s=null;
				int lineNr=0;
				string currentHash=FPrint.HA2String(hashType);
                
				for (;true;)
				{
					// Checked before every line, so import can stop part way through a file once
					// the index reaches 100 entries under the same condition used in DoImport.
					if (Create.listWidth < 200 && h != null && h.Count >= 100)
					{
						txtStatus.Text="Index entries: "+h.Count;
						setUser=true;
						ShowMessage();
						return;							
					}
					s=r.ReadLine();
					lineNr+=1;
					if (lineNr % 100==0)
						txtStatus.Text="Index entries: "+h.Count;
					if (s!=null)
					{
						s=s.Trim(new char[]{' ','\t'});
						if (s.Length<=0)
							continue;
						// Header check is case-insensitive but applies only when the first read
						// line is non-empty.
						if (lineNr==1 && !s.ToLower().StartsWith("# index file"))
							throw new Exception("A valid index file must start with: # Index File");
						// A hash method line different from the current one ends import with an
						// error, since fingerprints from another algorithm could never match keys
						// in h.
						if (s.StartsWith(HASHPREFIX))
						{
							string x=s.Substring(
								HASHPREFIX.Length,
								s.Length-HASHPREFIX.Length);
							if (!x.Equals(currentHash))
								throw new Exception(
									"Index file finger print method does not match: "
									+"<current: "+currentHash+">"
									+"  !=  "
									+"<found: "+x + ">");
						}
						if (s.StartsWith("#"))
						{
							// Only the first two header lines are logged; later "#" lines, such as
							// the entry count and "# EOF", are skipped.
							if (lineNr>2)
								continue;
							Log("\t"+s);
							continue;
						}
						if (s.StartsWith("?"))
						{
							// Trimming spaces here removes the extra space that compatible exports
							// put after the fingerprint, so both forms give the same key.
							string id=s.Substring(1,s.Length-1).Trim(new char[]{'\r','\n',' ','\t'});
							ArrayList repeated=(ArrayList)h[id];
							if (repeated==null)
							{
								repeated=new ArrayList(32);
							}
							for (;true;)
							{
								s=r.ReadLine();
								lineNr+=1;
								if (s==null)
									break;
								if (s.StartsWith("*"))
								{
									if (repeated.Count>0)
										h[id]=repeated;
									break;
								}
								// Without names, every path line collapses to NO_FILE, so the
								// Contains check leaves one "-" per fingerprint.
								if (ignoreFileNames)
									s=NO_FILE;
								if (!repeated.Contains(s))
									repeated.Add(s);
							}
							continue;
						}
						continue;
					}
					break;
				}
				r.Close();
				r=null;
				DirUtils.SetFileTime(file);
				GC.Collect();
				txtStatus.Text=string.Empty;
				Log("! Index after import "+h.Count);
			}
			finally
			{
				if (r!=null)
				{
					try {r.Close();} catch{}
				}
				if (mem!=null)
				{
					try{mem.Close();} catch{}
				}
				if (srcIn!=null)
				{
					try{srcIn.Close();}catch{}
				}
			}
		}

		void mnuIdxView_Click(object sender, System.EventArgs e)
		{
			FText.ShowData(this,GetIndex(h,false),"Current Index");		
		}

		/// <summary>
		/// Yes keeps the first path in every group and No keeps the last; only index entries are
		/// removed, never the files on disk.
		/// </summary>
		void mnuIdxRemoveRep_Click(object sender, System.EventArgs e)
		{
			txtStatus.Clear();
			DialogResult dr=MessageBox.Show(this, 
				"Remove repeated files from current index?" 
				+ "\n\n" + "(The real files will NOT be deleted.)"
				+ "\r\n\r\n" + "Select:"
				+ "\r\n" + "\tYes - remove, keep first file in repeated entries"
				+ "\r\n" + "\tNo - remove, keep last file in repeated entries"
				+ "\r\n" + "\tCancel - do not remove anything"
				,brinotec.APP_NAME,MessageBoxButtons.YesNoCancel,MessageBoxIcon.Question);
			if (dr==DialogResult.Yes || dr==DialogResult.No)
			{
				bool keepFirst=true;
				if (dr==DialogResult.No)
					keepFirst=false;
				int count=CleanRepHash(keepFirst);
				Log("! Remove done. Kept "+(keepFirst? "FIRST" : "LAST") + " file!");
				Log("! Removed: " + count + " file entries from index!");
			}
		}

		/// <summary>
		/// Starts DoCopy on a background thread; the Yes or No answer reaches it through
		/// doCopyKeepFirst.
		/// </summary>
		void mnuIdxCopyRepPaths_Click(object sender, System.EventArgs e)
		{
			try 
			{
				DialogResult dr=MessageBox.Show(this, 
					"Copy repeated files paths?"
					+ "\r\n\r\n" + "Select:"
					+ "\r\n" + "\tYes - copy, without first file in repeated entries"
					+ "\r\n" + "\tNo - copy, without last file in repeated entries"
					+ "\r\n" + "\tCancel - do not copy anything"
					,brinotec.APP_NAME,MessageBoxButtons.YesNoCancel,MessageBoxIcon.Question);
				if (dr==DialogResult.Yes || dr==DialogResult.No)
				{
					bool keepFirst=true;
					if (dr==DialogResult.No)
						keepFirst=false;
					doCopyKeepFirst=keepFirst;
					this.ExportImportEnable(false);
					Log("! Preparing clipboard copy data! Please wait ...");
					Thread t=new Thread(new ThreadStart(this.DoCopy));
					t.IsBackground=true;
					// the clipboard takes data only from a single-threaded apartment
					t.SetApartmentState(ApartmentState.STA);
					t.Start();
				}
			} 
			catch (Exception ex)
			{
				ExportImportEnable(true);
				ShowError(ex.Message);
			}
		}
		bool doCopyKeepFirst=false;

		void DoCopy()
		{
			try 
			{
				int count=CopyRepHash(doCopyKeepFirst);
				Log("! Copy done. Kept "+(doCopyKeepFirst ? "FIRST" : "LAST") + " file!");
				Log("! Copied to system clipboard: " + count + " file entries from index!");
			}
			catch (Exception ex)
			{
				if (!Utils.IsAbortMsg(ex.Message))
				{
					LogMan.LogErr(lstLog,ex.Message);
				}
			}
			catch 
			{
			}
			finally
			{
				ExportImportEnable(true);
			}
		}

		/// <summary>
		/// Trims every group to one path. Example: [a, b, c] with keepFirst removes range (1, 2)
		/// and leaves [a]; without it removes range (0, 2) and leaves [c]; both add 2 to the
		/// result. Only the values are changed, so enumerating h.Keys stays valid.
		/// </summary>
		int CleanRepHash(bool keepFirst)
		{
			int count=0;
			if (h==null)
				return 0;
			
			ArrayList al;
			foreach(string s in h.Keys)
			{
				al=(ArrayList)h[s];
				if (al!=null && al.Count > 1)
				{
					count+=al.Count-1;
					if (keepFirst)
					{
						al.RemoveRange(1,al.Count-1);
					}
					else
					{
						al.RemoveRange(0,al.Count-1);
					}
				}
			}
			return count;
		}

		/// <summary>
		/// Puts every duplicate path except the kept one of each group on the clipboard, one per
		/// line. Example: group [a, b, c] with keepFirst copies b and c and adds 2 to count.
		/// NO_FILE entries are counted but not copied. Returns 0 when nothing is copied and -1 when
		/// the clipboard call fails.
		/// </summary>
		int CopyRepHash(bool keepFirst)
		{
			int count=0;
			if (h==null)
				return 0;
			
			ArrayList al=IndexReport.GetRepeated(h);
			if (al==null || al.Count==0)
				return 0;
			ArrayList files=new ArrayList();
			IndexEntry ie;
			for (int cntrX=0; cntrX < al.Count; cntrX++)
			{
				ie=(IndexEntry)al[cntrX];
				ArrayList repAl=ie.files;
				count+=repAl.Count-1;
				for (int cntrE=0; cntrE < repAl.Count; cntrE++)
				{
					if (keepFirst)
					{
						if (cntrE==0)
							continue;
					}
					else
					{
						if (cntrE==repAl.Count-1)
							continue;
					}
					string s=(string)repAl[cntrE];
					if (!s.Equals(NO_FILE))
					{
						files.Add(s);
						if (files.Count % 10 == 0)
						{
							txtStatus.Text="Repeated: "+files.Count;
						}
					}
				}
			}
			txtStatus.Text="Repeated: "+files.Count;
			if (files.Count <= 0)
				return 0;
			string[] la=Utils.Array2String(files);
			if (la!=null && la.Length>0)
			{
				string ls=string.Empty;
				for (int cntrL=0; cntrL < la.Length; cntrL++)
					ls+=la[cntrL]+Environment.NewLine;
				try 
				{
					DataObject dox2=new DataObject();
					dox2.SetData(DataFormats.UnicodeText,true,ls);
					// The true argument keeps the clipboard data after this application exits.
					Clipboard.SetDataObject(dox2,true);
				}
				catch (Exception ex)
				{
					ShowError(ex.Message);	
					count=-1;
				}
			}
			txtStatus.Text=string.Empty;
			return count;
		}

		/// <summary>
		/// Index actions are enabled only when h has entries. Import stays available with an empty
		/// index unless setUser was set by an import that stopped at its limit.
		/// </summary>
		void mnuIdx_Popup(object sender, System.EventArgs e)
		{
			if (h==null || h.Count == 0)
			{
				mnuIdxExport.Enabled=false;
				mnuIdxExpNoFile.Enabled=false;				
				mnuIdxClear.Enabled=false;
				mnuIdxRemoveRep.Enabled=false;
				mnuIdxView.Enabled=false;
				mnuIdxReport.Enabled=false;
				mnuFileView.Enabled=false;
				mnuView.Enabled=false;
				mnuIdxCopyRepPaths.Enabled=false;
				mnuSelect.Enabled=false;
				mnuSelectGroups.Enabled=false;
				mnuMaster.Enabled=false;
			}
			else
			{
				mnuIdxExport.Enabled=true;
				mnuIdxExpNoFile.Enabled=true;
				mnuIdxClear.Enabled=true;
				mnuIdxRemoveRep.Enabled=true;
				mnuIdxView.Enabled=true;
				mnuView.Enabled=true;
				mnuIdxReport.Enabled=true;
				mnuFileView.Enabled=true;
				mnuIdxCopyRepPaths.Enabled=true;
				mnuSelect.Enabled=true;
				mnuSelectGroups.Enabled=true;
				mnuMaster.Enabled=true;
			}
			mnuIdxImpNoFile.Enabled=mnuIdxImport.Enabled=!setUser;
		}

		void mnuIdxReport_Click(object sender, System.EventArgs e)
		{
			try 
			{
                GC.Collect();
				string s=Report();
				if (s==null)
					s=string.Empty;
				FText.ShowData(this,s,"Repeated Files Report");
                GC.Collect();
			}
			catch (Exception ex)
			{
				ShowError(ex.Message);
			}
		}

		void Log(string s)
		{
			LogMan.Log(lstLog,s);
		}

		void mnuClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		void mnuIdxClear_Click(object sender, System.EventArgs e)
		{
			if (h!=null)
			{
				if (MessageBox.Show(this,
					"Are you sure you want to empty index (clear all current entries)?",
					brinotec.APP_NAME,MessageBoxButtons.YesNo,MessageBoxIcon.Warning)== DialogResult.Yes)
				{
					ClearIndex();
				}
			}
		}

		/// <summary>
		/// Empties and drops the index, resets counters, clears the status text and progress bar
		/// and clears setUser; the title is reset even when no index exists.
		/// </summary>
		void ClearIndex()
		{
			if (h!=null)
			{
				h.Clear();
				h=null;
				lstLog.Items.Clear();
				ResetCounts();
				ClearTextCounts();
				this.setUser=false;
				GC.Collect();
				Log("! Index is empty.");
			}
			this.Text=baseText;
		}

		void ClearTextCounts()
		{
			txtStatus.Clear();
			progressBar.Value=0;
		}

		ArrayList files2BSkipped=null;

		/// <summary>
		/// Builds the skip list only when Skip indexed files is checked; a null list makes
		/// ShouldSkipFile accept everything.
		/// </summary>
		void FillSkipArrayFiles()
		{
			if (!chkSkipIndexFiles.Checked)
			{
				files2BSkipped=null;
				return;
			}
			files2BSkipped=GetSkipFiles(h);
			if (files2BSkipped==null)
				return ;
			Log("# About to skip: "+files2BSkipped.Count + " file(s)!"+Environment.NewLine);
		}
	
		/// <summary>
		/// Collects every path stored in the index, trimmed and lower-cased, without duplicates, so
		/// matching ignores case and outer spaces. Returns null for an empty or null index, or when
		/// no paths are found.
		/// </summary>
		ArrayList GetSkipFiles(Hashtable idx)
		{
			if (idx==null || idx.Count==0)
				return null;
			ArrayList l=new ArrayList(idx.Values.Count);
			try 
			{
				Log("# Building indexed files list. This may take some time! Please wait ...");
				foreach(ArrayList fil in idx.Values)
				{
					if (fil==null || fil.Count==0)
						continue;
					for (int cntrX=0; cntrX < fil.Count; cntrX++)
					{
						string f=(string)fil[cntrX];
						f=f.Trim().ToLower();
						if (!l.Contains(f))
							l.Add(f);
					}
				}
				if (l.Count==0)
					l=null;
			}
			catch (Exception ex)
			{
				if (!Utils.IsAbortMsg(ex.Message))
				{
					Log(ex.Message);
				}
			}
			return l;
		}

		/// <summary>
		/// With a skip list present, a null path is always skipped; otherwise the path is
		/// lower-cased and trimmed the same way as the list entries before lookup.
		/// </summary>
		bool ShouldSkipFile(string f)
		{
			if (files2BSkipped==null)
				return false;
			if (f==null)
				return true;

			string f2=f.Trim().ToLower();
			return files2BSkipped.Contains(f2);
		}

		/// <summary>
		/// Sorted list of all indexed paths for display, cut off once the text reaches 10,485,760
		/// characters; the final count still covers the whole list.
		/// </summary>
		string GetSkipFiles2String()
		{
			ArrayList l=GetSkipFiles(h);
			if (l==null)
				return "No files!";
			l.Sort();
			StringBuilder x=new StringBuilder();
			for (int cntrX=0; cntrX < l.Count; cntrX++)
			{
				x.Append((string)l[cntrX]).Append(Environment.NewLine);
				if (x.Length >= (1024*1024*10))
				{
					x.Append("\r\n\r\n... This report is too big and is truncated here! ...\r\n");
					break;
				}
			}
			x.Append("\r\n" + l.Count + " file(s)" + Environment.NewLine);
			return x.ToString();
		}

		void mnuFileView_Click(object sender, System.EventArgs e)
		{
			FText.ShowData(this, GetSkipFiles2String(),"Current Indexed Files");
		}

		void btnDir_Click(object sender, System.EventArgs e)
		{
			try 
			{
				string dir=DirSelect.GetDir("Select directory",null,this);
				if (dir!=null)
					Add(dir);
			}
			catch (Exception ex)
			{
				ShowError(ex.Message);
			}
		}

		/// <summary>
		/// Adds a folder or file row with icon, size, creation and modification dates, and returns
		/// its list index, or -1 when the path is empty, missing or already listed. A bare drive
		/// like "C:" becomes "C:\" so it is treated as the drive root. Folders show "-" for size;
		/// dates use the yyyy:MM:dd format.
		/// </summary>
		internal int Add(string fileDir)
		{
			if (fileDir == null)
				return -1;
			fileDir=fileDir.Trim();
			if (fileDir.Length <= 0)
				return -1;
			if (fileDir.EndsWith(":"))
				fileDir += "\\";
			if (
					Directory.Exists(fileDir) 
					|| File.Exists(fileDir)
				)
			{
				if (! Create.ListHasEntry(listFiles, fileDir) )
				{
					ListViewItem item = new ListViewItem(fileDir);
					string size="-";
					string created="?";
					string modified="?";
					if (Directory.Exists(fileDir))
					{
						item.ImageIndex=imgMan.GetFolderIconIndex(false);
						DirectoryInfo di=new DirectoryInfo(fileDir);
						if (di!=null)
						{
							created=di.CreationTime.ToString("yyyy:MM:dd");
							modified=di.LastWriteTime.ToString("yyyy:MM:dd");
						}
						di=null;
					}
					else
					{
						item.ImageIndex=imgMan.GetIconIndex(fileDir);
						FileInfo fi=new System.IO.FileInfo( fileDir);
						if (fi!=null)
						{
							size=CompareGroups.GetLengthKb(fi.Length);
							created=fi.CreationTime.ToString("yyyy:MM:dd");
							modified=fi.LastWriteTime.ToString("yyyy:MM:dd");
						}
						fi=null;
					}
					item.SubItems.Add(size);
					item.SubItems.Add(created);
					item.SubItems.Add(modified);
					return listFiles.Items.Add(item).Index;
				}
			}
			else
			{
				LogMan.Log(lstLog,"# Not found: " + fileDir,true);
			}
			return -1;
		}

		void mnuClose2_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		void btnPattAll_Click(object sender, System.EventArgs e)
		{
			this.txtPattern.Text="*.*";
		}

		/// <summary>
		/// Restores the saved fingerprint index, clamped to the combo's range; e.g. a stored 7 with
		/// four items becomes 3, and a negative value becomes 0. Any failure selects the first
		/// item.
		/// </summary>
		private void FileCompare_Load(object sender, System.EventArgs e)
		{
			try 
			{
				int method = Utils.config.GetInt(Config.COMP_METHOD,0);
				if (method < 0) 
					method = 0;
				if (method >= cmbFingerPrint.Items.Count) 
					method = cmbFingerPrint.Items.Count-1;
				cmbFingerPrint.SelectedIndex=method;
			}
			catch 
			{
				this.cmbFingerPrint.SelectedIndex=0;
			}
			this.Refresh();
			// start processor viewer
			this.pView = new ProcessorView(this.txtPView);
			pView.Start();
		}

		/// <summary>
		/// Shows the duplicate groups for checking. The returned IndexEntry list goes to
		/// ProcessSelected.
		/// </summary>
		void mnuSelect_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (h==null || h.Keys.Count <=0)
					throw new Exception("no entries");
				bool sortAgain=false;
				SelectFiles sf=new SelectFiles();
				ArrayList sel
					=sf.ConfirmHash(this,h,
					"Check the repeated files you want to remove. Each group is show in alternate color! [Index entries: "+h.Count+"]",sortAgain);
				this.ProcessSelected(sel);
			}
			catch (Exception ex)
			{
				ShowError(ex.Message);
			}
		}

		/// <summary>
		/// Optionally removes the checked paths from the index, then opens a group view of the same
		/// paths whether or not the removal was confirmed.
		/// </summary>
		void ProcessSelected(ArrayList l)
		{
			if (l==null || l.Count <=0)
			{
				Log("! No repeated files were selected to remove!");
				return ;
			}
			if (MessageBox.Show(this,"Remove selected files from index?"
				+"\r\n" + "(The real files will NOT be deleted!)"
				,brinotec.APP_NAME,MessageBoxButtons.YesNo,MessageBoxIcon.Question)== DialogResult.Yes)
			{
				RemoveSelected(l);
			}
			ArrayList repFi=new ArrayList();
			for (int cntrX=0; cntrX < l.Count; cntrX++)
			{
				IndexEntry ie=(IndexEntry)l[cntrX];
				if (ie == null)
					continue;
				if (ie.files==null)
					continue;
				for (int cntrFi=0; cntrFi < ie.files.Count; cntrFi++)
				{
					repFi.Add((string)ie.files[cntrFi]);
				}
			}
			if (repFi == null || repFi.Count < 0)
				return;
			CompareGroups cg=new CompareGroups();
			cg.panelMargin.BackgroundImage=panelMargin.BackgroundImage;
			cg.ShowFromFileList(this,repFi);
		}

		/// <summary>
		/// Removes each checked path from its key's list; removed counts every requested path, even
		/// one no longer present. A list left empty is replaced by null under the same key.
		/// </summary>
		void RemoveSelected(ArrayList l)
		{
			if (h==null)
				return;
			int removed=0;
			for (int cntrX=0; cntrX < l.Count; cntrX++)
			{
				IndexEntry ie=(IndexEntry)l[cntrX];
				if (ie==null || ie.key==null || ie.files==null)
					continue;
				ArrayList repeated=(ArrayList)h[ie.key];
				if (repeated==null)
					continue;
				for (int cntrFi=0; cntrFi < ie.files.Count; cntrFi++)
				{
					string f=(string)ie.files[cntrFi];
					removed+=1;
					repeated.Remove(f);
				}
				if (repeated.Count > 0)
					h[ie.key]=repeated;
				else
					h[ie.key]=null;
			}
			Log("! " + removed + " repeated selected files were removed from index!");
		}

		private void btnAddFile_Click(object sender, System.EventArgs e)
		{
			using(OpenFileDialog oDlg=new OpenFileDialog())
			{
				try 
				{
					oDlg.InitialDirectory=DirMan.GetCD();
					oDlg.Filter="All files (*.*)|*.*|A2 Files (*.a2)|*.a2|A2 Archive Files (*.belteren)|*.belteren";
					oDlg.FilterIndex=btnAddFileFI;
					oDlg.Multiselect=true;
					if (oDlg.ShowDialog()==DialogResult.OK)
					{
						btnAddFileFI=oDlg.FilterIndex;
						string[] files=oDlg.FileNames;
						if (files!=null && files.Length > 0)
						{
							DirMan.SetCD(files[0]);
							int cntrAdded=0;
							for (int cntrX=0; cntrX < files.Length; cntrX++)
							{
								if ( Add(files[cntrX]) >= 0)
									cntrAdded+=1;
							}
							Log("Added: " + cntrAdded + " file(s)");
						}
					}
				} 
				catch (Exception ex)
				{
					Utils.ShowError(this,ex.Message);
				}
			}
		}

		static int btnAddFileFI=1;

		void mnuLRAll_Click(object sender, System.EventArgs e)
		{
			listFiles.Items.Clear();
		}

		void mnuLRSel_Click(object sender, System.EventArgs e)
		{
			try 
			{
				ListView.SelectedListViewItemCollection its=this.listFiles.SelectedItems;
				if (its==null || its.Count<=0)
				{
					LogMan.LogErr(lstLog,"No files / dirs selected");
					return;
				}
				// The selected collection shrinks as items are removed, so the first element is
				// removed until none remain.
				while (its.Count>0)
				{
					listFiles.Items.Remove(its[0]);
				}
			}
			catch {}
		}

		void mnuLSort_Click(object sender, System.EventArgs e)
		{
			this.listFiles.Sort();
		}

		/// <summary>
		/// Menu items need an idle form: no comparison thread and btnCA1 enabled, which is false
		/// while export, import or copy runs. Paste is offered only when the clipboard holds text
		/// or dropped-file data.
		/// </summary>
		void contextMenuList_Popup(object sender, System.EventArgs e)
		{
			bool m=workThread==null && btnCA1.Enabled; 
			mnuLInvertSel.Enabled
				=m & listFiles.Items.Count>0;
			mnuSelectAll.Enabled
				=m & listFiles.Items.Count>0;
			mnuRemove.Enabled
				=m & listFiles.Items.Count>0;
			mnuCount.Enabled
					=m & listFiles.Items.Count>0;
			mnuLRAll.Enabled
				=m & listFiles.Items.Count>0;
			mnuLRSel.Enabled
				=m & listFiles.SelectedItems.Count>0;
			bool isClipData=false;
			IDataObject ri;
			try 
			{
				ri=Clipboard.GetDataObject();
				if (ri.GetDataPresent(DataFormats.Text) || ri.GetDataPresent(DataFormats.FileDrop))
					isClipData=true;
			} 
			catch
			{
				isClipData=false;
			}
			mnuPaste.Enabled=m && isClipData;

			bool hasSelected=listFiles.SelectedIndices.Count > 0;
			mnuCopySel.Enabled=m && hasSelected;
		}

		void mnuLInvertSel_Click(object sender, System.EventArgs e)
		{
			for (int cntrX=0; cntrX < listFiles.Items.Count; cntrX++)
			{
				listFiles.Items[cntrX].Selected=!listFiles.Items[cntrX].Selected;
			}
		}

		private void listFiles_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			IDataObject obj = e.Data;
			if (obj.GetDataPresent(DataFormats.FileDrop))
			{
				string[] s=(string[])obj.GetData(DataFormats.FileDrop);
				if (s!=null && s.Length>0)
				{
					for (int cntrX = 0 ; cntrX < s.Length ;cntrX++)
						Add(s[cntrX]);
				}
			}
		}

		private void listFiles_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			e.Effect=DragDropEffects.Copy;
		}

		void mnuCopySel_Click(object sender, System.EventArgs e)
		{
			try
			{
				StringBuilder x=new StringBuilder();
				for (int cntrX=0; cntrX < listFiles.SelectedItems.Count; cntrX++)
					x.Append(listFiles.SelectedItems[cntrX].Text).Append(Environment.NewLine);
				Clip.SetData(x.ToString());
			} 
			catch (Exception ex)
			{
				Utils.ShowError(this,ex.Message);
			}
		}

		/// <summary>
		/// Each path from the clipboard is trimmed of spaces, tabs and line breaks before Add, and
		/// empty lines are ignored.
		/// </summary>
		void mnuPaste_Click(object sender, System.EventArgs e)
		{
			try 
			{
				string[] files=Create.GetFilesFromClip();
				if (files==null)
					return;
				for (int cntrX=0; cntrX < files.Length; cntrX++)
				{
					if (files[cntrX]!=null)
					{
						string f=files[cntrX].Trim(new char[]{' ','\r','\t','\n'});
						if (f.Length>0)
							Add(f);
					}
				}
				
			} 
			catch (Exception ex)
			{
				Utils.ShowError(this,ex.Message);
			}
		}

		void contextMenu2_Popup(object sender, System.EventArgs e)
		{
			this.mnuClearLog.Enabled=workThread==null && lstLog.Items.Count>0;
			mnuMinLog.Enabled=splitter1.Enabled;
		}
		
		void mnuClearLog_Click(object sender, System.EventArgs e)
		{
			try 
			{
				lstLog.Items.Clear();
				txtStatus.Text=string.Empty;
			}
			catch 
			{
			}
		}

		private void mnuSelectAll_Click(object sender, System.EventArgs e)
		{
			if (listFiles.Items==null)
				return;
			for (int cntrX=0; cntrX < listFiles.Items.Count; cntrX++)
			{
				listFiles.Items[cntrX].Selected=true;
			}
		}

		/// <summary>
		/// Shows repeated paths grouped by folder through CompareGroups; Yes leaves out the first
		/// file of each group and No the last.
		/// </summary>
		void mnuSelectGroups_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (h==null || h.Keys.Count <=0)
					throw new Exception("no entries");
				bool keepFirst=true;
				if (h!=null && h.Count > 0)
				{
					DialogResult dr=MessageBox.Show(this,
						"Group repeated file paths?"
						+ "\r\n\r\n" + "Select:"
						+ "\r\n" + "\tYes - group, without first in the repeated entries"
						+ "\r\n" + "\tNo - group, without last file in the repeated entries"
						+ "\r\n" + "\tCancel - cancel this action"
						,brinotec.APP_NAME,MessageBoxButtons.YesNoCancel,MessageBoxIcon.Question);
					if (dr==DialogResult.Cancel)
						return;
					if (dr==DialogResult.No)
						keepFirst=false;
					CompareGroups cg=new CompareGroups();
					cg.panelMargin.BackgroundImage=panelMargin.BackgroundImage;
					cg.ShowRepDirs(this,h,keepFirst);
				}
			}
			catch (Exception ex)
			{
				ShowError(ex.Message);
			}
		}

		private void mnuExit_Click(object sender, System.EventArgs e)
		{
			Utils.mainForm.ExitApp();
		}

		private void mnuRawPreview_Click(object sender, System.EventArgs e)
		{
			brinotec.RawPreview(this);
		}

		private void chkExpandZip_CheckedChanged(object sender, System.EventArgs e)
		{
			if (chkExpandZip.Checked)
				Log("File filter has no effect on zip files. All zip entries will be processed!");
		}

		/// <summary>
		/// Keeps the splitter visible: once it sits within 90 pixels of the bottom it is moved to
		/// 100 pixels above it, except while minimised.
		/// </summary>
		private void FileCompare_Resize(object sender, System.EventArgs e)
		{
			if (splitter1.Location.Y > this.ClientRectangle.Height - 90 && this.WindowState!= FormWindowState.Minimized)
			{
				splitter1.SplitPosition=this.ClientRectangle.Height - 100;
			}
		}

		private void mnuFile_Popup(object sender, System.EventArgs e)
		{
			mnuEnableEnc.Checked=Utils.config.GetBool(Config.COMPARE_ENCRYPT_IDX,false);
		}

		/// <summary>
		/// Toggles index encryption and saves it at once in the config, which ExportIndex and
		/// ImportIndex read on each run.
		/// </summary>
		private void mnuEnableEnc_Click(object sender, System.EventArgs e)
		{
			mnuEnableEnc.Checked=!mnuEnableEnc.Checked;
			Utils.config.SetBool(Config.COMPARE_ENCRYPT_IDX,mnuEnableEnc.Checked);
		}

		/// <summary>
		/// Exceptions thrown while processing window messages are swallowed so they do not reach
		/// the message loop.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			try 
			{
				base.WndProc (ref m);
			}
			catch
			{}
		}

		/// <summary>
		/// False only when the index has entries and the user answers No; switching to another tool
		/// goes ahead otherwise.
		/// </summary>
		bool AskForIndex()
		{
			if (h!=null && h.Count>0
				&& MessageBox.Show(this,
					"Compare index will be lost if you change the action!"+"\r\n"
					+"(Export index if you want to save it!)"+"\r\n\r\n"
					+"Do you want to continue?"
					,brinotec.APP_NAME
					,MessageBoxButtons.YesNo
					,MessageBoxIcon.Warning) == DialogResult.No
				)
				return false;
			return true;
		}
		private void btnCA1_Click(object sender, System.EventArgs e)
		{
			if (!AskForIndex())
				return;
			ralrarex.Create.ShowTool(this,this.listFiles,null,ralrarex.Create.MODE_CREATE,false);
		}

		private void btnCA2_Click(object sender, System.EventArgs e)
		{
			if (!AskForIndex())
				return;
			ralrarex.Create.ShowTool(this,this.listFiles,null,ralrarex.Create.MODE_DELETE,false);
		}

		private void btnCA3_Click(object sender, System.EventArgs e)
		{
			if (!AskForIndex())
				return;
			ralrarex.Create.ShowTool(this,this.listFiles,null,ralrarex.Create.MODE_ENCRYPT,false);
		}

		private void btnExit_Click(object sender, System.EventArgs e)
		{
			Utils.mainForm.ExitApp();		
		}

		int lastColClicked=0;
		bool lastColDesc=false;
		/// <summary>
		/// Clicking the same column again flips the order; a new column starts ascending. Columns 2
		/// and 3 hold dates and are marked so the comparer sorts them as dates.
		/// </summary>
		private void listFiles_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
		{
			try
			{
				if (this.lastColClicked == e.Column)
				{
					this.lastColDesc=!this.lastColDesc;
				}
				else
				{
					this.lastColDesc=false;
				}
				SelectFiles.ListComparer lc=new SelectFiles.ListComparer(e.Column,this.lastColDesc);
                lc.dateColIdx1 = 2;
                lc.dateColIdx2 = 3;
                this.listFiles.ListViewItemSorter=lc; 
				this.lastColClicked=e.Column;
			}
			catch
			{
			}
		}

		private void cmbFingerPrint_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				Utils.config.SetInt(Config.COMP_METHOD,cmbFingerPrint.SelectedIndex);
			}
			catch
			{}
		}

		private void mnuOpenDirHistory_Click(object sender, System.EventArgs e)
		{
			try 
			{
				string file=DirMan.GetHistoryDir(this);
				if (file!=null)
				{
					this.Add(file);
				}
			} 
			catch 
			{
			}
		}

		private void mnuCount_Click(object sender, System.EventArgs e)
		{
			Create.ShowCountItems(this,listFiles);
		}

		/// <summary>
		/// Moves the splitter to 60 pixels above the bottom, leaving only a small strip for the
		/// log.
		/// </summary>
		private void mnuMinLog_Click(object sender, System.EventArgs e)
		{
			splitter1.SplitPosition=this.ClientRectangle.Height - 60;
		}
		
		private void btnClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

        /// <summary>
        /// Path used in place of real names when an index is exported or imported without file
        /// names; CopyRepHash never copies it.
        /// </summary>
        public static readonly string NO_FILE="-";

		/// <summary>
		/// Header prefix naming the fingerprint method in index files; export writes it and import
		/// compares the value that follows it.
		/// </summary>
		private static readonly string HASHPREFIX="# $HASHMETHOD=";
		private static readonly string baseText="Find Equal Files";
	}
}
