/*
 * Edit > Go to: asks for a folder or file path inside the open archive. Paths confirmed with OK are
 * kept in cmbHistory's list for this session. GetSecret is a separate masked prompt for the key
 * file password; it is never added to the history.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace ralrarex
{
	public sealed class GoTo : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		internal System.Windows.Forms.ComboBox cmbHistory;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;
		private static ArrayList history = new ArrayList();

		public GoTo()
		{
			InitializeComponent();
			this.Icon = Utils.mainForm.Icon;
			this.cmbHistory.Items.AddRange(history.ToArray());
		}

		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.cmbHistory = new System.Windows.Forms.ComboBox();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Size = new System.Drawing.Size(272, 16);
			this.label1.Text = "Path in the archive (folder/file)";
			// 
			// cmbHistory
			// 
			this.cmbHistory.Location = new System.Drawing.Point(8, 28);
			this.cmbHistory.Size = new System.Drawing.Size(272, 21);
			this.cmbHistory.TabIndex = 0;
			// 
			// btnOk
			// 
			this.btnOk.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnOk.Location = new System.Drawing.Point(144, 60);
			this.btnOk.Size = new System.Drawing.Size(64, 23);
			this.btnOk.TabIndex = 1;
			this.btnOk.Text = "OK";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnCancel.Location = new System.Drawing.Point(216, 60);
			this.btnCancel.Size = new System.Drawing.Size(64, 23);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			// 
			// GoTo
			// 
			this.AcceptButton = this.btnOk;
			this.CancelButton = this.btnCancel;
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(255)));
			this.ClientSize = new System.Drawing.Size(288, 92);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.label1,
																		  this.cmbHistory,
																		  this.btnOk,
																		  this.btnCancel});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Go to";
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Moves the path to the top of the history, then closes with OK.
		/// </summary>
		private void btnOk_Click(object sender, System.EventArgs e)
		{
			string path = cmbHistory.Text.Trim();
			if(path.Length > 0)
			{
				history.Remove(path);
				history.Insert(0, path);
			}
			this.DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Asks for the key file password that Make Key File showed. Returns null on cancel.
		/// </summary>
		internal static string GetSecret()
		{
			using(Form f = new Form())
			{
				Label l = new Label();
				l.Location = new Point(8, 8);
				l.Size = new Size(224, 16);
				l.Text = "Key file password:";
				TextBox t = new TextBox();
				t.BorderStyle = BorderStyle.FixedSingle;
				t.Location = new Point(8, 28);
				t.Size = new Size(224, 20);
				t.PasswordChar = '*';
				Button ok = new Button();
				ok.DialogResult = DialogResult.OK;
				ok.FlatStyle = FlatStyle.Flat;
				ok.Location = new Point(96, 58);
				ok.Size = new Size(64, 23);
				ok.Text = "OK";
				Button cancel = new Button();
				cancel.DialogResult = DialogResult.Cancel;
				cancel.FlatStyle = FlatStyle.Flat;
				cancel.Location = new Point(168, 58);
				cancel.Size = new Size(64, 23);
				cancel.Text = "Cancel";
				f.Controls.AddRange(new Control[] {l, t, ok, cancel});
				f.AcceptButton = ok;
				f.CancelButton = cancel;
				f.BackColor = Color.FromArgb(192, 192, 255);
				f.ClientSize = new Size(240, 90);
				f.FormBorderStyle = FormBorderStyle.FixedToolWindow;
				f.MaximizeBox = false;
				f.MinimizeBox = false;
				f.ShowInTaskbar = false;
				f.StartPosition = FormStartPosition.CenterScreen;
				f.Text = "Archive Key File";
				if(f.ShowDialog() != DialogResult.OK)
					return null;
				return t.Text;
			}
		}
	}
}
