using System;
using System.IO;
using System.Text;
using System.Collections;
using ralrarex;
using a2;

namespace belteren
{
    public sealed class BELTERENReader
    {
        private BELTERENReader()
        {
        }

        // reads the head; returns the archive comment (may be null)
        public static string GetEntries(BELTERENReaderCtx ctx, ref ArrayList entries)
        {
            Stream s = ctx.Source;
            long headOffset = GetHeadEntry(ctx).GetOffset();
            Stream coded = new BELTERENStream(s, headOffset, s.Length - 8 - headOffset, false);
            MemoryStream head = new MemoryStream();
            BELTERENKey key = ctx.key;
            try
            {
                if (key != null && key.IsPassSet())
                    FDE.EnCode(coded, head, key.dtype, key.pass, false, key.icount, null);
                else
                    BELTERENUtil.WriteStream(coded, head);
            }
            catch (Exception)
            {
                throw new Exception(BELTERENUtil.BAD_HEAD);
            }
            if (head.Length < 4)
                throw new Exception(BELTERENUtil.BAD_HEAD);

            head.Seek(0, SeekOrigin.Begin);
            BinaryReader r = new BinaryReader(head, Encoding.UTF8);
            if (r.ReadInt32() != BELTERENUtil.HEAD_ID)
                throw new Exception(BELTERENUtil.BAD_HEAD);

            string comment = r.ReadBoolean() ? r.ReadString() : null;
            int count = r.ReadInt32();
            ArrayList list = new ArrayList();
            for (int i = 0; i < count; i++)
            {
                BELTERENEntry e = new BELTERENEntry();
                e.SetName(Encoding.UTF8.GetString(r.ReadBytes(r.ReadInt32())));
                e.SetOffset(r.ReadInt64());
                e.SetLength(r.ReadInt64());
                e.SetCRC(r.ReadInt64());
                e.MakeReadOnly();
                list.Add(e);
            }
            entries = list;
            return comment;
        }

        // pseudo entry: the head region [offset, EOF), trailer included
        public static BELTERENEntry GetHeadEntry(BELTERENReaderCtx ctx)
        {
            Stream s = ctx.Source;
            if (s.Length < 8)
                throw new Exception(BELTERENUtil.BAD_HEAD);
            s.Seek(s.Length - 8, SeekOrigin.Begin);
            long headOffset = new BinaryReader(s).ReadInt64();
            if (headOffset < 0 || headOffset > s.Length - 8)
                throw new Exception(BELTERENUtil.BAD_HEAD);

            BELTERENEntry e = new BELTERENEntry();
            e.SetOffset(headOffset);
            e.SetLength(s.Length - headOffset);
            return e;
        }

        // the stored bytes of e; closing it leaves source open
        public static Stream GetRawStream(Stream source, BELTERENEntry e, bool verify)
        {
            e.CheckEntryData(source);
            Stream s = new BELTERENStream(source, e.GetOffset(), e.Length, false);
            if (verify && BELTERENUtil.GetCRC(s) != e.Crc)
                throw new Exception("CRC error: " + e.Name);
            s.Seek(0, SeekOrigin.Begin);
            return s;
        }

        public static MemoryStream GetMemoryStream(BELTERENReaderCtx ctx, BELTERENEntry e, MemStreamThread.StopDelegate stop)
        {
            MemoryStream ms = new MemoryStream();
            WriteToStream(ctx, e, ms, stop);
            ms.Seek(0, SeekOrigin.Begin);
            return ms;
        }

        // writes the decoded entry to output, output stays open
        public static void WriteToStream(BELTERENReaderCtx ctx, BELTERENEntry e, Stream output, MemStreamThread.StopDelegate stop)
        {
            BELTERENKey key = ctx.key;
            BELTERENUtil.CheckStop(stop);
            Stream s = GetRawStream(ctx.Source, e, key == null || key.useCRC);
            try
            {
                if (key != null && key.codeFiles && key.IsPassSet())
                    FDE.EnCode(s, output, key.dtype, key.pass, false, key.icount, key.useZip, stop);
                else
                    BELTERENUtil.WriteStream(s, output, stop);
            }
            catch
            {
                BELTERENUtil.CheckStop(stop);
                throw;
            }
            BELTERENUtil.CheckStop(stop);
        }
    }
}
