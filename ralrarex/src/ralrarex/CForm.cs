/*
 * Edits the application's shared settings in a modal tabbed dialog. On Load, Init copies every
 * option from Utils.config into the controls, using a default when a key is absent, and InitSystem
 * asks the system for the live swap, Send To and shell states. OK runs Store, which first applies
 * the system changes and then writes each control back into Utils.config. It then tries to save
 * and closes with DialogResult.OK, while Cancel closes without writing anything. Checkbox handlers
 * enable the dependent groups, and static filter indexes keep the file-dialog filter choice across
 * instances.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;


namespace ralrarex
{
	/// <summary>
	/// A WinForms settings dialog whose controls are designer fields, with a read pass, a write
	/// pass and a few handlers around them. Nothing reaches Utils.config or the system while the
	/// dialog is open. Browse buttons and the colour picker change only control state, so whatever
	/// they pick is lost unless OK completes Store. The constructor takes the tab and picture-box
	/// images from Utils.mainForm before Load runs. Load can show an error and still leave the form
	/// open, half filled.
	/// </summary>
	public class CForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		/// <summary>
		/// Maps to Utils.config.CanSave directly rather than to a keyed setting, unlike every other
		/// box.
		/// </summary>
		private System.Windows.Forms.CheckBox chkSave;
		private System.Windows.Forms.CheckBox chkSwap;
		private System.Windows.Forms.CheckBox chkSendTo;
		private System.Windows.Forms.CheckBox chkCfmRun;
		private System.Windows.Forms.CheckBox chkRenTemp;
		private System.Windows.Forms.PictureBox pictureBoxRun;
		private System.Windows.Forms.CheckBox chkShell;
		private System.Windows.Forms.PictureBox pictureBoxUpdate;
		private System.Windows.Forms.CheckBox chkUpdate;
		private System.Windows.Forms.CheckBox chkSlideDirs;
		private System.Windows.Forms.CheckBox chkSlide;
		private System.Windows.Forms.Label label2;
		/// <summary>
		/// Internal rather than private, so other code in the assembly can reach it. Its designer
		/// range is 1 to 120 with a value of 2, and Init overwrites the value from SLIDE_DEFTIME.
		/// </summary>
		internal System.Windows.Forms.NumericUpDown numSlide;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TabPage tabSystem;
		private System.Windows.Forms.TabPage tabSlide;
		private System.Windows.Forms.PictureBox pictureBoxFolderPrev;
		private System.Windows.Forms.CheckBox chkFolderPreviewFile;
		private System.Windows.Forms.PictureBox pictureBoxLink;
		private System.Windows.Forms.CheckBox chkLinkCfm;
		private System.Windows.Forms.PictureBox pictureBoxExplorer;
		private System.Windows.Forms.CheckBox chkTreeRightClick;
		private System.Windows.Forms.Button btnIcon;
		private System.Windows.Forms.TextBox txtFileIcon;
		private System.Windows.Forms.CheckBox chkUseIcon;
		private System.Windows.Forms.TabPage tabConfig;
		private System.Windows.Forms.PictureBox pictureBoxCompare;
		private System.Windows.Forms.CheckBox chkCompareIdxEnc;
		private System.Windows.Forms.PictureBox pictureBoxView;
		private System.Windows.Forms.CheckBox chkHideMouse;
		private System.Windows.Forms.TextBox txtZip;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		/// <summary>
		/// Has no image; the viewer colour lives in its BackColor, which Init sets from
		/// VIEW_BGCOLOR and Store reads back with ToArgb.
		/// </summary>
		private System.Windows.Forms.PictureBox pictureBoxBGColor;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TabPage tabExit;
		private System.Windows.Forms.PictureBox pictureBoxExit;
		private System.Windows.Forms.CheckBox chkCleanReg;
		private System.Windows.Forms.CheckBox chkCfmExit;
		private System.Windows.Forms.TabPage tabStartUp;
		/// <summary>
		/// Starts disabled in the designer, and its Enabled state is kept equal to
		/// chkRunAtStartUp.Checked by Init and that box's handler.
		/// </summary>
		private System.Windows.Forms.GroupBox groupRE;
		private System.Windows.Forms.CheckBox chkReErrs;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.TextBox txtREDir;
		private System.Windows.Forms.TextBox txtREArgs;
		private System.Windows.Forms.CheckBox chkRENoWin;
		private System.Windows.Forms.TextBox txtREProgPath;
		private System.Windows.Forms.CheckBox chkRunAtStartUp;
		private System.Windows.Forms.Button btnRESFile;
		private System.Windows.Forms.Button btnREDir;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.CheckBox chkREEXit;
		/// <summary>
		/// The designer range of 1 to 180 and the value of 60 are replaced in Init by the ExitTimer
		/// limits and the stored TIME_TIME.
		/// </summary>
		private System.Windows.Forms.NumericUpDown numTime;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.CheckBox chkTimeActive;
		/// <summary>
		/// chkREE, txtRED, txtREA, chkRENW and txtREP are the exit-program counterparts of
		/// chkReErrs, txtREDir, txtREArgs, chkRENoWin and txtREProgPath. They map to the RUN_E_
		/// keys where the others map to RUN_S_.
		/// </summary>
		private System.Windows.Forms.CheckBox chkREE;
		private System.Windows.Forms.TextBox txtRED;
		private System.Windows.Forms.TextBox txtREA;
		private System.Windows.Forms.CheckBox chkRENW;
		private System.Windows.Forms.TextBox txtREP;
		private System.Windows.Forms.Button btnREEDir;
		private System.Windows.Forms.Button btnREEFile;
		private System.Windows.Forms.GroupBox groupREExit;
		private System.Windows.Forms.CheckBox chkTimerCanStop;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Label label14;
		/// <summary>
		/// A read-only TextBox, despite the name, that only displays the allowed timer range
		/// written by Init.
		/// </summary>
		private System.Windows.Forms.TextBox lblTime;
		private System.Windows.Forms.PictureBox pictureBoxTimer;
		private System.Windows.Forms.CheckBox chkSlideFullscreen;
  /// <summary>
  /// Backed by Config.CHK_EFS, and checked when that key is absent.
  /// </summary>
  private System.Windows.Forms.CheckBox chkEFS;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Utils.mainForm must already exist, because its menu image list is shared here, and the
		/// image indexes below point into that list.
		/// </summary>
		public CForm()
		{
			//
			// Windows Form Designer support
			//
			InitializeComponent();
			// The designer sets Text to "Settings", so the title ends up as "Settings - " followed
			// by brinotec.APP_NAME.
			Text = Text + " - " + brinotec.APP_NAME;
			// images
			tabControl1.ImageList = Utils.mainForm.imageListMenu;
			// These indexes point into Utils.mainForm.imageListMenu, assigned just above.
			tabSlide.ImageIndex = 75;
			tabConfig.ImageIndex = 73;
			tabSystem.ImageIndex = 2;
			tabExit.ImageIndex = 31;
			tabStartUp.ImageIndex = 88;
			// PictureBox has no ImageList property, so each box gets its image as an Image object
			// from Utils.GetMenuImage.
			pictureBoxRun.Image = Utils.GetMenuImage(18);
			pictureBoxUpdate.Image = Utils.GetMenuImage(66);
			pictureBoxExplorer.Image = Utils.GetMenuImage(63);
			pictureBoxLink.Image = Utils.GetMenuImage(76);
			pictureBoxView.Image = Utils.GetMenuImage(65);
			pictureBoxFolderPrev.Image = Utils.GetMenuImage(79);
			pictureBoxCompare.Image = Utils.GetMenuImage(50);
			pictureBoxTimer.Image = Utils.GetMenuImage(89);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit Dispose. On the finalizer path
			// disposing is false and they are left alone.
			if( disposing )
			{
				if ( components != null )
				{
					components.Dispose();
				}
			}
			// Always runs, and the base Control disposal also disposes the child controls added in
			// InitializeComponent.
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CForm));
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabConfig = new System.Windows.Forms.TabPage();
			this.chkEFS = new System.Windows.Forms.CheckBox();
			this.pictureBoxBGColor = new System.Windows.Forms.PictureBox();
			this.chkHideMouse = new System.Windows.Forms.CheckBox();
			this.pictureBoxView = new System.Windows.Forms.PictureBox();
			this.chkCompareIdxEnc = new System.Windows.Forms.CheckBox();
			this.pictureBoxCompare = new System.Windows.Forms.PictureBox();
			this.pictureBoxFolderPrev = new System.Windows.Forms.PictureBox();
			this.chkFolderPreviewFile = new System.Windows.Forms.CheckBox();
			this.pictureBoxLink = new System.Windows.Forms.PictureBox();
			this.chkLinkCfm = new System.Windows.Forms.CheckBox();
			this.pictureBoxExplorer = new System.Windows.Forms.PictureBox();
			this.pictureBoxUpdate = new System.Windows.Forms.PictureBox();
			this.chkUpdate = new System.Windows.Forms.CheckBox();
			this.pictureBoxRun = new System.Windows.Forms.PictureBox();
			this.chkRenTemp = new System.Windows.Forms.CheckBox();
			this.chkCfmRun = new System.Windows.Forms.CheckBox();
			this.chkTreeRightClick = new System.Windows.Forms.CheckBox();
			this.label5 = new System.Windows.Forms.Label();
			this.tabSlide = new System.Windows.Forms.TabPage();
			this.chkSlideFullscreen = new System.Windows.Forms.CheckBox();
			this.chkSlideDirs = new System.Windows.Forms.CheckBox();
			this.chkSlide = new System.Windows.Forms.CheckBox();
			this.label2 = new System.Windows.Forms.Label();
			this.numSlide = new System.Windows.Forms.NumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
			this.tabStartUp = new System.Windows.Forms.TabPage();
			this.pictureBoxTimer = new System.Windows.Forms.PictureBox();
			this.lblTime = new System.Windows.Forms.TextBox();
			this.label14 = new System.Windows.Forms.Label();
			this.label13 = new System.Windows.Forms.Label();
			this.chkTimerCanStop = new System.Windows.Forms.CheckBox();
			this.numTime = new System.Windows.Forms.NumericUpDown();
			this.label6 = new System.Windows.Forms.Label();
			this.chkTimeActive = new System.Windows.Forms.CheckBox();
			this.groupRE = new System.Windows.Forms.GroupBox();
			this.btnREDir = new System.Windows.Forms.Button();
			this.btnRESFile = new System.Windows.Forms.Button();
			this.chkReErrs = new System.Windows.Forms.CheckBox();
			this.label7 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.txtREDir = new System.Windows.Forms.TextBox();
			this.txtREArgs = new System.Windows.Forms.TextBox();
			this.chkRENoWin = new System.Windows.Forms.CheckBox();
			this.txtREProgPath = new System.Windows.Forms.TextBox();
			this.chkRunAtStartUp = new System.Windows.Forms.CheckBox();
			this.tabExit = new System.Windows.Forms.TabPage();
			this.groupREExit = new System.Windows.Forms.GroupBox();
			this.btnREEDir = new System.Windows.Forms.Button();
			this.btnREEFile = new System.Windows.Forms.Button();
			this.chkREE = new System.Windows.Forms.CheckBox();
			this.label10 = new System.Windows.Forms.Label();
			this.label11 = new System.Windows.Forms.Label();
			this.label12 = new System.Windows.Forms.Label();
			this.txtRED = new System.Windows.Forms.TextBox();
			this.txtREA = new System.Windows.Forms.TextBox();
			this.chkRENW = new System.Windows.Forms.CheckBox();
			this.txtREP = new System.Windows.Forms.TextBox();
			this.chkREEXit = new System.Windows.Forms.CheckBox();
			this.pictureBoxExit = new System.Windows.Forms.PictureBox();
			this.chkCleanReg = new System.Windows.Forms.CheckBox();
			this.chkCfmExit = new System.Windows.Forms.CheckBox();
			this.tabSystem = new System.Windows.Forms.TabPage();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.txtZip = new System.Windows.Forms.TextBox();
			this.btnIcon = new System.Windows.Forms.Button();
			this.txtFileIcon = new System.Windows.Forms.TextBox();
			this.chkUseIcon = new System.Windows.Forms.CheckBox();
			this.chkShell = new System.Windows.Forms.CheckBox();
			this.chkSendTo = new System.Windows.Forms.CheckBox();
			this.chkSwap = new System.Windows.Forms.CheckBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.chkSave = new System.Windows.Forms.CheckBox();
			this.tabControl1.SuspendLayout();
			this.tabConfig.SuspendLayout();
			this.tabSlide.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numSlide)).BeginInit();
			this.tabStartUp.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numTime)).BeginInit();
			this.groupRE.SuspendLayout();
			this.tabExit.SuspendLayout();
			this.groupREExit.SuspendLayout();
			this.tabSystem.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.tabControl1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.tabConfig,
																					  this.tabSlide,
																					  this.tabStartUp,
																					  this.tabExit,
																					  this.tabSystem});
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(394, 208);
			this.tabControl1.TabIndex = 0;
			// 
			// tabConfig
			// 
			this.tabConfig.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(255)));
			this.tabConfig.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.chkEFS,
																					this.pictureBoxBGColor,
																					this.chkHideMouse,
																					this.pictureBoxView,
																					this.chkCompareIdxEnc,
																					this.pictureBoxCompare,
																					this.pictureBoxFolderPrev,
																					this.chkFolderPreviewFile,
																					this.pictureBoxLink,
																					this.chkLinkCfm,
																					this.pictureBoxExplorer,
																					this.pictureBoxUpdate,
																					this.chkUpdate,
																					this.pictureBoxRun,
																					this.chkRenTemp,
																					this.chkCfmRun,
																					this.chkTreeRightClick,
																					this.label5});
			this.tabConfig.Location = new System.Drawing.Point(4, 22);
			this.tabConfig.Name = "tabConfig";
			this.tabConfig.Size = new System.Drawing.Size(386, 182);
			this.tabConfig.TabIndex = 0;
			this.tabConfig.Text = "Config";
			// 
			// chkEFS
			// 
			this.chkEFS.ForeColor = System.Drawing.Color.Black;
			this.chkEFS.Location = new System.Drawing.Point(296, 8);
			this.chkEFS.Name = "chkEFS";
			this.chkEFS.Size = new System.Drawing.Size(88, 16);
			this.chkEFS.TabIndex = 2;
			this.chkEFS.Text = "Require EFS";
			// 
			// pictureBoxBGColor
			// 
			this.pictureBoxBGColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBoxBGColor.Cursor = System.Windows.Forms.Cursors.Hand;
			this.pictureBoxBGColor.Location = new System.Drawing.Point(288, 48);
			this.pictureBoxBGColor.Name = "pictureBoxBGColor";
			this.pictureBoxBGColor.Size = new System.Drawing.Size(24, 20);
			this.pictureBoxBGColor.TabIndex = 30;
			this.pictureBoxBGColor.TabStop = false;
			this.pictureBoxBGColor.Click += new System.EventHandler(this.pictureBoxBGColor_Click);
			// 
			// chkHideMouse
			// 
			this.chkHideMouse.ForeColor = System.Drawing.Color.Black;
			this.chkHideMouse.Location = new System.Drawing.Point(24, 56);
			this.chkHideMouse.Name = "chkHideMouse";
			this.chkHideMouse.Size = new System.Drawing.Size(152, 16);
			this.chkHideMouse.TabIndex = 4;
			this.chkHideMouse.Text = "Hide mouse over pictures";
			// 
			// pictureBoxView
			// 
			this.pictureBoxView.Location = new System.Drawing.Point(0, 56);
			this.pictureBoxView.Name = "pictureBoxView";
			this.pictureBoxView.Size = new System.Drawing.Size(16, 16);
			this.pictureBoxView.TabIndex = 29;
			this.pictureBoxView.TabStop = false;
			// 
			// chkCompareIdxEnc
			// 
			this.chkCompareIdxEnc.ForeColor = System.Drawing.Color.Black;
			this.chkCompareIdxEnc.Location = new System.Drawing.Point(24, 128);
			this.chkCompareIdxEnc.Name = "chkCompareIdxEnc";
			this.chkCompareIdxEnc.Size = new System.Drawing.Size(192, 16);
			this.chkCompareIdxEnc.TabIndex = 8;
			this.chkCompareIdxEnc.Text = "Enable compare index encryption";
			// 
			// pictureBoxCompare
			// 
			this.pictureBoxCompare.Location = new System.Drawing.Point(0, 128);
			this.pictureBoxCompare.Name = "pictureBoxCompare";
			this.pictureBoxCompare.Size = new System.Drawing.Size(16, 16);
			this.pictureBoxCompare.TabIndex = 28;
			this.pictureBoxCompare.TabStop = false;
			// 
			// pictureBoxFolderPrev
			// 
			this.pictureBoxFolderPrev.Location = new System.Drawing.Point(0, 104);
			this.pictureBoxFolderPrev.Name = "pictureBoxFolderPrev";
			this.pictureBoxFolderPrev.Size = new System.Drawing.Size(16, 16);
			this.pictureBoxFolderPrev.TabIndex = 27;
			this.pictureBoxFolderPrev.TabStop = false;
			// 
			// chkFolderPreviewFile
			// 
			this.chkFolderPreviewFile.ForeColor = System.Drawing.Color.Black;
			this.chkFolderPreviewFile.Location = new System.Drawing.Point(24, 104);
			this.chkFolderPreviewFile.Name = "chkFolderPreviewFile";
			this.chkFolderPreviewFile.Size = new System.Drawing.Size(296, 16);
			this.chkFolderPreviewFile.TabIndex = 7;
			this.chkFolderPreviewFile.Text = "Go to first file when selecting a folder in folder preview";
			// 
			// pictureBoxLink
			// 
			this.pictureBoxLink.Location = new System.Drawing.Point(0, 80);
			this.pictureBoxLink.Name = "pictureBoxLink";
			this.pictureBoxLink.Size = new System.Drawing.Size(16, 16);
			this.pictureBoxLink.TabIndex = 26;
			this.pictureBoxLink.TabStop = false;
			// 
			// chkLinkCfm
			// 
			this.chkLinkCfm.ForeColor = System.Drawing.Color.Black;
			this.chkLinkCfm.Location = new System.Drawing.Point(24, 80);
			this.chkLinkCfm.Name = "chkLinkCfm";
			this.chkLinkCfm.Size = new System.Drawing.Size(176, 16);
			this.chkLinkCfm.TabIndex = 6;
			this.chkLinkCfm.Text = "Confirm opening browser links";
			// 
			// pictureBoxExplorer
			// 
			this.pictureBoxExplorer.Location = new System.Drawing.Point(0, 32);
			this.pictureBoxExplorer.Name = "pictureBoxExplorer";
			this.pictureBoxExplorer.Size = new System.Drawing.Size(16, 16);
			this.pictureBoxExplorer.TabIndex = 25;
			this.pictureBoxExplorer.TabStop = false;
			// 
			// pictureBoxUpdate
			// 
			this.pictureBoxUpdate.Location = new System.Drawing.Point(0, 152);
			this.pictureBoxUpdate.Name = "pictureBoxUpdate";
			this.pictureBoxUpdate.Size = new System.Drawing.Size(16, 16);
			this.pictureBoxUpdate.TabIndex = 7;
			this.pictureBoxUpdate.TabStop = false;
			// 
			// chkUpdate
			// 
			this.chkUpdate.ForeColor = System.Drawing.Color.Black;
			this.chkUpdate.Location = new System.Drawing.Point(24, 152);
			this.chkUpdate.Name = "chkUpdate";
			this.chkUpdate.Size = new System.Drawing.Size(184, 16);
			this.chkUpdate.TabIndex = 9;
			this.chkUpdate.Text = "Check for updates automatically";
			// 
			// pictureBoxRun
			// 
			this.pictureBoxRun.Location = new System.Drawing.Point(0, 8);
			this.pictureBoxRun.Name = "pictureBoxRun";
			this.pictureBoxRun.Size = new System.Drawing.Size(16, 16);
			this.pictureBoxRun.TabIndex = 4;
			this.pictureBoxRun.TabStop = false;
			// 
			// chkRenTemp
			// 
			this.chkRenTemp.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(255)));
			this.chkRenTemp.ForeColor = System.Drawing.Color.Black;
			this.chkRenTemp.Location = new System.Drawing.Point(160, 8);
			this.chkRenTemp.Name = "chkRenTemp";
			this.chkRenTemp.Size = new System.Drawing.Size(144, 16);
			this.chkRenTemp.TabIndex = 1;
			this.chkRenTemp.Text = "Rename temporary files";
			// 
			// chkCfmRun
			// 
			this.chkCfmRun.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(255)));
			this.chkCfmRun.ForeColor = System.Drawing.Color.Black;
			this.chkCfmRun.Location = new System.Drawing.Point(24, 8);
			this.chkCfmRun.Name = "chkCfmRun";
			this.chkCfmRun.Size = new System.Drawing.Size(136, 16);
			this.chkCfmRun.TabIndex = 0;
			this.chkCfmRun.Text = "Confirm file run / open";
			// 
			// chkTreeRightClick
			// 
			this.chkTreeRightClick.ForeColor = System.Drawing.Color.Black;
			this.chkTreeRightClick.Location = new System.Drawing.Point(24, 32);
			this.chkTreeRightClick.Name = "chkTreeRightClick";
			this.chkTreeRightClick.Size = new System.Drawing.Size(208, 16);
			this.chkTreeRightClick.TabIndex = 3;
			this.chkTreeRightClick.Text = "Select on explorer right mouse click";
			// 
			// label5
			// 
			this.label5.ForeColor = System.Drawing.Color.Black;
			this.label5.Location = new System.Drawing.Point(184, 56);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(104, 16);
			this.label5.TabIndex = 5;
			this.label5.Text = "Viewer\'s back color";
			// 
			// tabSlide
			// 
			this.tabSlide.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(255)));
			this.tabSlide.Controls.AddRange(new System.Windows.Forms.Control[] {
																				   this.chkSlideFullscreen,
																				   this.chkSlideDirs,
																				   this.chkSlide,
																				   this.label2,
																				   this.numSlide,
																				   this.label1});
			this.tabSlide.ForeColor = System.Drawing.Color.Black;
			this.tabSlide.Location = new System.Drawing.Point(4, 22);
			this.tabSlide.Name = "tabSlide";
			this.tabSlide.Size = new System.Drawing.Size(386, 182);
			this.tabSlide.TabIndex = 3;
			this.tabSlide.Text = "Slideshow";
			// 
			// chkSlideFullscreen
			// 
			this.chkSlideFullscreen.ForeColor = System.Drawing.Color.Black;
			this.chkSlideFullscreen.Location = new System.Drawing.Point(8, 88);
			this.chkSlideFullscreen.Name = "chkSlideFullscreen";
			this.chkSlideFullscreen.Size = new System.Drawing.Size(208, 16);
			this.chkSlideFullscreen.TabIndex = 5;
			this.chkSlideFullscreen.Text = "Show slideshows in fullscreen mode";
			// 
			// chkSlideDirs
			// 
			this.chkSlideDirs.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(255)));
			this.chkSlideDirs.ForeColor = System.Drawing.Color.Black;
			this.chkSlideDirs.Location = new System.Drawing.Point(8, 64);
			this.chkSlideDirs.Name = "chkSlideDirs";
			this.chkSlideDirs.Size = new System.Drawing.Size(224, 16);
			this.chkSlideDirs.TabIndex = 4;
			this.chkSlideDirs.Text = "Skip directory preview during slide show";
			// 
			// chkSlide
			// 
			this.chkSlide.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(255)));
			this.chkSlide.ForeColor = System.Drawing.Color.Black;
			this.chkSlide.Location = new System.Drawing.Point(8, 8);
			this.chkSlide.Name = "chkSlide";
			this.chkSlide.Size = new System.Drawing.Size(144, 16);
			this.chkSlide.TabIndex = 0;
			this.chkSlide.Text = "Confirm slide show start";
			// 
			// label2
			// 
			this.label2.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(255)));
			this.label2.ForeColor = System.Drawing.Color.Black;
			this.label2.Location = new System.Drawing.Point(184, 40);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(56, 16);
			this.label2.TabIndex = 3;
			this.label2.Text = "second(s)";
			// 
			// numSlide
			// 
			this.numSlide.Location = new System.Drawing.Point(136, 32);
			this.numSlide.Maximum = new System.Decimal(new int[] {
																	 120,
																	 0,
																	 0,
																	 0});
			this.numSlide.Minimum = new System.Decimal(new int[] {
																	 1,
																	 0,
																	 0,
																	 0});
			this.numSlide.Name = "numSlide";
			this.numSlide.Size = new System.Drawing.Size(48, 20);
			this.numSlide.TabIndex = 2;
			this.numSlide.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.numSlide.Value = new System.Decimal(new int[] {
																   2,
																   0,
																   0,
																   0});
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(255)));
			this.label1.ForeColor = System.Drawing.Color.Black;
			this.label1.Location = new System.Drawing.Point(8, 40);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(136, 16);
			this.label1.TabIndex = 1;
			this.label1.Text = "Slideshow default interval";
			// 
			// tabStartUp
			// 
			this.tabStartUp.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(255)));
			this.tabStartUp.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.pictureBoxTimer,
																					  this.lblTime,
																					  this.label14,
																					  this.label13,
																					  this.chkTimerCanStop,
																					  this.numTime,
																					  this.label6,
																					  this.chkTimeActive,
																					  this.groupRE,
																					  this.chkRunAtStartUp});
			this.tabStartUp.Location = new System.Drawing.Point(4, 22);
			this.tabStartUp.Name = "tabStartUp";
			this.tabStartUp.Size = new System.Drawing.Size(386, 182);
			this.tabStartUp.TabIndex = 5;
			this.tabStartUp.Text = "Startup";
			// 
			// pictureBoxTimer
			// 
			this.pictureBoxTimer.Location = new System.Drawing.Point(8, 160);
			this.pictureBoxTimer.Name = "pictureBoxTimer";
			this.pictureBoxTimer.Size = new System.Drawing.Size(16, 16);
			this.pictureBoxTimer.TabIndex = 19;
			this.pictureBoxTimer.TabStop = false;
			// 
			// lblTime
			// 
			this.lblTime.BackColor = System.Drawing.SystemColors.Control;
			this.lblTime.Location = new System.Drawing.Point(272, 128);
			this.lblTime.Name = "lblTime";
			this.lblTime.ReadOnly = true;
			this.lblTime.Size = new System.Drawing.Size(104, 20);
			this.lblTime.TabIndex = 18;
			this.lblTime.Text = "";
			// 
			// label14
			// 
			this.label14.ForeColor = System.Drawing.Color.Black;
			this.label14.Location = new System.Drawing.Point(272, 112);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(112, 16);
			this.label14.TabIndex = 17;
			this.label14.Text = "Timer interval range";
			// 
			// label13
			// 
			this.label13.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(255)));
			this.label13.ForeColor = System.Drawing.Color.Gray;
			this.label13.Location = new System.Drawing.Point(272, 32);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(112, 56);
			this.label13.TabIndex = 15;
			this.label13.Text = "\'Allow timer stop\' requires restarting the application to take effect!";
			// 
			// chkTimerCanStop
			// 
			this.chkTimerCanStop.ForeColor = System.Drawing.Color.Black;
			this.chkTimerCanStop.Location = new System.Drawing.Point(272, 160);
			this.chkTimerCanStop.Name = "chkTimerCanStop";
			this.chkTimerCanStop.Size = new System.Drawing.Size(104, 16);
			this.chkTimerCanStop.TabIndex = 14;
			this.chkTimerCanStop.Text = "Allow timer stop";
			// 
			// numTime
			// 
			this.numTime.Location = new System.Drawing.Point(224, 153);
			this.numTime.Maximum = new System.Decimal(new int[] {
																	180,
																	0,
																	0,
																	0});
			this.numTime.Minimum = new System.Decimal(new int[] {
																	1,
																	0,
																	0,
																	0});
			this.numTime.Name = "numTime";
			this.numTime.Size = new System.Drawing.Size(40, 20);
			this.numTime.TabIndex = 11;
			this.numTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.numTime.Value = new System.Decimal(new int[] {
																  60,
																  0,
																  0,
																  0});
			// 
			// label6
			// 
			this.label6.ForeColor = System.Drawing.Color.Black;
			this.label6.Location = new System.Drawing.Point(132, 161);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(96, 16);
			this.label6.TabIndex = 12;
			this.label6.Text = "Interval in minutes";
			// 
			// chkTimeActive
			// 
			this.chkTimeActive.ForeColor = System.Drawing.Color.Black;
			this.chkTimeActive.Location = new System.Drawing.Point(32, 160);
			this.chkTimeActive.Name = "chkTimeActive";
			this.chkTimeActive.Size = new System.Drawing.Size(112, 16);
			this.chkTimeActive.TabIndex = 10;
			this.chkTimeActive.Text = "Enable exit timer";
			// 
			// groupRE
			// 
			this.groupRE.Controls.AddRange(new System.Windows.Forms.Control[] {
																				  this.btnREDir,
																				  this.btnRESFile,
																				  this.chkReErrs,
																				  this.label7,
																				  this.label8,
																				  this.label9,
																				  this.txtREDir,
																				  this.txtREArgs,
																				  this.chkRENoWin,
																				  this.txtREProgPath});
			this.groupRE.Enabled = false;
			this.groupRE.Location = new System.Drawing.Point(8, 24);
			this.groupRE.Name = "groupRE";
			this.groupRE.Size = new System.Drawing.Size(256, 120);
			this.groupRE.TabIndex = 5;
			this.groupRE.TabStop = false;
			// 
			// btnREDir
			// 
			this.btnREDir.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnREDir.Image = ((System.Drawing.Bitmap)(resources.GetObject("btnREDir.Image")));
			this.btnREDir.Location = new System.Drawing.Point(224, 64);
			this.btnREDir.Name = "btnREDir";
			this.btnREDir.Size = new System.Drawing.Size(24, 20);
			this.btnREDir.TabIndex = 22;
			this.btnREDir.Click += new System.EventHandler(this.btnREDir_Click);
			// 
			// btnRESFile
			// 
			this.btnRESFile.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnRESFile.Image = ((System.Drawing.Bitmap)(resources.GetObject("btnRESFile.Image")));
			this.btnRESFile.Location = new System.Drawing.Point(224, 16);
			this.btnRESFile.Name = "btnRESFile";
			this.btnRESFile.Size = new System.Drawing.Size(24, 20);
			this.btnRESFile.TabIndex = 21;
			this.btnRESFile.Click += new System.EventHandler(this.btnRESFile_Click);
			// 
			// chkReErrs
			// 
			this.chkReErrs.ForeColor = System.Drawing.Color.Black;
			this.chkReErrs.Location = new System.Drawing.Point(104, 96);
			this.chkReErrs.Name = "chkReErrs";
			this.chkReErrs.Size = new System.Drawing.Size(88, 16);
			this.chkReErrs.TabIndex = 20;
			this.chkReErrs.Text = "Show errors";
			// 
			// label7
			// 
			this.label7.ForeColor = System.Drawing.Color.Black;
			this.label7.Location = new System.Drawing.Point(8, 72);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(96, 16);
			this.label7.TabIndex = 19;
			this.label7.Text = "Working directory";
			// 
			// label8
			// 
			this.label8.ForeColor = System.Drawing.Color.Black;
			this.label8.Location = new System.Drawing.Point(8, 48);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(80, 16);
			this.label8.TabIndex = 18;
			this.label8.Text = "Arguments";
			// 
			// label9
			// 
			this.label9.ForeColor = System.Drawing.Color.Black;
			this.label9.Location = new System.Drawing.Point(8, 24);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(96, 16);
			this.label9.TabIndex = 17;
			this.label9.Text = "Program exe path";
			// 
			// txtREDir
			// 
			this.txtREDir.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtREDir.Location = new System.Drawing.Point(104, 64);
			this.txtREDir.Name = "txtREDir";
			this.txtREDir.Size = new System.Drawing.Size(120, 20);
			this.txtREDir.TabIndex = 16;
			this.txtREDir.Text = "";
			// 
			// txtREArgs
			// 
			this.txtREArgs.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtREArgs.Location = new System.Drawing.Point(104, 40);
			this.txtREArgs.Name = "txtREArgs";
			this.txtREArgs.Size = new System.Drawing.Size(120, 20);
			this.txtREArgs.TabIndex = 13;
			this.txtREArgs.Text = "";
			// 
			// chkRENoWin
			// 
			this.chkRENoWin.ForeColor = System.Drawing.Color.Black;
			this.chkRENoWin.Location = new System.Drawing.Point(8, 96);
			this.chkRENoWin.Name = "chkRENoWin";
			this.chkRENoWin.Size = new System.Drawing.Size(80, 16);
			this.chkRENoWin.TabIndex = 11;
			this.chkRENoWin.Text = "No window";
			// 
			// txtREProgPath
			// 
			this.txtREProgPath.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtREProgPath.Location = new System.Drawing.Point(104, 16);
			this.txtREProgPath.Name = "txtREProgPath";
			this.txtREProgPath.Size = new System.Drawing.Size(120, 20);
			this.txtREProgPath.TabIndex = 10;
			this.txtREProgPath.Text = "";
			// 
			// chkRunAtStartUp
			// 
			this.chkRunAtStartUp.ForeColor = System.Drawing.Color.Black;
			this.chkRunAtStartUp.Location = new System.Drawing.Point(8, 8);
			this.chkRunAtStartUp.Name = "chkRunAtStartUp";
			this.chkRunAtStartUp.Size = new System.Drawing.Size(288, 16);
			this.chkRunAtStartUp.TabIndex = 4;
			this.chkRunAtStartUp.Text = "Run the following program at Ana\'s Archiver startup";
			this.chkRunAtStartUp.CheckedChanged += new System.EventHandler(this.chkRunAtStartUp_CheckedChanged);
			// 
			// tabExit
			// 
			this.tabExit.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(255)));
			this.tabExit.Controls.AddRange(new System.Windows.Forms.Control[] {
																				  this.groupREExit,
																				  this.chkREEXit,
																				  this.pictureBoxExit,
																				  this.chkCleanReg,
																				  this.chkCfmExit});
			this.tabExit.Location = new System.Drawing.Point(4, 22);
			this.tabExit.Name = "tabExit";
			this.tabExit.Size = new System.Drawing.Size(386, 182);
			this.tabExit.TabIndex = 4;
			this.tabExit.Text = "Exit";
			// 
			// groupREExit
			// 
			this.groupREExit.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.btnREEDir,
																					  this.btnREEFile,
																					  this.chkREE,
																					  this.label10,
																					  this.label11,
																					  this.label12,
																					  this.txtRED,
																					  this.txtREA,
																					  this.chkRENW,
																					  this.txtREP});
			this.groupREExit.Enabled = false;
			this.groupREExit.ForeColor = System.Drawing.Color.Black;
			this.groupREExit.Location = new System.Drawing.Point(8, 24);
			this.groupREExit.Name = "groupREExit";
			this.groupREExit.Size = new System.Drawing.Size(256, 120);
			this.groupREExit.TabIndex = 11;
			this.groupREExit.TabStop = false;
			// 
			// btnREEDir
			// 
			this.btnREEDir.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnREEDir.Image = ((System.Drawing.Bitmap)(resources.GetObject("btnREEDir.Image")));
			this.btnREEDir.Location = new System.Drawing.Point(224, 64);
			this.btnREEDir.Name = "btnREEDir";
			this.btnREEDir.Size = new System.Drawing.Size(24, 20);
			this.btnREEDir.TabIndex = 22;
			this.btnREEDir.Click += new System.EventHandler(this.btnREEDir_Click);
			// 
			// btnREEFile
			// 
			this.btnREEFile.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnREEFile.Image = ((System.Drawing.Bitmap)(resources.GetObject("btnREEFile.Image")));
			this.btnREEFile.Location = new System.Drawing.Point(224, 16);
			this.btnREEFile.Name = "btnREEFile";
			this.btnREEFile.Size = new System.Drawing.Size(24, 20);
			this.btnREEFile.TabIndex = 21;
			this.btnREEFile.Click += new System.EventHandler(this.btnREEFile_Click);
			// 
			// chkREE
			// 
			this.chkREE.ForeColor = System.Drawing.Color.Black;
			this.chkREE.Location = new System.Drawing.Point(104, 96);
			this.chkREE.Name = "chkREE";
			this.chkREE.Size = new System.Drawing.Size(88, 16);
			this.chkREE.TabIndex = 20;
			this.chkREE.Text = "Show errors";
			// 
			// label10
			// 
			this.label10.ForeColor = System.Drawing.Color.Black;
			this.label10.Location = new System.Drawing.Point(8, 72);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(96, 16);
			this.label10.TabIndex = 19;
			this.label10.Text = "Working directory";
			// 
			// label11
			// 
			this.label11.ForeColor = System.Drawing.Color.Black;
			this.label11.Location = new System.Drawing.Point(8, 48);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(80, 16);
			this.label11.TabIndex = 18;
			this.label11.Text = "Arguments";
			// 
			// label12
			// 
			this.label12.ForeColor = System.Drawing.Color.Black;
			this.label12.Location = new System.Drawing.Point(8, 24);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(96, 16);
			this.label12.TabIndex = 17;
			this.label12.Text = "Program exe path";
			// 
			// txtRED
			// 
			this.txtRED.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtRED.Location = new System.Drawing.Point(104, 64);
			this.txtRED.Name = "txtRED";
			this.txtRED.Size = new System.Drawing.Size(120, 20);
			this.txtRED.TabIndex = 16;
			this.txtRED.Text = "";
			// 
			// txtREA
			// 
			this.txtREA.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtREA.Location = new System.Drawing.Point(104, 40);
			this.txtREA.Name = "txtREA";
			this.txtREA.Size = new System.Drawing.Size(120, 20);
			this.txtREA.TabIndex = 13;
			this.txtREA.Text = "";
			// 
			// chkRENW
			// 
			this.chkRENW.Checked = true;
			this.chkRENW.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkRENW.ForeColor = System.Drawing.Color.Black;
			this.chkRENW.Location = new System.Drawing.Point(8, 96);
			this.chkRENW.Name = "chkRENW";
			this.chkRENW.Size = new System.Drawing.Size(80, 16);
			this.chkRENW.TabIndex = 11;
			this.chkRENW.Text = "No window";
			// 
			// txtREP
			// 
			this.txtREP.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtREP.Location = new System.Drawing.Point(104, 16);
			this.txtREP.Name = "txtREP";
			this.txtREP.Size = new System.Drawing.Size(120, 20);
			this.txtREP.TabIndex = 10;
			this.txtREP.Text = "";
			// 
			// chkREEXit
			// 
			this.chkREEXit.ForeColor = System.Drawing.Color.Black;
			this.chkREEXit.Location = new System.Drawing.Point(8, 8);
			this.chkREEXit.Name = "chkREEXit";
			this.chkREEXit.Size = new System.Drawing.Size(264, 16);
			this.chkREEXit.TabIndex = 10;
			this.chkREEXit.Text = "Run the following program at Ana\'s Archiver exit";
			this.chkREEXit.CheckedChanged += new System.EventHandler(this.chkREEXit_CheckedChanged);
			// 
			// pictureBoxExit
			// 
			this.pictureBoxExit.Location = new System.Drawing.Point(13, 120);
			this.pictureBoxExit.Name = "pictureBoxExit";
			this.pictureBoxExit.Size = new System.Drawing.Size(16, 16);
			this.pictureBoxExit.TabIndex = 8;
			this.pictureBoxExit.TabStop = false;
			// 
			// chkCleanReg
			// 
			this.chkCleanReg.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(255)));
			this.chkCleanReg.ForeColor = System.Drawing.Color.Black;
			this.chkCleanReg.Location = new System.Drawing.Point(136, 160);
			this.chkCleanReg.Name = "chkCleanReg";
			this.chkCleanReg.Size = new System.Drawing.Size(128, 16);
			this.chkCleanReg.TabIndex = 7;
			this.chkCleanReg.Text = "Clean registry at exit";
			// 
			// chkCfmExit
			// 
			this.chkCfmExit.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(255)));
			this.chkCfmExit.ForeColor = System.Drawing.Color.Black;
			this.chkCfmExit.Location = new System.Drawing.Point(8, 160);
			this.chkCfmExit.Name = "chkCfmExit";
			this.chkCfmExit.Size = new System.Drawing.Size(88, 16);
			this.chkCfmExit.TabIndex = 6;
			this.chkCfmExit.Text = "Confirm exit";
			// 
			// tabSystem
			// 
			this.tabSystem.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(255)));
			this.tabSystem.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.label4,
																					this.label3,
																					this.txtZip,
																					this.btnIcon,
																					this.txtFileIcon,
																					this.chkUseIcon,
																					this.chkShell,
																					this.chkSendTo,
																					this.chkSwap});
			this.tabSystem.Location = new System.Drawing.Point(4, 22);
			this.tabSystem.Name = "tabSystem";
			this.tabSystem.Size = new System.Drawing.Size(386, 182);
			this.tabSystem.TabIndex = 1;
			this.tabSystem.Text = "System";
			// 
			// label4
			// 
			this.label4.ForeColor = System.Drawing.Color.Black;
			this.label4.Location = new System.Drawing.Point(184, 128);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(104, 16);
			this.label4.TabIndex = 8;
			this.label4.Text = "(separate by space)";
			// 
			// label3
			// 
			this.label3.ForeColor = System.Drawing.Color.Black;
			this.label3.Location = new System.Drawing.Point(8, 128);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(104, 16);
			this.label3.TabIndex = 7;
			this.label3.Text = "Zip file suffixes: .zip";
			// 
			// txtZip
			// 
			this.txtZip.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtZip.Location = new System.Drawing.Point(112, 120);
			this.txtZip.Name = "txtZip";
			this.txtZip.Size = new System.Drawing.Size(64, 20);
			this.txtZip.TabIndex = 6;
			this.txtZip.Text = ".jar";
			// 
			// btnIcon
			// 
			this.btnIcon.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnIcon.Enabled = false;
			this.btnIcon.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnIcon.Image = ((System.Drawing.Bitmap)(resources.GetObject("btnIcon.Image")));
			this.btnIcon.Location = new System.Drawing.Point(352, 96);
			this.btnIcon.Name = "btnIcon";
			this.btnIcon.Size = new System.Drawing.Size(24, 20);
			this.btnIcon.TabIndex = 5;
			this.btnIcon.Click += new System.EventHandler(this.btnIcon_Click);
			// 
			// txtFileIcon
			// 
			this.txtFileIcon.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txtFileIcon.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtFileIcon.Enabled = false;
			this.txtFileIcon.Location = new System.Drawing.Point(8, 96);
			this.txtFileIcon.Name = "txtFileIcon";
			this.txtFileIcon.Size = new System.Drawing.Size(344, 20);
			this.txtFileIcon.TabIndex = 4;
			this.txtFileIcon.Text = "";
			// 
			// chkUseIcon
			// 
			this.chkUseIcon.ForeColor = System.Drawing.Color.Black;
			this.chkUseIcon.Location = new System.Drawing.Point(8, 80);
			this.chkUseIcon.Name = "chkUseIcon";
			this.chkUseIcon.Size = new System.Drawing.Size(200, 16);
			this.chkUseIcon.TabIndex = 3;
			this.chkUseIcon.Text = "Use icon from file (requires restart)";
			this.chkUseIcon.CheckedChanged += new System.EventHandler(this.chkUseIcon_CheckedChanged);
			// 
			// chkShell
			// 
			this.chkShell.ForeColor = System.Drawing.Color.Black;
			this.chkShell.Location = new System.Drawing.Point(8, 56);
			this.chkShell.Name = "chkShell";
			this.chkShell.Size = new System.Drawing.Size(248, 16);
			this.chkShell.TabIndex = 2;
			this.chkShell.Text = "Windows Explorer context menu integration";
			// 
			// chkSendTo
			// 
			this.chkSendTo.ForeColor = System.Drawing.Color.Black;
			this.chkSendTo.Location = new System.Drawing.Point(8, 32);
			this.chkSendTo.Name = "chkSendTo";
			this.chkSendTo.Size = new System.Drawing.Size(264, 16);
			this.chkSendTo.TabIndex = 1;
			this.chkSendTo.Text = "Add shortcut to \'Send To\' folder (recommended)";
			// 
			// chkSwap
			// 
			this.chkSwap.ForeColor = System.Drawing.Color.Black;
			this.chkSwap.Location = new System.Drawing.Point(8, 8);
			this.chkSwap.Name = "chkSwap";
			this.chkSwap.Size = new System.Drawing.Size(248, 16);
			this.chkSwap.TabIndex = 0;
			this.chkSwap.Text = "Clean swap file at shutdown (Administrator)";
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnOK.ForeColor = System.Drawing.Color.Black;
			this.btnOK.Location = new System.Drawing.Point(176, 216);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(64, 20);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnCancel.ForeColor = System.Drawing.Color.Black;
			this.btnCancel.Location = new System.Drawing.Point(256, 216);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(64, 20);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// chkSave
			// 
			this.chkSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.chkSave.ForeColor = System.Drawing.Color.Black;
			this.chkSave.Location = new System.Drawing.Point(8, 224);
			this.chkSave.Name = "chkSave";
			this.chkSave.Size = new System.Drawing.Size(120, 16);
			this.chkSave.TabIndex = 1;
			this.chkSave.Text = "Save configuration";
			// 
			// CForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(255)));
			this.ClientSize = new System.Drawing.Size(394, 247);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.chkSave,
																		  this.btnCancel,
																		  this.btnOK,
																		  this.tabControl1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Settings";
			this.Load += new System.EventHandler(this.CForm_Load);
			this.tabControl1.ResumeLayout(false);
			this.tabConfig.ResumeLayout(false);
			this.tabSlide.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numSlide)).EndInit();
			this.tabStartUp.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numTime)).EndInit();
			this.groupRE.ResumeLayout(false);
			this.tabExit.ResumeLayout(false);
			this.groupREExit.ResumeLayout(false);
			this.tabSystem.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Init fills controls one after another, so a failure part way leaves the later controls
		/// at their designer defaults and the dialog still opens. Pressing OK would then store
		/// those defaults.
		/// </summary>
		private void CForm_Load(object sender, System.EventArgs e)
		{
			try
			{
				Init();
			}
			catch(Exception ex)
			{
				// The exception is reported but not rethrown, so Load completes and the form is
				// shown.
				Utils.ShowError(this, ex.Message);
			}
		}

		/// <summary>
		/// Mirrors Store key for key, so adding a setting needs a read here and a matching write
		/// there with the same key.
		/// </summary>
		private void Init()
		{
			// system
			InitSystem();
			// save
			chkSave.Checked = Utils.config.CanSave;
			// exit
			chkCfmExit.Checked = Utils.config.GetBool(Config.CFM_EXIT, false);
			// Defaults differ by key. Here clean-registry and confirm-run start checked when their
			// keys are absent, while confirm-exit above starts unchecked.
			chkCleanReg.Checked = Utils.config.GetBool(Config.CFM_CREG, true);
			chkCfmRun.Checked = Utils.config.GetBool(Config.CFM_RUN, true);
			// files
			chkRenTemp.Checked = Utils.config.GetBool(Config.REN_TMP, true);
			// updatek
			chkUpdate.Checked = Utils.config.GetBool(Config.CHK_UPD, true);
			// slideshow
			numSlide.Value = Utils.config.GetInt(Config.SLIDE_DEFTIME, 2);
			chkSlide.Checked = Utils.config.GetBool(Config.CFM_SLIDE, true);
			// app icon 
			chkUseIcon.Checked = Utils.config.GetBool(Config.USE_ICON, false);
			// An absent path reads as empty, and the text box shows it even while disabled.
			txtFileIcon.Text = Utils.config.GetString(Config.ICON_PATH, string.Empty);
			// Setting Checked to its current value raises no CheckedChanged, so the enabled state
			// is set explicitly rather than left to the handler.
			btnIcon.Enabled = txtFileIcon.Enabled = chkUseIcon.Checked;
			// explorer
			chkTreeRightClick.Checked = Utils.config.GetBool(Config.TREE_RCLICK, true);
			// links
			chkLinkCfm.Checked = Utils.config.GetBool(Config.CFM_LINK, true);
			// folder preview
			chkFolderPreviewFile.Checked = Utils.config.GetBool(Config.GOTO_FILE, true);
			// skip dirs
			chkSlideDirs.Checked = Utils.config.GetBool(Config.SLIDE_DIRS, true);
			// compare
			chkCompareIdxEnc.Checked = Utils.config.GetBool(Config.COMPARE_ENCRYPT_IDX, false);
			// mouse move
			chkHideMouse.Checked = Utils.config.GetBool(Config.HIDE_MOUSE, true);
			// zips
			txtZip.Text = Utils.config.GetString(Config.ZIP_SUFF, ".jar");
			// viewer back color
			int dc = Utils.config.GetInt(Config.VIEW_BGCOLOR, Color.Black.ToArgb());
			// The colour round-trips as a 32-bit ARGB integer, matching the ToArgb write in Store,
			// and defaults to black when unset.
			pictureBoxBGColor.BackColor = Color.FromArgb(dc);
			// timer
			chkTimeActive.Checked = Utils.config.GetBool(Config.TIME_ACTIVE, false);
			
			// Minimum and Maximum are assigned before Value because NumericUpDown rejects a Value
			// outside its current range. The label is built from the same ExitTimer constants, so the
			// shown range always matches the limits.
			int tt = Utils.config.GetInt(Config.TIME_TIME, ExitTimer.MIN_DEF);
			this.numTime.Maximum = ExitTimer.MIN_MAX;
			this.numTime.Minimum = ExitTimer.MIN_MIN;
			this.lblTime.Text = "[" + ExitTimer.MIN_MIN + ", " + ExitTimer.MIN_MAX + "] minute(s)";
			// If GetTimeMin's result falls outside the range just set, NumericUpDown throws
			// ArgumentOutOfRangeException. Init then stops here and Load's catch reports it, so
			// the later controls keep their designer values.
			numTime.Value = ExitTimer.GetTimeMin(tt);
			
			// The stored flag means the timer may not stop, so it is inverted for an "allow"
			// checkbox and inverted back in Store.
			chkTimerCanStop.Checked = !Utils.config.GetBool(Config.TIME_NOSTOP, false);

			// RUN at prog start
			chkRunAtStartUp.Checked = Utils.config.GetBool(Config.RUN_S_ENABLE, false);
			// Strings are loaded exactly as stored; any trimming happens only on the way back in
			// Store.
			txtREProgPath.Text = Utils.config.GetString(Config.RUN_S_PROG, "");
			txtREArgs.Text = Utils.config.GetString(Config.RUN_S_ARGS, "");
			txtREDir.Text = Utils.config.GetString(Config.RUN_S_DIR, "");
			chkRENoWin.Checked = Utils.config.GetBool(Config.RUN_S_NOWIN, false);
			chkReErrs.Checked = Utils.config.GetBool(Config.RUN_S_ERRS, true);

			// RUN at prog exit
			chkREEXit.Checked = Utils.config.GetBool(Config.RUN_E_ENABLE, false);
			// The exit group is read from the RUN_E_ keys into the short-named controls, in the
			// same order as the startup group.
			txtREP.Text = Utils.config.GetString(Config.RUN_E_PROG, "");
			txtREA.Text = Utils.config.GetString(Config.RUN_E_ARGS, "");
			txtRED.Text = Utils.config.GetString(Config.RUN_E_DIR, "");
			// The designer checks chkRENW, but this assignment replaces that with the stored
			// value, or false when the key is absent.
			chkRENW.Checked = Utils.config.GetBool(Config.RUN_E_NOWIN, false);
			chkREE.Checked = Utils.config.GetBool(Config.RUN_E_ERRS, true);

			// These two keys are read last here but written in the middle of Store. Order between
			// keys matters only for which keys get written before an exception.
			chkEFS.Checked = Utils.config.GetBool(Config.CHK_EFS, true);
			chkSlideFullscreen.Checked = Utils.config.GetBool(Config.SLIDE_FULLSCREEN, true);
			
			// Explicit for the same reason as the icon controls: an unchanged false value fires no
			// CheckedChanged, and both groups start disabled in the designer.
			groupRE.Enabled = chkRunAtStartUp.Checked;
			groupREExit.Enabled = chkREEXit.Checked;
		}

		/// <summary>
		/// StoreSystem runs first, so swap, Send To and shell changes take effect on the system
		/// even if a later config write throws. Keys written before such a throw keep their new
		/// values.
		/// </summary>
		private void Store()
		{
			// system
			StoreSystem();
			// save
			Utils.config.CanSave = chkSave.Checked;

			// exit
			Utils.config.SetBool(Config.CFM_EXIT, chkCfmExit.Checked);
			// Each SetBool writes the box's current state even if it never changed, so OK rewrites
			// every key.
			Utils.config.SetBool(Config.CFM_CREG, chkCleanReg.Checked);
			Utils.config.SetBool(Config.CFM_RUN, chkCfmRun.Checked);
			// files
			Utils.config.SetBool(Config.REN_TMP, chkRenTemp.Checked);
			// updatek
			Utils.config.SetBool(Config.CHK_UPD, chkUpdate.Checked);
			// slideshow
			Utils.config.SetInt(Config.SLIDE_DEFTIME, (int)numSlide.Value);
			// numSlide's designer range keeps SLIDE_DEFTIME between 1 and 120 when it is written
			// from the control.
			Utils.config.SetBool(Config.CFM_SLIDE, chkSlide.Checked);
			// icon
			Utils.config.SetBool(Config.USE_ICON, chkUseIcon.Checked);
			// Paths and program fields are trimmed on write, so surrounding spaces typed by the
			// user are never persisted.
			Utils.config.SetString(Config.ICON_PATH, txtFileIcon.Text.Trim());
			// explorer
			Utils.config.SetBool(Config.TREE_RCLICK, chkTreeRightClick.Checked);
			// links
			Utils.config.SetBool(Config.CFM_LINK, chkLinkCfm.Checked);
			// goto file
			Utils.config.SetBool(Config.GOTO_FILE, chkFolderPreviewFile.Checked);
			// skip dirs
			Utils.config.SetBool(Config.SLIDE_DIRS, chkSlideDirs.Checked);
			// compare
			Utils.config.SetBool(Config.COMPARE_ENCRYPT_IDX, chkCompareIdxEnc.Checked);
			// mouse move
			Utils.config.SetBool(Config.HIDE_MOUSE, chkHideMouse.Checked);
			// Written next to the other view flags. Init reads these same keys near its end.
			Utils.config.SetBool(Config.SLIDE_FULLSCREEN, chkSlideFullscreen.Checked);
			Utils.config.SetBool(Config.CHK_EFS, chkEFS.Checked);
			// zips
			string s = txtZip.Text;
			// Wildcards, quotes, slashes and similar characters become spaces, which the UI treats
			// as separators. Inner spaces are not collapsed. For example, "*.JAR/.War" becomes "
			// .JAR .War", then ".jar .war" after Trim and ToLower.
			s = s.Replace('*', ' ');
			s = s.Replace('?', ' ');
			s = s.Replace('\t', ' ');
			s = s.Replace('!', ' ');
			s = s.Replace('<', ' ');
			s = s.Replace('>', ' ');
			s = s.Replace('"', ' ');
			s = s.Replace('\'', ' ');
			s = s.Replace('\\', ' ');
			s = s.Replace('/', ' ');
			// ToLower without arguments uses the current culture's casing rules.
			s = s.Trim().ToLower();
			// Input made only of stripped characters, for example "*?", becomes two spaces and
			// then the empty string after Trim, and that empty string is what gets stored.
			Utils.config.SetString(Config.ZIP_SUFF, s);

			// viewer back color
			int c = pictureBoxBGColor.BackColor.ToArgb();
			// The alpha channel is kept in the integer, so opaque colours come out negative.
			// Opaque black, for example, is 0xFF000000, which is -16777216.
			Utils.config.SetInt(Config.VIEW_BGCOLOR, c);

			// timer
			Utils.config.SetBool(Config.TIME_ACTIVE, chkTimeActive.Checked);
			// The decimal is truncated to int; the control's range comes from ExitTimer.MIN_MIN and
			// MIN_MAX set in Init.
			int t = (int)numTime.Value;

			// Stored through ExitTimer.GetTimeMin, the same call Init uses when reading TIME_TIME
			// back.
			Utils.config.SetInt(Config.TIME_TIME, ExitTimer.GetTimeMin(t));
			// Stored inverted, mirroring the read in Init: a checked "allow timer stop" box writes
			// TIME_NOSTOP as false.
			Utils.config.SetBool(Config.TIME_NOSTOP, !chkTimerCanStop.Checked);

			// RUN at startup
			Utils.config.SetBool(Config.RUN_S_ENABLE, chkRunAtStartUp.Checked);
			// Trim drops only leading and trailing whitespace. Inner spaces in paths or argument
			// strings are kept as typed.
			Utils.config.SetString(Config.RUN_S_PROG, txtREProgPath.Text.Trim());
			Utils.config.SetString(Config.RUN_S_ARGS, txtREArgs.Text.Trim());
			Utils.config.SetString(Config.RUN_S_DIR, txtREDir.Text.Trim());
			Utils.config.SetBool(Config.RUN_S_NOWIN, chkRENoWin.Checked);
			Utils.config.SetBool(Config.RUN_S_ERRS, chkReErrs.Checked);

			// RUN at exit
			Utils.config.SetBool(Config.RUN_E_ENABLE, chkREEXit.Checked);
			// Same trimming rule for the exit program's path, arguments and directory.
			Utils.config.SetString(Config.RUN_E_PROG, txtREP.Text.Trim());
			Utils.config.SetString(Config.RUN_E_ARGS, txtREA.Text.Trim());
			Utils.config.SetString(Config.RUN_E_DIR, txtRED.Text.Trim());
			Utils.config.SetBool(Config.RUN_E_NOWIN, chkRENW.Checked);
			Utils.config.SetBool(Config.RUN_E_ERRS, chkREE.Checked);
		}
		#region system
		/// <summary>
		/// SFile.error is a shared flag. Once it is set, whether here or elsewhere, the swap state
		/// is not queried again and the box shows unchecked. A query failure sets the flag for
		/// later calls.
		/// </summary>
		private void InitSystem()
		{
			if(!SFile.error)
			{
				try
				{
					chkSwap.Checked = SFile.GetSwapStatus();
					// GetSwapStatus can set SFile.error without throwing. This recheck then
					// overrides whatever it returned and shows the box unchecked.
					if(SFile.error)
						chkSwap.Checked = false;
				}
				catch
				{
					// After a throw the box keeps its current state, which on a fresh form is the
					// designer's unchecked.
					SFile.error = true;
				}
			}
			else
			{
				chkSwap.Checked = false;
			}

			try
			{
				// A failed query is ignored, so the box keeps its designer state of unchecked.
				chkSendTo.Checked = vb.MakeSC.IsPresent();
			}
			catch{}

			try
			{
				// A failure is swallowed like the Send To query, leaving the box unchecked from
				// the designer.
				chkShell.Checked = ShellIntegration.IsIntegrated();
			}
			catch{}
		}
		/// <summary>
		/// Each system change is tried on its own, so one failure does not stop the others. A
		/// failed change unchecks its box, but the dialog still closes after OK.
		/// </summary>
		private void StoreSystem()
		{
			try
			{
				// Called on every OK with the box's state, whether or not the user changed it.
				SFile.SetSwapStatus(chkSwap.Checked);
			}
			catch
			{
				// The unchecked state is not written to config. It is only seen if a later Store
				// step throws and the dialog stays open.
				chkSwap.Checked = false;
			}

			try
			{
				// MakeSC.Create receives the box state as its argument whether it is checked or
				// not.
				vb.MakeSC.Create(chkSendTo.Checked);
			}
			catch
			{
				chkSendTo.Checked = false;
			}

			try
			{
				// As with the other two calls, a throw unchecks the box and processing moves on to
				// Store's config writes.
				ShellIntegration.Integrate(chkShell.Checked);
			}
			catch
			{
				chkShell.Checked = false;
			}
		}
		#endregion

		#region buttons
		/// <summary>
		/// The button's DialogResult is Cancel, so the caller sees Cancel and no setting is
		/// written.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Save failures are swallowed and the dialog still closes with OK. A Store failure shows
		/// the error and leaves the dialog open with DialogResult unset.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			try
			{
				Store();
				try
				{
					// Store has already updated Utils.config in memory, so the new settings stay
					// in effect for this run even if Save fails.
					Utils.config.Save();
				}
				catch{}
				// Set before Close so the caller's ShowDialog returns OK rather than the Cancel
				// that closing without a result would give.
				DialogResult = DialogResult.OK;
				Close();
			}
			catch(Exception ex)
			{
				// The user can press OK again, which reruns StoreSystem and every config write
				// from the start.
				Utils.ShowError(this, ex.Message);
			}
		}
		#endregion buttons

		// icon
		static private int btnIconFI = 1;
		/// <summary>
		/// btnIconFI is static, so the chosen filter (a 1-based FilterIndex) persists for later
		/// dialogs in the same process. The dialog starts in DirMan's current directory and stores
		/// the picked file path back to it.
		/// </summary>
		private void btnIcon_Click(object sender, System.EventArgs e)
		{
			// The using block disposes the dialog whether or not a file was chosen.
			using(OpenFileDialog odlg = new OpenFileDialog())
			{
				odlg.Multiselect = false;
				odlg.InitialDirectory = DirMan.GetCD();
				// Seeds the dialog with the current text, so an empty field opens with no file
				// name filled in.
				odlg.FileName = txtFileIcon.Text;
				odlg.Filter = "Icon Files(*.ico)|" +
					"*.ico|All files (*.*)|*.*";
				odlg.FilterIndex = btnIconFI;
				if(odlg.ShowDialog() == DialogResult.OK)
				{
					// Updated only on OK, so cancelling keeps the previous filter choice for the
					// next open.
					btnIconFI = odlg.FilterIndex;
					DirMan.SetCD(odlg.FileName);
					txtFileIcon.Text = odlg.FileName;
				}
			}
		}
		/// <summary>
		/// The icon path and browse button are usable only while "use icon" is checked. The path is
		/// stored either way.
		/// </summary>
		private void chkUseIcon_CheckedChanged(object sender, System.EventArgs e)
		{
			btnIcon.Enabled = txtFileIcon.Enabled = chkUseIcon.Checked;
		}
		/// <summary>
		/// The colour is held only in the picture box's BackColor until Store reads it on OK.
		/// </summary>
		private void pictureBoxBGColor_Click(object sender, System.EventArgs e)
		{
			ColorDialog dlg = new ColorDialog();
			// Starts the picker on the current colour. Cancel leaves BackColor untouched.
			dlg.Color = this.pictureBoxBGColor.BackColor;
			if(dlg.ShowDialog() == DialogResult.OK)
			{
				this.pictureBoxBGColor.BackColor = dlg.Color;
			}
		}

		/// <summary>
		/// Only the enabled state changes; the group's values are kept and stored whether or not
		/// the option is on.
		/// </summary>
		private void chkRunAtStartUp_CheckedChanged(object sender, System.EventArgs e)
		{
			groupRE.Enabled = chkRunAtStartUp.Checked;
		}

		/// <summary>
		/// Exit-program counterpart of chkRunAtStartUp_CheckedChanged. It toggles only
		/// groupREExit's Enabled state, and the group's values are still read and stored either
		/// way.
		/// </summary>
		private void chkREEXit_CheckedChanged(object sender, System.EventArgs e)
		{
			groupREExit.Enabled = chkREEXit.Checked;
		}
		/// <summary>
		/// Shared by all instances and passed by ref, so Utils.GetFileOpen can update the
		/// remembered filter index for the startup program.
		/// </summary>
		static private int btnRESFileFI = 1;
		/// <summary>
		/// A null result means nothing was picked, and the current path is left unchanged.
		/// </summary>
		private void btnRESFile_Click(object sender, System.EventArgs e)
		{
			try
			{
				// lastFile starts as null on every click, and its value after the call is not
				// kept.
				string lastFile = null;
				string file = Utils.GetFileOpen(Utils.EXE_FILTER, ref btnRESFileFI, ref lastFile);
				if(file != null)
				{
					txtREProgPath.Text = file;
				}
			}
			catch(Exception ex)
			{
				Utils.ShowError(this, ex.Message);
			}
		}

		/// <summary>
		/// DirSelect.GetDir returns null when no directory is chosen, which leaves the field
		/// unchanged.
		/// </summary>
		private void btnREDir_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The second argument is passed as null, and the result replaces the field only
				// when it is not null.
				string DIR = DirSelect.GetDir("Select a directory", null, this);
				if(DIR != null)
				{
					txtREDir.Text = DIR;
				}
			}
			catch(Exception ex)
			{
				Utils.ShowError(this, ex.Message);
			}
		}
		/// <summary>
		/// A separate index from the startup one, so the exit program's browse remembers its own
		/// filter.
		/// </summary>
		static private int btnREEFileFI = 1;
		/// <summary>
		/// Exit-program counterpart of btnRESFile_Click: the same GetFileOpen flow with its own
		/// static filter index, filling txtREP only on a non-null result and reporting any
		/// exception without closing the form.
		/// </summary>
		private void btnREEFile_Click(object sender, System.EventArgs e)
		{
			try
			{
				string lastFile = null;
				string file = Utils.GetFileOpen(Utils.EXE_FILTER, ref btnREEFileFI, ref lastFile);
				if(file != null)
				{
					txtREP.Text = file;
				}
			}
			catch(Exception ex)
			{
				Utils.ShowError(this, ex.Message);
			}
		}

		/// <summary>
		/// Same flow as the startup working-directory browse, but fills the exit program's
		/// directory field.
		/// </summary>
		private void btnREEDir_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Same call and arguments as the startup browse, so both directory pickers open
				// the same way.
				string DIR = DirSelect.GetDir("Select a directory", null, this);
				if(DIR != null)
				{
					txtRED.Text = DIR;
				}
			}
			catch(Exception ex)
			{
				Utils.ShowError(this, ex.Message);
			}
		}
	}
}
