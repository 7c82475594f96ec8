using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using belteren;



namespace ralrarex
{
	internal sealed class KeyMan
	{

		internal KeyMan()
		{
		}



		// --- get copy
		internal KeyMan GetCopy()
		{
			KeyMan k = new KeyMan();
			if (key != null) k.key = key.GetCopy();
			k.keep = keep;
			k.processKeyFile = processKeyFile;
			k.isKeyFromArKeyFile = isKeyFromArKeyFile;
			return k;
		}



		// --- get a key
		internal BELTERENKey GetKey(IWin32Window w)
		{
			return GetKey(w, true);
		}
		internal BELTERENKey GetKey(IWin32Window w, bool showEncrypt)
		{
			BELTERENKey kOld;
			Key k = null;

			try {
				isKeyFromArKeyFile = false;
				kOld = key;

				// start with blank key
				if (!keep) key = new BELTERENKey();


				k = new Key();
				Utils.FillCBox(k.cmbDType);

				// if no user and now user files then fall back to std key selection
				CheckData(k.cmbDType);


				// set form params
				if (key.IsPassSet()) k.txtText.Text = key.pass;
				k.numICount.Value = key.icount;
				k.chkCompress.Checked = key.useZip;
				int i = Type2Index(key.dtype);
				if (i < k.cmbDType.Items.Count) k.cmbDType.SelectedIndex = i;
				k.chkKeep.Checked = keep;
				k.chkEncrypt.Checked = key.codeFiles;
				// fixup for compress visible
				if (!showEncrypt) {
					k.chkEncrypt.Visible = false;
					Point p = k.chkCompress.Location;
					p.X = 8;
					k.chkCompress.Location = p;
				}
				if (encryptText != null) {
					k.chkEncrypt.Text = encryptText;
					k.showCheckHeadText = false;
				}
				// key file enable
				if (processKeyFile) k.btnKeyFile.Visible = true;


				// show form
				DialogResult r = k.ShowDialog(w);
				// if canceled, just return the old key
				if (r.Equals(DialogResult.Cancel)) {
					key = kOld;
					return null;
				}

				// if key file, return only key file information
				// ignore all other fields
				if (processKeyFile && k.keyFile != null) {
					try {
						Utils.isUserFile = true;
						key = ProcessKeyFile(k.keyFile);
						isKeyFromArKeyFile = true;
					} catch (Exception ee) {
						Utils.isUserFile = false;
						throw ee;
					}
				}
				else {
					// set return values
					keep = k.chkKeep.Checked;
					key.pass = k.txtText.Text;
					if (key.IsPassSet() && key.pass.Trim().Length > 0) {
						key.icount = (int)(k.numICount.Value);
						key.useZip = k.chkCompress.Checked;
						key.dtype = Index2Type(k.cmbDType.SelectedIndex);
						key.codeFiles = k.chkEncrypt.Checked;
					}
					else {
						return null;
					}
				}
			}
			finally {
				processKeyFile = false;
				if (k != null) k.Dispose();
			}
			return key;
		}

		
		// --- convert index to FDE type
		// use -- Key.cmbDType
		// returns stored type for converting this FDE type to an index for class Key
		internal static a2.DEType Index2Type(int index)
		{
			switch (index) {
				case 1:
					return a2.DEType.RC2_64;
				case 2:
					return a2.DEType.RC2;
				case 3:
					return a2.DEType.TDES;
					// new = 128 192 256
				case 4:
					return a2.DEType.RJ_128;
				case 5:
					return a2.DEType.RJ_192;
				case 6:
					return a2.DEType.RJ;
					// new AES - if version 3 or better
				case 7:
					return a2.DEType.AES128;
				case 8:
					return a2.DEType.AES192;
				case 9:
					return a2.DEType.AES256;

				default:
					return a2.DEType.DES;
			}
		}
		internal static int Type2Index(a2.DEType d)
		{
			switch (d) {
				case a2.DEType.RC2_64:
					return 1;
				case a2.DEType.RC2:
					return 2;
				case a2.DEType.TDES:
					return 3;
					// new = 128 192 256
				case a2.DEType.RJ_128:
					return 4;
				case a2.DEType.RJ_192:
					return 5;
				case a2.DEType.RJ:
					return 6;
					// new AES
				case a2.DEType.AES128:
					return 7;
				case a2.DEType.AES192:
					return 8;
				case a2.DEType.AES256:
					return 9;

				default:
					return 0;
			}
		}



