/*
 * Modeless find window over a RichTextBox. Find Next searches from the end of the current
 * selection, wraps once to the start, and selects the match in the box. Closing the window calls
 * the owner's FindTextDone.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ralrarex
{
	public sealed class FindText : System.Windows.Forms.Form
	{
		internal System.Windows.Forms.TextBox txtFind;
		internal System.Windows.Forms.CheckBox chkCase;
		private System.Windows.Forms.Button btnNext;
		private System.Windows.Forms.Button btnClose;
		private IFindText owner = null;
		private RichTextBox box = null;

		public FindText()
		{
			InitializeComponent();
			this.Icon = Utils.mainForm.Icon;
		}

		private void InitializeComponent()
		{
			this.txtFind = new System.Windows.Forms.TextBox();
			this.chkCase = new System.Windows.Forms.CheckBox();
			this.btnNext = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// txtFind
			// 
			this.txtFind.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtFind.Location = new System.Drawing.Point(8, 8);
			this.txtFind.Size = new System.Drawing.Size(200, 20);
			this.txtFind.TabIndex = 0;
			// 
			// chkCase
			// 
			this.chkCase.Location = new System.Drawing.Point(8, 36);
			this.chkCase.Size = new System.Drawing.Size(120, 16);
			this.chkCase.TabIndex = 1;
			this.chkCase.Text = "Match case";
			// 
			// btnNext
			// 
			this.btnNext.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnNext.Location = new System.Drawing.Point(216, 8);
			this.btnNext.Size = new System.Drawing.Size(72, 23);
			this.btnNext.TabIndex = 2;
			this.btnNext.Text = "Find Next";
			this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
			// 
			// btnClose
			// 
			this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnClose.Location = new System.Drawing.Point(216, 36);
			this.btnClose.Size = new System.Drawing.Size(72, 23);
			this.btnClose.TabIndex = 3;
			this.btnClose.Text = "Close";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// FindText
			// 
			this.AcceptButton = this.btnNext;
			this.CancelButton = this.btnClose;
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(255)));
			this.ClientSize = new System.Drawing.Size(296, 66);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.txtFind,
																		  this.chkCase,
																		  this.btnNext,
																		  this.btnClose});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Find";
			this.Closed += new System.EventHandler(this.FindText_Closed);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Shows the window owned by the caller's form, at its top right, with a one-line selection
		/// of the box as the first search text.
		/// </summary>
		internal void ShowFind(IFindText owner, RichTextBox box)
		{
			this.owner = owner;
			this.box = box;
			string sel = box.SelectedText;
			if(sel.Length > 0 && sel.IndexOf('\n') < 0)
				txtFind.Text = sel;
			Form f = owner as Form;
			if(f != null)
			{
				this.Owner = f;
				this.Location = new Point(f.Right - this.Width - 24, f.Top + 64);
			}
			this.Show();
		}

		private void btnNext_Click(object sender, System.EventArgs e)
		{
			string text = txtFind.Text;
			if(text.Length == 0)
				return;
			RichTextBoxFinds opt = chkCase.Checked ? RichTextBoxFinds.MatchCase : RichTextBoxFinds.None;
			int start = box.SelectionStart + box.SelectionLength;
			int i = -1;
			if(start < box.TextLength)
				i = box.Find(text, start, opt);
			if(i < 0 && start > 0)
				i = box.Find(text, 0, opt);
			if(i < 0)
			{
				MessageBox.Show(this, "Cannot find \"" + text + "\"", this.Text);
				return;
			}
			// Find selects the match on .NET but not on Mono, so it is selected here as well.
			box.Select(i, text.Length);
			box.ScrollToCaret();
		}

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void FindText_Closed(object sender, System.EventArgs e)
		{
			if(owner != null)
				owner.FindTextDone();
		}
	}
}
