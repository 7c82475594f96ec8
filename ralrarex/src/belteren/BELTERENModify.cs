using System;
using System.IO;
using System.Collections;

namespace belteren
{
    // writer that can also append to an existing archive
    public class BELTERENModify : BELTERENWriter
    {
        private string arFile = null;           // set while its head is backed up in headFile
        private string headFile = null;

        public BELTERENModify(BELTERENKey key) : base(key)
        {
        }

        public void StoreTo(string file, ref ArrayList errors, bool stopOnError, bool append)
        {
            if (!append)
            {
                StoreTo(file, ref errors, stopOnError);
                return;
            }

            try
            {
                ArrayList entries = new ArrayList();
                BELTERENReaderCtx rctx = new BELTERENReaderCtx(file, key);
                try
                {
                    string oldComment = BELTERENReader.GetEntries(rctx, ref entries);
                    if (comment == null)
                        comment = oldComment;
                }
                finally
                {
                    rctx.Close();
                }

                headFile = Path.GetTempFileName();
                long headOffset = BELTERENHeadBackup.Backup(file, key, headFile);
                arFile = file;

                // new data overwrites the old head
                output = new FileStream(file, FileMode.Open, FileAccess.ReadWrite, FileShare.None, BELTERENUtil.BuffSize);
                output.Seek(headOffset, SeekOrigin.Begin);
                Store(entries, ref errors, stopOnError);
                Close();
            }
            finally
            {
                CloseStreams();
            }
        }

        public void RestoreHeadIfInterrupted()
        {
            CloseStreams();
            if (arFile != null)
            {
                BELTERENHeadBackup.Restore(arFile, headFile);
                arFile = null;
            }
        }

        public void Close()
        {
            CloseStreams();
            arFile = null;
            if (headFile != null)
            {
                try
                {
                    File.Delete(headFile);
                }
                catch { }
                headFile = null;
            }
        }
    }
}
