/*
 * Builds the window's panels, viewers, menus and buttons, and wires their events to this form's
 * handlers.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;


namespace ralrarex
{
	public sealed partial class brinotec : System.Windows.Forms.Form, IFindText
	{

        /// <summary>
        /// Layout stays suspended while controls are docked and added, then resumes once at the
        /// end.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(brinotec));
            this.panelList = new System.Windows.Forms.Panel();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabExplore = new System.Windows.Forms.TabPage();
            this.treeView = new System.Windows.Forms.TreeView();
            this.contextMenuList = new ralrarex.vbmenu.IconContextMenu();
            this.mnuTView = new ralrarex.vbmenu.IconMenuItem();
            this.mnuTSep2 = new ralrarex.vbmenu.IconMenuItem();
            this.mnuCOpen = new ralrarex.vbmenu.IconMenuItem();
            this.mnuCViewPath = new ralrarex.vbmenu.IconMenuItem();
            this.mnuAddToFavorites = new ralrarex.vbmenu.IconMenuItem();
            this.mnuCSep = new ralrarex.vbmenu.IconMenuItem();
            this.mnuCExtract = new ralrarex.vbmenu.IconMenuItem();
            this.mnuCExtractNoDecrypt = new ralrarex.vbmenu.IconMenuItem();
            this.mnuCExtractCreateNew = new ralrarex.vbmenu.IconMenuItem();
            this.mnuExtractAsBase64Text2 = new ralrarex.vbmenu.IconMenuItem();
            this.mnuTDelSep = new ralrarex.vbmenu.IconMenuItem();
            this.mnuCDelete = new ralrarex.vbmenu.IconMenuItem();
            this.tabThumb = new System.Windows.Forms.TabPage();
            this.panelThumbs = new System.Windows.Forms.Panel();
            this.contextMenuThumbs = new ralrarex.vbmenu.IconContextMenu();
            this.mnuThumbsStop = new ralrarex.vbmenu.IconMenuItem();
            this.mnuThumbsRefreshWithoutRefill = new ralrarex.vbmenu.IconMenuItem();
            this.mnuThumbsRefresh = new ralrarex.vbmenu.IconMenuItem();
            this.menuItem22 = new ralrarex.vbmenu.IconMenuItem();
            this.mnuThumbsNext = new ralrarex.vbmenu.IconMenuItem();
            this.mnuThumbsPrev = new ralrarex.vbmenu.IconMenuItem();
            this.menuItem23 = new ralrarex.vbmenu.IconMenuItem();
            this.mnuThumbsViewImg = new ralrarex.vbmenu.IconMenuItem();
            this.splitterFav = new System.Windows.Forms.Splitter();
            this.listView = new MListView();
            this.colName = new System.Windows.Forms.ColumnHeader();
            this.colSize = new System.Windows.Forms.ColumnHeader();
            this.colOffset = new System.Windows.Forms.ColumnHeader();
            this.colCrc = new System.Windows.Forms.ColumnHeader();
            this.colSizeBytes = new System.Windows.Forms.ColumnHeader();
            this.colPathLength = new System.Windows.Forms.ColumnHeader();
            this.colDepth = new System.Windows.Forms.ColumnHeader();
            this.colFAdded = new System.Windows.Forms.ColumnHeader();
            this.colFSuffix = new System.Windows.Forms.ColumnHeader();
            this.contextMenuFav = new ralrarex.vbmenu.IconContextMenu();
            this.mnuFavGoTo = new ralrarex.vbmenu.IconMenuItem();
            this.menuItem20 = new ralrarex.vbmenu.IconMenuItem();
            this.mnuFavView = new ralrarex.vbmenu.IconMenuItem();
            this.mnuFavOpen = new ralrarex.vbmenu.IconMenuItem();
            this.menuItem7 = new ralrarex.vbmenu.IconMenuItem();
            this.mnuFavSelAll = new ralrarex.vbmenu.IconMenuItem();
            this.mnuFavRem = new ralrarex.vbmenu.IconMenuItem();
            this.mnuFavRemoveAll = new ralrarex.vbmenu.IconMenuItem();
            this.mnuFavRemove = new ralrarex.vbmenu.IconMenuItem();
            this.mnuFSep1 = new ralrarex.vbmenu.IconMenuItem();
            this.mnuFavExtract = new ralrarex.vbmenu.IconMenuItem();
            this.mnuFavExtractND = new ralrarex.vbmenu.IconMenuItem();
            this.mnuFavExtractCreateNewSel = new ralrarex.vbmenu.IconMenuItem();
            this.mnuFavSep1 = new ralrarex.vbmenu.IconMenuItem();
            this.mnuFavDelete = new ralrarex.vbmenu.IconMenuItem();
            this.panelView = new System.Windows.Forms.Panel();
            this.pictureBox = new MPictureBox();
            this.contextMenuPBox = new ralrarex.vbmenu.IconContextMenu();
            this.mnuViewAddFav = new ralrarex.vbmenu.IconMenuItem();
            this.mnuExit2 = new ralrarex.vbmenu.IconMenuItem();
            this.menuItem8 = new ralrarex.vbmenu.IconMenuItem();
            this.txtText = new System.Windows.Forms.RichTextBox();
            this.splitter = new System.Windows.Forms.Splitter();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.btnTime = new System.Windows.Forms.Button();
            this.btnRotateL = new System.Windows.Forms.Button();
            this.btnRotateR = new System.Windows.Forms.Button();
            this.btnZoomMinus = new System.Windows.Forms.Button();
            this.contextMenuZoom = new ralrarex.vbmenu.IconContextMenu();
            this.mnuZCenter = new ralrarex.vbmenu.IconMenuItem();
            this.menuItem29 = new ralrarex.vbmenu.IconMenuItem();
            this.btnZoomPlus = new System.Windows.Forms.Button();
            this.txtMemory = new System.Windows.Forms.TextBox();
            this.txtStatus2 = new System.Windows.Forms.TextBox();
            this.bSwitchZoom = new System.Windows.Forms.Button();
            this.btnComment = new System.Windows.Forms.Button();
            this.btnSwitchView = new System.Windows.Forms.Button();
            this.btnShowView = new System.Windows.Forms.Button();
            this.txtStatus = new System.Windows.Forms.TextBox();
            this.mainMenu1 = new ralrarex.vbmenu.IconMainMenu();
            this.mnuFile = new ralrarex.vbmenu.IconMenuItem();
            this.mnuOpenAr = new ralrarex.vbmenu.IconMenuItem();
            this.mnuCloseAr = new ralrarex.vbmenu.IconMenuItem();
            this.mnuCreateAr = new ralrarex.vbmenu.IconMenuItem();
            this.mnuArSep2 = new ralrarex.vbmenu.IconMenuItem();
            this.menuItem28 = new ralrarex.vbmenu.IconMenuItem();
            this.mnuSettings = new ralrarex.vbmenu.IconMenuItem();
            this.mnuSuffMap = new ralrarex.vbmenu.IconMenuItem();
            this.mnuSepTemp = new ralrarex.vbmenu.IconMenuItem();
            this.mnuTempFiles = new ralrarex.vbmenu.IconMenuItem();
            this.mnuWipeTemp = new ralrarex.vbmenu.IconMenuItem();
            this.menuItem1 = new ralrarex.vbmenu.IconMenuItem();
            this.mnuExploreTemp = new ralrarex.vbmenu.IconMenuItem();
            this.mnuArSep = new ralrarex.vbmenu.IconMenuItem();
            this.mnuKeyFile = new ralrarex.vbmenu.IconMenuItem();
            this.mnuHeadBackup = new ralrarex.vbmenu.IconMenuItem();
            this.menuItem9 = new ralrarex.vbmenu.IconMenuItem();
            this.mnuRecent = new ralrarex.vbmenu.IconMenuItem();
            this.menuItem19 = new ralrarex.vbmenu.IconMenuItem();
            this.mnuExit = new ralrarex.vbmenu.IconMenuItem();
            this.mnuEdit = new ralrarex.vbmenu.IconMenuItem();
            this.mnuCopyPaths = new ralrarex.vbmenu.IconMenuItem();
            this.mnuCopyInnerClip = new ralrarex.vbmenu.IconMenuItem();
            this.mnuCopy = new ralrarex.vbmenu.IconMenuItem();
            this.mnuGoTo = new ralrarex.vbmenu.IconMenuItem();
            this.mnuFav = new ralrarex.vbmenu.IconMenuItem();
            this.mnuFavAddAll = new ralrarex.vbmenu.IconMenuItem();
            this.mnuAddFav = new ralrarex.vbmenu.IconMenuItem();
            this.mnuEView = new ralrarex.vbmenu.IconMenuItem();
            this.mnuEVImg = new ralrarex.vbmenu.IconMenuItem();
            this.mnuEVText = new ralrarex.vbmenu.IconMenuItem();
            this.mnuEVSep = new ralrarex.vbmenu.IconMenuItem();
            this.mnuEVRun = new ralrarex.vbmenu.IconMenuItem();
            this.mnuExtractSep = new ralrarex.vbmenu.IconMenuItem();
            this.mnuNormalExtract = new ralrarex.vbmenu.IconMenuItem();
            this.mnuExtractAll = new ralrarex.vbmenu.IconMenuItem();
            this.mnuExtractSelected = new ralrarex.vbmenu.IconMenuItem();
            this.mnuExtractND = new ralrarex.vbmenu.IconMenuItem();
            this.mnuExtractNDAll = new ralrarex.vbmenu.IconMenuItem();
            this.mnuExtractNDSel = new ralrarex.vbmenu.IconMenuItem();
            this.mnuExtractCreateNew = new ralrarex.vbmenu.IconMenuItem();
            this.mnuExtractCreateNewAll = new ralrarex.vbmenu.IconMenuItem();
            this.mnuExtractCreateNewSel = new ralrarex.vbmenu.IconMenuItem();
            this.mnuExtractTextCurrent = new ralrarex.vbmenu.IconMenuItem();
            this.mnuDeleteSel = new ralrarex.vbmenu.IconMenuItem();
            this.menuItem3 = new ralrarex.vbmenu.IconMenuItem();
            this.mnuVerifyAr = new ralrarex.vbmenu.IconMenuItem();
            this.mnuRunSep = new ralrarex.vbmenu.IconMenuItem();
            this.mnuVPaths = new ralrarex.vbmenu.IconMenuItem();
            this.mnuViewPathsAll = new ralrarex.vbmenu.IconMenuItem();
            this.mnuViewPaths = new ralrarex.vbmenu.IconMenuItem();
            this.mnuPassword = new ralrarex.vbmenu.IconMenuItem();
            this.menuItem5 = new ralrarex.vbmenu.IconMenuItem();
            this.mnuFolderPreview = new ralrarex.vbmenu.IconMenuItem();
            this.mnuRefreshAr = new ralrarex.vbmenu.IconMenuItem();
            this.mnuView = new ralrarex.vbmenu.IconMenuItem();
            this.mnuFind = new ralrarex.vbmenu.IconMenuItem();
            this.mnuFont = new ralrarex.vbmenu.IconMenuItem();
            this.mnuTVCopy = new ralrarex.vbmenu.IconMenuItem();
            this.mnuTEICopy = new ralrarex.vbmenu.IconMenuItem();
            this.mnuCopyText = new ralrarex.vbmenu.IconMenuItem();
            this.mnuWrapText = new ralrarex.vbmenu.IconMenuItem();
            this.mnuEncoding = new ralrarex.vbmenu.IconMenuItem();
            this.mnuTextEncodeASCII = new ralrarex.vbmenu.IconMenuItem();
            this.mnuTextUnicode = new ralrarex.vbmenu.IconMenuItem();
            this.mnuTextRich = new ralrarex.vbmenu.IconMenuItem();
            this.menuItem14 = new ralrarex.vbmenu.IconMenuItem();
            this.mnuTextRaw = new ralrarex.vbmenu.IconMenuItem();
            this.mnuZoom = new ralrarex.vbmenu.IconMenuItem();
            this.mnuZoomFit = new ralrarex.vbmenu.IconMenuItem();
            this.mnuZoomScale = new ralrarex.vbmenu.IconMenuItem();
            this.mnuZoomScaleX = new ralrarex.vbmenu.IconMenuItem();
            this.menuItem11 = new ralrarex.vbmenu.IconMenuItem();
            this.mmnuZoom100 = new ralrarex.vbmenu.IconMenuItem();
            this.mmnuZoom200 = new ralrarex.vbmenu.IconMenuItem();
            this.mmnuZoom300 = new ralrarex.vbmenu.IconMenuItem();
            this.mmnuZoom400 = new ralrarex.vbmenu.IconMenuItem();
            this.menuItem17 = new ralrarex.vbmenu.IconMenuItem();
            this.mnuZoomKeep = new ralrarex.vbmenu.IconMenuItem();
            this.mnuRotate = new ralrarex.vbmenu.IconMenuItem();
            this.mnuRotate90 = new ralrarex.vbmenu.IconMenuItem();
            this.mnuRotate270 = new ralrarex.vbmenu.IconMenuItem();
            this.menuItem4 = new ralrarex.vbmenu.IconMenuItem();
            this.mnuRotateHorizontal = new ralrarex.vbmenu.IconMenuItem();
            this.mnuRotate180 = new ralrarex.vbmenu.IconMenuItem();
            this.menuItem13 = new ralrarex.vbmenu.IconMenuItem();
            this.mnuRotateKeep = new ralrarex.vbmenu.IconMenuItem();
            this.mnuVMRefresh = new ralrarex.vbmenu.IconMenuItem();
            this.mnuSlideShow = new ralrarex.vbmenu.IconMenuItem();
            this.mnuImageScroll = new ralrarex.vbmenu.IconMenuItem();
            this.mnuViewCenter = new ralrarex.vbmenu.IconMenuItem();
            this.menuItem25 = new ralrarex.vbmenu.IconMenuItem();
            this.mnuScrollTL = new ralrarex.vbmenu.IconMenuItem();
            this.mnuScrollTR = new ralrarex.vbmenu.IconMenuItem();
            this.mnuScrollBL = new ralrarex.vbmenu.IconMenuItem();
            this.mnuScrollBR = new ralrarex.vbmenu.IconMenuItem();
            this.menuItem2 = new ralrarex.vbmenu.IconMenuItem();
            this.mnuNext = new ralrarex.vbmenu.IconMenuItem();
            this.mnuPrev = new ralrarex.vbmenu.IconMenuItem();
            this.menuItem12 = new ralrarex.vbmenu.IconMenuItem();
            this.mnuViewText = new ralrarex.vbmenu.IconMenuItem();
            this.mnuSkipBigFiles = new ralrarex.vbmenu.IconMenuItem();
            this.menuItem24 = new ralrarex.vbmenu.IconMenuItem();
            this.mnuToolbar = new ralrarex.vbmenu.IconMenuItem();
            this.mnuViewManMin = new ralrarex.vbmenu.IconMenuItem();
            this.mnuFullScreen = new ralrarex.vbmenu.IconMenuItem();
            this.mnuTools = new ralrarex.vbmenu.IconMenuItem();
            this.mnuDeleteFiles = new ralrarex.vbmenu.IconMenuItem();
            this.menuItem15 = new ralrarex.vbmenu.IconMenuItem();
            this.mnuEncryptFiles = new ralrarex.vbmenu.IconMenuItem();
            this.mnuEncryptClip = new ralrarex.vbmenu.IconMenuItem();
            this.mnuEnClipInner = new ralrarex.vbmenu.IconMenuItem();
            this.mnuEnClipSys = new ralrarex.vbmenu.IconMenuItem();
            this.menuItem16 = new ralrarex.vbmenu.IconMenuItem();
            this.mnuViewEncryptedFile = new ralrarex.vbmenu.IconMenuItem();
            this.mnuViewEncImages = new ralrarex.vbmenu.IconMenuItem();
            this.menuItem31 = new ralrarex.vbmenu.IconMenuItem();
            this.mnuTextEditor = new ralrarex.vbmenu.IconMenuItem();
            this.mnuOtherTools = new ralrarex.vbmenu.IconMenuItem();
            this.mnuSplitFile = new ralrarex.vbmenu.IconMenuItem();
            this.mnuJoinFiles = new ralrarex.vbmenu.IconMenuItem();
            this.menuItem10 = new ralrarex.vbmenu.IconMenuItem();
            this.mnuUnzip = new ralrarex.vbmenu.IconMenuItem();
            this.mnuGroupFiles = new ralrarex.vbmenu.IconMenuItem();
            this.mnuCompareFiles = new ralrarex.vbmenu.IconMenuItem();
            this.menuItem18 = new ralrarex.vbmenu.IconMenuItem();
            this.mnuFileStats = new ralrarex.vbmenu.IconMenuItem();
            this.mnuFingerPrint = new ralrarex.vbmenu.IconMenuItem();
            this.mnuViewFileHead = new ralrarex.vbmenu.IconMenuItem();
            this.menuItem26 = new ralrarex.vbmenu.IconMenuItem();
            this.mnuDirUtils = new ralrarex.vbmenu.IconMenuItem();
            this.menuItem27 = new ralrarex.vbmenu.IconMenuItem();
            this.mnuPuzzleGame = new ralrarex.vbmenu.IconMenuItem();
            this.menuItem32 = new ralrarex.vbmenu.IconMenuItem();
            this.menuItem6 = new ralrarex.vbmenu.IconMenuItem();
            this.mnuSWExplore = new ralrarex.vbmenu.IconMenuItem();
            this.menuItem30 = new ralrarex.vbmenu.IconMenuItem();
            this.mnuSCCmd = new ralrarex.vbmenu.IconMenuItem();
            this.mnuHelp = new ralrarex.vbmenu.IconMenuItem();
            this.mnuHelpContents = new ralrarex.vbmenu.IconMenuItem();
            this.mnuRData = new ralrarex.vbmenu.IconMenuItem();
            this.mnuHelpSep = new ralrarex.vbmenu.IconMenuItem();
            this.mnuCheckUpdate = new ralrarex.vbmenu.IconMenuItem();
            this.menuItem21 = new ralrarex.vbmenu.IconMenuItem();
            this.mnuAbout = new ralrarex.vbmenu.IconMenuItem();
            this.imageListTree = new System.Windows.Forms.ImageList(this.components);
            this.imageListMenu = new System.Windows.Forms.ImageList(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.panelList.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tabExplore.SuspendLayout();
            this.tabThumb.SuspendLayout();
            this.panelView.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelList
            // 
            this.panelList.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.tabControl,
            this.splitterFav,
            this.listView});
            this.panelList.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelList.Name = "panelList";
            this.panelList.Size = new System.Drawing.Size(220, 283);
            this.panelList.TabIndex = 0;
            // 
            // tabControl
            // 
            this.tabControl.Alignment = System.Windows.Forms.TabAlignment.Bottom;
            this.tabControl.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.tabExplore,
            this.tabThumb});
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(220, 207);
            this.tabControl.TabIndex = 3;
            this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
            // 
            // tabExplore
            // 
            this.tabExplore.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.treeView});
            this.tabExplore.ImageIndex = 63;
            this.tabExplore.Location = new System.Drawing.Point(4, 4);
            this.tabExplore.Name = "tabExplore";
            this.tabExplore.Size = new System.Drawing.Size(212, 181);
            this.tabExplore.TabIndex = 0;
            this.tabExplore.Tag = "explore";
            this.tabExplore.Text = "Explore";
            // 
            // treeView
            // 
            this.treeView.ContextMenu = this.contextMenuList;
            this.treeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView.HideSelection = false;
            this.treeView.ImageIndex = -1;
            this.treeView.Name = "treeView";
            this.treeView.PathSeparator = "/";
            this.treeView.SelectedImageIndex = -1;
            this.treeView.Size = new System.Drawing.Size(212, 181);
            this.treeView.TabIndex = 2;
            this.treeView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeView_MouseDown);
            this.treeView.Click += new System.EventHandler(this.treeView_Click);
            this.treeView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.treeView_MouseUp);
            this.treeView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.treeView_KeyUp);
            this.treeView.DoubleClick += new System.EventHandler(this.treeView_DoubleClick);
            this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
            // 
            // contextMenuList
            // 
            this.contextMenuList.IconImageList = null;
            this.contextMenuList.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuTView,
            this.mnuTSep2,
            this.mnuCOpen,
            this.mnuCViewPath,
            this.mnuAddToFavorites,
            this.mnuCSep,
            this.mnuCExtract,
            this.mnuCExtractNoDecrypt,
            this.mnuCExtractCreateNew,
            this.mnuExtractAsBase64Text2,
            this.mnuTDelSep,
            this.mnuCDelete});
            this.contextMenuList.Popup += new System.EventHandler(this.contextMenuList_Popup);
            // 
            // mnuTView
            // 
            this.mnuTView.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuTView.IconIndex = 65;
            this.mnuTView.Index = 0;
            this.mnuTView.OwnerDraw = true;
            this.mnuTView.Tag = "";
            this.mnuTView.Text = "View";
            this.mnuTView.Click += new System.EventHandler(this.mnuTView_Click);
            // 
            // mnuTSep2
            // 
            this.mnuTSep2.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuTSep2.IconIndex = -1;
            this.mnuTSep2.Index = 1;
            this.mnuTSep2.OwnerDraw = true;
            this.mnuTSep2.Tag = "";
            this.mnuTSep2.Text = "-";
            // 
            // mnuCOpen
            // 
            this.mnuCOpen.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuCOpen.IconIndex = 18;
            this.mnuCOpen.Index = 2;
            this.mnuCOpen.OwnerDraw = true;
            this.mnuCOpen.Tag = "";
            this.mnuCOpen.Text = "Run";
            this.mnuCOpen.Click += new System.EventHandler(this.mnuCOpen_Click);
            // 
            // mnuCViewPath
            // 
            this.mnuCViewPath.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuCViewPath.IconIndex = 14;
            this.mnuCViewPath.Index = 3;
            this.mnuCViewPath.OwnerDraw = true;
            this.mnuCViewPath.Tag = "";
            this.mnuCViewPath.Text = "View Paths";
            this.mnuCViewPath.Click += new System.EventHandler(this.mnuViewPaths_Click);
            // 
            // mnuAddToFavorites
            // 
            this.mnuAddToFavorites.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuAddToFavorites.IconIndex = 42;
            this.mnuAddToFavorites.Index = 4;
            this.mnuAddToFavorites.OwnerDraw = true;
            this.mnuAddToFavorites.Tag = "";
            this.mnuAddToFavorites.Text = "Add to Favorites";
            this.mnuAddToFavorites.Click += new System.EventHandler(this.mnuAddToFavorites_Click);
            // 
            // mnuCSep
            // 
            this.mnuCSep.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuCSep.IconIndex = -1;
            this.mnuCSep.Index = 5;
            this.mnuCSep.OwnerDraw = true;
            this.mnuCSep.Tag = "";
            this.mnuCSep.Text = "-";
            // 
            // mnuCExtract
            // 
            this.mnuCExtract.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuCExtract.IconIndex = 12;
            this.mnuCExtract.Index = 6;
            this.mnuCExtract.OwnerDraw = true;
            this.mnuCExtract.Tag = "";
            this.mnuCExtract.Text = "Extract";
            this.mnuCExtract.Click += new System.EventHandler(this.mnuExtractSelected_Click);
            // 
            // mnuCExtractNoDecrypt
            // 
            this.mnuCExtractNoDecrypt.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuCExtractNoDecrypt.IconIndex = 13;
            this.mnuCExtractNoDecrypt.Index = 7;
            this.mnuCExtractNoDecrypt.OwnerDraw = true;
            this.mnuCExtractNoDecrypt.Tag = "";
            this.mnuCExtractNoDecrypt.Text = "Extract without Decrypt";
            this.mnuCExtractNoDecrypt.Click += new System.EventHandler(this.mnuExtractNDSel_Click);
            // 
            // mnuCExtractCreateNew
            // 
            this.mnuCExtractCreateNew.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuCExtractCreateNew.IconIndex = 2;
            this.mnuCExtractCreateNew.Index = 8;
            this.mnuCExtractCreateNew.OwnerDraw = true;
            this.mnuCExtractCreateNew.Tag = "";
            this.mnuCExtractCreateNew.Text = "Extract as New Archive";
            this.mnuCExtractCreateNew.Click += new System.EventHandler(this.mnuExtractCreateNewSel_Click);
            // 
            // mnuExtractAsBase64Text2
            // 
            this.mnuExtractAsBase64Text2.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuExtractAsBase64Text2.IconIndex = 93;
            this.mnuExtractAsBase64Text2.Index = 9;
            this.mnuExtractAsBase64Text2.OwnerDraw = true;
            this.mnuExtractAsBase64Text2.Tag = "";
            this.mnuExtractAsBase64Text2.Text = "Extract As Base64 Text";
            this.mnuExtractAsBase64Text2.Click += new System.EventHandler(this.mnuExtractTextCurrent_Click);
            // 
            // mnuTDelSep
            // 
            this.mnuTDelSep.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuTDelSep.IconIndex = -1;
            this.mnuTDelSep.Index = 10;
            this.mnuTDelSep.OwnerDraw = true;
            this.mnuTDelSep.Tag = "";
            this.mnuTDelSep.Text = "-";
            // 
            // mnuCDelete
            // 
            this.mnuCDelete.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuCDelete.IconIndex = 59;
            this.mnuCDelete.Index = 11;
            this.mnuCDelete.OwnerDraw = true;
            this.mnuCDelete.Tag = "";
            this.mnuCDelete.Text = "Delete";
            this.mnuCDelete.Click += new System.EventHandler(this.mnuDeleteSel_Click);
            // 
            // tabThumb
            // 
            this.tabThumb.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.panelThumbs});
            this.tabThumb.ImageIndex = 62;
            this.tabThumb.Location = new System.Drawing.Point(4, 4);
            this.tabThumb.Name = "tabThumb";
            this.tabThumb.Size = new System.Drawing.Size(212, 181);
            this.tabThumb.TabIndex = 1;
            this.tabThumb.Tag = "thumbs";
            this.tabThumb.Text = "Thumbs";
            // 
            // panelThumbs
            // 
            this.panelThumbs.BackColor = System.Drawing.Color.White;
            this.panelThumbs.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panelThumbs.ContextMenu = this.contextMenuThumbs;
            this.panelThumbs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelThumbs.Name = "panelThumbs";
            this.panelThumbs.Size = new System.Drawing.Size(212, 181);
            this.panelThumbs.TabIndex = 0;
            this.panelThumbs.Click += new System.EventHandler(this.panelThumbs_Click);
            // 
            // contextMenuThumbs
            // 
            this.contextMenuThumbs.IconImageList = null;
            this.contextMenuThumbs.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuThumbsStop,
            this.mnuThumbsRefreshWithoutRefill,
            this.mnuThumbsRefresh,
            this.menuItem22,
            this.mnuThumbsNext,
            this.mnuThumbsPrev,
            this.menuItem23,
            this.mnuThumbsViewImg});
            this.contextMenuThumbs.Popup += new System.EventHandler(this.contextMenuThumbs_Popup);
            // 
            // mnuThumbsStop
            // 
            this.mnuThumbsStop.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuThumbsStop.IconIndex = 58;
            this.mnuThumbsStop.Index = 0;
            this.mnuThumbsStop.OwnerDraw = true;
            this.mnuThumbsStop.Tag = "";
            this.mnuThumbsStop.Text = "Stop";
            this.mnuThumbsStop.Click += new System.EventHandler(this.mnuThumbsStop_Click);
            // 
            // mnuThumbsRefreshWithoutRefill
            // 
            this.mnuThumbsRefreshWithoutRefill.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuThumbsRefreshWithoutRefill.IconIndex = 64;
            this.mnuThumbsRefreshWithoutRefill.Index = 1;
            this.mnuThumbsRefreshWithoutRefill.OwnerDraw = true;
            this.mnuThumbsRefreshWithoutRefill.Tag = "";
            this.mnuThumbsRefreshWithoutRefill.Text = "Rearrange";
            this.mnuThumbsRefreshWithoutRefill.Click += new System.EventHandler(this.mnuThumbsRefreshWithoutRefill_Click);
            // 
            // mnuThumbsRefresh
            // 
            this.mnuThumbsRefresh.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuThumbsRefresh.IconIndex = 54;
            this.mnuThumbsRefresh.Index = 2;
            this.mnuThumbsRefresh.OwnerDraw = true;
            this.mnuThumbsRefresh.Tag = "";
            this.mnuThumbsRefresh.Text = "Refresh";
            this.mnuThumbsRefresh.Click += new System.EventHandler(this.mnuThumbsRefresh_Click);
            // 
            // menuItem22
            // 
            this.menuItem22.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.menuItem22.IconIndex = -1;
            this.menuItem22.Index = 3;
            this.menuItem22.OwnerDraw = true;
            this.menuItem22.Tag = "";
            this.menuItem22.Text = "-";
            // 
            // mnuThumbsNext
            // 
            this.mnuThumbsNext.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuThumbsNext.IconIndex = 45;
            this.mnuThumbsNext.Index = 4;
            this.mnuThumbsNext.OwnerDraw = true;
            this.mnuThumbsNext.Tag = "";
            this.mnuThumbsNext.Text = "Next";
            this.mnuThumbsNext.Click += new System.EventHandler(this.mnuThumbsNext_Click);
            // 
            // mnuThumbsPrev
            // 
            this.mnuThumbsPrev.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuThumbsPrev.IconIndex = 44;
            this.mnuThumbsPrev.Index = 5;
            this.mnuThumbsPrev.OwnerDraw = true;
            this.mnuThumbsPrev.Tag = "";
            this.mnuThumbsPrev.Text = "Previous";
            this.mnuThumbsPrev.Click += new System.EventHandler(this.mnuThumbsPrev_Click);
            // 
            // menuItem23
            // 
            this.menuItem23.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.menuItem23.IconIndex = -1;
            this.menuItem23.Index = 6;
            this.menuItem23.OwnerDraw = true;
            this.menuItem23.Tag = "";
            this.menuItem23.Text = "-";
            // 
            // mnuThumbsViewImg
            // 
            this.mnuThumbsViewImg.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuThumbsViewImg.IconIndex = -1;
            this.mnuThumbsViewImg.Index = 7;
            this.mnuThumbsViewImg.OwnerDraw = true;
            this.mnuThumbsViewImg.Tag = "";
            this.mnuThumbsViewImg.Text = "View Image";
            this.mnuThumbsViewImg.Click += new System.EventHandler(this.mnuThumbsViewImg_Click);
            // 
            // splitterFav
            // 
            this.splitterFav.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.splitterFav.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitterFav.Location = new System.Drawing.Point(0, 207);
            this.splitterFav.Name = "splitterFav";
            this.splitterFav.Size = new System.Drawing.Size(220, 4);
            this.splitterFav.TabIndex = 2;
            this.splitterFav.TabStop = false;
            // 
            // listView
            // 
            this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colName,
            this.colSize,
            this.colOffset,
            this.colCrc,
            this.colSizeBytes,
            this.colPathLength,
            this.colDepth,
            this.colFAdded,
            this.colFSuffix});
            this.listView.ContextMenu = this.contextMenuFav;
            this.listView.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.listView.FullRowSelect = true;
            this.listView.HideSelection = false;
            this.listView.Location = new System.Drawing.Point(0, 211);
            this.listView.Name = "listView";
            this.listView.Size = new System.Drawing.Size(220, 72);
            this.listView.TabIndex = 0;
            this.listView.View = System.Windows.Forms.View.Details;
            this.listView.Visible = false;
            this.listView.DoubleClick += new System.EventHandler(this.listView_DoubleClick);
            this.listView.SelectedIndexChanged += new System.EventHandler(this.listView_SelectedIndexChanged);
            this.listView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listView_ColumnClick);
            this.listView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.listView_MouseUp);
            // 
            // colName
            // 
            this.colName.Text = "Name";
            this.colName.Width = 136;
            // 
            // colSize
            // 
            this.colSize.Text = "Size (KB)";
            this.colSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // colOffset
            // 
            this.colOffset.Text = "Offset";
            this.colOffset.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // colCrc
            // 
            this.colCrc.Text = "CRC";
            this.colCrc.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.colCrc.Width = 80;
            // 
            // colSizeBytes
            // 
            this.colSizeBytes.Text = "Size (bytes)";
            this.colSizeBytes.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.colSizeBytes.Width = 80;
            // 
            // colPathLength
            // 
            this.colPathLength.Text = "Path Length";
            this.colPathLength.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.colPathLength.Width = 70;
            // 
            // colDepth
            // 
            this.colDepth.Text = "Level";
            this.colDepth.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.colDepth.Width = 40;
            // 
            // colFAdded
            // 
            this.colFAdded.Text = "Added";
            this.colFAdded.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // colFSuffix
            // 
            this.colFSuffix.Text = "Type";
            this.colFSuffix.Width = 50;
            // 
            // contextMenuFav
            // 
            this.contextMenuFav.IconImageList = null;
            this.contextMenuFav.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuFavGoTo,
            this.menuItem20,
            this.mnuFavView,
            this.mnuFavOpen,
            this.menuItem7,
            this.mnuFavSelAll,
            this.mnuFavRem,
            this.mnuFSep1,
            this.mnuFavExtract,
            this.mnuFavExtractND,
            this.mnuFavExtractCreateNewSel,
            this.mnuFavSep1,
            this.mnuFavDelete});
            this.contextMenuFav.Popup += new System.EventHandler(this.contextMenuFav_Popup);
            // 
            // mnuFavGoTo
            // 
            this.mnuFavGoTo.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuFavGoTo.IconIndex = 16;
            this.mnuFavGoTo.Index = 0;
            this.mnuFavGoTo.OwnerDraw = true;
            this.mnuFavGoTo.Tag = "";
            this.mnuFavGoTo.Text = "Go to";
            this.mnuFavGoTo.Click += new System.EventHandler(this.mnuFavGoTo_Click);
            // 
            // menuItem20
            // 
            this.menuItem20.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.menuItem20.IconIndex = -1;
            this.menuItem20.Index = 1;
            this.menuItem20.OwnerDraw = true;
            this.menuItem20.Tag = "";
            this.menuItem20.Text = "-";
            // 
            // mnuFavView
            // 
            this.mnuFavView.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuFavView.IconIndex = 65;
            this.mnuFavView.Index = 2;
            this.mnuFavView.OwnerDraw = true;
            this.mnuFavView.Tag = "";
            this.mnuFavView.Text = "View";
            this.mnuFavView.Click += new System.EventHandler(this.mnuFavView_Click);
            // 
            // mnuFavOpen
            // 
            this.mnuFavOpen.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuFavOpen.IconIndex = 18;
            this.mnuFavOpen.Index = 3;
            this.mnuFavOpen.OwnerDraw = true;
            this.mnuFavOpen.Tag = "";
            this.mnuFavOpen.Text = "Run";
            this.mnuFavOpen.Click += new System.EventHandler(this.mnuFavOpen_Click);
            // 
            // menuItem7
            // 
            this.menuItem7.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.menuItem7.IconIndex = -1;
            this.menuItem7.Index = 4;
            this.menuItem7.OwnerDraw = true;
            this.menuItem7.Tag = "";
            this.menuItem7.Text = "-";
            // 
            // mnuFavSelAll
            // 
            this.mnuFavSelAll.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuFavSelAll.IconIndex = 34;
            this.mnuFavSelAll.Index = 5;
            this.mnuFavSelAll.OwnerDraw = true;
            this.mnuFavSelAll.Tag = "";
            this.mnuFavSelAll.Text = "Select All";
            this.mnuFavSelAll.Click += new System.EventHandler(this.mnuFavSelAll_Click);
            // 
            // mnuFavRem
            // 
            this.mnuFavRem.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuFavRem.IconIndex = 32;
            this.mnuFavRem.Index = 6;
            this.mnuFavRem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuFavRemoveAll,
            this.mnuFavRemove});
            this.mnuFavRem.OwnerDraw = true;
            this.mnuFavRem.Tag = "";
            this.mnuFavRem.Text = "Remove";
            // 
            // mnuFavRemoveAll
            // 
            this.mnuFavRemoveAll.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuFavRemoveAll.IconIndex = 35;
            this.mnuFavRemoveAll.Index = 0;
            this.mnuFavRemoveAll.OwnerDraw = true;
            this.mnuFavRemoveAll.Tag = "";
            this.mnuFavRemoveAll.Text = "All";
            this.mnuFavRemoveAll.Click += new System.EventHandler(this.mnuFavRemoveAll_Click);
            // 
            // mnuFavRemove
            // 
            this.mnuFavRemove.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuFavRemove.IconIndex = 34;
            this.mnuFavRemove.Index = 1;
            this.mnuFavRemove.OwnerDraw = true;
            this.mnuFavRemove.Tag = "";
            this.mnuFavRemove.Text = "Selected";
            this.mnuFavRemove.Click += new System.EventHandler(this.mnuFavRemove_Click);
            // 
            // mnuFSep1
            // 
            this.mnuFSep1.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuFSep1.IconIndex = -1;
            this.mnuFSep1.Index = 7;
            this.mnuFSep1.OwnerDraw = true;
            this.mnuFSep1.Tag = "";
            this.mnuFSep1.Text = "-";
            // 
            // mnuFavExtract
            // 
            this.mnuFavExtract.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuFavExtract.IconIndex = 12;
            this.mnuFavExtract.Index = 8;
            this.mnuFavExtract.OwnerDraw = true;
            this.mnuFavExtract.Tag = "";
            this.mnuFavExtract.Text = "Extract";
            this.mnuFavExtract.Click += new System.EventHandler(this.mnuFavExtract_Click);
            // 
            // mnuFavExtractND
            // 
            this.mnuFavExtractND.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuFavExtractND.IconIndex = 13;
            this.mnuFavExtractND.Index = 9;
            this.mnuFavExtractND.OwnerDraw = true;
            this.mnuFavExtractND.Tag = "";
            this.mnuFavExtractND.Text = "Extract without Decrypt";
            this.mnuFavExtractND.Click += new System.EventHandler(this.mnuFavExtractND_Click);
            // 
            // mnuFavExtractCreateNewSel
            // 
            this.mnuFavExtractCreateNewSel.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuFavExtractCreateNewSel.IconIndex = 2;
            this.mnuFavExtractCreateNewSel.Index = 10;
            this.mnuFavExtractCreateNewSel.OwnerDraw = true;
            this.mnuFavExtractCreateNewSel.Tag = "";
            this.mnuFavExtractCreateNewSel.Text = "Extract as New Archive";
            this.mnuFavExtractCreateNewSel.Click += new System.EventHandler(this.mnuFavExtractCreateNewSel_Click);
            // 
            // mnuFavSep1
            // 
            this.mnuFavSep1.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuFavSep1.IconIndex = -1;
            this.mnuFavSep1.Index = 11;
            this.mnuFavSep1.OwnerDraw = true;
            this.mnuFavSep1.Tag = "";
            this.mnuFavSep1.Text = "-";
            // 
            // mnuFavDelete
            // 
            this.mnuFavDelete.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuFavDelete.IconIndex = 59;
            this.mnuFavDelete.Index = 12;
            this.mnuFavDelete.OwnerDraw = true;
            this.mnuFavDelete.Tag = "";
            this.mnuFavDelete.Text = "Delete";
            this.mnuFavDelete.Click += new System.EventHandler(this.mnuFavDelete_Click);
            // 
            // panelView
            // 
            this.panelView.AutoScroll = true;
            this.panelView.BackColor = System.Drawing.SystemColors.Control;
            this.panelView.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.pictureBox,
            this.txtText});
            this.panelView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelView.ForeColor = System.Drawing.SystemColors.ControlText;
            this.panelView.Location = new System.Drawing.Point(220, 0);
            this.panelView.Name = "panelView";
            this.panelView.Size = new System.Drawing.Size(222, 283);
            this.panelView.TabIndex = 1;
            this.panelView.Resize += new System.EventHandler(this.panelView_Resize);
            // 
            // pictureBox
            // 
            this.pictureBox.BackColor = System.Drawing.Color.Black;
            this.pictureBox.ContextMenu = this.contextMenuPBox;
            this.pictureBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox.Image = ((System.Drawing.Bitmap)(resources.GetObject("pictureBox.Image")));
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Size = new System.Drawing.Size(222, 283);
            this.pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox.TabIndex = 2;
            this.pictureBox.TabStop = false;
            this.pictureBox.Visible = true;
            this.pictureBox.Click += new System.EventHandler(this.pictureBox_Click);
            this.pictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox_MouseUp);
            this.pictureBox.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBox_Paint);
            this.pictureBox.DoubleClick += new System.EventHandler(this.pictureBox_DoubleClick);
            this.pictureBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBox_MouseMove);
            this.pictureBox.MouseLeave += new System.EventHandler(this.pictureBox_MouseLeave);
            this.pictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox_MouseDown);
            // 
            // contextMenuPBox
            // 
            this.contextMenuPBox.IconImageList = null;
            this.contextMenuPBox.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuViewAddFav,
            this.mnuExit2,
            this.menuItem8});
            this.contextMenuPBox.Popup += new System.EventHandler(this.contextMenuPBox_Popup);
            // 
            // mnuViewAddFav
            // 
            this.mnuViewAddFav.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuViewAddFav.IconIndex = 42;
            this.mnuViewAddFav.Index = 0;
            this.mnuViewAddFav.OwnerDraw = true;
            this.mnuViewAddFav.Tag = "";
            this.mnuViewAddFav.Text = "Add to Favorites";
            this.mnuViewAddFav.Click += new System.EventHandler(this.mnuViewAddFav_Click);
            // 
            // mnuExit2
            // 
            this.mnuExit2.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuExit2.IconIndex = 31;
            this.mnuExit2.Index = 1;
            this.mnuExit2.OwnerDraw = true;
            this.mnuExit2.Tag = "";
            this.mnuExit2.Text = "Exit";
            this.mnuExit2.Click += new System.EventHandler(this.mnuExit2_Click);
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
            // txtText
            // 
            this.txtText.ContextMenu = this.contextMenuPBox;
            this.txtText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtText.HideSelection = false;
            this.txtText.Name = "txtText";
            this.txtText.ReadOnly = true;
            this.txtText.Size = new System.Drawing.Size(222, 283);
            this.txtText.TabIndex = 1;
            this.txtText.Text = "";
            this.txtText.Visible = false;
            this.txtText.WordWrap = false;
            this.txtText.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtText_KeyDown);
            this.txtText.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.txtText_LinkClicked);
            // 
            // splitter
            // 
            this.splitter.Location = new System.Drawing.Point(220, 0);
            this.splitter.Name = "splitter";
            this.splitter.Size = new System.Drawing.Size(4, 283);
            this.splitter.TabIndex = 2;
            this.splitter.TabStop = false;
            this.splitter.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitter_SplitterMoved);
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.btnTime,
            this.btnRotateL,
            this.btnRotateR,
            this.btnZoomMinus,
            this.btnZoomPlus,
            this.txtMemory,
            this.txtStatus2,
            this.bSwitchZoom,
            this.btnComment,
            this.btnSwitchView,
            this.btnShowView,
            this.txtStatus});
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(0, 283);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(442, 20);
            this.panelBottom.TabIndex = 0;
            // 
            // btnTime
            // 
            this.btnTime.BackColor = System.Drawing.SystemColors.Control;
            this.btnTime.Enabled = false;
            this.btnTime.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnTime.Image = ((System.Drawing.Bitmap)(resources.GetObject("btnTime.Image")));
            this.btnTime.Location = new System.Drawing.Point(24, 0);
            this.btnTime.Name = "btnTime";
            this.btnTime.Size = new System.Drawing.Size(24, 20);
            this.btnTime.TabIndex = 11;
            this.toolTip1.SetToolTip(this.btnTime, "Show the archive comment if any");
            this.btnTime.Click += new System.EventHandler(this.btnTime_Click);
            // 
            // btnRotateL
            // 
            this.btnRotateL.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRotateL.BackColor = System.Drawing.Color.FromArgb(((byte)(192)), ((byte)(192)), ((byte)(255)));
            this.btnRotateL.Enabled = false;
            this.btnRotateL.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnRotateL.Location = new System.Drawing.Point(322, 0);
            this.btnRotateL.Name = "btnRotateL";
            this.btnRotateL.Size = new System.Drawing.Size(24, 20);
            this.btnRotateL.TabIndex = 5;
            this.toolTip1.SetToolTip(this.btnRotateL, "Rotate 90 degree");
            this.btnRotateL.Click += new System.EventHandler(this.btnRotateL_Click);
            // 
            // btnRotateR
            // 
            this.btnRotateR.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRotateR.BackColor = System.Drawing.Color.FromArgb(((byte)(192)), ((byte)(192)), ((byte)(255)));
            this.btnRotateR.Enabled = false;
            this.btnRotateR.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnRotateR.Location = new System.Drawing.Point(298, 0);
            this.btnRotateR.Name = "btnRotateR";
            this.btnRotateR.Size = new System.Drawing.Size(24, 20);
            this.btnRotateR.TabIndex = 4;
            this.toolTip1.SetToolTip(this.btnRotateR, "Rotate 270 degree");
            this.btnRotateR.Click += new System.EventHandler(this.btnRotateR_Click);
            // 
            // btnZoomMinus
            // 
            this.btnZoomMinus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnZoomMinus.BackColor = System.Drawing.Color.FromArgb(((byte)(192)), ((byte)(192)), ((byte)(255)));
            this.btnZoomMinus.ContextMenu = this.contextMenuZoom;
            this.btnZoomMinus.Enabled = false;
            this.btnZoomMinus.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnZoomMinus.Image = ((System.Drawing.Bitmap)(resources.GetObject("btnZoomMinus.Image")));
            this.btnZoomMinus.Location = new System.Drawing.Point(346, 0);
            this.btnZoomMinus.Name = "btnZoomMinus";
            this.btnZoomMinus.Size = new System.Drawing.Size(12, 20);
            this.btnZoomMinus.TabIndex = 6;
            this.toolTip1.SetToolTip(this.btnZoomMinus, "Zoom Out");
            this.btnZoomMinus.Click += new System.EventHandler(this.btnZoomMinus_Click);
            // 
            // contextMenuZoom
            // 
            this.contextMenuZoom.IconImageList = null;
            this.contextMenuZoom.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuZCenter,
            this.menuItem29});
            this.contextMenuZoom.Popup += new System.EventHandler(this.contextMenuZoom_Popup);
            // 
            // mnuZCenter
            // 
            this.mnuZCenter.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuZCenter.IconIndex = 67;
            this.mnuZCenter.Index = 0;
            this.mnuZCenter.OwnerDraw = true;
            this.mnuZCenter.Tag = "";
            this.mnuZCenter.Text = "Center Image";
            this.mnuZCenter.Click += new System.EventHandler(this.mnuZCenter_Click);
            // 
            // menuItem29
            // 
            this.menuItem29.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.menuItem29.IconIndex = -1;
            this.menuItem29.Index = 1;
            this.menuItem29.OwnerDraw = true;
            this.menuItem29.Tag = "";
            this.menuItem29.Text = "-";
            // 
            // btnZoomPlus
            // 
            this.btnZoomPlus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnZoomPlus.BackColor = System.Drawing.Color.FromArgb(((byte)(192)), ((byte)(192)), ((byte)(255)));
            this.btnZoomPlus.ContextMenu = this.contextMenuZoom;
            this.btnZoomPlus.Enabled = false;
            this.btnZoomPlus.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnZoomPlus.Image = ((System.Drawing.Bitmap)(resources.GetObject("btnZoomPlus.Image")));
            this.btnZoomPlus.Location = new System.Drawing.Point(382, 0);
            this.btnZoomPlus.Name = "btnZoomPlus";
            this.btnZoomPlus.Size = new System.Drawing.Size(12, 20);
            this.btnZoomPlus.TabIndex = 8;
            this.toolTip1.SetToolTip(this.btnZoomPlus, "Zoom In");
            this.btnZoomPlus.Click += new System.EventHandler(this.btnZoomPlus_Click);
            // 
            // txtMemory
            // 
            this.txtMemory.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.txtMemory.BackColor = System.Drawing.SystemColors.Control;
            this.txtMemory.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.txtMemory.Location = new System.Drawing.Point(240, 0);
            this.txtMemory.Name = "txtMemory";
            this.txtMemory.ReadOnly = true;
            this.txtMemory.Size = new System.Drawing.Size(58, 20);
            this.txtMemory.TabIndex = 3;
            this.txtMemory.TabStop = false;
            this.txtMemory.Text = "";
            this.txtMemory.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTip1.SetToolTip(this.txtMemory, "Current working memory in MB");
            this.txtMemory.WordWrap = false;
            // 
            // txtStatus2
            // 
            this.txtStatus2.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.txtStatus2.BackColor = System.Drawing.SystemColors.Control;
            this.txtStatus2.Location = new System.Drawing.Point(152, 0);
            this.txtStatus2.Name = "txtStatus2";
            this.txtStatus2.ReadOnly = true;
            this.txtStatus2.Size = new System.Drawing.Size(88, 20);
            this.txtStatus2.TabIndex = 2;
            this.txtStatus2.TabStop = false;
            this.txtStatus2.Text = "";
            this.toolTip1.SetToolTip(this.txtStatus2, "Entry size in bytes");
            // 
            // bSwitchZoom
            // 
            this.bSwitchZoom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bSwitchZoom.BackColor = System.Drawing.Color.FromArgb(((byte)(192)), ((byte)(192)), ((byte)(255)));
            this.bSwitchZoom.ContextMenu = this.contextMenuZoom;
            this.bSwitchZoom.Enabled = false;
            this.bSwitchZoom.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.bSwitchZoom.Location = new System.Drawing.Point(358, 0);
            this.bSwitchZoom.Name = "bSwitchZoom";
            this.bSwitchZoom.Size = new System.Drawing.Size(24, 20);
            this.bSwitchZoom.TabIndex = 7;
            this.toolTip1.SetToolTip(this.bSwitchZoom, "Change zoom between 100% and Fit");
            this.bSwitchZoom.Click += new System.EventHandler(this.bSwitchZoom_Click);
            // 
            // btnComment
            // 
            this.btnComment.BackColor = System.Drawing.SystemColors.Control;
            this.btnComment.Enabled = false;
            this.btnComment.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnComment.Image = ((System.Drawing.Bitmap)(resources.GetObject("btnComment.Image")));
            this.btnComment.Name = "btnComment";
            this.btnComment.Size = new System.Drawing.Size(24, 20);
            this.btnComment.TabIndex = 0;
            this.toolTip1.SetToolTip(this.btnComment, "Show the archive comment if any");
            this.btnComment.Click += new System.EventHandler(this.btnComment_Click);
            // 
            // btnSwitchView
            // 
            this.btnSwitchView.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSwitchView.BackColor = System.Drawing.Color.FromArgb(((byte)(192)), ((byte)(192)), ((byte)(255)));
            this.btnSwitchView.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnSwitchView.Image = ((System.Drawing.Bitmap)(resources.GetObject("btnSwitchView.Image")));
            this.btnSwitchView.Location = new System.Drawing.Point(394, 0);
            this.btnSwitchView.Name = "btnSwitchView";
            this.btnSwitchView.Size = new System.Drawing.Size(24, 20);
            this.btnSwitchView.TabIndex = 9;
            this.toolTip1.SetToolTip(this.btnSwitchView, "Switch between text / image mode");
            this.btnSwitchView.Click += new System.EventHandler(this.btnSwitchView_Click);
            // 
            // btnShowView
            // 
            this.btnShowView.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnShowView.BackColor = System.Drawing.Color.FromArgb(((byte)(192)), ((byte)(192)), ((byte)(255)));
            this.btnShowView.Enabled = false;
            this.btnShowView.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnShowView.Location = new System.Drawing.Point(418, 0);
            this.btnShowView.Name = "btnShowView";
            this.btnShowView.Size = new System.Drawing.Size(24, 20);
            this.btnShowView.TabIndex = 10;
            this.toolTip1.SetToolTip(this.btnShowView, "Show / hide viewer");
            this.btnShowView.Click += new System.EventHandler(this.btnShowView_Click);
            // 
            // txtStatus
            // 
            this.txtStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right))));
            this.txtStatus.BackColor = System.Drawing.SystemColors.Control;
            this.txtStatus.Location = new System.Drawing.Point(48, 0);
            this.txtStatus.Name = "txtStatus";
            this.txtStatus.ReadOnly = true;
            this.txtStatus.Size = new System.Drawing.Size(104, 20);
            this.txtStatus.TabIndex = 1;
            this.txtStatus.TabStop = false;
            this.txtStatus.Text = "";
            // 
            // mainMenu1
            // 
            this.mainMenu1.IconImageList = null;
            this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuFile,
            this.mnuEdit,
            this.mnuView,
            this.mnuTools,
            this.mnuHelp});
            // 
            // mnuFile
            // 
            this.mnuFile.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuFile.IconIndex = -1;
            this.mnuFile.Index = 0;
            this.mnuFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuOpenAr,
            this.mnuCloseAr,
            this.mnuCreateAr,
            this.mnuArSep2,
            this.menuItem28,
            this.mnuArSep,
            this.mnuKeyFile,
            this.mnuHeadBackup,
            this.menuItem9,
            this.mnuRecent,
            this.menuItem19,
            this.mnuExit});
            this.mnuFile.OwnerDraw = true;
            this.mnuFile.Tag = "";
            this.mnuFile.Text = "File";
            this.mnuFile.Popup += new System.EventHandler(this.mnuFile_Popup);
            // 
            // mnuOpenAr
            // 
            this.mnuOpenAr.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuOpenAr.IconIndex = 11;
            this.mnuOpenAr.Index = 0;
            this.mnuOpenAr.OwnerDraw = true;
            this.mnuOpenAr.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
            this.mnuOpenAr.Tag = "";
            this.mnuOpenAr.Text = "Open";
            this.mnuOpenAr.Click += new System.EventHandler(this.mnuOpenAr_Click);
            // 
            // mnuCloseAr
            // 
            this.mnuCloseAr.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuCloseAr.IconIndex = -1;
            this.mnuCloseAr.Index = 1;
            this.mnuCloseAr.OwnerDraw = true;
            this.mnuCloseAr.Tag = "";
            this.mnuCloseAr.Text = "Close";
            this.mnuCloseAr.Click += new System.EventHandler(this.mnuCloseAr_Click);
            // 
            // mnuCreateAr
            // 
            this.mnuCreateAr.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuCreateAr.IconIndex = 2;
            this.mnuCreateAr.Index = 2;
            this.mnuCreateAr.OwnerDraw = true;
            this.mnuCreateAr.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
            this.mnuCreateAr.Tag = "";
            this.mnuCreateAr.Text = "Create";
            this.mnuCreateAr.Click += new System.EventHandler(this.mnuCreateAr_Click);
            // 
            // mnuArSep2
            // 
            this.mnuArSep2.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuArSep2.IconIndex = -1;
            this.mnuArSep2.Index = 3;
            this.mnuArSep2.OwnerDraw = true;
            this.mnuArSep2.Tag = "";
            this.mnuArSep2.Text = "-";
            // 
            // menuItem28
            // 
            this.menuItem28.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.menuItem28.IconIndex = 73;
            this.menuItem28.Index = 4;
            this.menuItem28.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuSettings,
            this.mnuSuffMap,
            this.mnuSepTemp,
            this.mnuTempFiles});
            this.menuItem28.OwnerDraw = true;
            this.menuItem28.Tag = "";
            this.menuItem28.Text = "Options";
            // 
            // mnuSettings
            // 
            this.mnuSettings.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuSettings.IconIndex = 73;
            this.mnuSettings.Index = 0;
            this.mnuSettings.OwnerDraw = true;
            this.mnuSettings.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftO;
            this.mnuSettings.Tag = "";
            this.mnuSettings.Text = "Settings";
            this.mnuSettings.Click += new System.EventHandler(this.mnuSettings_Click);
            // 
            // mnuSuffMap
            // 
            this.mnuSuffMap.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuSuffMap.IconIndex = -1;
            this.mnuSuffMap.Index = 1;
            this.mnuSuffMap.OwnerDraw = true;
            this.mnuSuffMap.Tag = "";
            this.mnuSuffMap.Text = "Change Suffix Map";
            this.mnuSuffMap.Click += new System.EventHandler(this.mnuSuffMap_Click);
            // 
            // mnuSepTemp
            // 
            this.mnuSepTemp.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuSepTemp.IconIndex = -1;
            this.mnuSepTemp.Index = 2;
            this.mnuSepTemp.OwnerDraw = true;
            this.mnuSepTemp.Tag = "";
            this.mnuSepTemp.Text = "-";
            // 
            // mnuTempFiles
            // 
            this.mnuTempFiles.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuTempFiles.IconIndex = 58;
            this.mnuTempFiles.Index = 3;
            this.mnuTempFiles.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuWipeTemp,
            this.menuItem1,
            this.mnuExploreTemp});
            this.mnuTempFiles.OwnerDraw = true;
            this.mnuTempFiles.Tag = "";
            this.mnuTempFiles.Text = "Temporary Files";
            // 
            // mnuWipeTemp
            // 
            this.mnuWipeTemp.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuWipeTemp.IconIndex = 3;
            this.mnuWipeTemp.Index = 0;
            this.mnuWipeTemp.OwnerDraw = true;
            this.mnuWipeTemp.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftW;
            this.mnuWipeTemp.Tag = "";
            this.mnuWipeTemp.Text = "Wipe Now";
            this.mnuWipeTemp.Click += new System.EventHandler(this.mnuWipeTemp_Click);
            // 
            // menuItem1
            // 
            this.menuItem1.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.menuItem1.IconIndex = -1;
            this.menuItem1.Index = 1;
            this.menuItem1.OwnerDraw = true;
            this.menuItem1.Tag = "";
            this.menuItem1.Text = "-";
            // 
            // mnuExploreTemp
            // 
            this.mnuExploreTemp.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuExploreTemp.IconIndex = 33;
            this.mnuExploreTemp.Index = 2;
            this.mnuExploreTemp.OwnerDraw = true;
            this.mnuExploreTemp.Tag = "";
            this.mnuExploreTemp.Text = "Explore";
            this.mnuExploreTemp.Click += new System.EventHandler(this.mnuExploreTemp_Click);
            // 
            // mnuArSep
            // 
            this.mnuArSep.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuArSep.IconIndex = -1;
            this.mnuArSep.Index = 5;
            this.mnuArSep.OwnerDraw = true;
            this.mnuArSep.Tag = "";
            this.mnuArSep.Text = "-";
            // 
            // mnuKeyFile
            // 
            this.mnuKeyFile.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuKeyFile.IconIndex = 5;
            this.mnuKeyFile.Index = 6;
            this.mnuKeyFile.OwnerDraw = true;
            this.mnuKeyFile.Tag = "";
            this.mnuKeyFile.Text = "Make Key File";
            this.mnuKeyFile.Click += new System.EventHandler(this.mnuKeyFile_Click);
            // 
            // mnuHeadBackup
            // 
            this.mnuHeadBackup.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuHeadBackup.IconIndex = 43;
            this.mnuHeadBackup.Index = 7;
            this.mnuHeadBackup.OwnerDraw = true;
            this.mnuHeadBackup.Tag = "";
            this.mnuHeadBackup.Text = "Head Backup / Restore";
            this.mnuHeadBackup.Click += new System.EventHandler(this.mnuHeadBackup_Click);
            // 
            // menuItem9
            // 
            this.menuItem9.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.menuItem9.IconIndex = -1;
            this.menuItem9.Index = 8;
            this.menuItem9.OwnerDraw = true;
            this.menuItem9.Tag = "";
            this.menuItem9.Text = "-";
            // 
            // mnuRecent
            // 
            this.mnuRecent.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuRecent.IconIndex = 60;
            this.mnuRecent.Index = 9;
            this.mnuRecent.OwnerDraw = true;
            this.mnuRecent.Tag = "";
            this.mnuRecent.Text = "Recent";
            // 
            // menuItem19
            // 
            this.menuItem19.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.menuItem19.IconIndex = -1;
            this.menuItem19.Index = 10;
            this.menuItem19.OwnerDraw = true;
            this.menuItem19.Tag = "";
            this.menuItem19.Text = "-";
            // 
            // mnuExit
            // 
            this.mnuExit.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuExit.IconIndex = 31;
            this.mnuExit.Index = 11;
            this.mnuExit.OwnerDraw = true;
            this.mnuExit.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftE;
            this.mnuExit.Tag = "";
            this.mnuExit.Text = "Exit";
            this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
            // 
            // mnuEdit
            // 
            this.mnuEdit.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuEdit.IconIndex = -1;
            this.mnuEdit.Index = 1;
            this.mnuEdit.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuCopyPaths,
            this.mnuGoTo,
            this.mnuFav,
            this.mnuEView,
            this.mnuExtractSep,
            this.mnuNormalExtract,
            this.mnuExtractND,
            this.mnuExtractCreateNew,
            this.mnuExtractTextCurrent,
            this.mnuDeleteSel,
            this.menuItem3,
            this.mnuVerifyAr,
            this.mnuRunSep,
            this.mnuVPaths,
            this.mnuPassword,
            this.menuItem5,
            this.mnuFolderPreview,
            this.mnuRefreshAr});
            this.mnuEdit.OwnerDraw = true;
            this.mnuEdit.Tag = "";
            this.mnuEdit.Text = "Edit";
            this.mnuEdit.Popup += new System.EventHandler(this.mnuEdit_Popup);
            // 
            // mnuCopyPaths
            // 
            this.mnuCopyPaths.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuCopyPaths.IconIndex = 9;
            this.mnuCopyPaths.Index = 0;
            this.mnuCopyPaths.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuCopyInnerClip,
            this.mnuCopy});
            this.mnuCopyPaths.OwnerDraw = true;
            this.mnuCopyPaths.Tag = "";
            this.mnuCopyPaths.Text = "Copy Path";
            // 
            // mnuCopyInnerClip
            // 
            this.mnuCopyInnerClip.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuCopyInnerClip.IconIndex = 57;
            this.mnuCopyInnerClip.Index = 0;
            this.mnuCopyInnerClip.OwnerDraw = true;
            this.mnuCopyInnerClip.Tag = "";
            this.mnuCopyInnerClip.Text = "Internal Clipboard";
            this.mnuCopyInnerClip.Click += new System.EventHandler(this.mnuCopyInnerClip_Click);
            // 
            // mnuCopy
            // 
            this.mnuCopy.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuCopy.IconIndex = 22;
            this.mnuCopy.Index = 1;
            this.mnuCopy.OwnerDraw = true;
            this.mnuCopy.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftP;
            this.mnuCopy.Tag = "";
            this.mnuCopy.Text = "System Clipboard";
            this.mnuCopy.Click += new System.EventHandler(this.mnuCopy_Click);
            // 
            // mnuGoTo
            // 
            this.mnuGoTo.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuGoTo.IconIndex = 16;
            this.mnuGoTo.Index = 1;
            this.mnuGoTo.OwnerDraw = true;
            this.mnuGoTo.Shortcut = System.Windows.Forms.Shortcut.CtrlG;
            this.mnuGoTo.Tag = "";
            this.mnuGoTo.Text = "Go to ...";
            this.mnuGoTo.Click += new System.EventHandler(this.mnuGoTo_Click);
            // 
            // mnuFav
            // 
            this.mnuFav.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuFav.IconIndex = 42;
            this.mnuFav.Index = 2;
            this.mnuFav.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuFavAddAll,
            this.mnuAddFav});
            this.mnuFav.OwnerDraw = true;
            this.mnuFav.Tag = "";
            this.mnuFav.Text = "Add to Favorites";
            // 
            // mnuFavAddAll
            // 
            this.mnuFavAddAll.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuFavAddAll.IconIndex = 35;
            this.mnuFavAddAll.Index = 0;
            this.mnuFavAddAll.OwnerDraw = true;
            this.mnuFavAddAll.Tag = "";
            this.mnuFavAddAll.Text = "All";
            this.mnuFavAddAll.Click += new System.EventHandler(this.mnuFavAddAll_Click);
            // 
            // mnuAddFav
            // 
            this.mnuAddFav.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuAddFav.IconIndex = 34;
            this.mnuAddFav.Index = 1;
            this.mnuAddFav.OwnerDraw = true;
            this.mnuAddFav.Shortcut = System.Windows.Forms.Shortcut.CtrlB;
            this.mnuAddFav.Tag = "";
            this.mnuAddFav.Text = "Selected";
            this.mnuAddFav.Click += new System.EventHandler(this.mnuAddFav_Click);
            // 
            // mnuEView
            // 
            this.mnuEView.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuEView.IconIndex = -1;
            this.mnuEView.Index = 3;
            this.mnuEView.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuEVImg,
            this.mnuEVText,
            this.mnuEVSep,
            this.mnuEVRun});
            this.mnuEView.OwnerDraw = true;
            this.mnuEView.Tag = "";
            this.mnuEView.Text = "View Current As ...";
            // 
            // mnuEVImg
            // 
            this.mnuEVImg.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuEVImg.IconIndex = -1;
            this.mnuEVImg.Index = 0;
            this.mnuEVImg.OwnerDraw = true;
            this.mnuEVImg.Shortcut = System.Windows.Forms.Shortcut.CtrlP;
            this.mnuEVImg.Tag = "";
            this.mnuEVImg.Text = "Image";
            this.mnuEVImg.Click += new System.EventHandler(this.mnuEVImg_Click);
            // 
            // mnuEVText
            // 
            this.mnuEVText.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuEVText.IconIndex = -1;
            this.mnuEVText.Index = 1;
            this.mnuEVText.OwnerDraw = true;
            this.mnuEVText.Tag = "";
            this.mnuEVText.Text = "Text";
            this.mnuEVText.Click += new System.EventHandler(this.mnuEVText_Click);
            // 
            // mnuEVSep
            // 
            this.mnuEVSep.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuEVSep.IconIndex = -1;
            this.mnuEVSep.Index = 2;
            this.mnuEVSep.OwnerDraw = true;
            this.mnuEVSep.Tag = "";
            this.mnuEVSep.Text = "-";
            // 
            // mnuEVRun
            // 
            this.mnuEVRun.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuEVRun.IconIndex = 18;
            this.mnuEVRun.Index = 3;
            this.mnuEVRun.OwnerDraw = true;
            this.mnuEVRun.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftR;
            this.mnuEVRun.Tag = "";
            this.mnuEVRun.Text = "Run / Open";
            this.mnuEVRun.Click += new System.EventHandler(this.mnuEVRun_Click);
            // 
            // mnuExtractSep
            // 
            this.mnuExtractSep.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuExtractSep.IconIndex = -1;
            this.mnuExtractSep.Index = 4;
            this.mnuExtractSep.OwnerDraw = true;
            this.mnuExtractSep.Tag = "";
            this.mnuExtractSep.Text = "-";
            // 
            // mnuNormalExtract
            // 
            this.mnuNormalExtract.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuNormalExtract.IconIndex = 12;
            this.mnuNormalExtract.Index = 5;
            this.mnuNormalExtract.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuExtractAll,
            this.mnuExtractSelected});
            this.mnuNormalExtract.OwnerDraw = true;
            this.mnuNormalExtract.Tag = "";
            this.mnuNormalExtract.Text = "Extract";
            // 
            // mnuExtractAll
            // 
            this.mnuExtractAll.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuExtractAll.IconIndex = 35;
            this.mnuExtractAll.Index = 0;
            this.mnuExtractAll.OwnerDraw = true;
            this.mnuExtractAll.Shortcut = System.Windows.Forms.Shortcut.CtrlX;
            this.mnuExtractAll.Tag = "";
            this.mnuExtractAll.Text = "All";
            this.mnuExtractAll.Click += new System.EventHandler(this.mnuExtractAll_Click);
            // 
            // mnuExtractSelected
            // 
            this.mnuExtractSelected.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuExtractSelected.IconIndex = 34;
            this.mnuExtractSelected.Index = 1;
            this.mnuExtractSelected.OwnerDraw = true;
            this.mnuExtractSelected.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftX;
            this.mnuExtractSelected.Tag = "";
            this.mnuExtractSelected.Text = "Selected";
            this.mnuExtractSelected.Click += new System.EventHandler(this.mnuExtractSelected_Click);
            // 
            // mnuExtractND
            // 
            this.mnuExtractND.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuExtractND.IconIndex = 13;
            this.mnuExtractND.Index = 6;
            this.mnuExtractND.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuExtractNDAll,
            this.mnuExtractNDSel});
            this.mnuExtractND.OwnerDraw = true;
            this.mnuExtractND.Tag = "";
            this.mnuExtractND.Text = "Extract without Decrypt";
            // 
            // mnuExtractNDAll
            // 
            this.mnuExtractNDAll.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuExtractNDAll.IconIndex = 35;
            this.mnuExtractNDAll.Index = 0;
            this.mnuExtractNDAll.OwnerDraw = true;
            this.mnuExtractNDAll.Tag = "";
            this.mnuExtractNDAll.Text = "All";
            this.mnuExtractNDAll.Click += new System.EventHandler(this.mnuExtractNDAll_Click);
            // 
            // mnuExtractNDSel
            // 
            this.mnuExtractNDSel.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuExtractNDSel.IconIndex = 34;
            this.mnuExtractNDSel.Index = 1;
            this.mnuExtractNDSel.OwnerDraw = true;
            this.mnuExtractNDSel.Tag = "";
            this.mnuExtractNDSel.Text = "Selected";
            this.mnuExtractNDSel.Click += new System.EventHandler(this.mnuExtractNDSel_Click);
            // 
            // mnuExtractCreateNew
            // 
            this.mnuExtractCreateNew.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuExtractCreateNew.IconIndex = 2;
            this.mnuExtractCreateNew.Index = 7;
            this.mnuExtractCreateNew.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuExtractCreateNewAll,
            this.mnuExtractCreateNewSel});
            this.mnuExtractCreateNew.OwnerDraw = true;
            this.mnuExtractCreateNew.Tag = "";
            this.mnuExtractCreateNew.Text = "Extract as New Archive";
            // 
            // mnuExtractCreateNewAll
            // 
            this.mnuExtractCreateNewAll.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuExtractCreateNewAll.IconIndex = 35;
            this.mnuExtractCreateNewAll.Index = 0;
            this.mnuExtractCreateNewAll.OwnerDraw = true;
            this.mnuExtractCreateNewAll.Tag = "";
            this.mnuExtractCreateNewAll.Text = "All";
            this.mnuExtractCreateNewAll.Click += new System.EventHandler(this.mnuExtractCreateNewAll_Click);
            // 
            // mnuExtractCreateNewSel
            // 
            this.mnuExtractCreateNewSel.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuExtractCreateNewSel.IconIndex = 34;
            this.mnuExtractCreateNewSel.Index = 1;
            this.mnuExtractCreateNewSel.OwnerDraw = true;
            this.mnuExtractCreateNewSel.Tag = "";
            this.mnuExtractCreateNewSel.Text = "Selected";
            this.mnuExtractCreateNewSel.Click += new System.EventHandler(this.mnuExtractCreateNewSel_Click);
            // 
            // mnuExtractTextCurrent
            // 
            this.mnuExtractTextCurrent.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuExtractTextCurrent.IconIndex = 93;
            this.mnuExtractTextCurrent.Index = 8;
            this.mnuExtractTextCurrent.OwnerDraw = true;
            this.mnuExtractTextCurrent.Tag = "";
            this.mnuExtractTextCurrent.Text = "Extract As Base64 Text";
            this.mnuExtractTextCurrent.Click += new System.EventHandler(this.mnuExtractTextCurrent_Click);
            // 
            // mnuDeleteSel
            // 
            this.mnuDeleteSel.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuDeleteSel.IconIndex = 59;
            this.mnuDeleteSel.Index = 9;
            this.mnuDeleteSel.OwnerDraw = true;
            this.mnuDeleteSel.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftD;
            this.mnuDeleteSel.Tag = "";
            this.mnuDeleteSel.Text = "Delete";
            this.mnuDeleteSel.Click += new System.EventHandler(this.mnuDeleteSel_Click);
            // 
            // menuItem3
            // 
            this.menuItem3.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.menuItem3.IconIndex = -1;
            this.menuItem3.Index = 10;
            this.menuItem3.OwnerDraw = true;
            this.menuItem3.Tag = "";
            this.menuItem3.Text = "-";
            // 
            // mnuVerifyAr
            // 
            this.mnuVerifyAr.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuVerifyAr.IconIndex = 15;
            this.mnuVerifyAr.Index = 11;
            this.mnuVerifyAr.OwnerDraw = true;
            this.mnuVerifyAr.Tag = "";
            this.mnuVerifyAr.Text = "Verify Entries CRC";
            this.mnuVerifyAr.Click += new System.EventHandler(this.mnuVerifyAr_Click);
            // 
            // mnuRunSep
            // 
            this.mnuRunSep.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuRunSep.IconIndex = -1;
            this.mnuRunSep.Index = 12;
            this.mnuRunSep.OwnerDraw = true;
            this.mnuRunSep.Tag = "";
            this.mnuRunSep.Text = "-";
            // 
            // mnuVPaths
            // 
            this.mnuVPaths.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuVPaths.IconIndex = 14;
            this.mnuVPaths.Index = 13;
            this.mnuVPaths.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuViewPathsAll,
            this.mnuViewPaths});
            this.mnuVPaths.OwnerDraw = true;
            this.mnuVPaths.Tag = "";
            this.mnuVPaths.Text = "View Paths";
            // 
            // mnuViewPathsAll
            // 
            this.mnuViewPathsAll.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuViewPathsAll.IconIndex = 35;
            this.mnuViewPathsAll.Index = 0;
            this.mnuViewPathsAll.OwnerDraw = true;
            this.mnuViewPathsAll.Tag = "";
            this.mnuViewPathsAll.Text = "All";
            this.mnuViewPathsAll.Click += new System.EventHandler(this.mnuViewPathsAll_Click);
            // 
            // mnuViewPaths
            // 
            this.mnuViewPaths.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuViewPaths.IconIndex = 34;
            this.mnuViewPaths.Index = 1;
            this.mnuViewPaths.OwnerDraw = true;
            this.mnuViewPaths.Tag = "";
            this.mnuViewPaths.Text = "Selected";
            this.mnuViewPaths.Click += new System.EventHandler(this.mnuViewPaths_Click);
            // 
            // mnuPassword
            // 
            this.mnuPassword.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuPassword.IconIndex = 1;
            this.mnuPassword.Index = 14;
            this.mnuPassword.OwnerDraw = true;
            this.mnuPassword.Shortcut = System.Windows.Forms.Shortcut.CtrlK;
            this.mnuPassword.Tag = "";
            this.mnuPassword.Text = "Change Entries Key";
            this.mnuPassword.Click += new System.EventHandler(this.mnuPassword_Click);
            // 
            // menuItem5
            // 
            this.menuItem5.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.menuItem5.IconIndex = -1;
            this.menuItem5.Index = 15;
            this.menuItem5.OwnerDraw = true;
            this.menuItem5.Tag = "";
            this.menuItem5.Text = "-";
            // 
            // mnuFolderPreview
            // 
            this.mnuFolderPreview.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuFolderPreview.IconIndex = 79;
            this.mnuFolderPreview.Index = 16;
            this.mnuFolderPreview.OwnerDraw = true;
            this.mnuFolderPreview.Shortcut = System.Windows.Forms.Shortcut.CtrlR;
            this.mnuFolderPreview.Tag = "";
            this.mnuFolderPreview.Text = "Folders Preview";
            this.mnuFolderPreview.Click += new System.EventHandler(this.mnuFolderPreview_Click);
            // 
            // mnuRefreshAr
            // 
            this.mnuRefreshAr.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuRefreshAr.IconIndex = 54;
            this.mnuRefreshAr.Index = 17;
            this.mnuRefreshAr.OwnerDraw = true;
            this.mnuRefreshAr.Tag = "";
            this.mnuRefreshAr.Text = "Reload Archive";
            this.mnuRefreshAr.Click += new System.EventHandler(this.mnuRefreshAr_Click);
            // 
            // mnuView
            // 
            this.mnuView.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuView.IconIndex = -1;
            this.mnuView.Index = 2;
            this.mnuView.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuFind,
            this.mnuFont,
            this.mnuTVCopy,
            this.mnuWrapText,
            this.mnuEncoding,
            this.mnuZoom,
            this.mnuRotate,
            this.mnuVMRefresh,
            this.mnuSlideShow,
            this.mnuImageScroll,
            this.menuItem2,
            this.mnuNext,
            this.mnuPrev,
            this.menuItem12,
            this.mnuViewText,
            this.mnuSkipBigFiles,
            this.menuItem24,
            this.mnuToolbar,
            this.mnuViewManMin,
            this.mnuFullScreen});
            this.mnuView.OwnerDraw = true;
            this.mnuView.Tag = "";
            this.mnuView.Text = "View";
            this.mnuView.Popup += new System.EventHandler(this.mnuView_Popup);
            // 
            // mnuFind
            // 
            this.mnuFind.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuFind.IconIndex = 23;
            this.mnuFind.Index = 0;
            this.mnuFind.OwnerDraw = true;
            this.mnuFind.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftF;
            this.mnuFind.Tag = "";
            this.mnuFind.Text = "Find";
            this.mnuFind.Click += new System.EventHandler(this.mnuFind_Click);
            // 
            // mnuFont
            // 
            this.mnuFont.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuFont.IconIndex = 30;
            this.mnuFont.Index = 1;
            this.mnuFont.OwnerDraw = true;
            this.mnuFont.Tag = "";
            this.mnuFont.Text = "Font";
            this.mnuFont.Click += new System.EventHandler(this.mnuFont_Click);
            // 
            // mnuTVCopy
            // 
            this.mnuTVCopy.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuTVCopy.IconIndex = 9;
            this.mnuTVCopy.Index = 2;
            this.mnuTVCopy.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuTEICopy,
            this.mnuCopyText});
            this.mnuTVCopy.OwnerDraw = true;
            this.mnuTVCopy.Tag = "";
            this.mnuTVCopy.Text = "Copy Text";
            // 
            // mnuTEICopy
            // 
            this.mnuTEICopy.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuTEICopy.IconIndex = 57;
            this.mnuTEICopy.Index = 0;
            this.mnuTEICopy.OwnerDraw = true;
            this.mnuTEICopy.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftC;
            this.mnuTEICopy.Tag = "";
            this.mnuTEICopy.Text = "Internal Clipboard";
            this.mnuTEICopy.Click += new System.EventHandler(this.mnuTEICopy_Click);
            // 
            // mnuCopyText
            // 
            this.mnuCopyText.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuCopyText.IconIndex = -1;
            this.mnuCopyText.Index = 1;
            this.mnuCopyText.OwnerDraw = true;
            this.mnuCopyText.Shortcut = System.Windows.Forms.Shortcut.CtrlC;
            this.mnuCopyText.Tag = "";
            this.mnuCopyText.Text = "System Clipboard";
            this.mnuCopyText.Click += new System.EventHandler(this.mnuCopyText_Click);
            // 
            // mnuWrapText
            // 
            this.mnuWrapText.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuWrapText.IconIndex = -1;
            this.mnuWrapText.Index = 3;
            this.mnuWrapText.OwnerDraw = true;
            this.mnuWrapText.Shortcut = System.Windows.Forms.Shortcut.CtrlW;
            this.mnuWrapText.Tag = "";
            this.mnuWrapText.Text = "Wrap Text";
            this.mnuWrapText.Click += new System.EventHandler(this.mnuWrapText_Click);
            // 
            // mnuEncoding
            // 
            this.mnuEncoding.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuEncoding.IconIndex = -1;
            this.mnuEncoding.Index = 4;
            this.mnuEncoding.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuTextEncodeASCII,
            this.mnuTextUnicode,
            this.mnuTextRich,
            this.menuItem14,
            this.mnuTextRaw});
            this.mnuEncoding.OwnerDraw = true;
            this.mnuEncoding.Tag = "";
            this.mnuEncoding.Text = "Text Encoding";
            this.mnuEncoding.Popup += new System.EventHandler(this.mnuEncoding_Popup);
            // 
            // mnuTextEncodeASCII
            // 
            this.mnuTextEncodeASCII.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuTextEncodeASCII.IconIndex = -1;
            this.mnuTextEncodeASCII.Index = 0;
            this.mnuTextEncodeASCII.OwnerDraw = true;
            this.mnuTextEncodeASCII.Tag = "";
            this.mnuTextEncodeASCII.Text = "ASCII";
            this.mnuTextEncodeASCII.Click += new System.EventHandler(this.mnuTextEncodeASCII_Click);
            // 
            // mnuTextUnicode
            // 
            this.mnuTextUnicode.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuTextUnicode.IconIndex = -1;
            this.mnuTextUnicode.Index = 1;
            this.mnuTextUnicode.OwnerDraw = true;
            this.mnuTextUnicode.Tag = "";
            this.mnuTextUnicode.Text = "Unicode";
            this.mnuTextUnicode.Click += new System.EventHandler(this.mnuTextUnicode_Click);
            // 
            // mnuTextRich
            // 
            this.mnuTextRich.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuTextRich.IconIndex = -1;
            this.mnuTextRich.Index = 2;
            this.mnuTextRich.OwnerDraw = true;
            this.mnuTextRich.Tag = "";
            this.mnuTextRich.Text = "Rich Text";
            this.mnuTextRich.Click += new System.EventHandler(this.mnuTextRich_Click);
            // 
            // menuItem14
            // 
            this.menuItem14.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.menuItem14.IconIndex = -1;
            this.menuItem14.Index = 3;
            this.menuItem14.OwnerDraw = true;
            this.menuItem14.Tag = "";
            this.menuItem14.Text = "-";
            // 
            // mnuTextRaw
            // 
            this.mnuTextRaw.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuTextRaw.IconIndex = -1;
            this.mnuTextRaw.Index = 4;
            this.mnuTextRaw.OwnerDraw = true;
            this.mnuTextRaw.Tag = "";
            this.mnuTextRaw.Text = "Raw (ASCII)";
            this.mnuTextRaw.Click += new System.EventHandler(this.mnuTextRaw_Click);
            // 
            // mnuZoom
            // 
            this.mnuZoom.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuZoom.IconIndex = 10;
            this.mnuZoom.Index = 5;
            this.mnuZoom.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuZoomFit,
            this.mnuZoomScale,
            this.mnuZoomScaleX,
            this.menuItem11,
            this.mmnuZoom100,
            this.mmnuZoom200,
            this.mmnuZoom300,
            this.mmnuZoom400,
            this.menuItem17,
            this.mnuZoomKeep});
            this.mnuZoom.OwnerDraw = true;
            this.mnuZoom.Tag = "";
            this.mnuZoom.Text = "Zoom";
            this.mnuZoom.Popup += new System.EventHandler(this.mnuZoom_Popup);
            // 
            // mnuZoomFit
            // 
            this.mnuZoomFit.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuZoomFit.IconIndex = -1;
            this.mnuZoomFit.Index = 0;
            this.mnuZoomFit.OwnerDraw = true;
            this.mnuZoomFit.Shortcut = System.Windows.Forms.Shortcut.Ctrl0;
            this.mnuZoomFit.Tag = "";
            this.mnuZoomFit.Text = "Fit";
            this.mnuZoomFit.Click += new System.EventHandler(this.mnuZoomFit_Click);
            // 
            // mnuZoomScale
            // 
            this.mnuZoomScale.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuZoomScale.IconIndex = -1;
            this.mnuZoomScale.Index = 1;
            this.mnuZoomScale.OwnerDraw = true;
            this.mnuZoomScale.Shortcut = System.Windows.Forms.Shortcut.Ctrl9;
            this.mnuZoomScale.Tag = "";
            this.mnuZoomScale.Text = "Scale";
            this.mnuZoomScale.Click += new System.EventHandler(this.mnuZoomScale_Click);
            // 
            // mnuZoomScaleX
            // 
            this.mnuZoomScaleX.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuZoomScaleX.IconIndex = -1;
            this.mnuZoomScaleX.Index = 2;
            this.mnuZoomScaleX.OwnerDraw = true;
            this.mnuZoomScaleX.Shortcut = System.Windows.Forms.Shortcut.Ctrl8;
            this.mnuZoomScaleX.Tag = "";
            this.mnuZoomScaleX.Text = "Fit Horizontally";
            this.mnuZoomScaleX.Click += new System.EventHandler(this.mnuZoomScaleX_Click);
            // 
            // menuItem11
            // 
            this.menuItem11.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.menuItem11.IconIndex = -1;
            this.menuItem11.Index = 3;
            this.menuItem11.OwnerDraw = true;
            this.menuItem11.Tag = "";
            this.menuItem11.Text = "-";
            // 
            // mmnuZoom100
            // 
            this.mmnuZoom100.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mmnuZoom100.IconIndex = -1;
            this.mmnuZoom100.Index = 4;
            this.mmnuZoom100.OwnerDraw = true;
            this.mmnuZoom100.Shortcut = System.Windows.Forms.Shortcut.Ctrl1;
            this.mmnuZoom100.Tag = "";
            this.mmnuZoom100.Text = "100%";
            this.mmnuZoom100.Click += new System.EventHandler(this.mmnuZoom100_Click);
            // 
            // mmnuZoom200
            // 
            this.mmnuZoom200.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mmnuZoom200.IconIndex = -1;
            this.mmnuZoom200.Index = 5;
            this.mmnuZoom200.OwnerDraw = true;
            this.mmnuZoom200.Shortcut = System.Windows.Forms.Shortcut.Ctrl2;
            this.mmnuZoom200.Tag = "";
            this.mmnuZoom200.Text = "200%";
            this.mmnuZoom200.Click += new System.EventHandler(this.mmnuZoom200_Click);
            // 
            // mmnuZoom300
            // 
            this.mmnuZoom300.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mmnuZoom300.IconIndex = -1;
            this.mmnuZoom300.Index = 6;
            this.mmnuZoom300.OwnerDraw = true;
            this.mmnuZoom300.Shortcut = System.Windows.Forms.Shortcut.Ctrl3;
            this.mmnuZoom300.Tag = "";
            this.mmnuZoom300.Text = "300%";
            this.mmnuZoom300.Click += new System.EventHandler(this.mmnuZoom300_Click);
            // 
            // mmnuZoom400
            // 
            this.mmnuZoom400.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mmnuZoom400.IconIndex = -1;
            this.mmnuZoom400.Index = 7;
            this.mmnuZoom400.OwnerDraw = true;
            this.mmnuZoom400.Shortcut = System.Windows.Forms.Shortcut.Ctrl4;
            this.mmnuZoom400.Tag = "";
            this.mmnuZoom400.Text = "400%";
            this.mmnuZoom400.Click += new System.EventHandler(this.mmnuZoom400_Click);
            // 
            // menuItem17
            // 
            this.menuItem17.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.menuItem17.IconIndex = -1;
            this.menuItem17.Index = 8;
            this.menuItem17.OwnerDraw = true;
            this.menuItem17.Tag = "";
            this.menuItem17.Text = "-";
            // 
            // mnuZoomKeep
            // 
            this.mnuZoomKeep.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuZoomKeep.IconIndex = -1;
            this.mnuZoomKeep.Index = 9;
            this.mnuZoomKeep.OwnerDraw = true;
            this.mnuZoomKeep.Tag = "";
            this.mnuZoomKeep.Text = "Keep Zoom";
            this.mnuZoomKeep.Click += new System.EventHandler(this.mnuZoomKeep_Click);
            // 
            // mnuRotate
            // 
            this.mnuRotate.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuRotate.IconIndex = 21;
            this.mnuRotate.Index = 6;
            this.mnuRotate.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuRotate90,
            this.mnuRotate270,
            this.menuItem4,
            this.mnuRotateHorizontal,
            this.mnuRotate180,
            this.menuItem13,
            this.mnuRotateKeep});
            this.mnuRotate.OwnerDraw = true;
            this.mnuRotate.Tag = "";
            this.mnuRotate.Text = "Rotate";
            // 
            // mnuRotate90
            // 
            this.mnuRotate90.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuRotate90.IconIndex = 25;
            this.mnuRotate90.Index = 0;
            this.mnuRotate90.OwnerDraw = true;
            this.mnuRotate90.Tag = "";
            this.mnuRotate90.Text = "Right (90 degree) ";
            this.mnuRotate90.Click += new System.EventHandler(this.mnuRotate90_Click);
            // 
            // mnuRotate270
            // 
            this.mnuRotate270.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuRotate270.IconIndex = 26;
            this.mnuRotate270.Index = 1;
            this.mnuRotate270.OwnerDraw = true;
            this.mnuRotate270.Tag = "";
            this.mnuRotate270.Text = "Left (270 degree) ";
            this.mnuRotate270.Click += new System.EventHandler(this.mnuRotate270_Click);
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
            // mnuRotateHorizontal
            // 
            this.mnuRotateHorizontal.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuRotateHorizontal.IconIndex = 47;
            this.mnuRotateHorizontal.Index = 3;
            this.mnuRotateHorizontal.OwnerDraw = true;
            this.mnuRotateHorizontal.Tag = "";
            this.mnuRotateHorizontal.Text = "Horizontal";
            this.mnuRotateHorizontal.Click += new System.EventHandler(this.mnuRotateHorizontal_Click);
            // 
            // mnuRotate180
            // 
            this.mnuRotate180.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuRotate180.IconIndex = 46;
            this.mnuRotate180.Index = 4;
            this.mnuRotate180.OwnerDraw = true;
            this.mnuRotate180.Tag = "";
            this.mnuRotate180.Text = "Vertical";
            this.mnuRotate180.Click += new System.EventHandler(this.mnuRotate180_Click);
            // 
            // menuItem13
            // 
            this.menuItem13.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.menuItem13.IconIndex = -1;
            this.menuItem13.Index = 5;
            this.menuItem13.OwnerDraw = true;
            this.menuItem13.Tag = "";
            this.menuItem13.Text = "-";
            this.menuItem13.Visible = false;
            // 
            // mnuRotateKeep
            // 
            this.mnuRotateKeep.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuRotateKeep.IconIndex = -1;
            this.mnuRotateKeep.Index = 6;
            this.mnuRotateKeep.OwnerDraw = true;
            this.mnuRotateKeep.Tag = "";
            this.mnuRotateKeep.Text = "Keep Rotate";
            this.mnuRotateKeep.Visible = false;
            this.mnuRotateKeep.Click += new System.EventHandler(this.mnuRotateKeep_Click);
            // 
            // mnuVMRefresh
            // 
            this.mnuVMRefresh.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuVMRefresh.IconIndex = 54;
            this.mnuVMRefresh.Index = 7;
            this.mnuVMRefresh.OwnerDraw = true;
            this.mnuVMRefresh.Shortcut = System.Windows.Forms.Shortcut.F5;
            this.mnuVMRefresh.Tag = "";
            this.mnuVMRefresh.Text = "Refresh";
            this.mnuVMRefresh.Click += new System.EventHandler(this.mnuVMRefresh_Click);
            // 
            // mnuSlideShow
            // 
            this.mnuSlideShow.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuSlideShow.IconIndex = -1;
            this.mnuSlideShow.Index = 8;
            this.mnuSlideShow.OwnerDraw = true;
            this.mnuSlideShow.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
            this.mnuSlideShow.Tag = "";
            this.mnuSlideShow.Text = "Slideshow";
            this.mnuSlideShow.Click += new System.EventHandler(this.mnuSlideShow_Click);
            // 
            // mnuImageScroll
            // 
            this.mnuImageScroll.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuImageScroll.IconIndex = -1;
            this.mnuImageScroll.Index = 9;
            this.mnuImageScroll.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuViewCenter,
            this.menuItem25,
            this.mnuScrollTL,
            this.mnuScrollTR,
            this.mnuScrollBL,
            this.mnuScrollBR});
            this.mnuImageScroll.OwnerDraw = true;
            this.mnuImageScroll.Tag = "";
            this.mnuImageScroll.Text = "Scroll Image";
            // 
            // mnuViewCenter
            // 
            this.mnuViewCenter.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuViewCenter.IconIndex = 67;
            this.mnuViewCenter.Index = 0;
            this.mnuViewCenter.OwnerDraw = true;
            this.mnuViewCenter.Shortcut = System.Windows.Forms.Shortcut.Alt1;
            this.mnuViewCenter.Tag = "";
            this.mnuViewCenter.Text = "Center";
            this.mnuViewCenter.Click += new System.EventHandler(this.mnuViewCenter_Click);
            // 
            // menuItem25
            // 
            this.menuItem25.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.menuItem25.IconIndex = -1;
            this.menuItem25.Index = 1;
            this.menuItem25.OwnerDraw = true;
            this.menuItem25.Tag = "";
            this.menuItem25.Text = "-";
            // 
            // mnuScrollTL
            // 
            this.mnuScrollTL.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuScrollTL.IconIndex = 68;
            this.mnuScrollTL.Index = 2;
            this.mnuScrollTL.OwnerDraw = true;
            this.mnuScrollTL.Shortcut = System.Windows.Forms.Shortcut.Alt2;
            this.mnuScrollTL.Tag = "";
            this.mnuScrollTL.Text = "Top Left";
            this.mnuScrollTL.Click += new System.EventHandler(this.mnuScrollTL_Click);
            // 
            // mnuScrollTR
            // 
            this.mnuScrollTR.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuScrollTR.IconIndex = 69;
            this.mnuScrollTR.Index = 3;
            this.mnuScrollTR.OwnerDraw = true;
            this.mnuScrollTR.Shortcut = System.Windows.Forms.Shortcut.Alt3;
            this.mnuScrollTR.Tag = "";
            this.mnuScrollTR.Text = "Top Right";
            this.mnuScrollTR.Click += new System.EventHandler(this.mnuScrollTR_Click);
            // 
            // mnuScrollBL
            // 
            this.mnuScrollBL.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuScrollBL.IconIndex = 70;
            this.mnuScrollBL.Index = 4;
            this.mnuScrollBL.OwnerDraw = true;
            this.mnuScrollBL.Shortcut = System.Windows.Forms.Shortcut.Alt4;
            this.mnuScrollBL.Tag = "";
            this.mnuScrollBL.Text = "Bottom Left";
            this.mnuScrollBL.Click += new System.EventHandler(this.mnuScrollBL_Click);
            // 
            // mnuScrollBR
            // 
            this.mnuScrollBR.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuScrollBR.IconIndex = 71;
            this.mnuScrollBR.Index = 5;
            this.mnuScrollBR.OwnerDraw = true;
            this.mnuScrollBR.Shortcut = System.Windows.Forms.Shortcut.Alt5;
            this.mnuScrollBR.Tag = "";
            this.mnuScrollBR.Text = "Bottom Right";
            this.mnuScrollBR.Click += new System.EventHandler(this.mnuScrollBR_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.menuItem2.IconIndex = -1;
            this.menuItem2.Index = 10;
            this.menuItem2.OwnerDraw = true;
            this.menuItem2.Tag = "";
            this.menuItem2.Text = "-";
            // 
            // mnuNext
            // 
            this.mnuNext.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuNext.IconIndex = 45;
            this.mnuNext.Index = 11;
            this.mnuNext.OwnerDraw = true;
            this.mnuNext.Shortcut = System.Windows.Forms.Shortcut.CtrlL;
            this.mnuNext.Tag = "";
            this.mnuNext.Text = "Next";
            this.mnuNext.Click += new System.EventHandler(this.mnuNext_Click);
            // 
            // mnuPrev
            // 
            this.mnuPrev.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuPrev.IconIndex = 44;
            this.mnuPrev.Index = 12;
            this.mnuPrev.OwnerDraw = true;
            this.mnuPrev.Shortcut = System.Windows.Forms.Shortcut.CtrlM;
            this.mnuPrev.Tag = "";
            this.mnuPrev.Text = "Previous";
            this.mnuPrev.Click += new System.EventHandler(this.mnuPrev_Click);
            // 
            // menuItem12
            // 
            this.menuItem12.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.menuItem12.IconIndex = -1;
            this.menuItem12.Index = 13;
            this.menuItem12.OwnerDraw = true;
            this.menuItem12.Tag = "";
            this.menuItem12.Text = "-";
            // 
            // mnuViewText
            // 
            this.mnuViewText.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuViewText.IconIndex = -1;
            this.mnuViewText.Index = 14;
            this.mnuViewText.OwnerDraw = true;
            this.mnuViewText.Shortcut = System.Windows.Forms.Shortcut.CtrlT;
            this.mnuViewText.Tag = "";
            this.mnuViewText.Text = "Text Mode";
            this.mnuViewText.Click += new System.EventHandler(this.mnuViewText_Click);
            // 
            // mnuSkipBigFiles
            // 
            this.mnuSkipBigFiles.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuSkipBigFiles.IconIndex = -1;
            this.mnuSkipBigFiles.Index = 15;
            this.mnuSkipBigFiles.OwnerDraw = true;
            this.mnuSkipBigFiles.Tag = "";
            this.mnuSkipBigFiles.Text = "Skip files > 6 MB";
            this.mnuSkipBigFiles.Click += new System.EventHandler(this.mnuSkipBigFiles_Click);
            // 
            // menuItem24
            // 
            this.menuItem24.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.menuItem24.IconIndex = -1;
            this.menuItem24.Index = 16;
            this.menuItem24.OwnerDraw = true;
            this.menuItem24.Tag = "";
            this.menuItem24.Text = "-";
            // 
            // mnuToolbar
            // 
            this.mnuToolbar.Checked = true;
            this.mnuToolbar.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuToolbar.IconIndex = -1;
            this.mnuToolbar.Index = 17;
            this.mnuToolbar.OwnerDraw = true;
            this.mnuToolbar.Tag = "";
            this.mnuToolbar.Text = "Toolbar";
            this.mnuToolbar.Click += new System.EventHandler(this.mnuToolbar_Click);
            // 
            // mnuViewManMin
            // 
            this.mnuViewManMin.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuViewManMin.IconIndex = 80;
            this.mnuViewManMin.Index = 18;
            this.mnuViewManMin.OwnerDraw = true;
            this.mnuViewManMin.Tag = "";
            this.mnuViewManMin.Text = "Maximize / Normalize View";
            this.mnuViewManMin.Click += new System.EventHandler(this.mnuViewManMin_Click);
            // 
            // mnuFullScreen
            // 
            this.mnuFullScreen.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuFullScreen.IconIndex = 92;
            this.mnuFullScreen.Index = 19;
            this.mnuFullScreen.OwnerDraw = true;
            this.mnuFullScreen.Tag = "";
            this.mnuFullScreen.Text = "Fullscreen";
            this.mnuFullScreen.Click += new System.EventHandler(this.mnuFullScreen_Click);
            // 
            // mnuTools
            // 
            this.mnuTools.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuTools.IconIndex = -1;
            this.mnuTools.Index = 3;
            this.mnuTools.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuDeleteFiles,
            this.menuItem15,
            this.mnuEncryptFiles,
            this.mnuEncryptClip,
            this.menuItem16,
            this.mnuViewEncryptedFile,
            this.mnuViewEncImages,
            this.menuItem31,
            this.mnuTextEditor,
            this.mnuOtherTools,
            this.menuItem27,
            this.mnuPuzzleGame,
            this.menuItem32,
            this.menuItem6});
            this.mnuTools.OwnerDraw = true;
            this.mnuTools.Tag = "";
            this.mnuTools.Text = "Tools";
            this.mnuTools.Popup += new System.EventHandler(this.mnuTools_Popup);
            // 
            // mnuDeleteFiles
            // 
            this.mnuDeleteFiles.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuDeleteFiles.IconIndex = 3;
            this.mnuDeleteFiles.Index = 0;
            this.mnuDeleteFiles.OwnerDraw = true;
            this.mnuDeleteFiles.Shortcut = System.Windows.Forms.Shortcut.CtrlD;
            this.mnuDeleteFiles.Tag = "";
            this.mnuDeleteFiles.Text = "File Wiper";
            this.mnuDeleteFiles.Click += new System.EventHandler(this.mnuDeleteFiles_Click);
            // 
            // menuItem15
            // 
            this.menuItem15.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.menuItem15.IconIndex = -1;
            this.menuItem15.Index = 1;
            this.menuItem15.OwnerDraw = true;
            this.menuItem15.Tag = "";
            this.menuItem15.Text = "-";
            // 
            // mnuEncryptFiles
            // 
            this.mnuEncryptFiles.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuEncryptFiles.IconIndex = 4;
            this.mnuEncryptFiles.Index = 2;
            this.mnuEncryptFiles.OwnerDraw = true;
            this.mnuEncryptFiles.Shortcut = System.Windows.Forms.Shortcut.CtrlE;
            this.mnuEncryptFiles.Tag = "";
            this.mnuEncryptFiles.Text = "Encrypt Files";
            this.mnuEncryptFiles.Click += new System.EventHandler(this.mnuEncryptFiles_Click);
            // 
            // mnuEncryptClip
            // 
            this.mnuEncryptClip.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuEncryptClip.IconIndex = 22;
            this.mnuEncryptClip.Index = 3;
            this.mnuEncryptClip.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuEnClipInner,
            this.mnuEnClipSys});
            this.mnuEncryptClip.OwnerDraw = true;
            this.mnuEncryptClip.Tag = "";
            this.mnuEncryptClip.Text = "Encrypt Clipboard Text";
            // 
            // mnuEnClipInner
            // 
            this.mnuEnClipInner.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuEnClipInner.IconIndex = 57;
            this.mnuEnClipInner.Index = 0;
            this.mnuEnClipInner.OwnerDraw = true;
            this.mnuEnClipInner.Tag = "";
            this.mnuEnClipInner.Text = "Internal Clipboard";
            this.mnuEnClipInner.Click += new System.EventHandler(this.mnuEnClipInner_Click);
            // 
            // mnuEnClipSys
            // 
            this.mnuEnClipSys.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuEnClipSys.IconIndex = 22;
            this.mnuEnClipSys.Index = 1;
            this.mnuEnClipSys.OwnerDraw = true;
            this.mnuEnClipSys.Tag = "";
            this.mnuEnClipSys.Text = "System Clipboard";
            this.mnuEnClipSys.Click += new System.EventHandler(this.mnuEnClipSys_Click);
            // 
            // menuItem16
            // 
            this.menuItem16.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.menuItem16.IconIndex = -1;
            this.menuItem16.Index = 4;
            this.menuItem16.OwnerDraw = true;
            this.menuItem16.Tag = "";
            this.menuItem16.Text = "-";
            // 
            // mnuViewEncryptedFile
            // 
            this.mnuViewEncryptedFile.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuViewEncryptedFile.IconIndex = 18;
            this.mnuViewEncryptedFile.Index = 5;
            this.mnuViewEncryptedFile.OwnerDraw = true;
            this.mnuViewEncryptedFile.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftL;
            this.mnuViewEncryptedFile.Tag = "";
            this.mnuViewEncryptedFile.Text = "View Encrypted File";
            this.mnuViewEncryptedFile.Click += new System.EventHandler(this.mnuViewEncryptedFile_Click);
            // 
            // mnuViewEncImages
            // 
            this.mnuViewEncImages.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuViewEncImages.IconIndex = 87;
            this.mnuViewEncImages.Index = 6;
            this.mnuViewEncImages.OwnerDraw = true;
            this.mnuViewEncImages.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftK;
            this.mnuViewEncImages.Tag = "";
            this.mnuViewEncImages.Text = "Preview Image Files";
            this.mnuViewEncImages.Click += new System.EventHandler(this.mnuViewEncImages_Click);
            // 
            // menuItem31
            // 
            this.menuItem31.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.menuItem31.IconIndex = -1;
            this.menuItem31.Index = 7;
            this.menuItem31.OwnerDraw = true;
            this.menuItem31.Tag = "";
            this.menuItem31.Text = "-";
            // 
            // mnuTextEditor
            // 
            this.mnuTextEditor.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuTextEditor.IconIndex = 17;
            this.mnuTextEditor.Index = 8;
            this.mnuTextEditor.OwnerDraw = true;
            this.mnuTextEditor.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftT;
            this.mnuTextEditor.Tag = "";
            this.mnuTextEditor.Text = "Quick Text Editor";
            this.mnuTextEditor.Click += new System.EventHandler(this.mnuTextEditor_Click);
            // 
            // mnuOtherTools
            // 
            this.mnuOtherTools.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuOtherTools.IconIndex = 53;
            this.mnuOtherTools.Index = 9;
            this.mnuOtherTools.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuSplitFile,
            this.mnuJoinFiles,
            this.menuItem10,
            this.mnuUnzip,
            this.mnuGroupFiles,
            this.mnuCompareFiles,
            this.menuItem18,
            this.mnuFileStats,
            this.mnuFingerPrint,
            this.mnuViewFileHead,
            this.menuItem26,
            this.mnuDirUtils});
            this.mnuOtherTools.OwnerDraw = true;
            this.mnuOtherTools.Tag = "";
            this.mnuOtherTools.Text = "File Utilities";
            // 
            // mnuSplitFile
            // 
            this.mnuSplitFile.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuSplitFile.IconIndex = 49;
            this.mnuSplitFile.Index = 0;
            this.mnuSplitFile.OwnerDraw = true;
            this.mnuSplitFile.Shortcut = System.Windows.Forms.Shortcut.CtrlI;
            this.mnuSplitFile.Tag = "";
            this.mnuSplitFile.Text = "Split";
            this.mnuSplitFile.Click += new System.EventHandler(this.mnuSplitFile_Click);
            // 
            // mnuJoinFiles
            // 
            this.mnuJoinFiles.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuJoinFiles.IconIndex = 55;
            this.mnuJoinFiles.Index = 1;
            this.mnuJoinFiles.OwnerDraw = true;
            this.mnuJoinFiles.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftI;
            this.mnuJoinFiles.Tag = "";
            this.mnuJoinFiles.Text = "Join";
            this.mnuJoinFiles.Click += new System.EventHandler(this.mnuJoinFiles_Click);
            // 
            // menuItem10
            // 
            this.menuItem10.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.menuItem10.IconIndex = -1;
            this.menuItem10.Index = 2;
            this.menuItem10.OwnerDraw = true;
            this.menuItem10.Tag = "";
            this.menuItem10.Text = "-";
            // 
            // mnuUnzip
            // 
            this.mnuUnzip.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuUnzip.IconIndex = 48;
            this.mnuUnzip.Index = 3;
            this.mnuUnzip.OwnerDraw = true;
            this.mnuUnzip.Tag = "";
            this.mnuUnzip.Text = "Unzip";
            this.mnuUnzip.Click += new System.EventHandler(this.mnuUnzip_Click);
            // 
            // mnuGroupFiles
            // 
            this.mnuGroupFiles.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuGroupFiles.IconIndex = 52;
            this.mnuGroupFiles.Index = 4;
            this.mnuGroupFiles.OwnerDraw = true;
            this.mnuGroupFiles.Tag = "";
            this.mnuGroupFiles.Text = "Group";
            this.mnuGroupFiles.Click += new System.EventHandler(this.mnuGroupFiles_Click);
            // 
            // mnuCompareFiles
            // 
            this.mnuCompareFiles.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuCompareFiles.IconIndex = 50;
            this.mnuCompareFiles.Index = 5;
            this.mnuCompareFiles.OwnerDraw = true;
            this.mnuCompareFiles.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftA;
            this.mnuCompareFiles.Tag = "";
            this.mnuCompareFiles.Text = "Compare";
            this.mnuCompareFiles.Click += new System.EventHandler(this.mnuCompareFiles_Click);
            // 
            // menuItem18
            // 
            this.menuItem18.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.menuItem18.IconIndex = -1;
            this.menuItem18.Index = 6;
            this.menuItem18.OwnerDraw = true;
            this.menuItem18.Tag = "";
            this.menuItem18.Text = "-";
            // 
            // mnuFileStats
            // 
            this.mnuFileStats.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuFileStats.IconIndex = 51;
            this.mnuFileStats.Index = 7;
            this.mnuFileStats.OwnerDraw = true;
            this.mnuFileStats.Tag = "";
            this.mnuFileStats.Text = "Statistics";
            this.mnuFileStats.Click += new System.EventHandler(this.mnuFileStats_Click);
            // 
            // mnuFingerPrint
            // 
            this.mnuFingerPrint.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuFingerPrint.IconIndex = 20;
            this.mnuFingerPrint.Index = 8;
            this.mnuFingerPrint.OwnerDraw = true;
            this.mnuFingerPrint.Tag = "";
            this.mnuFingerPrint.Text = "Fingerprint";
            this.mnuFingerPrint.Click += new System.EventHandler(this.mnuFingerPrint_Click);
            // 
            // mnuViewFileHead
            // 
            this.mnuViewFileHead.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuViewFileHead.IconIndex = 56;
            this.mnuViewFileHead.Index = 9;
            this.mnuViewFileHead.OwnerDraw = true;
            this.mnuViewFileHead.Tag = "";
            this.mnuViewFileHead.Text = "Raw Preview";
            this.mnuViewFileHead.Click += new System.EventHandler(this.mnuViewFileHead_Click);
            // 
            // menuItem26
            // 
            this.menuItem26.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.menuItem26.IconIndex = -1;
            this.menuItem26.Index = 10;
            this.menuItem26.OwnerDraw = true;
            this.menuItem26.Tag = "";
            this.menuItem26.Text = "-";
            // 
            // mnuDirUtils
            // 
            this.mnuDirUtils.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuDirUtils.IconIndex = 85;
            this.mnuDirUtils.Index = 11;
            this.mnuDirUtils.OwnerDraw = true;
            this.mnuDirUtils.Shortcut = System.Windows.Forms.Shortcut.CtrlQ;
            this.mnuDirUtils.Tag = "";
            this.mnuDirUtils.Text = "Directory Information";
            this.mnuDirUtils.Click += new System.EventHandler(this.mnuDirUtils_Click);
            // 
            // menuItem27
            // 
            this.menuItem27.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.menuItem27.IconIndex = -1;
            this.menuItem27.Index = 10;
            this.menuItem27.OwnerDraw = true;
            this.menuItem27.Tag = "";
            this.menuItem27.Text = "-";
            // 
            // mnuPuzzleGame
            // 
            this.mnuPuzzleGame.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuPuzzleGame.IconIndex = 74;
            this.mnuPuzzleGame.Index = 11;
            this.mnuPuzzleGame.OwnerDraw = true;
            this.mnuPuzzleGame.Tag = "";
            this.mnuPuzzleGame.Text = "Puzzle Game";
            this.mnuPuzzleGame.Click += new System.EventHandler(this.mnuPuzzleGame_Click);
            // 
            // menuItem32
            // 
            this.menuItem32.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.menuItem32.IconIndex = -1;
            this.menuItem32.Index = 12;
            this.menuItem32.OwnerDraw = true;
            this.menuItem32.Tag = "";
            this.menuItem32.Text = "-";
            // 
            // menuItem6
            // 
            this.menuItem6.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.menuItem6.IconIndex = 86;
            this.menuItem6.Index = 13;
            this.menuItem6.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuSWExplore,
            this.menuItem30,
            this.mnuSCCmd});
            this.menuItem6.OwnerDraw = true;
            this.menuItem6.Tag = "";
            this.menuItem6.Text = "System";
            // 
            // mnuSWExplore
            // 
            this.mnuSWExplore.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuSWExplore.IconIndex = 33;
            this.mnuSWExplore.Index = 0;
            this.mnuSWExplore.OwnerDraw = true;
            this.mnuSWExplore.Tag = "";
            this.mnuSWExplore.Text = "Windows Explorer";
            this.mnuSWExplore.Click += new System.EventHandler(this.mnuSWExplore_Click);
            // 
            // menuItem30
            // 
            this.menuItem30.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.menuItem30.IconIndex = -1;
            this.menuItem30.Index = 1;
            this.menuItem30.OwnerDraw = true;
            this.menuItem30.Tag = "";
            this.menuItem30.Text = "-";
            // 
            // mnuSCCmd
            // 
            this.mnuSCCmd.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuSCCmd.IconIndex = 82;
            this.mnuSCCmd.Index = 2;
            this.mnuSCCmd.OwnerDraw = true;
            this.mnuSCCmd.Tag = "";
            this.mnuSCCmd.Text = "Command Prompt";
            this.mnuSCCmd.Click += new System.EventHandler(this.mnuSCCmd_Click);
            // 
            // mnuHelp
            // 
            this.mnuHelp.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuHelp.IconIndex = -1;
            this.mnuHelp.Index = 4;
            this.mnuHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuHelpContents,
            this.mnuRData,
            this.mnuHelpSep,
            this.mnuCheckUpdate,
            this.menuItem21,
            this.mnuAbout});
            this.mnuHelp.OwnerDraw = true;
            this.mnuHelp.Tag = "";
            this.mnuHelp.Text = "Help";
            this.mnuHelp.Popup += new System.EventHandler(this.mnuHelp_Popup);
            // 
            // mnuHelpContents
            // 
            this.mnuHelpContents.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuHelpContents.IconIndex = 24;
            this.mnuHelpContents.Index = 0;
            this.mnuHelpContents.OwnerDraw = true;
            this.mnuHelpContents.Shortcut = System.Windows.Forms.Shortcut.F1;
            this.mnuHelpContents.Tag = "";
            this.mnuHelpContents.Text = "Contents";
            this.mnuHelpContents.Click += new System.EventHandler(this.mnuHelpContents_Click);
            // 
            // mnuRData
            // 
            this.mnuRData.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuRData.IconIndex = 61;
            this.mnuRData.Index = 1;
            this.mnuRData.OwnerDraw = true;
            this.mnuRData.Tag = "";
            this.mnuRData.Text = "Register";
            this.mnuRData.Click += new System.EventHandler(this.mnuRData_Click);
            // 
            // mnuHelpSep
            // 
            this.mnuHelpSep.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuHelpSep.IconIndex = -1;
            this.mnuHelpSep.Index = 2;
            this.mnuHelpSep.OwnerDraw = true;
            this.mnuHelpSep.Tag = "";
            this.mnuHelpSep.Text = "-";
            // 
            // mnuCheckUpdate
            // 
            this.mnuCheckUpdate.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuCheckUpdate.IconIndex = 66;
            this.mnuCheckUpdate.Index = 3;
            this.mnuCheckUpdate.OwnerDraw = true;
            this.mnuCheckUpdate.Tag = "";
            this.mnuCheckUpdate.Text = "Check for Updates";
            this.mnuCheckUpdate.Click += new System.EventHandler(this.mnuCheckUpdate_Click);
            // 
            // menuItem21
            // 
            this.menuItem21.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.menuItem21.IconIndex = -1;
            this.menuItem21.Index = 4;
            this.menuItem21.OwnerDraw = true;
            this.menuItem21.Tag = "";
            this.menuItem21.Text = "-";
            // 
            // mnuAbout
            // 
            this.mnuAbout.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuAbout.IconIndex = 0;
            this.mnuAbout.Index = 5;
            this.mnuAbout.OwnerDraw = true;
            this.mnuAbout.Shortcut = System.Windows.Forms.Shortcut.F2;
            this.mnuAbout.Tag = "";
            this.mnuAbout.Text = "About";
            this.mnuAbout.Click += new System.EventHandler(this.mnuAbout_Click);
            // 
            // imageListTree
            // 
            this.imageListTree.ColorDepth = System.Windows.Forms.ColorDepth.Depth16Bit;
            this.imageListTree.ImageSize = new System.Drawing.Size(16, 16);
            this.imageListTree.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTree.ImageStream")));
            this.imageListTree.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // imageListMenu
            // 
            this.imageListMenu.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageListMenu.ImageSize = new System.Drawing.Size(16, 16);
            this.imageListMenu.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListMenu.ImageStream")));
            this.imageListMenu.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // brinotec
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(442, 303);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.splitter,
            this.panelView,
            this.panelList,
            this.panelBottom});
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Menu = this.mainMenu1;
            this.Name = "brinotec";
            this.Text = "Dralefen\'s Archiver";
            this.Resize += new System.EventHandler(this.brinotec_Resize);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.brinotec_Closing);
            this.Load += new System.EventHandler(this.brinotec_Load);
            this.MouseLeave += new System.EventHandler(this.brinotec_MouseLeave);
            this.panelList.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.tabExplore.ResumeLayout(false);
            this.tabThumb.ResumeLayout(false);
            this.panelView.ResumeLayout(false);
            this.panelBottom.ResumeLayout(false);
            this.ResumeLayout(false);

        }

	}
}
