/*
 * Shows a modal checklist of files and returns what the user chose, in one of two modes. Confirm
 * lists archive entries, all checked, and returns the checked entry objects. ConfirmHash lists
 * groups of equal files, one row per file tagged with its group key, and returns the checked files
 * regrouped by key. Both fill the list, call ShowDialog and read the checkboxes only when the
 * dialog ends with OK; on Cancel they return null. While the form is open, selecting one row
 * previews it as an image, and context menu actions work on the row under the last mouse click.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Diagnostics;
using System.Globalization;

namespace ralrarex
{
	//To Show lists of files
	public sealed class SelectFiles : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button btnRemove;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.TextBox txtSize;
		private System.Windows.Forms.Label lblSize;
		private ralrarex.vbmenu.IconContextMenu contextMenuList;
		private ralrarex.vbmenu.IconMenuItem mnuExplore;
		private ralrarex.vbmenu.IconMenuItem mnuCheckSel;
		private ralrarex.vbmenu.IconMenuItem mnuUnCheckSel;
		private ralrarex.vbmenu.IconMenuItem menuItem1;
		private ralrarex.vbmenu.IconContextMenu ctxMenu;
		private ralrarex.vbmenu.IconMenuItem mnuCheck;
		private ralrarex.vbmenu.IconMenuItem mnuUncheck;
		private ralrarex.vbmenu.IconMenuItem menuItem2;
		private ralrarex.vbmenu.IconMenuItem mnuCount;
		private ralrarex.vbmenu.IconMenuItem mnuCountSel;
		private ralrarex.vbmenu.IconMenuItem mnuInvertSel;
		private ralrarex.vbmenu.IconMenuItem mnuInvertSel2;
		private ralrarex.vbmenu.IconMenuItem menuItem5;
		private ralrarex.vbmenu.IconMenuItem menuItem6;
		private ralrarex.vbmenu.IconContextMenu contextMenuExit;
		private ralrarex.vbmenu.IconMenuItem mnuExit;
		private ralrarex.vbmenu.IconMenuItem mnuSelAll;
		private ralrarex.vbmenu.IconMenuItem menuItem7;
		private ralrarex.vbmenu.IconMenuItem mnuSelAll2;
		private ralrarex.vbmenu.IconMenuItem mnuRawPrev;
		private ralrarex.vbmenu.IconMenuItem mnuRunOpen;
		private System.Windows.Forms.Panel panelAll;
		private System.Windows.Forms.Label lblMsg;
		private System.Windows.Forms.Panel panelList;
		private MListView lstFiles;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.Panel panelImg;
		private System.Windows.Forms.PictureBox pictureBox;
		private System.Windows.Forms.Splitter splitter;
		private ralrarex.vbmenu.IconMenuItem mnuRawPrev2;
		private ralrarex.vbmenu.IconMenuItem menuItem4;
		private System.Windows.Forms.Panel panelCorner;
		private System.Windows.Forms.Panel panelCorner2;
		private ralrarex.vbmenu.IconMenuItem mnuPreview;
		private ralrarex.vbmenu.IconMenuItem menuItem8;
		private System.Windows.Forms.TextBox txtImgSize;
		private System.ComponentModel.Container components;

		/// <summary>
		/// Archive path and key, set only by Confirm; a non-null arFile is what switches preview
		/// and raw preview to reading from the archive instead of the file system.
		/// </summary>
		private string       arFile;
		private belteren.BELTERENKey   arKey;
		/// <summary>
		/// Builds the small icon list for the rows; created by FillList or ConfirmHash and disposed
		/// in SelectFiles_Closing.
		/// </summary>
		private ImageListMan imgMan;
		/// <summary>
		/// Column index and direction of the last header click; clicking the same column again
		/// flips the direction, and clicking another column resets it to ascending.
		/// </summary>
		private int          lastColClicked;
		private bool         lastColDesc;
		/// <summary>
		/// List-relative mouse position from the last MouseDown or MouseUp, hit-tested by
		/// GetLastItem to find the row a context menu action refers to.
		/// </summary>
		private System.Drawing.Point lastPoint;

		/// <summary>
		/// KeyPreview is true, so the form sees these keys before the focused control does: Escape
		/// closes the dialog, and Enter clicks OK, whose DialogResult.OK closes it with the choice
		/// accepted.
		/// </summary>
		protected override void OnKeyDown( System.Windows.Forms.KeyEventArgs e )
		{
			switch( e.KeyCode )
			{
				case Keys.Escape:
					Close();
					return;
				case Keys.Enter:
					btnRemove.PerformClick();
					return;
			}
		}

		public SelectFiles()
		{
			InitializeComponent();
			this.Icon = Utils.mainForm.Icon;
			ctxMenu.IconImageList = Utils.mainForm.imageListMenu;
			contextMenuList.IconImageList = Utils.mainForm.imageListMenu;
			contextMenuExit.IconImageList = Utils.mainForm.imageListMenu;
		}

		/// <summary>
		/// components is disposed only when it is non-null, and base.Dispose always runs
		/// afterwards.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing  &&  components != null )
				components.Dispose();
			base.Dispose( disposing );
		}

		/// <summary>
		/// Builds the control tree: a filled panel holding the list and image panels split by a
		/// right-docked splitter, the size and message fields, OK and Cancel, and three owner-drawn
		/// context menus whose items are wired to the handlers below.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnRemove       = new System.Windows.Forms.Button();
			this.btnClose        = new System.Windows.Forms.Button();
			this.contextMenuExit = new ralrarex.vbmenu.IconContextMenu();
			this.mnuPreview      = new ralrarex.vbmenu.IconMenuItem();
			this.menuItem8       = new ralrarex.vbmenu.IconMenuItem();
			this.mnuExit         = new ralrarex.vbmenu.IconMenuItem();
			this.panel1          = new System.Windows.Forms.Panel();
			this.txtImgSize      = new System.Windows.Forms.TextBox();
			this.panelAll        = new System.Windows.Forms.Panel();
			this.panelList       = new System.Windows.Forms.Panel();
			this.lstFiles        = new MListView();
			this.columnHeader1   = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2   = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3   = new System.Windows.Forms.ColumnHeader();
			this.ctxMenu         = new ralrarex.vbmenu.IconContextMenu();
			this.mnuRawPrev2     = new ralrarex.vbmenu.IconMenuItem();
			this.menuItem4       = new ralrarex.vbmenu.IconMenuItem();
			this.mnuSelAll2      = new ralrarex.vbmenu.IconMenuItem();
			this.mnuInvertSel2   = new ralrarex.vbmenu.IconMenuItem();
			this.menuItem5       = new ralrarex.vbmenu.IconMenuItem();
			this.mnuCheck        = new ralrarex.vbmenu.IconMenuItem();
			this.mnuUncheck      = new ralrarex.vbmenu.IconMenuItem();
			this.menuItem2       = new ralrarex.vbmenu.IconMenuItem();
			this.mnuCount        = new ralrarex.vbmenu.IconMenuItem();
			this.splitter        = new System.Windows.Forms.Splitter();
			this.panelImg        = new System.Windows.Forms.Panel();
			this.pictureBox      = new System.Windows.Forms.PictureBox();
			this.txtSize         = new System.Windows.Forms.TextBox();
			this.lblMsg          = new System.Windows.Forms.Label();
			this.panelCorner2    = new System.Windows.Forms.Panel();
			this.panelCorner     = new System.Windows.Forms.Panel();
			this.lblSize         = new System.Windows.Forms.Label();
			this.contextMenuList = new ralrarex.vbmenu.IconContextMenu();
			this.mnuExplore      = new ralrarex.vbmenu.IconMenuItem();
			this.mnuRunOpen      = new ralrarex.vbmenu.IconMenuItem();
			this.mnuRawPrev      = new ralrarex.vbmenu.IconMenuItem();
			this.menuItem7       = new ralrarex.vbmenu.IconMenuItem();
			this.mnuSelAll       = new ralrarex.vbmenu.IconMenuItem();
			this.mnuInvertSel    = new ralrarex.vbmenu.IconMenuItem();
			this.menuItem1       = new ralrarex.vbmenu.IconMenuItem();
			this.mnuCheckSel     = new ralrarex.vbmenu.IconMenuItem();
			this.mnuUnCheckSel   = new ralrarex.vbmenu.IconMenuItem();
			this.menuItem6       = new ralrarex.vbmenu.IconMenuItem();
			this.mnuCountSel     = new ralrarex.vbmenu.IconMenuItem();
			this.panel1.SuspendLayout();
			this.panelAll.SuspendLayout();
			this.panelList.SuspendLayout();
			this.panelImg.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnRemove
			// 
			this.btnRemove.Anchor       = ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right );
			this.btnRemove.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnRemove.FlatStyle    = System.Windows.Forms.FlatStyle.Popup;
			this.btnRemove.ForeColor    = System.Drawing.Color.Black;
			this.btnRemove.Location     = new System.Drawing.Point( 296, 194 );
			this.btnRemove.Name         = "btnRemove";
			this.btnRemove.Size         = new System.Drawing.Size( 64, 20 );
			this.btnRemove.TabIndex     = 1;
			this.btnRemove.Text         = "OK";
			// 
			// btnClose
			// 
			this.btnClose.Anchor       = ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right );
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.FlatStyle    = System.Windows.Forms.FlatStyle.Popup;
			this.btnClose.ForeColor    = System.Drawing.Color.Black;
			this.btnClose.Location     = new System.Drawing.Point( 368, 194 );
			this.btnClose.Name         = "btnClose";
			this.btnClose.Size         = new System.Drawing.Size( 64, 20 );
			this.btnClose.TabIndex     = 2;
			this.btnClose.Text         = "Cancel";
			// 
			// contextMenuExit
			// 
			this.contextMenuExit.IconImageList = null;
			this.contextMenuExit.MenuItems.AddRange( new System.Windows.Forms.MenuItem[] {
				this.mnuPreview,
				this.menuItem8,
				this.mnuExit } );
			// 
			// mnuPreview
			// 
			this.mnuPreview.Checked   = true;
			this.mnuPreview.Font      = new System.Drawing.Font( "Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World );
			this.mnuPreview.IconIndex = -1;
			this.mnuPreview.Index     = 0;
			this.mnuPreview.OwnerDraw = true;
			this.mnuPreview.Tag       = "";
			this.mnuPreview.Text      = "Preview Images";
			this.mnuPreview.Click    += new System.EventHandler( this.mnuPreview_Click );
			// 
			// menuItem8
			// 
			this.menuItem8.Font      = new System.Drawing.Font( "Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World );
			this.menuItem8.IconIndex = -1;
			this.menuItem8.Index     = 1;
			this.menuItem8.OwnerDraw = true;
			this.menuItem8.Tag       = "";
			this.menuItem8.Text      = "-";
			// 
			// mnuExit
			// 
			this.mnuExit.Font      = new System.Drawing.Font( "Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World );
			this.mnuExit.IconIndex = 31;
			this.mnuExit.Index     = 2;
			this.mnuExit.OwnerDraw = true;
			this.mnuExit.Tag       = "";
			this.mnuExit.Text      = "Exit Kestrel Packer";
			this.mnuExit.Click    += new System.EventHandler( this.mnuExit_Click );
			// 
			// panel1
			// 
			this.panel1.Controls.AddRange( new System.Windows.Forms.Control[] {
				this.txtImgSize,
				this.panelAll,
				this.txtSize,
				this.lblMsg,
				this.btnRemove,
				this.btnClose,
				this.panelCorner2,
				this.panelCorner,
				this.lblSize } );
			this.panel1.Dock     = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Name     = "panel1";
			this.panel1.Size     = new System.Drawing.Size( 442, 223 );
			this.panel1.TabIndex = 3;
			// 
			// txtImgSize
			// 
			this.txtImgSize.Anchor    = ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right );
			this.txtImgSize.Location  = new System.Drawing.Point( 224, 194 );
			this.txtImgSize.Name      = "txtImgSize";
			this.txtImgSize.ReadOnly  = true;
			this.txtImgSize.Size      = new System.Drawing.Size( 64, 20 );
			this.txtImgSize.TabIndex  = 11;
			this.txtImgSize.TabStop   = false;
			this.txtImgSize.Text      = "";
			this.txtImgSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// panelAll
			// 
			this.panelAll.Anchor = ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
				| System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right );
			this.panelAll.Controls.AddRange( new System.Windows.Forms.Control[] {
				this.panelList,
				this.splitter,
				this.panelImg } );
			this.panelAll.Location = new System.Drawing.Point( 0, 24 );
			this.panelAll.Name     = "panelAll";
			this.panelAll.Size     = new System.Drawing.Size( 442, 160 );
			this.panelAll.TabIndex = 8;
			// 
			// panelList
			// 
			this.panelList.Controls.AddRange( new System.Windows.Forms.Control[] {
				this.lstFiles } );
			this.panelList.Dock     = System.Windows.Forms.DockStyle.Fill;
			this.panelList.Name     = "panelList";
			this.panelList.Size     = new System.Drawing.Size( 286, 160 );
			this.panelList.TabIndex = 9;
			// 
			// lstFiles
			// 
			this.lstFiles.CheckBoxes = true;
			this.lstFiles.Columns.AddRange( new System.Windows.Forms.ColumnHeader[] {
				this.columnHeader1,
				this.columnHeader2,
				this.columnHeader3 } );
			this.lstFiles.ContextMenu   = this.ctxMenu;
			this.lstFiles.Dock          = System.Windows.Forms.DockStyle.Fill;
			this.lstFiles.FullRowSelect = true;
			this.lstFiles.HideSelection = false;
			this.lstFiles.Name          = "lstFiles";
			this.lstFiles.Size          = new System.Drawing.Size( 286, 160 );
			this.lstFiles.TabIndex      = 9;
			this.lstFiles.View          = System.Windows.Forms.View.Details;
			this.lstFiles.MouseDown            += new System.Windows.Forms.MouseEventHandler( this.lstFiles_MouseDown );
			this.lstFiles.SelectedIndexChanged += new System.EventHandler( this.lstFiles_SelectedIndexChanged );
			this.lstFiles.ColumnClick          += new System.Windows.Forms.ColumnClickEventHandler( this.lstFiles_ColumnClick );
			this.lstFiles.MouseUp              += new System.Windows.Forms.MouseEventHandler( this.lstFiles_MouseUp );
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text  = "Entry";
			this.columnHeader1.Width = 200;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text      = "Size (KB)";
			this.columnHeader2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.columnHeader2.Width     = 80;
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text      = "Size (bytes)";
			this.columnHeader3.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.columnHeader3.Width     = 80;
			// 
			// ctxMenu
			// 
			this.ctxMenu.IconImageList = null;
			this.ctxMenu.MenuItems.AddRange( new System.Windows.Forms.MenuItem[] {
				this.mnuRawPrev2,
				this.menuItem4,
				this.mnuSelAll2,
				this.mnuInvertSel2,
				this.menuItem5,
				this.mnuCheck,
				this.mnuUncheck,
				this.menuItem2,
				this.mnuCount } );
			this.ctxMenu.Popup += new System.EventHandler( this.ctxMenu_Popup );
			// 
			// mnuRawPrev2
			// 
			this.mnuRawPrev2.Font      = new System.Drawing.Font( "Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World );
			this.mnuRawPrev2.IconIndex = -1;
			this.mnuRawPrev2.Index     = 0;
			this.mnuRawPrev2.OwnerDraw = true;
			this.mnuRawPrev2.Tag       = "";
			this.mnuRawPrev2.Text      = "Raw Preview";
			this.mnuRawPrev2.Click    += new System.EventHandler( this.mnuRawPrev2_Click );
			// 
			// menuItem4
			// 
			this.menuItem4.Font      = new System.Drawing.Font( "Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World );
			this.menuItem4.IconIndex = -1;
			this.menuItem4.Index     = 1;
			this.menuItem4.OwnerDraw = true;
			this.menuItem4.Tag       = "";
			this.menuItem4.Text      = "-";
			// 
			// mnuSelAll2
			// 
			this.mnuSelAll2.Font      = new System.Drawing.Font( "Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World );
			this.mnuSelAll2.IconIndex = 34;
			this.mnuSelAll2.Index     = 2;
			this.mnuSelAll2.OwnerDraw = true;
			this.mnuSelAll2.Tag       = "";
			this.mnuSelAll2.Text      = "Select All";
			this.mnuSelAll2.Click    += new System.EventHandler( this.mnuSelAll_Click );
			// 
			// mnuInvertSel2
			// 
			this.mnuInvertSel2.Font      = new System.Drawing.Font( "Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World );
			this.mnuInvertSel2.IconIndex = -1;
			this.mnuInvertSel2.Index     = 3;
			this.mnuInvertSel2.OwnerDraw = true;
			this.mnuInvertSel2.Tag       = "";
			this.mnuInvertSel2.Text      = "Invert Selection";
			this.mnuInvertSel2.Click    += new System.EventHandler( this.mnuInvertSel_Click );
			// 
			// menuItem5
			// 
			this.menuItem5.Font      = new System.Drawing.Font( "Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World );
			this.menuItem5.IconIndex = -1;
			this.menuItem5.Index     = 4;
			this.menuItem5.OwnerDraw = true;
			this.menuItem5.Tag       = "";
			this.menuItem5.Text      = "-";
			// 
			// mnuCheck
			// 
			this.mnuCheck.Font      = new System.Drawing.Font( "Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World );
			this.mnuCheck.IconIndex = -1;
			this.mnuCheck.Index     = 5;
			this.mnuCheck.OwnerDraw = true;
			this.mnuCheck.Tag       = "";
			this.mnuCheck.Text      = "Check Selected";
			this.mnuCheck.Click    += new System.EventHandler( this.mnuCheckSel_Click );
			// 
			// mnuUncheck
			// 
			this.mnuUncheck.Font      = new System.Drawing.Font( "Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World );
			this.mnuUncheck.IconIndex = -1;
			this.mnuUncheck.Index     = 6;
			this.mnuUncheck.OwnerDraw = true;
			this.mnuUncheck.Tag       = "";
			this.mnuUncheck.Text      = "Uncheck Selected";
			this.mnuUncheck.Click    += new System.EventHandler( this.mnuUnCheckSel_Click );
			// 
			// menuItem2
			// 
			this.menuItem2.Font      = new System.Drawing.Font( "Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World );
			this.menuItem2.IconIndex = -1;
			this.menuItem2.Index     = 7;
			this.menuItem2.OwnerDraw = true;
			this.menuItem2.Tag       = "";
			this.menuItem2.Text      = "-";
			// 
			// mnuCount
			// 
			this.mnuCount.Font      = new System.Drawing.Font( "Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World );
			this.mnuCount.IconIndex = 34;
			this.mnuCount.Index     = 8;
			this.mnuCount.OwnerDraw = true;
			this.mnuCount.Tag       = "";
			this.mnuCount.Text      = "Count Items";
			this.mnuCount.Click    += new System.EventHandler( this.mnuCount_Click );
			// 
			// splitter
			// 
			this.splitter.Dock           = System.Windows.Forms.DockStyle.Right;
			this.splitter.Location       = new System.Drawing.Point( 286, 0 );
			this.splitter.MinExtra       = 150;
			this.splitter.MinSize        = 150;
			this.splitter.Name           = "splitter";
			this.splitter.Size           = new System.Drawing.Size( 4, 160 );
			this.splitter.TabIndex       = 11;
			this.splitter.TabStop        = false;
			this.splitter.SplitterMoved += new System.Windows.Forms.SplitterEventHandler( this.splitter_SplitterMoved );
			// 
			// panelImg
			// 
			this.panelImg.Controls.AddRange( new System.Windows.Forms.Control[] {
				this.pictureBox } );
			this.panelImg.Dock     = System.Windows.Forms.DockStyle.Right;
			this.panelImg.Location = new System.Drawing.Point( 290, 0 );
			this.panelImg.Name     = "panelImg";
			this.panelImg.Size     = new System.Drawing.Size( 152, 160 );
			this.panelImg.TabIndex = 10;
			// 
			// pictureBox
			// 
			this.pictureBox.BackColor   = System.Drawing.SystemColors.ControlDark;
			this.pictureBox.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pictureBox.ContextMenu = this.contextMenuExit;
			this.pictureBox.Dock        = System.Windows.Forms.DockStyle.Fill;
			this.pictureBox.Name        = "pictureBox";
			this.pictureBox.Size        = new System.Drawing.Size( 152, 160 );
			this.pictureBox.SizeMode    = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.pictureBox.TabIndex    = 0;
			this.pictureBox.TabStop     = false;
			// 
			// txtSize
			// 
			this.txtSize.Anchor   = ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left
				| System.Windows.Forms.AnchorStyles.Right );
			this.txtSize.Location = new System.Drawing.Point( 48, 194 );
			this.txtSize.Name     = "txtSize";
			this.txtSize.ReadOnly = true;
			this.txtSize.Size     = new System.Drawing.Size( 176, 20 );
			this.txtSize.TabIndex = 5;
			this.txtSize.TabStop  = false;
			this.txtSize.Text     = "";
			// 
			// lblMsg
			// 
			this.lblMsg.Anchor   = ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left
				| System.Windows.Forms.AnchorStyles.Right );
			this.lblMsg.Location = new System.Drawing.Point( 8, 8 );
			this.lblMsg.Name     = "lblMsg";
			this.lblMsg.Size     = new System.Drawing.Size( 432, 14 );
			this.lblMsg.TabIndex = 4;
			// 
			// panelCorner2
			// 
			this.panelCorner2.Anchor   = ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right );
			this.panelCorner2.Location = new System.Drawing.Point( 423, 204 );
			this.panelCorner2.Name     = "panelCorner2";
			this.panelCorner2.Size     = new System.Drawing.Size( 16, 16 );
			this.panelCorner2.TabIndex = 10;
			// 
			// panelCorner
			// 
			this.panelCorner.Anchor    = ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right );
			this.panelCorner.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.panelCorner.Location  = new System.Drawing.Point( 427, 208 );
			this.panelCorner.Name      = "panelCorner";
			this.panelCorner.Size      = new System.Drawing.Size( 16, 16 );
			this.panelCorner.TabIndex  = 9;
			// 
			// lblSize
			// 
			this.lblSize.Anchor    = ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left );
			this.lblSize.ForeColor = System.Drawing.Color.Black;
			this.lblSize.Location  = new System.Drawing.Point( 8, 202 );
			this.lblSize.Name      = "lblSize";
			this.lblSize.Size      = new System.Drawing.Size( 48, 16 );
			this.lblSize.TabIndex  = 6;
			this.lblSize.Text      = "Size";
			// 
			// contextMenuList
			// 
			this.contextMenuList.IconImageList = null;
			this.contextMenuList.MenuItems.AddRange( new System.Windows.Forms.MenuItem[] {
				this.mnuExplore,
				this.mnuRunOpen,
				this.mnuRawPrev,
				this.menuItem7,
				this.mnuSelAll,
				this.mnuInvertSel,
				this.menuItem1,
				this.mnuCheckSel,
				this.mnuUnCheckSel,
				this.menuItem6,
				this.mnuCountSel } );
			this.contextMenuList.Popup += new System.EventHandler( this.contextMenuList_Popup );
			// 
			// mnuExplore
			// 
			this.mnuExplore.Font      = new System.Drawing.Font( "Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World );
			this.mnuExplore.IconIndex = 33;
			this.mnuExplore.Index     = 0;
			this.mnuExplore.OwnerDraw = true;
			this.mnuExplore.Tag       = "";
			this.mnuExplore.Text      = "Explore                   ";
			this.mnuExplore.Click    += new System.EventHandler( this.mnuExplore_Click );
			// 
			// mnuRunOpen
			// 
			this.mnuRunOpen.Font      = new System.Drawing.Font( "Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World );
			this.mnuRunOpen.IconIndex = -1;
			this.mnuRunOpen.Index     = 1;
			this.mnuRunOpen.OwnerDraw = true;
			this.mnuRunOpen.Tag       = "";
			this.mnuRunOpen.Text      = "Run / Open";
			this.mnuRunOpen.Click    += new System.EventHandler( this.mnuRunOpen_Click );
			// 
			// mnuRawPrev
			// 
			this.mnuRawPrev.Font      = new System.Drawing.Font( "Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World );
			this.mnuRawPrev.IconIndex = 56;
			this.mnuRawPrev.Index     = 2;
			this.mnuRawPrev.OwnerDraw = true;
			this.mnuRawPrev.Tag       = "";
			this.mnuRawPrev.Text      = "Raw Preview";
			this.mnuRawPrev.Click    += new System.EventHandler( this.mnuRawPrev_Click );
			// 
			// menuItem7
			// 
			this.menuItem7.Font      = new System.Drawing.Font( "Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World );
			this.menuItem7.IconIndex = -1;
			this.menuItem7.Index     = 3;
			this.menuItem7.OwnerDraw = true;
			this.menuItem7.Tag       = "";
			this.menuItem7.Text      = "-";
			// 
			// mnuSelAll
			// 
			this.mnuSelAll.Font      = new System.Drawing.Font( "Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World );
			this.mnuSelAll.IconIndex = 34;
			this.mnuSelAll.Index     = 4;
			this.mnuSelAll.OwnerDraw = true;
			this.mnuSelAll.Tag       = "";
			this.mnuSelAll.Text      = "Select All";
			this.mnuSelAll.Click    += new System.EventHandler( this.mnuSelAll_Click );
			// 
			// mnuInvertSel
			// 
			this.mnuInvertSel.Font      = new System.Drawing.Font( "Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World );
			this.mnuInvertSel.IconIndex = -1;
			this.mnuInvertSel.Index     = 5;
			this.mnuInvertSel.OwnerDraw = true;
			this.mnuInvertSel.Tag       = "";
			this.mnuInvertSel.Text      = "Invert Selection";
			this.mnuInvertSel.Click    += new System.EventHandler( this.mnuInvertSel_Click );
			// 
			// menuItem1
			// 
			this.menuItem1.Font      = new System.Drawing.Font( "Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World );
			this.menuItem1.IconIndex = -1;
			this.menuItem1.Index     = 6;
			this.menuItem1.OwnerDraw = true;
			this.menuItem1.Tag       = "";
			this.menuItem1.Text      = "-";
			// 
			// mnuCheckSel
			// 
			this.mnuCheckSel.Font      = new System.Drawing.Font( "Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World );
			this.mnuCheckSel.IconIndex = -1;
			this.mnuCheckSel.Index     = 7;
			this.mnuCheckSel.OwnerDraw = true;
			this.mnuCheckSel.Tag       = "";
			this.mnuCheckSel.Text      = "Check Selected";
			this.mnuCheckSel.Click    += new System.EventHandler( this.mnuCheckSel_Click );
			// 
			// mnuUnCheckSel
			// 
			this.mnuUnCheckSel.Font      = new System.Drawing.Font( "Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World );
			this.mnuUnCheckSel.IconIndex = -1;
			this.mnuUnCheckSel.Index     = 8;
			this.mnuUnCheckSel.OwnerDraw = true;
			this.mnuUnCheckSel.Tag       = "";
			this.mnuUnCheckSel.Text      = "Uncheck Selected";
			this.mnuUnCheckSel.Click    += new System.EventHandler( this.mnuUnCheckSel_Click );
			// 
			// menuItem6
			// 
			this.menuItem6.Font      = new System.Drawing.Font( "Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World );
			this.menuItem6.IconIndex = -1;
			this.menuItem6.Index     = 9;
			this.menuItem6.OwnerDraw = true;
			this.menuItem6.Tag       = "";
			this.menuItem6.Text      = "-";
			// 
			// mnuCountSel
			// 
			this.mnuCountSel.Font      = new System.Drawing.Font( "Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World );
			this.mnuCountSel.IconIndex = 34;
			this.mnuCountSel.Index     = 10;
			this.mnuCountSel.OwnerDraw = true;
			this.mnuCountSel.Tag       = "";
			this.mnuCountSel.Text      = "Count Items";
			this.mnuCountSel.Click    += new System.EventHandler( this.mnuCount_Click );
			// 
			// SelectFiles
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size( 5, 13 );
			this.BackColor         = System.Drawing.Color.FromArgb( 192, 192, 255 );
			this.ClientSize        = new System.Drawing.Size( 442, 223 );
			this.Controls.AddRange( new System.Windows.Forms.Control[] {
				this.panel1 } );
			this.KeyPreview    = true;
			this.MaximizeBox   = false;
			this.MinimizeBox   = false;
			this.MinimumSize   = new System.Drawing.Size( 450, 150 );
			this.Name          = "SelectFiles";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text          = "Select Entry Files";
			this.Resize       += new System.EventHandler( this.SelectFiles_Resize );
			this.Closing      += new System.ComponentModel.CancelEventHandler( this.SelectFiles_Closing );
			this.panel1.ResumeLayout( false );
			this.panelAll.ResumeLayout( false );
			this.panelList.ResumeLayout( false );
			this.panelImg.ResumeLayout( false );
			this.ResumeLayout( false );
		}

		internal ArrayList Confirm( string arFile,
								   belteren.BELTERENKey arKey,
								   ArrayList entries,
								   long      size,
								   string    msg )
		{
			// An empty or null list returns null without showing the form, the same result a
			// Cancel gives, so callers cannot tell the two apart.
			if( entries == null || entries.Count <= 0 )
				return null;

			this.arFile = arFile;
			this.arKey  = arKey;

			txtSize.Text        = Utils.FormatLength( size );
			// The entry count and a note that only checked entries are processed are appended to
			// the designer title.
			Text                = Text  +  " [Entries: "  +  entries.Count  +  "] (Only checked entries will be processed!) - "  +  brinotec.APP_NAME;
			lblMsg.Text         = msg;

			FillList( entries );
			// Blocks until the user closes the dialog; any result other than Cancel, including OK
			// from Enter, goes on to read the checkboxes.
			if( ShowDialog( Utils.mainForm ) == DialogResult.Cancel )
				return null;

			return GetCheckedListEntries( entries );
		}

		/// <summary>
		/// Display text that replaces the "-" placeholder file name of a group; rows showing it are
		/// forced unchecked by CheckSelected and skipped by GetSelected.
		/// </summary>
		private static readonly string NOFILE = "!-";

		internal ArrayList ConfirmHash( IWin32Window w,
										Hashtable h,
									    string    msg,
					                    bool      sortFiles )
		{
			if( h == null  ||  h.Keys.Count <= 0 )
				return null;

			lblSize.Text         = "Groups";
			txtSize.TextAlign    = HorizontalAlignment.Right;

			// Switches the list to the menu that has Explore and Run / Open, because in this mode
			// the rows name real files on disk.
			lstFiles.ContextMenu = contextMenuList;
			Text                 =  "Select Repeated Files (For each equal files group check the entries to you want to delete!) - "  + brinotec.APP_NAME; 
			lblMsg.Text          = msg;

			imgMan          = new ImageListMan();
			// Widens the form to make room for the three columns AddFileCountCol adds.
			Width          += 90;

			lstFiles.SmallImageList = imgMan.images;
			// Headers are made nonclickable, so ColumnClick sorting does not happen in this mode
			// and rows stay in group order, which GetSelected depends on.
			lstFiles.HeaderStyle    = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			AddFileCountCol();

			// FillHashList throws when there are no repeated groups, so ConfirmHash then fails
			// with that exception before the dialog is shown.
			txtSize.Text         = FillHashList( h,
		                                         sortFiles).ToString();

			if( ShowDialog( w ) == DialogResult.Cancel )
				return null;

			// GetSelected rebuilds the result from the rows, not from the Hashtable, so it holds
			// only checked real files.
			return GetSelected();
		}

		/// <summary>
		/// Adds columns 3, 4 and 5 after the three designer columns; ListComparer's default date
		/// indexes 4 and 5 match Created and Modified.
		/// </summary>
		private void AddFileCountCol()
		{
			ColumnHeader h;

			h           = new ColumnHeader();
			h.Text      = "Files in Folder";
			h.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			h.Width     = 80; 
			lstFiles.Columns.Add( h );

			h           = new ColumnHeader();
			h.Text      = "Created";
			h.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			h.Width     = 80; 
			lstFiles.Columns.Add( h );

			h           = new ColumnHeader();
			h.Text      = "Modified";
			h.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			h.Width     = 80; 
			lstFiles.Columns.Add( h );
		}

		// Returns the number of repeated file groups
		private int FillHashList( Hashtable h
								 ,bool sortFiles
								)
		{
			// Only groups that GetRepeated returns are shown; the returned count is that number of
			// groups, not the number of rows.
			ArrayList l = IndexReport.GetRepeated( h );
			if( l == null  ||  l.Count <= 0 )
				throw new Exception( "No repeated file groups!" );

			System.Drawing.Color bg = Color.White;

			FileCountMan fileCountMan = new FileCountMan();
			try
			{
				lstFiles.BeginUpdate();   // Begin updating now
                int i;
				for( i = 0; i < l.Count; i++ )
				{
					// The background alternates per group, not per row, so every file of group 0
					// is Window, every file of group 1 is ControlDark, and so on.
					if( (i % 2) != 0 )
						bg = System.Drawing.SystemColors.ControlDark;
					else
						bg = System.Drawing.SystemColors.Window;

					IndexEntry e  = ( IndexEntry )l[i];
					ArrayList  ll = e.files;
					// Sorting happens inside each group only, in place on the group's own list.
					if( sortFiles  &&  ll != null )
						ll.Sort();
					FillList2( ll, bg, e.key,
							   ref fileCountMan
							 );
				}
			}
			finally
			{
				lstFiles.EndUpdate();    // Resume drawing
				// fileCountMan is closed in finally, so it is released even if filling a row
				// throws.
				fileCountMan.Close();
			}

			int r = l.Count;
			l.Clear();
			l = null;

			return r;
		}

		/// <summary>
		/// Adds one row per file of a group, all tagged with the group key and painted in color c.
		/// Columns are name, KB, bytes, files in folder, created and modified, with "?" where a
		/// value cannot be read.
		/// </summary>
		private void FillList2( ArrayList files, Color c, string key,
							    ref FileCountMan fileCountMan
							  )
		{
			if( files == null )
				return;

			System.IO.FileInfo fi = null;

			ArrayList fileEntries = new ArrayList( files.Count );

			bool selected = false;

			int i;
			for( i = 0; i < files.Count; i++ )
			{
				CompareGroups.FileEntry fe = new CompareGroups.FileEntry();

				fe.file = ( string )files[i];
				// A "-" entry marks the group as already having a placeholder; that entry is set
				// unselected.
				if( fe.file.Equals( "-" ) )
				{
					fe.selected = false;
					selected    = true;
				}

				fileEntries.Add( fe );
			}

			// Without a placeholder, selected is set to false on the first file of the group.
			if( !selected  &&  fileEntries.Count > 0 )
			{
				CompareGroups.FileEntry fe = ( CompareGroups.FileEntry )fileEntries[0];
				fe.selected = false;
			}

			for( i = 0; i < fileEntries.Count; i++ )
			{
				CompareGroups.FileEntry fe = ( CompareGroups.FileEntry )fileEntries[i];
				string f = fe.file;
				// The folder file count is looked up before "-" is renamed, so the placeholder is
				// looked up under its raw name; a null result shows as "?".
				string c0 = fileCountMan.GetFileCount( f );
				if( c0 == null )
					c0 = "?";

				if( f.Equals( "-" ) )
					f = NOFILE;

				ListViewItem lvi = new ListViewItem( f );
				try
				{
					// A failure to get an icon is ignored and the row keeps no image.
					lvi.ImageIndex = imgMan.GetIconIndex( f );
				}
				catch{}

				lvi.Tag                = key;

				string lb = "?";
				string lb2 = "?";
				string lb3 = "?";
				string lb4 = "?";
				// fi is built only for a path that exists on disk and is reset after use, so each
				// row reads its own file; for 3000 bytes the columns read "2" and "3000".
				if( fi == null  &&  ( System.IO.File.Exists( f ) ) )
					fi = new System.IO.FileInfo( f );

				if( fi != null )
				{
					lb = ( fi.Length/1024 ).ToString();
					lb2= fi.Length.ToString();

					lb3 = fi.CreationTime.ToString( "yyyy:MM:dd" );
					lb4 = fi.LastWriteTime.ToString( "yyyy:MM:dd" );

					fi = null;
				}
				else if( ZipOp.IsZipEntry( f ) )
				{
					try
					{
						string[] ss = ZipOp.DecodeEntryName( f );

						fi = null;
						if( System.IO.File.Exists( ss[0] ) )
							fi = new System.IO.FileInfo( ss[0] );

						if( fi != null )
						{
							lb3 = fi.CreationTime.ToString( "yyyy:MM:dd" );
							lb4 = fi.LastWriteTime.ToString( "yyyy:MM:dd" );
						}
						fi = null;
					}
					catch{}
				}

				lvi.SubItems.Add( lb );
				lvi.SubItems.Add( lb2 );
				lvi.SubItems.Add( c0 );
				lvi.SubItems.Add( lb3 );
				lvi.SubItems.Add( lb4 );

				// Add it to the check list...
				if( key != null )
					lvi.Checked = fe.selected;

				lvi.BackColor          = c;

				lstFiles.Items.Add( lvi );
			}
		}

		/// <summary>
		/// Adds one row per archive entry, tagged with the entry object itself so
		/// GetCheckedListEntries and preview can cast it back. Every row starts checked, and the KB
		/// column uses integer division, so 1500 bytes shows as 1.
		/// </summary>
		private void FillList( ArrayList entries )
		{
			imgMan = new ImageListMan();

			lstFiles.SmallImageList = imgMan.images;

			try
			{
				lstFiles.BeginUpdate();   // Begin updating now

				for( int i = 0; i < entries.Count; i++ )
				{
					belteren.BELTERENEntry e = ( belteren.BELTERENEntry )entries[i];
					ListViewItem lvi = new ListViewItem( e.Name );
					lvi.Tag          = e;

					int idx = imgMan.GetIconIndex( e.Name );
					lvi.ImageIndex = idx;

					
					lvi.SubItems.Add( ( e.Length/1024 ).ToString() );
					lvi.SubItems.Add( e.Length.ToString() );
					lvi.Checked = true;
					lstFiles.Items.Add( lvi );
				}
			}
			finally
			{
				lstFiles.EndUpdate();    // Resume drawing
			}
		}

		/// <summary>
		/// Returns the Tag of each checked row in current list order, which after a column sort may
		/// differ from the order entries came in.
		/// </summary>
		private ArrayList GetCheckedListEntries( ArrayList entries )
		{
			ArrayList ret = new ArrayList();
			for( int i = 0; i < lstFiles.Items.Count; i++ )
			{
				if( lstFiles.Items[i].Checked )
				{
					belteren.BELTERENEntry e = ( belteren.BELTERENEntry )lstFiles.Items[i].Tag;
					ret.Add( e );
				}
			}
			return ret;
		}

        /// <summary>
        /// Walks the rows in order and gathers consecutive checked real files that share a Tag into
        /// one IndexEntry. Keys A, A, B give A with two files and B with one. A key that shows up
        /// again after a different key starts a new entry, so this relies on rows staying grouped.
        /// </summary>
        private ArrayList GetSelected()
        {
            ArrayList r = new ArrayList();

			ArrayList a = new ArrayList();
			string tmp = string.Empty;

            for( int i = 0; i < lstFiles.Items.Count; i++ )
            {
                if( lstFiles.Items[i].Checked  &&
					! ( lstFiles.Items[i].SubItems[0].Text.Equals( NOFILE ) ) )
                {
					string t = ( string )lstFiles.Items[i].Tag;

					// A key change flushes the files collected so far under the previous key, then
					// starts a new list headed by the current file.
					if( t != null  &&  ! t.Equals( tmp ) )
					{
						if( ! tmp.Equals( string.Empty )  &&  a != null  &&  a.Count > 0 )
						{
							IndexEntry ie = new IndexEntry();
							ie.key   = tmp;
							ie.files = a;
							r.Add( ie );

							a         = new ArrayList();
							tmp       = t;
						}
						else
						{
							a         = new ArrayList();
							tmp       = t;
						}

						a.Add( lstFiles.Items[i].SubItems[0].Text );
					}
					else
						a.Add( lstFiles.Items[i].SubItems[0].Text );
				}
            }

			// The last group is never followed by a key change, so it is flushed here.
			if( ! tmp.Equals( string.Empty )  &&  a != null  &&  a.Count > 0 )
			{
				IndexEntry ie = new IndexEntry();
				ie.key        = tmp;
				ie.files      = a;
				r.Add( ie );
			}

            return r;
        }

		// To Open the File in File Explorer
		private void mnuExplore_Click(object sender, System.EventArgs e)
		{
			try
			{
				ListViewItem lvi = GetLastItem();
				if( lvi == null )
					return;

				// The file path comes from the first column; a zip entry is mapped to the file
				// named by the first part of its decoded name.
				string file = lvi.SubItems[0].Text;

				if( ZipOp.IsZipEntry( file ) )
				{
					string[] ss = ZipOp.DecodeEntryName( file );
					file        = ss[0];
				}

				if( !System.IO.File.Exists( file ) )
					throw new Exception( "File not found: " + file );

				// The /e,/select switches make Explorer open the folder with the file highlighted;
				// the Process handle is closed at once and the dialog does not wait for Explorer.
				Process ps = Process.Start( "explorer.exe",
					                        "/e,/select,\""  +  file  +  "\"" );

				if( ps != null )
					ps.Close();

			}
			catch( Exception ex )
			{
				Utils.ShowError( this, ex.Message );
			}
		}

		/// <summary>
		/// File actions need a row under the last click point, while check and uncheck need at
		/// least one selected row; the two can refer to different rows.
		/// </summary>
		private void contextMenuList_Popup(
			object sender, System.EventArgs e)
		{
			bool selOn = ( ( lstFiles.SelectedItems != null )  &&
						 ( lstFiles.SelectedItems.Count > 0 ) );

			ListViewItem lvi = GetLastItem();
			bool clickOn = ( lvi != null );

			mnuRawPrev.Enabled  = mnuRunOpen.Enabled = mnuExplore.Enabled = clickOn;

			mnuCheckSel.Enabled    = selOn;
			mnuUnCheckSel.Enabled  = selOn;
		}

		// Check / Uncheck Selected Items
		private void CheckSelected( bool on )
		{
			try
			{
				if( lstFiles.SelectedItems == null  ||
					lstFiles.SelectedItems.Count <= 0 )
					return;

				for( int i = 0; i < lstFiles.SelectedItems.Count; i++ )
				{
					if( lstFiles.SelectedItems[i].Text.Equals( NOFILE ) )
						lstFiles.SelectedItems[i].Checked = false;
					else
						lstFiles.SelectedItems[i].Checked = on;
				}

			}
			catch( Exception ex )
			{
				Utils.ShowError( this, ex.Message );
			}
		}

		// To Check the selected files in the
		// List View
		private void mnuCheckSel_Click(object sender, System.EventArgs e)
		{
			CheckSelected( true );
		}

		// To UnCheck the selected files in the
		// List View
		private void mnuUnCheckSel_Click(object sender, System.EventArgs e)
		{
			CheckSelected( false );
		}

		/// <summary>
		/// Releases the icon list and the archive reader; each step swallows its own errors so one
		/// failure does not skip the other.
		/// </summary>
		private void SelectFiles_Closing(
			object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				if( imgMan != null )
					imgMan.Dispose();
			}
			catch{}

			try
			{
				CleanUpArchiveCtx();
			}
			catch{}
			ctx = null;
		}

		/// <summary>
		/// Enables the menu items by the same rules as contextMenuList_Popup; Raw Preview needs a
		/// row under the last click point.
		/// </summary>
		private void mnuExit_Click(object sender, System.EventArgs e)
		{
			Utils.mainForm.ExitApp();
		}

		private void ctxMenu_Popup(object sender, System.EventArgs e)
		{
			bool selOn = ( ( lstFiles.SelectedItems != null )  &&
						   ( lstFiles.SelectedItems.Count > 0 ) );

			mnuCheck.Enabled    = selOn;
			mnuUncheck.Enabled  = selOn;

			ListViewItem lvi = GetLastItem();
			bool clickOn = ( lvi != null );

			mnuRawPrev2.Enabled  = clickOn;
		}

		private void mnuCount_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Get Number of Items Selected and Checked

				int selectedItems = 0;
				int checkedItems  = 0;
				int totalItems    = 0;
				if( lstFiles.SelectedItems != null )
					selectedItems = lstFiles.SelectedItems.Count;

				if( lstFiles.CheckedItems  != null )
					checkedItems  = lstFiles.CheckedItems.Count;

				if( lstFiles.Items != null )
					totalItems    = lstFiles.Items.Count;

				string cad = string.Empty;
				// Unchecked and Unselected are derived as total minus checked and total minus
				// selected; 10 rows with 3 checked and 1 selected give 7 and 9.
				cad   +=    "Checked: "  +  checkedItems  +  " item(s)"  +
					  "\r\n"  +  "Unchecked: "  +  ( totalItems - checkedItems ).ToString()  +  " item(s)"  +
					  "\r\n\r\n" +
					  "Selected: " + selectedItems  +  " item(s)" +
					  "\r\n"  +  "Unselected: "  +  ( totalItems - selectedItems ).ToString()  +  " item(s)"  +
					  "\r\n\r\n" +
					  "Total number of items: " + totalItems;

				MessageBox.Show( this, cad, brinotec.APP_NAME,
								 MessageBoxButtons.OK,
								 MessageBoxIcon.Information );
			}
			catch( Exception ex )
			{
				Utils.ShowError( this, ex.Message );
			}

		}

		/// <summary>
		/// Orders ListViewItems for column sorting. Name column: zip entries go after plain files
		/// when ascending, then by text, then by KB. Date columns: parsed dates, with "?" and "-"
		/// before real dates. Other columns: numeric, with the name as tie-break.
		/// </summary>
		internal class ListComparer : System.Collections.IComparer 
		{
			private int colNum  = 0;
			private bool  desc = false;

			/// <summary>
			/// A fixed culture makes ParseExact read the "yyyy:MM:dd" text the same way whatever
			/// the user's locale.
			/// </summary>
			private IFormatProvider fm = new CultureInfo( "en-us" );

			internal int dateColIdx1 = 4;
			internal int dateColIdx2 = 5;

			/// <summary>
			/// Stays -1 unless set by the caller, so the text column branch with its name and size
			/// tie-breaks is off by default.
			/// </summary>
			internal int suffColIdx1 = -1;

			internal  ListComparer( int colNum, bool desc )
			{
				this.colNum  = colNum;
				this.desc    = desc;
			}

			public int Compare( object x, object y )
			{
				// A null item sorts before any non-null item.
				if (x == null)
					return -1;
				if (y == null)
					return 1;

				// Any error inside, such as a missing sub-item or a failed cast, makes the pair
				// compare equal instead of breaking the sort.
				try
				{
					System.Windows.Forms.ListViewItem listViewX = ( System.Windows.Forms.ListViewItem )x;
					System.Windows.Forms.ListViewItem listViewY = ( System.Windows.Forms.ListViewItem )y;

					if( colNum == 0 )
					{
						bool zipX = ZipOp.IsZipEntry( listViewX.SubItems[0].Text );
						bool zipY = ZipOp.IsZipEntry( listViewY.SubItems[0].Text );

						// The zip-versus-plain rule checks desc itself, before the swap below, so
						// zip entries land last when ascending and first when descending.
						if( zipX && ! zipY )
						{
							if( desc )
								return -1;
							else
								return 1;
						}
						else if( zipY && ! zipX )
						{
							if( desc )
								return 1;
							else
								return -1;
						}
					}

					string subItemX = listViewX.SubItems[colNum].Text; 
					string subItemY = listViewY.SubItems[colNum].Text;

					// Descending order is made by swapping the two texts; the tie-break reads
					// later fetch fresh, unswapped texts, so ties are always ordered ascending.
					if( desc )
						DoDesc( ref subItemX,
								ref subItemY );

					int result;

					if( colNum == 0 )
					{
						result = StrCmp( subItemX,
									     subItemY );
						if( result == 0 )
						{
							subItemX = listViewX.SubItems[1].Text; 
							subItemY = listViewY.SubItems[1].Text;

							return LongCmp( subItemX,
										    subItemY,
										    10 );
						}
						else
							return result;
					}
					else if( colNum == dateColIdx1  ||  colNum == dateColIdx2 )
					{
						result            = 0;

						// "?" and "-" mark a missing date: two missing dates are equal, and a
						// missing date sorts before a real one.
						if( subItemX.Equals( "?" )  &&
							subItemY.Equals( "?" ) )
							return 0;

						if( subItemX.Equals( "-" )  &&
							subItemY.Equals( "-" ) )
							return 0;

						if( subItemX.Equals( "?" )  ||
							subItemX.Equals( "-" ) )
							return -1;

						if( subItemY.Equals( "?" )  ||
							subItemY.Equals( "-" ) )
							return 1;

						try
						{
							DateTime dateX    = DateTime.ParseExact( subItemX, "yyyy:MM:dd", fm, DateTimeStyles.AllowWhiteSpaces);
							DateTime dateY    = DateTime.ParseExact( subItemY, "yyyy:MM:dd", fm, DateTimeStyles.AllowWhiteSpaces);

							result = dateX.CompareTo( dateY );
						}
						catch{ result = 0; }

						if( result == 0 )
						{
							subItemX = listViewX.SubItems[0].Text; 
							subItemY = listViewY.SubItems[0].Text;

							return StrCmp( subItemX,
									       subItemY );
						}
						else
							return result;
					}
					else if( suffColIdx1 >= 0  &&  colNum == suffColIdx1 )
					{
						result = StrCmp( subItemX,
									     subItemY );
						if( result == 0 )
						{
							subItemX = listViewX.SubItems[0].Text; 
							subItemY = listViewY.SubItems[0].Text;

							result = StrCmp( subItemX,
								             subItemY );

							if( result == 0 )
							{
								subItemX = listViewX.SubItems[1].Text; 
								subItemY = listViewY.SubItems[1].Text;

								return LongCmp( subItemX,
											    subItemY,
											    10 );
							}
						}

						return result;
					}
					else
					{
						// Numeric Columns
						result = LongCmp( subItemX,
										  subItemY,
										  10 );

						if( result == 0 )
						{
							subItemX = listViewX.SubItems[0].Text; 
							subItemY = listViewY.SubItems[0].Text;

							return StrCmp( subItemX,
									       subItemY );
						}
						else
							return result;
					}
				}
				catch
				{
					return 0;
				}
			}

			internal static void DoDesc( ref string s1, ref string s2 )
			{
				string s3 = s1;
				s1        = s2;
				s2        = s3;
			}

			/// <summary>
			/// Ordinal rules are not used, so this is a culture-sensitive String.CompareTo; it
			/// throws on a null s1, which Compare turns into 0.
			/// </summary>
			internal static int StrCmp( string s1, string s2 )
			{
				return s1.CompareTo( s2 );
			}

			/// <summary>
			/// "?" and "-" count as smaller than any number and equal to each other. Text that is
			/// not a valid integer in cBase makes the whole compare 0.
			/// </summary>
			internal static int LongCmp( string s1, string s2, int cBase )
			{
				try
				{
					if( s1.Equals( "?" ) && s2.Equals( "?" ) )
						return 0;

					if( s1.Equals( "-" ) && s2.Equals( "-" ) )
						return 0;

					if( s1.Equals( "?" ) || s1.Equals( "-" ) )
						return -1;

					if( s2.Equals( "?" ) || s2.Equals( "-" ) )
						return 1;

					long l1 = Convert.ToInt64( s1, cBase );
					long l2 = Convert.ToInt64( s2, cBase );
					
					if( l1 == l2 )
						return 0;
					if( l1 > l2 )
						return 1;
					return -1;
				}
				catch
				{
					return 0;
				}
			}
		}// END CLASS ListComparer

		private void lstFiles_ColumnClick(object sender,
			System.Windows.Forms.ColumnClickEventArgs e)
		{
			try
			{
				// The sort is applied by assigning a new comparer; the ListView then re-sorts its
				// items with it.
				if( lastColClicked == e.Column )
					lastColDesc = !lastColDesc;
				else
					lastColDesc = false;

				ListComparer lc = new ListComparer( e.Column,
						                            lastColDesc );

				lstFiles.ListViewItemSorter = lc;

				lastColClicked              = e.Column;
			}
			catch{}
		}

		// To Invert Selection of all the Items in the
		// listview control
		private void mnuInvertSel_Click(object sender, System.EventArgs e)
		{
			try
			{
				for( int i = 0; i < lstFiles.Items.Count; i++ )
				{
					lstFiles.Items[i].Selected = ! lstFiles.Items[i].Selected;
				}
			}
			catch{}
		}

		// To Select All the Items in the listview control
		private void mnuSelAll_Click(object sender, System.EventArgs e)
		{
			if( lstFiles.Items == null )
				return;

			for( int i = 0; i < lstFiles.Items.Count; i++ )
			{
				lstFiles.Items[i].Selected = true;
			}
		}

		// To Get the indices of the Item that was right clicked
		// and the target of the Context Menu
		private void lstFiles_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Recorded on both press and release so a right-click updates the point before the
			// context menu opens.
			lastPoint.X = e.X;
			lastPoint.Y = e.Y;
		}

		// To Get the indices of the Item that was right clicked
		// and the target of the Context Menu
		private void lstFiles_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			lastPoint.X = e.X;
			lastPoint.Y = e.Y;
		}

		private ListViewItem GetLastItem()
		{
			// Returns null when the point is not over a row, which the menu handlers treat as
			// nothing selected.
			return lstFiles.GetItemAt( lastPoint.X, lastPoint.Y );
		}

		// To Open the File in Operating System
		private void mnuRunOpen_Click(object sender, System.EventArgs e)
		{
			try
			{
				ListViewItem lvi = GetLastItem();
				if( lvi == null )
					throw new Exception( "nothing selected" );

				// lvi.Text is the first column; a zip entry resolves to the file named by the
				// first part of its decoded name, and the file must exist before the shell opens
				// it with its associated program.
				string file = lvi.Text;

				if( ZipOp.IsZipEntry( file ) )
				{
					string[] ss = ZipOp.DecodeEntryName( file );
					file        = ss[0];
				}

				if( !System.IO.File.Exists( file ) )
					throw new Exception( "File not found: " + file );
									
				Process ps = Utils.ShellOpen( file );
				if( ps != null )
					ps.Close();
			}
			catch( Exception ex )
			{
				Utils.ShowError( this, ex.Message );
			}
		}

		private void mnuRawPrev_Click(object sender, System.EventArgs e)
		{
			try
			{
				ListViewItem lvi = GetLastItem();
				if( lvi == null )
					throw new Exception( "nothing selected" );

				string file = lvi.Text;

				// Shows the head of the file system path in the row text, even when the list holds
				// archive entries.
				FText.ShowData( 
					this,
					Utils.GetRawFileHead(file),
					"Raw File Preview - "  +  file,
					 new Font( "Courier New", 8 ),
					true );

			}
			catch( Exception ex )
			{
				Utils.ShowError( this, ex.Message );
			}
		}

		private void lstFiles_SelectedIndexChanged( object sender,
													System.EventArgs e )
		{
			// Every selection change re-runs preview, which first clears the old image.
			PreviewCurrentFile();
		}

		/// <summary>
		/// Disposes the shown image before dropping it, so repeated previews do not pile up
		/// undisposed bitmaps.
		/// </summary>
		private void CleanPBox()
		{
			if( pictureBox.Image != null )
			{
				try{ pictureBox.Image.Dispose(); } catch{}
			}
			txtImgSize.Clear();

			pictureBox.Image = null;
		}

		private void SelectFiles_Resize(object sender, System.EventArgs e)
		{
			// Don't mess with minimization!
			if( splitter.Location.X < 50  &&  this.WindowState != System.Windows.Forms.FormWindowState.Minimized )
				splitter.SplitPosition = 150;
		}

		private void splitter_SplitterMoved(object sender,
			System.Windows.Forms.SplitterEventArgs e)
		{
			// The preview is rebuilt so the image is refitted to the new box size.
			PreviewCurrentFile();
		}

		/// <summary>
		/// Archive reader opened on first use by InitArchiverCtx, reused by every preview, and
		/// closed by CleanUpArchiveCtx when the form closes.
		/// </summary>
		private belteren.BELTERENReaderCtx ctx;

		private void CleanUpArchiveCtx()
		{
			if( ctx != null )
			{
				ctx.Close();
				ctx = null;
			}
		}

		private void InitArchiverCtx()
		{
			// Opens the reader only when an archive, a key and a set password are present; on
			// failure ctx stays null, so each later call tries again and previews just stay empty.
			if( ctx == null )
			{
				try
				{
					if( arFile != null  &&
						arKey != null   &&
						arKey.IsPassSet() )
						ctx = new belteren.BELTERENReaderCtx( arFile, arKey );
				}
				catch
				{
					ctx = null;
				}
			}
		}

		/// <summary>
		/// Shows the image of exactly one selected row; zero or several selected rows, or the
		/// preview menu item unchecked, leave the box empty. Errors of any kind are swallowed and
		/// also leave it empty.
		/// </summary>
		private void PreviewCurrentFile()
		{
			try
			{
				CleanPBox();

				if( ! mnuPreview.Checked )
					return;

				if( lstFiles.SelectedItems == null  ||
					lstFiles.SelectedItems.Count <= 0 )
					return;

				if( lstFiles.SelectedItems != null  &&
					lstFiles.SelectedItems.Count > 1 )
					return;

				ListViewItem lvi = lstFiles.SelectedItems[0];

				if( lvi == null )
					return;

				System.Drawing.Bitmap bmp = null;
				if( arFile != null )
				{
					// Archiver preview.

					InitArchiverCtx();

					if( ctx == null )
						return;

					belteren.BELTERENEntry fe = ( belteren.BELTERENEntry )lvi.Tag;

					if( fe == null )
						return;

					// Don't preview bitmaps larger than 5 MB! We don't want
					// endless loops!
					if( fe.Length > 5*1024*1024 )
						return;

					System.IO.MemoryStream ms = null;
					try
					{
						ms = belteren.BELTERENReader.GetMemoryStream( ctx,
					                                        fe,
					                                        null );
						if( ms != null )
						{
							bmp = new System.Drawing.Bitmap( ms );
							// When Create.listWidth is under 180, the bitmap is replaced by what
							// VManImg.DrawData returns.
							if( bmp != null  &&  Create.listWidth < 180 ) 
								bmp = VManImg.DrawData( bmp ); 
						}
					}
					catch{}
					finally
					{
						if( ms != null )
						{
							try{ ms.Close(); } catch{}
						}
					}
				}
				else
				{
					// Without an archive, the row text is handed to CompareGroups.GetFileZipBmp.
					bmp = CompareGroups.GetFileZipBmp( lvi.Text );
				}

				if( bmp != null )
				{
					// The size text shows the bitmap's own dimensions, while the box shows a copy
					// fitted to its current width and height.
					txtImgSize.Text = bmp.Width.ToString()  +  "x"  +  bmp.Height.ToString();
					pictureBox.Image = ResizeBMP.Fit( bmp,
													  pictureBox.Width,
													  pictureBox.Height );
					bmp.Dispose();
				}
			}
			catch{}
		}

		/// <summary>
		/// Raw preview from the row under the last click: without an archive it reads the file on
		/// disk; with one it reads the entry through the shared reader. If the entry cannot be
		/// read, an empty text is shown.
		/// </summary>
		private void mnuRawPrev2_Click(object sender, System.EventArgs e)
		{
			try
			{
				ListViewItem lvi = GetLastItem();
				if( lvi == null )
					throw new Exception( "nothing selected" );

				string s    = string.Empty;
				string file = lvi.Text;

				if( arFile == null )
				{
					// FileSystem
					s = Utils.GetRawFileHead( file );
				}
				else
				{
					// Archiver

					InitArchiverCtx();

					if( ctx != null )
					{
						belteren.BELTERENEntry fe = ( belteren.BELTERENEntry )lvi.Tag;

						if( fe == null )
							return;

						System.IO.MemoryStream ms = null;
						try
						{
							ms = belteren.BELTERENReader.GetMemoryStream( ctx,
							                                    fe,
							                                    null );
							if( ms != null )
								s  =  Utils.GetRawFileHead( arFile,
															arFile,
															fe.Name,
															ms );
						}
						catch{}
						finally
						{
							if( ms != null )
							{
								try{ ms.Close(); } catch{}
							}
						}
					}
				}

				FText.ShowData( 
						        this,
						        s,
						        "Raw File Preview - "  +  file,
						        new Font( "Courier New", 8 ),
								true );
			}
			catch( Exception ex )
			{
				Utils.ShowError( this, ex.Message );
			}
		}

		private void mnuPreview_Click(object sender, System.EventArgs e)
		{
			// Toggles the check mark and previews at once, so unchecking it clears the shown
			// image.
			mnuPreview.Checked = ! mnuPreview.Checked;
			PreviewCurrentFile();
		}
	}
}
