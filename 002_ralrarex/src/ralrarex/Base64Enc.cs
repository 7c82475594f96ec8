using System;
using System.IO;
using System.Windows.Forms;

namespace ralrarex
{
	/// <summary>
	/// Turns a stream into Base64 text and back. When the KeyMan holds a key with a password and
	/// the encrypt flag set, the bytes are encrypted with a2.FDE before the Base64 step and
	/// decrypted after it.
	/// </summary>
	internal sealed class Base64Enc
	{
		private KeyMan keyMan = null;

		internal Base64Enc(IWin32Window owner, KeyMan keyMan)
		{
			this.keyMan = keyMan;
		}

		private belteren.BELTERENKey GetKey()
		{
			if (keyMan == null || keyMan.key == null || !keyMan.key.IsPassSet() || !keyMan.key.codeFiles)
				return null;
			return keyMan.key;
		}

		internal string EncodeStream(Stream s)
		{
			MemoryStream ms = new MemoryStream();
			belteren.BELTERENKey key = GetKey();
			if (key != null)
				a2.FDE.EnCode(s, ms, key.dtype, key.pass, true, key.icount, key.useZip, null);
			else
				belteren.BELTERENUtil.WriteStream(s, ms);
			return Convert.ToBase64String(ms.ToArray(), Base64FormattingOptions.InsertLineBreaks);
		}

		/// <summary>
		/// Null or blank text gives null; text that is not Base64 throws a FormatException.
		/// </summary>
		internal Stream DecodeStream(string text)
		{
			if (text == null || text.Trim().Length == 0)
				return null;
			MemoryStream ms = new MemoryStream(Convert.FromBase64String(text.Trim()));
			belteren.BELTERENKey key = GetKey();
			if (key == null)
				return ms;
			MemoryStream ds = new MemoryStream();
			try
			{
				a2.FDE.EnCode(ms, ds, key.dtype, key.pass, false, key.icount, key.useZip, null);
			}
			finally
			{
				ms.Close();
			}
			ds.Seek(0, SeekOrigin.Begin);
			return ds;
		}
	}
}
