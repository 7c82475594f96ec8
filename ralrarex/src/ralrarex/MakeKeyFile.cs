/*
 * Turns an archive key and a user secret into an encrypted key file. The Key button hands the
 * choice of archive key to KeyMan. Make checks that key and the secret, splits the key password
 * with MakePasses, and writes the key settings, expiry ticks and grid flag as one XML row in
 * memory. It then encrypts that XML into the file picked in a save dialog. The first part of the
 * password plus the secret is the key file password, shown in the read-only box so it can be
 * copied.
 */
using System;
using System.Drawing;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Security.Cryptography;
using belteren;
using a2;

namespace ralrarex
{
	public sealed class MakeKeyFile : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnKey;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtSecret;
		private System.Windows.Forms.CheckBox chkGrid;
		private System.Windows.Forms.TextBox txtLog;
		private System.Windows.Forms.Button btnMake;
		private System.Windows.Forms.DateTimePicker dateTimePicker;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button btnCopy;
		private System.Windows.Forms.Label lblKeyFile;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.Button btnClose;
		private System.ComponentModel.IContainer components;

		private KeyMan key = null;

		public MakeKeyFile()
		{
			InitializeComponent();
			this.Icon = Utils.mainForm.Icon;
			this.btnMake.Image = Utils.GetMenuImage(5);
			this.btnCopy.Image = Utils.GetMenuImage(9);
			key = new KeyMan();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager( typeof( MakeKeyFile ) );
			this.btnKey = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.txtSecret = new System.Windows.Forms.TextBox();
			this.chkGrid = new System.Windows.Forms.CheckBox();
			this.txtLog = new System.Windows.Forms.TextBox();
			this.btnMake = new System.Windows.Forms.Button();
			this.dateTimePicker = new System.Windows.Forms.DateTimePicker();
			this.label2 = new System.Windows.Forms.Label();
			this.lblKeyFile = new System.Windows.Forms.Label();
			this.btnCopy = new System.Windows.Forms.Button();
			this.toolTip1 = new System.Windows.Forms.ToolTip( this.components );
			this.btnClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// btnKey
			// 
			this.btnKey.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnKey.ForeColor = System.Drawing.Color.Black;
			this.btnKey.Image = ( ( System.Drawing.Bitmap )( resources.GetObject( "btnKey.Image" ) ) );
			this.btnKey.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnKey.Location = new System.Drawing.Point( 8, 8 );
			this.btnKey.Name = "btnKey";
			this.btnKey.Size = new System.Drawing.Size( 56, 20 );
			this.btnKey.TabIndex = 0;
			this.btnKey.Text = "Key";
			this.btnKey.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.toolTip1.SetToolTip( this.btnKey, "Key data to protect as key file" );
			this.btnKey.Click += new System.EventHandler( this.btnKey_Click );
			// 
			// label1
			// 
			this.label1.ForeColor = System.Drawing.Color.Black;
			this.label1.Location = new System.Drawing.Point( 72, 16 );
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size( 48, 16 );
			this.label1.TabIndex = 1;
			this.label1.Text = "Secret";
			// 
			// txtSecret
			// 
			this.txtSecret.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtSecret.Location = new System.Drawing.Point( 112, 8 );
			this.txtSecret.Name = "txtSecret";
			this.txtSecret.Size = new System.Drawing.Size( 160, 20 );
			this.txtSecret.TabIndex = 2;
			this.txtSecret.Text = "";
			this.toolTip1.SetToolTip( this.txtSecret, "The secret is used to generate the key file password" );
			// 
			// chkGrid
			// 
			this.chkGrid.ForeColor = System.Drawing.Color.Black;
			this.chkGrid.Location = new System.Drawing.Point( 160, 48 );
			this.chkGrid.Name = "chkGrid";
			this.chkGrid.Size = new System.Drawing.Size( 48, 16 );
			this.chkGrid.TabIndex = 5;
			this.chkGrid.Text = "Grid";
			this.toolTip1.SetToolTip( this.chkGrid, "If checked a grid will be shown over the images" );
			// 
			// txtLog
			// 
			this.txtLog.Location = new System.Drawing.Point( 0, 91 );
			this.txtLog.Name = "txtLog";
			this.txtLog.ReadOnly = true;
			this.txtLog.Size = new System.Drawing.Size( 258, 20 );
			this.txtLog.TabIndex = 9;
			this.txtLog.Text = "";
			this.toolTip1.SetToolTip( this.txtLog, "The key file password will be shown here. This is the password to use." );
			// 
			// btnMake
			// 
			this.btnMake.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnMake.ForeColor = System.Drawing.Color.Black;
			this.btnMake.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnMake.Location = new System.Drawing.Point( 208, 40 );
			this.btnMake.Name = "btnMake";
			this.btnMake.Size = new System.Drawing.Size( 64, 20 );
			this.btnMake.TabIndex = 6;
			this.btnMake.Text = "Make";
			this.btnMake.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.toolTip1.SetToolTip( this.btnMake, "Generates the key file" );
			this.btnMake.Click += new System.EventHandler( this.btnMake_Click );
			// 
			// dateTimePicker
			// 
			this.dateTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dateTimePicker.Location = new System.Drawing.Point( 64, 40 );
			this.dateTimePicker.Name = "dateTimePicker";
			this.dateTimePicker.Size = new System.Drawing.Size( 88, 20 );
			this.dateTimePicker.TabIndex = 4;
			this.toolTip1.SetToolTip( this.dateTimePicker, "Enter a date in the future" );
			// 
			// label2
			// 
			this.label2.ForeColor = System.Drawing.Color.Black;
			this.label2.Location = new System.Drawing.Point( 8, 48 );
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size( 48, 16 );
			this.label2.TabIndex = 3;
			this.label2.Text = "Expires";
			// 
			// lblKeyFile
			// 
			this.lblKeyFile.Enabled = false;
			this.lblKeyFile.ForeColor = System.Drawing.Color.Black;
			this.lblKeyFile.Location = new System.Drawing.Point( 8, 72 );
			this.lblKeyFile.Name = "lblKeyFile";
			this.lblKeyFile.Size = new System.Drawing.Size( 96, 16 );
			this.lblKeyFile.TabIndex = 7;
			this.lblKeyFile.Text = "Key file password:";
			// 
			// btnCopy
			// 
			this.btnCopy.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnCopy.Location = new System.Drawing.Point( 258, 91 );
			this.btnCopy.Name = "btnCopy";
			this.btnCopy.Size = new System.Drawing.Size( 24, 20 );
			this.btnCopy.TabIndex = 10;
			this.toolTip1.SetToolTip( this.btnCopy, "Copy key file password to system clipboard" );
			this.btnCopy.Click += new System.EventHandler( this.btnCopy_Click );
			// 
			// btnClose
			// 
			this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnClose.ForeColor = System.Drawing.Color.Black;
			this.btnClose.Location = new System.Drawing.Point( 208, 64 );
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size( 64, 20 );
			this.btnClose.TabIndex = 8;
			this.btnClose.Text = "Close";
			this.btnClose.Click += new System.EventHandler( this.btnClose_Click );
			// 
			// MakeKeyFile
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size( 5, 13 );
			this.BackColor = System.Drawing.Color.FromArgb( ( ( System.Byte )( 192 ) ), ( ( System.Byte )( 192 ) ), ( ( System.Byte )( 255 ) ) );
			this.ClientSize = new System.Drawing.Size( 282, 111 );
			this.Controls.AddRange( new System.Windows.Forms.Control[] {
                                                                         this.btnClose,
                                                                         this.btnCopy,
                                                                         this.lblKeyFile,
                                                                         this.chkGrid,
                                                                         this.txtLog,
                                                                         this.btnMake,
                                                                         this.dateTimePicker,
                                                                         this.label2,
                                                                         this.txtSecret,
                                                                         this.label1,
                                                                         this.btnKey} );
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "MakeKeyFile";
			this.Text = "Make Archive Key File";
			this.ResumeLayout( false );

		}

