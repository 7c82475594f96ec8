using System;
using System.IO;
using System.Security.Cryptography;

// Global namespace: used from a2 (FDE) and from ralrarex (FPrint).
namespace sc
{
    internal sealed class StreamCtx
    {
        internal byte[] key;
        internal byte[] iv;       // initial counter block

        internal StreamCtx(byte[] key, byte[] iv)
        {
            this.key = key;
            this.iv = iv;
        }
    }

    // AES in CTR mode: the counter blocks are encrypted with AES ECB and xored with the data,
    // so encode and decode are the same operation and no padding is needed.
    internal sealed class StreamCipher
    {
        private StreamCipher()
        {
        }

        private const int BUF_SIZE = 64 * 1024;     // multiple of the block size

        internal static void Encode(StreamCtx ctx, Stream fin, Stream fout, bool encode)
        {
            using (AesManaged aes = new AesManaged())
            {
                aes.Mode = CipherMode.ECB;
                aes.Padding = PaddingMode.None;
                aes.Key = ctx.key;
                ICryptoTransform t = aes.CreateEncryptor();

                byte[] counter = (byte[])ctx.iv.Clone();
                byte[] buf = new byte[BUF_SIZE];
                byte[] ctr = new byte[BUF_SIZE];
                byte[] ks = new byte[BUF_SIZE];
                int l;
                while ((l = Fill(fin, buf)) > 0)
                {
                    int blocks = (l + 15) / 16;
                    for (int b = 0; b < blocks; b++)
                    {
                        Buffer.BlockCopy(counter, 0, ctr, b * 16, 16);
                        Increment(counter);
                    }
                    t.TransformBlock(ctr, 0, blocks * 16, ks, 0);
                    for (int i = 0; i < l; i++)
                        buf[i] ^= ks[i];
                    fout.Write(buf, 0, l);
                }
                fout.Flush();
            }
        }

        // reads until the buffer is full or the input ends, so only the last block is partial
        private static int Fill(Stream fin, byte[] buf)
        {
            int n = 0, l;
            while (n < buf.Length && (l = fin.Read(buf, n, buf.Length - n)) > 0)
                n += l;
            return n;
        }

        // big endian increment of the whole block
        private static void Increment(byte[] counter)
        {
            for (int i = counter.Length - 1; i >= 0; i--)
                if (++counter[i] != 0)
                    break;
        }
    }

    internal sealed class SHA256
    {
        private SHA256()
        {
        }

        internal static byte[] FileSHA256(string file)
        {
            using (FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read))
            using (SHA256Managed h = new SHA256Managed())
                return h.ComputeHash(fs);
        }
    }
}
