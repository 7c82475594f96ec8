/*
 * Help > About: the program name and the current version, closed with OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ralrarex
{
	public sealed class About : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox picIcon;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.Label lblVersion;
		private System.Windows.Forms.Button btnOk;

		public About()
		{
			InitializeComponent();
			this.Icon = Utils.mainForm.Icon;
			this.picIcon.Image = this.Icon.ToBitmap();
			this.lblName.Text = brinotec.APP_NAME;
			this.lblVersion.Text = "Version " + Utils.Version;
			this.Text = "About " + brinotec.APP_NAME;
		}

		private void InitializeComponent()
		{
			this.picIcon = new System.Windows.Forms.PictureBox();
			this.lblName = new System.Windows.Forms.Label();
			this.lblVersion = new System.Windows.Forms.Label();
			this.btnOk = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// picIcon
			// 
			this.picIcon.Location = new System.Drawing.Point(12, 12);
			this.picIcon.Size = new System.Drawing.Size(32, 32);
			this.picIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			// 
			// lblName
			// 
			this.lblName.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
			this.lblName.Location = new System.Drawing.Point(56, 12);
			this.lblName.Size = new System.Drawing.Size(176, 18);
			// 
			// lblVersion
			// 
			this.lblVersion.Location = new System.Drawing.Point(56, 34);
			this.lblVersion.Size = new System.Drawing.Size(176, 16);
			// 
			// btnOk
			// 
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnOk.Location = new System.Drawing.Point(168, 60);
			this.btnOk.Size = new System.Drawing.Size(64, 23);
			this.btnOk.TabIndex = 0;
			this.btnOk.Text = "OK";
			// 
			// About
			// 
			this.AcceptButton = this.btnOk;
			this.CancelButton = this.btnOk;
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(255)));
			this.ClientSize = new System.Drawing.Size(244, 94);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.picIcon,
																		  this.lblName,
																		  this.lblVersion,
																		  this.btnOk});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
	}
}
