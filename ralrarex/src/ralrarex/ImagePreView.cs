/*
 * Shows a browsable list of image files, zip entries and folder contents beside a picture pane,
 * and turns each selected item into a bitmap that is either fitted to the pane or shown at full
 * size. Opening files, folders or base64 text fills the files array, which is sorted and mirrored
 * row for row in lstFiles, and currentFileIndex points into both. Navigation changes the index and
 * selects the list row. The list's selection event then calls PreviewCurrentFile, which picks a
 * plain, zip or key-decoded stream and hands it to SetBitmap. The full-size bitmap is kept in
 * thumb, and SetImage rebuilds the displayed image from it whenever the pane size or zoom changes.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using belteren;
using a2;
using galmeza;
using ralrarex.vbmenu;
//-------------------------
namespace ralrarex
{
public class ImagePreView : System.Windows.Forms.Form
{		
		/// <summary>
		/// Static, so the last filter chosen in the open dialog is reused by every later dialog in
		/// the process.
		/// </summary>
		private static int			filterIndex = 1;
		private System.ComponentModel.IContainer	components;
		private System.Windows.Forms.Panel			panelBottom;
		private System.Windows.Forms.Panel			panelFill;
		internal System.Windows.Forms.PictureBox	pictureBox;
		/// <summary>
		/// Full-size decoded image of the current file, owned by this form and disposed by CleanUp;
		/// the picture box only shows an image derived from it.
		/// </summary>
		private Bitmap								thumb = null;
		/// <summary>
		/// Only the value 100 is tested: 100 shows thumb at actual size with scrolling, and any
		/// other value, -1 here, fits it to panelFill.
		/// </summary>
		private int									zoom = -1;
		private System.Windows.Forms.Button	btnMLeft;
		private System.Windows.Forms.Button	btnMRight;
		/// <summary>
		/// Paths in display order; a zip entry is one string built by ZipOp.EncodeEntryName and
		/// split back with DecodeEntryName. Null after base64 text is shown.
		/// </summary>
		private string[]					files = null;
		/// <summary>
		/// Indexes both files and lstFiles.Items, because FillList adds one row per file in the
		/// same order.
		/// </summary>
		private int							currentFileIndex = 0;
		private IconContextMenu			contextMenuPreview;
		private IconMenuItem		mnuExplore;
		private IconMenuItem		mnuViewCurrent;
		private vbmenu.IconMenuItem		mnuRunOpen;
		private vbmenu.IconMenuItem		menuItem2;
		private System.Windows.Forms.Panel		panelList;
		private IconMainMenu			mainMenu1;
		/// <summary>
		/// Used for previews only while mnuDecrypt is also checked, as CanDecrypt requires;
		/// mnuKey_Click sets it from runFileKey2.
		/// </summary>
		private belteren.BELTERENKey					key = null;
		//------------------------------------
		private System.Windows.Forms.TextBox txtSize;
		private System.Windows.Forms.TextBox txtFile;
		private System.Windows.Forms.ListView lstFiles;
		private System.Windows.Forms.ColumnHeader columnPath;
		private IconMenuItem mnuFiles;
		private IconMenuItem mnuChangeDir;
		private IconMenuItem menuItem5;
		private IconMenuItem mnuKey;
		private IconMenuItem mnuDecrypt;
		private IconMenuItem menuItem10;
		private IconMenuItem mnuCreate;
		private IconMenuItem menuItem12;
		private IconMenuItem mnuClose;
		private IconMenuItem menuItem14;
		private IconMenuItem mnuExit;
		private IconMenuItem mnuFile;
		private IconMenuItem mnuView;
		private IconMenuItem mnuScale;
		/// <summary>
		/// Assigned from outside this form; mnuKey_Click and the Base64Enc helper both use it.
		/// </summary>
		internal KeyMan		runFileKey2 = null;
		private System.Windows.Forms.Splitter splitter;
		private IconMenuItem	mnuMaxMinView;
		private System.Windows.Forms.ColumnHeader columnN;
		private System.Windows.Forms.Button btnZoom;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.TextBox txtFSize;
		private vbmenu.IconMenuItem menuItem1;
		private vbmenu.IconMenuItem mnuRaw;
		private System.Windows.Forms.ColumnHeader columnFName;
		private System.Windows.Forms.ColumnHeader columnType;
		private IconMenuItem mnuOpenBase64;		
		private IconMenuItem mnuOpenBase64Clip;
		private IconMenuItem mnuOpenBase64File;
		private IconMenuItem mnuExt64Current;
		private IconMenuItem mnuEB64C2;
		private ImageListMan imgMan = null;
		/// <summary>
		/// Made again for each base64 decode or encode: it uses the key only while the view
		/// decrypts (CanDecrypt), like the files.
		/// </summary>
		private Base64Enc base64code = null;
		//------------------------------------
		public ImagePreView()
		{
			InitializeComponent();
			this.Icon = Utils.mainForm.Icon;
			// Must follow InitializeComponent, because it gives image lists to the menus created
			// there.
			PrepareDirectoryView();
			this.Text += " - " + brinotec.APP_NAME;
		}

		// Clean up any resources being used.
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

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ImagePreView));
			this.panelBottom = new System.Windows.Forms.Panel();
			this.txtFSize = new System.Windows.Forms.TextBox();
			this.btnZoom = new System.Windows.Forms.Button();
			this.txtSize = new System.Windows.Forms.TextBox();
			this.txtFile = new System.Windows.Forms.TextBox();
			this.btnMRight = new System.Windows.Forms.Button();
			this.btnMLeft = new System.Windows.Forms.Button();
			this.panelFill = new System.Windows.Forms.Panel();
			this.pictureBox = new System.Windows.Forms.PictureBox();
			this.contextMenuPreview = new ralrarex.vbmenu.IconContextMenu();
			this.mnuExplore = new ralrarex.vbmenu.IconMenuItem();
			this.menuItem2 = new ralrarex.vbmenu.IconMenuItem();
			this.mnuRunOpen = new ralrarex.vbmenu.IconMenuItem();
			this.mnuViewCurrent = new ralrarex.vbmenu.IconMenuItem();
			this.menuItem1 = new ralrarex.vbmenu.IconMenuItem();
			this.mnuRaw = new ralrarex.vbmenu.IconMenuItem();
			this.mnuExt64Current = new ralrarex.vbmenu.IconMenuItem();
			this.panelList = new System.Windows.Forms.Panel();
			this.lstFiles = new System.Windows.Forms.ListView();
			this.columnN = new System.Windows.Forms.ColumnHeader();
			this.columnPath = new System.Windows.Forms.ColumnHeader();
			this.columnFName = new System.Windows.Forms.ColumnHeader();
			this.columnType = new System.Windows.Forms.ColumnHeader();
			this.splitter = new System.Windows.Forms.Splitter();
			this.mainMenu1 = new ralrarex.vbmenu.IconMainMenu();
			this.mnuFile = new ralrarex.vbmenu.IconMenuItem();
			this.mnuFiles = new ralrarex.vbmenu.IconMenuItem();
			this.mnuChangeDir = new ralrarex.vbmenu.IconMenuItem();
			this.mnuOpenBase64 = new ralrarex.vbmenu.IconMenuItem();
			this.mnuOpenBase64Clip = new ralrarex.vbmenu.IconMenuItem();
			this.mnuOpenBase64File = new ralrarex.vbmenu.IconMenuItem();
			this.menuItem5 = new ralrarex.vbmenu.IconMenuItem();
			this.mnuKey = new ralrarex.vbmenu.IconMenuItem();
			this.mnuDecrypt = new ralrarex.vbmenu.IconMenuItem();
			this.menuItem10 = new ralrarex.vbmenu.IconMenuItem();
			this.mnuCreate = new ralrarex.vbmenu.IconMenuItem();
			this.menuItem12 = new ralrarex.vbmenu.IconMenuItem();
			this.mnuClose = new ralrarex.vbmenu.IconMenuItem();
			this.menuItem14 = new ralrarex.vbmenu.IconMenuItem();
			this.mnuExit = new ralrarex.vbmenu.IconMenuItem();
			this.mnuView = new ralrarex.vbmenu.IconMenuItem();
			this.mnuScale = new ralrarex.vbmenu.IconMenuItem();
			this.mnuMaxMinView = new ralrarex.vbmenu.IconMenuItem();
			this.mnuEB64C2 = new ralrarex.vbmenu.IconMenuItem();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.panelBottom.SuspendLayout();
			this.panelFill.SuspendLayout();
			this.panelList.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelBottom
			// 
			this.panelBottom.Controls.AddRange(new System.Windows.Forms.Control[] {
																					   this.txtFSize,
																					   this.btnZoom,
																					   this.txtSize,
																					   this.txtFile,
																					   this.btnMRight,
																					   this.btnMLeft});
			this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelBottom.Location = new System.Drawing.Point(0, 248);
			this.panelBottom.Name = "panelBottom";
			this.panelBottom.Size = new System.Drawing.Size(424, 20);
			this.panelBottom.TabIndex = 2;
			// 
			// txtFSize
			// 
			this.txtFSize.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.txtFSize.BackColor = System.Drawing.SystemColors.Control;
			this.txtFSize.Location = new System.Drawing.Point(160, 0);
			this.txtFSize.Name = "txtFSize";
			this.txtFSize.ReadOnly = true;
			this.txtFSize.Size = new System.Drawing.Size(88, 20);
			this.txtFSize.TabIndex = 1;
			this.txtFSize.TabStop = false;
			this.txtFSize.Text = "";
			this.toolTip1.SetToolTip(this.txtFSize, "Image size in pixels (width x height)");
			this.txtFSize.WordWrap = false;
			// 
			// btnZoom
			// 
			this.btnZoom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnZoom.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(255)));
			this.btnZoom.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnZoom.ForeColor = System.Drawing.Color.Black;
			this.btnZoom.Image = ((System.Drawing.Bitmap)(resources.GetObject("btnZoom.Image")));
			this.btnZoom.Location = new System.Drawing.Point(336, 0);
			this.btnZoom.Name = "btnZoom";
			this.btnZoom.Size = new System.Drawing.Size(24, 20);
			this.btnZoom.TabIndex = 3;
			this.toolTip1.SetToolTip(this.btnZoom, "Scale images / 100%");
			this.btnZoom.Click += new System.EventHandler(this.btnZoom_Click);
			// 
			// txtSize
			// 
			this.txtSize.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.txtSize.BackColor = System.Drawing.SystemColors.Control;
			this.txtSize.Location = new System.Drawing.Point(248, 0);
			this.txtSize.Name = "txtSize";
			this.txtSize.ReadOnly = true;
			this.txtSize.Size = new System.Drawing.Size(88, 20);
			this.txtSize.TabIndex = 2;
			this.txtSize.TabStop = false;
			this.txtSize.Text = "";
			this.toolTip1.SetToolTip(this.txtSize, "Image size in pixels (width x height)");
			this.txtSize.WordWrap = false;
			// 
			// txtFile
			// 
			this.txtFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txtFile.BackColor = System.Drawing.SystemColors.Control;
			this.txtFile.Name = "txtFile";
			this.txtFile.ReadOnly = true;
			this.txtFile.Size = new System.Drawing.Size(160, 20);
			this.txtFile.TabIndex = 0;
			this.txtFile.TabStop = false;
			this.txtFile.Text = "";
			this.toolTip1.SetToolTip(this.txtFile, "Current file");
			this.txtFile.WordWrap = false;
			// 
			// btnMRight
			// 
			this.btnMRight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnMRight.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(255)));
			this.btnMRight.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnMRight.ForeColor = System.Drawing.Color.Black;
			this.btnMRight.Image = ((System.Drawing.Bitmap)(resources.GetObject("btnMRight.Image")));
			this.btnMRight.Location = new System.Drawing.Point(392, 0);
			this.btnMRight.Name = "btnMRight";
			this.btnMRight.Size = new System.Drawing.Size(32, 20);
			this.btnMRight.TabIndex = 5;
			this.toolTip1.SetToolTip(this.btnMRight, "Next");
			this.btnMRight.Click += new System.EventHandler(this.btnMRight_Click);
			// 
			// btnMLeft
			// 
			this.btnMLeft.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnMLeft.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(255)));
			this.btnMLeft.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnMLeft.ForeColor = System.Drawing.Color.Black;
			this.btnMLeft.Image = ((System.Drawing.Bitmap)(resources.GetObject("btnMLeft.Image")));
			this.btnMLeft.Location = new System.Drawing.Point(360, 0);
			this.btnMLeft.Name = "btnMLeft";
			this.btnMLeft.Size = new System.Drawing.Size(32, 20);
			this.btnMLeft.TabIndex = 4;
			this.toolTip1.SetToolTip(this.btnMLeft, "Previous");
			this.btnMLeft.Click += new System.EventHandler(this.btnMLeft_Click);
			// 
			// panelFill
			// 
			this.panelFill.AutoScroll = true;
			this.panelFill.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.pictureBox});
			this.panelFill.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelFill.Name = "panelFill";
			this.panelFill.Size = new System.Drawing.Size(248, 248);
			this.panelFill.TabIndex = 0;
			// 
			// pictureBox
			// 
			this.pictureBox.BackColor = System.Drawing.SystemColors.ControlDark;
			this.pictureBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pictureBox.Name = "pictureBox";
			this.pictureBox.Size = new System.Drawing.Size(248, 248);
			this.pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.pictureBox.TabIndex = 1;
			this.pictureBox.TabStop = false;
			this.pictureBox.DoubleClick += new System.EventHandler(this.pictureBox_DoubleClick);
			// 
			// contextMenuPreview
			// 
			this.contextMenuPreview.IconImageList = null;
			this.contextMenuPreview.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																								this.mnuExplore,
																								this.menuItem2,
																								this.mnuRunOpen,
																								this.mnuViewCurrent,
																								this.menuItem1,
																								this.mnuRaw,
																								this.mnuExt64Current});
			this.contextMenuPreview.Popup += new System.EventHandler(this.contextMenuPreview_Popup);
			// 
			// mnuExplore
			// 
			this.mnuExplore.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuExplore.IconIndex = 33;
			this.mnuExplore.Index = 0;
			this.mnuExplore.OwnerDraw = true;
			this.mnuExplore.Tag = "";
			this.mnuExplore.Text = "Explore Current";
			this.mnuExplore.Click += new System.EventHandler(this.mnuExplore_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.menuItem2.IconIndex = -1;
			this.menuItem2.Index = 1;
			this.menuItem2.OwnerDraw = true;
			this.menuItem2.Tag = "";
			this.menuItem2.Text = "-";
			// 
			// mnuRunOpen
			// 
			this.mnuRunOpen.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuRunOpen.IconIndex = 86;
			this.mnuRunOpen.Index = 2;
			this.mnuRunOpen.OwnerDraw = true;
			this.mnuRunOpen.Tag = "";
			this.mnuRunOpen.Text = "Run /Open";
			this.mnuRunOpen.Click += new System.EventHandler(this.mnuRunOpen_Click);
			// 
			// mnuViewCurrent
			// 
			this.mnuViewCurrent.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuViewCurrent.IconIndex = 18;
			this.mnuViewCurrent.Index = 3;
			this.mnuViewCurrent.OwnerDraw = true;
			this.mnuViewCurrent.Tag = "";
			this.mnuViewCurrent.Text = "Run / Open Encrypted";
			this.mnuViewCurrent.Click += new System.EventHandler(this.mnuViewCurrent_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.menuItem1.IconIndex = -1;
			this.menuItem1.Index = 4;
			this.menuItem1.OwnerDraw = true;
			this.menuItem1.Tag = "";
			this.menuItem1.Text = "-";
			// 
			// mnuRaw
			// 
			this.mnuRaw.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuRaw.IconIndex = 56;
			this.mnuRaw.Index = 5;
			this.mnuRaw.OwnerDraw = true;
			this.mnuRaw.Tag = "";
			this.mnuRaw.Text = "Raw Preview";
			this.mnuRaw.Click += new System.EventHandler(this.mnuRaw_Click);
			// 
			// mnuExt64Current
			// 
			this.mnuExt64Current.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuExt64Current.IconIndex = 93;
			this.mnuExt64Current.Index = 6;
			this.mnuExt64Current.OwnerDraw = true;
			this.mnuExt64Current.Tag = "";
			this.mnuExt64Current.Text = "Extract As Base64 Text";
			this.mnuExt64Current.Click += new System.EventHandler(this.mnuExt64Current_Click);
			// 
			// panelList
			// 
			this.panelList.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.lstFiles});
			this.panelList.Dock = System.Windows.Forms.DockStyle.Right;
			this.panelList.Location = new System.Drawing.Point(252, 0);
			this.panelList.Name = "panelList";
			this.panelList.Size = new System.Drawing.Size(172, 248);
			this.panelList.TabIndex = 2;
			// 
			// lstFiles
			// 
			this.lstFiles.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					   this.columnN,
																					   this.columnPath,
																					   this.columnFName,
																					   this.columnType});
			this.lstFiles.ContextMenu = this.contextMenuPreview;
			this.lstFiles.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lstFiles.FullRowSelect = true;
			this.lstFiles.GridLines = true;
			this.lstFiles.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lstFiles.HideSelection = false;
			this.lstFiles.MultiSelect = false;
			this.lstFiles.Name = "lstFiles";
			this.lstFiles.Size = new System.Drawing.Size(172, 248);
			this.lstFiles.TabIndex = 0;
			this.lstFiles.View = System.Windows.Forms.View.Details;
			this.lstFiles.SelectedIndexChanged += new System.EventHandler(this.lstFiles_SelectedIndexChanged);
			// 
			// columnN
			// 
			this.columnN.Text = "Nr";
			this.columnN.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.columnN.Width = 40;
			// 
			// columnPath
			// 
			this.columnPath.Text = "Path";
			this.columnPath.Width = 250;
			// 
			// columnFName
			// 
			this.columnFName.Text = "File Name";
			this.columnFName.Width = 70;
			// 
			// columnType
			// 
			this.columnType.Text = "Type";
			this.columnType.Width = 50;
			// 
			// splitter
			// 
			this.splitter.Dock = System.Windows.Forms.DockStyle.Right;
			this.splitter.Location = new System.Drawing.Point(248, 0);
			this.splitter.Name = "splitter";
			this.splitter.Size = new System.Drawing.Size(4, 248);
			this.splitter.TabIndex = 0;
			this.splitter.TabStop = false;
			this.splitter.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitter_SplitterMoved);
			// 
			// mainMenu1
			// 
			this.mainMenu1.IconImageList = null;
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.mnuFile,
																					  this.mnuView});
			// 
			// mnuFile
			// 
			this.mnuFile.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuFile.IconIndex = -1;
			this.mnuFile.Index = 0;
			this.mnuFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					this.mnuFiles,
																					this.mnuChangeDir,
																					this.mnuOpenBase64,
																					this.menuItem5,
																					this.mnuKey,
																					this.mnuDecrypt,
																					this.menuItem10,
																					this.mnuCreate,
																					this.menuItem12,
																					this.mnuClose,
																					this.menuItem14,
																					this.mnuExit});
			this.mnuFile.OwnerDraw = true;
			this.mnuFile.Tag = "";
			this.mnuFile.Text = "File";
			this.mnuFile.Popup += new System.EventHandler(this.mnuFile_Popup);
			// 
			// mnuFiles
			// 
			this.mnuFiles.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuFiles.IconIndex = 11;
			this.mnuFiles.Index = 0;
			this.mnuFiles.OwnerDraw = true;
			this.mnuFiles.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
			this.mnuFiles.Tag = "";
			this.mnuFiles.Text = "Open Files";
			this.mnuFiles.Click += new System.EventHandler(this.mnuFiles_Click);
			// 
			// mnuChangeDir
			// 
			this.mnuChangeDir.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuChangeDir.IconIndex = 85;
			this.mnuChangeDir.Index = 1;
			this.mnuChangeDir.OwnerDraw = true;
			this.mnuChangeDir.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftO;
			this.mnuChangeDir.Tag = "";
			this.mnuChangeDir.Text = "Open  Directory";
			this.mnuChangeDir.Click += new System.EventHandler(this.mnuChangeDir_Click);
			// 
			// mnuOpenBase64
			// 
			this.mnuOpenBase64.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuOpenBase64.IconIndex = 93;
			this.mnuOpenBase64.Index = 2;
			this.mnuOpenBase64.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						  this.mnuOpenBase64Clip,
																						  this.mnuOpenBase64File});
			this.mnuOpenBase64.OwnerDraw = true;
			this.mnuOpenBase64.Tag = "";
			this.mnuOpenBase64.Text = "Open Base64 Text";
			// 
			// mnuOpenBase64Clip
			// 
			this.mnuOpenBase64Clip.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuOpenBase64Clip.IconIndex = 22;
			this.mnuOpenBase64Clip.Index = 0;
			this.mnuOpenBase64Clip.OwnerDraw = true;
			this.mnuOpenBase64Clip.Tag = "";
			this.mnuOpenBase64Clip.Text = "From Clipboard";
			this.mnuOpenBase64Clip.Click += new System.EventHandler(this.mnuOpenBase64Clip_Click);
			// 
			// mnuOpenBase64File
			// 
			this.mnuOpenBase64File.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuOpenBase64File.IconIndex = 11;
			this.mnuOpenBase64File.Index = 1;
			this.mnuOpenBase64File.OwnerDraw = true;
			this.mnuOpenBase64File.Tag = "";
			this.mnuOpenBase64File.Text = "From File";
			this.mnuOpenBase64File.Click += new System.EventHandler(this.mnuOpenBase64File_Click);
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
			// mnuKey
			// 
			this.mnuKey.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuKey.IconIndex = 1;
			this.mnuKey.Index = 4;
			this.mnuKey.OwnerDraw = true;
			this.mnuKey.Shortcut = System.Windows.Forms.Shortcut.CtrlK;
			this.mnuKey.Tag = "";
			this.mnuKey.Text = "Set Key";
			this.mnuKey.Click += new System.EventHandler(this.mnuKey_Click);
			// 
			// mnuDecrypt
			// 
			this.mnuDecrypt.Checked = true;
			this.mnuDecrypt.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuDecrypt.IconIndex = -1;
			this.mnuDecrypt.Index = 5;
			this.mnuDecrypt.OwnerDraw = true;
			this.mnuDecrypt.Tag = "";
			this.mnuDecrypt.Text = "Decrypt Data";
			this.mnuDecrypt.Click += new System.EventHandler(this.mnuDecrypt_Click);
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
			// mnuCreate
			// 
			this.mnuCreate.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuCreate.IconIndex = 2;
			this.mnuCreate.Index = 7;
			this.mnuCreate.OwnerDraw = true;
			this.mnuCreate.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
			this.mnuCreate.Tag = "";
			this.mnuCreate.Text = "Create Archive";
			this.mnuCreate.Click += new System.EventHandler(this.mnuCreate_Click);
			// 
			// menuItem12
			// 
			this.menuItem12.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.menuItem12.IconIndex = -1;
			this.menuItem12.Index = 8;
			this.menuItem12.OwnerDraw = true;
			this.menuItem12.Tag = "";
			this.menuItem12.Text = "-";
			// 
			// mnuClose
			// 
			this.mnuClose.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuClose.IconIndex = -1;
			this.mnuClose.Index = 9;
			this.mnuClose.OwnerDraw = true;
			this.mnuClose.Tag = "";
			this.mnuClose.Text = "Close";
			this.mnuClose.Click += new System.EventHandler(this.mnuClose_Click);
			// 
			// menuItem14
			// 
			this.menuItem14.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.menuItem14.IconIndex = -1;
			this.menuItem14.Index = 10;
			this.menuItem14.OwnerDraw = true;
			this.menuItem14.Tag = "";
			this.menuItem14.Text = "-";
			// 
			// mnuExit
			// 
			this.mnuExit.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuExit.IconIndex = 31;
			this.mnuExit.Index = 11;
			this.mnuExit.OwnerDraw = true;
			this.mnuExit.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftE;
			this.mnuExit.Tag = "";
			this.mnuExit.Text = "Exit Nordel Packer";
			this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
			// 
			// mnuView
			// 
			this.mnuView.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuView.IconIndex = -1;
			this.mnuView.Index = 1;
			this.mnuView.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					this.mnuScale,
																					this.mnuMaxMinView,
																					this.mnuEB64C2});
			this.mnuView.OwnerDraw = true;
			this.mnuView.Tag = "";
			this.mnuView.Text = "View";
			this.mnuView.Popup += new System.EventHandler(this.mnuView_Popup);
			// 
			// mnuScale
			// 
			this.mnuScale.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuScale.IconIndex = -1;
			this.mnuScale.Index = 0;
			this.mnuScale.OwnerDraw = true;
			this.mnuScale.Shortcut = System.Windows.Forms.Shortcut.CtrlZ;
			this.mnuScale.Tag = "";
			this.mnuScale.Text = "Scale Images";
			this.mnuScale.Click += new System.EventHandler(this.mnuScale_Click);
			// 
			// mnuMaxMinView
			// 
			this.mnuMaxMinView.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuMaxMinView.IconIndex = 80;
			this.mnuMaxMinView.Index = 1;
			this.mnuMaxMinView.OwnerDraw = true;
			this.mnuMaxMinView.Tag = "";
			this.mnuMaxMinView.Text = "Maximize / Normalize View";
			this.mnuMaxMinView.Click += new System.EventHandler(this.mnuMaxMinView_Click);
			// 
			// mnuEB64C2
			// 
			this.mnuEB64C2.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuEB64C2.IconIndex = 93;
			this.mnuEB64C2.Index = 2;
			this.mnuEB64C2.OwnerDraw = true;
			this.mnuEB64C2.Tag = "";
			this.mnuEB64C2.Text = "Extract As Base64 Text";
			this.mnuEB64C2.Click += new System.EventHandler(this.mnuEB64C2_Click);
			// 
			// ImagePreView
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(424, 268);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.panelFill,
																		  this.splitter,
																		  this.panelList,
																		  this.panelBottom});
			this.KeyPreview = true;
			this.Menu = this.mainMenu1;
			this.MinimumSize = new System.Drawing.Size(100, 100);
			this.Name = "ImagePreView";
			this.Text = "Image Files Preview";
			this.Resize += new System.EventHandler(this.ImagePreView_Resize);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.ImagePreView_Closing);
			this.Load += new System.EventHandler(this.ImagePreView_Load);
			this.panelBottom.ResumeLayout(false);
			this.panelFill.ResumeLayout(false);
			this.panelList.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		//-----------------------------
		protected override void OnKeyDown(KeyEventArgs e) 
		{
			// Arrow, space and page keys reuse the button handlers, so wrapping and list selection
			// work as for a click; Up, Left and PageUp go back, the others go forward.
			switch (e.KeyCode)
			{
				case Keys.Up:this.btnMLeft.PerformClick();break;
				case Keys.Right:this.btnMRight.PerformClick();break;
				case Keys.Down:this.btnMRight.PerformClick();break;
				case Keys.Left:this.btnMLeft.PerformClick();break;
				case Keys.Space:this.btnMRight.PerformClick();break;
				case Keys.Next:this.btnMRight.PerformClick();break;
				case Keys.Prior:this.btnMLeft.PerformClick();break;
				case Keys.Home:
				{
					// Home and End set the index and preview directly instead of selecting the
					// list row.
					this.currentFileIndex = 0;
					PreviewCurrentFile();
					break;
				}
				case Keys.End:
				{
					int tl = files == null ? 0 : files.Length;
					if (tl > 0)
					{
						this.currentFileIndex = tl-1;
						PreviewCurrentFile();
					}
					break;
				}
			}
			//------------------------
			this.panelFill.Focus();
			this.pictureBox.Focus();
		}

		//-----------------------------
		private void ImagePreView_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Errors while releasing bitmaps or the icon list are ignored so the form still
			// closes.
			try
			{
				CleanUp();
				if (imgMan != null) imgMan.Dispose();
			}
			catch (Exception ){}
		}

		private void ImagePreView_Resize(object sender, System.EventArgs e)
		{
			ArrangeSplitPosition();
			SetImage();
		}

		/// <summary>
		/// With no thumb the pane gets a null image, which blanks it.
		/// </summary>
		private void SetImage()
		{
			try
			{
				Bitmap	b = null;
				if (thumb != null) 
				{
						// Fit mode scales thumb into the current pane size and turns scrolling
						// off; actual-size mode clones thumb and sizes the scroll area to match
						// it.
						if (zoom != 100)
						{
							b = ResizeBMP.Fit(thumb,panelFill.Size.Width,panelFill.Size.Height);
							this.panelFill.AutoScrollMinSize = new System.Drawing.Size(0,0);
						}
						else
						{
							b = (Bitmap)thumb.Clone();
							this.panelFill.AutoScrollMinSize = b.Size;
							// Starts scrolling at the centre offset: an 800x600 image in a 248x248
							// pane gives (276, 176).
							int width = (Math.Abs(b.Width - panelFill.Width))/2;
							int height = (Math.Abs(b.Height - panelFill.Height))/2;
							this.panelFill.AutoScrollPosition = 
								new System.Drawing.Point(width,height);		
						}
				}
				// The previous displayed image is disposed before it is replaced; thumb stays
				// alive for the next resize.
				if (pictureBox.Image != null) 
				{
					try
					{
						pictureBox.Image.Dispose();
					}
					catch (Exception ){}
				}
				pictureBox.Image = b;
			}
			catch (Exception ){}
		}

		private void ImagePreView_Load(object sender, System.EventArgs e)
		{
			this.Refresh();
			// Previews files that were set before the form was shown, for example through
			// SetFilesWithCode.
			PreviewCurrentFile();

			// Waits 100 ms on a background thread, then activates the form; any exception there is
			// swallowed.
			System.Threading.Thread t = new System.Threading.Thread(new System.Threading.ThreadStart(DoActive));
			t.IsBackground = true;
			t.Start();
		}

		private void DoActive()
		{
			try
			{
				System.Threading.Thread.Sleep(100);
				this.Activate();
			}
			catch (Exception ){}
		}

		private void btnMLeft_Click(object sender, System.EventArgs e)
		{
			// Moves back one file and wraps from the first to the last: with 5 files, index 0
			// becomes 4. Only the list selection changes here, and the selection event does the
			// preview.
			if (this.files == null ||  this.files.Length <=0)return;
			currentFileIndex--;
			if (currentFileIndex < 0) currentFileIndex = files.Length-1;
			SetListCurrent();
		}

		private void btnMRight_Click(object sender, System.EventArgs e)
		{
			// Forward counterpart: with 5 files, index 4 wraps to 0.
			if (this.files == null ||  this.files.Length <=0)return;
			currentFileIndex++;
			if (currentFileIndex > files.Length-1)currentFileIndex=0;
			SetListCurrent();
		}
		internal void PrepareDirectoryView()
		{
			this.txtSize.TextAlign = HorizontalAlignment.Right;
			this.contextMenuPreview.IconImageList = Utils.mainForm.imageListMenu;
			this.mainMenu1.IconImageList = Utils.mainForm.imageListMenu;
			this.pictureBox.ContextMenu = this.contextMenuPreview;
		}

		//----------------------------
		private void SetFiles(string[] files)
		{
			// The picture is cleared even when the new list is empty, and in that case the
			// previous files stay listed.
			CleanUp();
			if (files == null || files.Length <=0)return;
			this.files = files;
			SortFiles();
			currentFileIndex =0;
			// FillList selects row 0, and that selection starts the preview.
			FillList(this.files);	
		}

		private void SortFiles()
		{
			try
			{
				// If sorting throws, files keeps the order it came in.
				NumericSort	n = new NumericSort(this.files.Length);
				n.Add(files);
				files = n.GetSorted();
				// NumericSort gives '/' back as '\'
				for (int i=0; i < files.Length; i++) files[i] = files[i].Replace('\\', Path.DirectorySeparatorChar);
			}
			catch {}
		}

		/// <summary>
		/// Without decryption, zip entries are copied out of their archive and other paths are
		/// opened as image files. With decryption, both go through a2.FDE.EnCode with the key
		/// first.
		/// </summary>
		private void PreviewCurrentFile()
		{
			try
			{
				// Cleared here because CleanUp leaves txtFSize alone; SetBitmap fills it again.
				this.txtFSize.Clear();
				if (files == null || files.Length <=0)return;

				string file = files[currentFileIndex];
				this.panelFill.Focus();
				// One-based position label: index 2 of 10 files gives "[3 of 10] ".
				string nr = "["+(currentFileIndex+1).ToString()+" of "+files.Length.ToString()+"] ";
				try
				{
					if (!CanDecrypt()) 
					{
						if (ZipOp.IsZipEntry(file))
						{
							string[] s = ZipOp.DecodeEntryName(file);
							Stream ms = GetZipStream(s);
							SetBitmap(ms);
						}
						else
							SetBitmap(file);
					}

					else
					{
						if (ZipOp.IsZipEntry(file))
						{
							string[] s = ZipOp.DecodeEntryName(file);
							Stream stream = ZipOp.GetEntryStream(s[0],s[1]);
							SetBitmap(this.DecodeStream(stream));
						}
						else
						{							
							SetBitmap(GetEncStream(file,key));
						}
					}
					
					// Set only after SetBitmap, because SetBitmap's CleanUp clears txtFile.
					this.txtFile.Text = nr + file;
				}
				catch (Exception e)
				{
					// A failure while reading or decoding blanks the picture and writes the error
					// into txtFile instead of opening a dialog.
					this.CleanUp();
					this.txtFile.Text = nr + "#Error: " + file + " -> " + Utils.ParserException(e.Message);
				}
			}
			catch (Exception e)
			{
				// Catches errors raised before the label exists, such as an index outside files.
				this.CleanUp();
				this.txtFile.Text = "#Error: " + Utils.ParserException(e.Message);
			}
			catch 
			{
				this.CleanUp();
				this.txtFile.Text = "#Error";
			}
			this.panelFill.Focus();
			this.pictureBox.Focus();
		}

		/// <summary>
		/// True only when a key is set and Decrypt Data is checked, which it is by default.
		/// </summary>
		private bool CanDecrypt()
		{
			if (key == null)return false;
			if (key != null && this.mnuDecrypt.Checked)return true;
			return false;
		}

		/// <summary>
		/// Throws for files over the limit and returns the length so callers can display it.
		/// </summary>
		private static long CheckBigFile(string file)
		{

			FileInfo fi = new FileInfo(file);
			if (fi == null) return 0;
			CheckBigFile(fi.Length);
			return fi.Length;
		}

		private static void CheckBigFile(long length)
		{
			// Any input over 33554432 bytes is refused before it is read into memory.
			if (length > 33554432L)
				throw new Exception("Big file!");
		}

		/// <summary>
		/// Reads the whole file through a2.FDE.EnCode with the key's settings into a MemoryStream,
		/// rewound for reading. Returns null for a null file, no key or a key without a password,
		/// and always closes the file handle.
		/// </summary>
		private Stream GetEncStream(string file, BELTERENKey key)
		{
			FileStream fs = null;
			MemoryStream ms = null;
			try
			{
				if (file == null)return null;
				if (key == null)return null;
				if (key == null || !key.IsPassSet())return null;

				CheckBigFile(file);

				fs = new FileStream(file,FileMode.Open,FileAccess.Read,FileShare.Read,BELTERENUtil.BuffSize);
				ms = new MemoryStream();
				a2.FDE.EnCode(fs,ms,key.dtype,key.pass,false,key.icount,key.useZip,null);
				if (ms == null) throw new Exception("null stream");
				ms.Seek(0,System.IO.SeekOrigin.Begin);
			}
			finally
			{
				if (fs != null)fs.Close();
			}
			return ms;
		}

		/// <summary>
		/// Needs key to be non-null, so it is reached only when CanDecrypt is true. The input
		/// stream is closed whether decoding succeeds or fails.
		/// </summary>
		private Stream DecodeStream(Stream ifs)
		{
			MemoryStream ms = null;
			try
			{
				if (ifs == null) throw new Exception("null stream");
					CheckBigFile(ifs.Length);
					ms = new System.IO.MemoryStream();
					a2.FDE.EnCode(ifs,ms,key.dtype,key.pass,false,key.icount,key.useZip,null);
					if (ms == null) throw new Exception("null stream");
					ms.Seek(0,System.IO.SeekOrigin.Begin);
			}
			finally
			{
				if (ifs != null)ifs.Close();
			}
			return ms;
		}

		private void SetBitmap(string file)
		{
			// The size check and byte count come first, so an oversized file never reaches the
			// Bitmap constructor.
			LogEntrySize(CheckBigFile(file));
			SetBitmap(new System.Drawing.Bitmap(file));
		}
		private void LogEntrySize(long l)
		{
			if (l <0) {txtFSize.Clear();return;}
			txtFSize.Text = l.ToString() + " byte(s)";
		}
		/// <summary>
		/// Rewinds the stream and reports its length, builds the bitmap, then closes the stream in
		/// every case. A null stream throws here, and PreviewCurrentFile reports that as an error.
		/// </summary>
		private void SetBitmap(Stream s)
		{
			try
			{
				s.Seek(0,System.IO.SeekOrigin.Begin);
				LogEntrySize(s.Length);
				SetBitmap(new System.Drawing.Bitmap(s));
			}
			finally
			{
				try
				{
					s.Close();
					s = null;
				}
				catch {}
			}
		}

		/// <summary>
		/// CleanUp runs first so the previous thumb and displayed image are disposed before the new
		/// bitmap is stored.
		/// </summary>
		private void SetBitmap(Bitmap b)
		{
			CleanUp();
			if (b != null)
			{
				if (Create.listWidth < 180) VManImg.DrawData(b);
				thumb = b;
				this.txtSize.Text = b.Width.ToString()+ "x" + b.Height.ToString();
			}
			SetImage();
		}

		/// <summary>
		/// The finally block nulls both references even if disposal throws, so nothing that was
		/// disposed stays reachable.
		/// </summary>
		private void CleanUp()
		{
			try
			{
				this.txtFile.Clear();
				this.txtSize.Clear();
				try
				{
					if (thumb != null)
					{
						try
						{
							thumb.Dispose();
						}
						catch{}
					}

					if (pictureBox.Image != null)
					{
						try
						{
							pictureBox.Image.Dispose();
						}
						catch{}
					}
				}
				finally
				{
					thumb = null;
					pictureBox.Image = null;
				}
			}
			catch {}
		}

		private void mnuExit_Click(object sender, System.EventArgs e)
		{
			Utils.mainForm.ExitApp();
		}

		private void mnuClose_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void mnuExplore_Click(object sender, System.EventArgs e)
		{
			try
			{
				string f = files[currentFileIndex];
				if (ZipOp.IsZipEntry(f))
				{
					// For a zip entry, Explorer selects the archive that holds it.
					string[] p = ZipOp.DecodeEntryName(f);
					f = p[0];
					if (!System.IO.File.Exists(f)) throw new Exception("File not found: " + f);
					System.Diagnostics.Process pr = System.Diagnostics.Process.Start("explorer.exe","/e,/select,\"" + f + "\"");
					if (pr != null)pr.Close();
				}
				else
				{
					if (!System.IO.File.Exists(f)) throw new Exception("File not found: " + f);
					System.Diagnostics.Process p = System.Diagnostics.Process.Start("explorer.exe","/e,/select,\"" + f + "\"");
					if (p != null)p.Close();
				}
			}
			catch (Exception x)
			{
				Utils.ShowError(this,x.Message);
			}
		}

		private void mnuFiles_Click(object sender, System.EventArgs e)
		{
			try
			{
				SetFiles(GetFiles(this));
				PreviewCurrentFile();
			}
			catch (System.Exception x)
			{
				Utils.ShowError(this,Utils.ParserException(x.Message));
			}		
		}

		private void mnuChangeDir_Click(object sender, System.EventArgs e)
		{
			try
			{
				SetFiles(GetDirFiles(this));
				PreviewCurrentFile();
			}
			catch (System.Exception x)
			{
				Utils.ShowError(this,Utils.ParserException(x.Message));
			}		
		}

		private void mnuKey_Click(object sender, System.EventArgs e)
		{
			// A null result means no key was chosen, so the current key is kept.
			if (this.runFileKey2.GetKey(this,false) == null) return;
			key = runFileKey2.key;
			PreviewCurrentFile();
		}

		private void contextMenuPreview_Popup(object sender, System.EventArgs e)
		{
			// These actions need a current file, so they are disabled when the list is empty or
			// base64 text is shown.
			bool enabled = files != null && files.Length >0;
			mnuExplore.Enabled = enabled;
			mnuRunOpen.Enabled = enabled;
			mnuViewCurrent.Enabled = enabled;
			mnuRaw.Enabled = enabled;
			mnuExt64Current.Enabled =files != null && files.Length > 0;
		}

		private void mnuDecrypt_Click(object sender, System.EventArgs e)
		{
			mnuDecrypt.Checked = !mnuDecrypt.Checked;
			PreviewCurrentFile();
		}

		/// <summary>
		/// Folders are walked only when processDirs is true, zip files expand into their entries
		/// and missing paths are skipped. If nothing remains, the current list is left as it is.
		/// </summary>
		internal void SetFilesWithCode(string[] f, bool processDirs)
		{
			if (f == null || f.Length <= 0)return;
			System.Collections.ArrayList l = new System.Collections.ArrayList();
			for (int i=0;i<f.Length;i++)
			{
				string file = f[i];
				if (file == null) continue;
				if (System.IO.Directory.Exists(file))
				{
					if (processDirs) _ProcessDir(file,ref l);
				}
				else if (System.IO.File.Exists(file))
				{
			
					AppendFiles(new string[] {file},ref l);
				}
			}	
			if (l.Count <= 0)return;
			string[] ss = new string[l.Count];
			l.CopyTo(ss);
			SetFiles(ss);
		}

		/// <summary>
		/// Returns every file under the chosen folder and its subfolders, with zip files expanded,
		/// or null on cancel or when no files are found.
		/// </summary>
		internal static string[] GetDirFiles(IWin32Window w)
		{
			string dir = DirSelect.GetDir(
				"The files of the directory and all its sub-directories will be included!\r\nThis may take some time for large directories!",
				null,w
				);
			if (dir == null)return null;
			ArrayList zfiles = new ArrayList();
			_ProcessDir(dir,ref zfiles);
			if (zfiles.Count <=0)return null;
			string[] files= new string[zfiles.Count];
			zfiles.CopyTo(files);
			return files;
		}

		private static void _ProcessDir(string dir, ref ArrayList allFiles)
		{
			if (dir == null)return;
			// Each folder's files come before its subfolders' files, walked depth first; SortFiles
			// later reorders them.
			string[] files = System.IO.Directory.GetFiles(dir);
			if (files != null && files.Length > 0)AppendFiles(files,ref allFiles);
			files = System.IO.Directory.GetDirectories(dir);
			if (files != null && files.Length > 0)
				for (int i=0;i<files.Length;i++)
				{
					_ProcessDir(files[i],ref allFiles);
				}
		}

		internal static string[] GetFiles(IWin32Window w)
		{
			string[] files = null;
            OpenFileDialog	dialog = new OpenFileDialog();
			dialog.InitialDirectory = DirMan.GetCD();
			dialog.Multiselect = true;
			dialog.Title = "Open Image Files";
			dialog.Filter = PuzzleForm.FILTER_IMG + "|A2 Files (*.a2)|*.a2|Zip Files (*.zip;*.jar)|*.zip;*.jar|All files (*.*)|*.*";
			dialog.FilterIndex = filterIndex;
			if (dialog.ShowDialog (w) == DialogResult.Cancel) 
			{
				dialog.Dispose();
				return null;
			}
			if (dialog.FileNames == null || dialog.FileNames.Length <=0) 
			{
				dialog.Dispose();
				return null;
			}
			// Remembers the filter, and the folder of the first chosen file, for the next dialog.
			filterIndex = dialog.FilterIndex;
			DirMan.SetCD(dialog.FileNames[0]);
			ArrayList zfiles = new ArrayList();
			AppendFiles(dialog.FileNames,ref zfiles);
			if (zfiles.Count <=0)
			{
				dialog.Dispose();
				return null;
			}
			files = new string[zfiles.Count];
			zfiles.CopyTo(files);
			dialog.Dispose();
			return files;
		}

		/// <summary>
		/// Zip files are replaced by one encoded name per entry, and other paths are added as
		/// given. Duplicates are skipped: choosing a.png and b.zip, which holds x.png and y.png,
		/// yields three names, and choosing a.png twice yields one.
		/// </summary>
		internal static void AppendFiles(string[] files, ref ArrayList zfiles)
		{
			if (files == null || files.Length <= 0)return;
			if (zfiles == null) zfiles = new ArrayList();
			for (int i=0;i<files.Length;i++)
			{
				string s = files[i];

				if (ZipOp.IsZipFile(s))
					ProcessZipFiles(ref zfiles,files[i])	;
				else
				{
					if (!zfiles.Contains(files[i]))zfiles.Add(files[i]);
				}
			}
		}

		private static void ProcessZipFiles(ref ArrayList zfiles, string zipFile)
		{
			ArrayList al = ZipOp.GetFileEntryList(zipFile);
			if (al == null) return;
			for (int i=0;i<al.Count;i++)
			{
				string e = ZipOp.EncodeEntryName(zipFile,(string)al[i]);
				if (!zfiles.Contains(e))zfiles.Add(e);
			}
		}

		/// <summary>
		/// p[0] is the archive path and p[1] the entry name. The entry is copied into a rewound
		/// MemoryStream, and any failure, including the size check, returns null.
		/// </summary>
		private static Stream GetZipStream(string[] p)
		{
			MemoryStream ms = null;
			if (System.IO.File.Exists(p[0]))
			{
				System.IO.Stream stream = null;
				try
				{
					stream = ZipOp.GetEntryStream(p[0],p[1]);
					if (stream == null)throw new Exception("null stream");
					CheckBigFile(stream.Length);
					ms = new System.IO.MemoryStream();
					BELTERENUtil.WriteStream(stream,ms);
					ms.Seek(0,System.IO.SeekOrigin.Begin);
					stream.Close();
					stream = null;
					return ms;
				}
				catch {}
				finally
				{
					if (stream != null)
						try {stream.Close();}
						catch{}
				}
			}
			return null;
		}

		/// <summary>
		/// Zip entries map to their archive path. Returns null when there is no current file.
		/// </summary>
		private string GetCurrentDiskFile()
		{
			string file = null;
			try
			{
				file = files[this.currentFileIndex];
				if (ZipOp.IsZipEntry(file))
				{
					string[] s =ZipOp.DecodeEntryName(file);
					file = s[0];
				}

			}
			catch{}
			return file;
		}

		private void mnuViewCurrent_Click(object sender, System.EventArgs e)
		{
			try
			{
				string file = GetCurrentDiskFile();
				if (file == null) return;
				// GetCurrentDiskFile maps zip entries to their archive, so this check rejects them
				// as well as zip files listed directly.
				if (ZipOp.IsZipFile(file))
				{
					throw new Exception("Cannot run / open encrypted zip entries!");
				}
				Utils.mainForm.ViewEncryptedFile(this,file);
				return;
			}
			catch (Exception x)
			{
				Utils.ShowError(this,x.Message);
			}
		}


		private void mnuRunOpen_Click(object sender, System.EventArgs e)
		{
			try
			{
				string file = GetCurrentDiskFile();
				if (file == null) return;
				// For a zip entry this opens the whole archive with its shell association.
				Utils.ShellOpen(file);
				return;
			}
			catch (Exception x)
			{
				Utils.ShowError(this,x.Message);
			}
		}

		private void mnuScale_Click(object sender, System.EventArgs e)
		{
			try
			{
				mnuScale.Checked = !mnuScale.Checked;
				// Unchecked means actual size (zoom 100), and checked means fit.
				if (!mnuScale.Checked)zoom = 100;
				else zoom = -1;				
				SetImage();
			}
			catch {}
	}

	/// <summary>
	/// Each row holds the number, full path, name and upper-case suffix without the dot. The
	/// current row is selected at the end.
	/// </summary>
	private void FillList(string[] files)
	{
			this.lstFiles.Items.Clear();
			// A new icon list is built on every fill, so the old one is disposed.
			if (this.imgMan != null)this.imgMan.Dispose();
			this.imgMan = new ImageListMan();
			lstFiles.SmallImageList = this.imgMan.images;
			Color bkColor = SystemColors.ControlDark;
			string dirName = string.Empty;
			try
			{
				lstFiles.BeginUpdate();
				for (int i=0;i<files.Length;i++)
				{
					try
					{
						string cdir = DirUtils.GetDirName(files[i]);
						// Row colour alternates per folder, compared case-insensitively. The
						// colour starts as ControlDark, so the first folder's rows turn White and
						// keep the default background, the next folder's rows get ControlDark, and
						// so on.
						if (!cdir.ToLower().Equals(dirName))
						{
							dirName = cdir.ToLower();
							if (bkColor.Equals(Color.White))
							bkColor = SystemColors.ControlDark;
							else bkColor = Color.White; 
						}
					}
					catch {}

					ListViewItem item = new ListViewItem((i+1).ToString());
					item.SubItems.Add(files[i]);
					item.SubItems.Add(DirUtils.GetFileName(files[i]));
					item.SubItems.Add(DirUtils.GetFileSuffix(files[i]).ToUpper().Trim(new char[] {'.'}));
					item.ImageIndex = this.imgMan.GetIconIndex(files[i]);
					if (!bkColor.Equals(Color.White))item.BackColor = bkColor;
					lstFiles.Items.Add(item);
				}
			}
			finally
			{
				lstFiles.EndUpdate();			
			}
			this.SetListCurrent();
	}

		private void mnuCreate_Click(object sender, System.EventArgs e)
		{
			try
			{
				Create create = new Create();
	
				create.PrepareCreateMode();
				// Zip entries are added as their archive path, once for each listed entry.
				if (files != null)
				{
					for (int i=0;i<files.Length;i++)
					{
						string s = files[i];
						if (ZipOp.IsZipEntry(s))
						{
							string[] pp = ZipOp.DecodeEntryName(s);
							s = pp[0];
						}
						create.Add(s);
					}
				}
				create.Show();					
			}
			catch (Exception x)
			{
				Utils.ShowError(this,x.Message);
			}
		}

		private void pictureBox_DoubleClick(object sender, System.EventArgs e)
		{
			MaxMinView();
		}

		private void SetListCurrent()
		{
			try
			{
				// A bad index is ignored. Setting Selected raises lstFiles_SelectedIndexChanged,
				// which does the preview.
				if (this.currentFileIndex >= 0) 
				{
					lstFiles.Items[currentFileIndex].Selected = true;
					lstFiles.Items[currentFileIndex].EnsureVisible();
				}
			}
			catch {}
		}

		private void lstFiles_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			System.Windows.Forms.ListView.SelectedIndexCollection ss = lstFiles.SelectedIndices;
			// When the selection is cleared the count is 0, so the current index is kept and the
			// same file is previewed again.
			if (ss != null && ss.Count >0)
				currentFileIndex = ss[0] ;
			PreviewCurrentFile();
		}

		private void mnuFile_Popup(object sender, System.EventArgs e)
		{
			this.mnuDecrypt.Enabled = key != null;
		}

		private void mnuView_Popup(object sender, System.EventArgs e)
		{
			// Keeps the check mark in step with zoom, which btnZoom also changes.
			this.mnuScale.Checked = !(zoom == 100);
			this.mnuEB64C2.Enabled = files != null && files.Length > 0;
		}

		private void mnuMaxMinView_Click(object sender, System.EventArgs e)
		{
			MaxMinView();
		}

		private void MaxMinView()
		{
			try
			{
				// Hiding the list gives the picture the whole width, and showing it may move the
				// splitter; either way the image is refitted to the new pane size.
				if (panelList.Visible)
				{
					panelList.Visible = false;
					splitter.Visible = false;
					this.panelFill.Focus();
				}
				else
				{
					panelList.Visible = true;
					splitter.Visible = true;
					ArrangeSplitPosition();
				}
				SetImage();
			}
			catch {}
		}

		private void ArrangeSplitPosition()
		{
				// Applies when the splitter sits less than 25 pixels from the left edge and the
				// form is not minimized: SplitPosition becomes the client width minus 25, so 424
				// gives 399.
				if (this.splitter.Location.X < 25 && this.WindowState != FormWindowState.Minimized)
					splitter.SplitPosition = this.ClientRectangle.Width - 25; 
		}

		private void splitter_SplitterMoved(object sender, System.Windows.Forms.SplitterEventArgs e)
		{
			// Only fit mode depends on the pane size.
			if (zoom != 100)SetImage();
		}

		private void btnZoom_Click(object sender, System.EventArgs e)
		{
			if (zoom == 100) zoom = -1;
			else zoom = 100;
			SetImage();
		}

		private void mnuRaw_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (files == null || files.Length <= 0) return;
				string f = files[this.currentFileIndex];
			
				// Shows what Utils.GetRawFileHead returns for the stored name, in a fixed-width
				// text window.
				FText.ShowData(this,Utils.GetRawFileHead( f),"Raw File Preview - " + f,new Font("Courier New",8f),true);
			}
			catch (Exception x)
			{
				Utils.ShowError(this,x.Message);
			}
		}

		private void mnuOpenBase64Clip_Click(object sender, System.EventArgs e)
		{
			Stream s = null;
			try
			{
				// Null clipboard text gives a null stream, which ShowBase64 ignores.
				string text = a2.Clip.GetData();
				s = Base64Decode(text);
				ShowBase64(s);
			}
			catch (Exception x)
			{
				Utils.ShowError(this,x.Message);
			}
		}

		/// <summary>
		/// Decoded text has no file behind it, so the list is emptied and hidden. This also
		/// disables navigation and the per-file menu items.
		/// </summary>
		private void ShowBase64(Stream s)
		{
			if (s == null) return;
			CleanUp();
			lstFiles.Items.Clear();
			this.files = null;
			if (panelList.Visible)MaxMinView();
			SetBitmap(s);
		}

		private void mnuOpenBase64File_Click(object sender, System.EventArgs e)
		{
			Stream s = null;
			try
			{
				string ss = null;
				string f =  Utils.GetFileOpen(Utils.ALL_FILTER,ref ss);
				if (f == null) return;				
				using (System.IO.StreamReader sr = new System.IO.StreamReader(f))
				{
					string text = (sr.ReadToEnd());
					s = Base64Decode(text);
					ShowBase64(s);
				}
			}
			catch (Exception x)
			{
				Utils.ShowError(this,x.Message);
			}		
		}

		private Stream Base64Decode(string text)
		{
			if(text == null) return null;
			this.base64code = new Base64Enc(this,CanDecrypt()? this.runFileKey2: null);
			return this.base64code.DecodeStream(text);
		}

		/// <summary>
		/// Follows the same branches as PreviewCurrentFile, but returns the raw or decoded bytes
		/// instead of a bitmap.
		/// </summary>
		private MemoryStream GetCurrentFileAsStream()
		{
			if (files == null || files.Length <= 0) return null;
			string file = files[this.currentFileIndex];
				if (!CanDecrypt()) 
				{
					if (ZipOp.IsZipEntry(file))
					{
						string[] s = ZipOp.DecodeEntryName(file);
						return (MemoryStream)GetZipStream(s);
					}
					else
					{
						using (Stream file_stream = System.IO.File.Open(file, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
						{
							if(file_stream == null) return null;
							MemoryStream ms = new MemoryStream();
							BELTERENUtil.WriteStream(file_stream,ms);
							ms.Seek(0,System.IO.SeekOrigin.Begin);
							return ms;
						}
					}


				}

				else
				{
					if (ZipOp.IsZipEntry(file))
					{
						string[] s = ZipOp.DecodeEntryName(file);
						Stream stream = ZipOp.GetEntryStream(s[0],s[1]);						
						return (MemoryStream)DecodeStream(stream);
					}
					else
					{							
						return (MemoryStream)GetEncStream(file,key);
					}
				}
		}

		private void ExtractB64()
		{
			MemoryStream s = null;
			try
			{	
				if (files == null || files.Length <= 0) throw new Exception("not a file or no files");
				this.base64code = new Base64Enc(this,CanDecrypt()? this.runFileKey2: null);
				s = GetCurrentFileAsStream();
				// An empty result counts as an error, as does a null one from a failed zip read or
				// a key without a password.
				if (s == null || (s!= null && s.Length <= 0)) throw new Exception("no data");
				s.Seek(0,System.IO.SeekOrigin.Begin);
				string b64 = base64code.EncodeStream(s);				
				// The count in the title is the length of the base64 string.
				FText.ShowData(this,b64,"Base64: " + files[this.currentFileIndex] + " - " + b64.Length + " byte(s)");
			}
			catch (Exception x)
			{
				Utils.ShowError(this,x.Message);
			}		
		}

		private void mnuExt64Current_Click(object sender, System.EventArgs e)
		{
			ExtractB64();		
		}

		private void mnuEB64C2_Click(object sender, System.EventArgs e)
		{
			ExtractB64();		
		}
	}
}
