/*
 * Copies chosen entries of one archive into a new archive written under a new key, with progress
 * shown in an FText window. Create fills an instance with the source file, both keys, the entries
 * and the output path. It runs DoWork through the window's worker thread and shows the window
 * modally. DoWork registers the source key with an BELTERENResolver so the writer can decode each
 * source entry, then stores the result and hands the collected errors to the window.
 */
using System;
using System.Threading;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using System.Runtime.CompilerServices;
using belteren;
using a2;

namespace ralrarex
{
    /// <summary>
    /// Creates a smaller archive 
    /// </summary>
    public sealed class PartialCreator
    {
        private LogMan.Logger Log = null;
        private FText ft = null;
        private string arFile = null;
        private belteren.BELTERENKey key = null;
        private belteren.BELTERENKey newKey = null;
        private ArrayList entries = null;
        private belteren.BELTERENWriter aw = null;
        private string ofile = null;

        internal PartialCreator(LogMan.Logger log)
        {
            this.Log = log;
        }
        private void Log2(string s)
        {
            Log.Invoke(s, false);
        }
        /// <summary>
        /// Creates a new BELTEREN archive with "entries" from an existing archive file. The new file can use different key parameters.
        /// </summary>
        /// <param name="arFile">Source BELTEREN archive file</param>
        /// <param name="key">Key to use for decoding source archive</param>
        /// <param name="entries">A list of belteren.BELTERENEntry objects with archive entries to copy to the new archive file</param>
        /// <param name="ofile">Destination (new) BELTEREN archive file</param>
        /// <param name="newKey">New key to use for encoding destination archive</param>
        internal static void Create(string arFile, belteren.BELTERENKey key, ArrayList entries, string ofile, belteren.BELTERENKey newKey)
        {
            // Only failures while setting up or showing the window reach this catch; DoWork
            // records its own errors.
            PartialCreator pc = null;
            try
            {
                string title = "Create New Archive - ";
                FText ft = FText.ShowThread(title + ofile, true, true);
                pc = new PartialCreator(new LogMan.Logger(ft.LogData));
                pc.ft = ft;
                pc.key = key;
                pc.arFile = arFile;
                pc.entries = entries;
                pc.ofile = ofile;
                pc.newKey = newKey;
                ft.ShowInTaskbar = false;
                ft.StartPosition = FormStartPosition.CenterParent;
                ft.MaximizeBox = false;
                ft.ShowProgressBar();
                ft.StartWorkThread(new ThreadStart(pc.DoWork));
                ft.ShowDialog(Utils.mainForm);
            }
            catch(Exception ex)
            {
                Utils.ShowError(ex.Message);
            }
        }
        private void DoWork()
        {
            System.Threading.Thread.Sleep(100);
            ArrayList errors = new ArrayList(1);
            try
            {
                // The writer encodes with the new key and sends its log lines and progress values
                // to the window.
                this.aw = new BELTERENWriter(this.newKey);
                aw.logger = new BELTERENWriter.Logger(Log2);
                aw.progress = new BELTERENWriter.DelSetProgressValue(ft.SetProgressValue);
                BELTERENResolver res = new BELTERENResolver();
                res.AddKey(this.arFile, this.key);
                aw.BELTERENResolver = res;

                // this will stream the entries from self
                // and let the a2rwriter resolve entry-keys
                // based on the BELTERENResolver object.
                for(int i=0;i<entries.Count;i++)
                {
                    // Each item must be an BELTERENEntry; any other type throws, and the message ends
                    // up in the error list.
                    BELTERENEntry e = (BELTERENEntry)entries[i];
                    aw.Add(BELTERENResolver.EncodeEntry(this.arFile, e), e.Name);
                }
                // An existing output file is first removed with DeleteFile, its OverwriteTimes set
                // to 1.
                if(File.Exists(ofile))
                {
                    Log2("Deleting previous file! Please wait ...");
                    DeleteFile df = new DeleteFile();
                    df.OverwriteTimes = 1;
                    df.Delete(ofile);
                }
                aw.StoreTo(this.ofile, ref errors, false);
                Log2("New archive file: "+this.ofile);
                Log2("Done!");
            }
            catch(Exception ex)
            {
                errors.Add(ex.Message);
            }
            finally
            {
                // OnEndThread is always called, with whatever StoreTo or the catch put into
                // errors, so the window learns the work has ended.
                ft.OnEndThread("File: "+this.arFile, errors);
            }
        }
    }
}
