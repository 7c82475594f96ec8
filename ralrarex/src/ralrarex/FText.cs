/*
 * Provides one reusable form that serves as a modal archive-comment editor, a read-only data or
 * yes/no dialog, a progress and log window for background jobs, and a standalone text editor.
 * Static factories (GetComment, ShowData, ShowYesNo, ShowThread) build and configure an instance,
 * and PrepareEditor switches one into editor mode with menus and a status line. In thread mode the
 * worker started by StartWorkThread reports through LogData and SetProgressValue and finishes with
 * OnEndThread, which clears extractThread so Stop and Close no longer treat a job as running. The
 * editor loads and saves through OpenFile and SaveFile, optionally passing the bytes through a key
 * held by editKeyMan. The fields textChanged and lastFile decide when AskSave prompts and where
 * Save writes.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.Text;
using System.IO;
using belteren;

namespace ralrarex
{
	/// <summary>
	/// Implements IFindText so the FindText window can call FindTextDone when it closes, letting
	/// this form open a fresh one next time.
	/// </summary>
	public sealed class FText : System.Windows.Forms.Form, IFindText
	{
		System.ComponentModel.IContainer components;
		internal System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.ColumnHeader Data;
		internal System.Windows.Forms.Button btnNoComment;
		private vbmenu.IconMainMenu mainMenu;
		private vbmenu.IconMenuItem menuItem6;
		private vbmenu.IconMenuItem menuItem7;
		private vbmenu.IconMenuItem mnuTESave;
		private vbmenu.IconMenuItem mnuTESaveAs;
		private vbmenu.IconMenuItem mnuTEClose;
		private vbmenu.IconMenuItem mnuTECopy;
		private vbmenu.IconMenuItem mnuTECut;
		private vbmenu.IconMenuItem mnuTEPaste;
		private vbmenu.IconMenuItem menuItem2;
		private vbmenu.IconMenuItem mnuWrapText;
		private vbmenu.IconMenuItem mnuTEEdit;
		private vbmenu.IconMenuItem mnuFile;
		private vbmenu.IconMenuItem mnuFind;
		private vbmenu.IconMenuItem menuItem3;
		private vbmenu.IconMenuItem mnuUndo;
		private vbmenu.IconMenuItem menuItem4;
		private vbmenu.IconMenuItem mnuFont;
		private vbmenu.IconMenuItem menuItem5;
		private vbmenu.IconMenuItem menuItem1;
		private vbmenu.IconMenuItem mnuExitAll;
		private vbmenu.IconMenuItem mnuInnerClip;
		private vbmenu.IconMenuItem mnuICopy;
		private vbmenu.IconMenuItem mnuICut;
		private vbmenu.IconMenuItem mnuIPaste;
		private vbmenu.IconMenuItem mnuTE;
		private vbmenu.IconMenuItem mnuTEASCII;
		private vbmenu.IconMenuItem mnuTEUni;
		private vbmenu.IconMenuItem mnuTERich;
		private vbmenu.IconMenuItem mnuColor;
		private vbmenu.IconMenuItem mnuRFormat;
		private vbmenu.IconMenuItem mnuRFont;
		private vbmenu.IconMenuItem mnuAlign;
		private vbmenu.IconMenuItem mnuRACenter;
		private vbmenu.IconMenuItem mnuRALeft;
		private vbmenu.IconMenuItem mnuRARight;
		private vbmenu.IconMenuItem mnuRBullet;
		private vbmenu.IconMenuItem mnuTEEncrypt;
		private vbmenu.IconMenuItem mnuTEDecrypt;
		private vbmenu.IconMenuItem mnuTETools;
		private vbmenu.IconMenuItem mnuTransform;
		private vbmenu.IconMenuItem mnuNumberLines;
		private vbmenu.IconMenuItem menuItem9;
		private vbmenu.IconMenuItem mnuJoinLines;
		private vbmenu.IconMenuItem mnuRemoveRepeated;
		private vbmenu.IconMenuItem menuItem12;
		private vbmenu.IconMenuItem mnuSortLines;
		private vbmenu.IconMenuItem mnuNSortLines;
		private vbmenu.IconMenuItem mnuUndoTransform;
		private vbmenu.IconMenuItem menuItem8;
		private vbmenu.IconMenuItem mnuWordCount;
		private vbmenu.IconMenuItem mnuLineCount;
		private vbmenu.IconMenuItem menuItem14;
		private vbmenu.IconContextMenu contextMenuEdit;
		private vbmenu.IconMenuItem menuItem10;
		private vbmenu.IconMenuItem mnuTEClipClean;
		internal System.Windows.Forms.ProgressBar progressBar;
		internal System.Windows.Forms.Panel panelMargin;
		private vbmenu.IconContextMenu contextMenuExit;
		private vbmenu.IconMenuItem mnuExit;
		private System.Windows.Forms.Button btnExit;
		private System.Windows.Forms.ToolTip toolTip1;
		private vbmenu.IconMenuItem mnuWrapTextNew;
		private vbmenu.IconMenuItem menuItem11;
		private vbmenu.IconMenuItem mnuEncEnable;
		private vbmenu.IconMenuItem menuItem15;
		private vbmenu.IconMenuItem mnuEUCreate;
		private vbmenu.IconMenuItem mnuEUWipe;
		private vbmenu.IconMenuItem mnuEUEnc;
		private vbmenu.IconMenuItem mnuENotepad;
		private vbmenu.IconMenuItem mnuEWordpad;
		private vbmenu.IconMenuItem menuItem16;
		private vbmenu.IconMenuItem menuItem17;
		private vbmenu.IconMenuItem menuItem18;
		private vbmenu.IconMenuItem mnuWrapSep;
		private vbmenu.IconMenuItem mnuLinksConfirm;
		private System.Windows.Forms.Button btnCopyAll;
		private System.Windows.Forms.Button btnSave;

		/// <summary>
		/// Set only by PrepareEditor; AskSave and the closing prompt check it, so dialogs and job
		/// windows never ask to save.
		/// </summary>
		private bool editorMode = false;
		private string editorTitle = "Quick Text Editor - " + brinotec.APP_NAME;
		/// <summary>
		/// Stays null until PrepareEditor creates it, so TESetStatus and OpenFile can run only from
		/// the editor menus that PrepareEditor attaches.
		/// </summary>
		private System.Windows.Forms.TextBox txtStatus = null;
		/// <summary>
		/// Raised by every TextChanged event, including text set by code while loading, which is
		/// why OpenFile and SaveFile reset it to false after they finish.
		/// </summary>
		private bool textChanged = false;
		/// <summary>
		/// Set when the user answers No to the unencrypted-save warning, so AskSave lets the
		/// changes be discarded as that message says.
		/// </summary>
		private bool saveDeclined = false;
		/// <summary>
		/// Worker of a job window; while it is non-null the Stop button and Closing go through
		/// Create.CanStop, and OnEndThread sets it back to null.
		/// </summary>
		internal Thread extractThread=null;
		/// <summary>
		/// Set by ShowThread; makes Closing ask Create.CanStop before the window may close.
		/// </summary>
		internal bool threadMode=false;
		/// <summary>
		/// Path last opened or saved; null makes Save behave like Save As and gives the utility
		/// menus an empty file list.
		/// </summary>
		private string lastFile = null;
		/// <summary>
		/// Created in PrepareEditor; OpenFile and SaveFile ask it for a key and then read the key
		/// parameters from its key field.
		/// </summary>
		private KeyMan editKeyMan=null;
		internal System.Windows.Forms.RichTextBox txtText;
		/// <summary>
		/// Stream format used when saving; OpenFile resets it to plain text before reading and
		/// OpenStream sets it to the format actually loaded.
		/// </summary>
		private System.Windows.Forms.RichTextBoxStreamType currentFileType = 
			System.Windows.Forms.RichTextBoxStreamType.PlainText;

		/// <summary>
		/// The single find window for this editor; cleared by FindTextDone or when this form
		/// closes.
		/// </summary>
		private FindText findText = null;
		private TextEncoder textEncoder = new TextEncoder();
		/// <summary>
		/// Path and key handed from ShowFileInfo to the statistics thread, which reads them after starting.
		/// </summary>
		private string _fileInfoF=string.Empty;
		private BELTERENKey _fileInfoKey=null;
		private Thread _fileThread=null;

		/// <summary>
		/// Text as it was before the last transform; undo swaps it with the current text, so a
		/// second undo restores the transformed result.
		/// </summary>
		private string lastTransformText=string.Empty;
		/// <summary>
		/// List index scrolled into view on load; -1 means no scrolling.
		/// </summary>
		internal int listEnsureVisible=-1;
		private System.Windows.Forms.Button btnLength;
		internal MListView listView;

		/// <summary>
		/// The constructor removes the menu bar that InitializeComponent attached, so dialogs and
		/// job windows show none until PrepareEditor sets it again.
		/// </summary>
		public FText()
		{
			InitializeComponent();
			mainMenu.IconImageList = Utils.mainForm.imageListMenu;
			contextMenuExit.IconImageList = Utils.mainForm.imageListMenu;
			this.Text = brinotec.APP_NAME;
			this.Icon = Utils.mainForm.Icon;
			this.btnExit.Image = Utils.GetMenuImage((int)Utils.MenuItems.exit_);
			this.btnCopyAll.Image = Utils.GetMenuImage(9);
			this.btnSave.Image = Utils.GetMenuImage(27);
			this.Menu = null;
		}

		/// <summary>
		/// Turn this window into the text editor with menu and status line
		/// </summary>
		internal void PrepareEditor()
		{
			this.Text = editorTitle;
			this.Icon = Utils.mainForm.Icon;
			panelMargin.Visible = false;
			this.MaximizeBox = true;
			this.MinimizeBox = true;
			this.ShowInTaskbar = true;
			btnClose.Visible = false;
			txtText.TabIndex = 0;
			txtText.Dock = DockStyle.Fill;
			txtText.ReadOnly = false;
			this.StartPosition = FormStartPosition.WindowsDefaultLocation;
			// The key manager must exist before OpenFile or SaveFile call GetKey on it.
			editKeyMan = new KeyMan();
			editorMode = true;
			mnuExitAll.Text = mnuExitAll.Text + " " + brinotec.APP_NAME;
			this.Menu = mainMenu;

			// The read-only status line is docked at the bottom and filled by TESetStatus with
			// size and file times.
			txtStatus = new System.Windows.Forms.TextBox();
			txtStatus.Size = new Size(50, 20);
			txtStatus.ReadOnly = true;
			txtStatus.BackColor = SystemColors.Control;
			txtStatus.Dock = DockStyle.Bottom;
			txtStatus.TabStop = false;
			this.Controls.Add(txtStatus);

			// Merging copies the Edit menu items into the context menu, so right-click runs the
			// same handlers and the same PopEdit enabling.
			contextMenuEdit.MergeMenu(mnuTEEdit);
			contextMenuEdit.IconImageList = Utils.mainForm.imageListMenu;
			txtText.ContextMenu = contextMenuEdit;
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout; the main menu is assigned here but the constructor detaches it again.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FText));
			this.btnClose = new System.Windows.Forms.Button();
			this.listView = new MListView();
			this.Data = new System.Windows.Forms.ColumnHeader();
			this.btnNoComment = new System.Windows.Forms.Button();
			this.mainMenu = new vbmenu.IconMainMenu();
			this.mnuFile = new vbmenu.IconMenuItem();
			this.mnuTEASCII = new vbmenu.IconMenuItem();
			this.mnuTE = new vbmenu.IconMenuItem();
			this.mnuTEUni = new vbmenu.IconMenuItem();
			this.mnuTERich = new vbmenu.IconMenuItem();
			this.menuItem6 = new vbmenu.IconMenuItem();
			this.mnuTESave = new vbmenu.IconMenuItem();
			this.mnuTESaveAs = new vbmenu.IconMenuItem();
			this.menuItem7 = new vbmenu.IconMenuItem();
			this.mnuEncEnable = new vbmenu.IconMenuItem();
			this.menuItem11 = new vbmenu.IconMenuItem();
			this.mnuTEClose = new vbmenu.IconMenuItem();
			this.menuItem1 = new vbmenu.IconMenuItem();
			this.mnuExitAll = new vbmenu.IconMenuItem();
			this.mnuTEEdit = new vbmenu.IconMenuItem();
			this.mnuUndo = new vbmenu.IconMenuItem();
			this.mnuInnerClip = new vbmenu.IconMenuItem();
			this.mnuICopy = new vbmenu.IconMenuItem();
			this.mnuICut = new vbmenu.IconMenuItem();
			this.mnuIPaste = new vbmenu.IconMenuItem();
			this.menuItem4 = new vbmenu.IconMenuItem();
			this.mnuTECopy = new vbmenu.IconMenuItem();
			this.mnuTECut = new vbmenu.IconMenuItem();
			this.mnuTEPaste = new vbmenu.IconMenuItem();
			this.menuItem2 = new vbmenu.IconMenuItem();
			this.mnuFind = new vbmenu.IconMenuItem();
			this.menuItem3 = new vbmenu.IconMenuItem();
			this.mnuWrapText = new vbmenu.IconMenuItem();
			this.menuItem5 = new vbmenu.IconMenuItem();
			this.mnuFont = new vbmenu.IconMenuItem();
			this.mnuRFormat = new vbmenu.IconMenuItem();
			this.mnuRFont = new vbmenu.IconMenuItem();
			this.mnuColor = new vbmenu.IconMenuItem();
			this.mnuAlign = new vbmenu.IconMenuItem();
			this.mnuRALeft = new vbmenu.IconMenuItem();
			this.mnuRACenter = new vbmenu.IconMenuItem();
			this.mnuRARight = new vbmenu.IconMenuItem();
			this.mnuRBullet = new vbmenu.IconMenuItem();
			this.mnuTransform = new vbmenu.IconMenuItem();
			this.mnuNumberLines = new vbmenu.IconMenuItem();
			this.menuItem9 = new vbmenu.IconMenuItem();
			this.mnuJoinLines = new vbmenu.IconMenuItem();
			this.mnuRemoveRepeated = new vbmenu.IconMenuItem();
			this.menuItem12 = new vbmenu.IconMenuItem();
			this.mnuSortLines = new vbmenu.IconMenuItem();
			this.mnuNSortLines = new vbmenu.IconMenuItem();
			this.menuItem14 = new vbmenu.IconMenuItem();
			this.mnuUndoTransform = new vbmenu.IconMenuItem();
			this.mnuTETools = new vbmenu.IconMenuItem();
			this.mnuTEEncrypt = new vbmenu.IconMenuItem();
			this.mnuTEDecrypt = new vbmenu.IconMenuItem();
			this.menuItem8 = new vbmenu.IconMenuItem();
			this.mnuWordCount = new vbmenu.IconMenuItem();
			this.mnuLineCount = new vbmenu.IconMenuItem();
			this.menuItem10 = new vbmenu.IconMenuItem();
			this.menuItem15 = new vbmenu.IconMenuItem();
			this.mnuEUWipe = new vbmenu.IconMenuItem();
			this.mnuEUEnc = new vbmenu.IconMenuItem();
			this.mnuEUCreate = new vbmenu.IconMenuItem();
			this.mnuLinksConfirm = new vbmenu.IconMenuItem();
			this.menuItem18 = new vbmenu.IconMenuItem();
			this.menuItem16 = new vbmenu.IconMenuItem();
			this.mnuENotepad = new vbmenu.IconMenuItem();
			this.menuItem17 = new vbmenu.IconMenuItem();
			this.mnuEWordpad = new vbmenu.IconMenuItem();
			this.mnuTEClipClean = new vbmenu.IconMenuItem();
			this.txtText = new System.Windows.Forms.RichTextBox();
			this.btnLength = new System.Windows.Forms.Button();
			this.contextMenuEdit = new vbmenu.IconContextMenu();
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.panelMargin = new System.Windows.Forms.Panel();
			this.contextMenuExit = new vbmenu.IconContextMenu();
			this.mnuWrapTextNew = new vbmenu.IconMenuItem();
			this.mnuWrapSep = new vbmenu.IconMenuItem();
			this.mnuExit = new vbmenu.IconMenuItem();
			this.btnSave = new System.Windows.Forms.Button();
			this.btnCopyAll = new System.Windows.Forms.Button();
			this.btnExit = new System.Windows.Forms.Button();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.panelMargin.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnClose
			// 
			this.btnClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnClose.ForeColor = System.Drawing.Color.Black;
			this.btnClose.Location = new System.Drawing.Point(168, 174);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(64, 20);
			this.btnClose.TabIndex = 1;
			this.btnClose.Text = "Close";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// listView
			// 
			this.listView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.Data});
			this.listView.FullRowSelect = true;
			this.listView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.listView.Location = new System.Drawing.Point(0, 30);
			this.listView.MultiSelect = false;
			this.listView.Name = "listView";
			this.listView.Size = new System.Drawing.Size(392, 138);
			this.listView.TabIndex = 10;
			this.listView.View = System.Windows.Forms.View.Details;
			this.listView.Visible = false;
			// 
			// Data
			// 
			this.Data.Text = "Data";
			this.Data.Width = 3000;
			// 
			// btnNoComment
			// 
			this.btnNoComment.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.btnNoComment.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnNoComment.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnNoComment.ForeColor = System.Drawing.Color.Black;
			this.btnNoComment.Location = new System.Drawing.Point(232, 174);
			this.btnNoComment.Name = "btnNoComment";
			this.btnNoComment.Size = new System.Drawing.Size(80, 20);
			this.btnNoComment.TabIndex = 12;
			this.btnNoComment.Text = "No Comment";
			this.btnNoComment.Visible = false;
			this.btnNoComment.Click += new System.EventHandler(this.btnNoComment_Click);
			// 
			// mainMenu
			// 
			this.mainMenu.IconImageList = null;
			this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mnuFile,
				this.mnuTEEdit,
				this.mnuRFormat,
				this.mnuTransform,
				this.mnuTETools});
			// 
			// mnuFile
			// 
			this.mnuFile.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuFile.IconIndex = -1;
			this.mnuFile.Index = 0;
			this.mnuFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mnuTEASCII,
				this.mnuTE,
				this.menuItem6,
				this.mnuTESave,
				this.mnuTESaveAs,
				this.menuItem7,
				this.mnuEncEnable,
				this.menuItem11,
				this.mnuTEClose,
				this.menuItem1,
				this.mnuExitAll});
			this.mnuFile.OwnerDraw = true;
			this.mnuFile.Tag = "";
			this.mnuFile.Text = "File";
			this.mnuFile.Popup += new System.EventHandler(this.mnuFile_Popup);
			// 
			// mnuTEASCII
			// 
			this.mnuTEASCII.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuTEASCII.IconIndex = 11;
			this.mnuTEASCII.Index = 0;
			this.mnuTEASCII.OwnerDraw = true;
			this.mnuTEASCII.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
			this.mnuTEASCII.Tag = "";
			this.mnuTEASCII.Text = "Open";
			this.mnuTEASCII.Click += new System.EventHandler(this.mnuTEASCII_Click);
			// 
			// mnuTE
			// 
			this.mnuTE.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuTE.IconIndex = -1;
			this.mnuTE.Index = 1;
			this.mnuTE.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mnuTEUni,
				this.mnuTERich});
			this.mnuTE.OwnerDraw = true;
			this.mnuTE.Tag = "";
			this.mnuTE.Text = "Open File As ...";
			// 
			// mnuTEUni
			// 
			this.mnuTEUni.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuTEUni.IconIndex = -1;
			this.mnuTEUni.Index = 0;
			this.mnuTEUni.OwnerDraw = true;
			this.mnuTEUni.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftO;
			this.mnuTEUni.Tag = "";
			this.mnuTEUni.Text = "Unicode";
			this.mnuTEUni.Click += new System.EventHandler(this.mnuTEUni_Click);
			// 
			// mnuTERich
			// 
			this.mnuTERich.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuTERich.IconIndex = -1;
			this.mnuTERich.Index = 1;
			this.mnuTERich.OwnerDraw = true;
			this.mnuTERich.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftR;
			this.mnuTERich.Tag = "";
			this.mnuTERich.Text = "Rich Text";
			this.mnuTERich.Click += new System.EventHandler(this.mnuTERich_Click);
			// 
			// menuItem6
			// 
			this.menuItem6.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.menuItem6.IconIndex = -1;
			this.menuItem6.Index = 2;
			this.menuItem6.OwnerDraw = true;
			this.menuItem6.Tag = "";
			this.menuItem6.Text = "-";
			// 
			// mnuTESave
			// 
			this.mnuTESave.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuTESave.IconIndex = 27;
			this.mnuTESave.Index = 3;
			this.mnuTESave.OwnerDraw = true;
			this.mnuTESave.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
			this.mnuTESave.Tag = "";
			this.mnuTESave.Text = "Save";
			this.mnuTESave.Click += new System.EventHandler(this.mnuTESave_Click);
			// 
			// mnuTESaveAs
			// 
			this.mnuTESaveAs.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuTESaveAs.IconIndex = -1;
			this.mnuTESaveAs.Index = 4;
			this.mnuTESaveAs.OwnerDraw = true;
			this.mnuTESaveAs.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftS;
			this.mnuTESaveAs.Tag = "";
			this.mnuTESaveAs.Text = "Save As ...";
			this.mnuTESaveAs.Click += new System.EventHandler(this.mnuTESaveAs_Click);
			// 
			// menuItem7
			// 
			this.menuItem7.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.menuItem7.IconIndex = -1;
			this.menuItem7.Index = 5;
			this.menuItem7.OwnerDraw = true;
			this.menuItem7.Tag = "";
			this.menuItem7.Text = "-";
			// 
			// mnuEncEnable
			// 
			this.mnuEncEnable.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuEncEnable.IconIndex = -1;
			this.mnuEncEnable.Index = 6;
			this.mnuEncEnable.OwnerDraw = true;
			this.mnuEncEnable.Tag = "";
			this.mnuEncEnable.Text = "Enable File Encrypt";
			this.mnuEncEnable.Click += new System.EventHandler(this.mnuEncEnable_Click);
			// 
			// menuItem11
			// 
			this.menuItem11.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.menuItem11.IconIndex = -1;
			this.menuItem11.Index = 7;
			this.menuItem11.OwnerDraw = true;
			this.menuItem11.Tag = "";
			this.menuItem11.Text = "-";
			// 
			// mnuTEClose
			// 
			this.mnuTEClose.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuTEClose.IconIndex = -1;
			this.mnuTEClose.Index = 8;
			this.mnuTEClose.OwnerDraw = true;
			this.mnuTEClose.Tag = "";
			this.mnuTEClose.Text = "Close";
			this.mnuTEClose.Click += new System.EventHandler(this.mnuTEClose_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.menuItem1.IconIndex = -1;
			this.menuItem1.Index = 9;
			this.menuItem1.OwnerDraw = true;
			this.menuItem1.Tag = "";
			this.menuItem1.Text = "-";
			// 
			// mnuExitAll
			// 
			this.mnuExitAll.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuExitAll.IconIndex = 31;
			this.mnuExitAll.Index = 10;
			this.mnuExitAll.OwnerDraw = true;
			this.mnuExitAll.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftE;
			this.mnuExitAll.Tag = "";
			this.mnuExitAll.Text = "Exit";
			this.mnuExitAll.Click += new System.EventHandler(this.mnuExitAll_Click);
			// 
			// mnuTEEdit
			// 
			this.mnuTEEdit.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuTEEdit.IconIndex = -1;
			this.mnuTEEdit.Index = 1;
			this.mnuTEEdit.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mnuUndo,
				this.mnuInnerClip,
				this.menuItem4,
				this.mnuTECopy,
				this.mnuTECut,
				this.mnuTEPaste,
				this.menuItem2,
				this.mnuFind,
				this.menuItem3,
				this.mnuWrapText,
				this.menuItem5,
				this.mnuFont});
			this.mnuTEEdit.OwnerDraw = true;
			this.mnuTEEdit.Tag = "";
			this.mnuTEEdit.Text = "Edit";
			this.mnuTEEdit.Popup += new System.EventHandler(this.mnuTEEdit_Popup);
			// 
			// mnuUndo
			// 
			this.mnuUndo.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuUndo.IconIndex = 29;
			this.mnuUndo.Index = 0;
			this.mnuUndo.OwnerDraw = true;
			this.mnuUndo.Shortcut = System.Windows.Forms.Shortcut.CtrlZ;
			this.mnuUndo.Tag = "";
			this.mnuUndo.Text = "Undo";
			this.mnuUndo.Click += new System.EventHandler(this.mnuUndo_Click);
			// 
			// mnuInnerClip
			// 
			this.mnuInnerClip.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuInnerClip.IconIndex = 57;
			this.mnuInnerClip.Index = 1;
			this.mnuInnerClip.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mnuICopy,
				this.mnuICut,
				this.mnuIPaste});
			this.mnuInnerClip.OwnerDraw = true;
			this.mnuInnerClip.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftC;
			this.mnuInnerClip.Tag = "";
			this.mnuInnerClip.Text = "Internal Clipboard";
			// 
			// mnuICopy
			// 
			this.mnuICopy.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuICopy.IconIndex = 9;
			this.mnuICopy.Index = 0;
			this.mnuICopy.OwnerDraw = true;
			this.mnuICopy.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftC;
			this.mnuICopy.Tag = "";
			this.mnuICopy.Text = "Copy";
			this.mnuICopy.Click += new System.EventHandler(this.mnuICopy_Click);
			// 
			// mnuICut
			// 
			this.mnuICut.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuICut.IconIndex = 28;
			this.mnuICut.Index = 1;
			this.mnuICut.OwnerDraw = true;
			this.mnuICut.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftX;
			this.mnuICut.Tag = "";
			this.mnuICut.Text = "Cut";
			this.mnuICut.Click += new System.EventHandler(this.mnuICut_Click);
			// 
			// mnuIPaste
			// 
			this.mnuIPaste.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuIPaste.IconIndex = 6;
			this.mnuIPaste.Index = 2;
			this.mnuIPaste.OwnerDraw = true;
			this.mnuIPaste.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftV;
			this.mnuIPaste.Tag = "";
			this.mnuIPaste.Text = "Paste";
			this.mnuIPaste.Click += new System.EventHandler(this.mnuIPaste_Click);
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
			// mnuTECopy
			// 
			this.mnuTECopy.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuTECopy.IconIndex = 9;
			this.mnuTECopy.Index = 3;
			this.mnuTECopy.OwnerDraw = true;
			this.mnuTECopy.Shortcut = System.Windows.Forms.Shortcut.CtrlC;
			this.mnuTECopy.Tag = "";
			this.mnuTECopy.Text = "Copy";
			this.mnuTECopy.Click += new System.EventHandler(this.mnuTECopy_Click);
			// 
			// mnuTECut
			// 
			this.mnuTECut.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuTECut.IconIndex = 28;
			this.mnuTECut.Index = 4;
			this.mnuTECut.OwnerDraw = true;
			this.mnuTECut.Shortcut = System.Windows.Forms.Shortcut.CtrlX;
			this.mnuTECut.Tag = "";
			this.mnuTECut.Text = "Cut";
			this.mnuTECut.Click += new System.EventHandler(this.mnuTECut_Click);
			// 
			// mnuTEPaste
			// 
			this.mnuTEPaste.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuTEPaste.IconIndex = 6;
			this.mnuTEPaste.Index = 5;
			this.mnuTEPaste.OwnerDraw = true;
			this.mnuTEPaste.Shortcut = System.Windows.Forms.Shortcut.CtrlV;
			this.mnuTEPaste.Tag = "";
			this.mnuTEPaste.Text = "Paste";
			this.mnuTEPaste.Click += new System.EventHandler(this.mnuTEPaste_Click);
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
			// mnuFind
			// 
			this.mnuFind.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuFind.IconIndex = 23;
			this.mnuFind.Index = 7;
			this.mnuFind.OwnerDraw = true;
			this.mnuFind.Shortcut = System.Windows.Forms.Shortcut.CtrlF;
			this.mnuFind.Tag = "";
			this.mnuFind.Text = "Find";
			this.mnuFind.Click += new System.EventHandler(this.mnuFind_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.menuItem3.IconIndex = -1;
			this.menuItem3.Index = 8;
			this.menuItem3.OwnerDraw = true;
			this.menuItem3.Tag = "";
			this.menuItem3.Text = "-";
			// 
			// mnuWrapText
			// 
			this.mnuWrapText.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuWrapText.IconIndex = -1;
			this.mnuWrapText.Index = 9;
			this.mnuWrapText.OwnerDraw = true;
			this.mnuWrapText.Shortcut = System.Windows.Forms.Shortcut.CtrlW;
			this.mnuWrapText.Tag = "";
			this.mnuWrapText.Text = "Wrap Text";
			this.mnuWrapText.Click += new System.EventHandler(this.mnuWrapText_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.menuItem5.IconIndex = -1;
			this.menuItem5.Index = 10;
			this.menuItem5.OwnerDraw = true;
			this.menuItem5.Tag = "";
			this.menuItem5.Text = "-";
			// 
			// mnuFont
			// 
			this.mnuFont.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuFont.IconIndex = 30;
			this.mnuFont.Index = 11;
			this.mnuFont.OwnerDraw = true;
			this.mnuFont.Tag = "";
			this.mnuFont.Text = "Font";
			this.mnuFont.Click += new System.EventHandler(this.mnuFont_Click);
			// 
			// mnuRFormat
			// 
			this.mnuRFormat.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuRFormat.IconIndex = -1;
			this.mnuRFormat.Index = 2;
			this.mnuRFormat.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mnuRFont,
				this.mnuColor,
				this.mnuAlign,
				this.mnuRBullet});
			this.mnuRFormat.OwnerDraw = true;
			this.mnuRFormat.Tag = "";
			this.mnuRFormat.Text = "Format";
			this.mnuRFormat.Visible = false;
			this.mnuRFormat.Popup += new System.EventHandler(this.mnuRFormat_Popup);
			// 
			// mnuRFont
			// 
			this.mnuRFont.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuRFont.IconIndex = 30;
			this.mnuRFont.Index = 0;
			this.mnuRFont.OwnerDraw = true;
			this.mnuRFont.Tag = "";
			this.mnuRFont.Text = "Font";
			this.mnuRFont.Click += new System.EventHandler(this.mnuRFont_Click);
			// 
			// mnuColor
			// 
			this.mnuColor.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuColor.IconIndex = 41;
			this.mnuColor.Index = 1;
			this.mnuColor.OwnerDraw = true;
			this.mnuColor.Tag = "";
			this.mnuColor.Text = "Color";
			this.mnuColor.Click += new System.EventHandler(this.mnuColor_Click);
			// 
			// mnuAlign
			// 
			this.mnuAlign.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuAlign.IconIndex = -1;
			this.mnuAlign.Index = 2;
			this.mnuAlign.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mnuRALeft,
				this.mnuRACenter,
				this.mnuRARight});
			this.mnuAlign.OwnerDraw = true;
			this.mnuAlign.Tag = "";
			this.mnuAlign.Text = "Align";
			// 
			// mnuRALeft
			// 
			this.mnuRALeft.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuRALeft.IconIndex = 38;
			this.mnuRALeft.Index = 0;
			this.mnuRALeft.OwnerDraw = true;
			this.mnuRALeft.Tag = "";
			this.mnuRALeft.Text = "Left";
			this.mnuRALeft.Click += new System.EventHandler(this.mnuRALeft_Click);
			// 
			// mnuRACenter
			// 
			this.mnuRACenter.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuRACenter.IconIndex = 39;
			this.mnuRACenter.Index = 1;
			this.mnuRACenter.OwnerDraw = true;
			this.mnuRACenter.Tag = "";
			this.mnuRACenter.Text = "Center";
			this.mnuRACenter.Click += new System.EventHandler(this.mnuRACenter_Click);
			// 
			// mnuRARight
			// 
			this.mnuRARight.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuRARight.IconIndex = 40;
			this.mnuRARight.Index = 2;
			this.mnuRARight.OwnerDraw = true;
			this.mnuRARight.Tag = "";
			this.mnuRARight.Text = "Right";
			this.mnuRARight.Click += new System.EventHandler(this.mnuRARight_Click);
			// 
			// mnuRBullet
			// 
			this.mnuRBullet.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuRBullet.IconIndex = -1;
			this.mnuRBullet.Index = 3;
			this.mnuRBullet.OwnerDraw = true;
			this.mnuRBullet.Tag = "";
			this.mnuRBullet.Text = "Bullet";
			this.mnuRBullet.Click += new System.EventHandler(this.mnuRBullet_Click);
			// 
			// mnuTransform
			// 
			this.mnuTransform.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuTransform.IconIndex = -1;
			this.mnuTransform.Index = 3;
			this.mnuTransform.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mnuNumberLines,
				this.menuItem9,
				this.mnuJoinLines,
				this.mnuRemoveRepeated,
				this.menuItem12,
				this.mnuSortLines,
				this.mnuNSortLines,
				this.menuItem14,
				this.mnuUndoTransform});
			this.mnuTransform.OwnerDraw = true;
			this.mnuTransform.Tag = "";
			this.mnuTransform.Text = "Transform";
			this.mnuTransform.Popup += new System.EventHandler(this.mnuTransform_Popup);
			// 
			// mnuNumberLines
			// 
			this.mnuNumberLines.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuNumberLines.IconIndex = -1;
			this.mnuNumberLines.Index = 0;
			this.mnuNumberLines.OwnerDraw = true;
			this.mnuNumberLines.Tag = "";
			this.mnuNumberLines.Text = "Number Lines";
			this.mnuNumberLines.Click += new System.EventHandler(this.mnuNumberLines_Click);
			// 
			// menuItem9
			// 
			this.menuItem9.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.menuItem9.IconIndex = -1;
			this.menuItem9.Index = 1;
			this.menuItem9.OwnerDraw = true;
			this.menuItem9.Tag = "";
			this.menuItem9.Text = "-";
			// 
			// mnuJoinLines
			// 
			this.mnuJoinLines.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuJoinLines.IconIndex = -1;
			this.mnuJoinLines.Index = 2;
			this.mnuJoinLines.OwnerDraw = true;
			this.mnuJoinLines.Tag = "";
			this.mnuJoinLines.Text = "Join Lines";
			this.mnuJoinLines.Click += new System.EventHandler(this.mnuJoinLines_Click);
			// 
			// mnuRemoveRepeated
			// 
			this.mnuRemoveRepeated.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuRemoveRepeated.IconIndex = -1;
			this.mnuRemoveRepeated.Index = 3;
			this.mnuRemoveRepeated.OwnerDraw = true;
			this.mnuRemoveRepeated.Tag = "";
			this.mnuRemoveRepeated.Text = "Remove Repeated Lines";
			this.mnuRemoveRepeated.Click += new System.EventHandler(this.mnuRemoveRepeated_Click);
			// 
			// menuItem12
			// 
			this.menuItem12.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.menuItem12.IconIndex = -1;
			this.menuItem12.Index = 4;
			this.menuItem12.OwnerDraw = true;
			this.menuItem12.Tag = "";
			this.menuItem12.Text = "-";
			// 
			// mnuSortLines
			// 
			this.mnuSortLines.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuSortLines.IconIndex = -1;
			this.mnuSortLines.Index = 5;
			this.mnuSortLines.OwnerDraw = true;
			this.mnuSortLines.Tag = "";
			this.mnuSortLines.Text = "Sort Lines";
			this.mnuSortLines.Click += new System.EventHandler(this.mnuSortLines_Click);
			// 
			// mnuNSortLines
			// 
			this.mnuNSortLines.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuNSortLines.IconIndex = -1;
			this.mnuNSortLines.Index = 6;
			this.mnuNSortLines.OwnerDraw = true;
			this.mnuNSortLines.Tag = "";
			this.mnuNSortLines.Text = "Numeric Sort Lines";
			this.mnuNSortLines.Click += new System.EventHandler(this.mnuNSortLines_Click);
			// 
			// menuItem14
			// 
			this.menuItem14.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.menuItem14.IconIndex = -1;
			this.menuItem14.Index = 7;
			this.menuItem14.OwnerDraw = true;
			this.menuItem14.Tag = "";
			this.menuItem14.Text = "-";
			// 
			// mnuUndoTransform
			// 
			this.mnuUndoTransform.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuUndoTransform.IconIndex = 29;
			this.mnuUndoTransform.Index = 8;
			this.mnuUndoTransform.OwnerDraw = true;
			this.mnuUndoTransform.Tag = "";
			this.mnuUndoTransform.Text = "Undo Last Transform";
			this.mnuUndoTransform.Click += new System.EventHandler(this.mnuUndoTransform_Click);
			// 
			// mnuTETools
			// 
			this.mnuTETools.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuTETools.IconIndex = -1;
			this.mnuTETools.Index = 4;
			this.mnuTETools.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mnuTEEncrypt,
				this.mnuTEDecrypt,
				this.menuItem8,
				this.mnuWordCount,
				this.mnuLineCount,
				this.menuItem10,
				this.menuItem15,
				this.mnuLinksConfirm,
				this.menuItem18,
				this.menuItem16,
				this.mnuTEClipClean});
			this.mnuTETools.OwnerDraw = true;
			this.mnuTETools.Tag = "";
			this.mnuTETools.Text = "Tools";
			this.mnuTETools.Popup += new System.EventHandler(this.mnuTETools_Popup);
			// 
			// mnuTEEncrypt
			// 
			this.mnuTEEncrypt.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuTEEncrypt.IconIndex = 4;
			this.mnuTEEncrypt.Index = 0;
			this.mnuTEEncrypt.OwnerDraw = true;
			this.mnuTEEncrypt.Tag = "";
			this.mnuTEEncrypt.Text = "Encrypt Text";
			this.mnuTEEncrypt.Click += new System.EventHandler(this.mnuTEEncrypt_Click);
			// 
			// mnuTEDecrypt
			// 
			this.mnuTEDecrypt.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuTEDecrypt.IconIndex = -1;
			this.mnuTEDecrypt.Index = 1;
			this.mnuTEDecrypt.OwnerDraw = true;
			this.mnuTEDecrypt.Tag = "";
			this.mnuTEDecrypt.Text = "Decrypt Text";
			this.mnuTEDecrypt.Click += new System.EventHandler(this.mnuTEDecrypt_Click);
			// 
			// menuItem8
			// 
			this.menuItem8.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.menuItem8.IconIndex = -1;
			this.menuItem8.Index = 2;
			this.menuItem8.OwnerDraw = true;
			this.menuItem8.Tag = "";
			this.menuItem8.Text = "-";
			// 
			// mnuWordCount
			// 
			this.mnuWordCount.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuWordCount.IconIndex = -1;
			this.mnuWordCount.Index = 3;
			this.mnuWordCount.OwnerDraw = true;
			this.mnuWordCount.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftW;
			this.mnuWordCount.Tag = "";
			this.mnuWordCount.Text = "Word Count";
			this.mnuWordCount.Click += new System.EventHandler(this.mnuWordCount_Click);
			// 
			// mnuLineCount
			// 
			this.mnuLineCount.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuLineCount.IconIndex = -1;
			this.mnuLineCount.Index = 4;
			this.mnuLineCount.OwnerDraw = true;
			this.mnuLineCount.Shortcut = System.Windows.Forms.Shortcut.CtrlL;
			this.mnuLineCount.Tag = "";
			this.mnuLineCount.Text = "Count Select Lines";
			this.mnuLineCount.Click += new System.EventHandler(this.mnuLineCount_Click);
			// 
			// menuItem10
			// 
			this.menuItem10.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.menuItem10.IconIndex = -1;
			this.menuItem10.Index = 5;
			this.menuItem10.OwnerDraw = true;
			this.menuItem10.Tag = "";
			this.menuItem10.Text = "-";
			// 
			// menuItem15
			// 
			this.menuItem15.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.menuItem15.IconIndex = 81;
			this.menuItem15.Index = 6;
			this.menuItem15.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mnuEUWipe,
				this.mnuEUEnc,
				this.mnuEUCreate});
			this.menuItem15.OwnerDraw = true;
			this.menuItem15.Tag = "";
			this.menuItem15.Text = "Utilities";
			// 
			// mnuEUWipe
			// 
			this.mnuEUWipe.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuEUWipe.IconIndex = 3;
			this.mnuEUWipe.Index = 0;
			this.mnuEUWipe.OwnerDraw = true;
			this.mnuEUWipe.Tag = "";
			this.mnuEUWipe.Text = "Wipe";
			this.mnuEUWipe.Click += new System.EventHandler(this.mnuEUWipe_Click);
			// 
			// mnuEUEnc
			// 
			this.mnuEUEnc.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuEUEnc.IconIndex = 4;
			this.mnuEUEnc.Index = 1;
			this.mnuEUEnc.OwnerDraw = true;
			this.mnuEUEnc.Tag = "";
			this.mnuEUEnc.Text = "Encrypt";
			this.mnuEUEnc.Click += new System.EventHandler(this.mnuEUEnc_Click);
			// 
			// mnuEUCreate
			// 
			this.mnuEUCreate.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuEUCreate.IconIndex = 2;
			this.mnuEUCreate.Index = 2;
			this.mnuEUCreate.OwnerDraw = true;
			this.mnuEUCreate.Tag = "";
			this.mnuEUCreate.Text = "Create Archive";
			this.mnuEUCreate.Click += new System.EventHandler(this.mnuEUCreate_Click);
			// 
			// mnuLinksConfirm
			// 
			this.mnuLinksConfirm.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuLinksConfirm.IconIndex = -1;
			this.mnuLinksConfirm.Index = 7;
			this.mnuLinksConfirm.OwnerDraw = true;
			this.mnuLinksConfirm.Tag = "";
			this.mnuLinksConfirm.Text = "Confirm Opening Browser Links";
			this.mnuLinksConfirm.Click += new System.EventHandler(this.mnuLinksConfirm_Click);
			// 
			// menuItem18
			// 
			this.menuItem18.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.menuItem18.IconIndex = -1;
			this.menuItem18.Index = 8;
			this.menuItem18.OwnerDraw = true;
			this.menuItem18.Tag = "";
			this.menuItem18.Text = "-";
			// 
			// menuItem16
			// 
			this.menuItem16.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.menuItem16.IconIndex = 86;
			this.menuItem16.Index = 9;
			this.menuItem16.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mnuENotepad,
				this.menuItem17,
				this.mnuEWordpad});
			this.menuItem16.OwnerDraw = true;
			this.menuItem16.Tag = "";
			this.menuItem16.Text = "System";
			// 
			// mnuENotepad
			// 
			this.mnuENotepad.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuENotepad.IconIndex = 83;
			this.mnuENotepad.Index = 0;
			this.mnuENotepad.OwnerDraw = true;
			this.mnuENotepad.Tag = "";
			this.mnuENotepad.Text = "Notepad";
			this.mnuENotepad.Click += new System.EventHandler(this.mnuENotepad_Click);
			// 
			// menuItem17
			// 
			this.menuItem17.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.menuItem17.IconIndex = -1;
			this.menuItem17.Index = 1;
			this.menuItem17.OwnerDraw = true;
			this.menuItem17.Tag = "";
			this.menuItem17.Text = "-";
			// 
			// mnuEWordpad
			// 
			this.mnuEWordpad.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuEWordpad.IconIndex = 84;
			this.mnuEWordpad.Index = 2;
			this.mnuEWordpad.OwnerDraw = true;
			this.mnuEWordpad.Tag = "";
			this.mnuEWordpad.Text = "Wordpad";
			this.mnuEWordpad.Click += new System.EventHandler(this.mnuEWordpad_Click);
			// 
			// mnuTEClipClean
			// 
			this.mnuTEClipClean.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuTEClipClean.IconIndex = 22;
			this.mnuTEClipClean.Index = 10;
			this.mnuTEClipClean.OwnerDraw = true;
			this.mnuTEClipClean.Tag = "";
			this.mnuTEClipClean.Text = "Clean System Clipboard";
			this.mnuTEClipClean.Click += new System.EventHandler(this.mnuTEClipClean_Click);
			// 
			// txtText
			// 
			this.txtText.AcceptsTab = true;
			this.txtText.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txtText.HideSelection = false;
			this.txtText.Location = new System.Drawing.Point(0, 30);
			this.txtText.Name = "txtText";
			this.txtText.ReadOnly = true;
			this.txtText.Size = new System.Drawing.Size(392, 138);
			this.txtText.TabIndex = 13;
			this.txtText.Text = "";
			this.txtText.TextChanged += new System.EventHandler(this.txtText_TextChanged);
			this.txtText.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.txtText_LinkClicked);
			// 
			// btnLength
			// 
			this.btnLength.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnLength.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnLength.ForeColor = System.Drawing.Color.Black;
			this.btnLength.Location = new System.Drawing.Point(6, 174);
			this.btnLength.Name = "btnLength";
			this.btnLength.Size = new System.Drawing.Size(50, 20);
			this.btnLength.TabIndex = 14;
			this.btnLength.Text = "Length";
			this.btnLength.Visible = false;
			this.btnLength.Click += new System.EventHandler(this.btnLength_Click);
			// 
			// contextMenuEdit
			// 
			this.contextMenuEdit.IconImageList = null;
			this.contextMenuEdit.Popup += new System.EventHandler(this.contextMenuEdit_Popup_1);
			// 
			// progressBar
			// 
			this.progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.progressBar.Location = new System.Drawing.Point(8, 176);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(144, 16);
			this.progressBar.Step = 5;
			this.progressBar.TabIndex = 15;
			this.progressBar.Visible = false;
			// 
			// panelMargin
			// 
			this.panelMargin.BackgroundImage = ((System.Drawing.Bitmap)(resources.GetObject("panelMargin.BackgroundImage")));
			this.panelMargin.ContextMenu = this.contextMenuExit;
			this.panelMargin.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.btnSave,
				this.btnCopyAll,
				this.btnExit});
			this.panelMargin.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelMargin.Name = "panelMargin";
			this.panelMargin.Size = new System.Drawing.Size(392, 30);
			this.panelMargin.TabIndex = 16;
			// 
			// contextMenuExit
			// 
			this.contextMenuExit.IconImageList = null;
			this.contextMenuExit.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mnuWrapTextNew,
				this.mnuWrapSep,
				this.mnuExit});
			this.contextMenuExit.Popup += new System.EventHandler(this.contextMenuExit_Popup);
			// 
			// mnuWrapTextNew
			// 
			this.mnuWrapTextNew.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuWrapTextNew.IconIndex = -1;
			this.mnuWrapTextNew.Index = 0;
			this.mnuWrapTextNew.OwnerDraw = true;
			this.mnuWrapTextNew.Tag = "";
			this.mnuWrapTextNew.Text = "Wrap Text";
			this.mnuWrapTextNew.Click += new System.EventHandler(this.mnuWrapTextNew_Click);
			// 
			// mnuWrapSep
			// 
			this.mnuWrapSep.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuWrapSep.IconIndex = -1;
			this.mnuWrapSep.Index = 1;
			this.mnuWrapSep.OwnerDraw = true;
			this.mnuWrapSep.Tag = "";
			this.mnuWrapSep.Text = "-";
			// 
			// mnuExit
			// 
			this.mnuExit.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuExit.IconIndex = 31;
			this.mnuExit.Index = 2;
			this.mnuExit.OwnerDraw = true;
			this.mnuExit.Tag = "";
			this.mnuExit.Text = "Exit Ana's Archiver";
			this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
			// 
			// btnSave
			// 
			this.btnSave.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnSave.Location = new System.Drawing.Point(72, 3);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(24, 24);
			this.btnSave.TabIndex = 11;
			this.toolTip1.SetToolTip(this.btnSave, "Save text as file");
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// btnCopyAll
			// 
			this.btnCopyAll.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.btnCopyAll.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnCopyAll.Location = new System.Drawing.Point(40, 3);
			this.btnCopyAll.Name = "btnCopyAll";
			this.btnCopyAll.Size = new System.Drawing.Size(24, 24);
			this.btnCopyAll.TabIndex = 10;
			this.toolTip1.SetToolTip(this.btnCopyAll, "Copy all text in the system clipboard");
			this.btnCopyAll.Click += new System.EventHandler(this.btnCopyAll_Click);
			// 
			// btnExit
			// 
			this.btnExit.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.btnExit.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnExit.Location = new System.Drawing.Point(6, 3);
			this.btnExit.Name = "btnExit";
			this.btnExit.Size = new System.Drawing.Size(24, 24);
			this.btnExit.TabIndex = 9;
			this.toolTip1.SetToolTip(this.btnExit, "Exit Ana's Archiver");
			this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
			// 
			// FText
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(255)));
			this.ClientSize = new System.Drawing.Size(392, 197);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.panelMargin,
				this.progressBar,
				this.btnLength,
				this.txtText,
				this.btnNoComment,
				this.btnClose,
				this.listView});
			this.MaximizeBox = false;
			this.Menu = this.mainMenu;
			this.MinimizeBox = false;
			this.Name = "FText";
			this.Text = "FText";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FText_Closing);
			this.Load += new System.EventHandler(this.FText_Load);
			this.panelMargin.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			// Without a running worker the button simply closes the window.
			if(!threadMode || extractThread == null)
			{
				this.Close();
				return;
			}
			try
			{
				bool stopped = false;
				// CanStop returning false keeps the window open; the worker field is cleared and
				// the window closed only when it reports the worker as stopped.
				if(!Create.CanStop(this, extractThread, ref stopped)) return;
				if(stopped)
				{
					extractThread = null;
					this.Close();
				}
			}
			catch(Exception ex)
			{
				Utils.ShowError(this, ex.Message);
			}
		}

		/// <summary>
		/// Shows a modal comment editor and returns the trimmed text, or null when it is empty or
		/// only whitespace, so clicking No Comment (which clears the text) yields null.
		/// </summary>
		internal static string GetComment(IWin32Window w, string comment)
		{
			FText f = new FText();
			f.txtText.TabIndex = 0;
			f.btnLength.Visible = true;
			f.btnNoComment.Visible = true;
			// The title states half of BELTERENUtil.MAX_NAME_LENGTH as the usable length; nothing here
			// cuts the text to that size.
			f.Text = "Set Archive Comment - Only the first < "+
				(BELTERENUtil.MAX_NAME_LENGTH/2)+" chars are used!";
			f.btnClose.Text = "Set";
			// The Set button is shifted 50 pixels left and given the No Comment size so both
			// buttons sit side by side.
			Point p = f.btnClose.Location;
			p.X -= 50;
			f.btnClose.Location = p;
			f.btnClose.Size = f.btnNoComment.Size;

			if(comment!=null)
				f.txtText.Text = comment;

			f.FormBorderStyle = FormBorderStyle.Sizable;
			f.txtText.ReadOnly = false;
			f.ShowInTaskbar = false;
			f.StartPosition = FormStartPosition.CenterParent;
			f.ShowDialog(w);

			// The form is read after ShowDialog returns and disposed once its text is taken.
			string t = f.txtText.Text.Trim();
			f.Dispose();
			if(t.Length<=0)
				return null;
			else
				return t;
		}

		private void txtText_TextChanged(object sender, System.EventArgs e)
		{
			textChanged = true;
		}

		/// <summary>
		/// Clearing before closing makes GetComment return null; the button's Cancel result also
		/// ends the modal loop.
		/// </summary>
		private void btnNoComment_Click(object sender, System.EventArgs e)
		{
			txtText.Clear();
			this.Close();
		}

		internal static void ShowData(IWin32Window w, string data, string title)
		{
			// Defaults to the control's own font.
			ShowData(w, data, title, null);
		}
		internal static void ShowData(IWin32Window w, string data, string title, Font font)
		{
			// Defaults to no word wrap.
			ShowData(w, data, title, font, false);
		}
		/// <summary>
		/// Shows text in a read-only modal window; a passed font is disposed after the dialog
		/// closes, so callers hand it over and must not reuse it.
		/// </summary>
		internal static void ShowData(IWin32Window w, string data, string title, Font font, bool wrap)
		{
			FText f = new FText();
			f.Text = title+" - "+brinotec.APP_NAME;
			if(font!=null) f.txtText.Font = font;
			f.btnClose.Text = "OK";

			if(data!=null)
				f.txtText.Text = data;
			f.FormBorderStyle = FormBorderStyle.Sizable;
			f.ShowInTaskbar = false;
			f.txtText.WordWrap = wrap;
			f.StartPosition = FormStartPosition.CenterParent;
			f.ShowDialog(w);
			f.Dispose();
			try{if(font!=null) font.Dispose();}catch{}
		}
		/// <summary>
		/// Reuses the comment buttons as OK and Cancel; the result is the DialogResult of the
		/// button clicked, and closing by the title bar gives Cancel as usual for ShowDialog.
		/// </summary>
		internal static DialogResult ShowYesNo(IWin32Window w, string data, string title)
		{
			FText f = new FText();
			f.Text = title+" - "+brinotec.APP_NAME;
			f.btnClose.Text = "OK";
			f.btnClose.DialogResult = DialogResult.OK;
			f.btnClose.Location = new Point(f.btnClose.Location.X-50, f.btnClose.Location.Y);
			f.btnNoComment.Text = "Cancel";
			f.btnNoComment.Location = new Point(f.btnNoComment.Location.X-20, f.btnNoComment.Location.Y);
			f.btnNoComment.DialogResult = DialogResult.Cancel;
			f.btnNoComment.Size = f.btnClose.Size;
			f.btnNoComment.Visible = true;

			if(data!=null)
				f.txtText.Text = data;
			f.FormBorderStyle = FormBorderStyle.Sizable;
			f.ShowInTaskbar = false;
			f.txtText.WordWrap = false;
			f.StartPosition = FormStartPosition.CenterParent;
			DialogResult r = f.ShowDialog(w);
			f.Dispose();
			return r;
		}

		internal static FText ShowThread(string title, bool showList)
		{
			return ShowThread(title, showList, false);
		}

		/// <summary>
		/// Builds a job window with the Close button relabelled Stop; when modal is false it is
		/// shown at once, otherwise the caller must show it.
		/// </summary>
		internal static FText ShowThread(string title, bool showList, bool modal)
		{
			FText f = new FText();
			f.threadMode=true;
			f.Text = title+" - "+brinotec.APP_NAME;
			f.MaximizeBox=true;
			f.MinimizeBox=true;

			// List mode hides the text box; text mode turns wrapping off so log lines stay one per
			// row.
			if(showList) f.SetListVisible();
			else f.txtText.WordWrap = false;

			f.btnClose.Text="Stop";
			f.FormBorderStyle = FormBorderStyle.Sizable;

			if(!modal)
				f.Show();
			return f;
		}

		///<summary>Use to start a work thread - so all closing and abort functions work fine</summary>
		internal void StartWorkThread(ThreadStart threadStart)
		{
			// A background thread does not keep the process alive on exit; storing it here is what
			// lets Stop and Closing find it.
			extractThread=new Thread(threadStart);
			extractThread.IsBackground = true;
			extractThread.Start();
		}
		///<summary>So the Stop button function works - see above</summary>
		internal void OnEndThread(string msg, ArrayList errors)
		{
			// Returns when the worker was already cleared, so a second call does nothing.
			if(extractThread==null) return;
			try
			{
				if(msg!=null || errors!=null)
				{
					// A report is built only when there is at least one error, e.g. msg "Copied"
					// with two errors gives "Copied", "Errors: 2", a blank line, "1. …", "2. …",
					// then "Done!".
					if(errors!=null && errors.Count>0)
					{
						StringBuilder sb = new StringBuilder();
						if(msg!=null) sb.Append(msg).Append("\r\n");
						if(errors!=null)
						{
							sb.Append("Errors: ").Append(errors.Count);
							sb.Append("\r\n\r\n");
							for(int i=0; i<errors.Count; i++)
								sb.Append(i+1).Append(". ").Append(errors[i]).Append(Environment.NewLine);
						}
						sb.Append("Done!");

						// In list mode the report replaces the text and the view switches; in
						// text mode it is appended after a blank line. Both run on the UI thread
						// through Invoke.
						string report = sb.ToString();
						if(listView.Visible)
						{
							this.Invoke(new MethodInvoker(delegate { txtText.Text = report; SetTextVisible(); }));
						}
						else
							this.Invoke(new MethodInvoker(delegate { txtText.AppendText("\r\n\r\n"+report); }));
					}
				}
			}catch{}
			finally{try{this.Invoke(new MethodInvoker(delegate { btnClose.Text = "Close"; }));}catch{} extractThread = null;}
		}

		/// <summary>
		/// Show the list view of results and / or error.
		/// Hide the edit box.
		/// </summary>
		internal void SetListVisible()
		{
			// The wrap item and its separator only make sense for the text box, so they are hidden
			// while the list shows.
			mnuWrapSep.Visible = mnuWrapTextNew.Visible = false;
			listView.Visible = true;
			txtText.Visible = false;
			this.Refresh();
		}

		/// <summary>
		/// Called through Invoke from OnEndThread; errors while the window is closing are ignored.
		/// </summary>
		private void SetTextVisible()
		{
			try
			{
				mnuWrapSep.Visible = mnuWrapTextNew.Visible = true;
				txtText.Visible = true;
				listView.Visible = false;
				this.Refresh();
			}
			catch{}
		}

		/// <summary>
		/// In list mode logging goes to LogMan; otherwise errors get a prefix, e.g. "disk full" is
		/// appended as "# Error: disk full" plus CRLF.
		/// </summary>
		internal void LogData(string s, bool isErr)
		{
			if(listView.Visible)
			{
				LogMan.Log(listView, s, isErr);
			}
			else
			{
				if(isErr) s = "# Error: "+s;
				this.txtText.AppendText(s+"\r\n");
			}
		}

		private void FText_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// A job window refuses to close when CanStop returns false.
			if(threadMode)
			{
				bool ch = false;
				if(!Create.CanStop(this, extractThread, ref ch)) e.Cancel=true;
			}
			// AskSave returns true when the user picks Cancel or a chosen save did not complete,
			// which keeps the editor open.
			if((editorMode) && AskSave()) e.Cancel = true;
			if(findText!=null) try{findText.Close();findText=null;}catch{}
			// The statistics thread is aborted and forgotten so it stops writing into the text box
			// of a closing form.
			if(_fileThread != null)
			{
				try{_fileThread.Abort();}catch{}
				finally{_fileThread = null;}
			}
		}

		private void mnuTEClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
		private void mnuTECopy_Click(object sender, System.EventArgs e)
		{
			try
			{
				txtText.Copy();
			}
			catch(Exception ex)
			{
				Utils.ShowError(this, ex.Message);
			}
		}
		private void mnuTECut_Click(object sender, System.EventArgs e)
		{
			try
			{
				txtText.Cut();
			}
			catch(Exception ex)
			{
				Utils.ShowError(this, ex.Message);
			}
		}
		private void mnuTEPaste_Click(object sender, System.EventArgs e)
		{
			try
			{
				txtText.Paste();
			}
			catch(Exception ex)
			{
				Utils.ShowError(this, ex.Message);
			}
		}
		private void mnuWrapText_Click(object sender, System.EventArgs e)
		{
			txtText.WordWrap = !txtText.WordWrap;
		}
		private void mnuTEEdit_Popup(object sender, System.EventArgs e)
		{
			PopEdit();
		}

		/// <summary>
		/// Shared by the Edit menu and both context-menu popups; copy, cut and the
		/// internal-clipboard copy and cut need a selection, while the two paste items depend on
		/// their own clipboards.
		/// </summary>
		private void PopEdit()
		{
			bool isSel = txtText.SelectedText.Length>0;
			mnuTECopy.Enabled = isSel;
			mnuTECut.Enabled = isSel;
			mnuTEPaste.Enabled = CanEnablePaste();
			mnuWrapText.Checked = txtText.WordWrap;
			mnuFind.Enabled = this.txtText.Text.Length>0;
			mnuUndo.Enabled = txtText.CanUndo;

			mnuICopy.Enabled = isSel;
			mnuICut.Enabled = isSel;
			mnuIPaste.Enabled = InterClip.HasText();
		}

		/// <summary>
		/// True when the system clipboard holds plain, Unicode or string text; any clipboard error,
		/// including a null data object, gives false.
		/// </summary>
		internal static bool CanEnablePaste()
		{
			try
			{
				IDataObject d = Clipboard.GetDataObject();
				if(d.GetDataPresent(DataFormats.Text) ||
					d.GetDataPresent(DataFormats.UnicodeText) ||
					d.GetDataPresent(DataFormats.StringFormat)
					) return true;
			}
			catch{return false;}
			return false;
		}

		private void OpenFile(RichTextBoxStreamType openFileType)
		{
			// Unsaved changes are offered for saving first; Cancel aborts the open.
			if(AskSave()) return;

			FileStream fs = null;
			MemoryStream ms = null;
			Stream stream = null;

			try
			{
				string dir=string.Empty;
				string path = brinotec.GetRunOpenFile(ref dir, 
					CodeTypeToString(openFileType));
				// A null path means the dialog was cancelled, and nothing has been changed yet.
				if(path==null) return;

				// The editor state is cleared before reading, so a failed load leaves an empty
				// editor with no current file.
				this.Text = editorTitle;
				lastFile = null;
				this.txtText.Clear();
				this.txtStatus.Clear();
				this.currentFileType = RichTextBoxStreamType.PlainText;

				FileInfo fi = new FileInfo(path);

				// When Create.listWidth is below 180 and the file exceeds 1024 bytes,
				// Utils.GetMessage(null) is shown instead of the file; e.g. a 2000-byte file at
				// width 150 is not loaded.
				if(Create.listWidth < 180 && fi.Length>1024)
				{
					this.txtText.Text = Utils.GetMessage(null);
					lastFile = null;
					return;
				}

				this.TESetStatus(fi);

				BELTERENKey ky = null;

				// The encryption setting defaults to true; when GetKey returns null the file is
				// read directly.
				if(Utils.config.GetBool(Config.FILE_ENC, true))
					ky = editKeyMan.GetKey(this, false);

				if(ky == null)
				{
					stream = new FileStream(path, FileMode.Open, 
						FileAccess.Read, FileShare.Read, BELTERENUtil.BuffSize);
				}
				else
				{
					// With a key, the whole file is passed through FDE.EnCode into memory with the
					// flag false, the opposite of the flag SaveFile uses, and read back from the
					// start.
					fs = new FileStream(path, FileMode.Open, FileAccess.Read, 
						FileShare.Read, BELTERENUtil.BuffSize);
					ms = new MemoryStream();
					a2.FDE.EnCode(fs, ms, editKeyMan.key.dtype, editKeyMan.key.pass, false, 
						editKeyMan.key.icount, editKeyMan.key.useZip, null);
					fs.Close(); fs=null;
					ms.Seek(0, SeekOrigin.Begin);
					// Ownership of the memory stream moves to stream, and ms is nulled so the
					// finally block closes it only once.
					stream = ms; ms=null;
				}

				OpenStream(stream, openFileType);
				try{stream.Close();}catch{}
				stream = null;

				// Loading raised TextChanged, so the flag is reset here; the title then reads e.g.
				// "[RTF] path - " followed by the editor title.
				textChanged = false;
				lastFile = path;
				this.Text = CodeTypeToString(currentFileType) + " " + 
					lastFile + " - " + editorTitle;
			}
			catch(Exception e)
			{
				Utils.ShowError(this, e.Message);
				lastFile = null;
			}
			finally
			{
				if(fs!=null) fs.Close();
				if(ms!=null) ms.Close();
				if(stream != null) stream.Close();
			}
		}

		// format text file information
		private void TESetStatus(FileInfo fi)
		{
			// Shows length through Utils.FormatLength and creation and write times as yyyy-MM-dd
			// HH:mm:ss.
			if(fi == null)
			{
				txtStatus.Text = string.Empty;
			}
			txtStatus.Text = "["+Utils.FormatLength(fi.Length)+
					"] [Created: "+fi.CreationTime.ToString("yyyy-MM-dd HH:mm:ss")+
					"] [Modified: "+fi.LastWriteTime.ToString("yyyy-MM-dd HH:mm:ss")+"]";
		}

		/// <summary>
		/// RichText gives "[RTF]", UnicodePlainText gives "[UNICODE]" and every other type an empty
		/// string; the result is used in titles and handed to the open dialog.
		/// </summary>
		private string CodeTypeToString(RichTextBoxStreamType type)
		{
			string v = string.Empty;
			switch(type)
			{
				case RichTextBoxStreamType.RichText : v = "RTF"; break;
				case RichTextBoxStreamType.UnicodePlainText : v = "UNICODE"; break;
			}
			if(v.Length <= 0) return string.Empty;
			return "["+v+"]";
		}

		// load a stream into the damn control
		private void OpenStream(Stream s, RichTextBoxStreamType type)
		{
			// VManText.SetText fills the control; the Format menu is shown only for rich text and
			// the Transform menu only otherwise, so exactly one of them is visible.
			VManText.SetText(this.txtText, s, type);
			this.currentFileType = type;
			mnuRFormat.Visible = this.currentFileType ==
				RichTextBoxStreamType.RichText;
			mnuTransform.Visible = !mnuRFormat.Visible;
		}

		private void mnuTESave_Click(object sender, System.EventArgs e)
		{
			SaveFile(true);
		}
		private void mnuTESaveAs_Click(object sender, System.EventArgs e)
		{
			SaveFile(false);
		}
		/// <summary>
		/// Save to current file or ask filepath to save to it
		/// </summary>
		/// <param name="sameFile">true -> save to current file</param>
		private void SaveFile(bool sameFile)
		{
			string path=null;
			try
			{
				// Save with no current file falls back to asking for a path.
				if(sameFile && lastFile != null)
				{
					path = lastFile;
				}
				else
				{
					path = GetFileSave();
					if(path==null) return;
				}

				// When Create.listWidth is below 185, the main form's rwidth is set to 1 and
				// DoShow runs on its thread before saving.
				if(Create.listWidth<185)
				{
					Utils.mainForm.rwidth = 1;
					Utils.mainForm.Invoke(new MethodInvoker(Utils.mainForm.DoShow));
				}

				BELTERENKey ky = null;
				if(Utils.config.GetBool(Config.FILE_ENC, true))
					ky = editKeyMan.GetKey(this);
				if(ky == null)
				{
					// Choosing No returns without saving; when reached from AskSave while closing,
					// AskSave then returns false and the window closes, so the edits are lost as
					// the message says.
					if(MessageBox.Show(this, "File will be saved unencrypted!\r\n\r\n"+
					"[Note: If you are closing the editor window, selecting 'No' here will discard the changes!]"+
					"\r\n\r\nContinue?", brinotec.APP_NAME, MessageBoxButtons.YesNo, 
					MessageBoxIcon.Warning)==DialogResult.No)
					{
						saveDeclined = true;
						return;
					}
					this.txtText.SaveFile(path, this.currentFileType);
				}
				else
				{
					FileStream fs=null;
					MemoryStream ms=null;

					try
					{
						ms = new MemoryStream();
						// The control is serialized in its current format into memory first, then
						// encoded into a file created or truncated at path.
						this.txtText.SaveFile(ms, this.currentFileType);
						ms.Seek(0, SeekOrigin.Begin);
						fs = new FileStream(path, FileMode.Create, 
							FileAccess.Write, FileShare.Read, BELTERENUtil.BuffSize);
						a2.FDE.EnCode(ms, fs, editKeyMan.key.dtype, editKeyMan.key.pass, true, editKeyMan.key.icount,
							editKeyMan.key.useZip, null);
					}
					finally
					{
						if(fs!=null) fs.Close();
						if(ms!=null) ms.Close();
					}
				}
				// Only a successful save updates the current file and clears the change flag; on
				// an error both keep their old values, so AskSave will prompt again.
				lastFile = path;
				textChanged = false;
				DirUtils.SetFileTime(path);
				FileInfo fi = new FileInfo(path);
				TESetStatus(fi);
				fi = null;
			}
			catch(Exception e)
			{
				Utils.ShowError(this, e.Message);
			}
		}

		/// <summary>
		/// Returns the chosen path, or null on cancel; the suggested name goes through Utils.A2Suff
		/// and the chosen folder is remembered through DirMan.SetCD.
		/// </summary>
		private string GetFileSave()
		{
			SaveFileDialog sd=null;
			try
			{
				sd = new SaveFileDialog();
				sd.InitialDirectory = DirMan.GetCD();
				sd.Filter = Utils.A2_FILTER;

				if(lastFile == null)
					sd.FileName = Utils.A2Suff("untitled.txt", true);
				else
					sd.FileName = Utils.A2Suff(lastFile, true);
				sd.Title = "Save File As "+CodeTypeToString(currentFileType);

				if(sd.ShowDialog()==DialogResult.OK)
				{
					string s = sd.FileName;
					if(s!=null)
						DirMan.SetCD(s);
					return s;
				}
			}
			finally
			{
				if(sd!=null)sd.Dispose();
			}
			return null;
		}

		/// <summary>
		/// Prompts only in editor mode when the text is not blank and has changed; returns true
		/// for Cancel or when a chosen save did not complete, telling callers to stop what they
		/// were doing.
		/// </summary>
		private bool AskSave()
		{
			if(editorMode && this.txtText.Text.Trim().Length > 0 && textChanged)
			{
				switch(MessageBox.Show(this, 
					"Save current changes?", brinotec.APP_NAME, 
					MessageBoxButtons.YesNoCancel, 
					MessageBoxIcon.Question))
				{
					case DialogResult.No :
						break;
					case  DialogResult.Yes :
						saveDeclined = false;
						SaveFile(true);
						if(textChanged && !saveDeclined) return true;
						break;
					case DialogResult.Cancel :
						return true;
				}
			}
			return false;
		}

		// mnuFile
		private void mnuFile_Popup(object sender, System.EventArgs e)
		{
			// Save is enabled only after a change; the encryption check shows the setting with its
			// default of true.
			mnuTESave.Enabled = textChanged;
			mnuEncEnable.Checked = Utils.config.GetBool(Config.FILE_ENC, true);
		}

		private void txtText_LinkClicked(object sender, 
			System.Windows.Forms.LinkClickedEventArgs e)
		{
			Utils.ShowLink(this, e.LinkText);
		}

		private void mnuFind_Click(object sender, System.EventArgs e)
		{
			OpenFindText();
		}

		/// <summary>
		/// Keeps one find window per editor, activating the existing one until FindTextDone clears
		/// the field.
		/// </summary>
		private void OpenFindText()
		{
			if(findText == null)
			{
				findText = new FindText();
				findText.ShowFind(this, txtText);
			}
			else
			{
				findText.Activate();
			}
		}
		/// <summary>
		/// FindText calls this if the window gets closed,
		/// so we don't have to show an error when the window is
		/// closed then we call Activate on the variable
		/// </summary>
		public void FindTextDone()
		{
			findText = null;
		}

		private void mnuUndo_Click(object sender, System.EventArgs e)
		{
			txtText.Undo();
		}

		private void mnuFont_Click(object sender, System.EventArgs e)
		{
			// Changes the font and colour of the whole control, unlike the Format menu, which
			// changes only the selection.
			FontDialog d = new FontDialog();
			d.ShowColor = true;
			d.Font = this.txtText.Font;
			d.Color = this.txtText.ForeColor;
			if(d.ShowDialog() == DialogResult.OK)
			{
				txtText.Font = d.Font;
				txtText.ForeColor = d.Color;
			}
		}

		internal void ShowProgressBar()
		{
			// Returns early when already visible, so repeated calls do not move controls again.
			if(progressBar.Visible) return;

			progressBar.Visible = true;
			this.progressBar.Value = 0;
			this.panelMargin.Visible = true;
			btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			// The Close button is pinned 30 pixels in from the right edge and the bar fills the
			// space left of it less 20; e.g. width 400 and a 64-pixel button give x 306 and a
			// 286-pixel bar.
			btnClose.Location = new Point(
				this.Size.Width-btnClose.Width-30,
				btnClose.Location.Y);

			progressBar.Size = new Size(btnClose.Location.X-20, 
				progressBar.Size.Height);
			this.MinimumSize = new Size(390, 100);
		}

		internal int ProgressBarVal
		{
			get{return progressBar.Value;}
			// Clamps to the bar's range, e.g. with Maximum 100 a value of 130 becomes 100 and a
			// value below Minimum becomes Minimum; remaining errors are ignored.
			set
			{
				try
				{
					if(value > progressBar.Maximum)
						value = progressBar.Maximum;
					if(value < progressBar.Minimum)
						value = progressBar.Minimum;
					this.progressBar.Value = value;
				}
				catch{}
			}
		}

		/// <summary>
		/// Method form of the ProgressBarVal setter, usable where a delegate taking an int is
		/// needed.
		/// </summary>
		internal void SetProgressValue(int v)
		{
			ProgressBarVal = v;
		}

		private void mnuExitAll_Click(object sender, System.EventArgs e)
		{
			// Unsaved changes are handled first; Cancel keeps the application running.
			if(AskSave()) return;
			Utils.mainForm.ExitApp();
		}

		private void contextMenuEdit_Popup(object sender, System.EventArgs e)
		{
			PopEdit();
		}

		private void btnLength_Click(object sender, System.EventArgs e)
		{
			// Reports the raw length including spaces, while GetComment later trims the text.
			MessageBox.Show(this, "Current comment length: "+
				this.txtText.Text.Length.ToString()+" character(s)",
				"Comment Length - "+brinotec.APP_NAME, MessageBoxButtons.OK, 
				MessageBoxIcon.Information);
		}

		private void mnuICopy_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The internal clipboard is separate from the system clipboard, so this copy
				// leaves the system clipboard untouched.
				InterClip.SetText(txtText.SelectedText);
			}
			catch(Exception ex)
			{
				Utils.ShowError(this, ex.Message);
			}
		}

		private void mnuICut_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The selection is stored first, then replaced by an empty string to complete the
				// cut.
				InterClip.SetText(txtText.SelectedText);
				txtText.SelectedText = string.Empty;
			}
			catch(Exception ex)
			{
				Utils.ShowError(this, ex.Message);
			}
		}

		private void mnuIPaste_Click(object sender, System.EventArgs e)
		{
			try
			{
				string s = InterClip.GetText();
				// A null result from the internal clipboard leaves the text unchanged.
				if(s!=null) txtText.SelectedText = s;
			}
			catch(Exception ex)
			{
				Utils.ShowError(this, ex.Message);
			}
		}

		private void mnuTEASCII_Click(object sender, System.EventArgs e)
		{
			OpenFile(RichTextBoxStreamType.PlainText);
		}

		private void mnuTEUni_Click(object sender, System.EventArgs e)
		{
			OpenFile(RichTextBoxStreamType.UnicodePlainText);
		}

		private void mnuTERich_Click(object sender, System.EventArgs e)
		{
			OpenFile(RichTextBoxStreamType.RichText);
		}

		private void mnuColor_Click(object sender, System.EventArgs e)
		{
			ColorDialog d=new ColorDialog();
			if(d.ShowDialog(this)==DialogResult.Cancel)
				return;
			// Colours only the current selection; Cancel leaves it as it was.
			txtText.SelectionColor = d.Color;
		}

		private void mnuRFont_Click(object sender, System.EventArgs e)
		{
			// The dialog starts from the control's font but applies the result to the selection
			// only.
			FontDialog d=new FontDialog();
			d.ShowColor = true;
			d.Font = this.txtText.Font;
			d.Color = this.txtText.ForeColor;
			if(d.ShowDialog() == DialogResult.OK)
			{
				txtText.SelectionFont = d.Font;
				txtText.SelectionColor = d.Color;
			}
		}

		private void mnuRALeft_Click(object sender, System.EventArgs e)
		{
			txtText.SelectionAlignment = HorizontalAlignment.Left;
		}

		private void mnuRACenter_Click(object sender, System.EventArgs e)
		{
			txtText.SelectionAlignment = HorizontalAlignment.Center;
		}

		private void mnuRARight_Click(object sender, System.EventArgs e)
		{
			txtText.SelectionAlignment = HorizontalAlignment.Right;
		}

		private void mnuRBullet_Click(object sender, System.EventArgs e)
		{
			// The check mark is toggled and then applied to the selection; the Format popup
			// resynchronizes it from SelectionBullet.
			mnuRBullet.Checked = !mnuRBullet.Checked;
			txtText.SelectionBullet = mnuRBullet.Checked;
		}

		private void mnuRFormat_Popup(object sender, System.EventArgs e)
		{
			try
			{
				// Every Format item, including the Align submenu, is disabled when nothing is
				// selected.
				bool enab = txtText.SelectedText.Length>0;
				foreach(vbmenu.IconMenuItem mi in mnuRFormat.MenuItems)
					mi.Enabled = enab;
				mnuRBullet.Checked = txtText.SelectionBullet;
			}
			catch{}
		}

		// Tools Menu - Encrypt / Decrypt
		private void mnuTEEncrypt_Click(object sender, System.EventArgs e)
		{
			try
			{
				// A null result leaves the text unchanged; errors are passed through
				// Utils.ParserException before showing.
				string s = textEncoder.Encode(this, this.txtText.Text, true);
				if(s != null)
					this.txtText.Text = s;
			}
			catch(Exception ex)
			{
				Utils.ShowError(this, Utils.ParserException(ex.Message));
			}
		}

		private void mnuTEDecrypt_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Same call as encryption, with the flag false.
				string s = textEncoder.Encode(this, this.txtText.Text, false);
				if(s != null)
					this.txtText.Text = s;
			}
			catch(Exception ex)
			{
				Utils.ShowError(this, Utils.ParserException(ex.Message));
			}
		}

		/// <summary>
		/// Setup enabled status for tools menu
		/// </summary>
		private void mnuTETools_Popup(object sender, System.EventArgs e)
		{
			// Encrypt, decrypt and word count need text; line count needs a selection.
			bool tx = this.txtText.Text.Length > 0;

			mnuTEEncrypt.Enabled = tx;
			mnuTEDecrypt.Enabled = tx;
			mnuWordCount.Enabled = tx;
			mnuLineCount.Enabled = txtText.SelectedText.Length >0;

			mnuLinksConfirm.Checked = Utils.config.GetBool(Config.CFM_LINK, true);
		}

		/// <summary>
		/// Shows file statistics in this window; a null path does nothing, and a fixed-width font
		/// keeps columns aligned. The key reads the archive's head; a null key ends the report there.
		/// </summary>
		internal void ShowFileInfo(string f, BELTERENKey key)
		{
			if(f==null) return;
			_fileInfoKey = key;
			this.Text = "File Statistics - "+f;

			txtText.Font = new Font("Courier New", 9);

			_fileInfoF = f;
			txtText.WordWrap = false;
			this.FormBorderStyle = FormBorderStyle.Sizable;
			this.MaximizeBox = true;
			this.MinimizeBox = true;
			this.ShowInTaskbar = true;

			this.Size = new Size(450, 250);
			this.Show();
			StartFileInfo();
		}

		private void StartFileInfo()
		{
			// A background thread keeps the window responsive; Closing aborts it.
			_fileThread = new Thread(new ThreadStart(_StartFileInfo));
			_fileThread.IsBackground = true;
			_fileThread.Start();
		}
		private void _StartFileInfo()
		{
			try
			{
				// FileStats writes straight into the text box through txtLog, and any exception
				// message replaces the text.
				FileStats fs = new FileStats();
				fs.txtLog = txtText;
				fs.Stats(_fileInfoF, _fileInfoKey);
			}
			catch(Exception e)
			{
				txtText.Text = e.Message;
			}
		}
		/// <summary>
		/// Setup enabled status for transform menu
		/// </summary>
		private void mnuTransform_Popup(object sender, System.EventArgs e)
		{
			// Every line transform is disabled when there is no text; undo stays enabled.
			bool tx = this.txtText.Text.Length>0;
			mnuNumberLines.Enabled = tx;
			mnuJoinLines.Enabled = tx;
			mnuRemoveRepeated.Enabled = tx;
			mnuSortLines.Enabled = tx;
			mnuNSortLines.Enabled = tx;
		}

		private void mnuNumberLines_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The text is saved for undo before the empty check.
				this.lastTransformText = txtText.Text;

				string[] s = txtText.Lines;
				if(s==null || s.Length<=0) return;
				int lg = (int)Math.Log10(s.Length);
				for(int i=0; i<s.Length; i++)
				{
					int j=i+1;
					s[i] = j.ToString()+". "+s[i];

					int k = (int)Math.Log10(j);
					for(int n=k; n<lg; n++)
						s[i] = " "+s[i];
				}

				txtText.Lines = s;
			}
			catch(Exception ex)
			{
				Utils.ShowError(this, ex.Message);
			}
		}

		private void mnuJoinLines_Click(object sender, System.EventArgs e)
		{
			// Saves the text for undo before joining.
			lastTransformText = txtText.Text;
			JoinLines();
		}

		private void JoinLines()
		{
			string[] s = txtText.Lines;
			if(s==null) return;

			StringBuilder sb = new StringBuilder();

			// Each line is trimmed and followed by one space, so empty lines add spaces and the
			// result ends with a space; e.g. " a ", "", "b" gives "a  b ".
			for(int i=0; i<s.Length;i++)
				sb.Append(s[i].Trim()).Append(' ');

			txtText.Text = sb.ToString();
		}

		private void mnuRemoveRepeated_Click(object sender, System.EventArgs e)
		{
			try
			{
				this.lastTransformText = txtText.Text;
				string[] s=txtText.Lines;
				if(s==null || s.Length <=0) return;

				ArrayList l = new ArrayList();
				// Keeps the first occurrence of each trimmed line in order, so "x" and " x " count
				// as one; every kept line is trimmed, and Contains scans the list, so time grows
				// with the square of the line count.
				for(int i=0; i<s.Length; i++)
				{
					string ss = s[i].Trim();
					if(!l.Contains(ss)) l.Add(ss);
				}
				txtText.Lines = Utils.Array2String(l);
			}
			catch(Exception ex)
			{
				Utils.ShowError(this, ex.Message);
			}
		}

		private void mnuSortLines_Click(object sender, System.EventArgs e)
		{
			try
			{
				this.lastTransformText = txtText.Text;
				string[] s=txtText.Lines;
				if(s==null || s.Length <=0) return;
				// Array.Sort on strings uses the default culture-aware comparison.
				Array.Sort(s);
				txtText.Lines = s;
			}
			catch(Exception ex)
			{
				Utils.ShowError(this, ex.Message);
			}
		}

		private void mnuNSortLines_Click(object sender, System.EventArgs e)
		{
			try
			{
				this.lastTransformText = txtText.Text;
				string[] s=txtText.Lines;
				if(s==null || s.Length <=0) return;

				ArrayList nonNumeric = new ArrayList();

				NumericSort ns = new NumericSort(s.Length);
				for(int i=0; i<s.Length; i++)
				{
					// Blank lines are dropped; lines containing "/" and lines that NumericSort.Add
					// throws on go to a separate list.
					if(s[i].Trim().Length > 0)
					{
						s[i] = s[i].Trim();
						if(s[i].IndexOf("/")>=0)
						{
							nonNumeric.Add(s[i]);
						}
						else
						{
							try{ns.Add(s[i]);}
							catch{nonNumeric.Add(s[i]);}
						}
					}
				}

				// When GetSorted returns null the text is not replaced, and the other lines are
				// then appended to the existing text.
				s = ns.GetSorted();
				ns.Clear();
				if(s!=null)
				{
					txtText.Lines = s;
				}

				// Other lines are sorted as strings and appended after a line break, one per line.
				if(nonNumeric.Count>0)
				{
					nonNumeric.Sort();
					this.txtText.AppendText("\r\n");
					for(int i=0; i<nonNumeric.Count;i++)
						this.txtText.AppendText(
							(string)nonNumeric[i]+"\r\n");
				}
			}
			catch(Exception ex)
			{
				Utils.ShowError(this, ex.Message);
			}
		}

		private void mnuUndoTransform_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Swaps current and saved text; with no earlier transform the saved text is empty,
				// so the first undo clears the editor and a second brings the text back.
				string s = txtText.Text;
				txtText.Text = lastTransformText;
				lastTransformText = s;
			}
			catch(Exception ex)
			{
				Utils.ShowError(this, ex.Message);
			}
		}

		private void mnuWordCount_Click(object sender, System.EventArgs e)
		{
			try
			{
				string data = WordCount.GetWordCount(this.txtText.Text);
				// ShowData disposes this font after its dialog closes.
				ShowData(this, data, "Word Count", 
					new Font("Courier New", 8, FontStyle.Regular));
			}
			catch(Exception ex)
			{
				Utils.ShowError(this, ex.Message);
			}
		}

		private void mnuLineCount_Click(object sender, System.EventArgs e)
		{
			try
			{
				int c = Lines(txtText.SelectedText);
				MessageBox.Show(this, "~ "+c+" selected line(s)",
					brinotec.APP_NAME, MessageBoxButtons.OK, 
					MessageBoxIcon.Information);
			}
			catch(Exception ex)
			{
				Utils.ShowError(this, ex.Message);
			}
		}

		private int Lines(string s)
		{
			// Counts newline characters plus one, so "a\nb\n" gives 3, which is why the message
			// shows "~".
			if(s==null || s.Length <=0) return 0;
			return s.Split('\n').Length;
		}

		private void contextMenuEdit_Popup_1(object sender, System.EventArgs e)
		{
			PopEdit();
		}

		private void mnuTEClipClean_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Replaces the system clipboard with an empty string; the true flag keeps it after
				// the application exits.
				Clipboard.SetDataObject(string.Empty, true);
			}
			catch(Exception ex)
			{
				Utils.ShowError(this, ex.Message);
			}
		}

		private void FText_Load(object sender, System.EventArgs e)
		{
			this.Refresh();
			// Scrolls the list after the first refresh; an index out of range is ignored.
			if(listEnsureVisible >= 0)
				try{listView.EnsureVisible(listEnsureVisible);}catch{}
		}

		private void mnuExit_Click(object sender, System.EventArgs e)
		{
			Utils.mainForm.ExitApp();
		}

		private void btnExit_Click(object sender, System.EventArgs e)
		{
			Utils.mainForm.ExitApp();
		}

		private void mnuWrapTextNew_Click(object sender, System.EventArgs e)
		{
			txtText.WordWrap = !txtText.WordWrap;
		}

		private void contextMenuExit_Popup(object sender, System.EventArgs e)
		{
			this.mnuWrapTextNew.Checked = txtText.WordWrap;
		}

		private void mnuEncEnable_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Toggles the setting that OpenFile and SaveFile read before asking for a key.
				mnuEncEnable.Checked = !mnuEncEnable.Checked;
				Utils.config.SetBool(Config.FILE_ENC, mnuEncEnable.Checked);
			}
			catch{}
		}

		private ArrayList GetToolFiles()
		{
			// Holds the current file or nothing, and is what the Wipe, Encrypt and Create Archive
			// tools receive.
			ArrayList t = new ArrayList(1);
			if(lastFile != null) t.Add(lastFile);
			return t;
		}

		private void mnuEUWipe_Click(object sender, System.EventArgs e)
		{
			Create.ShowTool(this, null, null, GetToolFiles(), 
				Create.MODE_DELETE, true);
		}

		private void mnuEUEnc_Click(object sender, System.EventArgs e)
		{
			Create.ShowTool(this, null, null, GetToolFiles(), 
				Create.MODE_ENCRYPT, true);
		}

		private void mnuEUCreate_Click(object sender, System.EventArgs e)
		{
			Create.ShowTool(this, null, null, GetToolFiles(), 
				Create.MODE_CREATE, true);
		}

		private void mnuEWordpad_Click(object sender, System.EventArgs e)
		{
			try
			{
				System.Diagnostics.ProcessStartInfo si = new System.Diagnostics.ProcessStartInfo();
				si.FileName = "wordpad.exe";
				// The path is quoted so spaces survive and passed only when the file exists; the
				// process handle is released at once without waiting.
				if(lastFile != null && File.Exists(lastFile))
					si.Arguments = "\""+lastFile+"\"";
				var p = System.Diagnostics.Process.Start(si);
				if(p != null)
					p.Close();
			}
			catch(Exception ex)
			{
				Utils.ShowError(this, ex.Message);
			}
		}

		private void mnuENotepad_Click(object sender, System.EventArgs e)
		{
			try
			{
				System.Diagnostics.ProcessStartInfo si = new System.Diagnostics.ProcessStartInfo();
				si.FileName = "notepad.exe";
				// Same launch as Wordpad, using notepad.exe.
				if(lastFile != null && File.Exists(lastFile))
					si.Arguments = "\""+lastFile+"\"";
				var p = System.Diagnostics.Process.Start(si);
				if(p != null)
					p.Close();
			}
			catch(Exception ex)
			{
				Utils.ShowError(this, ex.Message);
			}
		}

		private void mnuLinksConfirm_Click(object sender, System.EventArgs e)
		{
			// Toggles the stored CFM_LINK setting; the Tools popup reads it back to set the check.
			mnuLinksConfirm.Checked = !mnuLinksConfirm.Checked;
			Utils.config.SetBool(Config.CFM_LINK, mnuLinksConfirm.Checked);
		}

		private void btnCopyAll_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Line endings are normalized to CRLF before copying with a2.Clip.SetData.
				a2.Clip.SetData(AddNewLines(this.txtText.Text));
			}
			catch(Exception ex)
			{
				Utils.ShowError(this, ex.Message);
			}
		}
		private string AddNewLines(string text)
		{
			if(text == null) return null;
			// Every LF becomes CRLF and then doubled CRs collapse, so existing CRLF stays single;
			// e.g. "a\r\nb\nc" becomes "a\r\r\nb\r\nc" and then "a\r\nb\r\nc".
			text = text.Replace("\n", "\r\n");
			text = text.Replace("\r\r", "\r");
			return text;
		}

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			string ftype=null;
			try
			{
				string path = Utils.GetFileSave(Key.FILTER, ref ftype);
				if(path == null) return;
				// Writes plain text with normalized line endings and no encryption; StreamWriter
				// on a path overwrites the file and writes UTF-8.
				using(StreamWriter sw = new StreamWriter(path))
				{
					sw.Write(AddNewLines(this.txtText.Text));
				}
			}
			catch(Exception ex)
			{
				Utils.ShowError(this, ex.Message);
			}
		}
	}
}
