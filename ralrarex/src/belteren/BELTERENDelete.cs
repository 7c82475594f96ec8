/*
 * Removes chosen entries from an archive by rebuilding it. Each entry not selected is copied raw
 * into a new temp file beside the archive, then a new head with the old comment is written after
 * the copied data. The temp file then replaces the original. The swap first moves the old archive
 * to a second temp name, so a failure in between can move it back. Messages go through the
 * optional logger, progress goes through the progress delegate, per-entry failures collect in
 * errors, and CleanUp removes leftover temp files.
 */
using System;
using System.IO;
using System.Collections;
using ralrarex;
using a2;

namespace belteren
{
	internal class BELTERENDelete
    {
        public BELTERENWriter.Logger logger = null;
        /// <summary>
        /// Invoked without a null check during copying and after the swap, so it must be set before
        /// Delete is called.
        /// </summary>
        public BELTERENWriter.DelSetProgressValue progress = null;

        private string tempFile = null;
        private string tempFile2 = null;
        /// <summary>
        /// False only while the original archive sits under its temp name; while false, CleanUp
        /// keeps both temp files so the displaced original is not deleted.
        /// </summary>
        bool canDeleteTempFile = true;
        /// <summary>
        /// Replaced by a new list on each Delete call; holds one message per skipped entry or
        /// failed swap step.
        /// </summary>
        internal ArrayList errors = null;

        // CTOR
        internal BELTERENDelete()
        {
        }

        protected void Log(string s)
        {
            if (CanLog)
                logger(s);
        }

        internal bool CanLog
        {
            get
            {
                return logger != null;
            }
        }

        internal void CleanUp()
        {
            try
            {
                if (canDeleteTempFile)
                {
                    QuickDelete(tempFile);
                    QuickDelete(tempFile2);
                }
            }
            catch { }
        }

        private void ReportEntryError(string e)
        {
            if (errors != null)
                errors.Add(e);
        }

