/*
 * On-screen keyboard for typing a password with the mouse. The text comes in and goes out through
 * Carrier and is shown masked. Shift switches every key to its shifted character until pressed
 * again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ralrarex
{
	public sealed class FKb : System.Windows.Forms.Form
	{
		private static readonly string[] KEYS = {"1234567890-=", "qwertyuiop[]", "asdfghjkl;'\\", "zxcvbnm,./`"};
		private static readonly string[] SKEYS = {"!@#$%^&*()_+", "QWERTYUIOP{}", "ASDFGHJKL:\"|", "ZXCVBNM<>?~"};
		private const int K = 26;
		private const int W = 16 + 12 * K + K / 2 * 3;

		private System.Windows.Forms.TextBox txtDisplay;
		private System.Windows.Forms.Button[,] keys = new Button[4, 12];
		private System.Windows.Forms.CheckBox chkShift;
		private System.Windows.Forms.Button btnSpace;
		private System.Windows.Forms.Button btnBack;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;

		public FKb()
		{
			InitializeComponent();
			this.Icon = Utils.mainForm.Icon;
		}

		internal string Carrier
		{
			get { return txtDisplay.Text; }
			set { txtDisplay.Text = value; }
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.txtDisplay = new System.Windows.Forms.TextBox();
			this.txtDisplay.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtDisplay.Location = new System.Drawing.Point(8, 8);
			this.txtDisplay.PasswordChar = '*';
			this.txtDisplay.ReadOnly = true;
			this.txtDisplay.Size = new System.Drawing.Size(W - 16, 20);
			this.txtDisplay.TabStop = false;
			this.Controls.Add(this.txtDisplay);
			for(int r = 0; r < KEYS.Length; r++)
			{
				for(int c = 0; c < KEYS[r].Length; c++)
				{
					Button b = NewButton(KEYS[r].Substring(c, 1), 8 + r * K / 2 + c * K, 36 + r * K, K);
					b.UseMnemonic = false;
					b.Click += new System.EventHandler(this.key_Click);
					keys[r, c] = b;
				}
			}
			int y = 40 + KEYS.Length * K;
			this.chkShift = new System.Windows.Forms.CheckBox();
			this.chkShift.Appearance = System.Windows.Forms.Appearance.Button;
			this.chkShift.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkShift.Location = new System.Drawing.Point(8, y);
			this.chkShift.Size = new System.Drawing.Size(2 * K, K - 2);
			this.chkShift.Text = "Shift";
			this.chkShift.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.chkShift.CheckedChanged += new System.EventHandler(this.chkShift_CheckedChanged);
			this.Controls.Add(this.chkShift);
			this.btnSpace = NewButton("Space", 8 + 2 * K, y, 5 * K);
			this.btnSpace.Click += new System.EventHandler(this.btnSpace_Click);
			this.btnBack = NewButton("Back", 8 + 7 * K, y, 2 * K);
			this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
			y += K + 8;
			this.btnOk = NewButton("OK", W - 144, y, 66);
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnCancel = NewButton("Cancel", W - 74, y, 66);
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			// 
			// FKb
			// 
			this.AcceptButton = this.btnOk;
			this.CancelButton = this.btnCancel;
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(255)));
			this.ClientSize = new System.Drawing.Size(W, y + 32);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Keyboard";
			this.ResumeLayout(false);
		}

		private Button NewButton(string text, int x, int y, int width)
		{
			Button b = new Button();
			b.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			b.Location = new System.Drawing.Point(x, y);
			b.Size = new System.Drawing.Size(width - 2, K - 2);
			b.TabStop = false;
			b.Text = text;
			this.Controls.Add(b);
			return b;
		}

		private void key_Click(object sender, System.EventArgs e)
		{
			txtDisplay.Text += ((Button)sender).Text;
		}

		private void chkShift_CheckedChanged(object sender, System.EventArgs e)
		{
			string[] s = chkShift.Checked ? SKEYS : KEYS;
			for(int r = 0; r < s.Length; r++)
				for(int c = 0; c < s[r].Length; c++)
					keys[r, c].Text = s[r].Substring(c, 1);
		}

		private void btnSpace_Click(object sender, System.EventArgs e)
		{
			txtDisplay.Text += " ";
		}

		private void btnBack_Click(object sender, System.EventArgs e)
		{
			string s = txtDisplay.Text;
			if(s.Length > 0)
				txtDisplay.Text = s.Substring(0, s.Length - 1);
		}
	}
}
