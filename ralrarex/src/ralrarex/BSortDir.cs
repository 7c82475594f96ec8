/*
 * Groups the files of one folder into new subfolders, or moves files from every subfolder back
 * into that folder. Start and Preview launch a background thread running DoWork. DoWork either
 * walks the tree with UngroupDir, or lists matching files in ProcessDir and groups them by name,
 * count or date. CreateArrayDirs or CreateHashtableDirs then pass each group to CreateDir, which
 * logs it and, outside preview, creates the folder and moves the files. The worker polls the
 * shared shouldStop flag before nearly every step; StopThread sets that flag and waits, and
 * EnableAll locks or restores the inputs around a run.
 */
using System;
using System.Collections;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.CompilerServices;


using ralrarex.vbmenu;

namespace ralrarex
{
	internal sealed class BSortDir : System.Windows.Forms.Form
	{
		/// <summary>
		/// Cancellation flag shared by the UI thread and the worker. It is read and written through
		/// the synchronized Stop and ShouldStop methods, and StartIt resets it before each run.
		/// </summary>
		private bool shouldStop = false;
		/// <summary>
		/// The running worker, or null when idle. StopThread uses null to tell whether there is
		/// anything to stop.
		/// </summary>
		private Thread workThread = null;
		/// <summary>
		/// Mode of the current run. OnEndWork passes it to EnableAll so the same button that became
		/// Stop is restored.
		/// </summary>
		private bool isPreview = false;

		/// <summary>
		/// Number of group folders handled in the current run. StartIt zeroes it, CreateDir
		/// increments it and shows it in txtStatus.
		/// </summary>
		private int totDirCount = 0;

		private const string baseText = "Group Files";
		internal System.Windows.Forms.TextBox txtDir;
		private System.Windows.Forms.Button btnGo;
		private System.Windows.Forms.Button btnPreview;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtPrefix;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.NumericUpDown otherSize;
		private System.Windows.Forms.Button btnNoPrefix;
		private System.Windows.Forms.Button btnOtherSizeMin;
		private System.Windows.Forms.CheckBox chkNoCase;
		private System.Windows.Forms.CheckBox chkIgnoreNums;
		private System.Windows.Forms.Button btnDir;
		private System.Windows.Forms.RadioButton radioName;
		private System.Windows.Forms.RadioButton radioCount;
		private System.Windows.Forms.RadioButton radioDate;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.NumericUpDown numCount;
		private System.Windows.Forms.ComboBox cmbDate;
		private System.Windows.Forms.TextBox txtPattern;
		private System.Windows.Forms.Button btnPattAll;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.CheckBox chkCountMergeLast;

		/// <summary>
		/// Date format shared by every date mode, so a photo date and a file timestamp from the
		/// same day give the same folder name.
		/// </summary>
		private static readonly string DATEF = "yyyy-MM-dd";
		private System.Windows.Forms.Panel panelMargin;
		private System.Windows.Forms.TextBox txtStatus;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private MListView lstLog;
		private System.Windows.Forms.ColumnHeader Data;
		private ralrarex.vbmenu.IconContextMenu contextMenu2;
		private ralrarex.vbmenu.IconMenuItem mnuClearLog;
		private ralrarex.vbmenu.IconContextMenu contextMenuExit;
		private ralrarex.vbmenu.IconMenuItem mnuExit;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.Button btnCA3;
		private System.Windows.Forms.PictureBox pictureBoxCA;
		private System.Windows.Forms.Button btnExit;
		private System.Windows.Forms.Button btnCA2;
		private System.Windows.Forms.Button btnCA1;
		private ralrarex.vbmenu.IconContextMenu iconContextMenuDir;
		private ralrarex.vbmenu.IconMenuItem mnuOpenDirHistory;
		private System.Windows.Forms.RadioButton radioUngroup;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label txtPView;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Takes the icon and menu images from the main form. Errors from SetListContextSize are
		/// ignored so the dialog still opens.
		/// </summary>
		internal BSortDir()
		{
			InitializeComponent();

			this.Icon = Utils.mainForm.Icon;
			contextMenu2.IconImageList = Utils.mainForm.imageListMenu;
			contextMenuExit.IconImageList = Utils.mainForm.imageListMenu;
			iconContextMenuDir.IconImageList = Utils.mainForm.imageListMenu;

			btnGo.Image = Utils.GetMenuImage(52);
			pictureBoxCA.Image = Utils.GetMenuImage(52);
			btnCA1.Image = Utils.GetMenuImage((int)Utils.MenuItems.add);
			btnCA2.Image = Utils.GetMenuImage((int)Utils.MenuItems.delete);
			btnCA3.Image = Utils.GetMenuImage((int)Utils.MenuItems.encrypt);
			btnExit.Image = Utils.GetMenuImage((int)Utils.MenuItems.exit_);

			try
			{
				Create ci = new Create();
				ci.SetListContextSize();
			}
			catch {}
		}