        /// <summary>
        /// entries lists the entries to drop. Each match is removed from that same list as it is
        /// found, so afterwards the caller's list holds only the entries that were not found in the
        /// archive.
        /// </summary>
        internal void Delete(string arFile, BELTERENKey key, ArrayList entries)
        {
            canDeleteTempFile = true;

            Log("Deleting entries form an archive may require a long time depending on the archive length.");
            FileInfo f = new FileInfo(arFile);
            if (f != null)
            {
                Log("Archive file size: " + Utils.FormatLength(f.Length));
                f = null;
            }
            Log("Please wait ... ");

            errors = new ArrayList();

            BELTERENReaderCtx rctx = null;
            Stream newArchStr = null;
            long t = DateTime.Now.Ticks;
            try
            {
                rctx = new BELTERENReaderCtx(arFile, key);
                ArrayList outEntries = new ArrayList();
                                            // may have comment
                string comment = BELTERENReader.GetEntries(rctx, ref outEntries);
                if (outEntries == null || outEntries.Count < 0)
                    return;

                // The temp file is named with eight random digits plus .tmp and placed in the
                // archive's own folder.
                string s = Path.Combine(Path.GetDirectoryName(arFile), Utils.Generate("0123456789", 8) + ".tmp");
                tempFile = DirUtils.GetNewFileName(s);
                Log("Creating temp file: " + tempFile);
                                                        // will write data here after the head
                newArchStr = BELTERENWriter.GetStreamFromFile(tempFile);
                newArchStr.SetLength(0);

                ArrayList headEntries = new ArrayList();

                // With 20 entries, increment is 2 and k runs from 0 to 9, so progress goes from 0
                // to 90 and the final 100 comes after the swap. With fewer than 10 entries
                // increment is 0 and the loop reports no progress.
                int increment = outEntries.Count / 10;

                int i = 0;
                for (i = 0; i < outEntries.Count; i++)
                {
                    if (increment > 0)
                    {
                        int k = i / increment;
                        if (i % increment == 0)
                            Log("Packing: ~ " + k * 10 + "%");
                        progress(k * 10);
                    }

                    BELTERENEntry e = (BELTERENEntry)outEntries[i];

                    // An entry kept in the archive is copied as its raw stored bytes, with the
                    // same name, length and CRC and a new offset in the temp file.
                    if (!IsEntryInArray(ref entries, e)) // write it
                    {
                        BELTERENEntry ne = new BELTERENEntry();
                        ne.SetLength(e.Length);
                        ne.SetCRC(e.Crc);
                        ne.SetName(e.Name);
                        Stream inStr = null;
                        try
                        {
                            inStr = BELTERENReader.GetRawStream(rctx.Source, e, true);
                            ne.SetOffset(newArchStr.Position);
                            BELTERENUtil.WriteStream(inStr, newArchStr);
                            headEntries.Add(ne);
                        }
                        catch (Exception ex)
                        {
                            // A failing entry is left out of the new archive and recorded, and the
                            // loop moves on to the next entry.
                            string s2 = e.Name + " -> " + Utils.ParserException(ex.Message);
                            Log("Skipped: " + s2);
                            ReportEntryError(s2 + " (skipped)");
                        }
                        finally
                        {
                            if (inStr != null) inStr.Close();
                        }
                    }
                    else
                        Log("Deleted: " + e.ToString());
                }

                //-----------------
                if (headEntries.Count <= 0)
                    QuickDelete(tempFile);

                // write the new head keeping the comment

                BELTERENWriter a2rw = new BELTERENWriter(key);
                a2rw.logger = logger;
                a2rw.SetComment(comment);

                // The head is written after the copied data, and SetLength then cuts the file at
                // the end of the head.
                a2rw.WriteHead(new BinaryWriter(newArchStr), headEntries);
                newArchStr.SetLength(newArchStr.Position);

                // The new file and the reader on the old archive are both closed before the files
                // are moved.
                newArchStr.Close();
                newArchStr = null;
                rctx.Close();
                rctx = null;

                Log("Replacing archive file ...");

                string s3 = Path.Combine(Path.GetDirectoryName(arFile), Utils.Generate("0123456789", 8) + ".tmp");
                tempFile2 = DirUtils.GetNewFileName(s3);

                FileStream fstr = null;
                try
                {
                    // Opening with FileShare.None and closing at once checks that no one else has
                    // the archive open before anything is moved.
                    fstr = new FileStream(arFile, FileMode.Open, FileAccess.ReadWrite, FileShare.None, BELTERENUtil.BuffSize);
                    fstr.Close();
                    fstr = null;

                    // Between these two moves the original exists only under tempFile2, and the
                    // flag stops cleanup from deleting it if the second move fails.
                    canDeleteTempFile = false;
                    File.Move(arFile, tempFile2);
                    File.Move(tempFile, arFile);
                    canDeleteTempFile = true;
                    QuickDelete(tempFile2);

                    DirUtils.SetFileTime(arFile);
                    progress(100);
                    Log("Done! Time: " + Create.GetEndTime(t));
                }
                catch (Exception e2)
                {
                    Log("# Error: " + e2.Message);
                    ReportEntryError(e2.Message);
                    // Rollback runs only for a failure in the middle of the swap, and moves the
                    // original back only when its name is free.
                    if (!canDeleteTempFile)
                    {
                        Log("Rolling back ...");
                        try
                        {
                            if (!File.Exists(arFile) && File.Exists(tempFile2))
                                File.Move(tempFile2, arFile);
                        }
                        catch (Exception e3)
                        {
                            Log("# Error: " + e3.Message);
                            ReportEntryError(e3.Message);
                        }
                        QuickDelete(tempFile);
                        Log("Done!");
                    }
                }
                finally
                {
                    if (fstr != null)
                        fstr.Close();
                }
                return;
            }
            finally
            {
                if (rctx != null)
                    rctx.Close();

                if (newArchStr != null)
                    newArchStr.Close();

                // Runs on every exit; CleanUp leaves the temp files alone if a failed swap left
                // canDeleteTempFile false.
                CleanUp();
            }
        }//Delete

        // DEL UTILU

        private bool IsEntryInArray(ref ArrayList entries, BELTERENEntry e)
        {
            // Matching uses IsEqualTo, which compares name, length and offset. Only the first
            // match is removed, so each selected entry matches at most once.
            bool retVal = false;
            BELTERENEntry o = null;
            for (int i = 0; i < entries.Count; i++)
            {
                o = (BELTERENEntry)entries[i];
                if (e.IsEqualTo(o))
                {
                    retVal = true;
                    break;
                }
            }
            if (retVal)
                entries.Remove(o);
            return retVal;
        }

        internal void QuickDelete(string file)
        {
            // Deletes through DeleteFile with OverwriteTimes set to 1; a null name, a missing file
            // and any exception are silently ignored.
            try
            {
                if (file == null)
                    return;
                if (!File.Exists(file))
                    return;
                DeleteFile d = new DeleteFile();
                d.OverwriteTimes = 1;
                d.Delete(file);
                d = null;
            }
            catch { }
        }
    }
}
