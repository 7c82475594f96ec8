/*
 * Cuts one file into consecutive parts of a fixed byte length, each named after the source file
 * plus a three-digit number, and writes them to the source folder or a chosen one. The part size
 * comes from the combo box, or from the numeric box when "Other" is picked, and is scaled by the
 * KB/MB radio buttons. btnSplit_Click checks the input, disables the controls and calls Split,
 * which copies one part at a time from a single open source stream. btnPieces_Click repeats the
 * same arithmetic to report a part count without writing anything. A ProcessorView started on Load
 * and stopped on Closing fills txtPView, and the side buttons hand the current file to
 * Create.ShowTool in another mode.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

using belteren;
using ralrarex.vbmenu;

namespace ralrarex
{
	public sealed class SplitFile : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Button button2;
		private System.Windows.Forms.ComboBox cmbSize;
		private System.Windows.Forms.NumericUpDown numSize;
		private System.Windows.Forms.Button btnOpen;
		private System.Windows.Forms.TextBox txtFile;
		private System.Windows.Forms.Button btnSplit;
		private System.Windows.Forms.RadioButton radioKB;
		private System.Windows.Forms.RadioButton radioMB;
    private System.Windows.Forms.Button btnOutDir;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox txtDir;
		private System.Windows.Forms.Panel panelMargin;
		private System.Windows.Forms.Button btnPieces;
		private MListView lstLog;
		private System.Windows.Forms.ColumnHeader Data;
		private vbmenu.IconContextMenu contextMenu2;
		private vbmenu.IconMenuItem mnuClearLog;
		private vbmenu.IconContextMenu contextMenuExit;
		private vbmenu.IconMenuItem mnuExit;
    private Button btnCA3;
		private PictureBox pictureBoxCA;
    private Button btnExit;
    private Button btnCA2;
    private Button btnCA1;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.ProgressBar progressBar;
		private vbmenu.IconContextMenu iconContextMenuDir;
		private vbmenu.IconMenuItem mnuOpenDirHistory;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// The last chosen path, passed by ref to Utils.GetFileOpen as its starting point and then
		/// overwritten with the result, which can be null.
		/// </summary>
		string lastFile = string.Empty;

		/// <summary>
		/// Created in SplitFile_Load and reset to null in SplitFile_Closing after Stop, so it is
		/// non-null only while the form is open.
		/// </summary>
		private ProcessorView pView = null;
		private System.Windows.Forms.Label txtPView;

		public SplitFile()
		{
			InitializeComponent();
			
			// Index 1 is "1.4", so with MB checked the default part is 1.4 * 1024 = 1433.6 KB,
			// which btnSplit_Click truncates to 1433 KB.
			cmbSize.SelectedIndex = 1;
			// Reads the main form's icon, so Utils.mainForm must already be set when this dialog
			// is constructed.
			this.Icon = Utils.mainForm.Icon;

			btnSplit.Image = Utils.GetMenuImage( (int)Utils.MenuItems.compress ); 

      // The designer leaves IconImageList null on these three menus, so their icons depend on
      // these assignments.
      contextMenu2.IconImageList = Utils.mainForm.imageListMenu; 
      contextMenuExit.IconImageList = Utils.mainForm.imageListMenu; 


      iconContextMenuDir.IconImageList = Utils.mainForm.imageListMenu; 

			pictureBoxCA.Image = Utils.GetMenuImage( (int)Utils.MenuItems.compress ); 

			btnCA1.Image = Utils.GetMenuImage( (int)Utils.MenuItems.add ); 
			btnCA2.Image = Utils.GetMenuImage( (int)Utils.MenuItems.delete ); 
			btnCA3.Image = Utils.GetMenuImage( (int)Utils.MenuItems.encrypt ); 
			btnExit.Image = Utils.GetMenuImage( (int)Utils.MenuItems.exit_ ); 
		}

        /// <summary>
        /// KeyPreview is set, so the form sees keys before its controls: Escape closes the dialog
        /// and Enter runs a split as if Split were clicked.
        /// </summary>
        protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Escape:
                    {
                        this.Close();
                        break;
                    }
                case Keys.Enter:
                    {
                        // PerformClick goes through btnSplit_Click, so Enter gets the same checks,
                        // logging and enable/disable handling as a mouse click.
                        btnSplit.PerformClick();
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }


		/// <summary>
		/// components owns toolTip1, which is created with it in InitializeComponent, so disposing
		/// it also disposes the tooltip.
		/// </summary>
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
		/// Wires every event handler used below and sets the start state: radioMB checked, numSize
		/// hidden with range 1 to 9999, and KeyPreview on for OnKeyDown.
		/// </summary>
		private void InitializeComponent()
		{ 
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SplitFile));
			this.txtFile = new System.Windows.Forms.TextBox();
			this.cmbSize = new System.Windows.Forms.ComboBox();
			this.numSize = new System.Windows.Forms.NumericUpDown();
			this.radioKB = new System.Windows.Forms.RadioButton();
			this.radioMB = new System.Windows.Forms.RadioButton();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.btnSplit = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			this.contextMenuExit = new ralrarex.vbmenu.IconContextMenu();
			this.mnuExit = new ralrarex.vbmenu.IconMenuItem();
			this.btnOpen = new System.Windows.Forms.Button();
			this.txtDir = new System.Windows.Forms.TextBox();
			this.btnOutDir = new System.Windows.Forms.Button();
			this.iconContextMenuDir = new ralrarex.vbmenu.IconContextMenu();
			this.mnuOpenDirHistory = new ralrarex.vbmenu.IconMenuItem();
			this.label3 = new System.Windows.Forms.Label();
			this.panelMargin = new System.Windows.Forms.Panel();
			this.txtPView = new System.Windows.Forms.Label();
			this.btnCA3 = new System.Windows.Forms.Button();
			this.pictureBoxCA = new System.Windows.Forms.PictureBox();
			this.btnExit = new System.Windows.Forms.Button();
			this.btnCA2 = new System.Windows.Forms.Button();
			this.btnCA1 = new System.Windows.Forms.Button();
			this.btnPieces = new System.Windows.Forms.Button();
			this.lstLog = new MListView();
			this.Data = new System.Windows.Forms.ColumnHeader();
			this.contextMenu2 = new ralrarex.vbmenu.IconContextMenu();
			this.mnuClearLog = new ralrarex.vbmenu.IconMenuItem();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.progressBar = new System.Windows.Forms.ProgressBar();
			((System.ComponentModel.ISupportInitialize)(this.numSize)).BeginInit();
			this.panelMargin.SuspendLayout();
			this.SuspendLayout();
			// 
			// txtFile
			// 
			this.txtFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtFile.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtFile.Location = new System.Drawing.Point(56, 24);
			this.txtFile.Name = "txtFile";
			this.txtFile.Size = new System.Drawing.Size(408, 20);
			this.txtFile.TabIndex = 1;
			this.txtFile.Text = "";
			// 
			// cmbSize
			// 
			this.cmbSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbSize.Items.AddRange(new object[] {
                                                   "1",
                                                   "1.4",
                                                   "2",
                                                   "5",
                                                   "10",
                                                   "15",
                                                   "20",
                                                   "25",
                                                   "50",
                                                   "100",
                                                   "Other"});
			this.cmbSize.Location = new System.Drawing.Point(56, 104);
			this.cmbSize.Name = "cmbSize";
			this.cmbSize.Size = new System.Drawing.Size(64, 21);
			this.cmbSize.TabIndex = 7;
			this.cmbSize.SelectedIndexChanged += new System.EventHandler(this.cmbSize_SelectedIndexChanged);
			// 
			// numSize
			// 
			this.numSize.Location = new System.Drawing.Point(120, 104);
			this.numSize.Maximum = new System.Decimal(new int[] {
                                                        9999,
                                                        0,
                                                        0,
                                                        0});
			this.numSize.Minimum = new System.Decimal(new int[] {
                                                        1,
                                                        0,
                                                        0,
                                                        0});
			this.numSize.Name = "numSize";
			this.numSize.Size = new System.Drawing.Size(56, 20);
			this.numSize.TabIndex = 8;
			this.numSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.numSize.Value = new System.Decimal(new int[] {
                                                      1,
                                                      0,
                                                      0,
                                                      0});
			this.numSize.Visible = false;
			// 
			// radioKB
			// 
			this.radioKB.ForeColor = System.Drawing.Color.Black;
			this.radioKB.Location = new System.Drawing.Point(184, 112);
			this.radioKB.Name = "radioKB";
			this.radioKB.Size = new System.Drawing.Size(40, 16);
			this.radioKB.TabIndex = 9;
			this.radioKB.Text = "KB";
			// 
			// radioMB
			// 
			this.radioMB.Checked = true;
			this.radioMB.ForeColor = System.Drawing.Color.Black;
			this.radioMB.Location = new System.Drawing.Point(224, 112);
			this.radioMB.Name = "radioMB";
			this.radioMB.Size = new System.Drawing.Size(40, 16);
			this.radioMB.TabIndex = 10;
			this.radioMB.TabStop = true;
			this.radioMB.Text = "MB";
			// 
			// label1
			// 
			this.label1.ForeColor = System.Drawing.Color.Black;
			this.label1.Location = new System.Drawing.Point(56, 88);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(48, 16);
			this.label1.TabIndex = 6;
			this.label1.Text = "Part size";
			// 
			// label2
			// 
			this.label2.ForeColor = System.Drawing.Color.Black;
			this.label2.Location = new System.Drawing.Point(56, 8);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(32, 16);
			this.label2.TabIndex = 0;
			this.label2.Text = "File";
			// 
			// btnSplit
			// 
			this.btnSplit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSplit.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnSplit.ForeColor = System.Drawing.Color.Black;
			this.btnSplit.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnSplit.Location = new System.Drawing.Point(352, 104);
			this.btnSplit.Name = "btnSplit";
			this.btnSplit.Size = new System.Drawing.Size(64, 20);
			this.btnSplit.TabIndex = 12;
			this.btnSplit.Text = "Split";
			this.btnSplit.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.btnSplit.Click += new System.EventHandler(this.btnSplit_Click);
			// 
			// button2
			// 
			this.button2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.button2.ContextMenu = this.contextMenuExit;
			this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.button2.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.button2.ForeColor = System.Drawing.Color.Black;
			this.button2.Location = new System.Drawing.Point(424, 104);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(64, 20);
			this.button2.TabIndex = 13;
			this.button2.Text = "Close";
			this.button2.Click += new System.EventHandler(this.button2_Click);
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
			// btnOpen
			// 
			this.btnOpen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOpen.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnOpen.Image = ((System.Drawing.Image)(resources.GetObject("btnOpen.Image")));
			this.btnOpen.Location = new System.Drawing.Point(464, 24);
			this.btnOpen.Name = "btnOpen";
			this.btnOpen.Size = new System.Drawing.Size(24, 20);
			this.btnOpen.TabIndex = 2;
			this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
			// 
			// txtDir
			// 
			this.txtDir.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtDir.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtDir.Location = new System.Drawing.Point(56, 64);
			this.txtDir.Name = "txtDir";
			this.txtDir.Size = new System.Drawing.Size(408, 20);
			this.txtDir.TabIndex = 4;
			this.txtDir.Text = "";
			// 
			// btnOutDir
			// 
			this.btnOutDir.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOutDir.ContextMenu = this.iconContextMenuDir;
			this.btnOutDir.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnOutDir.Image = ((System.Drawing.Image)(resources.GetObject("btnOutDir.Image")));
			this.btnOutDir.Location = new System.Drawing.Point(464, 64);
			this.btnOutDir.Name = "btnOutDir";
			this.btnOutDir.Size = new System.Drawing.Size(24, 20);
			this.btnOutDir.TabIndex = 5;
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
			// label3
			// 
			this.label3.ForeColor = System.Drawing.Color.Black;
			this.label3.Location = new System.Drawing.Point(56, 48);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(320, 16);
			this.label3.TabIndex = 3;
			this.label3.Text = "Output directory (leave empty if the same as input file\'s)";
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
			this.panelMargin.Size = new System.Drawing.Size(50, 223);
			this.panelMargin.TabIndex = 16;
			// 
			// txtPView
			// 
			this.txtPView.BackColor = System.Drawing.SystemColors.Control;
			this.txtPView.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.txtPView.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtPView.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
			this.txtPView.Location = new System.Drawing.Point(0, 205);
			this.txtPView.Name = "txtPView";
			this.txtPView.Size = new System.Drawing.Size(50, 18);
			this.txtPView.TabIndex = 21;
			this.txtPView.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.toolTip1.SetToolTip(this.txtPView, "Processor usage in %");
			// 
			// btnCA3
			// 
			this.btnCA3.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.btnCA3.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnCA3.Location = new System.Drawing.Point(8, 104);
			this.btnCA3.Name = "btnCA3";
			this.btnCA3.Size = new System.Drawing.Size(24, 24);
			this.btnCA3.TabIndex = 20;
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
			this.pictureBoxCA.TabIndex = 19;
			this.pictureBoxCA.TabStop = false;
			// 
			// btnExit
			// 
			this.btnExit.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.btnExit.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnExit.Location = new System.Drawing.Point(8, 136);
			this.btnExit.Name = "btnExit";
			this.btnExit.Size = new System.Drawing.Size(24, 24);
			this.btnExit.TabIndex = 18;
			this.toolTip1.SetToolTip(this.btnExit, "Exit Mira\'s Archiver");
			this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
			// 
			// btnCA2
			// 
			this.btnCA2.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.btnCA2.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnCA2.Location = new System.Drawing.Point(8, 72);
			this.btnCA2.Name = "btnCA2";
			this.btnCA2.Size = new System.Drawing.Size(24, 24);
			this.btnCA2.TabIndex = 17;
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
			this.btnCA1.TabIndex = 16;
			this.toolTip1.SetToolTip(this.btnCA1, "Change action to Create Archive");
			this.btnCA1.Click += new System.EventHandler(this.btnCA1_Click);
			// 
			// btnPieces
			// 
			this.btnPieces.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnPieces.ForeColor = System.Drawing.Color.Black;
			this.btnPieces.Location = new System.Drawing.Point(264, 104);
			this.btnPieces.Name = "btnPieces";
			this.btnPieces.Size = new System.Drawing.Size(80, 20);
			this.btnPieces.TabIndex = 11;
			this.btnPieces.Text = "Parts Count";
			this.btnPieces.Click += new System.EventHandler(this.btnPieces_Click);
			// 
			// lstLog
			// 
			this.lstLog.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lstLog.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                                                                            this.Data});
			this.lstLog.ContextMenu = this.contextMenu2;
			this.lstLog.FullRowSelect = true;
			this.lstLog.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.lstLog.Location = new System.Drawing.Point(50, 128);
			this.lstLog.MultiSelect = false;
			this.lstLog.Name = "lstLog";
			this.lstLog.Size = new System.Drawing.Size(445, 80);
			this.lstLog.TabIndex = 17;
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
			// progressBar
			// 
			this.progressBar.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.progressBar.Location = new System.Drawing.Point(50, 207);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(446, 16);
			this.progressBar.TabIndex = 18;
			// 
			// SplitFile
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(255)));
			this.ClientSize = new System.Drawing.Size(496, 223);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                    this.progressBar,
                                                                    this.lstLog,
                                                                    this.btnPieces,
                                                                    this.btnOutDir,
                                                                    this.txtDir,
                                                                    this.btnOpen,
                                                                    this.button2,
                                                                    this.btnSplit,
                                                                    this.label1,
                                                                    this.radioMB,
                                                                    this.radioKB,
                                                                    this.numSize,
                                                                    this.cmbSize,
                                                                    this.txtFile,
                                                                    this.panelMargin,
                                                                    this.label2,
                                                                    this.label3});
			this.KeyPreview = true;
			this.MinimumSize = new System.Drawing.Size(490, 250);
			this.Name = "SplitFile";
			this.Text = "Split File";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.SplitFile_Closing);
			this.Load += new System.EventHandler(this.SplitFile_Load);
			((System.ComponentModel.ISupportInitialize)(this.numSize)).EndInit();
			this.panelMargin.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// GetSizeKb tests the same "Other" text, so a hidden numSize is never read, and its value
		/// stays as last set when hidden again.
		/// </summary>
		private void cmbSize_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if( cmbSize.Text.Equals("Other") )
				numSize.Visible=true; 
			else
				numSize.Visible=false; 
		}

		/// <summary>
		/// Static, so the filter index picked in the open dialog carries over to later instances of
		/// this form.
		/// </summary>
		static int btnOpen_ClickFI = 1;
		/// <summary>
		/// Each successful pick logs the file length; choosing a file does not clear earlier log
		/// lines.
		/// </summary>
		private void btnOpen_Click(object sender, System.EventArgs e)
		{
			try
			{
				// A null result is treated as a cancelled dialog and leaves txtFile and the log
				// unchanged, though lastFile itself becomes null.
				lastFile = Utils.GetFileOpen( Utils.BELTEREN_FILTER, ref btnOpen_ClickFI, ref lastFile ); 
				if( lastFile != null )
				{
					txtFile.Text = lastFile; 

					FileInfo fi = new FileInfo(lastFile); 
					Log( "File length: " + Utils.FormatLength( fi.Length ) ); 
				} // lastFile!=null
			}
			catch (Exception ex)
			{
				LogErr( ex.Message ); 
			}
		}

		/// <summary>
		/// The button also carries DialogResult.Cancel, so closing this way reports Cancel when the
		/// form is shown modally.
		/// </summary>
		private void button2_Click(object sender, System.EventArgs e)
		{
			this.Close(); 
		}

		/// <summary>
		/// Checks the size first, then the file, then the output folder, so only the first problem
		/// is reported; every exception, including those from Split, ends in the log through LogErr
		/// instead of propagating.
		/// </summary>
		private void btnSplit_Click(object sender, System.EventArgs e)
		{
			try
			{
				ClearLog(); 

				double partKb = GetSizeKb(); 
				if( partKb <= 0 )
					throw new Exception( "part size must be > 0" ); 

				string file = txtFile.Text.Trim(); 
				// File.Exists returns false for an empty string, so an empty file box ends here
				// with the same message.
				if( !System.IO.File.Exists( file ) )
					throw new Exception( "file missing or not found" ); 

				// The parts go by default next to the source file; a non-empty txtDir overrides
				// this and is created if it does not exist.
				string outDir = Path.GetDirectoryName( file ); 
				if( txtDir.Text.Trim().Length > 0 )
				{
					outDir = txtDir.Text.Trim(); 
					if( !System.IO.Directory.Exists( outDir ) )
						System.IO.Directory.CreateDirectory( outDir );  
				}

				// Split runs on the UI thread, so the controls stay disabled until it returns, and
				// the finally re-enables them even after an error.
				EnableAll( false ); 
				progressBar.Value = 0; 

				// lstLog is not touched by EnableAll, so focus goes to a control that stays
				// enabled during the split.
				lstLog.Focus(); 
				Split( file, outDir, (int)partKb ); 
			}
			catch (Exception ex)
			{
				LogErr( ex.Message ); 
			}
			finally
			{
				EnableAll( true ); 
			}
		}

		/// <summary>
		/// Expects an existing file and output folder; any exception propagates to btnSplit_Click,
		/// and parts already written before the failure stay on disk.
		/// </summary>
		private void Split( string file, string outDir, int sizeKb )
		{
			Log( "Spliting file: " + file ); 
			Log( "Output directory: " + outDir ); 
			Log( "Part size: " + sizeKb + " KB" ); 
			Log( string.Empty ); 
			
			FileStream fs = null; 
			FileStream fsw = null; 

			int no = 0; 
			long pos = 0; 
			// The product is taken as long because 9999 MB is 10,238,976 KB, and times 1024 that
			// exceeds the int range.
			long len = (long)sizeKb * 1024; 

			try
			{
				// FileShare.Read lets other readers open the source while it is being split but
				// keeps writers out, so its length stays fixed during the loop.
				fs = new FileStream( file, FileMode.Open, FileAccess.Read, FileShare.Read, 
					BELTERENUtil.BuffSize ); 

				// A file no larger than one part is refused before any output file is created.
				if( fs.Length <= len )
					throw new Exception( "one piece only" ); 

				// A remainder adds one part, so 3,000,000 bytes with 1,048,576-byte parts gives
				// 2 + 1 = 3, and a 1.5 MB file with 1 MB parts gives 1 + 1 = 2.
				int cnt = (int)(fs.Length / len); 
				if( fs.Length % len > 0 )
					cnt++; 

				if( cnt < 2 )
					throw new Exception( "Number of parts must be greater than one!" ); 
				
				// Split
				while( pos < fs.Length )
				{
					// Numbering starts at 1, so the first part is ".001".
					no++; 
					
					// For example "data.bin" in outDir becomes "data.bin.001", "data.bin.002" and
					// so on.
					string fn = Path.Combine( outDir, Path.GetFileName( file ) ) + "." + Pad( no ); 
					
					long count = len; 
					// Only the last part can be shorter; it takes whatever bytes remain after pos.
					if( count > fs.Length - pos ) 
						count = fs.Length - pos;

					Log( "[" + no + " of " + cnt + "] " + fn + "  [" + Utils.FormatLength( count ) + "]" ); 
					// The bar shows the share of parts started, so part 2 of 3 shows 66.
					progressBar.Value = no*100/cnt; 

					// FileMode.Create overwrites a part of the same name left from an earlier
					// split.
					fsw = new FileStream( fn, FileMode.Create, FileAccess.Write, FileShare.None, 
						BELTERENUtil.BuffSize ); 

					// The wrapper gets the shared source stream with this part's offset and
					// length, and BELTERENUtil.WriteStream copies it into the new part file.
					BELTERENStream ifs = new BELTERENStream( fs, pos, count, false ); 
					BELTERENUtil.WriteStream( ifs, fsw ); 

					ifs.Close(); 
					fsw.Close(); 
					// Clearing fsw keeps the finally from closing a finished part again; only a
					// part left open by an exception is closed there.
					fsw=null; 

					// With 3,000,000 bytes and 1,048,576-byte parts, pos goes 0, 1,048,576,
					// 2,097,152 and then 3,000,000, which ends the loop after a last part of
					// 902,848 bytes.
					pos += count; 
				}

				Log( string.Empty ); 
				Log( "Done!" ); 
				// Reached only on success; after an exception the bar keeps the value of the part
				// that failed until the next split or Clear Log.
				progressBar.Value = 0; 
			}
			finally
			{
				// Closes the source and any part still open after an exception; the order matters
				// to neither stream.
				if( fs!=null ) fs.Close(); 
				if( fsw!=null ) fsw.Close(); 
			}
		}

		/// <summary>
		/// Zero-pads to three digits: 7 gives "007" and 42 gives "042"; from 100 up the number is
		/// returned unchanged, so part 1000 is "1000".
		/// </summary>
		private string Pad(int c)
		{
			string s = c.ToString(); 
			if( c<100 )
				s="0" + s; 
			if( c<10 )
				s="0" + s; 
			return s;
		}

		/// <summary>
		/// Errors while logging are swallowed so that a log problem cannot abort a split or mask
		/// the original error.
		/// </summary>
		private void Log( string s )
		{
			try
			{
				// Any exception from LogMan.Log is swallowed here.
				LogMan.Log( lstLog, s ); 
			}
			catch ( Exception ){}
		}

		private void LogErr( string s )
		{
			try
			{
				// Same as Log, but LogMan.Log gets a third argument of true for error lines.
				LogMan.Log( lstLog, s, true ); 
			}
			catch ( Exception ){}
		}

		private void ClearLog()
		{
			// Unlike mnuClearLog_Click it leaves the progress bar alone; btnSplit_Click resets the
			// bar itself.
			lstLog.Items.Clear(); 
		}

		/// <summary>
		/// lstLog, btnExit, progressBar and the context menus are not switched, so Exit and the log
		/// menu stay available while the other inputs are locked.
		/// </summary>
		private void EnableAll( bool on )
		{
			btnOpen.Enabled=on; 
			btnOutDir.Enabled=on; 
			txtFile.Enabled=on; 
			txtDir.Enabled=on; 
			cmbSize.Enabled=on; 
			numSize.Enabled=on; 
			radioKB.Enabled=on; 
			radioMB.Enabled=on; 
			button2.Enabled=on; 
			btnSplit.Enabled=on; 
			btnPieces.Enabled=on; 
			btnCA1.Enabled=btnCA2.Enabled=btnCA3.Enabled=on; 
		}

		/// <summary>
		/// Returns kilobytes. The "Other" value is used as a whole number, and MB multiplies by
		/// 1024, so 5 MB gives 5120. The listed sizes are written with a '.', whatever the
		/// system's number format.
		/// </summary>
		private double GetSizeKb()
		{
			// With KB checked the listed value is used as is, so "1.4" KB gives 1.4, which both
			// callers truncate to 1 KB.
			double ret = 0; 
			if( cmbSize.Text.Equals("Other") )
				ret = (int)numSize.Value; 
			else
				ret = Convert.ToDouble(cmbSize.Text.Trim(), System.Globalization.CultureInfo.InvariantCulture); 
			
			if( radioMB.Checked )
				ret *= 1024; 

			return ret; 
		}

		private void btnOutDir_Click(object sender, System.EventArgs e)
		{
			// A null result is treated as a cancelled dialog and keeps the current txtDir text.
			string dir = DirSelect.GetDir( "Select the output directory:", null, this ); 
			if ( dir != null )
				txtDir.Text = dir; 
		}

		/// <summary>
		/// Reports a count without writing files, using the same size and file checks as
		/// btnSplit_Click but ignoring txtDir.
		/// </summary>
		private void btnPieces_Click(object sender, System.EventArgs e)
		{
			try
			{				
				double partKb = GetSizeKb(); 
				if( partKb <= 0 )
					throw new Exception( "part size must be > 0" ); 

				string file = txtFile.Text.Trim(); 
				if( !System.IO.File.Exists( file ) )
					throw new Exception( "file missing or not found" ); 
				
				// The size is truncated before multiplying, as in Split, so 1433.6 KB becomes 1433
				// * 1024 = 1,467,392 bytes.
				long length = (long)partKb * 1024; 
				// FileInfo.Length throws if the file vanished after the Exists check; the catch
				// below logs that message.
				FileInfo fi = new FileInfo( file ); 
				// Rounds up as Split does, so a file within one part size reports 1 here even
				// though Split refuses it.
				int cnt = (int)(fi.Length / length); 
				if( fi.Length % length > 0 )
					cnt++; 

				Log( "The total number of file split parts for the selected part size is: " + cnt ); 
			}
			catch ( Exception ex )
			{
				LogErr( ex.Message ); 
			}
		}

		private void mnuClearLog_Click(object sender, System.EventArgs e)
		{
			try
			{
				lstLog.Items.Clear(); 
				// Resets the bar as well, unlike ClearLog, so the menu leaves the form in its idle
				// state.
				progressBar.Value = 0; 
			}
			catch ( Exception ){}
		}

		private void contextMenu2_Popup(object sender, System.EventArgs e)
		{
			// Clear Log is offered only while the log has entries and btnPieces is enabled, which
			// EnableAll turns off while a split is running.
			mnuClearLog.Enabled = btnPieces.Enabled && lstLog.Items.Count>0; 
		}

		private void mnuExit_Click(object sender, System.EventArgs e)
		{
			// Both exit routes shut down the whole application through the main form rather than
			// closing only this dialog.
			Utils.mainForm.ExitApp(); 
		}

		private void btnExit_Click(object sender, System.EventArgs e)
		{
			Utils.mainForm.ExitApp(); 
		}

		/// <summary>
		/// Holds no path or one path, depending on whether the file box is empty.
		/// </summary>
		private ArrayList GetToolFiles()
		{
			// Capacity 1 matches the most this list can ever hold.
			ArrayList files = new ArrayList(1); 

			if( !txtFile.Text.Trim().Equals(string.Empty) ) 
				files.Add( txtFile.Text.Trim() ); 
			
			return files; 
		}

		private void btnCA1_Click(object sender, System.EventArgs e)
		{
			// The three side buttons differ only in the mode constant; each passes this form and
			// the trimmed file path, if any, to Create.ShowTool.
			Create.ShowTool( this, null, null, GetToolFiles(), Create.MODE_CREATE, false ); 
		}

		private void btnCA2_Click(object sender, System.EventArgs e)
		{
			Create.ShowTool( this, null, null, GetToolFiles(), Create.MODE_DELETE, false ); 
		}

		private void btnCA3_Click(object sender, System.EventArgs e)
		{
			Create.ShowTool( this, null, null, GetToolFiles(), Create.MODE_ENCRYPT, false ); 
		}

		private void mnuOpenDirHistory_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Any exception from the history dialog is swallowed, and a null result leaves
				// txtDir unchanged.
				string ret = DirMan.GetHistoryDir( this ); 
				if( ret!=null )
					txtDir.Text = ret; 
			}
			catch ( Exception ){}
		}

		private void SplitFile_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if( pView != null )
			{
				// Stops the processor monitor before the form goes away, so it no longer writes to
				// txtPView.
				pView.Stop(); 
				// Clearing the field means a second Closing event finds null and does not call
				// Stop again.
				pView = null; 
			}
		}

		private void SplitFile_Load(object sender, EventArgs e)
		{
			// Paints the form before the processor monitor starts.
			Refresh(); 

			// The monitor gets the txtPView label as its target, which the tooltip describes as
			// processor usage in percent.
			this.pView = new ProcessorView( txtPView ); 
			pView.Start(); 
		}

	}
}
