/*
 * Implements the modal password dialog for an archive: the user types or generates a password,
 * picks an algorithm and iteration count, and sets the encrypt and compress flags. The caller
 * reads the result from the internal controls after the form closes with OK. The key data
 * round-trips as plain text lines: GetCData writes them and SetCData parses them back into the
 * controls. That text can travel through the internal clipboard, the system clipboard or a text
 * file. The form opens collapsed, and ShowMore toggles the lower options row by changing the form
 * height.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using ralrarex.vbmenu;

namespace ralrarex
{
    public sealed class Key : System.Windows.Forms.Form
    {
        /// <summary>
        /// Static, so the filter index chosen in the key file dialog is remembered across every
        /// instance of this form.
        /// </summary>
        private static int btnKeyFileFI = 1;
        internal static readonly string FILTER = "Text Files (*.txt)|*.txt|All files (*.*)|*.*";
        internal System.Windows.Forms.NumericUpDown numICount;
        private System.Windows.Forms.Button btnCancel;
        internal System.Windows.Forms.ComboBox cmbDType;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.CheckBox chkMask;
        internal System.Windows.Forms.TextBox txtText;
        internal System.Windows.Forms.CheckBox chkKeep;
        private System.Windows.Forms.Button btnClean;
        internal System.Windows.Forms.CheckBox chkCompress;
        internal System.Windows.Forms.CheckBox chkEncrypt;
        internal System.Windows.Forms.Button btnMore;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnGenerate;
        private ralrarex.vbmenu.IconContextMenu contextMenuEdit;
        private ralrarex.vbmenu.IconMenuItem menuItem4;
        private ralrarex.vbmenu.IconMenuItem menuItem5;
        private ralrarex.vbmenu.IconMenuItem mnuExpInner;
        private ralrarex.vbmenu.IconMenuItem mnuExpSys;
        private ralrarex.vbmenu.IconMenuItem mnuImpInner;
        private ralrarex.vbmenu.IconMenuItem mnuImpSys;
        private System.Windows.Forms.Button btnCopy;
        private System.Windows.Forms.Button btnKb;
        internal System.Windows.Forms.Button btnKeyFile;
        private System.Windows.Forms.ToolTip toolTip1;
        private ralrarex.vbmenu.IconMenuItem menuItem1;
        private ralrarex.vbmenu.IconMenuItem mnuExpFile;
        private ralrarex.vbmenu.IconMenuItem menuItem2;
        private ralrarex.vbmenu.IconMenuItem mnuImpFile;
        private System.Windows.Forms.TextBox lblLength;
        private System.Windows.Forms.Button btnLen;
        private System.ComponentModel.IContainer components;
        #region Other declarations

        /// <summary>
        /// When false, chkEncrypt_CheckedChanged leaves the compress checkbox caption unchanged.
        /// </summary>
        internal bool showCheckHeadText = true;
        /// <summary>
        /// Collapsed height, measured once by the first ShowMore call; -1 means not yet measured.
        /// </summary>
        private int fullHeight = -1;
        /// <summary>
        /// Extra height in pixels added when the options are expanded.
        /// </summary>
        private int delta = 32;

        // keyfile to be imported into belteren
        internal string keyFile = null;

        // last accessed export/import file 
        private string lastFile = null;

        #endregion // Other declarations

        #region Constructor & dispose & misc overrides

        public Key()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // The menu icons come from the main form's image list, so Utils.mainForm must exist
            // before this dialog is constructed.
            this.contextMenuEdit.IconImageList = Utils.mainForm.imageListMenu;
            btnKeyFile.Image = Utils.GetMenuImage(5);
            btnClean.Image = Utils.GetMenuImage(7);
            btnKb.Image = Utils.GetMenuImage(8);
        }

        /// <summary>
        /// KeyPreview is set, so the form sees these keys before the focused control; Enter runs
        /// the same validation as clicking OK.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                // Closing a form shown with ShowDialog without a DialogResult gives the caller
                // Cancel.
                case Keys.Escape: this.Close(); break;
                case Keys.Enter: this.btnOk.PerformClick(); break;
                default: break;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Key));
            this.numICount = new System.Windows.Forms.NumericUpDown();
            this.btnCancel = new System.Windows.Forms.Button();
            this.cmbDType = new System.Windows.Forms.ComboBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.chkMask = new System.Windows.Forms.CheckBox();
            this.txtText = new System.Windows.Forms.TextBox();
            this.chkKeep = new System.Windows.Forms.CheckBox();
            this.btnClean = new System.Windows.Forms.Button();
            this.chkCompress = new System.Windows.Forms.CheckBox();
            this.chkEncrypt = new System.Windows.Forms.CheckBox();
            this.btnMore = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.btnGenerate = new System.Windows.Forms.Button();
            this.btnCopy = new System.Windows.Forms.Button();
            this.contextMenuEdit = new ralrarex.vbmenu.IconContextMenu();
            this.menuItem4 = new ralrarex.vbmenu.IconMenuItem();
            this.mnuExpInner = new ralrarex.vbmenu.IconMenuItem();
            this.mnuExpSys = new ralrarex.vbmenu.IconMenuItem();
            this.menuItem1 = new ralrarex.vbmenu.IconMenuItem();
            this.mnuExpFile = new ralrarex.vbmenu.IconMenuItem();
            this.menuItem5 = new ralrarex.vbmenu.IconMenuItem();
            this.mnuImpInner = new ralrarex.vbmenu.IconMenuItem();
            this.mnuImpSys = new ralrarex.vbmenu.IconMenuItem();
            this.menuItem2 = new ralrarex.vbmenu.IconMenuItem();
            this.mnuImpFile = new ralrarex.vbmenu.IconMenuItem();
            this.btnKb = new System.Windows.Forms.Button();
            this.btnKeyFile = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btnLen = new System.Windows.Forms.Button();
            this.lblLength = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.numICount)).BeginInit();
            this.SuspendLayout();
            // 
            // numICount
            // 
            this.numICount.Location = new System.Drawing.Point(168, 112);
            this.numICount.Maximum = new decimal(new int[] {
                                                               10000000,
                                                               0,
                                                               0,
                                                               0});
            this.numICount.Minimum = new decimal(new int[] {
                                                               1,
                                                               0,
                                                               0,
                                                               0});
            this.numICount.Name = "numICount";
            this.numICount.Size = new System.Drawing.Size(48, 20);
            this.numICount.TabIndex = 14;
            this.numICount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTip1.SetToolTip(this.numICount, "Password iteration count");
            this.numICount.Value = new decimal(new int[] {
                                                             1024,
                                                             0,
                                                             0,
                                                             0});
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancel.ForeColor = System.Drawing.Color.Black;
            this.btnCancel.Location = new System.Drawing.Point(160, 80);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(64, 20);
            this.btnCancel.TabIndex = 10;
            this.btnCancel.Text = "&Cancel";
            // 
            // cmbDType
            // 
            this.cmbDType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDType.DropDownWidth = 100;
            this.cmbDType.Location = new System.Drawing.Point(168, 48);
            this.cmbDType.Name = "cmbDType";
            this.cmbDType.Size = new System.Drawing.Size(64, 21);
            this.cmbDType.TabIndex = 6;
            this.toolTip1.SetToolTip(this.cmbDType, "Encryption algorithm");
            this.cmbDType.SelectedIndexChanged += new System.EventHandler(this.cmbDType_SelectedIndexChanged);
            // 
            // btnOk
            // 
            this.btnOk.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOk.ForeColor = System.Drawing.Color.Black;
            this.btnOk.Location = new System.Drawing.Point(64, 80);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(64, 20);
            this.btnOk.TabIndex = 9;
            this.btnOk.Text = "&OK";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // chkMask
            // 
            this.chkMask.Checked = true;
            this.chkMask.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkMask.ForeColor = System.Drawing.Color.Black;
            this.chkMask.Location = new System.Drawing.Point(234, 32);
            this.chkMask.Name = "chkMask";
            this.chkMask.Size = new System.Drawing.Size(54, 16);
            this.chkMask.TabIndex = 3;
            this.chkMask.Text = "Mask";
            this.chkMask.CheckedChanged += new System.EventHandler(this.chkMask_CheckedChanged);
            // 
            // txtText
            // 
            this.txtText.Location = new System.Drawing.Point(8, 24);
            this.txtText.Name = "txtText";
            this.txtText.PasswordChar = '*';
            this.txtText.Size = new System.Drawing.Size(176, 20);
            this.txtText.TabIndex = 0;
            this.txtText.Text = "";
            this.toolTip1.SetToolTip(this.txtText, "Password is required");
            // 
            // chkKeep
            // 
            this.chkKeep.ForeColor = System.Drawing.Color.Black;
            this.chkKeep.Location = new System.Drawing.Point(8, 88);
            this.chkKeep.Name = "chkKeep";
            this.chkKeep.Size = new System.Drawing.Size(56, 16);
            this.chkKeep.TabIndex = 8;
            this.chkKeep.Text = "Keep";
            this.toolTip1.SetToolTip(this.chkKeep, "Show key data next time");
            // 
            // btnClean
            // 
            this.btnClean.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnClean.Location = new System.Drawing.Point(184, 24);
            this.btnClean.Name = "btnClean";
            this.btnClean.Size = new System.Drawing.Size(24, 20);
            this.btnClean.TabIndex = 1;
            this.toolTip1.SetToolTip(this.btnClean, "Clean password text");
            this.btnClean.Click += new System.EventHandler(this.btnClean_Click);
            // 
            // chkCompress
            // 
            this.chkCompress.ForeColor = System.Drawing.Color.Black;
            this.chkCompress.Location = new System.Drawing.Point(8, 120);
            this.chkCompress.Name = "chkCompress";
            this.chkCompress.Size = new System.Drawing.Size(104, 16);
            this.chkCompress.TabIndex = 12;
            this.chkCompress.Text = "Compress";
            // 
            // chkEncrypt
            // 
            this.chkEncrypt.ForeColor = System.Drawing.Color.Black;
            this.chkEncrypt.Location = new System.Drawing.Point(8, 56);
            this.chkEncrypt.Name = "chkEncrypt";
            this.chkEncrypt.Size = new System.Drawing.Size(112, 16);
            this.chkEncrypt.TabIndex = 4;
            this.chkEncrypt.Text = "Encrypt entries";
            this.chkEncrypt.CheckedChanged += new System.EventHandler(this.chkEncrypt_CheckedChanged);
            // 
            // btnMore
            // 
            this.btnMore.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMore.ForeColor = System.Drawing.Color.Black;
            this.btnMore.Location = new System.Drawing.Point(248, 80);
            this.btnMore.Name = "btnMore";
            this.btnMore.Size = new System.Drawing.Size(32, 20);
            this.btnMore.TabIndex = 11;
            this.btnMore.Text = ">>";
            this.toolTip1.SetToolTip(this.btnMore, "More / Less");
            this.btnMore.Click += new System.EventHandler(this.btnMore_Click);
            // 
            // label1
            // 
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(120, 56);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(56, 16);
            this.label1.TabIndex = 5;
            this.label1.Text = "Algorithm";
            // 
            // label2
            // 
            this.label2.ForeColor = System.Drawing.Color.Black;
            this.label2.Location = new System.Drawing.Point(120, 120);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(56, 16);
            this.label2.TabIndex = 13;
            this.label2.Text = "Iterations";
            // 
            // btnGenerate
            // 
            this.btnGenerate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnGenerate.Image = ((System.Drawing.Image)(resources.GetObject("btnGenerate.Image")));
            this.btnGenerate.Location = new System.Drawing.Point(216, 112);
            this.btnGenerate.Name = "btnGenerate";
            this.btnGenerate.Size = new System.Drawing.Size(24, 20);
            this.btnGenerate.TabIndex = 15;
            this.toolTip1.SetToolTip(this.btnGenerate, "Generate random password");
            this.btnGenerate.Click += new System.EventHandler(this.btnGenerate_Click);
            // 
            // btnCopy
            // 
            this.btnCopy.ContextMenu = this.contextMenuEdit;
            this.btnCopy.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCopy.Image = ((System.Drawing.Image)(resources.GetObject("btnCopy.Image")));
            this.btnCopy.Location = new System.Drawing.Point(248, 56);
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.Size = new System.Drawing.Size(32, 20);
            this.btnCopy.TabIndex = 7;
            this.toolTip1.SetToolTip(this.btnCopy, "Export / Import key data");
            this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
            // 
            // contextMenuEdit
            // 
            this.contextMenuEdit.IconImageList = null;
            this.contextMenuEdit.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                             this.menuItem4,
                                                                                             this.menuItem5});
            this.contextMenuEdit.Popup += new System.EventHandler(this.contextMenuEdit_Popup);
            // 
            // menuItem4
            // 
            this.menuItem4.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.menuItem4.IconIndex = 36;
            this.menuItem4.Index = 0;
            this.menuItem4.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                      this.mnuExpInner,
                                                                                      this.mnuExpSys,
                                                                                      this.menuItem1,
                                                                                      this.mnuExpFile});
            this.menuItem4.OwnerDraw = true;
            this.menuItem4.Tag = "";
            this.menuItem4.Text = "Export";
            // 
            // mnuExpInner
            // 
            this.mnuExpInner.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuExpInner.IconIndex = 57;
            this.mnuExpInner.Index = 0;
            this.mnuExpInner.OwnerDraw = true;
            this.mnuExpInner.Tag = "";
            this.mnuExpInner.Text = "Internal Clipboard";
            this.mnuExpInner.Click += new System.EventHandler(this.mnuExpInner_Click);
            // 
            // mnuExpSys
            // 
            this.mnuExpSys.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuExpSys.IconIndex = 22;
            this.mnuExpSys.Index = 1;
            this.mnuExpSys.OwnerDraw = true;
            this.mnuExpSys.Tag = "";
            this.mnuExpSys.Text = "System Clipboard";
            this.mnuExpSys.Click += new System.EventHandler(this.mnuExpSystem_Click);
            // 
            // menuItem1
            // 
            this.menuItem1.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.menuItem1.IconIndex = -1;
            this.menuItem1.Index = 2;
            this.menuItem1.OwnerDraw = true;
            this.menuItem1.Tag = "";
            this.menuItem1.Text = "-";
            // 
            // mnuExpFile
            // 
            this.mnuExpFile.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuExpFile.IconIndex = 27;
            this.mnuExpFile.Index = 3;
            this.mnuExpFile.OwnerDraw = true;
            this.mnuExpFile.Tag = "";
            this.mnuExpFile.Text = "To File";
            this.mnuExpFile.Click += new System.EventHandler(this.mnuExpFile_Click);
            // 
            // menuItem5
            // 
            this.menuItem5.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.menuItem5.IconIndex = 37;
            this.menuItem5.Index = 1;
            this.menuItem5.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                      this.mnuImpInner,
                                                                                      this.mnuImpSys,
                                                                                      this.menuItem2,
                                                                                      this.mnuImpFile});
            this.menuItem5.OwnerDraw = true;
            this.menuItem5.Tag = "";
            this.menuItem5.Text = "Import";
            // 
            // mnuImpInner
            // 
            this.mnuImpInner.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuImpInner.IconIndex = 57;
            this.mnuImpInner.Index = 0;
            this.mnuImpInner.OwnerDraw = true;
            this.mnuImpInner.Tag = "";
            this.mnuImpInner.Text = "Internal Clipboard";
            this.mnuImpInner.Click += new System.EventHandler(this.mnuImpInner_Click);
            // 
            // mnuImpSys
            // 
            this.mnuImpSys.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuImpSys.IconIndex = 22;
            this.mnuImpSys.Index = 1;
            this.mnuImpSys.OwnerDraw = true;
            this.mnuImpSys.Tag = "";
            this.mnuImpSys.Text = "System Clipboard";
            this.mnuImpSys.Click += new System.EventHandler(this.mnuImpSystem_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.menuItem2.IconIndex = -1;
            this.menuItem2.Index = 2;
            this.menuItem2.OwnerDraw = true;
            this.menuItem2.Tag = "";
            this.menuItem2.Text = "-";
            // 
            // mnuImpFile
            // 
            this.mnuImpFile.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.mnuImpFile.IconIndex = 11;
            this.mnuImpFile.Index = 3;
            this.mnuImpFile.OwnerDraw = true;
            this.mnuImpFile.Tag = "";
            this.mnuImpFile.Text = "From File";
            this.mnuImpFile.Click += new System.EventHandler(this.mnuImpFile_Click);
            // 
            // btnKb
            // 
            this.btnKb.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnKb.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
            this.btnKb.Location = new System.Drawing.Point(208, 24);
            this.btnKb.Name = "btnKb";
            this.btnKb.Size = new System.Drawing.Size(24, 20);
            this.btnKb.TabIndex = 2;
            this.toolTip1.SetToolTip(this.btnKb, "Mouse only keyboard");
            this.btnKb.Click += new System.EventHandler(this.btnKb_Click);
            // 
            // btnKeyFile
            // 
            this.btnKeyFile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnKeyFile.Location = new System.Drawing.Point(248, 112);
            this.btnKeyFile.Name = "btnKeyFile";
            this.btnKeyFile.Size = new System.Drawing.Size(32, 20);
            this.btnKeyFile.TabIndex = 16;
            this.toolTip1.SetToolTip(this.btnKeyFile, "Import Key File");
            this.btnKeyFile.Visible = false;
            this.btnKeyFile.Click += new System.EventHandler(this.btnKeyFile_Click);
            // 
            // btnLen
            // 
            this.btnLen.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnLen.Image = ((System.Drawing.Image)(resources.GetObject("btnLen.Image")));
            this.btnLen.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
            this.btnLen.Location = new System.Drawing.Point(264, 2);
            this.btnLen.Name = "btnLen";
            this.btnLen.Size = new System.Drawing.Size(24, 20);
            this.btnLen.TabIndex = 18;
            this.toolTip1.SetToolTip(this.btnLen, "Password length in characters");
            this.btnLen.Click += new System.EventHandler(this.btnLen_Click);
            // 
            // lblLength
            // 
            this.lblLength.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(255)));
            this.lblLength.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblLength.Location = new System.Drawing.Point(8, 4);
            this.lblLength.Name = "lblLength";
            this.lblLength.ReadOnly = true;
            this.lblLength.Size = new System.Drawing.Size(256, 13);
            this.lblLength.TabIndex = 17;
            this.lblLength.Text = "";
            // 
            // Key
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(255)));
            this.ClientSize = new System.Drawing.Size(290, 143);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.btnLen,
                                                                          this.lblLength,
                                                                          this.btnKeyFile,
                                                                          this.btnKb,
                                                                          this.btnCopy,
                                                                          this.btnGenerate,
                                                                          this.btnMore,
                                                                          this.chkCompress,
                                                                          this.btnClean,
                                                                          this.numICount,
                                                                          this.btnCancel,
                                                                          this.cmbDType,
                                                                          this.btnOk,
                                                                          this.chkMask,
                                                                          this.txtText,
                                                                          this.chkKeep,
                                                                          this.label2,
                                                                          this.label1,
                                                                          this.chkEncrypt});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Key";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Key - All key data must match!";
            this.Load += new System.EventHandler(this.Key_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numICount)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion // Constructor & dispose & misc overrides

        #region Event Handlers

        private void chkMask_CheckedChanged(object sender, System.EventArgs e)
        {
            // '\0' turns masking off so the password shows as plain text.
            this.txtText.PasswordChar = this.chkMask.Checked ? '*' : '\0';
            this.txtText.Focus();
        }

        private void btnClean_Click(object sender, System.EventArgs e)
        {
            this.txtText.Clear();
            this.txtText.Focus();
        }

        /// <summary>
        /// A whitespace-only password is rejected, but an accepted password keeps its leading and
        /// trailing spaces.
        /// </summary>
        private void btnOk_Click(object sender, System.EventArgs e)
        {
            // is text ok?
            if (this.txtText.Text.Trim().Length <= 0)
            {
                Utils.ShowError(this, "Key is required");
                return;
            }
            // DialogResult is set before Close so the caller of ShowDialog receives OK.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void chkEncrypt_CheckedChanged(object sender, System.EventArgs e)
        {
            // Without encryption only the header can be compressed, so the caption becomes
            // "Compress head"; setting chkEncrypt from SetCData also runs this handler.
            if (this.showCheckHeadText)
            {
                string text = "Compress";
                if (!this.chkEncrypt.Checked)
                {
                    text += " head";
                }
                this.chkCompress.Text = text;
            }
        }

        #region Exports & Imports

        /// <summary>
        /// Produces the text that SetCData parses, one tagged line each, e.g. "K:[abc]", "A:" plus
        /// the combo text, "I:1024", "E:True", "C:False"; bool.ToString gives "True" or "False".
        /// </summary>
        private string GetCData()
        {
            StringBuilder text = new StringBuilder();
            string newLine = Environment.NewLine;
            text.Append("K:[").Append(this.txtText.Text).Append("]").Append(newLine);
            text.Append("A:").Append(cmbDType.Text).Append(newLine);
            text.Append("I:").Append(((long)numICount.Value).ToString()).Append(newLine);
            text.Append("E:").Append(this.chkEncrypt.Checked.ToString()).Append(newLine);
            text.Append("C:").Append(this.chkCompress.Checked.ToString()).Append(newLine);
            return text.ToString();
        }

        /// <summary>
        /// Null or blank input changes nothing, and any tag missing from the input leaves its
        /// control as it was; tags are matched case-insensitively and each line is trimmed first.
        /// </summary>
        private void SetCData(string data)
        {
            if (data == null || data.Trim().Length <= 0) return;
            string str = data;
            string line; // single fixed line
            int a, b, i;
            string algo;
            long icount;
            string encrypt;
            string compress;
            // Splitting on both '\r' and '\n' yields empty entries for CRLF pairs, which the
            // length check below skips.
            foreach (string item in str.Split(new char[]{'\r', '\n'}))
            {
                line = item.Trim(new char[]{'\r', '\n', ' ', '\t'});
                if (line.Length <= 0) continue;
                if (line.ToUpper().StartsWith("K:"))
                {
                    // The key is taken between the first '[' and the last ']', so brackets inside
                    // the password survive the round trip, as do spaces just inside the brackets.
                    a = line.IndexOf('['); b = line.LastIndexOf(']');
                    if (a > 0 && a > 0 && b > a)
                    {
                        try
                        {
                            this.txtText.Text = line.Substring(a + 1, b - a - 1);
                        }
                        catch
                        {
                        }
                    }
                }
                else if (line.ToUpper().StartsWith("A:"))
                {
                    try
                    {
                        // The name is compared case-insensitively with each item's text; if
                        // nothing matches, the selection stays. A match fires
                        // cmbDType_SelectedIndexChanged, which refreshes the length hint.
                        algo = line.Substring(2, line.Length - 2);
                        for (i = 0; i < cmbDType.Items.Count; i++)
                        {
                            if (this.cmbDType.Items[i].ToString().ToLower().Equals(algo.ToLower()))
                            {
                                this.cmbDType.SelectedIndex = i;
                                break;
                            }
                        }
                    }
                    catch
                    {
                    }
                }
                else if (line.ToUpper().StartsWith("I:"))
                {
                    try
                    {
                        // Values outside the control's range of 1 to 10,000,000, or text that is
                        // not a number, throw here, and the catch keeps the old value.
                        icount = Convert.ToInt64(line.Substring(2, line.Length - 2));
                        this.numICount.Value = (decimal)icount;
                    }
                    catch
                    {
                    }
                }
                else if (line.ToUpper().StartsWith("E:"))
                {
                    try
                    {
                        encrypt = line.Substring(2, line.Length - 2);
                        // Only "false", in any case, clears the box; any other text, even an empty
                        // one, checks it.
                        if (encrypt.ToLower().Equals("false"))
                        {
                            this.chkEncrypt.Checked = false;
                        }
                        else
                        {
                            this.chkEncrypt.Checked = true;
                        }
                    }
                    catch
                    {
                    }
                }
                else if (line.ToUpper().StartsWith("C:"))
                {
                    try
                    {
                        // Same rule as the E: line: only "false" clears the box.
                        compress = line.Substring(2, line.Length - 2);
                        if (compress.ToLower().Equals("false"))
                        {
                            this.chkCompress.Checked = false;
                        }
                        else
                        {
                            this.chkCompress.Checked = true;
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        private void mnuExpInner_Click(object sender, System.EventArgs e)
        {
            try
            {
                // InterClip holds the text inside this application, so it never reaches the system
                // clipboard.
                InterClip.SetText(this.GetCData());
            }
            catch (Exception ex)
            {
                Utils.ShowError(this, ex.Message);
            }
        }

        private void mnuImpInner_Click(object sender, System.EventArgs e)
        {
            try
            {
                string data = InterClip.GetText();
                this.SetCData(data);
            }
            catch (Exception ex)
            {
                Utils.ShowError(this, ex.Message);
            }
        }

        private void mnuExpSystem_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The second argument keeps the text on the clipboard after the application exits.
                Clipboard.SetDataObject(this.GetCData(), true); // copy and keep
            }
            catch (Exception ex)
            {
                Utils.ShowError(this, ex.Message);
            }
        }

        private void mnuImpSystem_Click(object sender, System.EventArgs e)
        {
            try
            {
                // An empty clipboard gives null here, which SetCData ignores.
                string data = GetClipTextData();
                this.SetCData(data);
            }
            catch (Exception ex)
            {
                Utils.ShowError(this, ex.Message);
            }
        }

        /// <summary>
        /// Tries Text, then UnicodeText, then StringFormat, and returns the first one present, or
        /// null if there is none.
        /// </summary>
        internal static string GetClipTextData()
        {
            IDataObject obj = Clipboard.GetDataObject();
            if (obj.GetDataPresent(DataFormats.Text))
            {
                return (string)obj.GetData(DataFormats.Text);
            }
            else if (obj.GetDataPresent(DataFormats.UnicodeText))
            {
                return (string)obj.GetData(DataFormats.UnicodeText);
            }
            else if (obj.GetDataPresent(DataFormats.StringFormat))
            {
                return (string)obj.GetData(DataFormats.StringFormat);
            }
            return null;
        }

        #endregion

        private void contextMenuEdit_Popup(object sender, System.EventArgs e)
        {
            // Only the internal import depends on content; the system clipboard and file items
            // always stay enabled.
            this.mnuImpInner.Enabled = InterClip.HasText();
        }

        private void btnCopy_Click(object sender, System.EventArgs e)
        {
            // Opens the export/import menu 6 pixels in from the button's bottom-right corner.
            this.contextMenuEdit.Show(sender as System.Windows.Forms.Control, 
                new System.Drawing.Point(this.btnCopy.Width - 6, this.btnCopy.Height - 6));
        }

        /// <summary>
        /// The Tag is used as the toggle state: null means collapsed, any value means expanded.
        /// </summary>
        private void btnMore_Click(object sender, System.EventArgs e)
        {
            if (this.btnMore.Tag == null)
            {
                this.ShowMore(true);
                this.btnMore.Text = "<<";
                this.btnMore.Tag = ".";
            }
            else
            {
                this.ShowMore(false);
                this.btnMore.Text = ">>";
                this.btnMore.Tag = null;
            }
        }

        internal void ShowMore(bool on)
        {
            if (this.fullHeight < 0)
            {
                // With the borderless form's designed height of 143, fullHeight becomes 111 and
                // the expanded height is 111 + 32 = 143.
                this.fullHeight = this.Height - 32;
            }
            int h = this.fullHeight;
            if (on) h += this.delta;
            this.Size = new Size(this.Width, h);
            this.Refresh();
        }

        #endregion

        private void Key_Load(object sender, System.EventArgs e)
        {
            // Starts the form collapsed, which also records the collapsed height.
            this.ShowMore(false);
        }

        private string Generate(int length)
        {
            // The pool holds digits, upper-case letters, punctuation and lower-case letters.
            string alphas = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ" +
                "!\"$%&/()=?\\@^*+~#-_:.;,<>|[]{}" +
                "abcdefghijklmnopqrstuvwxyz";
            return Utils.Generate(alphas, length);
        }

        private void btnGenerate_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The generated password uses the recommended minimum length for the selected
                // algorithm, e.g. 45 characters for index 6.
                int len = this.GetMinLength();
                this.txtText.Text = Generate(len);
                this.txtText.Focus();
            }
            catch (Exception ex)
            {
                Utils.ShowError(this, ex.Message);
            }
        }

        /// <summary>
        /// Maps the position selected in cmbDType to a recommended length; no selection (-1) or an
        /// index above 9 falls back to 11.
        /// </summary>
        private int GetMinLength()
        {
            int len = 11;
            switch (this.cmbDType.SelectedIndex)
            {
                case 0: len = 11; break;
                case 1: len = 11; break;
                case 2: len = 22; break;
                case 3: len = 32; break;
                case 4: len = 22; break;
                case 5: len = 32; break;
                case 6: len = 45; break;
                case 7: len = 22; break;
                case 8: len = 32; break;
                case 9: len = 45; break;
            }
            return len;
        }

        /// <summary>
        /// The on-screen keyboard form receives and returns the text through Carrier; any result
        /// other than Cancel replaces the password.
        /// </summary>
        private void btnKb_Click(object sender, System.EventArgs e)
        {
            FKb form = new FKb();
            form.Carrier = txtText.Text;
            if (form.ShowDialog(this) != DialogResult.Cancel)
            {
                this.txtText.Text = form.Carrier;
            }
            // Clearing Carrier afterwards means the keyboard form no longer holds the password
            // text.
            form.Carrier = string.Empty;
            form.Dispose();
        }

        /// <summary>
        /// The button is hidden by default and is internal, so callers decide whether to show it.
        /// Choosing a file closes the form with OK and keyFile set, without the empty-password
        /// check in btnOk_Click, so callers must check keyFile.
        /// </summary>
        private void btnKeyFile_Click(object sender, System.EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Multiselect = false;
                dlg.InitialDirectory = DirMan.GetCD();
                dlg.Title = "Open Archive Key File";
                dlg.Filter = Utils.KF_FILTER;
                dlg.FilterIndex = Key.btnKeyFileFI;

                if (dlg.ShowDialog(this) == DialogResult.Cancel)
                {
                    return;
                }
                Key.btnKeyFileFI = dlg.FilterIndex;
                if (dlg.FileName != null)
                {
                    DirMan.SetCD(dlg.FileName);
                    this.keyFile = dlg.FileName;
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
            }
        }

        private void mnuExpFile_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (this.lastFile == null)
                {
                    // lastFile is shared by export and import and passed by ref, so a path written
                    // back by GetFileSave becomes the next default.
                    this.lastFile = "key.txt";
                }
                string file = Utils.GetFileSave(Key.FILTER, ref this.lastFile);
                // A null path means the save dialog was cancelled.
                if (file == null) return;
                using (StreamWriter writer = new StreamWriter(file))
                {
                    // WriteLine adds one blank line after GetCData's final newline, and SetCData
                    // skips blank lines on import.
                    writer.WriteLine(this.GetCData());
                }

                DirUtils.SetFileTime(file);
            }
            catch (Exception ex)
            {
                Utils.ShowError(this, ex.Message);
            }
        }

        /// <summary>
        /// Static filter index for the import dialog, kept across instances like btnKeyFileFI.
        /// </summary>
        private static int mnuImpFileFI = 1;

        private void mnuImpFile_Click(object sender, System.EventArgs e)
        {
            try
            {
                string file = Utils.GetFileOpen(Key.FILTER, ref Key.mnuImpFileFI, ref this.lastFile);
                if (file == null) return;
                using (StreamReader reader = new StreamReader(file))
                {
                    string data = reader.ReadToEnd();
                    this.SetCData(data);
                }
                DirUtils.SetFileTime(file);
            }
            catch (Exception ex)
            {
                Utils.ShowError(this, ex.Message);
            }
        }

        private void cmbDType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            this.lblLength.Text = "Recommended minimum password length: " 
                + this.GetMinLength().ToString() + " chars";
        }

        private void btnLen_Click(object sender, System.EventArgs e)
        {
            // Counts the trimmed text, so "  abc " is reported as 3 characters.
            int length = this.txtText.Text.Trim().Length;
            MessageBox.Show(this, "Current password length is " + length + " character(s)", 
                brinotec.APP_NAME,
                MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// The form has no border, so a 1-pixel black frame is drawn. DrawRectangle covers width +
        /// 1 pixels, so subtracting the pen width keeps the frame inside, e.g. 289 x 142 for a 290
        /// x 143 client area.
        /// </summary>
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            Pen pen = null;
            try
            {
                pen = new Pen(Color.Black, 1);
                e.Graphics.DrawRectangle(pen, 0, 0, this.ClientRectangle.Width - pen.Width, this.ClientRectangle.Height - pen.Width);
            }
            finally
            {
                pen.Dispose();
            }
        }
    }
}