		// --- key file processing
		private belteren.BELTERENKey ProcessKeyFile(string file)
		{
			belteren.BELTERENKey key = null;
			FileStream arFileStream = null;
			MemoryStream workStream = null;
			try {
				string s = GetSecret();
				if (s == null || s.Length <= 0) throw new Exception("key file secret is required");

				arFileStream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read, belteren.BELTERENUtil.BuffSize);
				workStream = new MemoryStream();
				// decode to mem
				a2.FDE.EnCode(arFileStream, workStream,
					a2.DEType.RJ_128, s + "KEYFILE_SUFFIX_PLACEHOLDER", false, 1025, true, null);
				workStream.Seek(0L, SeekOrigin.Begin);
				// dataset
				DataSet ds = new DataSet();
				ds.ReadXml(workStream);

				// close out
				arFileStream.Close();
				arFileStream = null;
				workStream.Close();
				workStream = null;

				// parse key file
				key = new belteren.BELTERENKey();
				// expiration first
				long exp = System.Convert.ToInt64((string)ds.Tables["keyfile"].Rows[0]["exp"]);
				if (exp <= DateTime.Now.Ticks) {
					DeleteFile d = new DeleteFile();
					d.Delete(file);
					d = null;
					throw new Exception("expired key file deleted");
				}
				// key pass
				string x = (string)ds.Tables["keyfile"].Rows[0]["pass"];
				int plen = Convert.ToInt32((string)ds.Tables["keyfile"].Rows[0]["plen"]);
				key.pass = s.Substring(0, plen) + x;
				// key algo
				int n = Convert.ToInt32((string)ds.Tables["keyfile"].Rows[0]["algo"]);
				// version 3 fixup: MakeKeyFile stores indexes above 6 shifted down by three
				if (n > 6) n -= 3;
				key.dtype = Index2Type(n);
				// key icount
				key.icount = Convert.ToInt32((string)ds.Tables["keyfile"].Rows[0]["icount"]);
				key.codeFiles = ((string)ds.Tables["keyfile"].Rows[0]["enc"]).ToLower().Equals("true");
				key.useZip = ((string)ds.Tables["keyfile"].Rows[0]["com"]).ToLower().Equals("true");
				// grid
				Utils.useGrid = ((string)ds.Tables["keyfile"].Rows[0]["grid"]).ToLower().Equals("true");

				Utils.mainForm.SetModifyOn(false);
			}
			finally {
				// cleanup streams
				if (arFileStream != null) arFileStream.Close();
				if (workStream != null) workStream.Close();
			}
			return key;
		}

		private string GetSecret()
		{
			return GoTo.GetSecret();
		}



		// --- check internal data
		private void CheckData(ComboBox box)
		{
			if (Utils.user == null || Utils.user.Value == null ||
				Utils.mainForm.data == null || Utils.user.ChangeKey(Utils.mainForm.data, 0, 32) == 1) {
				Utils.mainForm.SetUser(1);
				string s1 = box.Items[0].ToString();
				string s2 = box.Items[1].ToString();
				box.Items.Clear();
				box.Items.Add(s1);
				box.Items.Add(s2);
				box.SelectedIndex = 0;
			}
		}



		// fields
		internal BELTERENKey key = null;
		private bool keep = false;

		// encypted string [for all]
		internal string encryptText = null;
		// have a key file - and will process it
		internal bool processKeyFile = false;
		internal bool isKeyFromArKeyFile = false;
		internal bool askCreate = false;
	}
}