		/// <summary>
		/// Synchronized (locks the instance) so the flag set on the UI thread is seen by the worker
		/// polling ShouldStop.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		internal void Stop()
		{
			this.shouldStop = true;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		internal bool ShouldStop()
		{
			return (this.shouldStop);
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(BSortDir));
			this.otherSize = new System.Windows.Forms.NumericUpDown();
			this.txtDir = new System.Windows.Forms.TextBox();
			this.btnGo = new System.Windows.Forms.Button();
			this.btnPreview = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.txtPrefix = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.btnNoPrefix = new System.Windows.Forms.Button();
			this.btnOtherSizeMin = new System.Windows.Forms.Button();
			this.chkNoCase = new System.Windows.Forms.CheckBox();
			this.chkIgnoreNums = new System.Windows.Forms.CheckBox();
			this.btnDir = new System.Windows.Forms.Button();
			this.iconContextMenuDir = new ralrarex.vbmenu.IconContextMenu();
			this.mnuOpenDirHistory = new ralrarex.vbmenu.IconMenuItem();
			this.radioName = new System.Windows.Forms.RadioButton();
			this.radioCount = new System.Windows.Forms.RadioButton();
			this.radioDate = new System.Windows.Forms.RadioButton();
			this.label4 = new System.Windows.Forms.Label();
			this.btnClose = new System.Windows.Forms.Button();
			this.contextMenuExit = new ralrarex.vbmenu.IconContextMenu();
			this.mnuExit = new ralrarex.vbmenu.IconMenuItem();
			this.numCount = new System.Windows.Forms.NumericUpDown();
			this.cmbDate = new System.Windows.Forms.ComboBox();
			this.txtPattern = new System.Windows.Forms.TextBox();
			this.btnPattAll = new System.Windows.Forms.Button();
			this.label5 = new System.Windows.Forms.Label();
			this.chkCountMergeLast = new System.Windows.Forms.CheckBox();
			this.panelMargin = new System.Windows.Forms.Panel();
			this.txtPView = new System.Windows.Forms.Label();
			this.btnCA3 = new System.Windows.Forms.Button();
			this.pictureBoxCA = new System.Windows.Forms.PictureBox();
			this.btnExit = new System.Windows.Forms.Button();
			this.btnCA2 = new System.Windows.Forms.Button();
			this.btnCA1 = new System.Windows.Forms.Button();
			this.txtStatus = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.lstLog = new MListView();
			this.Data = new System.Windows.Forms.ColumnHeader();
			this.contextMenu2 = new ralrarex.vbmenu.IconContextMenu();
			this.mnuClearLog = new ralrarex.vbmenu.IconMenuItem();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.radioUngroup = new System.Windows.Forms.RadioButton();
			this.label8 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.otherSize)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numCount)).BeginInit();
			this.panelMargin.SuspendLayout();
			this.SuspendLayout();
			// 
			// otherSize
			// 
			this.otherSize.Location = new System.Drawing.Point(240, 104);
			this.otherSize.Maximum = new decimal(new int[] {
																99,
																0,
																0,
																0});
			this.otherSize.Name = "otherSize";
			this.otherSize.Size = new System.Drawing.Size(40, 20);
			this.otherSize.TabIndex = 14;
			this.otherSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.otherSize.Value = new decimal(new int[] {
															 1,
															 0,
															 0,
															 0});
			// 
			// txtDir
			// 
			this.txtDir.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txtDir.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtDir.Location = new System.Drawing.Point(104, 8);
			this.txtDir.Name = "txtDir";
			this.txtDir.Size = new System.Drawing.Size(256, 20);
			this.txtDir.TabIndex = 1;
			this.txtDir.Text = "";
			// 
			// btnGo
			// 
			this.btnGo.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnGo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnGo.ForeColor = System.Drawing.Color.Black;
			this.btnGo.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnGo.Location = new System.Drawing.Point(389, 32);
			this.btnGo.Name = "btnGo";
			this.btnGo.Size = new System.Drawing.Size(80, 20);
			this.btnGo.TabIndex = 25;
			this.btnGo.Text = "Start";
			this.btnGo.Click += new System.EventHandler(this.btnGo_Click);
			// 
			// btnPreview
			// 
			this.btnPreview.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnPreview.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnPreview.ForeColor = System.Drawing.Color.Black;
			this.btnPreview.Location = new System.Drawing.Point(389, 8);
			this.btnPreview.Name = "btnPreview";
			this.btnPreview.Size = new System.Drawing.Size(80, 20);
			this.btnPreview.TabIndex = 24;
			this.btnPreview.Text = "Preview";
			this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
			// 
			// label1
			// 
			this.label1.ForeColor = System.Drawing.Color.Black;
			this.label1.Location = new System.Drawing.Point(80, 112);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(168, 16);
			this.label1.TabIndex = 13;
			this.label1.Text = "Place groups with no more than";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(304, 112);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(144, 16);
			this.label2.TabIndex = 16;
			this.label2.Text = "file(s) into (0) sub directory";
			// 
			// txtPrefix
			// 
			this.txtPrefix.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtPrefix.Location = new System.Drawing.Point(304, 32);
			this.txtPrefix.Name = "txtPrefix";
			this.txtPrefix.Size = new System.Drawing.Size(56, 20);
			this.txtPrefix.TabIndex = 7;
			this.txtPrefix.Text = "";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(144, 40);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(72, 16);
			this.label3.TabIndex = 5;
			this.label3.Text = "Subdir prefix";
			// 
			// btnNoPrefix
			// 
			this.btnNoPrefix.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnNoPrefix.Location = new System.Drawing.Point(360, 32);
			this.btnNoPrefix.Name = "btnNoPrefix";
			this.btnNoPrefix.Size = new System.Drawing.Size(24, 20);
			this.btnNoPrefix.TabIndex = 8;
			this.btnNoPrefix.Text = "<";
			this.btnNoPrefix.Click += new System.EventHandler(this.btnNoPrefix_Click);
			// 
			// btnOtherSizeMin
			// 
			this.btnOtherSizeMin.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnOtherSizeMin.Location = new System.Drawing.Point(280, 104);
			this.btnOtherSizeMin.Name = "btnOtherSizeMin";
			this.btnOtherSizeMin.Size = new System.Drawing.Size(24, 20);
			this.btnOtherSizeMin.TabIndex = 15;
			this.btnOtherSizeMin.Text = "1";
			this.btnOtherSizeMin.Click += new System.EventHandler(this.btnOtherSizeMin_Click);
			// 
			// chkNoCase
			// 
			this.chkNoCase.Checked = true;
			this.chkNoCase.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkNoCase.ForeColor = System.Drawing.Color.Black;
			this.chkNoCase.Location = new System.Drawing.Point(152, 88);
			this.chkNoCase.Name = "chkNoCase";
			this.chkNoCase.Size = new System.Drawing.Size(88, 16);
			this.chkNoCase.TabIndex = 11;
			this.chkNoCase.Text = "Ignore case";
			// 
			// chkIgnoreNums
			// 
			this.chkIgnoreNums.Checked = true;
			this.chkIgnoreNums.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkIgnoreNums.ForeColor = System.Drawing.Color.Black;
			this.chkIgnoreNums.Location = new System.Drawing.Point(240, 88);
			this.chkIgnoreNums.Name = "chkIgnoreNums";
			this.chkIgnoreNums.Size = new System.Drawing.Size(136, 16);
			this.chkIgnoreNums.TabIndex = 12;
			this.chkIgnoreNums.Text = "Ignore numeric groups";
			this.chkIgnoreNums.CheckedChanged += new System.EventHandler(this.chkIgnoreNums_CheckedChanged);
			// 
			// btnDir
			// 
			this.btnDir.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnDir.ContextMenu = this.iconContextMenuDir;
			this.btnDir.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnDir.Image = ((System.Drawing.Image)(resources.GetObject("btnDir.Image")));
			this.btnDir.Location = new System.Drawing.Point(360, 8);
			this.btnDir.Name = "btnDir";
			this.btnDir.Size = new System.Drawing.Size(24, 20);
			this.btnDir.TabIndex = 2;
			this.btnDir.Click += new System.EventHandler(this.btnDir_Click);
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
			// radioName
			// 
			this.radioName.Checked = true;
			this.radioName.ForeColor = System.Drawing.Color.Black;
			this.radioName.Location = new System.Drawing.Point(80, 88);
			this.radioName.Name = "radioName";
			this.radioName.Size = new System.Drawing.Size(56, 16);
			this.radioName.TabIndex = 10;
			this.radioName.TabStop = true;
			this.radioName.Text = "Name";
			this.radioName.CheckedChanged += new System.EventHandler(this.radioName_CheckedChanged);
			// 
			// radioCount
			// 
			this.radioCount.ForeColor = System.Drawing.Color.Black;
			this.radioCount.Location = new System.Drawing.Point(80, 136);
			this.radioCount.Name = "radioCount";
			this.radioCount.Size = new System.Drawing.Size(72, 16);
			this.radioCount.TabIndex = 17;
			this.radioCount.Text = "File count";
			this.radioCount.CheckedChanged += new System.EventHandler(this.radioCount_CheckedChanged);
			// 
			// radioDate
			// 
			this.radioDate.ForeColor = System.Drawing.Color.Black;
			this.radioDate.Location = new System.Drawing.Point(80, 160);
			this.radioDate.Name = "radioDate";
			this.radioDate.Size = new System.Drawing.Size(48, 16);
			this.radioDate.TabIndex = 20;
			this.radioDate.Text = "Date";
			this.radioDate.CheckedChanged += new System.EventHandler(this.radioDate_CheckedChanged);
			// 
			// label4
			// 
			this.label4.ForeColor = System.Drawing.Color.Black;
			this.label4.Location = new System.Drawing.Point(56, 64);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(120, 16);
			this.label4.TabIndex = 9;
			this.label4.Text = "Group files based on:";
			// 
			// btnClose
			// 
			this.btnClose.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnClose.ContextMenu = this.contextMenuExit;
			this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnClose.ForeColor = System.Drawing.Color.Black;
			this.btnClose.Location = new System.Drawing.Point(389, 56);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(80, 20);
			this.btnClose.TabIndex = 26;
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
			this.mnuExit.Text = "Exit Mira\'s Archiver";
			this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
			// 
			// numCount
			// 
			this.numCount.Location = new System.Drawing.Point(152, 128);
			this.numCount.Maximum = new decimal(new int[] {
																5000,
																0,
																0,
																0});
			this.numCount.Minimum = new decimal(new int[] {
																1,
																0,
																0,
																0});
			this.numCount.Name = "numCount";
			this.numCount.Size = new System.Drawing.Size(56, 20);
			this.numCount.TabIndex = 18;
			this.numCount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.numCount.Value = new decimal(new int[] {
															  100,
															  0,
															  0,
															  0});
			// 
			// cmbDate
			// 
			this.cmbDate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbDate.Items.AddRange(new object[] {
														 "date picture is taken (JPEG images only)",
														 "creation date",
														 "modification date"});
			this.cmbDate.Location = new System.Drawing.Point(152, 152);
			this.cmbDate.Name = "cmbDate";
			this.cmbDate.Size = new System.Drawing.Size(216, 21);
			this.cmbDate.TabIndex = 21;
			// 
			// txtPattern
			// 
			this.txtPattern.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtPattern.Location = new System.Drawing.Point(104, 32);
			this.txtPattern.Name = "txtPattern";
			this.txtPattern.Size = new System.Drawing.Size(56, 20);
			this.txtPattern.TabIndex = 4;
			this.txtPattern.Text = "*.*";
			// 
			// btnPattAll
			// 
			this.btnPattAll.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnPattAll.ForeColor = System.Drawing.Color.Black;
			this.btnPattAll.Location = new System.Drawing.Point(160, 32);
			this.btnPattAll.Name = "btnPattAll";
			this.btnPattAll.Size = new System.Drawing.Size(26, 20);
			this.btnPattAll.TabIndex = 5;
			this.btnPattAll.Text = "All";
			this.btnPattAll.Click += new System.EventHandler(this.btnPattAll_Click);
			// 
			// label5
			// 
			this.label5.ForeColor = System.Drawing.Color.Black;
			this.label5.Location = new System.Drawing.Point(56, 40);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(48, 16);
			this.label5.TabIndex = 3;
			this.label5.Text = "Filter";
			// 
			// chkCountMergeLast
			// 
			this.chkCountMergeLast.ForeColor = System.Drawing.Color.Black;
			this.chkCountMergeLast.Location = new System.Drawing.Point(216, 136);
			this.chkCountMergeLast.Name = "chkCountMergeLast";
			this.chkCountMergeLast.Size = new System.Drawing.Size(208, 16);
			this.chkCountMergeLast.TabIndex = 19;
			this.chkCountMergeLast.Text = "Merge last group if smaller than 50%";
			// 
			// panelMargin
			// 
			this.panelMargin.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelMargin.BackgroundImage")));
			this.panelMargin.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.txtPView,
																					  this.btnCA3,
																					  this.pictureBoxCA,
																					  this.btnExit,
																					  this.btnCA2,
																					  this.btnCA1});
			this.panelMargin.Dock = System.Windows.Forms.DockStyle.Left;
			this.panelMargin.Name = "panelMargin";
			this.panelMargin.Size = new System.Drawing.Size(50, 303);
			this.panelMargin.TabIndex = 29;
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
			this.txtPView.TabIndex = 26;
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
			this.btnCA3.TabIndex = 25;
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
			this.pictureBoxCA.TabIndex = 24;
			this.pictureBoxCA.TabStop = false;
			// 
			// btnExit
			// 
			this.btnExit.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.btnExit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnExit.Location = new System.Drawing.Point(8, 136);
			this.btnExit.Name = "btnExit";
			this.btnExit.Size = new System.Drawing.Size(24, 24);
			this.btnExit.TabIndex = 23;
			this.toolTip1.SetToolTip(this.btnExit, "Exit Mira\'s Archiver");
			this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
			// 
			// btnCA2
			// 
			this.btnCA2.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.btnCA2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnCA2.Location = new System.Drawing.Point(8, 72);
			this.btnCA2.Name = "btnCA2";
			this.btnCA2.Size = new System.Drawing.Size(24, 24);
			this.btnCA2.TabIndex = 22;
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
			this.btnCA1.TabIndex = 21;
			this.toolTip1.SetToolTip(this.btnCA1, "Change action to Create Archive");
			this.btnCA1.Click += new System.EventHandler(this.btnCA1_Click);
			// 
			// txtStatus
			// 
			this.txtStatus.BackColor = System.Drawing.SystemColors.Control;
			this.txtStatus.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.txtStatus.Location = new System.Drawing.Point(50, 283);
			this.txtStatus.Name = "txtStatus";
			this.txtStatus.ReadOnly = true;
			this.txtStatus.Size = new System.Drawing.Size(424, 20);
			this.txtStatus.TabIndex = 28;
			this.txtStatus.TabStop = false;
			this.txtStatus.Text = "";
			// 
			// label6
			// 
			this.label6.ForeColor = System.Drawing.Color.Black;
			this.label6.Location = new System.Drawing.Point(56, 16);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(56, 16);
			this.label6.TabIndex = 0;
			this.label6.Text = "Directory";
			// 
			// label7
			// 
			this.label7.ForeColor = System.Drawing.Color.Black;
			this.label7.Location = new System.Drawing.Point(192, 40);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(120, 16);
			this.label7.TabIndex = 6;
			this.label7.Text = "New subfolders prefix";
			// 
			// lstLog
			// 
			this.lstLog.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right) 
				| System.Windows.Forms.AnchorStyles.Top)));
			this.lstLog.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					 this.Data});
			this.lstLog.ContextMenu = this.contextMenu2;
			this.lstLog.FullRowSelect = true;
			this.lstLog.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.lstLog.Location = new System.Drawing.Point(50, 208);
			this.lstLog.MultiSelect = false;
			this.lstLog.Name = "lstLog";
			this.lstLog.Size = new System.Drawing.Size(424, 72);
			this.lstLog.TabIndex = 27;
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
																						 this.mnuClearLog});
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
			// radioUngroup
			// 
			this.radioUngroup.ForeColor = System.Drawing.Color.Black;
			this.radioUngroup.Location = new System.Drawing.Point(80, 184);
			this.radioUngroup.Name = "radioUngroup";
			this.radioUngroup.Size = new System.Drawing.Size(104, 16);
			this.radioUngroup.TabIndex = 23;
			this.radioUngroup.Text = "Ungroup files";
			this.radioUngroup.CheckedChanged += new System.EventHandler(this.radioUngroup_CheckedChanged);
			// 
			// label8
			// 
			this.label8.ForeColor = System.Drawing.Color.Black;
			this.label8.Location = new System.Drawing.Point(56, 184);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(24, 16);
			this.label8.TabIndex = 22;
			this.label8.Text = "or";
			// 
			// BSortDir
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(255)));
			this.ClientSize = new System.Drawing.Size(474, 303);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.label8,
																		  this.radioUngroup,
																		  this.lstLog,
																		  this.txtStatus,
																		  this.chkCountMergeLast,
																		  this.label5,
																		  this.btnPattAll,
																		  this.txtPattern,
																		  this.cmbDate,
																		  this.numCount,
																		  this.btnClose,
																		  this.label4,
																		  this.radioDate,
																		  this.radioCount,
																		  this.radioName,
																		  this.btnDir,
																		  this.chkIgnoreNums,
																		  this.chkNoCase,
																		  this.btnOtherSizeMin,
																		  this.btnNoPrefix,
																		  this.txtPrefix,
																		  this.btnPreview,
																		  this.btnGo,
																		  this.txtDir,
																		  this.otherSize,
																		  this.label1,
																		  this.label2,
																		  this.panelMargin,
																		  this.label6,
																		  this.label7});
			this.ForeColor = System.Drawing.Color.Black;
			this.KeyPreview = true;
			this.MinimumSize = new System.Drawing.Size(482, 250);
			this.Name = "BSortDir";
			this.Text = "Group Files";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.BSortDir_Closing);
			this.Load += new System.EventHandler(this.BSortDir_Load_1);
			((System.ComponentModel.ISupportInitialize)(this.otherSize)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numCount)).EndInit();
			this.panelMargin.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The same button starts a preview or, while its text is "Stop", asks to stop the running
		/// job. EnableAll switches the text.
		/// </summary>
		private void btnPreview_Click(object sender, System.EventArgs e)
		{
			try
			{
				if(btnPreview.Text.Equals("Stop"))
				{
					StopThread();
					return;
				}

				if(txtDir.Text.Trim().Equals(String.Empty))
				{
					throw new Exception("no directory");
				}
				
				StartIt(true);				
			}
			catch(Exception ex)
			{
				LogErr(ex.Message);
				EnableAll(true, true);
			}
		}

		/// <summary>
		/// Asks for confirmation before a real run because it moves files. The ungroup mode gets
		/// its own warning, since that move cannot be undone.
		/// </summary>
		private void btnGo_Click(object sender, System.EventArgs e)
		{
			try
			{
				if(btnGo.Text.Equals("Stop"))
				{
					StopThread();
					return;
				}

				if(txtDir.Text.Trim().Equals(String.Empty))
				{
					throw new Exception("no directory");
				}

				string msg = "File groups will be organized as new sub directories inside:\r\n\r\n" + 
					txtDir.Text;
				if(radioUngroup.Checked == true)
				{
					msg = "Files in all sub directories will be moved to this directory. This cannot be undone!";
				}
				
				if(MessageBox.Show(this, msg + "\r\n\r\nDo you want to continue?", 
					brinotec.APP_NAME, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == 
					DialogResult.No)
				{
					return;
				}

				StartIt(false);
			}
			catch(Exception ex)
			{
				Log("# Error: " + ex.Message);
				EnableAll(true, false);
			}
		}

		/// <summary>
		/// If a worker is running and the user declines to stop it, nothing new is started.
		/// Otherwise the previous job has been stopped and joined first.
		/// </summary>
		private void StartIt(bool preview)
		{
			if(StopThread())
			{
				return;
			}
			
			isPreview = preview;

			shouldStop = false;
			
			this.Text = baseText + " - " + txtDir.Text.Trim();

			ClearLog();

			txtStatus.Text = string.Empty;

			// An empty filter becomes "*.*", so Directory.GetFiles never gets an empty pattern.
			if(txtPattern.Text.Trim().Length <= 0)
			{
				txtPattern.Text = "*.*";
			}
			EnableAll(false, preview);
			lstLog.Focus();

			totDirCount = 0;
			workThread = new Thread(new ThreadStart(DoWork));
			workThread.IsBackground = true;
			// Runs as a background thread at reduced priority, so it does not keep the process
			// alive or starve the UI.
			workThread.Priority = ThreadPriority.BelowNormal;
			workThread.Start();
		}

		/// <summary>
		/// Returns true only when a worker exists and the user answers No, which callers treat as
		/// "keep running, cancel my action". It returns false when there is no worker or after the
		/// worker has been stopped.
		/// </summary>
		private bool StopThread()
		{
			try
			{
				if(workThread != null)
				{
					// The worker is suspended while the question is shown, so it moves no more
					// files until the user answers.
					workThread.Suspend();

					if(MessageBox.Show(this, "Do you really want to stop?", 
						brinotec.APP_NAME, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == 
						DialogResult.No)
					{
						try
						{
							workThread.Resume();
						}
						catch{}
						return true;
					}

					try
					{
						// The thread must be resumed before setting the flag and joining; a
						// suspended thread would never see the flag, and Join would block forever.
						// The join lets this thread take the log lines the worker waits to hand it.
						workThread.Resume();
						Stop();
						while(!workThread.Join(100))
							Application.DoEvents();
					}
					catch{}

					OnEndWork();
					workThread = null;
				}
			}
			catch{}

			return false;
		}

		/// <summary>
		/// Runs on the worker thread and reads the radio buttons and txtDir directly. Abort
		/// messages are not logged, and the finally block always restores the controls.
		/// </summary>
		private void DoWork()
		{
			try
			{
				if(radioUngroup.Checked == true)
				{
					UngroupDir(txtDir.Text, txtDir.Text);
					Log("\r\nDone!");
				}
				else
				{
					ProcessDir(txtDir.Text, isPreview);
				}
			}
			catch(Exception ex)
			{
				if(!Utils.IsAbortMsg(ex.Message))
				{
					LogErr(ex.Message);
				}
			}
			catch{}
			finally
			{
				OnEndWork();
				workThread = null;
			}
		}
	
		private void OnEndWork()
		{
			try
			{
				// the worker posts this to the window's thread; StopThread joins the worker there
				if(InvokeRequired)
				{
					BeginInvoke(new MethodInvoker(OnEndWork));
					return;
				}
				EnableAll(true, isPreview);
			}
			catch{}
		}

		/// <summary>
		/// Toggles every input for a run. The preview flag decides which button turns into Stop and
		/// which one is disabled, so only the clicked one stays usable.
		/// </summary>
		private void EnableAll(bool on, bool preview)
		{
			otherSize.Enabled = on;
			txtPrefix.Enabled = on;
			if(preview)
			{
				btnPreview.Text = (on ? "Preview" : "Stop");
				btnGo.Enabled = on;
			}
			else 
			{
				btnPreview.Enabled = on;
				btnGo.Text = (on ? "Start" : "Stop");
			}
			btnNoPrefix.Enabled = on;
			chkNoCase.Enabled = on;
			chkIgnoreNums.Enabled = on;
			btnOtherSizeMin.Enabled = on;
			btnDir.Enabled = on;
			txtDir.ReadOnly = !on;
			btnClose.Enabled = on;
			cmbDate.Enabled = on;
			radioDate.Enabled = on;
			radioName.Enabled = on;
			radioCount.Enabled = on;
			radioUngroup.Enabled = on;
			numCount.Enabled = on;
			txtPattern.Enabled = on;
			btnPattAll.Enabled = on;
			chkCountMergeLast.Enabled = on;
			btnCA1.Enabled = btnCA2.Enabled = btnCA3.Enabled = on;
		}

		/// <summary>
		/// Recursive. It moves every file below dir into targetDir and leaves the emptied
		/// subfolders in place. The first call passes the same folder twice, so the root's own
		/// files are skipped but its subfolders are still visited.
		/// </summary>
		private void UngroupDir(string dir, string targetDir)
		{
			if(ShouldStop())
			{
				return;
			}
			
			if(!dir.EndsWith(Path.DirectorySeparatorChar.ToString()))
			{
				dir = dir + Path.DirectorySeparatorChar;
			}

			if(!targetDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
			{
				targetDir = targetDir + Path.DirectorySeparatorChar;
			}		
			
			// The comparison ignores case, so a differently cased spelling of the target folder is
			// still treated as the target.
			if(!dir.ToLower().Equals(targetDir.ToLower()))
			{
				string[] files = Directory.GetFiles(dir);
				if(files != null && files.Length > 0)
				{
					Log("Processing: " + dir + " [" + files.Length + "] file(s)");

					for(int i = 0; i < files.Length; i++)
					{
						if(ShouldStop())
						{
							return;
						}

						string targFile = Path.GetFileName(files[i]);
						// Each file gets the name DirUtils.GetUniqueName returns for the target,
						// so two subfolders holding "a.jpg" do not collide.
						targFile = DirUtils.GetUniqueName(targetDir, targFile);

						try
						{
							if(ShouldStop())
							{
								return;
							}

							File.Move(files[i], targFile);
						}
						catch(Exception ex)
						{
							if(!Utils.IsAbortMsg(ex.Message))
							{
								LogErr(ex.Message);					
							}
						}
					}
				}
				else
				{
					Log("Processing: " + dir + " [0] file(s)");
				}
			}

			// Subdirectories are listed after this folder's files have been moved, so the walk is
			// depth-first.
			string[] dirs = Directory.GetDirectories(dir);
			if(dirs != null && dirs.Length > 0)
			{
				for(int i = 0; i < dirs.Length; i++)
				{
					if(ShouldStop())
					{
						return;
					}

					UngroupDir(dirs[i], targetDir);
				}
			}
		}

		/// <summary>
		/// Lists only the top-level files that match the filter, builds groups for the selected
		/// mode, and hands them to the folder-creating methods. With no matching files it reports
		/// any subdirectories instead.
		/// </summary>
		private void ProcessDir(string dir, bool preview)
		{
			if(!dir.EndsWith(Path.DirectorySeparatorChar.ToString()))
			{
				dir = dir + Path.DirectorySeparatorChar;
			}

			if(preview)
			{
				Log("--- PREVIEW ---");
				Log(string.Empty);
			}

			Log("# Processing: " + dir);			
			// Date groups are never merged into the OTHER folder, so the merge threshold is only
			// reported for name and count modes.
			if(!radioDate.Checked)
			{
				Log("# Merging in OTHER (0) minority groups with <= " +
					otherSize.Value.ToString() + " file(s)!");
			}

			string[] files = null;
			System.IO.FileInfo[] fiFiles = null;
			if(ShouldStop())
			{
				return;
			}
			// Creation and modification dates need FileInfo timestamps. The photo-date choice
			// (index 0) uses plain paths, because each file is opened as an image.
			// GetDateFileGroups tells the two apart by which array is non-null.
			if(radioDate.Checked && cmbDate.SelectedIndex != 0)
			{
				DirectoryInfo di = new DirectoryInfo(dir);
				fiFiles = di.GetFiles(txtPattern.Text.Trim());
				if(fiFiles == null || fiFiles.Length == 0)
				{
					ProcessNoFiles(dir);
					return;
				}
			}
			else
			{
				files = Directory.GetFiles(dir, txtPattern.Text.Trim());
				if(files == null || files.Length == 0)
				{
					ProcessNoFiles(dir);
					return;
				}
			}
			if(radioDate.Checked == true)
			{
				Hashtable groups = GetDateFileGroups(files, fiFiles);
				if(ShouldStop())
				{
					return;
				}
				CreateHashtableDirs(groups, dir, preview);
			}
			else
			{
				ArrayList groups = null;
				if(radioName.Checked == true)
				{
					groups = GetFileGroups(files);
				}
				else if(radioCount.Checked == true)
				{
					groups = GetCountFileGroups(files, (int)numCount.Value);
				}
				if(groups != null)
				{
					CreateArrayDirs(groups, dir, preview);
				}
			}
			
			Log(string.Empty);
			Log("# Done!");
			if(preview)
			{
				Log("--- PREVIEW ---");
			}
		}

		/// <summary>
		/// Each date key becomes the folder name (prefix + yyyy-MM-dd). Hashtable order is
		/// unspecified, so folders are created in no particular order.
		/// </summary>
		private void CreateHashtableDirs(Hashtable groups, string dir, bool preview)
		{
			if(groups == null)
			{
				return;
			}
			foreach(string key in groups.Keys)
			{
				if(ShouldStop())
				{
					return;
				}
				ArrayList g = (ArrayList)groups[key];
				if(g != null)
				{
					CreateDir(dir, g, 0, 0, preview, key);
				}
			}
		}

		/// <summary>
		/// Groups with no more than otherSize files are pooled into "other". The remaining groups
		/// are numbered 1..maxNonOther and padded to the same width. Example: sizes 5, 1, 3, 1 with
		/// otherSize 1 give folders 1 and 2, and the two single files go to folder 0.
		/// </summary>
		private void CreateArrayDirs(ArrayList groups, string dir, bool preview)
		{
			if(ShouldStop())
			{
				return;
			}
			
			if(groups == null)
			{
				return;
			}
			
			// A single group would only move everything into one subfolder, so nothing is created.
			if(groups.Count <= 1)
			{
				Log("# One group only!");
				Log("# Done!");
				return;
			}

			int maxNonOther = FindMaxNonOtherGroups(groups);

			Log("# " + maxNonOther + " non-other groups.");
			Log(string.Empty);
			
			int dirCount = 0;
			ArrayList other = new ArrayList();
			for(int i = 0; i < groups.Count; i++)
			{
				if(ShouldStop())
				{
					return;
				}
				
				ArrayList g = (ArrayList)groups[i];
				if((decimal)g.Count <= otherSize.Value)
				{
					other.AddRange(g);
					continue;
				}
				
				dirCount++;
				CreateDir(dir, g, dirCount, maxNonOther, preview, null);
			}
			
			if(other.Count > 0)
			{
				// When every group falls below the threshold, the pooled files are only listed and
				// stay where they are.
				if(dirCount < 1)
				{
					Log("# One OTHER group only!");
					Log(string.Empty);
					for(int i = 0; i < other.Count; i++)
					{
						Log((preview ? "PREVIEW:    " : "    ") + (string)other[i]);	
					}
				}
				else
				{
					CreateDir(dir, other, 0, maxNonOther, preview, null);
				}
			}
		}

		/// <summary>
		/// Counts the groups that will get their own numbered folder. CreateArrayDirs uses the
		/// result as the padding width for folder numbers.
		/// </summary>
		private int FindMaxNonOtherGroups(ICollection groups)
		{
			int ret = 0;

			foreach(ArrayList g in groups)
			{
				if(g != null && (decimal)g.Count > otherSize.Value)
				{
					ret++;
				}
			}
			
			return ret;
		}

		private void ProcessNoFiles(string dir)
		{
			Log("# No files in this directory!");

			string[] dirs = Directory.GetDirectories(dir);
			if(dirs != null && dirs.Length > 0)
			{
				Log("# ... but the directory contains these sub-directories:");
				Log(string.Empty);

				for(int i = 0; i < dirs.Length; i++)
				{
					Log("  " + dirs[i]);
				}
			}
		}

		/// <summary>
		/// Moves one group into dir + prefix + suffix. The suffix is dirName when given, otherwise
		/// the padded number. Group entries are bare file names, combined with dir for the source
		/// and newDir for the target.
		/// </summary>
		private void CreateDir(string dir, ArrayList g, int dirCount, int maxDirs, 
			bool preview, string dirName)
		{
			if(g == null || g.Count == 0)
			{
				return;
			}

			if(ShouldStop())
			{
				return;
			}

			totDirCount++;
			// After five groups have been counted in a run, a Create.listWidth below 200 makes
			// this throw with Utils.GetMessage's text, which ends the run.
			if(totDirCount > 5 && Create.listWidth < 200)
			{
				throw new Exception(Utils.GetMessage(null));
			}

			string status = "Groups: " + totDirCount.ToString();
			BeginInvoke(new MethodInvoker(delegate { txtStatus.Text = status; }));
			
			string newDir = null;
			if(dirName == null)
			{
				newDir = dir + txtPrefix.Text + DirCount2String(dirCount, maxDirs);
			}
			else
			{
				newDir = dir + txtPrefix.Text + dirName;
			}
			Log(newDir);
			
			if(!preview)
			{
				if(ShouldStop())
				{
					return;
				}
				Directory.CreateDirectory(newDir);
			}
			
			for(int i = 0; i < g.Count; i++)
			{
				if(ShouldStop())
				{
					return;
				}

				string f = (string)g[i];
				Log((preview ? "PREVIEW:    " : "    ") + f);
				
				if(!preview)
				{
					try
					{
						if(ShouldStop())
						{
							break;
						}

						// A failed move is logged and the loop continues, so one locked file does
						// not stop the rest of the group.
						File.Move(Path.Combine(dir, f), Path.Combine(newDir, f));
					}
					catch(Exception ex)
					{
						LogErr(ex.Message);
					}
				}
			}
		}

		/// <summary>
		/// Left-pads with zeros to the digit count of maxDirs. Example: dirCount 7, maxDirs 120
		/// loops i = 0..1 and gives "007"; dirCount 0 is treated as 1, so it also gets full
		/// padding.
		/// </summary>
		private string DirCount2String(int dirCount, int maxDirs)
		{
			string ret = dirCount.ToString();
			for(int i = (int)Math.Log10(Math.Max(dirCount, 1)); i < (int)Math.Log10(maxDirs); i++)
			{
				ret = "0" + ret;
			}

			return ret;
		}

		private void Log(string s)
		{
			try
			{
				LogMan.Log(lstLog, s);
			}
			catch{}
		}

		private void LogErr(string s)
		{
			try
			{
				LogMan.Log(lstLog, s, true);
			}
			catch{}
		}

		private void ClearLog()
		{
			lstLog.Items.Clear();
		}
		
		/// <summary>
		/// A non-null paths array means photo-date mode. Otherwise combo index 2 selects
		/// modification time and index 1 selects creation time.
		/// </summary>
		private Hashtable GetDateFileGroups(string[] files, FileInfo[] fiFiles)
		{
			if(files != null)
			{
				return GetDateFileGroupsImg(files);
			}
			if(fiFiles != null)
			{
				bool creation = true;
				if(cmbDate.SelectedIndex == 2)
				{
					creation = false;
				}
				return GetDateFileGroupsFileInfo(fiFiles, creation);
			}

			return null;
		}

		/// <summary>
		/// Maps each yyyy-MM-dd date to the file names taken on it. Files whose date cannot be read
		/// get no group and stay in place. Stopping returns the groups built so far.
		/// </summary>
		private Hashtable GetDateFileGroupsImg(string[] files)
		{
			if(files == null || files.Length <= 0)
			{
				return null;
			}
			
			Hashtable ret = new Hashtable();
			for(int i = 0; i < files.Length; i++)
			{
				if(ShouldStop())
				{
					return ret;
				}
				
				string d = GetImgDate(files[i]);
				if(d != null)
				{
					ArrayList al = (ArrayList)ret[d];
					if(al == null)
					{
						al = new ArrayList(128);
					}
					al.Add(System.IO.Path.GetFileName(files[i]));
					ret[d] = al;		
				}
			}
			
			return ret;
		}


		/// <summary>
		/// Returns the picture's date as yyyy-MM-dd, or null when the file is not a readable image
		/// or its date cannot be parsed.
		/// </summary>
		private string GetImgDate(string file)
		{	
			string ret = null;
			Bitmap bm = null;

			try
			{
				try
				{
					// Decoding a non-image throws; that is turned into null so such files are
					// simply skipped.
					bm = new Bitmap(file);
				}
				catch
				{
					bm = null;
				}
				if(bm != null)
				{
					ret = ImgData.GetImgDate(bm, false);

					DateTime dt = DateTime.Now;
					bool parsed = false;

					try
					{
						System.IFormatProvider cultureInfo = 
							new System.Globalization.CultureInfo("en-us");
						// "hh" is a 12-hour field, so times with hours 13 to 23 fail here and fall
						// through to the later parsers. Only the date part is kept.
						dt = DateTime.ParseExact(ret, "yyyy:MM:dd hh:mm:ss", cultureInfo,
							System.Globalization.DateTimeStyles.AllowWhiteSpaces);
						parsed = true;				
					}
					catch
					{
						try
						{
							System.IFormatProvider cultureInfo = 
								new System.Globalization.CultureInfo("en-us");
							dt = DateTime.ParseExact(ret, "yyyy-MM-dd hh:mm:ss", cultureInfo,
								System.Globalization.DateTimeStyles.AllowWhiteSpaces);
							parsed = true;			
						}
						catch
						{
							try
							{
								dt = DateTime.Parse(ret);
								parsed = true;
							}
							catch
							{
								// Last resort. If this also throws, including on a null date, the
								// outer catch returns null.
								dt = ParseDate(ret);
								parsed = true;
							}
						}
					}
					
					if(parsed)
					{
						ret = dt.ToString(DATEF);
					}			
				}
			}
			catch
			{
				ret = null;
			}
			finally
			{		
				if(bm != null)
				{
					// The bitmap is disposed in finally so the image file is released before
					// CreateDir tries to move it.
					bm.Dispose();
				}			
			}

			return ret;
		}

		/// <summary>
		/// Reads fixed positions after removing spaces, whatever the separators are. Example:
		/// "2021:07:15 10:20:30" gives year 2021, month 07, day 15. Shorter strings throw.
		/// </summary>
		private static DateTime ParseDate(string date)
		{
			date = date.Trim();
			date = date.Replace(" ", string.Empty);

			int year = Convert.ToInt32(date.Substring(0, 4));
			int month = Convert.ToInt32(date.Substring(5, 2));
			int day = Convert.ToInt32(date.Substring(8, 2));
			
			return new DateTime(year, month, day);
		}

		private Hashtable GetDateFileGroupsFileInfo(FileInfo[] fiFiles, bool creation)
		{
			if(fiFiles == null || fiFiles.Length <= 0)
			{
				return null;
			}
			Hashtable ret = new Hashtable();
			for(int i = 0; i < fiFiles.Length; i++)
			{
				if(ShouldStop())
				{
					return ret;
				}
				// Uses local timestamps, so the day boundary follows the machine's time zone.
				string d = (creation ? fiFiles[i].CreationTime.ToString(DATEF) :
					fiFiles[i].LastWriteTime.ToString(DATEF));
				ArrayList al = (ArrayList)ret[d];
				if(al == null)
				{
					al = new ArrayList(128);
				}
				al.Add(fiFiles[i].Name);
				ret[d] = al;			
			}

			return ret;
		}

		/// <summary>
		/// Sorts with NumericSort, falling back to the given order if sorting fails, then cuts the
		/// list into chunks of count. Example with count 100: 240 files give 100, 100, 40; with
		/// merging on, 40 &lt; 50 gives 100, 140. With 250 files the last 50 is not below 50.0, so
		/// it stays separate.
		/// </summary>
		private ArrayList GetCountFileGroups(string[] files, int count)
		{
			if(files == null || files.Length <= 0)
			{
				return null;	
			}

			string[] sorted = null;
			try
			{
				NumericSort ns = new NumericSort(files.Length);
				ns.Add(files);
				sorted = ns.GetSorted();
			}
			catch
			{
				sorted = files;	
			}

			ArrayList ret = new  ArrayList();

			ArrayList curGroup = new  ArrayList();
			for(int i = 0; i < sorted.Length; i++)
			{
				if(ShouldStop())
				{
					return ret;
				}
				// NumericSort gives '/' back as '\'
				curGroup.Add(System.IO.Path.GetFileName(sorted[i].Replace('\\', Path.DirectorySeparatorChar)));
				if(curGroup.Count == count)
				{
					ret.Add(curGroup);
					curGroup = new ArrayList();
				}
			}
			if(curGroup.Count > 0)
			{
				if(chkCountMergeLast.Checked == true && 
					curGroup.Count < count/2.0 && ret.Count > 0)
				{
					ArrayList al = (ArrayList)ret[ret.Count-1];
					al.AddRange(curGroup);
					ret[ret.Count-1] = al;
				}
				else
				{
					ret.Add(curGroup);
				}
			}

			return ret;
		}

		private ArrayList GetFileGroups(string[] files)
		{
			BucketSort bs = new BucketSort();
			// The checkboxes are inverted here: "ignore numeric groups" turns numeric sorting off,
			// and "ignore case" means a case-insensitive comparison.
			bs.SortNumericGroups = !chkIgnoreNums.Checked;
			return bs.GetGroups(files, !chkNoCase.Checked);
		}

		/// <summary>
		/// Toggles between an empty prefix and one derived from the folder name.
		/// </summary>
		private void btnNoPrefix_Click(object sender, System.EventArgs e)
		{
			if(txtPrefix.Text.Trim().Equals(String.Empty))
			{
				txtPrefix.Text = GetPrefix();
				return;
			}

			txtPrefix.Text = string.Empty;
		}

		private void btnOtherSizeMin_Click(object sender, System.EventArgs e)
		{
			otherSize.Value = new decimal(1);
		}

		/// <summary>
		/// Derives a lowercase prefix ending in "_". Example: "C:\Photos 2020" gives
		/// "photos_2020_". A root such as "C:\" has no name part, so its first character is used
		/// and gives "c_".
		/// </summary>
		private string GetPrefix()
		{
			string dirName = Path.GetFileName(txtDir.Text);
			if(dirName == null || dirName.Trim().Equals(string.Empty))
			{
				if(txtDir.Text.Length > 0)
				{
					dirName = txtDir.Text.Substring(0, 1);
				}
				else
				{
					dirName = "group";
				}
			}
			dirName = dirName.Replace(':', ' ');
			dirName = dirName.Replace('\\', ' ');
			dirName = dirName.Trim().ToLower();
			return dirName.Replace(' ', '_') + "_";
		}

		private void chkIgnoreNums_CheckedChanged(object sender, System.EventArgs e)
		{
			if(chkIgnoreNums.Checked)
			{
				ClearLog();
				Log("Two files belong to the same group if their non-numeric parts are equal.");
			}
			else
			{
				ClearLog();
				Log("Two files belong to the same group if all their parts, " + 
					"apart of the last numeric part, are equal.");
			}
		}

		private void btnDir_Click(object sender, System.EventArgs e)
		{
			string dir = DirSelect.GetDir("Select a directory to organize", null, this);
			if(dir != null)
			{
				txtDir.Text = dir;
			}
		}

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Selects the first date option so cmbDate is never unselected, shows the name-mode hint,
		/// and starts the processor view that fills txtPView.
		/// </summary>
		private void BSortDir_Load_1(object sender, System.EventArgs e)
		{
			cmbDate.SelectedIndex = 0;
			radioName_CheckedChanged(null, null);
			this.Refresh();
			pView = new ProcessorView(txtPView);
			pView.Start();	
		}

		private void radioName_CheckedChanged(object sender, System.EventArgs e)
		{
			if(radioName.Checked)
			{
				ClearLog();
				Log("Two files belong to the same group if their non-numeric parts are equal.");
			}
		}

		private void radioDate_CheckedChanged(object sender, System.EventArgs e)
		{
			if(radioDate.Checked)
			{
				ClearLog();
				Log("'Date picture is taken' is valid only for JPEG images that contain such data!");
			}
		}

		private void btnPattAll_Click(object sender, System.EventArgs e)
		{
			txtPattern.Text = "*.*";
		}

		/// <summary>
		/// Also fires when the button is unchecked, so the hint is rewritten whenever the selection
		/// leaves or enters count mode.
		/// </summary>
		private void radioCount_CheckedChanged(object sender, System.EventArgs e)
		{
			ClearLog();
			Log("Files will be placed in groups with the specified number of items.");
		}

		private void contextMenu2_Popup(object sender, System.EventArgs e)
		{
			// txtPattern is disabled only while a job runs, so the log cannot be cleared during a
			// run.
			mnuClearLog.Enabled = txtPattern.Enabled && lstLog.Items.Count > 0;
		}

		private void mnuClearLog_Click(object sender, System.EventArgs e)
		{
			try
			{
				lstLog.Items.Clear();
				txtStatus.Text = string.Empty;
			}
			catch{}
		}

		private void mnuExit_Click(object sender, System.EventArgs e)
		{
			Utils.mainForm.ExitApp();
		}

		private void btnExit_Click(object sender, System.EventArgs e)
		{
			Utils.mainForm.ExitApp();
		}

		/// <summary>
		/// Passes the chosen folder, if any, to the other tool windows opened by the side buttons.
		/// </summary>
		private ArrayList GetToolFiles()
		{			
			ArrayList ret = new ArrayList(1);
		
			if(!txtDir.Text.Trim().Equals(String.Empty))
			{
				ret.Add(txtDir.Text.Trim());
			}
			
			return ret;		
		}

		private void btnCA1_Click(object sender, System.EventArgs e)
		{
			Create.ShowTool(this, null, null, GetToolFiles(), Create.MODE_CREATE, false);
		}

		private void btnCA2_Click(object sender, System.EventArgs e)
		{		
			Create.ShowTool(this, null, null, GetToolFiles(), Create.MODE_DELETE, false);
		}

		private void btnCA3_Click(object sender, System.EventArgs e)
		{
			Create.ShowTool(this, null, null, GetToolFiles(), Create.MODE_ENCRYPT, false);
		}

		private void mnuOpenDirHistory_Click(object sender, System.EventArgs e)
		{
			try
			{
				string s = DirMan.GetHistoryDir(this);
				if(s != null)
				{
					txtDir.Text = s;
				}
			}
			catch{}
		}

		/// <summary>
		/// Closing is cancelled when a job is running and the user chooses not to stop it. The
		/// processor view is stopped only when the window really closes.
		/// </summary>
		private void BSortDir_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				e.Cancel = StopThread();
				if(e.Cancel)
				{
					return;
				}
				
			}
			catch{}

			if(pView != null)
			{
				pView.Stop();
				pView = null;
			}
		}

		private ProcessorView pView = null;

		private void radioUngroup_CheckedChanged(object sender, System.EventArgs e)
		{
			ClearLog();
			Log("Files found in all sub-directories will be moved to this folder.");
			// Ungrouping has no preview path, so the Preview button is hidden while that mode is
			// selected.
			btnPreview.Visible = !radioUngroup.Checked;
		}
	}
}
