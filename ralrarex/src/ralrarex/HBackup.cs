/*
 * File > Head Backup/Restore. Backup asks for the archive key and copies the archive's head, from
 * the head entry to the end of the file, into the head backup file. Restore writes such a backup
 * back over the end of the archive, which is cut or grown to its original length first.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using belteren;

namespace ralrarex
{
	public sealed class HBackup : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtArFile;
		private System.Windows.Forms.TextBox txtHeadFile;
		private System.Windows.Forms.Button btnArFile;
		private System.Windows.Forms.Button btnHeadFile;
		private System.Windows.Forms.Button btnBackup;
		private System.Windows.Forms.Button btnRestore;
		private System.Windows.Forms.Button btnClose;
		private KeyMan keyMan = new KeyMan();

		public HBackup()
		{
			InitializeComponent();
			this.Icon = Utils.mainForm.Icon;
		}

		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.txtArFile = new System.Windows.Forms.TextBox();
			this.txtHeadFile = new System.Windows.Forms.TextBox();
			this.btnArFile = new System.Windows.Forms.Button();
			this.btnHeadFile = new System.Windows.Forms.Button();
			this.btnBackup = new System.Windows.Forms.Button();
			this.btnRestore = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Size = new System.Drawing.Size(200, 16);
			this.label1.Text = "Archive";
			// 
			// txtArFile
			// 
			this.txtArFile.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtArFile.Location = new System.Drawing.Point(8, 24);
			this.txtArFile.Size = new System.Drawing.Size(280, 20);
			this.txtArFile.TabIndex = 0;
			// 
			// btnArFile
			// 
			this.btnArFile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnArFile.Location = new System.Drawing.Point(292, 23);
			this.btnArFile.Size = new System.Drawing.Size(28, 22);
			this.btnArFile.TabIndex = 1;
			this.btnArFile.Text = "...";
			this.btnArFile.Click += new System.EventHandler(this.btnArFile_Click);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 52);
			this.label2.Size = new System.Drawing.Size(200, 16);
			this.label2.Text = "Head backup file";
			// 
			// txtHeadFile
			// 
			this.txtHeadFile.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtHeadFile.Location = new System.Drawing.Point(8, 68);
			this.txtHeadFile.Size = new System.Drawing.Size(280, 20);
			this.txtHeadFile.TabIndex = 2;
			// 
			// btnHeadFile
			// 
			this.btnHeadFile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnHeadFile.Location = new System.Drawing.Point(292, 67);
			this.btnHeadFile.Size = new System.Drawing.Size(28, 22);
			this.btnHeadFile.TabIndex = 3;
			this.btnHeadFile.Text = "...";
			this.btnHeadFile.Click += new System.EventHandler(this.btnHeadFile_Click);
			// 
			// btnBackup
			// 
			this.btnBackup.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnBackup.Location = new System.Drawing.Point(112, 100);
			this.btnBackup.Size = new System.Drawing.Size(64, 23);
			this.btnBackup.TabIndex = 4;
			this.btnBackup.Text = "Backup";
			this.btnBackup.Click += new System.EventHandler(this.btnBackup_Click);
			// 
			// btnRestore
			// 
			this.btnRestore.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnRestore.Location = new System.Drawing.Point(184, 100);
			this.btnRestore.Size = new System.Drawing.Size(64, 23);
			this.btnRestore.TabIndex = 5;
			this.btnRestore.Text = "Restore";
			this.btnRestore.Click += new System.EventHandler(this.btnRestore_Click);
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnClose.Location = new System.Drawing.Point(256, 100);
			this.btnClose.Size = new System.Drawing.Size(64, 23);
			this.btnClose.TabIndex = 6;
			this.btnClose.Text = "Close";
			// 
			// HBackup
			// 
			this.CancelButton = this.btnClose;
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(255)));
			this.ClientSize = new System.Drawing.Size(328, 132);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.label1,
																		  this.txtArFile,
																		  this.btnArFile,
																		  this.label2,
																		  this.txtHeadFile,
																		  this.btnHeadFile,
																		  this.btnBackup,
																		  this.btnRestore,
																		  this.btnClose});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Archive Head Backup / Restore";
			this.ResumeLayout(false);
		}

		private void btnArFile_Click(object sender, System.EventArgs e)
		{
			string f = txtArFile.Text;
			string s = Utils.GetFileOpen(Utils.BELTEREN_FILTER, ref f);
			if(s != null)
				txtArFile.Text = s;
		}

		/// <summary>
		/// The file need not exist yet, since Backup creates it.
		/// </summary>
		private void btnHeadFile_Click(object sender, System.EventArgs e)
		{
			using(OpenFileDialog d = new OpenFileDialog())
			{
				d.CheckFileExists = false;
				d.InitialDirectory = DirMan.GetCD();
				d.Filter = Utils.ALL_FILTER;
				d.FileName = txtHeadFile.Text;
				if(d.ShowDialog(this) == DialogResult.OK)
					txtHeadFile.Text = d.FileName;
			}
		}

		private void btnBackup_Click(object sender, System.EventArgs e)
		{
			try
			{
				CheckFiles();
				BELTERENKey key = keyMan.GetKey(this, false);
				if(key == null)
					return;
				BELTERENHeadBackup.Backup(txtArFile.Text, key, txtHeadFile.Text);
				MessageBox.Show(this, "Head saved to " + txtHeadFile.Text, this.Text);
			}
			catch(Exception ex)
			{
				Utils.ShowError(this, Utils.ParserException(ex.Message));
			}
		}

		private void btnRestore_Click(object sender, System.EventArgs e)
		{
			try
			{
				CheckFiles();
				if(MessageBox.Show(this, "Overwrite the head of " + txtArFile.Text + " with " + txtHeadFile.Text + "?",
					this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
					return;
				BELTERENHeadBackup.Restore(txtArFile.Text, txtHeadFile.Text);
				MessageBox.Show(this, "Head restored", this.Text);
			}
			catch(Exception ex)
			{
				Utils.ShowError(this, ex.Message);
			}
		}

		private void CheckFiles()
		{
			if(txtArFile.Text.Trim().Length == 0 || txtHeadFile.Text.Trim().Length == 0)
				throw new Exception("choose the archive and the head backup file");
		}
	}
}
