/*
 * A Windows Forms dialog that takes a folder path and options from three tabs, builds a matching
 * action object and hands both to a ProcessAction runner, which reports back through the log and
 * status boxes. The Start button is a toggle whose Tag holds "start" or "stop". Start validates
 * the input, creates the runner and copies the shared options into it. It then asks GetAction for
 * the tab-specific action, chosen by the selected tab's Tag, and asks the user to confirm before
 * starting. EnableAll locks the controls while a job is active and OnEnd unlocks them, while the
 * side buttons pass the folder on to other tools and a ProcessorView feeds txtPView from load
 * until close.
 */
using System; 
using System.Drawing ;
using System.Collections ;
using System.ComponentModel ;
using System.Windows.Forms ;
using ralrarex ;
using System.IO ; 

using ralrarex.vbmenu;

namespace quaronix.dirutils
	{
	/// <summary>
	/// Collects a folder and per-tab options, turns them into one DAction and a configured
	/// ProcessAction, and runs the job while other classes in the assembly write back through the
	/// internal Log methods. Three fields carry state between handlers: process is the live runner,
	/// startText is the caption saved while the button reads Stop, and pView lives from load to
	/// close. Every start follows one fixed order: Stop, EnableAll(false), ValidateData, a new
	/// runner, SetProcessData, GetAction, confirmation, then process.Start. Any exception on that
	/// path unwinds through Start's catch into btnStart_Click's catch, which logs it, drops the
	/// runner and unlocks the form, with OnEnd as the single unlock point.
	/// </summary>
	public class DirTools:System.Windows.Forms.Form
		{
		private System.Windows.Forms.RichTextBox txtLog ;
		private System.Windows.Forms.TextBox txtStatus ;
		private System.Windows.Forms.Button btnStart ;
		private System.Windows.Forms.TabControl tabControl ;
		/// <summary>
		/// Internal, like chkRecursive, so other classes in the assembly can read or set it;
		/// ValidateData trims it in place, and SetProcessData and GetToolFiles read it trimmed.
		/// </summary>
		internal System.Windows.Forms.TextBox txtDir ;
		private System.Windows.Forms.Button btnDir ;
		internal System.Windows.Forms.CheckBox chkRecursive ;
		private System.Windows.Forms.Button btnAll ;
		private System.Windows.Forms.TabPage tabInfo ;
		private System.Windows.Forms.TabPage tabTime ;
		private System.Windows.Forms.Button btnT2000 ;
		private System.Windows.Forms.CheckBox chkTDirs ;
		private System.Windows.Forms.Button btnTBad ;
		private System.Windows.Forms.Button btnTNow ;
		private System.Windows.Forms.Label label13 ;
		private System.Windows.Forms.Label label12 ;
		private System.Windows.Forms.Label label11 ;
		private System.Windows.Forms.Label label4 ;
		private System.Windows.Forms.CheckBox chkTCR ;
		private System.Windows.Forms.CheckBox chkTMR ;
		private System.Windows.Forms.CheckBox chkTAR ;
		private System.Windows.Forms.CheckBox chkInfoTime ;
		private System.Windows.Forms.ComboBox cmbInfoTimeRes ;
		private System.Windows.Forms.Label lblTimeRes ;
		private System.Windows.Forms.CheckBox chkInfoList ;
		private System.Windows.Forms.GroupBox groupTimeEFS ;
		private System.Windows.Forms.RadioButton radioTimeEncrypt ;
		private System.Windows.Forms.RadioButton radioTimeDecrypt ;
		private System.Windows.Forms.RadioButton radioEFSNone ;
		private System.Windows.Forms.Panel panelMargin ;
		private System.Windows.Forms.CheckBox chkStopOnError ;
		private System.Windows.Forms.Button btnCA3 ;
		private System.Windows.Forms.PictureBox pictureBoxCA ;
		private System.Windows.Forms.Button btnCA2 ;
		private System.Windows.Forms.Button btnCA1 ;
		private System.Windows.Forms.Label label6 ;
		private System.Windows.Forms.Button btnCABSort ;
		private System.Windows.Forms.Button btnCACompare ;
		private System.Windows.Forms.Button btnExit ;
		private ralrarex.vbmenu.IconContextMenu contextMenuExit;
		private ralrarex.vbmenu.IconMenuItem mnuExit;
		private ralrarex.vbmenu.IconContextMenu contextMenu2;
		private ralrarex.vbmenu.IconMenuItem mnuClearLog;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.TabPage tabResize;
		private System.Windows.Forms.Button btnResizeDef;
		private System.Windows.Forms.Label lblJQuality;
		private System.Windows.Forms.TrackBar trackBarResize;
		private System.Windows.Forms.Label lblResizeQuality;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton radioResizeTheSame;
		private System.Windows.Forms.RadioButton radioResizeGIF;
		private System.Windows.Forms.RadioButton radioResizeJPEG;
		private System.Windows.Forms.CheckBox chkResizeProps;
		private System.Windows.Forms.Button btnResize100;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.NumericUpDown resizePercent;
		private System.Windows.Forms.Button btnResizeDir;
		private System.Windows.Forms.TextBox txtResOutDir;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox txtImgFilter;
		private System.Windows.Forms.Button btnResizeJpg;
		private System.Windows.Forms.Button btnResizeBmp;
		private ralrarex.vbmenu.IconContextMenu iconContextMenuDir;
		private ralrarex.vbmenu.IconMenuItem mnuOpenDirHistory;
		private System.Windows.Forms.DateTimePicker dateCreated;
		private System.Windows.Forms.DateTimePicker dateMod;
		private System.Windows.Forms.DateTimePicker dateAccess;
		private System.Windows.Forms.CheckBox chkTNCC;
		private System.Windows.Forms.CheckBox chkTNCM;
		private System.Windows.Forms.CheckBox chkTNCA;
		/// <summary>
		/// A Label despite its prefix; DirTools_Load hands it to the ProcessorView, which writes
		/// processor usage into it.
		/// </summary>
		private System.Windows.Forms.Label txtPView ;
		private System.Windows.Forms.ImageList imageList1 ;
	
		/// <summary>
		/// Owns toolTip1 and imageList1, which are created with it in InitializeComponent and
		/// disposed through it in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Caption of the Start button saved by EnableAll(false) so the confirmation dialog can
		/// name the action and EnableAll(true) can restore the caption after "Stop".
		/// </summary>
		string startText = string.Empty ;
		/// <summary>
		/// Runner of the current job; non-null only from its creation in Start until Stop or a
		/// declined confirmation clears it.
		/// </summary>
		ProcessAction process = null ;
		/// <summary>
		/// Created in DirTools_Load and stopped in DirTools_Closing.
		/// </summary>
		ProcessorView pView = null ;

		/// <summary>
		/// InitializeComponent must run first, because every later line assigns to controls it
		/// creates.
		/// </summary>
		public DirTools()
			{
			InitializeComponent();

			// Icon and menu images are taken from the main form, so Utils.mainForm must already
			// exist when this form is constructed.
			Icon = Utils.mainForm.Icon ;

			// Both icon menus get a null image list in InitializeComponent and receive the main
			// form's list here; contextMenuExit is not given one.
			contextMenu2.IconImageList = Utils.mainForm.imageListMenu ;
			iconContextMenuDir.IconImageList = Utils.mainForm.imageListMenu ;

			// Mixes literal indexes with Utils.MenuItems values, all passed to Utils.GetMenuImage;
			// 85 is also the IconIndex of the Directory History menu item.
			pictureBoxCA.Image = Utils.GetMenuImage(85);
			btnCA1.Image = Utils.GetMenuImage((int)Utils.MenuItems.add);
			btnCA2.Image = Utils.GetMenuImage((int)Utils.MenuItems.delete);
			btnCA3.Image = Utils.GetMenuImage((int)Utils.MenuItems.encrypt);
			btnExit.Image = Utils.GetMenuImage((int)Utils.MenuItems.exit_);
			btnCABSort.Image = Utils.GetMenuImage(52);
			btnCACompare.Image = Utils.GetMenuImage(50);
			// Any failure from this setup call is swallowed, so it can never stop the form from
			// opening.
			try
				{
				Create cr = new Create() ;
				cr.SetListContextSize() ;
				}
			catch
				{}
			}

		/// <summary>
		/// The designer container is disposed only on explicit disposal, while the base form
		/// disposes the child controls.
		/// </summary>
		protected override void Dispose( bool disposing )
			{
			if( disposing )
				{
				if(components != null)
					components.Dispose();
				}
			base.Dispose( disposing );
			}

     	/// <summary>
     	/// Designer layout. The Tag strings set here ("info", "time" and "resize" on the tabs,
     	/// "start" on btnStart) are the keys GetAction and btnStart_Click compare against, so
     	/// renaming one means changing both places.
     	/// </summary>
     	private void InitializeComponent()
     		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DirTools));
			this.txtLog = new System.Windows.Forms.RichTextBox();
			this.contextMenu2 = new ralrarex.vbmenu.IconContextMenu();
			this.mnuClearLog = new ralrarex.vbmenu.IconMenuItem();
			this.tabControl = new System.Windows.Forms.TabControl();
			this.tabInfo = new System.Windows.Forms.TabPage();
			this.chkInfoList = new System.Windows.Forms.CheckBox();
			this.cmbInfoTimeRes = new System.Windows.Forms.ComboBox();
			this.lblTimeRes = new System.Windows.Forms.Label();
			this.chkInfoTime = new System.Windows.Forms.CheckBox();
			this.tabTime = new System.Windows.Forms.TabPage();
			this.chkTNCA = new System.Windows.Forms.CheckBox();
			this.chkTNCM = new System.Windows.Forms.CheckBox();
			this.chkTNCC = new System.Windows.Forms.CheckBox();
			this.dateAccess = new System.Windows.Forms.DateTimePicker();
			this.dateMod = new System.Windows.Forms.DateTimePicker();
			this.dateCreated = new System.Windows.Forms.DateTimePicker();
			this.groupTimeEFS = new System.Windows.Forms.GroupBox();
			this.radioEFSNone = new System.Windows.Forms.RadioButton();
			this.radioTimeEncrypt = new System.Windows.Forms.RadioButton();
			this.radioTimeDecrypt = new System.Windows.Forms.RadioButton();
			this.chkTAR = new System.Windows.Forms.CheckBox();
			this.chkTMR = new System.Windows.Forms.CheckBox();
			this.chkTCR = new System.Windows.Forms.CheckBox();
			this.btnT2000 = new System.Windows.Forms.Button();
			this.chkTDirs = new System.Windows.Forms.CheckBox();
			this.btnTBad = new System.Windows.Forms.Button();
			this.btnTNow = new System.Windows.Forms.Button();
			this.label13 = new System.Windows.Forms.Label();
			this.label12 = new System.Windows.Forms.Label();
			this.label11 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.tabResize = new System.Windows.Forms.TabPage();
			this.btnResizeJpg = new System.Windows.Forms.Button();
			this.btnResizeBmp = new System.Windows.Forms.Button();
			this.txtImgFilter = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.btnResizeDir = new System.Windows.Forms.Button();
			this.txtResOutDir = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.chkResizeProps = new System.Windows.Forms.CheckBox();
			this.btnResize100 = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.resizePercent = new System.Windows.Forms.NumericUpDown();
			this.btnResizeDef = new System.Windows.Forms.Button();
			this.lblJQuality = new System.Windows.Forms.Label();
			this.trackBarResize = new System.Windows.Forms.TrackBar();
			this.lblResizeQuality = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.radioResizeTheSame = new
			System.Windows.Forms.RadioButton();
			this.radioResizeGIF = new System.Windows.Forms.RadioButton();
			this.radioResizeJPEG = new
			System.Windows.Forms.RadioButton();
			this.btnAll = new System.Windows.Forms.Button();
			this.txtStatus = new System.Windows.Forms.TextBox();
			this.btnStart = new System.Windows.Forms.Button();
			this.contextMenuExit = new ralrarex.vbmenu.IconContextMenu();
			this.mnuExit = new ralrarex.vbmenu.IconMenuItem();
			this.txtDir = new System.Windows.Forms.TextBox();
			this.btnDir = new System.Windows.Forms.Button();
			this.iconContextMenuDir = new ralrarex.vbmenu.IconContextMenu();
			this.mnuOpenDirHistory = new ralrarex.vbmenu.IconMenuItem();
			this.chkRecursive = new System.Windows.Forms.CheckBox();
			this.panelMargin = new System.Windows.Forms.Panel();
			this.txtPView = new System.Windows.Forms.Label();
			this.btnCACompare = new System.Windows.Forms.Button();
			this.btnCABSort = new System.Windows.Forms.Button();
			this.btnCA3 = new System.Windows.Forms.Button();
			this.pictureBoxCA = new System.Windows.Forms.PictureBox();
			this.btnExit = new System.Windows.Forms.Button();
			this.btnCA2 = new System.Windows.Forms.Button();
			this.btnCA1 = new System.Windows.Forms.Button();
			this.chkStopOnError = new System.Windows.Forms.CheckBox();
			this.label6 = new System.Windows.Forms.Label();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.tabControl.SuspendLayout();
			this.tabInfo.SuspendLayout();
			this.tabTime.SuspendLayout();
			this.groupTimeEFS.SuspendLayout();
			this.tabResize.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.resizePercent)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarResize)).BeginInit();
			this.groupBox1.SuspendLayout();
			this.panelMargin.SuspendLayout();
			this.SuspendLayout();
			// 
			// txtLog
			// 
			this.txtLog.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txtLog.ContextMenu = this.contextMenu2;
			this.txtLog.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.txtLog.Location = new System.Drawing.Point(50, 216);
			this.txtLog.Name = "txtLog";
			this.txtLog.ReadOnly = true;
			this.txtLog.Size = new System.Drawing.Size(467, 65);
			this.txtLog.TabIndex = 10;
			this.txtLog.Text = "";
			this.txtLog.WordWrap = false;
			// 
			// contextMenu2
			// 
			this.contextMenu2.IconImageList = null;
			this.contextMenu2.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.mnuClearLog});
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
			// tabControl
			// 
			this.tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.tabControl.Controls.AddRange(new System.Windows.Forms.Control[] {
																						this.tabInfo,
																						this.tabTime,
																						this.tabResize});
			this.tabControl.ImageList = this.imageList1;
			this.tabControl.Location = new System.Drawing.Point(56, 32);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(456, 152);
			this.tabControl.TabIndex = 3;
			this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
			// 
			// tabInfo
			// 
			this.tabInfo.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(255)));
			this.tabInfo.Controls.AddRange(new System.Windows.Forms.Control[] {
																				  this.chkInfoList,
																				  this.cmbInfoTimeRes,
																				  this.lblTimeRes,
																				  this.chkInfoTime});
			this.tabInfo.ForeColor = System.Drawing.Color.Black;
			this.tabInfo.ImageIndex = 0;
			this.tabInfo.Location = new System.Drawing.Point(4, 23);
			this.tabInfo.Name = "tabInfo";
			this.tabInfo.Size = new System.Drawing.Size(448, 125);
			this.tabInfo.TabIndex = 0;
			this.tabInfo.Tag = "info";
			this.tabInfo.Text = "Information";
			// 
			// chkInfoList
			// 
			this.chkInfoList.Location = new System.Drawing.Point(8, 40);
			this.chkInfoList.Name = "chkInfoList";
			this.chkInfoList.Size = new System.Drawing.Size(232, 16);
			this.chkInfoList.TabIndex = 3;
			this.chkInfoList.Text = "Open empty files and folders in file wiper";
			// 
			// cmbInfoTimeRes
			// 
			this.cmbInfoTimeRes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbInfoTimeRes.Enabled = false;
			this.cmbInfoTimeRes.Items.AddRange(new object[] {
																"Minute",
																"Hour",
																"Day",
																"Month",
																"Year"});
			this.cmbInfoTimeRes.Location = new System.Drawing.Point(160, 8);
			this.cmbInfoTimeRes.Name = "cmbInfoTimeRes";
			this.cmbInfoTimeRes.Size = new System.Drawing.Size(72, 21);
			this.cmbInfoTimeRes.TabIndex = 2;
			// 
			// lblTimeRes
			// 
			this.lblTimeRes.Enabled = false;
			this.lblTimeRes.Location = new System.Drawing.Point(96, 16);
			this.lblTimeRes.Name = "lblTimeRes";
			this.lblTimeRes.Size = new System.Drawing.Size(64, 16);
			this.lblTimeRes.TabIndex = 1;
			this.lblTimeRes.Text = "Resolution";
			// 
			// chkInfoTime
			// 
			this.chkInfoTime.Location = new System.Drawing.Point(8, 16);
			this.chkInfoTime.Name = "chkInfoTime";
			this.chkInfoTime.Size = new System.Drawing.Size(88, 16);
			this.chkInfoTime.TabIndex = 0;
			this.chkInfoTime.Text = "Report time";
			this.chkInfoTime.CheckedChanged += new System.EventHandler(this.chkInfoTime_CheckedChanged);
			// 
			// tabTime
			// 
			this.tabTime.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(255)));
			this.tabTime.Controls.AddRange(new System.Windows.Forms.Control[] {
																				  this.chkTNCA,
																				  this.chkTNCM,
																				  this.chkTNCC,
																				  this.dateAccess,
																				  this.dateMod,
																				  this.dateCreated,
																				  this.groupTimeEFS,
																				  this.chkTAR,
																				  this.chkTMR,
																				  this.chkTCR,
																				  this.btnT2000,
																				  this.chkTDirs,
																				  this.btnTBad,
																				  this.btnTNow,
																				  this.label13,
																				  this.label12,
																				  this.label11,
																				  this.label4});
			this.tabTime.ForeColor = System.Drawing.Color.Black;
			this.tabTime.ImageIndex = 1;
			this.tabTime.Location = new System.Drawing.Point(4, 23);
			this.tabTime.Name = "tabTime";
			this.tabTime.Size = new System.Drawing.Size(448, 125);
			this.tabTime.TabIndex = 3;
			this.tabTime.Tag = "time";
			this.tabTime.Text = "EFS / Time";
			// 
			// chkTNCA
			// 
			this.chkTNCA.Location = new System.Drawing.Point(192, 80);
			this.chkTNCA.Name = "chkTNCA";
			this.chkTNCA.Size = new System.Drawing.Size(80, 16);
			this.chkTNCA.TabIndex = 11;
			this.chkTNCA.Text = "No change";
			// 
			// chkTNCM
			// 
			this.chkTNCM.Location = new System.Drawing.Point(192, 56);
			this.chkTNCM.Name = "chkTNCM";
			this.chkTNCM.Size = new System.Drawing.Size(80, 16);
			this.chkTNCM.TabIndex = 7;
			this.chkTNCM.Text = "No change";
			// 
			// chkTNCC
			// 
			this.chkTNCC.Location = new System.Drawing.Point(192, 32);
			this.chkTNCC.Name = "chkTNCC";
			this.chkTNCC.Size = new System.Drawing.Size(80, 16);
			this.chkTNCC.TabIndex = 3;
			this.chkTNCC.Text = "No change";
			// 
			// dateAccess
			// 
			this.dateAccess.CustomFormat = "yyyy-MM-dd HH:mm:ss";
			this.dateAccess.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dateAccess.Location = new System.Drawing.Point(64, 72);
			this.dateAccess.Name = "dateAccess";
			this.dateAccess.Size = new System.Drawing.Size(128, 20);
			this.dateAccess.TabIndex = 10;
			this.dateAccess.Value = new System.DateTime(2000, 1, 1, 1, 1, 1, 0);
			// 
			// dateMod
			// 
			this.dateMod.CustomFormat = "yyyy-MM-dd HH:mm:ss";
			this.dateMod.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dateMod.Location = new System.Drawing.Point(64, 48);
			this.dateMod.Name = "dateMod";
			this.dateMod.Size = new System.Drawing.Size(128, 20);
			this.dateMod.TabIndex = 6;
			this.dateMod.Value = new System.DateTime(2000, 1, 1, 1, 1, 1, 0);
			// 
			// dateCreated
			// 
			this.dateCreated.CustomFormat = "yyyy-MM-dd HH:mm:ss";
			this.dateCreated.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dateCreated.Location = new System.Drawing.Point(64, 24);
			this.dateCreated.Name = "dateCreated";
			this.dateCreated.Size = new System.Drawing.Size(128, 20);
			this.dateCreated.TabIndex = 2;
			this.dateCreated.Value = new System.DateTime(2000, 1, 1, 1, 1, 1, 0);
			// 
			// groupTimeEFS
			// 
			this.groupTimeEFS.Controls.AddRange(new System.Windows.Forms.Control[] {
																					   this.radioEFSNone,
																					   this.radioTimeEncrypt,
																					   this.radioTimeDecrypt});
			this.groupTimeEFS.Location = new System.Drawing.Point(352, 16);
			this.groupTimeEFS.Name = "groupTimeEFS";
			this.groupTimeEFS.Size = new System.Drawing.Size(80, 88);
			this.groupTimeEFS.TabIndex = 17;
			this.groupTimeEFS.TabStop = false;
			this.groupTimeEFS.Text = "EFS";
			// 
			// radioEFSNone
			// 
			this.radioEFSNone.Checked = true;
			this.radioEFSNone.Location = new System.Drawing.Point(8, 64);
			this.radioEFSNone.Name = "radioEFSNone";
			this.radioEFSNone.Size = new System.Drawing.Size(64, 16);
			this.radioEFSNone.TabIndex = 2;
			this.radioEFSNone.TabStop = true;
			this.radioEFSNone.Text = "None";
			// 
			// radioTimeEncrypt
			// 
			this.radioTimeEncrypt.Location = new System.Drawing.Point(8, 16);
			this.radioTimeEncrypt.Name = "radioTimeEncrypt";
			this.radioTimeEncrypt.Size = new System.Drawing.Size(64, 16);
			this.radioTimeEncrypt.TabIndex = 0;
			this.radioTimeEncrypt.Text = "Encrypt";
			// 
			// radioTimeDecrypt
			// 
			this.radioTimeDecrypt.Location = new System.Drawing.Point(8, 40);
			this.radioTimeDecrypt.Name = "radioTimeDecrypt";
			this.radioTimeDecrypt.Size = new System.Drawing.Size(64, 16);
			this.radioTimeDecrypt.TabIndex = 1;
			this.radioTimeDecrypt.Text = "Decrypt";
			// 
			// chkTAR
			// 
			this.chkTAR.Location = new System.Drawing.Point(272, 80);
			this.chkTAR.Name = "chkTAR";
			this.chkTAR.Size = new System.Drawing.Size(72, 16);
			this.chkTAR.TabIndex = 12;
			this.chkTAR.Text = "Random";
			this.chkTAR.CheckedChanged += new System.EventHandler(this.chkTAR_CheckedChanged);
			// 
			// chkTMR
			// 
			this.chkTMR.Location = new System.Drawing.Point(272, 56);
			this.chkTMR.Name = "chkTMR";
			this.chkTMR.Size = new System.Drawing.Size(72, 16);
			this.chkTMR.TabIndex = 8;
			this.chkTMR.Text = "Random";
			this.chkTMR.CheckedChanged += new System.EventHandler(this.chkTMR_CheckedChanged);
			// 
			// chkTCR
			// 
			this.chkTCR.Location = new System.Drawing.Point(272, 32);
			this.chkTCR.Name = "chkTCR";
			this.chkTCR.Size = new System.Drawing.Size(72, 16);
			this.chkTCR.TabIndex = 4;
			this.chkTCR.Text = "Random";
			this.chkTCR.CheckedChanged += new System.EventHandler(this.chkTCR_CheckedChanged);
			// 
			// btnT2000
			// 
			this.btnT2000.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnT2000.Location = new System.Drawing.Point(240, 104);
			this.btnT2000.Name = "btnT2000";
			this.btnT2000.Size = new System.Drawing.Size(40, 20);
			this.btnT2000.TabIndex = 15;
			this.btnT2000.Text = "2000";
			this.btnT2000.Click += new System.EventHandler(this.btnT2000_Click);
			// 
			// chkTDirs
			// 
			this.chkTDirs.Checked = true;
			this.chkTDirs.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkTDirs.Location = new System.Drawing.Point(8, 104);
			this.chkTDirs.Name = "chkTDirs";
			this.chkTDirs.Size = new System.Drawing.Size(120, 16);
			this.chkTDirs.TabIndex = 13;
			this.chkTDirs.Text = "Apply to directories";
			// 
			// btnTBad
			// 
			this.btnTBad.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnTBad.Location = new System.Drawing.Point(288, 104);
			this.btnTBad.Name = "btnTBad";
			this.btnTBad.Size = new System.Drawing.Size(40, 20);
			this.btnTBad.TabIndex = 16;
			this.btnTBad.Text = "Bad";
			this.btnTBad.Click += new System.EventHandler(this.btnTBad_Click);
			// 
			// btnTNow
			// 
			this.btnTNow.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnTNow.Location = new System.Drawing.Point(192, 104);
			this.btnTNow.Name = "btnTNow";
			this.btnTNow.Size = new System.Drawing.Size(40, 20);
			this.btnTNow.TabIndex = 14;
			this.btnTNow.Text = "Now";
			this.btnTNow.Click += new System.EventHandler(this.btnTNow_Click);
			// 
			// label13
			// 
			this.label13.Enabled = false;
			this.label13.Location = new System.Drawing.Point(64, 8);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(120, 16);
			this.label13.TabIndex = 1;
			this.label13.Text = "yyyy-MM-dd HH:mm:ss";
			// 
			// label12
			// 
			this.label12.Location = new System.Drawing.Point(8, 80);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(56, 16);
			this.label12.TabIndex = 9;
			this.label12.Text = "Accessed";
			// 
			// label11
			// 
			this.label11.Location = new System.Drawing.Point(8, 56);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(48, 16);
			this.label11.TabIndex = 5;
			this.label11.Text = "Modified";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(8, 32);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(48, 16);
			this.label4.TabIndex = 0;
			this.label4.Text = "Created";
			// 
			// tabResize
			// 
			this.tabResize.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(255)));
			this.tabResize.Controls.AddRange(new System.Windows.Forms.Control[] {
																				   this.btnResizeJpg,
																				   this.btnResizeBmp,
																				   this.txtImgFilter,
																				   this.label5,
																				   this.btnResizeDir,
																				   this.txtResOutDir,
																				   this.label1,
																				   this.chkResizeProps,
																				   this.btnResize100,
																				   this.label3,
																				   this.label2,
																				   this.resizePercent,
																				   this.btnResizeDef,
																				   this.lblJQuality,
																				   this.trackBarResize,
																				   this.lblResizeQuality,
																				   this.groupBox1,
																				   this.btnAll});
			this.tabResize.ForeColor = System.Drawing.Color.Black;
			this.tabResize.ImageIndex = 2;
			this.tabResize.Location = new System.Drawing.Point(4, 23);
			this.tabResize.Name = "tabResize";
			this.tabResize.Size = new System.Drawing.Size(448, 125);
			this.tabResize.TabIndex = 4;
			this.tabResize.Tag = "resize";
			this.tabResize.Text = "Resize Images";
			// 
			// btnResizeJpg
			// 
			this.btnResizeJpg.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnResizeJpg.Location = new System.Drawing.Point(368, 96);
			this.btnResizeJpg.Name = "btnResizeJpg";
			this.btnResizeJpg.Size = new System.Drawing.Size(48, 20);
			this.btnResizeJpg.TabIndex = 30;
			this.btnResizeJpg.Text = "*.jpg";
			this.btnResizeJpg.Click += new System.EventHandler(this.btnResizeJpg_Click);
			// 
			// btnResizeBmp
			// 
			this.btnResizeBmp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnResizeBmp.Location = new System.Drawing.Point(312, 96);
			this.btnResizeBmp.Name = "btnResizeBmp";
			this.btnResizeBmp.Size = new System.Drawing.Size(48, 20);
			this.btnResizeBmp.TabIndex = 29;
			this.btnResizeBmp.Text = "*.bmp";
			this.btnResizeBmp.Click += new System.EventHandler(this.btnResizeBmp_Click);
			// 
			// txtImgFilter
			// 
			this.txtImgFilter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtImgFilter.Location = new System.Drawing.Point(344, 72);
			this.txtImgFilter.Name = "txtImgFilter";
			this.txtImgFilter.Size = new System.Drawing.Size(40, 20);
			this.txtImgFilter.TabIndex = 28;
			this.txtImgFilter.Text = "*.*";
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(312, 80);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(40, 16);
			this.label5.TabIndex = 27;
			this.label5.Text = "Filter";
			// 
			// btnResizeDir
			// 
			this.btnResizeDir.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnResizeDir.Location = new System.Drawing.Point(280, 96);
			this.btnResizeDir.Name = "btnResizeDir";
			this.btnResizeDir.Size = new System.Drawing.Size(24, 20);
			this.btnResizeDir.TabIndex = 26;
			this.btnResizeDir.Text = "...";
			this.btnResizeDir.Click += new System.EventHandler(this.btnResizeDir_Click);
			// 
			// txtResOutDir
			// 
			this.txtResOutDir.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtResOutDir.Location = new System.Drawing.Point(112, 96);
			this.txtResOutDir.Name = "txtResOutDir";
			this.txtResOutDir.Size = new System.Drawing.Size(168, 20);
			this.txtResOutDir.TabIndex = 25;
			this.txtResOutDir.Text = "";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 104);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(88, 16);
			this.label1.TabIndex = 24;
			this.label1.Text = "Output directory";
			// 
			// chkResizeProps
			// 
			this.chkResizeProps.Checked = true;
			this.chkResizeProps.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkResizeProps.Location = new System.Drawing.Point(320, 40);
			this.chkResizeProps.Name = "chkResizeProps";
			this.chkResizeProps.Size = new System.Drawing.Size(120, 16);
			this.chkResizeProps.TabIndex = 20;
			this.chkResizeProps.Text = "Remove properties";
			// 
			// btnResize100
			// 
			this.btnResize100.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnResize100.Location = new System.Drawing.Point(408, 8);
			this.btnResize100.Name = "btnResize100";
			this.btnResize100.Size = new System.Drawing.Size(32, 20);
			this.btnResize100.TabIndex = 19;
			this.btnResize100.Text = "100";
			this.btnResize100.Click += new System.EventHandler(this.btnResize100_Click);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(392, 16);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(16, 16);
			this.label3.TabIndex = 18;
			this.label3.Text = "%";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(312, 16);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(40, 16);
			this.label2.TabIndex = 16;
			this.label2.Text = "Resize";
			// 
			// resizePercent
			// 
			this.resizePercent.Location = new System.Drawing.Point(352, 8);
			this.resizePercent.Minimum = new System.Decimal(new int[] {
																		  5,
																		  0,
																		  0,
																		  0});
			this.resizePercent.Name = "resizePercent";
			this.resizePercent.Size = new System.Drawing.Size(40, 20);
			this.resizePercent.TabIndex = 17;
			this.resizePercent.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.resizePercent.Value = new System.Decimal(new int[] {
																		100,
																		0,
																		0,
																		0});
			// 
			// btnResizeDef
			// 
			this.btnResizeDef.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnResizeDef.Location = new System.Drawing.Point(112, 48);
			this.btnResizeDef.Name = "btnResizeDef";
			this.btnResizeDef.Size = new System.Drawing.Size(32, 20);
			this.btnResizeDef.TabIndex = 8;
			this.btnResizeDef.Text = "80";
			this.btnResizeDef.Click += new System.EventHandler(this.btnResizeDef_Click);
			// 
			// lblJQuality
			// 
			this.lblJQuality.Location = new System.Drawing.Point(272, 8);
			this.lblJQuality.Name = "lblJQuality";
			this.lblJQuality.Size = new System.Drawing.Size(32, 16);
			this.lblJQuality.TabIndex = 9;
			this.lblJQuality.Text = "80";
			this.lblJQuality.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// trackBarResize
			// 
			this.trackBarResize.LargeChange = 10;
			this.trackBarResize.Location = new System.Drawing.Point(112, 24);
			this.trackBarResize.Maximum = 100;
			this.trackBarResize.Minimum = 1;
			this.trackBarResize.Name = "trackBarResize";
			this.trackBarResize.Size = new System.Drawing.Size(200, 42);
			this.trackBarResize.TabIndex = 7;
			this.trackBarResize.TickStyle = System.Windows.Forms.TickStyle.None;
			this.trackBarResize.Value = 80;
			this.trackBarResize.Scroll += new System.EventHandler(this.trackBarResize_Scroll);
			// 
			// lblResizeQuality
			// 
			this.lblResizeQuality.Location = new System.Drawing.Point(112, 8);
			this.lblResizeQuality.Name = "lblResizeQuality";
			this.lblResizeQuality.Size = new System.Drawing.Size(160, 16);
			this.lblResizeQuality.TabIndex = 6;
			this.lblResizeQuality.Text = "Output image quality (1 - 100)";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.radioResizeTheSame,
																					this.radioResizeGIF,
																					this.radioResizeJPEG});
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(96, 88);
			this.groupBox1.TabIndex = 5;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Output format";
			// 
			// radioResizeTheSame
			// 
			this.radioResizeTheSame.Location = new System.Drawing.Point(8, 16);
			this.radioResizeTheSame.Name = "radioResizeTheSame";
			this.radioResizeTheSame.Size = new System.Drawing.Size(72, 16);
			this.radioResizeTheSame.TabIndex = 2;
			this.radioResizeTheSame.Text = "The same";
			this.radioResizeTheSame.CheckedChanged += new System.EventHandler(this.radioResizeTheSame_CheckedChanged);
			// 
			// radioResizeGIF
			// 
			this.radioResizeGIF.Location = new System.Drawing.Point(8, 64);
			this.radioResizeGIF.Name = "radioResizeGIF";
			this.radioResizeGIF.Size = new System.Drawing.Size(48, 16);
			this.radioResizeGIF.TabIndex = 1;
			this.radioResizeGIF.Text = "GIF";
			// 
			// radioResizeJPEG
			// 
			this.radioResizeJPEG.Checked = true;
			this.radioResizeJPEG.Location = new System.Drawing.Point(8, 40);
			this.radioResizeJPEG.Name = "radioResizeJPEG";
			this.radioResizeJPEG.Size = new System.Drawing.Size(56, 16);
			this.radioResizeJPEG.TabIndex = 0;
			this.radioResizeJPEG.TabStop = true;
			this.radioResizeJPEG.Text = "JPEG";
			// 
			// btnAll
			// 
			this.btnAll.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnAll.Location = new System.Drawing.Point(384, 72);
			this.btnAll.Name = "btnAll";
			this.btnAll.Size = new System.Drawing.Size(32, 20);
			this.btnAll.TabIndex = 8;
			this.btnAll.Text = "All";
			this.btnAll.Click += new System.EventHandler(this.btnAll_Click);
			// 
			// txtStatus
			// 
			this.txtStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txtStatus.Location = new System.Drawing.Point(50, 282);
			this.txtStatus.Name = "txtStatus";
			this.txtStatus.ReadOnly = true;
			this.txtStatus.Size = new System.Drawing.Size(467, 20);
			this.txtStatus.TabIndex = 11;
			this.txtStatus.Text = "";
			// 
			// btnStart
			// 
			this.btnStart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnStart.ContextMenu = this.contextMenuExit;
			this.btnStart.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnStart.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.btnStart.ForeColor = System.Drawing.Color.Black;
			this.btnStart.Location = new System.Drawing.Point(416, 192);
			this.btnStart.Name = "btnStart";
			this.btnStart.Size = new System.Drawing.Size(96, 20);
			this.btnStart.TabIndex = 9;
			this.btnStart.Tag = "start";
			this.btnStart.Text = "Information";
			this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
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
			this.mnuExit.Text = "Exit Kestrel Archiver";
			this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
			// 
			// txtDir
			// 
			this.txtDir.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txtDir.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtDir.Location = new System.Drawing.Point(104, 8);
			this.txtDir.Name = "txtDir";
			this.txtDir.Size = new System.Drawing.Size(384, 20);
			this.txtDir.TabIndex = 1;
			this.txtDir.Text = "";
			// 
			// btnDir
			// 
			this.btnDir.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnDir.ContextMenu = this.iconContextMenuDir;
			this.btnDir.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnDir.Image = ((System.Drawing.Image)(resources.GetObject("btnDir.Image")));
			this.btnDir.Location = new System.Drawing.Point(487, 8);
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
			// chkRecursive
			// 
			this.chkRecursive.Checked = true;
			this.chkRecursive.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkRecursive.ForeColor = System.Drawing.Color.Black;
			this.chkRecursive.Location = new System.Drawing.Point(56, 192);
			this.chkRecursive.Name = "chkRecursive";
			this.chkRecursive.Size = new System.Drawing.Size(104, 16);
			this.chkRecursive.TabIndex = 4;
			this.chkRecursive.Text = "Process subdirs";
			// 
			// panelMargin
			// 
			this.panelMargin.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelMargin.BackgroundImage")));
			this.panelMargin.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.txtPView,
																					  this.btnCACompare,
																					  this.btnCABSort,
																					  this.btnCA3,
																					  this.pictureBoxCA,
																					  this.btnExit,
																					  this.btnCA2,
																					  this.btnCA1});
			this.panelMargin.Dock = System.Windows.Forms.DockStyle.Left;
			this.panelMargin.Name = "panelMargin";
			this.panelMargin.Size = new System.Drawing.Size(50, 303);
			this.panelMargin.TabIndex = 12;
			// 
			// txtPView
			// 
			this.txtPView.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.txtPView.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.txtPView.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
			this.txtPView.Location = new System.Drawing.Point(0, 285);
			this.txtPView.Name = "txtPView";
			this.txtPView.Size = new System.Drawing.Size(50, 18);
			this.txtPView.TabIndex = 30;
			this.txtPView.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.toolTip1.SetToolTip(this.txtPView, "Processor usage in %");
			// 
			// btnCACompare
			// 
			this.btnCACompare.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.btnCACompare.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnCACompare.Location = new System.Drawing.Point(8, 136);
			this.btnCACompare.Name = "btnCACompare";
			this.btnCACompare.Size = new System.Drawing.Size(24, 24);
			this.btnCACompare.TabIndex = 3;
			this.toolTip1.SetToolTip(this.btnCACompare, "Change Action to File Compare");
			this.btnCACompare.Click += new System.EventHandler(this.btnCACompare_Click);
			// 
			// btnCABSort
			// 
			this.btnCABSort.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.btnCABSort.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnCABSort.Location = new System.Drawing.Point(8, 168);
			this.btnCABSort.Name = "btnCABSort";
			this.btnCABSort.Size = new System.Drawing.Size(24, 24);
			this.btnCABSort.TabIndex = 4;
			this.toolTip1.SetToolTip(this.btnCABSort, "Change Action to Group Files");
			this.btnCABSort.Click += new System.EventHandler(this.btnCABSort_Click);
			// 
			// btnCA3
			// 
			this.btnCA3.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.btnCA3.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnCA3.Location = new System.Drawing.Point(8, 104);
			this.btnCA3.Name = "btnCA3";
			this.btnCA3.Size = new System.Drawing.Size(24, 24);
			this.btnCA3.TabIndex = 2;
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
			this.pictureBoxCA.TabIndex = 29;
			this.pictureBoxCA.TabStop = false;
			// 
			// btnExit
			// 
			this.btnExit.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.btnExit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnExit.Location = new System.Drawing.Point(8, 200);
			this.btnExit.Name = "btnExit";
			this.btnExit.Size = new System.Drawing.Size(24, 24);
			this.btnExit.TabIndex = 5;
			this.toolTip1.SetToolTip(this.btnExit, "Exit Kestrel Archiver");
			this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
			// 
			// btnCA2
			// 
			this.btnCA2.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.btnCA2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnCA2.Location = new System.Drawing.Point(8, 72);
			this.btnCA2.Name = "btnCA2";
			this.btnCA2.Size = new System.Drawing.Size(24, 24);
			this.btnCA2.TabIndex = 1;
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
			this.btnCA1.TabIndex = 0;
			this.toolTip1.SetToolTip(this.btnCA1, "Change action to Create Archive");
			this.btnCA1.Click += new System.EventHandler(this.btnCA1_Click);
			// 
			// chkStopOnError
			// 
			this.chkStopOnError.ForeColor = System.Drawing.Color.Black;
			this.chkStopOnError.Location = new System.Drawing.Point(184, 192);
			this.chkStopOnError.Name = "chkStopOnError";
			this.chkStopOnError.Size = new System.Drawing.Size(96, 16);
			this.chkStopOnError.TabIndex = 5;
			this.chkStopOnError.Text = "Stop on error";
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
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth16Bit;
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// DirTools
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(255)));
			this.ClientSize = new System.Drawing.Size(517, 303);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.chkStopOnError,
																		  this.panelMargin,
																		  this.chkRecursive,
																		  this.btnDir,
																		  this.txtDir,
																		  this.btnStart,
																		  this.txtStatus,
																		  this.tabControl,
																		  this.txtLog,
																		  this.label6});
			this.KeyPreview = true;
			this.MinimumSize = new System.Drawing.Size(525, 330);
			this.Name = "DirTools";
			this.Text = "Directory Utilities";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.DirTools_Closing);
			this.Load += new System.EventHandler(this.DirTools_Load);
			this.tabControl.ResumeLayout(false);
			this.tabInfo.ResumeLayout(false);
			this.tabTime.ResumeLayout(false);
			this.groupTimeEFS.ResumeLayout(false);
			this.tabResize.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.resizePercent)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarResize)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.panelMargin.ResumeLayout(false);
			this.ResumeLayout(false);

			}
		// ----------------------


		internal void Log(string s)
			{
			// Log, LogCol, Log2, LogReplace and LogStatus are internal so other classes in the
			// assembly can write into this form's boxes; Log and LogCol differ only in the extra
			// true passed to LogMan.LogText.
			LogMan.LogText(txtLog, s);
			}
		internal void LogCol(string s)
			{
			LogMan.LogText(txtLog, s, true);
			}
		internal void Log2(string s)
			{
			// Appends the text as given, bypassing LogMan.
			txtLog.AppendText(s);
			}
		internal void LogReplace(string s)
			{
			// A null leaves the current text untouched, while an empty string clears it, as
			// ValidateData does.
			if(s != null)
				txtLog.Text = s;
			}
		/// <summary>
		/// Like LogReplace, a null is ignored and an empty string clears the status box.
		/// </summary>
		internal void LogStatus(string s)
			{
			if(s != null)
				txtStatus.Text = s;
			}				


		/// <summary>
		/// In the "start" state this runs Start, and in the "stop" state it stops the runner; a
		/// successful Start leaves the form locked with the button reading Stop.
		/// </summary>
		private void btnStart_Click(object sender, System.EventArgs e)
			{
			try
				{
				// The Tag, not the caption, tells the two states apart, because the caption
				// changes with the selected tab.
				if(btnStart.Tag.Equals("start") == true)
					{
					// A false return means the user declined. Stop is then a no-op on the null
					// runner and OnEnd unlocks the controls, with finally making sure OnEnd runs
					// even if Stop throws.
					if(Start() == false) 
						{
						try
							{ Stop() ; }
						finally
							{ OnEnd(); }

						return;
						}
					}
				else
					{
					// In the "stop" state with no runner left, the form only needs unlocking.
					if(process == null) 
						{
						OnEnd();
						return ;
						}

					// The form is not unlocked here, so the button can still read Stop; on the
					// next click process is null and the branch above only unlocks.
					Stop() ;
					}
				}

			catch (Exception e1)
				{
				// Errors from Start, including the missing-directory exception from ValidateData,
				// end here: the message goes to the log and the form returns to its idle state.
				LogMan.LogText(txtLog, "# Error: " + e1.Message, true);
				// Start may have left a runner that was created but never started, for example
				// when an action's own ValidateData throws, so it is dropped here.
				Stop();
				// OnEnd may already have run inside Start's catch, and calling it again restores
				// the same saved caption.
				OnEnd();
				}

			}
		// ---------------------------------------
	

		bool ContinueAction()
			{
			// The recursion line appears only while chkRecursive is visible. startText was
			// captured by EnableAll(false), so it holds the tab caption, for example "Information
			// " after a tab switch.
			string msg =  "About to apply action [" + startText + "] to directory:\n\n"
					+ txtDir.Text  + "\n" 
					+ ((chkRecursive.Visible) ? "\n| Process sub directories (recursive): " + Bool2Str(chkRecursive.Checked) : string.Empty)
					+ "\n\nDo you want to continue?";

			// The title repeats startText, so with the Resize tab selected it reads "Action:
			// Resize Images " with the trailing space kept.
			DialogResult res = System.Windows.Forms.MessageBox.Show(this, msg, "Action: " + startText,
					System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning) ;
		
			// Closing the box in any way other than Yes counts as No.
			return (res == DialogResult.Yes) ? true : false ;
			}
		// -----------------------------------

		internal static string Bool2Str(bool b)
			{
			// Returns the same text as b.ToString(), "True" or "False"; being internal and static,
			// other classes can call it without an instance.
			if(b == true)
				return "True";

			return "False";
			}

		/// <summary>
		/// Reports failure by throwing instead of returning a flag, and it checks only that the
		/// folder exists; tab options are checked by each action's own ValidateData.
		/// </summary>
		void ValidateData()
			{			
			// Both boxes are cleared before the check, so after a failed check only the error
			// logged afterwards remains.
			LogStatus(string.Empty) ;
			LogReplace(string.Empty);

			// The trimmed path is written back so the confirmation text and SetProcessData use it,
			// but the window title was already set from the untrimmed text by EnableAll(false).
			txtDir.Text = txtDir.Text.Trim() ;
			// Directory.Exists returns false for an empty path, so an empty box also throws.
			if(Directory.Exists(txtDir.Text.Trim()) == false)
				throw new Exception("Input directory missing or not found: " + txtDir.Text);

			// A blank filter is reset to "*.*", so GetResizeAction never passes an empty pattern.
			if(txtImgFilter.Text.Trim().Length <= 0)
				txtImgFilter.Text = "*.*";
			}
	

		/// <summary>
		/// Returns true once the runner has been started and false when the user declines; every
		/// other failure leaves as an exception.
		/// </summary>
		bool Start()
			{
			try
				{
				// Any earlier runner is stopped first, so two never run at once.
				Stop();

				txtLog.Focus();
				// Must come before ContinueAction, because it copies the button caption into
				// startText, which the dialog shows.
				EnableAll(false);	
				
				// This throws after the controls are locked, which is why the catch below has to
				// unlock them.
				ValidateData();

				// The runner is created only after the folder check passes, so a missing folder
				// leaves process null.
				process = new ProcessAction(this);
				// Order matters here. SetProcessData writes the default "*.*" pattern and
				// GetAction may overwrite it, as the resize builder does. GetResizeAction also
				// needs process to be non-null.
				SetProcessData();		
				DAction action = GetAction();
				
				// Declining drops the runner before it starts, and the action built above is
				// discarded.
				if(ContinueAction() == false)
					{
					process = null ;					
					return false;
					}
				
				// The action is attached only after the user confirms, so a declined job never
				// sees it.
				process.Action = action ;
				txtLog.Focus();
				process.Start();
				}
			catch (Exception e) // error
				{							
				// Unlocks the form and rethrows, so btnStart_Click logs the message.
				OnEnd();
				throw e;
				}

			return true;
			}
		// ------------------------------------


		void Stop()
			{
			// With no runner this does nothing, so repeated calls, as on btnStart_Click's error
			// path, have no effect.
			if(process != null)
				{
				process.Stop();
				// The field is cleared only after process.Stop returns, so if that call throws,
				// process still holds the runner.
				process = null;
				}				
			}
		// --------------------------------------


		internal void OnEnd()
			{
			// Also restores btnStart's caption and its "start" Tag through EnableAll(true). Being
			// internal, it can be called from outside the form once a job ends.
			EnableAll(true);		
			txtLog.Focus();
			}
		// --------------------------------


		void SetProcessData()
			{
			// Only the options shared by all tabs are copied here; tab-specific settings go into
			// the action.
			if(process == null) return;

			process.startDir = txtDir.Text.Trim();
			process.filePattern = "*.*" ;
			process.recursive = chkRecursive.Checked;
			process.stopOnError = chkStopOnError.Checked;
			// This sets parent even though the ProcessAction constructor already received this
			// form.
			process.parent = this;
			}	

		
		/// <summary>
		/// Passing false locks the inputs and passing true unlocks them. btnStart is never disabled
		/// here, because it has to stay clickable to act as Stop.
		/// </summary>
		void EnableAll(bool on)
			{
			mnuClearLog.Enabled = on;

			chkRecursive.Enabled = on ;
			chkStopOnError.Enabled = on ;

			tabControl.Enabled = on;
			txtDir.Enabled = on;
			btnDir.Enabled = on;
			btnAll.Enabled = on;

			if(on)
				{
				// The two branches must stay paired. The false branch saves the caption in
				// startText before replacing it with "Stop", and the true branch puts it back, so
				// calling EnableAll(true) without a prior false would restore an empty or stale
				// caption.
				btnStart.Text = startText;
				btnStart.Tag = "start";
				// While locked, the title reads "DU - " followed by the folder text, and this puts
				// the fixed title back.
				Text = "Directory Utilities";
				}
			else
				{
				startText = btnStart.Text;
				btnStart.Text = "Stop";
				btnStart.Tag = "stop";
				Text = "DU - " + txtDir.Text;
				}

			// The side buttons that open other tools are locked and unlocked along with the
			// inputs.
			btnCA1.Enabled = on ;
			btnCA2.Enabled = on ;
			btnCA3.Enabled = on ;
			btnCABSort.Enabled = on ;
			btnCACompare.Enabled = on ;
		}
		// -----------------------------------------------


		private void tabControl_SelectedIndexChanged(object sender, System.EventArgs e)
			{
			// The trailing space is part of the caption and so of the startText shown in the
			// dialog.
			btnStart.Text = tabControl.TabPages[tabControl.SelectedIndex].Text + " ";

			// Resets the general options on every tab change; the tab control is disabled while a
			// job runs, so this cannot fire mid-job.
			EnableAllGens();	
			}
		// -------------------------------

		void EnableAllGens()
			{
			// ContinueAction adds the recursion line only while this box is visible.
			chkRecursive.Visible = true;

			chkStopOnError.Enabled = true ;

			EnablePattern(true) ;			
			}
		// ----------------------------

		void EnablePattern(bool on)
			{
			
			}
		// --------------------


		DAction GetAction()
			{
			// Every case either assigns the action or throws, so it is never null when ParentForm
			// is set.
			DAction action = null;
			// The selected tab's Tag picks the builder. Any other Tag throws, and btnStart_Click
			// logs that as an error.
			switch((string)tabControl.TabPages[tabControl.SelectedIndex].Tag)
				{
				case "info": action = GetInfoAction() ; break;
				case "time": action = GetTimeAction() ; break;
				
				case "resize" : action = GetResizeAction() ; break;

				default: throw new Exception("application error");  
				}
			// Every action gets this form as its parent and validates its own settings; a failure
			// throws out of Start before the confirmation dialog appears.
			action.ParentForm = this;
			// This runs after SetProcessData, so when the check throws, process is still set until
			// btnStart_Click's catch calls Stop on the unstarted runner.
			action.ValidateData();
			return action;
			}
		// -------------------------------------


		DAction GetInfoAction()
			{
			// Copies the Information tab's boxes into a new InfoAction.
			InfoAction ia = new InfoAction();
			ia.reportTime = chkInfoTime.Checked;

			// Empty folders are always listed; only opening them in the file wiper is optional.
			ia.listEmptyDirs = true ;

			ia.openFileWiper = chkInfoList.Checked;

			// SelectedItem is read only when time reporting is on. DirTools_Load preselects an
			// item, so it is not null here.
			if(ia.reportTime == true)
				ia.res = cmbInfoTimeRes.SelectedItem.ToString();
	
			return ia; 
			}
		// -------------------------------------
		
		
		DAction GetTimeAction()
			{
			TimeAction ta = new TimeAction();

			// Taken from the "Apply to directories" box on the EFS / Time tab.
			ta.applyDir = chkTDirs.Checked;

			// A checked "No change" box clears the matching set flag. For the created time, a
			// checked Random box gives rC = true. With both boxes unchecked, dateCreated is copied
			// into cTime. With only "No change" checked, neither rC nor cTime is assigned.
			ta.setC = !chkTNCC.Checked;
			ta.setM = !chkTNCM.Checked;
			ta.setA = !chkTNCA.Checked;

			// our flags...
			if(chkTCR.Checked == true)
				{
				ta.rC = true;
				}
			else if(ta.setC == true)
				ta.cTime = dateCreated.Value;	

			// Modified and accessed times follow the same rules as created; for example, with both
			// of the modified boxes unchecked, dateMod.Value is copied into mTime.
			if(chkTMR.Checked == true)
				{
				ta.rM = true;
				}
			else if(ta.setM == true)
				ta.mTime = dateMod.Value;

			if(chkTAR.Checked == true)
				{
				ta.rA = true;
				}
			else if(ta.setA == true)
				ta.aTime = dateAccess.Value;
	
			// EFS
			ta.decryptEFS = radioTimeDecrypt.Checked;
			// The radio buttons are exclusive, so at most one of decryptEFS and encryptEFS is
			// true; "None" leaves both false.
			if(ta.decryptEFS == false) ta.encryptEFS = radioTimeEncrypt.Checked;

			return ta; 
			}
		// ----------------------------
		
		
		DAction GetResizeAction()
			{
			// Overwrites the "*.*" pattern set by SetProcessData, so it must run after it. format
			// is -1 for "The same", 0 for JPEG and 1 for GIF.
			ResizeAction ra = new ResizeAction();
	
			// always override the default patterns
			process.filePattern = txtImgFilter.Text.Trim();		

			// output options
			if(radioResizeTheSame.Checked == true)
				ra.format = -1;
			else
				ra.format = (radioResizeJPEG.Checked == true) ? 0 : 1;

			// An empty output directory is passed through as an empty string. quality is copied
			// even while the track bar is disabled.
			ra.outDir = txtResOutDir.Text.Trim();

			// The track bar range is 1 to 100, so quality stays within that range.
			ra.quality = trackBarResize.Value;
			// The cast truncates any fraction. The designer sets Minimum to 5 and leaves Maximum
			// at its default of 100, so the clamp below matches the control's own range.
			ra.scale =  (int) resizePercent.Value;
			ra.removeProperties = chkResizeProps.Checked;

			// boundaries ...
			if(ra.scale > 100) 
				ra.scale = 100 ;
			else if (ra.scale < 5)
				ra.scale = 5 ;

			// The scale is kept within 5 to 100 and written back, so the box shows the value
			// actually used; a value above 100 would be stored as 100.
			resizePercent.Value = ra.scale ;

			return ra; 	
			}
		// -----------------

		private void btnDir_Click(object sender, System.EventArgs e)
			{
			// Errors from the folder picker appear in a message box rather than in the log.
			try
				{				
				// A null result leaves the path unchanged.
				string sel = DirSelect.GetDir(null, null, this);
				if(sel != null)
					txtDir.Text = sel;
				}
			catch (Exception e2)
				{
				Utils.ShowError(this, e2.Message);
				}
			}
		// -----------------------------------

		private void btnAll_Click(object sender, System.EventArgs e)
			{
			// Resets the image filter to match every file; this button sits on the Resize tab and
			// is locked by EnableAll.
			txtImgFilter.Text = "*.*" ;
			}

		private void btnResizeBmp_Click(object sender, System.EventArgs e)
			{
			txtImgFilter.Text = "*.bmp" ;
			}

		private void btnResizeJpg_Click(object sender, System.EventArgs e)
			{
			txtImgFilter.Text = "*.jpg" ;
			}
		
		private void DirTools_Closing(object sender, System.ComponentModel.CancelEventArgs e)
			{
			// Stops both the runner and the processor view, so neither keeps working after the
			// form closes.
			Stop();

			if(pView != null)
				{
				pView.Stop();
				pView = null ;
				}
			}
		// ------------------------


		void InitTimes(DateTime dt)
			{
			// All three pickers get one value, and the No change and Random boxes are left as they
			// are.
			dateCreated.Value = dt;
			dateMod.Value = dt;
			dateAccess.Value = dt;
			}

		private void btnTNow_Click(object sender, System.EventArgs e)
			{
			// Uses the local clock time.
			InitTimes( DateTime.Now) ;
			}

		private void btnT2000_Click(object sender, System.EventArgs e)
			{
			// The same value the designer gives the three pickers by default.
			InitTimes( new DateTime(2000, 1, 1, 1, 1, 1)) ;
			}

		private void btnTBad_Click(object sender, System.EventArgs e)
			{
			InitTimes( new DateTime(1900, 1, 1, 1, 1, 1)) ;
			}

		private void DirTools_Load(object sender, System.EventArgs e)
			{
			// Index 3 is "Month" in the list Minute, Hour, Day, Month, Year.
			cmbInfoTimeRes.SelectedIndex = 3 ;
			// Repaints the form before the ProcessorView starts writing into txtPView.
			this.Refresh();

			pView = new ProcessorView(txtPView);
			pView.Start();
			}
		// ----------------------------

		private void chkTCR_CheckedChanged(object sender, System.EventArgs e)
			{
			// Random greys out the fixed date and its "No change" box, because GetTimeAction does
			// not copy the picker's date while Random is checked.
			chkTNCC.Enabled = dateCreated.Enabled =  !chkTCR.Checked;		
			}

		private void chkTMR_CheckedChanged(object sender, System.EventArgs e)
			{
			// Same as the created-time handler, but for the modified time.
			chkTNCM.Enabled = dateMod.Enabled =  !chkTMR.Checked;		
			}

		private void chkTAR_CheckedChanged(object sender, System.EventArgs e)
			{
			// Same as the created-time handler, but for the accessed time.
			chkTNCA.Enabled = dateAccess.Enabled =  !chkTAR.Checked;	
			}

		private void chkInfoTime_CheckedChanged(object sender, System.EventArgs e)
			{
			// The resolution controls follow the "Report time" box.
			lblTimeRes.Enabled = cmbInfoTimeRes.Enabled = chkInfoTime.Checked;		
			}
		// ---------------------------

		private void btnExit_Click(object sender, System.EventArgs e)
			{
			// Exits the whole application through the main form, not just this window;
			// mnuExit_Click does the same.
			Utils.mainForm.ExitApp() ;
			}


		ArrayList GetToolFiles()
			{
			// Yields an empty list when no folder is entered, otherwise a single trimmed path.
			ArrayList ar = new ArrayList(1) ;
			// For example, a box holding "  D:\work  " gives a list with the single entry
			// "D:\work".
			if(txtDir.Text.Trim().Equals(string.Empty) == false)
				ar.Add(txtDir.Text.Trim()) ;
			
			return ar ;
			}


		private void btnCA1_Click(object sender, System.EventArgs e)
			{
			// Opens the Create tool on the current folder in MODE_CREATE and keeps this form open;
			// btnCA2 and btnCA3 differ only in the mode constant.
			Create.ShowTool(this, null, null, GetToolFiles() , Create.MODE_CREATE, false) ;
			}

		private void btnCA2_Click(object sender, System.EventArgs e)
			{
			Create.ShowTool(this, null, null, GetToolFiles(), Create.MODE_DELETE, false) ;
			}

		private void btnCA3_Click(object sender, System.EventArgs e)
			{
			Create.ShowTool(this, null, null, GetToolFiles(), Create.MODE_ENCRYPT, false) ;
			}

		private void btnCABSort_Click(object sender, System.EventArgs e)
			{
			// Hands the folder to the grouping form and closes this one; the compare handler below
			// does the same with FileCompare.
			BSortDir bSort = new BSortDir() ;
			// The path is copied untrimmed, unlike GetToolFiles, which trims it.
			bSort.txtDir.Text = this.txtDir.Text ;
			bSort.Show();
			Close() ;    // self - close
			}

		private void btnCACompare_Click(object sender, System.EventArgs e)
			{
			FileCompare fc = new FileCompare();
			// FileCompare receives the path through Add, also untrimmed.
			fc.Add(this.txtDir.Text) ;
			fc.Show() ;
			this.Close();
			}
		// --------------


		private void mnuClearLog_Click(object sender, System.EventArgs e)
			{
			// EnableAll disables this menu item while a job runs, so the boxes can be cleared only
			// between jobs.
			txtLog.Clear();
			txtStatus.Clear();
			}

		private void mnuExit_Click(object sender, System.EventArgs e)
			{
			Utils.mainForm.ExitApp() ;
			}
		// ---------------------


		// --- image data -----
		private void btnResize100_Click(object sender, System.EventArgs e)
			{
			// DecimalPlaces is reset to 0 along with the value.
			resizePercent.DecimalPlaces = 0;
			resizePercent.Value = 100;
			}

		private void btnResizeDef_Click(object sender, System.EventArgs e)
			{
			// Both are set, because TrackBar.Scroll is raised only by user movement and not by
			// assigning Value.
			trackBarResize.Value =  80;
			lblJQuality.Text = "80";
			}

		private void btnResizeDir_Click(object sender, System.EventArgs e)
			{
			try
				{				
				// Uses the same picker as btnDir_Click but fills the output directory box; a null
				// result leaves that box unchanged.
				string sel = DirSelect.GetDir(null, null, this);
				if(sel != null)
					txtResOutDir.Text = sel;
				}
			catch (Exception e2)
				{
				Utils.ShowError(this, e2.Message);
				}
			}

		private void trackBarResize_Scroll(object sender, System.EventArgs e)
			{
			// Keeps the label in step with the user's dragging; code that sets Value has to update
			// the label itself, as btnResizeDef_Click does.
			lblJQuality.Text = trackBarResize.Value.ToString() ;
			}

		private void radioResizeTheSame_CheckedChanged(object sender, System.EventArgs e)
			{
			// The quality controls are greyed out when the format is kept, though GetResizeAction
			// still copies the track bar value.
			lblResizeQuality.Enabled = !radioResizeTheSame.Checked;
			// The designer checks JPEG at startup, so these controls start enabled.
			lblJQuality.Enabled = !radioResizeTheSame.Checked;
			trackBarResize.Enabled = !radioResizeTheSame.Checked;
			btnResizeDef.Enabled = !radioResizeTheSame.Checked;
			}
		// --- end of image stuff ------

		private void mnuOpenDirHistory_Click(object sender, System.EventArgs e)
			{
			try
				{
				// Any error from the history lookup is ignored, and a null result leaves the path
				// as it is.
				string dir = DirMan.GetHistoryDir(this);
				if(dir != null)
					txtDir.Text = dir ;
				}
			catch 
				{}
			
			}
	}
	}