		#endregion

		private void btnMake_Click(object sender, System.EventArgs e)
		{
			FileStream outs = null;
			MemoryStream keyms = null;
			try
			{
				// Both a key with its password set and a non-blank secret are required; failing
				// either throws, the catch below shows the message, and nothing is written.
				if(key == null || key.key == null || !key.key.IsPassSet())
					throw new Exception("archive key is required");
				if(this.txtSecret.Text.Trim().Length <= 0)
					throw new Exception("secret is required");
				DataTable tbl = new DataTable("keyfile");
				tbl.Columns.Add("pass", typeof(string) );
				tbl.Columns.Add("algo", typeof(string) );
				tbl.Columns.Add("enc", typeof(string) );
				tbl.Columns.Add("com", typeof(string) );
				tbl.Columns.Add("icount", typeof(string) );
				tbl.Columns.Add("plen", typeof(string) );
				tbl.Columns.Add("exp", typeof(string) );
				tbl.Columns.Add("grid", typeof(string) );
				BELTERENKey k = key.key;
				int l = 0;
				// passw[0] is the remainder of the key password and is stored in the file;
				// passw[1] is its first part plus the secret, used as the encryption password and
				// shown to the user; l receives the length of that first part.
				string[] passw = MakePasses(k.pass, this.txtSecret.Text.Trim(), ref l);
				int itype = KeyMan.Type2Index(k.dtype);
				// Type indexes above 6 are shifted down by three before being stored, e.g. 8 is
				// written as 5.
				if(itype > 6)
					itype -= 3;
				// Every value, the expiry as DateTime ticks included, is written as a string into
				// the single row.
				tbl.Rows.Add(new object[]{passw[0], itype.ToString(), k.codeFiles.ToString(), k.useZip.ToString(), k.icount.ToString(), l.ToString(), dateTimePicker.Value.Ticks.ToString(), chkGrid.Checked.ToString() });

				// The save dialog comes after the checks, so a cancel returns before any stream is
				// opened.
				string file = GetOutFile();
				if(file == null) return;

				DataSet ds = new DataSet();
				ds.Tables.Add(tbl);
				keyms = new MemoryStream();
				ds.WriteXml(keyms);
				keyms.Seek(0, SeekOrigin.Begin);
				outs = new FileStream(file, FileMode.Create, FileAccess.Write, FileShare.None, BELTERENUtil.BuffSize);
				try
				{
					// Utils.isUserFile is true only while EnCode runs and is reset even if it
					// throws.
					Utils.isUserFile = true;
					FDE.EnCode(keyms, outs, DEType.RJ_128, passw[1] + "KEYFILE_SUFFIX_PLACEHOLDER", true, 1025, true, null);
				}
				finally
				{
					Utils.isUserFile = false;
				}
				// Closing and nulling the streams here keeps the finally block from closing them a
				// second time.
				outs.Close(); outs = null;
				keyms.Close(); keyms = null;
				this.lblKeyFile.Enabled = true;
				this.txtLog.Text = passw[1];
			}
			catch(Exception ex)
			{
				Utils.ShowError(this, ex.Message);
			}
			finally
			{
				if(outs != null)
					outs.Close();
				if(keyms != null)
					keyms.Close();
			}
		}

