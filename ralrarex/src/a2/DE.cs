using System;
using System.Security.Cryptography;

namespace a2
{
    // Block cipher transforms (CBC, PKCS7) for the non AES types; the key comes from the pass
    // and salt, the IV is given per stream.
    internal sealed class DE
    {
        private SymmetricAlgorithm alg = null;

        internal int BufferSize = 64 * 1024;

        internal DE(DEType t, string pass, byte[] salt, int icount)
        {
            switch (t)
            {
                case DEType.DES:
                    alg = new DESCryptoServiceProvider();
                    break;
                case DEType.RC2_64:
                    alg = new RC2CryptoServiceProvider();
                    alg.KeySize = 64;
                    break;
                case DEType.RC2:
                    alg = new RC2CryptoServiceProvider();
                    alg.KeySize = 128;
                    break;
                case DEType.TDES:
                    alg = new TripleDESCryptoServiceProvider();
                    alg.KeySize = 192;
                    break;
                case DEType.RJ_128:
                    alg = new RijndaelManaged();
                    alg.KeySize = 128;
                    break;
                case DEType.RJ_192:
                    alg = new RijndaelManaged();
                    alg.KeySize = 192;
                    break;
                case DEType.RJ:
                    alg = new RijndaelManaged();
                    alg.KeySize = 256;
                    break;
                default:
                    throw new NotSupportedException(t.ToString());
            }
            alg.Mode = CipherMode.CBC;
            alg.Padding = PaddingMode.PKCS7;
            alg.Key = new Rfc2898DeriveBytes(pass, salt, icount).GetBytes(alg.KeySize / 8);
        }

        internal ICryptoTransform GetEncryptor(byte[] iv)
        {
            return alg.CreateEncryptor(alg.Key, iv);
        }

        internal ICryptoTransform GetDecryptor(byte[] iv)
        {
            return alg.CreateDecryptor(alg.Key, iv);
        }

        // block size of the algorithm
        internal static int IVSizeInBytes(DEType t)
        {
            switch (t)
            {
                case DEType.DES:
                case DEType.RC2_64:
                case DEType.RC2:
                case DEType.TDES:
                    return 8;
                default:
                    return 16;
            }
        }

        internal static int AesKeyInBytes(DEType t)
        {
            switch (t)
            {
                case DEType.AES128:
                    return 16;
                case DEType.AES192:
                    return 24;
                case DEType.AES256:
                    return 32;
                default:
                    throw new NotSupportedException(t.ToString());
            }
        }
    }
}
