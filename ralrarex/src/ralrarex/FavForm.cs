/*
 * Shows a window that lists every folder of the main tree view with a thumbnail of one small file
 * inside it, and jumps to a folder when its row is chosen. ShowFav must store the tree, archive
 * path and key before Show, because the Load event starts a background thread that reads them.
 * That thread walks the tree, decrypts candidate files through one reader context, fills a
 * DataTable and binds it to the grid on the UI thread. Closing stops the thread, disposes the
 * thumbnails and tells the main form the preview is done.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;
using System.Data;

using belteren;

namespace ralrarex {

	sealed class FavForm : System.Windows.Forms.Form {

		DataGrid dataGrid;
		vbmenu.IconMainMenu menu;
		vbmenu.IconMenuItem menuItem1;
		vbmenu.IconMenuItem mnuClose;
		vbmenu.IconMenuItem menuItem3;
		vbmenu.IconMenuItem mnuExit;
			
		vbmenu.IconMenuItem mnuArrange;
		vbmenu.IconMenuItem mnuArrangeL;
	
		vbmenu.IconMenuItem mnuArrangeR;
		vbmenu.IconMenuItem menuItem4;
		vbmenu.IconMenuItem mnuFocus;
		vbmenu.IconMenuItem mnuRCArrange;
		TextBox txtStatus;
		vbmenu.IconMenuItem menuItem2;
		vbmenu.IconMenuItem mnuGoTo;
		vbmenu.IconMenuItem menuItem10;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// A failure while building the grid columns is ignored, so the window still opens without
		/// its styled columns.
		/// </summary>
		internal FavForm() {
			this.InitializeComponent();
			this.Icon = Utils.mainForm.Icon;
			this.menu.IconImageList = Utils.mainForm.imageListMenu;
			this.Text = this.Text + " - " + brinotec.APP_NAME;

			try {
				this.SetUpDG();
			} catch {
			}
		}

		DataSet dataSet = null;

		/// <summary>
		/// SetUpDataSet must run first because the image column keeps a reference to the DataSet.
		/// The style's MappingName and column MappingNames must match the table and column names
		/// there, or the grid ignores this style when ResetData binds the table.
		/// </summary>
		private void SetUpDG() {
			this.SetUpDataSet();
		
			DataGridTableStyle style = new DataGridTableStyle();
			style.MappingName = FavForm.DSET_TABLE_NAME;
			style.AllowSorting = false;
			style.GridLineStyle = DataGridLineStyle.Solid;
			style.ReadOnly = true;
			style.RowHeadersVisible = false;
 

			DataGridImageColumn2 colImg = new DataGridImageColumn2();
			colImg.dataSet = this.dataSet;
			colImg.MappingName = "Thumbnail";
			colImg.HeaderText = "Thumbnail";
			colImg.Width = DataGridImageColumn2.thumbWidth;
			colImg.ReadOnly = true;
			style.GridColumnStyles.Add(colImg);

			DataGridTextBoxColumn col = new DataGridTextBoxColumn();
			col.MappingName = "Path";
			col.HeaderText = "Path";
			col.Alignment = HorizontalAlignment.Left;
			col.Width = 190;
			// Multiline with word wrap lets the three-line text built in AddRow show in one cell.
			col.TextBox.Multiline = true;
			col.ReadOnly = true;
			col.TextBox.Enabled = false; //readonly
			col.TextBox.WordWrap = true;
			style.GridColumnStyles.Add(col);

			this.dataGrid.TableStyles.Add(style);
		}

		private void SetUpDataSet() {
			this.dataSet = new DataSet("dirDataSet");
			DataTable tDirs = new DataTable(FavForm.DSET_TABLE_NAME);
			DataColumn colImg = new DataColumn("Thumbnail", typeof(System.Drawing.Image));

			DataColumn colPath = new DataColumn("Path");

			tDirs.Columns.Add(colImg);
			tDirs.Columns.Add(colPath);
			this.dataSet.Tables.Add(tDirs);
		}


		TreeView treeView = null;
		string arFile = null;
		BELTERENKey key = null;

		/// <summary>
		/// The fields are set before Show because Show raises Load, which starts FillData reading
		/// them.
		/// </summary>
		internal void ShowFav(TreeView treeView, string arFile, BELTERENKey key) {
			this.treeView = treeView;
			this.arFile = arFile;
			this.key = key;

			this.Text = "Folder Preview - " + arFile + " - " + brinotec.APP_NAME;

			this.Show();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.dataGrid = new System.Windows.Forms.DataGrid();
			this.menu = new ralrarex.vbmenu.IconMainMenu();
			this.menuItem1 = new ralrarex.vbmenu.IconMenuItem();
			this.mnuArrange = new ralrarex.vbmenu.IconMenuItem();
			this.mnuArrangeR = new ralrarex.vbmenu.IconMenuItem();
			this.mnuArrangeL = new ralrarex.vbmenu.IconMenuItem();
			this.menuItem2 = new ralrarex.vbmenu.IconMenuItem();
			this.mnuRCArrange = new ralrarex.vbmenu.IconMenuItem();
			this.menuItem10 = new ralrarex.vbmenu.IconMenuItem();
			this.mnuGoTo = new ralrarex.vbmenu.IconMenuItem();
			this.mnuFocus = new ralrarex.vbmenu.IconMenuItem();
			this.menuItem4 = new ralrarex.vbmenu.IconMenuItem();
			this.mnuClose = new ralrarex.vbmenu.IconMenuItem();
			this.menuItem3 = new ralrarex.vbmenu.IconMenuItem();
			this.mnuExit = new ralrarex.vbmenu.IconMenuItem();
			this.txtStatus = new System.Windows.Forms.TextBox();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// dataGrid
			// 
			this.dataGrid.AllowSorting = false;
			this.dataGrid.CaptionVisible = false;
			this.dataGrid.CausesValidation = false;
			this.dataGrid.DataMember = "";
			this.dataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGrid.Name = "dataGrid";
			this.dataGrid.ReadOnly = true;
			this.dataGrid.RowHeadersVisible = false;
			this.dataGrid.Size = new System.Drawing.Size(257, 283);
			this.dataGrid.TabIndex = 0;
			this.dataGrid.DoubleClick += new System.EventHandler(this.dataGrid_Click);
			// 
			// menu
			// 
			this.menu.IconImageList = null;
			this.menu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
			this.menuItem1});
			// 
			// menuItem1
			// 
			this.menuItem1.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.menuItem1.IconIndex = -1;
			this.menuItem1.Index = 0;
			this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
			this.mnuArrange,
			this.menuItem10,
			this.mnuGoTo,
			this.mnuFocus,
			this.menuItem4,
			this.mnuClose,
			this.menuItem3,
			this.mnuExit});
			this.menuItem1.OwnerDraw = true;
			this.menuItem1.Tag = "";
			this.menuItem1.Text = "File";
			this.menuItem1.Popup += new System.EventHandler(this.menuItem1_Popup);
			// 
			// mnuArrange
			// 
			this.mnuArrange.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuArrange.IconIndex = 79;
			this.mnuArrange.Index = 0;
			this.mnuArrange.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
			this.mnuArrangeR,
			this.mnuArrangeL,
			this.menuItem2,
			this.mnuRCArrange});
			this.mnuArrange.OwnerDraw = true;
			this.mnuArrange.Tag = "";
			this.mnuArrange.Text = "Auto Arrange";
			// 
			// mnuArrangeR
			// 
			this.mnuArrangeR.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuArrangeR.IconIndex = 78;
			this.mnuArrangeR.Index = 0;
			this.mnuArrangeR.OwnerDraw = true;
			this.mnuArrangeR.Tag = "";
			this.mnuArrangeR.Text = "Right";
			this.mnuArrangeR.Click += new System.EventHandler(this.mnuArrangeR_Click);
			// 
			// mnuArrangeL
			// 
			this.mnuArrangeL.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuArrangeL.IconIndex = 77;
			this.mnuArrangeL.Index = 1;
			this.mnuArrangeL.OwnerDraw = true;
			this.mnuArrangeL.Tag = "";
			this.mnuArrangeL.Text = "Left";
			this.mnuArrangeL.Click += new System.EventHandler(this.mnuArrangeL_Click);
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
			// mnuRCArrange
			// 
			this.mnuRCArrange.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuRCArrange.IconIndex = -1;
			this.mnuRCArrange.Index = 3;
			this.mnuRCArrange.OwnerDraw = true;
			this.mnuRCArrange.Tag = "";
			this.mnuRCArrange.Text = "Right Corner";
			this.mnuRCArrange.Click += new System.EventHandler(this.mnuRCArrange_Click);
			// 
			// menuItem10
			// 
			this.menuItem10.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.menuItem10.IconIndex = -1;
			this.menuItem10.Index = 1;
			this.menuItem10.OwnerDraw = true;
			this.menuItem10.Tag = "";
			this.menuItem10.Text = "-";
			// 
			// mnuGoTo
			// 
			this.mnuGoTo.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuGoTo.IconIndex = 16;
			this.mnuGoTo.Index = 2;
			this.mnuGoTo.OwnerDraw = true;
			this.mnuGoTo.Shortcut = System.Windows.Forms.Shortcut.CtrlG;
			this.mnuGoTo.Tag = "";
			this.mnuGoTo.Text = "Go To Selected";
			this.mnuGoTo.Click += new System.EventHandler(this.mnuGoTo_Click);
			// 
			// mnuFocus
			// 
			this.mnuFocus.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuFocus.IconIndex = -1;
			this.mnuFocus.Index = 3;
			this.mnuFocus.OwnerDraw = true;
			this.mnuFocus.Shortcut = System.Windows.Forms.Shortcut.CtrlF;
			this.mnuFocus.Tag = "";
			this.mnuFocus.Text = "Focus Viewer";
			this.mnuFocus.Click += new System.EventHandler(this.mnuFocus_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.menuItem4.IconIndex = -1;
			this.menuItem4.Index = 4;
			this.menuItem4.OwnerDraw = true;
			this.menuItem4.Tag = "";
			this.menuItem4.Text = "-";
			// 
			// mnuClose
			// 
			this.mnuClose.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuClose.IconIndex = -1;
			this.mnuClose.Index = 5;
			this.mnuClose.OwnerDraw = true;
			this.mnuClose.Tag = "";
			this.mnuClose.Text = "Close";
			this.mnuClose.Click += new System.EventHandler(this.mnuClose_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.menuItem3.IconIndex = -1;
			this.menuItem3.Index = 6;
			this.menuItem3.OwnerDraw = true;
			this.menuItem3.Tag = "";
			this.menuItem3.Text = "-";
			// 
			// mnuExit
			// 
			this.mnuExit.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuExit.IconIndex = 31;
			this.mnuExit.Index = 7;
			this.mnuExit.OwnerDraw = true;
			this.mnuExit.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftE;
			this.mnuExit.Tag = "";
			this.mnuExit.Text = "Exit Jorin\'s Archiver";
			this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
			// 
			// txtStatus
			// 
			this.txtStatus.BackColor = System.Drawing.SystemColors.Control;
			this.txtStatus.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.txtStatus.Location = new System.Drawing.Point(0, 283);
			this.txtStatus.Name = "txtStatus";
			this.txtStatus.ReadOnly = true;
			this.txtStatus.Size = new System.Drawing.Size(257, 20);
			this.txtStatus.TabIndex = 1;
			this.txtStatus.Text = "Please wait ...";
			// 
			// FavForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(257, 303);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
			this.dataGrid,
			this.txtStatus});
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.Menu = this.menu;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(100, 100);
			this.Name = "FavForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Folders Preview";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FavForm_Closing);
			this.Load += new System.EventHandler(this.FavForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void FavForm_Load(object sender, System.EventArgs e) {
			this.SetLocation();
			this.FillInThread();
		}

		/// <summary>
		/// Shared by the initial size and both auto-arrange commands.
		/// </summary>
		const int FAV_W = 265;

		/// <summary>
		/// Puts the window in the bottom right of the working area: for an area 1920 by 1040, x =
		/// 1920 - 265 = 1655 and y = 1040 - 350 = 690.
		/// </summary>
		private void SetLocation() {
			try {
				this.Size = new Size(FAV_W, 350);

				Rectangle r = Screen.FromControl(this).WorkingArea;
				int x = r.Width - this.Width;
				int y = r.Height - this.Height;

				this.Location = new Point(x, y);
			} catch {
			}
		}

		Thread th = null;

		/// <summary>
		/// Any earlier fill thread is stopped first so only one thread fills the table;
		/// IsBackground keeps it from holding the process open on exit.
		/// </summary>
		private void FillInThread() {
			this.StopThread();
			th = new Thread(new ThreadStart(this.FillData));
			th.IsBackground = true;
			th.Start();
		}

		private void StopThread() {
			if (th != null) {
				try {
					th.Abort();
				} catch {
				}
			}
			th = null;
		}

		
		/// <summary>
		/// Running counters shared across the recursion: folderCount numbers folders in visit
		/// order, folderLevel is the depth, starting at 1 for top-level nodes.
		/// </summary>
		int folderCount = 0;
		int folderLevel = 1;
		/// <summary>
		/// Runs on the worker thread. Old rows are cleared first, one reader context serves every
		/// thumbnail and is closed in finally, and binding happens through Invoke because the grid
		/// belongs to the UI thread. The final status text is set on every path, including the
		/// early returns.
		/// </summary>
		private void FillData() {

			try {
				this.ClearData();
				if (this.treeView == null || this.treeView.Nodes == null) {
					this.SetFinalStatus();
					return;
				}
				if (this.arFile == null || this.key == null) {
					this.SetFinalStatus();
					return;
				}

				DataTable tDirs = this.dataSet.Tables[DSET_TABLE_NAME];
				BELTERENReaderCtx ctx = null;
				try {
					ctx = new BELTERENReaderCtx(this.arFile, this.key);

					TreeNodeCollection nC = this.treeView.Nodes;
					if (nC != null) {
						for (int i = 0; i < nC.Count; i++)
							this.ProcessTreeDirNode(ref tDirs, ctx, nC[i]);
					}
				} finally {
					if (ctx != null)
						ctx.Close();
				}

				this.Invoke(new MethodInvoker(this.ResetData));
			} catch {
			} finally {
				this.SetFinalStatus();
				th = null;
			}
		}

		internal static readonly string DSET_TABLE_NAME = "Preview";

		/// <summary>
		/// The fill thread posts the text to the window's thread; posting, not waiting, so the
		/// Closing handler that aborts the thread cannot deadlock, and a closed window is ignored.
		/// </summary>
		private void SetStatus(string s) {
			if (s != null)
				try {
					this.BeginInvoke(new MethodInvoker(delegate { this.txtStatus.Text = s; }));
				} catch {
				}
		}

		private void SetFinalStatus() {
			this.SetStatus("Double click a folder's thumbnail to go to the corresponding folder");
		}

		private void ResetData() {
			try {
				this.dataGrid.SetDataBinding(this.dataSet, DSET_TABLE_NAME);
				this.dataGrid.Focus();
				this.dataGrid.Refresh();
			} catch {
			}
		}

		/// <summary>
		/// Nodes whose Tag holds an entry are files and get no row. The thumbnail candidate is the
		/// first file child no larger than THUMB_MAX_FILE_SIZE: with children of 8 MiB and then 1
		/// MiB, the 1 MiB file is chosen. The row is added before the recursion, so every folder is
		/// listed before its subfolders, and the recursion runs only when subfolders exist.
		/// </summary>
		private void ProcessTreeDirNode(ref DataTable tDirs, BELTERENReaderCtx ctx, TreeNode n) {
			if (n == null)
				return;
			if (n.Tag != null)
				return;
			// Incremented before AddRow so the row's Nr matches this folder.
			this.folderCount++;
			this.SetStatus("Processing: [" + this.folderCount.ToString() + 
				"] " + n.FullPath + " ...");

			BELTERENEntry e = null;

			int fCnt = 0;
			int dirCnt = 0;

			TreeNodeCollection nC = n.Nodes;
			if (nC != null) {
				TreeNode n2;
				for (int i = 0; i < nC.Count; i++) {
					n2 = nC[i];
					if (n2.Tag != null) {
						//file node
						fCnt++;
						if (e == null) {
							e = (BELTERENEntry)n2.Tag;
							if (e.Length > THUMB_MAX_FILE_SIZE)
								e = null;
						}

					} else
						dirCnt++;
				}

				this.AddRow(ref tDirs, n.FullPath, ctx, e, fCnt, dirCnt);

				//GOOD: skip folders with files (and no subdir)
				if (dirCnt > 0) {
					this.folderLevel++;
					for (int i = 0; i < nC.Count; i++) {
						if (nC[i].Tag == null)
							this.ProcessTreeDirNode(ref tDirs, ctx, nC[i]);
					}
					this.folderLevel--;
				}
			}
		}

		/// <summary>
		/// A file that cannot be decrypted or decoded leaves DBNull in the cell rather than failing
		/// the fill. The Path text keeps the folder path on its first line, e.g. "docs\r\n # Files:
		/// 2  Subdirs: 1\r\n # Nr: 3  Level: 2", which FollowCurrent relies on.
		/// </summary>
		private void AddRow(ref DataTable tDirs, string path, 
			BELTERENReaderCtx ctx, BELTERENEntry entry, int fileCount, int dirCount) {

			System.Drawing.Image img = null;
			if (entry != null) {
				try {
					img = GetImage(ctx, entry);
				} catch {
					img = null;
				}
			}

			DataRow row = null;
			row = tDirs.NewRow();
			if (img == null)
				row["Thumbnail"] = System.DBNull.Value;
			else
				row["Thumbnail"] = img;
			row["Path"] = path + "\r\n # Files: " + fileCount + "  Subdirs: " + dirCount +
				"\r\n # Nr: " + this.folderCount + "  Level: " + this.folderLevel;

			tDirs.Rows.Add(row);
		}

		/// <summary>
		/// 5 MiB, i.e. 5,242,880 bytes.
		/// </summary>
		internal const long THUMB_MAX_FILE_SIZE = 5L * 1024L * 1024L;

		/// <summary>
		/// Reads the whole decrypted entry into memory and decodes it as a Bitmap; a file that is
		/// not an image throws, which AddRow catches. The full-size bitmap and the stream are
		/// released in finally, and only the scaled thumbnail is returned, kept by the table until
		/// ClearData.
		/// </summary>
		private Image GetImage(BELTERENReaderCtx ctx, BELTERENEntry entry) {
			if (ctx == null || entry == null)
				return null;
			
			System.IO.MemoryStream ms = null;

			try {
				ms = BELTERENReader.GetMemoryStream(ctx, entry, null);
				if (ms == null)
					return null;
		
				Bitmap bmp = null;
				
				try {
					bmp = new Bitmap(ms);
					if (bmp != null)
						return ThumbsPanel.MakeThumbImage(bmp, DataGridImageColumn2.thumbWidth, DataGridImageColumn2.thumbWidth);
				} finally {
					if (bmp != null)
						bmp.Dispose();
				}
			} finally {
				if (ms != null)
					ms.Close();
			}
				
			return null;
		}

		/// <summary>
		/// The images are disposed by hand because clearing the table only drops the rows. A DBNull
		/// cell fails the cast and is skipped by that row's catch.
		/// </summary>
		private void ClearData() {
			DataTable tDirs = this.dataSet.Tables[DSET_TABLE_NAME];

			Image img;
			for (int i = 0; i < tDirs.Rows.Count; i++) {
				img = null;
				try {
					img = (Image)tDirs.Rows[i]["Thumbnail"];
					if (img != null)
						img.Dispose();
					img = null;
					tDirs.Rows[i]["Thumbnail"] = null;
				} catch {
				}
			}

			tDirs.Clear();
		}

		private void mnuExit_Click(object sender, System.EventArgs e) {
			Utils.mainForm.ExitApp();
		}

		private void mnuClose_Click(object sender, System.EventArgs e) {
			this.Close();
		}

		private void mnuArrangeR_Click(object sender, System.EventArgs e) {
			Utils.mainForm.FullScreen(false);
			WArrange.AutoArrange(this, Utils.mainForm, FAV_W, false);
		}

		private void mnuArrangeL_Click(object sender, System.EventArgs e) {
			Utils.mainForm.FullScreen(false);
			WArrange.AutoArrange(this, Utils.mainForm, FAV_W, true);
		}
		private void dataGrid_DoubleClick(object sender, System.EventArgs e) {
			this.FollowCurrent();
		}

		/// <summary>
		/// The grid's row index is used directly as the table row index, which holds because
		/// sorting is off and rows are never added or removed through the grid. Only the text
		/// before the first '\n' is kept, so "docs\sub\r\n # Files..." becomes "docs\sub". When
		/// GOTO_FILE is on (the default), the first file child of the reached folder is then
		/// selected.
		/// </summary>
		private void FollowCurrent() {
			try {
				int row = this.dataGrid.CurrentRowIndex;
				if (row < 0)
					return;
				DataSet ds = (DataSet)this.dataGrid.DataSource;
				if (ds == null)
					return;
				string path = (string)ds.Tables[DSET_TABLE_NAME].Rows[row]["Path"];
				if (path == null || path.Length <= 0)
					return;

				//cut at \n
				int nix = path.IndexOf('\n');
				if (nix > 0)
					path = path.Substring(0, nix).Trim(new char[] {'\r', '\n', ' ', '\t'});

				Utils.mainForm.ShowTreeView(false);
				TreeOp.GoToPath(this.treeView, path);

				if (Utils.config.GetBool(Config.GOTO_FILE, true)) {
					if (this.treeView == null)
						return;
					TreeNode n = this.treeView.SelectedNode; //n - dir node
					if (n == null)
						return;
					if (n.Tag != null)
						return;
					TreeNodeCollection nC = n.Nodes;
					if (nC == null)
						return;
					for (int i = 0; i < nC.Count; i++) {
						if (nC[i].Tag != null) { //is not folder node
							//select the first file
							this.treeView.SelectedNode = nC[i];
							break;
						}
					}
				}

			} catch (Exception ex) {
				Utils.ShowError(this, ex.Message);
			}
		}


		private void dataGrid_Scroll(object sender, System.EventArgs e) {
		}

		private void dataGrid_CurrentCellChanged(object sender, System.EventArgs e) {
		}

		/// <summary>
		/// The thread is stopped before the thumbnails are disposed so no rows arrive during
		/// cleanup; the main form is told in finally even if cleanup fails.
		/// </summary>
		private void FavForm_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
			try {
				StopThread();
				this.ClearData();
			} catch {
			} finally {
				Utils.mainForm.FolderPreviewDone();
			}
		}

		private void mnuFocus_Click(object sender, System.EventArgs e) {
			FocusViewer();
		}

		/// <summary>
		/// A minimized main window is restored first, since activating it would leave it minimized.
		/// </summary>
		internal static void FocusViewer() {
			try {
				if (Utils.mainForm.WindowState == FormWindowState.Minimized)
					Utils.mainForm.WindowState = FormWindowState.Normal;
				
				Utils.mainForm.Activate();
				Utils.mainForm.Focus();
				
			} catch {
			}
		}

		private void dataGrid_Click(object sender, System.EventArgs e) {
			this.FollowCurrent();
		}

		private void FavForm_Activated(object sender, System.EventArgs e) {

			try {
				this.dataGrid.Select();
				this.dataGrid.Focus();
			} catch {
			}
		}

		private void mnuRCArrange_Click(object sender, System.EventArgs e) {
			this.SetLocation();
		}

		private void mnuGoTo_Click(object sender, System.EventArgs e) {
			this.FollowCurrent();
		}

		/// <summary>
		/// KeyPreview lets the form see Enter before the grid does; it goes through the menu item
		/// so it takes the same FollowCurrent path as Ctrl+G.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e) {
			if (e.KeyCode.Equals(Keys.Enter))
				this.mnuGoTo.PerformClick();
		}

		/// <summary>
		/// Go To Selected is enabled only while a row is current.
		/// </summary>
		private void menuItem1_Popup(object sender, System.EventArgs e) {
			this.mnuGoTo.Enabled = (this.dataGrid.CurrentRowIndex >= 0);
		}

	}
}//Ns
