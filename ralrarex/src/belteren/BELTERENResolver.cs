// for embeded entries

using System;
using System.IO;
using System.Collections;

namespace belteren
{
    public class BELTERENResolver : IDisposable
    {
        public BELTERENResolver()
        {
        }

        public void Dispose()
        {
            try
            {
                if (ctx != null)
                    ctx.Close();
            }
            catch { }
        }

        private void Close()
        {
            Dispose();
        }

        public void AddKey(string arFile , BELTERENKey entriesKey)
        {
            if (keyMap == null)
                keyMap = new Hashtable();
            // Keys are stored under the lower-cased archive path, and GetKey lowers its argument
            // too, so lookups ignore case.
            keyMap[arFile.ToLower()] = entriesKey;
        }

        public static bool IsBELTERENEntry(string coded)
        {
            // The prefix test ignores case, which matches the upper-case prefix that EncodeEntry
            // writes.
            if (coded.ToLower().StartsWith("belteren?"))
                return true;
            return false;
        }

        public static string EncodeEntry(string arFile , BELTERENEntry e)
        {
            // Fields are joined by '?': archive path, name, offset, length and CRC; archive a.arc
            // with entry d/f.txt at offset 16, length 5 and CRC 7 gives
            // BELTEREN?a.arc?d/f.txt?16?5?7.
            return "BELTEREN?" + arFile + "?" + e.Name + "?" + e.GetOffset() + "?" + e.Length + "?" + e.Crc;
        }

        private static string[] DecodeEntry(string coded)
        {
            string[] parts = coded.Split('?');
            // Drops the prefix and returns path, name, offset, length and CRC, in that order.
            return new string[]{parts[1] , parts[2] , parts[3] , parts[4] , parts[5]};
        }

        private static BELTERENEntry EntryFromDecoded(string[] p)
        {
            BELTERENEntry e = new BELTERENEntry();
            // p[0] is the archive path, so the entry is rebuilt from indices 1 to 4, with the name
            // trimmed.
            e.SetName(p[1].Trim());
            e.SetOffset(Convert.ToInt64(p[2]));
            e.SetLength(Convert.ToInt64(p[3]));
            e.SetCRC(Convert.ToInt64(p[4]));
            return e;
        }

        private BELTERENReaderCtx GetCtx(string arFile)
        {
            // Only the last archive's context is kept. Asking for another archive closes it and
            // opens a new one with that archive's key, or a null key if none was added.
            if (arFile.ToLower().Equals(lastArFile))
                return ctx;

            lastArFile = arFile.ToLower();
            Close();
            ctx = new BELTERENReaderCtx(arFile , GetKey(lastArFile));
            return ctx;
        }

        private BELTERENKey GetKey(string arFile)
        {
            if (keyMap == null)
                return null;
            return (BELTERENKey)keyMap[arFile.ToLower()];
        }

        private BELTERENReaderCtx ctx = null;
        private Hashtable keyMap = null;
        private string lastArFile = String.Empty;

        public Stream GetBELTERENStreamFromString(string file, ralrarex.MemStreamThread.StopDelegate stop)
        {
            string[] p = DecodeEntry(file);
            string arFile = p[0];
            BELTERENEntry e = EntryFromDecoded(p);
            ctx = GetCtx(arFile);
            // Returns the entry's data as an in-memory stream; stop is passed on so the read can
            // be cancelled.
            return BELTERENReader.GetMemoryStream(ctx, e, stop);
        }
    }
}
