/*
 * Main archive window: holds the window's controls and viewer state as fields, builds them in the
 * constructor, and turns key presses into navigation, zoom and view actions. The shared viewer
 * decides whether a picture is shown, and both IsPictureOn and ResetZoom depend on that answer.
 * Navigation keys move the selection in treeView only while panelView has focus. Escape is a
 * general stop key: it leaves full screen, ends any slide show, and asks a running checksum check
 * to stop, in that order. Dispose releases the designer container before the base form is torn
 * down.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.Web;
using ralrarex.vbmenu;
using Microsoft.Win32;
using a2;
using belteren;

namespace ralrarex
{	
	public sealed partial class brinotec : System.Windows.Forms.Form, IFindText
	{
		private System.Windows.Forms.Panel panelList;
		private System.Windows.Forms.Panel panelView;
		private System.Windows.Forms.Panel panelBottom;
		private ralrarex.vbmenu.IconMainMenu mainMenu1;
		private System.Windows.Forms.TextBox txtStatus;
		private IconMenuItem mnuOpenAr;
		private IconMenuItem mnuCopy;
		private IconMenuItem mnuExtractAll;
		private IconMenuItem mnuExtractSelected;
		private IconMenuItem mnuExit;
		private IconMenuItem mnuCreateAr;
		private IconMenuItem mnuPassword;
		private IconMenuItem mnuAbout;
		private IconMenuItem menuItem3;
		private IconMenuItem mnuVerifyAr;
		private System.Windows.Forms.Splitter splitter;
		private ColumnHeader colName;
		private ColumnHeader colSize;
		private Button btnShowView;
		private Button btnSwitchView;
        private RichTextBox txtText;
		private IconMenuItem mnuFile;
		private IconMenuItem mnuView;
		private IconMenuItem mnuZoom;
		private IconMenuItem menuItem11;
		private IconMenuItem mnuWrapText;
		private IconMenuItem mnuZoomFit;
		private IconMenuItem mmnuZoom100;
		private IconMenuItem mmnuZoom200;
		private IconMenuItem mnuZoomScale;
		private IconMenuItem mmnuZoom300;
		private IconMenuItem mnuEdit;
		private IconMenuItem mnuEncoding;
		private IconMenuItem mnuTextRaw;
		private IconMenuItem mnuTextUnicode;
		private IconMenuItem mnuTextRich;
		private IconMenuItem mnuTools;
		private IconMenuItem mnuDeleteFiles;
		private IconMenuItem mnuWipeTemp;
		private IconMenuItem mnuExploreTemp;
		private IconMenuItem mnuTempFiles;
		private IconMenuItem menuItem1;
		private IconMenuItem mnuFingerPrint;
		private System.ComponentModel.IContainer components;
		private IconContextMenu contextMenuPBox;
		private IconMenuItem mmnuZoom400;
		private IconContextMenu contextMenuList;
		/// <summary>
		/// Command-line arguments handed to the constructor; null until the constructor stores
		/// them.
		/// </summary>
		private string[] arguments = null;
		/// <summary>
		/// Viewer queried by IsPictureOn and reshown by ResetZoom without a null check, so it must
		/// be assigned before either runs or a NullReferenceException follows.
		/// </summary>
		private VMan viewer;
		private ThumbsPanel thumbs;
		internal Button btnComment;
		private IconMenuItem mnuCopyText;
		private IconMenuItem mnuRotate;
		private IconMenuItem mnuRotate90;
		private IconMenuItem mnuRotate270;
		private IconMenuItem menuItem13;
		private IconMenuItem mnuRotate180;
		private IconMenuItem mnuGoTo;
		private IconMenuItem menuItem12;
		private IconMenuItem mnuSkipBigFiles;
		private IconMenuItem mnuEncryptFiles;
		private IconMenuItem menuItem15;
		private IconMenuItem mnuViewEncryptedFile;
		private IconMenuItem mnuTextEditor;
		private IconMenuItem menuItem16;
		private IconMenuItem mnuFind;
		private IconMenuItem mnuTVCopy;
		private IconMenuItem mnuTEICopy;
		private IconMenuItem mnuTextEncodeASCII;
		private IconMenuItem menuItem14;
		private IconMenuItem menuItem17;
		private IconMenuItem mnuZoomKeep;
		private IconMenuItem mnuExtractNDAll;
        private IconMenuItem mnuExtractNDSel;
        private IconMenuItem mnuExtractND;
		private IconMenuItem mnuEncryptClip;
		private IconMenuItem mnuEnClipInner;
		private IconMenuItem mnuEnClipSys;
		private IconMenuItem menuItem19;
		private IconMenuItem mnuHelp;
		private IconMenuItem mnuHelpContents;
		private IconMenuItem mnuExtractSep;
		private IconMenuItem mnuRunSep;
		private IconMenuItem mnuKeyFile;
		private IconMenuItem mnuArSep;
        internal System.Windows.Forms.ImageList imageListTree;
		private IconMenuItem mnuNormalExtract;
		private IconMenuItem mnuViewPaths;
		private IconMenuItem mnuViewPathsAll;
		private IconMenuItem mnuVPaths;
		private IconMenuItem mnuZoomScaleX;
		private IconMenuItem mnuCopyPaths;
		private IconMenuItem mnuCopyInnerClip;
        internal System.Windows.Forms.ImageList imageListMenu;
		private Button bSwitchZoom;
		private IconMenuItem mnuHeadBackup;
		private IconMenuItem mnuFont;
		private IconMenuItem mnuArSep2;
		private IconMenuItem mnuDeleteSel;
		private IconMenuItem mnuCOpen;
		private IconMenuItem mnuCExtract;
		private IconMenuItem mnuCExtractNoDecrypt;
		private IconMenuItem mnuCDelete;
		private IconMenuItem mnuCViewPath;
		private IconMenuItem mnuCSep;
		private IconMenuItem mnuRefreshAr;
		private IconMenuItem menuItem5;
		private	IconMenuItem menuItem2;
		private IconMenuItem mnuNext;
		private IconMenuItem mnuPrev;
		private IconMenuItem mnuAddToFavorites;
        private string lastComment = "";
        internal DirMan dirMan;
		private string lastFile;
		private string newArFile;
		private System.Threading.Thread openThread;
		private int lastEntriesCount;
		private System.Windows.Forms.TreeNode root;
		/// <summary>
		/// OnKeyDown treats a non-null value as a checksum check in progress, so Escape calls
		/// StopCRC(true) only while this field is set.
		/// </summary>
		private System.Threading.Thread verifyCRCThread;
		private bool insideCRCVerify;
		private VerifyCRC crc;
		private int lastX;
		private int lastY;
		private belteren.BELTERENEntry lastListRunEntry;
		private string shellOpenVerb;
		internal byte[] data;
		private RData register;
		internal int rwidth;
		internal ExitTimer exitTimer;
		private string lastGoto;
		private KeyMan runFileKey;
		private string lastFileRun;
		private string lastRunApp;
		private FindText findText;
		private ClipCode clipCode;
		private string currentFileCount;
		private bool isMouseButtonRight;
		private KeyMan newCreateKeyMan;
		private System.Drawing.Point favListLast;
		private SlideShow slideshow;
		private System.Drawing.Size fullScreenSize;
		private bool fullScreenOn;
		private System.Drawing.Point lastMMPoint;
		private FavForm fv;
		private MouseTimer mousetimer;
		private int lastColClicked;
		private bool lastColDesc;
		private KeyMan runFileKey2;
		private Base64Enc base64code;
		private System.Windows.Forms.TextBox txtStatus2;
		private MListView listView;
		private System.Windows.Forms.Splitter splitterFav;
		private IconContextMenu contextMenuFav;
		private IconMenuItem mnuFavOpen;
		private IconMenuItem mnuFavGoTo;
		private IconMenuItem mnuFavRemove;
		private IconMenuItem mnuFavExtract;
		private IconMenuItem mnuFavDelete;
		private IconMenuItem mnuFavSelAll;
		private IconMenuItem menuItem7;
		private IconMenuItem mnuFavExtractND;
		private IconMenuItem mnuAddFav;
		private IconMenuItem mnuViewAddFav;
		private IconMenuItem menuItem8;
		private IconMenuItem mnuViewText;
		private ColumnHeader colOffset;
		private ColumnHeader colCrc;
		private ColumnHeader colSizeBytes;
		private IconMenuItem mnuHelpSep;
		private IconMenuItem mnuOtherTools;
		private IconMenuItem mnuSplitFile;
		private IconMenuItem mnuJoinFiles;
		private IconMenuItem menuItem10;
		private IconMenuItem mnuUnzip;
		private IconMenuItem mnuGroupFiles;
		private IconMenuItem mnuFileStats;
		private IconMenuItem menuItem18;
		private IconMenuItem mnuCompareFiles;
		private IconMenuItem mnuViewFileHead;
		private IconMenuItem mnuFavAddAll;
		private IconMenuItem mnuFav;
		private IconMenuItem mnuCloseAr;
		private IconMenuItem mnuFavRem;
		private IconMenuItem mnuFavRemoveAll;
		private IconMenuItem mnuSlideShow;
		private IconMenuItem mnuExtractCreateNew;
		private IconMenuItem mnuExtractCreateNewAll;
		private IconMenuItem mnuExtractCreateNewSel;
		private IconMenuItem mnuFavExtractCreateNewSel;
		private IconMenuItem mnuCExtractCreateNew;
		private IconMenuItem mnuFavSep1;
		private IconMenuItem mnuRecent;
		private IconMenuItem menuItem9;
		private IconMenuItem mnuRData;
        private MPictureBox pictureBox;
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage tabExplore;
		private System.Windows.Forms.TabPage tabThumb;
		internal System.Windows.Forms.TreeView treeView;
		private System.Windows.Forms.Panel panelThumbs;
		private IconContextMenu contextMenuThumbs;
		private IconMenuItem mnuThumbsRefresh;
		private IconMenuItem mnuThumbsStop;
		private IconMenuItem mnuThumbsRefreshWithoutRefill;
		private TextBox txtMemory;
		private ToolTip toolTip1;
		private IconMenuItem mnuVMRefresh;
		private IconMenuItem mnuTView;
		private IconMenuItem mnuFavView;
		private IconMenuItem mnuRotateKeep;
		private Button btnZoomPlus;
		private Button btnZoomMinus;
		private IconMenuItem mnuEView;
		private IconMenuItem mnuEVImg;
		private IconMenuItem mnuEVText;
		private IconMenuItem mnuEVRun;
		private IconMenuItem mnuEVSep;
		/// <summary>
		/// Created inline, so this KeyMan and entriesKeyMan already exist when the constructor body
		/// starts, before InitializeComponent runs.
		/// </summary>
		private KeyMan keyMan = new KeyMan ();
		private KeyMan entriesKeyMan = new KeyMan ();
		private IconContextMenu contextMenuZoom;
		private IconMenuItem mnuCheckUpdate;
		private IconMenuItem menuItem21;
		private IconMenuItem menuItem22;
		private IconMenuItem mnuThumbsNext;
		private IconMenuItem mnuThumbsPrev;
		private IconMenuItem menuItem23;
		private IconMenuItem mnuThumbsViewImg;
		private IconMenuItem mnuViewCenter;
		private IconMenuItem menuItem25;
		private IconMenuItem mnuScrollTL;
		private IconMenuItem mnuScrollTR;
		private IconMenuItem mnuScrollBL;
		private IconMenuItem mnuScrollBR;
		private IconMenuItem mnuImageScroll;
		private IconMenuItem mnuViewManMin;
		private IconMenuItem menuItem24;
		private IconMenuItem menuItem27;
		private IconMenuItem mnuPuzzleGame;
		private IconMenuItem mnuSuffMap;
		private IconMenuItem menuItem28;
		private IconMenuItem mnuZCenter;
		private IconMenuItem menuItem29;
		private IconMenuItem mnuSettings;
		private IconMenuItem mnuSepTemp;
		private IconMenuItem mnuFolderPreview;
		private ColumnHeader colPathLength;
		private ColumnHeader colDepth;
		private IconMenuItem mnuRotateHorizontal;
		private IconMenuItem menuItem4;
		private Button btnRotateR;
		private Button btnRotateL;
		private IconMenuItem mnuTDelSep;
		private IconMenuItem mnuTSep2;
		private IconMenuItem menuItem20;
		private IconMenuItem mnuFSep1;
		private ColumnHeader colFAdded;
		private IconMenuItem menuItem6;
		private IconMenuItem mnuSWExplore;
		private IconMenuItem menuItem30;
		private IconMenuItem mnuSCCmd;
		private IconMenuItem menuItem32;
		private ColumnHeader colFSuffix;
		private IconMenuItem menuItem26;
		private IconMenuItem mnuDirUtils;
		private IconMenuItem mnuViewEncImages;
		private IconMenuItem menuItem31;
        internal Button btnTime;
		private IconMenuItem mnuFullScreen;
		private IconMenuItem mnuExit2;
		private IconMenuItem mnuToolbar;
        private IconMenuItem mnuExtractTextCurrent;
        private IconMenuItem mnuExtractAsBase64Text2;
		/// <summary>
		/// The property cache is cleared before any control is built, so nothing built here reads
		/// cached values from an earlier state.
		/// </summary>
		public brinotec (string[] args)
		{
			ComputerInfo.ClearPropertyCache();
			this.arguments = args;
			// The shared state every window reads: the settings need PreInit before Load.
			Utils.mainForm = this;
			Utils.pre = new PreInit();
			Utils.pre.Initialize();
			Utils.config = new Config();
			Utils.user = ComputerInfo.GetProgramID();
			InitializeComponent ();
			contextMenuList.IconImageList = contextMenuThumbs.IconImageList = contextMenuFav.IconImageList =
				contextMenuPBox.IconImageList = contextMenuZoom.IconImageList = mainMenu1.IconImageList = imageListMenu;
			VMan.pBox = pictureBox;
			VMan.txtText = txtText;
			VMan.treeView = treeView;
			VMan.panelView = panelView;
			VManImg.IMG_NOVIEW = imageListMenu.Images[0];
			viewer = new VMan();
			thumbs = new ThumbsPanel(panelThumbs);
			thumbs.treeView = treeView;
			dirMan = new DirMan(this);
			FavListOp.listView = listView;
            // The sorter has to be set after InitializeComponent, because treeView is first used
            // here and the shown code never assigns it elsewhere; setting it earlier would
            // dereference null.
            treeView.TreeViewNodeSorter = new SortFolderFile();      
		}
		/// <summary>
		/// True only when the viewer is on, is not in text mode and holds data; the &amp;&amp;
		/// chain stops at the first false, so text mode or an empty viewer always gives false even
		/// if the view is visible.
		/// </summary>
		internal bool IsPictureOn ()
		{
			return viewer.IsViewOn () && !viewer.IsTextMode () &&
				viewer.HasData ();
		}
		/// <summary>
		/// Does nothing unless a picture is showing, so Ctrl+F in text mode or with an empty viewer
		/// has no effect.
		/// </summary>
		private void ResetZoom ()
		{
			if (IsPictureOn ()) 	
			{
				// Menus are reset first so the zoom checkmarks match the reset, then the zoom
				// itself is reset in VManImg, and only then is the current entry redrawn so the
				// redraw picks up the new zoom; reshowing first would draw with the old scale.
				ResetZoomMenus ();
				VManImg.ResetZoom ();
				viewer.ReshowCurrentInThread ();
			}
		}
		/// <summary>
		/// The checks below are separate ifs, not one chain, so a single key press can trigger more
		/// than one of them; for example Alt+X still falls through to the remaining tests after
		/// ExitApp returns.
		/// </summary>
		protected override void OnKeyDown (KeyEventArgs e)
		{
			if (e.Alt && e.KeyCode == Keys.X )
				ExitApp ();
			// Stepping applies only when panelView itself has focus, so arrow keys in the tree or
			// list keep their normal behaviour there. Up and Left go to the previous node, while
			// Right, Down and Space go to the next, so Space steps forward through entries like a
			// page turn.
			if (panelView.Focused) switch (e.KeyCode) {
				case Keys.Up:
					TreeOp.GoToPrev (treeView); break;
				case Keys.Right:
					TreeOp.GoToNext (treeView); break;
				case Keys.Down:
					TreeOp.GoToNext (treeView); break;
				case Keys.Left:
					TreeOp.GoToPrev (treeView); break;
				case Keys.Space:
					TreeOp.GoToNext (treeView); break;
				}
			// Ctrl+F and Ctrl+V are exclusive through else-if, but only one can match a key code
			// anyway.
			if (e.Control && e.KeyCode == Keys.F)
				ResetZoom ();
			else if (e.Control && e.KeyCode == Keys.V &&
				btnShowView.Enabled) 
				ShowView (! panelView.Visible);
			// Escape runs all three stops whatever the current state, so each called method must
			// tolerate being asked to stop when it is not active. Only the checksum stop is
			// guarded, by the null test on verifyCRCThread.
			if (e.KeyCode == Keys.Escape) 
			{
				FullScreen (false);
				StopSlideShow ();
				if (verifyCRCThread != null) StopCRC (true);
			}
		}

		/// <summary>
		/// Standard Windows Forms dispose pattern: the components container, which owns
		/// designer-created items such as menus, image lists and the tooltip, is released only on
		/// an explicit Dispose (disposing true). The base form's Dispose is always called last, so
		/// the controls are torn down after the container.
		/// </summary>
		protected override void Dispose(bool disposing) 
		{
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
    }
}
