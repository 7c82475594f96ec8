/*
 * Asks for the slide show interval in seconds before a slide show starts. The caller presets
 * numTime and reads it back unless the dialog is cancelled.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ralrarex
{
	public sealed class AskSlideShow : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		internal System.Windows.Forms.NumericUpDown numTime;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;

		public AskSlideShow()
		{
			InitializeComponent();
			this.Icon = Utils.mainForm.Icon;
		}

		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.numTime = new System.Windows.Forms.NumericUpDown();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.numTime)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 12);
			this.label1.Size = new System.Drawing.Size(104, 16);
			this.label1.Text = "Show each image";
			// 
			// numTime
			// 
			// Same range as the default slide time in the options (CForm.numSlide).
			this.numTime.Location = new System.Drawing.Point(112, 8);
			this.numTime.Maximum = new System.Decimal(120);
			this.numTime.Minimum = new System.Decimal(1);
			this.numTime.Size = new System.Drawing.Size(48, 20);
			this.numTime.TabIndex = 0;
			this.numTime.Value = new System.Decimal(2);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(164, 12);
			this.label2.Size = new System.Drawing.Size(64, 16);
			this.label2.Text = "second(s)";
			// 
			// btnOk
			// 
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnOk.Location = new System.Drawing.Point(96, 40);
			this.btnOk.Size = new System.Drawing.Size(64, 23);
			this.btnOk.TabIndex = 1;
			this.btnOk.Text = "Start";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnCancel.Location = new System.Drawing.Point(168, 40);
			this.btnCancel.Size = new System.Drawing.Size(64, 23);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			// 
			// AskSlideShow
			// 
			this.AcceptButton = this.btnOk;
			this.CancelButton = this.btnCancel;
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(255)));
			this.ClientSize = new System.Drawing.Size(240, 72);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.label1,
																		  this.numTime,
																		  this.label2,
																		  this.btnOk,
																		  this.btnCancel});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Slide Show";
			((System.ComponentModel.ISupportInitialize)(this.numTime)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
