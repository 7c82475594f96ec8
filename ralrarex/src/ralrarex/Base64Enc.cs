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
			belteren.BELTERENUtil.WriteStream(s, ms);
			byte[] data = Code(ms.ToArray(), true);
			return Convert.ToBase64String(data, Base64FormattingOptions.InsertLineBreaks);
		}

		/// <summary>
		/// Null or blank text gives null; text that is not Base64 throws a FormatException.
		/// </summary>
		internal Stream DecodeStream(string text)
		{
			if (text == null || text.Trim().Length == 0)
				return null;
			return new MemoryStream(Code(Convert.FromBase64String(text.Trim()), false));
		}

		// the bytes through a2.FDE when there is a key, else as they are
		private byte[] Code(byte[] data, bool encode)
		{
			belteren.BELTERENKey key = GetKey();
			if (key == null)
				return data;
			return a2.CEncode.EncodeData(data, key.dtype, key.pass, encode, key.icount, key.useZip);
		}
	}
}
