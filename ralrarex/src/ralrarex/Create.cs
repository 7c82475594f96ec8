/*
 * Implements one window that handles three jobs, chosen by its mode: packing listed files and
 * folders into a new or existing archive, encrypting or decrypting them into an output folder, or
 * wiping them. The user fills lstFiles through Add, from file dialogs, drag-and-drop, the
 * clipboard, or another window's list via ShowTool. btnCreate_Click then checks the input, asks
 * for keys and target paths, and starts DoWork on a background thread. DoWork hands off to
 * DoCreateWork, DoEncryptWork or DoDeleteWork, which scan the list, check disk space, and report
 * through SetProgressValue and LogData. While a job runs, the same button goes through CanStop,
 * and EnableAll toggles the controls around every run.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using System.Text;
using a2;
using belteren;
using a2.Zip;
using quaronix.dirutils;
using System.Diagnostics;
using System.Threading;

namespace ralrarex
{
	/// <summary>
	/// Several checkboxes change meaning with the mode. In create mode chkDecrypt is relabelled
	/// Append; in encrypt mode it means Decrypt. In delete mode chkExpandZip becomes the fast wipe
	/// option. chkExtractRecode, btnRecodeOldKey and the wipe checkboxes are shown only in encrypt
	/// mode. While a job runs, btnAddFiles.Enabled is false, so progress and menu code read it as
	/// an idle flag.
	/// </summary>
	public sealed class Create : Form
	{
		private System.Windows.Forms.Button btnAddDir;
		private System.Windows.Forms.Button btnAddFiles;
		private System.Windows.Forms.Button btnCreate;
		private System.Windows.Forms.Button btnComment;
		private ralrarex.vbmenu.IconContextMenu contextMenu1;
		private ralrarex.vbmenu.IconMenuItem mnuClearLog;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel2;
		private MListView listLog;
		private System.Windows.Forms.ColumnHeader Data;
		private ralrarex.vbmenu.IconContextMenu contextMenu2;
		private ralrarex.vbmenu.IconMenuItem mnuListAddPaste;
		private ralrarex.vbmenu.IconMenuItem mnuLFReplaceParent;
		private ralrarex.vbmenu.IconMenuItem mnuLFRemoveAll;
		private System.Windows.Forms.CheckBox chkCreateStopError;
		private System.Windows.Forms.CheckBox chkDecrypt;
		private System.Windows.Forms.CheckBox chkExtractRecode;
		private System.Windows.Forms.Button btnRecodeOldKey;
		private ralrarex.vbmenu.IconMenuItem mnuCopy;
		private ralrarex.vbmenu.IconMenuItem menuItem2;
		private ralrarex.vbmenu.IconMenuItem mnuInvertSelection;
		private ralrarex.vbmenu.IconMenuItem mnuAction;
		private ralrarex.vbmenu.IconMenuItem mnuArchive;
		private ralrarex.vbmenu.IconMenuItem mnuDelete;
		private ralrarex.vbmenu.IconMenuItem mnuEncrypt;
		private ralrarex.vbmenu.IconMenuItem mnuArchSel;
		private ralrarex.vbmenu.IconMenuItem mnuDelSel;
		private ralrarex.vbmenu.IconMenuItem mnuEncSel;
		private ralrarex.vbmenu.IconMenuItem mnuActionSel;
		private ralrarex.vbmenu.IconMenuItem mnuExplore;
		private ralrarex.vbmenu.IconMenuItem menuItem4;
		private ralrarex.vbmenu.IconMenuItem menuItem1;
		private ralrarex.vbmenu.IconMenuItem menuItem5;
		private System.Windows.Forms.CheckBox chkExpandZip;
		private System.Windows.Forms.Splitter splitter1;

		private System.ComponentModel.IContainer components;
		private ralrarex.vbmenu.IconMenuItem mnuLFRemSel;
		private ralrarex.vbmenu.IconMenuItem mnuLFRem;
		private System.Windows.Forms.Panel panelMargin;
		private ImageListMan imgMan;
		internal System.Windows.Forms.PictureBox pictureBoxDelete;
		private System.Windows.Forms.PictureBox pictureBoxEncrypt;

		/// <summary>
		/// Suggested name for the save dialog; both archive dialogs overwrite it with the file the
		/// user picks.
		/// </summary>
		internal string lastArFile;
		/// <summary>
		/// In create mode this is the archive file; in encrypt mode it holds the chosen output
		/// directory instead.
		/// </summary>
		private string arFile;

		/// <summary>
		/// These are static so the chosen filter index carries over to every later window of this
		/// type.
		/// </summary>
		private static int btnAddFilesFI = 1;
		private static int GetArFileOpenFI = 1;

		private System.Windows.Forms.TextBox txtStatus;
		/// <summary>
		/// Source of the key for create and encrypt jobs; the jobs read keyMan.key after GetKey has
		/// filled it.
		/// </summary>
		private KeyMan keyMan;
		/// <summary>
		/// Null means no comment was chosen, in which case DoCreateWork leaves the archive comment
		/// untouched.
		/// </summary>
		private string comment;
		private ralrarex.vbmenu.IconMenuItem mnuSelectAll;
		private System.Windows.Forms.ProgressBar progressBar;
		private ralrarex.vbmenu.IconContextMenu contextMenuExit;
		private ralrarex.vbmenu.IconMenuItem mnuExit;
		private System.Windows.Forms.ColumnHeader columnPath;

		/// <summary>
		/// Non-null while a job runs; CanStop, the Start/Stop button and the closing handler test
		/// it to decide whether a job must be stopped first.
		/// </summary>
		private Thread workThread;

		internal static readonly int MODE_CREATE = 1;
		internal static readonly int MODE_DELETE = 2;
		internal static readonly int MODE_ENCRYPT = 3;
		/// <summary>
		/// Holds one of the MODE_ values; every branch on create, delete or encrypt behaviour reads
		/// this field.
		/// </summary>
		internal int mode;

		/// <summary>
		/// DateTime ticks taken when DoWork starts; LogEndTime turns the difference into elapsed
		/// time.
		/// </summary>
		private long startTime;

		private MListView lstFiles;
		private System.Windows.Forms.Button btnCA1;
		private System.Windows.Forms.Button btnCA2;
		private System.Windows.Forms.Button btnExit;
		/// <summary>
		/// Writer of the running create job, kept in a field so a user stop can still reach it in
		/// DoCreateAbortThread.
		/// </summary>
		belteren.BELTERENModify aw;

		/// <summary>
		/// When set, a delete run skips the confirmation box and closes the window if no file
		/// failed.
		/// </summary>
		internal bool DeleteCloseOnNoError;
		/// <summary>
		/// Error text is built on the worker by ShowErrors and read on the UI thread by
		/// ShowDeleteErrors, so both live in fields.
		/// </summary>
		string deleteErrors;
		string deleteErrorsTitle;
		/// <summary>
		/// Wiper of the running delete job, kept so a stop can call RemoveLastDissolveFile on it.
		/// </summary>
		private DeleteFile df;
		/// <summary>
		/// Starts at (-1, -1), so GetItemAt finds no item until the first mouse event on lstFiles.
		/// </summary>
		private System.Drawing.Point lastPoint = new Point (-1, -1);

		private static readonly string deleteTitle = "Secure File Wiper - ";
		private static readonly string encryptTitle = "Encrypt Files - ";

		/// <summary>
		/// Either "Create" or "Modify", switched by the Append checkbox and reused in the button
		/// text and window title.
		/// </summary>
		private string CREATE_TEXT = "Create";

		/// <summary>
		/// Second key, used only for recode in encrypt mode; it is created the first time the Old
		/// Key button is pressed.
		/// </summary>
		private KeyMan extractRecodeOldKey;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.PictureBox pictureBoxCA;
		private System.Windows.Forms.Button btnCACompare;
		private System.Windows.Forms.ColumnHeader columnSize;
		private System.Windows.Forms.ColumnHeader columnCreate;
		private System.Windows.Forms.ColumnHeader columnModified;
		/// <summary>
		/// The last sorted column and its direction; a second click on the same column reverses the
		/// order.
		/// </summary>
		int lastColClicked;
		bool lastColDesc;
		private System.Windows.Forms.CheckBox chkEncWipe;
		private System.Windows.Forms.CheckBox chkEncWipeFast;
		private System.Windows.Forms.Button btnCAFiles;
		private ralrarex.vbmenu.IconContextMenu iconContextMenuFiles;
		private ProcessorView pView;
		private ralrarex.vbmenu.IconMenuItem mnuAJoin;
		private ralrarex.vbmenu.IconMenuItem mnuAUnzip;
		private ralrarex.vbmenu.IconMenuItem mnuAGroup;
		private ralrarex.vbmenu.IconMenuItem mnuAInfo;
		private ralrarex.vbmenu.IconMenuItem mnuAPreviewImgs;
		private ralrarex.vbmenu.IconContextMenu iconContextMenuDir;
		private ralrarex.vbmenu.IconMenuItem mnuOpenDirHistory;
		private ralrarex.vbmenu.IconMenuItem menuItem3;
		/// <summary>
		/// Starts at 2000, which is above the 500 threshold in SetListContextSize, so the first
		/// call computes a real width.
		/// </summary>
		internal static int listWidth = 2000;
		private System.Windows.Forms.Label txtPView;

		/// <summary>
		/// One per window, so create jobs of two windows keep their own; DoCreateWork sets it
		/// before each top-level folder is walked.
		/// </summary>
		private string baseDir = null;
		private ralrarex.vbmenu.IconMenuItem mnuCount;
		private ralrarex.vbmenu.IconMenuItem menuItem7;

		private ralrarex.vbmenu.IconMenuItem mnuMinLog;
		
		#region Properties

		/// <summary>
		/// The setter keeps the parent of the given folder, with its trailing separator. For
		/// example, "C:\data\photos\" loses its last "\", the last separator is at index 7, and the
		/// result is "C:\data\". As a result, archive names keep the top folder's own name.
		/// </summary>
		private string BaseDir
		{
			get {return baseDir;}
			set
			{
				if (value.EndsWith (Path.DirectorySeparatorChar.ToString()))
					value = value.Substring (0, value.Length - 1);
				int start = value.LastIndexOf (Path.DirectorySeparatorChar);
				if (start > 0)
					value = value.Substring (0, start + 1);
				baseDir = value;
			}
		}

		/// <summary>
		/// Cuts baseDir off the front of a full path. With baseDir "C:\data\", the path
		/// "C:\data\photos\a.jpg" becomes "photos\a.jpg". It requires that the path starts with
		/// baseDir.
		/// </summary>
		private string GetName (string file)
		{
			return file.Substring (baseDir.Length, file.Length - baseDir.Length);
		}

		#endregion

		#region Constructors & Dispose

		public Create()
		{
			InitializeComponent();
			// Create mode is the default; PrepareDeleteMode and PrepareEncryptMode switch it.
			mode = MODE_CREATE;
			keyMan = new KeyMan();
			imgMan = new ImageListMan();
			lstFiles.SmallImageList = imgMan.images;
			this.Icon = Utils.mainForm.Icon;
			contextMenu1.IconImageList = Utils.mainForm.imageListMenu;
			contextMenu2.IconImageList = Utils.mainForm.imageListMenu;
			contextMenuExit.IconImageList = Utils.mainForm.imageListMenu;
			iconContextMenuDir.IconImageList = Utils.mainForm.imageListMenu;
			iconContextMenuFiles.IconImageList = Utils.mainForm.imageListMenu;
		}

		/// <summary>
		/// Any exception during disposal is swallowed, so closing the window cannot fail here.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			try
			{
				if( disposing )
					if (components != null)
					{
						components.Dispose();
					}
				base.Dispose( disposing );
			}
			catch {}
		}

		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Create));
			this.contextMenu2 = new ralrarex.vbmenu.IconContextMenu();
			this.mnuSelectAll = new ralrarex.vbmenu.IconMenuItem();
			this.mnuInvertSelection = new ralrarex.vbmenu.IconMenuItem();
			this.mnuLFRem = new ralrarex.vbmenu.IconMenuItem();
			this.mnuLFRemoveAll = new ralrarex.vbmenu.IconMenuItem();
			this.mnuLFRemSel = new ralrarex.vbmenu.IconMenuItem();
			this.menuItem1 = new ralrarex.vbmenu.IconMenuItem();
			this.mnuCopy = new ralrarex.vbmenu.IconMenuItem();
			this.mnuListAddPaste = new ralrarex.vbmenu.IconMenuItem();
			this.menuItem2 = new ralrarex.vbmenu.IconMenuItem();
			this.mnuAction = new ralrarex.vbmenu.IconMenuItem();
			this.mnuArchive = new ralrarex.vbmenu.IconMenuItem();
			this.mnuDelete = new ralrarex.vbmenu.IconMenuItem();
			this.mnuEncrypt = new ralrarex.vbmenu.IconMenuItem();
			this.menuItem5 = new ralrarex.vbmenu.IconMenuItem();
			this.mnuActionSel = new ralrarex.vbmenu.IconMenuItem();
			this.mnuArchSel = new ralrarex.vbmenu.IconMenuItem();
			this.mnuDelSel = new ralrarex.vbmenu.IconMenuItem();
			this.mnuEncSel = new ralrarex.vbmenu.IconMenuItem();
			this.menuItem4 = new ralrarex.vbmenu.IconMenuItem();
			this.mnuExplore = new ralrarex.vbmenu.IconMenuItem();
			this.mnuLFReplaceParent = new ralrarex.vbmenu.IconMenuItem();
			this.menuItem7 = new ralrarex.vbmenu.IconMenuItem();
			this.mnuCount = new ralrarex.vbmenu.IconMenuItem();
			this.btnAddDir = new System.Windows.Forms.Button();
			this.iconContextMenuDir = new ralrarex.vbmenu.IconContextMenu();
			this.mnuOpenDirHistory = new ralrarex.vbmenu.IconMenuItem();
			this.btnAddFiles = new System.Windows.Forms.Button();
			this.btnCreate = new System.Windows.Forms.Button();
			this.btnComment = new System.Windows.Forms.Button();
			this.contextMenu1 = new ralrarex.vbmenu.IconContextMenu();
			this.mnuClearLog = new ralrarex.vbmenu.IconMenuItem();
			this.mnuMinLog = new ralrarex.vbmenu.IconMenuItem();
			this.btnClose = new System.Windows.Forms.Button();
			this.contextMenuExit = new ralrarex.vbmenu.IconContextMenu();
			this.mnuExit = new ralrarex.vbmenu.IconMenuItem();
			this.panel1 = new System.Windows.Forms.Panel();
			this.chkEncWipeFast = new System.Windows.Forms.CheckBox();
			this.chkEncWipe = new System.Windows.Forms.CheckBox();
			this.lstFiles = new ralrarex.MListView();
			this.columnPath = new System.Windows.Forms.ColumnHeader();
			this.columnSize = new System.Windows.Forms.ColumnHeader();
			this.columnCreate = new System.Windows.Forms.ColumnHeader();
			this.columnModified = new System.Windows.Forms.ColumnHeader();
			this.chkExpandZip = new System.Windows.Forms.CheckBox();
			this.chkExtractRecode = new System.Windows.Forms.CheckBox();
			this.chkDecrypt = new System.Windows.Forms.CheckBox();
			this.chkCreateStopError = new System.Windows.Forms.CheckBox();
			this.btnRecodeOldKey = new System.Windows.Forms.Button();
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.panel2 = new System.Windows.Forms.Panel();
			this.listLog = new ralrarex.MListView();
			this.Data = new System.Windows.Forms.ColumnHeader();
			this.txtStatus = new System.Windows.Forms.TextBox();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.panelMargin = new System.Windows.Forms.Panel();
			this.txtPView = new System.Windows.Forms.Label();
			this.btnCAFiles = new System.Windows.Forms.Button();
			this.iconContextMenuFiles = new ralrarex.vbmenu.IconContextMenu();
			this.mnuAJoin = new ralrarex.vbmenu.IconMenuItem();
			this.mnuAUnzip = new ralrarex.vbmenu.IconMenuItem();
			this.mnuAGroup = new ralrarex.vbmenu.IconMenuItem();
			this.mnuAInfo = new ralrarex.vbmenu.IconMenuItem();
			this.menuItem3 = new ralrarex.vbmenu.IconMenuItem();
			this.mnuAPreviewImgs = new ralrarex.vbmenu.IconMenuItem();
			this.btnCACompare = new System.Windows.Forms.Button();
			this.pictureBoxCA = new System.Windows.Forms.PictureBox();
			this.btnExit = new System.Windows.Forms.Button();
			this.btnCA2 = new System.Windows.Forms.Button();
			this.btnCA1 = new System.Windows.Forms.Button();
			this.pictureBoxEncrypt = new System.Windows.Forms.PictureBox();
			this.pictureBoxDelete = new System.Windows.Forms.PictureBox();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.panelMargin.SuspendLayout();
			this.SuspendLayout();
			// 
			// contextMenu2
			// 
			this.contextMenu2.IconImageList = null;
			this.contextMenu2.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
			this.mnuSelectAll,
			this.mnuInvertSelection,
			this.mnuLFRem,
			this.menuItem1,
			this.mnuCopy,
			this.mnuListAddPaste,
			this.menuItem2,
			this.mnuAction,
			this.menuItem4,
			this.mnuExplore,
			this.mnuLFReplaceParent,
			this.menuItem7,
			this.mnuCount});
			this.contextMenu2.Popup += new System.EventHandler(this.contextMenu2_Popup);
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
			// mnuInvertSelection
			// 
			this.mnuInvertSelection.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuInvertSelection.IconIndex = -1;
			this.mnuInvertSelection.Index = 1;
			this.mnuInvertSelection.OwnerDraw = true;
			this.mnuInvertSelection.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftI;
			this.mnuInvertSelection.Tag = "";
			this.mnuInvertSelection.Text = "Invert Selection";
			this.mnuInvertSelection.Click += new System.EventHandler(this.mnuInvertSelection_Click);
			// 
			// mnuLFRem
			// 
			this.mnuLFRem.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuLFRem.IconIndex = 32;
			this.mnuLFRem.Index = 2;
			this.mnuLFRem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
			this.mnuLFRemoveAll,
			this.mnuLFRemSel});
			this.mnuLFRem.OwnerDraw = true;
			this.mnuLFRem.Tag = "";
			this.mnuLFRem.Text = "Remove";
			// 
			// mnuLFRemoveAll
			// 
			this.mnuLFRemoveAll.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuLFRemoveAll.IconIndex = 35;
			this.mnuLFRemoveAll.Index = 0;
			this.mnuLFRemoveAll.OwnerDraw = true;
			this.mnuLFRemoveAll.Tag = "";
			this.mnuLFRemoveAll.Text = "All";
			this.mnuLFRemoveAll.Click += new System.EventHandler(this.mnuLFRemoveAll_Click);
			// 
			// mnuLFRemSel
			// 
			this.mnuLFRemSel.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuLFRemSel.IconIndex = 34;
			this.mnuLFRemSel.Index = 1;
			this.mnuLFRemSel.OwnerDraw = true;
			this.mnuLFRemSel.Tag = "";
			this.mnuLFRemSel.Text = "Selected";
			this.mnuLFRemSel.Click += new System.EventHandler(this.mnuLFRemSel_Click);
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
			// mnuCopy
			// 
			this.mnuCopy.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuCopy.IconIndex = 9;
			this.mnuCopy.Index = 4;
			this.mnuCopy.OwnerDraw = true;
			this.mnuCopy.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftC;
			this.mnuCopy.Tag = "";
			this.mnuCopy.Text = "Copy Selected";
			this.mnuCopy.Click += new System.EventHandler(this.mnuCopy_Click);
			// 
			// mnuListAddPaste
			// 
			this.mnuListAddPaste.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuListAddPaste.IconIndex = 6;
			this.mnuListAddPaste.Index = 5;
			this.mnuListAddPaste.OwnerDraw = true;
			this.mnuListAddPaste.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftV;
			this.mnuListAddPaste.Tag = "";
			this.mnuListAddPaste.Text = "Paste";
			this.mnuListAddPaste.Click += new System.EventHandler(this.mnuListAddPaste_Click);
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
			// mnuAction
			// 
			this.mnuAction.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuAction.IconIndex = 81;
			this.mnuAction.Index = 7;
			this.mnuAction.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
			this.mnuArchive,
			this.mnuDelete,
			this.mnuEncrypt,
			this.menuItem5,
			this.mnuActionSel});
			this.mnuAction.OwnerDraw = true;
			this.mnuAction.Tag = "";
			this.mnuAction.Text = "Change Action";
			// 
			// mnuArchive
			// 
			this.mnuArchive.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuArchive.IconIndex = 2;
			this.mnuArchive.Index = 0;
			this.mnuArchive.OwnerDraw = true;
			this.mnuArchive.Tag = "";
			this.mnuArchive.Text = "Archive";
			this.mnuArchive.Click += new System.EventHandler(this.mnuArchive_Click);
			// 
			// mnuDelete
			// 
			this.mnuDelete.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuDelete.IconIndex = 3;
			this.mnuDelete.Index = 1;
			this.mnuDelete.OwnerDraw = true;
			this.mnuDelete.Tag = "";
			this.mnuDelete.Text = "Delete";
			this.mnuDelete.Click += new System.EventHandler(this.mnuDelete_Click);
			// 
			// mnuEncrypt
			// 
			this.mnuEncrypt.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuEncrypt.IconIndex = 4;
			this.mnuEncrypt.Index = 2;
			this.mnuEncrypt.OwnerDraw = true;
			this.mnuEncrypt.Tag = "";
			this.mnuEncrypt.Text = "Encrypt";
			this.mnuEncrypt.Click += new System.EventHandler(this.mnuEncrypt_Click);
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
			// mnuActionSel
			// 
			this.mnuActionSel.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuActionSel.IconIndex = 34;
			this.mnuActionSel.Index = 4;
			this.mnuActionSel.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
			this.mnuArchSel,
			this.mnuDelSel,
			this.mnuEncSel});
			this.mnuActionSel.OwnerDraw = true;
			this.mnuActionSel.Tag = "";
			this.mnuActionSel.Text = "Selected";
			// 
			// mnuArchSel
			// 
			this.mnuArchSel.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuArchSel.IconIndex = 2;
			this.mnuArchSel.Index = 0;
			this.mnuArchSel.OwnerDraw = true;
			this.mnuArchSel.Tag = "";
			this.mnuArchSel.Text = "Archive";
			this.mnuArchSel.Click += new System.EventHandler(this.mnuArchSel_Click);
			// 
			// mnuDelSel
			// 
			this.mnuDelSel.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuDelSel.IconIndex = 3;
			this.mnuDelSel.Index = 1;
			this.mnuDelSel.OwnerDraw = true;
			this.mnuDelSel.Tag = "";
			this.mnuDelSel.Text = "Delete";
			this.mnuDelSel.Click += new System.EventHandler(this.mnuDelSel_Click);
			// 
			// mnuEncSel
			// 
			this.mnuEncSel.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuEncSel.IconIndex = 4;
			this.mnuEncSel.Index = 2;
			this.mnuEncSel.OwnerDraw = true;
			this.mnuEncSel.Tag = "";
			this.mnuEncSel.Text = "Encrypt";
			this.mnuEncSel.Click += new System.EventHandler(this.mnuEncSel_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.menuItem4.IconIndex = -1;
			this.menuItem4.Index = 8;
			this.menuItem4.OwnerDraw = true;
			this.menuItem4.Tag = "";
			this.menuItem4.Text = "-";
			// 
			// mnuExplore
			// 
			this.mnuExplore.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuExplore.IconIndex = 33;
			this.mnuExplore.Index = 9;
			this.mnuExplore.OwnerDraw = true;
			this.mnuExplore.Tag = "";
			this.mnuExplore.Text = "Explore";
			this.mnuExplore.Click += new System.EventHandler(this.mnuExplore_Click);
			// 
			// mnuLFReplaceParent
			// 
			this.mnuLFReplaceParent.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuLFReplaceParent.IconIndex = 90;
			this.mnuLFReplaceParent.Index = 10;
			this.mnuLFReplaceParent.OwnerDraw = true;
			this.mnuLFReplaceParent.Shortcut = System.Windows.Forms.Shortcut.CtrlP;
			this.mnuLFReplaceParent.Tag = "";
			this.mnuLFReplaceParent.Text = "Replace with Parent Dir";
			this.mnuLFReplaceParent.Click += new System.EventHandler(this.mnuLFReplaceParent_Click);
			// 
			// menuItem7
			// 
			this.menuItem7.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.menuItem7.IconIndex = -1;
			this.menuItem7.Index = 11;
			this.menuItem7.OwnerDraw = true;
			this.menuItem7.Tag = "";
			this.menuItem7.Text = "-";
			// 
			// mnuCount
			// 
			this.mnuCount.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuCount.IconIndex = 34;
			this.mnuCount.Index = 12;
			this.mnuCount.OwnerDraw = true;
			this.mnuCount.Tag = "";
			this.mnuCount.Text = "Count Items";
			this.mnuCount.Click += new System.EventHandler(this.mnuCount_Click);
			// 
			// btnAddDir
			// 
			this.btnAddDir.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnAddDir.ContextMenu = this.iconContextMenuDir;
			this.btnAddDir.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnAddDir.ForeColor = System.Drawing.Color.Black;
			this.btnAddDir.Image = ((System.Drawing.Bitmap)(resources.GetObject("btnAddDir.Image")));
			this.btnAddDir.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnAddDir.Location = new System.Drawing.Point(376, 32);
			this.btnAddDir.Name = "btnAddDir";
			this.btnAddDir.Size = new System.Drawing.Size(80, 20);
			this.btnAddDir.TabIndex = 8;
			this.btnAddDir.Text = "Add Folder";
			this.btnAddDir.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.btnAddDir.Click += new System.EventHandler(this.btnAddDir_Click);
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
			// btnAddFiles
			// 
			this.btnAddFiles.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnAddFiles.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnAddFiles.ForeColor = System.Drawing.Color.Black;
			this.btnAddFiles.Image = ((System.Drawing.Bitmap)(resources.GetObject("btnAddFiles.Image")));
			this.btnAddFiles.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnAddFiles.Location = new System.Drawing.Point(376, 8);
			this.btnAddFiles.Name = "btnAddFiles";
			this.btnAddFiles.Size = new System.Drawing.Size(80, 20);
			this.btnAddFiles.TabIndex = 7;
			this.btnAddFiles.Text = "Add Files";
			this.btnAddFiles.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.btnAddFiles.Click += new System.EventHandler(this.btnAddFiles_Click);
			// 
			// btnCreate
			// 
			this.btnCreate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCreate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnCreate.ForeColor = System.Drawing.Color.Black;
			this.btnCreate.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnCreate.Location = new System.Drawing.Point(376, 80);
			this.btnCreate.Name = "btnCreate";
			this.btnCreate.Size = new System.Drawing.Size(80, 20);
			this.btnCreate.TabIndex = 10;
			this.btnCreate.Text = "Create";
			this.btnCreate.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.toolTip1.SetToolTip(this.btnCreate, "Start / Stop");
			this.btnCreate.Click += new System.EventHandler(this.btnCreate_Click);
			// 
			// btnComment
			// 
			this.btnComment.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnComment.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnComment.ForeColor = System.Drawing.Color.Black;
			this.btnComment.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnComment.Location = new System.Drawing.Point(376, 56);
			this.btnComment.Name = "btnComment";
			this.btnComment.Size = new System.Drawing.Size(80, 20);
			this.btnComment.TabIndex = 9;
			this.btnComment.Text = "Comment";
			this.btnComment.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.btnComment.Click += new System.EventHandler(this.btnComment_Click);
			// 
			// contextMenu1
			// 
			this.contextMenu1.IconImageList = null;
			this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
			this.mnuClearLog,
			this.mnuMinLog});
			this.contextMenu1.Popup += new System.EventHandler(this.contextMenu1_Popup);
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
			// btnClose
			// 
			this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnClose.ContextMenu = this.contextMenuExit;
			this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnClose.ForeColor = System.Drawing.Color.Black;
			this.btnClose.Location = new System.Drawing.Point(376, 104);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(80, 20);
			this.btnClose.TabIndex = 11;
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
			this.mnuExit.Text = "Exit Lumo\'s Archiver";
			this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
			// 
			// panel1
			// 
			this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
			this.chkEncWipeFast,
			this.chkEncWipe,
			this.lstFiles,
			this.chkExpandZip,
			this.chkExtractRecode,
			this.chkDecrypt,
			this.chkCreateStopError,
			this.btnComment,
			this.btnClose,
			this.btnAddDir,
			this.btnCreate,
			this.btnAddFiles,
			this.btnRecodeOldKey});
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(50, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(467, 160);
			this.panel1.TabIndex = 0;
			// 
			// chkEncWipeFast
			// 
			this.chkEncWipeFast.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.chkEncWipeFast.ForeColor = System.Drawing.Color.Black;
			this.chkEncWipeFast.Location = new System.Drawing.Point(408, 136);
			this.chkEncWipeFast.Name = "chkEncWipeFast";
			this.chkEncWipeFast.Size = new System.Drawing.Size(48, 16);
			this.chkEncWipeFast.TabIndex = 6;
			this.chkEncWipeFast.Text = "Fast";
			this.chkEncWipeFast.Visible = false;
			// 
			// chkEncWipe
			// 
			this.chkEncWipe.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.chkEncWipe.ForeColor = System.Drawing.Color.Black;
			this.chkEncWipe.Location = new System.Drawing.Point(336, 136);
			this.chkEncWipe.Name = "chkEncWipe";
			this.chkEncWipe.Size = new System.Drawing.Size(72, 16);
			this.chkEncWipe.TabIndex = 5;
			this.chkEncWipe.Text = "Wipe files";
			this.chkEncWipe.Visible = false;
			this.chkEncWipe.CheckedChanged += new System.EventHandler(this.chkEncWipe_CheckedChanged);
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
			this.columnCreate,
			this.columnModified});
			this.lstFiles.ContextMenu = this.contextMenu2;
			this.lstFiles.FullRowSelect = true;
			this.lstFiles.Name = "lstFiles";
			this.lstFiles.Size = new System.Drawing.Size(368, 128);
			this.lstFiles.TabIndex = 0;
			this.lstFiles.View = System.Windows.Forms.View.Details;
			this.lstFiles.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lstFiles_MouseDown);
			this.lstFiles.DragDrop += new System.Windows.Forms.DragEventHandler(this.lstFiles_DragDrop);
			this.lstFiles.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lstFiles_ColumnClick);
			this.lstFiles.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lstFiles_MouseUp);
			this.lstFiles.DragEnter += new System.Windows.Forms.DragEventHandler(this.lstFiles_DragEnter);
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
			// columnCreate
			// 
			this.columnCreate.Text = "Created";
			this.columnCreate.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.columnCreate.Width = 80;
			// 
			// columnModified
			// 
			this.columnModified.Text = "Modified";
			this.columnModified.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.columnModified.Width = 80;
			// 
			// chkExpandZip
			// 
			this.chkExpandZip.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.chkExpandZip.ForeColor = System.Drawing.Color.Black;
			this.chkExpandZip.Location = new System.Drawing.Point(8, 136);
			this.chkExpandZip.Name = "chkExpandZip";
			this.chkExpandZip.Size = new System.Drawing.Size(136, 16);
			this.chkExpandZip.TabIndex = 1;
			this.chkExpandZip.Text = "Expand zip files (*.zip)";
			this.chkExpandZip.CheckedChanged += new System.EventHandler(this.chkExpandZip_CheckedChanged);
			// 
			// chkExtractRecode
			// 
			this.chkExtractRecode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.chkExtractRecode.ForeColor = System.Drawing.Color.Black;
			this.chkExtractRecode.Location = new System.Drawing.Point(144, 136);
			this.chkExtractRecode.Name = "chkExtractRecode";
			this.chkExtractRecode.Size = new System.Drawing.Size(64, 16);
			this.chkExtractRecode.TabIndex = 2;
			this.chkExtractRecode.Text = "Recode";
			this.chkExtractRecode.Visible = false;
			this.chkExtractRecode.CheckedChanged += new System.EventHandler(this.chkExtractRecode_CheckedChanged);
			// 
			// chkDecrypt
			// 
			this.chkDecrypt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.chkDecrypt.ForeColor = System.Drawing.Color.Black;
			this.chkDecrypt.Location = new System.Drawing.Point(272, 136);
			this.chkDecrypt.Name = "chkDecrypt";
			this.chkDecrypt.Size = new System.Drawing.Size(64, 16);
			this.chkDecrypt.TabIndex = 4;
			this.chkDecrypt.Text = "Decrypt";
			this.chkDecrypt.Visible = false;
			this.chkDecrypt.CheckedChanged += new System.EventHandler(this.chkDecrypt_CheckedChanged);
			// 
			// chkCreateStopError
			// 
			this.chkCreateStopError.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.chkCreateStopError.Checked = true;
			this.chkCreateStopError.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkCreateStopError.ForeColor = System.Drawing.Color.Black;
			this.chkCreateStopError.Location = new System.Drawing.Point(144, 136);
			this.chkCreateStopError.Name = "chkCreateStopError";
			this.chkCreateStopError.Size = new System.Drawing.Size(120, 16);
			this.chkCreateStopError.TabIndex = 8;
			this.chkCreateStopError.Text = "Stop on store error";
			// 
			// btnRecodeOldKey
			// 
			this.btnRecodeOldKey.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnRecodeOldKey.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnRecodeOldKey.ForeColor = System.Drawing.Color.Black;
			this.btnRecodeOldKey.Location = new System.Drawing.Point(208, 130);
			this.btnRecodeOldKey.Name = "btnRecodeOldKey";
			this.btnRecodeOldKey.Size = new System.Drawing.Size(56, 20);
			this.btnRecodeOldKey.TabIndex = 3;
			this.btnRecodeOldKey.Text = "Old Key";
			this.btnRecodeOldKey.Visible = false;
			this.btnRecodeOldKey.Click += new System.EventHandler(this.btnRecodeOldKey_Click);
			// 
			// progressBar
			// 
			this.progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.progressBar.Location = new System.Drawing.Point(8, 85);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(136, 16);
			this.progressBar.Step = 5;
			this.progressBar.TabIndex = 2;
			this.progressBar.Visible = false;
			// 
			// panel2
			// 
			this.panel2.Controls.AddRange(new System.Windows.Forms.Control[] {
			this.listLog,
			this.txtStatus,
			this.progressBar});
			this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel2.Location = new System.Drawing.Point(50, 164);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(467, 104);
			this.panel2.TabIndex = 12;
			// 
			// listLog
			// 
			this.listLog.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.Data});
			this.listLog.ContextMenu = this.contextMenu1;
			this.listLog.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listLog.FullRowSelect = true;
			this.listLog.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.listLog.MultiSelect = false;
			this.listLog.Name = "listLog";
			this.listLog.Size = new System.Drawing.Size(467, 84);
			this.listLog.TabIndex = 0;
			this.listLog.View = System.Windows.Forms.View.Details;
			// 
			// Data
			// 
			this.Data.Text = "Data";
			this.Data.Width = 3000;
			// 
			// txtStatus
			// 
			this.txtStatus.BackColor = System.Drawing.SystemColors.Control;
			this.txtStatus.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.txtStatus.Location = new System.Drawing.Point(0, 84);
			this.txtStatus.Name = "txtStatus";
			this.txtStatus.ReadOnly = true;
			this.txtStatus.Size = new System.Drawing.Size(467, 20);
			this.txtStatus.TabIndex = 1;
			this.txtStatus.TabStop = false;
			this.txtStatus.Text = "";
			// 
			// splitter1
			// 
			this.splitter1.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Top;
			this.splitter1.Location = new System.Drawing.Point(50, 160);
			this.splitter1.MinSize = 160;
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(467, 4);
			this.splitter1.TabIndex = 1;
			this.splitter1.TabStop = false;
			// 
			// panelMargin
			// 
			this.panelMargin.BackgroundImage = ((System.Drawing.Bitmap)(resources.GetObject("panelMargin.BackgroundImage")));
			this.panelMargin.Controls.AddRange(new System.Windows.Forms.Control[] {
			this.txtPView,
			this.btnCAFiles,
			this.btnCACompare,
			this.pictureBoxCA,
			this.btnExit,
			this.btnCA2,
			this.btnCA1,
			this.pictureBoxEncrypt,
			this.pictureBoxDelete});
			this.panelMargin.Dock = System.Windows.Forms.DockStyle.Left;
			this.panelMargin.Name = "panelMargin";
			this.panelMargin.Size = new System.Drawing.Size(50, 268);
			this.panelMargin.TabIndex = 0;
			// 
			// txtPView
			// 
			this.txtPView.BackColor = System.Drawing.SystemColors.Control;
			this.txtPView.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.txtPView.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtPView.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
			this.txtPView.Location = new System.Drawing.Point(0, 250);
			this.txtPView.Name = "txtPView";
			this.txtPView.Size = new System.Drawing.Size(50, 18);
			this.txtPView.TabIndex = 7;
			this.txtPView.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.toolTip1.SetToolTip(this.txtPView, "Processor usage in %");
			// 
			// btnCAFiles
			// 
			this.btnCAFiles.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.btnCAFiles.ContextMenu = this.iconContextMenuFiles;
			this.btnCAFiles.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnCAFiles.Image = ((System.Drawing.Bitmap)(resources.GetObject("btnCAFiles.Image")));
			this.btnCAFiles.Location = new System.Drawing.Point(8, 136);
			this.btnCAFiles.Name = "btnCAFiles";
			this.btnCAFiles.Size = new System.Drawing.Size(24, 24);
			this.btnCAFiles.TabIndex = 3;
			this.toolTip1.SetToolTip(this.btnCAFiles, "Preview Image Files");
			this.btnCAFiles.Click += new System.EventHandler(this.btnCAFiles_Click);
			// 
			// iconContextMenuFiles
			// 
			this.iconContextMenuFiles.IconImageList = null;
			this.iconContextMenuFiles.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
			this.mnuAJoin,
			this.mnuAUnzip,
			this.mnuAGroup,
			this.mnuAInfo,
			this.menuItem3,
			this.mnuAPreviewImgs});
			// 
			// mnuAJoin
			// 
			this.mnuAJoin.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuAJoin.IconIndex = 55;
			this.mnuAJoin.Index = 0;
			this.mnuAJoin.OwnerDraw = true;
			this.mnuAJoin.Tag = "";
			this.mnuAJoin.Text = "Join";
			this.mnuAJoin.Click += new System.EventHandler(this.mnuAJoin_Click);
			// 
			// mnuAUnzip
			// 
			this.mnuAUnzip.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuAUnzip.IconIndex = 48;
			this.mnuAUnzip.Index = 1;
			this.mnuAUnzip.OwnerDraw = true;
			this.mnuAUnzip.Tag = "";
			this.mnuAUnzip.Text = "Unzip";
			this.mnuAUnzip.Click += new System.EventHandler(this.mnuAUnzip_Click);
			// 
			// mnuAGroup
			// 
			this.mnuAGroup.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuAGroup.IconIndex = 52;
			this.mnuAGroup.Index = 2;
			this.mnuAGroup.OwnerDraw = true;
			this.mnuAGroup.Tag = "";
			this.mnuAGroup.Text = "Group";
			this.mnuAGroup.Click += new System.EventHandler(this.mnuAGroup_Click);
			// 
			// mnuAInfo
			// 
			this.mnuAInfo.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuAInfo.IconIndex = 85;
			this.mnuAInfo.Index = 3;
			this.mnuAInfo.OwnerDraw = true;
			this.mnuAInfo.Tag = "";
			this.mnuAInfo.Text = "Information";
			this.mnuAInfo.Click += new System.EventHandler(this.mnuAInfo_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.menuItem3.IconIndex = -1;
			this.menuItem3.Index = 4;
			this.menuItem3.OwnerDraw = true;
			this.menuItem3.Tag = "";
			this.menuItem3.Text = "-";
			// 
			// mnuAPreviewImgs
			// 
			this.mnuAPreviewImgs.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuAPreviewImgs.IconIndex = 87;
			this.mnuAPreviewImgs.Index = 5;
			this.mnuAPreviewImgs.OwnerDraw = true;
			this.mnuAPreviewImgs.Tag = "";
			this.mnuAPreviewImgs.Text = "Preview Images";
			this.mnuAPreviewImgs.Click += new System.EventHandler(this.mnuAPreviewImgs_Click);
			// 
			// btnCACompare
			// 
			this.btnCACompare.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.btnCACompare.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnCACompare.Image = ((System.Drawing.Bitmap)(resources.GetObject("btnCACompare.Image")));
			this.btnCACompare.Location = new System.Drawing.Point(8, 104);
			this.btnCACompare.Name = "btnCACompare";
			this.btnCACompare.Size = new System.Drawing.Size(24, 24);
			this.btnCACompare.TabIndex = 2;
			this.toolTip1.SetToolTip(this.btnCACompare, "Change action to File Compare");
			this.btnCACompare.Click += new System.EventHandler(this.btnCACompare_Click);
			// 
			// pictureBoxCA
			// 
			this.pictureBoxCA.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.pictureBoxCA.Image = ((System.Drawing.Bitmap)(resources.GetObject("pictureBoxCA.Image")));
			this.pictureBoxCA.Location = new System.Drawing.Point(8, 8);
			this.pictureBoxCA.Name = "pictureBoxCA";
			this.pictureBoxCA.Size = new System.Drawing.Size(24, 24);
			this.pictureBoxCA.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.pictureBoxCA.TabIndex = 5;
			this.pictureBoxCA.TabStop = false;
			// 
			// btnExit
			// 
			this.btnExit.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.btnExit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnExit.Image = ((System.Drawing.Bitmap)(resources.GetObject("btnExit.Image")));
			this.btnExit.Location = new System.Drawing.Point(8, 168);
			this.btnExit.Name = "btnExit";
			this.btnExit.Size = new System.Drawing.Size(24, 24);
			this.btnExit.TabIndex = 4;
			this.toolTip1.SetToolTip(this.btnExit, "Exit Lumo\'s Archiver");
			this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
			// 
			// btnCA2
			// 
			this.btnCA2.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.btnCA2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnCA2.Image = ((System.Drawing.Bitmap)(resources.GetObject("btnCA2.Image")));
			this.btnCA2.Location = new System.Drawing.Point(8, 72);
			this.btnCA2.Name = "btnCA2";
			this.btnCA2.Size = new System.Drawing.Size(24, 24);
			this.btnCA2.TabIndex = 1;
			this.toolTip1.SetToolTip(this.btnCA2, "Change action");
			this.btnCA2.Click += new System.EventHandler(this.btnCA2_Click);
			// 
			// btnCA1
			// 
			this.btnCA1.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.btnCA1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnCA1.Image = ((System.Drawing.Bitmap)(resources.GetObject("btnCA1.Image")));
			this.btnCA1.Location = new System.Drawing.Point(8, 40);
			this.btnCA1.Name = "btnCA1";
			this.btnCA1.Size = new System.Drawing.Size(24, 24);
			this.btnCA1.TabIndex = 0;
			this.toolTip1.SetToolTip(this.btnCA1, "Change action");
			this.btnCA1.Click += new System.EventHandler(this.btnCA1_Click);
			// 
			// pictureBoxEncrypt
			// 
			this.pictureBoxEncrypt.Image = ((System.Drawing.Bitmap)(resources.GetObject("pictureBoxEncrypt.Image")));
			this.pictureBoxEncrypt.Location = new System.Drawing.Point(8, 256);
			this.pictureBoxEncrypt.Name = "pictureBoxEncrypt";
			this.pictureBoxEncrypt.Size = new System.Drawing.Size(8, 8);
			this.pictureBoxEncrypt.TabIndex = 1;
			this.pictureBoxEncrypt.TabStop = false;
			this.pictureBoxEncrypt.Visible = false;
			// 
			// pictureBoxDelete
			// 
			this.pictureBoxDelete.Image = ((System.Drawing.Bitmap)(resources.GetObject("pictureBoxDelete.Image")));
			this.pictureBoxDelete.Location = new System.Drawing.Point(8, 240);
			this.pictureBoxDelete.Name = "pictureBoxDelete";
			this.pictureBoxDelete.Size = new System.Drawing.Size(8, 8);
			this.pictureBoxDelete.TabIndex = 0;
			this.pictureBoxDelete.TabStop = false;
			this.pictureBoxDelete.Visible = false;
			// 
			// Create
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(255)));
			this.ClientSize = new System.Drawing.Size(517, 268);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
			this.panel2,
			this.splitter1,
			this.panel1,
			this.panelMargin});
			this.MinimumSize = new System.Drawing.Size(524, 250);
			this.Name = "Create";
			this.Text = "Create Archive";
			this.Resize += new System.EventHandler(this.Create_Resize);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.Create_Closing);
			this.Load += new System.EventHandler(this.Create_Load);
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.panelMargin.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void LogErr (string s)
		{
			LogData (s, true);
		}

		private void Log (string s)
		{
			LogData (s, false);
		}

		/// <summary>
		/// Every log line, from either thread, goes through LogMan.Log. Failures are swallowed so
		/// that logging never ends a job.
		/// </summary>
		private void LogData (string s, bool isError)
		{
			try {LogMan.Log (listLog, s, isError);}
			catch {}
		}

		#region Functional methods

		/// <summary>
		/// Adds a file or folder to lstFiles and returns the new item's index, or -1. It returns -1
		/// when the input is null or blank, already listed (the case is ignored), or missing from
		/// disk; only the missing case is logged.
		/// </summary>
		internal int Add (string fileDir)
		{
			if (fileDir == null)
				return -1;
			fileDir = fileDir.Trim();
			if (fileDir.Length <= 0)
				return -1;
			// A bare drive such as "D:" is turned into "D:\" so that Directory.Exists sees the
			// drive root.
			if (fileDir.EndsWith (":"))
				fileDir += "\\";
			if (Directory.Exists (fileDir) || File.Exists(fileDir))
			{
				if (ListHasEntry (lstFiles, fileDir))
					return -1;
				// A folder keeps "-" as its size, and "?" dates stay only if no info object could
				// be built.
				string len = "-";
				string created = "?";
				string modified = "?";
				ListViewItem item = new ListViewItem (fileDir);
				DirectoryInfo dirInfo;
				FileInfo fileInfo;
				if (Directory.Exists (fileDir))
				{
					item.ImageIndex = imgMan.GetFolderIconIndex (false);
					dirInfo = new DirectoryInfo (fileDir);
					if (dirInfo != null)
					{
						created = dirInfo.CreationTime.ToString ("yyyy:MM:dd");
						modified = dirInfo.LastWriteTime.ToString ("yyyy:MM:dd");
					}
					dirInfo = null;
				}
				else
				{
					item.ImageIndex = imgMan.GetIconIndex (fileDir);
					fileInfo = new FileInfo (fileDir);
					if (fileInfo != null)
					{
						len = CompareGroups.GetLengthKb (fileInfo.Length);
						created = fileInfo.CreationTime.ToString ("yyyy:MM:dd");
						modified = fileInfo.LastWriteTime.ToString ("yyyy:MM:dd");
					}
					fileInfo = null;
				}
				item.SubItems.Add (len);
				item.SubItems.Add (created);
				item.SubItems.Add (modified);
				// In delete mode, if the folder being added is the process's current directory,
				// the current directory is moved to its parent. Otherwise the process itself would
				// hold the folder that is about to be wiped. A trailing "\" is added to both paths
				// first, so "C:\Temp" and "C:\temp\" compare equal after lowering.
				if (mode == MODE_DELETE && Directory.Exists (fileDir))
				{
					try
					{
						string cd = Directory.GetCurrentDirectory().ToLower();
						string dd = fileDir.ToLower();
						if (!dd.EndsWith ("\\"))
							dd += "\\";
						if (!cd.EndsWith ("\\"))
							cd += "\\";
						if (cd.Equals (dd))
						{
							if (cd.EndsWith ("\\"))
								cd = cd.Substring (0, cd.Length-1);
							DirectoryInfo parent = Directory.GetParent (cd);
							if (parent != null)
								Directory.SetCurrentDirectory (parent.FullName);
						}
					}
					catch {}
				}
				return lstFiles.Items.Add (item).Index;
			}
			else
				Log ("# Not found: " + fileDir);
			return -1;
		}

		/// <summary>
		/// A linear, case-insensitive scan of item texts; Add uses it to reject duplicates.
		/// </summary>
		internal static bool ListHasEntry (ListView lstFiles, string f)
		{
			if (lstFiles.Items == null)
				return false;
			for (int i=0; i<lstFiles.Items.Count; i++)
			{
				if (lstFiles.Items[i].Text.ToLower().Equals (f.ToLower()))
					return true;
			}
			return false;
		}

		private void btnAddFiles_Click(object sender, System.EventArgs e)
		{
			using (OpenFileDialog of = new OpenFileDialog())
			{
				try
				{
					of.InitialDirectory = DirMan.GetCD();
					of.Filter = "All files (*.*)|*.*|A2 Files (*.a2)|*.a2|A2 Archive Files (*.belteren)|*.belteren";
					of.FilterIndex = btnAddFilesFI;
					of.Multiselect = true;

					// Only the first picked file updates the remembered directory. The log counts
					// just the files that Add accepted, so duplicates and missing paths are not
					// included.
					if (of.ShowDialog() == DialogResult.OK)
					{
						btnAddFilesFI = of.FilterIndex;
						string[] fileDirs = of.FileNames;
						if (fileDirs != null && fileDirs.Length > 0)
						{
							DirMan.SetCD(fileDirs[0]);
							int added = 0;
							for (int i=0; i<fileDirs.Length; i++)
							{
								if (Add (fileDirs[i]) >= 0)
									added++;
							}
							Log ("Added: " + added + " file(s)");
						}
					}
				}
				catch (Exception ex)
				{
					Utils.ShowError (this, ex.Message);
				}
			}
		}

		private void btnAddDir_Click(object sender, System.EventArgs e)
		{
			string dir = DirSelect.GetDir ("Select a directory", null, this);
			if (dir != null)
				Add (dir);
		}

		/// <summary>
		/// In append mode an empty comment is prefilled with a warning that the text replaces the
		/// archive's comment. When FText.GetComment returns null, no comment is used and the button
		/// colour is reset.
		/// </summary>
		private void btnComment_Click(object sender, System.EventArgs e)
		{

			if (IsCreateAppendMode())
			{
				if (this.comment == null || comment.Length <= 0)
				{
					comment = "This comment will replace the existing archive comment if it exists!\r\nSelect 'No Comment' to keep the existing comment if any.";
				}
			}
			comment = FText.GetComment (this, comment);
			if (comment != null)
				btnComment.BackColor = Color.DarkSeaGreen;
			else
				btnComment.BackColor = this.BackColor;
		}

		/// <summary>
		/// Returns the chosen path for a new archive, or null on cancel or on any dialog error. The
		/// folder and name are remembered for the next dialog.
		/// </summary>
		private string GetArFile()
		{
			using (SaveFileDialog sv = new SaveFileDialog())
			{
				try
				{
					sv.Title = "Save New Archive As ...";
					sv.InitialDirectory = DirMan.GetCD();
					sv.FileName = lastArFile;
					sv.Filter = Utils.BELTEREN_FILTER;

					if (sv.ShowDialog() == DialogResult.OK)
					{
						string f = sv.FileName;
						if (f != null && f.Length > 0)
						{
							DirMan.SetCD(f);
							lastArFile = f;
							return f;
						}
					}
				}
				catch {}
			}	
			return null;
		}

		/// <summary>
		/// Like GetArFile, but it opens an existing archive to append to and also remembers the
		/// filter index in the static field.
		/// </summary>
		private string GetArFileOpen()
		{
			using (OpenFileDialog of = new OpenFileDialog())
			{
				try
				{
					of.Title = "Open Existing Archive to Append New Files";
					of.InitialDirectory = DirMan.GetCD();
					of.Filter = Utils.BELTEREN_FILTER;
					of.FilterIndex = GetArFileOpenFI;
					of.Multiselect = false;

					if (of.ShowDialog() == DialogResult.OK)
					{
						GetArFileOpenFI = of.FilterIndex;
						string f = of.FileName;
						if (f != null && f.Length > 0)
						{
							DirMan.SetCD(f);
							lastArFile = f;
							return f;
						}
					}
				}
				catch {}
			}	
			return null;
		}

		/// <summary>
		/// Create mode relabels chkDecrypt as Append, so IsCreateAppendMode reads it as the append
		/// switch.
		/// </summary>
		internal void PrepareCreateMode()
		{
			this.chkDecrypt.Text = "Append";
			chkDecrypt.Visible = true;
			SetCAIcons();
			ShowProgressBar();
		}

		/// <summary>
		/// Repurposes chkExpandZip as the fast wipe option. It starts from the saved WIPE_FAST
		/// setting and is widened by 70 pixels for the longer label.
		/// </summary>
		internal void PrepareDeleteMode()
		{
			mode = MODE_DELETE;
			btnComment.Visible = false;
			chkCreateStopError.Visible = false;
			btnCreate.Text = "Delete";
			btnCreate.Image = Utils.GetMenuImage ((int)Utils.MenuItems.delete);
			this.Text = deleteTitle + brinotec.APP_NAME;
			chkExpandZip.Visible = true;
			chkExpandZip.Text = "Fast wipe mode (one random pass)";
			chkExpandZip.Checked = Utils.config.GetBool (Config.WIPE_FAST, false);
			chkExpandZip.Width += 70;
			panelMargin.BackgroundImage = pictureBoxDelete.Image;
			SetCAIcons();
			ShowProgressBar();
		}

		/// <summary>
		/// Shows the encrypt-only controls and moves the stop-on-error checkbox to X = 8.
		/// </summary>
		internal void PrepareEncryptMode()
		{
			mode = MODE_ENCRYPT;
			btnComment.Visible = false;
			chkDecrypt.Visible = true;
			btnCreate.Text = "Code";
			btnCreate.Image = Utils.GetMenuImage ((int)Utils.MenuItems.encrypt);
			this.Text = encryptTitle + brinotec.APP_NAME;
			chkCreateStopError.Text = "Stop on error";
			Point p = chkCreateStopError.Location;
			p.X = 8;
			chkCreateStopError.Location = p;
			chkExtractRecode.Visible = true;
			chkExpandZip.Visible = true;
			panelMargin.BackgroundImage = pictureBoxEncrypt.Image;
			chkEncWipe.Visible = true;
			SetCAIcons();
			ShowProgressBar();
		}

		/// <summary>
		/// Returns false only when a job is running and the user answers No. In that case the
		/// thread is resumed and the caller must back off. Otherwise it returns true, and isStop
		/// tells whether a running job was aborted. The thread is suspended while the question box
		/// is shown, so no progress happens until the user answers.
		/// </summary>
		internal static bool CanStop (System.Windows.Forms.IWin32Window w, Thread workThread, ref bool isStop)
		{
			try
			{
				isStop = false;
				if (workThread != null)
				{
					isStop = true;
					try
					{
						if (workThread != null)
							workThread.Suspend();
						if (MessageBox.Show (w, "Do you really want to stop?", brinotec.APP_NAME, 
							MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
						{
							if (workThread != null)
							{
								workThread.Resume();
								return false;
							}
						}
						else
						{
							try
							{
								if (workThread != null)
								{
									workThread.Resume();
									workThread.Abort();
								}
							}
							catch {}
							workThread = null;
						}
					}
					catch {}
				}
			}
			catch {}
			return true;
		}
		
		/// <summary>
		/// Works as both Start and Stop. A stop cleans up, re-enables the controls and returns. A
		/// start validates the input per mode, asks for keys and paths, and launches DoWork. Any
		/// thrown message is logged and the controls are re-enabled.
		/// </summary>
		private void btnCreate_Click(object sender, System.EventArgs e)
		{
			try
			{
				bool isStop = false;
				if (!CanStop (this, workThread, ref isStop))
				{
					listLog.Focus();
					return;
				}
				if (isStop)
				{
					workThread = null;
					// Only create mode has per-stop cleanup, where DoCreateAbortThread restores
					// the archive header.
					if (mode == MODE_CREATE)
						DoCreateAbortThread();
					EnableAll (true);
					SetProgressValue (0);
					return;
				}
				if (lstFiles.Items.Count <= 0)
					throw new Exception ("no dirs / files");
				if (mode == MODE_CREATE)
				{
					// Appending picks the existing archive before the key. A new archive asks for
					// the key before the save path, so a cancel at either step leaves nothing
					// behind.
					if (IsCreateAppendMode())
					{
						arFile = GetArFileOpen();
						if (arFile == null)
							return;
						if (keyMan.GetKey (this) == null)
							return;
						CheckArKey();
					}
					else
					{
						if (keyMan.GetKey (this) == null)
							return;
						CheckArKey();
						arFile = GetArFile();
						if (arFile == null)
							return;
					}
				}
				else if (mode == MODE_DELETE)
				{
				// A silent close-on-success delete also skips this warning.
				if (!this.DeleteCloseOnNoError)
					if (MessageBox.Show (this, "You are about to delete " + lstFiles.Items.Count + " file(s) / directorie(s)!" +
						"\r\n\r\nThis action cannot be undone!!!\r\n\r\nContinue with unrecoverable delete?",
						brinotec.APP_NAME, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
						return;
				}
				else if (mode == MODE_ENCRYPT)
				{
					ValidateExtractRecode();
					if (chkEncWipe.Checked)
						if (MessageBox.Show (this, "You have selected to wipe each file after it is encrypted!" +
								"\r\n\r\n(If 'Expand zip files' is selected zip files will not be wiped.)"+
								"\r\n\r\nThis action cannot be undone!" +
								"\r\n\r\nDo you want to continue?",
								"Confirm Secure File Wipe - " + brinotec.APP_NAME, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
							return;
					// The key is required here. Unchecked Decrypt means codeFiles is true, so the
					// files are encrypted.
					if (keyMan.GetKey (this, false) == null)
						return;
					if (keyMan.key == null || !keyMan.key.IsPassSet())
						throw new Exception ("key is required");
					keyMan.key.codeFiles = (!chkDecrypt.Checked);
					string t = "Select output directory for the ";
					if (keyMan.key.codeFiles)
						t += "encrypted";
					else
						t += "decrypted";
					t += " files:\r\n(Note: select the output directory not to be equal or subpath of any selected directories!)";
					arFile = DirSelect.GetDir (t, null, this);
					if (arFile == null)
						return;
					// Throws if the output folder equals or lies inside any listed folder, which
					// stops the job from reading its own output.
					CheckEncryptOutDir (arFile);
				}
				EnableAll (false);
				CleanListLog();
				// A background thread does not keep the process alive at exit. Below-normal
				// priority keeps the window responsive while the job runs.
				workThread = new System.Threading.Thread (new ThreadStart (this.DoWork));
				workThread.IsBackground = true;
				workThread.Priority = ThreadPriority.BelowNormal;
				workThread.Start();
				listLog.Focus();
			}
			catch (Exception exc)
			{
				LogErr (exc.Message);
				EnableAll(true);
			}
		}

		private void CheckArKey()
		{
			if (keyMan.key == null || !keyMan.key.IsPassSet())
				throw new Exception ("key is required");
		}

		private bool IsCreateAppendMode ()
		{
			return (mode == MODE_CREATE) && chkDecrypt.Checked;
		}

		/// <summary>
		/// Compares folder paths one component at a time. For the output "d:\out\enc", split into
		/// [d:, out, enc], a listed "d:\out" gives [d:, out]; every component matches, so the
		/// method throws. A trailing empty component from "d:\out\" is skipped. "d:\outer" fails
		/// because "outer" does not equal "out". Only the output path goes through GetFullPath.
		/// </summary>
		private void CheckEncryptOutDir (string dir)
		{
			string od = Path.GetFullPath (dir).ToLower().Replace ('/', '\\');
			string[] d1 = od.Split (new char[]{'\\'});
			for (int i=0; i<lstFiles.Items.Count; i++)
			{
				string s = lstFiles.Items[i].Text;
				if (Directory.Exists (s))
				{
					string id = s.ToLower().Replace ('/', '\\');
					string[] d2 = id.Split (new char[]{'\\'});
					bool isSub = true;
					for (int j=0; j<d2.Length; j++)
					{
						if (j >= d1.Length || (!d2[j].Equals (string.Empty) && !d2[j].Equals (d1[j])))
						{
							isSub = false;
							break;
						}
					}
					if (isSub)
						throw new Exception ("Output dir cannot be equal or subdir of input dir: [" + s + "]");
				}
			}
		}

		/// <summary>
		/// Applies the same component test to one folder pair. It returns normally when subdir is
		/// outside dir, or when dir does not exist, and throws when subdir equals or lies inside
		/// dir.
		/// </summary>
		internal static void EnsureNotSubDir (string dir, string subdir)
		{
			string od = Path.GetFullPath (subdir).ToLower().Replace ('/', '\\');
			string[] d1 = od.Split (new char[]{'\\'});
			if (Directory.Exists (dir))
			{
				string id = dir.ToLower().Replace ('/', '\\');
				string[] d2 = id.Split (new char[]{'\\'});
				for (int j=0; j<d2.Length; j++)
				{
					if (j >= d1.Length)
						return;
					if (!d2[j].Equals (string.Empty) && !d2[j].Equals (d1[j]))
						return;
				}
				throw new Exception ("Output dir cannot be equal or subdir of input dir: [" + dir + "]");
			}
		}
		
		/// <summary>
		/// Pass false before a job and true after it. The file list, log, Start/Stop and Close
		/// buttons always stay enabled, so a running job can still be stopped and watched. The
		/// splitter is disabled while controls change and re-enabled in finally.
		/// </summary>
		private void EnableAll (bool on)
		{
			try
			{
				splitter1.Enabled = false;
				btnCACompare.Enabled = btnCA1.Enabled = btnCA2.Enabled = on;
				btnCAFiles.Enabled = on;
				for (int i=0; i<panel1.Controls.Count; i++)
					panel1.Controls[i].Enabled = on;
				for (int i=0; i<panel2.Controls.Count; i++)
					panel2.Controls[i].Enabled = on;
				listLog.Enabled = true;
				btnCreate.Enabled = true;
				btnClose.Enabled = true;
				btnCreate.Text = !on? "Stop": mode == MODE_CREATE? CREATE_TEXT: mode == MODE_ENCRYPT? "Code": "Delete";
				mnuClearLog.Enabled = on;
				lstFiles.Enabled = true;
				ListHeadEnable hen = new ListHeadEnable();
				hen.EnableList (this, lstFiles, on);
				SetProgressValue (0);
				SetWindowText (on, -1);
			}
			catch {}
			finally {splitter1.Enabled = true;}
		}

		/// <summary>
		/// While running, the title shows the mode's verb and the percentage; with a negative
		/// percent the number is left out. When idle, the plain mode title comes back.
		/// </summary>
		private void SetWindowText (bool on, int percent)
		{
			string m;
			if (mode == MODE_CREATE)
			{
				if (!on)
					this.Text = (chkDecrypt.Checked? "Modifying": "Creating") + ": " + (percent >= 0? percent + "%": "") + " " + arFile + " - " + brinotec.APP_NAME;
				else
					this.Text = CREATE_TEXT + " Archive - " + brinotec.APP_NAME;
			}	
			else if (mode == MODE_DELETE)
			{
				if (!on)
					this.Text = "Deleting " + (percent >= 0? percent + "%": "...") + " - " + brinotec.APP_NAME;
				else
					this.Text = deleteTitle + brinotec.APP_NAME;
			}
			else if (mode == MODE_ENCRYPT)
			{
				if (!on)
				{
					m = chkDecrypt.Checked? "Decrypting": "Encrypting";
					this.Text = m + " " + (percent >= 0? percent + "%": "...") + " - " + brinotec.APP_NAME;
				}
				else
					this.Text = encryptTitle + brinotec.APP_NAME;
			}
		}
		
		/// <summary>
		/// Entry point of the worker thread. The finally block always clears workThread and
		/// restores the controls, whatever the job did.
		/// </summary>
		private void DoWork()
		{
			try
			{
				startTime = DateTime.Now.Ticks;
				if (mode == MODE_CREATE)
					DoCreateWork();
				else if (mode == MODE_DELETE)
					DoDeleteWork();
				else if (mode == MODE_ENCRYPT)
					DoEncryptWork();
			}
			catch {}
			finally
			{
				workThread = null;
				EnableAll (true);
			}
		}

		private void LogEndTime()
		{
			Log ("Time: " + GetEndTime (startTime));
		}

		internal static string GetEndTime (long startTime)
		{
			return GetEndTime (startTime, true);
		}

		/// <summary>
		/// Formats the time elapsed since startTime as hh:mm:ss with zero padding. For example,
		/// 3723.5 seconds gives "01:02:03", plus ".500" when milliseconds are requested.
		/// Milliseconds are padded to three digits, so 45 ms prints as ".045".
		/// </summary>
		internal static string GetEndTime (long startTime, bool reportMilli)
		{
			startTime = DateTime.Now.Ticks - startTime;
			TimeSpan sp = new TimeSpan (startTime);
			string st = string.Empty;
			st += sp.Hours < 10? "0" + sp.Hours.ToString(): sp.Hours.ToString();
			st += ":";
			st += sp.Minutes < 10? "0" + sp.Minutes.ToString(): sp.Minutes.ToString();
			st += ":";
			st += sp.Seconds < 10? "0" + sp.Seconds.ToString(): sp.Seconds.ToString();
			if (reportMilli)
			{
				st += ".";
				st += sp.Milliseconds.ToString("000");
			}
			return st;
		}

		/// <summary>
		/// Builds a throwaway window only to run SetListContextSize, then returns the static width
		/// it set.
		/// </summary>
		internal static int GetDataWidth()
		{
			Create f = new Create();
			f.SetListContextSize();
			return Create.listWidth;
		}

		/// <summary>
		/// Only the first call does work, while listWidth is still above 500. It sets 200, or 150
		/// when Utils.user, its Value, or the main form's data is null, or when ChangeKey returns
		/// 1. Later calls keep the stored value.
		/// </summary>
		internal void SetListContextSize()
		{
			if (Create.listWidth > 500)
			{
				Create.listWidth = 200;
				if (Utils.user == null || Utils.user.Value == null || Utils.mainForm.data == null ||
					Utils.user.ChangeKey (Utils.mainForm.data, 0, 32) == 1)
					Create.listWidth = 150;
			}
		}

		/// <summary>
		/// Scans the list, including zip entries when expansion is on, and returns early if nothing
		/// is found. It checks free space, configures FileEncrypt with the key, options and
		/// progress callback, then processes each listed path. Errors gathered by FileEncrypt are
		/// shown at the end.
		/// </summary>
		private void DoEncryptWork()
		{
			try
			{
				ArrayList errors = new ArrayList();
				Log ("! Scanning files and folders! Please wait ...");
				ArrayList al = new ArrayList();
				int i;
				for (i=0; i<lstFiles.Items.Count; i++)
					al.Add (lstFiles.Items[i].Text);
				Scanner p = new Scanner();
				p.Scan (al, chkExpandZip.Checked);
				Log ("! " + p.FileReport());
				if (chkExpandZip.Checked)
					Log ("! " + p.ZipReport());
				Log ("! " + p.SizeReport());
				Log (string.Empty);
				if (p.fileCount + p.dirCount + p.zipEntries == 0)
				{
					LogErr ("No data to process!");
					return;
				}
				// The space check, on the output folder's own volume, is skipped when wiping is on.
				// Otherwise 16 MiB is kept back: for example, 100 MiB free leaves 84 MiB, so 90 MiB
				// of input is refused.
				if (!chkEncWipe.Checked)
				{
					ulong free = SysMemoryInfo.FreeDiskSpace (arFile);
					if (free > 16 * 1024 * 1024)
						free -= 16 * 1024 * 1024;
					if ((ulong) p.fileLen >= free)
						throw new Exception ("Not enough free space on the target archive file's disk volume");
				}
				// One progress step per file or zip entry, matching the total given to
				// SetProgress.
				progressBar.Maximum = p.fileCount + p.zipEntries;
				FileEncrypt fe = new FileEncrypt (keyMan.key, new LogMan.Logger (LogData), arFile, errors, chkCreateStopError.Checked);
				fe.wipeFiles = chkEncWipe.Checked;
				fe.wipeFilesFast = chkEncWipeFast.Checked;
				if (chkExtractRecode.Checked)
					fe.PrepareRecode (extractRecodeOldKey.key);
				fe.processZipFiles = chkExpandZip.Checked;
				fe.SetProgress (p.fileCount + p.zipEntries, new BELTERENWriter.DelSetProgressValue (SetProgressValue));
				try
				{
					for (i=0; i<lstFiles.Items.Count; i++)
					{
						string s = lstFiles.Items[i].Text;
						// A true result with Stop on error checked ends the loop; unchecked,
						// processing goes on to the next path.
						if (fe.ProcessInputDirFile (s))
							if (chkCreateStopError.Checked)
								break;
					}
				}
				catch {}
				errors = fe.errs;
				Log (string.Empty);
				Log ("Output dir: " + arFile);
				LogEndTime();
				Log ("Done!");
				SetProgressValue (progressBar.Maximum);
				if (errors != null && errors.Count > 0)
					ShowErrors (chkDecrypt.Checked? "Decrypt": "Encrypt", errors);
			}
			catch (Exception exc)
			{
				if (!Utils.IsAbortMsg (exc.Message))
					LogErr (Utils.ParserException (exc.Message));
			}
		}

		/// <summary>
		/// Cleanup after a user stop. It restores the archive header of an interrupted create,
		/// drops the writer, and removes the last wipe file if a wiper is present.
		/// </summary>
		private void DoCreateAbortThread()
		{
			if (aw != null)
			{
				try
				{
					aw.RestoreHeadIfInterrupted();
				}
				catch {}
				finally {aw = null;}
			}
			if (df != null)
			{
				df.RemoveLastDissolveFile();
				df = null;
			}
			SetProgressValue (0);
		}

		/// <summary>
		/// Scans the list, checks free space near the archive with the same 16 MiB reserve, and
		/// queues every file into an BELTERENModify. Listed folders are walked recursively, with names
		/// relative to their parent. Unless appending, an existing target is overwritten once and
		/// deleted before StoreTo writes it. The writer is always closed in finally.
		/// </summary>
		private void DoCreateWork()
		{
			SetProgressValue (0);
			try
			{
				Log ("! Scanning files and folders! Please wait ...");
				ArrayList al = new ArrayList();
				for (int i=0; i<lstFiles.Items.Count; i++)
					al.Add (lstFiles.Items[i].Text);
				Scanner p = new Scanner();
				p.Scan (al, false);
				Log ("! " + p.FileReport());
				Log ("! " + p.SizeReport());
				Log (string.Empty);
				// Folders alone are not enough: a create job needs at least one file or zip entry.
				if (p.fileCount + p.zipEntries == 0)
				{
					LogErr ("No data to process!");
					return;
				}
				ulong free = SysMemoryInfo.FreeDiskSpace (Path.GetDirectoryName (arFile));
				if (free > 16 * 1024 * 1024)
					free -= 16 * 1024 * 1024;
				if ((ulong) p.fileLen >= free)
					throw new Exception ("Not enough free space on the target archive file's disk volume");
				p = null;
				Log ((chkDecrypt.Checked? "Modifying": "Creating") + ": " + arFile);
				aw = new BELTERENModify (keyMan.key);
				aw.logger = new BELTERENWriter.Logger (Log);
				aw.progress = new BELTERENWriter.DelSetProgressValue (SetProgressValue);
				if (comment != null)
					aw.SetComment (comment);
				string n;
				for (int i=0; i<lstFiles.Items.Count; i++)
				{
					n = lstFiles.Items[i].Text;
					if (!Directory.Exists (n))
						ProcessCreateFile (ref aw, n, false);
					else
					{
						// The full path makes BaseDir its parent, so archive entries start with
						// the listed folder's own name.
						n = Path.GetFullPath (n);
						BaseDir = n;
						ProcessDir (ref aw, n);
					}
				}
				ArrayList errors = new ArrayList();
				if (File.Exists (arFile))
				{
					if (!chkDecrypt.Checked)
					{
						Log ("Deleting existing file (please wait ...): " + arFile);
						DeleteFile df = new DeleteFile();
						df.OverwriteTimes = 1;
						df.Delete (arFile);	
					}
				}
				aw.StoreTo (arFile, ref errors, chkCreateStopError.Checked, IsCreateAppendMode());
				DirUtils.SetFileTime (arFile);
				Log (string.Empty);
				Log ("Archive: " + arFile);
				LogEndTime();
				Log ("Done! Hint: Always verify a new or modified archive by opening (or reloading) it.");
				// With Stop on error on, StoreTo stops at the first error, so the summary box is
				// shown only in the non-stopping case.
				if (!this.chkCreateStopError.Checked)
					if (errors != null && errors.Count > 0)
						ShowErrors (CREATE_TEXT + ": " + arFile, errors);
			}
			catch (Exception exc)
			{
				// An abort from a user stop, by the Stop button or by closing the window, is not
				// logged; the header is restored here in every case, before the finally below drops
				// its backup.
				if (!Utils.IsAbortMsg (exc.Message))
					LogErr (Utils.ParserException (exc.Message));
				if (aw != null)
					aw.RestoreHeadIfInterrupted();
			}
			finally
			{
				if (aw != null)
					aw.Close();
			}
		}

		/// <summary>
		/// Depth first: files of a folder are queued before its subfolders, each with a path
		/// relative to BaseDir.
		/// </summary>
		private void ProcessDir (ref belteren.BELTERENModify aw, string dir)
		{
			Log ("DIR: " + dir);
			string[] files = Directory.GetFiles (dir);
			if (files != null && files.Length > 0)
			{
				for (int i = 0; i < files.Length; i++)
					ProcessCreateFile (ref aw, files[i], true);
			}
			files =  Directory.GetDirectories (dir);
			if (files == null || files.Length <= 0)
				return;
			for (int i=0; i<files.Length; i++)
				ProcessDir (ref aw, files[i]);
		}

		/// <summary>
		/// Queues one file under its archive name: relative to BaseDir when processPath is set,
		/// else just the file name. With zip expansion on, each zip entry is queued separately
		/// instead. A zip that cannot be read is logged and added as a plain file.
		/// </summary>
		private void ProcessCreateFile (ref belteren.BELTERENModify aw, string dir, bool processPath)
		{
			if (!File.Exists (dir))
				return;
			if (chkExpandZip.Checked && a2.Zip.ZipOp.IsZipFile(dir))
			{
				Log ("Zip File: " + dir);
				ArrayList zipEntries = null;
				try
				{
					zipEntries = a2.Zip.ZipOp.GetFileEntryList (dir);
				}
				catch (Exception e)
				{
					LogErr ("Not a valid zip file! " + Utils.ParserException (e.Message) + " -> " + dir);
					Log ("!!! File will be added as a normal file!");
					string stmp = null;
					if (processPath)
						stmp = GetName (dir);
					else
						stmp = Path.GetFileName (dir);
					aw.Add (dir, stmp);
				}
				if (zipEntries != null)
				{
					for (int i=0; i<zipEntries.Count; i++)
					{
						try
						{
							string entry = (string) zipEntries[i];
							// The encoded name is what the writer reads from. Any text up to the
							// first ':' is then dropped for the stored name, and a '/' is added
							// before the rest. An entry "img/1.jpg" in "pics\a.zip" is stored as
							// "pics\a.zip/img/1.jpg".
							string zipEntryName = ZipOp.EncodeEntryName (dir, entry);
							int pos = entry.IndexOf (':');
							if (pos >= 0)
								entry = entry.Substring (pos + 1, entry.Length - pos - 1);
							string entryName = null;
							if (processPath)
								entryName = GetName (dir);
							else
								entryName = Path.GetFileName (dir);
							if (!entry.StartsWith ("/"))
								entry = "/" + entry;
							entryName += entry;
							aw.Add (zipEntryName, entryName);
						}
						catch (Exception e)
						{
							LogErr (e.Message);
						}
					}
				}
			}
			else
			{
				string stmp = null;
				if (processPath)
					stmp = GetName (dir);
				else
					stmp = Path.GetFileName (dir);
				aw.Add (dir, stmp);
			}
		}

		/// <summary>
		/// Scans the list and sets the progress maximum to the file count, then wipes each listed
		/// path with DeleteFile. Fast wipe sets one overwrite. A true result from DeleteDirFile
		/// ends the loop. Afterwards the list is cleared and refilled with every failed path that
		/// still exists.
		/// </summary>
		private void DoDeleteWork()
		{
			try
			{
				deleteErrors = null;
				SetProgressValue (0);
				ArrayList files = new ArrayList();
				Log ("! Scanning files and folders! Please wait ...");
				ArrayList al = new ArrayList();
				int i;
				for (i=0; i<lstFiles.Items.Count; i++)
					al.Add (lstFiles.Items[i].Text);
				Scanner p = new Scanner();
				p.Scan (al, false);
				Log ("! " + p.FileReport());
				Log ("! " + p.SizeReport());
				Log (string.Empty);
				if (p.fileCount + p.dirCount == 0)
				{
					LogErr ("No data to process!");
					return;
				}
				progressBar.Maximum = p.fileCount;
				df = new DeleteFile();
				if (chkExpandZip.Checked)
					df.OverwriteTimes = 1;
				df.SetProgress (p.fileCount, p.fileLen, new BELTERENWriter.DelSetProgressValue (SetProgressValue));
				string s;
				for (i=0; i<lstFiles.Items.Count; i++)
				{
					s = lstFiles.Items[i].Text;
					if (df.DeleteDirFile (s, ref files, new LogMan.Logger (LogData)))
						break;
				}
				LogEndTime();
				lstFiles.Items.Clear();
				Log ("Done!");
				if (files != null && files.Count > 0)
				{
					Log ("! Errors: " + files.Count);
					Log (string.Empty);
					for (i=0; i<files.Count; i++)
					{
						string f = (string) files[i];
						Log (f);
						// Failure lines hold the path before "->"; the text after it is not used
						// here.
						int pos = f.IndexOf ("->");
						if (pos > 0)
						{
							f = f.Substring (0, pos).Trim (new char[]{' ', '\t'});
							if (Directory.Exists (f) || File.Exists (f))
								Add (f);
						}
					}
				}
				else if (DeleteCloseOnNoError)
				{
					this.workThread = null;
					this.Close();
				}
			}
			catch (Exception exc)
			{
				if (!Utils.IsAbortMsg (exc.Message))
					LogErr (exc.Message);
			}
			finally
			{
				if (df != null)
					df.RemoveLastDissolveFile();
			}
		}

		/// <summary>
		/// Called on the worker thread. It builds "Errors: N" followed by one trimmed line per
		/// error, where null lines print as "?". It then uses Invoke so the dialog opens on the UI
		/// thread.
		/// </summary>
		private void ShowErrors (string title, ArrayList errors)
		{
			if (errors != null && errors.Count > 0)
			{
				this.deleteErrorsTitle = title;
				StringBuilder sb = new StringBuilder();
				sb.Append ("Errors: " + errors.Count).Append ("\r\n\r\n");
				string line;
				for (int i=0; i<errors.Count; i++)
				{
					line = (string) errors[i];
					if (line == null)
						line = "?";
					line = line.Trim(new char[]{' ', '\t', '\r', '\n'});
					sb.Append (line).Append (Environment.NewLine);
				}
				string s = sb.ToString();
				if (!s.Equals (string.Empty))
				{
					this.deleteErrors = s;
					this.Invoke (new MethodInvoker (this.ShowDeleteErrors));
				}
			}
		}

		private void ShowDeleteErrors()
		{
			try
			{
				if (deleteErrors == null)
					return;
				FText.ShowData (this, deleteErrors, deleteErrorsTitle + " Errors");
			}
			catch {}
		}

		#endregion

		#region Controls handling

		private void mnuClearLog_Click(object sender, System.EventArgs e)
		{
			CleanListLog();
		}

		/// <summary>
		/// Locks listLog while clearing it; failures are ignored.
		/// </summary>
		private void CleanListLog()
		{
			try
			{
				lock (listLog)
				{
					listLog.Items.Clear();
				}
			}
			catch {}
		}

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// If a job runs and the user declines to stop it, the close is cancelled. Otherwise the
		/// icon manager is released and the processor usage view is stopped.
		/// </summary>
		private void Create_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				bool isStop = false;
				if (!CanStop (this, workThread, ref isStop))
				{
					e.Cancel = true;
					return;
				}
				if (!e.Cancel && imgMan != null)
				{
					imgMan.Dispose();
					imgMan = null;
				}
			}
			catch {}
			if (this.pView != null)
			{
				this.pView.Stop();
				this.pView = null;
			}
		}

		/// <summary>
		/// Each pasted row is trimmed of spaces, tabs and line breaks, so text copied with "\r\n"
		/// endings still matches real paths.
		/// </summary>
		private void mnuListAddPaste_Click(object sender, System.EventArgs e)
		{
			try
			{
				string[] rows = GetFilesFromClip();
				if (rows == null)
					return;
				for (int i = 0; i < rows.Length; i++)
				{
					if (rows[i] != null)
					{
						string f = (rows[i] as string).Trim (new char[]{' ', '\r', '\t', '\n'});
						Add (f);
					}
				}
			}
			catch (Exception ex)
			{
				Utils.ShowError (this, ex.Message);
			}
		}

		/// <summary>
		/// Text on the clipboard wins over dropped files. Text is split on '\n' only, and callers
		/// trim the rest. It returns null when neither format holds data.
		/// </summary>
		internal static string[] GetFilesFromClip()
		{
			// paste file names
			string[] rows = null;
			IDataObject dataObj = Clipboard.GetDataObject();
			if (dataObj.GetDataPresent (DataFormats.Text))
			{
				string rowData = (string) dataObj.GetData (DataFormats.Text);
				if (rowData != null && rowData.Length > 0)
				{
					rows = (rowData as string).Split (new char[]{'\n'});
					if (rows.Length == 0)
						rows = null;
				}
			}
			else if (dataObj.GetDataPresent (DataFormats.FileDrop))
			{
				string[] files = (string[]) dataObj.GetData (DataFormats.FileDrop);
				if (files != null && files.Length > 0)
				{
					rows = files;
				}
			}
			return rows;
		}
		
		/// <summary>
		/// Resolves the row under the last mouse position, which the context menu items use as
		/// their target.
		/// </summary>
		private ListViewItem GetLastItem()
		{
			return lstFiles.GetItemAt (lastPoint.X, lastPoint.Y);
		}

		/// <summary>
		/// Swaps the clicked entry for its parent folder. A parent that is already listed is not
		/// added again, so the entry is then simply removed.
		/// </summary>
		private void mnuLFReplaceParent_Click(object sender, System.EventArgs e)
		{
			try
			{
				ListViewItem item = GetLastItem();
				if (item != null)
				{
					string s = item.Text;
					DirectoryInfo parent = Directory.GetParent (s);
					if (parent == null)
						return;
					s = parent.FullName;
					lstFiles.Items.Remove (item);
					int n = Add (s);
					if (n >= 0)
						lstFiles.Items[n].Selected = true;
				}
			}
			catch {}
		}

		private void lstFiles_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			lastPoint.X = e.X;
			lastPoint.Y = e.Y;
		}

		private void mnuLFRemoveAll_Click(object sender, System.EventArgs e)
		{
			lstFiles.Items.Clear();
			try
			{
				imgMan.ClearCache();
			}
			catch {}
			SetProgressValue (0);
		}

		private void mnuLFRemSel_Click(object sender, System.EventArgs e)
		{
			try
			{
				System.Windows.Forms.ListView.SelectedListViewItemCollection c = lstFiles.SelectedItems;
				if (c == null || c.Count <= 0)
				{
					LogErr ("No files / dirs selected");
					return;
				}
				// The selected collection shrinks as items are removed, so the first element is
				// removed until none are left.
				while (c.Count > 0)
					lstFiles.Items.Remove (c[0]);
			}
			catch {}
		}

		private void contextMenu2_Popup(object sender, System.EventArgs e)
		{
			ListFilesPop();
		}

		/// <summary>
		/// The same menu is shared by every mode. Items are enabled only while idle and when their
		/// target exists: a clicked row, a selection, clipboard data or any list items. The three
		/// action entries hide the current mode.
		/// </summary>
		private void ListFilesPop()
		{
			bool hasItem = false, hasClip = false;
			try
			{
				ListViewItem item = GetLastItem();
				if (item != null && !item.Text.Equals (string.Empty))
					hasItem = true;
				// paste file names
				try
				{
					IDataObject dataObj = Clipboard.GetDataObject();
					if (dataObj.GetDataPresent (DataFormats.Text) || dataObj.GetDataPresent (DataFormats.FileDrop))
						hasClip = true;
					
				}
				catch {hasClip = false;}
			}
			catch {}
			finally
			{
				bool en = btnAddFiles.Enabled;
				for (int i=0; i<contextMenu2.MenuItems.Count; i++)
					contextMenu2.MenuItems[i].Enabled = en;
				mnuSelectAll.Enabled = en && lstFiles.Items.Count > 0;
				mnuCount.Enabled = en && lstFiles.Items.Count > 0;
				bool anySelected = lstFiles.SelectedIndices.Count > 0;
				mnuCopy.Enabled = en && anySelected;
				mnuActionSel.Enabled = en && anySelected;
				mnuAction.Enabled = en;
				mnuLFReplaceParent.Enabled = en && hasItem; 
				mnuExplore.Enabled = en && hasItem; 
				mnuLFRem.Enabled = en && lstFiles.Items.Count > 0;
				mnuLFRemoveAll.Enabled = en && lstFiles.Items.Count > 0;
				mnuLFRemSel.Enabled = en && anySelected;
				mnuListAddPaste.Enabled = en && hasClip;
				mnuInvertSelection.Enabled = en && lstFiles.Items.Count > 0;
			}
			mnuArchive.Visible = mode != MODE_CREATE;
			mnuDelete.Visible = mode != MODE_DELETE;
			mnuEncrypt.Visible = mode != MODE_ENCRYPT;
			mnuArchSel.Visible = mode != MODE_CREATE;
			mnuDelSel.Visible = mode != MODE_DELETE;
			mnuEncSel.Visible = mode != MODE_ENCRYPT;
		}

		private void contextMenu1_Popup(object sender, System.EventArgs e)
		{
			mnuClearLog.Enabled = btnAddFiles.Enabled && listLog.Items.Count > 0;
			mnuMinLog.Enabled = splitter1.Enabled;
		}
		
		/// <summary>
		/// Leaves 40 pixels of log at the bottom of the client area.
		/// </summary>
		private void mnuMinLog_Click(object sender, System.EventArgs e)
		{
			splitter1.SplitPosition = ClientRectangle.Height - 40;
		}

		/// <summary>
		/// In create mode this is Append and switches the Create/Modify wording. In encrypt mode
		/// Decrypt and Recode cannot both be on, so checking Decrypt clears Recode.
		/// </summary>
		private void chkDecrypt_CheckedChanged(object sender, System.EventArgs e)
		{
			if (mode == MODE_CREATE)
			{
				if (chkDecrypt.Checked)
					CREATE_TEXT = "Modify";
				else
					CREATE_TEXT = "Create";
				btnCreate.Text = CREATE_TEXT;
				this.Text = CREATE_TEXT + " Archive";
			}
			else
			{
				if (chkDecrypt.Checked && chkExtractRecode.Checked)
					chkExtractRecode.Checked = false;
				btnRecodeOldKey.Visible = chkExtractRecode.Checked;
			}
		}

		private void chkExtractRecode_CheckedChanged(object sender, System.EventArgs e)
		{
			if (chkExtractRecode.Checked && chkDecrypt.Checked)
				chkDecrypt.Checked = false;
			btnRecodeOldKey.Visible = chkExtractRecode.Checked;
		}

		/// <summary>
		/// The old key is only collected here; ValidateExtractRecode checks it when the job starts.
		/// </summary>
		private void btnRecodeOldKey_Click(object sender, System.EventArgs e)
		{
			if (this.extractRecodeOldKey == null)
				extractRecodeOldKey = new KeyMan();
			extractRecodeOldKey.GetKey (this, false);
		}

		private void ValidateExtractRecode()
		{
			if (this.chkExtractRecode.Checked)
			{
				if (this.extractRecodeOldKey == null || this.extractRecodeOldKey.key == null ||
					 !this.extractRecodeOldKey.key.IsPassSet())
					throw new Exception ("old key is required in recode mode");
			}
		}

		private void mnuCopy_Click(object sender, System.EventArgs e)
		{
			try
			{
				StringBuilder sb = new StringBuilder();
				// Selected paths are copied one per line, the format that Paste reads back.
				for (int i=0; i<lstFiles.SelectedItems.Count; i++)
				{
					sb.Append (lstFiles.SelectedItems[i].Text).Append (Environment.NewLine);
				}
				a2.Clip.SetData (sb.ToString());
			}
			catch (Exception ex)
			{
				Utils.ShowError (this, ex.Message);
			}
		}

		private void mnuInvertSelection_Click(object sender, System.EventArgs e)
		{
			for (int i=0; i<lstFiles.Items.Count; i++)
				lstFiles.Items[i].Selected = !lstFiles.Items[i].Selected;
		}

		private void mnuArchive_Click(object sender, System.EventArgs e)
		{
			ShowTool (MODE_CREATE, false);
		}

		private void mnuDelete_Click(object sender, System.EventArgs e)
		{
			ShowTool (MODE_DELETE, false);
		}

		private void mnuEncrypt_Click(object sender, System.EventArgs e)
		{
			ShowTool (MODE_ENCRYPT, false);
		}

		/// <summary>
		/// Moves the list into a new window of the given mode. When selected is false, the whole
		/// list goes and this window is closed.
		/// </summary>
		private void ShowTool (int mode, bool selected)
		{
			ShowTool (this, lstFiles, null, mode, selected);
		}

		internal static void ShowTool (Form w, ListView lstFiles, ListBox lBox, int mode, bool selected)
		{
			ShowTool (w, lstFiles, lBox, null, mode, selected);
		}
		
		/// <summary>
		/// Entries come from files if given, else from the list box, else from the list view, and
		/// each goes through Add, so missing and duplicate paths are dropped. Create mode also gets
		/// the application name added to its title.
		/// </summary>
		internal static void ShowTool (Form w, ListView lstFiles, ListBox lBox, ArrayList files, int mode, bool selected)
		{
			Create f = new Create();
			if (mode == MODE_CREATE)
			{
				f.Text = f.Text + " - " + brinotec.APP_NAME;
				f.PrepareCreateMode();
			}
			else if (mode == MODE_DELETE)
				f.PrepareDeleteMode();
			else if (mode == MODE_ENCRYPT)
				f.PrepareEncryptMode();
			if (selected)
			{
				if (files != null)
				{
					for (int i=0; i<files.Count; i++)
						f.Add ((string) files[i]);
				}
				else if (lBox != null)
				{
					for (int i=0; i<lBox.SelectedItems.Count; i++)
						f.Add (lBox.SelectedItems[i].ToString());
				}
				else
				{
					for (int i=0; i<lstFiles.SelectedItems.Count; i++)
						f.Add (lstFiles.SelectedItems[i].Text);
				}
			}
			else
			{
				if (files != null)
				{
					for (int i=0; i<files.Count; i++)
						f.Add ((string) files[i]);
				}
				else if (lBox != null)
				{
					for (int i=0; i<lBox.Items.Count; i++)
						f.Add (lBox.Items[i].ToString());
				}
				else
				{
					for (int i=0; i<lstFiles.Items.Count; i++)
						f.Add (lstFiles.Items[i].Text);
				}
			}
			f.Show();
			if (!selected)
				w.Close();
		}

		private void mnuArchSel_Click(object sender, System.EventArgs e)
		{
			ShowTool (MODE_CREATE, true);
		}

		private void mnuDelSel_Click(object sender, System.EventArgs e)
		{
			ShowTool (MODE_DELETE, true);
		}

		private void mnuEncSel_Click(object sender, System.EventArgs e)
		{
			ShowTool (MODE_ENCRYPT, true);
		}

		private void mnuExplore_Click(object sender, System.EventArgs e)
		{
			try
			{
				ListViewItem item = GetLastItem();
				if (item != null)
				{
					string s = item.Text;
					if (s != null)
					{
						// Opens a folder view with the entry selected; the returned process handle
						// is released at once.
						Process p = Process.Start ("explorer.exe", "/e,/select,\"" + s + "\"");
						if (p != null)
							p.Close();
					}
				}
			}
			catch (Exception ex)
			{
				Utils.ShowError (ex.Message);
			}
		}

		private void lstFiles_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// as the list's menu, only while idle: a running job reads the list as it goes
			if (!btnAddFiles.Enabled)
				return;
			IDataObject dataObj = e.Data;
			if (dataObj.GetDataPresent (DataFormats.FileDrop))
			{
				string[] files = (string[]) dataObj.GetData (DataFormats.FileDrop);
				if (files != null && files.Length > 0)
				{
					for (int i=0; i<files.Length; i++)
						Add (files[i]);
				}
			}
		}

		private void mnuAJoin_Click(object sender, System.EventArgs e)
		{
			ralrarex.JoinUnzip f = new ralrarex.JoinUnzip();
			for (int i=0; i<lstFiles.Items.Count; i++)
			{
				if (!Directory.Exists (lstFiles.Items[i].Text))
					f.AddFile(lstFiles.Items[i].Text);
			}
			f.PrepareJoin();
			f.Show();
		}

		/// <summary>
		/// Only files are passed on; folders in the list are skipped.
		/// </summary>
		private void mnuAUnzip_Click(object sender, System.EventArgs e)
		{
			ralrarex.JoinUnzip f = new ralrarex.JoinUnzip();
			f.PrepareUnzip();
			for (int i=0; i<lstFiles.Items.Count; i++)
			{
				if (!Directory.Exists (lstFiles.Items[i].Text))
					f.AddFile(lstFiles.Items[i].Text);
			}
			f.Show();
		}

		/// <summary>
		/// Uses the first listed entry that exists: a folder as it is, or a file's folder.
		/// </summary>
		private void mnuAGroup_Click(object sender, System.EventArgs e)
		{
			ralrarex.BSortDir f = new ralrarex.BSortDir();
			for (int i=0; i<lstFiles.Items.Count; i++)
			{
				if (Directory.Exists (lstFiles.Items[i].Text))
				{
					f.txtDir.Text = lstFiles.Items[i].Text;
					break;
				}
				else if (File.Exists (lstFiles.Items[i].Text))
				{
					f.txtDir.Text = Path.GetDirectoryName(lstFiles.Items[i].Text);
					break;
				}
			}
			f.Show();
		}

		private void mnuAInfo_Click(object sender, System.EventArgs e)
		{
			DirTools f = new DirTools();
			for (int i=0; i<lstFiles.Items.Count; i++)
			{
				if (Directory.Exists (lstFiles.Items[i].Text))
				{
					f.txtDir.Text = lstFiles.Items[i].Text;
					break;
				}
				else if (File.Exists (lstFiles.Items[i].Text))
				{
					f.txtDir.Text = Path.GetDirectoryName(lstFiles.Items[i].Text);
					break;
				}
			}
			f.Show();
		}

		/// <summary>
		/// Moves the whole list into the compare tool and closes this window.
		/// </summary>
		private void ShowCompareTool()
		{
			ralrarex.FileCompare f = new ralrarex.FileCompare();
			for (int i=0; i<lstFiles.Items.Count; i++)
				f.Add (lstFiles.Items[i].Text);
			f.Show();
			this.Close();
		}

		private void mnuSelectAll_Click(object sender, System.EventArgs e)
		{
			if (lstFiles.Items == null)
				return;
			for (int i=0; i<lstFiles.Items.Count; i++)
				lstFiles.Items[i].Selected = true;
		}

		/// <summary>
		/// Puts the progress bar in the place of the status box at the bottom of the log panel,
		/// starting at zero.
		/// </summary>
		internal void ShowProgressBar()
		{
			this.progressBar.Visible = true;
			progressBar.Value = 0;
			this.progressBar.Dock = DockStyle.Bottom;
			this.panel2.Controls.Remove (txtStatus);
			this.panel2.Controls.Add (this.progressBar);
		}

		/// <summary>
		/// Values are clamped to the bar's range, so a maximum of 150 and a value of 200 shows 150.
		/// Errors from the bar are ignored.
		/// </summary>
		internal int ProgressBarVal
		{
			set
			{
				try
				{
					if (value > this.progressBar.Maximum)
						value = progressBar.Maximum;
					if (value < this.progressBar.Minimum)
						value = progressBar.Minimum;
					this.progressBar.Value = value;
				}
				catch {}
			}
			get
			{
				return this.progressBar.Value;
			}
		}

		/// <summary>
		/// Updates the title only while a job runs. The percentage is v * 100 / Maximum, so 37 of
		/// 150 gives 24. Values outside 0..Maximum, or a zero maximum, leave the title unchanged.
		/// </summary>
		internal void SetProgressValue (int v)
		{
			if (!btnAddFiles.Enabled)
			{
				int percent = 0;
				if (v >= 0 && v <= progressBar.Maximum && progressBar.Maximum != 0)
				{
					percent = v * 100 / this.progressBar.Maximum;
					this.SetWindowText (false, percent);
				}
			}
			ProgressBarVal = v;
		}

		/// <summary>
		/// Keeps the splitter out of the bottom 90 pixels. With a height of 268 the limit is 178,
		/// and the splitter is pulled back to 168.
		/// </summary>
		private void Create_Resize(object sender, System.EventArgs e)
		{
			if (this.splitter1.Location.Y > (ClientRectangle.Height - 90) && this.WindowState != FormWindowState.Minimized)
				this.splitter1.SplitPosition = ClientRectangle.Height - 100;
		}

		private void mnuExit_Click(object sender, System.EventArgs e)
		{
			Utils.mainForm.ExitApp();
		}

		private void lstFiles_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			lastPoint.X = e.X;
			lastPoint.Y = e.Y;
		}

		private void lstFiles_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			e.Effect = DragDropEffects.Copy;
		}

		/// <summary>
		/// The two side buttons switch to the two modes other than the current one, in the order
		/// SetCAIcons draws them.
		/// </summary>
		private void btnCA1_Click(object sender, System.EventArgs e)
		{
			if (mode == MODE_CREATE)
				this.ShowTool (MODE_DELETE, false);
			else if (mode == MODE_DELETE)
				this.ShowTool (MODE_CREATE, false);
			else if (mode == MODE_ENCRYPT)
				this.ShowTool (MODE_CREATE, false);
		}

		private void btnCA2_Click(object sender, System.EventArgs e)
		{
			if (mode == MODE_CREATE)
				this.ShowTool (MODE_ENCRYPT, false);
			if (mode == MODE_DELETE)
				this.ShowTool (MODE_ENCRYPT, false);
			if (mode == MODE_ENCRYPT)
				this.ShowTool (MODE_DELETE, false);
		}

		/// <summary>
		/// The images are the icons of the Archive, Delete and Encrypt menu items (Utils.MenuItems
		/// add, delete and encrypt). The large picture shows the current mode.
		/// </summary>
		private void SetCAIcons()
		{
			if (mode == MODE_CREATE)
			{
				pictureBoxCA.Image = Utils.GetMenuImage ((int)Utils.MenuItems.add);
				btnCA1.Image = Utils.GetMenuImage ((int)Utils.MenuItems.delete);
				btnCA2.Image = Utils.GetMenuImage ((int)Utils.MenuItems.encrypt);
			}
			else if (mode == MODE_DELETE)
			{
				pictureBoxCA.Image = Utils.GetMenuImage ((int)Utils.MenuItems.delete);
				btnCA1.Image = Utils.GetMenuImage ((int)Utils.MenuItems.add);
				btnCA2.Image = Utils.GetMenuImage ((int)Utils.MenuItems.encrypt);
			}
			else if (mode == MODE_ENCRYPT)
			{
				pictureBoxCA.Image = Utils.GetMenuImage ((int)Utils.MenuItems.encrypt);
				btnCA1.Image = Utils.GetMenuImage ((int)Utils.MenuItems.add);
				btnCA2.Image = Utils.GetMenuImage ((int)Utils.MenuItems.delete);
			}
		}

		private void btnExit_Click(object sender, System.EventArgs e)
		{
			Utils.mainForm.ExitApp();
		}

		private void btnCACompare_Click(object sender, System.EventArgs e)
		{
			ShowCompareTool();
		}

		/// <summary>
		/// Columns 2 and 3 are flagged as dates for the comparer; assigning the sorter re-sorts the
		/// list.
		/// </summary>
		private void lstFiles_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
		{
			try
			{
				if (lastColClicked == e.Column)
					lastColDesc = !lastColDesc;
				else
					lastColDesc = false;
				ralrarex.SelectFiles.ListComparer sorter = new ralrarex.SelectFiles.ListComparer (e.Column, lastColDesc);
				sorter.dateColIdx1 = 2;
				sorter.dateColIdx2 = 3;
				this.lstFiles.ListViewItemSorter = sorter;
				lastColClicked = e.Column;
			}
			catch {}
		}

		private void chkEncWipe_CheckedChanged(object sender, System.EventArgs e)
		{
			chkEncWipeFast.Visible = chkEncWipe.Checked;
		}

		private void Create_Load(object sender, System.EventArgs e)
		{
			this.Refresh();
			this.pView = new ProcessorView (txtPView);
			pView.Start();
		}

		private void btnCAFiles_Click(object sender, System.EventArgs e)
		{
			iconContextMenuFiles.Show (btnCAFiles, new System.Drawing.Point (btnCAFiles.Width - 6, btnCAFiles.Height - 6));
		}

		/// <summary>
		/// Yes previews all listed paths recursively, No previews them without recursion, and
		/// Cancel passes no list. An empty list opens the preview without asking.
		/// </summary>
		private void mnuAPreviewImgs_Click(object sender, System.EventArgs e)
		{
			try
			{
				ArrayList fileList = null;
				bool recursive = false;
				if (lstFiles.Items != null && lstFiles.Items.Count > 0)
				{
					string qs = string.Empty;
					qs += "Preview image files and folders?";
					qs += "\r\n\r\nSelect choice:\r\n";
					qs += "\r\n   Yes - preview files and all folders (recursive, may take time)";
					qs += "\r\n   No - preview files only (if any)";
					qs += "\r\n   Cancel - just open image preview, I will select files / folders myself";
					qs += "\r\n\r\nZIP file entries (if any) will be also processed!";
					DialogResult res = MessageBox.Show (this, qs, brinotec.APP_NAME,
						MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
					if (res.Equals (DialogResult.Yes))
						recursive = true;
					if (!res.Equals (DialogResult.Cancel))
					{
						fileList = new ArrayList();
						for (int i=0; i<lstFiles.Items.Count; i++)
						{
							string s = lstFiles.Items[i].Text;
							fileList.Add (s);
						}
					}
				}
				Utils.mainForm.PreviewImgFiles (fileList == null ? null : Utils.Array2String (fileList), recursive);
			}
			catch (Exception ex)
			{
				Utils.ShowError (ex.Message);
			}
		}

		/// <summary>
		/// Only in delete mode is this checkbox the fast wipe option, so only then is it saved to
		/// config.
		/// </summary>
		private void chkExpandZip_CheckedChanged(object sender, System.EventArgs e)
		{
			if (mode == MODE_DELETE)
				Utils.config.SetBool (Config.WIPE_FAST, chkExpandZip.Checked);
		}

		private void mnuOpenDirHistory_Click(object sender, System.EventArgs e)
		{
			try
			{
				string dir = DirMan.GetHistoryDir (this);
				if (dir != null)
					Add (dir);
			}
			catch {}
		}

		private void mnuCount_Click(object sender, System.EventArgs e)
		{
			ShowCountItems (this, lstFiles);
		}

		/// <summary>
		/// Folders are counted with Directory.Exists, and every other entry is counted as a file,
		/// including paths that no longer exist.
		/// </summary>
		internal static void ShowCountItems (System.Windows.Forms.IWin32Window w, ListView l)
		{
			string s = string.Empty;
			int selCount = 0, dirCount = 0, count = 0;
			if (l.Items != null)
			{
				count = l.Items.Count;
				for (int i=0; i<l.Items.Count; i++)
				{
					string entry = l.Items[i].Text;
					if (Directory.Exists (entry))
						dirCount++;
					if (l.Items[i].Selected)
						selCount++;
				}
			}
			s += "Total: " + count + "\r\n\r\n";
			s += "Directories: " + dirCount + "\r\n";
			s += "Files: " + (count - dirCount) + "\r\n\r\n";
			s += "Selected: " + selCount + "\r\n";
			MessageBox.Show (w, s, brinotec.APP_NAME, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}
		#endregion
	}
}
