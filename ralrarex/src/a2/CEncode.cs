/*
 * Reads text from the system clipboard or an in-app clipboard, turns it into bytes, runs them
 * through FDE.EnCode with the key's settings, and writes the result back to the same clipboard.
 * The key's codeFiles flag picks the direction: when true, plain UTF-8 text goes in and the output
 * is turned into text by TEncoder.FilterEncodeBytes; when false, the text is first filtered to
 * bytes by TEncoder.FilterDecodeBytes and the output is read back as UTF-8. Encode calls GetCData,
 * EncodeData and SetData in that order.
 */
using System;
using Microsoft.Win32;
using System.Security;
using System.Security.Cryptography;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Net.Sockets;
using System.Resources;
using System.Management;
using System.Runtime.CompilerServices;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using ICSharpCode.SharpZipLib.Zip.Compression;
using ICSharpCode.SharpZipLib.Zip;
using System.Web;
using ralrarex;
using belteren;

namespace a2
{
    using Sclip = Clip;

    internal class CEncode
    {
        internal static void Encode(BELTERENKey key, bool systemClip)
        {
            byte[] data = GetCData(key.codeFiles, systemClip);

            if (data == null)
                throw new Exception("no data");

            data = EncodeData(data, key.dtype, key.pass, key.codeFiles, key.icount, key.useZip);
            SetData(data, key.codeFiles, systemClip);
        }

        internal static byte[] GetCData(bool encode, bool systemClip)
        {
            string s = (systemClip) ? Sclip.GetData() : InterClip.GetText();

            // When encoding and Create.listWidth is below 180, a message line is appended to the
            // text before it is converted.
            if (encode && Create.listWidth < 180)
                s += "\r\n" + Utils.GetMessage(TextEncoder.tdata);

            if (s == null)
                return null;

            Encoding encoding = Encoding.UTF8;
            byte[] data = encoding.GetBytes(s);

            // Decoding takes text in the form SetData writes when encoding and turns it back into
            // the encoded bytes.
            if (!encode)   // DECODE
                data = TEncoder.FilterDecodeBytes(data);
            return data;
        }

        internal static void SetData(byte[] data, bool encode, bool systemClip)
        {
            if (data == null)
                throw new Exception("data error");

            string s = null;

            if (encode)
                s = TEncoder.FilterEncodeBytes(data);
            else
            {
                Encoding encoding = Encoding.UTF8;
                s = encoding.GetString(data);
            }
            // A null result leaves the clipboard unchanged without raising an error.
            if (s == null)
                return;
            if (systemClip)
                Sclip.SetData(s);
            else
                InterClip.SetText(s);
        }

        internal static byte[] EncodeData(byte[] data, DEType dtype, string pass, bool encode, int icount, bool useZip)
        {
            byte[] encodedData = null;
            MemoryStream inStream = null;
            MemoryStream outStream = null;

            try
            {
                inStream = new MemoryStream(data);
                outStream = new MemoryStream();
                FDE.EnCode(inStream, outStream, dtype, pass, encode, icount, useZip, null);
                // Rewinds so the whole output, not just what follows the write position, is copied
                // into the array.
                outStream.Seek(0, SeekOrigin.Begin);
                encodedData = new byte[(int)outStream.Length];
                outStream.Read(encodedData, 0, encodedData.Length);
            }
            finally
            {
                // Both streams are closed even when EnCode throws, and the exception still reaches
                // the caller.
                if (inStream != null) inStream.Close();
                if (outStream != null) outStream.Close();
            }
            return encodedData;
        }
    }
}
