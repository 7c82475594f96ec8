/*
 * Saves and restores the tail of an archive, from its head offset to the end. Backup writes the
 * archive's total length as an 8-byte value, followed by every byte from the head entry's offset
 * onward. Restore reads that length, resizes the archive to it, and writes the saved bytes back at
 * the end.
 */
using System;
using System.IO;
using a2;

namespace belteren
{
    public class BELTERENHeadBackup
    {
        private BELTERENHeadBackup()
        {
        }

        public static long Backup(string arFile, BELTERENKey key, string headFile)
        {
            FileStream inStr = null;
            FileStream outStr = null;
            BELTERENReaderCtx rctx = null;
            BELTERENEntry e = null;

            try
            {
                rctx = new BELTERENReaderCtx(arFile , key);
                // The reader is used only to find the head offset, and is closed before the file
                // is reopened for raw copying.
                e = BELTERENReader.GetHeadEntry(rctx);
                rctx.Close();
                rctx = null;

                inStr = new FileStream(arFile, FileMode.Open, FileAccess.Read, FileShare.Read, BELTERENUtil.BuffSize);
                inStr.Seek(e.GetOffset(), SeekOrigin.Begin);

                outStr = new FileStream(headFile, FileMode.Create, FileAccess.Write, FileShare.Read, BELTERENUtil.BuffSize);
                BinaryWriter size = new BinaryWriter(outStr);
                // The total length goes first so Restore can set the size; the backup file is 8 +
                // (length - offset) bytes long.
                size.Write(inStr.Length);
                BELTERENUtil.WriteStream(inStr, outStr);
            }
            finally
            {
                if (rctx != null)
                    rctx.Close();
                if (inStr != null)
                    inStr.Close();
                if (outStr != null)
                    outStr.Close();
            }
            // Returns the head offset, which is where the saved bytes start in the archive.
            return e != null ? e.GetOffset() : -1;
        }

        public static void Restore(string arFile , string headFile)
        {
            FileStream arStr = null;
            FileStream headStr = null;

            try
            {
                headStr = new FileStream(headFile, FileMode.Open, FileAccess.Read, FileShare.Read, BELTERENUtil.BuffSize);
                BinaryReader size = new BinaryReader(headStr);
                long len = size.ReadInt64();

                if (len <= 0)
                    throw new Exception("wrong length");

                arStr = new FileStream(arFile, FileMode.Open, FileAccess.ReadWrite, FileShare.Read, BELTERENUtil.BuffSize);
                arStr.SetLength(len);
                // The write position is len minus the saved byte count. For example, len 1000 and
                // a 208-byte backup give 1000 - 208 + 8 = 800, the offset Backup started from.
                arStr.Seek(len - headStr.Length + 8, SeekOrigin.Begin);

                // headStr is already past the 8-byte length, so only the saved bytes are copied.
                BELTERENUtil.WriteStream(headStr, arStr);
            }
            finally
            {
                if (arStr != null)
                    arStr.Close();
                if (headStr != null)
                    headStr.Close();
            }
        }
    }
}
