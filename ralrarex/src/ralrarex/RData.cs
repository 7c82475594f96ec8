/*
 * Shows a registration window with a read-only program ID that can be copied, a button to pick and
 * install a key file, purchase and mail links, and an import button that copies chosen files into
 * the executable's folder. Closing is gated: RData_Closing cancels every close request unless
 * canClose is already set, and btnCancel_Click is what sets it. Every action catches its own
 * exceptions and reports them through Utils.ShowError.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Resources;

namespace ralrarex
{
	/// <summary>
	/// Summary description for RData.
	/// </summary>
	public sealed class RData : System.Windows.Forms.Form {
		private System.Windows.Forms.Label label1;
		internal System.Windows.Forms.TextBox txtPID;
        private System.Windows.Forms.Button btnCopy;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.Label l2;
        private System.Windows.Forms.Button btnReg;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label lblHelp;
        private System.Windows.Forms.Button btnBuy;
        private System.Windows.Forms.Label label2;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
		internal readonly string text = "Register ";
        private System.Windows.Forms.Button btnImport;

		/// <summary>
		/// Seeded from the low 32 bits of the current tick count; the unchecked cast keeps the
		/// truncation from throwing.
		/// </summary>
		Random r = new Random(unchecked((int)DateTime.Now.Ticks));

		/// <summary>
		/// Consumed by RData_Closing, which resets it, so each close request needs the flag set
		/// again.
		/// </summary>
		bool canClose = false;

		public RData() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Utils.mainForm must already be assigned before this form is constructed.
			Icon = Utils.mainForm.Icon;

			btnCopy.Image = Utils.GetMenuImage(9);
			btnReg.Image = Utils.GetMenuImage(61);
		}

		/// <summary>
		/// Overridden without calling the base method, so KeyDown handlers attached to this form
		/// are not raised.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e) {
		}

		internal void SetButtons() {
			// Next(0,2) excludes the upper bound, so setpos is 0 or 1. With 0, btnReg sits at x=8
			// and btnCancel at 184, the designer layout. With 1, btnReg moves to 8+8+44+44=104 and
			// btnCancel to 8.
			int setpos = r.Next(0,2);
			if (setpos==0) {
				btnReg.Location = new Point(8,72);
				btnCancel.Location = new Point(8+176,72);
			} else {
				btnReg.Location = new Point(8+8+44+44,72);
				btnCancel.Location = new Point(8,72);
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if (components != null) {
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
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(RData));
            this.label1 = new System.Windows.Forms.Label();
            this.txtPID = new System.Windows.Forms.TextBox();
            this.btnReg = new System.Windows.Forms.Button();
            this.btnCopy = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.l2 = new System.Windows.Forms.Label();
            this.lblHelp = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btnBuy = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.btnImport = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(8, 24);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(200, 16);
            this.label1.TabIndex = 3;
            this.label1.Text = "Program ID (required to register)";
            this.toolTip1.SetToolTip(this.label1, "Copy Program ID");
            // 
            // txtPID
            // 
            this.txtPID.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtPID.Location = new System.Drawing.Point(8, 40);
            this.txtPID.Name = "txtPID";
            this.txtPID.ReadOnly = true;
            this.txtPID.Size = new System.Drawing.Size(216, 20);
            this.txtPID.TabIndex = 4;
            this.txtPID.Text = "";
            // 
            // btnReg
            // 
            this.btnReg.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnReg.ForeColor = System.Drawing.Color.Black;
            this.btnReg.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnReg.Location = new System.Drawing.Point(8, 72);
            this.btnReg.Name = "btnReg";
            this.btnReg.Size = new System.Drawing.Size(144, 20);
            this.btnReg.TabIndex = 7;
            this.btnReg.Text = "Enter Registration Key";
            this.btnReg.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnReg.Click += new System.EventHandler(this.btnReg_Click);
            // 
            // btnCopy
            // 
            this.btnCopy.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnCopy.Location = new System.Drawing.Point(224, 40);
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.Size = new System.Drawing.Size(24, 20);
            this.btnCopy.TabIndex = 5;
            this.toolTip1.SetToolTip(this.btnCopy, "Copy program ID key to clipboard");
            this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnCancel.ForeColor = System.Drawing.Color.Black;
            this.btnCancel.Location = new System.Drawing.Point(184, 72);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(64, 20);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Close";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // linkLabel1
            // 
            this.linkLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.linkLabel1.Location = new System.Drawing.Point(8, 144);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(136, 16);
            this.linkLabel1.TabIndex = 9;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "sales@vendor.example";
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // l2
            // 
            this.l2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.l2.ForeColor = System.Drawing.Color.Black;
            this.l2.Location = new System.Drawing.Point(8, 128);
            this.l2.Name = "l2";
            this.l2.Size = new System.Drawing.Size(120, 16);
            this.l2.TabIndex = 8;
            this.l2.Text = "For questions write at:";
            // 
            // lblHelp
            // 
            this.lblHelp.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.lblHelp.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblHelp.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.lblHelp.Name = "lblHelp";
            this.lblHelp.Size = new System.Drawing.Size(258, 16);
            this.lblHelp.TabIndex = 2;
            this.lblHelp.Text = "Register to enable strong encryption AES 256 bit";
            this.lblHelp.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnBuy
            // 
            this.btnBuy.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnBuy.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnBuy.Image = ((System.Drawing.Image)(resources.GetObject("btnBuy.Image")));
            this.btnBuy.Location = new System.Drawing.Point(144, 120);
            this.btnBuy.Name = "btnBuy";
            this.btnBuy.Size = new System.Drawing.Size(100, 40);
            this.btnBuy.TabIndex = 1;
            this.toolTip1.SetToolTip(this.btnBuy, "Click here to buy now!");
            this.btnBuy.Click += new System.EventHandler(this.btnBuy_Click);
            // 
            // label2
            // 
            this.label2.ForeColor = System.Drawing.Color.Black;
            this.label2.Location = new System.Drawing.Point(144, 104);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(104, 16);
            this.label2.TabIndex = 0;
            this.label2.Text = "Order now on-line:";
            // 
            // btnImport
            // 
            this.btnImport.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(128)), ((System.Byte)(128)), ((System.Byte)(255)));
            this.btnImport.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnImport.ForeColor = System.Drawing.Color.Black;
            this.btnImport.Location = new System.Drawing.Point(8, 104);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(72, 20);
            this.btnImport.TabIndex = 10;
            this.btnImport.Text = "Import Files";
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // RData
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(255)));
            this.ClientSize = new System.Drawing.Size(258, 167);
            this.ControlBox = false;
            this.Controls.Add(this.btnImport);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnBuy);
            this.Controls.Add(this.lblHelp);
            this.Controls.Add(this.linkLabel1);
            this.Controls.Add(this.l2);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnCopy);
            this.Controls.Add(this.btnReg);
            this.Controls.Add(this.txtPID);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RData";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Register";
            this.toolTip1.SetToolTip(this, "Buy now to get the registration key.");
            this.Closing += new System.ComponentModel.CancelEventHandler(this.RData_Closing);
            this.Load += new System.EventHandler(this.RData_Load);
            this.Activated += new System.EventHandler(this.RData_Activated);
            this.ResumeLayout(false);

        }
		#endregion

        private void linkLabel1_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e) {
			try {
				Utils.ShellOpen("mailto:sales@vendor.example");
			} catch (Exception err) {
				Utils.ShowError(err.Message);
			}
        }

        private void btnCopy_Click(object sender, System.EventArgs e) {
			try {
				// Passing true keeps the ID on the clipboard after the program exits.
				Clipboard.SetDataObject(txtPID.Text, true);
			} catch (Exception err) {
				Utils.ShowError(this, err.Message);
			}
        }

		/// <summary>
		/// Static and passed by reference, so whatever GetFileOpen writes back is kept for later
		/// instances of this window.
		/// </summary>
		static int btnReg_ClickFI = 1;
        private void btnReg_Click(object sender, System.EventArgs e) {
			try {
				string file = string.Empty;
				file = Utils.GetFileOpen(Utils.RF_FILTER, ref btnReg_ClickFI,ref file);
				// A null result means no file was chosen, and nothing is installed.
				if (file!=null) {
					Utils.KillMon();
					Utils.CopyFile(file);
					canClose = true;
					Close();
				}
			} catch (Exception err) {
				Utils.ShowError(this, err.Message);
			}
       }

		/// <summary>
		/// Appends a separator only when missing. For example, "C:\App" becomes
		/// "C:\App\help\register.html".
		/// </summary>
		string GetFilePath() {
			string file = Path.GetDirectoryName(Application.ExecutablePath);
			if (!file.EndsWith("\\")) {
				file+="\\";
			}
			file += "help\\register.html";
			return file;
		}

		private void RData_Load(object sender, System.EventArgs e) {
			lblHelp.Cursor = Cursors.Hand;
			// Wired at load time rather than in the designer, together with the hand cursor and
			// tooltip that make the banner look clickable.
			lblHelp.Click += new EventHandler(ShowRegHelp);
			toolTip1.SetToolTip(lblHelp, "Click here to go on-line for details!");
		}

		void ShowRegHelp(object o, System.EventArgs e) {
			try {
				ShowBuy();
			} catch (Exception err) {
				Utils.ShowError(this, err.Message);
			}
		}

		private void btnBuy_Click(object sender, System.EventArgs e) {
			ShowBuy();
		}

		/// <summary>
		/// Static so that code outside this form can open the purchase page; a failure to start the
		/// browser is reported, not thrown.
		/// </summary>
		internal static void ShowBuy() {
			try {
				Utils.ShellOpen(BuyNow.GetBuyUrl());
			} catch (Exception err) {
				Utils.ShowError(err.Message);
			}
		}

        private void btnCancel_Click(object sender, System.EventArgs e) {
			// Set before the delay so that the Close call below passes RData_Closing.
			canClose = true;
			try {
				btnCancel.Enabled = false;
				try {
					// Blocks the UI thread for one second while the button is disabled; finally
					// re-enables it even if the sleep throws.
					System.Threading.Thread.Sleep(1000);
				} catch {
				}
			} finally {
				btnCancel.Enabled = true;
			}
			Close();
		}

		private void RData_Activated(object sender, System.EventArgs e) {
			try {
				btnBuy.Focus();
			} catch {
			}
		}

		/// <summary>
		/// Clears the flag on an allowed close, so a later close attempt is cancelled again unless
		/// the flag is set once more.
		/// </summary>
		private void RData_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
			if (canClose) {
				canClose = false;
				return;
			} else {
				e.Cancel = true;
			}
		}

        private void btnImport_Click(object sender, System.EventArgs e) {
			try {
				using (OpenFileDialog ofd = new OpenFileDialog()) {
					ofd.Title = "Select file(s) to copy to " + brinotec.APP_NAME + " path " + Path.GetDirectoryName(Application.ExecutablePath);
					ofd.InitialDirectory = DirMan.GetCD();
					ofd.Filter = Utils.ALL_FILTER;
					ofd.Multiselect = true;
					if (ofd.ShowDialog() == DialogResult.OK) {
						string[] files = ofd.FileNames;
						if (files!=null && files.Length > 0) {
							// The first selected path is passed to DirMan.SetCD, the same helper
							// whose GetCD supplied the dialog's starting folder.
							DirMan.SetCD(files[0]);
							CopyFilesToHomeDir(files);
						}
					}
				}
			} catch (Exception err) {
				Utils.ShowError(this, err.Message);
			}
        }

		/// <summary>
		/// Copies each file under its own name into the executable's folder, overwriting existing
		/// files. It then shows a numbered list, for example "Copied 2 files to C:\App\" followed
		/// by "[1]  C:\App\a.txt". If a copy throws, earlier copies stay and no report is shown.
		/// </summary>
		private void CopyFilesToHomeDir(string[] files) {
			string hd = Path.GetDirectoryName(Application.ExecutablePath);
			hd = DirUtils.AddDirEndSep(hd);

			string txt = string.Empty;
			for (int i=0; i<files.Length; i++) {
				string dst = Path.Combine(hd, Path.GetFileName(files[i]));
				txt = txt + "[" + (i+1) + "]  " + dst + "\r\n";
				File.Copy(files[i], dst, true);
			}
			txt = "Copied " + files.Length + " files to " + hd + "\r\n\r\n" + txt;
			FText.ShowData(this, txt, brinotec.APP_NAME);
		}
	}
}
