/*
 * Runs a picture puzzle: it gets an image from a file dialog, from the archive's preview stream,
 * or by decoding an encrypted file into memory, and passes it to PuzzleGame. It then asks for rows
 * and columns through RowsCols and has the game draw the board into panelPZ. A background thread
 * rewrites the elapsed time every half second while delta is negative; a non-negative delta means
 * paused and holds the elapsed ticks. GameClose resets the timer, thumbnail and game, and runs
 * before any new game replaces the old one. The thumbnail window calls OnThumbClose so its size
 * and position are reused next time.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using ralrarex;
using ralrarex.vbmenu;

namespace galmeza
{
	/// <summary>
	/// Form hosting the picture puzzle game.
	/// </summary>
	public partial class PuzzleForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel panelPZ;
		private ralrarex.vbmenu.IconMainMenu mainMenu1;
		private ralrarex.vbmenu.IconMenuItem menuItem3;
		private ralrarex.vbmenu.IconMenuItem mnuClose;
		private ralrarex.vbmenu.IconMenuItem mnuFile;
		private ralrarex.vbmenu.IconMenuItem mnuNew;
		private ralrarex.vbmenu.IconMenuItem mnuShowThumb;
		private ralrarex.vbmenu.IconMenuItem mnuResample;
		private ralrarex.vbmenu.IconMenuItem menuItem6;
		private ralrarex.vbmenu.IconMenuItem menuItem1;
		private ralrarex.vbmenu.IconMenuItem mnuExit;
		private ralrarex.vbmenu.IconMenuItem mnuNewArchive;
		private ralrarex.vbmenu.IconMenuItem mnuNewEnc;
		private ralrarex.vbmenu.IconMenuItem menuItem2;
		private ralrarex.vbmenu.IconMenuItem mnuEdit;
		private ralrarex.vbmenu.IconMenuItem mnuUndoLast;
		private ralrarex.vbmenu.IconMenuItem menuItem5;
		private ralrarex.vbmenu.IconMenuItem mnuEndGame;
		private ralrarex.vbmenu.IconMenuItem mnuCancelSel;
		private System.Windows.Forms.Panel panelBottom;
		private System.Windows.Forms.TextBox txtTime;
		private System.Windows.Forms.TextBox txtMoves;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Null whenever no game is running; the menu popups and handlers test this to disable or
		/// skip actions.
		/// </summary>
		private PuzzleGame game=null; // current game
		// thumb form holding our little thumbnail image
		private PuzzleThumb thumb=null;

		// mask for file for dialog to use
		internal static readonly string FILTER_IMG="Image files (*.png,*.gif,*.bmp,*.exif,*.jpg,*.jpeg,*.jpe,*.tiff,*.tif,*.ico)|"+ 
													"*.png;*.gif;*.bmp;*.exif;*.jpg;*.jpeg;*.jpe;*.tiff;*.tif;*.ico";
		
		// index of frame filter image we are going to show
		private static int GetFileFI=1;

		private static readonly System.Drawing.Size DEFAULT_THUMB_SIZE=new System.Drawing.Size(100,100);
		/// <summary>
		/// Both values are saved by OnThumbClose; a location of (-1,-1) means none is saved yet, so
		/// ShowThumb computes a default position.
		/// </summary>
		private System.Drawing.Size thumbSize=DEFAULT_THUMB_SIZE;
		private System.Drawing.Point thumbLocation=new System.Drawing.Point(-1,-1);
		private Thread timeThread=null;
		/// <summary>
		/// Start of timing in DateTime ticks, shifted forward on resume so that paused time is not
		/// counted.
		/// </summary>
		private long startTime=0;
		/// <summary>
		/// -1 while running; when paused, the ticks elapsed at the moment of pausing.
		/// </summary>
		private long delta=-1; // pause game

		/// <summary>
		/// Created on the first encrypted load and kept for later ones.
		/// </summary>
		private KeyMan keyMan=null;
		/// <summary>
		/// Set from KeyDown and cleared on any KeyUp; KeyPreview is on, so the form sees keys
		/// before its child controls do. PuzzleGame reads it through the DelCtrlDown delegate.
		/// </summary>
		private bool isControlDown=false;
		/// <summary>
		/// Click events carry no coordinates, so panelPZ_Click hit-tests at this panel-relative
		/// point.
		/// </summary>
		private Point lastPanelMovePoint=new Point(0,0);
		public PuzzleForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// icon and menu images from the main window, as every other window takes them
			this.Icon = Utils.mainForm.Icon;
			mainMenu1.IconImageList = Utils.mainForm.imageListMenu;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
			this.panelPZ = new System.Windows.Forms.Panel();
			this.mainMenu1 = new ralrarex.vbmenu.IconMainMenu();
			this.mnuFile = new ralrarex.vbmenu.IconMenuItem();
			this.mnuNew = new ralrarex.vbmenu.IconMenuItem();
			this.menuItem2 = new ralrarex.vbmenu.IconMenuItem();
			this.mnuNewEnc = new ralrarex.vbmenu.IconMenuItem();
			this.mnuNewArchive = new ralrarex.vbmenu.IconMenuItem();
			this.menuItem6 = new ralrarex.vbmenu.IconMenuItem();
			this.mnuResample = new ralrarex.vbmenu.IconMenuItem();
			this.mnuShowThumb = new ralrarex.vbmenu.IconMenuItem();
			this.menuItem5 = new ralrarex.vbmenu.IconMenuItem();
			this.mnuEndGame = new ralrarex.vbmenu.IconMenuItem();
			this.menuItem3 = new ralrarex.vbmenu.IconMenuItem();
			this.mnuClose = new ralrarex.vbmenu.IconMenuItem();
			this.menuItem1 = new ralrarex.vbmenu.IconMenuItem();
			this.mnuExit = new ralrarex.vbmenu.IconMenuItem();
			this.mnuEdit = new ralrarex.vbmenu.IconMenuItem();
			this.mnuUndoLast = new ralrarex.vbmenu.IconMenuItem();
			this.mnuCancelSel = new ralrarex.vbmenu.IconMenuItem();
			this.panelBottom = new System.Windows.Forms.Panel();
			this.txtMoves = new System.Windows.Forms.TextBox();
			this.txtTime = new System.Windows.Forms.TextBox();
			this.panelBottom.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelPZ
			// 
			this.panelPZ.AutoScroll = true;
			this.panelPZ.BackColor = System.Drawing.SystemColors.ControlDark;
			this.panelPZ.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelPZ.Name = "panelPZ";
			this.panelPZ.Size = new System.Drawing.Size(342, 282);
			this.panelPZ.TabIndex = 0;
			this.panelPZ.Click += new System.EventHandler(this.panelPZ_Click);
			this.panelPZ.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panelPZ_MouseMove);
			// 
			// mainMenu1
			// 
			this.mainMenu1.IconImageList = null;
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.mnuFile,
																					  this.mnuEdit});
			// 
			// mnuFile
			// 
			this.mnuFile.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuFile.IconIndex = -1;
			this.mnuFile.Index = 0;
			this.mnuFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					this.mnuNew,
																					this.menuItem2,
																					this.mnuNewEnc,
																					this.mnuNewArchive,
																					this.menuItem6,
																					this.mnuResample,
																					this.mnuShowThumb,
																					this.menuItem5,
																					this.mnuEndGame,
																					this.menuItem3,
																					this.mnuClose,
																					this.menuItem1,
																					this.mnuExit});
			this.mnuFile.OwnerDraw = true;
			this.mnuFile.Tag = "";
			this.mnuFile.Text = "File";
			this.mnuFile.Popup += new System.EventHandler(this.mnuFile_Popup);
			// 
			// mnuNew
			// 
			this.mnuNew.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuNew.IconIndex = 11;
			this.mnuNew.Index = 0;
			this.mnuNew.OwnerDraw = true;
			this.mnuNew.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
			this.mnuNew.Tag = "";
			this.mnuNew.Text = "New";
			this.mnuNew.Click += new System.EventHandler(this.mnuNew_Click);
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
			// mnuNewEnc
			// 
			this.mnuNewEnc.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuNewEnc.IconIndex = 72;
			this.mnuNewEnc.Index = 2;
			this.mnuNewEnc.OwnerDraw = true;
			this.mnuNewEnc.Shortcut = System.Windows.Forms.Shortcut.CtrlE;
			this.mnuNewEnc.Tag = "";
			this.mnuNewEnc.Text = "New From Encrypted File";
			this.mnuNewEnc.Click += new System.EventHandler(this.mnuNewEnc_Click);
			// 
			// mnuNewArchive
			// 
			this.mnuNewArchive.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuNewArchive.IconIndex = 2;
			this.mnuNewArchive.Index = 3;
			this.mnuNewArchive.OwnerDraw = true;
			this.mnuNewArchive.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
			this.mnuNewArchive.Tag = "";
			this.mnuNewArchive.Text = "New From Current Archive File";
			this.mnuNewArchive.Click += new System.EventHandler(this.mnuNewArchive_Click);
			// 
			// menuItem6
			// 
			this.menuItem6.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.menuItem6.IconIndex = -1;
			this.menuItem6.Index = 4;
			this.menuItem6.OwnerDraw = true;
			this.menuItem6.Tag = "";
			this.menuItem6.Text = "-";
			// 
			// mnuResample
			// 
			this.mnuResample.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuResample.IconIndex = 74;
			this.mnuResample.Index = 5;
			this.mnuResample.OwnerDraw = true;
			this.mnuResample.Shortcut = System.Windows.Forms.Shortcut.CtrlR;
			this.mnuResample.Tag = "";
			this.mnuResample.Text = "Resample";
			this.mnuResample.Click += new System.EventHandler(this.mnuResample_Click);
			// 
			// mnuShowThumb
			// 
			this.mnuShowThumb.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuShowThumb.IconIndex = -1;
			this.mnuShowThumb.Index = 6;
			this.mnuShowThumb.OwnerDraw = true;
			this.mnuShowThumb.Shortcut = System.Windows.Forms.Shortcut.CtrlT;
			this.mnuShowThumb.Tag = "";
			this.mnuShowThumb.Text = "Show Thumbnail";
			this.mnuShowThumb.Click += new System.EventHandler(this.mnuShowThumb_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.menuItem5.IconIndex = -1;
			this.menuItem5.Index = 7;
			this.menuItem5.OwnerDraw = true;
			this.menuItem5.Tag = "";
			this.menuItem5.Text = "-";
			// 
			// mnuEndGame
			// 
			this.mnuEndGame.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuEndGame.IconIndex = -1;
			this.mnuEndGame.Index = 8;
			this.mnuEndGame.OwnerDraw = true;
			this.mnuEndGame.Shortcut = System.Windows.Forms.Shortcut.CtrlP;
			this.mnuEndGame.Tag = "";
			this.mnuEndGame.Text = "Stop / Resume";
			this.mnuEndGame.Click += new System.EventHandler(this.mnuEndGame_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.menuItem3.IconIndex = -1;
			this.menuItem3.Index = 9;
			this.menuItem3.OwnerDraw = true;
			this.menuItem3.Tag = "";
			this.menuItem3.Text = "-";
			// 
			// mnuClose
			// 
			this.mnuClose.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuClose.IconIndex = -1;
			this.mnuClose.Index = 10;
			this.mnuClose.OwnerDraw = true;
			this.mnuClose.Tag = "";
			this.mnuClose.Text = "Close";
			this.mnuClose.Click += new System.EventHandler(this.mnuClose_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.menuItem1.IconIndex = -1;
			this.menuItem1.Index = 11;
			this.menuItem1.OwnerDraw = true;
			this.menuItem1.Tag = "";
			this.menuItem1.Text = "-";
			// 
			// mnuExit
			// 
			this.mnuExit.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuExit.IconIndex = 31;
			this.mnuExit.Index = 12;
			this.mnuExit.OwnerDraw = true;
			this.mnuExit.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftE;
			this.mnuExit.Tag = "";
			this.mnuExit.Text = "Exit Mira\'s Archiver";
			this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
			// 
			// mnuEdit
			// 
			this.mnuEdit.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuEdit.IconIndex = -1;
			this.mnuEdit.Index = 1;
			this.mnuEdit.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					this.mnuUndoLast,
																					this.mnuCancelSel});
			this.mnuEdit.OwnerDraw = true;
			this.mnuEdit.Tag = "";
			this.mnuEdit.Text = "Edit";
			this.mnuEdit.Popup += new System.EventHandler(this.mnuEdit_Popup);
			// 
			// mnuUndoLast
			// 
			this.mnuUndoLast.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuUndoLast.IconIndex = 29;
			this.mnuUndoLast.Index = 0;
			this.mnuUndoLast.OwnerDraw = true;
			this.mnuUndoLast.Shortcut = System.Windows.Forms.Shortcut.CtrlZ;
			this.mnuUndoLast.Tag = "";
			this.mnuUndoLast.Text = "Undo Last Move";
			this.mnuUndoLast.Click += new System.EventHandler(this.mnuUndoLast_Click);
			// 
			// mnuCancelSel
			// 
			this.mnuCancelSel.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.mnuCancelSel.IconIndex = -1;
			this.mnuCancelSel.Index = 1;
			this.mnuCancelSel.OwnerDraw = true;
			this.mnuCancelSel.Shortcut = System.Windows.Forms.Shortcut.CtrlD;
			this.mnuCancelSel.Tag = "";
			this.mnuCancelSel.Text = "Cancel Selection";
			this.mnuCancelSel.Click += new System.EventHandler(this.mnuCancelSel_Click);
			// 
			// panelBottom
			// 
			this.panelBottom.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.txtMoves,
																					  this.txtTime});
			this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelBottom.Location = new System.Drawing.Point(0, 282);
			this.panelBottom.Name = "panelBottom";
			this.panelBottom.Size = new System.Drawing.Size(342, 21);
			this.panelBottom.TabIndex = 2;
			// 
			// txtMoves
			// 
			this.txtMoves.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.txtMoves.Location = new System.Drawing.Point(192, 0);
			this.txtMoves.Name = "txtMoves";
			this.txtMoves.ReadOnly = true;
			this.txtMoves.Size = new System.Drawing.Size(150, 20);
			this.txtMoves.TabIndex = 3;
			this.txtMoves.TabStop = false;
			this.txtMoves.Text = "";
			// 
			// txtTime
			// 
			this.txtTime.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txtTime.Name = "txtTime";
			this.txtTime.ReadOnly = true;
			this.txtTime.Size = new System.Drawing.Size(192, 20);
			this.txtTime.TabIndex = 2;
			this.txtTime.TabStop = false;
			this.txtTime.Text = "Select an image file to start.";
			// 
			// PuzzleForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(342, 303);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.panelPZ,
																		  this.panelBottom});
			this.KeyPreview = true;
			this.Menu = this.mainMenu1;
			this.MinimumSize = new System.Drawing.Size(50, 50);
			this.Name = "PuzzleForm";
			this.Text = "Puzzle Game ";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.PuzzleForm_KeyDown);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.PuzzleForm_Closing);
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.PuzzleForm_KeyUp);
			this.panelBottom.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void mnuClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Stops the timer before releasing the game. Failures from game.Close are ignored so the
		/// thumbnail is still closed and game is still cleared. The panel is re-enabled because
		/// pausing disables it.
		/// </summary>
		private void GameClose()
		{
			txtMoves.Text=String.Empty;
			StopTime();
			panelPZ.Enabled=true;
			if(game!=null)
			{
				try
				{
					game.Close();
				}
				catch{}
				game=null;
			}
			CloseThumb();
		}

		private void CloseThumb()
		{
			if(thumb!=null)
			{
				thumb.Close();
				thumb=null;
			}
		}

		/// <summary>
		/// If the dialog is cancelled, GetFile returns null and NewGame returns at once, leaving
		/// any current game untouched.
		/// </summary>
		private void mnuNew_Click(object sender, System.EventArgs e)
		{
			try
			{
				CloseThumb();
				string file=GetFile();
				NewGame(file,null);
			}
			catch(Exception xc)
			{
				GameClose();
				ShowErr(xc.Message);
			}
		}

		private void mnuNewArchive_Click(object sender, System.EventArgs e)
		{
			try
			{
				CloseThumb();
				Stream s=GetStream();
				NewGame(null,s);
			}
			catch(Exception xc)
			{
				ShowErr(xc.Message);
			}
		}

		/// <summary>
		/// Only the stream the main form is currently previewing can be used; null becomes an error
		/// that the caller shows.
		/// </summary>
		private Stream GetStream()
		{
			Stream s=Utils.mainForm.GetStream();
			if(s==null)
				throw new Exception("No current archive file in the image preview!\n"+
									"Only the current viewed file can be used!\n"+
									"Open the preview panel and repeat this action!");
			return s;
		}

		/// <summary>
		/// A file takes precedence over a stream. The old game is closed only once there is a
		/// source for the new one. After the bitmap loads, the order is rows/cols dialog, move
		/// callback, Draw, then timer. Cancelling the dialog ends the new game instead of leaving
		/// it half set up.
		/// </summary>
		private void NewGame(string file, Stream s)
		{
			try
			{
				if(file!=null)
				{
					GameClose();
					game=new PuzzleGame(new DelCloseThumb(CloseThumb), new DelCtrlDown(IsControlDown));
					game.SetBitmap(file);
				}
				else if(s!=null)
				{
					GameClose();
					game=new PuzzleGame(new DelCloseThumb(CloseThumb), new DelCtrlDown(IsControlDown));
					game.SetBitmap(s);
				}
				else
					return; // no file or stream, called from New menu item
				if(!GetSampleSize()) // no exception
				{
					GameClose();
					return; // cancelled
				}
				// update # of moves on form
				game.SetMoves(new DelUpdateMoves(this.UpdateMoves));

				// draw board		
				game.Draw(panelPZ,game.GameModel.Rows,game.GameModel.Cols);
				// start time
				StartTime();
			}
			catch(Exception xc)
			{
				GameClose();
				ShowErr(xc.Message);
			}
		}

		/// <summary>
		/// The filter index is static, so the last choice is kept for every later dialog. The
		/// appended "All files" entry is index 2.
		/// </summary>
		private string GetFile()
		{
			using(OpenFileDialog ofd=new OpenFileDialog())
			{
				ofd.InitialDirectory=DirMan.GetCD();
				ofd.Filter=PuzzleForm.FILTER_IMG+"|All files (*.*)|*.*";
				ofd.FilterIndex=PuzzleForm.GetFileFI;
				ofd.Multiselect=false;
				if(DialogResult.Cancel==ofd.ShowDialog())
					return null;
				// set default, make changable by user
				PuzzleForm.GetFileFI=ofd.FilterIndex;

				// set current directory
				DirMan.SetCD(ofd.FileName);
					
				return ofd.FileName;
			}
		}

		private void ShowErr(string err)
		{
			CloseThumb();
			Utils.ShowError(this,err);
		}

		private void mnuShowThumb_Click(object sender, System.EventArgs e)
		{
			ShowThumb();
		}

		/// <summary>
		/// With no saved location, the thumbnail goes 20 pixels in from the form's right edge and
		/// down from its top. Example: form at X=100, width 400, thumb width 100 gives
		/// X=100+400-100-20=380.
		/// </summary>
		private void ShowThumb()
		{
			try
			{
				if(game==null)
					return; // no game going
				
				if(thumb!=null)
					thumb.Activate();
				else
				{
					thumb=new PuzzleThumb();
					// set up thumbSize to remember size and location
					thumb.Size=thumbSize;
					// near the top right corner of puzzle form
					if(thumbLocation.X>=0 && thumbLocation.Y>=0)
						thumb.Location=thumbLocation;
					else
					{
						Point pt=new Point(this.Location.X,this.Location.Y);
						pt.X=pt.X+this.Width-thumb.Size.Width-20;
						pt.Y=pt.Y+20;
						thumb.Location=pt;
					}

					thumb.ShowThumb(this,game.GetThumbnail(thumb.pictureBox.Width,thumb.pictureBox.Height));
				}
			}
			catch(Exception xc)
			{
				ShowErr(xc.Message);
			}
		}
		/// <summary>
		/// The thumb window calls this when it closes, so its size and position are kept for the
		/// next ShowThumb.
		/// </summary>
		internal void OnThumbClose()
		{
			if(this.thumb!=null)
			{ // save size
				this.thumbSize=thumb.Size;
				this.thumbLocation=thumb.Location;
			}
			this.thumb=null;
		}

		private void PuzzleForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			GameClose();
		}

		/// <summary>
		/// With no game, GetSampleSize returns false and nothing is redrawn. Otherwise the board is
		/// redrawn with the new size, and moves and time restart from zero.
		/// </summary>
		private void mnuResample_Click(object sender, System.EventArgs e)
		{
			try
			{
				if(GetSampleSize())
				{
					game.Draw(panelPZ,game.GameModel.Rows,game.GameModel.Cols);
					UpdateMoves(0);
					StartTime();
				}
			}
			catch(Exception xc)
			{
				GameClose();
				ShowErr(xc.Message);
			}
		}

		// asks user the # of rows/cols
		private bool GetSampleSize()
		{
			CloseThumb();
			if(this.game==null || game.GetBitmap()==null)
				return false; // no new game
			
			// ShowRC gets the game and panel and may change the model while the dialog is open.
			// The state reference is kept here so it can be assigned back on cancel.
			int[] state=game.GameModel.State;
			RowsCols rowsCols=new RowsCols();
			if(DialogResult.Cancel==rowsCols.ShowRC(this,game,panelPZ))
			{	// don't change game so restore saved state
				game.GameModel.State=state;
				return false;
			}
			CloseThumb();
			panelPZ.Enabled=true;
			return true;
		}

		/// <summary>
		/// Items that need a game are disabled when none exists. The pause item reads Pause or
		/// Resume depending on delta.
		/// </summary>
		private void mnuFile_Popup(object sender, System.EventArgs e)
		{
			bool gameon=(game!=null);
			mnuResample.Enabled=gameon;
			mnuShowThumb.Enabled=gameon;
			mnuEndGame.Enabled=gameon;
			mnuEndGame.Text=this.StopMenuName();
		}

		private void mnuExit_Click(object sender, System.EventArgs e)
		{
			Utils.mainForm.ExitApp();
		}
		/// <summary>
		/// Any earlier timer thread is stopped first. As a background thread it does not keep the
		/// process alive after the windows close.
		/// </summary>
		private void StartTime()
		{
			StopTime();
			timeThread=new Thread(new ThreadStart(DoTimeWork));
			timeThread.IsBackground=true;
			startTime=DateTime.Now.Ticks;
			timeThread.Start();
		}     

		/// <summary>
		/// Resets delta to -1, so a new game never starts paused. Abort ends DoTimeWork's loop, and
		/// its catch absorbs the abort.
		/// </summary>
		private void StopTime()
		{
			delta=-1;
			if(timeThread!=null)
			{
				try
				{
					timeThread.Abort();
				}
				catch{}
				finally
				{
					timeThread=null;
				}
			}
			txtTime.Text=String.Empty;
		}

		private string StopMenuName()
		{
			if(this.IsStop())
				return "Resume";
			return "Pause";
		}

		private bool IsStop()
		{
			return (delta>=0);
		}

		/// <summary>
		/// On resume, startTime is moved back by the paused delta, so the display continues from
		/// the same elapsed time. Example: paused at 30 s elapsed, delta holds 30 s of ticks;
		/// resuming at T sets startTime to T minus 30 s. Pausing disables the board and clears any
		/// selection.
		/// </summary>
		private void StopStart()
		{
			if(delta>=0)
			{ // restart
				startTime=DateTime.Now.Ticks-delta;
				delta=-1;
				panelPZ.Enabled=true;
			}
			else
			{ // stop
				panelPZ.Enabled=false;
				string time=txtTime.Text;
				delta=DateTime.Now.Ticks-startTime;
				txtTime.Text=time;
				if(game!=null)
					game.CancelSelection();
			}
		}

		/// <summary>
		/// While paused (delta &gt;= 0) the text is not rewritten, so it stays frozen at the paused
		/// value.
		/// </summary>
		private void DoTimeWork()
		{
			try
			{
				while(true)
				{
					if(delta<0)
						this.BeginInvoke(new MethodInvoker(UpdateTimeText));
					Thread.Sleep(500);
				}
			}
			catch{}
			
		}

		// runs on the UI thread, posted by DoTimeWork
		private void UpdateTimeText()
		{
			if(delta<0 && timeThread!=null)
				txtTime.Text=Create.GetEndTime(startTime,false);
		}

		/// <summary>
		/// The decoded memory stream is closed in finally, after NewGame has loaded the bitmap and
		/// the rows/cols dialog has been answered.
		/// </summary>
		private void mnuNewEnc_Click(object sender, System.EventArgs e)
		{
			Stream s=null;
			try
			{
				CloseThumb();
				s=GetEncStream();
				if(s==null)
					return;
				NewGame(null,s);
			}
			catch(Exception xc)
			{
				GameClose();
				ShowErr(xc.Message);
			}
			finally
			{ // close here and after rows/cols is set -> copy to temp file first
				if(s!=null)
				{
					s.Close();
					s=null;
				}
			}
		}

		/// <summary>
		/// Returns null when the user cancels the file choice or the key entry, or when no password
		/// is set. The whole file is decoded into memory. The file stream is always closed here,
		/// while the memory stream is returned open and rewound to position 0 for SetBitmap, and
		/// the caller closes it.
		/// </summary>
		private Stream GetEncStream()
		{
			FileStream encStream=null;
			MemoryStream memStream=null;
			try
			{
				string ext=null;
				string path=brinotec.GetRunOpenFile(ref ext,null);
				if(path==null)
					return null;

				// get key
				if(keyMan==null)
					keyMan=new KeyMan();

				if(keyMan.GetKey(this,false)==null)
					return null;
				
				belteren.BELTERENKey key=keyMan.key;
				if(key==null || !key.IsPassSet())
					return null;

				// check file size is at most 7 MB
				FileInfo fi=new FileInfo(path);
				if(fi==null || fi.Length>7340032L)
					throw new Exception("big file");
				fi=null;

				encStream=new FileStream(path,FileMode.Open,FileAccess.Read,FileShare.Read,belteren.BELTERENUtil.BuffSize);
				memStream=new MemoryStream();
				a2.FDE.EnCode(encStream,memStream,key.dtype, key.pass, false,
								key.icount,key.useZip,null);
				if(memStream==null)
					throw new Exception("null stream");
				memStream.Seek(0,SeekOrigin.Begin);
			}
			finally
			{
				if(encStream!=null)
					encStream.Close();
			}
			return memStream;
		}

		/// <summary>
		/// Undo and cancel-selection are offered only with a running, unpaused game that has
		/// something to act on.
		/// </summary>
		private void mnuEdit_Popup(object sender, System.EventArgs e)
		{
			mnuUndoLast.Enabled=(game!=null && game.CanUndo() && !this.IsStop());
			mnuCancelSel.Enabled=(game!=null && game.HasSelection() && !this.IsStop());
		}

		private void mnuUndoLast_Click(object sender, System.EventArgs e)
		{
			if(game!=null)
				game.Undo();
		}

		private void mnuEndGame_Click(object sender, System.EventArgs e)
		{
			try
			{
				StopStart();
			}
			catch{}
		}

		private void mnuCancelSel_Click(object sender, System.EventArgs e)
		{
			if(game!=null)
				game.CancelSelection();
		}

		/// <summary>
		/// Negative counts are shown as 0.
		/// </summary>
		private void UpdateMoves(int moves)
		{
			if(moves<0) moves=0;
			txtMoves.Text="Moves: "+moves;
		}
		// from thumb
		public bool IsControlDown()
		{
			return this.isControlDown;
		}
		private void PuzzleForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			this.isControlDown=e.Control;
		}

		private void PuzzleForm_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			this.isControlDown=false;			
		}

		/// <summary>
		/// Only disabled Button children under the last pointer point are passed to the game; a
		/// click elsewhere, or any exception, is ignored.
		/// </summary>
		private void panelPZ_Click(object sender, System.EventArgs e)
		{
			if(this.game==null)
				return;
			try
			{
				// if button we work else we don't
				Control c=panelPZ.GetChildAtPoint(lastPanelMovePoint);
				if(c!=null && c is Button)
				{
					Button b=(Button)c;
					if(!b.Enabled)
						// select it and set it to picture
						game.ProcessButtonClick(b);
				}
			}
			catch{}
		}
		/// <summary>
		/// Callbacks handed to PuzzleGame: closing the thumbnail, reading the Control-key state,
		/// and updating the move count.
		/// </summary>
		public delegate void DelCloseThumb();
		public delegate bool DelCtrlDown();
		public delegate void DelUpdateMoves(int m);
	}
}
