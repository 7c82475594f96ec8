using System;
using System.Security.Cryptography;

namespace a2.aes
{
    internal sealed class AesProvider
    {
        private AesProvider()
        {
        }

        internal static sc.StreamCtx MakeStreamCtx(string pass, int keyBytes, byte[] iv, byte[] salt, int icount)
        {
            byte[] key = new Rfc2898DeriveBytes(pass, salt, icount).GetBytes(keyBytes);
            return new sc.StreamCtx(key, iv);
        }

        internal static void MakeRnd(byte[] buffer)
        {
            new RNGCryptoServiceProvider().GetBytes(buffer);
        }

        // src = salt followed by iv
        internal static void Byte2KeyParameters(byte[] src, byte[] iv, byte[] salt)
        {
            Buffer.BlockCopy(src, 0, salt, 0, salt.Length);
            Buffer.BlockCopy(src, salt.Length, iv, 0, iv.Length);
        }
    }
}
