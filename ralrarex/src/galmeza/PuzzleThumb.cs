/*
 * Shows a fitted preview of a bitmap in a small top-most tool window beside a PuzzleForm. ShowThumb
 * must run first, since it stores the bitmap and the owning form that later handlers read. Showing
 * the form fires Load, which draws the first preview, and every Resize redraws it at the new panel
 * size. Closing clears the preview, then calls the owner's OnThumbClose.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace galmeza
{
	public class PuzzleThumb : Form
	{
		private Panel panelBottom;
		private Panel panelFill;
		internal PictureBox pictureBox;
		private Button btnClose;
		private Button btnMLeft;
		private Button btnMRight;
		private System.ComponentModel.Container components = null;
		private PuzzleForm w = null;
		private Bitmap thumb = null;

		public PuzzleThumb()
		{
			InitializeComponent();
			this.Icon = ralrarex.Utils.mainForm.Icon;
			this.Text += " [Max: 640x480] - " + ralrarex.brinotec.APP_NAME;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.panelBottom = new Panel();
			this.btnMRight = new Button();
			this.btnMLeft = new Button();
			this.btnClose = new Button();
			this.panelFill = new Panel();
			this.pictureBox = new PictureBox();

			this.panelBottom.SuspendLayout();
			this.panelFill.SuspendLayout();
			this.SuspendLayout();

			this.panelBottom.Controls.AddRange(new Control[] { this.btnMRight, this.btnMLeft, this.btnClose });
			this.panelBottom.Dock = DockStyle.Bottom;
			this.panelBottom.Location = new System.Drawing.Point(0, 100);
			this.panelBottom.Name = "panelBottom";
			this.panelBottom.Size = new System.Drawing.Size(160, 20);
			this.panelBottom.TabIndex = 2;
			// 
			// btnMRight
			// 
			this.btnMRight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnMRight.FlatStyle = FlatStyle.Flat;
			this.btnMRight.ForeColor = Color.Black;
			this.btnMRight.Location = new System.Drawing.Point(128, 0);
			this.btnMRight.Name = "btnMRight";
			this.btnMRight.Size = new System.Drawing.Size(32, 20);
			this.btnMRight.TabIndex = 2;
			this.btnMRight.Text = ">";
			this.btnMRight.Click += new System.EventHandler(this.btnMRight_Click);
			// 
			// btnMLeft
			// 
			this.btnMLeft.FlatStyle = FlatStyle.Flat;
			this.btnMLeft.ForeColor = Color.Black;
			this.btnMLeft.Name = "btnMLeft";
			this.btnMLeft.Size = new System.Drawing.Size(32, 20);
			this.btnMLeft.TabIndex = 0;
			this.btnMLeft.Text = "<";
			this.btnMLeft.Click += new System.EventHandler(this.btnMLeft_Click);
			// 
			// btnClose
			// 
			this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.btnClose.FlatStyle = FlatStyle.Flat;
			this.btnClose.ForeColor = Color.Black;
			this.btnClose.Location = new System.Drawing.Point(32, 0);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(96, 20);
			this.btnClose.TabIndex = 1;
			this.btnClose.Text = "Close";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// panelFill
			// 
			this.panelFill.AutoScroll = true;
			this.panelFill.Controls.AddRange(new Control[] { this.pictureBox });
			this.panelFill.Dock = DockStyle.Fill;
			this.panelFill.Name = "panelFill";
			this.panelFill.Size = new System.Drawing.Size(160, 100);
			this.panelFill.TabIndex = 0;
			// 
			// pictureBox
			// 
			this.pictureBox.BackColor = SystemColors.ControlDark;
			this.pictureBox.Dock = DockStyle.Fill;
			this.pictureBox.Name = "pictureBox";
			this.pictureBox.Size = new System.Drawing.Size(160, 100);
			this.pictureBox.SizeMode = PictureBoxSizeMode.CenterImage;
			this.pictureBox.TabIndex = 1;
			this.pictureBox.TabStop = false;

			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = Color.FromArgb(192, 192, 255);
			this.ClientSize = new Size(160, 120);
			this.Controls.AddRange(new Control[] { this.panelFill, this.panelBottom });
			this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(640, 480);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(20, 20);
			this.Name = "PuzzleThumb";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.Manual;
			this.Text = "Puzzle Thumbnail";
			this.TopMost = true;
			this.Resize += new EventHandler(this.PuzzleThumb_Resize);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.PuzzleThumb_Closing);
			this.Load += new EventHandler(this.PuzzleThumb_Load);
			this.panelBottom.ResumeLayout(false);
			this.panelFill.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		public void ShowThumb(PuzzleForm w, Bitmap thumb)
		{
			this.thumb = thumb;
			this.w = w;
			this.Show();
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
		}

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Cleanup runs before the owner is told, so the preview is already released when
		/// OnThumbClose runs.
		/// </summary>
		private void PuzzleThumb_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			this.CleanUp();
			if (this.w != null)
				this.w.OnThumbClose();
		}

		private void PuzzleThumb_Resize(object sender, EventArgs e)
		{
			this.SetImage();
		}

		/// <summary>
		/// Fits thumb to the fill panel's current size, disposes the image shown before, then shows
		/// the new one; with thumb null the box is just emptied.
		/// </summary>
		private void SetImage()
		{
			try
			{
				Bitmap bmp = null;
				if (thumb != null)
				{
					bmp = ralrarex.ResizeBMP.Fit(thumb, panelFill.Size.Width, panelFill.Size.Height);
					panelFill.AutoScrollMinSize = new Size(0, 0);
				}
				if (pictureBox.Image != null)
					try
					{
						pictureBox.Image.Dispose();
					}
					catch (Exception) {}
				pictureBox.Image = bmp;
			}
			catch (Exception x)
			{
				ralrarex.Utils.ShowError(x.Message);
			}
		}

		private void PuzzleThumb_Load(object sender, EventArgs e)
		{
			this.Refresh();
			this.SetImage();
		}

		private void btnMLeft_Click(object sender, System.EventArgs e)
		{
			Point tmp = this.Location;
			tmp.X = this.w.Location.X;
			this.Location = tmp;
		}

		private void btnMRight_Click(object sender, System.EventArgs e)
		{
			Point tmp = this.Location;
			// Right-aligns within the owner with a 20-pixel margin: an owner at X=100 and 800
			// wide, with this window 160 wide, gives 100+800-160-20=720.
			tmp.X = this.w.Location.X + this.w.Size.Width - this.Width - 20;
			this.Location = tmp;
		}

		private void CleanUp()
		{
			try
			{
				try
				{
					if (pictureBox.Image != null)
					{
						try {pictureBox.Image.Dispose();}
						catch (Exception) {}
					}
				}
				finally
				{
					thumb = null;
					pictureBox.Image = null;
				}
			}
			catch (Exception) {}
		}
	}
}
