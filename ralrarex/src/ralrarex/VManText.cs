/*
 * The text companion of VManImg: decodes an entry stream for the text view and shows it.
 * PrepareData runs on the worker thread and turns the stream into a string: PlainText ("ASCII")
 * in the system code page, UnicodePlainText as UTF-16 (a byte order mark wins in both), RichText
 * as its RTF source, and TextTextOleObjs (the "Raw" mode) one character per byte. SetText puts
 * the string into the box, parsing it as RTF in RichText mode.
 */
namespace ralrarex
{
	using System.IO;
	using System.Text;
	using System.Windows.Forms;

	internal sealed class VManText
	{
		private VManText()
		{
		}

		/// <summary>
		/// Decodes and shows s at once (the editor's open).
		/// </summary>
		internal static void SetText(RichTextBox box, Stream s, RichTextBoxStreamType type)
		{
			string text = null;
			PrepareData(s, type, ref text);
			SetText(box, s, type, text);
		}

		/// <summary>
		/// Shows text prepared by PrepareData; a null or empty text clears the box.
		/// </summary>
		internal static void SetText(RichTextBox box, Stream original, RichTextBoxStreamType type, string text)
		{
			box.Clear();
			if(text == null || text.Length == 0) return;
			if(type == RichTextBoxStreamType.RichText){
				box.Rtf = text;
				return;
			}
			box.Text = text;
			// plain text must not keep the font or colour of rich text shown before
			box.SelectAll();
			box.SelectionFont = box.Font;
			box.SelectionColor = box.ForeColor;
			box.Select(0, 0);
		}

		internal static void PrepareData(Stream original, RichTextBoxStreamType type, ref string text)
		{
			text = string.Empty;
			if(original == null) return;
			if(original.CanSeek) original.Seek(0, SeekOrigin.Begin);
			MemoryStream ms = new MemoryStream();
			belteren.BELTERENUtil.WriteStream(original, ms);
			if(type == RichTextBoxStreamType.TextTextOleObjs){
				text = RawEncode(ms.ToArray());
				return;
			}
			ms.Seek(0, SeekOrigin.Begin);
			Encoding enc = type == RichTextBoxStreamType.UnicodePlainText ? Encoding.Unicode : Encoding.Default;
			text = new StreamReader(ms, enc, true).ReadToEnd();
		}

		/// <summary>
		/// One character per byte (0-255). Control bytes other than tab, CR and LF become '.', so
		/// binary data shows in full instead of ending at its first NUL.
		/// </summary>
		internal static string RawEncode(byte[] b)
		{
			char[] c = new char[b.Length];
			for(int i = 0; i < b.Length; i++){
				byte x = b[i];
				c[i] = (x < 32 && x != 9 && x != 10 && x != 13) ? '.' : (char)x;
			}
			return new string(c);
		}
	}
}
