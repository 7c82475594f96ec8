/*
 * Asks before an archive entry or an encrypted file is decoded to a temp file and opened. The user
 * can pick the shell verb, a program to open it with (empty means the shell association) and
 * whether the temp file gets a random name. For outside files Image Preview opens the file in the
 * image previewer instead of running it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ralrarex
{
	public sealed class ConfirmRun : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		internal System.Windows.Forms.ComboBox cmbVerbs;
		private System.Windows.Forms.TextBox txtApp;
		private System.Windows.Forms.Button btnApp;
		internal System.Windows.Forms.CheckBox chkRename;
		internal System.Windows.Forms.Button btnImgPrev;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;

		public ConfirmRun()
		{
			InitializeComponent();
			this.Icon = Utils.mainForm.Icon;
			this.cmbVerbs.Items.AddRange(new object[] {ShellRun.VERB_NONE, "open", "edit", "print"});
			this.cmbVerbs.SelectedIndex = 0;
		}

		private void InitializeComponent()
		{
			this.lblName = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.cmbVerbs = new System.Windows.Forms.ComboBox();
			this.txtApp = new System.Windows.Forms.TextBox();
			this.btnApp = new System.Windows.Forms.Button();
			this.chkRename = new System.Windows.Forms.CheckBox();
			this.btnImgPrev = new System.Windows.Forms.Button();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblName
			// 
			this.lblName.Location = new System.Drawing.Point(8, 8);
			this.lblName.Size = new System.Drawing.Size(296, 32);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 48);
			this.label1.Size = new System.Drawing.Size(64, 16);
			this.label1.Text = "Verb";
			// 
			// cmbVerbs
			// 
			this.cmbVerbs.Location = new System.Drawing.Point(80, 44);
			this.cmbVerbs.Size = new System.Drawing.Size(120, 21);
			this.cmbVerbs.TabIndex = 0;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 74);
			this.label2.Size = new System.Drawing.Size(64, 16);
			this.label2.Text = "Open with";
			// 
			// txtApp
			// 
			this.txtApp.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtApp.Location = new System.Drawing.Point(80, 70);
			this.txtApp.Size = new System.Drawing.Size(192, 20);
			this.txtApp.TabIndex = 1;
			// 
			// btnApp
			// 
			this.btnApp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnApp.Location = new System.Drawing.Point(276, 69);
			this.btnApp.Size = new System.Drawing.Size(28, 22);
			this.btnApp.TabIndex = 2;
			this.btnApp.Text = "...";
			this.btnApp.Click += new System.EventHandler(this.btnApp_Click);
			// 
			// chkRename
			// 
			this.chkRename.Location = new System.Drawing.Point(8, 98);
			this.chkRename.Size = new System.Drawing.Size(296, 16);
			this.chkRename.TabIndex = 3;
			this.chkRename.Text = "Give the temporary file a random name";
			// 
			// btnImgPrev
			// 
			this.btnImgPrev.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnImgPrev.Location = new System.Drawing.Point(8, 124);
			this.btnImgPrev.Size = new System.Drawing.Size(96, 23);
			this.btnImgPrev.TabIndex = 6;
			this.btnImgPrev.Text = "Image Preview";
			this.btnImgPrev.Visible = false;
			this.btnImgPrev.DialogResult = System.Windows.Forms.DialogResult.Retry;
			// 
			// btnOk
			// 
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnOk.Location = new System.Drawing.Point(168, 124);
			this.btnOk.Size = new System.Drawing.Size(64, 23);
			this.btnOk.TabIndex = 4;
			this.btnOk.Text = "Run";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnCancel.Location = new System.Drawing.Point(240, 124);
			this.btnCancel.Size = new System.Drawing.Size(64, 23);
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "Cancel";
			// 
			// ConfirmRun
			// 
			this.AcceptButton = this.btnOk;
			this.CancelButton = this.btnCancel;
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(255)));
			this.ClientSize = new System.Drawing.Size(312, 156);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.lblName,
																		  this.label1,
																		  this.cmbVerbs,
																		  this.label2,
																		  this.txtApp,
																		  this.btnApp,
																		  this.chkRename,
																		  this.btnImgPrev,
																		  this.btnOk,
																		  this.btnCancel});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Run / Open File";
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Returns true when the user chose to run; appPath is then the program to open the file
		/// with, or "" for the shell association (and always "" otherwise).
		/// </summary>
		internal bool Ask(IWin32Window owner, string name, long length, out string appPath)
		{
			lblName.Text = name + "\r\n" + Utils.FormatLength(length);
			appPath = string.Empty;
			DialogResult r = this.ShowDialog(owner);
			// Image Preview (Retry) shows the file in the image previewer instead of running it.
			if(r == DialogResult.Retry)
				Utils.mainForm.PreviewImgFiles(new string[] {name}, false);
			if(r != DialogResult.OK)
				return false;
			appPath = txtApp.Text.Trim();
			return true;
		}

		private void btnApp_Click(object sender, System.EventArgs e)
		{
			string app = txtApp.Text;
			string s = Utils.GetFileOpen(Utils.EXE_FILTER, ref app);
			if(s != null)
				txtApp.Text = s;
		}
	}
}
