using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Collections;
using a2;

namespace belteren
{
    public class BELTERENWriter
    {
        public delegate void Logger(string s);
        public delegate void DelSetProgressValue(int v);

        public Logger logger = null;
        public DelSetProgressValue progress = null;
        public BELTERENResolver BELTERENResolver = null;   // resolves BELTEREN?... sources, closed by StoreTo

        protected BELTERENKey key = null;
        protected string comment = null;
        protected Stream output = null;
        private ArrayList sources = new ArrayList();        // {source, entry}

        // CTOR
        public BELTERENWriter(BELTERENKey key)
        {
            this.key = key;
        }

        protected void Log(string s)
        {
            if (logger != null)
                logger(s);
        }

        public void SetComment(string c)
        {
            if (c != null && c.Length > BELTERENUtil.MAX_NAME_LENGTH / 2)
                c = c.Substring(0, BELTERENUtil.MAX_NAME_LENGTH / 2);
            comment = c;
        }

        // only queues, StoreTo reads the source
        public void Add(string source, string entryName)
        {
            BELTERENEntry e = new BELTERENEntry();
            e.SetName(entryName);
            sources.Add(new object[] { source, e });
        }

        public static Stream GetStreamFromFile(string file)
        {
            return new FileStream(file, FileMode.Create, FileAccess.ReadWrite, FileShare.None, BELTERENUtil.BuffSize);
        }

        public void StoreTo(string file, ref ArrayList errors, bool stopOnError)
        {
            try
            {
                output = GetStreamFromFile(file);
                Store(new ArrayList(), ref errors, stopOnError);
            }
            finally
            {
                CloseStreams();
            }
        }

        // writes the queued entries from the output position, then the head with entries + new ones
        protected void Store(ArrayList entries, ref ArrayList errors, bool stopOnError)
        {
            if (errors == null)
                errors = new ArrayList();
            for (int i = 0; i < sources.Count; i++)
            {
                string source = (string)((object[])sources[i])[0];
                BELTERENEntry e = (BELTERENEntry)((object[])sources[i])[1];
                Log("[ " + (i + 1) + " of " + sources.Count + " ] " + e.Name);
                long start = output.Position;
                try
                {
                    StoreEntry(source, e);
                    entries.Add(e);
                }
                catch (Exception ex)
                {
                    if (ex is ThreadAbortException)
                        throw;
                    output.Seek(start, SeekOrigin.Begin);
                    string s = source + " -> " + ex.Message;
                    Log("# Error: " + s);
                    errors.Add(s);
                    if (stopOnError)
                        throw;
                }
                if (progress != null)
                    progress((i + 1) * 100 / sources.Count);
            }

            Log("Writing the archive head ...");
            WriteHead(new BinaryWriter(output), entries);
            output.SetLength(output.Position);
            if (progress != null)
                progress(100);
        }

        private void StoreEntry(string source, BELTERENEntry e)
        {
            Stream input = null;
            try
            {
                input = BELTERENFileResolver.Resolve(source, this.BELTERENResolver, null);
                long start = output.Position;
                if (key != null && key.codeFiles && key.IsPassSet())
                {
                    FDE.EnCode(input, output, key.dtype, key.pass, true, key.icount, key.useZip, null);
                    CheckCoded(output, start);
                }
                else
                    BELTERENUtil.WriteStream(input, output);

                long end = output.Position;
                e.SetCRC(BELTERENUtil.GetCRC(new BELTERENStream(output, start, end - start, false)));
                output.Seek(end, SeekOrigin.Begin);
                e.SetOffset(start);
                e.SetLength(end - start);
            }
            finally
            {
                if (input != null)
                    input.Close();
            }
        }

        // FDE gives no output at all for an algorithm this copy may not use
        private static void CheckCoded(Stream s, long start)
        {
            if (s.Position == start)
                throw new Exception("The key's algorithm gave no output");
        }

        // head + 8 byte trailer (head offset) at the current position of w, w stays open
        public void WriteHead(BinaryWriter w, ArrayList entries)
        {
            w.Flush();
            Stream s = w.BaseStream;
            long headOffset = s.Position;

            MemoryStream head = new MemoryStream();
            BinaryWriter hw = new BinaryWriter(head, Encoding.UTF8);
            hw.Write(BELTERENUtil.HEAD_ID);
            hw.Write(comment != null);
            if (comment != null)
                hw.Write(comment);
            hw.Write(entries.Count);
            foreach (BELTERENEntry e in entries)
            {
                byte[] name = e.GetName();
                hw.Write(name.Length);
                hw.Write(name);
                hw.Write(e.GetOffset());
                hw.Write(e.Length);
                hw.Write(e.Crc);
            }
            hw.Flush();
            head.Seek(0, SeekOrigin.Begin);

            if (key != null && key.IsPassSet())
            {
                FDE.EnCode(head, s, key.dtype, key.pass, true, key.icount, null);
                CheckCoded(s, headOffset);
            }
            else
                BELTERENUtil.WriteStream(head, s);

            w.Write(headOffset);
            w.Flush();
        }

        // closes the output and the BELTERENResolver
        protected void CloseStreams()
        {
            Stream s = output;
            output = null;
            if (s != null)
                s.Close();
            if (BELTERENResolver != null)
                BELTERENResolver.Dispose();
            BELTERENResolver = null;
        }
    }
}
