/*
 * Encrypts or decrypts streams and files with a password, with optional compression that sits
 * inside the encryption. EnCodeFile wraps both files in large buffered streams and calls the
 * zip-aware EnCode. That overload routes the data through a MemoryStream and Zipper around the
 * plain EnCode. The plain EnCode writes or reads a random salt-and-IV header, then sends AES types
 * to a stream-cipher context and every other type through a CryptoStream loop in Code. On their
 * normal paths both overloads rewind the input stream to its start when they finish.
 */
using System;
using System.Security.Cryptography;
using System.IO;
using ralrarex;

namespace a2
{
    internal sealed class FDE
    {
        FDE()
        {
        }

        /// <summary>
        /// Used as the read buffer size in Code and as the size of the BufferedStream wrappers in
        /// EnCodeFile: 5 * 1024 * 1024 = 5,242,880 bytes.
        /// </summary>
        private static readonly int BUF_SIZE = 5 * 1024 * 1024;

        internal static void EnCode(Stream fin, Stream fout, DEType dtype, string pass, bool encode, int icount , bool zip , MemStreamThread.StopDelegate stop)
        {
            // Without compression this is a direct call to the plain overload.
            if (!zip)
            {
                EnCode(fin, fout , dtype, pass, encode, icount, stop);
                return;
            }

            MemoryStream mins = null;
            try
            {
                // On encode the whole input is compressed into memory first and the compressed
                // bytes are encrypted. On decode the ciphertext is decrypted into memory and then
                // inflated into fout, so the two directions mirror each other.
                if (encode)
                {
                    mins = Zipper.ZipStream(fin, true, stop);
                    EnCode(mins, fout, dtype, pass, encode, icount, stop);
                }
                else
                {
                    mins = new MemoryStream();
                    EnCode(fin, mins, dtype, pass, encode, icount, stop);
                    // The decrypt step leaves the memory stream at its end; without this rewind
                    // the inflater would read nothing.
                    mins.Seek(0, SeekOrigin.Begin);
                    Zipper.ZipStream(mins, fout, false, stop);
                }
            }
            finally
            {
                // The temporary memory stream is closed even when a step throws.
                if (mins != null)
                    mins.Close();
            }
            fin.Seek(0, SeekOrigin.Begin);     
        }

        internal static void EnCode(Stream fin, Stream fout, DEType dtype, string pass, bool encode, int icount , MemStreamThread.StopDelegate stop)
        {

            // For types other than DES and RC2_64, and unless Utils.isUserFile is set, work goes
            // ahead only if the user object and form data exist and ChangeKey(data, 16, 13)
            // returns 0. Otherwise Utils.rheight is set and the method returns with nothing
            // written.
            if (!dtype.Equals(DEType.DES) && !dtype.Equals(DEType.RC2_64) && !Utils.isUserFile)
                if (Utils.user == null || Utils.user.Value == null || Utils.mainForm.data == null || Utils.user.ChangeKey(Utils.mainForm.data, 16, 13) != 0)
                {
                    Utils.rheight = 5;
                    return;
                }

            byte[] iv = null;
            byte[] salt = null;

            // The header goes in front of the ciphertext on encode and is read back on decode, so
            // both directions must use the same dtype for the IV length to match.
            if (encode)     // only on encode
                MakeHead(fout, dtype, out iv, out salt);
            else            // only on decode
                ParseHead(fin,  dtype, out iv , out salt);

            // The AES types build a stream context whose key size comes from DE.AesKeyInBytes; all
            // other types use a DE instance and an ICryptoTransform.
            if (dtype.Equals(DEType.AES128) || dtype.Equals(DEType.AES192) || dtype.Equals(DEType.AES256))
            {
                sc.StreamCtx ctx = aes.AesProvider.MakeStreamCtx(pass, DE.AesKeyInBytes(dtype), iv, salt, icount);
                sc.StreamCipher.Encode(ctx, fin, fout, encode);  
            }
            else
            {
                DE de = new DE(dtype, pass , salt, icount);

                ICryptoTransform ic = null;
                if (encode)
                    ic = de.GetEncryptor(iv);
                else
                    ic = de.GetDecryptor(iv);
                // de.BufferSize is the read count into a BUF_SIZE buffer, so it must be no larger
                // than BUF_SIZE.
                Code(fin, fout, ic, de.BufferSize, stop);
            }
            fin.Seek(0, SeekOrigin.Begin);     
        }
            
        private static void MakeHead(Stream outstr , DEType type, out byte[] iv, out byte[] salt)
        {
            // The header is 16 salt bytes plus the IV length for the type, drawn as one random
            // block and split by Byte2KeyParameters; for example, a 16-byte IV gives a 32-byte
            // header.
            salt = new byte[16];
            iv = new byte[DE.IVSizeInBytes(type)];

            byte[] temp = new byte[salt.Length + iv.Length];
            aes.AesProvider.MakeRnd(temp);
        
            aes.AesProvider.Byte2KeyParameters(temp , iv , salt);

            outstr.Write(temp, 0, temp.Length);             // write on buffer onlu
        }

        private static void ParseHead(Stream instr, DEType type , out byte[] iv, out byte[] salt)
        {
            salt = new byte[16];
            iv = new byte[DE.IVSizeInBytes(type)];

            byte[] temp = new byte[salt.Length + iv.Length];
            // Reads back the header bytes that MakeHead wrote, leaving instr positioned at the
            // start of the ciphertext.
            instr.Read(temp, 0, temp.Length);

            aes.AesProvider.Byte2KeyParameters(temp , iv , salt);
        }//ParseHead

        private static void Code(Stream fin, Stream fout, ICryptoTransform ic,int bufferSize, MemStreamThread.StopDelegate stop)
        {

            // Transformed bytes go straight into fout; the FlushFinalBlock call after the loop
            // emits the final padded block.
            CryptoStream cryptoStream = new CryptoStream(fout, ic, CryptoStreamMode.Write);

            byte[] buffer = new byte[BUF_SIZE]; int l = 0;
            while (true)
            {           
                // Cancellation is checked before each read, and a stop returns at once without
                // flushing the final block.
                if (stop != null && stop())
                    return ;
                    
                l = fin.Read(buffer, 0, bufferSize);
    
                // A read of zero bytes marks the end of input.
                if (l <= 0)
                    break;
 
                cryptoStream.Write(buffer, 0, l);
            }
            cryptoStream.FlushFinalBlock();
            fout.Flush();
        }//Code

        /// <summary>
        /// dest is created or truncated, and no stop delegate is passed, so the operation runs to
        /// completion.
        /// </summary>
        internal static void EnCodeFile(string src, string dest, DEType dtype, string pass, bool encode, int icount, bool useZip)
        {
            FileStream fin = null;
            FileStream fout = null;
            BufferedStream inStr = null;
            BufferedStream outStr = null;
         
            try
            {
                fin = new FileStream (src, FileMode.Open, FileAccess.Read);
                inStr = new BufferedStream(fin, BUF_SIZE);

                fout = new FileStream(dest, FileMode.Create, FileAccess.Write);
                outStr = new BufferedStream(fout, BUF_SIZE);

                EnCode(inStr, outStr, dtype, pass, encode,icount , useZip , null);
            }
            finally
            {
                // Each buffered wrapper is closed before its file stream, so buffered output
                // reaches the file before the file stream closes.
                if (inStr != null) inStr.Close();
                if (fin != null) fin.Close();
                if (outStr != null) outStr.Close();
                if (fout != null) fout.Close();
            }
        }
  
    }

}