		private string GetOutFile()
		{
			using(SaveFileDialog dlg = new SaveFileDialog())
			{
				dlg.Filter = Utils.KF_FILTER;
				dlg.InitialDirectory = DirMan.GetCD();
				dlg.FileName = "keyfile.a2k";
				if(dlg.ShowDialog(this) == DialogResult.Cancel)
					return null;
				if(dlg.FileName == null)
					return null;
				DirMan.SetCD(dlg.FileName);
				return dlg.FileName;
			}
		}

		/// <summary>
		/// Splits pass at a third of its length: for "abcdefg", prefixLength is 2, the suffix is
		/// "cdefg" and the prefix is "ab" plus the secret. One- and two-character passwords keep a
		/// one-character prefix, with an empty or one-character suffix. Returns {suffix, prefix}.
		/// </summary>
		private string[] MakePasses(string pass, string secret, ref int prefixLength)
		{
			string suffix = null;
			string prefix = null;
			if(pass.Length == 1)
			{
				prefixLength = 1;
				suffix = string.Empty;
				prefix = pass + secret;
			}
			else if(pass.Length == 2)
			{
				prefixLength = 1;
				suffix = pass.Substring(1, 1);
				prefix = pass.Substring(0, 1) + secret;
			}
			else
			{
				int length = pass.Length / 3;
				prefixLength = length;
				suffix = pass.Substring(length, pass.Length-length);
				prefix = pass.Substring(0, length) + secret;
			}
			return new string[] {suffix, prefix};
		}

		private void btnKey_Click(object sender, System.EventArgs e)
		{
			key.GetKey(this, true);
		}

		private void btnCopy_Click(object sender, System.EventArgs e)
		{
            try
            {
                // Passing true keeps the text on the clipboard after the application exits.
                Clipboard.SetDataObject(this.txtLog.Text, true);
            }
            catch(Exception ex)
            {
                Utils.ShowError(this, ex.Message);
            }
		}

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
	}
}
