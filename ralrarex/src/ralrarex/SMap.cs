/*
 * Provides a dialog for editing suffix remapping rules as text, one .old > .new pair per line, and
 * parses that text into a lowercase lookup table. Rules can be typed or appended from a file.
 * Reverse and Data are static, so they outlast each dialog instance, and the Ok and Cancel buttons
 * only set the dialog result.
 */
namespace ralrarex
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.IO ;
	using System.Text ;

	public class SMap : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnRMapFile;
		internal System.Windows.Forms.TextBox txtRMapFile;
		private System.Windows.Forms.Button btnNoMap;
		private System.Windows.Forms.Label label1;
		internal System.Windows.Forms.Button btnClose;
		internal System.Windows.Forms.Button button1;
		internal System.Windows.Forms.CheckBox chkReverse;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private static bool reverse = false;
		private static string data = null ;
		
		public SMap()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Utils.mainForm must already exist when the dialog is built.
			this.Icon = Utils.mainForm.Icon ;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if (components != null) 
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.btnRMapFile = new System.Windows.Forms.Button();
			this.txtRMapFile = new System.Windows.Forms.TextBox();
			this.btnNoMap = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.btnClose = new System.Windows.Forms.Button();
			this.button1 = new System.Windows.Forms.Button();
			this.chkReverse = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// btnRMapFile
			// 
			this.btnRMapFile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnRMapFile.ForeColor = System.Drawing.Color.Black;
			this.btnRMapFile.Location = new System.Drawing.Point(152, 32);
			this.btnRMapFile.Name = "btnRMapFile";
			this.btnRMapFile.Size = new System.Drawing.Size(64, 20);
			this.btnRMapFile.TabIndex = 2;
			this.btnRMapFile.Text = "Map File";
			this.btnRMapFile.Click += new System.EventHandler(this.btnRMapFile_Click);
			// 
			// txtRMapFile
			// 
			this.txtRMapFile.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtRMapFile.Location = new System.Drawing.Point(8, 32);
			this.txtRMapFile.Multiline = true;
			this.txtRMapFile.Name = "txtRMapFile";
			this.txtRMapFile.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtRMapFile.Size = new System.Drawing.Size(136, 72);
			this.txtRMapFile.TabIndex = 1;
			this.txtRMapFile.Text = "";
			this.txtRMapFile.WordWrap = false;
			// 
			// btnNoMap
			// 
			this.btnNoMap.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnNoMap.ForeColor = System.Drawing.Color.Black;
			this.btnNoMap.Location = new System.Drawing.Point(152, 56);
			this.btnNoMap.Name = "btnNoMap";
			this.btnNoMap.Size = new System.Drawing.Size(64, 20);
			this.btnNoMap.TabIndex = 3;
			this.btnNoMap.Text = "Clear";
			this.btnNoMap.Click += new System.EventHandler(this.btnNoMap_Click);
			// 
			// label1
			// 
			this.label1.ForeColor = System.Drawing.Color.Black;
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(200, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "One entry per line in format .old > .new";
			// 
			// btnClose
			// 
			this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnClose.ForeColor = System.Drawing.Color.Black;
			this.btnClose.Location = new System.Drawing.Point(152, 104);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(64, 20);
			this.btnClose.TabIndex = 6;
			this.btnClose.Text = "Cancel";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// button1
			// 
			this.button1.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.button1.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.button1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.button1.ForeColor = System.Drawing.Color.Black;
			this.button1.Location = new System.Drawing.Point(152, 80);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(64, 20);
			this.button1.TabIndex = 5;
			this.button1.Text = "Ok";
			// 
			// chkReverse
			// 
			this.chkReverse.ForeColor = System.Drawing.Color.Black;
			this.chkReverse.Location = new System.Drawing.Point(8, 112);
			this.chkReverse.Name = "chkReverse";
			this.chkReverse.Size = new System.Drawing.Size(72, 16);
			this.chkReverse.TabIndex = 4;
			this.chkReverse.Text = "Reverse";
			// 
			// SMap
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(255)));
			this.ClientSize = new System.Drawing.Size(224, 133);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.chkReverse,
																		  this.button1,
																		  this.btnClose,
																		  this.label1,
																		  this.btnNoMap,
																		  this.btnRMapFile,
																		  this.txtRMapFile});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SMap";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Run / Open File Suffix Map";
			this.ResumeLayout(false);
		}
		#endregion

		internal static bool Reverse {
			get {
				return reverse ;
			}
			set {
				reverse = value ;
			}
		}

		internal static string Data {
			get {
				if (data == null)
					return string.Empty;
				return data ;
			}
			set {
				if (value == null)
					value = string.Empty ;
				data = value ;
			}
		}

		private void btnNoMap_Click(object sender, System.EventArgs e)
		{
			txtRMapFile.Clear();
		}

		private void btnRMapFile_Click(object sender, System.EventArgs e)
		{
			try {
				string sdata = string.Empty ;

				using (OpenFileDialog d = new OpenFileDialog()) {
					d.InitialDirectory = DirMan.GetCD() ;
					d.Filter = "All Files (*.*)|*.*";
					d.Multiselect = false;
					if (d.ShowDialog() == DialogResult.OK) {
						string f = d.FileName;
						if (f != null && File.Exists(f)) {
							DirMan.SetCD(f);
							sdata = ProcessMapFile(f);	
						}	
					}	
				}

				// Loaded rules start on a new line after any existing text; an empty or cancelled
				// load changes nothing.
				if (sdata.Length > 0) {
					if (txtRMapFile.Text.Trim().Length > 0)
						txtRMapFile.AppendText(Environment.NewLine);
					txtRMapFile.AppendText(sdata);
				}
			} catch(Exception ex) {
				Utils.ShowError(this, ex.Message);
			}
		}

		/// <summary>
		/// Stops at end of file or at the first line holding a NUL, so a binary file adds only its
		/// leading lines; blank lines are dropped, and a line with '=' but no '&gt;' is rewritten,
		/// e.g. txt=log becomes txt&gt;log.
		/// </summary>
		private static string ProcessMapFile(string f) {

			StringBuilder sb = new StringBuilder();

			using (StreamReader r = new StreamReader(f)) {
				string s = null ;
				while (true) {
					s = r.ReadLine();
					if (s == null || s.IndexOf('\0') >= 0) 
						break;
					if (s.Trim().Length > 0) {
						if ((s.IndexOf('>') < 0) && (s.IndexOf('=') >= 0)) {
							s = s.Replace('=', '>');
						}
						sb.Append(s).Append(Environment.NewLine);
					}
				}
			}

			return sb.ToString();
		}

		internal static Hashtable InitMapSuffix(string s, bool reverse) {
			if (s == null || s.Trim().Length <= 0)
				return null ;
			
			// CRLF leaves empty entries between the pair, which the blank check skips.
			string[] all = s.Split(new char [] {'\r', '\n'});
			if (all == null || all.Length <= 0)
				return null;

			Hashtable map = new Hashtable();
			for(int i=0; i<all.Length; i++) {
				try {
					if (all[i] == null || all[i].Trim().Equals(string.Empty))
						continue;

					string nm = all[i].Trim() ;
					// A line without '>' fails on ss[1] and, like one with an invalid name, is
					// skipped by the catch; parts after a second '>' are ignored and a later
					// duplicate key wins. Example: .TXT > .Log stores .txt to .log, or .log to
					// .txt when reversed.
					string[] ss = nm.Split(new char [] {'>'});
					ss[0] = ss[0].Trim().ToLower();
					ss[1] = ss[1].Trim().ToLower();
					if (! IsValidName(ss[0]))
						throw new Exception();
					if (! IsValidName(ss[1]))
						throw new Exception();
					if (reverse)
						map[ss[1]] = ss[0];
					else
						map[ss[0]] = ss[1];
				} catch {}
			}

			// Null only for blank input; text with no valid line yields an empty table.
			return map ;
		}

		internal static bool IsValidName(string s) {
			if (s == null || s.IndexOfAny(new char [] 
				{'<', '>', '|', '*', '?', ':', '/', '\\', '\"' }) >= 0)
				return false;
			return true ;
		}

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			this.Close() ;
		}
	}
}
