/*
 * Walks every entry node of a tree, reads each entry's raw stream through one archive reader
 * context opened for the pass, and paints the nodes whose read fails red while counting them.
 * Verify resets the counters, opens the context and hands VisitEntryNode to the tree visitor,
 * which uses that context for every node. The finally block closes the context and nulls it, so it
 * never outlives a pass, and Dispose only has work to do while a pass is running. A progress line
 * goes to the optional logger after each counted entry.
 */
namespace ralrarex
{
    using System;
    using System.Windows.Forms;
    using System.Drawing;

    using belteren;

    internal sealed class VerifyCRC : IDisposable
    {
        private string arFile = null;
        private BELTERENKey key = null;

        private Logger Log = null;
        private BELTERENReaderCtx ctx = null;

        /// <summary>
        /// errors counts entries whose read threw a non-abort exception; count counts nodes whose
        /// tag holds an entry.
        /// </summary>
        private int errors = 0; 
        private int count = 0;


        internal VerifyCRC(string arFile, BELTERENKey key, Logger l)
        {
            this.arFile = arFile;
            this.key = key;
            this.Log = l;
        }

        internal int Errors
        {
            get { return errors; }  
        }

        #region IDisposable Members

        public void Dispose()
        {
            try
            {
                if(ctx != null)
                    ctx.Close();
            }
            catch
            {
            }
        }

        public void Close()
        {
            Dispose();
        }

        #endregion

        internal void Verify(TreeNodeCollection c)
        {
            try
            {
                errors = 0;
                count = 0;

                this.ctx = new BELTERENReaderCtx(arFile, key);
                TreeOp.ApplyEntryVisitor(c, new TreeOp.EntryNodeVisitor(this.VisitEntryNode));
            }
            finally
            {
                if (ctx != null)
                    ctx.Close();

                this.ctx = null;
            }
        }

        internal void VisitEntryNode(TreeNode n)
        {
            try
            {
                BELTERENEntry e = (BELTERENEntry)n.Tag;

                if (e == null)
                    return;

                count++;

                // The returned stream is not kept; the call is made only to see whether reading
                // the entry throws.
                BELTERENReader.GetRawStream(ctx.Source, e, true);
            }
            catch (Exception ex)
            {
                // Exceptions whose message Utils.IsAbortMsg accepts are neither counted nor
                // coloured.
                if (!Utils.IsAbortMsg(ex.Message))
                {
                    n.ForeColor = Color.Red; 
                    n.EnsureVisible();
                    n.Expand();

                    errors += 1;
                }
            }

            // Reached only for nodes tagged with an entry, because the null check returns early;
            // after 10 entries with 2 failures it logs "[10 entries] [CRC errors: 2]".
            if (Log != null)
                Log("[" + count.ToString() + " entries] [CRC errors: " + errors + "]");
        }

        #region internal types

        internal delegate void Logger(string s);

        #endregion
    }
}
